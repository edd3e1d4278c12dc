namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Chooses where profile elevation data comes from.
    /// </summary>
    public enum ElevationDataType
    {
        Automatic = 0,
        GroundElevationDepthCurve = 1,

        // The names that 115's ground profile options and 202's ground profile helper use: a
        // constant ground (no table) and a station-elevation profile curve.
        Constant = Automatic,
        Profile = GroundElevationDepthCurve,
        Curve = GroundElevationDepthCurve
    }
}
