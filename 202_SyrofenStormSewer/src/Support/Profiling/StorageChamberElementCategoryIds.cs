namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// The categories of storage chamber that the pond profile's chamber dimensions tell apart: pipe-like
    /// chambers (circular, box, pipe arch) with a wall, and level-width and volume-per-length chambers
    /// without one, one for each StorageChamberTypeEnum kind (used by
    /// PondProfileStorageChamberDimensionCalculator).
    /// </summary>
    public enum StorageChamberElementCategoryIds
    {
        CircularPipeStorageType = 0,
        BoxPipeStorageType = 1,
        LevelWidthStorageType = 2,
        PipeArchStorageType = 3,
        VolumePerLengthStorageType = 4
    }
}
