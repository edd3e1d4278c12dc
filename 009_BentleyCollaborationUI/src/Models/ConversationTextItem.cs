using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A chat message in a conversation (written here because no part declares it; its callers
    /// give the members).
    /// </summary>
    public class ConversationTextItem : ConversationBaseItem
    {
        public MessageItem Message { get; set; }
    }
}
