/*
 * A list of time-area rows that also flattens its columns into arrays for calculation. Each Get
 * method returns an array sized to the row count but fills it from index 1, so row 0's values are
 * never read.
 */
using System.Collections.Generic;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.UnitHydrograph.TimeArea
{
    public class TimeAreaCoefficientTable : List<ITimeAreaCoefficientData>, ITimeAreaCoefficientTable
    {
        public TimeAreaCoefficientTable()
        { }

        public ITimeAreaCoefficientData Add(double time, double area, double coefficient)
        {
            Add(new TimeAreaCoefficientData(time, area, coefficient));
            // Returns the row just appended, which is the last item of the list.
            return this[Count - 1];
        }

        public double[] GetTableTime()
        {
            double[] temp = new double[Count];
            for (int i = 1; i < Count; i++)
                temp[i] = this[i].Time;
            return temp;
        }

        public double[] GetTableCumulativeArea()
        {
            double[] temp = new double[Count];
            // Row 0's area is skipped and the cumulative total starts from zero. For example,
            // areas {5, 2, 3} give {0, 2, 5}.
            for (int i = 1; i < Count; i++)
                temp[i] = temp[i - 1] + this[i].Area;
            return temp;
        }

        public double[] GetTableCoefficient()
        {
            double[] temp = new double[Count];
            for (int i = 1; i < Count; i++)
                temp[i] = this[i].Coefficient;
            // Index 0 copies the first filled coefficient. For example, {x, 0.4, 0.6} becomes
            // {0.4, 0.4, 0.6}.
            if (temp.Length >= 2)
                temp[0] = temp[1];
            return temp;
        }

        /// <summary>
        /// Returns the maximum of the time array, which includes the zero left at index 0.
        /// </summary>
        public double GetTotalTimeInSeconds()
        {
            double[] times = GetTableTime();
            return MathLibrary.Max(times);
        }
    }
}
