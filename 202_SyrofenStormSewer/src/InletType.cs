/*
 * Inlet capacity methods, from maximum capacity to a HEC-22 inlet.
 */
namespace Syrofen.StormSewer
{
    public enum InletType
    {
        MaximumCapacity = 0,
        RatingCurve = 1,
        PercentCapture = 2,
        Hec22Inlet = 3,
    }
}
