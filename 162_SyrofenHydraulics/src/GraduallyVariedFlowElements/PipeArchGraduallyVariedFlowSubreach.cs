/*
 * Builds a pipe-arch subreach from detailed shape dimensions. The base constructor is given 0
 * where other subreaches pass a rise. Two PipeArchGraduallyVariedFlowStation objects then receive
 * the shared hydraulic inputs and a Height equal to riseInInches divided by 12. Each station also
 * gets the bottom, top and corner radii, bottom distance, full area, rise and span. Only Height is
 * divided; every other value is stored as passed.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class PipeArchGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
	{
		/// <summary>
		/// The parameters pair a rise and span in inches with radii, distance and area in feet or
		/// square feet, so callers must match each argument to its name.
		/// </summary>
		public PipeArchGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope,
			double criticalDepth, double normalDepth, double bottomRadiusInFeet, double topRadiusInFeet,
			double cornerRadiusInFeet, double spanInInches, double riseInInches, double bottomDistanceInFeet,
			double fullAreaInSqFeet, double conjugateNormalDepth, double fullDischarge,
			double maximumDischarge, double discharge, double roughnessCoefficient, double frictionFactor, 
			IFrictionMethod frictionMethod, double kinematicViscosity)
			: base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 
			0, conjugateNormalDepth, fullDischarge, maximumDischarge,
			discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
		{
			// Both stations are created before any property is set, which the casts further down
			// depend on.
			Station1 = new PipeArchGraduallyVariedFlowStation();
			Station2 = new PipeArchGraduallyVariedFlowStation();

			// Discharge, roughness, slope, friction factor and method, and viscosity go to both
			// stations unchanged.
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
			// For example, riseInInches 36 gives Height 3. The Rise and Span set below keep the
			// values exactly as passed.
			Station1.Height = riseInInches/12;
			Station2.Height = riseInInches/12;

			((PipeArchGraduallyVariedFlowStation)Station1).BottomDistance = bottomDistanceInFeet;
			((PipeArchGraduallyVariedFlowStation)Station1).BottomRadius = bottomRadiusInFeet;
			((PipeArchGraduallyVariedFlowStation)Station1).CornerRadius = cornerRadiusInFeet;
			((PipeArchGraduallyVariedFlowStation)Station1).FullArea = fullAreaInSqFeet;
			((PipeArchGraduallyVariedFlowStation)Station1).Rise = riseInInches;
			((PipeArchGraduallyVariedFlowStation)Station1).Span = spanInInches;
			((PipeArchGraduallyVariedFlowStation)Station1).TopRadius = topRadiusInFeet;

			((PipeArchGraduallyVariedFlowStation)Station2).BottomDistance = bottomDistanceInFeet;
			((PipeArchGraduallyVariedFlowStation)Station2).BottomRadius = bottomRadiusInFeet;
			((PipeArchGraduallyVariedFlowStation)Station2).CornerRadius = cornerRadiusInFeet;
			((PipeArchGraduallyVariedFlowStation)Station2).FullArea = fullAreaInSqFeet;
			((PipeArchGraduallyVariedFlowStation)Station2).Rise = riseInInches;
			((PipeArchGraduallyVariedFlowStation)Station2).Span = spanInInches;
			((PipeArchGraduallyVariedFlowStation)Station2).TopRadius = topRadiusInFeet;
		}

		public override bool IsOpenChannel
		{
			get
			{
				// Fixed to false for this shape.
				return false;
			}
		}
	}
}
