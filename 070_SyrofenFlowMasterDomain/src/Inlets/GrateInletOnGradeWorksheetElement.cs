/*
 * Holds the inputs and results of a grate inlet on grade worksheet and computes the results on
 * demand. Every double property caches its value in a field that starts as NaN. On the first read
 * the property either loads the value from the matching field of the element's manager by Id, or
 * computes it with the grate inlet or gutter section calculator from other properties. Setters
 * write both the cache and the manager field, so reading one result pulls its whole dependency
 * chain and stores each link. WorksheetSolveFor decides whether Efficiency or GrateLength is
 * computed or loaded, and Solve reads every result so that each one gets computed and stored.
 * Rating table setup rows are copied between an ArrayList and the manager's collection field.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.InletElements;

using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain.Inlets
{
    /// <summary>
    /// <c>GrateInletOnGradeWorksheetElement</c> class represents the 
    /// Grate inlet on grade worksheet data element.
    /// This class has a <c>GrateInletOnGrade</c> calculator member variable to calculate depths, 
    /// flows and other hydraulic parameters.
    /// </summary>
    public class GrateInletOnGradeWorksheetElement : WorksheetElement
    {
        /// <summary>Contains value of total discharge.</summary>
        private double m_Discharge = double.NaN;

        /// <summary>Contains value of longitudinal slope of the gutter.</summary>
        private double m_Slope = double.NaN;

        /// <summary>Contains value of gutter width.</summary>
        private double m_GutterWidth = double.NaN;

        /// <summary>Contains value of gutter cross slope.</summary>
        private double m_GutterCrossSlope = double.NaN;

        /// <summary>Contains value of road cross slope.</summary>
        private double m_RoadCrossSlope = double.NaN;
        
        /// <summary>Contains value of roughness. coefficient</summary>
        private double m_RoughnessCoefficient = double.NaN;

        /// <summary>Contains value of grate efficiency.</summary>
        private double m_Efficiency = double.NaN;
        
        /// <summary>Contains value of grate width.</summary>
        private double m_GrateWidth = double.NaN;

        /// <summary>Contains value of grate length.</summary>
        private double m_GrateLength = double.NaN;

        /// <summary>Contains value of percent of clogging on grate.</summary>
        private double m_Clogging = double.NaN;

        /// <summary>Contains value of intercepted flow.</summary>
        private double m_InterceptedFlow = double.NaN;

        /// <summary>Contains value of bypass flow.</summary>
        private double m_BypassFlow = double.NaN;

        /// <summary>Contains value of water spread.</summary>
        private double m_Spread = double.NaN;

        /// <summary>Contains value of water depth.</summary>
        private double m_Depth = double.NaN;

        /// <summary>Contains value of flow area.</summary>
        private double m_FlowArea = double.NaN;

        /// <summary>Contains value of depression in the gutter.</summary>
        private double m_GutterDepression = double.NaN;

        /// <summary>Contains value of total depression.</summary>
        private double m_TotalDepression = double.NaN;

        /// <summary>Contains value of velocity.</summary>
        private double m_Velocity = double.NaN;

        /// <summary>Contains value of splash over velocity.</summary>
        private double m_SplashOverVelocity = double.NaN;

        /// <summary>Contains value of ratio of frontal flow on grate.</summary>
        private double m_FrontalFlowFactor = double.NaN;

        /// <summary>Contains value of ratio of side flow on grate.</summary>
        private double m_SideFlowFactor = double.NaN;

        /// <summary>Contains value of grate flow ratio.</summary>
        private double m_GrateFlowRatio = double.NaN;

        /// <summary>Contains value of active grate lenght.</summary>
        private double m_ActiveGrateLength = double.NaN;

        /// <summary>Contains the rating table setup elements.</summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();

        /// <summary>
        /// Member <c>GrateInletOnGrade</c> calculator is used to perform all hydraulic calculations.
        /// </summary>
        GrateInletOnGrade m_GrateInletOnGradeCalculator = new GrateInletOnGrade();

        /// <summary>
        /// Member <c>ConventionalGutterSection</c> calculator is used to mainly calculate 
        /// spread, velocity and other outputs for the uniform gutter flow.
        /// </summary>
        ConventionalGutterSection m_GutterSectionCalculator = new ConventionalGutterSection();

        /// <summary>
        /// Initializes a new <c>GrateInletOnGradeWorksheetElement</c> instance.
        /// </summary>
        /// <param name="id">Element id.</param>
        /// <param name="manager">Hydraulic element manager.</param>
        /// <param name="dataBroker">Database broker.</param>        
        public GrateInletOnGradeWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
            : base(id, manager, dataBroker) { }

        /// <summary>
        /// Calculates all hydrualic parameters that needs to be calculated.
        /// Hydraulic parameter calculated here depends on the solve for option.
        /// For example, if Length is calculated user specified Length will 
        /// not be used in any calculations. If calculated Length does not 
        /// make any sense, warning message will be displayed.
        /// </summary>
        public override void Solve()
        {
            // Each read goes through a lazy getter, so this sequence forces every result to be
            // computed and written back to the manager through the setters; the value left in val
            // is discarded. Efficiency and GrateLength, read first, are the two properties whose
            // source depends on WorksheetSolveFor. An exception from a validating getter, such as
            // Clogging or GrateWidth, leaves Solve at that point, so the results later in this
            // list stay uncomputed.
            double val = Efficiency;
            val = GrateLength;
            val = InterceptedFlow;
            val = BypassFlow;
            val = Spread;
            val = Depth;
            val = FlowArea;
            val = GutterDepression;
            val = TotalDepression;
            val = Velocity;
            val = SplashOverVelocity;
            val = FrontalFlowFactor;
            val = SideFlowFactor;
            val = GrateFlowRatio;
            val = ActiveGrateLength;

            // The length is checked only after all results exist. A length above 4.5, whether
            // computed or loaded, assigns a warning to CalculationMessages and does not stop the
            // solve; a length of exactly 4.5 gives no message.
            if (this.GrateLength > 4.5)
            {
                this.CalculationMessages = TextManager.Current["fmGrateLengthShouldBeReasonable"];
            }
        }

        /// <summary>
        /// Get and set discharge.
        /// </summary>
        public double Discharge
        {
            get
            {
                // NaN marks a value that has not been loaded yet. The stored object is unboxed as
                // a double, so the manager field must hold a boxed double or the cast throws. If
                // the stored value is itself NaN, every read goes back to the manager.
                if (double.IsNaN(this.m_Discharge))
                {
                    this.m_Discharge = (double)
                                      ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                      DischargeField.GetValue(this.Id);
                }
                return this.m_Discharge;
            }
            set
            {
                // The setter keeps the cache and the manager's stored value in step. Results
                // derived from Discharge that are already cached, such as Spread or Velocity, are
                // not cleared here and keep their old numbers.
                this.m_Discharge = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).DischargeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set slope.
        /// </summary>
        public double Slope
        {
            get
            {
                // Slope is only an input in this class: it feeds the gutter spread calculation and
                // is never computed here.
                if (double.IsNaN(this.m_Slope))
                {
                    this.m_Slope = (double)
                                   ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                   SlopeField.GetValue(this.Id);
                }
                return this.m_Slope;
            }
            set
            {
                this.m_Slope = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).SlopeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set Gutter width.
        /// </summary>
        public double GutterWidth
        {
            get
            {
                // GutterWidth is read by most geometric results and by the GrateWidth check, so it
                // is loaded once and the cached value is then shared by all of them.
                if (double.IsNaN(this.m_GutterWidth))
                {
                    this.m_GutterWidth = (double)
                                         ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                         GutterWidthField.GetValue(this.Id);
                }
                return this.m_GutterWidth;
            }
            set
            {
                this.m_GutterWidth = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).GutterWidthField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set Gutter cross slope.
        /// </summary>
        public double GutterCrossSlope
        {
            get
            {
                // Gutter cross slope and road cross slope are passed together to the Spread,
                // Depth, FlowArea and GutterDepression calculations, so both must load for any of
                // those to be computed.
                if (double.IsNaN(this.m_GutterCrossSlope))
                {
                    this.m_GutterCrossSlope = (double)
                                              ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                              GutterCrossSlopeField.GetValue(this.Id);
                }
                return this.m_GutterCrossSlope;
            }
            set
            {
                this.m_GutterCrossSlope = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).GutterCrossSlopeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set Road cross slope.
        /// </summary>
        public double RoadCrossSlope
        {
            get
            {
                if (double.IsNaN(m_RoadCrossSlope))
                {
                    m_RoadCrossSlope = (double)
                                       ((GrateInletOnGradeWorksheetElementManager)
                                       this.Manager).RoadCrossSlopeField.GetValue(this.Id);
                }
                return m_RoadCrossSlope;
            }
            set
            {
                this.m_RoadCrossSlope = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).RoadCrossSlopeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set Roughness coefficient.
        /// </summary>
        public double RoughnessCoefficient
        {
            get
            {
                // The roughness coefficient is used only by the Spread calculation.
                if (double.IsNaN(this.m_RoughnessCoefficient))
                {
                    this.m_RoughnessCoefficient = (double)
                                                  ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                                  RoughnessCoefficientField.GetValue(this.Id);
                }
                return this.m_RoughnessCoefficient;
            }
            set
            {
                this.m_RoughnessCoefficient = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).RoughnessCoefficientField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set grate efficiency.
        /// </summary>
        public double Efficiency
        {
            get
            {
                if (double.IsNaN(this.m_Efficiency))
                {
                    // When solving for Efficiency, this read pulls FrontalFlowFactor,
                    // SideFlowFactor and GrateFlowRatio. Those reach Velocity, SplashOverVelocity
                    // and ActiveGrateLength, which then read GrateLength from the manager, because
                    // in this case GrateLength is not the solve-for target.
                    if (this.WorksheetSolveFor == WorksheetSolveFor.Efficiency)
                    {
                        // Assigning through the property setter stores the computed efficiency in
                        // the manager as well as in the cache. The loaded branch below fills only
                        // the cache.
                        this.Efficiency = this.m_GrateInletOnGradeCalculator.CalculateEfficiency(FrontalFlowFactor, SideFlowFactor, GrateFlowRatio, this.GrateFlowOption);
                    }

                    else
                    {
                        this.m_Efficiency = (double)
                                            ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                            EfficiencyField.GetValue(this.Id);
                    }
                }
                return this.m_Efficiency;
            }
            set
            {
                this.m_Efficiency = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).EfficiencyField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set grate width.
        /// </summary>
        public double GrateWidth
        {
            get
            {
                if (double.IsNaN(this.m_GrateWidth))
                {
                    // The grate width is loaded once, then compared with the gutter width before
                    // it stays in the cache.
                    this.m_GrateWidth = (double)
                                        ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                        GrateWidthField.GetValue(this.Id);

                    // The check runs only when the gutter width is positive. So a gutter width of
                    // zero or less lets any grate width through. It reads the width from the
                    // cached field.
                    if (this.m_GrateWidth > this.GutterWidth && this.GutterWidth > 0.0)
                    {
                        // Resetting the field to NaN before throwing keeps the rejected width out
                        // of the cache. The next read then loads and checks it again instead of
                        // returning it.
                        this.m_GrateWidth = double.NaN;
                        throw new Exception(TextManager.Current["fmGrateWidthExceedsSectionWidth"]);
                    }
                }
                return this.m_GrateWidth;
            }
            set
            {
                this.m_GrateWidth = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).GrateWidthField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set grate length.
        /// </summary>
        public double GrateLength
        {
            get
            {
                if (double.IsNaN(this.m_GrateLength))
                {
                    // When solving for GrateLength, the length is computed from the loaded
                    // Efficiency, Clogging, GrateFlowRatio, Velocity and the widths and slopes.
                    // None of these reads ActiveGrateLength or the flow factors, so computing the
                    // length never loops back into GrateLength.
                    if (this.WorksheetSolveFor == WorksheetSolveFor.GrateLength)
                    {
                        // The result goes through the setter, so the computed length is stored in
                        // the manager. Later reads, including ActiveGrateLength and the length
                        // check in Solve, use this number.
                        this.GrateLength = this.m_GrateInletOnGradeCalculator.CalculateLength(CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow,
                                                                                         this.Efficiency, 
                                                                                         this.Clogging, GrateFlowRatio, 
                                                                                         this.RoadCrossSlope,
                                                                                         this.GutterCrossSlope,
                                                                                         this.Velocity,
                                                                                         GrateType,
                                                                                         GrateFlowOption, 
                                                                                         this.GrateWidth,
                                                                                         this.GutterWidth);
                    }

                    else
                    {
                        // For any other solve-for option, the user's stored length is loaded into
                        // the cache without being written back.
                        this.m_GrateLength = (double)
                                             ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                             GrateLengthField.GetValue(this.Id);
                    }
                }
                return this.m_GrateLength;
            }
            set
            {
                this.m_GrateLength = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).GrateLengthField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set grate type.
        /// </summary>
        public GrateType GrateType
        {
            get
            {
                // The grate type is not cached. Each read unboxes the manager's current value, so
                // a change is seen at once, but results already computed from the old type stay
                // cached.
                return (GrateType)
                                  ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                  GrateTypeField.GetValue(this.Id);
            }
            set
            {
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).GrateTypeField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set clogging.
        /// </summary>
        public double Clogging
        {
            get
            {
                if (double.IsNaN(this.m_Clogging))
                {
                    // Clogging is loaded and validated once; after a valid value is cached, later
                    // reads skip the range check.
                    this.m_Clogging = (double)
                                       ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                       CloggingField.GetValue(this.Id);

                    // The value is treated as a fraction in the range 0 to just under 1. For
                    // example, 0.25 is accepted, while 1.0 or -0.1 resets the cache to NaN and
                    // throws, so the next read loads and checks the stored value again.
                    if (this.m_Clogging >= 1.0 || this.m_Clogging < 0.0)
                    {
                        this.m_Clogging = double.NaN;
                        throw new Exception(TextManager.Current["fmCloggingPercentageMustBeBetween0And100"]);
                    }
                }
                return m_Clogging;
            }
            set
            {
                this.m_Clogging = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).CloggingField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set intercepted flow.
        /// </summary>
        public double InterceptedFlow
        {
            get
            {
                if (double.IsNaN(this.m_InterceptedFlow))
                {
                    // Efficiency is either computed or loaded, depending on WorksheetSolveFor, and
                    // the calculator combines it with Discharge. Reading InterceptedFlow before
                    // Efficiency works, because this call pulls Efficiency in.
                    this.InterceptedFlow = this.m_GrateInletOnGradeCalculator.CalculateInterceptedFlow(this.Efficiency, this.Discharge);
                }
                return m_InterceptedFlow;
            }
            set
            {
                this.m_InterceptedFlow = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).InterceptedFlowField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set bypass flow.
        /// </summary>
        public double BypassFlow
        {
            get
            {
                if (double.IsNaN(this.m_BypassFlow))
                {
                    // Bypass flow depends on InterceptedFlow, so this read also triggers the
                    // intercepted flow calculation if that has not run yet.
                    this.BypassFlow = this.m_GrateInletOnGradeCalculator.CalculateBypassFlow(this.Discharge, this.InterceptedFlow);
                }
                return this.m_BypassFlow;
            }
            set
            {
                this.m_BypassFlow = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).BypassFlowField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set spread.
        /// </summary>
        public double Spread
        {
            get
            {
                if (double.IsNaN(this.m_Spread))
                {
                    // Spread is the root of the gutter geometry chain: Depth, FlowArea, Velocity
                    // and GrateFlowRatio all read it. It needs six inputs loaded from the manager,
                    // so a failure loading any of them surfaces here.
                    this.Spread = this.m_GutterSectionCalculator.CalculateSpread(this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope, this.RoughnessCoefficient, this.Discharge, this.Slope);
                }
                return m_Spread;
            }
            set
            {
                this.m_Spread = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).SpreadField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set depth.
        /// </summary>
        public double Depth
        {
            get
            {
                if (double.IsNaN(this.m_Depth))
                {
                    // Depth is derived from Spread and the gutter geometry, so reading Depth first
                    // computes Spread.
                    this.Depth = this.m_GutterSectionCalculator.CalculateGutterDepth(this.Spread, this.GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope);
                }
                return m_Depth;
            }
            set
            {
                this.m_Depth = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).DepthField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set flow area.
        /// </summary>
        public double FlowArea
        {
            get
            {
                if (double.IsNaN(this.m_FlowArea))
                {
                    // Flow area needs both Depth and Spread; reading it on a fresh instance
                    // computes Spread, then Depth, then the area.
                    this.FlowArea = this.m_GutterSectionCalculator.CalculateFlowArea(this.Depth, this.Spread, GutterWidth, this.RoadCrossSlope, this.GutterCrossSlope);
                }
                return m_FlowArea;
            }
            set
            {
                this.m_FlowArea = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).FlowAreaField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set gutter depression.
        /// </summary>
        public double GutterDepression
        {
            get
            {
                if (double.IsNaN(this.m_GutterDepression))
                {
                    // Gutter depression comes only from the two cross slopes and the gutter width,
                    // so it does not depend on discharge.
                    this.GutterDepression = this.m_GutterSectionCalculator.CalculateGutterDepression(this.GutterCrossSlope, this.RoadCrossSlope, this.GutterWidth);
                }
                return m_GutterDepression;
            }
            set
            {
                this.m_GutterDepression = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).GutterDepressionField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set total depression.
        /// The local depression is taken as 0.0.
        /// </summary>
        public double TotalDepression
        {
            get
            {
                if (double.IsNaN(this.m_TotalDepression))
                {
                    // Only GutterDepression varies in this call, so the total depression follows
                    // the gutter geometry alone.
                    this.TotalDepression = this.m_GrateInletOnGradeCalculator.CalculateTotalDepression(0.0, GutterDepression);
                }
                return m_TotalDepression;
            }
            set
            {
                this.m_TotalDepression = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).TotalDepressionField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set Velocity.
        /// </summary>
        public double Velocity
        {
            get
            {
                if (double.IsNaN(this.m_Velocity))
                {
                    // The velocity is found from Discharge and FlowArea. On a fresh instance this
                    // read runs the chain Spread, then Depth, then FlowArea, and it caches and
                    // stores each value on the way.
                    this.Velocity = this.m_GutterSectionCalculator.CalculateVelocityGivenDischarge(this.Discharge, this.FlowArea);
                }
                return m_Velocity;
            }
            set
            {
                this.m_Velocity = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).VelocityField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set SplashOverVelocity.
        /// </summary>
        public double SplashOverVelocity
        {
            get
            {
                if (double.IsNaN(this.m_SplashOverVelocity))
                {
                    // Splash-over velocity reads ActiveGrateLength, so it throws when the grate
                    // length is zero or less. It also follows whichever branch GrateLength takes
                    // under the current solve-for option.
                    this.SplashOverVelocity = this.m_GrateInletOnGradeCalculator.CalculateSplashOverVelocity(this.GrateType, this.ActiveGrateLength);
                }
                return m_SplashOverVelocity;
            }
            set
            {
                this.m_SplashOverVelocity = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).SplashOverVelocityField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set FrontalFlowFactor.
        /// </summary>
        public double FrontalFlowFactor
        {
            get
            {
                if (double.IsNaN(this.m_FrontalFlowFactor))
                {
                    // The frontal flow ratio compares the gutter velocity with the splash-over
                    // velocity, so it pulls both the gutter chain and the grate length chain.
                    this.FrontalFlowFactor = this.m_GrateInletOnGradeCalculator.CalculateFrontalFlowRatio(this.Velocity, this.SplashOverVelocity);
                }
                return m_FrontalFlowFactor;
            }
            set
            {
                this.m_FrontalFlowFactor = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).FrontalFlowFactorField.SetValue(this.Id, value);
            }
        }
        /// <summary>
        /// Get and set SideFlowFactor.
        /// </summary>
        public double SideFlowFactor
        {
            get
            {
                if (double.IsNaN(this.m_SideFlowFactor))
                {
                    // The same calculation option is passed to CalculateLength, so the side flow
                    // here and a computed grate length use the same treatment of gutter cross
                    // slope. The active length, not the full grate length, is used.
                    this.SideFlowFactor = this.m_GrateInletOnGradeCalculator.CalculateSideFlowRatio(CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow, 
                                                                                                    this.Velocity, 
                                                                                                    this.RoadCrossSlope,
                                                                                                    this.GutterCrossSlope,
                                                                                                    this.ActiveGrateLength,
                                                                                                    this.GrateWidth, 
                                                                                                    this.GutterWidth);
                }
                return m_SideFlowFactor;
            }
            set
            {
                this.m_SideFlowFactor = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).SideFlowFactorField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set GrateFlowRatio.
        /// </summary>
        public double GrateFlowRatio
        {
            get
            {
                if (double.IsNaN(this.m_GrateFlowRatio))
                {
                    // Spread and Depth are passed together with the grate and gutter widths, so
                    // this ratio reads the whole gutter geometry chain and can throw the
                    // GrateWidth exception.
                    this.GrateFlowRatio = this.m_GrateInletOnGradeCalculator.CalculateGrateFlowRatio(this.GrateWidth,
                                                                                                     this.GutterWidth,
                                                                                                     0.0,
                                                                                                     this.GutterCrossSlope,
                                                                                                     this.RoadCrossSlope,
                                                                                                     this.Spread,
                                                                                                     this.Depth);
                }
                return this.m_GrateFlowRatio;
            }
            set
            {
                this.m_GrateFlowRatio = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).GrateFlowRatioField.SetValue(this.Id, value);
            }
        }

        /// <summary>
        /// Get and set active grate length.
        /// </summary>
        public double ActiveGrateLength
        {
            get
            {
                // This check runs on every read, before the cache test, so even a cached active
                // length is not returned while GrateLength is zero or less. A NaN length passes
                // the check, because comparisons with NaN are false.
                if (this.GrateLength <= 0.0)
                {
                    throw new Exception(TextManager.Current["fmGrateLengthMustBeGreaterThanZero"]);
                }

                if (double.IsNaN(this.m_ActiveGrateLength))
                {
                    // The active length comes from GrateLength and Clogging, so the clogging range
                    // check can also throw from here.
                    this.ActiveGrateLength = this.m_GrateInletOnGradeCalculator.CalculateActiveGrateLength(GrateLength, this.Clogging);

                }
                return m_ActiveGrateLength;
            }
            set
            {
                this.m_ActiveGrateLength = value;
                ((GrateInletOnGradeWorksheetElementManager)this.Manager).ActiveGrateLengthField.SetValue(this.Id, value);
            }
        }
 
        /// <summary>
        /// Get GrateFlowOption.
        /// </summary>
        public GrateFlowOption GrateFlowOption
        {
            get
            {
                // The stored value is unboxed as an int and then converted to the enum, so the
                // manager field must hold a boxed int. There is no setter and no cache, so each
                // read returns the manager's current option.
                return (GrateFlowOption)(int)
                                        ((GrateInletOnGradeWorksheetElementManager)this.Manager).
                                        GrateFlowOptionField.GetValue(this.Id);
            }
        }

        /// <summary>
        /// Get and set SelectedFrictionMethod.
        /// GrateInletOnGradeWorksheet always uses Mannings Friction Method.
        /// </summary>
        public override SelectedFrictionMethod SelectedFrictionMethod
        {

            get
            {
                // The getter always returns Mannings and the setter body is empty, so any method
                // assigned to this property is dropped.
                return SelectedFrictionMethod.Mannings;
            }
            set { }
        }

        /// <summary>
        /// Get and set rating table setup collection.
        /// </summary>
        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                // The cached list is cleared and rebuilt from the manager on every read. The same
                // ArrayList instance is returned each time, so any change a caller makes to it is
                // lost at the next read.
                m_RatingTableSetupCollection.Clear();

                // The manager field holds a collection list with named columns, and each row i
                // becomes one RatingTableSetupElement.
                ICollectionFieldListManager list = (ICollectionFieldListManager)
                                                   (((GrateInletOnGradeWorksheetElementManager)
                                                   this.Manager).RatingTableSetupField).
                                                   GetValue(this.Id);

                for (int i = 0; i < list.Count; i++)
                {
                    RatingTableSetupElement e = new RatingTableSetupElement();
                    // Every column, FieldID included, is unboxed as a double, so the stored cells
                    // must be boxed doubles.
                    e.FieldID = (double)list.Field("FieldID").GetValue(i);
                    e.Minimum = (double)list.Field("Minimum").GetValue(i);
                    e.Maximum = (double)list.Field("Maximum").GetValue(i);
                    e.Increment = (double)list.Field("Increment").GetValue(i);

                    m_RatingTableSetupCollection.Add(e);
                }

                return m_RatingTableSetupCollection;
            }
            set
            {
                // The caller's list becomes the cached collection, so a later read of this
                // property clears and refills that same object.
                m_RatingTableSetupCollection = value;

                ICollectionFieldListManager list = (ICollectionFieldListManager)
                    (((GrateInletOnGradeWorksheetElementManager)
                    this.Manager).RatingTableSetupField).
                    GetValue(this.Id);

                // Row 0 is deleted until the count reaches zero, which empties the stored list. If
                // an empty collection is passed in, the stored list ends with no rows.
                while (list.Count != 0)
                {
                    list.Delete(0);
                }

                // The column handles are fetched once and reused for every new row. The casts
                // require these columns to be editable fields.
                IEditField fID = (IEditField)list.Field("FieldID");
                IEditField fMin = (IEditField)list.Field("Minimum");
                IEditField fMax = (IEditField)list.Field("Maximum");
                IEditField fInc = (IEditField)list.Field("Increment");

                for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    // Add returns the index of the new row, and each column write uses that index.
                    // Rows are appended in the order of the collection.
                    int index = list.Add();
                    fID.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    fMin.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    fMax.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    fInc.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }

                ((GrateInletOnGradeWorksheetElementManager)this.Manager).RatingTableSetupField.SetValue(this.Id, list);
            }
        }

        /// <summary>
        /// Gets WorksheetSolveFor.
        /// Solve for Efficiency wil be used as the default
        /// WorksheetSolveFor if no solve for data is saved in the
        /// database.
        /// </summary>
        protected override WorksheetSolveFor DefaultworksheetSolveFor
        {
            get
            {
                //Efficiency WSSolveFor will be used if no 
                //SolveFor data is in DB.
                return WorksheetSolveFor.Efficiency;
            }
        }
    }
}
