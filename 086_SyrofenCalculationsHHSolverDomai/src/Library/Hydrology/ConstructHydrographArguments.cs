/*
 * Carries the input to a hydrograph rebuild: a time range with its step, the source points with
 * their count, and a DataOK status flag.
 */
using System;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain.Library.Hydrology
{
    //struct   HYG_INPUT
    public class ConstructHydrographArguments : EventArgs
    {
        public ConstructHydrographArguments(double startTime, double increment, double endTime, int nPoints, Point[] points)
        {
            StartTime = startTime;
            Increment = increment;
            EndTime = endTime;
            nHYGpts = nPoints;
            HYGxy = points;
            // DataOK starts at 0; ConstructHydrographLibrary sets it to -1 to mark the input as
            // rejected.
            DataOK = 0;
        }

        public double StartTime { get; private set; }
        public double Increment { get; private set; }
        public double EndTime { get; private set; }
        public int nHYGpts { get; private set; }
        public Point[] HYGxy { get; private set; }
        public int DataOK { get; set; }
    }

}
