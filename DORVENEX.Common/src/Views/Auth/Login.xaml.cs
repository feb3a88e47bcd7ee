/*
 * Drives keyboard flow on the login form: completing either field returns focus to whichever field
 * is still blank, and completing the password field runs the login button's command once both
 * fields hold text.
 */
using DORVENEX.Common.Controls;
using Xamarin.Forms;

namespace DORVENEX.Common.Views.Auth
{
    public partial class Login : BaseContentPage
    {
        public Login()
        {
            InitializeComponent();

            LoginName.Completed += (sender, e) => { 
                if (!string.IsNullOrWhiteSpace(LoginName.Text))
                    Password.FocusEntry();
                else
                    LoginName.FocusEntry();
                };
            Password.Completed += (sender, e) => {
                // The password is checked before the login name, so a blank password keeps focus
                // here even when the name is blank too.
                if (string.IsNullOrWhiteSpace(Password.Text)){
                    Password.FocusEntry();
                    return;
                }
                if (string.IsNullOrWhiteSpace(LoginName.Text)) {
                    LoginName.FocusEntry();
                    return;
                }
                LoginButton.Command.Execute(null);
            };

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoginName.FocusEntry();
        }


    }

}
