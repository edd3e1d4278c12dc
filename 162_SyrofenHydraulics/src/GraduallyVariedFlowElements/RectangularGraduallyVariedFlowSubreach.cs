/*
 * Builds an open rectangular channel subreach. It forwards the reach-wide values to the base but
 * passes 0 for height and for full discharge. It then creates two rectangular stations and copies
 * onto both the same discharge, roughness, slope, bottom width, friction settings and kinematic
 * viscosity, with station height set to 0.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    public class RectangularGraduallyVariedFlowSubreach :
        GraduallyVariedFlowSubreachBase
    {
        /// <summary>
        /// Because the base receives a full discharge of 0, HasConjugateDepth is always false for
        /// this subreach.
        /// </summary>
        public RectangularGraduallyVariedFlowSubreach(
            double lengthGoal,
            double channelSlope,
            double criticalSlope,
            double criticalDepth,
            double normalDepth,
            double bottomWidth,
            double conjugateNormalDepth,
            double fullDischarge,
            double maximumDischarge,
            double discharge,
            double roughnessCoefficient,
            double frictionFactor,
            IFrictionMethod frictionMethod,
            double kinematicViscosity)
            : base(
            lengthGoal,
                channelSlope,
                criticalSlope,
                criticalDepth,
                normalDepth,
                0,
                conjugateNormalDepth,
                0,
                maximumDischarge,
                discharge,
                roughnessCoefficient,
                frictionFactor,
                frictionMethod,
                kinematicViscosity)
        {
            // init Station data

            Station1 = new RectangularGraduallyVariedFlowStation();
            // Both stations must be created before the shared values. The casts are needed to
            // reach the rectangular members because Station1 and Station2 are typed as the base
            // station class.
            Station2 = new RectangularGraduallyVariedFlowStation();
            // shared values
            Station1.Discharge = discharge;
            Station2.Discharge = discharge;
            Station1.Roughness = roughnessCoefficient;
            Station2.Roughness = roughnessCoefficient;
            Station1.ChannelSlope = channelSlope;
            Station2.ChannelSlope = channelSlope;
            ((RectangularGraduallyVariedFlowStation)Station1).BottomWidth = bottomWidth;
            ((RectangularGraduallyVariedFlowStation)Station2).BottomWidth = bottomWidth;

            ((RectangularGraduallyVariedFlowStation)Station1).FrictionFactor = frictionFactor;
            ((RectangularGraduallyVariedFlowStation)Station2).FrictionFactor = frictionFactor;
            ((RectangularGraduallyVariedFlowStation)Station1).FrictionMethod = frictionMethod;
            ((RectangularGraduallyVariedFlowStation)Station2).FrictionMethod = frictionMethod;

            ((RectangularGraduallyVariedFlowStation)Station1).KinematicViscosity =
                kinematicViscosity;
            ((RectangularGraduallyVariedFlowStation)Station2).KinematicViscosity =
                kinematicViscosity;
            ((RectangularGraduallyVariedFlowStation)Station1).Height = 0;
            ((RectangularGraduallyVariedFlowStation)Station2).Height = 0;
        }

        /// <summary>
        /// Fixed true, so IsTailwaterSurcharged returns false at once and
        /// IsOpenChannelDepthIncreasing runs its probe. The base rule would give the same result
        /// here because full discharge is 0.
        /// </summary>
        public override bool IsOpenChannel
        {
            get { return true; }
        }
    }
}
