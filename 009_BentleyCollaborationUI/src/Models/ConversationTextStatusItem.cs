namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A status line in a conversation, such as an offline-message notice.
    /// </summary>
    public class ConversationTextStatusItem : ConversationBaseItem
    {
        public string Status { get; set; }
    }
}
