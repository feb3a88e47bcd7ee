/*
 * Runs an action after a delay in milliseconds unless its token is cancelled first; it returns
 * void, so callers cannot await it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DORVENEX.Base.Helpers
{
	public static class DeferredExecutionHelper
	{
		public static async void Execute(Action action, int delay, CancellationToken cancellationToken)
		{
			try
			{
				await Task.Delay(delay, cancellationToken);
				// Also covers a cancellation that arrives just as the delay completes.
				if (!cancellationToken.IsCancellationRequested)
					action();
			}
			catch (TaskCanceledException)
			{
				// task was canceled
			}
		}
	}
}
