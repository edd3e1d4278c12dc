/*
 * Gives the flow at any point along a gutter for one time step by interpolating in a straight line
 * between the flow at its start and the flow at its stop, with station measured from the start.
 */
using Syrofen.Domain.StormSewer.Library.Gutters;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public class GutterFlowData : IGutterFlowData
    {
        #region Private Fields 
        double _Length;
        double[] _StartFlows;
        double[] _StopFlows;
        #endregion

        #region Constructors

        public GutterFlowData(double[] startFlows, double[] stopFlows,double gutterLength)
        {
            _Length = gutterLength;
            _StartFlows = startFlows;
            _StopFlows = stopFlows;
        }

        #endregion 

        #region Interface Implementation 
        public double ComputeFlowAtStation(double station, int timeStepIndex = 0)
        {
            // Flow change per unit length. For example, a start of 2, a stop of 6 and a length of
            // 100 give 0.04, so station 50 returns 4. A zero length makes this infinity or NaN.
            double change = (_StopFlows[timeStepIndex] - _StartFlows[timeStepIndex]) / _Length;

            return _StartFlows[timeStepIndex] + (change * station);
        }
        #endregion 

    }
}
