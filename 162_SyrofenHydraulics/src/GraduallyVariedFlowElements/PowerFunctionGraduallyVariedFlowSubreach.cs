/*
 * Sets up an open-channel gradually varied flow subreach for a section shaped by a power function.
 * GraduallyVariedFlowSubreachBase receives the reach-wide values with 0.0 in its sixth to ninth
 * arguments. The body then creates two power-function stations and sets on each the discharge,
 * roughness, slope, friction settings, rise, span and the exponent n.
 */
using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class PowerFunctionGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The shape values rise, span and n come last in the parameter list and are given only to the
    /// stations; the base sees none of them.
    /// </summary>
    public PowerFunctionGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double discharge,
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity, double rise, double span, double n)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 0.0, 0.0, 0.0, 0.0, discharge, roughnessCoefficient, frictionFactor,
      frictionMethod, kinematicViscosity)
    {
      // n is stored as PowerExponent on both stations. No Height is assigned here, so the stations
      // keep whatever Height their own construction leaves.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.PowerFunctionGraduallyVariedFlowStation();
      // The casts below always succeed because both fields hold
      // PowerFunctionGraduallyVariedFlowStation objects created just here.
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.PowerFunctionGraduallyVariedFlowStation();
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).Rise = rise;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).Rise = rise;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).Span = span;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).Span = span;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station1).PowerExponent = n;
      ((PowerFunctionGraduallyVariedFlowStation)this.Station2).PowerExponent = n;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // Always true, whatever the rise, span or exponent.
        return true;
      }
    }
  }
}
