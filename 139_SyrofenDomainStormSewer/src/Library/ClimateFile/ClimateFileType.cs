namespace Syrofen.Domain.StormSewer.Library.ClimateFile
{
    /// <summary>
    /// The format of a climate file, as ClimateFileLibrary.GetClimateFileType finds it.
    /// </summary>
    public enum ClimateFileType
    {
        Unknown,
        EpaSwmm5,
        // Kinds the SWMM input builder (107) names that no member above is; numbered away from the others.
        UserCreated = 10701
    }
}
