namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph
{
    /// <summary>
    /// A unit hydrograph catchment's base flow, calculation increment and directly connected
    /// impervious area.
    /// </summary>
    public class UnitHydrographCatchmentAdvancedOptions : IUnitHydrographCatchmentAdvancedOptions
    {
        public UnitHydrographCatchmentAdvancedOptions()
        {
            ImperviousArea = new CatchmentImperviousRunoff();
        }

        public double BaseFlow { get; set; }
        public IHydrograph BaseflowHydrograph { get; set; }
        public double CalculationIncrement { get; set; }
        public ICatchmentImperviousRunoff ImperviousArea { get; private set; }
    }
}
