using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Open channel in which the boundary is defined by a power function of the depth.
    /// </summary>
    public class PowerFunctionSection : FreeSurfaceSection
    {
        /// <summary>
        /// Segment count used when the wetted perimeter integrates the power curve piecewise; the
        /// perimeter method shadows it with a local of the same value, so changing this constant
        /// alone does not change the result.
        /// </summary>
        public const int NUMBER_OF_SEGMENTS = 75;
        private double m_PowerExponentN = double.NaN;
        
        #region Constructor Overloads

        /// <summary>
        /// Power Section default constructor.
        /// </summary>
        public PowerFunctionSection()
        {
            m_SectionType = SectionType.PowerChannel;
        }

        /// <summary>
        /// Power Section constructor.
        /// </summary>
        /// <param name="rise">Rise of channel.</param>
        /// <param name="span">Span of bottom of channel.</param>
        /// <param name="powerExponentN">Power that is either assigned a probability distribution 
        /// or defined by a function with an independent variable.</param>
        public PowerFunctionSection(double rise, double span, double powerExponentN)
        {
            // The section is only defined once rise, span and exponent are all set; the default
            // constructor leaves the exponent NaN.
            m_Rise = rise;
            m_Span = span;
            m_PowerExponentN = powerExponentN;
            m_SectionType = SectionType.PowerChannel;

            // Size data is stored in the order rise, span, exponent.
            m_SizeData.Add(m_Rise);
            m_SizeData.Add(m_Span);
            m_SizeData.Add(m_PowerExponentN);
        }
        #endregion

        #region Compute Functions
        public override double ComputeNormalDischargeGivenDepth()
        {
            // Compute area and wetted perimeter.
            double area = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span, m_PowerExponentN);
            double wettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_Rise, m_Span, m_PowerExponentN);
            // Compute hydraulic radius.
            double hydraulicRadius = area / wettedPerimeter;

            // Velocity here is driven by the channel slope.
            double velocity = CalculateVelocityGivenHydraulicRadius(
                m_ChannelSlope, m_Roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
            double maximumDischarge = velocity * area;
            return maximumDischarge;
        }

        public override double ComputeFullDischarge()
        {
            //Discharge for a discordant section flowing full
            double area = CalculateFlowArea(Rise, Rise, Span, m_PowerExponentN); //Full flow area
            double wettedPerimeter = CalculateWettedPerimeter(Rise, Rise, Span, m_PowerExponentN);
            // Compute hydraulic radius.
            double hydraulicRadius = area / wettedPerimeter;
            double velocity = CalculateVelocityGivenHydraulicRadius(
                ChannelSlope, Roughness, hydraulicRadius, KinematicViscosity, FrictionMethod);
            double fullDischarge = CalculateDischarge(velocity, area);
            return fullDischarge;
        }

        public override double ComputeMaxDischarge()
        {
            return ComputeFullDischarge();
        }

        public override double ComputeNormalDepthGivenDischarge()
        {
            double maxQ = ComputeMaxDischarge();
            // The maximum discharge computed above is not used to reject oversized flows; any
            // discharge is passed straight to the solver.
            double maximumNormalDepthGivenQ = CalculateDepth(m_Roughness, m_ChannelSlope, m_FlowDischarge, m_KinematicViscosity, 
                m_FrictionMethod, m_Rise, m_Span, m_PowerExponentN);
            //This is the max depth of a discordant shape.
            return maximumNormalDepthGivenQ;
        }

        public override double ComputeSlopeFull()
        {
            return 0.0;
        }

        public override double ComputeFlowAreaGivenDepth()
        {
            if (m_FlowDepth >= m_Rise)
            {
                m_FlowArea = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span, m_PowerExponentN);
            }
            if (m_FlowDepth < m_Rise)
            {
                m_FlowArea = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span, m_PowerExponentN);
            }
            return m_FlowArea;
        }

        public override double ComputeWettedPerimeterGivenDepth()
        {
            // At or above the rise the perimeter is held at its full-curve value, so the vertical
            // walls above the curve are left out here even though CalculateWettedPerimeter would
            // add them.
            double wettedPerimeter = double.NaN;
            if (m_FlowDepth >= m_Rise)
            {
                wettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise, m_Span, m_PowerExponentN);
            }
            if (m_FlowDepth < m_Rise)
            {
                wettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_Rise, m_Span, m_PowerExponentN);
            }
            return wettedPerimeter;
        }

        public override double ComputeCriticalDepth()
        {
            // Half the rise is the starting depth; the Froude number there decides which side of
            // it the critical-depth bracket covers.
            double halfDepth = m_Rise / 2.0;
            double topWidth = CalculateTopWidth(halfDepth, m_Rise, m_Span, m_PowerExponentN);
            double criticalDepth = CalculateCriticalDepth(halfDepth, topWidth, m_FlowDischarge, m_Rise, m_Span, m_PowerExponentN);
            return criticalDepth;
        }

        public override double ComputeCriticalSlope()
        {
            double criticalDepth = ComputeCriticalDepth();
            double criticalArea = CalculateFlowArea(criticalDepth, m_Rise, m_Span, m_PowerExponentN);
            double perimeter = CalculateWettedPerimeter(criticalDepth, m_Rise, m_Span, m_PowerExponentN);
            double criticalSlope = CalculateCriticalSlopeGivenDischarge(m_FlowDischarge, m_Roughness,
                criticalDepth, criticalDepth, m_ChannelSlope, m_FrictionMethod, criticalArea, perimeter,
                m_KinematicViscosity);

            return criticalSlope;
        }

        public override double ComputeFullArea()
        {
            return CalculateFlowArea(m_Rise, m_Rise, m_Span, m_PowerExponentN);
        }
        //Hydraulic radius is problematic when water surface is so close to the bank.
        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double flowArea = 0.0;
            double wettedPerimeter = 0.0;
            // The hydraulic radius is area over perimeter at every depth.
            double hydraulicRadius = CalculateFlowArea(depth, m_Rise, m_Span, m_PowerExponentN) /
                CalculateWettedPerimeter(depth, m_Rise, m_Span, m_PowerExponentN);
            if (depth <= m_Rise - 0.0001)
            {
                flowArea = CalculateFlowArea(depth, m_Rise, m_Span, m_PowerExponentN);
                wettedPerimeter = CalculateWettedPerimeter(depth, m_Rise, m_Span, m_PowerExponentN);
                hydraulicRadius = flowArea / wettedPerimeter;
            }
            return hydraulicRadius;
        }
        public override double ComputeTopWidthGivenDepth()
        {
            double topWidth = CalculateTopWidth(m_FlowDepth, m_Rise, m_Span, m_PowerExponentN);
            return topWidth;
        }
        #endregion

        #region Calculate Methods
        /// <summary>
        /// Perimeter of the curve y = x^n mirrored about the centerline, plus two vertical walls
        /// for any depth above the rise. With n = 2 and depth 4 the half top width is 2 and the
        /// curve length is measured over x from 0 to 2.
        /// </summary>
        public double CalculateWettedPerimeter(double depth, double rise, double span, double n)
        {
            if (depth < 0) //Depth cannot be negative.
            {
                throw new Exception("Depth must be positive.");
            }
            if (depth == 0.0)
            {
                return 0.0;
            }
            // An exponent of one or less throws, and exactly 1.0 throws too, so the allowed range
            // is strictly greater than one.
            if (n <= 1.0) //Exponent has to be helathy if the section is to be closed.
            {
                throw new Exception("Exponent must be at least one.");
            }
            int NUMBER_OF_SEGMENTS = 75;
            double curveDepth = Math.Min(depth, rise); //While flow area is increasing in under pressure flow.
            // The vertical wall height counts only depth above the rise; below the rise it is
            // zero.
            double depthAboveCurve = Math.Max(depth - rise, 0); //Increases after closed is full.
            double halfTopWidth = 0.5 * CalculateTopWidth(curveDepth, rise, span, n);
            double curvePerimeter = 0.0; //initialize Curved Perimeter at 0
            double curPosX = 0.0; //Variables to compute change in power curve.
            double prevPosX = 0.0;
            double dX = halfTopWidth / NUMBER_OF_SEGMENTS;
            for (int i = 0; i < NUMBER_OF_SEGMENTS; i++)
            {
                curPosX += dX;
                // Chord length of each segment; 75 chords approximate the arc length from below,
                // and a coarser count gives a shorter perimeter.
                curvePerimeter += Math.Sqrt(dX * dX + (Math.Pow(Math.Pow(curPosX, n) - Math.Pow(prevPosX, n),2)));
                prevPosX = curPosX;
            }
            return 2 * curvePerimeter + depthAboveCurve * 2.0;
        }
        //Trapezoid under curve plus the area in the box above the curve.
        public double CalculateFlowArea(double depth, double rise, double span, double n)
        {
            if (depth < 0) //Depth cannot be negative.
            {
                throw new Exception("Depth must be positive.");
            }
            if (depth == 0.0)
            {
                return 0.0;
            }
            if (n <= 1.0) //Exponent has to be helathy if the section is to be closed.
            {
                throw new Exception("Exponent must be at least one.");
            }
            double boxArea = 0.0;
            double curveDepth = Math.Min(depth, rise);
            double halfTopWidth = 0.5 * CalculateTopWidth(curveDepth, rise, span, n);
            // Above the rise the walls are vertical, so the extra area is a rectangle of the
            // full-curve top width.
            if (depth > rise) //If there is flow above the narrowest point of the section.
            { //Rectangle above normal area of curve.
                boxArea = halfTopWidth * 2.0 * (depth - rise);
            }
            double trapezoidArea = halfTopWidth * curveDepth;
            double denominator = n + 1.0;
            double curveArea = Math.Pow(halfTopWidth,(n+1.0)) / denominator;
            return 2.0 * (trapezoidArea - curveArea) + boxArea;
        }

        public double CalculateTopWidth(double depth, double rise, double span, double n)
        {
            if (depth < 0) //Depth cannot be negative.
            {
                throw new Exception("Depth must be positive.");
            }
            if (depth == 0.0)
            {
                return 0.0;
            }
            if (n <= 1.0) //Exponent has to be helathy if the section is to be closed.
            {
                throw new Exception("Exponent must be at least one.");
            }
            depth = Math.Min(depth, rise); //Section tall enough
            // The curve is y = x^n, so the half width at depth y is y^(1/n); span never enters
            // this formula. With depth 9 and n = 2 the top width is 6.
            return 2.0 * Math.Pow(depth, 1.0 / n);
        }

        public double CalculateDepth(double roughness, double frictionSlope, double discharge, double kinematicViscosity,
            IFrictionMethod frictionMethod, double rise, double span, double n)
        {
            // Zero discharge returns depth zero before any roughness or slope check.
            if (discharge==0.0)
            {
                return 0.0;
            }
            if (roughness <= 0.0)
            {
                throw new Exception("Rougness Coefficient must be greater than zero.");
            }
            // A zero or negative slope cannot carry uniform flow, so NaN is returned rather than a
            // depth.
            if (frictionSlope <= 0.0)
            {
                return double.NaN;
            }
            try
            {
                RootFindBrent zeroBroker = RootFindBrent.Instance;
                // Any solver failure is turned into NaN by the catch below, so callers must test
                // for NaN.
                return zeroBroker.Solve(
                   BracketDepth(roughness, frictionSlope, discharge, kinematicViscosity, frictionMethod, rise, span, n), 1e-3);
            }
            catch (Exception ex)
            {
                //This is here so that when we are displaying un-important table values it doesnt kick up an error every time.
                //Since this is not a mission critical function  it is safe to return NaN.
                string bla = ex.ToString();
                return double.NaN;
            }
        }

        public double CalculateCriticalDepth(double depth, double topWidth, double discharge, double rise, double span, double n)
        {
            // A NaN or zero starting depth is replaced with 1.0, so the NaN check on depth that
            // follows can only trigger on discharge or top width.
            if (double.IsNaN(depth) || depth == 0.0) { depth = 1.0; }
            RootFindBrent zeroBroker = RootFindBrent.Instance;
            if (double.IsNaN(depth) || double.IsNaN(discharge) || double.IsNaN(topWidth)) { return double.NaN; }
            return zeroBroker.Solve(
                    BracketCriticalDepth(depth, topWidth, discharge, rise, span, n), 1e-3);
        }
        #endregion

        #region Bracketing
        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double discharge, double frictionFactor, IFrictionMethod frictionMethod, double rise, double span, double n)
        {
            double minDepth, maxDepth;
            PowerFunctionDepthFunction function = new PowerFunctionDepthFunction(
                frictionMethod, discharge, frictionSlope, roughness, frictionFactor, rise, span, n);
            ZeroBracket zeroBracker = new ZeroBracket(function);
            // The bracket runs from 0.4 to 0.6 of the rise; a normal depth outside that band has
            // to be found by the solver widening or failing the bracket.
            maxDepth = 0.4 * rise;
            minDepth = 0.6 * rise;
            zeroBracker.AssignMinMax(maxDepth, minDepth);
            return zeroBracker;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth, double topWidth, double discharge, double rise, double span, double n)
        {
            double minimumDepth, maximumDepth, minimumBullet;
            PowerFunctionCriticalDepthFunction function = new PowerFunctionCriticalDepthFunction(
                discharge, rise, span, n);

            ZeroBracket zeroBracker = new ZeroBracket(function);
            // minimumDepth is computed but not used in the bracket.
            minimumDepth = currentDepth/20.0;
            minimumBullet = 0.0001 * rise;
            maximumDepth = rise;
            double flowArea = CalculateFlowArea(currentDepth, rise, span, n);
            // When the starting depth is supercritical the critical depth lies above it, so the
            // bracket spans from a small fraction of the rise up to the rise; otherwise it spans
            // from that fraction up to the starting depth.
            if (CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea) > 1.0)
            {
                zeroBracker.AssignMinMax(minimumBullet, maximumDepth);
            }
            else
            {
                zeroBracker.AssignMinMax(minimumBullet, currentDepth);
            }
            return zeroBracker;
        }
        #endregion
    }
}
