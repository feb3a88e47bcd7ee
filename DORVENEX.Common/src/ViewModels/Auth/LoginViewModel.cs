/*
 * Sign-in form. Every change to LoginName or Password revalidates that field and refreshes the
 * login command's enabled state, so the command is enabled only while both hold non-whitespace
 * text. Running the command validates again, then asks the auth call parameter to log in inside
 * BusyAction. On success it closes two modal layers and calls the parameter's Do. A separate
 * command opens the password reminder screen modally.
 */
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DORVENEX.Common.ViewModels.Auth
{
    public class LoginViewModel : BaseViewModel<IAuthCall>
    {
        public LoginViewModel(INavigationService navigationService,
                              IDialogService dialogService) : base(navigationService)
        {
	        _dialogService = dialogService;
			// The command is kept as an IRelayCommand in _loginCommand so the property setters can
			// raise CanExecuteChanged. The same object is also exposed to the view as ICommand.
			_loginCommand = CommandFactory.Instance.Create(() => Login(), CanLogin);
			LoginCommand = _loginCommand;
			RemindCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.PasswordRemind));
        }

        public ICommand LoginCommand { get; private set; }
        public ICommand RemindCommand { get; private set; }

	    private string _loginName;
	    public string LoginName
	    {
		    get => _loginName;
		    set
		    {
			    SetProperty(ref _loginName, value);
			    // Validation runs on every change, so an error message appears as soon as the
			    // field is cleared or holds only whitespace, e.g. " ".
			    ValidateLoginName();
				_loginCommand.RaiseCanExecuteChanged();
		    }
	    }

	    private string _password;
	    public string Password
	    {
		    get => _password;
		    set
		    {
			    SetProperty(ref _password, value);
			    ValidatePassword();
				_loginCommand.RaiseCanExecuteChanged();
		    }
	    }

		private string _loginNameErrorMessage;
		public string LoginNameErrorMessage
		{
			get => _loginNameErrorMessage;
			set => SetProperty(ref _loginNameErrorMessage, value);
		}

		private string _passwordErrorMessage;
	    public string PasswordErrorMessage
	    {
		    get => _passwordErrorMessage;
		    set => SetProperty(ref _passwordErrorMessage, value);
	    }

	    private bool Validate()
	    {
		    ValidateLoginName();
		    ValidatePassword();
		    // Both validators run before the check so that both messages are refreshed, not only
		    // the first failing one.
		    return LoginNameErrorMessage == null && PasswordErrorMessage == null;
	    }

	    private async Task Login()
	    {
		    if(Validate())
		    {
			    await BusyAction(async ()=>
			    {
				    if(await Parameter?.Login(LoginName, Password))
				    {
					    await CloseModalView(false); //because login page is displayed on Login/Register page
					    await CloseModalView(true);
					    // Do is awaited only after both modals are closed, so whatever the auth
					    // call continues with starts with them gone.
					    await Parameter?.Do();
				    }
			    });
		    }
	    }

	    private IRelayCommand _loginCommand;
	    private readonly IDialogService _dialogService;

	    private void ValidateLoginName()
	    {
			if(string.IsNullOrWhiteSpace(LoginName))
		    {
			    LoginNameErrorMessage = Resources.LoginNameEmptyErrorMessage;
		    }
		    else
		    {
			    LoginNameErrorMessage = null;
		    }
	    }

	    private void ValidatePassword()
	    {
		    if(string.IsNullOrWhiteSpace(Password))
		    {
			    PasswordErrorMessage = Resources.PasswordEmptyErrorMessage;
		    }
		    else
		    {
			    PasswordErrorMessage = null;
		    }
	    }

	    private bool CanLogin()
	    {
		    // Mirrors the two validators without setting any messages, so the enabled state can be
		    // queried without touching the error texts.
		    return !string.IsNullOrWhiteSpace(LoginName) && !string.IsNullOrWhiteSpace(Password);
	    }
    }
}
