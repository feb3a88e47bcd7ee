using System.Globalization;
using DORVENEX.Base.Interfaces;

namespace DORVENEX.Common.Services
{
    /// <summary>
    /// The device's language in the shop's form, such as de_DE.
    /// </summary>
    public class LocaleService : ILocaleService
    {
        private const string DefaultCode = "de_DE";

        public string GetFormattedCode()
        {
            var name = CultureInfo.CurrentUICulture.Name;
            return string.IsNullOrEmpty(name) ? DefaultCode : name.Replace('-', '_');
        }
    }
}
