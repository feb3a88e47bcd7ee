/*
 * Cleans an entry's text on every change. Non-digits are dropped, and a number above MaxValue is
 * cut to MaxValue at once. A number below MinValue is raised only when it has at least as many
 * digits as MinValue, so typing toward a valid value is not cut short.
 */
using System.Linq;
using Xamarin.Forms;

namespace DORVENEX.Common.Behaviors
{
    /// <summary>
    /// Keeps an entry's text to digits, and its number within MinValue and MaxValue where they are
    /// set.
    /// </summary>
    public class EntryWithMinMaxValueBehavior : Behavior<Entry>
    {
        public int? MinValue { get; set; }

        public int? MaxValue { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            var text = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
            // A digit string too long for an int fails TryParse and is left unclamped.
            if (text.Length > 0 && int.TryParse(text, out int value))
            {
                if (MaxValue.HasValue && value > MaxValue.Value)
                {
                    text = MaxValue.Value.ToString();
                }
                else if (MinValue.HasValue && value < MinValue.Value && text.Length >= MinValue.Value.ToString().Length)
                {
                    // With MinValue 10, "5" stays while the user keeps typing, but "05" has two
                    // digits and becomes "10".
                    text = MinValue.Value.ToString();
                }
            }

            // Writing Text raises TextChanged again; this check stops that second pass from
            // writing once more.
            if (text != e.NewTextValue)
            {
                entry.Text = text;
            }
        }
    }
}
