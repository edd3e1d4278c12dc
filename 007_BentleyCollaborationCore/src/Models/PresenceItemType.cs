namespace Bentley.Collaboration.Core.Models
{
    /// <summary>
    /// Available is -1, so the default value 0 reads as Subscribe, not Available.
    /// </summary>
    public enum PresenceItemType
    {
        Available = -1,
        Subscribe = 0,
        Subscribed = 1,
        Unsubscribe = 2,
        Unsubscribed = 3,
        Unavailable = 4,
        Invisible = 5,
        Visible = 6,
        Error = 7,
        Probe = 8,
        /// <summary>The panel's name for an available presence that carries a show.</summary>
        Show = Available,
        /// <summary>The panel's name for an available presence.</summary>
        Online = Available
    }
}
