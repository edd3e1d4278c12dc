using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.Zendadex
{
    public partial class PatternDataReader
    {
        /// <summary>
        /// Turns the curve, read in hours from midnight, into hours from the simulation start over one
        /// pattern length (as the GVF solver reads it), through the storm-sewer pattern adjuster.
        /// </summary>
        private void AdjustPatternForSimulationStartTime(GVFPattern pattern, double simulationStartTimeHoursFromMidnight)
        {
            List<double> times = new List<double>(pattern.PatternCurve.Count);
            List<double> multipliers = new List<double>(pattern.PatternCurve.Count);
            foreach (Point point in pattern.PatternCurve)
            {
                times.Add(point.X - pattern.StartTime);
                multipliers.Add(point.Y);
            }

            PatternAdjuster.AdjustPattern(ref times, ref multipliers, pattern.StartTime, simulationStartTimeHoursFromMidnight,
                pattern.PatternType == PatternType.Stepwise);

            pattern.PatternCurve = new ArrayList(times.Count);
            for (int i = 0; i < times.Count; i++)
                pattern.PatternCurve.Add(new Point(times[i], multipliers[i]));
        }
    }
}
