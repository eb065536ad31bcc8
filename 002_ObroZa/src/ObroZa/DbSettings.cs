/*
 * A compile-time passcode constant, shared by all callers.
 */
namespace ObroZa
{
    public static class DbSettings
    {
        public const string Passcode = "<container-secret>";
    }
}
