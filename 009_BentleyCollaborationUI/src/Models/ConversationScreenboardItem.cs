using Bentley.Collaboration.Core.EventModels;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A screenboard (screenshot markup) entry of a conversation with the signal it carries
    /// (written here because no part declares it; its callers give the members).
    /// </summary>
    public class ConversationScreenboardItem : ConversationBaseItem
    {
        public ScreenboardItemEventArgs ScreenboardArguments { get; set; }
    }
}
