/*
 * Two upstream-end constrainers compare a conduit's current upstream elevation with a target taken
 * from the other conduits at its upstream manhole. One matches inverts and the other matches
 * crowns. Both find the manhole through UpNodeIndex, and when no pipes join there the target
 * equals the current elevation.
 */
using System.Collections;

using Syrofen;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer;


namespace Syrofen.Calculations.GVFSolver.Design
{
	public class ConduitUpstreamInvertMatchingConstrainer : ConduitUpstreamDesignConstrainer {
		public ConduitUpstreamInvertMatchingConstrainer(GVFNetwork network) : base(network) {
		}

		public override double currentElevationInFeetOf(GVFConduit apipe) {
			return apipe.StartInvertElevation;
		}

		/// <summary>
		/// Example: a minimum upstream invert of 100.0 and a matchline offset of 0.1 give a target
		/// of 99.9. The offset comes through the designer's ConstraintReader, whereas the soffit
		/// matcher chooses between local and global offsets itself.
		/// </summary>
		protected override double targetElevationInFeetOf(GVFConduit apipe) {
            int nodeIndex = apipe.UpNodeIndex;
			// The cast expects the upstream node to be a GVFManhole; any other node type throws
			// here.
			GVFManhole manhole = (GVFManhole) Network.NodeList[nodeIndex];

            IList joinPipeIndices = manhole.JoinPipeIndex;
			if (joinPipeIndices.Count == 0) {
				return apipe.StartInvertElevation;
			}
			double minInvert = GetNodeUpstreamConduitMinimumInvert(manhole, apipe.StartInvertElevation);
			double matchlineOffset = (double) Network.Designer.ConstraintReader.GetNodeConstraintValue(manhole, NodeConstraints.MatchlineOffset);
			return minInvert - matchlineOffset;
		}
	} // end of class ConduitUpstreamInvertMatchingConstrainer



    public class ConduitUpstreamSoffitMatchingConstrainer : ConduitUpstreamDesignConstrainer {
		public ConduitUpstreamSoffitMatchingConstrainer(GVFNetwork network) : base(network) {
		}

		public override double currentElevationInFeetOf(GVFConduit apipe) {
			double rise;
            // Only pipe-arch sections have Rise divided by 12: a Rise of 36 adds 3.0, so a start
            // invert of 100.0 gives 103.0.
            if (apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType) {
				rise = apipe.ConduitSection.Rise / 12.0;
			} else {
				rise = apipe.ConduitSection.Rise ;
			}
			return apipe.StartInvertElevation + rise;
		}

		protected override double targetElevationInFeetOf(GVFConduit apipe) {
            int nodeIndex = apipe.UpNodeIndex;
			GVFManhole manhole = (GVFManhole) Network.NodeList[nodeIndex];

            IList joinPipeIndices = manhole.JoinPipeIndex;
			if (joinPipeIndices.Count == 0) {
				double rise;
                if (apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType) {
					rise = apipe.ConduitSection.Rise / 12.0;
				} else {
					rise = apipe.ConduitSection.Rise ;
				}
				return apipe.StartInvertElevation + rise;
			}

			double maxCrown = GetNodeUpstreamConduitMinimumCrown(manhole);
			double matchlineOffset;
			// The local offset is used only when the manhole has a node constraint with
			// LocalConduitMatchingConstraints set; otherwise the network-wide node offset applies.
			if (manhole.NodeConstraint != null && manhole.NodeConstraint.LocalConduitMatchingConstraints) {
				matchlineOffset = manhole.NodeConstraint.MatchlineOffset;
			} else {
				matchlineOffset = Network.Designer.GlobalConstraint.NodeGlobalConstraint.MatchlineOffset;
			}
			double targetElevation = maxCrown - matchlineOffset;
			return targetElevation;
		}
	} // end of class ConduitUpstreamSoffitMatchingConstrainer
} // end of namespace
