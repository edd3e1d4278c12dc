/*
 * Shared calculations for closed conduit sections built on the free-surface section base. The
 * discharge and slope methods follow one chain of inherited helpers: hydraulic radius from area
 * and wetted perimeter, then velocity or friction slope through the supplied friction method, then
 * discharge. Two golden-section searches find the depth of greatest velocity and the depth of
 * greatest discharge. The second result is cached in a field, and it needs a subclass to override
 * InitiateMaxDischargeDepthFunction, which supplies the function being maximized.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.NumericalMethods;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public abstract class ClosedSection : FreeSurfaceSection
    {
        public ClosedSection()
            : base()
        {

        }
        /// <summary>
        /// Cached depth of maximum discharge. NaN means it has not been found yet or the last
        /// search failed, so ComputeMaxDischargeDepth searches again. Once it holds a number, later
        /// calls return that number as is, and nothing in this class clears it.
        /// </summary>
        double m_DepthOfMaxDischarge_ft = Double.NaN;
        #region Static Functions
        #endregion

        #region Static Properties
        #endregion

        #region Functions
        /// <summary>
        /// Returns a fraction, not a percentage: depth 3 with rise 4 gives 0.75. A zero rise
        /// follows double division and gives infinity or NaN rather than throwing.
        /// </summary>
        public double CalculatePercentFull(double depth, double rise)
        {
            return depth / rise;
        }

       
        
        /// <summary>
        /// Discharge for the area and perimeter passed in. The radius feeds the friction method's
        /// velocity, and CalculateDischarge combines that velocity with the area.
        /// </summary>
        public double CalculateMaxDischarge(double depthMaximumFactor, double flowArea, double wettedPerimeter, double frictionSlope, double roughnessCoefficient, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double hydraulicRadius;
            double velocity;
            double discharge;

            hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);
            velocity = CalculateVelocityGivenHydraulicRadius(frictionSlope, roughnessCoefficient, hydraulicRadius, kinematicViscosity, frictionMethod);
            discharge = CalculateDischarge(velocity, flowArea);

            return discharge;
        }

        public double CalculateDischargeFull(double maxDepth, double flowArea, double wettedPerimeter, double frictionSlope, double roughnessCoefficient, double frictionfactor, IFrictionMethod frictionMethod)
        {
            double hydraulicRadius;
            double velocityFull;
            double dischargeFull;

            hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);
            velocityFull = CalculateVelocityGivenHydraulicRadius(frictionSlope, roughnessCoefficient, hydraulicRadius, frictionfactor, frictionMethod);
            dischargeFull = CalculateDischarge(velocityFull, flowArea);

            return dischargeFull;
        }

        /// <summary>
        /// Runs the chain the other way. Velocity is derived from the given discharge and area, and
        /// the friction method turns that velocity and the hydraulic radius into the friction slope
        /// needed to carry the flow.
        /// </summary>
        public double CalculateSlopeFull(double rise, double flowArea, double wettedPerimeter, double dischargeFull, double roughnessCoefficient, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double hydraulicRadius;
            double velocityFull;
            double frictionSlopeFull;

            hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);
            velocityFull = CalculateVelocityGivenDischarge(dischargeFull, flowArea);
            frictionSlopeFull = CalculateFrictionSlope(velocityFull, roughnessCoefficient, hydraulicRadius, frictionMethod, kinematicViscosity);

            return frictionSlopeFull;
        }

        /// <summary>
        /// Searches for the depth of greatest velocity inside the rise. The bracket is pulled in by
        /// 0.0001 of the rise at each end, so a rise of 4 is searched from 0.0004 to 3.9996, which
        /// keeps the search off zero depth and full depth. Any exception from bracketing or
        /// searching makes the method return the rise itself.
        /// </summary>
        public double CalculateMaxVelocityDepth(double tolerance, MaxVelocityDepthFunction function)
        {
            try
            {
                MaximumBracket bracket = new MaximumBracket(function);
                double offset = .000100 * function.Rise;
                bracket.AssignMinMax(offset, function.Rise - offset);
                return GoldenSectionSearch.Solve(bracket, tolerance).X;
            }

            catch
            {
                return function.Rise;
            }
        }
        public virtual double ComputeMaxDischargeDepth()
        {
            if (!Double.IsNaN(m_DepthOfMaxDischarge_ft))
            {
                return m_DepthOfMaxDischarge_ft;
            }

            // Tolerance of the golden-section search on depth, in the same units as the full
            // depth.
            double tolerance = 1e-3;

            try
            {
                // The bracket is built from the subclass's function. If the base
                // InitiateMaxDischargeDepthFunction is not overridden, its NotImplementedException
                // lands in the catch below and the result is NaN.
                MaximumBracket maxBracket = BracketMaxDischargeDepthFunction();
                m_DepthOfMaxDischarge_ft = GoldenSectionSearch.Solve(maxBracket, tolerance).X;
            }
            
            catch
            {
                // Failure leaves the cache at NaN, so callers must check for NaN, and the next
                // call retries the search.
                m_DepthOfMaxDischarge_ft = Double.NaN;
            }
            return m_DepthOfMaxDischarge_ft;
        }

        protected MaximumBracket BracketMaxDischargeDepthFunction()
        {
            MaxDischargeDepthFunction function = InitiateMaxDischargeDepthFunction();

            //50% and 99.95% of full depth, respectively; initial bracket
            double xmin = 0.5 * function.FullDepth;
            // With a full depth of 6, the initial bracket runs from 3 to 5.997 inside absolute
            // limits of 0 and 6.
            double xmax = 0.9995 * function.FullDepth;

            //0 and full depth, respectively; defines bounds of bisection when local maximum is found
            double xabsmin = 0.0;
            double xabsmax = function.FullDepth;

            MaximumBracket bracket = new MaximumBracket(function, xmin, xmax, xabsmin, xabsmax);
            return bracket;
        }

        protected virtual MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
        {
            throw new NotImplementedException("you must override ClosedSection::InitiateMaxDischargeDepthFunction()");
        }
        #endregion
    }

}
