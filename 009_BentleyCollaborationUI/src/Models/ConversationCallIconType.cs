/*
 * Two string constants, each a single character, give the icon for voice calls and screen sharing.
 */
namespace Bentley.Collaboration.UI.Models
{
    public static class ConversationCallIconType
    {
        public const string VoiceCall = "\uF095";
        public const string ScreenShare = "\uF108";
    }
}
