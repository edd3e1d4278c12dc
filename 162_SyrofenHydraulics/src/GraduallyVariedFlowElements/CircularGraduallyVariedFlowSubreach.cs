/*
 * Builds a closed circular conduit subreach from hydraulic values that are already computed. The
 * constructor passes the reach-wide values to the base, with the diameter filling the base's
 * height argument. It then creates two circular stations and copies onto both the same discharge,
 * roughness, channel slope, diameter, friction factor, friction method and kinematic viscosity.
 * The two ends therefore start identical and differ only in what the profile calculation later
 * writes to them, such as depth and distance.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    public class CircularGraduallyVariedFlowSubreach
        : GraduallyVariedFlowSubreachBase
    {
        public CircularGraduallyVariedFlowSubreach(
            double lengthGoal,
            double channelSlope,
            double criticalSlope,
            double criticalDepth,
            double normalDepth,
            double diameter,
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
                diameter,
                conjugateNormalDepth,
                fullDischarge,
                maximumDischarge,
                discharge,
                roughnessCoefficient,
                frictionFactor,
                frictionMethod,
                kinematicViscosity)
        {
            // init Station data

            Station1 = new CircularGraduallyVariedFlowStation();
            // Both stations must exist before the shared values below are written. The casts that
            // follow are needed because Station1 and Station2 are typed as the base station class,
            // and they hold because circular stations were just assigned.
            Station2 = new CircularGraduallyVariedFlowStation();
            // shared values
            Station1.Discharge = discharge;
            Station2.Discharge = discharge;
            Station1.Roughness = roughnessCoefficient;
            Station2.Roughness = roughnessCoefficient;
            Station1.ChannelSlope = channelSlope;
            Station2.ChannelSlope = channelSlope;
            ((CircularGraduallyVariedFlowStation)Station1).Diameter = diameter;
            ((CircularGraduallyVariedFlowStation)Station2).Diameter = diameter;

            ((CircularGraduallyVariedFlowStation)Station1).FrictionFactor = frictionFactor;
            ((CircularGraduallyVariedFlowStation)Station2).FrictionFactor = frictionFactor;
            ((CircularGraduallyVariedFlowStation)Station1).FrictionMethod = frictionMethod;
            ((CircularGraduallyVariedFlowStation)Station2).FrictionMethod = frictionMethod;

            ((CircularGraduallyVariedFlowStation)Station1).KinematicViscosity =
                kinematicViscosity;
            ((CircularGraduallyVariedFlowStation)Station2).KinematicViscosity =
                kinematicViscosity;
        }

        /// <summary>
        /// Fixed false whatever the full discharge is, so IsTailwaterSurcharged goes on to its
        /// depth checks and IsOpenChannelDepthIncreasing returns false without probing.
        /// </summary>
        public override bool IsOpenChannel
        {
            get { return false; }
        }
    }
}
