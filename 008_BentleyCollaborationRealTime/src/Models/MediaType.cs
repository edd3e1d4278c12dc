namespace Bentley.Collaboration.RealTime.Models
{
    /// <summary>
    /// Media type of the session info. It should be either an audio, screen, or file transfer
    /// </summary>
    public enum MediaType
    {
        /// <summary>
        /// Kind of media a session carries: audio, screen share or file transfer.
        /// </summary>
        Audio,
        Screen,
        File
    };
}
