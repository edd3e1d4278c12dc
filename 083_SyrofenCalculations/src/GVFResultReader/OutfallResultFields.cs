/*
 * Numbers outfall results in declaration order, from Depth at 0 to LocalRationalFlow at 26. Four
 * hydraulic members come first, followed by the System (4–11), Lost (12–18) and Local (19–26)
 * blocks.
 */
namespace Syrofen.Calculations.GVFResultReader
{
    public enum OutfallResultFields
    {
        Depth,
        HydraulicGradeLine,
        EnergyGradeLine,
        TotalFlow,

        SystemCA,
        SystemAdditionalFlow,
        SystemFixedFlow,
        SystemFlowTime,
        SystemIntensity,
        SystemArealReductionFactor,
        SystemKnownFlow,
        SystemRationalFlow,

        LostCA,
        LostAdditionalFlow,
        LostFixedFlow,
        LostFlowTime,
        LostIntensity,
        LostKnownFlow,
        LostRationalFlow,

        LocalCA,
        LocalAdditionalFlow,
        LocalFixedFlow,
        LocalFlowTime,
        LocalIntensity,
        LocalKnownFlow,
        LocalRationalFlow
    }
}
