using Bentley.Collaboration.Core.EventModels;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A whiteboard entry of a conversation with the whiteboard signal it carries.
    /// </summary>
    public class ConversationWhiteboardItem : ConversationBaseItem
    {
        public WhiteboardItemEventArgs WhiteboardArguments { get; set; }
    }
}
