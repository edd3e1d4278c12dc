/*
 * Gives a gutter's flow at any distance along it by straight-line interpolation between the flows
 * at its two ends.
 */
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters;

namespace Syrofen.Calculations.Melrevik
{
   public class MelrevikGutterFlowData : IGutterFlowData
   {
      private double _Length;
      private double _StartFlow;
      private double _StopFlow;
      public MelrevikGutterFlowData(double startFlow, double stopFlow, double gutterLength)
      {
         _Length = gutterLength;
         _StartFlow = startFlow;
         _StopFlow = stopFlow;
      }
      public double ComputeFlowAtStation(double station, int timeStepIndex = 0)
      {
         // For start 2, stop 6 and length 100, the slope is 0.04, so station 50 gives 4;
         // timeStepIndex is ignored.
         double slope = (_StopFlow - _StartFlow) / _Length;
         return  _StartFlow + slope * station;
      }
   }
}
