/*
 * Holds the state of one conduit for a gradually varied flow solver and gravity sewer design: node
 * and branch identifiers, inlet, middle and outlet results, loss coefficients, infiltration
 * settings, time-series arrays and design limits. Nearly every member gets or sets a private field
 * without checks, so other code writes results here and reads them back. A few members compute
 * from that shared state: crown setters turn a crown into an invert and flag that end as designed,
 * ratio and slope getters divide stored values, and design accessors swap ends when
 * StartStopReversed is true. ConduitShape, ConduitSection and Length must be set before those are
 * used.
 */
#region using ...
using System.Collections;

using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Hydraulics.UniformFlowSections;

#endregion

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// The class declares no constructor, so every field starts at its type default except
    /// m_maximumRise (-1), m_designedVelocity (1.0) and m_designedCatalogPipeIndex (-1). The
    /// arrays, the ArrayLists and the section fields start null until a caller assigns them. No
    /// setter here validates, clamps or converts its value; each one stores exactly what it is
    /// given, so any range rule has to be kept by the code that fills the object.
    /// </summary>
    public class GVFConduit
    {
        #region Private Fields

        /// <summary>
        /// Identity and network position. The node IDs and the node indexes are separate fields,
        /// and nothing in this class keeps an ID consistent with its index, so code that assigns
        /// one has to assign the matching other.
        /// </summary>
        private string m_Label;
        private int m_StartNodeID;
        private int m_StopNodeID;
        /// <summary>
        /// Indexes of the downstream and upstream nodes. They are plain ints with a default of 0,
        /// so an index that was never assigned cannot be told apart here from a real index of 0.
        /// </summary>
        private int m_DownNodeIndex;
        private int m_UpNodeIndex; 
        private int m_OutfallID;
        private int m_BranchNo;
        private int m_BranchElementNo;
        /// <summary>
        /// These submerged, inlet-control and surcharge states are stored as int rather than bool.
        /// Nothing here limits them to 0 and 1, so readers should not assume only two values are
        /// possible.
        /// </summary>
        private int m_IsControlSubmerged;
        private int m_IsControlEverSubmerged;
        private int m_InletControl;
        private int m_IsSurcharged;
        private int m_IsEverSurcharged;

        /// <summary>
        /// Boolean switches for controls, branch position and conduit kinds. They are independent
        /// fields: for example IsCrossSectionChannel is stored here and is not consulted by
        /// IsChannel, which goes by ConduitShape alone.
        /// </summary>
        private bool m_HasStartControl;
        private bool m_HasStopControl;
        private bool m_Dsfall;
        private bool m_IsBranchDs;
        private bool m_IsMinTractiveStressExceeded;
        private bool m_IsMinTractiveStressExceededEver;
        private bool m_IsDiversion;
        private bool m_IsCrossSectionChannel;
        private bool m_IsVirtual;
        private bool m_IsCulvert;
        private bool m_IsDummyPipe;

        /// <summary>
        /// Flow quantities and their variants (rational, downstream, trial, non-rational, system).
        /// Each has its own field and none is derived from another inside this class, so updating
        /// one does not refresh the others.
        /// </summary>
        private string m_ProfileTypeString;
        private double m_Discharge;
        private double m_DischargeInBarrel;
        private double m_RationalFlow;
        private double m_RationalFlowDn;
        private double m_RationalFlowTry;
        private double m_NoneRationalFlow;
        /// <summary>
        /// System-level flow, time, intensity and pumped flow values. They are stored as given; no
        /// unit conversion happens in this class.
        /// </summary>
        private double m_SystemFlow;		
        private double m_SystemFlowDn;
        private double m_SystemPumpedFlow;
        private double m_SystemCA;
        private double m_SystemFlowTime;
        private double m_SystemIntensity;
        private double m_SystemFlowTimeAtStop;
        /// <summary>
        /// Section and flow state: area, wetted perimeter, Froude numbers and the critical and
        /// normal depths. NormalDepth is also read by NormalDepthOverRise, so it has to be stored
        /// before that ratio means anything.
        /// </summary>
        private double m_FlowArea;
        private double m_WettedPerimeter;
        private double m_FroudeNumber;
        private double m_FroudeNumberMid;
        private double m_CriticalDepth;
        private double m_NormalDepth;
        /// <summary>
        /// Specific energy at the two ends, plus the in-pipe flow time, which the member name marks
        /// as minutes.
        /// </summary>
        private double m_SpecificEnergyIn;
        private double m_SpecificEnergyOut;
        private double m_PipeFlowTime_Mins;
        /// <summary>
        /// Average velocity and velocity when flowing full, held apart from the end and middle
        /// velocities below.
        /// </summary>
        private double m_AverageVelocity;
        private double m_FullVelocity;
        /// <summary>
        /// End inverts of the conduit. They feed ConduitSlope and the reversal-aware
        /// DesignedStartElevation and DesignedStopElevation, and the invert and crown setters write
        /// them.
        /// </summary>
        private double m_StartInvertElevation;
        private double m_StopInvertElevation;
        /// <summary>
        /// Depths, velocities and energy grade line values come as in/mid/out triplets. DepthIn and
        /// DepthOut are averaged by AverageEndDepthOverRise, so both ends need values before that
        /// ratio is read.
        /// </summary>
        private double m_DepthIn;
        private double m_DepthOut;
        private double m_DepthMid;
        private double m_RENDATIAMid;
        private double m_VelocityIn;
        private double m_VelocityOut;
        private double m_VelocityMid;
        private double m_EnergyGradeLineIn;
        private double m_EnergyGradeLineOut;
        private double m_EnergyGradeLineMid;
        /// <summary>
        /// Length divides the invert drop in ConduitSlope, so a zero length leaves that slope
        /// infinite or NaN.
        /// </summary>
        private double m_Length;
        /// <summary>
        /// Plan geometry: start station and bend data. BendAngle is a plain value;
        /// IsUserDefinedBendAngle is stored separately and nothing here ties the two together.
        /// </summary>
        private double m_StartX;
        private double m_BendAngle;
        /// <summary>
        /// Hydraulic slope and radius, tractive stress threshold, exit loss, critical slope and
        /// capacities, all stored without calculation here.
        /// </summary>
        private double m_HydraulicSlope;
        private double m_HydraulicRadius;
        private double m_MinRequiredTractiveStress;
        private double m_ExitLoss;
        private double m_CriticalSlope;
        private double m_FullCapacity;
        private double m_MaxCapacity;
        private double m_BendX;
        private double m_BendY;
        /// <summary>
        /// Peak values and the times they occurred, plus total volume. Nothing in this class tracks
        /// the maximum; the caller writes both the peak and its time.
        /// </summary>
        private double m_MaxAverageVelocity;
        private double m_MaxAverageDepthOverRise;
        private double m_TimeMaxAverageVelocity;
        private double m_MaxFlow;
        private double m_TimeMaxFlow;
        private double m_TotalVolume;

        /// <summary>
        /// Barrel count, identifiers and local infiltration values. m_NumOfBarres is not used by
        /// any member here to split discharge, so DischargeInBarrel is stored independently of
        /// Discharge.
        /// </summary>
        private int m_NumOfBarres;
        private int m_HmiID;
        private int m_DynamicStatus;
        private int m_InfiltrationPatternID;
        private double m_LocalAdditionalInfiltration;
        private double m_LocalInfiltration;
        private double m_LocalTotalInfiltration;

        /// <summary>
        /// The active cross-section. Its Rise is divided into in the crown setters and the ratio
        /// getters, which throw NullReferenceException while this is still null.
        /// </summary>
        private UniformFlowSectionBase m_ConduitSection;
        /// <summary>
        /// Sections for a non-prismatic conduit and the stations they sit at. They are two separate
        /// arrays, and this class does not check that their lengths match.
        /// </summary>
        private UniformFlowSectionBase[] m_NonPrismaticSections;
        private double[] m_Stations;
        /// <summary>
        /// Profile classification, read by HasHydraulicJump through its underlying integer value.
        /// </summary>
        private Hydraulics.GraduallyVariedFlowElements.GraduallyVariedFlowProfileType m_ProfileTypes;
        /// <summary>
        /// Untyped ArrayLists, so their element type is fixed only by the code that fills and reads
        /// them; the getters hand back the same list object that was stored.
        /// </summary>
        private ArrayList m_InfiltrationCurve;
        private ArrayList m_Profile; 
        private ArrayList m_Observed; 

        /// <summary>
        /// Marks whether BendAngle was given by the user; it is a separate flag and is not applied
        /// by the BendAngle property.
        /// </summary>
        private bool m_IsUserDefinedBendAngle; 

        /// <summary>
        /// Inlet loss settings: angled and plunging inflow flags with their coefficients and
        /// losses, plus exit loss coefficient and calculated exit loss. The loss fields are only
        /// stored here; no coefficient is multiplied out in this class.
        /// </summary>
        private bool m_HasAngledInflow; 
        private double m_AngledInflowCoefficient; 
        private double m_AngledInflowLossInFeet; 
        private bool m_HasPlungingInflow;
        private double m_PlungingCoefficient;
        private double m_PlungingLossInFeet;
        private double m_ExitLossCoefficient; 
        private double m_ExitLossCalculatedInFeet; 

        /// <summary>
        /// Downstream structure and pipe data with the headloss correction factors. The
        /// Use…Correction switches are ints, not bools, and the correction factors are plain
        /// doubles that this class never combines into AdjustedHeadlossCoefficient.
        /// </summary>
        private int m_DnStructureID;
        private int m_DnStructureBenchingType;
        private int m_DnPipeID;
        private int m_DnPipeFlowType;
        private int m_UseDimeterCorrection;
        private int m_UseFlowDepthCorrection;
        private int m_UseRelativeFlowCorrection;
        private int m_UsePlungingCorrection;
        private double m_DnStructureEquivalentDiameter;
        private double m_DnStructurePlungingDepth;
        private double m_DnStructureDownstreamRENDATIA;
        private double m_DnStructureDownstreamEGL;
        private double m_DnStructureUpstreamRENDATIA;
        private double m_DnStructureUpstreamEGL;
        private double m_DnPipeRise;
        private double m_DnPipeFlow;
        private double m_DnPipeVelocity;
        private double m_DnPipeVelocityHead;
        private double m_PipeEquivalentDiameter;
        private double m_InitialHeadlossCoefficient;
        private double m_DiameterCorrectionFactor;
        private double m_FlowDepthCorrectionFactor;
        private double m_RelativeFlowCorrectionFactor;
        private double m_BenchingCorrectionFactor;
        private double m_AdjustedHeadlossCoefficient;
        private double m_PipeSpecificHeadloss;
        private double m_PlungingCorrectionFactor; 
        private double m_DnConduitDepth;
        private double m_DnConduitDiameter;

        /// <summary>
        /// Computed tractive stress, stored apart from MinRequiredTractiveStress and
        /// TractiveStressDesignMin.
        /// </summary>
        private double m_TractiveStress;

        // gravity design
        #region Gravity Design

        private bool m_startStopReversed;

        /// <summary>
        /// Set to true by SetUpstreamInvertElevation and SetDownstreamInvertElevation, and by the
        /// crown setters through them. Nothing in this class resets them to false.
        /// </summary>
        private bool m_upstreamInvertDesigned;
        private bool m_downstreamInvertDesigned;
        
        /// <summary>
        /// Size limits for design. m_hasMinimumRise and m_hasMaximumRise are separate switches, so
        /// the limit values are stored even when their switch is false.
        /// </summary>
        private bool m_hasMinimumRise;
        private double m_minimumRise;
        private double m_minimumSpan;
        private bool m_hasMaximumRise;
        /// <summary>
        /// Starts at -1 rather than 0 so an unset maximum differs from a real one; HasMaximumRise
        /// is a separate switch.
        /// </summary>
        private double m_maximumRise = -1;
        /// <summary>
        /// Per-conduit design constraint, read by DesignUpstreamInvert and DesignDownstreamInvert.
        /// </summary>
        private ConduitLocalConstraint m_localConstraint;
        
        /// <summary>
        /// Results and collaborator for the design run, stored and returned without changes.
        /// </summary>
        private ConduitSectionData m_designedSectionData;

        private GravityReachDesigner m_reachDesigner;

        /// <summary>
        /// Material and shape. m_conduitShape chooses the pipe-arch branch in the crown setters and
        /// drives IsChannel.
        /// </summary>
        private int m_materialType;
        private ConduitShapeEnum m_conduitShape;

        /// <summary>
        /// Catalog pick, barrel count and design flow chosen by the design step.
        /// </summary>
        private int m_selectedCatalogConduitId;
        private int m_designedNumOfBarrels;
        private double m_rationalFlowForDesign; 

        /// <summary>
        /// Defaults to 1.0 instead of 0, so reading DesignedVelocity before any assignment gives
        /// 1.0.
        /// </summary>
        private double m_designedVelocity = 1.0;
        private bool m_designedRiseSmallerThanUpstreamConduitRise;
        private double m_flowTravelTime;

        private ConduitSizeAjustmentType m_sizeAdjustmentType;
        /// <summary>
        /// Starts at -1, so a value of -1 means no catalog index has been assigned; 0 is a real
        /// first index.
        /// </summary>
        private int m_designedCatalogPipeIndex = -1;
        private double m_conduitThickness;
        #endregion

        /// <summary>
        /// Per-time-step flow arrays. The properties return the stored array reference, so a caller
        /// that writes into the returned array changes the data held here.
        /// </summary>
        private double[] m_EPSFlowUp; 
        private double[] m_EPSFlowDn; 
        private double[] m_EPSFixedFlow;

        /// <summary>
        /// Sewer infiltration inputs and related inlet values. InfiltrationUnitCount is a double,
        /// so fractional counts are accepted.
        /// </summary>
        private SewerInfiltrationType m_SewerInfiltrationType;
        private double m_InfiltrationAdditionalFlow;
        private double m_InfiltrationUnitCount;
        private double m_InfiltrationRate;
        private double m_TotalUpDrainArea;
        private double m_InletTime; 
        private double m_InletDesignQ; 
        private double m_InletBypssQ;

        /// <summary>
        /// Node-side values next to the conduit, stored as given.
        /// </summary>
        private double m_UpNodeRENDATIA;
        private double m_UpNodeVelocity;
        private double m_DownNodeVelocity;

        /// <summary>
        /// Minor loss and its coefficient are separate fields; this class never multiplies one into
        /// the other.
        /// </summary>
        private double m_MinorLoss;
        private double m_MinorlossCoe; 
        
        /// <summary>
        /// Lower tractive stress bound for design, used only together with
        /// IncludeTractiveStressDesign by outside code.
        /// </summary>
        private double m_TractiveStressDesignMin;

        /// <summary>
        /// Lateral flags and the start and stop controls. HasStartControl and HasStopControl are
        /// stored apart from whether StartControl and StopControl are set.
        /// </summary>
        private bool m_isLateral;
        private bool m_isLateralFlowNeeded;
        private GVFControl m_StartControl;
        private GVFControl m_StopControl;

        /// <summary>
        /// Values at the start and stop ends, stored as given.
        /// </summary>
        private double m_startWQC; 
        private double m_stopWQC; 

        private bool m_IsConsecutiveSuper; 
        private bool m_IncludeTractiveStressDesign; 

        /// <summary>
        /// Lower size and span bounds passed down from downstream, stored without checks.
        /// </summary>
        private double m_downstreamMinimumSize;
        private double m_downstreamMinimumSpan; 

        #endregion

        /// <summary>
        /// Set the upstream invert using crown elevation. 
        /// </summary>
        public void SetUpstreamCrownElevation(double crownElev)
        {
            // Rise has to be in elevation units before it is subtracted from the crown, so the
            // pipe-arch case is converted first.
            double conduitRise;
            // The choice here goes by ConduitShape, while NormalDepthOverRise and
            // AverageEndDepthOverRise test the runtime type of ConduitSection; if the two ever
            // disagree, the rise is scaled differently in each place.
            if (ConduitShape == ConduitShapeEnum.PipeArchConduitType)
            {
                // Pipe-arch rise is divided by 12. Example: crown 100.0 and Rise 36 give 3.0, so
                // the invert becomes 97.0.
                conduitRise = ConduitSection.Rise / 12;
            }
            else 
            {
                // Other shapes use Rise unchanged. Example: crown 100.0 and Rise 3.0 give an
                // invert of 97.0.
                conduitRise = ConduitSection.Rise; 
            }

            // Delegates so the upstream designed flag is set in the same step as the elevation.
            SetUpstreamInvertElevation(crownElev - conduitRise);
        }

        /// <summary>
        /// Set the downstream invert using crown elevation. 
        /// </summary>
        public void SetDownstreamCrownElevation(double crownElev)
        {
            // Same conversion as SetUpstreamCrownElevation, applied to the downstream end.
            double conduitRise;
            if (ConduitShape == ConduitShapeEnum.PipeArchConduitType)
            {
                // Pipe-arch rise divided by 12. Example: crown 95.5 and Rise 24 give 2.0, so the
                // invert becomes 93.5.
                conduitRise = ConduitSection.Rise / 12;
            }
            else
            {
                conduitRise = ConduitSection.Rise;
            }

            // Setting through SetDownstreamInvertElevation also sets DownstreamInvertDesigned.
            SetDownstreamInvertElevation(crownElev - conduitRise);
        }

        /// <summary>
        /// Set the upstream invert using invert elevation.
        /// ** Notice that this is case sensitive for pipe arch. 
        /// </summary>
        public void SetUpstreamInvertElevation(double invertElev)
        {
            // Writes StartInvertElevation whatever StartStopReversed holds, so "upstream" here
            // always means the start end of the stored geometry.
            StartInvertElevation = invertElev;
            // The flag stays true after this call; later reads of StartInvertDesigned or
            // StopInvertDesigned see it depending on StartStopReversed.
            UpstreamInvertDesigned = true;
        }

        /// <summary>
        /// Set the downstream invert using invert elevation.
        /// ** Notice that this is case sensitive for pipe arch. 
        /// </summary>
        public void SetDownstreamInvertElevation(double invertElev)
        {
            // Writes StopInvertElevation whatever StartStopReversed holds.
            StopInvertElevation = invertElev;
            // Raised together with the elevation and never cleared in this class.
            DownstreamInvertDesigned = true;
        }

        public string Label
        {
            get
            {
                return m_Label;
            }
            set
            {
                m_Label = value;
            }
        }
        public int StartNodeID
        {
            get
            {
                return m_StartNodeID;
            }
            set
            {
                m_StartNodeID = value;
            }
        }

        public int StopNodeID
        {
            get
            {
                return m_StopNodeID;
            }
            set
            {
                m_StopNodeID = value;
            }
        }

        /// <summary>
        /// An index into a node collection held elsewhere, distinct from StopNodeID; the setter
        /// does not check it against any range.
        /// </summary>
        public int DownNodeIndex
        {
            get
            {
                return m_DownNodeIndex;
            }
            set
            {
                m_DownNodeIndex = value;
            }
        }
        public int UpNodeIndex
        {
            get
            {
                return m_UpNodeIndex;
            }
            set
            {
                m_UpNodeIndex = value;
            }
        }

        /// <summary>
        /// This is true for any shape not listed, so the closed conduit shapes listed return false
        /// and everything else, including any enum value added later, counts as an open channel.
        /// </summary>
        public bool IsChannel
        {
            get
            {
                // Classifies by ConduitShape alone; the section object, IsCrossSectionChannel and
                // IsCulvert play no part.
                switch (ConduitShape)
                {
                    case ConduitShapeEnum.PipeArchConduitType:
                    case ConduitShapeEnum.EllipseConduitType:
                    case ConduitShapeEnum.CircularConduitType:
                    case ConduitShapeEnum.SemiEllipseConduitType:
                    case ConduitShapeEnum.BoxConduitType:
                    case ConduitShapeEnum.EggConduitType:
                    case ConduitShapeEnum.HorseshoeConduitType:
                    case ConduitShapeEnum.SemiCircularConduitType:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public string ProfileTypeString
        {
            get
            {
                return m_ProfileTypeString;
            }
            set
            {
                m_ProfileTypeString = value;
            }
        }

        public double Discharge
        {
            get
            {
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
            }
        }

        public double ExitLoss
        {
            get
            {
                return m_ExitLoss;
            }
            set
            {
                m_ExitLoss = value;
            }
        }

        public double DischargeInBarrel
        {
            get
            {
                return m_DischargeInBarrel;
            }
            set
            {
                m_DischargeInBarrel = value;
            }
        }

        public double FlowArea
        {
            get
            {
                return m_FlowArea;
            }
            set
            {
                m_FlowArea = value;
            }
        }

        public double WettedPerimeter
        {
            get
            {
                return m_WettedPerimeter;
            }
            set
            {
                m_WettedPerimeter = value;
            }
        }

        public double FroudeNumber
        {
            get
            {
                return m_FroudeNumber;
            }
            set
            {
                m_FroudeNumber = value;
            }
        }

        public double FroudeNumberMid
        {
            get
            {
                return m_FroudeNumberMid;
            }
            set
            {
                m_FroudeNumberMid = value;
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

        public double SpecificEnergyIn
        {
            get
            {
                return m_SpecificEnergyIn;
            }
            set
            {
                m_SpecificEnergyIn = value;
            }
        }

        public double SpecificEnergyOut
        {
            get
            {
                return m_SpecificEnergyOut;
            }
            set
            {
                m_SpecificEnergyOut = value;
            }
        }

        public int HasHydraulicJump
        {
            get
            {
                // The enum is cast to int, so the result depends on the numeric values of the
                // profile types, not their names.
                switch ((int) ProfileTypes)
                {
                    // Returns 1 for underlying values 28, 29 and 33 and 0 for every other value.
                    // Renumbering the enum would change which profiles report a jump.
                    case 28:
                    case 29:
                    case 33:
                        return 1;

                    default:
                        return 0;
                }
            }
        }

        public double PipeFlowTime_Mins
        {
            get
            {
                return m_PipeFlowTime_Mins;
            }
            set
            {
                m_PipeFlowTime_Mins = value;
            }
        }

        public double NormalDepthOverRise
        {
            get
            {
                // NormalDepth divided by rise. If Rise is 0 the double division gives infinity or
                // NaN instead of an exception; a null ConduitSection throws.
                double returnValue = NormalDepth / ConduitSection.Rise;

                // A pipe-arch section multiplies by 12. Example: NormalDepth 1.5 with Rise 36
                // gives 1.5/36*12 = 0.5.
                if (ConduitSection is PipeArchSection)
                    returnValue *= 12;

                // Returns a percentage. Example: NormalDepth 1.5 and Rise 3.0 give 0.5, returned
                // as 50.
                return returnValue * 100;
            }
        }

        public double AverageEndDepthOverRise
        {
            get
            {
                // Averages the two end depths before dividing. Example: DepthIn 1.0, DepthOut 2.0
                // and Rise 3.0 give 1.5/3.0 = 0.5.
                double returnValue = (DepthIn + DepthOut) / 2 / ConduitSection.Rise;
                // Pipe-arch sections are scaled by 12 as in NormalDepthOverRise; example Rise 36
                // with average depth 1.5 gives 0.5, then 50 percent.
                if (ConduitSection is PipeArchSection)
                    returnValue *= 12;

                // Scaled to percent, so the 0.5 above comes back as 50.
                return returnValue * 100;
            }
        }

        public double AverageVelocity
        {
            get
            {
                return m_AverageVelocity;
            }
            set
            {
                m_AverageVelocity = value;
            }
        }

        public double FullVelocity
        {
            get
            {
                return m_FullVelocity;
            }
            set
            {
                m_FullVelocity = value;
            }
        }

        /// <summary>
        /// Plain stored value; SetUpstreamInvertElevation and SetUpstreamCrownElevation also write
        /// it, and they set the designed flag, which this setter does not.
        /// </summary>
        public double StartInvertElevation
        {
            get
            {
                return m_StartInvertElevation;
            }
            set
            {
                m_StartInvertElevation = value;
            }
        }

        /// <summary>
        /// Setting this directly does not raise DownstreamInvertDesigned; the set methods above do.
        /// </summary>
        public double StopInvertElevation
        {
            get
            {
                return m_StopInvertElevation;
            }
            set
            {
                m_StopInvertElevation = value;
            }
        }

        public double DepthIn
        {
            get
            {
                return m_DepthIn;
            }
            set
            {
                m_DepthIn = value;
            }
        }

        public double DepthOut
        {
            get
            {
                return m_DepthOut;
            }
            set
            {
                m_DepthOut = value;
            }
        }

        public double DepthMid
        {
            get
            {
                return m_DepthMid;
            }
            set
            {
                m_DepthMid = value;
            }
        }

        public double RENDATIAMid
        {
            get
            {
                return m_RENDATIAMid;
            }
            set
            {
                m_RENDATIAMid = value;
            }
        }

        public double VelocityIn
        {
            get
            {
                return m_VelocityIn;
            }
            set
            {
                m_VelocityIn = value;
            }
        }

        public double VelocityOut
        {
            get
            {
                return m_VelocityOut;
            }
            set
            {
                m_VelocityOut = value;
            }
        }

        public double VelocityMid
        {
            get
            {
                return m_VelocityMid;
            }
            set
            {
                m_VelocityMid = value;
            }
        }

        public double EnergyGradeLineIn
        {
            get
            {
                return m_EnergyGradeLineIn;
            }
            set
            {
                m_EnergyGradeLineIn = value;
            }
        }

        public double EnergyGradeLineOut
        {
            get
            {
                return m_EnergyGradeLineOut;
            }
            set
            {
                m_EnergyGradeLineOut = value;
            }
        }

        public double EnergyGradeLineMid
        {
            get
            {
                return m_EnergyGradeLineMid;
            }
            set
            {
                m_EnergyGradeLineMid = value;
            }
        }

        /// <summary>
        /// Divisor in ConduitSlope, so assign a nonzero length before reading the slope.
        /// </summary>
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

        public double StartX
        {
            get
            {
                return m_StartX;
            }
            set
            {
                m_StartX = value;
            }
        }

        public double BendAngle
        {
            get
            {
                return m_BendAngle;
            }
            set
            {
                m_BendAngle = value;
            }
        }

        public double RationalFlow
        {
            get
            {
                return m_RationalFlow;
            }

            set
            {
                m_RationalFlow = value;
            }
        }

        public double RationalFlowDn
        {
            get
            {
                return m_RationalFlowDn;
            }

            set
            {
                m_RationalFlowDn = value;
            }
        }

        public double RationalFlowTry
        {
            get
            {
                return m_RationalFlowTry;
            }

            set
            {
                m_RationalFlowTry = value;
            }
        }

        public double NoneRationalFlow
        {
            get
            {
                return m_NoneRationalFlow;
            }

            set
            {
                m_NoneRationalFlow = value;
            }
        }

        public double SystemFlow
        {
            get
            {
                return m_SystemFlow;
            }
            set
            {
                m_SystemFlow = value;
            }
        }

        public double SystemFlowDn
        {
            get
            {
                return m_SystemFlowDn;
            }
            set
            {
                m_SystemFlowDn = value;
            }
        }

        public double SystemFlowTime
        {
            get
            {
                return m_SystemFlowTime;
            }
            set
            {
                m_SystemFlowTime = value;
            }
        }

        public double SystemIntensity
        {
            get
            {
                return m_SystemIntensity;
            }
            set
            {
                m_SystemIntensity = value;
            }
        }

        public double SystemFlowTimeAtStop
        {
            get
            {
                return m_SystemFlowTimeAtStop;
            }
            set
            {
                m_SystemFlowTimeAtStop = value;
            }
        }

        public double SystemPumpedFlow
        {
            get
            {
                return m_SystemPumpedFlow;
            }
            set
            {
                m_SystemPumpedFlow = value;
            }
        }

        public double SystemCA
        {
            get
            {
                return m_SystemCA;
            }
            set
            {
                m_SystemCA = value;
            }
        }

        public double HydraulicSlope
        {
            get
            {
                return m_HydraulicSlope;
            }
            set
            {
                m_HydraulicSlope = value;
            }
        }

        public double HydraulicRadius
        {
            get
            {
                return m_HydraulicRadius;
            }
            set
            {
                m_HydraulicRadius = value;
            }
        }

        public double MinRequiredTractiveStress
        {
            get
            {
                return m_MinRequiredTractiveStress;
            }
            set
            {
                m_MinRequiredTractiveStress = value;
            }
        }

        public double CriticalSlope
        {
            get
            {
                return m_CriticalSlope;
            }
            set
            {
                m_CriticalSlope = value;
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

        public double BendX
        {
            get
            {
                return m_BendX;
            }
            set
            {
                m_BendX = value;
            }
        }

        public double BendY
        {
            get
            {
                return m_BendY;
            }
            set
            {
                m_BendY = value;
            }
        }

        /// <summary>
        /// Auto-implemented, with no m_ backing field in the list above; it starts at 0 like BendX.
        /// </summary>
        public double BendDownstreamMostX { get; set; }

        public double BendDownstreamMostY { get; set; }

        public double MaxAverageVelocity
        {
            get
            {
                return m_MaxAverageVelocity;
            }
            set
            {
                m_MaxAverageVelocity = value;
            }
        }

        public double MaxAverageDepthOverRise
        {
            get
            {
                return m_MaxAverageDepthOverRise;
            }
            set
            {
                m_MaxAverageDepthOverRise = value;
            }
        }

        public double TimeMaxAverageVelocity
        {
            get
            {
                return m_TimeMaxAverageVelocity;
            }
            set
            {
                m_TimeMaxAverageVelocity = value;
            }
        }

        public double MaxFlow
        {
            get
            {
                return m_MaxFlow;
            }
            set
            {
                m_MaxFlow = value;
            }
        }

        public double TimeMaxFlow
        {
            get
            {
                return m_TimeMaxFlow;
            }
            set
            {
                m_TimeMaxFlow = value;
            }
        }

        public double LocalAdditionalInfiltration
        {
            get
            {
                return m_LocalAdditionalInfiltration;
            }
            set
            {
                m_LocalAdditionalInfiltration = value;
            }
        }

        public double LocalInfiltration
        {
            get
            {
                return m_LocalInfiltration;
            }
            set
            {
                m_LocalInfiltration = value;
            }
        }

        public double LocalTotalInfiltration
        {
            get
            {
                return m_LocalTotalInfiltration;
            }
            set
            {
                m_LocalTotalInfiltration = value;
            }
        }

        /// <summary>
        /// The member name keeps its spelling; it is stored as given and not used here to split
        /// Discharge into DischargeInBarrel.
        /// </summary>
        public int NumOfBarres
        {
            get
            {
                return m_NumOfBarres;
            }
            set
            {
                m_NumOfBarres = value;
            }
        }

        public int HmiID
        {
            get
            {
                return m_HmiID;
            }
            set
            {
                m_HmiID = value;
            }
        }

        public int DynamicStatus
        {
            get
            {
                return m_DynamicStatus;
            }
            set
            {
                m_DynamicStatus = value;
            }
        }

        public int InfiltrationPatternID
        {
            get
            {
                return m_InfiltrationPatternID;
            }
            set
            {
                m_InfiltrationPatternID = value;
            }
        }

        /// <summary>
        /// Returns the stored section reference; the crown setters and ratio getters read Rise from
        /// it each time they run.
        /// </summary>
        public UniformFlowSectionBase ConduitSection
        {
            get
            {
                return m_ConduitSection; 
            }
            set
            {
                m_ConduitSection = value; 
            }
        }

        /// <summary>
        /// Exposed under a different name than its field m_Stations, and paired with
        /// NonPrismaticSections by position if used together.
        /// </summary>
        public double[] CrossSectionStations
        {
            get
            {
                return m_Stations;
            }
            set
            {
                m_Stations = value;
            }
        }

        public UniformFlowSectionBase[] NonPrismaticSections
        {
            get
            {
                return m_NonPrismaticSections;
            }
            set
            {
                m_NonPrismaticSections = value;
            }
        }

        /// <summary>
        /// Returns the list itself, so adding to the returned list changes the profile held by this
        /// conduit.
        /// </summary>
        public ArrayList Profile
        {
            get
            {
                return m_Profile;
            }
            set
            {
                m_Profile = value;
            }
        }

        public ArrayList Observed
        {
            get
            {
                return m_Observed;
            }
            set
            {
                m_Observed = value;
            }
        }

        public int OutfallID
        {
            get
            {
                return m_OutfallID;
            }
            set
            {
                m_OutfallID = value;
            }
        }

        public int BranchNo
        {
            get
            {
                return m_BranchNo;
            }
            set
            {
                m_BranchNo = value;
            }
        }

        public int BranchElementNo
        {
            get
            {
                return m_BranchElementNo;
            }
            set
            {
                m_BranchElementNo = value;
            }
        }

        public bool Dsfall
        {
            get
            {
                return m_Dsfall;
            }
            set
            {
                m_Dsfall = value;
            }
        }

        public bool IsBranchDs
        {
            get
            {
                return m_IsBranchDs;
            }
            set
            {
                m_IsBranchDs = value;
            }
        }

        public bool IsUserDefinedBendAngle
        {
            get
            {
                return m_IsUserDefinedBendAngle; 
            }
            set
            {
                m_IsUserDefinedBendAngle = value; 
            }
        }

        public bool IsMinTractiveStressExceeded
        {
            get
            {
                return m_IsMinTractiveStressExceeded;
            }
            set
            {
                m_IsMinTractiveStressExceeded = value;
            }
        }

        public bool IsMinTractiveStressExceededEver
        {
            get
            {
                return m_IsMinTractiveStressExceededEver;
            }
            set
            {
                m_IsMinTractiveStressExceededEver = value;
            }
        }

        public int DnStructureID
        {
            get
            {
                return m_DnStructureID;
            }
            set
            {
                m_DnStructureID = value;
            }
        }

        public int DnStructureBenchingType
        {
            get
            {
                return m_DnStructureBenchingType;
            }
            set
            {
                m_DnStructureBenchingType = value;
            }
        }

        public int DnPipeID
        {
            get
            {
                return m_DnPipeID;
            }
            set
            {
                m_DnPipeID = value;
            }
        }

        public int DnPipeFlowType
        {
            get
            {
                return m_DnPipeFlowType;
            }
            set
            {
                m_DnPipeFlowType = value;
            }
        }

        /// <summary>
        /// The member name keeps its spelling; the value is an int switch, not a bool.
        /// </summary>
        public int UseDimeterCorrection
        {
            get
            {
                return m_UseDimeterCorrection;
            }
            set
            {
                m_UseDimeterCorrection = value;
            }
        }

        public int UseFlowDepthCorrection
        {
            get
            {
                return m_UseFlowDepthCorrection;
            }
            set
            {
                m_UseFlowDepthCorrection = value;
            }
        }

        public int UseRelativeFlowCorrection
        {
            get
            {
                return m_UseRelativeFlowCorrection;
            }
            set
            {
                m_UseRelativeFlowCorrection = value;
            }
        }

        public int UsePlungingCorrection
        {
            get
            {
                return m_UsePlungingCorrection;
            }
            set
            {
                m_UsePlungingCorrection = value;
            }
        }

        public bool HasAngledInflow
        {
            get
            {
                return m_HasAngledInflow;
            }
            set
            {
                m_HasAngledInflow = value;
            }
        }

        public double AngledInflowCoefficient
        {
            get
            {
                return m_AngledInflowCoefficient;
            }
            set
            {
                m_AngledInflowCoefficient = value;
            }
        }

        public double AngledInflowLossInFeet
        {
            get
            {
                return m_AngledInflowLossInFeet;
            }
            set
            {
                m_AngledInflowLossInFeet = value;
            }
        }

        public bool HasPlungingInflow
        {
            get
            {
                return m_HasPlungingInflow;
            }
            set
            {
                m_HasPlungingInflow = value;
            }
        }

        public double PlungingInflowCoefficient
        {
            get
            {
                return m_PlungingCoefficient;
            }
            set
            {
                m_PlungingCoefficient = value;
            }
        }

        public double PlungingLossInFeet
        {
            get
            {
                return m_PlungingLossInFeet;
            }
            set
            {
                m_PlungingLossInFeet = value;
            }
        }

        public double ExitLossCoefficient
        {
            get
            {
                return m_ExitLossCoefficient;
            }
            set
            {
                m_ExitLossCoefficient = value;
            }
        }

        public double ExitLossCalculatedInFeet
        {
            get
            {
                return m_ExitLossCalculatedInFeet;
            }
            set
            {
                m_ExitLossCalculatedInFeet = value;
            }
        }

        public double DnStructureEquivalentDiameter
        {
            get
            {
                return m_DnStructureEquivalentDiameter;
            }
            set
            {
                m_DnStructureEquivalentDiameter = value;
            }
        }

        public double DnStructurePlungingDepth
        {
            get
            {
                return m_DnStructurePlungingDepth;
            }
            set
            {
                m_DnStructurePlungingDepth = value;
            }
        }

        public double DnStructureDownstreamRENDATIA
        {
            get
            {
                return m_DnStructureDownstreamRENDATIA;
            }
            set
            {
                m_DnStructureDownstreamRENDATIA = value;
            }
        }

        public double DnStructureDownstreamEGL
        {
            get
            {
                return m_DnStructureDownstreamEGL;
            }
            set
            {
                m_DnStructureDownstreamEGL = value;
            }
        }

        public double DnStructureUpstreamRENDATIA
        {
            get
            {
                return m_DnStructureUpstreamRENDATIA;
            }
            set
            {
                m_DnStructureUpstreamRENDATIA = value;
            }
        }

        public double DnStructureUpstreamEGL
        {
            get
            {
                return m_DnStructureUpstreamEGL;
            }
            set
            {
                m_DnStructureUpstreamEGL = value;
            }
        }

        public double InfiltrationAdditionalFlow
        {
            get
            {
                return m_InfiltrationAdditionalFlow;
            }
            set
            {
                m_InfiltrationAdditionalFlow = value;
            }
        }

        public double InfiltrationUnitCount
        {
            get
            {
                return m_InfiltrationUnitCount; 
            }
            set
            {
                m_InfiltrationUnitCount = value; 
            }
        }

        public double InfiltrationRate
        {
            get
            {
                return m_InfiltrationRate;
            }
            set
            {
                m_InfiltrationRate = value;
            }
        }

        public double DnPipeRise
        {
            get
            {
                return m_DnPipeRise;
            }
            set
            {
                m_DnPipeRise = value;
            }
        }

        public double DnPipeFlow
        {
            get
            {
                return m_DnPipeFlow;
            }
            set
            {
                m_DnPipeFlow = value;
            }
        }

        public double DnPipeVelocity
        {
            get
            {
                return m_DnPipeVelocity;
            }
            set
            {
                m_DnPipeVelocity = value;
            }
        }

        public double DnPipeVelocityHead
        {
            get
            {
                return m_DnPipeVelocityHead;
            }
            set
            {
                m_DnPipeVelocityHead = value;
            }
        }

        public double PipeEquivalentDiameter
        {
            get
            {
                return m_PipeEquivalentDiameter;
            }
            set
            {
                m_PipeEquivalentDiameter = value;
            }
        }

        public double InitialHeadlossCoefficient
        {
            get
            {
                return m_InitialHeadlossCoefficient;
            }
            set
            {
                m_InitialHeadlossCoefficient = value;
            }
        }

        public double DiameterCorrectionFactor
        {
            get
            {
                return m_DiameterCorrectionFactor;
            }
            set
            {
                m_DiameterCorrectionFactor = value;
            }
        }

        public double FlowDepthCorrectionFactor
        {
            get
            {
                return m_FlowDepthCorrectionFactor;
            }
            set
            {
                m_FlowDepthCorrectionFactor = value;
            }
        }

        public double RelativeFlowCorrectionFactor
        {
            get
            {
                return m_RelativeFlowCorrectionFactor;
            }
            set
            {
                m_RelativeFlowCorrectionFactor = value;
            }
        }

        public double BenchingCorrectionFactor
        {
            get
            {
                return m_BenchingCorrectionFactor;
            }
            set
            {
                m_BenchingCorrectionFactor = value;
            }
        }

        public double AdjustedHeadlossCoefficient
        {
            get
            {
                return m_AdjustedHeadlossCoefficient;
            }
            set
            {
                m_AdjustedHeadlossCoefficient = value;
            }
        }

        public double PipeSpecificHeadloss
        {
            get
            {
                return m_PipeSpecificHeadloss;
            }
            set
            {
                m_PipeSpecificHeadloss = value;
            }
        }

        public double PlungingCorrectionFactor
        {
            get
            {
                return m_PlungingCorrectionFactor; 
            }
            set
            {
                m_PlungingCorrectionFactor = value; 
            }
        }

        public double DnConduitDepth
        {
            get
            {
                return m_DnConduitDepth;
            }
            set
            {
                m_DnConduitDepth = value;
            }
        }

        public double DnConduitDiameter
        {
            get
            {
                return m_DnConduitDiameter;
            }
            set
            {
                m_DnConduitDiameter = value;
            }
        }

        public double TractiveStress
        {
            get
            {
                return m_TractiveStress;
            }
            set
            {
                m_TractiveStress = value;
            }
        }

        public double TotalVolume
        {
            get
            {
                return m_TotalVolume; 
            }
            set
            {
                m_TotalVolume = value; 
            }
        }

        public double TotalUpDrainArea
        {
            get
            {
                return m_TotalUpDrainArea;
            }
            set
            {
                m_TotalUpDrainArea = value;
            }
        }

        public double InletTime
        {
            get
            {
                return m_InletTime;
            }
            set
            {
                m_InletTime = value;
            }
        }

        public double InletDesignQ
        {
            get
            {
                return m_InletDesignQ;
            }
            set
            {
                m_InletDesignQ = value;
            }
        }

        public double InletBypssQ
        {
            get
            {
                return m_InletBypssQ;
            }
            set
            {
                m_InletBypssQ = value;
            }
        }

        public double UpNodeRENDATIA
        {
            get
            {
                return m_UpNodeRENDATIA;
            }
            set
            {
                m_UpNodeRENDATIA = value;
            }
        }

        public double UpNodeVelocity
        {
            get
            {
                return m_UpNodeVelocity;
            }
            set
            {
                m_UpNodeVelocity = value;
            }
        }

        public double DownNodeVelocity
        {
            get
            {
                return m_DownNodeVelocity;
            }
            set
            {
                m_DownNodeVelocity = value;
            }
        }

        public double MinorLoss
        {
            get
            {
                return m_MinorLoss;
            }
            set
            {
                m_MinorLoss = value;
            }
        }

        public double MinorlossCoe
        {
            get
            {
                return m_MinorlossCoe; 
            }
            set
            {
                m_MinorlossCoe = value;
            }
        }

        #region Gravity Design

		/// <summary>If start and stop are reversed.</summary>
        public bool StartStopReversed
        {
            get
            {
                return m_startStopReversed;
            }

            set
            {
                m_startStopReversed = value;
            }
        }

        public double DesignedStartElevation
        {
            get
            {
                // With StartStopReversed true this returns the stop invert, so callers get the
                // design start even when the stored geometry runs the other way.
                return StartStopReversed ? StopInvertElevation : StartInvertElevation;
            }
        }

        public double DesignedStopElevation
        {
            get
            {
                // Mirror of DesignedStartElevation: the start invert when reversed, otherwise the
                // stop invert.
                return StartStopReversed ? StartInvertElevation : StopInvertElevation;
            }
        }

        /// <summary>If upstream invert is designed.</summary>
        public bool UpstreamInvertDesigned
        {
            get
            {
                return m_upstreamInvertDesigned;
            }

            set
            {
                m_upstreamInvertDesigned = value;
            }
        }

        /// <summary>If downstream invert is designed.</summary>
        public bool DownstreamInvertDesigned
        {
            get
            {
                return m_downstreamInvertDesigned;
            }

            set
            {
                m_downstreamInvertDesigned = value;
            }
        }

        public bool StartInvertDesigned
        {
            get
            {
                // When reversed, the start end is tied to DownstreamInvertDesigned; when not, to
                // UpstreamInvertDesigned.
                return StartStopReversed ? DownstreamInvertDesigned : UpstreamInvertDesigned;
            }
        }

        public bool StopInvertDesigned
        {
            get
            {
                // When reversed, the stop end is tied to UpstreamInvertDesigned; when not, to
                // DownstreamInvertDesigned.
                return StartStopReversed ? UpstreamInvertDesigned : DownstreamInvertDesigned;
            }
        }

        public double DesignedVelocity
        {
            get
            {
                return m_designedVelocity;
            }
            set
            {
                m_designedVelocity = value;
            }
        }

        /// <summary>If the design has a minimum rise value.</summary>
        public bool HasMinimumRise
        {
            get
            {
                return m_hasMinimumRise;
            }
            set
            {
                m_hasMinimumRise = value;
            }
        }

        public double MinimumRise
        {
            get
            {
                return m_minimumRise;
            }
            set
            {
                m_minimumRise = value;
            }
        }

        public double MinimumSpan
        {
            get
            {
                return m_minimumSpan;
            }
            set
            {
                m_minimumSpan = value;
            }
        }

		/// <summary>If the design has a maximum rise value.</summary>
        public bool HasMaximumRise
        {
            get
            {
                return m_hasMaximumRise;
            }
            set
            {
                m_hasMaximumRise = value;
            }
        }

        /// <summary>
        /// Starts at -1 until assigned; HasMaximumRise says whether it applies.
        /// </summary>
        public double MaximumRise
        {
            get
            {
                return m_maximumRise;
            }
            set
            {
                m_maximumRise = value;
            }
        }

        public ConduitLocalConstraint LocalConstraint
        {
            get
            {
                return m_localConstraint;
            }
            set
            {
                m_localConstraint = value;
            }
        }

        public bool DesignUpstreamInvert
        {
            get
            {
                // Reads LocalConstraint each call, so LocalConstraint must be assigned before this
                // is used. With StartStopReversed true the upstream end maps to the stop invert
                // setting.
                return StartStopReversed ? LocalConstraint.DesignStopInvert : LocalConstraint.DesignStartInvert;
            }
        }

        public bool DesignDownstreamInvert
        {
            get
            {
                // Mirror of DesignUpstreamInvert: the start invert setting when reversed,
                // otherwise the stop invert setting.
                return StartStopReversed ? LocalConstraint.DesignStartInvert : LocalConstraint.DesignStopInvert;
            }
        }

        public ConduitSectionData DesignedSectionData
        {
            get
            {
                return m_designedSectionData;
            }
            set
            {
                m_designedSectionData = value;
            }
        }

        public double ConduitSlope
        {
            get
            {
                // Drop from start to stop invert over Length. Example: 100.0 and 99.0 over 200
                // give 0.005. The result is negative when the stop invert is higher, and not
                // finite when Length is 0.
                return (StartInvertElevation - StopInvertElevation) / Length;
            }
        }

        public GravityReachDesigner GravityReachDesigner
        {
            get 
            {
                return m_reachDesigner;
            }
            set
            {
                m_reachDesigner = value;
            }
        }

        public int MaterialType
        {
            get
            {
                return m_materialType;
            }
            set
            {
                m_materialType = value;
            }
        }

        /// <summary>
        /// The crown setters and IsChannel read this, so set the shape before calling them.
        /// </summary>
        public ConduitShapeEnum ConduitShape
        {
            get
            {
                return m_conduitShape;
            }
            set
            {
                m_conduitShape = value;
            }
        }

        public int SelectedCatalogConduitId
        {
            get
            {
                return m_selectedCatalogConduitId;
            }
            set
            {
                m_selectedCatalogConduitId = value;
            }
        }

        public int DesignedNumOfBarrels
        {
            get
            {
                return m_designedNumOfBarrels;
            }
            set
            {
                m_designedNumOfBarrels = value;
            }
        }

        public double RationalFlowForDesign
        {
            get
            {
                return m_rationalFlowForDesign;
            }
            set
            {
                m_rationalFlowForDesign = value;
            }
        }

        public ArrayList InfiltrationCurve
        {
            get
            {
                return m_InfiltrationCurve;
            }
            set
            {
                m_InfiltrationCurve = value;
            }
        }

        public SewerInfiltrationType SewerInfiltrationType
        {
            get
            {
                return m_SewerInfiltrationType; 
            }
            set
            {
                m_SewerInfiltrationType = value; 
            }
        }

        /// <summary>
        /// The setter comes before the getter here, which changes nothing; the array reference is
        /// stored and returned unchanged.
        /// </summary>
        public double[] EPSFlowUp
        {
            set
            {
                m_EPSFlowUp = value;
            }

            get
            {
                return m_EPSFlowUp;
            }
        }

        public double[] EPSFlowDn
        {
            set
            {
                m_EPSFlowDn = value;
            }

            get
            {
                return m_EPSFlowDn;
            }
        }

        public double[] EPSFixedFlow
        {
            set
            {
                m_EPSFixedFlow = value;
            }

            get
            {
                return m_EPSFixedFlow;
            }
        }

        /// <summary>
        /// Read by HasHydraulicJump, which goes by the underlying integer value.
        /// </summary>
        public Hydraulics.GraduallyVariedFlowElements.GraduallyVariedFlowProfileType ProfileTypes
        {
            get
            {
                return m_ProfileTypes;
            }
            set
            {
                m_ProfileTypes = value;
            }
        }

        public bool HasStartControl
        {
            get 
            {
                return m_HasStartControl;
            }
            set
            {
                m_HasStartControl = value;
            }
        }

        public bool HasStopControl
        {
            get
            {
                return m_HasStopControl;
            }
            set
            {
                m_HasStopControl = value;
            }
        }

        /// <summary>
        /// Int rather than bool, like IsControlEverSubmerged, IsSurcharged and IsEverSurcharged.
        /// </summary>
        public int IsControlSubmerged
        {
            get
            {
                return m_IsControlSubmerged;
            }

            set
            {
                m_IsControlSubmerged = value;
            }
        }

        /// <summary>
        /// Stored apart from IsControlSubmerged; this class does not raise it when
        /// IsControlSubmerged is set.
        /// </summary>
        public int IsControlEverSubmerged
        {
            get
            {
                return m_IsControlEverSubmerged;
            }

            set
            {
                m_IsControlEverSubmerged = value;
            }
        }

        public GVFControl StartControl
        {
            get
            {
                return m_StartControl;
            }
            set
            {
                m_StartControl = value;
            }
        }

        public GVFControl StopControl
        {
            get
            {
                return m_StopControl;
            }
            set
            {
                m_StopControl = value;
            }
        }

        public bool DesignedRiseSmallerThanUpstreamConduitRise
        {
            get
            {
                return m_designedRiseSmallerThanUpstreamConduitRise;
            }
            set
            {
                m_designedRiseSmallerThanUpstreamConduitRise = value;
            }
        }

        public bool IsDiversion
        {
            get
            {
                return m_IsDiversion;
            }
            set
            {
                m_IsDiversion = value;
            }
        }

        public bool IsCrossSectionChannel
        {
            get
            {
                return m_IsCrossSectionChannel;
            }
            set
            {
                m_IsCrossSectionChannel = value;
            }
        }

        public bool IsVirtual
        {
            get
            {
                return m_IsVirtual;
            }
            set
            {
                m_IsVirtual = value;
            }
        }

        public bool IsCulvert
        {
            get
            {
                return m_IsCulvert;
            }
            set
            {
                m_IsCulvert = value;
            }
        }

        /// <summary>
        /// Auto-implemented property with no m_ field among those above; it starts at 0.
        /// </summary>
        public double Ke
        {
            get;
            set;
        }

        public bool IsDummyPipe
        {
            get
            {
                return m_IsDummyPipe; 
            }
            set
            {
                m_IsDummyPipe = value; 
            }
        }

        public int InletControl
        {
            get
            {
                return m_InletControl;
            }

            set
            {
                m_InletControl = value;
            }
        }

        public double FlowTravelTime
        {
            get
            {
                return m_flowTravelTime;
            }
            set
            {
                m_flowTravelTime = value;
            }
        }

        public ConduitSizeAjustmentType SizeAdjustmentType
        {
            get
            {
                return m_sizeAdjustmentType;
            }
            set
            {
                m_sizeAdjustmentType = value;
            }
        }

        /// <summary>
        /// Starts at -1 through its field initializer, so -1 means no index has been assigned.
        /// </summary>
        public int DesignedCatalogPipeIndex
        {
            get
            {
                return m_designedCatalogPipeIndex;
            }
            set
            {
                m_designedCatalogPipeIndex = value;
            }
        }

        public double ConduitThickness
        {
            get
            {
                return m_conduitThickness;
            }
            set
            {
                m_conduitThickness = value;
            }
        }

        public int IsSurcharged
        {
            get
            {
                return m_IsSurcharged;
            }
            set
            {
                m_IsSurcharged = value;
            }
        }

        /// <summary>
        /// Stored apart from IsSurcharged; setting IsSurcharged does not update this value.
        /// </summary>
        public int IsEverSurcharged
        {
            get
            {
                return m_IsEverSurcharged;
            }
            set
            {
                m_IsEverSurcharged = value;
            }
        }

        public double StartWQC
        {
            get
            {
                return m_startWQC;
            }

            set
            {
                m_startWQC = value;
            }
        }

        public double StopWQC
        {
            get
            {
                return m_stopWQC;
            }

            set
            {
                m_stopWQC = value;
            }
        }

        public bool IsLateral
        {
            get
            {
                return m_isLateral;
            }

            set
            {
                m_isLateral = value;
            }
        }

        /// <summary>
        /// Stored as given; IncludeTractiveStressDesign is a separate switch.
        /// </summary>
        public double TractiveStressDesignMin
        {
            get
            {
                return m_TractiveStressDesignMin;
            }

            set
            {
                m_TractiveStressDesignMin = value;
            }
        }

        public bool IncludeTractiveStressDesign
        {
            get
            {
                return m_IncludeTractiveStressDesign;
            }

            set
            {
                m_IncludeTractiveStressDesign = value;
            }
        }

        public bool IsLateralFlowNeeded
        {
            get
            {
                return m_isLateralFlowNeeded;
            }

            set
            {
                m_isLateralFlowNeeded = value;
            }
        }

        public bool IsConsecutiveSuper  
        {
            get
            {
                return m_IsConsecutiveSuper;
            }

            set
            {
                m_IsConsecutiveSuper = value;
            }
        }

        /// <summary>
        /// Plain bound passed in by callers; nothing here compares it with MinimumRise.
        /// </summary>
        public double DownstreamMinimumSize
        {
            get
            {
                return m_downstreamMinimumSize;
            }

            set
            {
                m_downstreamMinimumSize = value;
            }
        }

        /// <summary>
        /// Companion to DownstreamMinimumSize, also stored without checks.
        /// </summary>
        public double DownstreamMinimumSpan
        {
            get
            {
                return m_downstreamMinimumSpan;
            }

            set
            {
                m_downstreamMinimumSpan = value;
            }
        }
        #endregion
    }
}
