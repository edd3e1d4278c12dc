namespace Bentley.Collaboration.UI.Globals
{
    /// <summary>
    /// The panel's settings (written here because no part declares it; only the members that the
    /// built files use).
    /// </summary>
    public static class ExpertAdvisorSettings
    {
        /// <summary>The layout version stamped on each saved conversation: the one table layout
        /// that SavedConversationsDatabase creates.</summary>
        public static string CurrentSavedConversationsSchemaVersion { get; set; } = "1.0";
    }
}
