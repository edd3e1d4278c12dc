/*
 * Sets up an open-channel gradually varied flow subreach for a rectangular section with a
 * triangular bottom. GraduallyVariedFlowSubreachBase receives the reach-wide values with 0.0 in
 * its sixth to ninth arguments. The body creates two stations of the matching type and sets the
 * shared discharge, roughness, slope and friction settings without casts. It then casts to set
 * span, rise and triangle height.
 */
using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class RectangularTriangularBottomGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// Rise, triangleHeight and span reach only the stations, and the base's sixth argument is 0.0.
    /// With a rise of 1.5, a triangleHeight of 0.3 and a span of 2.0, both stations get exactly
    /// those three numbers.
    /// </summary>
    public RectangularTriangularBottomGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double conjugateNormalDepth, double fullDischarge, double maximumDischarge, double discharge, 
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity, double rise, double triangleHeight, double span)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 0.0, 0.0, 0.0, 0.0, discharge, roughnessCoefficient, frictionFactor,
      frictionMethod, kinematicViscosity)
    {
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.RectangularTriangularBottomGraduallyVariedFlowStation();
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.RectangularTriangularBottomGraduallyVariedFlowStation();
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
      // Height is 0 on both stations; the vertical dimensions are set separately below as Rise and
      // TriangleHeight, through casts that always succeed for the objects created here.
      this.Station1.Height = 0;
      this.Station2.Height = 0;
      ((RectangularTriangularBottomGraduallyVariedFlowStation)this.Station1).Span = span;
      ((RectangularTriangularBottomGraduallyVariedFlowStation)this.Station2).Span = span;
      ((RectangularTriangularBottomGraduallyVariedFlowStation)this.Station1).Rise = rise;
      ((RectangularTriangularBottomGraduallyVariedFlowStation)this.Station2).Rise = rise;
      ((RectangularTriangularBottomGraduallyVariedFlowStation)this.Station1).TriangleHeight = triangleHeight;
      ((RectangularTriangularBottomGraduallyVariedFlowStation)this.Station2).TriangleHeight = triangleHeight;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // Always true, independent of the dimensions.
        return true;
      }
    }
  }
}
