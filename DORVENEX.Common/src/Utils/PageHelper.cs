/*
 * Finds the page the user is looking at. GetCurrentPage unwraps the MainPage tab container to its
 * selected tab, then a NavigationPage to its top page, each step only when that type is present.
 * GetCurrentModal unwraps the topmost modal the same way.
 */
using System.Linq;
using DORVENEX.Common.Views;
using Xamarin.Forms;

namespace DORVENEX.Common.Utils
{
    public static class PageHelper
    {
        public static Page GetCurrentPage()
        {
            var mainPage = Application.Current.MainPage;

            if(mainPage is MainPage mainTabPage)
            {
                mainPage = mainTabPage.CurrentPage;
            }

            if (mainPage is NavigationPage navigationPage)
            {
                mainPage = navigationPage.CurrentPage;
            }

            return mainPage;
        }

        public static Page GetCurrentModal(this Page currentPage)
        {
            // LastOrDefault gives the most recently pushed modal; with an empty stack the method
            // returns null.
            var currentModal = currentPage.Navigation.ModalStack.LastOrDefault();

            if (currentModal != null)
            {
                if (currentModal is NavigationPage navigationPage)
                {
                    return navigationPage.CurrentPage;
                }
            }

            return currentModal;
        }
    }
}
