using Bentley.Collaboration.Core.EventModels;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A call or screen-share entry of a conversation with the IceLink signalling that started it.
    /// </summary>
    public class ConversationCallItem : ConversationBaseItem
    {
        public ConversationCallItem()
        {
            Icon = ConversationCallIconType.VoiceCall;
        }

        public IceLinkItemEventArgs IceLinkArguments { get; set; }
    }
}
