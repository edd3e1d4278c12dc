/*
 * Convolves rainfall intensity with per-step segment areas and coefficients to build a runoff
 * hydrograph. Each output point at step i sums area × coefficient × intensity over every earlier
 * lag. The result is returned as a time series starting at time zero.
 */
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
   public class TimeAreaCalculator
   {
      public TimeAreaCalculator()
      { }

      /// <summary>
      /// SegmentAreas and SegmentCoefficients need an entry for every index below the curve's
      /// length, and the curve needs at least three points for the explicit first two steps.
      /// Intensity index 0 is never used, and output index 0 stays zero.
      /// </summary>
      public ITimeSeries Compute(TimeAreaComputeArguments arguments)
      {
         double[] time, intensity;
         arguments.IntensityCurve.ToArray(out time, out intensity);

         double[] hydrograph = new double[arguments.IntensityCurve.Count];

         // Dividing by 12 and by 3600 means an intensity in inches per hour over an area in square
         // feet comes out in cubic feet per second.
         double ftSec2CfsConvert = 1.0 / (12 * 3600);

         hydrograph[0] = 0;
         hydrograph[1] = arguments.SegmentAreas[1] * arguments.SegmentCoefficients[1] * intensity[1] * ftSec2CfsConvert;
         hydrograph[2] = ((arguments.SegmentAreas[1] * arguments.SegmentCoefficients[1] * intensity[2]) + 
                           (arguments.SegmentAreas[2] * arguments.SegmentCoefficients[2] * intensity[1])) * ftSec2CfsConvert;

         // Steps 1 and 2 above are the same sum written out. For example, step 3 adds A1·C1·I3 +
         // A2·C2·I2 + A3·C3·I1.
         for (int i = 3; i < time.Length; i++)
         {
            for (int k = 1; k < i + 1; k++)
            {
               hydrograph[i] += (arguments.SegmentAreas[k] * arguments.SegmentCoefficients[k] * intensity[i - k + 1]) * ftSec2CfsConvert;
            }
         }

         ITimeSeries totalHydrograph = NewHydrograph(hydrograph, arguments.IntensityCurve.Increment, arguments.IntensityCurve.End);
         return totalHydrograph;
      }

      /// <summary>
      /// Point i is placed at i × timeStep, so the series starts at zero however the intensity
      /// curve's own times begin.
      /// </summary>
      private ITimeSeries NewHydrograph(double[] totalHydrograph, double timeStep, double endTime)
      {
          ITimeSeries timeSeries = new TimeSeries(0, 0);
          for (int i = 0; i < totalHydrograph.Length; i++)
          {
              double time = i * timeStep;
              timeSeries.Add(time, totalHydrograph[i]);
          }
          return timeSeries;
      }
   }
}
