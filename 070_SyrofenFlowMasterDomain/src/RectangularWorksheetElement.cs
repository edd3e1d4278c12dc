/*
 * Computes uniform-flow and gradually varied flow results for a rectangular channel on one
 * worksheet element, whose inputs and outputs live in per-Id fields of a
 * RectangularWorksheetElementManager. Each numeric property fills a private cache that starts at
 * NaN. It either loads the stored value or, when WorksheetSolveFor names that quantity, checks
 * that its inputs are positive, solves for it through a RectangularSection and writes the result
 * back through its own setter. Derived values chain through one another, so reading FlowArea pulls
 * in Depth and BottomWidth, and CriticalSlope pulls in Discharge, ChannelSlope and
 * RoughnessCoefficient. The profile properties build a subreach and run a
 * DirectStepProfileCalculator, starting from the downstream depth for backwater and from the
 * upstream depth otherwise. Solve reads every result in an order that builds the subreach before
 * the values that depend on it.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Encapsulates data and methods pertaining to rectangular solve for uniform flow parameters..
    /// </summary>
    public class RectangularWorksheetElement : LinkWorksheetElement
    {
        #region Private Members
        /// <summary>
        /// Each cache starts at NaN, which the getters read as not yet loaded or computed. Nothing
        /// in this class resets them, so once a getter stores a non-NaN value it is returned on
        /// every later read. The setters write only to the manager's field, never to these caches.
        /// </summary>
        private double m_Depth = double.NaN;
        private double m_Discharge = double.NaN;
        private double m_Roughness = double.NaN;
        private double m_ChannelSlope = double.NaN;
        private double m_BottomWidth = double.NaN;
        private double m_KinematicViscosity = double.NaN;
        private double m_FlowArea = double.NaN;
        private double m_WettedPerimeter = double.NaN;
        private double m_HydraulicRadius = double.NaN;
        private double m_TopWidth  = double.NaN;
        private double m_CriticalDepth  = double.NaN;
        private double m_CriticalSlope  = double.NaN;
        private double m_Velocity  = double.NaN;
        private double m_VelocityHead  = double.NaN;
        private double m_SpecificEnergy  = double.NaN;
        private double m_FroudNumber  = double.NaN;
        private double m_FrictionFactor  = double.NaN;
        private double m_ReynoldsNumber  = double.NaN;

        /// <summary>
        /// Set only as a side effect of ProfilePoints, so it stays false until the profile has been
        /// calculated.
        /// </summary>
        private bool m_IsZone3Profile = false;
        /// <summary>
        /// Null until ProfilePoints has run; after that it holds the station list taken from the
        /// calculator.
        /// </summary>
        private ArrayList m_GVFProfileStationCollection;
        /// <summary>
        /// An empty list means the profile has not been calculated. ProfilePoints recalculates for
        /// as long as the list stays empty, which includes the case where a calculation returns no
        /// points.
        /// </summary>
        private ArrayList m_ProfilePoints = new ArrayList();

        /// <summary>
        /// Working copies used while the profile is computed. m_DownstreamDepth is passed by ref,
        /// so the calculation that starts upstream can return the downstream depth through it.
        /// </summary>
        private double m_DownstreamDepth  = double.NaN;
        private double m_UpstreamDepth  = double.NaN;
        /// <summary>
        /// These three hold only the last computed value. Their getters recompute on every read and
        /// never test them for NaN.
        /// </summary>
        private double m_ProfileHeadloss  = double.NaN;
        private double m_DownstreamVelocity  = double.NaN;
        private double m_UpstreamVelocity  = double.NaN;

        /// <summary>
        /// A reused list instance: the getter clears and refills it on every read, and the setter
        /// replaces it with the caller's list.
        /// </summary>
        private ArrayList m_RatingTableSetupCollection = new ArrayList();

        /// <summary>
        /// The section supplies the formulas for every uniform-flow getter. One profile calculator
        /// is kept per element, so its ProfileDescription, station collection and zone-3 test
        /// describe the last run.
        /// </summary>
        private RectangularSection m_RectangularSection = new RectangularSection();
        private DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();
        /// <summary>
        /// Null until ProfilePoints or SubReach builds it. ProfileHeadloss and UpstreamVelocity
        /// read it directly.
        /// </summary>
        private RectangularGraduallyVariedFlowSubreach m_SubReach;
        #endregion

        #region Constructors
        /// <summary>
        /// Does no setup of its own: every cached value starts at NaN and is loaded or solved on
        /// its first read.
        /// </summary>
        public RectangularWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Two separate stored fields back this property: a roughness height for both
        /// Darcy-Weisbach choices and a roughness coefficient for every other method. When
        /// roughness is being solved for, it is back-computed from slope, velocity and hydraulic
        /// radius.
        /// </summary>
        public double RoughnessCoefficient
        {
            get
            {
                if (double.IsNaN(m_Roughness))
                {
                    // Solving for roughness requires positive discharge, depth and slope. Velocity
                    // here comes from discharge over flow area, and FrictionFactor may in turn
                    // need ReynoldsNumber.
                    if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
                    {
                        if(Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        
                        if(Depth <= 0)
                        {
                            throw new Exception(TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }                        

                        if(ChannelSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmChannelSlopeMustBeGreaterThanZero"]);
                        }
                        
                        // Assigning through the property also stores the result in whichever
                        // manager field matches the current friction method.
                        RoughnessCoefficient = m_Roughness = m_RectangularSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity,  HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
                    }
                    else if (SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                    {
                        m_Roughness = (double) ((RectangularWorksheetElementManager)Manager).RoughnessHeightField.GetValue(Id);
                    }
                    else
                    {
                        m_Roughness = (double) ((RectangularWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
                    }
                }

                return m_Roughness;
            }
            set
            {
                // The field written depends on SelectedFrictionMethod at the time of the call, and
                // it is the same field the getter chooses.
                if (SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain)
                {
                    ((RectangularWorksheetElementManager)Manager).RoughnessHeightField.SetValue(Id, value);
                }
                else
                {
                    ((RectangularWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
                }
            }
        }
             
        /// <summary>
        /// When slope is being solved for, it is the friction slope for the given depth, found from
        /// velocity, roughness and hydraulic radius. Otherwise the stored slope is loaded.
        /// </summary>
        public double ChannelSlope
        {
            get
            {
                if (double.IsNaN(m_ChannelSlope))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
                    {
                        // Only discharge and depth are checked here. A non-positive value of
                        // either throws before any friction formula runs.
                        if(Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                        
                        if(Depth <= 0)
                        {
                            throw new Exception(TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }                        

                        ChannelSlope = m_ChannelSlope = m_RectangularSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);
                    }
                    else
                    {
                        m_ChannelSlope = (double) ((RectangularWorksheetElementManager)Manager).SlopeField.GetValue(Id);
                    }
                }

                return m_ChannelSlope;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).SlopeField.SetValue(Id,value);
            }
        }

        /// <summary>
        /// When normal depth is being solved for, the section computes it from roughness, slope,
        /// top width and the absolute discharge. Otherwise the stored depth is loaded.
        /// </summary>
        public double Depth
        {
            get
            {
                if (double.IsNaN(m_Depth))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
                    {
                        if(Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                
                        if(ChannelSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        } 
                        
                        // TopWidth depends only on BottomWidth, so depth can be solved without
                        // reading FlowArea or Velocity. Both of those read Depth, which would call
                        // back into this getter while m_Depth is still NaN and recurse without
                        // end.
                        Depth = m_Depth = m_RectangularSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, TopWidth, Math.Abs(Discharge), KinematicViscosity, FrictionMethod);
                    }
                    else
                    {
                        m_Depth = (double) ((RectangularWorksheetElementManager)Manager).DepthField.GetValue(Id);
                    }
                }

                return m_Depth;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// When width is being solved for, it is computed from discharge, depth, slope and
        /// roughness. TopWidth and FlowArea are not read here, because both of them need
        /// BottomWidth.
        /// </summary>
        public double BottomWidth
        {
            get
            {
                if (double.IsNaN(m_BottomWidth))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.BottomWidth)
                    {
                        if(Discharge <= 0.0)
                        {
                            throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
                        }
                
                        if(Depth <= 0)
                        {
                            throw new Exception(TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }

                        BottomWidth = m_BottomWidth = m_RectangularSection.CalculateBottomWidth(Discharge, Depth,  ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
                    }
                    else
                    {
                        m_BottomWidth = (double) ((RectangularWorksheetElementManager)Manager).BottomWidthField.GetValue(Id);
                    }
                }

                return m_BottomWidth;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).BottomWidthField.SetValue(Id, value);
            }
        }

        public double Discharge
        {
            get
            {
                if (double.IsNaN(m_Discharge))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    {
                        if(Depth <= 0)
                        {
                            throw new Exception(TextManager.Current["fmNormalDepthMustBeGreaterThanZero"]);
                        }

                        if(ChannelSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmSlopeMustBeGreaterThanZero"]);
                        }                        

                        // Depth and slope are checked first because velocity and flow area both
                        // depend on them. The discharge then combines velocity with flow area.
                        Discharge = m_Discharge = m_RectangularSection.CalculateDischarge(Velocity, FlowArea);
                    }
                    else
                    {
                        m_Discharge = (double) ((RectangularWorksheetElementManager)Manager).DischargeField.GetValue(Id);
                    }
                }

                return m_Discharge;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Always computed from Depth and BottomWidth and never loaded from the store. The computed
        /// value is written to the store through the setter.
        /// </summary>
        public double FlowArea
        {
            get
            {
                if (double.IsNaN(m_FlowArea))
                {
                    FlowArea = m_FlowArea = m_RectangularSection.CalculateFlowArea(Depth, BottomWidth);
                }

                return m_FlowArea;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Like FlowArea, it is computed only from Depth and BottomWidth.
        /// </summary>
        public double WettedPerimeter
        {
            get
            {
                if (double.IsNaN(m_WettedPerimeter))
                {
                    WettedPerimeter = m_WettedPerimeter = m_RectangularSection.CalculateWettedPerimeter(Depth, BottomWidth);
                }

                return m_WettedPerimeter;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
            }
        }

        public double HydraulicRadius
        {
            get
            {
                if (double.IsNaN(m_HydraulicRadius))
                {
                    // Area over wetted perimeter: for example, an area of 8 and a perimeter of 8
                    // give 1. This first value passes through the setter before the zero check
                    // below.
                    HydraulicRadius = m_HydraulicRadius = FlowArea/WettedPerimeter;

                    // A zero area with a zero perimeter divides to NaN, which would also leave the
                    // cache looking unset. Forcing 0 covers that case, and any zero area gives a
                    // radius of 0.
                    if (FlowArea == 0)
                    {
                        HydraulicRadius = m_HydraulicRadius = 0;
                    }
                }

                return m_HydraulicRadius;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).HydraulicRadiusField.SetValue(Id, value);
            }
        }
        
        public double TopWidth
        {
            get
            {
                if (double.IsNaN(m_TopWidth))
                {
                    // For this section the top width depends on BottomWidth alone, not on depth.
                    TopWidth = m_TopWidth = m_RectangularSection.CalculateTopWidth(BottomWidth);
                }

                return m_TopWidth;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
            }
        }

        public double CriticalDepth
        {
            get
            {
                if (double.IsNaN(m_CriticalDepth))
                {                   
                    // Computed from depth, the signed discharge and top width; it is never loaded
                    // from the store.
                    CriticalDepth = m_CriticalDepth = m_RectangularSection.CalculateCriticalDepth(Depth, Discharge, TopWidth);
                }

                return m_CriticalDepth;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).CriticalDepthField.SetValue(Id, value);
            }
        }

        public double CriticalSlope
        {
            get
            {
                if (double.IsNaN(m_CriticalSlope))
                {
                    // Area, top width and wetted perimeter are evaluated at critical depth, not at
                    // normal depth, before they are passed to the critical slope calculation.
                    double criticalFlowArea = m_RectangularSection.CalculateFlowArea(CriticalDepth, BottomWidth);
                    double criticalTopWidth = m_RectangularSection.CalculateTopWidth(BottomWidth);
                    double criticalWettedPerimeter = m_RectangularSection.CalculateWettedPerimeter(CriticalDepth, BottomWidth);

                    // A negative discharge negates the section's result, so the critical slope's
                    // sign matches the discharge's. A zero or positive discharge keeps the result
                    // as it is.
                    if (Discharge < 0)
                    {
                        CriticalSlope = m_CriticalSlope = - m_RectangularSection.CalculateCriticalSlope(RoughnessCoefficient, CriticalDepth, Depth, ChannelSlope,  FrictionMethod,  criticalFlowArea, criticalTopWidth, criticalWettedPerimeter, KinematicViscosity);
                    }
                    else
                    {
                        CriticalSlope = m_CriticalSlope = m_RectangularSection.CalculateCriticalSlope(RoughnessCoefficient, CriticalDepth, Depth, ChannelSlope,  FrictionMethod,  criticalFlowArea, criticalTopWidth, criticalWettedPerimeter, KinematicViscosity);
                    }
                }

                return m_CriticalSlope;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).CriticalSlopeField.SetValue(Id, value);
            }
        }
                
        public double Velocity
        {
            get
            {
                if (double.IsNaN(m_Velocity))
                {
                    // In discharge mode, velocity must not depend on Discharge, because the
                    // Discharge getter reads Velocity while its own cache is still NaN. The
                    // velocity is found from slope, roughness and hydraulic radius instead.
                    if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    {
                        if (ChannelSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmChannelSlopeMustBeGreaterThanZero"]);
                        }
                        Velocity = m_Velocity = m_RectangularSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
                    }
                    else
                    {
                        // In every other mode it follows from continuity, discharge over flow
                        // area: for example, a discharge of 12 over an area of 8 gives 1.5.
                        Velocity = m_Velocity = m_RectangularSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
                    }
                }

                return m_Velocity;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
            }
        }

        public double VelocityHead
        {
            get
            {
                if (double.IsNaN(m_VelocityHead))
                {   
                    // Depends on Velocity only, so it follows whichever velocity branch applied.
                    VelocityHead = m_VelocityHead = m_RectangularSection.CalculateVelocityHead(Velocity);
                }

                return m_VelocityHead;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).VelocityHeadField.SetValue(Id, value);
            }
        }
        
        public double SpecificEnergy
        {
            get
            {
                if (double.IsNaN(m_SpecificEnergy))
                {
                    // Combines Depth with VelocityHead, which pulls in the whole velocity chain.
                    SpecificEnergy = m_SpecificEnergy = m_RectangularSection.CalculateSpecificEnergy(Depth, VelocityHead);
                }

                return m_SpecificEnergy;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).SpecificEnergyField.SetValue(Id, value);
            }
        }

        public double FroudeNumber
        {
            get
            {
                if (double.IsNaN(m_FroudNumber))
                {
                    // Uses the absolute discharge, so reverse flow gives the same Froude number as
                    // forward flow of equal size.
                    FroudeNumber = m_FroudNumber = m_RectangularSection.CalculateFroudeNumberGivenDepth(Depth, Math.Abs(Discharge), TopWidth, FlowArea);
                }

                return m_FroudNumber;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).FroudeNumberField.SetValue(Id, value);
            }
        }

        public string FlowType
        {
            get
            {
                // Not cached: each read classifies the flow from the Froude number, depth and
                // critical depth, writes the localized label to the store and returns what the
                // store then holds.
                switch (m_RectangularSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth))
                {
                    case(Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical):
                        FlowType = TextManager.Current["fmFlowTypeSubCritical"];
                        break;
                    case(Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical):
                        FlowType = TextManager.Current["fmFlowTypeCritical"];
                        break;                    
                    case(Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical):
                        FlowType = TextManager.Current["fmFlowTypeSuperCritical"];
                        break;
                    // A classification not listed here writes nothing, so the label stored earlier
                    // is returned.
                    default:
                        break;
                }

                return (string) ((RectangularWorksheetElementManager)Manager).FlowTypeField.GetValue(Id);
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).FlowTypeField.SetValue(Id, value);
            }
        }

        public double KinematicViscosity
        {
            get
            {
                // Read-only input, loaded once and passed to every friction calculation.
                if (double.IsNaN(m_KinematicViscosity))
                {
                    m_KinematicViscosity = (double) ((RectangularWorksheetElementManager)Manager).KinematicViscosityField.GetValue(Id);
                }

                return m_KinematicViscosity;
            }
        }

        public double FrictionFactor
        {
            get
            {
                // Meaningful only for Darcy-Weisbach. For other methods a read returns 0 and the
                // setter ignores writes.
                if(FrictionMethod is DarcyWeisbach)
                {
                    if (double.IsNaN(m_FrictionFactor))
                    {
                        // Checked here because the factor is solved from the slope together with
                        // velocity, hydraulic radius and the Reynolds number.
                        if (ChannelSlope <= 0)
                        {
                            throw new Exception(TextManager.Current["fmChannelSlopeMustBeGreaterThanZero"]);
                        }
                        FrictionFactor = m_FrictionFactor = ((DarcyWeisbach) FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);                   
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
                if(FrictionMethod is DarcyWeisbach)
                {
                    ((RectangularWorksheetElementManager)Manager).FrictionFactorField.SetValue(Id, value);
                }
            }
        }

        public double ReynoldsNumber
        {
            get
            {
                // As with FrictionFactor, other methods get 0. For Darcy-Weisbach the value comes
                // from velocity, hydraulic radius and kinematic viscosity.
                if(FrictionMethod is DarcyWeisbach)
                {
                    if (double.IsNaN(m_ReynoldsNumber))
                    {
                        ReynoldsNumber = m_ReynoldsNumber = ((DarcyWeisbach) FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius, KinematicViscosity);                   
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
                if(FrictionMethod is DarcyWeisbach)
                {
                    ((RectangularWorksheetElementManager)Manager).ReynoldsNumberField.SetValue(Id,value);
                }
            }
        }

        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                // Rebuilt from the stored rows on every read, and the same list instance is
                // returned each time. A list obtained earlier is therefore emptied and refilled by
                // the next read.
                m_RatingTableSetupCollection.Clear();
                
                // Each stored row supplies FieldID, Minimum, Maximum and Increment, each read as a
                // double.
                ICollectionFieldListManager ratingTableSetup = (ICollectionFieldListManager)((RectangularWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                for(int i=0; i < ratingTableSetup.Count; i++)
                {
                    RatingTableSetupElement ratingTableSetupElement  = new RatingTableSetupElement();
                    ratingTableSetupElement.FieldID = (double) ratingTableSetup.Field("FieldID").GetValue(i);
                    ratingTableSetupElement.Minimum = (double) ratingTableSetup.Field("Minimum").GetValue(i);
                    ratingTableSetupElement.Maximum = (double) ratingTableSetup.Field("Maximum").GetValue(i);
                    ratingTableSetupElement.Increment = (double) ratingTableSetup.Field("Increment").GetValue(i);

                    m_RatingTableSetupCollection.Add(ratingTableSetupElement);
                }

                return m_RatingTableSetupCollection;
            }
            set
            {
                // The caller's list becomes the member list, so later reads clear and refill that
                // same object.
                m_RatingTableSetupCollection = value;

                ICollectionFieldListManager ratingTableSetup = (ICollectionFieldListManager) ((RectangularWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                // All stored rows are removed first by deleting index 0 until the count reaches
                // zero, so an empty input list leaves an empty table.
                while(ratingTableSetup.Count != 0)
                {
                    ratingTableSetup.Delete(0);
                }
                    
                // The edit handles are fetched once and reused for each new row index that Add
                // returns.
                IEditField fieldID = (IEditField)ratingTableSetup.Field("FieldID");
                IEditField minimum = (IEditField)ratingTableSetup.Field("Minimum");
                IEditField maximum = (IEditField)ratingTableSetup.Field("Maximum");
                IEditField increment = (IEditField)ratingTableSetup.Field("Increment");
                
                // Each entry must be a RatingTableSetupElement, or the cast throws after the
                // earlier rows have already been added.
                for(int i=0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    int j = ratingTableSetup.Add();

                    fieldID.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    minimum.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    maximum.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    increment.SetValue(j,((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }

                ((RectangularWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, ratingTableSetup); 
            }
        }

        public IFrictionMethod FrictionMethod
        {
            get
            {
                // Maps the stored choice to a friction formula. The three singleton methods are
                // shared, while both Darcy-Weisbach choices build a new object on each read and
                // differ only in the friction-factor solver they wrap. Any other value falls back
                // to Manning.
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
                // Read as a plain int so the -1 marker can be recognized before the value is cast
                // to the enum.
                int selectedFrictionMethodValue = (int)((RectangularWorksheetElementManager)Manager).SelectedFrictionMethodField.GetValue(Id);

                if (selectedFrictionMethodValue == -1)
                {
                    // There was no previous friction method set.  Set it to Mannings as default.
                    SelectedFrictionMethod = FlowMaster.Domain.SelectedFrictionMethod.Mannings;
                    selectedFrictionMethodValue = (int) SelectedFrictionMethod.Mannings;
                }
            
                return (SelectedFrictionMethod) selectedFrictionMethodValue;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).SelectedFrictionMethodField.SetValue(Id, value);
            }
        }

        public GVFBackwater SelectedGVFBackwater
        {
            get
            {
                return (GVFBackwater) ((RectangularWorksheetElementManager)Manager).SelectedGVFBackwaterField.GetValue(Id);
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).SelectedGVFBackwaterField.SetValue(Id, value);
            }
        }

        public GVFMethod SelectedGVFMethod
        {
            get
            {
                return (GVFMethod) ((RectangularWorksheetElementManager)Manager).SelectedGVFMethodField.GetValue(Id);
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).SelectedGVFMethodField.SetValue(Id, value);
            }
        }

        public double DownstreamDepth
        {
            get
            {
                // Not cached: always read straight from the store, so depths that ProfilePoints
                // writes back are seen at once. UpstreamDepth works the same way.
                return (double) ((RectangularWorksheetElementManager)Manager).DownstreamDepthField.GetValue(Id);
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).DownstreamDepthField.SetValue(Id, value);
            }
        }

        public double UpstreamDepth
        {
            get
            {
                return (double) ((RectangularWorksheetElementManager)Manager).UpstreamDepthField.GetValue(Id);
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).UpstreamDepthField.SetValue(Id, value);
            }
        }

        public ArrayList ProfilePoints
        {
            get
            {
                // An empty list triggers a full recalculation. It rebuilds m_SubReach and
                // overwrites the depths, messages, profile type, stations and zone-3 flag.
                if(m_ProfilePoints.Count == 0)
                {
                    // The subreach takes the reach length, slope, critical slope and depth, normal
                    // depth, width, discharge and friction data. Reading this property therefore
                    // pulls in those uniform-flow values first.
                    m_SubReach = new RectangularGraduallyVariedFlowSubreach(Length, ChannelSlope, CriticalSlope, CriticalDepth, Depth, BottomWidth, 0, 0, 0, Discharge, 
                                                                                                        RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity);

                    string calculationMessages = "";
                    m_DownstreamDepth = DownstreamDepth;
                    m_UpstreamDepth = UpstreamDepth;
                    // A backwater profile starts from the stored downstream depth. Otherwise the
                    // start is the upstream depth, and the calculator returns the downstream depth
                    // through the ref argument while m_UpstreamDepth keeps the stored value.
                    if(SelectedGVFBackwater == GVFBackwater.Backwater)
                    {
                        m_SubReach.Station1.Depth = m_DownstreamDepth;
                        m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(m_SubReach, NumberOfSteps, out calculationMessages);
                    }
                    else
                    {
                        m_SubReach.Station1.Depth = m_UpstreamDepth;
                        m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(m_SubReach, ref m_DownstreamDepth, NumberOfSteps, out calculationMessages);
                    }

                    // Messages from this run replace the stored ones.
                    CalculationMessages = calculationMessages;
                    // These write back the m_ fields, which hold the stored depths or, in upstream
                    // mode, the downstream depth computed by the calculator.
                    DownstreamDepth = m_DownstreamDepth;
                    UpstreamDepth = m_UpstreamDepth;
                    // The profile type, stations and zone-3 test are read from the calculator
                    // after the run, so they describe this subreach.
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
                // Reads ProfilePoints only so that the profile is calculated, since the flag is
                // set there.
                ArrayList profilePoints = this.ProfilePoints;
                return m_IsZone3Profile;
                        
            }
        }

        public ArrayList GVFProfileStationCollection
        {
            get
            {
                // Returns null until ProfilePoints has been read; this getter does not start the
                // calculation itself.
                return m_GVFProfileStationCollection; 
            }
        }

        public RectangularGraduallyVariedFlowSubreach SubReach
        {
            get
            {
                // Forces the profile calculation when no subreach exists yet, then returns the
                // subreach it built.
                if(m_SubReach == null)
                {
                    IList profilePoints = this.ProfilePoints;
                }
                
                return m_SubReach;
            }
        }

        public double Length
        {
            get 
            {
                return (double) ((RectangularWorksheetElementManager)Manager).LengthField.GetValue(Id); 
            }   
            set
            {
                ((RectangularWorksheetElementManager)Manager).LengthField.SetValue(Id, value); 
            }
        }

        public double NumberOfSteps
        {
            get 
            {
                // Stored as a double and passed as the step count to the profile calculator.
                return (double) ((RectangularWorksheetElementManager)Manager).NumberOfStepsField.GetValue(Id); 
            }   
            set
            {
                ((RectangularWorksheetElementManager)Manager).NumberOfStepsField.SetValue(Id, value); 
            }
        }

        public double ProfileHeadloss
        {
            get
            {
                // ProfileHeadloss, DownstreamVelocity and UpstreamVelocity are not cached.
                // ProfileHeadloss and UpstreamVelocity use m_SubReach directly and depend on it
                // having been built first; DownstreamVelocity reads SubReach, which builds it.
                ProfileHeadloss = m_ProfileHeadloss =  m_DirectStepProfileCalculator.CalculateHeadloss(m_SubReach);
                return m_ProfileHeadloss;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).ProfileHeadlossField.SetValue(Id, value);
            }
        }

        public double DownstreamVelocity
        {
            get
            {
                // Reading SubReach builds the subreach if needed, which is why Solve reads this
                // before UpstreamVelocity and ProfileHeadloss. The backwater choice is passed as
                // its int value.
                DownstreamVelocity = m_DownstreamVelocity =  m_DirectStepProfileCalculator.CalculateDownstreamVelocity(SubReach, (int)SelectedGVFBackwater);
                return m_DownstreamVelocity;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).DownstreamVelocityField.SetValue(Id, value);
            }
        }

        public double UpstreamVelocity
        {
            get
            {
                // Uses m_SubReach as it was already built and passes the backwater choice as an
                // int.
                UpstreamVelocity = m_UpstreamVelocity =  m_DirectStepProfileCalculator.CalculateUpstreamVelocity(m_SubReach, (int)SelectedGVFBackwater);
                return m_UpstreamVelocity;
            }
            set
            {
                ((RectangularWorksheetElementManager)Manager).UpstreamVelocityField.SetValue(Id, value);
            }
        }

        public double ConjugateNormalDepth
        {
            get
            {
                return 0;
            }
        }

        #endregion               
        
        #region Public Methods
        public override void Solve()
        {
            base.Solve();

            // Instantiate any members that aren't already.
            SelectedFrictionMethod current = SelectedFrictionMethod;

            // FlowArea pulls in Depth and BottomWidth, and CriticalSlope later pulls in Discharge,
            // ChannelSlope and RoughnessCoefficient. Whichever input is being solved for is
            // therefore computed and stored, even though none of them is read by name.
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
            // FlowType comes after FroudeNumber and CriticalDepth, whose cached values it reuses.
            string flowType = FlowType;

            double frictionFactor = FrictionFactor;
            double reynoldsNumber = ReynoldsNumber;

            double upstreamDepth = UpstreamDepth;
            double downstreamDepth = DownstreamDepth;

            // DownstreamVelocity must come before UpstreamVelocity and ProfileHeadloss. It reads
            // SubReach, which runs the profile and builds the m_SubReach that the other two use
            // directly.
            double downstreamVelocity = DownstreamVelocity;
            double upstreamVelocity = UpstreamVelocity;
            
            double profileHeadloss = ProfileHeadloss;
            string profileDescription = ProfileDescription;
        }

        /// <summary>
        /// Copies discharge, step count and velocity from another element by reading its getters,
        /// which may trigger that element's own solve, and writes them to this element's store. Any
        /// cache this instance has already filled keeps returning its earlier value.
        /// </summary>
        public void Copy(RectangularWorksheetElement aSourceRectangular)
        {
            Discharge = aSourceRectangular.Discharge;
            NumberOfSteps = aSourceRectangular.NumberOfSteps;
            Velocity = aSourceRectangular.Velocity;
        }
        #endregion Public Methods
    }
}
