/*
 * Base for constrainers that act on a conduit's upstream end. Ground comes from the manhole at
 * UpNodeIndex, and invert, crown and slope-based inverts refer to the start of the conduit. When
 * HasMinimumInvert is true, the setters clamp against MinimumInvert before passing the elevation
 * to the conduit. OtherEndConstrainer hands over to the conduit's downstream constrainer.
 */
using System;

using Syrofen;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain.StormSewer;


namespace Syrofen.Calculations.GVFSolver.Design
{
	public abstract class ConduitUpstreamDesignConstrainer : ConduitDesignConstrainer {
		public ConduitUpstreamDesignConstrainer(GVFNetwork network) : base(network) {
		}

		public override double GroundElevation(GVFConduit conduit) {
            int nodeIndex = conduit.UpNodeIndex;
			GVFManhole manhole = (GVFManhole) Network.NodeList[nodeIndex];
            return manhole.GroundElevation;
		}

		protected override double InvertElevation(GVFConduit conduit) {
			return conduit.StartInvertElevation;
		}
		

		public override double CrownElevationInFeetOf(GVFConduit apipe) {
			double rise;
            if (apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType) {
				rise = apipe.ConduitSection.Rise / 12.0;
			} else {
				rise = apipe.ConduitSection.Rise;
			}
			return apipe.StartInvertElevation + rise;
		}

		/// <summary>
		/// Raises the stop invert by slope times length; a stop invert of 98.0, slope 0.01 and
		/// length 200 give 100.0.
		/// </summary>
		protected override double ComputeConduitInvertForSlope(GVFConduit conduit, double slope) {
			return conduit.StopInvertElevation + slope * conduit.Length;
		}

		public override void SetPipeCrownElevationInFeet(GVFConduit apipe, double crownElev) {
			double elevation;
			if (HasMinimumInvert){
				double rise;
                if (apipe.ConduitShape == ConduitShapeEnum.PipeArchConduitType ) {
					rise = apipe.ConduitSection.Rise/12.0;
				} else {
					rise = apipe.ConduitSection.Rise;
				}
				// The crown may not put the invert below MinimumInvert: with MinimumInvert 95.0
				// and a rise of 3.0, a requested crown of 97.0 becomes 98.0.
				elevation = Math.Max(crownElev,MinimumInvert + rise);
			}else{
				elevation = crownElev;
			}
			apipe.SetUpstreamCrownElevation(elevation);
		}

		public override void SetPipeInvertElevationInFeet(GVFConduit apipe, double invertElev) {			
			double elevation;
			if (HasMinimumInvert) {
				// An invert below MinimumInvert is raised to it, and higher values pass through
				// unchanged.
				elevation = Math.Max(invertElev, MinimumInvert);
			} else {
				elevation = invertElev;
			}
			apipe.SetUpstreamInvertElevation(elevation);
		}

		protected override ConduitDesignConstrainer OtherEndConstrainer(GVFConduit conduit) {
			return conduit.GravityReachDesigner.ConstrainerDown;
		}
	} // end of class ConduitUpstreamDesignConstrainer
} // end of namespace
