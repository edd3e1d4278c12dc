/*
 * Builds a semicircular subreach. The base constructor stores the reach-wide values, and two new
 * SemiCircularGraduallyVariedFlowStation objects are assigned as Station1 and Station2. Each
 * receives the same discharge, roughness, slope, friction settings, viscosity and rise.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class SemiCircularGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
	{
		public SemiCircularGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope,
			double criticalDepth, double normalDepth, double rise,
			double conjugateNormalDepth, double fullDischarge, double maximumDischarge,
			double discharge, double roughnessCoefficient, double frictionFactor, 
			IFrictionMethod frictionMethod, double kinematicViscosity)
			: base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 
			rise, conjugateNormalDepth, fullDischarge, maximumDischarge,
			discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
		{
			Station1 = new SemiCircularGraduallyVariedFlowStation();
			Station2 = new SemiCircularGraduallyVariedFlowStation();

			// Each value is written to both stations, so the two ends differ only through later
			// assignments.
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
			// Rise goes into the base Height and, through the casts below, into each station's
			// Rise.
			Station1.Height = rise;
			Station2.Height = rise;

			((SemiCircularGraduallyVariedFlowStation)Station1).Rise = rise;
			((SemiCircularGraduallyVariedFlowStation)Station2).Rise = rise;
			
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
