/*
 * Entry screen of the calculator, where the user sets a number of persons and then picks a
 * category, which opens that category's detail screen. On initialization the calculator
 * configuration supplies the categories and notice texts, and, if valid, a new person range that
 * also resets the count to its minimum. The count changes through increment, decrement or a
 * numeric prompt. Every one of these paths goes through the NumberOfPersons setter, which ignores
 * out-of-range values. Page appearance and category choice are both tracked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using DORVENEX.Base.Enums;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Tracking;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;

namespace DORVENEX.Common.ViewModels.Calc
{
	public class HomeViewModel : BaseViewModel<object>
	{
		/// <summary>
		/// This range applies until the configuration supplies a valid one, and the count also
		/// starts at this minimum.
		/// </summary>
		private const int DEFAULT_MIN_NUMBER_OF_PERSONS = 10;
		private const int DEFAULT_MAX_NUMBER_OF_PERSONS = 9999;

		private readonly ICalculatorService _calculatorService;
		private readonly IDialogService _dialogService;
		private readonly ITrackingService _trackingService;

		/// <summary>
		/// Mutable limits, replaced only by a valid configuration in OnInitialize.
		/// </summary>
		private int MinNumberOfPeople = DEFAULT_MIN_NUMBER_OF_PERSONS;
		private int MaxNumberOfPeople = DEFAULT_MAX_NUMBER_OF_PERSONS;

		private string _calculatorNoticeHeader;
		private string _calculatorNoticeMessage;
        private int _numberOfPersons = DEFAULT_MIN_NUMBER_OF_PERSONS;
		private IList<CalculatorCategory> _categories;

		public string RounderIcon { get; set; }

		public HomeViewModel(INavigationService navigationService, ICalculatorService calculatorService, IDialogService dialogService, ITrackingService trackingService) : base(navigationService)
		{
			_calculatorService = calculatorService;
			_dialogService = dialogService;
			_trackingService = trackingService;

			GoToInfoPageCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.CalculatorInfo));

			GoToCarouselPageCommand = CommandFactory.Instance.Create<CalculatorCategory>(category => GoToCarouselPage(category));

			// Increment and decrement need no bounds checks of their own: at the default maximum
			// 9999, ++ would give 10000, which the setter discards.
			IncrementCommand = CommandFactory.Instance.Create(() => { NumberOfPersons++; });
			DecrementCommand = CommandFactory.Instance.Create(() => { NumberOfPersons--; });
			EditNumberOfPersonsCommand = CommandFactory.Instance.Create(() => EditNumberOfPersons());
		}

		public ICommand GoToInfoPageCommand { get; private set; }
		public ICommand GoToCarouselPageCommand { get; private set; }
		public ICommand IncrementCommand { get; private set; }
		public ICommand DecrementCommand { get; private set; }
		public ICommand EditNumberOfPersonsCommand { get; private set; }

		public int NumberOfPersons
		{
			get { return _numberOfPersons; }
			set
			{
				// Values outside MinNumberOfPeople..MaxNumberOfPeople are dropped silently and
				// raise no change notification.
				if (value >= MinNumberOfPeople && value <= MaxNumberOfPeople)
				{
					// IsMinPerson and IsMaxPerson depend on the count, so they are re-raised only
					// when SetProperty reports an actual change.
					if (SetProperty(ref _numberOfPersons, value))
					{
						OnPropertyChanged(nameof(IsMinPerson));
						OnPropertyChanged(nameof(IsMaxPerson));
					}
				}
			}
		}

		public string CalculatorNoticeHeader
		{
			get { return _calculatorNoticeHeader; }
			set { SetProperty(ref _calculatorNoticeHeader, value); }
		}

		public string CalculatorNoticeMessage
		{
			get { return _calculatorNoticeMessage; }
			set { SetProperty(ref _calculatorNoticeMessage, value); }
		}

		public bool IsMinPerson
		{
			get
			{
				return NumberOfPersons == MinNumberOfPeople;
			}
		}

		public bool IsMaxPerson
		{
			get
			{
				return NumberOfPersons == MaxNumberOfPeople;
			}
		}

		public IList<CalculatorCategory> Categories
		{
			get { return _categories; }
			set { SetProperty(ref _categories, value); }
		}

		protected override async void OnInitialize(object parameter)
		{
			base.OnInitialize(parameter);
			await BusyAction(async () =>
			{
				var configuration = await _calculatorService.GetCalculatorConfiguration();
				if (configuration != null)
				{
					Categories = configuration.Events;
					CalculatorNoticeHeader = configuration.CalculatorNoticeHeader;
					CalculatorNoticeMessage = configuration.CalculatorNoticeMessage;
					// A range is accepted only if the minimum is positive and not above the
					// maximum. For example, 5..5 is accepted, while 0..50 or 20..10 keep the
					// default 10..9999.
					if (configuration.MinNumberOfPeople > 0 && configuration.MaxNumberOfPeople >= configuration.MinNumberOfPeople)
					{
						MinNumberOfPeople = configuration.MinNumberOfPeople;
						MaxNumberOfPeople = configuration.MaxNumberOfPeople;
						// Moves the count into the new range, e.g. a range of 20..500 moves the
						// default 10 to 20.
						NumberOfPersons = MinNumberOfPeople;
					}
				}
			});
		}

		protected override void DoOnAppearing()
		{
			base.DoOnAppearing();
			_trackingService.Track(new EventCalculationTrackingData()
			{
				HomePageOpened = 1
			});
		}

		private async Task GoToCarouselPage(CalculatorCategory category)
		{
			_trackingService.Track(new EventCalculationTrackingData()
			{
				EventName = category.Name,
				NumberOfPersons = NumberOfPersons
			});
			await NavigationService.NavigateToModal(NavigationTarget.CalculatorDetail, new CalculatorCategoryToCalculate { Category = category, NumberOfPersons = NumberOfPersons });
		}

		private async Task EditNumberOfPersons()
		{
			// The prompt starts from the current count, and its error text is built from the
			// current limits.
			var promptResult = await _dialogService.Prompt(new PromptConfig<int>()
			{
				Title = Resources.Prompt_NumberOfPersons,
				Message = Resources.Prompt_NewNumberOfPersons,
				DefaultValue = NumberOfPersons,
				ErrorMessage = string.Format(Resources.Prompt_InvalidNumberOfPersonsFormat, MinNumberOfPeople, MaxNumberOfPeople),
				ErrorMessageTitle = Resources.Prompt_InvalidNumberOfPersonsTitle
			});
			// Cancelling the prompt leaves the count unchanged.
			if (!promptResult.Ok)
			{
				return;
			}
			// The range is checked here as well because the setter would drop an out-of-range
			// value without feedback. Here the user sees an error dialog instead, e.g. for 5 with
			// a range of 10..9999.
			if (promptResult.Value >= MinNumberOfPeople && promptResult.Value <= MaxNumberOfPeople)
			{
				NumberOfPersons = promptResult.Value;
			}
			else
			{
				await _dialogService.ShowError(string.Format(Resources.Prompt_InvalidNumberOfPersonsFormat, MinNumberOfPeople, MaxNumberOfPeople), Resources.Prompt_InvalidNumberOfPersonsTitle);
			}
		}
	}
}
