/*
 * Models a HEC-style cumulative time-area curve. Contributing area follows 1.414·r^1.5 of the
 * total up to half the concentration time, then 1 − 1.414·(1 − r)^1.5 until the full area. The
 * runoff coefficient is the same at every time.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
   /// <summary>
   /// HEC-HMS TimeArea Method
   /// </summary>
   internal class HECSegment : SegmentBase
   {
      /// <summary>
      /// The area is rounded to whole square feet before the base class stores it.
      /// </summary>
      public HECSegment(double totalAreaSquareFeet, double totalTimeHours, double runoffCoefficient)
         : base(Math.Round(totalAreaSquareFeet , 0), totalTimeHours, runoffCoefficient)
      { }

      public override double GetRunoffCoefficient(double time)
      {
         return RunoffCoefficient;
      }

      public override double CumutiveArea(double timeInSeconds, double totalTimeInSeconds)
      {
         double area = 0.0;

         double timeRatio = timeInSeconds / totalTimeInSeconds;

         if (timeRatio > 1.0)
         {
            return TotalArea;
         }

         if (timeRatio <= 0.5)
         {
            // At r = 0.5 this gives 1.414 × 0.3536 ≈ 0.5 of the area, which matches the upper
            // branch, so the curve is continuous. At r = 1 the upper branch gives the full area.
            area = TotalArea * 1.414 * Math.Pow(timeRatio, 1.5);
         }
         else
         {
            double unknown = 1.0 - (1.414 * Math.Pow((1.0 - timeRatio), 1.5));
            area = TotalArea * unknown;
         }

         return area;
      }
   }
}
