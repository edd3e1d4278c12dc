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
        ExtendedAway = 3
    }
}
