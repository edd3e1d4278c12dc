/*
 * Defines the segment contract that every time-area curve follows. SegmentBase stores the total
 * area, total time and coefficient. It derives the area for any interval from a subclass's
 * cumulative curve, so each subclass supplies only CumutiveArea and GetRunoffCoefficient.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
    internal interface ISegment
    {
        double GetRunoffCoefficient(double time);

        double GetSegmentArea(double previousTimeInSeconds, double timeInSeconds);

        double CumutiveArea(double timeInSeconds, double totalTimeInSeconds);
    }

    internal abstract class SegmentBase : ISegment
    {
        public SegmentBase(double totalAreaSquareFeet, double totalTimeHours, double runoffCoefficient)
        {
            TotalArea = totalAreaSquareFeet;
            TotalTime = totalTimeHours;
            RunoffCoefficient = runoffCoefficient;
        }

        /// <summary>
        /// Sets all three totals to NaN, for subclasses such as TabularSegment that take their
        /// values from a table instead.
        /// </summary>
        public SegmentBase()
            : this(Double.NaN, double.NaN, double.NaN)
        {
        }

        /// <summary>
        /// The interval's area is the cumulative area at its end minus that at its start, both
        /// measured against the stored TotalTime. Once both ends pass the total time, the result is
        /// zero.
        /// </summary>
        public double GetSegmentArea(double previousTimeInSeconds, double timeInSeconds)
        {
            double cumutiveTime = CumutiveArea(timeInSeconds, TotalTime);
            double previousCumutiveTime = CumutiveArea(previousTimeInSeconds, TotalTime);
            double totalArea = cumutiveTime - previousCumutiveTime;


            return totalArea;
        }

        public abstract double GetRunoffCoefficient(double time);

        public abstract double CumutiveArea(double timeInSeconds, double totalTimeInSeconds);

        protected double TotalArea
        {
            get;
            private set;
        }

        protected double TotalTime
        {
            get;
            private set;
        }

        protected double RunoffCoefficient
        {
            get;
            private set;
        }
    }
}
