/*
 * Two elevation data types: Automatic (0) and GroundElevationDepthCurve (1).
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public enum ElevationDataType
    {
        Automatic = 0,
        GroundElevationDepthCurve = 1
    }
}
