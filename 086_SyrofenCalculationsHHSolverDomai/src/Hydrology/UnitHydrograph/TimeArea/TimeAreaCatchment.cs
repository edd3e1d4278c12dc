using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.TimeArea
{
    /// <summary>
    /// A time-area catchment: its area (acres) arrives over its total time by a linear or HEC curve
    /// or by its own time-area table, each part taking its runoff coefficient. Pervious and
    /// impervious subareas, or subareas with losses of their own, may stand for the whole.
    /// </summary>
    public class TimeAreaCatchment : UnitHydrographCatchmentBase, ICatchmentTimeArea
    {
        public TimeAreaCatchment(int id)
            : base(DataType.FRMNONE, id, id)
        {
            SubareasAsCatchments = new TimeAreaCatchmentCollection();
        }

        public TimeAreaMethodEnum TimeAreaMethod { get; set; }
        public double RunoffCoefficient { get; set; }
        public TimeModeType TimeMode { get; set; }
        public ITimeAreaSubarea PerviousSubarea { get; set; }
        public ITimeAreaSubarea ImperviousSubarea { get; set; }
        public ITimeAreaCoefficientTable TimeAreaCoefficientTable { get; set; }
        public ITimeAreaCatchmentCollection SubareasAsCatchments { get; private set; }

        /// <summary>
        /// A time-area table's own times replace the time of concentration; otherwise the composite
        /// Tc (hours) is the total time.
        /// </summary>
        public double GetTotalTimeInSeconds()
        {
            if (TimeAreaMethod == TimeAreaMethodEnum.UserDefined && TimeAreaCoefficientTable != null)
                return TimeAreaCoefficientTable.GetTotalTimeInSeconds();
            return Unit.Seconds.ConvertFrom(TimeOfConcentration.CompositeTc, Unit.Hours);
        }

        public double GetTotalArea()
        {
            return PerviousArea;
        }
    }
}
