using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Open channel section with rectangular top and round bottom.
    /// </summary>
    public class RectangularRoundBottomSection : ClosedSection
    {
        #region Private Fields
        /// <summary>
        /// Radius of the circular bottom arc; it has to be at least half the span or the arc cannot
        /// meet the side walls.
        /// </summary>
        private double m_BottomRadius = double.NaN;
        private double m_MaxDepth = double.NaN;
        #endregion

        #region Public Constructor Overloads

        public RectangularRoundBottomSection()
        {
            m_SectionType = SectionType.RectangularRound;
        }
        /// <summary>
        /// RectangularRoundBottomSection Constuctor.
        /// Assigns values to the private fields of the section.
        /// The Rise and Span of the rectangular portion of the section, and 
        /// the radius of the rounded bottom.
        /// Member Data uses these values to compute hydraulic calculations.
        /// </summary>
        /// <param name="rise">Rectangular portion of section. </param>
        /// <param name="span">Width of rectangular portion of section.</param>
        /// <param name="bottomRadius">Radius of the rounded bottom.</param>
        public RectangularRoundBottomSection(double rise, double span, double bottomRadius)
        {
            m_SectionType = SectionType.RectangularRound;
            m_Rise = rise;
            m_Span = span;
            m_BottomRadius = bottomRadius;
            // Total height of the section, taken as rise plus the radius rather than rise plus the
            // arc height.
            m_MaxDepth = m_Rise + m_BottomRadius;
            // Size data is stored in the order rise, span, bottom radius.
            m_SizeData.Add(m_Rise);
            m_SizeData.Add(m_Span);
            m_SizeData.Add(m_BottomRadius);
        }
        #endregion

        #region Compute Functions
        /// <summary>
        /// Computes normal discharge given depth.
        /// </summary>
        /// <returns>Value for discharge.</returns>
        public override double ComputeNormalDischargeGivenDepth()
        {
            // Compute area and wetted perimeter.
            double area = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, m_FlowDepth);
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Span, m_BottomRadius, m_FlowDepth);
            // Compute hydraulic radius.
            double hydraulicRadius = area / wettedPerimeter;

            // Velocity uses the channel slope, like the other sections.
            double velocity = CalculateVelocityGivenHydraulicRadius(
                m_ChannelSlope, m_Roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
            double maximumDischarge = velocity * area;
            return maximumDischarge;
        }

        /// <summary>
        /// Computes discharge of full pipe.
        /// </summary>
        /// <returns>Value for discharge.</returns>
        public override double ComputeFullDischarge()
        {
            //Discharge for a discordant section flowing full
            double area = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, m_MaxDepth); //Full flow area
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Span, m_BottomRadius, m_MaxDepth);
            double fullDischarge = CalculateDischargeFull(m_Rise, area, wettedPerimeter, m_ChannelSlope, m_Roughness,
                m_KinematicViscosity, m_FrictionMethod);
            return fullDischarge;
        }

        /// <summary>
        /// Computes maximum flow before pressurization.
        /// </summary>
        /// <returns>Decimal precision for discharge value.</returns>
        public override double ComputeMaxDischarge()
        {
            // Depth is kept just under the total height, at 99.99 percent, so the maximum
            // discharge is taken while the section still has a free surface.
            double highestDepth = .9999 * m_MaxDepth;
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Span, m_BottomRadius, highestDepth);
            double area = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, highestDepth);
            double maximumDischarge = CalculateMaxDischarge(highestDepth, area, wettedPerimeter,
                m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
            return maximumDischarge;
        }

        /// <summary>
        /// Computes Depth associated with given flow.
        /// </summary>
        /// <returns>Value for depth. If discharge is greater than the maximum discharge, return NaN</returns>
        public override double ComputeNormalDepthGivenDischarge()
        {
            double maxQ = ComputeMaxDischarge();
            //If discharge is greater than the maximum discharge return NaN, function is indetermine above the given depth.
            if (m_FlowDischarge > maxQ)
            {
               return double.NaN; 
            }
            //This is the max depth of a discordant shape.
            double maximumNormalDepthGivenQ = CalculateDepth(m_Roughness, m_ChannelSlope, m_Rise, m_Span, m_BottomRadius, m_FlowDischarge,
                m_KinematicViscosity, m_FrictionMethod);
            
            return maximumNormalDepthGivenQ;
        }

        public override double ComputeSlopeFull()
        {
            double area = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, m_MaxDepth);
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Span, m_BottomRadius, m_MaxDepth);
            double slope = CalculateSlopeFull(m_Rise, area, wettedPerimeter, m_FlowDischarge, m_Roughness,
                m_KinematicViscosity, m_FrictionMethod);
            return slope;
        }

        public override double ComputeFlowAreaGivenDepth()
        {
            //Protect for depth greater than rise+bottomRadius here or in CalculateFlowArea function.
            if (m_FlowDepth >= m_Rise)
            {
                m_FlowArea = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, m_FlowDepth);
            }
            if (m_FlowDepth < m_Rise)
            {
                m_FlowArea = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, m_FlowDepth);
            }
            return m_FlowArea;
        }

        public override double ComputeWettedPerimeterGivenDepth()
        {
            // Below and above the rise alike the perimeter is taken at the flow depth.
            return CalculateWettedPerimeter(m_Rise, m_Span, m_BottomRadius, m_FlowDepth);
        }

        public override double ComputeCriticalDepth()
        {
            // The normal depth is the starting point for critical depth, so a discharge above the
            // maximum feeds NaN in, which then becomes a starting depth of 1.0.
            double normalDepthGivenDischarge = this.ComputeNormalDepthGivenDischarge();
            double topWidth = CalculateTopWidth(m_Rise, m_Span, m_BottomRadius, normalDepthGivenDischarge);
            double criticalDepth = CalculateCriticalDepth(normalDepthGivenDischarge, m_FlowDischarge, topWidth,
                m_Rise, m_Span, m_BottomRadius);
            
            return criticalDepth;
        }

        public override double ComputeCriticalSlope()
        {
            double criticalDepth = ComputeCriticalDepth();
            double criticalArea = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, criticalDepth);
            double perimeter = CalculateWettedPerimeter(m_Rise, m_Span, m_BottomRadius, criticalDepth);
            double criticalSlope = CalculateCriticalSlopeGivenDischarge(m_FlowDischarge, m_Roughness,
                criticalDepth, criticalDepth, m_ChannelSlope, m_FrictionMethod, criticalArea, perimeter,
                m_KinematicViscosity);
            return criticalSlope;
        }

        public override double ComputeFullArea()
        {
            return CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, m_MaxDepth);
        }

        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double flowArea = 0.0;
            double wettedPerimeter = 0.0;
            double hydraulicRadius = m_Rise;
            // The hydraulic radius is area over perimeter at every depth.
            if (!double.IsNaN(depth))
            {
                flowArea = CalculateFlowArea(m_Rise, m_Span, m_BottomRadius, depth);
                wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Span, m_BottomRadius, depth);
                hydraulicRadius = flowArea / wettedPerimeter;
            }
            return hydraulicRadius;
        }
        public override double ComputeTopWidthGivenDepth()
        {
            double topWidth = CalculateTopWidth(m_Rise, m_Span, m_BottomRadius, m_FlowDepth);
            return topWidth;
        }
        #endregion

        #region Calculate Methods
        /// <summary>
        /// Computes the area of the rectangular round bottom section.
        /// Computes the arc area and rectangular area components separately
        /// for computational efficiency.
        /// </summary>
        /// <param name="rectangleHeight">The non-rounded portion of the section.</param>
        /// <param name="span">The width of the non-rounded portion of the section.</param>
        /// <param name="bottomRadius">The radius for the rounded portion of the section.</param>
        /// <param name="depth">Used to determine whether section is part RAD or full.</param>
        /// <returns>Value for flow area.</returns>
        public double CalculateFlowArea(
            double rectangleHeight, double span, double bottomRadius, double depth)
        {
            // All three Calculate methods check the geometry the same way, so an invalid section
            // throws before the depth is looked at.
            if (span <= 0 || rectangleHeight <= 0)
            {
                throw new Exception("Span and Rectangle Height must be greather than zero.");
            }
            // A radius under half the span gives Asin an argument above one, which would make
            // every result NaN.
            if (bottomRadius < 0.5 * span)
            {
                throw new Exception("Bottom radius must be larger than both rise and half the span.");
            }
            // The circle height is the sagitta of the arc: R - R*cos(asin(span/2R)). With R = 5
            // and span 8 it is 5 - 3 = 2.
            if (depth == 0) { return 0.0; }
            //Compute the height of only the circle part. Subtract this from radius.
            double circleHeight = bottomRadius - bottomRadius * Math.Cos(Math.Asin(0.5 * span / bottomRadius));
            //Above the intercept of circle at rectangle. Not just at circle.
            double cosTheta = (bottomRadius - depth) / bottomRadius;
            double theta = Math.Acos(cosTheta);
            // Inside the arc the wetted area is the circular segment of half angle theta:
            // theta*R^2 - (R - depth)*R*sin(theta).
            if (depth <= circleHeight)
            {
                return theta * bottomRadius * bottomRadius - (bottomRadius - depth) * bottomRadius * Math.Sin(theta);
            }
            double maxDepth = ComputeCircleHeight(rectangleHeight, span, bottomRadius);
            // Depth is capped at arc height plus rectangle height; above that the area stops
            // growing.
            if (depth > maxDepth) { depth = maxDepth; }
            // The arc part uses atan of the half span over (R - circleHeight), which equals the
            // half angle, so theta*R^2 is the sector area, less the triangle (R - circleHeight)*span/2
            // to give the segment. With R = 5 and span 8, atan(4/3) = 0.927 gives about 23.2 - 12 =
            // 11.2 before the rectangle strip is added.
            return Math.Atan(.5 * span / (bottomRadius - circleHeight)) * bottomRadius * bottomRadius -
                (bottomRadius - circleHeight) * 0.5 * span +
                (depth - circleHeight) * span;
        }

        /// <summary>
        /// Computes height of circle for part full and full flow.
        /// </summary>
        /// <param name="rectangleHeight">The non-rounded portion of the section.</param>
        /// <param name="span">The width of the non-rounded portion of the section.</param>
        /// <param name="bottomRadius">The radius for the rounded portion of the section.</param>
        /// <returns></returns>
        public double ComputeCircleHeight(
            double rectangleHeight, double span, double bottomRadius)
        {
            // Arc height plus the rectangle height, which is the full inside height of the
            // section.
            return (bottomRadius - bottomRadius * Math.Cos(Math.Asin(0.5 * span / bottomRadius))) + rectangleHeight;
        } 

        /// <summary>
        /// Computes the top width for this cross-section.
        /// </summary>
        /// <param name="rectangleHeight">The non-rounded portion of the section.</param>
        /// <param name="span">The width of the non-rounded portion of the section.</param>
        /// <param name="bottomRadius">The radius for the rounded portion of the section.</param>
        /// <param name="depth">Used to determine whether section is part RAD or full.</param>
        /// <returns>Value for top width.</returns>
        public double CalculateTopWidth(
            double rectangleHeight, double span, double bottomRadius, double depth)
        {
            if (span <= 0 || rectangleHeight <= 0)
            {
                throw new Exception("Span and Rectangle Height must be greather than zero.");
            }
            if (bottomRadius < 0.5 * span)
            {
                throw new Exception("Bottom radius must be larger than both rise and half the span.");
            }
            if (depth == 0) { return 0.0; }
            //Compute the height of only the circle part. Subtract this from radius.
            double circleHeight = bottomRadius - bottomRadius * Math.Cos(Math.Asin(0.5 * span / bottomRadius));
            if (depth <= circleHeight)
            {
                // Inside the arc the top width is the chord 2R*sin(theta). Above the arc it is
                // always the span, so the depth cap below has no effect on the value returned.
                return 2 * bottomRadius * Math.Sin(Math.Acos((bottomRadius - depth) / bottomRadius));
            }
            double maxDepth = ComputeCircleHeight(rectangleHeight, span, bottomRadius);
            if (depth > maxDepth) { depth = maxDepth; }
            return span;
        }

        /// <summary>
        /// Computes the wetted perimeter for this cross-section.
        /// </summary>
        /// <param name="rectangleHeight">The non-rounded portion of the section.</param>
        /// <param name="span">The width of the non-rounded portion of the section.</param>
        /// <param name="bottomRadius">The radius for the rounded portion of the section.</param>
        /// <param name="depth">Used to determine whether section is part RAD or full.</param>
        /// <returns>Value for wetted perimeter.</returns>
        public double CalculateWettedPerimeter(
            double rectangleHeight, double span, double bottomRadius, double depth)
        {
            if (span <= 0 || rectangleHeight <= 0)
            {
                throw new Exception("Span and Rectangle Height must be greather than zero.");
            }
            if (bottomRadius < 0.5 * span)
            {
                throw new Exception("Bottom radius must be larger than both rise and half the span.");
            }
            if (depth == 0) { return 0.0; }
            //Compute the height of only the circle part. Subtract this from radius.
            double circleHeight = bottomRadius - bottomRadius *
                Math.Cos(Math.Asin(0.5 * span / bottomRadius));
            if (depth <= circleHeight)
            {
                // Inside the arc the perimeter is the arc length 2*theta*R.
                return 2 * Math.Acos((bottomRadius - depth) / bottomRadius) * bottomRadius;
            }
            double maxDepth = ComputeCircleHeight(rectangleHeight, span, bottomRadius);
            if (depth > maxDepth) { depth = maxDepth; }
            double halfTheta = Math.Asin(0.5 * span / bottomRadius);
            double theta = 2.0 * halfTheta;
            double arcPerimeter = theta * bottomRadius;
            // Above the arc the full arc length is added to the two straight walls. With R = 5 and
            // span 8: 2*asin(0.8)*5 = 9.27, plus twice the wall height.
            return arcPerimeter + 2 * (depth - circleHeight);
        }

        /// <summary>
        /// Determines depth from discharge given Length rectangleHeight, width span and ground radius bottomRadius, roughness roughness and slope frictionSlope. 
        /// </summary>
        /// <param name="roughness"></param>
        /// <param name="frictionSlope"></param>
        /// <param name="rectangleHeight">The non-rounded portion of the section.</param>
        /// <param name="span">The width of the non-rounded portion of the section.</param>
        /// <param name="bottomRadius">The radius for the rounded portion of the section.</param>
        /// <param name="discharge">Required Discharge to pass through section.</param>
        /// <returns>Value for depth.</returns>
        public double CalculateDepth(double roughness, double frictionSlope, double rectangleHeight,
                double span, double bottomRadius, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // A zero or negative slope returns depth zero here, while the power section returns
            // NaN.
            if (frictionSlope <= 0) { return 0.0; }
            if (rectangleHeight <= 0) { throw new Exception("RectangleHeight must be greater than zero."); }
            RootFindBrent zeroBroker = RootFindBrent.Instance;
            return zeroBroker.Solve(BracketDepth(roughness, frictionSlope, rectangleHeight, span,
                bottomRadius, discharge, kinematicViscosity, frictionMethod), 1e-3);
        }

        public double CalculateCriticalDepth(double depth, double discharge, 
            double topWidth, double rectangleHeight, double span, double bottomRadius)
        {
            //iterate to find critical depth with latest depth as input
                double circleHeight = bottomRadius - bottomRadius * 
                    Math.Cos(Math.Asin(0.5 * span / bottomRadius));
                if (discharge == 0) { return 0.0; }
                if (double.IsNaN(depth) || depth == 0.0) { depth = 1.0; }
                RootFindBrent zeroBroker = RootFindBrent.Instance;               
                // The result may lie in the arc or in the rectangular part.
                return zeroBroker.Solve(
                    BracketCriticalDepth(depth, discharge, topWidth, rectangleHeight,
                            span, bottomRadius), 1e-3);        
        }
        #endregion

        #region Bracket Methods
        /// <summary>
        /// Determines depth from discharge given Length rectangleHeight, width width and ground radius bottomRadius, roughness roughness and slope frictionSlope. 
        /// </summary>
        /// <param name="roughness"></param>
        /// <param name="frictionSlope"></param>
        /// <param name="rectangleHeight">The non-rounded portion of the section.</param>
        /// <param name="width">The width of the non-rounded portion of the section.</param>
        /// <param name="bottomRadius">The radius for the rounded portion of the section.</param>
        /// <param name="discharge">Required Discharge to pass through section.</param>
        /// <returns>ZeroBracket. The bracket to solve.</returns>
        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double rectangleHeight,
            double width, double bottomRadius, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double circleHeight = bottomRadius - bottomRadius * Math.Cos(Math.Asin(0.5 * width / bottomRadius));
            double minDepth, maxDepth;
            RectangularRoundBottomDepthFunction function = new RectangularRoundBottomDepthFunction(
            rectangleHeight, width, bottomRadius, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
            ZeroBracket zeroBracker = new ZeroBracket(function);
            minDepth = 0;
            // Normal depth is searched between zero and the full height of the section.
            maxDepth = ComputeCircleHeight(rectangleHeight, width, bottomRadius);
            zeroBracker.AssignMinMax(minDepth, maxDepth);
            return zeroBracker;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge,
            double topWidth, double rectangleHeight, double span, double bottomRadius)
        {
            double circleHeight = bottomRadius - bottomRadius * Math.Cos(Math.Asin(0.5 * span / bottomRadius));
            double minimumDepth, maximumDepth;
            RectangularRoundBottomCriticalDepthFunction function = new RectangularRoundBottomCriticalDepthFunction(
                discharge, rectangleHeight, span, bottomRadius);
            
            ZeroBracket zeroBracker = new ZeroBracket(function);
            minimumDepth = currentDepth/20.0;
            double minimumBullet = MinimumSafeDepthBracket(currentDepth, minimumDepth);
            double maximumBullet = MaximumSafeDepthBracket(currentDepth, minimumDepth);
            double flowArea = CalculateFlowArea(rectangleHeight, span, bottomRadius, currentDepth);
            double d = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);
            // A Froude number above one means the starting depth is supercritical, so the bracket
            // is built around it; otherwise it covers the whole height.
            if (d > 1.0)
            {
                zeroBracker.AssignMinMax(minimumBullet, maximumBullet);
            }
            else
            {
                zeroBracker.AssignMinMax(0.0, ComputeCircleHeight(rectangleHeight, span, bottomRadius));
            }
            return zeroBracker;
        }
        #endregion
    }
}
