namespace Syrofen.Calculations.HandH.Calculations.Hydraulics.Volumes
{
    /// <summary>
    /// The element type that the pipe and storage-chamber volume calculators give the temporary
    /// element they run a pond's volume on (the calculators name it). Its
    /// value is the pipe-volume kind of a storm-sewer pond.
    /// </summary>
    public enum ElementType
    {
        PipeVolume = (int)Syrofen.Domain.StormSewer.DynamicVolumeType.PipeVolume,
    }
}
