namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// The kind a cross section node's CrossSectionType field holds: 0 for a section of its own (custom),
    /// which reads its own fields instead of a catalog cross section's (used by
    /// CrossSectionProfileComponentAdapter).
    /// </summary>
    public enum CrossSectionTypes
    {
        Custom = 0
    }
}
