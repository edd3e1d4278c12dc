/*
 * Builds a horseshoe-arch subreach. After the base constructor receives the reach-wide values, two
 * HorseshoeArchGraduallyVariedFlowStation objects are created as Station1 and Station2. Each is
 * then given the same discharge, roughness, slope, friction factor, friction method, viscosity and
 * rise.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class HorseshoeArchGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
	{
		public HorseshoeArchGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope,
			double criticalDepth, double normalDepth, double rise,
			double conjugateNormalDepth, double fullDischarge, double maximumDischarge,
			double discharge, double roughnessCoefficient, double frictionFactor, 
			IFrictionMethod frictionMethod, double kinematicViscosity)
			: base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 
			rise, conjugateNormalDepth, fullDischarge, maximumDischarge,
			discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
		{
			Station1 = new HorseshoeArchGraduallyVariedFlowStation();
			Station2 = new HorseshoeArchGraduallyVariedFlowStation();

			// Each setting goes to both stations, keeping the two ends identical at construction.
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
			// The rise becomes both the base Height and the horseshoe station's Rise set through
			// the casts below.
			Station1.Height = rise;
			Station2.Height = rise;

			((HorseshoeArchGraduallyVariedFlowStation)Station1).Rise = rise;
			((HorseshoeArchGraduallyVariedFlowStation)Station2).Rise = rise;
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
