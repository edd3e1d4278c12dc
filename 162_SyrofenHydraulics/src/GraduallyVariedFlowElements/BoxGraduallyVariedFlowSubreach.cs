/*
 * Sets up a gradually varied flow subreach for a box section. Reach-wide values go to
 * GraduallyVariedFlowSubreachBase first. The body then creates two box stations and sets on each
 * the discharge, roughness, channel slope, height, bottom width and friction settings.
 * IsOpenChannel is overridden so the subreach never reports itself as open.
 */
namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
  public class BoxGraduallyVariedFlowSubreach : GraduallyVariedFlowSubreachBase
  {
    /// <summary>
    /// The height fills the base's sixth argument and the eighth argument is the literal 0.
    /// bottomWidth is not given to the base and reaches only the stations. With a height of 1.2 and
    /// a bottom width of 2.4, the base sees 1.2 and each station gets both numbers.
    /// </summary>
    public BoxGraduallyVariedFlowSubreach(double lengthGoal, double channelSlope, double criticalSlope, double criticalDepth,
      double normalDepth, double height, double bottomWidth, double conjugateNormalDepth,
      double fullDischarge, double maximumDischarge, double discharge, 
      double roughnessCoefficient, double frictionFactor,
      Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
      : base(lengthGoal, channelSlope, criticalSlope, criticalDepth, normalDepth, height, conjugateNormalDepth, 0, maximumDischarge,
      discharge, roughnessCoefficient, frictionFactor, frictionMethod, kinematicViscosity)
    {
      // Unlike the arch stations, box stations are built with no arguments, so Height and
      // BottomWidth reach them only through the property assignments below. The casts there always
      // succeed because both fields hold the objects created here.
      this.Station1 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation();
      this.Station2 = new Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation();
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).Discharge = discharge;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).Discharge = discharge;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).Roughness = roughnessCoefficient;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).Roughness = roughnessCoefficient;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).ChannelSlope = channelSlope;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).ChannelSlope = channelSlope;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).Height = height;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).Height = height;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).BottomWidth = bottomWidth;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).BottomWidth = bottomWidth;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).FrictionFactor = frictionFactor;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).FrictionFactor = frictionFactor;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).FrictionMethod = frictionMethod;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).FrictionMethod = frictionMethod;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station1).KinematicViscosity = kinematicViscosity;
      ((Syrofen.Hydraulics.GraduallyVariedFlowElements.BoxGraduallyVariedFlowStation)this.Station2).KinematicViscosity = kinematicViscosity;
    }

    public override bool IsOpenChannel
    {
      get
      {
        // Fixed at false whatever the height, width or depth.
        return false;
      }
    }
  }
}
