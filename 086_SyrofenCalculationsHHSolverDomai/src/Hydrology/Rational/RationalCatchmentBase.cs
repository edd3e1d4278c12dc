using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational
{
    /// <summary>
    /// A rational method catchment: its time of concentration and its C-area rows, both loaded into
    /// the collections it starts with, and the adjustment applied to C (1 leaves C as it is).
    /// </summary>
    public abstract class RationalCatchmentBase : CatchmentBase, ICatchmentRational
    {
        protected RationalCatchmentBase(DataType fType, int ownerID, int id)
            : base(fType, ownerID, id)
        {
            TimeOfConcentration = new TimeOfConcentrationCollection();
            CArea = new CAreaDataCollection();
            CAdjustment = 1.0;
        }

        public TCInputTypeEnum TcInputType { get; set; }
        public ITimeOfConcentrationCollection TimeOfConcentration { get; private set; }
        public ICAreaDataCollection CArea { get; private set; }
        public double CAdjustment { get; set; }
    }
}
