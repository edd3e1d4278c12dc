using Bentley.Collaboration.UI.Models;

namespace Bentley.Collaboration.UI.Globals
{
    /// <summary>
    /// The signed-in session's shared state (written here because no part declares it; only the
    /// members that the built files use).
    /// </summary>
    public static class ExpertAdvisorInformation
    {
        /// <summary>The signed-in user's name; saved conversations are kept per user.</summary>
        public static string UserName { get; set; }

        /// <summary>The host product's id, handed in by ExpertAdvisorControl's Initialize.</summary>
        public static int ParentApplicationId { get; set; }

        /// <summary>The CONNECT project the panel works in.</summary>
        public static ProjectItem CurrentProject { get; set; }
    }
}
