using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.Calc
{
	/// <summary>This ViewModel is completely static, it displays a webPage which is controlled by backend</summary>
	public class InfoViewModel : BaseStaticWebViewViewModel<object>
	{
		public InfoViewModel(INavigationService navigationService, IDialogService dialogService, IRestUrlsService restUrlsService)
				: base(navigationService, dialogService, restUrlsService)
		{
			Title = Resources.Calculator_InfoTitle;
		}

		protected override string GetUrl()
		{
			return DorvenexUrls.CalculatorInfo;
		}
	}
}
