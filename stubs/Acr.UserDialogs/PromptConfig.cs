// Stand-in for the Acr.UserDialogs package: what a prompt asks, what it answers, and its keyboard kind.
namespace Acr.UserDialogs
{
    /// <summary>
    /// The package's InputType also has Email, Password, Phone and Url kinds, which are absent
    /// here.
    /// </summary>
    public enum InputType
    {
        Default,
        Name,
        Number
    }

    public class PromptConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string Text { get; set; }

        public string Placeholder { get; set; }

        public InputType InputType { get; set; } = InputType.Default;

        public int? MaxLength { get; set; }

        public bool IsCancellable { get; set; } = true;

        public string OkText { get; set; } = "OK";

        public string CancelText { get; set; } = "Cancel";
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }

        public string Value
        {
            get { return Text; }
        }
    }
}
