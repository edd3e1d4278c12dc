/*
 * Computes and stores the hydraulic results of a trapezoidal open-channel worksheet: uniform-flow
 * values for one cross section, and a gradually varied flow profile along a reach of given length.
 * Every value lives in a per-element field of the manager, read and written by Id. The getters
 * cache what they load or solve in private fields that start as NaN. Whichever quantity
 * WorksheetSolveFor names is solved by a TrapezoidalSection instead of read, and each solved value
 * also passes through its setter back into the manager. Getters call one another lazily, so one
 * read can set off a chain of loads and solves; Solve reads them in an order that fills every
 * result field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Maps each worksheet quantity to a typed field of a TrapezoidalWorksheetElementManager. Every
    /// property casts Manager to that type, so an element held by another manager type throws
    /// InvalidCastException on first access.
    /// </summary>
    public class TrapezoidalWorksheetElement : LinkWorksheetElement
    {
        #region Private Data

        /// <summary>
        /// Set only when ProfilePoints runs its calculation; false until then.
        /// </summary>
        private bool m_IsZone3Profile = false;
        /// <summary>
        /// Station collection copied from the step calculator after a profile run; null before any
        /// run.
        /// </summary>
        private ArrayList m_GVFProfileStationCollection;
        /// <summary>
        /// NaN marks a value not yet loaded or solved. Each getter fills its field once and then
        /// returns it unchanged, since no member of this class sets these fields back to NaN.
        /// </summary>
        private double m_Depth = double.NaN;
        private double m_Discharge = double.NaN;
        private double m_Roughness = double.NaN;
        private double m_ChannelSlope = double.NaN;
        private double m_BottomWidth = double.NaN;
        private double m_LeftSideSlope = double.NaN;
        private double m_RightSideSlope = double.NaN;
        private double m_KinematicViscosity = double.NaN;
        private double m_FlowArea = double.NaN;
        private double m_WettedPerimeter = double.NaN;
        private double m_HydraulicRadius = double.NaN;
        private double m_TopWidth = double.NaN;
        private double m_CriticalDepth = double.NaN;
        private double m_CriticalSlope = double.NaN;
        private double m_Velocity = double.NaN;
        private double m_VelocityHead = double.NaN;
        private double m_SpecificEnergy = double.NaN;
        private double m_FroudNumber = double.NaN;
        /// <summary>
        /// The DownstreamDepth getter does not read this field; it is the ref target the
        /// upstream-driven profile calculation writes its end depth into.
        /// </summary>
        private double m_DownstreamDepth = double.NaN;
        private double m_UpstreamDepth = double.NaN;
        /// <summary>
        /// An empty list means the profile has not been calculated; ProfilePoints uses Count == 0
        /// as its trigger.
        /// </summary>
        private ArrayList m_ProfilePoints = new ArrayList();
        private double m_ProfileHeadloss = double.NaN;
        private double m_DownstreamVelocity = double.NaN;
        private double m_UpstreamVelocity = double.NaN;
        private double m_FrictionFactor = double.NaN;
        private double m_ReynoldsNumber = double.NaN;
        /// <summary>
        /// Reused buffer: the getter clears and refills this same list from the manager on every
        /// read, and the setter replaces it with the caller's list.
        /// </summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();
        /// <summary>
        /// Does the cross-section geometry and uniform-flow solving for this element, receiving its
        /// inputs as arguments on each call.
        /// </summary>
        private TrapezoidalSection m_TrapezoidalSection = new TrapezoidalSection();
        /// <summary>
        /// Built in ProfilePoints from the solved section values; the headloss and end-velocity
        /// getters pass it to the calculator and expect it to be set.
        /// </summary>
        private TrapezoidalGraduallyVariedFlowSubreach m_SubReach;
        /// <summary>
        /// Runs the direct-step profile; ProfilePoints also reads its profile description, station
        /// collection and zone-3 check after a run.
        /// </summary>
        private DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();
        #endregion

        #region Constructors

        /// <summary>
        /// Hands construction to the base link element; no field is loaded here, each is read from
        /// the manager on first access.
        /// </summary>
        public TrapezoidalWorksheetElement(int id, IModelingElementManager manager, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker dataBroker)
            : base(id, manager, dataBroker)
        {
        }

        #endregion

        /// <summary>
        /// Forces every result property to evaluate so each one is cached and written to its
        /// manager field; the local variables are discarded.
        /// </summary>
        public override void Solve()
        {
            // The base element's solve runs before any of this element's lazy values are read.
            base.Solve();

            // Reading the method first means an unset method field is stored as Mannings before
            // any friction-dependent value is solved.
            SelectedFrictionMethod method = SelectedFrictionMethod;
            double area = FlowArea;
            double velocity = Velocity;
            double velocityHead = VelocityHead;
            double wettedPerimeter = WettedPerimeter;
            double hydraulicRadius = HydraulicRadius;
            double width = TopWidth;
            double energy = SpecificEnergy;
            double depth = CriticalDepth;
            double slope = CriticalSlope;
            double froudeNum = FroudeNumber;
            string flowType = FlowType;
            double reynoldsNum = ReynoldsNumber;

            // solve gvf
            ArrayList profilePoints = ProfilePoints;
            // In a run that is not backwater, the profile read above has already stored the
            // computed downstream depth, so this reads the solved value.
            double upstreamDepth = UpstreamDepth;
            double downstreamDepth = DownstreamDepth;

            // ProfilePoints has built m_SubReach by this point, and the headloss and end-velocity
            // getters pass that subreach to the calculator; read before it, they would pass null.
            double downstreamVelocity = DownstreamVelocity;
            double upstreamVelocity = UpstreamVelocity;
            double headloss = ProfileHeadloss;
            string description = ProfileDescription;
        }

        #region Trapezoidal Specific Properties

        #region General Properties
        /// <summary>
        /// Holds a roughness coefficient or, for the two Darcy-Weisbach selections, a roughness
        /// height, kept in separate manager fields; the friction method at the first read decides
        /// which field is used.
        /// </summary>
        public double RoughnessCoefficient
        {
            get
            {
                // A cached value short-circuits everything, including the solve-mode check, so
                // changing WorksheetSolveFor after a read does not change what is returned.
                if (double.IsNaN(m_Roughness))
                {
                    // Solving for roughness needs positive discharge, normal depth and slope; each
                    // check reads the property, which may itself load or solve it.
                    if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
                    {
                        if (Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (Depth <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        // Velocity, hydraulic radius and friction factor come from discharge,
                        // depth, slope and geometry, and none of them reads roughness, so this
                        // solve does not loop back here. The setter stores the result in the
                        // coefficient or the height field according to the friction method.
                        RoughnessCoefficient = m_Roughness = m_TrapezoidalSection.CalculateRoughnessCoefficient(
                            ChannelSlope, Velocity, HydraulicRadius, FrictionMethod, 
                            FrictionFactor, KinematicViscosity);
                    }
                    else if (SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                        SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                    {
                        //Friction factor method selected, lookup roughness height
                        m_Roughness = (double)((TrapezoidalWorksheetElementManager)Manager).RoughnessHeightField.GetValue(Id);
                    }
                    else
                    {
                        // Manning, Hazen-Williams and Kutter selections, and any other value that
                        // is not Darcy-Weisbach, read the coefficient field.
                        m_Roughness = (double)((TrapezoidalWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
                    }
                }
                return m_Roughness;
            }
            set
            {
                // Mirrors the getter: only the Darcy-Weisbach selections write to the height
                // field, so a value set under one family of methods is not seen under the other.
                if (SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
                    SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                {
                    //Friction factor method selected, store roughness height
                    ((TrapezoidalWorksheetElementManager)Manager).RoughnessHeightField.SetValue(Id, value);
                }
                else
                {
                    ((TrapezoidalWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
                }
            }
        }

        public double ChannelSlope
        {
            get
            {
                if (double.IsNaN(m_ChannelSlope))
                {
                    // Solving for slope needs positive discharge and depth. Velocity is discharge
                    // over flow area in this mode and roughness is read from its field, so neither
                    // depends on slope.
                    if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
                    {
                        if (Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (Depth <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }
                        ChannelSlope = m_ChannelSlope = m_TrapezoidalSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, 
                            HydraulicRadius, FrictionMethod, KinematicViscosity);
                    }
                    else
                    {
                        m_ChannelSlope = (double)((TrapezoidalWorksheetElementManager)Manager).SlopeField.GetValue(Id);
                    }
                }
                return m_ChannelSlope;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).SlopeField.SetValue(Id, value);
            }
        }

        public double Depth
        {
            get
            {
                if (double.IsNaN(m_Depth))
                {
                    // Normal depth needs positive discharge and slope. Nearly every other property
                    // reads Depth, so in this mode the first such read performs this solve.
                    if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
                    {
                        if (Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        // In this mode roughness, slope, bottom width and both side slopes are
                        // read from their fields.
                        Depth = m_Depth = m_TrapezoidalSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, BottomWidth, 
                            LeftSideSlope, RightSideSlope, Discharge, KinematicViscosity, FrictionMethod);
                    }
                    else
                    {
                        m_Depth = (double)((TrapezoidalWorksheetElementManager)Manager).DepthField.GetValue(Id);
                    }
                }
                return m_Depth;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
            }
        }

        public double LeftSideSlope
        {
            get
            {
                if (double.IsNaN(m_LeftSideSlope))
                {
                    switch (WorksheetSolveFor)
                    {
                        // Solves the left slope with the right slope taken from its stored field,
                        // since the right slope getter solves only in its own mode or the
                        // equal-slopes mode.
                        case WorksheetSolveFor.LeftSideSlope:
                            if (Discharge <= 0.0)
                            {
                                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                            }
                            if (ChannelSlope <= 0.0)
                            {
                                throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                            }
                            LeftSideSlope = m_LeftSideSlope = m_TrapezoidalSection.CalculateSideSlope(
                                Discharge, Depth, BottomWidth, RightSideSlope, ChannelSlope, RoughnessCoefficient, 
                                KinematicViscosity, FrictionMethod);
                            // A negative slope means the discharge cannot be carried. Field and
                            // cache are set to 0 before throwing, so later reads return 0 without
                            // throwing again.
                            if (LeftSideSlope < 0.0)
                            {
                                LeftSideSlope = m_LeftSideSlope = 0.0;
                                throw new Exception(TextManager.Current["fmInsufficientDischargeForSolution"]);
                            }
                            break;
                        // Equal-slopes mode solves one common value. LeftSideSlope and
                        // RightSideSlope each run the same calculation with the same inputs and
                        // cache the result separately.
                        case WorksheetSolveFor.EqualSideSlopes:
                            if (Discharge <= 0.0)
                            {
                                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                            }
                            if (ChannelSlope <= 0.0)
                            {
                                throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                            }
                            LeftSideSlope = m_LeftSideSlope = m_TrapezoidalSection.CalculateEqualSideSlopes(
                                Discharge, Depth, BottomWidth, ChannelSlope, RoughnessCoefficient, 
                                KinematicViscosity, FrictionMethod);
                            if (LeftSideSlope < 0.0)
                            {
                                LeftSideSlope = m_LeftSideSlope = 0.0;
                                throw new Exception(TextManager.Current["fmInsufficientDischargeForSolution"]);
                            }
                            break;
                        // Any other mode reads the user-entered slope.
                        default:
                            m_LeftSideSlope = (double)((TrapezoidalWorksheetElementManager)Manager).LeftSideSlopeField.GetValue(Id);
                            break;
                    }
                }
                return m_LeftSideSlope;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).LeftSideSlopeField.SetValue(Id, value);
            }
        }

        public double RightSideSlope
        {
            get
            {
                if (double.IsNaN(m_RightSideSlope))
                {
                    WorksheetSolveFor worksheetSolveFor = WorksheetSolveFor;
                    // Same rules as LeftSideSlope with the sides swapped: the other slope comes
                    // from its field, and a negative result is stored as 0 and then reported by an
                    // exception.
                    if (WorksheetSolveFor == WorksheetSolveFor.RightSideSlope)
                    {
                        if (Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        RightSideSlope = m_RightSideSlope = m_TrapezoidalSection.CalculateSideSlope(
                                Discharge, Depth, BottomWidth, LeftSideSlope, ChannelSlope, RoughnessCoefficient, 
                                KinematicViscosity, FrictionMethod);
                        if (RightSideSlope < 0.0)
                        {
                            RightSideSlope = m_RightSideSlope = 0.0;
                            throw new Exception(TextManager.Current["fmInsufficientDischargeForSolution"]);
                        }
                    }
                    else if (worksheetSolveFor == WorksheetSolveFor.EqualSideSlopes)
                    {
                        if (Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        RightSideSlope = m_RightSideSlope = m_TrapezoidalSection.CalculateEqualSideSlopes(
                                Discharge, Depth, BottomWidth, ChannelSlope, RoughnessCoefficient, 
                                KinematicViscosity, FrictionMethod);
                        if (RightSideSlope < 0.0)
                        {
                            RightSideSlope = m_RightSideSlope = 0.0;
                            throw new Exception(TextManager.Current["fmInsufficientDischargeForSolution"]);
                        }
                    }
                    else
                    {
                        m_RightSideSlope = (double)((TrapezoidalWorksheetElementManager)Manager).RightSideSlopeField.GetValue(Id);
                    }
                }
                return m_RightSideSlope;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).RightSideSlopeField.SetValue(Id, value);
            }
        }

        public double BottomWidth
        {
            get
            {
                if (double.IsNaN(m_BottomWidth))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.BottomWidth)
                    {
                        // This check rejects only a depth of exactly 0.0, and it runs ahead of the
                        // discharge and slope checks.
                        if (Depth == 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDepthCannotBeZero"]);
                        }
                        if (Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        // Side slopes, roughness and viscosity come from their fields in this
                        // mode.
                        BottomWidth = m_BottomWidth = m_TrapezoidalSection.CalculateBottomWidth(Discharge, Depth, 
                            ChannelSlope, LeftSideSlope, RightSideSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                    }
                    else
                    {
                        m_BottomWidth = (double)((TrapezoidalWorksheetElementManager)Manager).BottomWidthField.GetValue(Id);
                    }
                }
                return m_BottomWidth;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).BottomWidthField.SetValue(Id, value);
            }
        }

        public double Discharge
        {
            get
            {
                if (double.IsNaN(m_Discharge))
                {
                    // Solving for discharge needs positive depth and slope. Velocity switches to
                    // its friction-formula branch in this mode, so CalculateDischarge(Velocity,
                    // FlowArea) never reads Discharge back and cannot recurse.
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    {
                        if (Depth <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }
                        if (ChannelSlope <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }
                        Discharge = m_Discharge = m_TrapezoidalSection.CalculateDischarge(Velocity, FlowArea);
                    }
                    else
                    {
                        m_Discharge = (double)((TrapezoidalWorksheetElementManager)Manager).DischargeField.GetValue(Id);
                    }
                }
                return m_Discharge;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
            }
        }
        #endregion

        #region Solved Membership Properties

        /// <summary>
        /// Always computed from depth and geometry and never loaded from its field; the setter only
        /// records the result. A read can trigger solving depth, bottom width or a side slope,
        /// whichever the mode names.
        /// </summary>
        public double FlowArea
        {
            get
            {
                if (double.IsNaN(m_FlowArea))
                {
                    FlowArea = m_FlowArea = m_TrapezoidalSection.CalculateFlowArea(Depth, BottomWidth, LeftSideSlope, RightSideSlope);
                }
                return m_FlowArea;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
            }
        }

        public double WettedPerimeter
        {
            get
            {
                if (double.IsNaN(m_WettedPerimeter))
                {
                    // A solved normal depth of exactly 0 gives a zero perimeter without calling
                    // the section, which HydraulicRadius then handles through its zero-area case.
                    if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth && Depth == 0.0)
                    {
                        WettedPerimeter = m_WettedPerimeter = 0.0;
                        return m_WettedPerimeter;
                    }
                    WettedPerimeter = m_WettedPerimeter = m_TrapezoidalSection.CalculateWettedPerimeter(Depth, 
                        BottomWidth, LeftSideSlope, RightSideSlope);
                }
                return m_WettedPerimeter;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
            }
        }

        public double HydraulicRadius
        {
            get
            {
                if (double.IsNaN(m_HydraulicRadius))
                {
                    // Area over wetted perimeter, written to the field before the zero check
                    // below.
                    HydraulicRadius = m_HydraulicRadius = (FlowArea) / WettedPerimeter;
                    // With zero area the division yields NaN when the perimeter is also 0 (0 / 0),
                    // or 0 otherwise; either way the radius is forced to 0 and rewritten to the
                    // field.
                    if (FlowArea == 0.0)
                    {
                        HydraulicRadius = m_HydraulicRadius = 0.0;
                    }

                }
                return m_HydraulicRadius;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).HydraulicRadiusField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Computed from depth and geometry on first read; like FlowArea, it is not loaded from its
        /// field.
        /// </summary>
        public double TopWidth
        {
            get
            {
                if (double.IsNaN(m_TopWidth))
                {
                    TopWidth = m_TopWidth = m_TrapezoidalSection.CalculateTopWidth(Depth, BottomWidth, LeftSideSlope, RightSideSlope);
                }
                return m_TopWidth;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
            }
        }

        public double CriticalDepth 
        {
            get
            {
                if (double.IsNaN(m_CriticalDepth))
                {
                    // The section solver receives normal depth and top width as well as discharge
                    // and geometry, so those are loaded or solved before critical depth.
                    CriticalDepth = m_CriticalDepth = m_TrapezoidalSection.CalculateCriticalDepth(Depth, Discharge, 
                        TopWidth, BottomWidth, LeftSideSlope, RightSideSlope);
                }
                return m_CriticalDepth;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).CriticalDepthField.SetValue(Id, value);
            }
        }

        public double CriticalSlope
        {
            get
            {
                if (double.IsNaN(m_CriticalSlope))
                {
                    // Same zero-depth shortcut as WettedPerimeter: a solved normal depth of 0
                    // gives a critical slope of 0 without computing critical depth.
                    if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth && Depth == 0.0)
                    {
                        CriticalSlope = m_CriticalSlope = 0.0;
                        return m_CriticalSlope;
                    }
                    // Area, top width and perimeter are recomputed at critical depth here; the
                    // FlowArea, TopWidth and WettedPerimeter properties hold values at normal
                    // depth and are not reused.
                    double flowArea = m_TrapezoidalSection.CalculateFlowArea(CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope);
                    double topWidth = m_TrapezoidalSection.CalculateTopWidth(CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope);
                    double wettedPerimeter = m_TrapezoidalSection.CalculateWettedPerimeter(CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope);
                    CriticalSlope = m_CriticalSlope = m_TrapezoidalSection.CalculateCriticalSlope(RoughnessCoefficient, 
                        CriticalDepth, Depth, ChannelSlope, FrictionMethod, flowArea, 
                        topWidth, wettedPerimeter, KinematicViscosity);
                }
                return m_CriticalSlope;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).CriticalSlopeField.SetValue(Id, value);
            }
        }

        public double Velocity
        {
            get
            {
                if (double.IsNaN(m_Velocity))
                {
                    // In Discharge mode velocity comes from slope, roughness and hydraulic radius
                    // through the friction method. Every other mode derives it from discharge and
                    // flow area, which is why Discharge can call Velocity in its own mode.
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    {
                        Velocity = m_Velocity = 
                            m_TrapezoidalSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, 
                            RoughnessCoefficient, HydraulicRadius, KinematicViscosity, 
                            FrictionMethod);
                    }
                    else
                    {
                        Velocity = m_Velocity = m_TrapezoidalSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
                    }
                }
                return m_Velocity;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
            }
        }

        public double VelocityHead
        {
            get
            {
                if (double.IsNaN(m_VelocityHead))
                {
                    // Derived only from Velocity, so it follows whichever velocity branch the mode
                    // selects.
                    VelocityHead =
                        m_VelocityHead = m_TrapezoidalSection.CalculateVelocityHead(Velocity);
                }
                return m_VelocityHead;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).VelocityHeadField.SetValue(Id, value);
            }
        }

        public double SpecificEnergy
        {
            get
            {
                if (double.IsNaN(m_SpecificEnergy))
                {
                    // Combines normal depth with velocity head, so a read can set off the velocity
                    // solve and, through it, the area or friction values.
                    SpecificEnergy = m_SpecificEnergy = m_TrapezoidalSection.CalculateSpecificEnergy(Depth, VelocityHead);
                }
                return m_SpecificEnergy;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).SpecificEnergyField.SetValue(Id, value);
            }
        }

        public double FroudeNumber
        {
            get
            {
                if (double.IsNaN(m_FroudNumber))
                {
                    // Cached in m_FroudNumber; computed from normal depth, discharge, top width
                    // and flow area.
                    FroudeNumber = m_FroudNumber = m_TrapezoidalSection.CalculateFroudeNumberGivenDepth(Depth, Discharge, 
                        TopWidth, FlowArea);
                }
                return m_FroudNumber;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).FroudeNumberField.SetValue(Id, value);
            }
        }

        public string FlowType
        {
            get
            {
                // Not cached: each read classifies the flow again, writes the localized label to
                // the manager field, and returns what the field then holds. An outcome outside the
                // three cases leaves the field's earlier text in place.
                switch (m_TrapezoidalSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth))
                {
                    case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
                        FlowType = TextManager.Current["fmFlowTypeSubCritical"];
                        break;
                    case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
                        FlowType = TextManager.Current["fmFlowTypeCritical"];
                        break;
                    case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
                        FlowType = TextManager.Current["fmFlowTypeSuperCritical"];
                        break;
                    default:
                        break;
                }
                return (string)((TrapezoidalWorksheetElementManager)Manager).FlowTypeField.GetValue(Id);
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).FlowTypeField.SetValue(Id, value);
            }
        }

        public double KinematicViscosity
        {
            get
            {
                if (double.IsNaN(m_KinematicViscosity))
                {
                    // Input only: never solved, loaded once and then cached.
                    m_KinematicViscosity = (double)((TrapezoidalWorksheetElementManager)Manager).KinematicViscosityField.GetValue(Id);
                }
                return m_KinematicViscosity;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).KinematicViscosityField.SetValue(Id, value);
            }
        }

        public double FrictionFactor
        {
            get
            {
                // Defined only for Darcy-Weisbach; other methods read 0.0 and the setter ignores
                // writes. Each FrictionMethod read builds a new DarcyWeisbach, so the type check
                // and the cast use separate instances.
                if (FrictionMethod is DarcyWeisbach)
                {
                    if (double.IsNaN(m_FrictionFactor))
                    {
                        // Solved from velocity, hydraulic radius, slope and Reynolds number.
                        // Roughness is not an argument, which is what lets the roughness solve use
                        // this value.
                        FrictionFactor = m_FrictionFactor = ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(
                            Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
                    }
                    return m_FrictionFactor;
                }
                return 0.0;
            }
            set
            {
                if (FrictionMethod is DarcyWeisbach)
                {
                    ((TrapezoidalWorksheetElementManager)Manager).FrictionFactorField.SetValue(Id, value);
                }
            }
        }

        public double ReynoldsNumber
        {
            get
            {
                // Same Darcy-Weisbach-only rule as FrictionFactor; computed from velocity,
                // hydraulic radius and viscosity.
                if (FrictionMethod is DarcyWeisbach)
                {
                    if (double.IsNaN(m_ReynoldsNumber))
                    {
                        ReynoldsNumber = m_ReynoldsNumber = ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity,
                                                                                                                   HydraulicRadius,
                                                                                          KinematicViscosity);
                    }
                    return m_ReynoldsNumber;
                }
                return 0.0;
            }
            set
            {
                if (FrictionMethod is DarcyWeisbach)
                {
                    ((TrapezoidalWorksheetElementManager)Manager).ReynoldsNumberField.SetValue(Id, value);
                }
            }
        }

        #endregion

        #region Rating Table Properties

        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                // Rebuilt from the manager's row list on every read. The same ArrayList instance
                // is cleared and refilled, so a list returned earlier changes with each read.
                m_RatingTableSetupCollection.Clear();
                ICollectionFieldListManager listMgr = (ICollectionFieldListManager)((TrapezoidalWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                for(int i=0;i<listMgr.Count;i++)
                {
                    RatingTableSetupElement element = new RatingTableSetupElement();
                    // Each row index yields one element with its four columns read as doubles.
                    element.FieldID = (double)listMgr.Field("FieldID").GetValue(i);
                    element.Minimum= (double)listMgr.Field("Minimum").GetValue(i);
                    element.Maximum= (double)listMgr.Field("Maximum").GetValue(i);
                    element.Increment = (double)listMgr.Field("Increment").GetValue(i);
                    m_RatingTableSetupCollection.Add(element);
                }
                return m_RatingTableSetupCollection;
            }
            set
            {
                // The assigned list becomes the backing list, so the next getter read clears and
                // refills that caller-supplied list.
                m_RatingTableSetupCollection = value;
                ICollectionFieldListManager list = (ICollectionFieldListManager)((TrapezoidalWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                // All existing rows are removed by deleting index 0 until the count is 0; then one
                // row is appended per element, in order.
                while(list.Count != 0)
                    list.Delete(0);
                IEditField fid = (IEditField)list.Field("FieldID");
                IEditField min = (IEditField)list.Field("Minimum");
                IEditField max = (IEditField)list.Field("Maximum");
                IEditField step = (IEditField)list.Field("Increment");
                for(int i=0;i<m_RatingTableSetupCollection.Count;i++)
                {
                    // Values are written by the id that Add returns, not by the loop index.
                    int id=list.Add();
                    fid.SetValue(id,((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    min.SetValue(id,((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    max.SetValue(id,((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    step.SetValue(id, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }
                ((TrapezoidalWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, list);
            }
        }
        #endregion

        #region Options and Misc
        public IFrictionMethod FrictionMethod
        {
            get
            {
                // Manning, Hazen-Williams and Kutter return shared instances, while each
                // Darcy-Weisbach selection builds a new object on every read. Unrecognized
                // selections fall back to Manning.
                switch (SelectedFrictionMethod)
                {
                    case SelectedFrictionMethod.Mannings:
                        return Mannings.Instance;
                    case SelectedFrictionMethod.HazenWilliams:
                        return HazenWilliams.Instance;
                    case SelectedFrictionMethod.Kutters:
                        return Kutters.Instance;
                    case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
                        return new DarcyWeisbach(new ColeBrookWhite(false));
                    case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
                        return new DarcyWeisbach(new SwameeJain(false));
					default:
                        return Mannings.Instance;
                }
            }
        }

        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                // The field must hold a boxed int. A value of -1 marks it unset: Mannings is
                // stored back through the setter, and the raw value 0 is returned for this read.
                int selectedFrictionMethodValue = (int)((TrapezoidalWorksheetElementManager)Manager).SelectedFrictionMethodField.GetValue(Id);
                if (selectedFrictionMethodValue == -1)
                {
                    //non-initialized field value, set to default
                    SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
                    selectedFrictionMethodValue = 0;
                }
                return (SelectedFrictionMethod)selectedFrictionMethodValue;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).SelectedFrictionMethodField.SetValue(Id, value);
            }
        }

        public GVFBackwater SelectedGVFBackwater
        {
            get
            {
                // Read from the manager on each access and not cached; ProfilePoints uses it to
                // pick the run direction, and the velocity getters pass it on as an integer.
                return (GVFBackwater)((TrapezoidalWorksheetElementManager)Manager).SelectedGVFBackwaterField.GetValue(Id);
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).SelectedGVFBackwaterField.SetValue(Id, value);
            }
        }

        public GVFMethod SelectedGVFMethod
        {
            get
            {
                return (GVFMethod)((TrapezoidalWorksheetElementManager)Manager).SelectedGVFMethodField.GetValue(Id);
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).SelectedGVFMethodField.SetValue(Id, value);
            }
        }

        public double DownstreamDepth
        {
            get
            {
                // Not cached: read from the field each time. It is the starting depth for a
                // backwater run and receives the end depth of a run started upstream.
                return (double)((TrapezoidalWorksheetElementManager)Manager).DownstreamDepthField.GetValue(Id);
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).DownstreamDepthField.SetValue(Id, value);
            }
        }

        public double UpstreamDepth
        {
            get
            {
                // Starting depth for any profile run that is not backwater; read directly from its
                // field.
                return (double)((TrapezoidalWorksheetElementManager)Manager).UpstreamDepthField.GetValue(Id);
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).UpstreamDepthField.SetValue(Id, value);
            }
        }
        #endregion 

        #endregion

        #region Gradually Varied Flow

        public ArrayList ProfilePoints
        {
            get
            {
                // If the calculator returns an empty list, Count stays at 0, so the next read
                // rebuilds the subreach and repeats the run.
                if (m_ProfilePoints.Count == 0)
                {
                    // Building the subreach reads length, slopes, critical values, depth,
                    // geometry, discharge, roughness, friction factor and viscosity, so this one
                    // call can set off the whole section solve.
                    m_SubReach = new TrapezoidalGraduallyVariedFlowSubreach(Length, ChannelSlope, CriticalSlope, CriticalDepth, Depth,
                                                                            BottomWidth, LeftSideSlope, RightSideSlope, Discharge, 
                                                                            RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity);

                    string calcMsg = "";
                               
					// Backwater runs start from the downstream depth; any other selection starts
					// from the upstream depth.
					if(SelectedGVFBackwater == GVFBackwater.Backwater)
					{
                        m_SubReach.Station1.Depth = DownstreamDepth;
                        m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(m_SubReach,
                            NumberOfSteps, out calcMsg);
					}
					else
					{
                        m_SubReach.Station1.Depth = UpstreamDepth;
                        // The upstream calculation writes the downstream depth it reaches into
                        // m_DownstreamDepth, which is then stored as DownstreamDepth.
                        m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(m_SubReach, ref m_DownstreamDepth,
                            NumberOfSteps, out calcMsg);
                        DownstreamDepth = m_DownstreamDepth;
					}

                    // After either run, the messages, profile description, station collection and
                    // zone-3 flag are taken from the calculator and stored on this element.
                    CalculationMessages = calcMsg;
                    GVFProfileType = m_DirectStepProfileCalculator.ProfileDescription;
                    m_GVFProfileStationCollection = m_DirectStepProfileCalculator.GVFProfileStationCollection;
                    m_IsZone3Profile = m_DirectStepProfileCalculator.IsZone3Profile(m_SubReach);
                }
                return m_ProfilePoints;
            }
        }

        public bool IsZone3Profile
        {
            get
            {
                // Need to trigger solve....
                ArrayList pointCollection = ProfilePoints;

                return m_IsZone3Profile;
            }
        }

        /// <summary>
        /// Null until ProfilePoints has run; unlike IsZone3Profile, this getter does not trigger
        /// the run.
        /// </summary>
        public ArrayList GVFProfileStationCollection
        {
            get
            {
                return m_GVFProfileStationCollection;
            }
        }

        public TrapezoidalGraduallyVariedFlowSubreach SubReach
        {
            get
            {
                // The subreach is built only in ProfilePoints, so a missing subreach starts the
                // profile run.
                if (m_SubReach == null)
                {
                    IList points = ProfilePoints;
                }
                return m_SubReach;
            }
        }

        public double Length
        {
            get
            {
                // Reach length handed to the subreach constructor; read from the field on every
                // access.
                return (double)((TrapezoidalWorksheetElementManager)Manager).LengthField.GetValue(Id);
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).LengthField.SetValue(Id, value);
            }
        }

        public double NumberOfSteps
        {
            get
            {
                // Step count handed to the direct-step calculator; stored and returned as a
                // double.
                return (double)((TrapezoidalWorksheetElementManager)Manager).NumberOfStepsField.GetValue(Id);
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).NumberOfStepsField.SetValue(Id, value);
            }
        }

        public double ProfileHeadloss
        {
            get
            {
                // Recomputed from m_SubReach on every read and written to its field.
                // m_ProfileHeadloss is overwritten each time rather than used as a cache, so
                // ProfilePoints must run first.
                ProfileHeadloss = m_ProfileHeadloss = m_DirectStepProfileCalculator.CalculateHeadloss(m_SubReach);
                return m_ProfileHeadloss;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).ProfileHeadlossField.SetValue(Id, value);
            }
        }

        public double DownstreamVelocity
        {
            get
            {
                // Recomputed on each read like ProfileHeadloss, with the backwater selection
                // passed as its integer enum value.
                DownstreamVelocity = m_DownstreamVelocity = 
                    m_DirectStepProfileCalculator.CalculateDownstreamVelocity(m_SubReach, (int) SelectedGVFBackwater);
                return m_DownstreamVelocity;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).DownstreamVelocityField.SetValue(Id, value);
            }
        }

        public double UpstreamVelocity
        {
            get
            {
                // Same pattern as DownstreamVelocity, for the upstream end of the reach.
                UpstreamVelocity = m_UpstreamVelocity = 
                    m_DirectStepProfileCalculator.CalculateUpstreamVelocity(m_SubReach, (int) SelectedGVFBackwater);
                return m_UpstreamVelocity;
            }
            set
            {
                ((TrapezoidalWorksheetElementManager)Manager).UpstreamVelocityField.SetValue(Id, value);
            }
        }

        public double ConjugateNormalDepth
        {
            get
            {
                // Returns 0 for every element and reads no state.
                return 0;
            }
        }
        #endregion

    }
}
