/*
 * Builds an egg-shaped subreach. The base constructor receives the reach-wide parameters. Two new
 * EggGraduallyVariedFlowStation objects become Station1 and Station2, and each is given the same
 * discharge, roughness coefficient, channel slope, friction factor, friction method, kinematic
 * viscosity and rise, so both ends share one set of inputs.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    public class EggGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
    {
        public EggGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope,
			            double criticalDepth, double normalDepth, double rise,
			            double conjugateNormalDepth, double fullDischarge, double maximumDischarge,
			            double discharge, double roughnessCoefficient, double frictionFactor, IFrictionMethod frictionMethod, double kinematicViscosity)
            : base(lengthGoal,channelSlope, criticalSlope, criticalDepth, normalDepth, 
			        rise, conjugateNormalDepth, fullDischarge, maximumDischarge,
			        discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
        {
			Station1 = new EggGraduallyVariedFlowStation();
			Station2 = new EggGraduallyVariedFlowStation();

            // Settings are applied in pairs so neither station is left with a default value for
            // any of these inputs.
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
            // The rise feeds the base Height and, through the casts that follow, the egg station's
            // own Rise.
            Station1.Height = rise;
            Station2.Height = rise;

			((EggGraduallyVariedFlowStation)Station1).Rise = rise;
			((EggGraduallyVariedFlowStation)Station2).Rise = rise;
        }

		public override bool IsOpenChannel
		{
			get
			{
				// This subreach type reports false for IsOpenChannel.
				return false;
			}
		}
    }
}
