namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// How a pond is routed (the routing calculators' PondType: 0 is a normal pond with a volume
    /// and an outflow curve, 1 a pond with no outlet, 2 a pond with no volume table), and the
    /// element type ids under which the pond worksheets' results are kept.
    /// </summary>
    public enum PondType
    {
        Retention = 1,
        ChannelPond = 2,
        MinimumDrainTime = Syrofen.Domain.SupportElementType.MinDrainTime,
        Tr55GraphicalPeakAndStorage = Syrofen.Domain.SupportElementType.TR55GraphicalPeakStorage,
        Tr55TabularHydrograph = Syrofen.Domain.SupportElementType.TR55TabularHydrograph
    }
}
