/*
 * Models a closed conduit whose lower part is a rectangle of width span and height rise, capped by
 * a semicircle of radius span/2, so it runs full at depth rise + span/2. Three geometry helpers
 * give top width, flow area and wetted perimeter for a depth, and most Compute methods feed them
 * the instance's fields and hand the results to friction routines from the base class. Depths are
 * found by a golden-section search for peak discharge and by Brent root finding for normal,
 * conjugate and critical depth, each on a bracket built in the Brackets region. Because discharge
 * peaks below the crown, normal depth is sought under that peak and conjugate depth between the
 * peak and the crown.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class ModifiedBasketHandleSection : SWMMConvergingTopClosedSection
    {
        public ModifiedBasketHandleSection()
        {
            m_SectionType = SectionType.ModifiedBasketHandle;
        }

        public override double ComputeMaxDischargeDepth()
        {
            return CalculateDepthAtMaxDischarge(m_Roughness, m_KinematicViscosity, m_ChannelSlope, m_FrictionMethod, m_Rise, m_Span);
        }

        /// <summary>
        /// Finds the depth of greatest discharge by golden-section search with tolerance 1e-4,
        /// because the closed crown makes discharge peak below full depth.
        /// </summary>
        public double CalculateDepthAtMaxDischarge(double roughness, double kinematicViscosity, double frictionSlope, IFrictionMethod frictionMethod, double rise, double span)
        {
            double maxDepth = (rise + 0.5 * span);

            double depthAtMaxDischarge = 0;
            ModifiedBasketHandleMaxDischargeDepthFunction function = new ModifiedBasketHandleMaxDischargeDepthFunction(roughness,
                                                                                                                       kinematicViscosity,
                                                                                                                       frictionSlope,
                                                                                                                       frictionMethod,
                                                                                                                       rise,
                                                                                                                       span);
            try
            {
                // The search is seeded with 0.8 and 0.999 times the full depth, and 0 and the full
                // depth are passed as the outer limits.
                MaximumBracket bracket = new MaximumBracket(function,
                                                            0.8 * maxDepth, 0.999 * maxDepth, 0, maxDepth);

                depthAtMaxDischarge = GoldenSectionSearch.Solve(bracket, 1e-4).X;
            }
            catch
            {
                // Any exception from bracketing or the search falls back to rise + 0.485·span,
                // read from the instance's Rise and Span rather than the arguments; for rise 2 and
                // span 2 that is 2.97 against a full depth of 3.
                depthAtMaxDischarge = .485 * Span + Rise;
            }

            return depthAtMaxDischarge;
        }


        /// <summary>
        /// Each call repeats the golden-section search, and the area and perimeter are taken at
        /// that same peak depth.
        /// </summary>
        public override double ComputeMaxDischarge()
        {
            double depth = ComputeMaxDischargeDepth();
            double wettedPerimeter = CalculateWettedPerimeter(depth, m_Rise, m_Span);
            double flowArea = CalculateFlowArea(depth, m_Rise, m_Span);

            
            double maxDischarge = CalculateMaxDischarge(depth, flowArea, wettedPerimeter, m_ChannelSlope, m_Roughness,
                                                    m_KinematicViscosity, m_FrictionMethod);
            return maxDischarge;

        }

        /// <summary>
        /// The velocity here is solved with m_ChannelSlope.
        /// </summary>
        public override double ComputeNormalDischargeGivenDepth()
        {
            // Works from the stored m_FlowDepth: hydraulic radius A/P gives the friction velocity
            // and Q = V·A. For rise 2, span 2 and depth 1.5, A = 3, P = 5 and R = 0.6.
            double flowArea = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span);
            double wettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_Rise, m_Span);
            double hydraulicRadius = flowArea / wettedPerimeter;
            
            double velocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness,
                                                                    hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
            double normalDischarge = velocity * flowArea;
            return normalDischarge;
        }


        /// <summary>
        /// Uses ComputeFullArea, whose depth is rise + span/2, the same depth the perimeter uses.
        /// </summary>
        public override double ComputeFullDischarge()
        {
            double depth = Rise + 0.5 * Span;
            double flowArea = ComputeFullArea();
            double wettedPerimeter = CalculateWettedPerimeter(depth, m_Rise, m_Span);
            
            double fullDischarge = CalculateDischargeFull(depth, flowArea, wettedPerimeter,
                                                          m_ChannelSlope, m_Roughness, m_KinematicViscosity,
                                                          m_FrictionMethod);
            return fullDischarge;
        }




        public override double ComputeNormalDepthGivenDischarge()
        {

		    // Above peak discharge no depth under the peak can carry the flow, so NaN is returned
		    // before the root finder runs.
		    double maxQ = ComputeMaxDischarge();


            if ((m_FlowDischarge) > maxQ * 1.0)
				return Double.NaN;
            // CalculateDepth searches only below the peak-discharge depth, so this returns the
            // lower of the two depths that can carry a discharge between full and peak flow.
            double normalDepth = CalculateDepth(m_Roughness, m_ChannelSlope, m_Rise, m_Span, m_FlowDischarge,
                                                m_KinematicViscosity, m_FrictionMethod);
            return normalDepth;
        }

        public override double ComputeSlopeFull()
        {
            double depth = Rise + 0.5 * Span;
            double flowArea = CalculateFlowArea(depth, m_Rise, m_Span);
            double wettedPerimeter = CalculateWettedPerimeter(depth, m_Rise, m_Span);
            double fullSlope = CalculateSlopeFull(depth, flowArea, wettedPerimeter, m_FlowDischarge, m_Roughness,
                                                  m_KinematicViscosity, m_FrictionMethod);
            return fullSlope;
        }

        public override double ComputeFlowAreaGivenDepth()
        {
            m_FlowArea = CalculateFlowArea(m_FlowDepth, m_Rise, m_Span);
            return m_FlowArea;
        }

        public override double ComputeWettedPerimeterGivenDepth()
        {
            m_FlowWettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_Rise, m_Span);
            return m_FlowWettedPerimeter;
        }

        public override double ComputeCriticalDepth()
        {
            // Critical depth is seeded from normal depth, which is NaN when the discharge exceeds
            // peak flow; CalculateCriticalDepth then restarts from 1.0.
            double normalDepth = ComputeNormalDepthGivenDischarge();
            double topWidth = CalculateTopWidth(normalDepth, m_Rise, m_Span);
            return CalculateCriticalDepth(normalDepth, m_FlowDischarge,
                                            topWidth, m_Rise, m_Span);
        }

        public override double ComputeCriticalSlope()
        {
            // The same critical depth fills both depth arguments of the base critical-slope
            // routine.
            double criticalDepth = ComputeCriticalDepth();
            double flowArea = CalculateFlowArea(criticalDepth, m_Rise, m_Span);
            double wettedPerimeter = CalculateWettedPerimeter(criticalDepth, m_Rise, m_Span);
            return CalculateCriticalSlopeGivenDischarge(m_FlowDischarge, m_Roughness, criticalDepth, criticalDepth, m_ChannelSlope, m_FrictionMethod, flowArea, wettedPerimeter, m_KinematicViscosity);
        }

        /// <summary>
        /// Area at full depth, rise + span/2.
        /// </summary>
        public override double ComputeFullArea()
        {
            double area = CalculateFlowArea(m_Rise + 0.5 * m_Span, m_Rise, m_Span);
            return area;
        }

        /// <summary>
        /// Area-to-perimeter ratio at the given depth; zero depth gives 0.
        /// </summary>
        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double flowArea = 0;
            double wettedPerimeter = 0;
            
            double hydraulicRadius = 0;
            
            // At zero depth both area and perimeter are 0, so the guard avoids 0/0; negative
            // depths also return 0.
            if (depth > 0)
            {
                flowArea = CalculateFlowArea(depth, m_Rise, m_Span);
                wettedPerimeter = CalculateWettedPerimeter(depth, m_Rise, m_Span);
                hydraulicRadius = flowArea / wettedPerimeter;
            }

            return hydraulicRadius;
        }

        public override double ComputeTopWidthGivenDepth()
        {
            double topWidth = CalculateTopWidth(m_FlowDepth, m_Rise, m_Span);
            return topWidth;
        }

        /// <summary>
        /// Gives span while the surface lies in the rectangle, the semicircle's width at height
        /// depth − rise above it, and 0 at zero depth or at or above the crown. The
        /// rise-versus-span check runs before the positivity check. With rise 2 and span 2, depth
        /// 1.5 gives 2, and depth 3 or more gives 0.
        /// </summary>
        public double CalculateTopWidth(double depth, double rise, double span)
        {
            double fullDepth = (rise + 0.5 * span);

            if (rise < 0.5 * span)
            {
                throw new Exception("Rise must be greater than half the span.");
            }

            if ((rise <= 0) || (span <= 0))
            {
                throw new Exception("rise and span must be greater than zero.");
            }
            
            if (depth == 0 || depth >= fullDepth)
            {
                return 0;
            }

            if (depth <= rise)
            {
                return span;
            }
            else
            {
                return SemiCircleSection.CalculateTopWidth(0.5 * span, depth - rise);
            }
        }

        /// <summary>
        /// Depth 0 returns 0 before the clamp, and any depth above the crown is clamped so it
        /// yields the full area. Up to rise the area is span × depth: span 2 and depth 1.5 give 3.
        /// </summary>
        public double CalculateFlowArea(double depth, double rise, double span)
        {
            double maxFlowDepth = (rise + 0.5 * span);
            if (rise < 0.5 * span)
            {
                throw new Exception("Rise must be greater than half the span.");
            }

            if ((rise <= 0) || (span <= 0))
            {
                throw new Exception("rise and span must be greater than zero.");
            }

            if (depth == 0)
            {
                return 0;
            }

            if (depth > maxFlowDepth)
            {
                depth = maxFlowDepth;
            }

            if (depth <= rise)
            {
                return span * depth;
            }
            else
            {
                //Flow Area computed as the rectangular section plus the flow area of a semi-circle
                return span * rise + SemiCircleSection.CalculateFlowArea(0.5 * span, depth - rise);
            }
        }

        /// <summary>
        /// Counts the floor and both walls up to the water line, then adds the arc above rise,
        /// clamping past the crown. For span 2 and depth 1.5 this is 2 + 2·1.5 = 5.
        /// </summary>
        public double CalculateWettedPerimeter(double depth, double rise, double span)
        {
            double maxFlowDepth = (rise + 0.5 * span);
            if (rise < 0.5 * span)
            {
                throw new Exception("Rise must be greater than half the span.");
            }

            if ((rise <= 0) || (span <= 0))
            {
                throw new Exception("rise and span must be greater than zero.");
            }

            if (depth == 0)
            {
                return 0;
            }

            if (depth > maxFlowDepth)
            {
                depth = maxFlowDepth;
            }

            if (depth <= rise)
            {
                return span + 2 * depth;
            }
            else
            {
                return span + 2 * rise + 
                    SemiCircleSection.CalculateWettedPerimeter(0.5 * span, depth - rise);
            }

        }

        /// <summary>
        /// Built with m_FrictionSlope, whereas ComputeMaxDischargeDepth passes m_ChannelSlope into
        /// the same function type.
        /// </summary>
        protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
        {
            ModifiedBasketHandleMaxDischargeDepthFunction f = new ModifiedBasketHandleMaxDischargeDepthFunction(
                    m_Roughness,
                    m_KinematicViscosity,
                    m_FrictionSlope,
                    m_FrictionMethod,
                    m_Rise,
                    m_Span);
            return f;
        }

        protected override NormalDepthFunction InitiateNormalDepthFunction(
                double roughness,
                double frictionSlope,
                double rise,
                double discharge,
                double kinematicViscosity, IFrictionMethod frictionMethod)
        {
                ModifiedBasketHandleSectionDepthFunction f = new ModifiedBasketHandleSectionDepthFunction(frictionMethod,
                    discharge, frictionSlope,
                    roughness, kinematicViscosity, rise, Span);
                return f;
        }

        /// <summary>
        /// The conjugate depth is the second, higher depth between the peak-discharge depth and the
        /// crown that carries the same discharge. A 0.003 margin is kept at each end: with fullQ =
        /// 10 and maxQ = 10.8, only 10.003 ≤ Q ≤ 10.797 is solved, while 10.9 and 10.001 both
        /// return NaN.
        /// </summary>
        public override double ComputeNormalDepthConjGivenDischarge()
        {

            double maxQ = ComputeMaxDischarge();
            double fullQ = ComputeFullDischarge();

            // for negligibly low discharges
            if (m_FlowDischarge <= 0)
                return Double.NaN;

            if (m_FlowDischarge > (maxQ - 0.003))
                return Double.NaN;

            if (m_FlowDischarge < (fullQ + 0.003))
                return Double.NaN;

            return CalculateModBasketNormalDepthConjugateImpl(m_Rise, m_Span, m_ChannelSlope, m_Roughness, m_FrictionMethod, m_KinematicViscosity, m_FlowDischarge);
        }

        /// <summary>
        /// After validating both dimensions, Brent runs with tolerance 1e-5 on a bracket from the
        /// peak-discharge depth up to full depth, and it relies on a sign change across that span.
        /// </summary>
        protected double CalculateModBasketNormalDepthConjugateImpl(double rise, double span,
            double frictionSlope, double roughnessCoefficient, Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, 
            double kinematicViscocity, double discharge)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (span <= 0)
            {
                throw new Exception("Span must be greater than zero.");
            }

            RootFindBrent solver = RootFindBrent.Instance;
            return solver.Solve(BracketConjugateDepth(rise, span, frictionSlope, discharge, roughnessCoefficient, frictionMethod, kinematicViscocity), 1e-5);
        }
		

        /// <summary>
        /// The value found is a slope. The bracket runs from ComputeSlopeFull(), which uses the
        /// instance's m_FlowDischarge rather than the discharge argument, up to 1. The function
        /// object receives a fixed 1E-4 in its slope position. The tolerance is 0.00019, and any
        /// exception yields NaN.
        /// </summary>
        public double CalculateSlopeGivenVelocity(double roughness, double velocity, double rise, double span, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            RootFindBrent solver = RootFindBrent.Instance;

            double depthGivenVelocity = double.NaN;
            try
            {
                depthGivenVelocity = solver.Solve(BracketSlopeGivenVelocity(roughness, 1E-4, velocity, rise, span, discharge,
                                                                 kinematicViscosity, frictionMethod),
                                                  0.00019);
            }
            catch (Exception)
            {
                return double.NaN;
            }
            return depthGivenVelocity;
        }


        /// <summary>
        /// A flat or adverse slope returns 0, since uniform flow has no finite depth there.
        /// Otherwise Brent searches with tolerance 1e-3, and the upper end of that search comes
        /// from the instance's fields, not the arguments.
        /// </summary>
        public double CalculateDepth(double roughness, double frictionSlope, 
            double rise, double span, double discharge, 
            double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (frictionSlope <= 0)
            {
                return 0;
            }

            RootFindBrent solver = RootFindBrent.Instance;
            return solver.Solve(BracketDepth(roughness, frictionSlope, rise, 
                span, discharge, kinematicViscosity, frictionMethod), 1e-3);
        }

        /// <summary>
        /// Zero discharge gives 0. A NaN or zero seed is replaced by 1.0, so the bracket step
        /// depth/20 is not zero. The root from Brent (tolerance 0.00025) is capped at full depth,
        /// so anything past the crown comes back as rise + span/2.
        /// </summary>
        public double CalculateCriticalDepth(double depth, double discharge,
            double topWidth, double rise, double span)
        {
            if (discharge == 0)
            {
                return 0;
            }

            if (Double.IsNaN(depth) || depth == 0)
            {
                depth = 1.0;
            }

            RootFindBrent solver = RootFindBrent.Instance;

            double fullDepth = rise + 0.5 * span;

            return Math.Min(solver.Solve(
                BracketCriticalDepth(depth, discharge, topWidth, rise, span), .00025), fullDepth);
        }

        #region Brackets

        /// <summary>
        /// The lower end is the peak-discharge depth recomputed from the arguments, so only the
        /// branch where discharge falls toward full flow is searched.
        /// </summary>
        private ZeroBracket BracketConjugateDepth(double rise, double span, double frictionSlope, double discharge, double roughnessCoefficient, IFrictionMethod frictionMethod, double kinematicViscocity)
        {
            double maximum;
            double minimum;
            ModifiedBasketHandleSectionDepthFunction function = new ModifiedBasketHandleSectionDepthFunction(frictionMethod,
                discharge, frictionSlope, roughnessCoefficient, kinematicViscocity,
                rise, span);
            ZeroBracket bracket = new ZeroBracket(function);

            double fullDepth = rise + 0.5 * span;

            minimum = CalculateDepthAtMaxDischarge(roughnessCoefficient, kinematicViscocity,
                                                            frictionSlope, frictionMethod, rise, span);
            maximum = fullDepth;

            bracket.AssignMinMax(minimum, maximum);
            return bracket;
        }

        /// <summary>
        /// The bracket ends just under the peak-discharge depth, so the root lies on the rising
        /// branch, below any conjugate depth.
        /// </summary>
        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double rise, double span, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double minimum;
            double maximum;
            ModifiedBasketHandleSectionDepthFunction function =
                new ModifiedBasketHandleSectionDepthFunction(frictionMethod,
                                                 discharge, frictionSlope,
                                                 roughness, kinematicViscosity,
                                                 rise, span);

            ZeroBracket bracket = new ZeroBracket(function);
            minimum = .001;
            maximum = 0.999 * ComputeMaxDischargeDepth();
            bracket.AssignMinMax(minimum, maximum);
            return bracket;
        }



        private ZeroBracket BracketSlopeGivenVelocity(double roughness, double frictionSlope, double velocity, double rise, double span, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double minimum;
            double maximum;
            ModifiedBasketHandleSectionSlopeGivenVelocityFunction function =
                new ModifiedBasketHandleSectionSlopeGivenVelocityFunction(frictionMethod,
                                                                          discharge, frictionSlope,
                                                                          roughness, kinematicViscosity,
                                                                          rise, span);

            ZeroBracket bracket = new ZeroBracket(function);
            double slopeFull = ComputeSlopeFull();
            minimum = slopeFull;
            maximum = 1;

            bracket.AssignMinMax(minimum, maximum);
            return bracket;
        }

        /// <summary>
        /// A Froude number above 1 at the seed means supercritical flow, so critical depth lies
        /// above the seed. The lower end then comes from MinimumSafeDepthBracket with step depth/20
        /// (0.05 for a seed of 1.0), and the upper end stops at 0.999 of full depth, short of the
        /// crown where CalculateTopWidth returns 0. Otherwise the whole range from 0 to full depth
        /// is used.
        /// </summary>
        private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, double rise, double span)
        {

            ModifiedBasketHandleSectionCriticalDepthFunction function = new ModifiedBasketHandleSectionCriticalDepthFunction(
                discharge,
                rise,
                span);
            ZeroBracket bracket = new ZeroBracket(function);

            double dBracket = currentDepth / 20.0;
                        
            double topBracket = MinimumSafeDepthBracket(currentDepth, dBracket);
            double bottomBracket = MaximumSafeDepthBracket(currentDepth, dBracket);

            double fullDepth = rise + 0.5 * span;
            double flowArea = CalculateFlowArea(currentDepth, rise, span);
            double fr = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);

            if (fr > 1.0)
            {
                bracket.AssignMinMax(topBracket, 0.999 * fullDepth);
            }
            else
            {
                bracket.AssignMinMax(0, fullDepth);
            }
            return bracket;
        }
        #endregion
    }
}
