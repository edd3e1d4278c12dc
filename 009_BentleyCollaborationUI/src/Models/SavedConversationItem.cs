using System;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// One saved conversation as SavedConversationsDatabase stores and lists it.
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
