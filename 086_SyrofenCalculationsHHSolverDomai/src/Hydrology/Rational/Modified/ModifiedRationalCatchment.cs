using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational.Modified
{
    /// <summary>
    /// A modified rational catchment: the storm duration that needs the most storage, against an
    /// allowed outflow given directly or by the pre-development time of concentration and C-areas.
    /// </summary>
    public class ModifiedRationalCatchment : RationalCatchmentBase, ICatchmentModifiedRational
    {
        public ModifiedRationalCatchment(int ownerID, int id)
            : base(DataType.FRMRATNETMOD, ownerID, id)
        {
            PreTimeOfConcentration = new TimeOfConcentrationCollection();
            PreCArea = new CAreaDataCollection();
        }

        public OutflowCriteriaType OutflowCriteria { get; set; }
        public ITimeOfConcentrationCollection PreTimeOfConcentration { get; private set; }
        public ICAreaDataCollection PreCArea { get; private set; }
        public double Target { get; set; }
        public bool UserDefinedTD { get; set; }
        public double UserDefinedCriticalTD { get; set; }
        public StorageEstimationMethodType MethodType { get; set; }
    }
}
