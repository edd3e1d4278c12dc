/*
 * Holds the state of one manhole, pond, pump or wetwell node for the gradually varied flow solver.
 * It stores inputs such as rim, invert and diameter, solved results such as depths, energy grade
 * lines and velocities on the inlet and outlet sides, and a breakdown of the head-loss terms.
 * Nearly every member is a plain field behind a get/set pair with no checks, so other solver code
 * writes and reads these values and decides the order. Many result fields start as NaN or negative
 * infinity, so an unsolved value stands apart from a real zero. SetManholeInvertElevation is the
 * one calculation, and PondID and OutletNodeID read through Topology.
 */
using System.Collections;

using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Hydraulics.HeadLossMethods;
using Syrofen.Calculations.GVFSolver.Design;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// GVFManhole is used to hold all the injuetion joint information as well
    /// as results.
    /// </summary>
	public class GVFManhole:GVFNodeBase
	{
        /// <summary>
        /// Allocates the head-loss curve and the two pipe-index lists so callers can Add to them at
        /// once. PumpCurve is not allocated here and stays null until a caller assigns a list. The
        /// constructor sets no other field, so every other member keeps its declared default.
        /// </summary>
        public GVFManhole()
        {
            m_HeadLossCurve = new ArrayList();
            m_JoinPipeIndex = new ArrayList();
            m_OutPipeIndex = new ArrayList();
        }

        #region methods
        /// <summary>
        /// Design node function to calcualte the manhole's invert elevation
        /// </summary>
        /// <param name="minConduitInvert">the minimun invert elevation of the
        /// maximum diameter conduits. </param>
        public void SetManholeInvertElevation(double minConduitInvert)
        {
            // Places the invert below the given conduit invert by the desired sump depth: a
            // conduit invert of 100.0 with a sump depth of 0.5 gives 99.5. NodeConstraint is read
            // at call time, so the constraint must be assigned before this call. The result
            // overwrites any earlier InvertElevation, and no check keeps it below the rim or
            // ground elevation.
            this.InvertElevation = minConduitInvert - NodeConstraint.DesiredSumpDepth;
        }
        #endregion //methods

        #region properties
        /// <summary>
        /// Each property from here down to Topology reads and writes its backing field directly.
        /// None of them validates, clamps or converts, so a negative diameter or a NaN elevation is
        /// stored exactly as given.
        /// </summary>
        public bool BoltedCover
        {
            get { return m_BoltedCover; }
            set { m_BoltedCover = value; }
        }
        /// <summary>
        /// Diameter and CrossSectionalArea are separate fields, and setting one does not update the
        /// other. Callers that change the diameter must also write the area themselves.
        /// </summary>
        public double Diameter
        {
            get { return m_Diameter; }
            set { m_Diameter = value; }
        }
        public double CrossSectionalArea
        {
            get { return m_CrossSectionalArea; }
            set { m_CrossSectionalArea = value; }
        }
        /// <summary>
        /// DsPipeDiameter is not linked to OutPipeIndex or OutConduitIndex, so it does not follow
        /// changes to those members.
        /// </summary>
        public double DsPipeDiameter
        {
            get { return m_DsPipeDiameter; }
            set { m_DsPipeDiameter = value; }
        }
        /// <summary>
        /// ComputedElevation starts as NaN, so reading it before the solver writes it gives NaN.
        /// Any sum with NaN is NaN and every comparison with it is false, so test it with
        /// double.IsNaN.
        /// </summary>
        public double ComputedElevation
        {
            get { return m_ComputedElevation; }
            set { m_ComputedElevation = value; }
        }
        /// <summary>
        /// Unlike ComputedElevation, this value defaults to 0. An unsolved pond outlet elevation
        /// therefore cannot be told apart from a real zero through this property alone.
        /// </summary>
        public double ComputedPondOutletStructureElevation
        {
            get { return m_ComputedPondOutletStructureElevation; }
            set { m_ComputedPondOutletStructureElevation = value; }
        }
        public double LocalInflow
        {
            get { return m_LocalInflow; }
            set { m_LocalInflow = value; }
        }
        public double LocalKnownFlow
        {
            get { return m_LocalKnownFlow; }
            set { m_LocalKnownFlow = value; }
        }
        public double SpecificEnergyIn
        {
            get { return m_SpecificEnergyIn; }
            set { m_SpecificEnergyIn = value; }
        }
        public double SpecificEnergyOut
        {
            get { return m_SpecificEnergyOut; }
            set { m_SpecificEnergyOut = value; }
        }
        /// <summary>
        /// TotalFlow is stored, not computed. Changing LocalInflow or PipeInflow leaves it as it
        /// was, so whoever changes either one must also rewrite the total.
        /// </summary>
        public double TotalFlow
        {
            get { return m_TotalFlow; }
            set { m_TotalFlow = value; }
        }
        /// <summary>
        /// The rational and non-rational totals are independent fields. Nothing here makes them add
        /// up to TotalFlow.
        /// </summary>
        public double TotalRationaFlow
        {
            get { return m_TotalRationaFlow; }
            set { m_TotalRationaFlow = value; }
        }
        public double TotalNoneRationaFlow
        {
            get { return m_TotalNoneRationaFlow; }
            set { m_TotalNoneRationaFlow = value; }
        }
        public double aDummy
        {
            get { return m_aDummy; }
            set { m_aDummy = value; }
        }
        /// <summary>
        /// DepthIn, RENDATIAIn and InvertElevation are each written on their own. No member here
        /// derives one from the others, so they can disagree if only one is updated.
        /// </summary>
        public double DepthIn
        {
            get { return m_DepthIn; }
            set { m_DepthIn = value; }
        }
        public double StorageVolume
        {
            get { return m_StorageVolume; }
            set { m_StorageVolume = value; }
        }
        public double EGLIn
        {
            get { return m_EGLIn; }
            set { m_EGLIn = value; }
        }
        public double EGLOut
        {
            get { return m_EGLOut; }
            set { m_EGLOut = value; }
        }
        /// <summary>
        /// RENDATIAIn starts as NaN, while InitialRENDATIA starts at 0. A check for an unsolved
        /// state has to use the first, not the second.
        /// </summary>
        public double RENDATIAIn
        {
            get { return m_RENDATIAIn; }
            set { m_RENDATIAIn = value; }
        }
        public double DepthOut
        {
            get { return m_DepthOut; }
            set { m_DepthOut = value; }
        }
        public double VelocityIn
        {
            get { return m_VelocityIn; }
            set { m_VelocityIn = value; }
        }
        public double VelocityOut
        {
            get { return m_VelocityOut; }
            set { m_VelocityOut = value; }
        }
        public double PipeInflow
        {
            get { return m_PipeInflow; }
            set { m_PipeInflow = value; }
        }
        /// <summary>
        /// DivertedFlow is held apart from TotalFlow and PipeInflow. Setting it does not reduce
        /// either of those values.
        /// </summary>
        public double DivertedFlow
        {
            get { return m_DivertedFlow; }
            set { m_DivertedFlow = value; }
        }
        /// <summary>
        /// Starts as NaN, so a node whose loss was never computed reads NaN rather than zero loss.
        /// Adding it into a running sum without a check would make that whole sum NaN.
        /// </summary>
        public double HeadLossInFeet
        {
            get { return m_HeadLossInFeet; }
            set { m_HeadLossInFeet = value; }
        }
        /// <summary>
        /// Written either directly or by SetManholeInvertElevation. Whichever write comes last
        /// decides the stored value.
        /// </summary>
        public double InvertElevation
        {
            get { return m_InvertElevation; }
            set { m_InvertElevation = value; }
        }
        public double RimElevation
        {
            get { return m_RimElevation; }
            set { m_RimElevation = value; }
        }
        /// <summary>
        /// NumPipeIn and NumPipeout are counts kept apart from JoinPipeIndex and OutPipeIndex.
        /// Adding to or removing from those lists leaves these counts unchanged.
        /// </summary>
        public int NumPipeIn
        {
            get { return m_NumPipeIn; }
            set { m_NumPipeIn = value; }
        }
        public int NumPipeout
        {
            get { return m_NumPipeout; }
            set { m_NumPipeout = value; }
        }
        public int DynamicStatus
        {
            get { return m_DynamicStatus; }
            set { m_DynamicStatus = value; }
        }
        /// <summary>
        /// HeadLossMethod is a free string that starts as null. Nothing here checks it against a
        /// set of names or keeps it in step with HeadLossType.
        /// </summary>
        public string HeadLossMethod
        {
            get { return m_HeadLossMethod; }
            set { m_HeadLossMethod = value; }
        }
        public double HeadLossCoe
        {
            get { return m_HeadLossCoe; }
            set { m_HeadLossCoe = value; }
        }
        public double HeadLossCoeUp
        {
            get { return m_HeadLossCoeUp; }
            set { m_HeadLossCoeUp = value; }
        }
        /// <summary>
        /// The backing field starts at negative infinity, so any finite elevation compares greater.
        /// The first sample recorded through a greater-than test therefore replaces it: 95.2 &gt;
        /// -∞. TimeMaxNodeElevation stays 0 until it is written with that sample.
        /// </summary>
        public double MaxNodeElevation
        {
            get { return m_MaxNodeElevation; }
            set { m_MaxNodeElevation = value; }
        }
        public double TimeMaxNodeElevation
        {
            get { return m_TimeMaxNodeElevation; }
            set { m_TimeMaxNodeElevation = value; }
        }
        /// <summary>
        /// Uses the same negative-infinity start as MaxNodeElevation, so a node that never received
        /// a head loss sample reports negative infinity and not 0.
        /// </summary>
        public double MaxNodeHeadLoss
        {
            get { return m_MaxNodeHeadLoss; }
            set { m_MaxNodeHeadLoss = value; }
        }
        public double TimeMaxNodeHeadLoss
        {
            get { return m_TimeMaxNodeHeadLoss; }
            set { m_TimeMaxNodeHeadLoss = value; }
        }
        public double Station
        {
            get { return m_Station; }
            set { m_Station = value; }
        }
        public double OutInvertElevation
        {
            get { return m_OutInvertElevation; }
            set { m_OutInvertElevation = value; }
        }
        /// <summary>
        /// The property has the same name as its enum type, which C# allows. The compiler resolves
        /// which one a bare Hec22BenchingType means from context.
        /// </summary>
        public Hec22BenchingType Hec22BenchingType
        {
            get { return m_Hec22BenchingType; }
            set { m_Hec22BenchingType = value; }
        }
        public int HeadLossType
        {
            get { return m_HeadLossType; }
            set { m_HeadLossType = value; }
        }
        /// <summary>
        /// The contraction, bend and expansion terms each keep their coefficient, inputs and
        /// resulting loss as separate fields. Writing a new coefficient or velocity head does not
        /// recompute the matching loss, so the loss goes stale until it is written again.
        /// </summary>
        public double ContractLossCoe
        {
            get { return m_ContractLossCoe; }
            set { m_ContractLossCoe = value; }
        }
        public double ContractLoss
        {
            get { return m_ContractLoss; }
            set { m_ContractLoss = value; }
        }
        /// <summary>
        /// BendLossPipeAngle, velocity, velocity head and flow describe the pipe named by
        /// BendLossControlPipeID. No member here fetches them from that pipe, so the ID and these
        /// values must be written together.
        /// </summary>
        public double BendLossPipeAngle
        {
            get { return m_BendLossPipeAngle; }
            set { m_BendLossPipeAngle = value; }
        }
        public double BendLossPipeVelocity
        {
            get { return m_BendLossPipeVelocity; }
            set { m_BendLossPipeVelocity = value; }
        }
        public double BendLossPipeVelocityHead
        {
            get { return m_BendLossPipeVelocityHead; }
            set { m_BendLossPipeVelocityHead = value; }
        }
        public double BendLossPipeFlow
        {
            get { return m_BendLossPipeFlow; }
            set { m_BendLossPipeFlow = value; }
        }
        public double BendLossCoe
        {
            get { return m_BendLossCoe; }
            set { m_BendLossCoe = value; }
        }
        public double BendLoss
        {
            get { return m_BendLoss; }
            set { m_BendLoss = value; }
        }
        /// <summary>
        /// The expansion inputs are tied to ExpansionLossControlPipeID in the same way, and nothing
        /// here keeps them matched to that pipe.
        /// </summary>
        public double ExpansionLossPipeFlow
        {
            get { return m_ExpansionLossPipeFlow; }
            set { m_ExpansionLossPipeFlow = value; }
        }
        public double ExpansionLossPipeVelocity
        {
            get { return m_ExpansionLossPipeVelocity; }
            set { m_ExpansionLossPipeVelocity = value; }
        }
        public double ExpansionLossPipeVelocityHead
        {
            get { return m_ExpansionLossPipeVelocityHead; }
            set { m_ExpansionLossPipeVelocityHead = value; }
        }
        public double ExpansionLossCoe
        {
            get { return m_ExpansionLossCoe; }
            set { m_ExpansionLossCoe = value; }
        }
        public double ExpansionLoss
        {
            get { return m_ExpansionLoss; }
            set { m_ExpansionLoss = value; }
        }
        /// <summary>
        /// IsNonePipeFlowSignificant is an int flag rather than a bool. This class does not limit
        /// it to 0 or 1.
        /// </summary>
        public double NonePipeFlowCorrectionFactor
        {
            get { return m_NonePipeFlowCorrectionFactor; }
            set { m_NonePipeFlowCorrectionFactor = value; }
        }
        public double CorrectionFactorSharing
        {
            get { return m_CorrectionFactorSharing; }
            set { m_CorrectionFactorSharing = value; }
        }
        /// <summary>
        /// UnadjustedHeadLoss, AdjustedHeadLoss and AdjustedHeadLossHEC are three independent
        /// stores. None of them starts as NaN, so an unset one reads 0 and looks like a real zero
        /// loss.
        /// </summary>
        public double UnadjustedHeadLoss
        {
            get { return m_UnadjustedHeadLoss; }
            set { m_UnadjustedHeadLoss = value; }
        }
        public double AdjustedHeadLoss
        {
            get { return m_AdjustedHeadLoss; }
            set { m_AdjustedHeadLoss = value; }
        }
        public int BendLossControlPipeID
        {
            get { return m_BendLossControlPipeID; }
            set { m_BendLossControlPipeID = value; }
        }
        public int IsNonePipeFlowSignificant
        {
            get { return m_IsNonePipeFlowSignificant; }
            set { m_IsNonePipeFlowSignificant = value; }
        }
        public int ExpansionLossControlPipeID
        {
            get { return m_ExpansionLossControlPipeID; }
            set { m_ExpansionLossControlPipeID = value; }
        }
        /// <summary>
        /// Each Use…Correction int is paired with a …CorrectionFactor double, and the two are set
        /// independently. The factors default to 0, not 1, so a factor that was never written is
        /// zero.
        /// </summary>
        public int UseDiameterCorrection
        {
            get { return m_UseDiameterCorrection; }
            set { m_UseDiameterCorrection = value; }
        }
        public int UseFlowDepthCorrection
        {
            get { return m_UseFlowDepthCorrection; }
            set { m_UseFlowDepthCorrection = value; }
        }
        public int UseRelativeFlowCorrection
        {
            get { return m_UseRelativeFlowCorrection; }
            set { m_UseRelativeFlowCorrection = value; }
        }
        public int UsePlungingCorrection
        {
            get { return m_UsePlungingCorrection; }
            set { m_UsePlungingCorrection = value; }
        }
        public int UpstreamPipeID
        {
            get { return m_UpstreamPipeID; }
            set { m_UpstreamPipeID = value; }
        }
        public double StructurePlungingDepth
        {
            get { return m_StructurePlungingDepth; }
            set { m_StructurePlungingDepth = value; }
        }
        /// <summary>
        /// InitialHeadLossCoe defaults to 0. It is not copied into HeadLossCoe or HeadLossCoeUp.
        /// </summary>
        public double InitialHeadLossCoe
        {
            get { return m_InitialHeadLossCoe; }
            set { m_InitialHeadLossCoe = value; }
        }
        /// <summary>
        /// BenchingInterpolatedCoefficient and BenchingLossInFeet start as NaN, but
        /// BenchingCorrectionFactor starts at 0. An unset coefficient and an unset factor therefore
        /// behave differently in arithmetic.
        /// </summary>
        public double BenchingInterpolatedCoefficient
        {
            get { return m_BenchingInterpolatedCoefficient; }
            set { m_BenchingInterpolatedCoefficient = value; }
        }
        public double BenchingLossInFeet
        {
            get { return m_BenchingLossInFeet; }
            set { m_BenchingLossInFeet = value; }
        }
        /// <summary>
        /// The plunging and angled inflow loss values start as NaN whatever their Has… flag says. A
        /// false flag does not make the loss read as 0.
        /// </summary>
        public bool HasPlungingInflow
        {
            get { return m_HasPlungingInflow; }
            set { m_HasPlungingInflow = value; }
        }
        public double PlungingInflowLossInFeet
        {
            get { return m_PlungingInflowLossInFeet; }
            set { m_PlungingInflowLossInFeet = value; }
        }
        public double PlungingInflowLossCoefficient
        {
            get { return m_PlungingInflowLossCoefficient; }
            set { m_PlungingInflowLossCoefficient = value; }
        }
        public bool HasAngledInflow
        {
            get { return m_HasAngledInflow; }
            set { m_HasAngledInflow = value; }
        }
        public double AngledInflowLossInFeet
        {
            get { return m_AngledInflowLossInFeet; }
            set { m_AngledInflowLossInFeet = value; }
        }
        public double AngledInflowLossCoefficient
        {
            get { return m_AngledInflowLossCoefficient; }
            set { m_AngledInflowLossCoefficient = value; }
        }
        /// <summary>
        /// Both HEC-22 3rd edition totals start as NaN and are never summed here from the component
        /// losses; a caller has to write them.
        /// </summary>
        public double TotalHEC223rd_AdditionalStructureLosses
        {
            get { return m_TotalHEC223rd_AdditionalStructureLosses; }
            set { m_TotalHEC223rd_AdditionalStructureLosses = value; }
        }
        public double TotalHEC223rd_StructureLoss
        {
            get { return m_TotalHEC223rd_StructureLoss; }
            set { m_TotalHEC223rd_StructureLoss = value; }
        }
        public double EntranceLossInFeet
        {
            get { return m_EntranceLossInFeet; }
            set { m_EntranceLossInFeet = value; }
        }
        /// <summary>
        /// Until it is assigned, EntranceLossControlType holds the enum's zero value.
        /// </summary>
        public EntranceLossControlType EntranceLossControlType
        {
            get { return m_EntranceLossControlType; }
            set { m_EntranceLossControlType = value; }
        }
        public double DiameterCorrectionFactor
        {
            get { return m_DiameterCorrectionFactor; }
            set { m_DiameterCorrectionFactor = value; }
        }
        public double FlowDepthCorrectionFactor
        {
            get { return m_FlowDepthCorrectionFactor; }
            set { m_FlowDepthCorrectionFactor = value; }
        }
        public double RelativeFlowCorrectionFactor
        {
            get { return m_RelativeFlowCorrectionFactor; }
            set { m_RelativeFlowCorrectionFactor = value; }
        }
        public double PlungingCorrectionFactor
        {
            get { return m_PlungingCorrectionFactor; }
            set { m_PlungingCorrectionFactor = value; }
        }
        public double BenchingCorrectionFactor
        {
            get { return m_BenchingCorrectionFactor; }
            set { m_BenchingCorrectionFactor = value; }
        }
        public double AdjustedHeadLossHEC
        {
            get { return m_AdjustedHeadLossHEC; }
            set { m_AdjustedHeadLossHEC = value; }
        }
        /// <summary>
        /// EquivalentDiameter is stored apart from Diameter and DsPipeDiameter, and setting it
        /// changes neither of them.
        /// </summary>
        public double EquivalentDiameter
        {
            get { return m_EquivalentDiameter; }
            set { m_EquivalentDiameter = value; }
        }
        public double UpstreamPipeFlow
        {
            get { return m_UpstreamPipeFlow; }
            set { m_UpstreamPipeFlow = value; }
        }
        public double UpstreamPipeDeflectionAngle
        {
            get { return m_UpstreamPipeDeflectionAngle; }
            set { m_UpstreamPipeDeflectionAngle = value; }
        }
        /// <summary>
        /// LossGovVelocityIn starts as NaN, like VelocityIn, but the two are separate fields.
        /// Solving one does not fill in the other.
        /// </summary>
        public double LossGovVelocityIn
        {
            get { return m_LossGovVelocityIn; }
            set { m_LossGovVelocityIn = value; }
        }
        public string AASHTOShapingMethod
        {
            get { return m_AASHTOShapingMethod; }
            set { m_AASHTOShapingMethod = value; }
        }
        public int OutfallID
        {
            get { return m_OutfallID; }
            set { m_OutfallID = value; }
        }
        public int BranchNo
        {
            get { return m_BranchNo; }
            set { m_BranchNo = value; }
        }
        public int LossControlPipeIndex
        {
            get { return m_LossControlPipeIndex; }
            set { m_LossControlPipeIndex = value; }
        }
        /// <summary>
        /// The getter returns the node's own list, so callers that add to it change this node. The
        /// setter swaps the reference, so assigning null discards the list built in the
        /// constructor, and a later Add on it then throws NullReferenceException. Items are untyped
        /// objects, so readers must cast each one.
        /// </summary>
        public ArrayList HeadLossCurve
        {
            get { return m_HeadLossCurve; }
            set { m_HeadLossCurve = value; }
        }
        public ArrayList JoinPipeIndex
        {
            get { return m_JoinPipeIndex; }
            set { m_JoinPipeIndex = value; }
        }
        public ArrayList OutPipeIndex
        {
            get { return m_OutPipeIndex; }
            set { m_OutPipeIndex = value; }
        }
        /// <summary>
        /// PumpCurve has no constructor allocation and is null until a list is assigned.
        /// </summary>
        public ArrayList PumpCurve
        {
            get { return m_PumpCurve; }
            set { m_PumpCurve = value; }
        }
        public double GroundElevation
        {
            get { return m_GroundElevation; }
            set { m_GroundElevation = value; }
        }
        /// <summary>
        /// SetManholeInvertElevation reads DesiredSumpDepth from whatever constraint is assigned
        /// here at the time of the call.
        /// </summary>
        public NodeLocalConstraint NodeConstraint
        {
            get { return m_nodeConstraint; }
            set { m_nodeConstraint = value; }
        }
        public InletLocalConstraint InletConstraint
        {
            get { return m_inletConstraint; }
            set { m_inletConstraint = value; }
        }
        /// <summary>
        /// Defaults to -1, which is outside any zero-based index. Code that uses it as an index has
        /// to check for that value first.
        /// </summary>
        public int OutConduitIndex
        {
            get { return m_outConduitIndex; }
            set { m_outConduitIndex = value; }
        }
        /// <summary>
        /// IsOverflowed and IsEverOverflowed are independent int fields. Setting the current flag
        /// does not latch the "ever" flag here, and neither is limited to 0 or 1.
        /// </summary>
        public int IsOverflowed
        {
            get { return m_IsOverflowed; }
            set { m_IsOverflowed = value; }
        }
        public int IsEverOverflowed
        {
            get { return m_IsEverOverflowed; }
            set { m_IsEverOverflowed = value; }
        }
        /// <summary>
        /// IsInlet, IsPond, IsPump and IsWetwell are separate bools. Nothing in this class stops
        /// more than one of them from being true.
        /// </summary>
        public bool IsInlet
        {
            get { return m_IsInlet; }
            set { m_IsInlet = value; }
        }
        public bool IsPond
        {
            get { return m_IsPond; }
            set { m_IsPond = value; }
        }
        public bool HasPondOutlet
        {
            get { return m_HasPondOutlet; }
            set { m_HasPondOutlet = value; }
        }
        public bool IsPump
        {
            get { return m_IsPump; }
            set { m_IsPump = value; }
        }
        public bool IsWetwell
        {
            get { return m_IsWetwell; }
            set { m_IsWetwell = value; }
        }
        public IOutletStructureTopologyData Topology
        {
            get { return m_topology; }
            set { m_topology = value; }
        }
        /// <summary>
        /// Reads through Topology on every call and has no setter, so the pond id can only change
        /// through the topology object. Topology is an interface reference that starts as null, so
        /// reading this before it is assigned throws NullReferenceException.
        /// </summary>
        public int PondID
        {
            get { return this.Topology.PondId; }
        }
        /// <summary>
        /// Has the same Topology dependency as PondID and throws in the same way when Topology is
        /// unset.
        /// </summary>
        public int OutletNodeID
        {
            get { return this.Topology.PondOutletStructureNodeId; }
        }
        #endregion //properties
        #region pond properties
        /// <summary>
        /// InitialRENDATIA defaults to 0 rather than NaN, so an unset value looks like a real
        /// starting level.
        /// </summary>
        public double InitialRENDATIA
        {
            get { return m_InitialRENDATIA; }
            set { m_InitialRENDATIA = value; }
        }
        /// <summary>
        /// Arrays are reference types, so the setter stores the caller's array itself. Later writes
        /// by either side show up in both. Both pond arrays stay null until assigned.
        /// </summary>
        public double[] PondRENDATIA
        {
            get { return m_PondRENDATIA; }
            set { m_PondRENDATIA = value; }
        }
        public double[] PondVolume
        {
            get { return m_PondVolume; }
            set { m_PondVolume = value; }
        }
        /// <summary>
        /// NodeVolume is a separate field from StorageVolume, and writing one leaves the other
        /// unchanged.
        /// </summary>
        public double NodeVolume
        {
            get { return m_NodeVolume; }
            set { m_NodeVolume = value; }
        }
        /// <summary>
        /// IsSurcharged and IsEverSurcharged are plain ints. Updating the current flag does not set
        /// the "ever" flag here.
        /// </summary>
        public int IsSurcharged
        {
            get { return m_IsSurcharged; }
            set { m_IsSurcharged = value; }
        }
        public int IsEverSurcharged
        {
            get { return m_IsEverSurcharged; }
            set { m_IsEverSurcharged = value; }
        }
        #endregion //pond properties
        /// <summary>
        /// get the top crown elevation of all its asscociated links
        /// </summary>
        public double topCrownElevation
        {
            get { return m_topCrownElevation; }
            set { m_topCrownElevation = value; }
        }
        #region WQ
        /// <summary>
        /// OutWQC and LocalWQC are stored as given, and nothing here derives one from the other.
        /// </summary>
        public double OutWQC
        {
            get { return m_outWQC; }
            set { m_outWQC = value; }
        }
        public double LocalWQC
        {
            get { return m_localWQC; }
            set { m_localWQC = value; }
        }
        #endregion //WQ
        #region rational flow computation
        public double ModifiedRationalUKC
        {
            get { return m_ModifiedRationalUKC; }
            set { m_ModifiedRationalUKC = value; }
        }
        #endregion //rational flow computation

        #region Members
        #region ExportStructureStatistics()
        private bool m_BoltedCover; // true is bolted cover
        private double m_UnadjustedHeadLoss;
        private double m_ContractLoss;
        private double m_BendLoss;
        private double m_ExpansionLoss;
        private double m_Diameter;
        private double m_CrossSectionalArea;
        private double m_StorageVolume;
        private int m_NumPipeIn;
        private int m_NumPipeout;
        private int m_OutfallID;
        private int m_BranchNo;
        private int m_LossControlPipeIndex;
        /// <summary>
        /// Starting these at NaN rather than 0 marks them as not yet solved, and a NaN cannot pass
        /// for a real depth or velocity. The cost is that == always returns false for NaN, so
        /// unsolved checks must use double.IsNaN.
        /// </summary>
        private double m_RENDATIAIn = double.NaN;
        private double m_DepthIn = double.NaN;
        private double m_VelocityIn = double.NaN;
        private double m_VelocityOut = double.NaN;
        private double m_TotalFlow; // the total flow is the conduit flow + local inflow
        private double m_TotalNoneRationaFlow;
        private double m_TotalRationaFlow;
        private double m_LocalInflow; // local inflow
        private double m_LocalKnownFlow; 
        private double m_PipeInflow;//sum of all the inconduit's flow
        private double m_DivertedFlow;
        private double m_HeadLossInFeet = double.NaN; // head loss for the manhole
        private double m_InvertElevation; //could be redefined as the lowest invert
        private double m_InitialRENDATIA; //invert + depth
        /// <summary>
        /// The inlet and outlet energy and depth values are all NaN until solved, like RENDATIAIn.
        /// </summary>
        private double m_EGLIn = double.NaN;
        private double m_EGLOut = double.NaN;
        private double m_DepthOut = double.NaN;
        private double m_aDummy;
        private double m_OutInvertElevation; // outwardest link in conduit elevation
        private double m_SpecificEnergyIn;
        private double m_SpecificEnergyOut;
        private double m_ComputedElevation = double.NaN;

        private double m_DsPipeDiameter; // downstream pipe diameter. 
        private double m_ComputedPondOutletStructureElevation; // computed elevation of the pond outlet structure located at either the manhole or pump station.
        private double m_LossGovVelocityIn = double.NaN;

        private double m_RimElevation;
        private int m_DynamicStatus;

        private double m_MaxNodeElevation = double.NegativeInfinity;
        private double m_TimeMaxNodeElevation;  // time of the max RENDATIA in unit of seconds
        private double m_MaxNodeHeadLoss = double.NegativeInfinity;
        private double m_TimeMaxNodeHeadLoss;  // time of the max head loss in unit of seconds

        private Hec22BenchingType m_Hec22BenchingType;
        private int m_HeadLossType;
        private string m_AASHTOShapingMethod;

        private double m_Station; // station of the manhole node.
        private string m_HeadLossMethod;  // The user specified method to calculate manhole headloss.
        private double m_HeadLossCoe;
        private double m_HeadLossCoeUp; // upstream loss coefficient
        private double m_BendLossCoe;
        private int m_BendLossControlPipeID;
        private double m_BendLossPipeAngle;
        private double m_BendLossPipeVelocity;
        private double m_BendLossPipeVelocityHead;
        private double m_BendLossPipeFlow;
        private double m_ExpansionLossCoe;
        private int m_ExpansionLossControlPipeID;
        private double m_ExpansionLossPipeFlow;
        private double m_ExpansionLossPipeVelocity;
        private double m_ExpansionLossPipeVelocityHead;
        private ArrayList m_JoinPipeIndex;
        private ArrayList m_OutPipeIndex;
        private bool m_IsInlet;

        private bool m_IsPond;
        /// <summary>
        /// The explicit false matches the default for bool, so this starts the same as the other
        /// flags.
        /// </summary>
        private bool m_HasPondOutlet = false;  
        private bool m_IsPump;
        private bool m_IsWetwell;

        private ArrayList m_HeadLossCurve;
        private ArrayList m_PumpCurve;

        private IOutletStructureTopologyData m_topology;
        private int m_IsNonePipeFlowSignificant;
        private double m_NonePipeFlowCorrectionFactor;

        private double m_CorrectionFactorSharing;
        private double m_AdjustedHeadLoss;

        #region HEC-22 3rd edition
        private EntranceLossControlType m_EntranceLossControlType; // In HEC22 3rd edition, the entrance loss is not calculated.  
        //The engineer need to select a loss control option.
        private bool m_HasPlungingInflow;  // flag if there is a plunging inflow
        private bool m_HasAngledInflow; // flag if there is an angled inflow
        private double m_StructurePlungingDepth;
        private double m_InitialHeadLossCoe; // initial headloss coefficient from the input column
        private double m_BenchingInterpolatedCoefficient = double.NaN; // interpolated benching coefficient
        private double m_BenchingLossInFeet = double.NaN;
        private double m_EntranceLossInFeet = double.NaN;
        private double m_PlungingInflowLossInFeet = double.NaN;
        private double m_PlungingInflowLossCoefficient = double.NaN;
        private double m_AngledInflowLossInFeet = double.NaN;
        private double m_AngledInflowLossCoefficient = double.NaN;
        private int m_IsOverflowed;
        private int m_IsEverOverflowed;
        private double m_TotalHEC223rd_AdditionalStructureLosses = double.NaN;
        private double m_TotalHEC223rd_StructureLoss = double.NaN;
        private int m_UseDiameterCorrection;
        private double m_DiameterCorrectionFactor;
        private int m_UseFlowDepthCorrection;
        private double m_FlowDepthCorrectionFactor;
        private int m_UseRelativeFlowCorrection;
        private double m_RelativeFlowCorrectionFactor;
        private int m_UsePlungingCorrection;
        private double m_PlungingCorrectionFactor;
        private double m_BenchingCorrectionFactor;
        private double m_AdjustedHeadLossHEC;
        private int m_UpstreamPipeID;
        private double m_EquivalentDiameter;
        private double m_UpstreamPipeFlow;
        private double m_UpstreamPipeDeflectionAngle;
        #endregion //HEC - 22 3rd edition

        private double m_ContractLossCoe;
        #endregion //ExportStructureStatistics()

        #region pond Members
        /// <summary>
        /// The rendatia ring buffer for a pond.
        /// </summary>
        private double[] m_PondRENDATIA;
        /// <summary>
        /// The volume ring buffer for a pond.
        /// </summary>
        private double[] m_PondVolume;
        private double m_NodeVolume;
        private int m_IsSurcharged;
        private int m_IsEverSurcharged;
        #endregion //pond member

        #region optimization
        /// <summary>
        /// Defaults to 0, and no member here computes it from the connected links. It holds
        /// whatever a caller last wrote.
        /// </summary>
        private double m_topCrownElevation;
        #region design
        private double m_GroundElevation;
        private NodeLocalConstraint m_nodeConstraint;
        private InletLocalConstraint m_inletConstraint;
        /// <summary>
        /// The outleting conduit index if there is only one conduit outletted.
        /// </summary>
        private int m_outConduitIndex = -1;
        #endregion //design

        #region WQ
        private double m_outWQC;
        private double m_localWQC;
        private double m_ModifiedRationalUKC;
        #endregion //WQ
        #endregion //optimization

        #endregion
    }
}
