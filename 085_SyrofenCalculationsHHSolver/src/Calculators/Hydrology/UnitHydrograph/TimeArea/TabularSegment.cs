/*
 * Takes cumulative area and runoff coefficient from a catchment's table rather than a formula.
 * Cumulative area is interpolated linearly between table times. The coefficient is picked by
 * splitting the table into equal bands of the time ratio. The base class totals are left as NaN
 * because the table supplies everything.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
    internal class TabularSegment : SegmentBase
    {
        public TabularSegment(ITimeAreaCoefficientTable timeAreaTable)
        {
            TableTime = timeAreaTable.GetTableTime();
            TableArea = timeAreaTable.GetTableCumulativeArea();
            TableCoefficient = timeAreaTable.GetTableCoefficient();
        }

        /// <summary>
        /// Scans every interval, matching either end within 1e-8 or interpolating inside it. The
        /// second argument is ignored. A time that matches no interval returns the initial 0.0, and
        /// with fewer than two entries the loop does not run. For example, times [0, 10, 20] with
        /// areas [0, 40, 100] at time 15 give 40 + 5 × 60 / 10 = 70.
        /// </summary>
        public override double CumutiveArea(double time, double dummyTime)
        {
            double  cumulativeArea = 0.0;
            for (int i = 1; i < TableArea.Length; i++)
            {
                double timePrevious = TableTime[i - 1];
                double timeNext = TableTime[i];

                double areaPrevious = TableArea[i - 1];
                double areaNext = TableArea[i];

                if (Math.Abs(time - timePrevious) < 0.00000001)
                {
                    cumulativeArea = areaPrevious;
                }

                if (Math.Abs(time - timeNext) < 0.00000001)
                {
                    cumulativeArea = areaNext;
                }

                if (time > timePrevious && time < timeNext)
                {
                    cumulativeArea = areaPrevious + (time - timePrevious) *
                        (areaNext - areaPrevious) / (timeNext - timePrevious);
                }
            }

            return cumulativeArea;
        }

        /// <summary>
        /// The ratio maps to a band by flooring ratio × length and capping at the last entry. For
        /// example, with 4 coefficients, 0.6 gives 2.4 and index 2, while 1.0 gives 4, capped to 3.
        /// </summary>
        public override double GetRunoffCoefficient(double timeRate)
        {
            double timeIndex = timeRate * TableCoefficient.Length;
            int timeInt = (int)timeIndex;
            if (timeInt > TableCoefficient.Length - 1)
            {
                timeInt = TableCoefficient.Length - 1;
            }
            return TableCoefficient[timeInt];
        }

        private double[] TableTime
        {
            get;
            set;
        }

        private double[] TableArea
        {
            get;
            set;
        }

        private double[] TableCoefficient
        {
            get;
            set;
        }
    }
}
