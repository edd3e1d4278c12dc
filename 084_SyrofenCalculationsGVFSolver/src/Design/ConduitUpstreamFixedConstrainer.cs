/*
 * Upstream-end constrainer built on the fixed-end base; ground, invert and crown are read from the
 * upstream manhole and the conduit's start, as in the other upstream constrainers.
 */
using Syrofen;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GVFSolver.Design
{
	public class ConduitUpstreamFixedConstrainer : ConduitFixedEndDesignConstrainer {
		public ConduitUpstreamFixedConstrainer(GVFNetwork network) : base(network) {
		}

		public override double GroundElevation(GVFConduit conduit) {
            int nodeIndex = conduit.UpNodeIndex;
			GVFManhole manhole = (GVFManhole) Network.NodeList[nodeIndex];
            return manhole.GroundElevation;
		}

		protected override double InvertElevation(GVFConduit conduit) {
			return conduit.StartInvertElevation;
		}

		/// <summary>
		/// Pipe-arch rise is divided by 12 here too, matching the other upstream constrainers.
		/// </summary>
		public override double CrownElevationInFeetOf(GVFConduit conduit) {
			double rise;
            if (conduit.ConduitShape == ConduitShapeEnum.PipeArchConduitType) {
                rise = conduit.ConduitSection.Rise/12.0;
			} else {
				rise = conduit.ConduitSection.Rise;
			}
			return conduit.StartInvertElevation + rise;
		}

		/// <summary>
		/// The target is 0 for every conduit, unlike the matching constrainers, which derive it
		/// from the upstream manhole.
		/// </summary>
		protected override double targetElevationInFeetOf(GVFConduit apipe) {
			return 0;
		}

		public override double currentElevationInFeetOf(GVFConduit apipe) {
			return apipe.StartInvertElevation;
		}
	} // end of class ConduitUpstreamFixedConstrainer
} // end of namespace
