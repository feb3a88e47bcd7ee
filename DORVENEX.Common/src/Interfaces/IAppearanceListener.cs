/*
 * Told whether its page has appeared (true) or disappeared (false).
 */
namespace DORVENEX.Common.Interfaces
{
    public interface IAppearanceListener
    {
        void AppearingChanged(bool appeared);
    }
}
