/*
 * Models a closed semi-elliptical conduit sized by a single rise, computing area, wetted perimeter
 * and top width numerically and solving depths and slopes with Brent's method. CalculateFlowArea
 * and CalculateWettedPerimeter supply the geometry, and the Compute… overrides combine them with
 * the cached fields m_Rise, m_FlowDepth, m_FlowDischarge, m_ChannelSlope, m_Roughness and the
 * friction method, so those fields must be set before the overrides are called. Normal depth is
 * solved only when the discharge does not exceed ComputeMaxDischarge. Critical depth uses that
 * normal depth as the starting guess for its bracket.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;
namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// Summary description for SemiEllipticalSection.
	/// </summary>
	public class SemiEllipticalSection : SWMMConvergingTopClosedSection
	{
		#region Constructors

		public SemiEllipticalSection()
		{
		}

		/// <summary>
		/// Stores the rise both as m_Rise, which the Compute… overrides read, and in the m_SizeData
		/// list.
		/// </summary>
		public SemiEllipticalSection(double riseInFeet)
		{
			m_Rise = riseInFeet;

			m_SizeData.Add(m_Rise);

			SectionType = SectionType.SemiEllipse;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Calculate the normal depth for a semi-elliptical section given a flow for a specified friction method.
		/// </summary>
		/// <param name="roughness"></param>
		/// <param name="frictionSlope"></param>
		/// <param name="rise"></param>
		/// <param name="discharge"></param>
		/// <param name="kinematicViscosity"></param>
		/// <returns></returns>
		public double CalculateDepth(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			// A non-positive rise is an error, but a non-positive friction slope returns depth 0
			// without solving; otherwise Brent's method searches the BracketDepth bracket to a
			// tolerance of 0.001.
			if (rise <= 0)
			{
				throw new Exception("Rise must be greater than zero.");
			}

			if (frictionSlope <= 0)
			{
				return 0;
			}

			const double tolerance = 0.001;
				
			RootFindBrent brent = RootFindBrent.Instance;

			return brent.Solve(BracketDepth(roughness, frictionSlope, rise, discharge, kinematicViscosity, frictionMethod), tolerance);
		}

		/// <summary>
		/// Calculates the critical depth for a semi-elliptical section.
		/// </summary>
		/// <param name="depth">Current depth of flow initial guess at critical depth.</param>
		/// <param name="discharge">Total amount of water flowing through the section in cubic feet per second.</param>
		/// <param name="topWidth">Current width of water in feet.</param>
		/// <param name="diameter">Diameter of the section.</param>
		/// <returns>The critical depth.</returns>
		public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double diameter)
		{
			// If there is no discharge then no energy is needed and there is no critical depth.

			if (discharge == 0)
			{
				return 0;
			}

			//If depth is 0 or NaN, then it will return NaN so, therefore with any depth greater than 0,
			// it finds a solution.
			if (double.IsNaN(depth) || depth == 0)
			{
				depth = 1;
			}

			const double tolerance = 0.001;
				
			RootFindBrent brent = RootFindBrent.Instance;

			// The solved depth is capped at the value passed as diameter, which
			// ComputeCriticalDepth fills with the rise, so the result never exceeds it.
			return Math.Min(brent.Solve(BracketCriticalDepth(depth, discharge, topWidth, diameter), tolerance), diameter);
		}

        protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
        {
            // Built from the cached fields; note it reads m_FrictionSlope, while the discharge
            // methods in this class read m_ChannelSlope.
            SemiEllipticalMaxDischargeDepthFunction maxDischargeDepthFunction = new SemiEllipticalMaxDischargeDepthFunction(m_Roughness, m_KinematicViscosity, m_FrictionSlope, m_FrictionMethod, m_Rise);
            return maxDischargeDepthFunction;
        }


		#endregion

        #region Abstract methods implementations

        //= IPipeSectionParameter methods =

        protected override NormalDepthFunction InitiateNormalDepthFunction(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            // The argument order here differs from this method's own: the friction method comes
            // first and the rise last.
            return new SemiEllipticalSectionDepthFunction(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity, rise);           
        }

        public double CalculateTopWidth(double rise, double depth)
        {
            if (rise < 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (depth < 0)
            {
                throw new Exception("Depth must be greater than zero.");
            }

            if (depth == 0)
            {
                return 0;
            }

            // At the crown the width is zero, which CalculateTheta turns into an end angle of π/2.
            if (rise - depth == 0)
            {
                return 0;
            }

            //calculation for top width of a semi-elliptical section
            double term2 = rise/2/rise*Math.Sqrt(rise*rise -depth*depth);
                
            // rise/2/rise reduces to 0.5, so the width is √(rise² − depth²): rise 2 and depth 1
            // give about 1.73, and a depth above the rise makes the root negative and yields NaN.
            return 2 * term2;
        }

        //Calculate the normal slope for a semi-elliptical section given velocity
        public double CalculateSlopeGivenVelocity(double roughness, double velocity, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            if (rise <= 0 )
            {
                throw new Exception("Rise must be greater than zero.");
            }

            RootFindBrent brent = RootFindBrent.Instance;

            double sFull = double.NaN;
            try
            {
                // Brent stops at a tolerance of 0.00019, and any exception from the solve is
                // returned as NaN instead of being thrown.
                sFull =  brent.Solve(BracketSlopeGivenVelocity(roughness, velocity, rise, discharge, kinematicViscosity, frictionMethod), 0.00019);
            }
            catch (Exception)
            {
                return double.NaN;
            }

            return sFull;
        }

        //Internal to SWMM
        /// <summary>
        /// Method for computing the maximum discharge of the section.
        /// </summary>
        /// <returns>The maximum discharge in cubic feet per second.</returns>
        public override double ComputeMaxDischarge()
        {
             // The depth of largest discharge is a fixed fraction of the rise; area and perimeter
             // at that depth go to CalculateMaxDischarge with the channel slope.
             double depthForMaximumQ = ComputeMaxDischargeDepthFactor() * m_Rise;
             double wettedPerimeter = CalculateWettedPerimeter(m_Rise, depthForMaximumQ);
             double flowArea = CalculateFlowArea(m_Rise, depthForMaximumQ);
             double maxQ = CalculateMaxDischarge(depthForMaximumQ, flowArea, wettedPerimeter, m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);

             return maxQ;
        }

        //Internal to SWMM
        public double CalculateWettedPerimeter(double rise, double depth)
        {
            if (rise < 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (depth < 0)
            {
                throw new Exception("Depth must be greater than zero.");
            }

            if (depth == 0)
            {
                return 0;
            }

            // Theta is the end angle of the arc, atan(depth / half the top width); at full depth
            // the width is 0, so the division gives infinity and theta is π/2.
            double theta = CalculateTheta(depth, CalculateTopWidth(rise, depth));
            const double approximationIntervals = 1000.0;

            // The arc is the curve (rise·sin t, rise/2·cos t) for t from 0 to theta, split into
            // 1000 equal steps whose chord lengths are summed; for rise 2 at full depth it runs
            // from (0, 1) to (2, 0), a quarter ellipse with semi-axes 2 and 1.
            double dx = theta / approximationIntervals;
            double lastqValue = rise * Math.Sin(0);
            double lastrValue = rise/2 * Math.Cos(0);

            double currentTheta = dx;
            double wettedPerimeter = 0;
            
            for (int i = 0; i < approximationIntervals; i++)
            {
                var qValue = rise * Math.Sin(currentTheta);
                var rValue = (rise / 2) * Math.Cos(currentTheta);

                wettedPerimeter = wettedPerimeter + Math.Sqrt(Math.Pow(qValue - lastqValue, 2) + Math.Pow(rValue - lastrValue, 2));
                
                currentTheta = currentTheta + dx;
                lastqValue = qValue;
                lastrValue = rValue;
            }
            return wettedPerimeter;
        }

        //Internal to SWMM
        public double CalculateFlowArea(double rise, double depth)
        {
            if (rise < 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (depth < 0)
            {
                throw new Exception("Depth must be greater than zero.");
            }

            // Depths above the rise are clamped, so an over-full depth gives the full area.
            if (depth > rise)
            {
                depth = rise;
            }

            const int numOfFs = 8000;
            double area = 0;
            double y = 0;

            // This is a left-endpoint sum of 8000 strips from y = 0 to the depth, doubled for both
            // halves. At full depth the exact value is π·rise²/4 ≈ 0.785·rise², about 3.14 for
            // rise 2, the same factor SemiEllipticalTableBasedSection uses.
            double yIncrement = (double)depth / numOfFs;

            double fOfY;
            for (int i = 0; i < numOfFs; i++)
            {
                fOfY = CalculateFofY(y, rise);
                area = area + (fOfY * yIncrement);
                y = y + yIncrement;
            }

            area = 2.0 * area;
            return area;
        }

        //Internal to SWMM
        public override double ComputeNormalDischargeGivenDepth()
        {
            double flowArea = CalculateFlowArea(m_Rise, m_FlowDepth);
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_FlowDepth);
            // At depth 0 both area and perimeter are 0, so the hydraulic radius is NaN; otherwise
            // discharge is velocity at the channel slope times area.
            double hydraulicRadius = flowArea / wettedPerimeter;
            // The velocity here uses m_ChannelSlope.
            double vNormal = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
            double normalDischarge = vNormal * flowArea;

            return normalDischarge;
        }

        //Internal to SWMM
        public override double ComputeFullDischarge()
        {
            double flowArea = CalculateFlowArea(m_Rise, m_Rise);
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise);

            double fullDischarge = CalculateDischargeFull(m_Rise, flowArea, wettedPerimeter, m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);

            return fullDischarge;
        }

        //Internal to SWMM
        public override double ComputeMaxDischargeDepthFactor()
        {
                // The discharge peaks at this fixed fraction of the rise; ComputeMaxDischarge
                // multiplies it by m_Rise.
                return 0.9991305086429317;
        }

        //Internal to SWMM
        /// <summary>
        /// Method for computing the depth based of the given discharge.
        /// </summary>
        /// <returns>The depth based off the discharge.</returns>
        public override double ComputeNormalDepthGivenDischarge()
        {
            double maxFlow = ComputeMaxDischarge();

            // Any discharge above the section's maximum is reported as NaN; an equal or smaller
            // discharge is solved with the channel slope.
            if (m_FlowDischarge > maxFlow)
            {
                //over full
                return double.NaN;
            }
            else
            {
                double depth = CalculateDepth(m_Roughness, m_ChannelSlope, m_Rise, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
                return depth;
            }
        }

        public override double ComputeSlopeFull()
        {
            double flowArea = CalculateFlowArea(m_Rise, m_Rise);
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise);

            // Full-depth geometry is paired with the cached discharge m_FlowDischarge.
            double slopeFull = CalculateSlopeFull(m_Rise, flowArea, wettedPerimeter, m_FlowDischarge, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
            return slopeFull;
        }

        //Internal to SWMM
        public override double ComputeFlowAreaGivenDepth()
        {
            // Both branches write m_FlowArea, so this call also refreshes the cached area; a NaN
            // m_FlowDepth matches neither branch and returns the previously stored area.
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

        //Internal to SWMM
        public override double ComputeWettedPerimeterGivenDepth()
        {
            // A NaN m_FlowDepth matches neither branch and returns 0.
            double wettedPerimeter = 0;

            if (m_FlowDepth >= m_Rise)
            {
                // This result is kept in a local, so the cached flow area is left untouched.
                wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise);
            }

            if (m_FlowDepth < m_Rise)
            {
                wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_FlowDepth);
            }

            return wettedPerimeter;
        }

        //Internal to SWMM
        public override double ComputeCriticalDepth()
        {
            // Normal depth seeds the critical-depth search; when it is NaN because the flow is
            // over-full, the top width also comes out NaN and CalculateCriticalDepth falls back to
            // a starting depth of 1.
            double normalDepth = ComputeNormalDepthGivenDischarge();
            double topWidth = CalculateTopWidth(m_Rise, normalDepth);
            return CalculateCriticalDepth(normalDepth, m_FlowDischarge, topWidth, m_Rise);
        }

        public override double ComputeCriticalSlope()
        {
            double criticalDepth = ComputeCriticalDepth();
            double area = CalculateFlowArea(m_Rise, criticalDepth);
            double wettedPerimeter = CalculateWettedPerimeter(m_Rise, criticalDepth);

            // The critical depth fills both depth slots of CalculateCriticalSlopeGivenDischarge,
            // together with area and perimeter at that depth.
            return CalculateCriticalSlopeGivenDischarge(m_FlowDischarge, m_Roughness, criticalDepth, criticalDepth, m_ChannelSlope, m_FrictionMethod, area, wettedPerimeter, m_KinematicViscosity);
        }

        public override double ComputeFullArea()
        {
            return CalculateFlowArea(m_Rise, m_Rise);
        }

        //Internal to SWMM
        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double area = 0,wettedPerimeter = 0, radius = m_Rise;

            // Only depths more than 0.0001 below the rise get area over perimeter, and depth 0
            // then gives NaN; any deeper value returns m_Rise itself.
            if (depth <= (m_Rise - 0.0001))
            {
                area = CalculateFlowArea(m_Rise, depth);
                wettedPerimeter = CalculateWettedPerimeter(m_Rise, depth);
                radius = area/wettedPerimeter;
            }
            return radius;
        }

        public override double ComputeTopWidthGivenDepth()
        {
            double topWidth = CalculateTopWidth(m_Rise, m_FlowDepth);
            return topWidth;
        }
        #endregion
        #region Private methods

        private ZeroBracket BracketSlopeGivenVelocity(double roughness, double velocity, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            const double upperBound = 1;

            BasketHandleSlopeGivenVelocityFunction func = new BasketHandleSlopeGivenVelocityFunction(rise, frictionMethod, discharge, velocity, roughness, kinematicViscosity);
        
            ZeroBracket bracket = new ZeroBracket(func);
            
            // The lower end is the full-flow slope from the cached m_Rise and m_FlowDischarge, not
            // the rise and discharge arguments, and the upper end is a slope of 1.
            double sFull = ComputeSlopeFull();

            bracket.AssignMinMax(sFull, upperBound);

            return bracket;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, double rise)
        {
            double maxBound;
            double minBound;
            double iteration;

            BasketHandleCriticalDepthFunction func = new BasketHandleCriticalDepthFunction(discharge, rise);

            ZeroBracket bracket = new ZeroBracket(func);

            // The step is one twentieth of the current depth, for example 0.1 for a depth of 2,
            // and sets the narrow bracket ends.
            iteration = currentDepth / 20.0;
            minBound = MinimumSafeDepthBracket(currentDepth, iteration);
            maxBound = MaximumSafeDepthBracket(currentDepth, iteration);
            
            double flowArea = CalculateFlowArea(rise, currentDepth);
            double froudeNumber = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);

            // A Froude number above 1 uses the narrow bracket around the current depth; anything
            // else, including exactly 1, searches the whole section from 0 to the rise.
            if (froudeNumber > 1.0)
            {
                bracket.AssignMinMax(minBound, maxBound);
            }
            else
            {
                bracket.AssignMinMax(0, rise);
            }

            return bracket;
        }

        //fOfY used for calculating flow area of semi-elliptical section

        private double CalculateFofY(double y, double rise)
        {
            // Half-width at height y is sqrt(rise² − y²)/2. The second parameter receives the
            // rise, so the strips are scaled by rise.
            return Math.Sqrt((rise * rise) / 4 - (y * y) / 4);
        }

        private double CalculateTheta(double depth, double topWidth)
        {
            // For a positive depth, a zero top width makes the quotient +∞, so Atan returns π/2 at
            // the crown.
            return Math.Atan(depth / (0.5 * topWidth));
        }

        #endregion
	}
}
