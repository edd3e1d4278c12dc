/*
 * Sets up an open-channel gradually varied flow subreach for a rectangular section with rounded
 * corners. The base receives the reach-wide values with 0.0 in its sixth to ninth arguments. The
 * body creates two matching stations and sets the common discharge, roughness, slope and friction
 * settings directly. It then casts to set top width, corner radius and span.
 */
using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class RoundCorneredRectangularGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// topWidth, cornerRadius and span go only to the stations; none of them is given to the base.
    /// </summary>
    public RoundCorneredRectangularGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double topWidth, double discharge,
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity, double cornerRadius, double span)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 0.0, 0.0, 0.0, 0.0, discharge, roughnessCoefficient, frictionFactor,
      frictionMethod, kinematicViscosity)
    {
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.RoundCorneredRectangularGraduallyVariedFlowStation();
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.RoundCorneredRectangularGraduallyVariedFlowStation();
      this.Station1.Discharge = discharge;
      this.Station2.Discharge = discharge;
      this.Station1.Roughness = roughnessCoefficient;
      this.Station2.Roughness = roughnessCoefficient;
      this.Station1.ChannelSlope = channelSlope;
      this.Station2.ChannelSlope = channelSlope;
      this.Station1.FrictionFactor = frictionFactor;
      this.Station2.FrictionFactor = frictionFactor;
      this.Station1.FrictionMethod = frictionMethod;
      this.Station2.FrictionMethod = frictionMethod;
      this.Station1.KinematicViscosity = kinematicViscosity;
      this.Station2.KinematicViscosity = kinematicViscosity;
      // Height is fixed at 0 on both stations. The casts that follow always succeed because both
      // fields hold objects created just here.
      this.Station1.Height = 0;
      this.Station2.Height = 0;
      ((RoundCorneredRectangularGraduallyVariedFlowStation)this.Station1).TopWidth = topWidth;
      ((RoundCorneredRectangularGraduallyVariedFlowStation)this.Station2).TopWidth = topWidth;
      ((RoundCorneredRectangularGraduallyVariedFlowStation)this.Station1).CornerRadius = cornerRadius;
      ((RoundCorneredRectangularGraduallyVariedFlowStation)this.Station2).CornerRadius = cornerRadius;
      ((RoundCorneredRectangularGraduallyVariedFlowStation)this.Station1).Span = span;
      ((RoundCorneredRectangularGraduallyVariedFlowStation)this.Station2).Span = span;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // A constant true.
        return true;
      }
    }
  }
}
