/*
 * Sets up a gradually varied flow subreach for a triangular channel. The base receives the
 * reach-wide values with 0.0 in its sixth to ninth arguments. The body creates two triangular
 * stations. Each gets the same discharge, roughness, slope, left and right side slopes, friction
 * settings and a Height of 0.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class TriangularGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The shape is fixed by the two side slopes alone, with no bottom width, and the slopes reach
    /// only the stations. For example, side slopes of 1.0 and 3.0 are stored unchanged as
    /// LeftSideSlope and RightSideSlope on both stations.
    /// </summary>
    public TriangularGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double leftSideSlope, double rightSideSlope, double discharge,
      double roughnessCoefficient, double frictionFactor,
      IFrictionMethod frictionMethod, double kinematicViscosity)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, 0.0, 0.0, 0.0, 0.0, discharge, roughnessCoefficient, frictionFactor,
      frictionMethod, kinematicViscosity)
    {
      // Both stations end with Height 0, matching the 0.0 passed as the base's sixth argument.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.TriangularGraduallyVariedFlowStation();
      // The casts below always succeed because both fields hold
      // TriangularGraduallyVariedFlowStation objects created just here.
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.TriangularGraduallyVariedFlowStation();
      ((TriangularGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((TriangularGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((TriangularGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((TriangularGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((TriangularGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((TriangularGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((TriangularGraduallyVariedFlowStation)this.Station1).LeftSideSlope = leftSideSlope;
      ((TriangularGraduallyVariedFlowStation)this.Station2).LeftSideSlope = leftSideSlope;
      ((TriangularGraduallyVariedFlowStation)this.Station1).RightSideSlope = rightSideSlope;
      ((TriangularGraduallyVariedFlowStation)this.Station2).RightSideSlope = rightSideSlope;
      ((TriangularGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((TriangularGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((TriangularGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((TriangularGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((TriangularGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((TriangularGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
      ((TriangularGraduallyVariedFlowStation)this.Station1).Height = 0;
      ((TriangularGraduallyVariedFlowStation)this.Station2).Height = 0;
    }
  }
}
