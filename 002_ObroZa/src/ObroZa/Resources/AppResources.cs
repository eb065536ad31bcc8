/*
 * Fixed English interface strings, used by callers as constants.
 */
namespace ObroZa
{
    public static class AppResources
    {
        public const string Hint = "Hint";
        public const string SettingsSaved = "Settings saved";
        public const string Cancel = "Cancel";
    }
}
