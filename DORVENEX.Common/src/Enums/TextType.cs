namespace DORVENEX.Common.Enums
{
    /// <summary>
    /// Keys of the shop's text infos.
    /// </summary>
    public enum TextType
    {
        BasketInfo,
        LoginHomeInfo,
        CancelPaymentMessage
    }
}
