/*
 * Base of the routed reach outputs: subclasses supply ReachType. The three Store methods copy the
 * inflow summary, the outflow summary and the volume balance into fifteen properties, and a
 * repeated call overwrites its whole group. Values not yet stored read as zero.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches
{
    /// <summary>
    /// Results every routed reach keeps: its inflow and outflow hydrograph summaries (times in the
    /// solver's seconds, peaks as given) and its volume balance. The reach kind decides which
    /// reach section writer takes it.
    /// </summary>
    public abstract class ReachOutputBase : HHOutputElementBase, IReachRoutingOutput
    {
        /// <summary>
        /// Passes all six arguments through unchanged; this class fixes no element type or id of
        /// its own.
        /// </summary>
        public ReachOutputBase(DataType fType, object uid, int modelingElementType, int elementTypeId, int ownerId, int id)
            : base(fType, uid, modelingElementType, elementTypeId, ownerId, id)
        {
        }

        public abstract ReachTypeEnum ReachType { get; }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.Reaches; }
        }

        public void StoreInflowHydrographResults(double tHYGstart, double tHYGstep, double tHYGend, double TpH, double Qp)
        {
            // The two summary methods take the same five arguments in the same order but fill
            // separate property sets, so swapping the calls would swap inflow and outflow.
            InflowStartTime = tHYGstart;
            InflowIncrement = tHYGstep;
            InflowEndTime = tHYGend;
            InflowTpH = TpH;
            InflowQp = Qp;
        }

        public void StoreOutflowHydrographResults(double tHYGstart, double tHYGstep, double tHYGend, double TpH, double Qp)
        {
            OutflowStartTime = tHYGstart;
            OutflowIncrement = tHYGstep;
            OutflowEndTime = tHYGend;
            OutflowTpH = TpH;
            OutflowQp = Qp;
        }

        public void StoreInflowOutflowVolumeResults(double inflowVolume, double unroutedVolume, double baseFlowVolume,
            double infiltrationVolume, double outflowVolume)
        {
            // Nothing here checks that the volumes balance; inflow, unrouted, base flow,
            // infiltration and outflow volumes are stored exactly as passed.
            InflowVh = inflowVolume;
            UnroutedVh = unroutedVolume;
            BaseFlowVh = baseFlowVolume;
            InfiltrationVh = infiltrationVolume;
            OutflowVh = outflowVolume;
        }

        /// <summary>
        /// The Inflow*, Outflow* and *Vh groups match the three Store methods' arguments one to
        /// one.
        /// </summary>
        public double InflowStartTime { get; private set; }
        public double InflowIncrement { get; private set; }
        public double InflowEndTime { get; private set; }
        public double InflowTpH { get; private set; }
        public double InflowQp { get; private set; }
        public double OutflowStartTime { get; private set; }
        public double OutflowIncrement { get; private set; }
        public double OutflowEndTime { get; private set; }
        public double OutflowTpH { get; private set; }
        public double OutflowQp { get; private set; }
        public double InflowVh { get; private set; }
        public double UnroutedVh { get; private set; }
        public double BaseFlowVh { get; private set; }
        public double InfiltrationVh { get; private set; }
        public double OutflowVh { get; private set; }
    }
}
