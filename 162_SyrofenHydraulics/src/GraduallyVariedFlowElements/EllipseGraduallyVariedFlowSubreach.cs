/*
 * Sets up a gradually varied flow subreach for an elliptical section. After
 * GraduallyVariedFlowSubreachBase receives the reach-wide values, the body creates two ellipse
 * stations. On each it sets the discharge, roughness, slope, rise, span, a threshold value, three
 * coefficient arrays and the friction settings. Of the shape values, only the rise is passed to
 * the base; the threshold and the arrays reach the stations alone. IsOpenChannel is overridden to
 * report the section as not open.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class EllipseGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The rise fills the base's sixth argument and the eighth argument is the literal 0. For a
    /// rise of 0.9 and a span of 1.4, the base receives 0.9. Both stations receive 0.9 and 1.4,
    /// along with the threshold and the lower, middle and upper coefficient arrays exactly as
    /// passed in.
    /// </summary>
    public EllipseGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double rise, double span, double conjugateNormalDepth,
      double fullDischarge, double maximumDischarge, double discharge, 
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity,
      double upperLowerThreshold, double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, rise, conjugateNormalDepth, 0, maximumDischarge,
      discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
    {
      // Both stations are handed the same three array objects. This constructor makes no copies
      // and does no null or length checks of its own, so the station setters decide how a bad
      // array is handled.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation();
      // The casts in the following assignments always succeed because both fields hold
      // EllipseGraduallyVariedFlowStation objects created just here.
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation();
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).Rise = rise;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).Rise = rise;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).Span = span;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).Span = span;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).UpperLowerThreshold = upperLowerThreshold;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).UpperLowerThreshold = upperLowerThreshold;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).LowerCoefficients = lowerCoefficients;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).LowerCoefficients = lowerCoefficients;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).MiddleCoefficients = middleCoefficients;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).MiddleCoefficients = middleCoefficients;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).UpperCoefficients = upperCoefficients;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).UpperCoefficients = upperCoefficients;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.EllipseGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // A constant false, independent of rise, span, threshold or depth.
        return false;
      }
    }
  }
}
