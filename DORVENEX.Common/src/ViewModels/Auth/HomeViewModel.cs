/*
 * Landing screen of the sign-in flow. Two commands open the login and registration screens as
 * modals, and each passes on the auth call parameter this screen received. On initialization a
 * list of informational text lines is loaded in the background while the busy state is shown.
 */
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DORVENEX.Common.ViewModels.Auth
{
    public class HomeViewModel : BaseViewModelWithBackgroundImage<IAuthCall>
    {
	    private readonly IDialogService _dialogService;
	    private readonly ITextService _textService;

		/// <summary>This instance is used when displayed with images on the back</summary>
        public HomeViewModel(INavigationService navigationService,
							IDialogService dialogService,
							ITextService textService,
							IBackgroundImageService backgroundImageService) : base(navigationService, backgroundImageService)
        {
	        _dialogService = dialogService;
	        _textService = textService;

	        // Parameter is read when the command runs rather than when it is created, so the auth
	        // call set at initialization reaches the modal.
	        LoginCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.Login, Parameter));
	        RegisterCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.Register, Parameter));
        }

        public ICommand LoginCommand { get; private set; }
        public ICommand RegisterCommand { get; private set; }
        public List<string> Items { get; private set; }

	    protected override async void OnInitialize(IAuthCall parameter)
		{
			base.OnInitialize(parameter);

			// The text lookup runs on a worker thread inside BusyAction. Items is an auto-property
			// without change notification, so the change is raised by hand right after the
			// assignment.
			await BusyAction(() => Task.Run(()=>
			{
				Items = _textService.Get(TextType.LoginHomeInfo);
				OnPropertyChanged(nameof(Items));
			}));
		}
    }
}
