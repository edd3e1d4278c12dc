using Bentley.Collaboration.Core.EventModels;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// A call or screen-share entry of a conversation with the IceLink signalling that started it
    /// (written here because no part declares it; its callers give the members).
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
