namespace Bentley.Collaboration.RealTime.Models
{
    /// <summary>
    /// Data type of the session info. It should be either an offer, answer, or candidate
    /// </summary>
    public enum SessionInfoDataType
    {
        /// <summary>
        /// Kind of negotiation message a session info carries: offer, answer or candidate.
        /// </summary>
        Offer,
        Answer,
        Candidate,
        /// <summary>
        /// A call notification (RealTimeProvider starts local audio on one).
        /// </summary>
        Notification
    }
}
