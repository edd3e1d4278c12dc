/*
 * Declares a single query for gutter flow at a station; callers that omit timeStepIndex pass 0.
 */
namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public interface IGutterFlowData
    {
        double ComputeFlowAtStation(double station, int timeStepIndex = 0);        
    }
}
