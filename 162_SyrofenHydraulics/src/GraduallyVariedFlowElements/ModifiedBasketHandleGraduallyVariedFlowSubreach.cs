/*
 * Builds a modified basket-handle subreach that takes a span in addition to the rise. Two
 * ModifiedBasketHandleGraduallyVariedFlowStation objects become Station1 and Station2. Both
 * receive the same hydraulic inputs, plus a Height and Rise adjusted by half the span and the
 * unadjusted span.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class ModifiedBasketHandleGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
	{
		/// <summary>
		/// The base constructor gets the plain rise, while the stations get rise plus half the
		/// span, so the two can differ.
		/// </summary>
		public ModifiedBasketHandleGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope,
			double criticalDepth, double normalDepth, double rise,double span,
			double conjugateNormalDepth, double fullDischarge, double maximumDischarge,
			double discharge, double roughnessCoefficient, double frictionFactor, 
			IFrictionMethod frictionMethod, double kinematicViscosity)
			: base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 
			rise, conjugateNormalDepth, fullDischarge, maximumDischarge,
			discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
		{
			Station1 = new ModifiedBasketHandleGraduallyVariedFlowStation();
			Station2 = new ModifiedBasketHandleGraduallyVariedFlowStation();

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
			// For example, rise 3 and span 4 give Height and Rise 3 + 4/2 = 5 on both stations.
			Station1.Height = rise+span/2;
			Station2.Height = rise+span/2;

			((ModifiedBasketHandleGraduallyVariedFlowStation)Station1).Rise = rise+span/2;
			((ModifiedBasketHandleGraduallyVariedFlowStation)Station2).Rise = rise+span/2;
			((ModifiedBasketHandleGraduallyVariedFlowStation)Station1).Span = span;
			((ModifiedBasketHandleGraduallyVariedFlowStation)Station2).Span = span;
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
