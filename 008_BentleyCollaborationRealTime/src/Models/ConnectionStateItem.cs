namespace Bentley.Collaboration.RealTime.Models
{
    /// <summary>
    /// NOTE: Do not change the order of states. The states are ordered in increasing 
    /// order from "initial" state to "final" state, i.e., "closed".
    /// </summary>
    public enum ConnectionStateItem
    {
        /// <summary>
        /// Numbering starts at 1 and rises toward Closed, so states can be compared by value.
        /// </summary>
        New = 1,
        Initializing = 2,
        Connecting = 3,
        Connected = 4,
        Failing = 5,
        Failed = 6,
        Closing = 7,
        Closed = 8
    }
}
