namespace Syrofen.Domain.StormSewer.Library.ClimateFile
{
    /// <summary>
    /// The format of a climate file, as ClimateFileLibrary.GetClimateFileType finds it.
    /// </summary>
    public enum ClimateFileType
    {
        Unknown,
        EpaSwmm5,
        // Kinds the SWMM input builder (107) names.
        UserCreated = 10701
    }
}
