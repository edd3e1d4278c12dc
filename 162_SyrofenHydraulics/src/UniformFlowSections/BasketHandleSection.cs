/*
 * Computes uniform-flow hydraulics for a basket-handle closed section described by one rise, with
 * the span fixed at RATIO times the rise. Three geometry methods (CalculateTopWidth,
 * CalculateWettedPerimeter and CalculateFlowArea) rebuild the same two-arc shape from the rise on
 * every call. They split it at a transition depth: below it the wall follows a large side arc,
 * above it a smaller crown arc. The Compute overrides read the section's fields (rise, depth,
 * discharge, slope, roughness, viscosity, friction method), pass them through these geometry
 * methods and the inherited friction helpers, and return the result. Normal depth, slope and
 * critical depth are solved with the shared Brent root finder over brackets built by the private
 * Bracket methods.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.NumericalMethods;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class BasketHandleSection : SWMMConvergingTopClosedSection
    {
        // Ratio of the span to the rise
        private const double RATIO = 0.99135;

        public BasketHandleSection()
        {
        }

        /// <summary>
        /// The rise is not validated here; the geometry methods throw later when it is zero or
        /// negative.
        /// </summary>
        public BasketHandleSection(double rise)
        {
            m_Rise = rise;
            m_SectionType = SectionType.BasketHandle;
            m_SizeData.Add(m_Rise);
        }

        #region Functions

        #region Virtual Functions

        /// <summary>
        /// Uses m_FlowDepth as it stands. The geometry methods treat any depth above the rise as
        /// the rise. At zero depth the area is 0 while the perimeter is the span, so the hydraulic
        /// radius is 0 and the discharge is 0 for any finite velocity.
        /// </summary>
        public override double ComputeNormalDischargeGivenDepth()
        {
            // Calculate flow area
            double areaFlow = CalculateFlowArea(m_Rise, m_FlowDepth);

            // Calculate wetted perimeter
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_FlowDepth);

            // Calculate hydraulic radius
            double hydraulicRadius = areaFlow / wettedPerimeter;

            // Calculate velocity
            double velocity
                = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope,
                    m_Roughness,
                    hydraulicRadius, m_KinematicViscosity,
                    m_FrictionMethod);

            // Calculate Discharge
            double discharge = velocity * areaFlow;

            return discharge;
        }

        // full discharge
        // overrides functions in base from the interface
        public override double ComputeFullDischarge()
        {
            // The section is full at depth equal to the rise. For a rise of 1 the geometry gives
            // an area of about 0.788 and a perimeter of about 2.439.
            double area = CalculateFlowArea(m_Rise, m_Rise);
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise);

            double discharge = CalculateDischargeFull(m_Rise,
                                                         area,
                                                         wettedPerimeter,
                                                         m_ChannelSlope,
                                                         m_Roughness,
                                                         m_KinematicViscosity,
                                                         m_FrictionMethod);

            return discharge;
        }

        // maximum discharge
        // overrides functions in base from the interface
        public override double ComputeMaxDischarge()
        {
            // The depth of greatest discharge is a fixed fraction of the rise; for a rise of 2 it
            // is about 1.819.
            double maximumDepth = ComputeMaxDischargeDepthFactor() * m_Rise;
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, maximumDepth);
            double flowArea = CalculateFlowArea(m_Rise, maximumDepth);

            double discharge = CalculateMaxDischarge(maximumDepth, flowArea,
                                        wettedPerimeter, m_ChannelSlope,
                                        m_Roughness, m_KinematicViscosity,
                                        m_FrictionMethod);

            return discharge;
        }

        // compute maximum discharge depth as a fraction of the rise
        // overrides functions in base from the interface
        public override double ComputeMaxDischargeDepthFactor()
        {
            // Fixed value returned as is, not solved from the geometry.
            double depthFactor = 0.9094650842227632;

            return depthFactor;
        }


        // depth given discharge
        // overrides functions in base from the interface
        public override double ComputeNormalDepthGivenDischarge()
        {
            // Check for non-physical solution, i.e. discharge rate too large
            double maxDischarge = ComputeMaxDischarge();
            // No depth can carry more than the maximum discharge, so larger flows give NaN instead
            // of a solver call.
            if (m_FlowDischarge > maxDischarge) return System.Double.NaN;

            // The channel slope is passed as the friction slope; CalculateDepth returns 0 when it
            // is zero or negative.
            double depth = CalculateDepth(m_Roughness, m_ChannelSlope, m_Rise,
                                                    m_FlowDischarge,
                                                    m_KinematicViscosity,
                                                    m_FrictionMethod);
            return depth;
        }

        // slope full
        // overrides functions in base from the interface
        public override double ComputeSlopeFull()
        {
            // Calculate area at maximum depth
            double area = CalculateFlowArea(m_Rise, m_Rise);

            // Calculate wetted perimeter at maximum depth
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise);

            // Calculate slope
            double slopeFull = CalculateSlopeFull(m_Rise, area, wettedPerimeter,
                                                 m_FlowDischarge, m_Roughness,
                                                 m_KinematicViscosity, m_FrictionMethod);
            // The same value is the lower end of the slope bracket in BracketSlopeGivenVelocity.
            return slopeFull;
        }


        // area given depth
        // overrides functions in base from the interface
        public override double ComputeFlowAreaGivenDepth()
        {
            // Depths at or above the rise give the full area. A NaN depth matches neither test, so
            // the previously stored m_FlowArea is returned.
            if (m_FlowDepth >= m_Rise)
            {
                m_FlowArea = CalculateFlowArea(m_Rise, m_Rise);
            }
            if (m_FlowDepth < m_Rise)
            {
                m_FlowArea = CalculateFlowArea(m_Rise, m_FlowDepth);
            }
            return m_FlowArea;
        }

        // wetted perimeter given depth
        // overrides functions in base from the interface
        public override double ComputeWettedPerimeterGivenDepth()
        {
            // Depths at or above the rise give the full-section perimeter.
            if (m_FlowDepth >= m_Rise)
            {
                m_FlowArea = CalculateWettedPerimeter(m_Rise, m_Rise);
            }
            if (m_FlowDepth < m_Rise)
            {
                m_FlowArea = CalculateWettedPerimeter(m_Rise, m_FlowDepth);
            }
            return m_FlowArea;
        }

        // Critical depth
        // overrides functions in base from the interface
        public override double ComputeCriticalDepth()
        {
            // If the discharge exceeds the maximum, this is NaN, and CalculateCriticalDepth
            // replaces a NaN seed with 1.
            double normalDepth = ComputeNormalDepthGivenDischarge();

            double topWidth = CalculateTopWidth(m_Rise, normalDepth);

            return CalculateCriticalDepth(normalDepth, m_FlowDischarge,
                                           topWidth, m_Rise);
        }

        // critical Slope
        // overrides functions in base from the interface
        public override double ComputeCriticalSlope()
        {
            // Calculate critical depth
            double criticalDepth = ComputeCriticalDepth();

            // Calculate critical area
            double area = CalculateFlowArea(m_Rise, criticalDepth);

            // Calculate critical wetted perimeter
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, criticalDepth);

            // Calculate critical slope
            return CalculateCriticalSlopeGivenDischarge(m_FlowDischarge,
                       m_Roughness, criticalDepth, criticalDepth, m_ChannelSlope,
                       m_FrictionMethod, area, wettedPerimeter, m_KinematicViscosity);
        }

        // Area Full
        // overrides functions in base from the interface
        public override double ComputeFullArea()
        {
            // Full area, about 0.788 times the rise squared for this shape.
            return CalculateFlowArea(m_Rise, m_Rise);
        }

        /// <summary>
        /// Takes the depth as an argument instead of m_FlowDepth.
        /// </summary>
        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double area = 0.0;
            double wettedPeri = 0.0;
            // At or within 0.0001 of full, this returns the full area over the full perimeter.
            double HydR = CalculateFlowArea(m_Rise, m_Rise) / CalculateWettedPerimeter(m_Rise, m_Rise);
            // Depths within 0.0001 of the rise use the precomputed full value. For a rise of 1 and
            // a depth of 0.99995 the result is about 0.323.
            if (depth <= (m_Rise - 0.0001))
            {
                area = CalculateFlowArea(m_Rise, depth);
                wettedPeri = CalculateWettedPerimeter(m_Rise, depth);
                HydR = area / wettedPeri;
            }

            return HydR;
        }
        // TopWidth given depth
        // overrides functions in base from the interface
        public override double ComputeTopWidthGivenDepth()
        {
            // A negative depth gives 0, zero depth gives the span, and depths above the rise give
            // 0.
            double topWidth = CalculateTopWidth(m_Rise, m_FlowDepth);
            return topWidth;
        }

        #endregion

        #region Other Calculations

        // slope given velocity
        public double CalculateSlopeGivenVelocity(double roughness,
             double velocity, double rise, double discharge,
            double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // Bounds check rise
            if (rise <= 0.0)
            {
                throw new System.Exception("Rise must be greater than zero.");
            }

            // Create a root finding instance.
            RootFindBrent RFB = RootFindBrent.Instance;

            // Any exception from building the bracket or from the solve becomes NaN. The solver
            // tolerance is 0.00019.
            double slope = Double.NaN;
            try
            {
                // Find the root
                slope = RFB.Solve(
                 BracketSlopeGivenVelocity(roughness, velocity, rise,
                 discharge, kinematicViscosity, frictionMethod),
                 0.00019);
            }
            catch (Exception)
            {
                return Double.NaN;
            }

            return slope;
        }

        // top width
        public double CalculateTopWidth(double rise,
                                   double depth)
        {
            // Bounds check rise
            if (rise <= 0.0)
            {
                throw new System.Exception("Rise must be greater than zero.");
            }

            // Bounds check depth
            if (depth < 0)
            {
                return 0;
            }
            else if (depth == 0)
            {
                return rise * RATIO;
            }

            // Every geometry method rebuilds the two arcs this way. For a rise of 1: half span
            // 0.4957, crown angle about 1.110 rad, side angle 0.461 rad, crown radius 0.3415, side
            // radius 1.8247 with its centre 1.3286 off the centreline, and transition depth
            // 0.8101.
            double span = rise * RATIO;
            double halfSpan = 0.5 * span;
            double upperHeight = rise - halfSpan;
            double diagonal = Math.Sqrt(rise * rise + halfSpan * halfSpan);
            double topOffset = 0.5 * (diagonal - upperHeight);
            double crownAngle = Math.Atan(rise / halfSpan);
            double sideAngle = Math.PI / 2.0 - crownAngle;
            double topRadius = topOffset / Math.Cos(sideAngle);
            double centerOffset = rise - topRadius;
            double centerDistance = centerOffset / Math.Sin(sideAngle);
            double centerHorizontal = centerDistance * Math.Cos(sideAngle);
            double sideRadius = centerDistance + topRadius;
            double topRise = topRadius * Math.Sin(sideAngle);
            double transitionDepth = topRise + centerOffset;

            // Side-arc part: depth / tan(asin(depth / sideRadius)) equals sqrt(sideRadius² −
            // depth²). Taking off the centre offset leaves the half width. For a rise of 1 at
            // depth 0.5 the width is about 0.853.
            if (depth <= transitionDepth)
            {
                double angle = Math.Asin(depth / sideRadius);
                double horizontal = depth / Math.Tan(angle);
                return 2 * (horizontal - centerHorizontal);
            }

            // Clamping here makes any depth above the rise return the width at the rise.
            if (depth > rise) depth = rise;

            depth -= transitionDepth;

            double height = topRise + depth;
            // With height capped at the crown radius, the arc angle is 0 at the rise and the width
            // closes to 0.
            if (height > topRadius) height = topRadius;

            double arcAngle = Math.Acos(height / topRadius);
            double halfWidth = topRadius * Math.Sin(arcAngle);

            return 2 * halfWidth;
        }

        // wetted perimeter for any depth
        public double CalculateWettedPerimeter(double rise,
                                       double depth)
        {
            // Bounds check rise
            if (rise <= 0.0)
            {
                throw new System.Exception("Rise must be greater than zero.");
            }

            // Bounds check depth
            if (depth < 0)
            {
                return 0;
            }
            else if (depth == 0)
            {
                return rise * RATIO;
            }

            double span = rise * RATIO;
            double halfSpan = 0.5 * span;
            double upperHeight = rise - halfSpan;
            double diagonal = Math.Sqrt(rise * rise + halfSpan * halfSpan);
            double topOffset = 0.5 * (diagonal - upperHeight);
            double crownAngle = Math.Atan(rise / halfSpan);
            double sideAngle = Math.PI / 2.0 - crownAngle;
            double topRadius = topOffset / Math.Cos(sideAngle);
            double centerOffset = rise - topRadius;
            double centerDistance = centerOffset / Math.Sin(sideAngle);
            double sideRadius = centerDistance + topRadius;
            double topRise = topRadius * Math.Sin(sideAngle);
            double transitionDepth = topRise + centerOffset;

            // Side-arc part: arc length from the bottom line, 2·angle·sideRadius. At the
            // transition depth the angle reaches the side angle.
            if (depth <= transitionDepth)
            {
                double angle = Math.Asin(depth / sideRadius);
                return 2 * angle * sideRadius;
            }

            if (depth > rise) depth = rise;

            depth -= transitionDepth;

            double sideArc = sideAngle * sideRadius;

            double height = topRise + depth;
            if (height > topRadius) height = topRadius;

            double arcAngle = Math.Acos(height / topRadius);
            // At the transition depth arcAngle equals the crown angle, so topAngle starts at 0 and
            // joins the side-arc branch. At the rise arcAngle is 0, giving about 2.439 for a rise
            // of 1.
            double topAngle = crownAngle - arcAngle;

            return 2 * (sideArc + topAngle * topRadius);
        }

        //flow area
        public double CalculateFlowArea(double rise, double depth)
        {
            // Bounds check rise
            if (rise <= 0.0)
            {
                throw new System.Exception("Rise must be greater than zero.");
            }

            // Bounds check depth
            if (depth <= 0.0)
            {
                return 0.0;
            }

            double span = rise * RATIO;
            double halfSpan = 0.5 * span;
            double upperHeight = rise - halfSpan;
            double diagonal = Math.Sqrt(rise * rise + halfSpan * halfSpan);
            double topOffset = 0.5 * (diagonal - upperHeight);
            double crownAngle = Math.Atan(rise / halfSpan);
            double sideAngle = Math.PI / 2.0 - crownAngle;
            double topRadius = topOffset / Math.Cos(sideAngle);
            double centerOffset = rise - topRadius;
            double centerDistance = centerOffset / Math.Sin(sideAngle);
            double sideRadius = centerDistance + topRadius;
            double sideProjection = sideRadius * Math.Cos(sideAngle);
            double topRise = topRadius * Math.Sin(sideAngle);
            double topHalfWidth = topRadius * Math.Cos(sideAngle);
            double transitionDepth = topRise + centerOffset;

            // The half section is built from a rectangle of the crown's half width, a side-arc
            // sector minus its triangle, and a leftover triangle, then doubled. At the transition
            // depth offsetHeight equals the depth, so the leftover triangle vanishes.
            if (depth <= transitionDepth)
            {
                double angle = Math.Asin(depth / sideRadius);
                double offsetHeight = sideProjection * Math.Tan(angle);
                double remainingHeight = depth - offsetHeight;
                double remainingWidth = remainingHeight / Math.Tan(angle);
                double rectangle = depth * topHalfWidth;
                double sector = angle * sideRadius * sideRadius * 0.5 - offsetHeight * sideProjection * 0.5;
                double triangle = remainingWidth * remainingHeight * 0.5;
                return 2 * (rectangle + sector + triangle);
            }

            // Caps at the rise so deeper flows give the full area.
            if (depth > rise) depth = rise;

            depth -= transitionDepth;

            // Same half-area as the side-arc branch evaluated at the transition depth, so the two
            // branches meet there.
            double lowerSector = sideAngle * sideRadius * sideRadius * 0.5 - transitionDepth * sideProjection * 0.5;
            double lowerRectangle = transitionDepth * topHalfWidth;
            double lowerArea = lowerSector + lowerRectangle;

            double height = topRise + depth;
            if (height > topRadius) height = topRadius;

            double arcAngle = Math.Acos(height / topRadius);
            double halfChord = topRadius * Math.Sin(arcAngle);
            double crownSector = 0.5 * topRadius * topRadius * crownAngle;
            double topTriangle = topRise * topHalfWidth * 0.5;
            // The dry segment of the crown arc above the water. It is 0 at the rise, where
            // arcAngle is 0.
            double emptySegment = 0.5 * topRadius * topRadius * arcAngle - halfChord * height * 0.5;

            // For a rise of 1 at full depth: 2 × (0.3525 + 0.0647 − 0.0232) ≈ 0.788.
            return 2 * (lowerArea + crownSector - topTriangle - emptySegment);
        }

        //depth given discharge
        public double CalculateDepth(double roughness, double frictionSlope,
                        double rise, double discharge, double kinematicViscosity,
                        IFrictionMethod frictionMethod)
        {
            // Bounds check rise
            if (rise <= 0.0)
            {
                throw new System.Exception("Rise must be greater than zero.");
            }

            // Bounds check friction slope
            if (frictionSlope <= 0)
            {
                // A non-positive slope returns 0 without solving. There is no catch around the
                // solve, unlike CalculateSlopeGivenVelocity.
                return 0;
            }

            // Create a root finding instance.
            RootFindBrent RFB = RootFindBrent.Instance;

            // Find the root
            return RFB.Solve(
                    BracketDepth(roughness, frictionSlope, rise, discharge,
                    kinematicViscosity, frictionMethod),
                    0.001);
        }

        // Calculate critical depth numerically
        public double CalculateCriticalDepth(double depth, double discharge,
                                          double topWidth, double diameter)
        {
            // Check for unbounded solution
            if (discharge == 0) return 0;

            // Set an initial value if one was not calculated correctly
            if (double.IsNaN(depth)
                || depth == 0)
            {
                // Zero discharge has already returned 0. A NaN or zero seed becomes 1 so the
                // bracket width, seed / 20, is not zero or NaN. The solved depth is then capped at
                // diameter, which callers pass as the rise.
                depth = 1;
            }

            // Create a root finding instance.
            RootFindBrent RFB = RootFindBrent.Instance;

            // Find the root, ensuring that the depth does not exceed the
            // maximum allowable depth (i.e. the full depth of the pipe).
            return Math.Min(RFB.Solve(
                  BracketCriticalDepth(depth, discharge, topWidth, diameter),
                  0.001),
                diameter);
        }

        #endregion

        #endregion

        #region Functions that must be implemented

        /// <summary>
        /// Built from the current field values; note it takes m_FrictionSlope, whereas the Compute
        /// methods use m_ChannelSlope.
        /// </summary>
        protected override MaxDischargeDepthFunction
            InitiateMaxDischargeDepthFunction()
        {
            BasketHandleMaxDischargeDepthFunction
                BHMDF = new BasketHandleMaxDischargeDepthFunction
                (m_Roughness, m_KinematicViscosity,
                    m_FrictionSlope, m_FrictionMethod, m_Rise);

            return BHMDF;
        }

        protected override NormalDepthFunction
            InitiateNormalDepthFunction(double roughness,
                                             double frictionSlope, double rise,
                                              double discharge,
                                              double kinematicViscosity,
                                              IFrictionMethod frictionMethod)
        {
            // Built from the arguments rather than the fields, so CalculateDepth can solve for any
            // rise, discharge or slope passed in.
            BasketHandleDepthFunction BDF =
                new BasketHandleDepthFunction(rise, frictionMethod, discharge,
                frictionSlope, roughness, kinematicViscosity);
            return BDF;
        }
        #endregion

        #region Other Classes private to this class

        // Different types of functions
        private ZeroBracket BracketSlopeGivenVelocity(double roughness,
              double velocity, double rise, double discharge,
              double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            BasketHandleSlopeGivenVelocityFunction BHSGVF =
                new BasketHandleSlopeGivenVelocityFunction(rise, frictionMethod,
                                 discharge, velocity, roughness,
                                 kinematicViscosity);

            ZeroBracket ZB = new ZeroBracket(BHSGVF);

            // The lower bound comes from ComputeSlopeFull, which reads the instance fields, not
            // this method's arguments. The upper bound is a slope of 1.0.
            double min = ComputeSlopeFull();
            double max = 1.0;

            ZB.AssignMinMax(min, max);

            return ZB;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth,
                                       double discharge,
                                       double topWidth, double rise)
        {
            #region Variable Declarations for

            BasketHandleCriticalDepthFunction BHCDF = new
                    BasketHandleCriticalDepthFunction(discharge, rise);

            ZeroBracket ZB = new ZeroBracket(BHCDF);

            // The step is one twentieth of the seed, for example 0.06 for a seed of 1.2.
            double depthIncrement = currentDepth / 20.0;

            double min = MinimumSafeDepthBracket(currentDepth, depthIncrement);
            double max = MaximumSafeDepthBracket(currentDepth, depthIncrement);

            #endregion

            double flowArea = CalculateFlowArea(rise, currentDepth);

            double froudeNumber = CalculateFroudeNumberGivenDepth(currentDepth,
                                            discharge, topWidth, flowArea);

            // When the Froude number at the seed depth exceeds 1, the search stays in a narrow
            // bracket built from the seed and step.
            if ((froudeNumber > 1.0))
            {
                // Assign a bracket
                ZB.AssignMinMax(min, max);
            }
            else
            {
                // Otherwise the whole depth range of the section is searched.
                ZB.AssignMinMax(0, rise);
            }

            // return the bracket
            return ZB;
        }

        #endregion
    }
}
