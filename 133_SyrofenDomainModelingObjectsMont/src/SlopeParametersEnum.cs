namespace Syrofen.Domain.ModelingObjects.Montana
{
    /// <summary>
    /// Which two of start invert, stop invert and slope are entered; the third is derived from
    /// them.
    /// </summary>
    public enum SlopeParametersEnum
    {
        StartInvertStopInvert = 0,
        StartInvertSlope = 1,
        StopInvertSlope = 2,

        // Both inverts entered: the slope is computed from them (SlopeField).
        Compute = StartInvertStopInvert
    }
}
