/*
 * Splits a segment's contributing area into per-time-step slices and pairs each slice with a
 * runoff coefficient. Compute must run before the two arrays are read. Index 0 of each array stays
 * zero, and slices that start at or after the total time also stay zero.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
    internal class SegmentCalculator
    {
        public SegmentCalculator(ISegment segment)
        {
            this.Segment = segment;
        }

        /// <summary>
        /// Step i covers the time from (i−1)·Δ to i·Δ hours, converted to rounded seconds. For
        /// example, with Δ = 0.1 h and a total of 1800 s, step 1 spans 0–360 s at ratio 0.2. Step 6
        /// starts at 1800 s, is not below the total and stays zero.
        /// </summary>
        public void Compute(int size, double timeStepHours, double totalTimeSeconds)
        {
            SegmentAreas = new double[size];
            SegmentCoefficients = new double[size];

            for (int i = 1; i < size; i++)
            {
                double timeEnd = i * timeStepHours;
                double timeStart = timeEnd - timeStepHours;

                // Rounding to whole seconds lets a start such as 5 × 0.1 h compare equal to 1800
                // s, instead of missing it by a floating-point fraction.
                double timeInSeconds = Math.Round(Unit.Seconds.ConvertFrom(timeEnd, Unit.Hours));
                double timeInSecondsStart = Math.Round(Unit.Seconds.ConvertFrom(timeStart, Unit.Hours));

                double timeRatio = timeInSeconds / totalTimeSeconds;

                if (timeInSecondsStart < totalTimeSeconds)
                {
                    SegmentAreas[i] = Segment.GetSegmentArea(timeInSecondsStart, timeInSeconds);
                    SegmentCoefficients[i] = Segment.GetRunoffCoefficient(timeRatio);
                }

                // Clamps negative slices to zero, which can occur if a curve's cumulative area
                // drops between two times.
                if (SegmentAreas[i] < 0)
                {
                    SegmentAreas[i] = 0;
                }
            }
        }

        public double[] SegmentAreas
        {
            get;
            private set;
        }

        public double[] SegmentCoefficients
        {
            get;
            private set;
        }

        private ISegment Segment
        {
            get;
            set;
        }
    }
}
