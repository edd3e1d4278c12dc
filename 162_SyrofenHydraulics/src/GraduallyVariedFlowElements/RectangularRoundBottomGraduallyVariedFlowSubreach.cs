/*
 * Sets up an open-channel gradually varied flow subreach for a rectangular section with a rounded
 * bottom. The base receives the reach-wide values plus a total height formed from the bottom
 * radius and the rectangle height. The body then creates two such stations and sets the common
 * discharge, roughness, slope and friction settings on each. Last, it sets the shape-specific
 * radius, rectangle height and span.
 */
using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class RectangularRoundBottomGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The sixth base argument is bottomRadius + rectangleHeight, so a bottom radius of 0.5 under a
    /// rectangle height of 1.2 gives 1.7. conjugateNormalDepth, fullDischarge and maximumDischarge
    /// go through to the base as given.
    /// </summary>
    public RectangularRoundBottomGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double conjugateNormalDepth, double fullDischarge, double maximumDischarge, 
      double discharge, double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity, double bottomRadius, double span, double rectangleHeight)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, bottomRadius + rectangleHeight, conjugateNormalDepth, fullDischarge, maximumDischarge,
      discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
    {
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.RectangularRoundBottomGraduallyVariedFlowStation();
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.RectangularRoundBottomGraduallyVariedFlowStation();
      // Discharge through Height are set without a cast, so they belong to the declared type of
      // Station1 and Station2. Only the shape values further down need the cast to
      // RectangularRoundBottomGraduallyVariedFlowStation.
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
      // Station Height is 0 even though the base got the summed height; the stations receive the
      // two parts separately below.
      this.Station1.Height = 0;
      this.Station2.Height = 0;
      ((RectangularRoundBottomGraduallyVariedFlowStation)this.Station1).RectangleHeight = rectangleHeight;
      ((RectangularRoundBottomGraduallyVariedFlowStation)this.Station2).RectangleHeight = rectangleHeight;
      ((RectangularRoundBottomGraduallyVariedFlowStation)this.Station1).BottomRadius = bottomRadius;
      ((RectangularRoundBottomGraduallyVariedFlowStation)this.Station2).BottomRadius = bottomRadius;
      ((RectangularRoundBottomGraduallyVariedFlowStation)this.Station1).Span = span;
      ((RectangularRoundBottomGraduallyVariedFlowStation)this.Station2).Span = span;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // A constant true, not derived from the section dimensions.
        return true;
      }
    }
  }
}
