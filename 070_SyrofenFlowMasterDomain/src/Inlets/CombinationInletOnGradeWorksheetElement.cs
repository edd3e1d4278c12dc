/*
 * Models a combination gutter inlet on a continuous grade, where a grate and a curb opening sit
 * side by side: it caches its inputs, computes its results on demand and stores both through the
 * element manager. Each numeric property uses NaN in its backing field to mean "not yet known".
 * Input properties load from the manager's field on first read. Result properties compute from
 * other properties on first read, which in turn pull their own dependencies. The worksheet's
 * solve-for mode decides which of Efficiency, CurbOpeningLength and GrateLength are computed and
 * which are read as inputs. Solve reads every result so the whole chain is evaluated and written
 * back to the manager.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.Inlets
{
    /// <summary>
    /// Every accessor casts Manager to CombinationInletOnGradeWorksheetElementManager, so the
    /// element only works when that manager type owns it; any other manager fails with an
    /// InvalidCastException on first property access.
    /// </summary>
    public class CombinationInletOnGradeWorksheetElement : WorksheetElement

    {

        #region private class members

        /// <summary>
        /// Backing value for SelectedFrictionMethod; its setter only ever stores Mannings, and
        /// until a set happens the getter returns the enum's default value.
        /// </summary>
        private SelectedFrictionMethod m_SelectedFrictionMethod;
        /// <summary>
        /// NaN marks every cached value as not yet loaded or computed. If a stored field value is
        /// itself NaN, the getter treats it as missing and reads or computes it again on every
        /// access.
        /// </summary>
        private double m_Discharge = Double.NaN;
        private double m_Slope = Double.NaN;
        private double m_GutterWidth = Double.NaN;
        private double m_GutterCrossSlope = Double.NaN;
        private double m_RoadCrossSlope = Double.NaN;
        private double m_RoughnessCoefficient = Double.NaN;
        private double m_LocalDepression = Double.NaN;
        private double m_LocalDepressionWidth = Double.NaN;
        private double m_Efficiency = Double.NaN;
        private double m_GrateWidth = Double.NaN;
        private double m_GrateLength = Double.NaN;
        private double m_Clogging = Double.NaN;
        private double m_CurbOpeningLength = Double.NaN;
        /// <summary>
        /// From here on the fields cache results. Their getters compute them from inputs through
        /// the calculators below rather than reading them from the manager on first access.
        /// </summary>
        private double m_InterceptedFlow = Double.NaN;
        private double m_BypassFlow = Double.NaN;
        private double m_Spread = Double.NaN;
        private double m_Depth = Double.NaN;
        private double m_FlowArea = Double.NaN;
        private double m_GutterDepression = Double.NaN;
        private double m_TotalDepression = Double.NaN;
        private double m_Velocity = Double.NaN;
        private double m_SplashOverVelocity = Double.NaN;
        private double m_FrontalFlowFactor = Double.NaN;
        private double m_SideFlowFactor = Double.NaN;
        private double m_GrateFlowRatio = Double.NaN;
        private double m_EquivalentCrossSlope = Double.NaN;
        private double m_ActiveGrateLength = Double.NaN;
        private double m_LengthFactor = Double.NaN;
        private double m_TotalInterceptionLength = Double.NaN;
        /// <summary>
        /// One list instance is kept for the element's lifetime; the RatingTableSetupCollection
        /// getter clears and refills it, so a caller holding an earlier reference sees its contents
        /// replaced.
        /// </summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();

        /// <summary>
        /// One calculator of each kind is created per element and shared by every property: the
        /// gutter section handles spread, depth, area and velocity, while the grate, curb and
        /// combination calculators handle the inlet results.
        /// </summary>
        private Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection m_GutterCalculator = new ConventionalGutterSection();
        private Syrofen.Hydraulics.InletElements.GrateInletOnGrade m_GrateInletOnGradeCalculator = new GrateInletOnGrade();
        private Syrofen.Hydraulics.InletElements.CurbInletOnGrade m_CurbInletOnGradeCalculator = new CurbInletOnGrade();
        private Syrofen.Hydraulics.InletElements.ComboInletOnGrade m_CombinationInletOnGradeCalculator = new ComboInletOnGrade();
        #endregion

        /// <summary>
        /// All identity and storage come from the base class; no cached value is loaded here, so
        /// nothing is read from the manager until a property is first accessed.
        /// </summary>
        public CombinationInletOnGradeWorksheetElement(int id, Syrofen.Domain.IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
            : base(id, manager, dataBroker)
        {
        }

        /// <summary>
        /// Reading each result property in turn triggers its lazy calculation, which pulls in
        /// whatever inputs and intermediate results it depends on and persists each computed value
        /// through its setter. The locals only serve to force those reads.
        /// </summary>
        public override void Solve()
        {
            // Efficiency is read first; depending on WorksheetSolveFor it is either computed here
            // or loaded as an input that later getters such as CurbOpeningLength and
            // InterceptedFlow consume. Any exception thrown by a getter leaves Solve at that
            // point, and results after it stay uncomputed.
            double writeEfficiency = Efficiency;
            double writeGrateLength = GrateLength;
            double writeCurbOpeningLength = CurbOpeningLength;
            double writeInterceptedFlow = InterceptedFlow;
            double writeBypassFlow = BypassFlow;
            double writeSpread = Spread;
            double writeDepth = Depth;
            double writeFlowarea = FlowArea;
            double writeGutterDepression = GutterDepression;
            double writeTotalDepression = TotalDepression;
            double writeVelocity = Velocity;
            double writeSplashOverVelocity = SplashOverVelocity;
            double writeFrontalFlowFactor = FrontalFlowFactor;
            double writeSideFlowFactor = SideFlowFactor;
            double writeGrateFlowRatio = GrateFlowRatio;
            double writeEquivalentCrossSlope = EquivalentCrossSlope;
            double writeActiveGrateLength = ActiveGrateLength;
            double writeLengthFactor = LengthFactor;
            double writeTotalInterceptionLength = TotalInterceptionLength;

            // This check runs after every read, so in EqualOpeningLengths mode it tests the
            // computed length. A value above 4.5 only sets a calculation message, while a length
            // of zero or less has already thrown inside the getters.
            if (GrateLength > 4.5)
            {
                CalculationMessages = TextManager.Current["fmGrateLengthShouldBeReasonable"];
            }

        }

        #region privillaged public properties

        /// <summary>
        /// Each input property follows the same pattern. On first read it loads the value for this
        /// element's Id from the manager field and caches it, and later reads return the cache
        /// without going back to the manager.
        /// </summary>
        public double Discharge
        {
            get
            {
                if (Double.IsNaN(m_Discharge))
                {
                    m_Discharge = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).DischargeField.GetValue(this.Id);
                }
                return m_Discharge;
            }
            // Writes the cache and the manager field together, so the next read returns the new
            // value without reloading it.
            set
            {
                m_Discharge = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).DischargeField.SetValue(this.Id, value);
            }
        }


        public double Slope
        {
            get
            {
                if (Double.IsNaN(m_Slope))
                {
                    m_Slope = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).SlopeField.GetValue(this.Id);
                }
                return m_Slope;
            }

            set
            {
                m_Slope = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).SlopeField.SetValue(this.Id, value);
            }
        }


        public double GutterWidth
        {
            get
            {
                if (Double.IsNaN(m_GutterWidth))
                {
                    m_GutterWidth = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GutterWidthField.GetValue(this.Id);
                }
                return m_GutterWidth;
            }
            set
            {
                m_GutterWidth = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GutterWidthField.SetValue(this.Id, value);
            }
        }


        public double GutterCrossSlope
        {
            get
            {
                if (Double.IsNaN(m_GutterCrossSlope))
                {
                    m_GutterCrossSlope = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GutterCrossSlopeField.GetValue(this.Id);
                }
                return m_GutterCrossSlope;
            }
            set
            {
                m_GutterCrossSlope = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GutterCrossSlopeField.SetValue(this.Id, value);
            }
        }


        public double RoadCrossSlope
        {
            get
            {
                if (Double.IsNaN(m_RoadCrossSlope))
                {
                    m_RoadCrossSlope = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).RoadCrossSlopeField.GetValue(this.Id);
                }
                return m_RoadCrossSlope;
            }
            set
            {
                m_RoadCrossSlope = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).RoadCrossSlopeField.SetValue(this.Id, value);
            }
        }


        public double RoughnessCoefficient
        {
            get
            {
                if (Double.IsNaN(m_RoughnessCoefficient))
                {
                    m_RoughnessCoefficient = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).RoughnessCoefficientField.GetValue(this.Id);
                }
                return m_RoughnessCoefficient;
            }
            set
            {
                m_RoughnessCoefficient = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).RoughnessCoefficientField.SetValue(this.Id, value);
            }
        }


        public double LocalDepression
        {
            get
            {
                if (Double.IsNaN(m_LocalDepression))
                {
                    m_LocalDepression = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).LocalDepressionField.GetValue(this.Id);
                }
                return m_LocalDepression;
            }
            set
            {
                m_LocalDepression = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).LocalDepressionField.SetValue(this.Id, value);
            }
        }


        public double LocalDepressionWidth
        {
            get
            {
                if (Double.IsNaN(m_LocalDepressionWidth))
                {
                    m_LocalDepressionWidth = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).LocalDepressionWidthField.GetValue(this.Id);
                }
                return m_LocalDepressionWidth;
            }
            set
            {
                m_LocalDepressionWidth = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).LocalDepressionWidthField.SetValue(this.Id, value);
            }
        }

        
        /// <summary>
        /// Efficiency is a result only when the worksheet solves for it; in every other mode it is
        /// an input loaded from the manager and used by the length and flow calculations.
        /// </summary>
        public double Efficiency
        {
            get
            {

                if (Double.IsNaN(m_Efficiency))
                {
                    // In this mode Efficiency is derived from whichever part of the inlet
                    // CombinationCalculationOption selects; if the option matches none of the
                    // three cases, m_Efficiency stays NaN and NaN is returned.
                    if (this.WorksheetSolveFor == WorksheetSolveFor.Efficiency)
                    {
                        // A grate length of zero or less is rejected before any efficiency is
                        // computed, even when only the curb opening is used.
                        if (GrateLength <= 0)
                        {
                            throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero"]);
                        }
                        switch (CombinationCalculationOption)
                        {
                            case CombinationCalculationOption.UseBoth:
                                // Uses the Efficiency setter so the result is cached and persisted
                                // in one step. UseBoth takes the ratio from InterceptedFlow and
                                // Discharge, and InterceptedFlow in this case does not read
                                // Efficiency, so no cycle occurs.
                                Efficiency = m_CombinationInletOnGradeCalculator.CalculateEfficiency(InterceptedFlow, Discharge);
                                break;
                            case CombinationCalculationOption.UseGrateOnly:
                                // The grate-only efficiency is built from frontal and side flow
                                // factors and the share of gutter flow over the grate, all of
                                // which derive from velocity, splash-over velocity and section
                                // geometry.
                                Efficiency = m_GrateInletOnGradeCalculator.CalculateEfficiency(FrontalFlowFactor, SideFlowFactor, GrateFlowRatio, GrateFlowOption);
                                break;
                            case CombinationCalculationOption.UseCurbOnly:
                                // The curb-only efficiency depends only on LengthFactor, which
                                // compares the curb length left over past the active grate with
                                // the total interception length.
                                Efficiency = m_CurbInletOnGradeCalculator.CalculateEfficiency(LengthFactor);
                                break;
                        }
                    }
                    else
                    {
                        // When Efficiency is not the unknown, it is a user input and is read from
                        // the manager like the other inputs.
                        m_Efficiency = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).EfficiencyField.GetValue(this.Id);
                    }
                }
                return m_Efficiency;
            }
            set
            {
                m_Efficiency = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).EfficiencyField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Besides loading, the getter validates the stored width against the gutter width and
        /// against zero each time it loads.
        /// </summary>
        public double GrateWidth
        {
            get
            {

                if (Double.IsNaN(m_GrateWidth))
                {
                    // Assigning through the property setter caches the loaded value and also
                    // writes the same value back to the manager field.
                    GrateWidth = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateWidthField.GetValue(this.Id);

                    // The width check is skipped when GutterWidth is zero or less. For example, a
                    // grate width of 2.5 with a gutter width of 2 throws, but the same width with
                    // a gutter width of 0 passes this check.
                    if (m_GrateWidth > GutterWidth && GutterWidth > 0)
                    {
                        // The cache is reset to NaN before throwing so the next read loads and
                        // validates the value again instead of returning the rejected width.
                        m_GrateWidth = Double.NaN;
                        throw new Exception(TextManager.Current["fmGrateWidthExceedsSectionWidth"]);
                    }
                    // This runs after the gutter comparison, so a width that is both too wide and
                    // non-positive reports the gutter-width message.
                    if (m_GrateWidth <= 0)
                    {
                        m_GrateWidth = Double.NaN;
                        throw new Exception("Grate Width must be greater than zero.");
                    }
                }
                return m_GrateWidth;
            }
            set
            {
                m_GrateWidth = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateWidthField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// GrateLength is computed only in EqualOpeningLengths mode; otherwise it is an input.
        /// CurbOpeningLength and Efficiency both read it first to reject non-positive lengths.
        /// </summary>
        public double GrateLength
        {
            get
            {

                if (Double.IsNaN(m_GrateLength))
                {
                    // In this mode the grate and curb opening share a single unknown length, found
                    // from the target Efficiency together with discharge, clogging, roughness and
                    // section geometry.
                    if (this.WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths)
                    {
                        // The assignment runs right to left: GrateLength is set first, then
                        // CurbOpeningLength receives the same value, so both caches and both
                        // manager fields hold the equal length.
                        CurbOpeningLength = GrateLength = m_CombinationInletOnGradeCalculator.CalculateEqualOpeningLengths(
                            Efficiency, Discharge, Clogging, Slope, RoughnessCoefficient,
                            EquivalentCrossSlope, GutterWidth, GutterCrossSlope, RoadCrossSlope,
                            LocalDepressionWidth, GrateWidth, GrateType, GrateFlowOption);
                    }
                    else
                    {
                        m_GrateLength = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateLengthField.GetValue(this.Id);
                    }
                }

                return m_GrateLength;
            }
            set
            {
                m_GrateLength = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateLengthField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Not cached: every read casts the manager field's current value to GrateType, so a change
        /// made through the manager is seen immediately.
        /// </summary>
        public GrateType GrateType
        {
            get
            {

                return (GrateType)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateTypeField.GetValue(this.Id);
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateTypeField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Clogging is treated as a fraction in the range 0 up to but not including 1. For example,
        /// 0.5 loads normally, while 1 or -0.1 throws.
        /// </summary>
        public double Clogging
        {
            get
            {

                if (Double.IsNaN(m_Clogging))
                {
                    m_Clogging = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).CloggingField.GetValue(this.Id);
                    if (m_Clogging >= 1 || m_Clogging < 0)
                    {
                        // Clearing the cache before throwing makes a later read load and validate
                        // the field again rather than return the out-of-range value.
                        m_Clogging = Double.NaN;
                        throw new Exception(TextManager.Current["fmCloggingPercentageMustBeBetween0And100"]);
                    }
                }

                return m_Clogging;
            }
            set
            {
                m_Clogging = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).CloggingField.SetValue(this.Id, value);
            }
        }
     

        /// <summary>
        /// Curb opening length is computed in two modes, CurbOpeningLength and EqualOpeningLengths,
        /// and is an input in all others.
        /// </summary>
        public double CurbOpeningLength
        {
            get
            {

                if (Double.IsNaN(m_CurbOpeningLength))
                {
                    // Reading GrateLength here comes before the mode test. In EqualOpeningLengths
                    // mode this read already computes both lengths, and in every mode a length of
                    // zero or less throws before the curb opening is touched.
                    if (GrateLength <= 0)
                    {
                        throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero"]);
                    }

                    if (this.WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength)
                    {
                        // Solves for the curb length that, together with the given grate, reaches
                        // the target Efficiency. The inner assignment caches the value and the
                        // outer one persists it through the setter.
                        CurbOpeningLength = m_CurbOpeningLength = m_CombinationInletOnGradeCalculator.CalculateCurbOpeningLength(Efficiency, Discharge, Slope,
                                                                                    GutterWidth, GutterCrossSlope,
                                                                                    RoadCrossSlope, RoughnessCoefficient,
                                                                                    LocalDepressionWidth, GrateLength,
                                                                                    GrateWidth, ActiveGrateLength,
                                                                                    SplashOverVelocity, TotalInterceptionLength,
                                                                                    GrateFlowOption);
                    }
                    else if (this.WorksheetSolveFor == WorksheetSolveFor.EqualOpeningLengths)
                    {
                        // Assignment runs right to left here, so CurbOpeningLength is set before
                        // GrateLength; both end up holding the same length as in the GrateLength
                        // getter.
                        GrateLength = CurbOpeningLength = m_CombinationInletOnGradeCalculator.CalculateEqualOpeningLengths(
                            Efficiency, Discharge, Clogging, Slope, RoughnessCoefficient,
                            EquivalentCrossSlope, GutterWidth, GutterCrossSlope, RoadCrossSlope,
                            LocalDepressionWidth, GrateWidth, GrateType, GrateFlowOption);
                    }

                    else
                    {
                        // In any other mode the curb opening length is a user input loaded from
                        // the manager.
                        m_CurbOpeningLength = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).CurbOpeningLengthField.GetValue(this.Id);
                    }
                }

                return m_CurbOpeningLength;
            }
            set
            {
                m_CurbOpeningLength = value;
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).CurbOpeningLengthField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// The computed result is cached in m_InterceptedFlow and persisted through the setter.
        /// Once the cache holds a number, each later read takes the value from the manager field
        /// instead of recomputing it.
        /// </summary>
        public double InterceptedFlow
        {
            get
            {
                if (Double.IsNaN(m_InterceptedFlow))
                {
                    // The option decides which calculator provides the flow. If it matches none of
                    // the cases, the cache stays NaN and NaN is returned.
                    switch (CombinationCalculationOption)
                    {
                        case CombinationCalculationOption.UseBoth:
                            // For both parts together the flow is computed directly from the
                            // section, both opening lengths and the grate data, without
                            // Efficiency; this is what lets Efficiency use InterceptedFlow in
                            // UseBoth mode.
                            InterceptedFlow = m_InterceptedFlow = m_CombinationInletOnGradeCalculator.CalculateInterceptedFlow(Discharge, Slope,
                                                                GutterWidth, GutterCrossSlope, RoadCrossSlope,
                                                                RoughnessCoefficient, LocalDepressionWidth, CurbOpeningLength,
                                                                GrateLength, GrateWidth, ActiveGrateLength,
                                                                SplashOverVelocity, TotalInterceptionLength,
                                                                GrateFlowOption);
                            break;
                        case CombinationCalculationOption.UseGrateOnly:
                            // For a single part, intercepted flow derives from Efficiency and
                            // Discharge, so in these modes Efficiency must be resolvable first,
                            // either as an input or from the factors that Efficiency's own branch
                            // uses.
                            InterceptedFlow = m_InterceptedFlow = m_GrateInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
                            break;
                        case CombinationCalculationOption.UseCurbOnly:
                            InterceptedFlow = m_InterceptedFlow = m_CurbInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
                            break;
                    }
                }
                else
                {
                    // Reached only after the cache already holds a number, so this read refreshes
                    // the value from the manager field; a value written through the setter is
                    // picked up here.
                    m_InterceptedFlow = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).InterceptedFlowField.GetValue(this.Id);
                }
                return m_InterceptedFlow;
            }
            // Only the manager field is written. If the cache is still NaN, the next read ignores
            // this value and recomputes.
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).InterceptedFlowField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Bypass flow is the part of Discharge the inlet does not capture, computed from Discharge
        /// and InterceptedFlow. After the first computation, later reads reload it from the manager
        /// field.
        /// </summary>
        public double BypassFlow
        {
            get
            {
                if (Double.IsNaN(m_BypassFlow))
                {
                    BypassFlow = m_BypassFlow = m_CombinationInletOnGradeCalculator.CalculateBypassFlow(Discharge, InterceptedFlow);
                }
                else
                {
                    m_BypassFlow = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).BypassFlowField.GetValue(this.Id);
                }
                return m_BypassFlow;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).BypassFlowField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Spread comes from the uniform-flow gutter section using the gutter geometry, roughness,
        /// discharge and slope. It is the base for Depth, FlowArea, GrateFlowRatio and
        /// EquivalentCrossSlope.
        /// </summary>
        public double Spread
        {
            get
            {

                if (Double.IsNaN(m_Spread))
                {
                    Spread = m_Spread = m_GutterCalculator.CalculateSpread(GutterWidth, RoadCrossSlope, GutterCrossSlope, RoughnessCoefficient, Discharge, Slope);
                }
                else
                {
                    m_Spread = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).SpreadField.GetValue(this.Id);
                }
                return m_Spread;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).SpreadField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Depth at the curb is derived from Spread and the two cross slopes, so reading Depth
        /// first forces Spread to be computed.
        /// </summary>
        public double Depth
        {
            get
            {

                if (Double.IsNaN(m_Depth))
                {
                    Depth = m_Depth = m_GutterCalculator.CalculateGutterDepth(Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
                }
                else
                {
                    m_Depth = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).DepthField.GetValue(this.Id);
                }
                return m_Depth;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).DepthField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Flow area needs both Depth and Spread, and it feeds Velocity.
        /// </summary>
        public double FlowArea
        {
            get
            {

                if (Double.IsNaN(m_FlowArea))
                {
                    FlowArea = m_FlowArea = m_GutterCalculator.CalculateFlowArea(Depth, Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
                }
                else
                {
                    m_FlowArea = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).FlowAreaField.GetValue(this.Id);
                }
                return m_FlowArea;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).FlowAreaField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Gutter depression depends only on the gutter and road cross slopes and the gutter width,
        /// not on the flow. It feeds TotalDepression and EquivalentCrossSlope.
        /// </summary>
        public double GutterDepression
        {
            get
            {

                if (Double.IsNaN(m_GutterDepression))
                {
                    GutterDepression = m_GutterDepression = m_GutterCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
                }
                else
                {
                    m_GutterDepression = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GutterDepressionField.GetValue(this.Id);
                }
                return m_GutterDepression;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GutterDepressionField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Total depression combines the user's LocalDepression with the computed GutterDepression.
        /// </summary>
        public double TotalDepression
        {
            get
            {

                if (Double.IsNaN(m_TotalDepression))
                {
                    TotalDepression = m_TotalDepression = m_CombinationInletOnGradeCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
                }
                else
                {
                    m_TotalDepression = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).TotalDepressionField.GetValue(this.Id);
                }
                return m_TotalDepression;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).TotalDepressionField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Velocity is Discharge over FlowArea as computed by the gutter section. It drives both
        /// the frontal and side flow factors of the grate.
        /// </summary>
        public double Velocity
        {
            get
            {

                if (Double.IsNaN(m_Velocity))
                {
                    Velocity = m_Velocity = m_GutterCalculator.CalculateVelocityGivenDischarge(Discharge, FlowArea);
                }
                else
                {
                    m_Velocity = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).VelocityField.GetValue(this.Id);
                }
                return m_Velocity;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).VelocityField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Splash-over velocity depends on GrateType and the clogging-reduced ActiveGrateLength,
        /// not on the full GrateLength.
        /// </summary>
        public double SplashOverVelocity
        {
            get
            {

                if (Double.IsNaN(m_SplashOverVelocity))
                {
                    SplashOverVelocity = m_SplashOverVelocity = m_GrateInletOnGradeCalculator.CalculateSplashOverVelocity(GrateType, ActiveGrateLength);
                }
                else
                {
                    m_SplashOverVelocity = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).SplashOverVelocityField.GetValue(this.Id);
                }
                return m_SplashOverVelocity;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).SplashOverVelocityField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Compares the gutter Velocity with SplashOverVelocity to get the frontal flow factor that
        /// the grate-only Efficiency uses.
        /// </summary>
        public double FrontalFlowFactor
        {
            get
            {

                if (Double.IsNaN(m_FrontalFlowFactor))
                {
                    FrontalFlowFactor = m_FrontalFlowFactor = m_GrateInletOnGradeCalculator.CalculateFrontalFlowRatio(Velocity, SplashOverVelocity);
                }
                else
                {
                    m_FrontalFlowFactor = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).FrontalFlowFactorField.GetValue(this.Id);
                }
                return m_FrontalFlowFactor;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).FrontalFlowFactorField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// The side flow factor uses Velocity, RoadCrossSlope and ActiveGrateLength, so clogging
        /// also reduces the side interception.
        /// </summary>
        public double SideFlowFactor
        {
            get
            {

                if (Double.IsNaN(m_SideFlowFactor))
                {
                    SideFlowFactor = m_SideFlowFactor = m_GrateInletOnGradeCalculator.CalculateSideFlowRatio(Velocity, RoadCrossSlope, ActiveGrateLength);
                }
                else
                {
                    m_SideFlowFactor = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).SideFlowFactorField.GetValue(this.Id);
                }
                return m_SideFlowFactor;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).SideFlowFactorField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// The share of gutter flow passing over the grate width is found from the section geometry
        /// together with Spread and Depth.
        /// </summary>
        public double GrateFlowRatio
        {
            get
            {

                if (Double.IsNaN(m_GrateFlowRatio))
                {
                    GrateFlowRatio = m_GrateFlowRatio = m_GrateInletOnGradeCalculator.CalculateGrateFlowRatio(GrateWidth,
                        GutterWidth, LocalDepressionWidth,
                        GutterCrossSlope, RoadCrossSlope,
                        Spread, Depth);
                }
                else
                {
                    m_GrateFlowRatio = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateFlowRatioField.GetValue(this.Id);
                }
                return m_GrateFlowRatio;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateFlowRatioField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Combines gutter geometry, both depressions and Spread into one equivalent slope.
        /// TotalInterceptionLength and the equal-length calculation both take it as input.
        /// </summary>
        public double EquivalentCrossSlope
        {
            get
            {

                if (Double.IsNaN(m_EquivalentCrossSlope))
                {
                    EquivalentCrossSlope = m_EquivalentCrossSlope = m_CurbInletOnGradeCalculator.CalculateEquivalentCrossSlope(GutterWidth, RoadCrossSlope, GutterCrossSlope, GutterDepression, LocalDepression, LocalDepressionWidth, Spread);
                }
                else
                {
                    m_EquivalentCrossSlope = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).EquivalentCrossSlopeField.GetValue(this.Id);
                }
                return m_EquivalentCrossSlope;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).EquivalentCrossSlopeField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Active grate length is GrateLength reduced by the Clogging fraction, so an invalid
        /// Clogging or a non-positive GrateLength surfaces here.
        /// </summary>
        public double ActiveGrateLength
        {
            get
            {

                if (Double.IsNaN(m_ActiveGrateLength))
                {
                    ActiveGrateLength = m_ActiveGrateLength = m_GrateInletOnGradeCalculator.CalculateActiveGrateLength(GrateLength, Clogging);
                }
                else
                {
                    m_ActiveGrateLength = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).ActiveGrateLengthField.GetValue(this.Id);
                }
                return m_ActiveGrateLength;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).ActiveGrateLengthField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Length factor measures how much curb opening remains past the active grate relative to
        /// the length needed to intercept all flow.
        /// </summary>
        public double LengthFactor
        {
            get
            {

                if (Double.IsNaN(m_LengthFactor))
                {
                    // Only the curb opening downstream of the active grate counts. For example, a
                    // curb length of 3 with an active grate length of 2 gives 1; a curb length of
                    // 1 with 1.5 would give -0.5 and is clamped to 0.
                    double retainedLength = CurbOpeningLength - ActiveGrateLength;
                    if (retainedLength < 0)
                    {
                        retainedLength = 0;
                    }
                    LengthFactor = m_LengthFactor = m_CombinationInletOnGradeCalculator.CalculateLengthFactor(retainedLength, TotalInterceptionLength);
                }
                else
                {
                    m_LengthFactor = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).LengthFactorField.GetValue(this.Id);
                }
                return m_LengthFactor;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).LengthFactorField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Total interception length is the curb length needed to capture all flow, computed from
        /// Discharge, Slope, roughness and EquivalentCrossSlope. LengthFactor and the curb and
        /// combination flow calculations consume it.
        /// </summary>
        public double TotalInterceptionLength
        {
            get
            {

                if (Double.IsNaN(m_TotalInterceptionLength))
                {

                    TotalInterceptionLength = m_TotalInterceptionLength = m_CurbInletOnGradeCalculator.CalculateTotalInterceptionLength(Discharge, Slope,
                                                                                    RoughnessCoefficient, EquivalentCrossSlope);
                }
                else
                {
                    m_TotalInterceptionLength = (double)((CombinationInletOnGradeWorksheetElementManager)this.Manager).TotalInterceptionLengthField.GetValue(this.Id);
                }
                return m_TotalInterceptionLength;
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).TotalInterceptionLengthField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Rating table rows are held in a collection field of the manager. Each row stores the
        /// FieldID, Minimum, Maximum and Increment columns.
        /// </summary>
        public override System.Collections.ArrayList RatingTableSetupCollection
        {
            get
            {
                // The list is rebuilt from storage on every read, so it always reflects the stored
                // rows rather than any earlier in-memory changes.
                m_RatingTableSetupCollection.Clear();
                ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)((CombinationInletOnGradeWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);
                for (int i = 0; i < collectionFieldListManager.Count; i++)
                {
                    Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement ratingTableCollection = new Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement();
                    // Each stored column value is cast to double, so the row columns must hold
                    // doubles or the cast throws.
                    ratingTableCollection.FieldID = (double)collectionFieldListManager.Field("FieldID").GetValue(i);
                    ratingTableCollection.Minimum = (double)collectionFieldListManager.Field("Minimum").GetValue(i);
                    ratingTableCollection.Maximum = (double)collectionFieldListManager.Field("Maximum").GetValue(i);
                    ratingTableCollection.Increment = (double)collectionFieldListManager.Field("Increment").GetValue(i);
                    m_RatingTableSetupCollection.Add(ratingTableCollection);
                }
                return m_RatingTableSetupCollection;
            }
            set
            {
                // These are the temporary settings. Once the input has been set by the user,
                // we store those values in the database so that they persist.
                m_RatingTableSetupCollection = value;
                // The stored rows are replaced wholesale: every existing row is removed before the
                // new list is written. Assigning an empty list leaves zero rows.
                ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)((CombinationInletOnGradeWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);
                while (collectionFieldListManager.Count != 0)
                {
                    // Row 0 is deleted repeatedly until the count reaches zero, which avoids
                    // indexes shifting under a forward loop.
                    collectionFieldListManager.Delete(0);
                }
                IEditField fieldIdField = (IEditField)collectionFieldListManager.Field("FieldID");
                IEditField minimumField = (IEditField)collectionFieldListManager.Field("Minimum");
                IEditField maximumField = (IEditField)collectionFieldListManager.Field("Maximum");
                IEditField incrementField = (IEditField)collectionFieldListManager.Field("Increment");
                // Every item must be a RatingTableSetupElement, since each is cast before its four
                // values are written; any other type throws InvalidCastException partway through,
                // after the old rows are already gone.
                for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    // Add returns the new row's index, and that index is used to write each column
                    // of that row.
                    int newRow = collectionFieldListManager.Add();
                    fieldIdField.SetValue(newRow, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    minimumField.SetValue(newRow, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    maximumField.SetValue(newRow, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    incrementField.SetValue(newRow, ((Syrofen.FlowMaster.Domain.RatingElements.RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).RatingTableSetupField.SetValue(this.Id, collectionFieldListManager);
            }
        }


        /// <summary>
        /// The friction method is fixed for this worksheet: whatever is assigned, the stored value
        /// becomes Mannings.
        /// </summary>
        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                return m_SelectedFrictionMethod;
            }
            set
            {
                // The incoming value is ignored; only Mannings is ever stored.
                m_SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
            }
        }


        /// <summary>
        /// Chooses whether results come from the grate and curb together, the grate only or the
        /// curb only. It is read fresh from the manager each time, with no cache.
        /// </summary>
        public Syrofen.Hydraulics.InletElements.CombinationCalculationOption CombinationCalculationOption
        {
            get
            {

                return (Syrofen.Hydraulics.InletElements.CombinationCalculationOption)((CombinationInletOnGradeWorksheetElementManager)this.Manager).CombinationCalculationOptionField.GetValue(this.Id);
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).CombinationCalculationOptionField.SetValue(this.Id, value);
            }
        }


        /// <summary>
        /// Passed through to the grate and combination calculators and read directly from the
        /// manager on each access.
        /// </summary>
        public GrateFlowOption GrateFlowOption
        {
            get
            {

                return (GrateFlowOption)((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateFlowOptionField.GetValue(this.Id);
            }
            set
            {
                ((CombinationInletOnGradeWorksheetElementManager)this.Manager).GrateFlowOptionField.SetValue(this.Id, value);
            }
        }

        #endregion

        /// <summary>
        /// New worksheets of this kind solve for Efficiency, so GrateLength and CurbOpeningLength
        /// are treated as inputs unless the solve-for mode is changed.
        /// </summary>
        protected override WorksheetSolveFor DefaultworksheetSolveFor
        {
            get { return WorksheetSolveFor.Efficiency; }
        }

    }
}
