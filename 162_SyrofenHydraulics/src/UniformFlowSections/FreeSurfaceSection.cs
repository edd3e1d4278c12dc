using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// Base class for all free surface uniform flow sections.
	/// </summary>
	public abstract class FreeSurfaceSection: UniformFlowSectionBase
	{
		/// <summary>
		/// Constructor - Does nothing.
		/// </summary>
		public FreeSurfaceSection()
		{
			// Empty constructor.
		}

		/// <summary>
		/// Calculate the Froude number given specified parameters.
		/// </summary>
		/// <param name="depth">Depth in feet.</param>
		/// <param name="discharge">Discharge in cfs.</param>
		/// <param name="topWidth">Width in feet.</param>
		/// <param name="flowArea">Area in square feet.</param>
		/// <returns></returns>
		public double CalculateFroudeNumberGivenDepth(double depth, double discharge, double topWidth, double flowArea)
		{
			// A depth that is zero, negative or NaN gives NaN rather than dividing by a zero
			// hydraulic depth.
			if (depth <= 0 || double.IsNaN(depth))
			{
				return double.NaN;
			}
			else
				if (topWidth <= 0 || double.IsNaN(topWidth))
			{
				return double.NaN;
			}
			else
			{
				// Velocity is mean velocity Q/A; a zero flowArea here gives infinity or NaN, since
				// only depth and top width are checked.
				double velocity = discharge/flowArea;
                double hydraulicDepth = flowArea / topWidth;
                // 32.174 is g in ft/s^2, so inputs must be in feet. Example: Q = 10 cfs, A = 2 sq
                // ft, T = 2 ft gives V = 5, D = 1, Fr = 5/sqrt(32.174), about 0.88.
                return velocity / System.Math.Sqrt(32.174 * hydraulicDepth);
			}
		}

        /// <summary>
        /// Calculate tthe critical slope given various conditions.
        /// </summary>
        /// <param name="roughness">Roughness parameter.</param>
        /// <param name="criticalDepth">Critical depth in feet.</param>
        /// <param name="currentDepth">Depth in feet.</param>
        /// <param name="currentSlope"></param>
        /// <param name="frictionmethod">Type of friction method to use.</param>
        /// <param name="flowAreaAtCritical">Critical flow area in square feet.</param>
        /// <param name="topWidthAtCritical">Critical width in feet.</param>
        /// <param name="wettedPerimeterAtCritical">Critical wetted perimeter in feet.</param>
        /// <param name="kinematicViscosity">Kinematic viscosity in ft^2/sec.</param>
        /// <returns>Critical slope.</returns>
        public double CalculateCriticalSlope(double roughness, double criticalDepth, double currentDepth, double currentSlope, IFrictionMethod frictionmethod, double flowAreaAtCritical, double topWidthAtCritical, double wettedPerimeterAtCritical, double kinematicViscosity)
        {
            // Exact floating equality: only a depth passed in identical to the critical depth
            // short-circuits to the current slope.
            if (currentDepth == criticalDepth)
            {
                return currentSlope;
            }
            else
            {
                double hydraulicDepth = CalculateHydraulicDepth(flowAreaAtCritical,topWidthAtCritical);

                // At critical flow Fr = 1, so velocity equals sqrt(g*D); this replaces Q/A and
                // needs no discharge.
                double velocity = System.Math.Sqrt(hydraulicDepth * 32.174);

                double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowAreaAtCritical,wettedPerimeterAtCritical);

                return CalculateFrictionSlope(velocity, roughness, hydraulicRadius, frictionmethod, kinematicViscosity);
            }
        }

        /// <summary>
        /// Calculate the critical slope given discharge, roughness, criticaldepth, currentdepth, currentslope, flow area, wetted perimeter, and kinematic viscoscity.
        /// </summary>
        /// <param name="discharge">Discharge in cfs.</param>
        /// <param name="roughness">Roughness parameter.</param>
        /// <param name="criticalDepth">Critical depth in feet.</param>
        /// <param name="currentDepth">Current depth in feet.</param>
        /// <param name="currentSlope">Currenst slope in feet/foot.</param>
        /// <param name="frictionmethod">The type of friction method to use.</param>
        /// <param name="flowAreaAtCritical">Flow area in sqare feet.</param>
        /// <param name="wettedPerimeterAtCritical">Wetted perimeter in feet.</param>
        /// <param name="kinematicViscosity">The kinematic viscoscity in ft^2/sec.</param>
        /// <returns>The critical slope in feet/foot.</returns>
        public double CalculateCriticalSlopeGivenDischarge(double discharge, double roughness, double criticalDepth, double currentDepth, double currentSlope, IFrictionMethod frictionmethod,
            double flowAreaAtCritical,double wettedPerimeterAtCritical, double kinematicViscosity)
        {

            // Unlike CalculateCriticalSlope, the velocity comes from the discharge, and the depth
            // and slope arguments are not read.
            double velocity = discharge/flowAreaAtCritical;

            double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowAreaAtCritical,wettedPerimeterAtCritical);

            return CalculateFrictionSlope(velocity, roughness, hydraulicRadius, frictionmethod, kinematicViscosity);

        }


        /// <summary>
        /// Calculate specific energy given depth and velocity head.
        /// </summary>
        /// <param name="depth">Depth in feet.</param>
        /// <param name="velocityHead">Velocity head in feet.</param>
        /// <returns>Specific energy</returns>
        public double CalculateSpecificEnergy(double depth, double velocityHead)
        {
            return depth + velocityHead;
        }


        /// <summary>
        /// Calculate the flow type for the section.  One of: Critical, SubCritical, or SuperCritical.
        /// </summary>
        /// <param name="froudeNumber">The Froude Number.</param>
        /// <param name="currentDepth">Depth in feet.</param>
        /// <param name="criticalDepth">Critical depth in feet.</param>
        /// <returns>one of: Critical, SubCritical, or SuperCritical.</returns>
        public FlowType CalculateFlowTypeGivenFroudeNumber(double froudeNumber, double currentDepth, double criticalDepth)
        {
            // Critical is reported only on exact equality with a positive depth; a zero depth
            // falls through to the Froude test.
            if (currentDepth == criticalDepth && currentDepth > 0)
            {
                return FlowType.Critical;
            }
            else if (froudeNumber > 1)
            {
                return FlowType.SuperCritical;
            }
            else if (froudeNumber < 1)
            {
                return FlowType.SubCritical;
            }
            else
            {
                // Reached when the Froude number is exactly 1 without the depths matching, or when
                // it is NaN, since NaN fails both comparisons.
                return FlowType.NotApplicable;
            }
        }

        /// <summary>
        /// Calculate the hydraulic depth given the flow area and top width.
        /// </summary>
        /// <param name="flowArea">Flow area in square feet.</param>
        /// <param name="topWidth">Top width in feet.</param>
        /// <returns>Hydraulic depth in feet.</returns>
        public double CalculateHydraulicDepth(double flowArea, double topWidth)
        {
            return flowArea/topWidth;
        }

        /// <summary>
        /// Used for vb6 calls.  Do not use for .NET calls.
        /// </summary>
        /// <param name="depth"></param>
        /// <returns>If depth is NaN then it returns 0.  No vb6 analog.</returns>
        protected double DepthActual(double depth)
        {
            // Maps NaN to zero so that later comparisons against zero behave predictably.
            if (double.IsNaN(depth))
            {
                return 0.0;
            }
            else
            {
                return depth;
            }
        }		

        /// <summary>
        /// Use only for vb6 calls.  Do not use for .NET calls.
        /// </summary>
        /// <param name="depth">Depth to test.</param>
        /// <returns>If depth is greater than zero then return depth.  Else return one.  No vb6 analog.</returns>
        protected double DepthCriticalTrial(double depth)
        {
            // Any non-positive or NaN estimate becomes 1.0 ft as a starting trial depth for a
            // critical-depth search.
            if (DepthActual(depth) > 0.0)
            {
                return depth;
            }
            else
            {
                return 1.0;
            }
        }

	}
}
