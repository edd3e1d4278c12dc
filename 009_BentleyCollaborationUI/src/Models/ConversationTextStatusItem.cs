namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A status line in a conversation, such as an offline-message notice (written here because
    /// no part declares it; its callers give the members).
    /// </summary>
    public class ConversationTextStatusItem : ConversationBaseItem
    {
        public string Status { get; set; }
    }
}
