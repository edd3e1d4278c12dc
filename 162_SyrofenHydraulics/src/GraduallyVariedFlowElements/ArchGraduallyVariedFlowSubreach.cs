/*
 * Sets up a gradually varied flow subreach for an arch section. The constructor passes the
 * reach-wide values to GraduallyVariedFlowSubreachBase, then creates two arch stations and gives
 * each the same discharge, roughness, channel slope, rise, span and friction settings. A base
 * constructor runs to completion before the derived body, so the stations do not yet exist while
 * the base is setting itself up. IsOpenChannel is overridden to report the section as not open.
 */
using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class ArchGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The rise goes into the base's sixth argument, the slot the trapezoidal and triangular
    /// subreaches fill with 0.0, and the eighth argument is the literal 0. For example, with a rise
    /// of 1.5 and a span of 2.0, the base receives 1.5 and the span goes only to the stations.
    /// </summary>
    public ArchGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double rise, double span, double conjugateNormalDepth,
      double fullDischarge, double maximumDischarge, double discharge,
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, rise, conjugateNormalDepth, 0, maximumDischarge,
      discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
    {
      // Rise and span are given to the station constructor here and then assigned again through
      // the properties below, so both routes carry the same values.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation(rise, span);
      // The casts in the following assignments always succeed because both station fields were
      // just given ArchGraduallyVariedFlowStation objects. Each setting is written to both
      // stations, so neither starts out different.
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation(rise, span);
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).Rise = rise;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).Rise = rise;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).Span = span;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).Span = span;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.ArchGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // A constant that does not depend on rise, span or the flow depths.
        return false;
      }
    }
  }
}
