namespace Bentley.Collaboration.Core.Models
{
    /// <summary>
    /// The default value 0 is SentFile, so an unset entry reads as a sent file.
    /// </summary>
    public enum TranscriptItemType
    {
        SentFile = 0,
        ReceivedFile = 1,
        VoiceCall = 2,
        // The panel's names: a file the user sent, a file another composed and sent to the user,
        // and a call's session line.
        UserSent = SentFile,
        UserComposed = ReceivedFile,
        SessionControl = VoiceCall
    }
}
