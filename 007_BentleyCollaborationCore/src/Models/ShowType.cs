namespace Bentley.Collaboration.Core.Models
{
    /// <summary>
    /// None is -1, so the default value 0 reads as Away.
    /// </summary>
    public enum ShowType
    {
        None = -1,
        Away = 0,
        Chat = 1,
        DoNotDisturb = 2,
        ExtendedAway = 3,
        // The panel's names for the same shows: Normal is a presence without a show, Dnd is
        // DoNotDisturb.
        Normal = None,
        Dnd = DoNotDisturb,
        /// <summary>The panel's state of a contact that sent no presence.</summary>
        Offline = 4
    }
}
