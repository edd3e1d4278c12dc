using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A chat message in a conversation.
    /// </summary>
    public class ConversationTextItem : ConversationBaseItem
    {
        public MessageItem Message { get; set; }
    }
}
