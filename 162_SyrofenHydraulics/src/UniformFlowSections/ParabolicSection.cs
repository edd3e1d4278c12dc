/*
 * Models an open channel whose cross-section is a parabola of a given rise and span, with vertical
 * walls above the rise, for uniform-flow calculations. The public Calculate methods take depth,
 * rise and span explicitly and are all built on one shape constant, Alpha, from which top width,
 * area and wetted perimeter follow. The Compute overrides feed them the stored depth, slope,
 * roughness and discharge. Normal and critical depth are found with the Brent root finder over
 * brackets built by BracketDepth and BracketCriticalDepth, using function objects for the
 * parabolic shape. Discharge is the friction method's velocity times the flow area.
 */
using System;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// The bed is y = Alpha * x squared measured from the invert, so top width grows with the
    /// square root of depth until it reaches the span at a depth equal to the rise.
    /// </summary>
    public class ParabolicSection : FreeSurfaceSection
    {
        public ParabolicSection()
            : base()
        {
            m_SectionType = SectionType.ParabolicChannel;
        }

        public ParabolicSection(double rise, double span)
            : base()
        {
            m_SectionType = SectionType.ParabolicChannel;

            m_Rise = rise;
            m_Span = span;

            // Size data holds the rise first, then the span.
            m_SizeData.Add(m_Rise);
            m_SizeData.Add(m_Span);
        }

        public override double ComputeNormalDischargeGivenDepth()
        {
            // Area and HydraulicRadius must be updated before they can be used as the RH and A below.
            double A = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span);
            // Uses the stored flow depth; hydraulic radius is area over wetted perimeter, and
            // discharge is the velocity for that radius times the area.
            double P = CalculateWettedPerimeter(m_FlowDepth, m_Rise, m_Span);

            double HydraulicRadius = A / P;
            double NormalVelocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, HydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
            double NormalDischarge = NormalVelocity * A;

            return NormalDischarge;
        }

        public override double ComputeFullDischarge()
        {
            // Full means brim-full: the depth equals the rise, so no wall segments are counted.
            double A = CalculateFlowArea(Rise, Rise, Span);
            double P = CalculateWettedPerimeter(Rise, Rise, Span);
            double HydraulicRadius = A / P;
            double NormalVelocity = CalculateVelocityGivenHydraulicRadius(ChannelSlope, Roughness, HydraulicRadius, KinematicViscosity, FrictionMethod);
            double Q = CalculateDischarge(NormalVelocity, A);

            return Q;
        }

        public override double ComputeMaxDischarge()
        {
            // The maximum discharge is taken as the brim-full discharge.
            return ComputeFullDischarge();
        }

        public override double ComputeNormalDepthGivenDischarge()
        {
            double MaxDischarge = ComputeMaxDischarge();

            // A flat or adverse slope has no normal depth, so NaN is returned before any root
            // search.
            if (m_ChannelSlope <= 0)
            {
                return double.NaN;
            }

            double NormalDepth = CalculateDepth(m_Roughness, m_ChannelSlope, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod, m_Rise, m_Span);
            return NormalDepth;
        }

        public override double ComputeSlopeFull()
        {
            return 0;
        }

        public override double ComputeFlowAreaGivenDepth()
        {
            if (m_FlowDepth >= m_Rise)
            {
                // Above the rise CalculateFlowArea adds the rectangle between the vertical walls,
                // so one call covers both ranges; the result is also kept in m_FlowArea.
                m_FlowArea = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span);
            }

            if (m_FlowDepth < m_Rise)
            {
                m_FlowArea = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span);
            }

            return m_FlowArea;
        }

        public override double ComputeWettedPerimeterGivenDepth()
        {
            double WettedPerimeter = 0;
            if (m_FlowDepth >= m_Rise)
            {
                // At or above the rise, this returns the brim-full perimeter without the wall
                // segments.
                WettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise, m_Span);
            }

            if (m_FlowDepth < m_Rise)
            {
                // Below the rise the arc length is measured up to the actual water surface.
                WettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_Rise, m_Span);
            }

            return WettedPerimeter;
        }

        public override double ComputeCriticalDepth()
        {
            // Half the rise is the starting guess; its top width is passed along for the Froude
            // test that picks the search bracket.
            double Depth = m_Rise / 2;
            double TopWidth = CalculateTopWidth(Depth, m_Rise, m_Span);
            return CalculateCriticalDepth(Depth, m_Rise, m_Span, TopWidth, m_FlowDischarge);
        }

        public override double ComputeCriticalSlope()
        {
            // The slope is evaluated at critical depth, with area and perimeter taken at that
            // depth.
            double CriticalDepth = ComputeCriticalDepth();
            double A = CalculateFlowArea(CriticalDepth, m_Rise, m_Span);
            double P = CalculateWettedPerimeter(CriticalDepth, m_Rise, m_Span);

            return CalculateCriticalSlopeGivenDischarge(m_FlowDischarge, m_Roughness, CriticalDepth, CriticalDepth, m_ChannelSlope, m_FrictionMethod, A, P, m_KinematicViscosity);
        }

        public override double ComputeFullArea()
        {
            return CalculateFlowArea(m_Rise, m_Rise, m_Span);
        }

        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double A = 0;
            double P = 0;
            double HydraulicRadius = CalculateFlowArea(m_Rise, m_Rise, m_Span) / CalculateWettedPerimeter(m_Rise, m_Rise, m_Span);
            // Within 0.0001 of the rise, and at any depth above it, the hydraulic radius is
            // reported as the brim-full A / P.
            if (depth <= (m_Rise - 0.0001))
            {
                A = CalculateFlowArea(depth, m_Rise, m_Span);
                P = CalculateWettedPerimeter(depth, m_Rise, m_Span);
                HydraulicRadius = A / P;
            }

            return HydraulicRadius;
        }

        public override double ComputeTopWidthGivenDepth()
        {
            double TopWidth = CalculateTopWidth(m_FlowDepth, m_Rise, m_Span);
            return TopWidth;
        }


        /// <summary>
        /// This function computes the flow area for the section.
        /// </summary>
        public double CalculateFlowArea(double depth, double rise, double span)
        {
            // Zero or negative depth is dry and returns zero before the Alpha check can throw.
            if (depth <= 0.0)
            {
                return 0.0;
            }

            double T = CalculateTopWidth(depth, rise, span);
            double R = 0.0;
            if (depth > rise)
            {
                // Above the rise the width is the span, so this adds span times the height above
                // the rise; for rise 1, span 2 and depth 1.5 it adds 2 * 0.5 = 1.
                R = T * (depth - rise);
            }
            double HBar = System.Math.Min(depth, rise);
            T = System.Math.Min(T, span);
            double Alpha = CalculateAlphaConstant(rise, span);

            // A parabolic segment has two thirds the area of its bounding rectangle: rise 1, span
            // 2 and depth 0.25 give T = 1 and an area of (2/3) * 1 * 0.25 = 0.1667, while at depth
            // 1.5 the total is 1.333 + 1 = 2.333.
            return (2.0 / 3.0) * T * HBar + R;
        }

        /// <summary>
        /// This function computes the wetted perimeter.
        /// </summary>
        public double CalculateWettedPerimeter(double depth, double rise, double span)
        {
            if (depth <= 0.0)
            {
                return 0.0;
            }

            double T = CalculateTopWidth(depth, rise, span);
            T = System.Math.Min(span, T);

            double Y = System.Math.Min(depth, rise);
            double R = System.Math.Max((depth - rise), 0.0);
            double S = (4.0 * System.Math.Pow(Y, 2.0)) + (System.Math.Pow(T, 2.0) / 4.0);
            // Arc length of a parabola with half width T/2 and depth Y, plus both vertical walls
            // above the rise; for rise 1, span 2 and depth 1: S = 5, sqrt(S) = 2.236, T squared
            // over 8Y = 0.5, and log(4.236) = 1.444, so P = 2.236 + 0.722 = 2.958.
            double P = System.Math.Sqrt(S) + (System.Math.Pow(T, 2.0) / (8.0 * Y)) * System.Math.Log((2.0 * Y + System.Math.Sqrt(S)) / (T / 2.0)) + 2.0 * R;
            return P;
        }

        public double CalculateTopWidth(double depth, double rise, double span)
        {
            if (depth <= 0.0)
            {
                return 0.0;
            }

            double Alpha = CalculateAlphaConstant(rise, span);
            // Inverts y = Alpha * x squared for the half width; with Alpha 1 and depth 0.25 the
            // width is 2 * 0.5 = 1, and the span caps it above the rise.
            return System.Math.Min(span, (2 * System.Math.Sqrt(depth / Alpha)));
        }

        /// <summary>
        /// This function computes the Alpha constant of the parabola.
        /// </summary>
        public double CalculateAlphaConstant(double constructedDepth, double constructedTopWidth)
        {
            if (constructedDepth <= 0.0)
            {
                throw new System.Exception("Constructed Depth must be greater than zero.");
            }

            if (constructedTopWidth <= 0.0)
            {
                throw new System.Exception("Constructed Top width must be greater than zero.");
            }

            double Value = constructedTopWidth / 2.0;
            // Alpha is the rise over the half span squared, so the bed reaches the rise at the
            // span edges; rise 1 and span 2 give 1 / 1 = 1.
            return (constructedDepth / (Value * Value));
        }

        public double CalculateDepth(double roughness, double frictionSlope, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod, double rise, double span)
        {
            // Zero discharge means zero depth, with no call to the solver.
            if (discharge == 0) return 0.0;

            if (roughness <= 0.0)
            {
                throw new System.Exception("Rougness Coefficient must be greater than zero.");
            }


            // ComputeNormalDepthGivenDischarge returns NaN for this case before reaching here,
            // while direct callers get zero.
            if (frictionSlope <= 0.0)
            {
                return 0.0;
            }

            try
            {
                RootFindBrent RootFinder = RootFindBrent.Instance;
                // Brent's method searches the bracket to a tolerance of 0.001; any exception
                // raised by the solver or the depth function becomes NaN.
                return RootFinder.Solve(
                    this.BracketDepth(roughness, frictionSlope, discharge, kinematicViscosity, frictionMethod, rise, span),
                    0.001);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }


        public double CalculateCriticalDepth(double depth, double rise, double span,
            double topWidth, double discharge)
        {
            double criticalDepth = 0;
            double tw = topWidth;
            double depthGuess = depth;
            // A NaN or zero guess is replaced by 1 so the bracket's step size is not zero.
            if (double.IsNaN(depthGuess) || depthGuess == 0)
                depthGuess = 1;

            RootFindBrent RootFinder = RootFindBrent.Instance;
            if (double.IsNaN(depthGuess) || double.IsNaN(discharge) || double.IsNaN(tw))
                return double.NaN;

            try
            {
                criticalDepth = RootFinder.Solve(BracketCriticalDepth(depthGuess, rise, span, tw, discharge), .001);
            }
            catch
            {
                // If the root search fails, the rise is reported as the critical depth.
                criticalDepth = rise;
            }

            return criticalDepth;
        }

        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double discharge, double frictionFactor, IFrictionMethod frictionMethod, double rise, double span)
        {
            ParabolicDepthFunction theFunction = new ParabolicDepthFunction(frictionMethod, discharge, frictionSlope, roughness, frictionFactor, rise, span);
            ZeroBracket ZeroBrack = new ZeroBracket(theFunction);
            double lowerLimit = 0.001;
            // The bracket stops just under the rise, so normal depth is sought only within the
            // parabolic part of the section.
            double upperLimit = 0.999 * rise;

            ZeroBrack.AssignMinMax(lowerLimit, upperLimit);
            
            return ZeroBrack;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth, double rise, double span, double topWidth, double discharge)
        {

            double maxSafe;
            double minSafe;
            double stepSize;

            ParabolicCriticalDepthFunction CriticalDepthFunction = new ParabolicCriticalDepthFunction(discharge, rise, span);
            ZeroBracket ZeroBrack = new ZeroBracket(CriticalDepthFunction);

            // The step is one twentieth of the guess; for rise 1 the guess is 0.5 and the step is
            // 0.025.
            stepSize = currentDepth / 20.0;

            minSafe = MinimumSafeDepthBracket(currentDepth, stepSize);
            maxSafe = MaximumSafeDepthBracket(currentDepth, stepSize);


            double flowArea = CalculateFlowArea(currentDepth, rise, span);


            // A Froude number above 1 means the guess is supercritical, so critical depth lies
            // above it and the upper bracket is used; otherwise critical depth lies below, and the
            // bracket runs from 0.001 * minSafe up to minSafe.
            if (CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea) > 1)
            {
                ZeroBrack.AssignMinMax(minSafe, 0.999 * maxSafe);
            }
            else
            {
                ZeroBrack.AssignMinMax(0.001 * minSafe, minSafe);
            }

            
            return ZeroBrack;
        }
    }
}
