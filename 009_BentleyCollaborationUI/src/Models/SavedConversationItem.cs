using System;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// One saved conversation as SavedConversationsDatabase stores and lists it (written here
    /// because no part declares it; its callers give the members).
    /// </summary>
    public class SavedConversationItem
    {
        public int ConversationID { get; set; }

        public string SubjectID { get; set; }

        public string SubjectName { get; set; }

        public DateTime SavedTime { get; set; }

        public string ConversationsString { get; set; }
    }
}
