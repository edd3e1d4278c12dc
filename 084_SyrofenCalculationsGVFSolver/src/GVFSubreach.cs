/*
 * Computes the water-surface profile along one conduit barrel from a downstream boundary depth,
 * then writes the profile, its type and derived hydraulic results back onto the GVFConduit.
 * ProfileSolver is the only public entry point. It may first replace the boundary depth with a
 * stop-control head, then computes normal depth, critical depth, critical slope, capacities and a
 * Froude number. It then picks one profile builder: a level surface for virtual pipes,
 * section-specific gradually varied flow stepping for backwater runs (with level-pool or
 * pressure-line fallbacks), or a simplified capacity sketch. Profiles are lists of Point with X
 * measured upstream from the outlet and Y the depth above the invert, outlet first;
 * upstream-control steps, supercritical clipping and the inlet, outlet and mid-length results are
 * applied to that list afterwards.
 */
using System;
using System.Collections;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;


namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Holds the working state of one solve in its m_ fields, which ProfileSolver fills before any
    /// helper runs. m_SubReach and m_DepthTop are assigned only inside BackwaterCalculation.
    /// </summary>
    public class GVFSubreach
    {
        /// <summary>
        /// Upper limit on the extra depth PressurePipeCal adds to its middle and upstream points.
        /// </summary>
        private const double _point3 = 0.3;
        /// <summary>
        /// Serves two purposes. ZeroFlowBackwater treats a downstream depth below this value as
        /// dry, and ControlledProfile uses it as the offset on either side of the last station when
        /// it inserts a control step.
        /// </summary>
        private const double _point011 = 0.011;
        /// <summary>
        /// A discharge below this makes BackwaterCalculation build the zero-flow level-pool profile
        /// instead of stepping.
        /// </summary>
        private const double _dischargeTolerance = 0.000005;
        /// <summary>
        /// Shared small tolerance with four uses. A critical depth at or below it counts as no
        /// flow. A downstream depth within it of the crown counts as full. A top width at or below
        /// it skips the hydraulic-depth division. CapacityCalculation also uses it to place a
        /// station just short of the upstream end.
        /// </summary>
        private const double _depthTolerance = 0.001;
        #region Member Variables
        /// <summary>
        /// Cross-section of the conduit being solved. Its slope, roughness, discharge and FlowDepth
        /// feed every calculation here, and several methods change FlowDepth while they work.
        /// </summary>
        private UniformFlowSectionBase m_Section;
        private UniformFlowSectionBase[] m_NonPrismaticSections;
        /// <summary>
        /// Shape-specific stepping object built by BackwaterCalculation when the conduit is not
        /// surcharged; the final pressure check reads its Station2 depth.
        /// </summary>
        private IGraduallyVariedFlowSubreach m_SubReach;
        /// <summary>
        /// Profile points, each a Point with X upstream from the outlet and Y the depth above the
        /// invert. ProfileSolver hands this same list to the conduit as its Profile.
        /// </summary>
        private ArrayList m_ProfilePoints;
        /// <summary>
        /// Normal depth, critical depth and critical slope copied from the conduit after
        /// SetPipeDepthSlope. Each can be NaN when the section computation failed, and the builders
        /// test for NaN before relying on them.
        /// </summary>
        private double m_NormalDepth;
        private double m_CriticalDepth;
        private double m_CriticalSlope;
        /// <summary>
        /// Full-flow and maximum discharge from SetFroudeNumberAndCapacity. Both are NaN on zero or
        /// adverse slopes, which makes every comparison against them false.
        /// </summary>
        private double m_FullCapacity;
        private double m_MaxCapacity;
        /// <summary>
        /// Conduit length, which is the X of the upstream end of every profile.
        /// </summary>
        private double m_Length;
        /// <summary>
        /// Downstream boundary depth. It starts as the caller's depth, can be replaced by the
        /// stop-control depth, and BackwaterCalculation moves it just off critical depth or up to
        /// normal depth before stepping.
        /// </summary>
        private double m_Dsdepth;
        /// <summary>
        /// Crown height compared with depths in the surcharge and pressure tests; set from the
        /// section rise, with a PipeArch rise converted from inches.
        /// </summary>
        private double m_DepthTop;
        /// <summary>
        /// Text form of the profile type, produced by
        /// DirectStepProfileCalculator.ProfileTypeToDescriptionString on the zero-flow, pressure
        /// and capacity paths.
        /// </summary>
        private string m_ProfileType;
        /// <summary>
        /// Number of stepping intervals handed to the profile calculator; irregular sections raise
        /// it to at least 25.
        /// </summary>
        private int m_nSteps;
        /// <summary>
        /// Profile type copied to the conduit's ProfileTypes when the solve ends.
        /// </summary>
        private GraduallyVariedFlowProfileType m_ProfileTypes;

        /// <summary>
        /// Conduit and run options for the current solve. Both are set first thing in ProfileSolver
        /// and read by the helpers, so no helper can run before it.
        /// </summary>
        GVFConduit m_Pipe;
        GVFCalOptions m_CalOpt;
        #endregion


        /// <summary>
        /// Does nothing. All state comes in through ProfileSolver, and the properties hold
        /// meaningful values only after a call to it.
        /// </summary>
        public GVFSubreach()
        {
        }

        #region PUBLIC
        /// <summary>
        /// Solves one conduit, and the order of steps matters because each reads what earlier steps
        /// stored. Depths and slopes must be on aPipe before SetFroudeNumberAndCapacity reads them.
        /// ControlledProfile expects m_ProfilePoints to end at the upstream station.
        /// SetConsecutiveSuperProfile and SetSomePipeResultsAfterCalculation read aPipe.Profile and
        /// aPipe.ProfileTypes, so they come after the copy-back.
        /// </summary>
        public void ProfileSolver(GVFConduit aPipe, double dsdepth, GVFCalOptions aCalOpt)
        {
            m_Pipe = aPipe;
            m_CalOpt = aCalOpt;
            m_Dsdepth = dsdepth;
            
            // Cleared on each solve so the submerged flag reflects only this call's controls;
            // IsControlEverSubmerged below keeps the lasting record.
            m_Pipe.IsControlSubmerged = 0;
            // With a stop control, the boundary depth becomes the larger of the given depth and
            // the control's head above the outlet invert. ControlledDsDepth reads m_Pipe and
            // m_Dsdepth, so both are assigned above it.
            if (m_Pipe.HasStopControl)
                m_Dsdepth = ControlledDsDepth();
            m_Section = aPipe.ConduitSection;
            m_NonPrismaticSections = aPipe.NonPrismaticSections;
            if (m_Section is PipeArchSection && Math.Round(dsdepth, 2) == Math.Round(((PipeArchSection)m_Section).RiseInInches, 2))
                dsdepth /= 12;//covert unit (inch to feet)
            m_Length = aPipe.Length;
            m_nSteps = aCalOpt.ProfileSteps;
            // SetFroudeNumberAndCapacity, two lines below, replaces this with the computed full
            // discharge or NaN.
            m_FullCapacity = 0;
            // Puts normal depth, critical depth and critical slope on aPipe.
            // SetFroudeNumberAndCapacity reads those values next, so these two calls cannot swap
            // places.
            SetPipeDepthSlope(aPipe);
            SetFroudeNumberAndCapacity(aPipe);
            m_NormalDepth = aPipe.NormalDepth;
            m_CriticalDepth = aPipe.CriticalDepth;
            m_CriticalSlope = aPipe.CriticalSlope;

            // Chooses among three profile builders. Virtual pipes get a level water surface.
            // Backwater analysis gets gradually varied flow stepping. Any other calculation type
            // gets the simplified capacity sketch.
            if (aPipe.IsVirtual)
                m_ProfilePoints = ComputeProfilePointsForVirtualPressurePipe(aPipe);
            else if (aCalOpt.CalculatonType == CalculationType.BackwaterAnalysis)
            {
                try
                {
                    BackwaterCalculation(aCalOpt.BackwaterCalculationType);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // An out-of-range error that has no ActualValue, such as the one the
                    // section-type switch throws for an unhandled shape, is rethrown with this
                    // conduit's HmiID. Errors that already carry a value pass through unchanged.
                    if (e.ActualValue == null)
                    {
                        throw new ArgumentOutOfRangeException("HmiID", aPipe.HmiID, string.Empty);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            else
                CapacityCalculation();
            // An upstream control can add a step at the upstream end. It runs after whichever
            // builder ran and works on the last point of the list.
            if (m_Pipe.HasStartControl)
            {
                ControlledProfile();
            }
            // The per-solve submerged flag, set by either control, is copied into the lasting one;
            // nothing here clears IsControlEverSubmerged.
            if (m_Pipe.IsControlSubmerged == 1)
                m_Pipe.IsControlEverSubmerged = 1;

            // Results go back onto the conduit here. The steps below read aPipe.Profile and
            // aPipe.ProfileTypes, not the fields.
            aPipe.Profile = m_ProfilePoints;
            aPipe.ProfileTypes = m_ProfileTypes;
            aPipe.CriticalDepth = m_CriticalDepth;
            aPipe.NormalDepth = m_NormalDepth;
            aPipe.FullCapacity = m_FullCapacity;


            // Clipping applies only to backwater runs that use this consecutive-supercritical
            // method. SetConsecutiveSuperProfile also returns at once unless the conduit is marked
            // IsConsecutiveSuper.
            if (aCalOpt.CalculatonType == CalculationType.BackwaterAnalysis && aCalOpt.ConsecutiveSuperMethod == ConsecutiveSuperMethod.UseNormalSepth)
                SetConsecutiveSuperProfile(aPipe);

            // Runs last because it derives inlet, outlet and mid-length values from the final
            // profile, after any control step and clipping.
            SetSomePipeResultsAfterCalculation(aPipe, aCalOpt);
        }


        #endregion

        /// <summary>
        /// Builds a three-point pressure line at the outlet, mid-length and upstream end, reached
        /// only from BackwaterCalculation after m_DepthTop is set. Example: crown 2.0 and outlet
        /// depth 1.5 give d = 0.25. With slopeFull 0.01, S = 0.005 and length 100, the middle depth
        /// is 1.5 + 0.005·50 + 0.25 = 2.0 and the upstream depth is 2.25.
        /// </summary>
        private ArrayList PressurePipeCal(double slopeFull)
        {
            double S = m_Section.ChannelSlope;
            ArrayList m_ProfilePoints = new ArrayList();
            Point pnt = new Point();
            double depth = m_Dsdepth;
            double d = 0;
            // d is half the gap between the crown and a downstream depth below it, capped at 0.3.
            // It stays zero when the outlet is already at or above the crown.
            if (depth < m_DepthTop)
            {
                d = (m_DepthTop - depth) * 0.5;
            }
            if (d > _point3)
            {
                d = _point3;
            }
            pnt.X = 0;
            pnt.Y = depth;
            m_ProfilePoints.Add(pnt);
            pnt.X = 0.5 * m_Length;
            // Depth grows upstream by the full-flow friction slope minus the bed slope, plus d.
            // The outlet point carries no d.
            pnt.Y = depth + (slopeFull - S) * pnt.X + d;
            m_ProfilePoints.Add(pnt);
            pnt.X = m_Length;
            pnt.Y = depth + (slopeFull - S) * pnt.X + d;
            m_ProfilePoints.Add(pnt);
            return m_ProfilePoints;
        }

        /// <summary>
        /// Level-pool profile for no effective flow: the outlet water level is carried upstream
        /// horizontally while the bed rises at S.
        /// </summary>
        private ArrayList ZeroFlowBackwater()
        {
            ArrayList m_ProfilePoints = new ArrayList();
            Point pnt = new Point();
            double S = m_Section.ChannelSlope;
            double length = m_Length;
            double depth = m_Dsdepth;
            double dSSum = S * length;
            double normalDepth = 0;
            // Normal depth is added as an offset to every point only when there is flow and a
            // positive normal depth; otherwise the offset is zero.
            if (m_Section.FlowDischarge > 0 && m_NormalDepth > 0)
            {
                normalDepth = m_NormalDepth;
            }
            // The pool reaches the upstream end, where the depth is the outlet depth minus the bed
            // rise S·L. A zero or adverse slope gives S·L ≤ 0, so any positive depth lands here,
            // and an adverse slope makes the upstream end deeper.
            if (depth > dSSum)
            {
                pnt.X = 0;
                pnt.Y = depth + normalDepth;
                m_ProfilePoints.Add(pnt);
                pnt.X = length;
                pnt.Y = depth - dSSum + normalDepth;
                m_ProfilePoints.Add(pnt);
            }
            else if (depth < _point011)
            {
                pnt.X = 0;
                pnt.Y = normalDepth;
                m_ProfilePoints.Add(pnt);
                pnt.X = length;
                pnt.Y = normalDepth;
                m_ProfilePoints.Add(pnt);
            }
            else
            {
                pnt.X = 0;
                pnt.Y = depth + normalDepth;
                m_ProfilePoints.Add(pnt);
                pnt.X = depth / S;
                pnt.Y = 0 + normalDepth;
                m_ProfilePoints.Add(pnt);
                pnt.X = length;
                pnt.Y = 0 + normalDepth;
                m_ProfilePoints.Add(pnt);
            }
            return m_ProfilePoints;
        }

        /// <summary>
        /// This function is used to compute the gradually varied flow profile points, channel channel section types class, water queue channel type and profile type of one GVF sub-channel.
        /// </summary>
        private void BackwaterCalculation(BackwaterCalculationType backwaterCalculationType)
        {
            // The section's properties are copied into locals once. Every subreach constructor
            // below receives the same slope, roughness, discharge, friction method and viscosity,
            // plus the capacities and depths computed earlier in ProfileSolver.
            double S = m_Section.ChannelSlope;
            double n = m_Section.Roughness;
            double discharge = m_Section.FlowDischarge;
            double kV = m_Section.KinematicViscosity;
            IFrictionMethod frictionMethod = m_Section.FrictionMethod;

            // Stepping needs a real discharge and a defined critical depth and critical slope.
            // Without them the level-pool profile is used and typed EMPTY.
            if (discharge < _dischargeTolerance || double.IsNaN(m_CriticalDepth) || m_CriticalDepth <= _depthTolerance || double.IsNaN(m_CriticalSlope))
            {
                m_ProfilePoints = ZeroFlowBackwater();
                m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.EMPTY);
                m_ProfileTypes = GraduallyVariedFlowProfileType.EMPTY;

                return;
            }

            // The friction factor is needed only for Darcy-Weisbach, which is only used for culvert pipe, Gothic Pipe, and PipeArch.
            double frictionFactor = m_Section.FrictionFactor;

            // Stays NaN unless a closed-section case below computes a conjugate depth, and NaN is
            // passed on to the subreach as it stands.
            double conjugateDepth = double.NaN;
            double slopeFull = m_Section.ComputeSlopeFull();
            double fullCapacity = m_FullCapacity;
            double maxCapacity = m_MaxCapacity;
            double absoluteMaximumDischarge = m_Section.ComputeMaxDischargeImpl();
            double criticalSlope = m_CriticalSlope;
            double normalDepth = m_NormalDepth;
            double criticalDepth = m_CriticalDepth;
            double dsdepth = m_Dsdepth;
            double rise = m_Section.Rise;

            // PipeArch sections report their rise in inches, so it is divided by 12 before it
            // serves as the crown height.
            if (m_Section is PipeArchSection)
                rise = ((PipeArchSection)m_Section).RiseInInches / 12;
            m_DepthTop = rise;

            // Adjusts only a boundary below the crown, moving it 1e-6 off critical so stepping
            // starts in a defined regime. Where flow must be subcritical at the outlet (zero or
            // adverse slope, no normal depth, discharge above maximum capacity, or normal depth
            // above critical), any depth up to critical + 1e-6 is raised to it. Otherwise a depth
            // at or within 1e-8 relative above critical becomes critical − 1e-6. Example: critical
            // 1.0, normal 1.4 and depth 0.7 start at 1.000001; normal 0.6 instead gives 0.999999.
            if (!(m_Dsdepth > m_DepthTop - _depthTolerance))
            {
                if (S <= 0 && m_Dsdepth <= criticalDepth + 0.000001)
                    m_Dsdepth = criticalDepth + 0.000001;

                else if (double.IsNaN(normalDepth) && m_Dsdepth <= criticalDepth + 0.000001)
                    m_Dsdepth = criticalDepth + 0.000001;

                else if (discharge > Math.Abs(maxCapacity) && m_Dsdepth <= criticalDepth + 0.000001)
                {
                    m_Dsdepth = criticalDepth + 0.000001;

                    // With Dsfall set, the raised depth is held to the crown height.
                    if(m_Pipe.Dsfall && m_Dsdepth > m_DepthTop)
                            m_Dsdepth = m_DepthTop;

                }

                else if (normalDepth > criticalDepth && m_Dsdepth <= criticalDepth + 0.000001)
                    m_Dsdepth = criticalDepth + 0.000001;

                else if (m_Dsdepth <= 1.00000001 * criticalDepth)
                    m_Dsdepth = criticalDepth - 0.000001;

            }
            // A surcharged closed conduit gets the pressure line in the else branch; everything
            // else is stepped as open flow.
            if (!IsPipeSurcharged(discharge, absoluteMaximumDischarge, maxCapacity, criticalDepth, S, criticalSlope, normalDepth))
            {
                // The calculator's stepping variant is taken from the integer value of the
                // backwater calculation type.
                StormDirectStepProfileCalculator calculator = new StormDirectStepProfileCalculator((int)backwaterCalculationType);
                string message;

                // Each case builds the subreach class for the section shape from its size data and
                // seeds Station1 with m_Dsdepth. Most closed shapes also compute a conjugate
                // normal depth when discharge lies between full capacity + 0.0001 and maximum
                // capacity − 0.005. A failed computation gives NaN, which leaves the boundary
                // depth unchanged.
                switch (m_Section.SectionType)
                {
                    case SectionType.BasketHandle:
                        {
                            BasketHandleTableBasedSection aSection = m_Section as BasketHandleTableBasedSection;
                            // The value handed to the subreach as span is the section's Rise.
                            double span = aSection.Rise;
                            if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                            {
                                double computedDepth;
                                try
                                {
                                    computedDepth = aSection.CalculateNormalDepthConjugate(span, S, discharge, n, frictionMethod, kV);
                                }
                                catch
                                {
                                    computedDepth = double.NaN;
                                }
                                conjugateDepth = computedDepth;
                                // If the conjugate depth lies strictly between normal and critical
                                // depth and the entry boundary was below normal depth, stepping
                                // starts at normal depth. The test reads dsdepth, the depth before
                                // the adjustments above, but the change goes to m_Dsdepth.
                                // Example: normal 0.8, conjugate 0.9, critical 1.0 and entry depth
                                // 0.7 give a start of 0.8.
                                if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                    m_Dsdepth = normalDepth;
                            }
                            m_SubReach = new BasketHandleGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                        }
                        break;

                    case SectionType.Box:
                        // SizeData holds width then height. No conjugate depth is computed for
                        // boxes, so NaN is passed.
                        double width = (double)m_Section.SizeData[0];
                        double height = (double)m_Section.SizeData[1];
                        m_SubReach = new BoxGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, height, width, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;

                    case SectionType.Catenary:
                        {
                            CatenaryArchTableBasedSection aSection = m_Section as CatenaryArchTableBasedSection;
                            double span = aSection.Rise;
                            if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                            {
                                double computedDepth;
                                try
                                {
                                    computedDepth = aSection.CalculateNormalDepthConjugate(span, S, discharge, n, frictionMethod, kV);
                                }
                                catch
                                {
                                    computedDepth = double.NaN;
                                }
                                conjugateDepth = computedDepth;
                                if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                    m_Dsdepth = normalDepth;
                            }
                            m_SubReach = new CatenaryArchGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                            break;
                        }
                    case SectionType.Circular:
                        double diameter = (double)m_Section.SizeData[0];
                        if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                        {
                            double computedDepth;
                            try
                            {
                                // Circular sections compute the conjugate from their own stored
                                // state rather than from passed arguments.
                                computedDepth = ((CircularSection)m_Section).ComputeNormalDepthConjGivenDischarge();
                            }
                            catch
                            {
                                computedDepth = double.NaN;
                            }
                            conjugateDepth = computedDepth;
                            if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                m_Dsdepth = normalDepth;
                        }
                        m_SubReach = new CircularGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, diameter, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.Egg:
                        {
                            EggTableBasedSection aSection = m_Section as EggTableBasedSection;
                            double span = aSection.Rise;
                            if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                            {
                                double computedDepth;
                                try
                                {
                                    computedDepth = aSection.CalculateNormalDepthConjugate(span, S, discharge, n, frictionMethod, kV);
                                }
                                catch
                                {
                                    computedDepth = double.NaN;
                                }
                                conjugateDepth = computedDepth;
                                if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                    m_Dsdepth = normalDepth;
                            }
                            m_SubReach = new EggGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                            break;
                        }
                    case SectionType.Elliptical:
                        double EllipseSpan = (double)m_Section.SizeData[0];
                        double EllipseRise = (double)m_Section.SizeData[1];

                        // The ellipse subreach needs coefficient tables, built here with 1000
                        // steps and a right-side fraction of 0.01.
                        EllipseSection aa = new EllipseSection();
                        double rightSideStep = 0.01;
                        int stepCount = 1000;
                        // (int)(1000 × 0.01) is 10 and (int)(1000 × 0.99) is 990. So heightCoeff
                        // covers steps 0 to 10, widthCoeffRight covers steps 990 to 1000, and
                        // widthCoeff spans the whole 1000.
                        double[] heightCoeff = aa.CalculateCoefficientsWithinRange(EllipseRise, EllipseSpan, 0, (int)(stepCount * rightSideStep), stepCount);
                        double[] widthCoeff = aa.CalculateCoefficients(EllipseRise, EllipseSpan, stepCount);
                        double[] widthCoeffRight = aa.CalculateCoefficientsWithinRange(EllipseRise, EllipseSpan, (int)(stepCount * (1 - rightSideStep)), stepCount, stepCount);


                        if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                        {
                            double computedDepth;
                            try
                            {
                                // tempSection is the same object as m_Section, so these
                                // assignments change the conduit's own section while preparing it
                                // for the conjugate computation.
                                EllipseSection tempSection = (EllipseSection)m_Section;
                                tempSection.Roughness = n;
                                tempSection.FrictionSlope = tempSection.ChannelSlope = S;
                                tempSection.FrictionMethod = frictionMethod;
                                tempSection.KinematicViscosity = kV;
                                tempSection.FlowDischarge = discharge;
                                tempSection.Rise = EllipseRise;
                                tempSection.Span = EllipseSpan;
                                computedDepth = tempSection.ComputeNormalDepthConjGivenDischarge();
                            }
                            catch
                            {
                                computedDepth = double.NaN;
                            }
                            conjugateDepth = computedDepth;
                            if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                m_Dsdepth = normalDepth;
                        }
                        m_SubReach = new EllipseGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, EllipseRise, EllipseSpan, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV, rightSideStep, heightCoeff, widthCoeff, widthCoeffRight);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.Gothic:
                        {
                            GothicTableBasedSection aSection = m_Section as GothicTableBasedSection;
                            double span = aSection.Rise;
                            if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                            {
                                double computedDepth;
                                try
                                {
                                    computedDepth = aSection.CalculateNormalDepthConjugate(span, S, discharge, n, frictionMethod, kV);
                                }
                                catch
                                {
                                    computedDepth = double.NaN;
                                }
                                conjugateDepth = computedDepth;
                                if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                    m_Dsdepth = normalDepth;
                            }
                            m_SubReach = new GothicArchGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                            break;
                        }
                    case SectionType.Horseshoe:
                        {
                            HorseshoeTableBasedSection aSection = m_Section as HorseshoeTableBasedSection;
                            double span = aSection.Rise;
                            if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                            {
                                double computedDepth;
                                try
                                {
                                    computedDepth = aSection.CalculateNormalDepthConjugate(span, S, discharge, n, frictionMethod, kV);
                                }
                                catch
                                {
                                    computedDepth = double.NaN;
                                }
                                conjugateDepth = computedDepth;
                                if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                    m_Dsdepth = normalDepth;
                            }
                            m_SubReach = new HorseshoeArchGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                            break;
                        }
                    case SectionType.Irregular:
                        // SizeData holds rise, span, offsets, roughness values, offset elevations,
                        // offset divisions, roughness divisions and the weighting method.
                        // Irregular channels get no capacities or conjugate depth.
                        double rise0 = (double)m_Section.SizeData[0];
                        double span0 = (double)m_Section.SizeData[1];
                        double _rise = m_Section.Rise;
                        DoubleCollection offset = (DoubleCollection)m_Section.SizeData[2];
                        DoubleCollection m_N = (DoubleCollection)m_Section.SizeData[3];
                        DoubleCollection eleOfOffset = (DoubleCollection)m_Section.SizeData[4];
                        DoubleCollection offsetDivision = (DoubleCollection)m_Section.SizeData[5];
                        DoubleCollection nDivision = (DoubleCollection)m_Section.SizeData[6];
                        IWeightedRoughnessMethod wRMethod = (IWeightedRoughnessMethod)m_Section.SizeData[7];
                        m_SubReach = new IrregularGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, _rise, m_N, offset, offsetDivision, nDivision,
                            eleOfOffset, discharge, wRMethod, frictionFactor, frictionMethod, kV);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        // Irregular channels are stepped with at least 25 intervals, whatever the
                        // options request.
                        if (m_nSteps < 25)
                            m_nSteps = 25;
                        break;
                    case SectionType.IrregularClosedSection:
                        IrregularClosedSection irregualarClosedSection = m_Section as IrregularClosedSection;
                        double[] siteArray = (double[])m_Section.SizeData[0];
                        double[] heightArray = (double[])m_Section.SizeData[1];
                        if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                        {
                            double computedDepth;
                            try
                            {
                                computedDepth = irregualarClosedSection.ComputeNormalDepthConjGivenDischarge();
                            }
                            catch
                            {
                                computedDepth = double.NaN;
                            }
                            conjugateDepth = computedDepth;
                            if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                m_Dsdepth = normalDepth;
                        }
                        m_SubReach = new IrregularClosedGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, siteArray, heightArray, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                        // Both stations take, as their height, the maximum rise found in the
                        // section's height array.
                        m_SubReach.Station1.Height = ((IrregularClosedSection)m_Section).ComputeMaxRise(heightArray);
                        m_SubReach.Station2.Height = ((IrregularClosedSection)m_Section).ComputeMaxRise(heightArray);
                        m_SubReach.Station1.Depth = m_Dsdepth;

                        break;
                    case SectionType.ModifiedBasketHandle:
                        // aSectionTmp is m_Section itself, so the assignments in the try below
                        // change the conduit's section before the conjugate is computed.
                        ModifiedBasketHandleSection aSectionTmp = m_Section as ModifiedBasketHandleSection;
                        double rise1 = aSectionTmp.Rise;
                        double span1 = aSectionTmp.Span;

                        if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                        {
                            double computedDepth;
                            try
                            {
                                aSectionTmp.Roughness = n;
                                aSectionTmp.FrictionSlope = aSectionTmp.ChannelSlope = S;
                                aSectionTmp.Rise = rise1;
                                aSectionTmp.Span = span1;
                                aSectionTmp.FrictionMethod = frictionMethod;
                                aSectionTmp.KinematicViscosity = kV;
                                aSectionTmp.FlowDischarge = discharge;
                                computedDepth = aSectionTmp.ComputeNormalDepthConjGivenDischarge();
                            }
                            catch
                            {
                                computedDepth = double.NaN;
                            }
                            conjugateDepth = computedDepth;
                            if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                m_Dsdepth = normalDepth;
                        }
                        m_SubReach = new ModifiedBasketHandleGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, rise1, span1, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.ParabolicChannel:
                        // Parabolic channels get neither capacities nor a conjugate depth.
                        double parabolicWidth = (double)m_Section.SizeData[0];
                        double parabolicDepth = (double)m_Section.SizeData[1];
                        m_SubReach = new ParabolicGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, parabolicWidth, parabolicDepth, discharge, n, frictionFactor, frictionMethod, kV);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.GenericArch:
                        {
                            GenericArchTableBasedSection aSection = m_Section as GenericArchTableBasedSection;
                            // No conjugate depth is computed for this shape, so NaN is passed.
                            m_SubReach = new ArchGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, aSection.Rise, aSection.Span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                        }
                        break;
                    case SectionType.PipeArch:
                        // Span and rise go to the subreach in inches; the radii, bottom distance
                        // and area are the section's foot and square-foot values.
                        PipeArchSection aPipeArch = m_Section as PipeArchSection;
                        double PipeArchSpan = aPipeArch.SpanInInches;
                        double PipeArchRise = aPipeArch.RiseInInches;
                        double PipeArchFullFlowArea = aPipeArch.FullFlowAreaInSqFeet;
                        double PipeArchbottomDistanceInFeet = aPipeArch.BottomDistanceInFeet;
                        double PipeArchbottomRadiusInFeet = aPipeArch.BottomRadiusInFeet;
                        double PipeArchCornerRadiusInFeet = aPipeArch.CornerRadiusInFeet;
                        double PipeArchtopRadiusInFeet = aPipeArch.TopRadiusInFeet;

                        m_SubReach = new PipeArchGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, PipeArchbottomRadiusInFeet, PipeArchtopRadiusInFeet, PipeArchCornerRadiusInFeet,
                            PipeArchSpan, PipeArchRise, PipeArchbottomDistanceInFeet, PipeArchFullFlowArea, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);

                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.PowerChannel:
                        // SizeData holds the three power-function parameters in the order a,
                        // power, k.
                        double a = (double)m_Section.SizeData[0];
                        double power = (double)m_Section.SizeData[1];
                        double k = (double)m_Section.SizeData[2];
                        m_SubReach = new PowerFunctionGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, discharge, n, frictionFactor, frictionMethod, kV, a, power, k);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.RectangularRound:
                        // SizeData order is bottom width, side slope, radius; the constructor
                        // takes them in the reverse order.
                        double bottomWidth0 = (double)m_Section.SizeData[0];
                        double sideSlope0 = (double)m_Section.SizeData[1];
                        double radius0 = (double)m_Section.SizeData[2];
                        m_SubReach = new RectangularRoundBottomGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV,
                            radius0, sideSlope0, bottomWidth0);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.RectangularTriangle:
                        // SizeData order is bottom width, side slope, depth above; the constructor
                        // takes width, depth above, then side slope.
                        double iBottomWidth1 = (double)m_Section.SizeData[0];
                        double iSideSlope1 = (double)m_Section.SizeData[1];
                        double iDepthAbove1 = (double)m_Section.SizeData[2];
                        m_SubReach = new RectangularTriangularBottomGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV,
                            iBottomWidth1, iDepthAbove1, iSideSlope1);
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    case SectionType.SemiCircle:
                        {
                            SemiCircularTableBasedSection aSection = m_Section as SemiCircularTableBasedSection;
                            double span = aSection.Rise;
                            if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                            {
                                double computedDepth;
                                try
                                {
                                    computedDepth = aSection.CalculateNormalDepthConjugate(span, S, discharge, n, frictionMethod, kV);
                                }
                                catch
                                {
                                    computedDepth = double.NaN;
                                }
                                conjugateDepth = computedDepth;
                                if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                    m_Dsdepth = normalDepth;
                            }
                            m_SubReach = new SemiCircularGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                            break;
                        }
                    case SectionType.SemiEllipse:
                        {
                            SemiEllipticalTableBasedSection aSection = m_Section as SemiEllipticalTableBasedSection;
                            double span = aSection.Rise;
                            if (discharge > fullCapacity + 0.0001 && discharge < maxCapacity - 0.005)
                            {
                                double computedDepth;
                                try
                                {
                                    computedDepth = aSection.CalculateNormalDepthConjugate(span, S, discharge, n, frictionMethod, kV);
                                }
                                catch
                                {
                                    computedDepth = double.NaN;
                                }
                                conjugateDepth = computedDepth;
                                if (!double.IsNaN(conjugateDepth) && conjugateDepth < criticalDepth && conjugateDepth > normalDepth && dsdepth < normalDepth)
                                    m_Dsdepth = normalDepth;
                            }
                            m_SubReach = new SemiEllipticalGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, span, conjugateDepth, fullCapacity, maxCapacity, discharge, n, frictionFactor, frictionMethod, kV);
                            m_SubReach.Station1.Depth = m_Dsdepth;
                            break;
                        }
                    case SectionType.Trapezoidal:
                        // The fourth size value is the channel height, set on both stations after
                        // construction.
                        double bottomWidth = (double)m_Section.SizeData[0];
                        double leftSideSlope = (double)m_Section.SizeData[1];
                        double rightSideSlope = (double)m_Section.SizeData[2];
                        double height0 = (double)m_Section.SizeData[3];
                        m_SubReach = new TrapezoidalGraduallyVariedFlowSubreach(m_Length, S, criticalSlope, criticalDepth, normalDepth, bottomWidth, leftSideSlope, rightSideSlope, discharge, n, frictionFactor, frictionMethod, kV);
                        m_SubReach.Station1.Height = height0;
                        m_SubReach.Station2.Height = height0;
                        m_SubReach.Station1.Depth = m_Dsdepth;
                        break;
                    default:
                        // No ActualValue is attached here, so ProfileSolver rethrows this with the
                        // conduit's HmiID.
                        throw new ArgumentOutOfRangeException("SectionType");
                }

                // Full frontwater handling is requested, then the calculator steps m_nSteps
                // intervals from the downstream station.
                m_SubReach.FrontwaterCalcType = FrontwaterCalculationType.FullCalculation;
                m_ProfilePoints = calculator.CalculateOnePipePointsGivenDownstream(m_SubReach, m_nSteps, out message);
                // An S2 profile is stepped from the upstream end (X = length) down, so its points come last-station first;
                // they are put in the order of the stations (outlet first), which the results below and the network take.
                if (m_ProfilePoints.Count > 1 && ((Point)m_ProfilePoints[0]).X > ((Point)m_ProfilePoints[m_ProfilePoints.Count - 1]).X) m_ProfilePoints.Reverse();
                // An S2 result is reported as a composite when the subreach's LastProfile is S1 or
                // S1SLUGCONJUGATE; any other LastProfile leaves plain S2.
                if (m_SubReach.Profile.ProfileType == GraduallyVariedFlowProfileType.S2)
                {
                    switch (m_SubReach.LastProfile.ProfileType)
                    {
                        case GraduallyVariedFlowProfileType.S1:
                            m_ProfileTypes = GraduallyVariedFlowProfileType.COMPOSITE_S1_S2;
                            break;
                        case GraduallyVariedFlowProfileType.S1SLUGCONJUGATE:
                            m_ProfileTypes = GraduallyVariedFlowProfileType.COMPOSITE_S1SLUGCONJUGATE_S2;
                            break;
                        default:
                            m_ProfileTypes = GraduallyVariedFlowProfileType.S2;
                            break;
                    }
                }
                else
                {
                    m_ProfileTypes = m_SubReach.Profile.ProfileType;
                }
            }
            else
            {
                // Surcharged conduits get the pressure line. The type is PRESSURE, or
                // COMPOSITE_M2_PRESSURE when the outlet depth is below the crown. An adverse slope
                // is checked last and so always yields COMPOSITE_A2_PRESSURE.
                m_ProfilePoints = PressurePipeCal(slopeFull);
                m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.PRESSURE);
                m_ProfileTypes = GraduallyVariedFlowProfileType.PRESSURE;
                
                if (m_Dsdepth < m_DepthTop)
                {
                    m_ProfileTypes = GraduallyVariedFlowProfileType.COMPOSITE_M2_PRESSURE;
                    m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.COMPOSITE_M2_PRESSURE);
                }
                if (S < 0)
                {
                    m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.COMPOSITE_A2_PRESSURE);
                    m_ProfileTypes = GraduallyVariedFlowProfileType.COMPOSITE_A2_PRESSURE;
                }
            }
            // A closed conduit stepped as open flow is still typed PRESSURE when both the boundary
            // depth and the subreach's Station2 depth exceed the crown.
            if (m_SubReach != null && !IsOpenChannel() && m_Dsdepth > m_DepthTop && m_SubReach.Station2.Depth > this.m_DepthTop)
            {
                m_ProfileTypes = GraduallyVariedFlowProfileType.PRESSURE;
            }
        }

        /// <summary>
        /// Open channels are never surcharged. A closed conduit is surcharged when any of three
        /// tests holds. First, discharge reaches maximum capacity with the outlet at or above the
        /// crown. Second, there is no normal depth, critical depth exceeds 0.999 of the rise, and
        /// discharge exceeds a positive maximum capacity. Third, there is no normal depth,
        /// discharge reaches maximum capacity on a positive slope, and the section derives from
        /// SWMMTableBasedSectionBase. A NaN maximum capacity makes all three false.
        /// </summary>
        private bool IsPipeSurcharged(double discharge, double absoluteMaximumDischarge, double maximumDischarge, double criticalDepth, double slope, double criticalSlope, double normalDepth)
        {
            if (IsOpenChannel())
            {
                return false;
            }

            if (discharge >= Math.Abs(maximumDischarge) && m_Dsdepth >= m_DepthTop)
            {
                return true;
            }

            if (double.IsNaN(normalDepth) && criticalDepth > 0.999 * m_Section.Rise && !double.IsNaN(maximumDischarge) && maximumDischarge > 0 && discharge > maximumDischarge)
            {
                return true;
            }

            if (double.IsNaN(normalDepth) && discharge >= Math.Abs(maximumDischarge) && slope > 0 &&
                m_Section is SWMMTableBasedSectionBase)
            {
                return true;
            }
            return false;
        }

        private bool IsOpenChannel()
        {
            // Because of the `is` tests, any subclass of these closed types is also closed; every
            // other section counts as open and skips surcharge handling.
            if (m_Section is CircularSection || m_Section is BoxSection || m_Section is EllipseSection || m_Section is PipeArchSection || m_Section is ClosedSection || m_Section is SWMMTableBasedSectionBase)
                return false;
            else
                return true;
        }

        /// <summary>
        /// This function is to compute the profile points when solving in 'trivial'(no special-case) capacity method.
        /// </summary>
        private void CapacityCalculation()
        {
            // The local list hides the field until each branch stores it. p1 to p3 start at the
            // outlet, mid-length and upstream end, and p4 serves only the full-outlet case below
            // capacity.
            ArrayList m_ProfilePoints = new ArrayList();
            Point p1 = new Point();
            Point p2 = new Point();
            Point p3 = new Point();
            Point p4 = new Point();
            p1.X = 0;
            p2.X = 0.5 * m_Length;
            p3.X = m_Length;
            p4.X = m_Length;

            // All three are measured from the section's InvertElevation: the outlet water surface,
            // and the inverts at the upstream end and at mid-length. Only the partly backed-up
            // branch compares them.
            double Ydownstream = m_Section.InvertElevation + m_Dsdepth;
            double Yupstream = m_Section.InvertElevation + m_Section.ChannelSlope * m_Length;
            double Ymiddle = m_Section.InvertElevation + m_Section.ChannelSlope * m_Length * 0.5;
            double Q = m_Section.FlowDischarge;
            double FlowFull = m_FullCapacity;
            double SlopeFull = m_Section.ComputeSlopeFull();
            double height = m_Section.Rise;
            double normalDepth = m_NormalDepth;

            double criticalDepth = m_CriticalDepth;

            // The type starts as Full_Capacity and becomes Excess_Capacity above full capacity.
            // Later branches can override it.
            m_ProfileTypes = GraduallyVariedFlowProfileType.Full_Capacity;
            m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.Full_Capacity);

            if (Q > FlowFull)
            {
                m_ProfileTypes = GraduallyVariedFlowProfileType.Excess_Capacity;
                m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.Excess_Capacity);
            }

            // On a zero or adverse slope, the start depth is the mean of critical depth and rise
            // (the rise if critical is NaN), raised to the outlet depth. A straight line then
            // follows the full-flow slope minus the bed slope. Example: critical 0.8 and rise 1.2
            // give 1.0; SlopeFull 0.004, S = −0.002 and L = 100 give 1.0, 1.3, 1.6. Zero discharge
            // sets the start to 0 and the type to EMPTY.
            if (m_Section.ChannelSlope <= 0)
            {
                double y = 0;
                if (!double.IsNaN(criticalDepth))
                {
                    y = 0.5 * (criticalDepth + height);
                }
                if (double.IsNaN(criticalDepth))
                {
                    y = height;
                }
                if (m_Dsdepth > y)
                {
                    y = m_Dsdepth;
                }
                if (Q == 0)
                {
                    y = 0;
                    m_ProfileTypes = GraduallyVariedFlowProfileType.EMPTY;
                    m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.EMPTY);
                }
                else
                {
                    m_ProfileTypes = GraduallyVariedFlowProfileType.Excess_Capacity;
                    m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.Excess_Capacity);
                }
                p1.Y = y;
                p2.Y = y + 0.5 * m_Length * (SlopeFull - m_Section.ChannelSlope);
                p3.Y = y + m_Length * (SlopeFull - m_Section.ChannelSlope);

                m_ProfilePoints.Add(p1);
                m_ProfilePoints.Add(p2);
                m_ProfilePoints.Add(p3);
                this.m_ProfilePoints = m_ProfilePoints;
                return;
            }
            else if (Q <= 0.000000001)
            {
                m_ProfileTypes = GraduallyVariedFlowProfileType.EMPTY;
                m_ProfileType = DirectStepProfileCalculator.ProfileTypeToDescriptionString(GraduallyVariedFlowProfileType.EMPTY);

                double y = 0;
                if (!double.IsNaN(criticalDepth))
                {
                    y = 0.5 * (criticalDepth + height);
                }

                if (double.IsNaN(criticalDepth))
                {
                    y = height;
                }

                if (criticalDepth < 0.0000001)
                {
                    y = 0;
                }
                if (m_Dsdepth > y)
                {
                    y = m_Dsdepth;
                }

                p1.Y = y;
                p3.Y = 0;
                // The outlet water surface elevation decides the upstream depth: the amount it
                // stands above the upstream invert, or zero. Example: depth 1.0, outlet invert
                // 100.0 and upstream invert 100.5 give 0.5.
                double outletH = y + m_Pipe.StopInvertElevation;
                if (outletH > m_Pipe.StartInvertElevation)
                {
                    p3.Y = outletH - m_Pipe.StartInvertElevation;
                }
                m_ProfilePoints.Add(p1);
                m_ProfilePoints.Add(p3);
                this.m_ProfilePoints = m_ProfilePoints;
                return;
            }
            else if (m_Dsdepth > height && Q < FlowFull)
            {
                p1.X = 0;
                // Stations just short of the upstream end are the defaults. They keep X increasing
                // if the surface never falls to the crown or to normal depth within the pipe.
                p2.X = m_Length - 0.002;
                p3.X = m_Length - _depthTolerance;
                p4.X = m_Length;
                p1.Y = m_Dsdepth;
                p2.Y = m_Dsdepth + p2.X * (SlopeFull - m_Section.ChannelSlope);
                p3.Y = m_Dsdepth + p3.X * (SlopeFull - m_Section.ChannelSlope);
                p4.Y = m_Dsdepth + p4.X * (SlopeFull - m_Section.ChannelSlope);
                int aa = 0;
                int bb = 0;
                double stationFullChanged = 0;
                double depth = 0;
                // Walks upstream in 0.01 steps. Depth follows the pressure line until it first
                // reaches the crown (aa), then a level surface from that station, and it is held
                // at or above normal depth. The first station at normal depth (bb) becomes p3. A
                // NaN normal depth disables that hold and bb. Example: outlet 3.0, crown 2.0 and
                // SlopeFull − S = −0.01 reach the crown near x = 100.
                for (double x = 0.01; x <= m_Length; x += 0.01)
                {
                    depth = m_Dsdepth + x * (SlopeFull - m_Section.ChannelSlope);
                    if (bb == 1)
                    {
                        depth = normalDepth;
                    }
                    if(aa==1)
                    {
                        depth = height - (x - stationFullChanged) * m_Section.ChannelSlope;
                    }
                    if (depth < normalDepth)
                    {
                        depth = normalDepth;
                    }
                    if (depth <= height && aa == 0)
                    {
                        aa = 1;
                        stationFullChanged = x;
                        //If the full depth is in the computational steps,the GVF may cross two or three points (exceed biggest depth and change to uniform).
                        p2.X = x;
                        p2.Y = depth;
                        p3.Y = height - (p3.X - stationFullChanged) * m_Section.ChannelSlope;
                        p4.Y = height - (p4.X - stationFullChanged) * m_Section.ChannelSlope;
                    }
                    if (depth <= normalDepth && bb == 0)
                    {
                        bb = 1;
                        p3.X = x;
                        p3.Y = depth;
                        p4.Y = depth;
                    }
                }
                m_ProfilePoints.Add(p1);
                m_ProfilePoints.Add(p2);
                m_ProfilePoints.Add(p3);
                m_ProfilePoints.Add(p4);
                this.m_ProfilePoints = m_ProfilePoints;
                return;
            }
            else if (m_Dsdepth > height)
            {
                p1.Y = m_Dsdepth;
                p2.Y = m_Dsdepth + 0.5 * m_Length * (SlopeFull - m_Section.ChannelSlope);
                if (!double.IsNaN(normalDepth))
                {
                    if (p2.Y < normalDepth)
                        p2.Y = normalDepth;
                }
                // Pipes longer than 500 use a reduced full-flow slope for the upstream point:
                // 0.0001 less per length unit over 500, floored at 0.95 (reached at 1000).
                // Example: L = 800 gives 0.97. The middle point keeps the unreduced slope.
                double kSlopeLength = 1;
                if (m_Length > 500)
                    kSlopeLength = 1 - 0.0001 * (m_Length - 500);
                if (kSlopeLength < 0.95)
                    kSlopeLength = 0.95;
                p3.Y = m_Dsdepth + m_Length * (kSlopeLength * SlopeFull - m_Section.ChannelSlope);
                if (!double.IsNaN(normalDepth))
                {
                    if (p3.Y < normalDepth)
                        p3.Y = normalDepth;
                }
            }
            else if (Q < FlowFull & m_Dsdepth <= normalDepth)
            {
                p1.Y = normalDepth;
                p2.Y = normalDepth;
                p3.Y = normalDepth;
            }
            else if (Q < FlowFull & m_Dsdepth > normalDepth)
            {
                p1.Y = m_Dsdepth;
                p2.Y = normalDepth;
                p2.X = (m_Dsdepth - normalDepth) / (m_Section.ChannelSlope + 0.00000001);
                if (Ydownstream > Ymiddle + normalDepth)
                {
                    p2.Y = Ydownstream - Ymiddle;
                }
                p3.Y = normalDepth;
                if (Ydownstream > Yupstream + normalDepth)
                {
                    p3.Y = Ydownstream - Yupstream;
                }
            }
            else if (Q > FlowFull)
            {
                // Over capacity: the start depth is the mean of critical depth and rise (the rise
                // if critical is NaN), raised to the outlet depth, and a line then follows the
                // full-flow slope minus the bed slope.
                double criticalLineDepth = height;
                if (!double.IsNaN(m_CriticalDepth))
                {
                    criticalLineDepth = 0.5 * (height + m_CriticalDepth);
                }
                if (m_Dsdepth > criticalLineDepth)
                {
                    criticalLineDepth = m_Dsdepth;
                }
                double slopeFull = m_Section.ComputeSlopeFull();
                p1.Y = criticalLineDepth;
                p2.Y = criticalLineDepth + 0.5 * m_Length * (SlopeFull - m_Section.ChannelSlope);
                p3.Y = criticalLineDepth + m_Length * (SlopeFull - m_Section.ChannelSlope);
            }

            m_ProfilePoints.Add(p1);
            m_ProfilePoints.Add(p2);
            m_ProfilePoints.Add(p3);
            this.m_ProfilePoints = m_ProfilePoints;
        }

        /// <summary>
        /// This function is to compute conduit normal depth, critical depth and critical slope.
        /// </summary>
        /// <param name="aPipe" type="Syrofen.Calculations.GVFSolver.GVFConduit">
        /// <para>
        /// GVFConduit.
        /// </para>
        /// </param>
        private void SetPipeDepthSlope(GVFConduit aPipe)
        {
            // Starts from NaN, so any value not computed stays undefined for the NaN checks in the
            // builders.
            aPipe.CriticalDepth = double.NaN;
            aPipe.CriticalSlope = double.NaN;
            aPipe.NormalDepth = double.NaN;
            // Closed-form equations apply only when the option is on, the section is circular and
            // friction is Manning's. Every other combination uses the section's own solvers.
            bool useExplictEqn = m_CalOpt.UseExplicitEquations;
            if (aPipe.ConduitSection.SectionType != SectionType.Circular)
                useExplictEqn = false;

            if (aPipe.ConduitSection.FrictionMethod != Mannings.Instance)
                useExplictEqn = false;

            if (!useExplictEqn)
            {
                // A failed normal-depth solve leaves NaN, which later marks "no normal depth", for
                // example in the surcharge test.
                try
                {
                    aPipe.NormalDepth = aPipe.ConduitSection.ComputeNormalDepthGivenDischarge();
                }
                catch
                {
                    aPipe.NormalDepth = double.NaN;
                }
                // Critical depth and critical slope share one try, so a failure in either sets
                // both to NaN.
                try
                {
                    aPipe.CriticalDepth = aPipe.ConduitSection.ComputeCriticalDepth();
                    aPipe.CriticalSlope = aPipe.ConduitSection.ComputeCriticalSlope();
                }
                catch
                {
                    aPipe.CriticalDepth = double.NaN;
                    aPipe.CriticalSlope = double.NaN;
                }
            }
            else
            {
                aPipe.NormalDepth = GVFTools.CircularNormalDepth(aPipe);
                aPipe.CriticalDepth = GVFTools.CircularCriticalDepth(aPipe);
                aPipe.CriticalSlope = GVFTools.CircularCriticalSlope(aPipe);

                // The closed-form values are made to agree with the regime. Normal below critical
                // means a steep bed, so the critical slope goes just under the bed slope; the
                // reverse puts it just over. Example: S = 0.02, normal 0.5, critical 0.7 and a
                // computed critical slope of 0.025 becomes 0.0198.
                if (aPipe.NormalDepth < aPipe.CriticalDepth && aPipe.CriticalSlope > aPipe.ConduitSection.ChannelSlope)
                    aPipe.CriticalSlope = 0.99 * aPipe.ConduitSection.ChannelSlope;
                if (aPipe.NormalDepth > aPipe.CriticalDepth && aPipe.CriticalSlope < aPipe.ConduitSection.ChannelSlope)
                    aPipe.CriticalSlope = 1.01 * aPipe.ConduitSection.ChannelSlope;
            }

        }

        private void SetFroudeNumberAndCapacity(GVFConduit aPipe)
        {
            //fullDischarge in PipeArchTableBasedSectionBase.ComputeFullDischarge() has been changed when the GVF iteration begin,so m_FullCapacity should be the last value
            this.m_FullCapacity = double.NaN;
            this.m_MaxCapacity = double.NaN;

            // Capacities exist only on positive slopes; otherwise both stay NaN and every later
            // comparison with them is false.
            if (m_Section.ChannelSlope > 0)
            {
                m_FullCapacity = m_Section.ComputeFullDischarge();
                m_MaxCapacity = m_Section.ComputeMaxDischarge();
            }

            aPipe.FullCapacity = m_FullCapacity;
            aPipe.MaxCapacity = m_MaxCapacity;
            // Borrows the section's FlowDepth for the area, perimeter and top-width calls, using
            // normal depth or critical depth when normal is NaN. The original depth is restored at
            // the end.
            double originDepth = aPipe.ConduitSection.FlowDepth;
            aPipe.ConduitSection.FlowDepth = aPipe.NormalDepth;

            if (double.IsNaN(aPipe.NormalDepth))
            {
                aPipe.ConduitSection.FlowDepth = aPipe.CriticalDepth;
            }
            // Velocities divide the system flow equally among the barrels, so the Froude number is
            // a per-barrel value.
            double systemFlow = aPipe.SystemFlow;
            double averageSystemFlow = systemFlow / aPipe.NumOfBarres;
            double velocity = double.NaN;

            // Above maximum capacity the barrel is treated as full, using full area, the wetted
            // perimeter at the rise, and the rise as the depth in V / sqrt(32.174·depth). A NaN
            // maximum capacity makes this test false.
            if (aPipe.Discharge > aPipe.MaxCapacity)
            {
                //calculate flow area when depth = rise
                aPipe.FlowArea = aPipe.ConduitSection.ComputeFullArea();
                velocity = averageSystemFlow / aPipe.FlowArea;

                double originalFlowDepth = aPipe.ConduitSection.FlowDepth;
                //calculate wetted perimeter when depth = rise
                aPipe.ConduitSection.FlowDepth = aPipe.ConduitSection.Rise;
                aPipe.WettedPerimeter = aPipe.ConduitSection.ComputeWettedPerimeterGivenDepth();

                //calculate Froude when pipe is full
                aPipe.FroudeNumber = velocity / Math.Sqrt(aPipe.ConduitSection.FlowDepth * 32.174);
                aPipe.ConduitSection.FlowDepth = originalFlowDepth;
            }
            else
            {
                aPipe.FlowArea = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
                aPipe.WettedPerimeter = aPipe.ConduitSection.ComputeWettedPerimeterGivenDepth();

                //adjust Froude 
                double topWidth = aPipe.ConduitSection.ComputeTopWidthGivenDepth();
                double meanDepth = aPipe.ConduitSection.FlowDepth;
                if (topWidth > _depthTolerance)
                {
                    // Uses hydraulic depth A / T; a top width at or below the tolerance, as at a
                    // closed crown, falls back to the flow depth. Example: area 2.0 and top width
                    // 1.6 give 1.25.
                    meanDepth = aPipe.FlowArea / topWidth;
                }
                velocity = averageSystemFlow / aPipe.FlowArea;

                aPipe.FroudeNumber = velocity / Math.Sqrt(meanDepth * 32.174);

            }

            double tempNormalDepth = aPipe.NormalDepth;
            // Irregular and trapezoidal channels replace the Froude number with one based on A /
            // (T + 1e-9) at the borrowed depth, keeping the velocity from whichever branch ran.
            if (aPipe.ConduitSection.SectionType == SectionType.Irregular || aPipe.ConduitSection.SectionType == SectionType.Trapezoidal)
            {
                double topWidth = aPipe.ConduitSection.ComputeTopWidthGivenDepth();
                tempNormalDepth = aPipe.FlowArea / (topWidth + 0.000000001);
                aPipe.FroudeNumber = velocity / Math.Sqrt(tempNormalDepth * 32.174);
            }

            aPipe.ConduitSection.FlowDepth = originDepth;
        }

        private void ControlledProfile()
        {
            // The upstream control is evaluated at the conduit discharge with its tailwater set to
            // its crest. CalculateHead is treated as an elevation, so subtracting the upstream
            // invert gives a depth comparable with profile Y values.
            m_Pipe.StartControl.Discharge = m_Pipe.Discharge;
            m_Pipe.StartControl.ElevationTW = m_Pipe.StartControl.CrestElevation;
            double controlledDepth = m_Pipe.StartControl.CalculateHead();
            double controlAboveInvert = controlledDepth - m_Pipe.StartInvertElevation;
            Point p = (Point)m_ProfilePoints[m_ProfilePoints.Count - 1];
            double X = p.X;
            double Y = p.Y;
            double downsdepth = Y + m_Pipe.StartInvertElevation;
            // Submerged when the upstream water surface elevation is above the control crest.
            if (downsdepth > m_Pipe.StartControl.CrestElevation)
            {
                m_Pipe.IsControlSubmerged = 1;
            }
            // When the control needs more depth than the profile's last point, the last point
            // moves 0.011 downstream and a new point at the control depth goes 0.011 beyond it,
            // forming a near-vertical step. Example: last point (100, 0.8) and control depth 1.5
            // give (99.989, 0.8) and (100.011, 1.5).
            if (controlAboveInvert > Y)
            {
                p.X = X - _point011;
                m_ProfilePoints[m_ProfilePoints.Count - 1] = p;
                p.X = X + _point011;
                p.Y = controlAboveInvert;
                this.m_ProfilePoints.Add(p);
            }
        }
        private void SetConsecutiveSuperProfile(GVFConduit aPipe)
        {
            if (!aPipe.IsConsecutiveSuper) return;

            // For S2, every point is capped at the outlet depth, the first entry, since the list
            // is in outlet-first order.
            if (aPipe.ProfileTypes == GraduallyVariedFlowProfileType.S2)
            {
                int count = aPipe.Profile.Count;
                Point p = (Point)aPipe.Profile[0];
                double tmpDsdepth = p.Y;
                for (int i = 0; i < count; i++)
                {
                    Point temp = (Point)aPipe.Profile[i];
                    if (temp.Y > tmpDsdepth)
                    {
                        temp.Y = tmpDsdepth;
                    }
                    aPipe.Profile[i] = temp;
                }
            }

            if (aPipe.ProfileTypes == GraduallyVariedFlowProfileType.COMPOSITE_S1_S2)
            {
                int count = aPipe.Profile.Count;
                // For a composite S1-S2, depth is made non-increasing going upstream by capping
                // each point at the one before it. Example: 1.2, 1.5, 1.0 becomes 1.2, 1.2, 1.0.
                for (int i = 1; i < count; i++)
                {
                    Point pre = (Point)aPipe.Profile[i - 1];
                    Point cur = (Point)aPipe.Profile[i];
                    if (cur.Y > pre.Y)
                    {
                        cur.Y = pre.Y;
                        aPipe.Profile[i] = cur;
                    }
                }
            }
        }
        /// <summary>
        /// This function is to compute the downstream depth boundary condition controled by stop-control.
        /// </summary>
        private double ControlledDsDepth()
        {
            // normalDepth here holds the downstream boundary depth m_Dsdepth, not the normal
            // depth.
            double normalDepth = m_Dsdepth;
            double tmpd = normalDepth + m_Pipe.StopInvertElevation;
            // Submerged when the outlet water surface elevation is above the stop-control crest.
            if (tmpd > m_Pipe.StopControl.CrestElevation)
            {
                m_Pipe.IsControlSubmerged = 1;
            }
            m_Pipe.StopControl.Discharge = m_Pipe.Discharge;
            m_Pipe.StopControl.ElevationTW = m_Pipe.StopControl.CrestElevation;
            double controlHead = double.NaN;
            double controlAboveInvert = double.NaN;
            try
            {
                controlHead = m_Pipe.StopControl.CalculateHead();
                controlAboveInvert = controlHead - m_Pipe.StopInvertElevation;
                // The boundary becomes the larger of the control's depth above the outlet invert
                // and the given depth, so a control can only raise it.
                if (normalDepth > controlAboveInvert)
                {
                    controlAboveInvert = normalDepth;
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                // Only out-of-range errors are caught. They are rethrown with the conduit's HmiID,
                // keeping the original parameter name and message when a name is present; other
                // exceptions propagate unchanged.
                if (e.ParamName != null && e.ParamName != null)
                {
                    throw new ArgumentOutOfRangeException(e.ParamName, m_Pipe.HmiID, e.Message);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("GVFSubreach", m_Pipe.HmiID, "ControlledDsDepth()");
                }
            }
            return controlAboveInvert;
        }
        /// <summary>
        /// This function is to compute conduit depth,critical slope and full capacity, and four other new menbers  other than profile  according to computing solution.
        /// </summary>
        private void SetSomePipeResultsAfterCalculation(GVFConduit aPipe, GVFCalOptions aCalOpt)
        {
            // The last profile point is the upstream end (In) and the first is the outlet (Out).
            // The section's FlowDepth is set to each depth in turn for the area calls.
            Point p = (Point)aPipe.Profile[aPipe.Profile.Count - 1];
            aPipe.DepthIn = p.Y;
            aPipe.ConduitSection.FlowDepth = aPipe.DepthIn;
            // For virtual pressure pipe, we assume the velocity is always equal to its full flow velocity.
            double area = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
            if (aPipe.IsVirtual)
            {
                area = aPipe.ConduitSection.ComputeFullArea();
            }
            // Per-barrel discharge over area; the 1e-5 keeps a dry end from dividing by zero.
            aPipe.VelocityIn = aPipe.DischargeInBarrel / (area + 0.00001);
            p = (Point)aPipe.Profile[0];
            aPipe.DepthOut = p.Y;
            aPipe.ConduitSection.FlowDepth = aPipe.DepthOut;
            area = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
            // For virtual pressure pipe, we assume the velocity is always equal to its full flow velocity.
            if (aPipe.IsVirtual)
            {
                area = aPipe.ConduitSection.ComputeFullArea();
            }
            aPipe.VelocityOut = aPipe.DischargeInBarrel / (area + 0.00001);

            // 64.348 is twice the 32.174 used in the Froude numbers, so each second term is the
            // velocity head V²/(2·32.174).
            aPipe.SpecificEnergyIn = aPipe.DepthIn + aPipe.VelocityIn * aPipe.VelocityIn / 64.348;
            aPipe.SpecificEnergyOut = aPipe.DepthOut + aPipe.VelocityOut * aPipe.VelocityOut / 64.348;

            aPipe.EnergyGradeLineIn = aPipe.StartInvertElevation + aPipe.DepthIn + aPipe.VelocityIn * aPipe.VelocityIn / 64.348;
            // The outlet energy grade line is recomputed only when no exit loss is recorded.
            // Otherwise the conduit's existing value is kept and used in the hydraulic slope.
            if (aPipe.ExitLossCalculatedInFeet == 0)
            {
                aPipe.EnergyGradeLineOut = aPipe.StopInvertElevation + aPipe.DepthOut + aPipe.VelocityOut * aPipe.VelocityOut / 64.348;
            }
            // Positive when energy falls from inlet to outlet.
            aPipe.HydraulicSlope = (aPipe.EnergyGradeLineIn - aPipe.EnergyGradeLineOut) / aPipe.Length;

            AverageVelocityMethod avm = aCalOpt.AverageVelocityMethod;
            Point node0, node1;
            // UniformFlow sets the average only when both ends are above the rise, using
            // FullVelocity. In other cases, and for method values not listed, AverageVelocity
            // keeps its previous value.
            switch (avm)
            {
                case AverageVelocityMethod.SimpleAverage:
                    aPipe.AverageVelocity = 0.5 * (aPipe.VelocityOut + aPipe.VelocityIn);
                    break;
                case AverageVelocityMethod.UniformFlow:
                    if (aPipe.DepthIn > aPipe.ConduitSection.Rise && aPipe.DepthOut > aPipe.ConduitSection.Rise)
                    {
                        aPipe.AverageVelocity = aPipe.FullVelocity;
                    }
                    break;
                case AverageVelocityMethod.FullFlowCapacity:
                    double fullArea = aPipe.ConduitSection.ComputeFullArea();
                    double fullDischarge = aPipe.ConduitSection.ComputeFullDischarge();
                    aPipe.AverageVelocity = fullDischarge / (fullArea + 0.00000001);
                    break;
            }

            // Length over velocity gives travel time in seconds, and dividing by 60 turns it into
            // minutes.
            aPipe.PipeFlowTime_Mins = aPipe.Length / aPipe.AverageVelocity / 60.0;
            aPipe.DepthMid = 0;
            double invertElevationMiddle = 0.5 * (aPipe.StartInvertElevation + aPipe.StopInvertElevation);


            int profielCounts = aPipe.Profile.Count;
            // Finds the first segment whose upper station reaches mid-length and interpolates
            // linearly there, then ends the loop by setting i past the count. Example: (40, 1.0)
            // and (60, 1.4) with length 100 give 1.2. If no station reaches mid-length, DepthMid
            // stays 0.
            for (int i = 1; i < profielCounts; i++)
            {
                node0 = (Point)aPipe.Profile[i - 1];
                node1 = (Point)aPipe.Profile[i];
                double X0 = node0.X;
                double X1 = node1.X;
                double Y0 = node0.Y;
                double Y1 = node1.Y;
                //mid-flow depth
                double yMid = 0.5 * (Y0 + Y1);
                double xCriticalStation = 0.5 * aPipe.Length;
                if (X1 >= xCriticalStation)
                {
                    yMid = Y0 + (Y1 - Y0) * (xCriticalStation - X0) / (X1 - X0);
                    aPipe.DepthMid = yMid;
                    i = profielCounts;
                }
            }
            // Mid-length depth plus the mean of the two inverts, a mid-length water surface
            // elevation.
            aPipe.RENDATIAMid = aPipe.DepthMid + invertElevationMiddle;
            // Leaves the section's FlowDepth at DepthMid after this method returns.
            aPipe.ConduitSection.FlowDepth = aPipe.DepthMid;
            double tempArea = aPipe.ConduitSection.ComputeFlowAreaGivenDepth();
            aPipe.VelocityMid = aPipe.DischargeInBarrel / (tempArea + 0.00000001);
            aPipe.EnergyGradeLineMid = invertElevationMiddle + aPipe.DepthMid + aPipe.VelocityMid * aPipe.VelocityMid / 64.348;

            // The classic Froude number formula at section middle stations was added for 9.997.2.
            double meanDepth = aPipe.DepthMid;
            double topWidth = aPipe.ConduitSection.ComputeTopWidthGivenDepth();
            if (topWidth > 0.0001)
            {
                meanDepth = tempArea / topWidth;
            }
            // The mean depth is capped at the rise, which keeps full closed sections from using an
            // oversized depth. The 1e-8 inside the root avoids a zero denominator for a dry
            // middle.
            if (meanDepth > aPipe.ConduitSection.Rise)
            {
                meanDepth = aPipe.ConduitSection.Rise;
            }
            aPipe.FroudeNumberMid = aPipe.VelocityMid / Math.Sqrt(meanDepth * 32.174 + 0.00000001);

        }

        private ArrayList ComputeProfilePointsForVirtualPressurePipe(GVFConduit pipe)
        {
            // The virtual pipe's water surface is held level at the outlet elevation, so each
            // depth is that elevation minus the invert at the station.
            this.m_ProfileTypes = GraduallyVariedFlowProfileType.PRESSURE;
            ArrayList points = new ArrayList();
            Point p;
            // depthStationMid is the outlet water surface elevation, and upInvertMinusMid is the
            // invert elevation at mid-length.
            double depthStationMid = (pipe.StopInvertElevation + m_Dsdepth);
            double upInvertMinusMid = 0.5 * (pipe.StopInvertElevation + pipe.StartInvertElevation);

            p = new Point();
            p.X = 0;
            p.Y = m_Dsdepth;
            points.Add(p);
            // When the surface is below the upstream invert, it meets the bed at xIntercept =
            // depth / bed slope. That point comes before or after a mid-length point depending on
            // where it falls. Example: inverts 100 and 101, L = 100: depth 0.4 meets at 40, while
            // 0.7 gives (50, 0.2) then (70, 0).
            if (depthStationMid - pipe.StartInvertElevation < 0)
            {
                double slopeConstant = (pipe.StartInvertElevation - pipe.StopInvertElevation) / m_Length;
                double xIntercept = m_Dsdepth / slopeConstant;
                if (xIntercept < 0.5 * m_Length)
                {
                    p = new Point();
                    p.X = xIntercept;
                    p.Y = 0;
                    points.Add(p);
                }
                else
                {
                    p = new Point();
                    p.X = 0.5 * m_Length;
                    p.Y = depthStationMid - upInvertMinusMid;
                    points.Add(p);
                    p = new Point();
                    p.X = xIntercept;
                    p.Y = 0;
                    points.Add(p);
                }
            }
            else
            {
                p = new Point();
                p.X = 0.5 * m_Length;
                p.Y = depthStationMid - upInvertMinusMid;
                points.Add(p);
            }

            p = new Point();
            p.X = m_Length;
            // The upstream depth is the surface elevation minus the upstream invert, held at zero
            // when the surface is below it.
            p.Y = Math.Max(depthStationMid - pipe.StartInvertElevation, 0);
            points.Add(p);

            return points;
        }
        #region Properties
        /// <summary>
        /// This property is to get calculated Froude,lenth,criticalDepth,profilePoints,normalDepth,fullCapacity,maxCapacity before solution.
        /// </summary>
        public ArrayList ProfilePoints
        {
            get
            {
                // Outlet-first list of Points written by ProfileSolver and handed to the conduit
                // as its Profile.
                return m_ProfilePoints;
            }
            set
            {
                m_ProfilePoints = value;
            }
        }
        public double NormalDepth
        {
            get
            {
                return m_NormalDepth;
            }
            set
            {
                m_NormalDepth = value;
            }
        }
        public double CriticalDepth
        {
            get
            {
                return m_CriticalDepth;
            }
            set
            {
                m_CriticalDepth = value;
            }
        }
        public double FullCapacity
        {
            get
            {
                return m_FullCapacity;
            }
            set
            {
                m_FullCapacity = value;
            }
        }
        public double MaxCapacity
        {
            get
            {
                return m_MaxCapacity;
            }
            set
            {
                m_MaxCapacity = value;
            }
        }
        public IGraduallyVariedFlowSubreach Subreach
        {
            get
            {
                // Null until BackwaterCalculation builds a subreach for a conduit that is not
                // surcharged.
                return m_SubReach;
            }
        }
        public double Length
        {
            get
            {
                return m_Length;
            }
            set
            {
                m_Length = value;
            }
        }
        public double DepthTop
        {
            get
            {
                // Set only by BackwaterCalculation, so it reflects the crown height only after a
                // backwater solve.
                return m_DepthTop;
            }
            set
            {
                m_DepthTop = value;
            }
        }
        public UniformFlowSectionBase Section
        {
            get
            {
                return m_Section;
            }
            set
            {
                m_Section = value;
            }
        }
        public string ProfileType
        {
            get
            {
                // Text form of the type. The stepped open-flow path sets only ProfileTypes, so
                // this can differ from it after that path.
                return m_ProfileType;
            }
            set
            {
                m_ProfileType = value;
            }
        }
        public GraduallyVariedFlowProfileType ProfileTypes
        {
            get
            {
                // The enum value that ProfileSolver copies to the conduit's ProfileTypes.
                return m_ProfileTypes;
            }
            set
            {
                m_ProfileTypes = value;
            }
        }
        #endregion
    }
}
