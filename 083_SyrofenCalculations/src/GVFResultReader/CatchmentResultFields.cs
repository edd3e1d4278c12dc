/*
 * Names nine catchment result quantities as integer constants, numbered 0 through 8 in declaration
 * order.
 */
namespace Syrofen.Calculations.GVFResultReader
{
    public enum CatchmentResultFields
    {
        Tc,                               
        RationalC,
        Intensity,
        RationalRunoffFlow,
        FlowLocalIn,
        FlowTotalIn,
        FlowTotalOut,
        ModRationalUKC,     
        LocalArealReductionFactor
    }
}
