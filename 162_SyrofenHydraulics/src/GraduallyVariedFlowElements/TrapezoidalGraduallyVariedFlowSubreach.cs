/*
 * Sets up a gradually varied flow subreach for a trapezoidal channel.
 * GraduallyVariedFlowSubreachBase receives the reach-wide values with 0.0 in its sixth to ninth
 * arguments. The body creates two trapezoidal stations. Each gets the same discharge, roughness,
 * slope, bottom width, left and right side slopes, friction settings and a Height of 0.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class TrapezoidalGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The two side slopes are separate parameters, so the sides can differ. With a bottom width of
    /// 3.0 and side slopes of 2.0 and 1.5, both stations get those three values unchanged and the
    /// base gets none of them.
    /// </summary>
    public TrapezoidalGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double bottomWidth, double leftSideSlope, double rightSideSlope, double discharge,
      double roughnessCoefficient, double frictionFactor,
      IFrictionMethod frictionMethod, double kinematicViscosity)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 0.0, 0.0, 0.0, 0.0,
      discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
    {
      // Both stations end with Height 0, matching the 0.0 the base receives as its sixth argument.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.TrapezoidalGraduallyVariedFlowStation();
      // The casts below always succeed because both fields hold
      // TrapezoidalGraduallyVariedFlowStation objects created just here.
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.TrapezoidalGraduallyVariedFlowStation();
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).BottomWidth = bottomWidth;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).BottomWidth = bottomWidth;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).LeftSideSlope = leftSideSlope;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).LeftSideSlope = leftSideSlope;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).RightSideSlope = rightSideSlope;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).RightSideSlope = rightSideSlope;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station1).Height = 0;
      ((TrapezoidalGraduallyVariedFlowStation)this.Station2).Height = 0;
    }
  }
}
