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
    }
}
