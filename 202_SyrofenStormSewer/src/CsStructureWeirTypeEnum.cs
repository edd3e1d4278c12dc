/*
 * Weir kinds: transverse, side flow, V-notch or trapezoidal.
 */
namespace Syrofen.StormSewer
{
    public enum CsStructureWeirTypeEnum
    {
        CsTransverseWeirType = 0,
        CsSideFlowWeirType = 1,
        CsVNotchWeirType = 2,
        CsTrapezoidalWeirType = 3,
    }
}
