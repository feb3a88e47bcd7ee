using DORVENEX.Common.Behaviors;
using System.Linq;
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
	/// <summary>
	/// The product counter entry. Allows the value to be limited within a minimum and a maximum numeric value. Automatically
	/// filters out any non-digits and prevent entering values that go above or below the limits if these limits are entered.
	/// </summary>
	public class ProductCounterEntry : Entry
	{
		#region Constructors

		public ProductCounterEntry()
		{
			Keyboard = Keyboard.Numeric;
		}

		#endregion

		#region Bindable Properties

		public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(int?), typeof(ProductCounterEntry), null, propertyChanged: MinValuePropertyChanged);
		public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(int?), typeof(ProductCounterEntry), null, propertyChanged: MaxValuePropertyChanged);

		public static readonly BindableProperty IsEmptyValueProperty = BindableProperty.Create(nameof(IsEmptyValue), typeof(bool), typeof(ProductCounterEntry), false);

		/// <summary>
		/// Determine if the value is empty or not
		/// </summary>
		public bool IsEmptyValue
		{
			get { return (bool)GetValue(IsEmptyValueProperty); }
			set { SetValue(IsEmptyValueProperty, value); }
		}

		/// <summary>
		/// The minimum value the entry can have
		/// </summary>
		public int? MinValue
		{
			get { return (int?)GetValue(MinValueProperty); }
			set { SetValue(MinValueProperty, value); }
		}

		/// <summary>
		/// The maximum value the entry can have
		/// </summary>
		public int? MaxValue
		{
			get { return (int?)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
		}

		private static void MinValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ProductCounterEntry)bindable).MinValuePropertyChanged((int?)oldValue, (int?)newValue);
		}

		private void MinValuePropertyChanged(int? oldValue, int? newValue)
		{
			CreateOrUpdateBehavior();
		}
		private static void MaxValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ProductCounterEntry)bindable).MaxValuePropertyChanged((int?)oldValue, (int?)newValue);
		}

		private void MaxValuePropertyChanged(int? oldValue, int? newValue)
		{
			CreateOrUpdateBehavior();
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == TextProperty.PropertyName)
			{
				IsEmptyValue = string.IsNullOrEmpty(Text);
			}
		}

		private void CreateOrUpdateBehavior()
		{
			if (MinValue == null && MaxValue == null)
			{
				foreach (var minMaxBehavior in Behaviors.OfType<EntryWithMinMaxValueBehavior>().ToList())
					Behaviors.Remove(minMaxBehavior);
				return;
			}

			var behavior = Behaviors.OfType<EntryWithMinMaxValueBehavior>()
				.FirstOrDefault();
			if (behavior == null)
			{
				behavior = new EntryWithMinMaxValueBehavior();
				Behaviors.Add(behavior);
			}

			behavior.MinValue = MinValue;
			behavior.MaxValue = MaxValue;
		}

		#endregion

	}
}
