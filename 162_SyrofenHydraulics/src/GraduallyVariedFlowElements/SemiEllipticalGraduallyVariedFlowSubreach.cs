/*
 * Builds a semi-elliptical subreach. The base constructor takes the reach-wide parameters. Two
 * fresh SemiEllipticalGraduallyVariedFlowStation objects become Station1 and Station2, and each is
 * loaded with identical discharge, roughness coefficient, channel slope, friction factor, friction
 * method, kinematic viscosity and rise. Both ends therefore begin from the same hydraulic inputs.
 */
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class SemiEllipticalGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
	{
        public SemiEllipticalGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope,
			            double criticalDepth, double normalDepth, double rise,
			            double conjugateNormalDepth, double fullDischarge, double maximumDischarge,
			            double discharge, double roughnessCoefficient, 
			            double frictionFactor, IFrictionMethod frictionMethod,
			            double kinematicViscosity)
            : base(lengthGoal,channelSlope, criticalSlope, criticalDepth, normalDepth, 
			        rise, conjugateNormalDepth, fullDischarge, maximumDischarge,
			        discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
        {
			// The stations must exist and have this type before the Rise casts below run.
			Station1 = new SemiEllipticalGraduallyVariedFlowStation();
			Station2 = new SemiEllipticalGraduallyVariedFlowStation();

            // All inputs are set pairwise on Station1 and Station2 with no conversion.
            Station1.Discharge = discharge;
            Station2.Discharge = discharge;
            Station1.Roughness = roughnessCoefficient;
            Station2.Roughness = roughnessCoefficient;
            Station1.ChannelSlope = channelSlope;
            Station2.ChannelSlope = channelSlope;
            Station1.FrictionFactor = frictionFactor;
            Station2.FrictionFactor = frictionFactor;
            Station1.FrictionMethod = frictionMethod;
            Station2.FrictionMethod = frictionMethod;
            Station1.KinematicViscosity = kinematicViscosity;
            Station2.KinematicViscosity = kinematicViscosity;
            // The same rise is used for the base Height and for the station-specific Rise.
            Station1.Height = rise;
            Station2.Height = rise;

			((SemiEllipticalGraduallyVariedFlowStation)Station1).Rise = rise;
			((SemiEllipticalGraduallyVariedFlowStation)Station2).Rise = rise;
            
        }

		public override bool IsOpenChannel
		{
			get
			{
				// Reports false unconditionally for this shape.
				return false;
			}
		}
    }
}
