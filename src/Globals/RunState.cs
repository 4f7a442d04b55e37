/*
 * Static flags and a status message shared across the program; DomainBrowser sets ConnectionFailed
 * and DomainUnreachable.
 */
namespace Globals
{
    class RunState
    {
        //General
        public static bool ConnectionFailed;
        public static string StatusMessage;
        public static bool DomainUnreachable;
        public static bool IsEnabled;
        public static bool ProperPathFlag;
        public static bool Threading;
    };
}
