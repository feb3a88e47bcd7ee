/*
 * Wraps a synchronous or asynchronous action in an ICommand that is gated by a custom predicate,
 * by a privilege check from the base class, and by an in-progress flag. Execute sets the flag,
 * notifies listeners, runs the stored delegate through the private overload and clears the flag
 * afterwards. CanExecute reads that same flag, so a bound control stays disabled until the run
 * finishes. Privilege changes from the base class are passed on as CanExecuteChanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces;


namespace DORVENEX.Common.Utils {
	public class RelayCommand<T> : RelayCommandBase, IRelayCommand {

		#region Private Members

		private Action<T> _execute;
		private Func<T, Task> _executeAsync;
		private Func<T, bool> _canExecute;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="execute">Delegate to execute when the command is issued</param>
		/// <param name="canExecute">Delegate determining whether the command can be executed</param>
		/// <param name="privilegeService">Privilege service interface</param>
		/// <param name="executeOnPrivilege">Required privilege to execute. Note : privilegeService must be provided for this to effect</param>
		public RelayCommand(Action execute, Func<T, bool> canExecute = null, IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None) : base(privilegeService, executeOnPrivilege) {
			// Wraps the parameterless action so the shared execution path can pass an argument,
			// which is then ignored.
			this._execute = (a) => execute();
			this._canExecute = canExecute;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="execute">Delegate to execute when the command is issued</param>
		/// <param name="canExecute">Delegate determining whether the command can be executed</param>
		/// <param name="privilegeService">Privilege service interface</param>
		/// <param name="executeOnPrivilege">Required privilege to execute. Note : privilegeService must be provided for this to effect</param>
		public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null, IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None) : base(privilegeService, executeOnPrivilege) {
			this._execute = execute;
			this._canExecute = canExecute;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="executeAsync">Async Delegate to execute when the command is issued</param>
		/// <param name="canExecute">Delegate determining whether the command can be executed</param>
		/// <param name="privilegeService">Privilege service interface</param>
		/// <param name="executeOnPrivilege">Required privilege to execute. Note : privilegeService must be provided for this to effect</param>
		public RelayCommand(Func<T, Task> executeAsync, Func<T, bool> canExecute = null, IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None) : base(privilegeService, executeOnPrivilege) {
			this._executeAsync = executeAsync;
			this._canExecute = canExecute;
		}

		#endregion

		#region Interface Inheritance

		public void RaiseCanExecuteChanged() {
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region ICommand Impementation

		public event EventHandler CanExecuteChanged;

		public virtual bool CanExecute(object parameter) {
			// All three gates must pass, and the predicate runs only after the first two have
			// passed; a null predicate allows execution, and a parameter that is no T (null for a
			// value type) does not.
			return !this.IsExecuting && this.CanExecuteOnPrivilege && (_canExecute == null || (parameter is T || parameter == null && default(T) == null) && _canExecute((T)parameter));
		}

		public async void Execute(object parameter) {
			if (this.IsExecuting) return;

			// The flag is set and announced before the action runs, so CanExecute returns false
			// throughout an awaited run.
			this.IsExecuting = true;
			this.RaiseCanExecuteChanged();

			try {
				// A non-null argument of the wrong type returns without running the action, unless
				// T is bool and it is parsed below; the finally block still clears the flag.
				if (parameter != null && !(parameter is T) && typeof(T) != typeof(bool)) return;

				if (typeof(T) == typeof(bool) && parameter != null) {
					bool b;
					if (bool.TryParse(parameter.ToString(), out b)) {
						parameter = b;
					} else {
						throw new InvalidCastException("The parameter doesn't represent bool type");
					}
				}

				await Execute(parameter is T value ? value : default(T));
			} finally {
				// This runs on every exit path, including early returns and exceptions, so the
				// command never stays locked.
				this.IsExecuting = false;
				this.RaiseCanExecuteChanged();
			}
		}

		#endregion

		protected override void OnPrivilegesChanged(object sender, EventArgs e) {
			base.OnPrivilegesChanged(sender, e);
			// Listeners re-query CanExecute after a privilege change, because the privilege gate
			// may have flipped.
			RaiseCanExecuteChanged();
		}

		#region Private Methods

		private async Task Execute(T parameter) {
            // Each constructor sets only one delegate, and the synchronous action takes
            // precedence. When it runs, the returned task is already complete.
            if (_execute != null) {
                _execute(parameter);
            } else if (_executeAsync != null) {
                await _executeAsync(parameter);
            }
        }

		#endregion
	}
}
