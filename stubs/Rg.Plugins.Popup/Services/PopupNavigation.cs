// Stand-in for the Rg.Plugins.Popup package: the one popup stack of the app (newest last).
// Pushing parents the page to Application.Current (so bindings and resources resolve) and sends it
// Appearing; popping sends Disappearing and clears the parent. Popping an empty stack throws
// InvalidOperationException; PopAllAsync on an empty stack does nothing.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { return _stack.AsReadOnly(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            if (_stack.Contains(page))
            {
                throw new InvalidOperationException("The page is already in the popup stack.");
            }

            _stack.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (_stack.Count == 0)
            {
                throw new InvalidOperationException("There is no popup page to pop.");
            }

            Pop(_stack[_stack.Count - 1]);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (_stack.Count > 0)
            {
                Pop(_stack[_stack.Count - 1]);
            }
            return Task.CompletedTask;
        }

        private void Pop(PopupPage page)
        {
            _stack.Remove(page);
            page.SendDisappearing();
            page.Parent = null;
        }
    }
}
