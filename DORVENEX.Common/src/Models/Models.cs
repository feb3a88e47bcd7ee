/*
 * Plain data holders passed between pages, services and commands: search navigation parameters, a
 * push message, the logged-in user, my-account menu entries, product edit actions, and the
 * settings and outcome of a text prompt. None of them holds logic, and PromptConfig and
 * PromptResult are generic in the type of the value entered.
 */
using System.Windows.Input;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Navigation;

namespace DORVENEX.Common.Models
{
    public class SearchNavigationParam
    {
        public string Keyword { get; set; }

        public string Url { get; set; }
    }

    public class PushNotificationData
    {
        public string Message { get; set; }
    }

    public class DorvenexUser
    {
        public long UserId { get; set; }

        public string AccessToken { get; set; }

        public string DorvenexId { get; set; }

        public long DorvenexCustomerId { get; set; }

        public string Name { get; set; }

        public string MyOrdersUrl { get; set; }

        public string ChangePasswordUrl { get; set; }
    }

    public class MyAccountOption
    {
        public bool OnlyLoggedUsers { get; set; }

        public string Text { get; set; }

        public string Icon { get; set; }

        public NavigationTarget Target { get; set; }

        public ApplicationsNavigationTarget ApplicationsTarget { get; set; }

        public MyAccountOptionType OptionType { get; set; }

        public ICommand Command { get; set; }
    }

    public class ProductEditActionParam
    {
        public string ActionCaption { get; set; }

        /// <summary>
        /// Typed as object, so a reader has to cast it to whatever type the sender stored.
        /// </summary>
        public object ActionData { get; set; }

        public ProductEditActionType ActionType { get; set; }

        public Product Product { get; set; }
    }

    public class PromptConfig<T>
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string Placeholder { get; set; }

        public T DefaultValue { get; set; }

        /// <summary>
        /// Nullable, so a config can leave the length unset.
        /// </summary>
        public int? MaxLength { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }

        public string ErrorMessage { get; set; }

        public string ErrorMessageTitle { get; set; }
    }

    public class PromptResult<T>
    {
        public bool Ok { get; set; }

        public T Value { get; set; }
    }
}
