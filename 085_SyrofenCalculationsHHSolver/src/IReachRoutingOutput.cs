/*
 * Records reach routing results for one element: inflow and outflow hydrograph summaries and a
 * volume balance.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    public interface IReachRoutingOutput : IHHOutputElement
    {
        /// <summary>
        /// Inflow and outflow hydrographs share one signature: a time grid given by start, step and
        /// end, followed by the time to peak TpH and the peak Qp.
        /// </summary>
        void StoreInflowHydrographResults(double tHYGstart,
                                          double tHYGstep,
                                          double tHYGend,
                                          double TpH,
                                          double Qp);

        void StoreOutflowHydrographResults(double tHYGstart,
                                           double tHYGstep,
                                           double tHYGend,
                                           double TpH,
                                           double Qp);

        /// <summary>
        /// The five volume terms are inflow, unrouted, base flow, infiltration and outflow, passed
        /// together so the balance is stored in one call.
        /// </summary>
        void StoreInflowOutflowVolumeResults(double inflowVolume,
                                             double unroutedVolume,
                                             double baseFlowVolume,
                                             double infiltrationVolume,
                                             double outflowVolume);
    }

}
