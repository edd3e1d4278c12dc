// Stand-in for the advisor's entity library (the maker's, outside code): the session information that
// the feature tracking reads and writes.
namespace Bentley.Connect.Advisor.Entity
{
    public static class Globals
    {
        public static readonly SessionInformation CASessionInformation = new SessionInformation();
    }

    public class SessionInformation
    {
        /// <summary>The licence server's address; empty takes the tracking's default server.</summary>
        public string BuddiUrl { get; set; }

        public string Ca_Version { get; set; }

        /// <summary>Whether the tracked features are shown in the feature-tracking console window.</summary>
        public bool FTConsoleWindow { get; set; }
    }
}
