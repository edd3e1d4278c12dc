/*
 * Gives a time-area curve where contributing area grows in direct proportion to elapsed time until
 * it reaches the total area. The runoff coefficient stays the same throughout.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea
{
   internal class LinearSegment : SegmentBase
   {
      /// <summary>
      /// The time step is kept locally. Only the area, total time and coefficient go to the base
      /// class.
      /// </summary>
      public LinearSegment(double totalAreaSquareFeet, double timeStepHours , double totalTimeHours, double runoffCoefficient)
         : base(totalAreaSquareFeet, totalTimeHours, runoffCoefficient)
      {
         TimeStep = timeStepHours;
      }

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
         // For example, 300 s into a 1200 s total time gives a quarter of the total area.
         area = TotalArea * timeRatio;
         return area;
      }

      private double TimeStep
      {
         get;
         set;
      }
   }
}
