/*
 * External application targets for navigation; Youtube is the only member.
 */
namespace DORVENEX.Common.Navigation
{
    public enum ApplicationsNavigationTarget
    {
        Youtube
    }
}
