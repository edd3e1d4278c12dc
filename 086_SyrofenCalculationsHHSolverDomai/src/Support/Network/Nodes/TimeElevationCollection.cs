/*
 * A series of time-elevation pairs in hours and feet. It can write itself into one slice of a
 * shared three-dimensional table, offsetting each column by a constant and widening the per-column
 * minimum and maximum.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes
{
    public class TimeElevationCollection : UnitizedSeries<ITimeElevation>, ITimeElevationCollection
    {
        private const int COLUMN1 = 1;
        private const int COLUMN2 = 2;

        public TimeElevationCollection()
            : base(UnitIndex.Hours, UnitIndex.Feet)
        {
        }

        public void Add(double time, double elevation)
        {
            Add(new TimeElevation(time, elevation));
        }

        public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
        {
            // Data starts at row 1, and row 0 is left untouched. For example, with AddConst[1] =
            // 0.5, a point at time 2 is written as 2.5 in column 1.
            for (int i = 1; i <= Count; i++)
            {
                ITimeElevation item = this[i - 1];
                Txy[TblCount, i, COLUMN1] = item.Time + AddConst[COLUMN1];
                Txy[TblCount, i, COLUMN2] = item.Elevation + AddConst[COLUMN2];
                CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, i, COLUMN1);
                CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, i, COLUMN2);
            }
        }

        /// <summary>
        /// MinVal and MaxVal are only widened and carry over between calls, so their starting
        /// values set the first bounds.
        /// </summary>
        private static void CheckMinMaxValues(double[,,] Txy, int TblCount, double[] MinVal, double[] MaxVal, int i, int column)
        {
            if (Txy[TblCount, i, column] < MinVal[column])
                MinVal[column] = Txy[TblCount, i, column];
            if (Txy[TblCount, i, column] > MaxVal[column])
                MaxVal[column] = Txy[TblCount, i, column];
        }

        public int nRows { get { return Count; } }

        /// <summary>
        /// Always two columns, time and elevation, matching COLUMN1 and COLUMN2.
        /// </summary>
        public int nCols { get { return 2; } }
    }
}
