/*
 * Sets up an open-channel gradually varied flow subreach for a parabolic section. The base
 * receives the reach-wide values with 0.0 in its sixth to ninth arguments. The body creates two
 * parabolic stations, and each gets the discharge, roughness, slope, friction settings, rise, span
 * and a height. IsOpenChannel is overridden to report the section as open.
 */
using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class ParabolicGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// Rise and span do not reach the base at all; they go only to the stations. With a rise of 2.0
    /// and a span of 6.0, the base gets 0.0 in its sixth slot, while each station gets Rise 2.0,
    /// Span 6.0 and Height 2.0.
    /// </summary>
    public ParabolicGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double rise, double span, double discharge, 
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 0.0, 0.0, 0.0, 0.0, discharge, roughnessCoefficient, frictionFactor,
      frictionMethod, kinematicViscosity)
    {
      // Unlike the trapezoidal and triangular stations, whose Height is 0, these stations take the
      // rise as their Height.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.ParabolicGraduallyVariedFlowStation();
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.ParabolicGraduallyVariedFlowStation();
      ((ParabolicGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).Rise = rise;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).Rise = rise;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).Span = span;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).Span = span;
      ((ParabolicGraduallyVariedFlowStation)this.Station1).Height = rise;
      ((ParabolicGraduallyVariedFlowStation)this.Station2).Height = rise;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // A constant true, independent of rise, span or depth.
        return true;
      }
    }
  }
}
