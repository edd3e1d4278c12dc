/*
 * Sets up a gradually varied flow subreach for an irregular cross section given as collections of
 * elevations and stations, with roughness that varies across the section.
 * GraduallyVariedFlowSubreachBase receives the reach-wide values, with zeros in the slots this
 * shape does not fill. The body then creates two irregular stations. Each gets the same geometry
 * collections, per-segment roughness coefficients, weighted roughness method, friction settings
 * and closed height.
 */
namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class IrregularGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The fifth base argument is actualDepth, in the slot the other subreaches fill with
    /// normalDepth, and heightIfClosed takes the sixth. The seventh, eighth and ninth arguments and
    /// the single roughness coefficient are all 0.0. Per-segment roughness is instead handed to the
    /// stations as roughnessCoefficients together with weightedRoughnessMethod.
    /// </summary>
    public IrregularGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double actualDepth, double heightIfClosed, Syrofen.Support.Support.DoubleCollection elevations, Syrofen.Support.Support.DoubleCollection stations,
      Syrofen.Support.Support.DoubleCollection startingStations, Syrofen.Support.Support.DoubleCollection endingStations,
      Syrofen.Support.Support.DoubleCollection roughnessCoefficients,
      double discharge, Syrofen.Hydraulics.UniformFlowSections.IWeightedRoughnessMethod weightedRoughnessMethod, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, actualDepth, heightIfClosed, 0.0, 0.0, 0.0,
      discharge, 0.0, frictionFactor, frictionMethod, kinematicViscosity)
    {
      // Each station's single Roughness is 0.0, matching the base, and its Height is
      // heightIfClosed, the same value the base received. The stations, startingStations and
      // endingStations collections are passed as given, with no check here that their counts
      // agree.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.IrregularGraduallyVariedFlowStation();
      // The casts below always succeed because both fields hold
      // IrregularGraduallyVariedFlowStation objects created just here.
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.IrregularGraduallyVariedFlowStation();
      ((IrregularGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((IrregularGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((IrregularGraduallyVariedFlowStation)this.Station1).Roughness = 0.0;
      ((IrregularGraduallyVariedFlowStation)this.Station2).Roughness = 0.0;
      ((IrregularGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((IrregularGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((IrregularGraduallyVariedFlowStation)this.Station1).Elevations = elevations;
      ((IrregularGraduallyVariedFlowStation)this.Station2).Elevations = elevations;
      ((IrregularGraduallyVariedFlowStation)this.Station1).RoughnessCoefficients = roughnessCoefficients;
      ((IrregularGraduallyVariedFlowStation)this.Station2).RoughnessCoefficients = roughnessCoefficients;
      ((IrregularGraduallyVariedFlowStation)this.Station1).Stations = stations;
      ((IrregularGraduallyVariedFlowStation)this.Station2).Stations = stations;
      ((IrregularGraduallyVariedFlowStation)this.Station1).StartingStations = startingStations;
      ((IrregularGraduallyVariedFlowStation)this.Station2).StartingStations = startingStations;
      ((IrregularGraduallyVariedFlowStation)this.Station1).EndingStations = endingStations;
      ((IrregularGraduallyVariedFlowStation)this.Station2).EndingStations = endingStations;
      ((IrregularGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((IrregularGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((IrregularGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((IrregularGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((IrregularGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((IrregularGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
      ((IrregularGraduallyVariedFlowStation)this.Station1).WeightedRoughnessMethod = weightedRoughnessMethod;
      ((IrregularGraduallyVariedFlowStation)this.Station2).WeightedRoughnessMethod = weightedRoughnessMethod;
      ((IrregularGraduallyVariedFlowStation)this.Station1).Height = heightIfClosed;
      ((IrregularGraduallyVariedFlowStation)this.Station2).Height = heightIfClosed;
    }
  }
}
