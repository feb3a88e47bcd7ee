/*
 * Picks the row template for each account option by its OptionType. The five templates are set as
 * properties, and a template left unset is returned as null.
 */
using System;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Models;
using Xamarin.Forms;

namespace DORVENEX.Common.TemplateSelectors
{
	public class MyAccountOptionsListTemplateSelector : DataTemplateSelector
    {
		public DataTemplate NavigationTemplate { get; set; }
		public DataTemplate ApplicationNavigationTemplate { get; set; }
		public DataTemplate ToggleTemplate { get; set; }
		public DataTemplate CommandTemplate { get; set; }
		public DataTemplate GroupHeaderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be MyAccountOption; any other item makes this cast throw
            // InvalidCastException.
            var myAccountOption = (MyAccountOption)item;

            switch (myAccountOption.OptionType)
            {
				case MyAccountOptionType.Navigation: return NavigationTemplate;
				case MyAccountOptionType.ApplicationNavigation: return ApplicationNavigationTemplate;
				// Setup rows, such as the push-notification switch, use the toggle template.
				case MyAccountOptionType.Setup: return ToggleTemplate;
				case MyAccountOptionType.Command: return CommandTemplate;
				case MyAccountOptionType.GroupHeader: return GroupHeaderTemplate;

                // An OptionType outside the five handled values throws instead of falling back to
                // a template.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
