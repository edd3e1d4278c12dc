using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.ILSAX
{
    /// <summary>
    /// An ILSAX catchment: its impervious subarea, its pervious and supplementary subarea and the
    /// soil type and antecedent moisture of the pervious one.
    /// </summary>
    public class ILSAXCatchment : UnitHydrographCatchmentBase, IILSAXCatchment
    {
        public ILSAXCatchment(int ownerID, int id)
            : base(DataType.FRMNONE, ownerID, id)
        {
        }

        public double MoistureCondition { get; set; }
        public double SoilType { get; set; }
        public ISubarea ImperviousSubarea { get; set; }
        public ILSAXPerviousCoverDefinitionTypeEnum PerviousCoverDefinitionType { get; set; }
        public IILSAXPerviousAndSupplementalSubarea PerviousAndSupplementalSubarea { get; set; }
        public IILSAXUserDefinedSoilType UserDefinedPerviousCover { get; set; }
    }
}
