namespace Syrofen.Domain.StormSewer.Library.ClimateFile
{
    /// <summary>
    /// The format of a climate file, as ClimateFileLibrary.GetClimateFileType finds it.
    /// </summary>
    public enum ClimateFileType
    {
        Unknown,
        EpaSwmm5
    }
}
