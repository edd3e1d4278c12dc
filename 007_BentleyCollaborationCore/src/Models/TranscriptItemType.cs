namespace Bentley.Collaboration.Core.Models
{
    /// <summary>
    /// The default value 0 is SentFile, so an unset entry reads as a sent file.
    /// </summary>
    public enum TranscriptItemType
    {
        SentFile = 0,
        ReceivedFile = 1,
        VoiceCall = 2
    }
}
