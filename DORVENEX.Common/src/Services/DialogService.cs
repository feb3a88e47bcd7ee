/*
 * Wraps the user-dialog library to show toasts, typed prompts, action sheets, alerts, error
 * messages, remove confirmations and a loading indicator. Each awaitable dialog gets its own
 * CancellationTokenSource, kept in a static list and removed when the dialog ends normally.
 * HideDialogs cancels every source in that list. Each pending dialog then ends with
 * TaskCanceledException, which its method turns into a default result: null, false, the prompt's
 * default value, or nothing. Toast colors and duration come from application resources by key.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DORVENEX.Common.Configurations;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using Xamarin.Forms;
using InputType = Acr.UserDialogs.InputType;

namespace DORVENEX.Common.Services
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Resource keys read through ResourceHelper for the toast's colors and its display time.
        /// </summary>
        private const string ToastBackgroundColorKeyName = "ToastBackgroundColor";
        private const string ToastTextColorKeyName = "ToastTextColor";
        private const string ToastTimeoutMilisecondsKeyName = "ToastTimeoutMiliseconds";

        /// <summary>
        /// Static, so HideDialogs on any instance also closes dialogs opened through any other
        /// instance.
        /// </summary>
        private static readonly List<CancellationTokenSource> CancellationTokenSources = new List<CancellationTokenSource>();

        private readonly IToastService _toastService;
        private readonly IUserDialogs _userDialogs;

        public DialogService(IUserDialogs userDialogs, IToastService toastService)
        {
            _userDialogs = userDialogs;
            _toastService = toastService;
        }

        public void ShowToast(string message)
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            // The toast is dismissed by cancelling its token after the number of milliseconds
            // configured in resources.
            tokenSource.CancelAfter(ResourceHelper.GetInt(ToastTimeoutMilisecondsKeyName));

            var toastConfig = new ToastConfig
            {
                Message = message,
                BackgroundColor = ResourceHelper.GetColor(ToastBackgroundColorKeyName),
                TextColor = ResourceHelper.GetColor(ToastTextColorKeyName)
            };

            // Not awaited, so ShowToast returns at once while the toast stays up until its token
            // is cancelled.
            _toastService.ShowAsync(toastConfig, tokenSource.Token);
        }

        public async Task<PromptResult<T>> Prompt<T>(PromptConfig<T> config)
        {
            // Only int and string are supported. Each picks a keyboard type and a converter from
            // the entered text to T. Any other type throws before a dialog is shown.
            Type type = typeof(T);
            InputType inputType;

            Func<string, Task<T>> convertFunction;
            if (type == typeof(int))
            {
                // Caps input at 4 characters when the caller set no limit. For example, null
                // becomes 4 and 6 stays 6.
                config.MaxLength = config.MaxLength ?? 4;
                inputType = InputType.Number;

                convertFunction = async s =>
                {
                    // Example with DefaultValue 5. Input "12" gives 12. Input "abc" fails to
                    // parse, shows ErrorMessage if one is set, and gives 5. Blank input skips
                    // parsing and also gives 5.
                    int intResult = Convert.ToInt32(config.DefaultValue);
                    var validNumber = !string.IsNullOrWhiteSpace(s) && int.TryParse(s, out intResult);

                    if (!validNumber && !string.IsNullOrEmpty(config.ErrorMessage))
                    {
                        await ShowError(config.ErrorMessage, config.ErrorMessageTitle);
                    }
                    // TryParse sets intResult to 0 when it fails, so the fallback converts
                    // DefaultValue again instead of reusing intResult.
                    return (T) Convert.ChangeType(validNumber ? intResult : Convert.ToInt32(config.DefaultValue), typeof(T));
                };
            }
            else if (type == typeof(string))
            {
                inputType = InputType.Name;
                // Text is passed through unchanged, since T is string here.
                convertFunction = async s => { return await Task.FromResult((T) Convert.ChangeType(s, typeof(T))); };
            }
            else
            {
                throw new Exception("Invalid prompt type. Add your implementation for: " + type.FullName);
            }

            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationTokenSources.Add(tokenSource);

            try
            {
                // The field starts filled with the default value's text, and the placeholder falls
                // back to the title when none is given.
                PromptResult result = await _userDialogs.PromptAsync(new PromptConfig
                {
                    InputType = inputType,
                    MaxLength = config.MaxLength,
                    Message = config.Message,
                    Title = config.Title,
                    Placeholder = config.Placeholder ?? config.Title,
                    IsCancellable = true,
                    Text = config.DefaultValue.ToString(),
                    CancelText = config.CancelText,
                    OkText = config.OkText,
                }, tokenSource.Token);

                CancellationTokenSources.Remove(tokenSource);

                return new PromptResult<T>
                {
                    Ok = result.Ok,
                    Value = result.Ok ? await convertFunction(result.Value) : config.DefaultValue,
                };
            }
            catch (TaskCanceledException)
            {
                // Reached when HideDialogs cancels the token. It is reported like a cancelled
                // prompt.
                return new PromptResult<T> {Ok = false, Value = config.DefaultValue};
            }
        }

        public async Task<string> DisplayActionSheet(string title, string[] buttons)
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationTokenSources.Add(tokenSource);

            try
            {
                // Returns the text of the chosen button. The cancel button text comes from
                // resources, and no destructive button is passed.
                string selectedButton = await _userDialogs.ActionSheetAsync(title, Resources.ButtonCancelText, null, tokenSource.Token, buttons);
                CancellationTokenSources.Remove(tokenSource);
                return selectedButton;
            }
            catch (TaskCanceledException)
            {
                // Dismissed by HideDialogs, so there is no selection.
                return null;
            }
        }

        public async Task ShowMessage(string message, string title = null)
        {
            // A null title falls back to the generic note header. ShowError swaps in the error
            // title before calling this.
            title = title ?? Resources.NoteHeader;

            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationTokenSources.Add(tokenSource);

            try
            {
                await _userDialogs.AlertAsync(message, title, Resources.ButtonOkText, tokenSource.Token);
                CancellationTokenSources.Remove(tokenSource);
            }
            catch (TaskCanceledException)
            {
                // swallow
            }
        }

        public async Task ShowError(string message, string title = null)
        {
            title = title ?? Resources.DialogService_ErrorTitle;
            await ShowMessage(message, title);
        }

        public void HideDialogs()
        {
            // Iterates a copy of the list so it can be cleared afterwards.
            foreach (CancellationTokenSource cts in CancellationTokenSources.ToArray())
            {
                cts.Cancel();
            }
            // Cancelled dialogs do not remove their own sources in their catch blocks, so the list
            // is emptied here.
            CancellationTokenSources.Clear();
        }

        public Task ShowError(Exception exception)
        {
            // Shows only the exception's Message, under the default error title.
            return ShowError(exception.Message);
        }


        public async Task<bool> Remove(string itemTitle)
        {
            // Puts the item title into a resource format string and then uses the same
            // confirmation as RemoveAll.
            return await RemoveAll(string.Format(Resources.DialogService_RemoveMessageFormat, itemTitle));
        }

        public async Task<bool> RemoveAll(string message)
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationTokenSources.Add(tokenSource);
            try
            {
                // True only when the user presses the remove button. Cancel, or dismissal by
                // HideDialogs, gives false.
                bool confirmed = await _userDialogs.ConfirmAsync(message, okText: Resources.Button_RemoveText, cancelText: Resources.ButtonCancelText, cancelToken: tokenSource.Token);
                CancellationTokenSources.Remove(tokenSource);
                return confirmed;
            }
            catch (TaskCanceledException)
            {
                return false;
            }
        }

        public void ShowLoading()
        {
            // The loading indicator has no token in the list, so HideDialogs leaves it alone and
            // HideLoading must be called on its own.
            _userDialogs.ShowLoading();
        }

        public void HideLoading()
        {
            _userDialogs.HideLoading();
        }
    }
}
