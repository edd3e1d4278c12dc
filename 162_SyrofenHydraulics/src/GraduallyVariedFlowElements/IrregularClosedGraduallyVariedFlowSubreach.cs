/*
 * Sets up a gradually varied flow subreach for a closed section described by width and elevation
 * arrays. The constructor computes a rise from the elevations with
 * IrregularClosedSection.FindMaxRise and hands it, with the reach-wide values, to
 * GraduallyVariedFlowSubreachBase. It then creates two irregular closed stations and gives each
 * the same widths, elevations, discharge, roughness, slope and friction settings.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class IrregularClosedGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// FindMaxRise runs while the base arguments are being evaluated, before any base code, so the
    /// elevations array must already be usable by it at that point. Unlike the arch, box and
    /// ellipse subreaches, this one passes fullDischarge through as the eighth base argument
    /// instead of 0.
    /// </summary>
    public IrregularClosedGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double[] widths, double[] elevations, double conjugateNormalDepth,
      double fullDischarge, double maximumDischarge, double discharge, 
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, IrregularClosedSection.FindMaxRise(elevations),
      conjugateNormalDepth, fullDischarge, maximumDischarge,
      discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
    {
      // The stations get the widths and elevations arrays themselves, not the rise derived from
      // them, and their Height is set to 0.0 at the end. The computed rise is handed only to the
      // base.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.IrregularClosedGraduallyVariedFlowStation();
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.IrregularClosedGraduallyVariedFlowStation();
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).Widths = widths;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).Widths = widths;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).Elevations = elevations;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).Elevations = elevations;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station1).Height = 0.0;
      ((IrregularClosedGraduallyVariedFlowStation)this.Station2).Height = 0.0;
    }
  }
}
