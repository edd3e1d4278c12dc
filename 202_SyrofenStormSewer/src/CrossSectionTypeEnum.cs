namespace Syrofen.StormSewer
{
    /// <summary>
    /// Closed conduit section shapes; the numeric values are persisted.
    /// </summary>
    public enum CrossSectionTypeEnum
    {
        CircularCxType = 0,
        ArchCxType = 1,
        EllipseCxType = 2,
        BoxCxType = 3,
        BasketHandleCxType = 4,
        HorseshoeCxType = 5,
        EggCxType = 6,
        SemiEllipseCxType = 7,
        // Kinds of a cross section's CrossSectionType that 204's element editor base names (an irregular
        // channel section, a conduit's (pipe) section, a catalog section).
        Irregular = 204001, PipeType = 204002, Catalog = 204003,
    }
}
