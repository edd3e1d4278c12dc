using Bentley.Collaboration.Core.EventModels;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A screenboard (screenshot markup) entry of a conversation with the signal it carries.
    /// </summary>
    public class ConversationScreenboardItem : ConversationBaseItem
    {
        public ScreenboardItemEventArgs ScreenboardArguments { get; set; }
    }
}
