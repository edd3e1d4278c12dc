using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph
{
    /// <summary>
    /// A catchment whose runoff is routed through a unit hydrograph: its area definition, time of
    /// concentration, unit hydrograph method and advanced options. Its total area adds the
    /// directly connected impervious area when the options use it.
    /// </summary>
    public abstract class UnitHydrographCatchmentBase : RunoffCatchmentBase, IUnitHydrographCatchment
    {
        protected UnitHydrographCatchmentBase(DataType fType, int ownerID, int id)
            : this(fType, ownerID, id, new UnitHydrographCatchmentAdvancedOptions())
        {
        }

        protected UnitHydrographCatchmentBase(DataType fType, int ownerID, int id, IUnitHydrographCatchmentAdvancedOptions advancedOptions)
            : base(fType, ownerID, id)
        {
            AdvancedOptions = advancedOptions;
        }

        public override double TotalArea
        {
            get
            {
                ICatchmentImperviousRunoff impervious = AdvancedOptions.ImperviousArea;
                return impervious != null && impervious.UseImperviousArea ? PerviousArea + impervious.ImperviousArea : PerviousArea;
            }
        }

        public AreaDefinitionTypeEnum AreaDefinitionType { get; set; }
        public TCInputTypeEnum TcInputType { get; set; }
        public ITimeOfConcentrationCollection TimeOfConcentration { get; set; }
        public UnitHydrographMethodTypeEnum UnitHydrographMethod { get; set; }
        public IUnitHydrographCatchmentAdvancedOptions AdvancedOptions { get; private set; }
    }
}
