/*
 * Computes the uniform-flow and gradually varied flow results for a circular pipe worksheet and
 * stores them in per-element fields of a CircularWorksheetElementManager, keyed by Id. Most
 * results are lazily evaluated properties. A NaN backing field means the value is not yet known.
 * The getter then either solves for it through CircularSection, when WorksheetSolveFor names it as
 * the unknown, or reads the user's input from the manager, and in both cases writes it back
 * through its setter. Getters call one another, so reading any result pulls in its inputs on
 * demand. Solve walks them in an order that lets the profile results find the subreach that
 * ProfilePoints builds with a DirectStepProfileCalculator.
 */
using System;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;

using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Hydraulics.UniformFlowSections;

using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.FlowMaster.Domain
{
    #region CircularWorksheetElement Class
    
	/// <summary>
	/// A worksheet element representing a circular channel cross section.
	/// </summary>
	public class CircularWorksheetElement : LinkWorksheetElement 
	{
        /// <summary>
        /// Set only when ProfilePoints builds the profile; IsZone3Profile reads ProfilePoints
        /// first, so this flag is filled before it is returned.
        /// </summary>
        private bool m_IsZone3Profile;
        /// <summary>
        /// NaN marks each of these backing fields as not yet computed or read; a getter fills it
        /// once and keeps returning the cached value. Setters write only to the manager, so
        /// assigning a property does not change its cached backing value.
        /// </summary>
        private double m_Depth = Double.NaN;
        private double m_Discharge = Double.NaN;
        private double m_Roughness = Double.NaN;
        private double m_ChannelSlope = Double.NaN;
        private double m_Diameter = Double.NaN;
        private double m_KinematicViscosity = Double.NaN;
        private double m_FlowArea = Double.NaN;
        
        private double m_WettedPerimeter = Double.NaN;
        private double m_HydraulicRadius = Double.NaN;
        private double m_TopWidth = Double.NaN;
        private double m_CriticalDepth = Double.NaN;
        private double m_PercentFull = Double.NaN;
        private double m_CriticalSlope = Double.NaN;
        private double m_Velocity = Double.NaN;
        private double m_VelocityHead = Double.NaN;
        private double m_SpecificEnergy = Double.NaN;
        private double m_FroudNumber = Double.NaN;
        private double m_MaximumDischarge = Double.NaN;
        private double m_DischargeFull = Double.NaN;
        private double m_SlopeFull = Double.NaN;
        private double m_FrictionFactor = Double.NaN;
        private double m_ReynoldsNumber = Double.NaN;
        private double m_DownstreamDepth = Double.NaN;
        private double m_UpstreamDepth = Double.NaN;
        /// <summary>
        /// An empty list means the profile has not been built yet; ProfilePoints replaces this list
        /// with the calculator's result.
        /// </summary>
        private ArrayList m_ProfilePoints = new ArrayList();
        /// <summary>
        /// Null until ProfilePoints has run; it then holds the station collection taken from the
        /// calculator.
        /// </summary>
        private ArrayList m_GVFProfileStationCollection;
        private double m_ProfileHeadloss = Double.NaN;
        private double m_DownstreamVelocity = Double.NaN;
        private double m_UpstreamVelocity = Double.NaN;
        private double m_ConjugateNormalDepth = Double.NaN;
        /// <summary>
        /// Built by ProfilePoints. The headloss and end-velocity getters pass it to the calculator,
        /// so they rely on ProfilePoints having run first.
        /// </summary>
        private CircularGraduallyVariedFlowSubreach m_SubReach; 
        /// <summary>
        /// One calculator serves every profile result; ProfileDescription and the station
        /// collection are read from it right after the points are calculated, so they describe the
        /// latest run.
        /// </summary>
        private DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();
        /// <summary>
        /// All circular-section geometry and flow formulas used by the getters go through this
        /// instance.
        /// </summary>
        private CircularSection m_CircularSection = new CircularSection();

        /// <summary>
        /// The same list instance is cleared and refilled on each get of
        /// RatingTableSetupCollection; a set replaces it with the caller's list.
        /// </summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();

		#region Constructors

        /// <summary>
        /// Passes the id, manager and data broker to the base class; the properties below cast
        /// Manager to CircularWorksheetElementManager and read or write their fields by Id.
        /// </summary>
        public CircularWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
            : base(id, manager, dataBroker)
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Reading each result property makes it compute its value and write it to the manager's
        /// field. That is why the values are read and then thrown away. Each getter pulls in the
        /// values it depends on. The profile points are read before the profile results that rest on them.
        /// base.Solve runs first, before any of these reads.
        /// </summary>
        public override void Solve()
        {
            base.Solve();

            //Call the properties to get the default variables to be solved and then get rid of them.
            SelectedFrictionMethod frictionMethod = SelectedFrictionMethod;
            // Geometry and uniform-flow results come first. Each read may call other getters:
            // FlowArea, for example, pulls in Diameter and Theta, and Theta pulls in NormalDepth.
            double flowArea = FlowArea;
            double velocity = Velocity;
            double velocityHead = VelocityHead;
            double wettedPerimeter = WettedPerimeter;
            double hydraulicRadius = HydraulicRadius;
            double topWidth = TopWidth;
            double specificEnergy = SpecificEnergy;
            double criticalDepth = CriticalDepth;
            double criticalSlope = CriticalSlope;
            double froudeNumber = FroudeNumber;
            double maxDischarge = MaximumDischarge;
            double dischargeFull = DischargeFull;
            double slopeFull = SlopeFull;
            string flowType = FlowType;
            double frictionFactor = FrictionFactor;
            double reynoldsNumber = ReynoldsNumber;
            double percentFull = PercentFull;
            // Building the profile writes DownstreamDepth in the upstream-controlled case, so the
            // depth reads that follow see the computed value.
            ArrayList profilePoints = ProfilePoints;
            double upstreamDepth = UpstreamDepth;
            double downstreamDepth = DownstreamDepth;
            // Both ratios were written to the manager inside ProfilePoints; these reads only
            // return the stored values.
            double averageEndDepthOverRise = AverageEndDepthOverRise;
            double normalDepthOverRise = NormalDepthOverRise;
            double downstreamVelocity = DownstreamVelocity;
            double upstreamVelocity = UpstreamVelocity;
            // DownstreamVelocity, UpstreamVelocity and ProfileHeadloss hand m_SubReach to the
            // calculator, which ProfilePoints has set by this point; all three recompute on every
            // read.
            double profileHeadloss = ProfileHeadloss;
            string profileType = ProfileDescription;
            // ConjugateNormalDepth is recomputed on each read and written to the manager again
            // here; ProfilePoints has already read it once to build the subreach.
            double conjugateDepth = ConjugateNormalDepth;
        }
        #endregion
        
        #region Public Properties

        /// <summary>
        /// The roughness coefficient of the worksheet.
        /// </summary>
        public double RoughnessCoefficient
        {
            get
            {
                // Solved or read at most once while the cache stays non-NaN.
                if (Double.IsNaN(m_Roughness))
                {
                    // Roughness is the unknown. The checks below reject a zero or negative
                    // diameter, depth, discharge or slope, and a depth above the diameter, before
                    // solving. In FullFlowRoughness mode NormalDepth returns Diameter, so the
                    // depth checks pass for any positive diameter.
                    if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient || WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
                    {
                        if (Diameter <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDiameterMustBeGreaterThanZero"]);
                        }
                        if (NormalDepth <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }
                        if (NormalDepth > Diameter)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDepthMustBeLessThanOrEqualToDiameter"]);
                        }
                        if (Discharge <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        // Solves roughness from slope, velocity and hydraulic radius, with
                        // FrictionFactor passed as well; that factor is 0 for non-Darcy methods.
                        // In this mode Velocity takes its discharge-over-area branch, so it does
                        // not call back into roughness.
                        RoughnessCoefficient = m_Roughness = m_CircularSection.CalculateRoughnessCoefficient(ChannelSlope,
                            Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
                    }
                    else if (SelectedFrictionMethod == FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                        SelectedFrictionMethod == FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                    {
                        // Darcy-Weisbach methods keep an absolute roughness height in a field
                        // separate from the coefficient the other methods use; the setter chooses
                        // its field the same way.
                        m_Roughness = (double)((CircularWorksheetElementManager)Manager).RoughnessHeightField.GetValue(Id);
                    }
                    else
                    {
                        // Manning, Hazen-Williams, Kutter and any other selection read the
                        // roughness coefficient field.
                        m_Roughness = (double)((CircularWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
                    }
                }
                return m_Roughness;
            }

            set
            {
                // The field is chosen by the current friction method, so a value set before the
                // method is changed lands in the old method's field.
                if (SelectedFrictionMethod == FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                    SelectedFrictionMethod == FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                {
                    ((CircularWorksheetElementManager)Manager).RoughnessHeightField.SetValue(Id, value);
                }
                else
                {
                    ((CircularWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
                }
            }
        }

        /// <summary>Gets and sets channel slope of the worksheet.</summary>
        /// <returns>Channel Slope</returns>
        public double ChannelSlope
        {
            get
            {
                if (Double.IsNaN(m_ChannelSlope))
                {
                    // Slope is the unknown, either as the slope for normal flow or as the slope
                    // for a pipe running full.
                    if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope || WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
                    {
                        if (Diameter <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDiameterMustBeGreaterThanZero"]);
                        }
                        if (Discharge <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (Discharge == 0 && WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeCannotBeZero"]);
                        }
                        // The positive-depth check applies only in ChannelSlope mode; in
                        // FullFlowSlope NormalDepth is the diameter, whose sign was already
                        // checked above.
                        if (NormalDepth <= 0 && WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }
                        if (NormalDepth > Diameter)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDepthMustBeLessThanOrEqualToDiameter"]);
                        }
                        // Solves the friction slope that carries the flow. Velocity comes from
                        // discharge over area, and RoughnessCoefficient is read as an input
                        // because WorksheetSolveFor names only one unknown at a time.
                        ChannelSlope = m_ChannelSlope = m_CircularSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient,
                            HydraulicRadius, FrictionMethod, KinematicViscosity);
                    }
                    else
                    {
                        // In every other mode the slope is a user input read from the manager.
                        m_ChannelSlope = (double)((CircularWorksheetElementManager)Manager).SlopeField.GetValue(Id);
                    }
                }
                return m_ChannelSlope;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).SlopeField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets normal depth of flow of the worksheet in Ft.</summary>
        /// <returns>Normal Depth</returns>
        public double NormalDepth
        {
            get
            {
                if (Double.IsNaN(m_Depth))
                {
                    // Depth is the unknown; discharge and slope must be positive before
                    // CalculateDepth solves for it from roughness, slope, diameter and discharge.
                    if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
                    {
                        if (Discharge <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        NormalDepth = m_Depth = m_CircularSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, Diameter, Discharge,
                            KinematicViscosity, FrictionMethod);
                        // Checked after the solve. The out-of-range depth has already been cached
                        // and written to the manager when the exception is thrown.
                        if (NormalDepth > Diameter)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDepthMustBeLessThanOrEqualToHeight"]);
                        }
                    }
                    else if (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity ||
                             WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope ||
                             WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness || 
                             WorksheetSolveFor == WorksheetSolveFor.FullFlowDiameter)
                    {
                        // The four full-flow modes fix the depth at the diameter, so area,
                        // perimeter, top width and percent full all describe a full pipe.
                        NormalDepth = m_Depth = Diameter;
                    }
                    else
                    {
                        // In every other mode the depth is a user input.
                        m_Depth = (double)((CircularWorksheetElementManager)Manager).DepthField.GetValue(Id);
                    }
                }
                return m_Depth;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets diameter of the worksheet in Ft.</summary>
        /// <returns>Diameter</returns>
        public double Diameter
        {
            get
            {
                if (Double.IsNaN(m_Diameter))
                {
                    // Diameter is the unknown for a given normal depth, discharge, slope and
                    // roughness.
                    if (WorksheetSolveFor == WorksheetSolveFor.Diameter)
                    {
                        if (Discharge <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        Diameter = m_Diameter = m_CircularSection.CalculateDiameter(RoughnessCoefficient, ChannelSlope, NormalDepth, Discharge,
                           KinematicViscosity, FrictionMethod);
                        
                    }
                    // NormalDepth is not passed here because in this mode it is defined from
                    // Diameter, which is still being solved.
                    if (WorksheetSolveFor == WorksheetSolveFor.FullFlowDiameter)
                    {
                        if (Discharge <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        Diameter = m_Diameter = m_CircularSection.CalculateFullFlowDiameter(RoughnessCoefficient, ChannelSlope, Discharge,
                           KinematicViscosity, FrictionMethod);                        
                    }
                    else
                    {
                        // Runs for every mode except FullFlowDiameter, including Diameter mode,
                        // where it reads the DiameterField that the setter above has just written
                        // to.
                        m_Diameter = (double)((CircularWorksheetElementManager)Manager).DiameterField.GetValue(Id);
                    }
                }
                return m_Diameter;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).DiameterField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets discharge of the worksheet in CFS.</summary>
        /// <returns>Discharge</returns>
        public double Discharge
        {
            get
            {
                if (Double.IsNaN(m_Discharge))
                {
                    // Discharge is solved for normal flow or for a full pipe; in FullFlowCapacity,
                    // NormalDepth equals Diameter.
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge || WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
                    {
                        if (Diameter <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDiameterMustBeGreaterThanZero"]);
                        }
                        if (NormalDepth <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }
                        if (NormalDepth > Diameter)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmDepthMustBeLessThanOrEqualToDiameter"]);
                        }
                        if (ChannelSlope <= 0)
                        {
                            throw new Exception(Syrofen.Support.Support.TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        // In these two modes Velocity comes from slope, roughness and hydraulic
                        // radius, so it does not read Discharge back while m_Discharge is still
                        // NaN.
                        Discharge = m_Discharge = m_CircularSection.CalculateDischarge(Velocity, FlowArea);
                    }
                    else
                    {
                        // In every other mode discharge is a user input.
                        m_Discharge = (double)((CircularWorksheetElementManager)Manager).DischargeField.GetValue(Id);
                    }
                }
                return m_Discharge;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets flow area of the worksheet in Sq. Ft.</summary>
        /// <returns>Area</returns>
        public double FlowArea
        {
            get
            {
                if (Double.IsNaN(m_FlowArea))
                {
                    // Area of flow below NormalDepth, through the angle Theta that CalculateTheta
                    // derives from diameter and depth.
                    FlowArea = m_FlowArea = m_CircularSection.CalculateFlowArea(Diameter, Theta);
                }
                return m_FlowArea;
            }
            set
            {
                ((CircularWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets wetted perimeter of the worksheet in Ft.</summary>
        /// <returns>Wetted Perimeter</returns>
        public double WettedPerimeter
        {
            get
            {
                if (Double.IsNaN(m_WettedPerimeter))
                {
                    // Uses the same Theta as FlowArea, so area and perimeter describe the same
                    // depth.
                    WettedPerimeter = m_WettedPerimeter = m_CircularSection.CalculateWettedPerimeter(Theta, Diameter);
                }
                return m_WettedPerimeter;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets hydraulic radius of the worksheet in Ft.</summary>
        /// <returns>Hydraulic Radius</returns>
        public double HydraulicRadius
        {
            get
            {
                if (Double.IsNaN(m_HydraulicRadius))
                {
                    // Ratio of flow area to wetted perimeter, both taken from their own cached
                    // getters.
                    HydraulicRadius = m_HydraulicRadius = FlowArea / WettedPerimeter;
                    // A zero area would leave a quotient of 0 or NaN, depending on the perimeter.
                    // Forcing 0 stops the cache from staying NaN and being recomputed on every
                    // read.
                    if (FlowArea == 0)
                    {
                        HydraulicRadius = m_HydraulicRadius = 0.0;
                    }
                }
                return m_HydraulicRadius;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).HydraulicRadiusField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets top width of the worksheet in Ft.</summary>
        /// <returns>Top Width</returns>
        public double TopWidth
        {
            get
            {
                if (Double.IsNaN(m_TopWidth))
                {
                    // Water-surface width at NormalDepth, from depth and diameter.
                    TopWidth = m_TopWidth = m_CircularSection.CalculateTopWidth(NormalDepth, Diameter);
                }
                return m_TopWidth;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets critical depth of the worksheet in Ft.</summary>
        /// <returns>Critical Depth</returns>
        public double CriticalDepth
        {
            get
            {
                if (Double.IsNaN(m_CriticalDepth))
                {
                    // Critical depth for the current discharge; NormalDepth, TopWidth and Diameter
                    // are passed along with it.
                    CriticalDepth = m_CriticalDepth = m_CircularSection.CalculateCriticalDepth(NormalDepth, Discharge, TopWidth, Diameter);
                }
                return m_CriticalDepth;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).CriticalDepthField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets percent full of the worksheet as a percentage.</summary>
        /// <returns>Percent Full</returns>
        public double PercentFull
        {
            get
            {
                if (Double.IsNaN(m_PercentFull))
                {                    
                    // Relates NormalDepth to Diameter; in the full-flow modes the two are equal.
                    PercentFull = m_PercentFull = m_CircularSection.CalculatePercentFull(NormalDepth, Diameter);
                }
                return m_PercentFull;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).PercentFullField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets critical slope of the worksheet in %.</summary>
        /// <returns>Critical Slope</returns>
        public double CriticalSlope
        {
            get
            {
                if (Double.IsNaN(m_CriticalSlope))
                {
                    // The geometry is rebuilt at critical depth rather than at normal depth,
                    // because critical slope is the slope at which the given discharge flows
                    // uniformly at critical depth.
                    double angle = m_CircularSection.CalculateTheta(Diameter, CriticalDepth);
                    double flowArea = m_CircularSection.CalculateFlowArea(Diameter, angle);
                    double wettedPerimeter = m_CircularSection.CalculateWettedPerimeter(angle, Diameter);

                    // Only the local area and perimeter at critical depth go in; the cached
                    // normal-depth geometry is not used here.
                    CriticalSlope = m_CriticalSlope = m_CircularSection.CalculateCriticalSlopeGivenDischarge(Discharge,
                        RoughnessCoefficient, CriticalDepth, NormalDepth, ChannelSlope, FrictionMethod, flowArea, wettedPerimeter,
                        KinematicViscosity);
                }
                return m_CriticalSlope;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).CriticalSlopeField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets velocity of the worksheet in Ft/Sec.</summary>
        /// <returns>Velocity</returns>
        public double Velocity
        {
            get
            {
                if (Double.IsNaN(m_Velocity))
                {
                    // When discharge is the unknown, velocity must come from the friction formula.
                    // Taking it from Discharge would call Discharge, which calls Velocity again
                    // while both caches are still NaN.
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge || WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
                    {
                        Velocity = m_Velocity = m_CircularSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope,
                            RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
                    }
                    else
                    {
                        // In every other mode discharge is an input, so velocity follows from
                        // discharge and flow area.
                        Velocity = m_Velocity = m_CircularSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
                    }
                }
                return m_Velocity;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets velocity head of the worksheet in Ft.</summary>
        /// <returns>Velocity Head</returns>
        public double VelocityHead
        {
            get
            {
                if (Double.IsNaN(m_VelocityHead))
                {
                    // Velocity head from Velocity alone.
                    VelocityHead = m_VelocityHead = m_CircularSection.CalculateVelocityHead(Velocity);
                }
                return m_VelocityHead;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).VelocityHeadField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets specific energy of the worksheet in Ft.</summary>
        /// <returns>Specific Energy</returns>
        public double SpecificEnergy
        {
            get
            {
                if (Double.IsNaN(m_SpecificEnergy))
                {
                    // From NormalDepth and VelocityHead, both at the normal-flow state.
                    SpecificEnergy = m_SpecificEnergy = m_CircularSection.CalculateSpecificEnergy(NormalDepth, VelocityHead);
                }
                return m_SpecificEnergy;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).SpecificEnergyField.SetValue(Id, value);
            }
        }
      
        /// <summary>Gets and sets Froud number of the worksheet.</summary>
        /// <returns>Froud Number</returns>
        public double FroudeNumber
        {
            get
            {
                if (Double.IsNaN(m_FroudNumber))
                {
                    // Uses discharge, area and top width at NormalDepth; FlowType then classifies
                    // the flow from this number.
                    FroudeNumber = m_FroudNumber = m_CircularSection.CalculateFroudeNumberGivenDepth(NormalDepth, Discharge, TopWidth,
                        FlowArea);
                }
                return m_FroudNumber;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).FroudeNumberField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets maximum discharge of the worksheet in CFS.</summary>
        /// <returns>Maxium Discharge</returns>
        public double MaximumDischarge
        {
            get
            {
                if (Double.IsNaN(m_MaximumDischarge))
                {                    
                    // Capacity at the depth set by DepthMaximumFactor, with area and perimeter
                    // from MaximumTheta and the worksheet's slope, roughness and friction method.
                    MaximumDischarge = m_MaximumDischarge = m_CircularSection.CalculateMaxDischarge(DepthMaximumFactor,
                        MaximumFlowArea, MaximumWettedPerimeter, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                }
                return m_MaximumDischarge;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).MaximumDischargeField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets discharge full of the worksheet in CFS.</summary>
        /// <returns>Discharge Full</returns>
        public double DischargeFull
        {
            get
            {
                if (Double.IsNaN(m_DischargeFull))
                {                    
                    // Capacity with the pipe running full, from the full-pipe area and perimeter;
                    // ConjugateNormalDepth compares Discharge with this value and with
                    // MaximumDischarge.
                    DischargeFull = m_DischargeFull = m_CircularSection.CalculateDischargeFull(Diameter, FullFlowArea,
                        FullWettedPerimeter, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                }
                return m_DischargeFull;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).DischargeFullField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets slope full of the worksheet in % per 100.</summary>
        /// <returns>Slope Full</returns>
        public double SlopeFull
        {
            get
            {
                if (Double.IsNaN(m_SlopeFull))
                {
                    // Full-pipe slope for the current Discharge, from the full-pipe area and
                    // perimeter.
                    SlopeFull = m_SlopeFull = m_CircularSection.CalculateSlopeFull(Diameter, FullFlowArea,
                        FullWettedPerimeter, Discharge, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                }
                return m_SlopeFull;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).SlopeFullField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets flow type of the worksheet.</summary>
        /// <returns>Flow Type</returns>
        public string FlowType
        {
            get
            {
                // Classification uses the Froude number together with the normal and critical
                // depths.
                switch (m_CircularSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, NormalDepth, CriticalDepth))
                {
                    case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
                        // Each case stores localized text in the manager, and the getter returns
                        // what the manager holds rather than a local value.
                        FlowType = Syrofen.Support.Support.TextManager.Current["fmFlowTypeSubCritical"];
                        break;
                    case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
                        FlowType = Syrofen.Support.Support.TextManager.Current["fmFlowTypeCritical"];
                        break;
                    case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
                        FlowType = Syrofen.Support.Support.TextManager.Current["fmFlowTypeSuperCritical"];
                        break;
                }
                // When no case matched, the text returned is whatever the field already held.
                return (string)((CircularWorksheetElementManager)Manager).FlowTypeField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).FlowTypeField.SetValue(Id, value);
            }
        }

        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                // Rebuilt from the manager on every read, reusing the same list instance, so a
                // list returned earlier changes on the next read. After a set, this instance is
                // the caller's own list.
                m_RatingTableSetupCollection.Clear();
                // The field holds a nested collection manager with one row per rating-table setup
                // and columns FieldID, Minimum, Maximum and Increment.
                ICollectionFieldListManager MyCollectionFieldElementManager = (ICollectionFieldListManager)((CircularWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                // Each row becomes a new element, and all four columns are read as double.
                for (int i = 0; i < MyCollectionFieldElementManager.Count; i++)
                {
                    RatingTableSetupElement currentRatingTableSetupElement = new RatingTableSetupElement();
                    currentRatingTableSetupElement.FieldID = (double)MyCollectionFieldElementManager.Field("FieldID").GetValue(i);
                    currentRatingTableSetupElement.Minimum = (double)MyCollectionFieldElementManager.Field("Minimum").GetValue(i);
                    currentRatingTableSetupElement.Maximum = (double)MyCollectionFieldElementManager.Field("Maximum").GetValue(i);
                    currentRatingTableSetupElement.Increment = (double)MyCollectionFieldElementManager.Field("Increment").GetValue(i);
                    m_RatingTableSetupCollection.Add(currentRatingTableSetupElement);
                }
                return m_RatingTableSetupCollection;
            }

            set
            {
                // Keeps the caller's list itself; a later get clears it and refills it from the
                // stored rows.
                m_RatingTableSetupCollection = value;

                ICollectionFieldListManager MyCollectionFieldElementManager = (ICollectionFieldListManager)((CircularWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                // Deleting row 0 until Count reaches zero empties the stored collection before it
                // is rewritten.
                while (MyCollectionFieldElementManager.Count != 0)
                {
                    MyCollectionFieldElementManager.Delete(0);
                }
                // The column handles are fetched once and reused for every new row.
                IEditField myFieldIDField = (IEditField)MyCollectionFieldElementManager.Field("FieldID");
                IEditField myMinimumField = (IEditField)MyCollectionFieldElementManager.Field("Minimum");
                IEditField myMaximumField = (IEditField)MyCollectionFieldElementManager.Field("Maximum");
                IEditField myIncrementField = (IEditField)MyCollectionFieldElementManager.Field("Increment");
                for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    // Add returns the new row's index, which the four SetValue calls below target.
                    int index = MyCollectionFieldElementManager.Add();
                    myFieldIDField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    myMinimumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    myMaximumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    myIncrementField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }
                ((CircularWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, MyCollectionFieldElementManager);
            }
        }


        /// <summary>Gets and sets kinematic viscosity of the worksheet in Sq. Ft./Sec.</summary>
        /// <returns>Kinematic Viscosity</returns>
        public double KinematicViscosity
        {
            get
            {
                if (Double.IsNaN(m_KinematicViscosity))
                {
                    // Always an input: read once, then written back through the setter.
                    KinematicViscosity = m_KinematicViscosity = (double)((CircularWorksheetElementManager)Manager).KinematicViscosityField.GetValue(Id);
                }
                return m_KinematicViscosity;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).KinematicViscosityField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets friction factor of the worksheet for Darcy Wiesbach Friction Method.</summary>
        /// <returns>Friction Factor</returns>
        public double FrictionFactor
        {
            get
            {
                // Only Darcy-Weisbach methods have a friction factor; other methods get 0, which
                // is not cached.
                if (FrictionMethod is DarcyWeisbach)
                {
                    if (Double.IsNaN(m_FrictionFactor))
                    {
                        // Solved from velocity, hydraulic radius, slope and Reynolds number, so
                        // ReynoldsNumber is computed as part of this call.
                        FrictionFactor = m_FrictionFactor = ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius,
                            ChannelSlope, ReynoldsNumber);
                    }
                    return m_FrictionFactor;
                }
                else
                {
                    return 0;
                }

            }
            set
            {
                // For other friction methods the value is dropped without being stored.
                if (FrictionMethod is DarcyWeisbach)
                {
                    ((CircularWorksheetElementManager)Manager).FrictionFactorField.SetValue(Id, value);
                }
            }
        }

        /// <summary>Gets and sets  Reynolds Number of the worksheet for Darcy Wiesbach Friction Method.</summary>
        /// <returns>Reynolds Number</returns>
        public double ReynoldsNumber
        {
            get
            {
                // Same Darcy-Weisbach test as FrictionFactor; other methods report 0 without
                // caching.
                if (FrictionMethod is DarcyWeisbach)
                {
                    if (Double.IsNaN(m_ReynoldsNumber))
                    {
                        // From velocity, hydraulic radius and kinematic viscosity.
                        ReynoldsNumber = m_ReynoldsNumber = ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius,
                            KinematicViscosity);
                    }
                    return m_ReynoldsNumber;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (FrictionMethod is DarcyWeisbach)
                {
                    ((CircularWorksheetElementManager)Manager).ReynoldsNumberField.SetValue(Id, value);
                }
            }
        }

        public IFrictionMethod FrictionMethod
        {
            get
            {
                // Mannings, HazenWilliams and Kutters come back as shared Instance objects. Each
                // Darcy-Weisbach choice builds a new object on every read, so callers test for it
                // with is, as FrictionFactor and ReynoldsNumber do.
                switch (SelectedFrictionMethod)
                {
                    case FlowMaster.Domain.SelectedFrictionMethod.Mannings:
                        return Mannings.Instance;
                    case FlowMaster.Domain.SelectedFrictionMethod.HazenWilliams:
                        return HazenWilliams.Instance;
                    case FlowMaster.Domain.SelectedFrictionMethod.Kutters:
                        return Kutters.Instance;
                    case FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
                        // ColeBrookWhite and SwameeJain are the two friction-factor solvers that
                        // DarcyWeisbach can wrap.
                        return new DarcyWeisbach(new ColeBrookWhite(false));
                    case FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachSwameeJain:
                        return new DarcyWeisbach(new SwameeJain(false));
                    // Any unlisted value falls back to Manning.
                    default:
                        return Mannings.Instance;
                }
            }
        }

        /// <summary>Gets and sets  selected friction method of the worksheet.</summary>
        /// <returns>Selected Friction Method</returns>
        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                // The field stores an int, and -1 marks that no method has been chosen.
                int child = (int)((CircularWorksheetElementManager)Manager).SelectedFrictionMethodField.GetValue(Id);
                if (child == -1)
                {
                    // Stores Mannings in the manager and returns the enum value for 0 in the same
                    // call, so later reads find a stored choice.
                    SelectedFrictionMethod = FlowMaster.Domain.SelectedFrictionMethod.Mannings;
                    child = 0;
                }
                return (SelectedFrictionMethod)child;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).SelectedFrictionMethodField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets selected gradually varied profile backwater method of the worksheet.</summary>
        /// <returns>Selected GVF Backwater Method</returns>
        public GVFBackwater SelectedGVFBackwater
        {
            get
            {
                // Backwater makes ProfilePoints start from DownstreamDepth; any other value starts
                // from UpstreamDepth. The end-velocity getters also receive this value as an int.
                return (GVFBackwater)((CircularWorksheetElementManager)Manager).SelectedGVFBackwaterField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).SelectedGVFBackwaterField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets selected gradual varied flow method of the worksheet.</summary>
        /// <returns>Selected GVF Method</returns>
        public GVFMethod SelectedGVFMethod
        {
            get
            {
                return (GVFMethod)((CircularWorksheetElementManager)Manager).SelectedGVFMethodField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).SelectedGVFMethodField.SetValue(Id, value);
            }
        }

        /// <summary>Sets the downstream depth of the gradually varied subreach in Ft.</summary>
        public double DownstreamDepth
        {
            get
            {
                // An input for backwater profiles; otherwise ProfilePoints writes the computed
                // downstream depth into this field.
                return (double)((CircularWorksheetElementManager)Manager).DownstreamDepthField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).DownstreamDepthField.SetValue(Id, value);
            }
        }

        /// <summary>Sets the upstream depth of the gradually varied subreach in Ft.</summary>
        public double UpstreamDepth
        {
            get
            {
                // The starting depth when the profile is not a backwater profile.
                return (double)((CircularWorksheetElementManager)Manager).UpstreamDepthField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).UpstreamDepthField.SetValue(Id, value);
            }
        }

        public ArrayList ProfilePoints
        {
            get
            {
                // An empty list means the profile is not built yet; if the calculator returns an
                // empty list, the profile is built again on the next read.
                if (m_ProfilePoints.Count == 0)
                {
                    // Gathers length, slopes, depths, discharges and friction data into one
                    // subreach. Reading ConjugateNormalDepth, DischargeFull and MaximumDischarge
                    // here pulls those results in as well.
                    m_SubReach = new CircularGraduallyVariedFlowSubreach(
                        Length, ChannelSlope, CriticalSlope, CriticalDepth, NormalDepth, Diameter, ConjugateNormalDepth,
                        DischargeFull, MaximumDischarge, Discharge, RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity);


                    string message = "";                    
                    if (SelectedGVFBackwater == GVFBackwater.Backwater)
                    {
                        // Station1 carries the known end depth, which for a backwater run is the
                        // downstream depth.
                        m_SubReach.Station1.Depth = DownstreamDepth;
                        m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(m_SubReach, NumberOfSteps, out message);
                    }
                    else
                    {
                        // Otherwise Station1 takes the upstream depth, and the calculator returns
                        // the downstream depth through the ref argument.
                        m_SubReach.Station1.Depth = UpstreamDepth;
                        m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(m_SubReach, ref m_DownstreamDepth, NumberOfSteps, out message);
                        // Stores the computed downstream depth so that the DownstreamDepth getter,
                        // which reads the manager, returns it.
                        DownstreamDepth = m_DownstreamDepth;
                    }
                    // The calculator's message text replaces the previous calculation messages.
                    this.CalculationMessages = message;
                    // These ratios and the profile type go into manager fields; Solve later reads
                    // them back through their getters without rerunning the profile.
                    NormalDepthOverRise = m_DirectStepProfileCalculator.CalculateNormalDepthOverRise(m_SubReach);
                    AverageEndDepthOverRise = m_DirectStepProfileCalculator.CalculateAverageEndDepthOverRise(m_SubReach);
                    GVFProfileType = m_DirectStepProfileCalculator.ProfileDescription;
                    m_GVFProfileStationCollection = m_DirectStepProfileCalculator.GVFProfileStationCollection;
                    // Cached so that IsZone3Profile can return it without rerunning the
                    // calculator.
                    m_IsZone3Profile = m_DirectStepProfileCalculator.IsZone3Profile(m_SubReach);
                }
                return m_ProfilePoints;
            }
        }

        /// <summary>
        /// Null until ProfilePoints has run once.
        /// </summary>
        public ArrayList GVFProfileStationCollection
        {
            get { return m_GVFProfileStationCollection; }
        }

        public CircularGraduallyVariedFlowSubreach SubReach
        {
            get
            {
                // A null subreach means ProfilePoints has not built one yet; reading ProfilePoints
                // fills it.
                if (m_SubReach == null)
                {
                    IList mypoints = ProfilePoints; //Get SubReach calculated.
                }
                return m_SubReach;
            }
        }

        /// <summary>Gets and sets length of gradually varied subreach.</summary>
        public double Length
        {
            get
            {
                return (double)((CircularWorksheetElementManager)Manager).LengthField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).LengthField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets number of steps for profile calculation.</summary>
        public double NumberOfSteps
        {
            get
            {
                return (double)((CircularWorksheetElementManager)Manager).NumberOfStepsField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).NumberOfStepsField.SetValue(Id, value);
            }
        }

        /// <summary>Gets and sets profile headloss from gradually varied flow of the subreach in Ft.</summary>
        public double ProfileHeadloss
        {
            get
            {                
                // Recomputed and written to the manager on every read, unlike the NaN-cached
                // results; it needs m_SubReach from ProfilePoints.
                ProfileHeadloss = m_ProfileHeadloss = m_DirectStepProfileCalculator.CalculateHeadloss(m_SubReach);
                return m_ProfileHeadloss;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).ProfileHeadlossField.SetValue(Id, value);
            }
        }

        public double AverageEndDepthOverRise
        {
            get
            {
                // Written by ProfilePoints from the calculator; reading it does not start a
                // profile run.
                return (double)((CircularWorksheetElementManager)Manager).AverageEndDepthOverRiseField.GetValue(Id);
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).AverageEndDepthOverRiseField.SetValue(Id, value);                
            }
        }


        public double NormalDepthOverRise
        {
            get
            {
                // Also written by ProfilePoints; the getter only reads the stored value.
                return (double)((CircularWorksheetElementManager)Manager).NormalDepthOverRiseField.GetValue(Id);                
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).NormalDepthOverRiseField.SetValue(Id, value);
            }
        }

        public double DownstreamVelocity
        {
            get
            {                
                // Passes the backwater choice as its int value. The velocity is recomputed on each
                // read and needs m_SubReach from ProfilePoints.
                DownstreamVelocity = m_DownstreamVelocity = m_DirectStepProfileCalculator.CalculateDownstreamVelocity(m_SubReach,
                    (int)SelectedGVFBackwater);
                return m_DownstreamVelocity;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).DownstreamVelocityField.SetValue(Id, value);
            }
        }

        public double UpstreamVelocity
        {
            get
            {
                // Mirrors DownstreamVelocity for the upstream end, with the same dependence on
                // m_SubReach.
                UpstreamVelocity = m_UpstreamVelocity = m_DirectStepProfileCalculator.CalculateUpstreamVelocity(m_SubReach,
                    (int)SelectedGVFBackwater);
                return m_UpstreamVelocity;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).UpstreamVelocityField.SetValue(Id, value);
            }
        }

        public double ConjugateNormalDepth
        {
            get
            {
                // A conjugate depth is solved only when Discharge lies between DischargeFull and
                // MaximumDischarge, both ends included. With DischargeFull 10 and MaximumDischarge
                // 10.8, a discharge of 10.5 is solved and a discharge of 9 gives 0.
                if (Discharge <= MaximumDischarge && Discharge >= DischargeFull)
                {
                    m_ConjugateNormalDepth = m_CircularSection.CalculateConjugateDepth(RoughnessCoefficient, ChannelSlope, Diameter, Discharge, KinematicViscosity, FrictionMethod);
                }
                else
                {
                    m_ConjugateNormalDepth = 0;
                }
                // Written to the manager on every read, including the 0 case.
                ConjugateNormalDepth = m_ConjugateNormalDepth;
                return m_ConjugateNormalDepth;
            }

            set
            {
                ((CircularWorksheetElementManager)Manager).NormalDepthConjugateField.SetValue(Id, value);
            }
        }

        public bool IsZone3Profile
        {
            get
            {
                // Reading ProfilePoints builds the profile if needed, and that is what sets
                // m_IsZone3Profile.
                ArrayList point = ProfilePoints;   //get the profile and determine if the profile is Zone 3
                return m_IsZone3Profile;
            }
        }

        #endregion

        #region Private Methods

        private double Theta
        {
            get
            {
                // The angle CalculateTheta derives from Diameter and NormalDepth; FlowArea and
                // WettedPerimeter both use it.
                return m_CircularSection.CalculateTheta(Diameter, NormalDepth);
            }
        }

        private double MaximumFlowArea
        {
            get
            {
                // Flow area at the maximum-capacity depth, which is Diameter times
                // DepthMaximumFactor.
                return m_CircularSection.CalculateFlowArea(Diameter, MaximumTheta);
            }
        }

        private double FullFlowArea
        {
            get
            {
                return m_CircularSection.CalculateFlowArea(Diameter, FullTheta);
            }
        }

        private double MaximumWettedPerimeter
        {
            get
            {
                return m_CircularSection.CalculateWettedPerimeter(MaximumTheta, Diameter);
            }
        }

        private double FullWettedPerimeter
        {
            get
            {
                return m_CircularSection.CalculateWettedPerimeter(FullTheta, Diameter);
            }
        }

        private double MaximumTheta
        {
            get
            {
                // For example, Diameter 2 gives a depth of 2 × 0.938 = 1.876 for the angle.
                return m_CircularSection.CalculateTheta(Diameter, (Diameter*DepthMaximumFactor));
            }
        }

        private double FullTheta
        {
            get
            {
                // A depth equal to the diameter gives the angle for a full pipe, which
                // FullFlowArea and FullWettedPerimeter use.
                return m_CircularSection.CalculateTheta(Diameter, Diameter);
            }
        }

        private double DepthMaximumFactor
        {
            get
            {
                return .938; // NormalDepth for max discharge is 93.8% of  Diameter
            }
        }
        #endregion        
	}
	#endregion
}
