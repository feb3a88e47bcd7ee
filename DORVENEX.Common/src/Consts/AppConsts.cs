/*
 * Fixed user-facing texts; the only entry is a German message shown when no application could be
 * started to open a link.
 */
namespace DORVENEX.Common.Consts
{
    public static class AppConsts
    {
        public static class PlatformErrorResources
        {
            public const string CannotStartExternalApplication = "Die Anwendung zum Öffnen dieses Links konnte nicht gestartet werden.";
        }
    }
}
