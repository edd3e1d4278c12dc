/*
 * Supplies circular-pipe geometry and uniform-flow solutions on top of
 * ConvergingTopClosedSectionBase. The helpers for theta, area, wetted perimeter and top width take
 * diameter and depth as arguments, and CircularDiameterFunction and
 * CircularFullFlowDiameterFunction reuse them. Depth, diameter, slope and critical depth are each
 * found by pairing a function object with a ZeroBracket and handing it to a Brent or bisection
 * solver. The Compute* overrides read the inherited roughness, slope, discharge, depth and
 * friction-method fields plus m_diameter, so Diameter or the sized constructor must be set before
 * they are called.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
    #region Using Directives

    using System;
    using FrictionMethods;
    using Syrofen.Support.NumericalMethods.RootFinding;

    #endregion

    public class CircularSection : ConvergingTopClosedSectionBase
    {
        #region Fields (2) 

        /// <summary>
        /// Kept equal to m_Rise and m_Span by the sized constructor and the Diameter setter; most
        /// Compute* overrides read this field directly.
        /// </summary>
        private double m_diameter;
        /// <summary>
        /// Fixed steep slope, vertical over horizontal. It serves both as the slope for the
        /// very-steep velocity and as the top of the slope bracket.
        /// </summary>
        private const double SLOPE_VERY_STEEP_VtoH = 3;

        #endregion Fields 

        #region Constructors (2)

        /// <summary>
        /// Leaves m_diameter at 0 and sets no rise, span or section type; the function classes use
        /// it only to reach the argument-driven helpers.
        /// </summary>
        public CircularSection()
        {
        }

        /// <summary>
        /// Besides rise and span, this appends the diameter to the inherited size data and marks
        /// the section as circular.
        /// </summary>
        public CircularSection(double Diameter)
        {
            m_diameter = Diameter;
            m_Rise = Diameter;
            m_Span = Diameter;
            m_SectionType = SectionType.Circular;
            m_SizeData.Add(m_diameter);
        }

        #endregion Constructors 

        #region Methods (42) 

        // Public Methods (20) 

        public double CalculateTheta(double diameter, double depth)
        {
            // Theta is the central angle under the water surface. A depth at or above the diameter
            // gives a full circle; otherwise the angle is 2·acos(1 − 2d/D), so d = D/2 gives
            // 2·acos(0) = π. A negative depth below the diameter falls through and returns 0.
            double result = 0;
            double radius = diameter / 2;

            if (depth >= diameter)
            {
                result = 2 * Math.PI;
            }
            else if (depth >= 0 && diameter >= 0)
            {
                result = 2 * Math.Acos(1 - (2 * depth) / diameter);
            }
            return result;
        }

        /// <summary>
        /// Finds the diameter at which a pipe flowing at the given depth carries the discharge,
        /// using a Brent search over CircularDiameterFunction to a 0.001 tolerance. A root smaller
        /// than the depth is rejected with an exception.
        /// </summary>
        public double CalculateDiameter(double roughness, double frictionSlope,
            double depth, double discharge, double kinematicViscosity,
            IFrictionMethod frictionMethod)
        {
            // End-to-end tests produced the value depth = 0.
            if (depth <= 0)
            {
                throw new System.Exception("Depth must be greater than zero.");
            }

            // Calculation should not proceed with discharge of 0.
            if (discharge == 0)
            {
                throw new System.Exception
                    (Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
            }

            RootFindBrent bestMethod = RootFindBrent.Instance;

            double result = bestMethod.Solve(
                BracketDiameter(roughness, depth, frictionSlope, discharge, kinematicViscosity, frictionMethod),
                .001);

            if (result < depth)
            {
                throw new System.Exception("Solution cannot be found.");
            }

            return result;
        }

        /// <summary>
        /// Runs the same Brent search as CalculateDiameter, but with depth tied to diameter, so it
        /// returns the full-flow diameter. It checks neither the inputs nor the result.
        /// </summary>
        public double CalculateFullFlowDiameter(double roughness, double frictionSlope,
            double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            RootFindBrent bestMethod = RootFindBrent.Instance;

            double result = bestMethod.Solve(
                BracketFullFlowDiameter(roughness, frictionSlope, discharge, kinematicViscosity, frictionMethod),
                .001);

            return result;
        }

        /// <summary>
        /// Fraction of the diameter used as the upper depth limit in BracketDepth; for D = 1.2 the
        /// search runs from 0 to 1.1256.
        /// </summary>
        public override double ComputeMaxDischargeDepthFactor()
        {
            return 0.938;
        }

        /// <summary>
        /// Built from the inherited state with m_Rise as the diameter, so it uses whatever diameter
        /// was set last.
        /// </summary>
        protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
        {
            var mddFunction =
                new CircularMaxDischargeDepthFunction(m_Roughness,
                m_KinematicViscosity, m_FrictionSlope,
                m_FrictionMethod, m_Rise);

            return mddFunction;
        }

        /// <summary>
        /// Circular segment area (θ − sin θ)·D²/8. With D = 2 and θ = π it gives π/2, half the
        /// circle; with θ = 2π it gives the full πD²/4.
        /// </summary>
        public double CalculateFlowArea(double diameter, double theta)
        {
            return (theta - Math.Sin(theta)) * (Math.Pow(diameter, 2) / 8);
        }

        /// <summary>
        /// Arc length under water, θ·D/2; θ = 2π gives the full circumference πD.
        /// </summary>
        public double CalculateWettedPerimeter(double theta, double diameter)
        {
            return theta * diameter * 0.5;
        }

        public double CalculateTopWidth(double depth, double diameter)
        {
            // circular pipe fully pressurized, there is no top width.
            if (depth >= diameter)
            {
                return 0;
            }

            // Chord across the water surface, 2·√(r² − (r − d)²). With D = 2 and d = 1 it gives 2,
            // the full width at mid-depth.
            double radius = diameter / 2;
            return 2 * Math.Sqrt((radius * radius) -
                (Math.Pow((radius - depth), 2)));
        }

        /// <summary>
        /// Solves normal depth for a given pipe with a Brent search over CircularDepthFunction. The
        /// search covers depths from 0 up to the max-discharge depth factor times the diameter.
        /// </summary>
        public double CalculateDepth(double roughness, double frictionSlope, double diameter,
            double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // cannot calculate figure when diameter is zero.
            if (diameter <= 0)
            {
                throw new System.Exception("Diameter must be greater than zero.");
            }

            // YEXCEED.FOR halts processing when slope = 0.
            // Assume depth of zero when frictionSlope is <=0
            if (frictionSlope <= 0)
            {
                return 0;
            }

            RootFindBrent bestMethod = RootFindBrent.Instance;

            double result = bestMethod.Solve(
                BracketDepth(roughness, frictionSlope, diameter, discharge,
                kinematicViscosity, frictionMethod),
                1.00E-03);

            return result;
        }

        /// <summary>
        /// Solves the normal depth at the steep slope, derives the hydraulic radius from it and
        /// evaluates the friction velocity at that slope. CalculateSlopeGivenVelocity treats the
        /// result as the highest velocity it will try to match. Exceptions from CalculateDepth
        /// reach that caller's catch.
        /// </summary>
        private double CalculateVerySteepVelocityImpl(double roughness, double velocity, double diameter,
            double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double depth = CalculateDepth(roughness, SLOPE_VERY_STEEP_VtoH, diameter,
                discharge, kinematicViscosity, frictionMethod);
            double theta = CalculateTheta(diameter, depth);
            double flowArea = CalculateFlowArea(diameter, theta);
            double wettedPerimeter = CalculateWettedPerimeter(theta, diameter);

            double hydraulicRadius =
                    CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);

            double velocityMaxHydraulicRadius =
                CalculateVelocityGivenHydraulicRadius(
                        SLOPE_VERY_STEEP_VtoH, roughness, hydraulicRadius, kinematicViscosity, frictionMethod);

            return velocityMaxHydraulicRadius;
        }

        public double CalculateSlopeGivenVelocity(double roughness, double velocity, double diameter,
            double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // cannot calculate figure when diameter is zero.
            if (diameter <= 0)
            {
                throw new System.Exception("Diameter must be greater than zero.");
            }

            // This is a known solution with hard to get data.
            // Bisect is required because data must be postive or NaN to avoid
            // continual calculation.

            RootFindBisect bisectIteration = RootFindBisect.Instance;

            // After the diameter check, every failure gives NaN: a velocity above the steep-slope
            // velocity, or any exception from the depth solve or the bisection. Callers test the
            // result for NaN rather than catching.
            double slope = double.NaN;
            try
            {
                // this is the maximum velocity from a vertical wall
                var maxVelocity = CalculateVerySteepVelocityImpl(roughness, velocity, diameter,
                    discharge, kinematicViscosity, frictionMethod);

                // is the user's velocity < the maximum possible in this section?
                if (velocity > maxVelocity)
                {
                    return double.NaN;
                }
                else
                {
                    slope = bisectIteration.Solve(
                    BracketSlopeGivenVelocity(roughness, velocity, diameter,
                    discharge, kinematicViscosity, frictionMethod),
                    1.00E-06);
                }
            }
            catch (Exception)
            {
                return double.NaN;
            }
            return slope;
        }

        /// <summary>
        /// Returns the depth where CircularCriticalDepthFunction crosses zero, found by a Brent
        /// search to 0.001 inside the bracket BracketCriticalDepth picks around the starting depth.
        /// Zero discharge returns 0 at once, a NaN or zero start becomes 1, and the result is
        /// capped at the diameter.
        /// </summary>
        public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double diameter)
        {
            // Q can equal depth at 0,
            // but InRoute can't use the actual value (QMIN in Q_X.FOR).
            if (discharge == 0)
            {
                return 0;
            }

            // there is no existing answer, mimic YExceed.
            if (double.IsNaN(depth) || depth == 0)
            {
                depth = 1;
            }

            RootFindBrent bestMethod = RootFindBrent.Instance;

            double result = bestMethod.Solve(BracketCriticalDepth(
                depth, discharge, topWidth, diameter), 1.00E-03);

            return Math.Min(result, diameter);
        }

        /// <summary>
        /// Chains the geometry helpers: theta and area from depth, hydraulic radius from area and
        /// perimeter, velocity from the friction method, then discharge from velocity and area.
        /// </summary>
        public double CalculateNormalDischarge(double roughness, double slope, double diameter,
            double depth, double kinematicViscosity, IFrictionMethod frictionMethod)
        {

            double theta = CalculateTheta(diameter, depth);
            double flowArea = CalculateFlowArea(diameter, theta);
            double wettedPerimeter = CalculateWettedPerimeter(theta, diameter);

            double hydraulicRadius =
                CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);

            double velocity =
                CalculateVelocityGivenHydraulicRadius
                    (slope, roughness, hydraulicRadius, kinematicViscosity, frictionMethod);

            return CalculateDischarge(velocity, flowArea);
        }

        /// <summary>
        /// Uses Rise as the diameter plus the inherited property values. Unreachable velocities
        /// give NaN, but a non-positive Rise still throws.
        /// </summary>
        public override double ComputeSlopeGivenVelocity(double velocity)
        {
            return CalculateSlopeGivenVelocity(
                Roughness, velocity, Rise, FlowDischarge, KinematicViscosity,
                FrictionMethod);
        }

        /// <summary>
        /// Reads m_diameter and m_FlowDepth, so a depth at or above the diameter is treated as full
        /// flow, with theta 2π.
        /// </summary>
        public override double ComputeNormalDischargeGivenDepth()
        {
            double result = CalculateNormalDischarge(
                m_Roughness, m_ChannelSlope, m_diameter, m_FlowDepth,
                m_KinematicViscosity, m_FrictionMethod);
            return result;
        }

        /// <summary>
        /// Starts the search at half the diameter. The diameter is passed as the top width, which
        /// only the Froude test inside BracketCriticalDepth uses.
        /// </summary>
        public override double ComputeCriticalDepth()
        {
            // FlowDepth not used, Q can equal depth at 0 and
            // InRoute can't use a 0 QMin (QMIN in Q_X.FOR)
            double initialDepth = 0.5 * m_diameter;
            double topWidth = m_diameter;
            double result = CalculateCriticalDepth(initialDepth, m_FlowDischarge, topWidth, m_diameter);
            // YEXCEED seems to be looking at this and 
            // = 0.938D0 * DIA(ID) if not only to walk it back.
            // need not "walk it back" by ourselves.
            return result;
        }

        /// <summary>
        /// Evaluates the geometry at the computed critical depth and passes it, with the current
        /// channel slope, to the inherited CalculateCriticalSlope.
        /// </summary>
        public override double ComputeCriticalSlope()
        {
            double criticalDepth = ComputeCriticalDepth();
            double theta = CalculateTheta(m_diameter, criticalDepth);
            double topWidth = CalculateTopWidth(criticalDepth, m_diameter);
            double flowArea = CalculateFlowArea(m_diameter, theta);
            double wettedPerimeter = CalculateWettedPerimeter(theta, m_diameter);

            double result = CalculateCriticalSlope(m_Roughness, criticalDepth, 1, m_ChannelSlope,
                m_FrictionMethod, flowArea, topWidth, wettedPerimeter, m_KinematicViscosity);

            return result;
        }

        /// <summary>
        /// Full-pipe area πD²/4 and perimeter πD. With D = 2 these are π and 2π, giving a hydraulic
        /// radius of D/4 = 0.5.
        /// </summary>
        public override double ComputeFullDischarge()
        {
            double area = m_diameter * m_diameter * Math.PI * 0.25;
            double pipePerimeter = m_diameter * Math.PI;

            double result = CalculateDischargeFull(m_diameter, area, pipePerimeter,
                m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);

            return result;
        }

        /// <summary>
        /// Scales the full-pipe discharge by a fixed factor above 1, so this limit exceeds
        /// full-flow capacity; ComputeNormalDepthGivenDischarge compares discharges against it.
        /// </summary>
        public override double ComputeMaxDischarge()
        {
            // This ignores the circular pipe discharge calculation of Q_X.FOR.
            // The code selecting normal depth physically makes this result unreachable.
            double result = 1.076 * ComputeFullDischarge();
            return result;
        }

        public override double ComputeNormalDepthGivenDischarge()
        {
            double low = ComputeMaxDischarge();
            double result = double.NaN;

            if (m_FlowDischarge <= 0)
            {
                // YEXCEED does not do this, harmless.
                return double.NaN;
            }

            // A discharge above the maximum, or within 1e-5 of it, returns NaN before any solve.
            // With a maximum of 10, anything above 9.9999 is refused.
            if (m_FlowDischarge > low * (1 - 1E-5))
            {
                // professes to be a patch for a YEXCEED error, sets depth at diameter
                // so that the exits won't get 0 area and set 0 depth.
                // not needed here because we don't use the exits at this time.
                return double.NaN;
            }

            // Only BracketingOutOfRangeException is caught; other exceptions from CalculateDepth,
            // such as a non-positive diameter, still propagate. A non-positive slope returns a
            // depth of 0 from CalculateDepth.
            try
            {
                result = CalculateDepth(m_Roughness, m_ChannelSlope, m_diameter,
                m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
            }
            catch (BracketingOutOfRangeException)
            {
                // Bracketing out points at either end of the range
                // have equal and negative results. No solution.
                result = double.NaN;
            }

            return result;
        }

        public override double ComputeFlowAreaGivenDepth()
        {
            double theta = CalculateTheta(m_diameter, m_FlowDepth);
            return CalculateFlowArea(m_diameter, theta);
        }

        public override double ComputeTopWidthGivenDepth()
        {
            double result = CalculateTopWidth(m_FlowDepth, m_diameter);

            return result;
        }

        public override double ComputeWettedPerimeterGivenDepth()
        {
            double theta = CalculateTheta(m_diameter, m_FlowDepth);
            return CalculateWettedPerimeter(theta, m_diameter);
        }

        /// <summary>
        /// Uses the full-pipe area and perimeter with the current discharge to get from the base
        /// class the slope that carries that discharge flowing full.
        /// </summary>
        public override double ComputeSlopeFull()
        {
            // diameter in the base represents Span.
            // both are always present, and Rise is equivalent to Span.
            double diameter = m_diameter;
            double area = m_diameter * m_diameter * Math.PI * 0.25;
            double wettedPerimeter = m_diameter * Math.PI;

            double discharge = m_FlowDischarge;
            double result = CalculateSlopeFull(
                diameter, area, wettedPerimeter, discharge,
                m_Roughness, m_KinematicViscosity, m_FrictionMethod);

            return result;
        }

        public override double ComputeFullArea()
        {
            // diameter in the base represents Span.
            // both are always present, and Rise is equivalent to Span.
            double area = m_diameter * m_diameter * Math.PI * 0.25;
            return area;
        }

        /// <summary>
        /// Area over wetted perimeter at the given depth. At mid-depth this is (πD²/8)/(πD/2) =
        /// D/4, the same as full flow.
        /// </summary>
        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            // theta calculation needs diameter -- using Rise for Span in other methods.
            double theta = CalculateTheta(m_diameter, depth);
            double radius = CalculateFlowArea(m_diameter, theta) /
                            CalculateWettedPerimeter(theta, m_diameter);
            return radius;
        }

        /// <summary>
        /// The setter keeps m_diameter, m_Rise and m_Span in step, but leaves the section type and
        /// size data from the sized constructor untouched.
        /// </summary>
        public double Diameter
        {
            get
            {
                return m_diameter;
            }
            set
            {
                m_diameter = value;
                m_Rise = value;
                m_Span = value;
            }
        }

        // Private Methods (4) 

        private ZeroBracket BracketDiameter(double roughness, double depth, double frictionSlope,
            double discharge, double frictionFactor, IFrictionMethod frictionMethod)
        {
            double maxD, minD;
            CircularDiameterFunction IterableFunction = new CircularDiameterFunction(discharge, depth,
                frictionSlope, roughness, frictionFactor, frictionMethod);
            ZeroBracket foundZeroBracket = new ZeroBracket(IterableFunction);
            // Both ends sit just above zero, away from x = 0, where FGivenX returns its fixed
            // negative value.
            minD = 1e-10;
            maxD = 3e-10;
            foundZeroBracket.AssignMinMax(minD, maxD);

            return foundZeroBracket;
        }

        private ZeroBracket BracketFullFlowDiameter(double roughness, double frictionSlope,
            double discharge, double frictionFactor, IFrictionMethod frictionMethod)
        {
            double maxD, minD;
            CircularFullFlowDiameterFunction IterableFunction = new CircularFullFlowDiameterFunction(discharge,
                frictionSlope, roughness, frictionFactor, frictionMethod);
            ZeroBracket foundZeroBracket = new ZeroBracket(IterableFunction);
            // Uses the same tiny starting range as BracketDiameter, for the same reason.
            minD = 1e-10;
            maxD = 3e-10;
            foundZeroBracket.AssignMinMax(minD, maxD);

            return foundZeroBracket;
        }

        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double diameter,
            double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double maxDepth, minDepth;
            CircularDepthFunction IterableFunction = new CircularDepthFunction(diameter,
                frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
            ZeroBracket foundZeroBracket = new ZeroBracket(IterableFunction);

            // zero indicates no flow depth.
            minDepth = 0;
            maxDepth = diameter * this.ComputeMaxDischargeDepthFactor();
            foundZeroBracket.AssignMinMax(minDepth, maxDepth);

            return foundZeroBracket;
        }

        /// <summary>
        /// Builds the same function type as BracketDepth, with rise as the diameter, for the base
        /// class's normal-depth solve.
        /// </summary>
        protected override NormalDepthFunction InitiateNormalDepthFunction(double roughness,
            double frictionSlope, double rise, double discharge, double kinematicViscosity,
            IFrictionMethod frictionMethod)
        {
            var nDepthFunction =
                new CircularDepthFunction(rise, frictionMethod, discharge,
                frictionSlope, roughness, kinematicViscosity);

            return nDepthFunction;
        }

        private ZeroBracket BracketSlopeGivenVelocity(double roughness, double velocity,
            double diameter, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double maxSlope, minSlope;
            CircularSlopeGivenVelocityFunction IterableFunction =
                new CircularSlopeGivenVelocityFunction(frictionMethod,
                    diameter, discharge, velocity, roughness, kinematicViscosity);

            ZeroBracket foundZeroBracket = new ZeroBracket(IterableFunction);

            // The lower end sits just above the slope a full pipe needs for this discharge, and
            // the upper end is the steep slope constant.
            double fullArea = diameter * diameter * Math.PI * 0.25;
            double fullPerimeter = diameter * Math.PI;
            double fullSlope =
                CalculateSlopeFull(diameter, fullArea, fullPerimeter,
                discharge, roughness, kinematicViscosity, frictionMethod);

            // slope >=1 makes a function with three solutions.
            // Closer to 1 yields results closer to vertical,
            // can give results for any real number, -1000 to 9999, tested.

            // avoid slope = 0
            // if range x to x is given to RootFindBracket,
            // the function greatly expands this to -2.50 to infinity(!)
            // and diverges to a slope of -1000, or at one point -400.
            // fullSlope may also == 0...
            minSlope = fullSlope * 1.01;

            maxSlope = SLOPE_VERY_STEEP_VtoH;
            foundZeroBracket.AssignMinMax(minSlope, maxSlope);
            return foundZeroBracket;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge,
            double topWidth, double diameter)
        {
            double maxDepth, minDepth, step;

            CircularCriticalDepthFunction IterableFunction = new CircularCriticalDepthFunction(discharge, diameter);
            ZeroBracket bracket = new ZeroBracket(IterableFunction);

            // the step is usually .05 is positive or negative.
            // RootFindBracket keeps it between the upper and lower limits.
            step = currentDepth / 20;

            // For example, a starting depth of 0.5 gives a step of 0.025, which the base helpers
            // use to set the bracket ends.
            minDepth = MinimumSafeDepthBracket(currentDepth, step);
            maxDepth = MaximumSafeDepthBracket(currentDepth, step);

            double theta = this.CalculateTheta(diameter, currentDepth);
            double flowArea = this.CalculateFlowArea(diameter, theta);

            double froudeNumber = this.CalculateFroudeNumberGivenDepth(currentDepth, discharge,
                topWidth, flowArea);

            // Supercritical flow at the starting depth keeps the narrow bracket around it;
            // otherwise the whole range from 0 to the diameter is searched.
            if (froudeNumber > 1)
            {
                bracket.AssignMinMax(minDepth, maxDepth);
            }
            else
            {
                bracket.AssignMinMax(0, diameter);
            }

            return bracket;
        }

        #endregion Methods 
    }
}
