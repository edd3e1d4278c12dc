/*
 * Works out rectangular open-channel hydraulics: full and maximum discharge from Rise and Span,
 * and, by root finding, the flow depth, the bottom width, the critical depth and the slope that
 * gives a set velocity. Each solver builds a function object for its problem, wraps it in a
 * ZeroBracket with starting limits, and passes it to the shared Brent or secant solver instance
 * with tolerance 1e-3. The geometry helpers need only depth and bottom width, because with
 * vertical walls the top width is the bottom width at every depth.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Open channel in which the boundary is defined by a rectangle.
    /// </summary>
    public class RectangularSection : FreeSurfaceSection
    {

        #region Constructor Overloads

        public RectangularSection()
        {}
        #endregion

        #region Compute Functions
        /// <summary>
        /// Maximum discharge for rectangular section.
        /// </summary>
        /// <returns>Value for discharge.</returns>
        public override double ComputeMaxDischarge()
        {
            // A rectangle has no closing top, so the largest discharge is taken as the discharge
            // with the water surface at the rise.
            return ComputeFullDischarge();
        }

        public override double ComputeFullDischarge()
        {
            // Rise is used as the flow depth and Span as the bottom width; with Rise 2 and Span 4
            // the area is 8, the perimeter 4 + 2*2 = 8 and the hydraulic radius 1.
            double area = CalculateFlowArea(Rise, Span);
            double wettedPerimeter = CalculateWettedPerimeter(Rise, Span);
            // Compute hydraulic radius.
            double hydraulicRadius = area / wettedPerimeter;
            // The channel slope drives the velocity, so this value tracks the ChannelSlope
            // property rather than a friction slope derived from discharge.
            double velocity = CalculateVelocityGivenHydraulicRadius(
                ChannelSlope, Roughness, hydraulicRadius, KinematicViscosity, FrictionMethod);
            double maximumDischarge = CalculateDischarge(velocity, area);
            return maximumDischarge;
        }

        public override double ComputeSlopeGivenVelocity(double velocity)
        {
            return CalculateSlopeGivenVelocity(Roughness, velocity, Span, Rise, FlowDischarge, KinematicViscosity, FrictionMethod);
        }
        #endregion

        #region Calculate
        public double CalculateSlopeGivenVelocity(double roughness, double velocity, double bottomWidth, double rise, 
            double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            if (bottomWidth <= 0) { throw new Exception("Bottom Width must be greater than zero."); }
            RootFindBrent zeroBroker = RootFindBrent.Instance;
            // The solver first finds the depth at which the function object balances discharge and
            // velocity for this width, and only then can the hydraulic radius, and so the friction
            // slope, be formed.
            double depth = zeroBroker.Solve(BracketSlopeGivenVelocity
                (roughness, velocity, bottomWidth, discharge, kinematicViscosity, frictionMethod), 1e-3);
            double flowArea = this.CalculateFlowArea(depth, bottomWidth);
            double wettedPerimeter = this.CalculateWettedPerimeter(depth, bottomWidth);
            double hydraulicRadius = flowArea / wettedPerimeter;
            return this.CalculateFrictionSlope(velocity, roughness, hydraulicRadius, frictionMethod, kinematicViscosity);
        }
        private ZeroBracket BracketSlopeGivenVelocity(double roughness, double velocity, double bottomWidth, double discharge,
            double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double minDepth;
            double maxDepth;
            RectangularSlopeGivenVelocityFunction function = new RectangularSlopeGivenVelocityFunction(
                bottomWidth, frictionMethod, discharge, velocity, roughness, kinematicViscosity);
            ZeroBracket zeroBracker = new ZeroBracket(function);
            minDepth = 0.0;
            // The starting bracket spans zero to 0.1 in depth units; the limits are handed to
            // ZeroBracket as they stand.
            maxDepth = .1;
            zeroBracker.AssignMinMax(minDepth, maxDepth);
            return zeroBracker;
        }

        /// <summary>
        /// Computes the bottom width of channel in feet.
        /// </summary>
        /// <param name="discharge">Discharge to be tested.</param>
        /// <param name="depth">Depth for test.</param>
        /// <param name="slope">Channel slope for test.</param>
        /// <param name="roughness">Manning's n roughness for channel.</param>
        /// <param name="kinematicViscosity">Required for friction factor on liquid passing.</param>
        /// <param name="frictionMethod">Friction factor computation methodology.</param>
        /// <returns>Bottom Width value.</returns>
        public double CalculateBottomWidth(double discharge, double depth, double slope, double roughness, 
            double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // A negative discharge gets past these checks; only zero is refused.
            if (depth <= 0) { throw new Exception("Depth must be greater than zero."); }
            if (discharge == 0) { throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]); }
            // The secant solver is used here instead of Brent, starting from the 0.1 to 0.2 width
            // pair set in BracketBottomWidth.
            RootFindSecant zeroBroker = RootFindSecant.Instance;
            return zeroBroker.Solve(BracketBottomWidth(discharge, depth, slope, 
                roughness, kinematicViscosity, frictionMethod), 1e-3);
        }

        /// <summary>
        /// Computes the depth of channel in feet Using Brent method.
        /// </summary>
        /// <param name="roughness">Manning's n roughness for channel.</param>
        /// <param name="frictionSlope">Friction Slope for channel.</param>
        /// <param name="topWidth">Top Width.</param>
        /// <param name="discharge">Discharge to be tested.</param>
        /// <param name="kinematicViscosity">Required for friction factor on liquid passing.</param>
        /// <param name="frictionMethod">Friction factor computation methodology.</param>
        public double CalculateDepth(double roughness, double frictionSlope, double topWidth, 
            double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // A slope of zero or less and a zero discharge both give depth 0 at once, without
            // calling the solver.
            if (frictionSlope <= 0) { return 0.0; }
            if (discharge == 0) { return 0.0; }
            try
            {
                RootFindBrent zeroBroker = RootFindBrent.Instance;
                return zeroBroker.Solve(BracketDepth(roughness, frictionSlope, topWidth, discharge,
                    kinematicViscosity, frictionMethod), 1e-3);
            }
            catch (Exception)
            {
                // Any solver or bracketing failure comes back as NaN, so callers must check for
                // NaN instead of catching an exception.
                return double.NaN;
            }
        }

        /// <summary>
        /// Compute flow area given depth and top width.
        /// </summary>
        /// <param name="depth">Total depth for rectangular section.</param>
        /// <returns>Flow area value.</returns>
        public double CalculateFlowArea(double depth, double bottomWidth)
        {
            if (bottomWidth <= 0) { throw new Exception(Syrofen.Support.Support.TextManager.Current["fmBottomWidthMustBeGreaterThanZero"]); }
            // Depth is not checked here, so the area is just width times depth; a width of 4 and
            // depth 1.5 give 6.
            return bottomWidth * depth;
        }

        public double CalculateWettedPerimeter(double depth, double bottomWidth)
        {
            if (bottomWidth <= 0) { throw new Exception(Syrofen.Support.Support.TextManager.Current["fmBottomWidthMustBeGreaterThanZero"]); }
            // A dry or negative depth returns 0 rather than the bottom width, so an area over this
            // perimeter at zero depth divides zero by zero.
            if (depth <= 0) { return 0.0; }
            // The bottom plus both vertical walls; a width of 4 and depth 1.5 give 4 + 3 = 7.
            return bottomWidth + depth * 2.0;
        }

        public double CalculateTopWidth(double bottomWidth)
        {
            if (bottomWidth <= 0) { throw new Exception(Syrofen.Support.Support.TextManager.Current["fmBottomWidthMustBeGreaterThanZero"]); }
            // Vertical walls keep the water surface as wide as the bottom at any depth.
            return bottomWidth;
        }

        public double CalculateCriticalDepth(double depth, double discharge, double topWidth)
        {
            // A missing or zero starting depth is replaced by 1.0 so the bracket has a nonzero
            // depth to scale from.
            if (double.IsNaN(depth) || depth == 0.0) { depth = 1.0; }
            RootFindBrent zeroBroker = RootFindBrent.Instance;
            // A NaN discharge or top width ends the search with NaN rather than passing NaN into
            // the solver.
            if (double.IsNaN(depth) || double.IsNaN(discharge) || double.IsNaN(topWidth)) { return double.NaN; }
            return zeroBroker.Solve(
                    BracketCriticalDepth(depth, discharge, topWidth), 1e-3);
        }
        #endregion

        #region Bracket Methods
        private ZeroBracket BracketBottomWidth(double discharge, double depth, double slope, double roughness,
            double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double minWidth;
            double maxWidth;
            RectangularBottomWidthFunction function = new RectangularBottomWidthFunction(discharge, depth, slope, roughness, kinematicViscosity, frictionMethod);
            ZeroBracket zeroBracker = new ZeroBracket(function);
            minWidth = 0.1;
            maxWidth = 0.2;
            zeroBracker.AssignMinMax(minWidth, maxWidth);
            return zeroBracker;
        }

        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double bottomWidth, double discharge,
            double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double minDepth;
            double maxDepth;
            RectangularDepthFunction function = new RectangularDepthFunction(
                bottomWidth, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);

            ZeroBracket zeroBracker = new ZeroBracket(function);
            minDepth = 0.0;
            // Normal depth is first searched between zero and one depth unit.
            maxDepth = 1.0;
            zeroBracker.AssignMinMax(minDepth, maxDepth);
            return zeroBracker;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth)
        {
            double minimumDepth, maximumDepth, minimumBullet;
            RectangularCriticalDepthFunction function = new RectangularCriticalDepthFunction(discharge, topWidth);

            ZeroBracket zeroBracker = new ZeroBracket(function);
            // With a current depth of 2 this gives 0.1, which the base class safe-bracket helpers
            // take as their second argument.
            minimumDepth = currentDepth / 20.0;
            minimumBullet = MinimumSafeDepthBracket(currentDepth, minimumDepth);
            maximumDepth = MaximumSafeDepthBracket(currentDepth, minimumDepth);
            // The top width stands in for the bottom width, which holds for a rectangle.
            double flowArea = CalculateFlowArea(currentDepth, topWidth);
            double fNumber = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);
            // A Froude number above one means the current depth is below critical, so critical
            // depth is sought in the upper interval; otherwise the interval runs from zero up to
            // the lower limit.
            if (fNumber > 1.0)
            {
                zeroBracker.AssignMinMax(minimumBullet, maximumDepth);
            }
            else
            {
                zeroBracker.AssignMinMax(0.0, minimumBullet);
            }
            return zeroBracker;
        }
        #endregion
    }
}
