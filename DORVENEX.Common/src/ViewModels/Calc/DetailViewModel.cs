/*
 * Shows one calculator category together with the chosen number of persons, both taken from the
 * navigation parameter. The calculate command records a tracking event with the event name and
 * person count. It then opens the result screen modally with a new parameter holding the same
 * category and count.
 */
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Utils;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Base.Enums;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Navigation;

namespace DORVENEX.Common.ViewModels.Calc
{
	/// <summary>This calculator shows the selected calculator event</summary>
	public class DetailViewModel : BaseViewModel<CalculatorCategoryToCalculate>
	{
		private readonly ITrackingService _trackingService;

		public DetailViewModel(INavigationService navigationService, ITrackingService trackingService) : base(navigationService)
		{
			CalculateCommand = CommandFactory.Instance.Create(() => Calculate());
			_trackingService = trackingService;
		}

		public ICommand CalculateCommand { get; private set; }

		/// <summary>
		/// Reads through Parameter on each access, so it is only usable after the parameter has
		/// been set.
		/// </summary>
		public CalculatorCategory Category => Parameter.Category;

		private async Task Calculate()
		{
			_trackingService.Track(new EventResultCalculationTrackingData()
			{
				NumberOfPersons = Parameter.NumberOfPersons,
				EventName = Parameter.Category.Name
			});
			await NavigationService.NavigateToModal(NavigationTarget.CalculatorResult, new CalculatorCategoryToCalculate { Category = Parameter.Category, NumberOfPersons = Parameter.NumberOfPersons });
		}
	}
}
