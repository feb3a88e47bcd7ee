// Stand-in for the Acr.UserDialogs package: dialogs that a person at the host's console answers.
// Open dialogs wait in a first-in first-out queue; only the first one is on screen. When a dialog
// becomes the current one, Shown is raised with a one-line text of what a person sees. Answer(text)
// and Cancel() close the current dialog; a cancelled token removes its dialog and ends the awaited
// task with TaskCanceledException. ShowLoading/HideLoading only set IsLoading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class UserDialogs : IUserDialogs
    {
        private const string DefaultOkText = "OK";
        private const string DefaultCancelText = "Cancel";

        private readonly object _gate = new object();
        private readonly List<Dialog> _queue = new List<Dialog>();

        /// <summary>
        /// This instance is created at once, so it works without the Init call that the package
        /// needs on Android, where Instance throws until Init has run.
        /// </summary>
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>Raised with the dialog's one-line text when it becomes the current dialog.</summary>
        public event Action<string> Shown;

        public bool IsLoading { get; private set; }

        public string LoadingTitle { get; private set; }

        public bool HasOpenDialog
        {
            get
            {
                lock (_gate)
                {
                    return _queue.Count > 0;
                }
            }
        }

        /// <summary>The one-line text of the current dialog, null when none is open.</summary>
        public string CurrentText
        {
            get
            {
                lock (_gate)
                {
                    return _queue.Count > 0 ? _queue[0].Text : null;
                }
            }
        }

        /// <summary>
        /// The package puts up a progress dialog with this title; here nothing is drawn.
        /// </summary>
        public void ShowLoading(string title = null)
        {
            LoadingTitle = title;
            IsLoading = true;
        }

        public void HideLoading()
        {
            IsLoading = false;
            LoadingTitle = null;
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            okText = okText ?? DefaultOkText;
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var dialog = new Dialog
            {
                Text = Describe("alert", title, message, null, okText),
                Answer = text => tcs.TrySetResult(true),
                Cancel = () => tcs.TrySetResult(true),
                Abort = () => tcs.TrySetCanceled()
            };
            Open(dialog, cancelToken);
            return tcs.Task;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            okText = okText ?? DefaultOkText;
            cancelText = cancelText ?? DefaultCancelText;
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var dialog = new Dialog
            {
                Text = Describe("confirm", title, message, null, okText, cancelText),
                Answer = text => tcs.TrySetResult(string.Equals(text?.Trim(), okText, StringComparison.OrdinalIgnoreCase)),
                Cancel = () => tcs.TrySetResult(false),
                Abort = () => tcs.TrySetCanceled()
            };
            Open(dialog, cancelToken);
            return tcs.Task;
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var choices = (buttons ?? new string[0]).Concat(new[] { destructive, cancel }).Where(b => b != null).ToArray();
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var dialog = new Dialog
            {
                Text = Describe("action sheet", title, null, null, choices),
                Answer = text =>
                {
                    string chosen = choices.FirstOrDefault(b => string.Equals(b, text?.Trim(), StringComparison.OrdinalIgnoreCase));
                    return chosen != null && tcs.TrySetResult(chosen);
                },
                Cancel = () => tcs.TrySetResult(cancel),
                Abort = () => tcs.TrySetCanceled()
            };
            Open(dialog, cancelToken);
            return tcs.Task;
        }

        public Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            string okText = config.OkText ?? DefaultOkText;
            string cancelText = config.CancelText ?? DefaultCancelText;
            string field = "text \"" + (config.Text ?? string.Empty) + "\"";
            if (string.IsNullOrEmpty(config.Text) && !string.IsNullOrEmpty(config.Placeholder))
            {
                field += " (placeholder \"" + config.Placeholder + "\")";
            }
            field += " input " + config.InputType + (config.MaxLength.HasValue ? " max " + config.MaxLength.Value : string.Empty);

            var tcs = new TaskCompletionSource<PromptResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            var dialog = new Dialog
            {
                Text = config.IsCancellable
                    ? Describe("prompt", config.Title, config.Message, field, okText, cancelText)
                    : Describe("prompt", config.Title, config.Message, field, okText),
                Answer = text => tcs.TrySetResult(new PromptResult(true, text ?? string.Empty)),
                Cancel = () => config.IsCancellable && tcs.TrySetResult(new PromptResult(false, config.Text)),
                Abort = () => tcs.TrySetCanceled()
            };
            Open(dialog, cancelToken);
            return tcs.Task;
        }

        /// <summary>Answers the current dialog; false when none is open or the text is no choice of it.</summary>
        public bool Answer(string text)
        {
            Dialog current = Current();
            if (current == null || !current.Answer(text))
            {
                return false;
            }
            Remove(current, false);
            return true;
        }

        /// <summary>Cancels the current dialog; false when none is open or it cannot be cancelled.</summary>
        public bool Cancel()
        {
            Dialog current = Current();
            if (current == null || !current.Cancel())
            {
                return false;
            }
            Remove(current, false);
            return true;
        }

        private Dialog Current()
        {
            lock (_gate)
            {
                return _queue.Count > 0 ? _queue[0] : null;
            }
        }

        private void Open(Dialog dialog, CancellationToken? cancelToken)
        {
            CancellationToken token = cancelToken ?? CancellationToken.None;
            if (token.IsCancellationRequested)
            {
                dialog.Abort();
                return;
            }

            lock (_gate)
            {
                _queue.Add(dialog);
            }
            if (token.CanBeCanceled)
            {
                dialog.Registration = token.Register(() => Remove(dialog, true));
            }
            if (Current() == dialog)
            {
                Shown?.Invoke(dialog.Text);
            }
        }

        private void Remove(Dialog dialog, bool abort)
        {
            Dialog next = null;
            lock (_gate)
            {
                int index = _queue.IndexOf(dialog);
                if (index < 0)
                {
                    return;
                }
                _queue.RemoveAt(index);
                if (index == 0 && _queue.Count > 0)
                {
                    next = _queue[0];
                }
            }

            dialog.Registration.Dispose();
            if (abort)
            {
                dialog.Abort();
            }
            if (next != null)
            {
                Shown?.Invoke(next.Text);
            }
        }

        private static string Describe(string kind, string title, string message, string field, params string[] buttons)
        {
            var parts = new List<string> { kind + ":" };
            if (!string.IsNullOrEmpty(title))
            {
                parts.Add("\"" + title + "\"");
            }
            if (!string.IsNullOrEmpty(message))
            {
                parts.Add("\"" + message + "\"");
            }
            if (!string.IsNullOrEmpty(field))
            {
                parts.Add(field);
            }
            parts.AddRange(buttons.Select(b => "[" + b + "]"));
            return string.Join(" ", parts).Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        private class Dialog
        {
            public string Text;

            /// <summary>Completes the dialog with a typed answer; false when the answer is not accepted.</summary>
            public Func<string, bool> Answer;

            /// <summary>Completes the dialog as cancelled by the person; false when it cannot be.</summary>
            public Func<bool> Cancel;

            /// <summary>Ends the dialog because its token was cancelled.</summary>
            public Action Abort;

            public CancellationTokenRegistration Registration;
        }
    }
}
