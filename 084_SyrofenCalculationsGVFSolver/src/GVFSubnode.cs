/*
 * Computes the head loss through a manhole-type structure in a gradually varied flow pass, and
 * writes grade lines, loss parts and flags onto the manhole and its pipes. HeadLossSolver handles
 * one upstream pipe: CalculateNodeHeadlossImpl picks a method from the manhole's HeadLossType, a
 * floor is applied, and in EGL-based mode EGLLossSet1 or EGLLossSet2 reworks the result from
 * grade-line fields the EGL solvers leave behind. HEC22_ThirdEdition_HeadLossSolver totals
 * entrance, benching, plunging and angled losses for all incoming pipes, then sets each pipe's
 * exit condition from the outflow EGL. The controlling-pipe searches overwrite the incoming
 * sections' FlowDepth, and all per-solve state lives in fields that the public solvers set.
 */
using System;
using System.Collections;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Hydraulics.HeadLossMethods;
using H = Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Head loss solver for a structure node.
	/// </summary>
	public class GVFSubnode
	{

		#region Protected member variables

		/// <summary>
		/// Structure being solved. Each public solver assigns it first, and the loss methods both
		/// read its options and write their results onto it.
		/// </summary>
		protected GVFManhole m_Manhole;
		/// <summary>
		/// Upstream pipe the loss is reported for. The third-edition solver reassigns it to each
		/// incoming pipe in turn while it sets exit conditions.
		/// </summary>
		protected GVFConduit m_PipeUp;
		protected GVFConduit m_PipeDn;
		/// <summary>
		/// Pipe picked as controlling by the generic or AASHTO EGL solves. EGLLossSet1 and
		/// EGLLossSet2 compare its HmiID with m_PipeUp's to decide whether m_PipeUp's own depth
		/// must be iterated.
		/// </summary>
		private GVFConduit m_LossControllingPipe;
		/// <summary>
		/// Pipe with the largest bend loss from the last FindBendControlingPipe pass, and the pipe
		/// with the largest velocity head times discharge from the last FindExpControlingPipe pass.
		/// </summary>
		private GVFConduit m_BendLossPipe;
		private GVFConduit m_ExpanssionLossPipe;
		/// <summary>
		/// Upstream section in use. The controlling-pipe searches point it at each incoming pipe's
		/// section in turn, so after a search it refers to the last pipe visited rather than to
		/// m_PipeUp.
		/// </summary>
		protected UniformFlowSectionBase m_SectionUp;
		protected UniformFlowSectionBase m_SectionDn; 
		/// <summary>
		/// Loss result of the latest solve, exposed through HeadLossValue; the EGL adjustment steps
		/// may replace it after the method-specific value is written to the manhole.
		/// </summary>
		protected double m_HeadLossValue;
		/// <summary>
		/// Downstream and upstream grade lines stored by the EGL-based solvers and the
		/// third-edition solver; EGLLossSet1 and EGLLossSet2 read m_HGLup, m_HGLdn and m_EGLdn, so
		/// those solvers must run first.
		/// </summary>
		private double m_HGLdn;
		private double m_EGLdn;
		private double m_HGLup;
		private double m_EGLup;
		/// <summary>
		/// Cap on passes for every iterative loop; both public solvers reset it to 200.
		/// </summary>
		private int m_MaxIteration;
		/// <summary>
		/// Index into m_PipeList of the pipe the generic search chose; reset to -1 at the start of
		/// each solve, so -1 means no choice was made.
		/// </summary>
		private int m_InPipeGovIndex;
		protected GVFCalOptions m_CalOpt;
		/// <summary>
		/// Conduits that the manhole's JoinPipeIndex entries point into. Only HeadLossSolver sets
		/// it, so the third-edition path works from its incomingPipes array instead.
		/// </summary>
		protected ArrayList m_PipeList;

		#endregion
		

		#region Public constructor

		/// <summary>
		/// Holds no state on construction; every field the private methods read is assigned by one
		/// of the two public solvers.
		/// </summary>
		public GVFSubnode()
		{
		}

		#endregion
		

		#region Public methods

		/// <summary>
		/// Solves a structure with all incoming pipes at once. The captured surface flow, then the
		/// total structure loss, then the structure's upstream EGL are found in that order, because
		/// each step reads what the previous one wrote onto the manhole. incomingPipes must hold at
		/// least NumPipeIn entries; m_PipeUp is not set until the classification loop, and
		/// m_PipeList is not set at all.
		/// </summary>
		public void HEC22_ThirdEdition_HeadLossSolver(GVFManhole aManhole, GVFInlet aInlet, GVFCalOptions aCalOpt, GVFConduit aPipeDn, GVFConduit[] incomingPipes)
		{
			m_Manhole = aManhole;
   			m_PipeDn = aPipeDn;
			m_HeadLossValue = 0.0;           		
			m_CalOpt = aCalOpt;

			m_SectionDn = m_PipeDn.ConduitSection;

			m_MaxIteration = 200;
			m_InPipeGovIndex = -1;

			double inletInterceptedFlow = 0.0;

			// Inlet flow counts only when the surface-capture option equals 1, and it includes the
			// inlet's LateralLoss entry from Local along with its intercepted flow.
			if (aInlet != null && m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_CaputeSurfaceflow] == 1)
			{
				double InletUpstreamLateral = aInlet.Local[(int)LocalType.LateralLoss];
				inletInterceptedFlow = aInlet.InterceptedFlow + InletUpstreamLateral;
			}

			// With no inlet flow, the captured flow is derived as downstream discharge minus
			// incoming discharges minus known local flow, floored at 0: 10 out, 6 in and 1 local
			// gives 3.
			if (inletInterceptedFlow == 0)
			{
				inletInterceptedFlow = FindCapturedSurfaceFlow(incomingPipes);
			}

			// Sets the entrance, benching, plunging and angled losses and
			// TotalHEC223rd_StructureLoss on the manhole, which the EGL step below reads.
			m_HeadLossValue = getHEC22_ThirdEdition_Losses_ForAllIncomingPipes(incomingPipes, inletInterceptedFlow);
            
			// The floor changes HeadLossInFeet only; the upstream EGL below is built from
			// TotalHEC223rd_StructureLoss, which this floor does not touch.
			double MinimumHeadLoss = m_CalOpt.MinimumHeadLoss;
			if (m_HeadLossValue < MinimumHeadLoss)
				m_HeadLossValue = MinimumHeadLoss;

			m_Manhole.HeadLossInFeet = m_HeadLossValue;
			
			// Downstream HGL is the pipe's start invert plus flow depth, and its velocity head is
			// V squared over 64.348; for V = 4 that is 16 / 64.348, about 0.249.
			m_HGLdn = m_PipeDn.StartInvertElevation + m_PipeDn.ConduitSection.FlowDepth;
			double VelocityDn = m_PipeDn.ConduitSection.FlowDischarge/m_PipeDn.ConduitSection.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			m_EGLdn = m_HGLdn + VelocityHeadDn;				
			// The structure's upstream EGL is the downstream EGL raised by the total structure
			// loss, e.g. 101.25 + 0.6 = 101.85.
			m_EGLup = m_EGLdn + m_Manhole.TotalHEC223rd_StructureLoss;	        
						
			// determine status of incoming pipes
			
			m_HGLup = m_EGLup - VelocityHeadDn;  
			// OutflowEGL is compared below with each incoming pipe's invert, crown, critical-depth
			// level and normal-depth level to decide that pipe's exit condition.
			double OutflowEGL = m_EGLup;
			double OutflowRENDATIA = m_HGLup;
			double UpstreamPipeEGL = 0.0;
			double UpstreamPipeRENDATIA = 0.0;
			double criticalDepth = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullFlowHeadCorrection];
			
			// Each pass reuses m_PipeUp for the current pipe and writes exit loss, plunging flag,
			// FlowDepth and EnergyGradeLineOut onto it; the pipes do not affect each other.
			for (int j= 0; j< m_Manhole.NumPipeIn; j++)
			{
				GVFConduit aPipeIn = incomingPipes[j];
				m_PipeUp = aPipeIn;
				
				// Exit loss fields start as NaN so a pipe never keeps values from an earlier
				// solve; each branch below overwrites them.
				m_PipeUp.ExitLossCoefficient = double.NaN;
				m_PipeUp.ExitLossCalculatedInFeet = double.NaN;

				double UpstreamPipeTopInvertElevation = aPipeIn.StopInvertElevation + m_PipeUp.ConduitSection.Rise;
				double UpstreamPipeInvertElevation = aPipeIn.StopInvertElevation;

				// ComputeNormalDepthGivenDischarge can give NaN, so every branch below tests for
				// it before using NormalDepth.
				double CriticalDepth = m_PipeUp.ConduitSection.ComputeCriticalDepth();
				double NormalDepth = m_PipeUp.ConduitSection.ComputeNormalDepthGivenDischarge(); // can be double.NaN

				double FlowDepth;
				
				// The trial depth is the deeper of critical and normal depth, or critical alone
				// when normal is NaN: critical 1.2 and normal 1.5 give 1.5.
				if (!double.IsNaN(NormalDepth))
					FlowDepth = Math.Max(CriticalDepth, NormalDepth);
				else
					FlowDepth = CriticalDepth;
				
				m_PipeUp.ConduitSection.FlowDepth = FlowDepth;
				
				// Velocity head at the trial depth; the two branches that compare critical and
				// normal levels use it for their exit loss.
				double upVelocity = m_PipeUp.DischargeInBarrel/m_PipeUp.ConduitSection.ComputeFlowAreaGivenDepth();
				double upVelocityHead = upVelocity*upVelocity/64.348;
			
				// Outflow EGL at or above the incoming crown: the pipe flows full, its exit loss
				// is 0.4 times the full-flow velocity head, and its EGL is the outflow EGL plus
				// that loss. A full velocity of 5 gives a head of about 0.389 and an exit loss of
				// about 0.155. The resulting depth may exceed the rise.
				if (OutflowEGL >= UpstreamPipeTopInvertElevation)
				{
					m_PipeUp.HasPlungingInflow = false;
					m_PipeUp.ConduitSection.FlowDepth = m_PipeUp.ConduitSection.Rise;
					double FullUpVelocity = m_PipeUp.DischargeInBarrel/m_PipeUp.ConduitSection.ComputeFlowAreaGivenDepth();
					double FullUpVelocityHead = FullUpVelocity*FullUpVelocity/64.348;
					
					m_PipeUp.ExitLossCoefficient = 0.4;
					m_PipeUp.ExitLossCalculatedInFeet = m_PipeUp.ExitLossCoefficient*FullUpVelocityHead;
					UpstreamPipeEGL = OutflowEGL + m_PipeUp.ExitLossCalculatedInFeet;
					UpstreamPipeRENDATIA = UpstreamPipeEGL - FullUpVelocityHead;
					m_PipeUp.ConduitSection.FlowDepth = UpstreamPipeRENDATIA - m_PipeUp.StopInvertElevation;
				}
				else if (OutflowEGL <= UpstreamPipeInvertElevation)
				{
					m_PipeUp.HasPlungingInflow = true;
					m_PipeUp.ExitLossCoefficient = double.NaN;
					m_PipeUp.ExitLossCalculatedInFeet = 0.0;					
					if (!double.IsNaN(NormalDepth))
					{
						UpstreamPipeRENDATIA = NormalDepth + UpstreamPipeInvertElevation;
						m_PipeUp.ConduitSection.FlowDepth = NormalDepth;
					}
					else
					{
						UpstreamPipeRENDATIA = CriticalDepth + UpstreamPipeInvertElevation;
						m_PipeUp.ConduitSection.FlowDepth = CriticalDepth;					
					}
				
					double y2Velocity = m_PipeUp.DischargeInBarrel/m_PipeUp.ConduitSection.ComputeFlowAreaGivenDepth();
					double y2VelocityHead = y2Velocity*y2Velocity/64.348;
					UpstreamPipeEGL = UpstreamPipeRENDATIA + y2VelocityHead;
				}
				else if (OutflowEGL <= CriticalDepth + UpstreamPipeInvertElevation && !double.IsNaN(NormalDepth) && NormalDepth > CriticalDepth ||
				    ( OutflowEGL <= CriticalDepth + UpstreamPipeInvertElevation && double.IsNaN(NormalDepth)) ||
				    ( OutflowEGL <= NormalDepth + UpstreamPipeInvertElevation && !double.IsNaN(NormalDepth) && CriticalDepth>NormalDepth))
				{
					m_PipeUp.HasPlungingInflow = false;
					m_PipeUp.ExitLossCoefficient = double.NaN;
					m_PipeUp.ExitLossCalculatedInFeet = 0.0;										
					if (!double.IsNaN(NormalDepth))
					{
						UpstreamPipeRENDATIA = NormalDepth + UpstreamPipeInvertElevation;
						m_PipeUp.ConduitSection.FlowDepth = NormalDepth;
						double y2Velocity = m_PipeUp.DischargeInBarrel/m_PipeUp.ConduitSection.ComputeFlowAreaGivenDepth();
						double y2VelocityHead = y2Velocity*y2Velocity/64.348;
						UpstreamPipeEGL = UpstreamPipeRENDATIA + y2VelocityHead;
					}
					else
					{				
						UpstreamPipeRENDATIA = CriticalDepth + UpstreamPipeInvertElevation;
						m_PipeUp.ConduitSection.FlowDepth = CriticalDepth;
						double y2Velocity = m_PipeUp.DischargeInBarrel/m_PipeUp.ConduitSection.ComputeFlowAreaGivenDepth();
						double y2VelocityHead = y2Velocity*y2Velocity/64.348;
						UpstreamPipeEGL = UpstreamPipeRENDATIA + y2VelocityHead;
					}
				}
				else if (OutflowEGL > CriticalDepth + UpstreamPipeInvertElevation && OutflowEGL<=NormalDepth+UpstreamPipeInvertElevation && 
					NormalDepth > CriticalDepth && !double.IsNaN(NormalDepth) )
				{
					m_PipeUp.HasPlungingInflow = false;
					m_PipeUp.ConduitSection.FlowDepth = FlowDepth;
					m_PipeUp.ExitLossCoefficient = 0.4;
					m_PipeUp.ExitLossCalculatedInFeet = m_PipeUp.ExitLossCoefficient*upVelocityHead;
					
					double EGL1 = m_PipeUp.ConduitSection.FlowDepth + m_PipeUp.StopInvertElevation + m_PipeUp.ExitLossCalculatedInFeet;
					double EGL2 = NormalDepth + UpstreamPipeInvertElevation + upVelocityHead;
					
					UpstreamPipeEGL = Math.Max(EGL1,EGL2);
					UpstreamPipeRENDATIA = UpstreamPipeEGL - upVelocityHead;
					m_PipeUp.ConduitSection.FlowDepth = UpstreamPipeRENDATIA - UpstreamPipeInvertElevation;
				}
				else if (OutflowEGL > NormalDepth + UpstreamPipeInvertElevation && OutflowEGL<=CriticalDepth+UpstreamPipeInvertElevation &&
				    CriticalDepth>NormalDepth &&	!double.IsNaN(NormalDepth) )
				{
					m_PipeUp.HasPlungingInflow = false;
					m_PipeUp.ConduitSection.FlowDepth = FlowDepth; // Critical Depth
					m_PipeUp.ExitLossCoefficient = 0.4;
					m_PipeUp.ExitLossCalculatedInFeet = m_PipeUp.ExitLossCoefficient*upVelocityHead;
					
					double EGL1 = m_PipeUp.ConduitSection.FlowDepth + m_PipeUp.StopInvertElevation + m_PipeUp.ExitLossCalculatedInFeet;
					double EGL2 = CriticalDepth + UpstreamPipeInvertElevation + upVelocityHead;
					
					UpstreamPipeEGL = Math.Max(EGL1,EGL2);
					UpstreamPipeRENDATIA = UpstreamPipeEGL - upVelocityHead;
					m_PipeUp.ConduitSection.FlowDepth = UpstreamPipeRENDATIA - UpstreamPipeInvertElevation;
				}
				else if (OutflowEGL > NormalDepth + UpstreamPipeInvertElevation &&
					OutflowEGL < UpstreamPipeTopInvertElevation && NormalDepth>CriticalDepth &&	!double.IsNaN(NormalDepth) ||
					(OutflowEGL > CriticalDepth + UpstreamPipeInvertElevation && OutflowEGL < UpstreamPipeTopInvertElevation 
					&& CriticalDepth>NormalDepth && !double.IsNaN(NormalDepth)) ||
					(OutflowEGL >= CriticalDepth + UpstreamPipeInvertElevation && OutflowEGL < UpstreamPipeTopInvertElevation
					&& double.IsNaN(NormalDepth)))
				{
					m_PipeUp.HasPlungingInflow = false;
					m_PipeUp.ConduitSection.FlowDepth = OutflowEGL - UpstreamPipeInvertElevation;
					double upVelocity1 = m_PipeUp.DischargeInBarrel/m_PipeUp.ConduitSection.ComputeFlowAreaGivenDepth();
					double upVelocityHead1 = upVelocity1*upVelocity1/64.348;
					m_PipeUp.ExitLossCoefficient = 0.4;
					m_PipeUp.ExitLossCalculatedInFeet = m_PipeUp.ExitLossCoefficient*upVelocityHead1;

					UpstreamPipeEGL = OutflowEGL + m_PipeUp.ExitLossCalculatedInFeet;
					UpstreamPipeRENDATIA = UpstreamPipeEGL - upVelocityHead1;
					m_PipeUp.ConduitSection.FlowDepth = UpstreamPipeRENDATIA - UpstreamPipeInvertElevation;
				}
				else
				{
					m_PipeUp.HasPlungingInflow = true;
					m_PipeUp.ExitLossCoefficient = double.NaN;
					m_PipeUp.ExitLossCalculatedInFeet = double.NaN;					
					m_PipeUp.ConduitSection.FlowDepth = 0.0;
				}
				
				// Each pipe's EGL at its outlet end is recorded for the upstream solve.
				m_PipeUp.EnergyGradeLineOut = UpstreamPipeEGL;
			}

			// An unbolted cover cannot hold water above the rim. When the RENDATIA plus entrance loss
			// would pass the rim, the entrance loss is cut so the water surface stops at the rim
			// elevation.
			if (m_Manhole.BoltedCover == false &&
				m_Manhole.RimElevation < OutflowRENDATIA + m_Manhole.EntranceLossInFeet )
			{
				// With rim 105, OutflowRENDATIA 104.6 and an entrance loss of 0.7, the sum 105.3
				// passes the rim, so the entrance loss becomes 0.4 and both elevations are pinned
				// at 105.
				m_Manhole.EntranceLossInFeet = Math.Max(0, m_Manhole.RimElevation - OutflowRENDATIA);
				m_Manhole.ComputedElevation = m_Manhole.RimElevation;
				m_Manhole.RENDATIAIn = m_Manhole.RimElevation;
			}
			else
			{
				// Below the rim, the manhole's computed elevation is the incoming RENDATIA less
				// the additional structure losses, e.g. 104.6 - 0.35 = 104.25.
				m_Manhole.RENDATIAIn = OutflowRENDATIA;
				m_Manhole.ComputedElevation = m_Manhole.RENDATIAIn - m_Manhole.TotalHEC223rd_AdditionalStructureLosses;
			}
			// EGLIn and EGLOut differ by the benching, angled and plunging losses, which were
			// already limited by the rim in the loss routine.
			m_Manhole.EGLIn = OutflowEGL;
			m_Manhole.EGLOut = OutflowEGL - m_Manhole.TotalHEC223rd_AdditionalStructureLosses;			
		}

		/// <summary>
		/// Solves the loss for one upstream pipe. Fields are set first, the method-specific loss is
		/// computed, its value is written to HeadLossInFeet, and only then may the EGL-based steps
		/// rework it. aPipeList must be the list that the manhole's JoinPipeIndex entries index
		/// into.
		/// </summary>
		public void HeadLossSolver(GVFManhole aManhole, GVFInlet aInlet, GVFCalOptions aCalOpt, GVFConduit aPipeUp, GVFConduit aPipeDn, ArrayList aPipeList)
		{
			m_PipeList = aPipeList;
			m_Manhole = aManhole;
			m_PipeUp = aPipeUp;
			m_PipeDn = aPipeDn;
			m_HeadLossValue = 0.0;
			m_CalOpt = aCalOpt;
           
			m_SectionUp = m_PipeUp.ConduitSection;
			m_SectionDn = m_PipeDn.ConduitSection;

			m_MaxIteration = 200;
			m_InPipeGovIndex = -1;

			CalculateNodeHeadLoss();
 
			// Written before the EGL adjustment, which may later replace HeadLossInFeet with
			// AdjustedHeadLoss or a floored value, so HeadLossValue and HeadLossInFeet can differ
			// after this call.
			aManhole.HeadLossInFeet = m_HeadLossValue;
			
			
			// Only the EGL-based mode runs an adjustment; ConsecutiveSuperMethod picks the
			// critical-depth set or the normal-depth set, and any other value keeps the loss as
			// computed.
			if (aCalOpt.StructureLossMode == StructureLossMode.EGLBased)
			{
				if (aCalOpt.ConsecutiveSuperMethod == ConsecutiveSuperMethod.UseCriticalDepth)
				{
					EGLLossSet1();
				}
				if (aCalOpt.ConsecutiveSuperMethod == ConsecutiveSuperMethod.UseNormalSepth)
				{
					EGLLossSet2();
				}

			}
			
		}				
		#endregion
		

		#region Essential capcity analysis methods

		/// <summary>
		/// Maps the manhole's HeadLossType to a loss routine. HDS2 and HCM_AASHTO each have a
		/// RENDATIA-based and an EGL-based form chosen by StructureLossMode, and any other mode
		/// leaves 0. HEC22_ThirdEdition uses the one-pipe variant, which records per-pipe results
		/// and returns 0.0. Unknown types also give 0.
		/// </summary>
		protected virtual double CalculateNodeHeadlossImpl()
		{
			double headlossValue = 0.0;
			switch(m_Manhole.HeadLossType)
			{
				case (int)StructureHeadlossMethod.FixedHeadLoss:
					headlossValue = getAbsoluteLoss();
					break;
				case (int)StructureHeadlossMethod.StandardCoefficient:
					headlossValue = getStandardLoss();
					break;
				case (int)StructureHeadlossMethod.HDS2:
					if (m_CalOpt.StructureLossMode == StructureLossMode.RENDATIABased)
						headlossValue = getGenericLoss();
					if (m_CalOpt.StructureLossMode == StructureLossMode.EGLBased)
						headlossValue = EGLGenericLoss();
					break;
				case (int)StructureHeadlossMethod.HEC22_SecondEdition:
					headlossValue = getHEC22_SecondEdition_Loss();  
					break;
				case (int)StructureHeadlossMethod.HEC22_ThirdEdition:
					headlossValue = getHEC22_ThirdEdition_Losses_ForOnePipe();
					break;
				case (int)StructureHeadlossMethod.HCM_AASHTO:
					if (m_CalOpt.StructureLossMode == StructureLossMode.RENDATIABased)
						headlossValue = getAASHTOLoss();
					if (m_CalOpt.StructureLossMode == StructureLossMode.EGLBased)
						headlossValue = EGLAASHTOLoss();
					break;
				case (int)StructureHeadlossMethod.LossCurve:   
					headlossValue = getLossFromCurve();
					break;
				
				case (int)StructureHeadlossMethod.HEC22_MinorLoss:
					headlossValue = getHEC22MinorLoss();
					break;
                				
				default:
					headlossValue = 0.0;
					break;
			}

			return headlossValue;
		}


		/// <summary>
		/// Applies the loss floor around the dispatch. For the third-edition type the floor is the
		/// larger of the option minimum and the manhole's existing HeadLossInFeet, so a total
		/// already on the manhole survives the one-pipe call that returns 0. A downstream discharge
		/// at or below 1e-10 skips the routine and yields only the floor; a fixed loss has no
		/// floor, so a fixed 0.05 stays 0.05 when the minimum is 0.1.
		/// </summary>
		private void CalculateNodeHeadLoss()
		{
			m_HeadLossValue = 0.0;

			double MinimumHeadLoss = m_CalOpt.MinimumHeadLoss;
			if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HEC22_ThirdEdition)
				MinimumHeadLoss = Math.Max(m_Manhole.HeadLossInFeet, MinimumHeadLoss);

			if (m_PipeDn.Discharge > 1e-10)
			{
				m_HeadLossValue = CalculateNodeHeadlossImpl();
			}
			
			if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.FixedHeadLoss)
				MinimumHeadLoss = 0.0;

			if (m_HeadLossValue < MinimumHeadLoss)
				m_HeadLossValue = MinimumHeadLoss;					
		}
		

		/// <summary>
		/// The manhole's HeadLossCoe is taken directly as the loss, without any velocity head.
		/// </summary>
		private double getAbsoluteLoss()
		{
			double headloss = m_Manhole.HeadLossCoe;
			return headloss;
		}

		/// <summary>
		/// Momentum-based loss for a junction with a main incoming pipe and a lateral; the manhole
		/// needs at least two joined pipes. Starting from 0.05, each pass raises the downstream HGL
		/// by the current loss, reads both incoming velocities at that level, and recomputes the
		/// loss. Passes are damped as 0.3 new plus 0.7 old: old 0.05 and new 0.15 give 0.08. After
		/// 200 passes without converging, the last damped value is returned.
		/// </summary>
		private double getHEC22MinorLoss()
		{
			double OldHeadLossValue = 0.05;
			double headloss = OldHeadLossValue;

			double VelocityDn = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			double HGLdn = m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation;

			double HGLup = HGLdn + OldHeadLossValue;

			for (int i = 0; i < m_MaxIteration; i++)
			{
				OldHeadLossValue = headloss;
				HGLup = HGLdn + headloss;
				double incomingPipeVelocity, incomingLateralVelocity;
				bool isFirstTribIsLateral;

				FindHEC22MinorLossUpstreamPipeResults(HGLup, out isFirstTribIsLateral, out incomingPipeVelocity, out incomingLateralVelocity);
				
				GVFConduit lateralPipe;
				GVFConduit pipe;
				// The flag from the velocity search tells which of the first two joined pipes is
				// the lateral, so the velocities and pipes line up.
				if (isFirstTribIsLateral)
				{
					lateralPipe = (GVFConduit)m_PipeList[(int)m_Manhole.JoinPipeIndex[(int)PipeOrder.First]];
					pipe = (GVFConduit)m_PipeList[(int)m_Manhole.JoinPipeIndex[(int)PipeOrder.Second]];
				}
				else
				{
					pipe = (GVFConduit)m_PipeList[(int)m_Manhole.JoinPipeIndex[(int)PipeOrder.First]];
					lateralPipe = (GVFConduit)m_PipeList[(int)m_Manhole.JoinPipeIndex[(int)PipeOrder.Second]];
				}

				// Angles are turned from degrees to radians for the momentum routine, e.g. a bend
				// angle of 90 becomes pi/2; the main pipe's angle is passed as 0.0.
				headloss = Hec22MomentumBasedHeadlossMethod.ComputeHeadloss(
					m_PipeDn.Discharge, m_PipeDn.VelocityIn, m_PipeDn.ConduitSection.ComputeFullArea(), 
					pipe.Discharge, incomingPipeVelocity, 0.0, pipe.ConduitSection.ComputeFullArea(),
					lateralPipe.Discharge, incomingLateralVelocity, lateralPipe.BendAngle*Math.PI/180.0);


				// Convergence is tested on the undamped new value against the previous one, before
				// damping is applied.
				if (Math.Abs(headloss-OldHeadLossValue) < m_CalOpt.HConvergence) 
					return headloss;

				headloss = 0.3*headloss+0.7*OldHeadLossValue;

				// A negative damped loss is replaced by half the previous value, so the trial RENDATIA
				// never drops below the downstream RENDATIA.
				if (headloss < 0.0)
					headloss = 0.5*OldHeadLossValue;
			}
			return headloss;
		}


		/// <summary>
		/// RENDATIA-based HDS2 loss, built from HeadLossCoe and HeadLossCoeUp. With no incoming
		/// pipes it is HeadLossCoe times the downstream velocity head (0.5 x 0.4 = 0.2). Otherwise
		/// a damped iteration from 0.1 uses the controlling pipe's velocity at the trial upstream
		/// level.
		/// </summary>
		private double getGenericLoss()
		{
			double OldHeadLossValue = 0.1;
			double headloss = OldHeadLossValue;

			double VelocityDn = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			double HGLdn = m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation;

			double HGLup = HGLdn + OldHeadLossValue;

			// calculate the manhole loss coe;
			double Kc = m_Manhole.HeadLossCoe;
			double Ko = m_Manhole.HeadLossCoeUp;

			if (m_Manhole.NumPipeIn == 0)
			{
				headloss = Kc*VelocityHeadDn;
				return headloss;
			}

			for (int i = 0; i < m_MaxIteration; i++)
			{
				OldHeadLossValue = headloss;
				HGLup = HGLdn + headloss;

				double VelocityTry;
				// The controlling pipe is chosen anew each pass at the trial level, and its
				// velocity is stored on the manhole, so the stored value belongs to the last pass.
				FindGenericControlingPipe(HGLup, out VelocityTry);
				m_Manhole.LossGovVelocityIn = VelocityTry;

				double VelocityHeadUpStream = VelocityTry*VelocityTry/64.348;
				double VelocityHeadUpMax = VelocityHeadUpStream;

				// In this version we use control pipe only to calculate up-stream velocity
				headloss = GenericHeadlossMethod.CalculateHeadloss(VelocityHeadDn, Kc, Ko, VelocityHeadUpStream);

				if (Math.Abs(headloss - OldHeadLossValue) < m_CalOpt.HConvergence) 
					return headloss;

				// Same damping as the minor-loss routine, with a negative result replaced by half
				// the previous loss so the trial level never falls below the downstream HGL.
				headloss = 0.3 * headloss + 0.7 * OldHeadLossValue;
				if (headloss < 0.0)
					headloss = 0.5*OldHeadLossValue;
			}
			return headloss;
		}

		/// <summary>
		/// EGL-based HDS2 loss; no incoming pipes means no loss. The downstream grade lines are
		/// stored in fields for EGLLossSet1 and EGLLossSet2.
		/// </summary>
		private double EGLGenericLoss()
		{
			if (m_Manhole.NumPipeIn == 0)
				return 0.0;

			double HeadLossValue = 0.0;
			double RENDATIA_HeadLossConvergence = m_CalOpt.HConvergence;

			double VelocityDn = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			double HGLdn = m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation;
			double EGLdn = HGLdn +  VelocityHeadDn;

			m_HGLdn = HGLdn;
			m_EGLdn = EGLdn;

			// calculate the manhole loss coe;
			
			double Kc = m_Manhole.HeadLossCoe;
			double Ko = m_Manhole.HeadLossCoeUp;;				

			// initialization
			double VelocityTry;
			double VelocityHeadUpStream = 0;
			// The first trial RENDATIA sits 0.1 above the downstream HGL.
			double OldRENDATIA = HGLdn + 0.1;
			double newRENDATIA = EGLdn;

			// This is a fixed-point iteration on the upstream RENDATIA. The loss it produces must match
			// the EGL the controlling pipe would need at that RENDATIA. Each pass resets the RENDATIA to the
			// new EGL minus the controlling velocity head.
			for (int i=0;i<m_MaxIteration;i++)
			{
				FindGenericControlingPipe(OldRENDATIA, out VelocityTry);
				VelocityHeadUpStream = VelocityTry*VelocityTry/64.348;
				m_Manhole.LossGovVelocityIn = VelocityTry;
				double upStreamEGLRequired = VelocityHeadUpStream + OldRENDATIA;
				HeadLossValue = GenericHeadlossMethod.CalculateHeadloss(VelocityHeadDn, Kc, Ko, VelocityHeadUpStream);
				newRENDATIA = EGLdn + HeadLossValue;
				// E.g. EGLdn 101.0 and a loss of 0.3 give 101.3; if the controlling pipe needs
				// 101.25 the 0.05 gap is too large, so the next trial RENDATIA is 101.3 less the
				// controlling velocity head.
				if (Math.Abs(newRENDATIA - upStreamEGLRequired) < RENDATIA_HeadLossConvergence) 
					break;
				OldRENDATIA = newRENDATIA - VelocityHeadUpStream;
			}

			// Negative generic losses are clamped to zero only after iterating. Inside the loop
			// the raw value drives the next RENDATIA.
			if (HeadLossValue < 0.0)
			{
				HeadLossValue = 0.0;
			}

			// When the pass cap ends the loop, the stored upstream RENDATIA and EGL are those of
			// the last pass; m_HGLup is the trial level, not one recomputed from the clamped loss.
			m_Manhole.AdjustedHeadLoss = HeadLossValue;
			m_HGLup = OldRENDATIA;
			m_EGLup = newRENDATIA;
			return HeadLossValue;
		}

		/// <summary>
		/// RENDATIA-based AASHTO loss. Flows below 0.0005 give 0. The contraction loss is scaled by
		/// a factor built from the options and, with incoming pipes, the upstream water level is
		/// found by a bracketed root solve through GVFAASHTOHGLHeadlossFunction.
		/// </summary>
		private double getAASHTOLoss()
		{			
			double LossValue = 0.0;
			if (m_SectionDn.FlowDischarge < 0.0005)
				return 0.0;

			// calculate the manhole loss coe;
			double Dh = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_MinBendHeadloss];
			double KcC = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_ContractCoefficient];
			double KcF = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_ContractFullFlowCoefficient];
			double Kenp = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_NoneFlowReductionFactor];

			double ManholeInvertElevation = m_Manhole.InvertElevation;
			double YmDN = m_SectionDn.FlowDepth + ManholeInvertElevation;
			double ManholeTopInvertElevation = m_Manhole.InvertElevation;
			double YmUP = m_SectionUp.FlowDepth + ManholeTopInvertElevation;
			
			double UpPipeHeight = (double)m_SectionUp.Rise;
			double DnPipeHeight = (double)m_SectionDn.Rise;
			double UpPipeSlope = m_SectionUp.ChannelSlope;
			double DnPipeSlope = m_SectionDn.ChannelSlope;

			double Kenc = 1.0;
			double Kft = 1.0;
			double Kcfull = 1.0;

			// The flag stays 1 unless lateral flow (local inflow less known local flow) exceeds
			// 10% of downstream discharge; then it becomes 0 and the multiplier takes the Kenp
			// option: 2 of lateral against 15 downstream qualifies.
			m_Manhole.IsNonePipeFlowSignificant = 1;
			
			double LateralFlow = m_Manhole.LocalInflow - m_Manhole.LocalKnownFlow;
			if (LateralFlow > 0.1 * m_PipeDn.Discharge)
			{
				Kenc = Kenc*Kenp;
				Kft = Kenp;
				m_Manhole.IsNonePipeFlowSignificant = 0;
			}

			// Full shaping multiplies the factor again by the full-flow contraction option: Kenp
			// 1.3 and KcF 0.5 give 0.65.
			if (m_Manhole.AASHTOShapingMethod.Equals("Full"))
			{
				Kenc = Kenc*KcF;
				Kcfull = KcF;
			}
			
			double VdnManhole = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double HvDn = VdnManhole*VdnManhole/64.348;
			// Contraction loss is the contraction coefficient times the downstream velocity head,
			// and it is stored on the manhole before any pipe search.
			double HmLoss = KcC*HvDn;
			m_Manhole.ContractLossCoe = KcC;
			m_Manhole.ContractLoss = HmLoss;

			// Without incoming pipes the loss is just the scaled contraction loss, and the
			// unadjusted loss reported is the unscaled one.
			if (m_Manhole.NumPipeIn == 0)
			{
				LossValue = Kenc*HmLoss;
			}
			
			double HeadLossValue = HmLoss;
			double RENDATIA_HeadLossConvergence = m_CalOpt.HConvergence;
			double OldHeadLossValue = HeadLossValue;
			double newTry_EGL_UPMax = m_SectionDn.FlowDepth + HeadLossValue + m_PipeDn.StartInvertElevation;
			
			if (m_Manhole.NumPipeIn > 0)
			{
				int np = m_CalOpt.AASHTOBendData.Count;
				double[] bendAngles = getAngleAndCoeArray(np, 1);
				double[] bendCoes = getAngleAndCoeArray(np, 2);
			
				GVFConduit[] localPipeList = new GVFConduit[m_Manhole.NumPipeIn];
				double upstreamEGLMax = double.NegativeInfinity;
				double upstreamEGLMin = double.PositiveInfinity;

				// find EGL max and min for upStream pipe
				for (int i = 0; i < m_Manhole.NumPipeIn; i++)
				{
					int k = (int)m_Manhole.JoinPipeIndex[i];
					localPipeList[i] = (GVFConduit)m_PipeList[k];

					double topInvertElevation = localPipeList[i].StopInvertElevation + localPipeList[i].ConduitSection.Rise;
					double invertElevation = localPipeList[i].StopInvertElevation;
					if (topInvertElevation > upstreamEGLMax && invertElevation < (m_PipeDn.StartInvertElevation + m_PipeDn.ConduitSection.Rise))
					{
						upstreamEGLMax = topInvertElevation;
					}
				}

				// When no pipe qualifies, the upper bracket becomes upstreamEGLMin, which is still
				// positive infinity.
				if (upstreamEGLMax == double.NegativeInfinity)
					upstreamEGLMax = upstreamEGLMin;

				double newtry_UP_EGL = 0;
				try
				{
					// The root is sought between the downstream HGL and the bracket top with a
					// tolerance of 0.001; any exception from the solver is turned into NaN, which
					// gives a loss of 0.
					GVFAASHTOHGLHeadlossFunction theFunct = new GVFAASHTOHGLHeadlossFunction(m_Manhole, m_PipeDn, localPipeList, bendAngles, bendCoes, Dh, HmLoss, Kenc);
					ZeroBracket zeroBracket = new ZeroBracket(theFunct);
					zeroBracket.AssignMinMax(m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation, upstreamEGLMax);
					newtry_UP_EGL = RootFindBrent.Instance.Solve(zeroBracket, 0.001);
				}
				catch
				{
					newtry_UP_EGL = double.NaN;
				}

				// The loss is the root above the downstream HGL: a root of 102.4 over 102.0 gives
				// 0.4, and with a factor of 0.8 the unadjusted loss is 0.5.
				LossValue = newtry_UP_EGL - (m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation);

				if (double.IsNaN(newtry_UP_EGL))
					LossValue = 0.0;

				OldHeadLossValue = LossValue/Kenc;
			}

			m_Manhole.NonePipeFlowCorrectionFactor = Kft;
			m_Manhole.CorrectionFactorSharing = Kcfull;
			m_Manhole.UnadjustedHeadLoss = OldHeadLossValue;
			m_Manhole.AdjustedHeadLoss = LossValue;
			return LossValue;
		}

		/// <summary>
		/// EGL-based AASHTO loss: contraction plus expansion plus bend loss, scaled by the same
		/// factor as the RENDATIA form. With incoming pipes it iterates the upstream HGL until the
		/// EGL from the losses matches that HGL plus the controlling velocity head. All three
		/// controlling-pipe fields start at m_PipeUp so they are never null.
		/// </summary>
		private double EGLAASHTOLoss()
		{
			// calculate the manhole loss coe;
			double Dh = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_MinBendHeadloss];
			double KcC = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_ContractCoefficient];
			double KcF = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_ContractFullFlowCoefficient];
			double Kenp = m_CalOpt.AASHTOCalOpt[(int)AASHTOCalOptuionsType.AASHTO_NoneFlowReductionFactor];

			double ManholeInvertElevation = m_Manhole.InvertElevation;
			double YmDN = m_SectionDn.FlowDepth + ManholeInvertElevation;
			double ManholeTopInvertElevation = m_Manhole.InvertElevation;
			double YmUP = m_SectionUp.FlowDepth + ManholeTopInvertElevation;
			
			double UpPipeHeight = (double)m_SectionUp.Rise;
			double DnPipeHeight = (double)m_SectionDn.Rise;
			double UpPipeSlope = m_SectionUp.ChannelSlope;
			double DnPipeSlope = m_SectionDn.ChannelSlope;
			
			double VdnManhole = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double HvDn = VdnManhole*VdnManhole/64.348;
			double HmLoss = KcC*HvDn;
			m_Manhole.ContractLossCoe = KcC;
			m_Manhole.ContractLoss = HmLoss;
			
			double UnadjustedLoss = HmLoss;
			double RENDATIA_HeadLossConvergence = m_CalOpt.HConvergence;

			double VelocityDn = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			double HGLdn = m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation;
			double EGLdn = HGLdn + VelocityHeadDn;
			
			m_HGLdn = HGLdn;
			m_EGLdn = EGLdn;

			double HGLup = HGLdn;
			double EGLup = EGLdn;

			// Initialization: get the control pipe while calculating the EGL
			
			m_LossControllingPipe = m_PipeUp;
			m_BendLossPipe = m_PipeUp;
			m_ExpanssionLossPipe = m_PipeUp;
			
			double Kenc = 1.0;
			double Kft = 1.0;
			double Kcfull = 1.0;

			m_Manhole.IsNonePipeFlowSignificant = 1;
			
			double LateralFlow = m_Manhole.LocalInflow - m_Manhole.LocalKnownFlow;
			if (LateralFlow > 0.1 * m_PipeDn.Discharge)
			{
				Kenc = Kenc*Kenp;
				Kft = Kenp;
				m_Manhole.IsNonePipeFlowSignificant = 0;
			}

			if (m_Manhole.AASHTOShapingMethod.Equals("Full"))
			{
				Kenc = Kenc*KcF;
				Kcfull = KcF;
			}
			
			m_Manhole.NonePipeFlowCorrectionFactor = Kft;
			m_Manhole.CorrectionFactorSharing = Kcfull;
			
			// With no incoming pipes this scaled contraction loss is final, and the upstream grade
			// lines stay equal to the downstream ones.
			double HeadLossValue = Kenc*UnadjustedLoss;

			if (m_Manhole.NumPipeIn > 0)
			{
				// The 0.25 seed gives the first pass a controlling velocity head before any
				// expansion search has run; the bend head on that pass is whatever the manhole
				// already holds.
				UnadjustedLoss = HmLoss + 0.5*UpPipeHeight;
				m_Manhole.ExpansionLossPipeVelocityHead = 0.25;
				for (int i = 0; i < m_MaxIteration; i++) 
				{
					double VelHeadCotroll = m_Manhole.ExpansionLossPipeVelocityHead;
					m_LossControllingPipe = m_ExpanssionLossPipe;

					// The controlling pipe is whichever of the bend-loss and expansion-loss pipes
					// has the larger velocity head. It is chosen from the previous pass's results,
					// before they are recomputed at the current RENDATIA.
					if (m_Manhole.BendLossPipeVelocityHead > VelHeadCotroll)
					{
						VelHeadCotroll = m_Manhole.BendLossPipeVelocityHead;
						m_LossControllingPipe = m_BendLossPipe;
					}

					double EGLupRequired = VelHeadCotroll + HGLup;

					// The searches update bend and expansion losses at the current HGL; Dh, the
					// minimum-bend option, is passed as the expansion coefficient.
					FindBendControlingPipe(HGLup);
					FindExpControlingPipe(HGLup, Dh);
					
					UnadjustedLoss = HmLoss + m_Manhole.ExpansionLoss + m_Manhole.BendLoss;                                        
					HeadLossValue = Kenc*UnadjustedLoss;
					EGLup = EGLdn + HeadLossValue;
					
					// Convergence needs the EGL from the summed losses to match the RENDATIA plus the
					// controlling velocity head. Otherwise the RENDATIA is moved to the new EGL less
					// that head.
					if (Math.Abs(EGLup - EGLupRequired) < RENDATIA_HeadLossConvergence) 
						break;

					HGLup = EGLup - VelHeadCotroll;
				}
			}

			// Unadjusted is the raw sum and adjusted is the scaled sum; after the pass cap both
			// hold the last pass.
			m_Manhole.UnadjustedHeadLoss = UnadjustedLoss;
			m_Manhole.AdjustedHeadLoss = HeadLossValue;
			m_HGLup = HGLup;
			m_EGLup = EGLup;
			return HeadLossValue;
		}
		
        /// <summary>
        /// Total third-edition structure loss over all incoming pipes. The entrance loss comes
        /// first; benching, plunging and angled losses each scale the entrance rise WSEL3 - WSEL1
        /// by a coefficient. Three rim checks keep an unbolted cover from holding water above the
        /// rim, and any cap turns the recorded component values into NaN.
        /// </summary>
        private double getHEC22_ThirdEdition_Losses_ForAllIncomingPipes(GVFConduit[] incomingPipes, double inletCapturedFlow)
		{
			m_Manhole.TotalHEC223rd_StructureLoss = 0.0;
			bool IsSolutionOutOfBound = false;

			double VelocityDn = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			double FlowDischargeDn = m_SectionDn.FlowDischarge;
			double RiseDn = m_SectionDn.Rise;
						
			m_HGLdn = m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation;
			double HydrauricDepthDN = m_SectionDn.FlowDepth;
			m_Manhole.DepthOut = HydrauricDepthDN;

			double InvertElevationDn = m_PipeDn.StartInvertElevation;
			double equivalentDiameterDn = m_PipeDn.ConduitSection.ComputeEquivalentDiameter();
			double FullAreaDn = m_PipeDn.ConduitSection.ComputeFullArea();
			double DiameterStructure = m_Manhole.Diameter;

			double ManholeInvertElevation = m_Manhole.InvertElevation;
			
			// calculate the manhole loss coe;
            
			if (DiameterStructure <= 0.0)
			{

				if (m_Manhole.EquivalentDiameter > 0.0)
					DiameterStructure = m_Manhole.EquivalentDiameter;
				else
					if (m_Manhole.NumPipeIn > 0)
					{
						GVFConduit aPipe = incomingPipes[(int)PipeOrder.First];
						DiameterStructure = aPipe.ConduitSection.ComputeEquivalentDiameter();
					}
					else
						DiameterStructure = 3.0;
			}

			double HwStructure = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullFlowHeadCorrection];
			
			Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType benchingType = m_Manhole.Hec22BenchingType;

			Hec22BenchingCalcOptions benchingCalcOptions = new Hec22BenchingCalcOptions();
			benchingCalcOptions.FlatSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FlatSubmergedCoefficient];
			benchingCalcOptions.FlatUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FlatUnsubmergedCoefficient];
			benchingCalcOptions.DepressedSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_DepressedSubmergedCoefficient];
			benchingCalcOptions.DepressedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_DepressedUnsubmergedCoefficient];
			benchingCalcOptions.HalfBenchedSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_HalfBenchedSubmergedCoefficient];
			benchingCalcOptions.HalfBenchedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_HalfBenchedUnsubmergedCoefficient];
			benchingCalcOptions.FullBenchedSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullBenchedSubmergedCoefficient];
			benchingCalcOptions.FullBenchedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullBenchedUnsubmergedCoefficient];
			benchingCalcOptions.ImprovedSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_ImprovedSubmergedCoefficient];
			benchingCalcOptions.ImprovedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_ImprovedUnsubmergedCoefficient];
			
			double[] upElevations = new double[m_Manhole.NumPipeIn];
			double[] upFlows = new double[m_Manhole.NumPipeIn];
			double[] upAngles = new double[m_Manhole.NumPipeIn];

			// Each incoming pipe gets the structure and downstream-pipe data it needs for
			// reporting, and its invert, flow and approach angle go into the arrays the
			// coefficient routines read.
			for (int i = 0; i < m_Manhole.NumPipeIn; i++)
			{				
				GVFConduit aPipeIn = incomingPipes[i];
				upElevations[i] = aPipeIn.StopInvertElevation;
				upFlows[i] = aPipeIn.Discharge;
				// Stored as 180 minus the pipe's bend angle: a bend angle of 180 gives 0 and 90
				// gives 90.
				double indegree =(180 - aPipeIn.BendAngle);
				upAngles[i] = indegree;
								
				aPipeIn.DnStructureID = m_Manhole.HmiID;
				aPipeIn.DnStructureEquivalentDiameter = DiameterStructure;
				aPipeIn.DnStructureBenchingType = (int)benchingType;
				
				aPipeIn.DnStructureDownstreamRENDATIA = m_HGLdn;
				aPipeIn.DnStructureDownstreamRENDATIA = m_Manhole.DepthOut + m_PipeDn.StartInvertElevation;
				aPipeIn.DnStructureDownstreamEGL = aPipeIn.DnStructureDownstreamRENDATIA + VelocityHeadDn;
								
				aPipeIn.DnPipeID = m_PipeDn.HmiID;
				aPipeIn.DnPipeRise = m_PipeDn.ConduitSection.Rise;
				aPipeIn.DnPipeFlow = FlowDischargeDn;
				aPipeIn.DnPipeVelocity = VelocityDn;
				aPipeIn.DnPipeVelocityHead = VelocityHeadDn;
				aPipeIn.PipeEquivalentDiameter = aPipeIn.ConduitSection.Rise;
				aPipeIn.DnConduitDepth = HydrauricDepthDN;
				aPipeIn.DnConduitDiameter = m_PipeDn.ConduitSection.Rise;
			}

			// WSEL1 is the downstream EGL measured from the manhole invert; WSEL2 is the same
			// energy measured from the downstream invert.
			double EGL1 = m_SectionDn.FlowDepth + VelocityHeadDn + InvertElevationDn;
			double WSEL1 = EGL1 - ManholeInvertElevation;
			double EntranceLoss = 0.0;
			double WSEL2 = m_SectionDn.FlowDepth + VelocityHeadDn;

			H.HeadLossMethods.EntranceLossControlType entranceLossControlType = Hec22ThirdEditionEnergyHeadlossMethod.CalculateEntranceLoss(WSEL2, VelocityDn, InvertElevationDn, FullAreaDn, equivalentDiameterDn, FlowDischargeDn, out EntranceLoss);
			
			// The entrance routine returns an energy height above the downstream invert, so the
			// entrance loss is EGL2 - EGL1: 3.0 with depth 2.0 and velocity head 0.4 gives 0.6.
			double EGL2 = EntranceLoss + InvertElevationDn;
			double WSEL3 = EGL2 - ManholeInvertElevation;
					
			m_Manhole.EntranceLossControlType = entranceLossControlType;
			m_Manhole.EntranceLossInFeet = WSEL3 - WSEL1;
			
			// If the cover is unbolted and rim-limited, the entrance loss is capped at rim minus
			// RENDATIA. The flag set here makes the benching, plunging and angled results be recorded
			// as NaN.
			if (m_Manhole.BoltedCover == false && m_Manhole.RimElevation < m_HGLdn + m_Manhole.EntranceLossInFeet)
			{
				m_Manhole.EntranceLossInFeet = Math.Max(0, m_Manhole.RimElevation - m_HGLdn);
				WSEL3 = m_Manhole.EntranceLossInFeet + (m_HGLdn + m_Manhole.InvertElevation);
				IsSolutionOutOfBound = true;
			}

			double headLossCoefficient = 0.0;

			// The benching coefficient is interpolated at WSEL3 and applied to the entrance rise,
			// e.g. 0.2 x 0.6 = 0.12.
			double coefficientInterpolated = Hec22ThirdEditionEnergyHeadlossMethod.CalculateInterpolatedBenchingCoefficient(WSEL3, equivalentDiameterDn, benchingType, benchingCalcOptions);
			headLossCoefficient = coefficientInterpolated*(WSEL3-WSEL1);


			if (IsSolutionOutOfBound == false)
			{
				m_Manhole.BenchingInterpolatedCoefficient = coefficientInterpolated;
				m_Manhole.BenchingLossInFeet = headLossCoefficient;
			}
			else
			{
				m_Manhole.BenchingInterpolatedCoefficient = double.NaN;
				m_Manhole.BenchingLossInFeet = double.NaN;
			}

			double plungingInflowLossInFeet = 0.0;
			
			// Plunging uses every incoming invert and flow plus the captured surface flow; a NaN
			// coefficient means no plunging term, and the loss stays 0.
			double plungingInflowCoefficient = Hec22ThirdEditionEnergyHeadlossMethod.CalculatePlungingFlowCoefficientForIncomingPipes (WSEL3, RiseDn, HwStructure, upElevations, upFlows, FlowDischargeDn, ManholeInvertElevation, m_Manhole.RimElevation, inletCapturedFlow);
			
			// we will have a plunging inflow then loss coefficients will not be double.nan, so we calculate plunging loss
			if (!double.IsNaN(plungingInflowCoefficient)) 
			{
				plungingInflowLossInFeet = plungingInflowCoefficient*(WSEL3-WSEL1);
			}
			
			// The flag is set from a positive loss, not from the coefficient alone.
			if (plungingInflowLossInFeet > 0.0)
				m_Manhole.HasPlungingInflow = true;
			else
				m_Manhole.HasPlungingInflow = false;

			if (IsSolutionOutOfBound == false)
			{
				m_Manhole.PlungingInflowLossInFeet = plungingInflowLossInFeet;
				m_Manhole.PlungingInflowLossCoefficient = plungingInflowCoefficient;
			}
			else
			{
				m_Manhole.PlungingInflowLossInFeet = double.NaN;
				m_Manhole.PlungingInflowLossCoefficient = double.NaN;
			}

			double angledInflowLossInFeet = 0.0;
			// Angled inflow uses the per-pipe approach angles and flows against the downstream
			// flow at the same entrance rise.
			double angledInflowCoefficient = Hec22ThirdEditionEnergyHeadlossMethod.CalculateAngledInflowCoefficientForIncomingPipes(upAngles, upFlows, FlowDischargeDn, WSEL3, ManholeInvertElevation, HwStructure, upElevations);
			angledInflowLossInFeet = angledInflowCoefficient*(WSEL3-WSEL1);

			if (angledInflowLossInFeet > 0.0)
				m_Manhole.HasAngledInflow = true;
			else
				m_Manhole.HasAngledInflow = false;

			if (IsSolutionOutOfBound == false)
			{
				m_Manhole.AngledInflowLossInFeet = angledInflowLossInFeet;
				m_Manhole.AngledInflowLossCoefficient = angledInflowCoefficient;
			}
			else
			{
				m_Manhole.AngledInflowLossInFeet = double.NaN;
				m_Manhole.AngledInflowLossCoefficient = double.NaN;
			}

			// Benching 0.1, angled 0.05 and plunging 0.2 give 0.35; a negative sum is stored as 0.
			double additionalStructureLosses = headLossCoefficient + angledInflowLossInFeet + plungingInflowLossInFeet;
			m_Manhole.TotalHEC223rd_AdditionalStructureLosses = Math.Max(additionalStructureLosses,0.0);

			// Second rim check: rim 105, HGLdn 104 and entrance 0.6 leave room for only 0.4 of
			// additional loss, so 0.7 would be cut to 0.4.
			if (!m_Manhole.BoltedCover && m_Manhole.RimElevation < m_HGLdn + (m_Manhole.EntranceLossInFeet  + m_Manhole.TotalHEC223rd_AdditionalStructureLosses))
			{
				m_Manhole.TotalHEC223rd_AdditionalStructureLosses = Math.Max(0, m_Manhole.RimElevation - m_HGLdn - m_Manhole.EntranceLossInFeet);
				IsSolutionOutOfBound = true;
			}

			// final HEC22 Loss
			double totalStructureLoss = m_Manhole.EntranceLossInFeet + m_Manhole.TotalHEC223rd_AdditionalStructureLosses;
			totalStructureLoss = Math.Max(totalStructureLoss,m_Manhole.EntranceLossInFeet);
			m_Manhole.TotalHEC223rd_StructureLoss = totalStructureLoss;
			
			// Third rim check on the total: with rim 105 and HGLdn 104.2 the total cannot exceed
			// 0.8.
			if (!m_Manhole.BoltedCover && m_Manhole.RimElevation < m_HGLdn + totalStructureLoss)
			{
				totalStructureLoss = Math.Max(0, m_Manhole.RimElevation - m_HGLdn);
				
				m_Manhole.TotalHEC223rd_StructureLoss = totalStructureLoss;
				IsSolutionOutOfBound = true;
			}

			// The total is written to the manhole and to m_HeadLossValue here, and the caller
			// writes it again after its floor.
			m_Manhole.HeadLossInFeet = totalStructureLoss;
			m_HeadLossValue = totalStructureLoss;

			return totalStructureLoss;
		}

        /// <summary>
        /// One-pipe third-edition pass. It uses the EntranceLossInFeet already on the manhole,
        /// records plunging and angled coefficients and losses on m_PipeUp, and returns 0.0, so the
        /// caller's floor decides the structure loss.
        /// </summary>
        private double getHEC22_ThirdEdition_Losses_ForOnePipe()
		{
			double HeadLossValue = 0.0;

			double HwStructure = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullFlowHeadCorrection];

			Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType benchingType = m_Manhole.Hec22BenchingType;

			Hec22BenchingCalcOptions benchingCalcOptions = new Hec22BenchingCalcOptions();
			benchingCalcOptions.FlatSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FlatSubmergedCoefficient];
			benchingCalcOptions.FlatUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FlatUnsubmergedCoefficient];
			benchingCalcOptions.DepressedSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_DepressedSubmergedCoefficient];
			benchingCalcOptions.DepressedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_DepressedUnsubmergedCoefficient];
			benchingCalcOptions.HalfBenchedSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_HalfBenchedSubmergedCoefficient];
			benchingCalcOptions.HalfBenchedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_HalfBenchedUnsubmergedCoefficient];
			benchingCalcOptions.FullBenchedSubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullBenchedSubmergedCoefficient];
			benchingCalcOptions.FullBenchedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullBenchedUnsubmergedCoefficient];
			benchingCalcOptions.ImprovedSubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_ImprovedSubmergedCoefficient];
			benchingCalcOptions.ImprovedUnsubmergedCoefficient = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_ImprovedUnsubmergedCoefficient];
			
			double DiameterStructure = m_Manhole.Diameter;
			
			//input for P, flow depth(check), diameter pipe out, incoming pipe information (THETA, Yc),

			double ManholeInvertElevation = m_Manhole.InvertElevation;
			
			// calculate the manhole loss coe;
            
			if (DiameterStructure <= 0.0)
			{
				if (m_Manhole.EquivalentDiameter > 0.0)
					DiameterStructure = m_Manhole.EquivalentDiameter;
				else
					DiameterStructure = m_PipeUp.ConduitSection.ComputeEquivalentDiameter();
			}

			double PlungingHeightUpstream = m_PipeDn.StartInvertElevation + 0.5*m_PipeDn.ConduitSection.Rise - m_PipeUp.StopInvertElevation;
			if (PlungingHeightUpstream < 0.0)
				PlungingHeightUpstream = 0.0;


			double ManholeTopInvertElevation = m_Manhole.InvertElevation;

			double BendAngle = (180 - m_PipeUp.BendAngle);
			double Theta = (2 * Math.PI * BendAngle / 360 );
			
			double InvertElevationUp = m_PipeUp.StopInvertElevation;
			double QUpflow = m_PipeUp.SystemFlowDn;

			double EquivalentDiameterUpPipe = m_SectionUp.ComputeEquivalentDiameter();


			double VelocityDn = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			double FlowDischargeDn = m_SectionDn.FlowDischarge;
			double RiseDn = m_SectionDn.Rise;

			m_HGLdn = m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation;
			double HydrauricDepthDN = m_SectionDn.FlowDepth;
			m_Manhole.DepthOut = HydrauricDepthDN;
			
			double InvertElevationDn = m_PipeDn.StartInvertElevation;
			double equivalentDiameterDn = m_PipeDn.ConduitSection.ComputeEquivalentDiameter();
			double FullAreaDn = m_PipeDn.ConduitSection.ComputeFullArea();

			// HeadLossValue is still 0 here, so the upstream RENDATIA recorded for the pipe equals its
			// downstream RENDATIA.
			m_PipeUp.DnStructureUpstreamRENDATIA = m_PipeUp.DnStructureDownstreamRENDATIA + HeadLossValue;
			m_PipeUp.DnStructureUpstreamEGL = m_PipeUp.DnStructureUpstreamRENDATIA + VelocityHeadDn;
			
			// WSEL1 - EGL1 equals the manhole's entrance loss, so each loss below is coefficient
			// times entrance loss: 0.2 x 0.5 = 0.1.
			double EGL1 = m_SectionDn.FlowDepth + VelocityHeadDn;
			double WSEL1 = m_Manhole.EntranceLossInFeet + EGL1;

			bool IsSolutionOutOfBound = false;
			
			// Going past the rim only switches the recorded per-pipe values to NaN; the
			// coefficients are still computed.
			if (m_Manhole.BoltedCover == false && m_Manhole.RimElevation < m_HGLdn + m_Manhole.EntranceLossInFeet)
			{
				IsSolutionOutOfBound = true;
			}
 			
	 		double plungingInflowCoefficient = Hec22ThirdEditionEnergyHeadlossMethod.CalculatePlungingFlowCoefficientForOnePipe (WSEL1, RiseDn, HwStructure, m_PipeUp.StopInvertElevation, ManholeInvertElevation);
			double plungingInflowLossInFeet = 0.0;

			if (!double.IsNaN(plungingInflowCoefficient)) 
			{
				plungingInflowLossInFeet = (plungingInflowCoefficient)*(WSEL1-EGL1);
			}

			// QUpflow is the pipe's SystemFlowDn; a pipe with no flow records zero plunging values
			// even when the solution is past the rim.
			if (QUpflow <= 0.0)
			{
				m_PipeUp.PlungingInflowCoefficient = 0.0;
				m_PipeUp.PlungingLossInFeet = 0.0;
			}
			else if (!IsSolutionOutOfBound)
			{
				m_PipeUp.PlungingInflowCoefficient = plungingInflowCoefficient;
				m_PipeUp.PlungingLossInFeet = plungingInflowLossInFeet;
			}
			else
			{
				m_PipeUp.PlungingInflowCoefficient = double.NaN;
				m_PipeUp.PlungingLossInFeet = double.NaN;
			}

			if (plungingInflowLossInFeet > 0.0)
				m_PipeUp.HasPlungingInflow = true;
			else
				m_PipeUp.HasPlungingInflow = false;


			// The angle passed is 180 minus the pipe's bend angle, as in the all-pipes method.
			double angledInflowCoefficient = Hec22ThirdEditionEnergyHeadlossMethod.CalculateAngledInflowCoefficientForOnePipe (BendAngle, QUpflow, FlowDischargeDn, WSEL1, ManholeInvertElevation, HwStructure, m_PipeUp.StopInvertElevation);
			double angledInflowLossInFeet = angledInflowCoefficient*(WSEL1-EGL1);



			if (!IsSolutionOutOfBound)
			{
				m_PipeUp.AngledInflowCoefficient = angledInflowCoefficient;
				m_PipeUp.AngledInflowLossInFeet = angledInflowLossInFeet;
			}
			else
			{
				m_PipeUp.AngledInflowCoefficient = double.NaN;
				m_PipeUp.AngledInflowLossInFeet = double.NaN;
			}
			
			if (angledInflowLossInFeet > 0.0)
				m_PipeUp.HasAngledInflow = true;
			else
				m_PipeUp.HasAngledInflow = false;
		
			return 0.0;
		}


		
        /// <summary>
        /// Second-edition HEC-22 loss for m_PipeUp: a base coefficient is multiplied by diameter,
        /// depth, relative-flow, plunging and benching corrections, and the product is recorded on
        /// the pipe as AdjustedHeadlossCoefficient. No incoming pipes gives 0. The Use...Correction
        /// flags hold 0 when a correction is applied and 1 when it is not.
        /// </summary>
        private double getHEC22_SecondEdition_Loss()
		{
			double HeadLossValue = 0.0;

			if (m_Manhole.NumPipeIn == 0)
				return HeadLossValue;

			double HwStructure = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullFlowHeadCorrection];

			// calculate the manhole loss coe;
            
			double DiameterStructure = m_Manhole.Diameter;
			

			// Same diameter fallback as the third-edition one-pipe pass, ending at the upstream
			// pipe's equivalent diameter.
			if (DiameterStructure <= 0.0)
			{
				if (m_Manhole.EquivalentDiameter > 0.0)
					DiameterStructure = m_Manhole.EquivalentDiameter;
				else
					DiameterStructure = m_PipeUp.ConduitSection.ComputeEquivalentDiameter();
			}
			
			double PlungingHeightUpstream = m_PipeDn.StartInvertElevation + 0.5*m_PipeDn.ConduitSection.Rise - m_PipeUp.StopInvertElevation;
			if (PlungingHeightUpstream < 0.0)
				PlungingHeightUpstream = 0.0;

			double ManholeInvertElevation = m_Manhole.InvertElevation;

			double BendAngle = (180 - m_PipeUp.BendAngle);

			// Theta is the approach angle in radians: a bend angle of 90 gives pi/2 and 180 gives
			// 0.
			double Theta = (2 * Math.PI * BendAngle / 360 );
			
			double InvertElevationUp = m_PipeUp.StopInvertElevation;
			double QUpflow = m_PipeUp.SystemFlowDn;
			

			double EquivalentDiameterUp = m_SectionUp.ComputeEquivalentDiameter();


			double VelocityDn = m_SectionDn.FlowDischarge/m_SectionDn.ComputeFlowAreaGivenDepth();
			double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
			double FlowDischargeDn = m_SectionDn.FlowDischarge;
			double RiseDn = m_SectionDn.Rise;

			m_HGLdn = m_SectionDn.FlowDepth + m_PipeDn.StartInvertElevation;
			double HydrauricDepthDN = m_SectionDn.FlowDepth;
			m_Manhole.DepthOut = HydrauricDepthDN;

			double InvertElevationDn = m_PipeDn.StartInvertElevation;
			double equivalentDiameterDn = m_PipeDn.ConduitSection.ComputeEquivalentDiameter();

			// YRatio compares downstream depth with downstream rise; UWratio uses the depth
			// through the structure measured from the manhole invert: depth 2, downstream invert
			// 100.5, manhole invert 100 and rise 2 give 2.5 and 1.25.
			double YRatio = HydrauricDepthDN/RiseDn;

			double DepthThroughStructure = HydrauricDepthDN + InvertElevationDn - ManholeInvertElevation;
			double UWratio = DepthThroughStructure/RiseDn;

		
			// additional coefficients
			double Kazero = Hec22EnergyHeadlossMethod.CalculateInitialHeadlossCoefficient(Theta, DiameterStructure, equivalentDiameterDn);


			double Kd = 1.00;


			// added on Jan 24, 2008
			m_PipeUp.UseDimeterCorrection = 1;
			double UpstreamPipeTopInvertElevation = m_PipeUp.StopInvertElevation + m_PipeUp.ConduitSection.Rise;
			// Deep water (UWratio above 3.2) over a submerged upstream crown applies Kd =
			// (downstream rise / upstream rise) cubed: 2 over 1.5 gives about 2.37.
			if (UWratio > 3.2 && UpstreamPipeTopInvertElevation < DepthThroughStructure + ManholeInvertElevation)
			{
				m_PipeUp.UseDimeterCorrection = 0;
				double YoverD  = RiseDn/m_SectionUp.Rise;
				Kd = Math.Pow(YoverD,3.0);

			}

			double Kh = 1.0;
			m_PipeUp.UseFlowDepthCorrection = 0;
			Kh = Hec22EnergyHeadlossMethod.CalculateFlowDepthCorrectionFactor(UpstreamPipeTopInvertElevation, DepthThroughStructure + ManholeInvertElevation, HydrauricDepthDN, RiseDn, equivalentDiameterDn);
			// Kh equal to 1.0 means no depth correction applies, and the flag then holds 1.
			if (Kh == 1.0)
				m_PipeUp.UseFlowDepthCorrection = 1;



			double KRel=1.0;
			// Relative flow correction applies only when another incoming pipe sits within the
			// tolerance of this pipe's invert and this pipe lies within the tolerance of the
			// downstream invert.
			if (IsUseRelativeFlowCorrection(HwStructure))
			{
				m_PipeUp.UseRelativeFlowCorrection = 0;
				KRel = Hec22EnergyHeadlossMethod.CalculateRelativeFlowCorrectionFactor(Theta, QUpflow, InvertElevationUp, FlowDischargeDn, InvertElevationDn, HwStructure);
			}
			else
			{  
				m_PipeUp.UseRelativeFlowCorrection = 1;
			}
		
			// Plunging height is measured from the downstream pipe's mid-height to the highest
			// incoming invert, or to the rim when surface flow is captured.
			double YU_UpstreamMax = FindHighestIncomingPipesDownstreamInvertElevation();
			double UpstreamPipeElevation = m_PipeDn.StartInvertElevation + 0.5 * RiseDn;
			double PlungingHeight = YU_UpstreamMax - UpstreamPipeElevation;
			double Kplung = Hec22EnergyHeadlossMethod.CalculatePlungingFlowCorrectionFactor(YU_UpstreamMax, RiseDn, DepthThroughStructure, InvertElevationDn, ManholeInvertElevation, InvertElevationUp, HwStructure);

			// added on Jan 24, 2008
			if (Kplung == 1.0)
				m_PipeUp.UsePlungingCorrection = 1;
			else
				m_PipeUp.UsePlungingCorrection = 0;

			Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType benchingType = m_Manhole.Hec22BenchingType;

			Hec22BenchingCalcOptions benchingCalcOptions = new Hec22BenchingCalcOptions();
			benchingCalcOptions.FlatSubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FlatSubmergedFactor];
			benchingCalcOptions.FlatUnsubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FlatUnsubmergedFactor];
			benchingCalcOptions.DepressedSubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_DepressedSubmergedFactor];
			benchingCalcOptions.DepressedUnsubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_DepressedUnsubmergedFactor];
			benchingCalcOptions.HalfBenchedSubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_HalfBenchedSubmergedFactor];
			benchingCalcOptions.HalfBenchedUnsubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_HalfBenchedUnsubmergedFactor];
			benchingCalcOptions.FullBenchedSubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullBenchedSubmergedFactor];
			benchingCalcOptions.FullBenchedUnsubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_FullBenchedUnsubmergedFactor];
			// The improved-benching factors are read only when the option array has more than 11
			// entries.
			if (m_CalOpt.HEC22CalOpt.Length> 11)
			{
				benchingCalcOptions.ImprovedSubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_ImprovedSubmergedFactor];
				benchingCalcOptions.ImprovedUnsubmergedFactor = m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_ImprovedUnsubmergedFactor];
			}

			double KND = 1.0;
			double KndValueUsed = 0.0;

			double KndSub = 0.0;
			double KndUnsub = 0.0;
			double KndInterpolated = 0.0;
			
			// Each benching type selects its unsubmerged and submerged factor pair; any type other
			// than flat, depressed or half benched uses the full-bench pair.
			if (benchingType == Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.FlatFloor) //Flat
			{
				KndUnsub = benchingCalcOptions.FlatUnsubmergedFactor;
				KndSub   = benchingCalcOptions.FlatSubmergedFactor;
			}
			else if (benchingType == Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepressedFloor) //Depressed
			{
				KndUnsub = benchingCalcOptions.DepressedUnsubmergedFactor;
				KndSub   = benchingCalcOptions.DepressedSubmergedFactor;
			}
			else if (benchingType == Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.HalfBench) //Half benched
			{
				KndUnsub = benchingCalcOptions.HalfBenchedUnsubmergedFactor;
				KndSub   = benchingCalcOptions.HalfBenchedSubmergedFactor;
			}
			else // full bench
			{
				KndUnsub = benchingCalcOptions.FullBenchedUnsubmergedFactor;
				KndSub   = benchingCalcOptions.FullBenchedSubmergedFactor;
			}

			// for full flowing downstream
			if (YRatio > 3.2)
			{
				m_PipeUp.DnPipeFlowType = (int)Hec22DownstreamFlowType.Pressure;
				KND = KndSub;
			}
			else if (YRatio < 1.0)
			{
				m_PipeUp.DnPipeFlowType = (int)Hec22DownstreamFlowType.FreeSurface;
				KND = KndUnsub;
			}
			else // need the interpolation
			{
				m_PipeUp.DnPipeFlowType = (int)Hec22DownstreamFlowType.Transitional;
				double[] YArray = new double[2];
				YArray[0] = 1.0;
				YArray[1] = 3.2;

				double[] KndArray = new double[2];
				KndArray[0] = KndUnsub;
				KndArray[1] = KndSub;

				Syrofen.Support.NumericalMethods.Interpolation.Interpolator.Linear(YArray, KndArray, YRatio, ref KndInterpolated, ref KndValueUsed);
				KND = KndInterpolated;

			}
			
			HeadLossValue = Hec22EnergyHeadlossMethod.CalculateHeadloss(
				VelocityHeadDn, 
				Kazero, Kd, Kh, KRel, Kplung, KND);
			// The upstream RENDATIA on the pipe is the downstream one plus the loss, and both EGLs
			// use the downstream velocity head.
			m_PipeUp.DnStructureID = m_Manhole.HmiID;
			m_PipeUp.DnStructureEquivalentDiameter = DiameterStructure;
			m_PipeUp.DnStructureBenchingType = (int)m_Manhole.Hec22BenchingType;
			m_PipeUp.DnStructurePlungingDepth = PlungingHeight;
			m_PipeUp.DnStructureDownstreamRENDATIA = m_Manhole.DepthOut + m_PipeDn.StartInvertElevation;
			m_PipeUp.DnStructureDownstreamEGL = m_PipeUp.DnStructureDownstreamRENDATIA + VelocityHeadDn;

			m_PipeUp.DnStructureUpstreamRENDATIA = m_PipeUp.DnStructureDownstreamRENDATIA + HeadLossValue;
			m_PipeUp.DnStructureUpstreamEGL = m_PipeUp.DnStructureUpstreamRENDATIA + VelocityHeadDn;

			m_PipeUp.DnPipeID = m_PipeDn.HmiID;
			m_PipeUp.DnConduitDepth = m_PipeDn.DepthIn;
			m_PipeUp.DnConduitDiameter = m_PipeDn.ConduitSection.Rise;
			m_PipeUp.DnPipeRise = m_PipeDn.ConduitSection.Rise;
			m_PipeUp.DnPipeFlow = m_PipeDn.ConduitSection.FlowDischarge;
			m_PipeUp.DnPipeVelocity = VelocityDn;
			m_PipeUp.DnPipeVelocityHead = VelocityHeadDn;
			m_PipeUp.PipeEquivalentDiameter = m_PipeUp.ConduitSection.Rise;
			m_PipeUp.InitialHeadlossCoefficient = Kazero;
			m_PipeUp.DiameterCorrectionFactor = Kd;
			m_PipeUp.FlowDepthCorrectionFactor = Kh;
			m_PipeUp.RelativeFlowCorrectionFactor = KRel;
			m_PipeUp.PlungingCorrectionFactor = Kplung;
			m_PipeUp.BenchingCorrectionFactor = KND;
			m_PipeUp.AdjustedHeadlossCoefficient = Kazero*Kd*Kh*KRel*Kplung*KND;
			m_PipeUp.PipeSpecificHeadloss = HeadLossValue;
			return HeadLossValue;
		}

		/// <summary>
		/// Computed only when the coefficient exceeds 0.001 and the downstream flow area exceeds
		/// 0.01; otherwise 0, which CalculateNodeHeadLoss then raises to the minimum.
		/// </summary>
		private double getStandardLoss()
		{
			double headLoss = 0.0;
			
			double headLossCoefficient = m_Manhole.HeadLossCoe;
			double flowAreaDownStream = m_SectionDn.ComputeFlowAreaGivenDepth();
			if (headLossCoefficient > 0.001 && flowAreaDownStream > 0.01)
			{
				double VelocityDn = m_SectionDn.FlowDischarge/flowAreaDownStream;
				double VelocityHeadDn = VelocityDn*VelocityDn/64.348;
				headLoss = NodeHeadlossMethodBase.CalculateStandardHeadloss(headLossCoefficient, VelocityHeadDn);
			}
			return headLoss;
		}

		/// <summary>
		/// Loss from a curve of (flow, loss) points read in stored order, which the lookup treats
		/// as ascending flow. At or above the last flow the last loss is used; otherwise the loss
		/// is interpolated between the last point whose flow does not exceed the discharge and the
		/// next one. For points (0,0), (10,0.5), (20,1.2) and a discharge of 15 the loss is 0.85.
		/// </summary>
		private double getLossFromCurve()
		{
			int nn = m_Manhole.HeadLossCurve.Count;
			double[] FlowRates = new double[nn];
			double[] LossValues = new double[nn];
			Syrofen.Support.NumericalMethods.Point ssCurve;
			ssCurve = new Syrofen.Support.NumericalMethods.Point();
  
			for (int i = 0; i <= nn-1; i++)
			{
				ssCurve = (Syrofen.Support.NumericalMethods.Point)m_Manhole.HeadLossCurve[i];
				FlowRates[i] = ssCurve.X;
				LossValues[i] = ssCurve.Y;
			}

			double dischargeValue = m_SectionDn.FlowDischarge;
			double lossValue = LossValues[0];
			if (dischargeValue >= FlowRates[nn-1])
			{
				lossValue = LossValues[nn-1];
			}
			else
			{
				int nn1 = 0;
				for (int i = 0; i< nn; i++)
				{
					if (FlowRates[i] <= dischargeValue)
						nn1 = i;
				}
				int nn2 = nn1 + 1;
				double slope = (LossValues[nn2]-LossValues[nn1])/(FlowRates[nn2]-FlowRates[nn1]);
				lossValue = LossValues[nn1] + slope*(dischargeValue - FlowRates[nn1]);
			}
			return lossValue;
		}

		/// <summary>
		/// Type 1 returns the bend table's X values (angles); type 2 returns its Y values
		/// (coefficients); any other type also returns X.
		/// </summary>
		private double[] getAngleAndCoeArray(int size, int type)
		{

			double[] resultArray = new double[size];
			Syrofen.Support.NumericalMethods.Point aPoint;
			aPoint = new Syrofen.Support.NumericalMethods.Point();
			for (int i = 0; i<=size-1; i++)
			{
				aPoint = (Syrofen.Support.NumericalMethods.Point)m_CalOpt.AASHTOBendData[i];
				resultArray[i] = aPoint.X;
				if (type==2)
					resultArray[i] = aPoint.Y;

			}
			return resultArray;
		}

		/// <summary>
		/// Bend coefficient from the angle table, clamped at both ends and linear between them.
		/// With angles 0, 45, 90 and coefficients 0, 0.35, 0.7, an angle of 60 gives 0.35 + (15/45)
		/// x 0.35, about 0.467. Angles are assumed ascending.
		/// </summary>
		private double getBendLossCoe(double bendAngle, int np, double[] bendAngles, double[] bendCoes)
		{

			double resultValue = bendCoes[0];
			if (bendAngle >= bendAngles[np-1])
				resultValue = bendCoes[np-1];

			if (bendAngle > bendAngles[0] && bendAngle < bendAngles[np-1])
			{
				int nn1 = 0;
				int nn2 = -1;
				for (int i = 1; i < np; i++)
				{
					if (bendAngles[i] > bendAngle && nn2 == -1)
						nn2 = i;
				}
				nn1 = nn2 - 1;
				double slope = (bendCoes[nn2]-bendCoes[nn1])/(bendAngles[nn2]-bendAngles[nn1]);

				resultValue = bendCoes[nn1] + slope*(bendAngle-bendAngles[nn1]);

			}
			return resultValue;
		}


		#endregion
		
		/// <summary>
		/// Find all surface water that enters a system by subtracting the flow that is known to
		/// leave the system, by way of outlet pipes, from the flow that is entering the system
		/// at the inlets.  Used in HEC-22 third edition energy head loss solutions.
		/// </summary>
		/// <returns>The amount of surface water entering the system.</returns>
		private double FindCapturedSurfaceFlow()
		{
			// Passing null makes the search read incoming pipes from m_PipeList through
			// JoinPipeIndex.
			return FindCapturedSurfaceFlow(null);
		}
		
		/// <summary>
		/// Find all surface water that enters a system by subtracting the flow that is known to
		/// leave the system, by way of outlet pipes, from the flow that is entering the system
		/// at the inlets.  Used in HEC-22 third edition energy head loss solutions.
		/// </summary>
		/// <param name="incomingPipes">optional: Alternate incoming pipes (used by 3rd edition headloss method)</param>
		/// <returns>The amount of surface water entering the system.</returns>
		private double FindCapturedSurfaceFlow(GVFConduit[] incomingPipes)
		{
			// Capture is counted only when the option is exactly 1.0.
			if (m_CalOpt.HEC22CalOpt[(int)HEC22CalOptuionsType.HEC22_CaputeSurfaceflow] != 1.0)
				return 0.0;
			
			double inflow = 0.0;
			
			for (int j = 0; j < m_Manhole.NumPipeIn; j++)
			{
				GVFConduit aPipeIn = null;
				if (incomingPipes == null)
				{
					int k = (int)m_Manhole.JoinPipeIndex[j];
					aPipeIn = (GVFConduit)m_PipeList[k];
				}
				else
				{
					aPipeIn = incomingPipes[j];
				}
				inflow = inflow + aPipeIn.Discharge;
			}

			// If the flow in exceeds the flow leaving, there is inflow
			// compensate for any local discharges, if any
			return Math.Max(m_PipeDn.Discharge - inflow - m_Manhole.LocalKnownFlow, 0);
			
		}

		/// <summary>
		/// The rim elevation stands in when surface flow is captured; otherwise the highest
		/// incoming invert is returned, and negative infinity when there are no incoming pipes.
		/// </summary>
		private double FindHighestIncomingPipesDownstreamInvertElevation()
		{
			if (FindCapturedSurfaceFlow() > 0)
				return m_Manhole.RimElevation;

			double resultValue = double.NegativeInfinity;
			for (int j = 0; j < m_Manhole.NumPipeIn; j++)
			{
				int k = (int)m_Manhole.JoinPipeIndex[j];
				GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
				if (aPipeIn.StopInvertElevation > resultValue)
					resultValue = aPipeIn.StopInvertElevation;
			}

			return resultValue;
		}

		
		/// <summary>
		/// Decides whether a relative flow correction applies. A single incoming pipe never
		/// qualifies, and neither does an m_PipeUp whose invert is more than the tolerance from the
		/// downstream start invert. Otherwise it qualifies when some other incoming pipe, matched
		/// by HmiID, has its invert within the tolerance of m_PipeUp's.
		/// </summary>
		private bool IsUseRelativeFlowCorrection(double hec22ElevationTolerance)
		{
			if (m_Manhole.NumPipeIn == 1)
				return false;
			double upstreamPipeInvertElevation = m_PipeUp.StopInvertElevation;
			double elevationDifference = Math.Abs(upstreamPipeInvertElevation - m_PipeDn.StartInvertElevation);

			if (elevationDifference > hec22ElevationTolerance)
				return false;

			for (int j = 0; j < m_Manhole.NumPipeIn; j++)
			{
				int k = (int)m_Manhole.JoinPipeIndex[j];
				GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
				
				if (m_PipeUp.HmiID != aPipeIn.HmiID)
				{
					elevationDifference = Math.Abs(upstreamPipeInvertElevation - aPipeIn.StopInvertElevation);
					if (elevationDifference <= hec22ElevationTolerance)
					{
						return true;
					}
				}

			}
			
			return false;
		}

		/// <summary>
		/// With one incoming pipe, or an option other than 10 or 11, m_PipeUp is returned. Option
		/// 11 picks the largest AverageVelocity times Discharge and option 10 the largest bend
		/// angle; the first pipe wins a tie.
		/// </summary>
		private GVFConduit FindControlingPipe(int opt)  // opt==11  VxA, opt==10  coincident degree
		{
			GVFConduit resultPipe = new GVFConduit();
			resultPipe = m_PipeUp;

			if (m_Manhole.NumPipeIn == 1)
			{
				return resultPipe;
			}

			if (opt == 11)
			{
				int pipeGov = 0;
				double resultValue = double.MinValue;
				for (int j = 0; j < m_Manhole.NumPipeIn; j++)
				{
					int k = (int)m_Manhole.JoinPipeIndex[j];
					GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
					double VxA = aPipeIn.AverageVelocity * aPipeIn.Discharge;
					
					if (VxA > resultValue)
					{
						resultValue = VxA;
						pipeGov = k;
					}
				}
				
				resultPipe = (GVFConduit)m_PipeList[pipeGov];
			}

			if (opt == 10)
			{
				int pipeGov = 0;
				double resultValue = double.MinValue;
				for (int j = 0; j < m_Manhole.NumPipeIn; j++)
				{
					int k = (int)m_Manhole.JoinPipeIndex[j];
					GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
					double aValue = aPipeIn.BendAngle;
					
					if (aValue > resultValue)
					{
						resultValue = aValue;
						pipeGov = k;
					}
				}
				
				resultPipe = (GVFConduit)m_PipeList[pipeGov];
			}
			return resultPipe;
		}

		/// <summary>
		/// Each incoming pipe deep enough at the trial RENDATIA gets a bend loss of table
		/// coefficient times velocity head at its depth, capped at the rise, and the largest loss
		/// is recorded on the manhole and kept in m_BendLossPipe. When no pipe reaches 0.0001 of
		/// depth, the manhole keeps its previous bend values.
		/// </summary>
		private void FindBendControlingPipe(double RENDATIA)
		{
			GVFConduit resultPipe = new GVFConduit();
			int pipeGov = 0;
			double minKboValue = double.MinValue;
			int np = m_CalOpt.AASHTOBendData.Count;
			double[] anglesList = getAngleAndCoeArray(np,1);
			double[] coesList = getAngleAndCoeArray(np,2);

			for (int j = 0; j < m_Manhole.NumPipeIn; j++)
			{
				int k = (int)m_Manhole.JoinPipeIndex[j];
				GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
				double resultValue = aPipeIn.BendAngle;
				double xValue = getBendLossCoe(resultValue, np, anglesList, coesList);
				
				m_SectionUp = aPipeIn.ConduitSection;
				// Each upstream section's depth is set from the trial RENDATIA and capped at the rise.
				// This changes the pipes' section state, which later calls read.
				m_SectionUp.FlowDepth = RENDATIA - aPipeIn.StopInvertElevation;
				// Pipes whose invert is above the trial RENDATIA carry no tailwater depth and cannot
				// control.
				if (!(m_SectionUp.FlowDepth < 0.0001))
				{
					if (m_SectionUp.FlowDepth > m_SectionUp.Rise)
						m_SectionUp.FlowDepth = m_SectionUp.Rise;

					double Vup = m_SectionUp.FlowDischarge/m_SectionUp.ComputeFlowAreaGivenDepth();
					double HvUp = Vup*Vup/64.348;
					double kbo = xValue*HvUp;

					if (kbo > minKboValue)
					{
						minKboValue = kbo;
						pipeGov = k;
						m_Manhole.BendLossControlPipeID = aPipeIn.HmiID;
						m_Manhole.BendLossPipeAngle = resultValue;
						m_Manhole.BendLossCoe = xValue;
						m_Manhole.BendLoss = kbo;
						m_Manhole.BendLossPipeFlow = aPipeIn.Discharge;
						m_Manhole.BendLossPipeVelocity = Vup;
						m_Manhole.BendLossPipeVelocityHead = HvUp;
						
						m_BendLossPipe = aPipeIn;
					}
				}
			}
		}

		/// <summary>
		/// Pipes are ranked by velocity head times discharge, but the stored expansion loss is Ke
		/// times velocity head alone. Heads 0.5 and 0.3 with discharges 2 and 5 score 1.0 and 1.5,
		/// so the second pipe controls with loss Ke x 0.3.
		/// </summary>
		private void FindExpControlingPipe(double RENDATIA, double Ke)
		{
			int pipeGov = 0;
			double minHUPValue = double.MinValue;

			for (int j = 0; j < m_Manhole.NumPipeIn; j++)
			{
				int k = (int)m_Manhole.JoinPipeIndex[j];
				GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
				
				m_SectionUp = aPipeIn.ConduitSection;
				m_SectionUp.FlowDepth = RENDATIA - aPipeIn.StopInvertElevation;

				if (!(m_SectionUp.FlowDepth < 0.0001))
				{
					if (m_SectionUp.FlowDepth > m_SectionUp.Rise)
						m_SectionUp.FlowDepth = m_SectionUp.Rise;

					double VUp = m_SectionUp.FlowDischarge / m_SectionUp.ComputeFlowAreaGivenDepth();
					double HvUp = VUp * VUp / 64.348;
					double hup = HvUp*aPipeIn.Discharge;
					if (hup > minHUPValue)
					{
						minHUPValue = hup;
						pipeGov = k;
						m_Manhole.ExpansionLossControlPipeID = aPipeIn.HmiID;
						m_Manhole.ExpansionLossCoe = Ke;
						m_Manhole.ExpansionLossPipeFlow = aPipeIn.ConduitSection.FlowDischarge;
						m_Manhole.ExpansionLossPipeVelocity = VUp;
						m_Manhole.ExpansionLossPipeVelocityHead = HvUp;
						m_Manhole.ExpansionLoss = Ke*HvUp;
						
						m_ExpanssionLossPipe = aPipeIn;
					}
				}
			}
		}

		private void FindHEC22MinorLossUpstreamPipeResults(double RENDATIA, out bool isFirstTribPipeLateral, out double incomingPipeVelocity, out double incomingLateralVelocity)
		{
			//default values
			incomingPipeVelocity = 2.5;
			// Picks the main pipe and the lateral among the first two joined pipes, then returns
			// their velocities at the trial RENDATIA. The lateral is the pipe flagged IsLateral,
			// else the one with the smaller rise, else the one with the larger bend angle; a full
			// tie keeps the defaults, main first and lateral second. Velocities stay at 2.5 when
			// the loop never reaches the chosen index.
			incomingLateralVelocity = 2.5;

			int pipeIndex = 0;
			int lateralIndex = 1;
			isFirstTribPipeLateral = false;
			GVFConduit firstTribPipe = (GVFConduit)m_PipeList[(int)m_Manhole.JoinPipeIndex[(int)PipeOrder.First]];
			GVFConduit secondTribPipe = (GVFConduit)m_PipeList[(int)m_Manhole.JoinPipeIndex[(int)PipeOrder.Second]];

			if (firstTribPipe.IsLateral)
			{
				// this is a lateral - don't bother with any other comparisons
				lateralIndex = (int)PipeOrder.First;
				pipeIndex = (int)PipeOrder.Second;
				isFirstTribPipeLateral = true;
			}
			else if (secondTribPipe.IsLateral)
			{
				// this is a lateral - don't bother with any other comparisons
				lateralIndex = (int)PipeOrder.Second;
				pipeIndex = (int)PipeOrder.First;
				isFirstTribPipeLateral = false;
			}
			else if (firstTribPipe.ConduitSection.Rise < secondTribPipe.ConduitSection.Rise)
			{
				// the first pipe is a lateral
				lateralIndex = (int)PipeOrder.First;
				pipeIndex = (int)PipeOrder.Second;
				isFirstTribPipeLateral = true;
			}
			else if (firstTribPipe.ConduitSection.Rise > secondTribPipe.ConduitSection.Rise)
			{
				// the second pipe is a lateral
				lateralIndex = (int)PipeOrder.Second;
				pipeIndex = (int)PipeOrder.First;
				isFirstTribPipeLateral = false;
			}
			else if (firstTribPipe.BendAngle > secondTribPipe.BendAngle)
			{
				lateralIndex = (int)PipeOrder.First;
				pipeIndex = (int)PipeOrder.Second;
				isFirstTribPipeLateral = true;
			}

			// Get velocities for the two upstream pipe sections
			for (int j = 0; j < m_Manhole.NumPipeIn; j++)
			{
				int k = (int)m_Manhole.JoinPipeIndex[j];
				GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
				double upstreamVelocity = 0.0;

				// A pipe with no discharge reports velocity 0. For others the depth is the trial
				// level minus the invert, but never below a floor: critical depth, lowered to
				// normal depth when normal is smaller or the run is a capacity analysis.
				if (aPipeIn.Discharge > 0.0)
				{
					m_SectionUp = aPipeIn.ConduitSection;
					double CriticalDepth = aPipeIn.ConduitSection.ComputeCriticalDepth();
					
					
					double y1 = 0.0;
					try
					{
						y1 = aPipeIn.ConduitSection.ComputeNormalDepthGivenDischarge();
					}
					catch
					{
						// When the normal-depth call throws, critical depth is used instead, and a
						// critical depth under 0.01 becomes NaN, which leaves the floor at
						// critical depth.
						y1 = CriticalDepth;
						if (y1 < 0.01)
							y1 = double.NaN;
					}

					// Don't allow HEC-22 solver to use Y value less than critical depth
					if (!double.IsNaN(y1) && y1 < CriticalDepth)
					{
						CriticalDepth = y1;
					}
					
					// or if our calculation is for capacity analysis
					if (!double.IsNaN(y1) && m_CalOpt.CalculatonType == CalculationType.CapacityAnalysis)	// added on Jan 9, 2008
					{
						CriticalDepth = y1;
					}
					
		
					
					m_SectionUp.FlowDepth = RENDATIA - aPipeIn.StopInvertElevation;
					if (m_SectionUp.FlowDepth < CriticalDepth)
						m_SectionUp.FlowDepth = CriticalDepth;
				
					upstreamVelocity = m_SectionUp.FlowDischarge/m_SectionUp.ComputeFlowAreaGivenDepth();	
				}

				if (j == pipeIndex )
				{
					incomingPipeVelocity = upstreamVelocity;
				}
				else if (j == lateralIndex)
				{
					incomingLateralVelocity = upstreamVelocity;
				}
			}



		}
		private void FindGenericControlingPipe(double RENDATIA, out double VelocityTry)
		{
			// default values
			VelocityTry = 2.5; 
			
			// Sets each incoming section's depth to the trial RENDATIA minus its invert, floored
			// as in the minor-loss search, and picks one pipe by the configured rule. With the
			// minimum-bend rule a tie goes to the later pipe (<=); the maximum velocity head and
			// maximum Q x V rules also use >=, so later pipes win ties. VelocityTry stays 2.5 when
			// no rule matches.
			double minValue = double.MinValue;

			double hg1 = double.MaxValue;				
			

			for (int j = 0; j < m_Manhole.NumPipeIn; j++)
			{
				int k = (int)m_Manhole.JoinPipeIndex[j];
				GVFConduit aPipeIn = (GVFConduit)m_PipeList[k];
				m_SectionUp = aPipeIn.ConduitSection;
				double CriticalDepth = aPipeIn.ConduitSection.ComputeCriticalDepth();
				double NormalDepth;

				try
				{
					NormalDepth = aPipeIn.ConduitSection.ComputeNormalDepthGivenDischarge();
				}
				catch
				{
					NormalDepth = CriticalDepth;
				}
					
				// Don't allow normal depth less than critical depth
				if (!double.IsNaN(NormalDepth) && NormalDepth < CriticalDepth)
				{
					CriticalDepth = NormalDepth;
				}
					
				// or if our calculation is for capacity analysis
				if (!double.IsNaN(NormalDepth) && m_CalOpt.CalculatonType == CalculationType.CapacityAnalysis)	// added on Jan 9, 2008
				{
					CriticalDepth = NormalDepth;
				}
					
				m_SectionUp.FlowDepth = RENDATIA - aPipeIn.StopInvertElevation;
				if (m_SectionUp.FlowDepth < CriticalDepth)
					m_SectionUp.FlowDepth = CriticalDepth;
					
				
				double VelocityUp = m_SectionUp.FlowDischarge/m_SectionUp.ComputeFlowAreaGivenDepth();
				double VelocityFlrHeadUp = VelocityUp*VelocityUp/64.348;

				if (m_CalOpt.GenericLossMethod == H.HeadLossMethods.UpstreamVelocityHeadMethod.MinimumBendAngle)
				{
					// the pipe has a smaller turn angle
					double bendAngle = aPipeIn.BendAngle;
					if (bendAngle <= hg1)
					{
						hg1 = bendAngle;
						VelocityTry = VelocityUp;
						m_LossControllingPipe = aPipeIn;
						m_InPipeGovIndex = k;
					}
		
				}

				if (m_CalOpt.GenericLossMethod == H.HeadLossMethods.UpstreamVelocityHeadMethod.MaximumVelocityHead && VelocityFlrHeadUp>=minValue)
				{
					minValue = VelocityFlrHeadUp;
					VelocityTry = VelocityUp;
					m_LossControllingPipe = aPipeIn;
					m_InPipeGovIndex = k;
				}

				if (m_CalOpt.GenericLossMethod == H.HeadLossMethods.UpstreamVelocityHeadMethod.MaximumQV)
				{
					double val = aPipeIn.Discharge * VelocityUp;
					if (val >= minValue)
					{
						minValue = val;
						VelocityTry = VelocityUp;
						m_LossControllingPipe = aPipeIn;
						m_InPipeGovIndex = k;
					}
				}
			}
		}

		/// <summary>
		/// EGL adjustment when consecutive supercritical reaches use critical depth. For HDS2 and
		/// AASHTO the manhole loss becomes the adjusted EGL loss and the reported loss the HGL rise
		/// from the EGL solve; only AASHTO with several inflows and a non-controlling m_PipeUp
		/// iterates further. For standard and second-edition types the floored loss is rebuilt from
		/// m_PipeUp's own depth.
		/// </summary>
		private void EGLLossSet1()
		{
			if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HDS2 || m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HCM_AASHTO)
			{
				m_Manhole.HeadLossInFeet = m_Manhole.AdjustedHeadLoss;
				double oldHeadLoss = m_HeadLossValue;
				m_HeadLossValue = m_HGLup - m_HGLdn;

				if (m_Manhole.NumPipeIn <= 1)
					return;

				// For HDS2, or a near-zero previous loss, the RENDATIA difference from the EGL solve is
				// kept as it is.
				if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HDS2 || oldHeadLoss < 0.000001)
					return;

				// When this pipe itself controls, its RENDATIA already comes from the solve. Otherwise
				// its own depth is iterated until its EGL equals the downstream EGL plus the loss.
				if (m_PipeUp.HmiID == m_LossControllingPipe.HmiID)
					return;

				double exceEGL = m_HGLdn - m_PipeDn.StartInvertElevation;
				double upPipeStopRENDATIA = m_PipeUp.StopInvertElevation + exceEGL;

				// The pipe's depth is stepped by 0.2 of the EGL mismatch until its outlet EGL
				// equals downstream EGL plus loss: a mismatch of 0.1 lowers the depth by 0.02.
				for (int i = 0; i < m_MaxIteration; i++)
				{
					upPipeStopRENDATIA = m_PipeUp.StopInvertElevation + exceEGL;
					double stopEGL = upPipeStopEGL(exceEGL);
					double diff = stopEGL - m_EGLdn - m_Manhole.HeadLossInFeet;
					if (Math.Abs(diff) < (m_CalOpt.HConvergence)) 
						break; 
					exceEGL = exceEGL - 0.2*diff;
				}
				m_HeadLossValue = upPipeStopRENDATIA - m_HGLdn;
			}

			if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.StandardCoefficient || m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HEC22_SecondEdition)
			{
				double EGLLossMinimum = m_CalOpt.MinimumHeadLoss;
				if (m_HeadLossValue < EGLLossMinimum)
					m_HeadLossValue = EGLLossMinimum;

				m_Manhole.HeadLossInFeet = m_HeadLossValue;

				m_HGLdn = m_PipeDn.StartInvertElevation + m_PipeDn.ConduitSection.FlowDepth;
				double velocityDn = m_PipeDn.ConduitSection.FlowDischarge/m_PipeDn.ConduitSection.ComputeFlowAreaGivenDepth();
				double velocityHeadDn = velocityDn*velocityDn/64.348;
				m_EGLdn = m_HGLdn + velocityHeadDn;

				// Starting 10% deeper than the downstream depth; a step that would make the depth
				// zero or negative halves the previous depth instead.
				double exceEGL = (m_HGLdn - m_PipeDn.StartInvertElevation)*1.1;
				double upPipeStopRENDATIA = m_PipeUp.StopInvertElevation + exceEGL;

				for (int i = 0; i < m_MaxIteration; i++)
				{
					upPipeStopRENDATIA = m_PipeUp.StopInvertElevation + exceEGL;
					double stopEGL = upPipeStopEGL(exceEGL);
					double diff = stopEGL - m_EGLdn - m_Manhole.HeadLossInFeet;
					if (Math.Abs(diff) < m_CalOpt.HConvergence) 
						break; 
					double old = exceEGL;
					exceEGL = exceEGL - 0.2*diff;
					if (exceEGL <= 0.0) 
						exceEGL = 0.5*old;
				}

				m_HeadLossValue = upPipeStopRENDATIA - m_HGLdn;
			}
		}

		/// <summary>
		/// EGL adjustment when consecutive supercritical reaches use normal depth. The HDS2 and
		/// AASHTO part matches EGLLossSet1. For standard and second-edition types the depth of
		/// m_PipeUp is found by root solves on its EGL rather than by stepping.
		/// </summary>
		private void EGLLossSet2()
		{
			if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HDS2 || m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HCM_AASHTO)
			{
				m_Manhole.HeadLossInFeet = m_Manhole.AdjustedHeadLoss;
				double oldHeadLoss = m_HeadLossValue;
				m_HeadLossValue = m_HGLup - m_HGLdn;

				if (m_Manhole.NumPipeIn <= 1)
					return;

				if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HDS2 || oldHeadLoss < 0.000001)
					return;

				if (m_PipeUp.HmiID == m_LossControllingPipe.HmiID)
					return;

				double exceEGL = m_HGLdn  - m_PipeDn.StartInvertElevation;
				double upPipeStopRENDATIA = m_PipeUp.StopInvertElevation + exceEGL;

				for (int i = 0; i<m_MaxIteration;i++)
				{
					upPipeStopRENDATIA = m_PipeUp.StopInvertElevation + exceEGL;
					double stopEGL = upPipeStopEGL(exceEGL);
					double diff = stopEGL - m_EGLdn - m_Manhole.HeadLossInFeet;
					if (Math.Abs(diff) < (m_CalOpt.HConvergence)) 
						break; 
					exceEGL = exceEGL- 0.2*diff;
				}
				m_HeadLossValue = upPipeStopRENDATIA - m_HGLdn;
			}

			if (m_Manhole.HeadLossType == (int)StructureHeadlossMethod.StandardCoefficient || m_Manhole.HeadLossType == (int)StructureHeadlossMethod.HEC22_SecondEdition)
			{
				double EGLLossMinimum = m_CalOpt.MinimumHeadLoss;
				if (m_HeadLossValue < EGLLossMinimum)
					m_HeadLossValue = EGLLossMinimum;

				m_Manhole.HeadLossInFeet = m_HeadLossValue;

				m_HGLdn = m_PipeDn.StartInvertElevation + m_PipeDn.ConduitSection.FlowDepth;
				// The 1e-8 added to the area keeps the division finite when the flow area is zero.
				double VdownStream = m_PipeDn.ConduitSection.FlowDischarge/(m_PipeDn.ConduitSection.ComputeFlowAreaGivenDepth()+ 0.00000001);
				double velocityHeadDn = VdownStream*VdownStream/64.348;
				m_EGLdn = m_HGLdn + velocityHeadDn;

				double CriticalDepth = m_PipeUp.ConduitSection.ComputeCriticalDepth();
				double NormalDepth = m_PipeUp.ConduitSection.ComputeNormalDepthGivenDischarge();// can be double.NaN
				double CriticalNormalDepth = CriticalDepth;
				if (!double.IsNaN(NormalDepth))
					CriticalNormalDepth = Math.Min(CriticalDepth, NormalDepth);

				double headLossAdded = 0.03;

				// The threshold is the pipe's EGL at critical depth plus 0.03; a required EGL
				// under it makes the pipe take the downstream RENDATIA straight across.
				double upPipeStopEGLMax = upPipeStopEGL(CriticalDepth) + headLossAdded;
				double DepthValue = 0.0;
				double HGLdesired = m_EGLdn + m_Manhole.HeadLossInFeet;
				// When the required EGL is below the pipe's EGL at critical depth plus 0.03 ft,
				// the outlet RENDATIA is carried straight across. Otherwise the depth is solved first
				// below critical depth, and retried above it if that root is under the controlling
				// depth.
				if (HGLdesired < upPipeStopEGLMax)
				{
					DepthValue = m_HGLdn - m_PipeUp.StopInvertElevation;
				}
				else
				{
					// solve for One D function once
					EGLFunction theFunct = new EGLFunction(m_PipeUp, m_EGLdn, m_Manhole.HeadLossInFeet);
					// The first solve searches depths from 0.001 to critical depth; a root
					// shallower than the smaller of critical and normal depth is replaced by a
					// second solve from critical depth up to the required level less the invert.
					DepthValue = GVFTools.OneDFunctionRootSolver(theFunct, 0.001, CriticalDepth,0.001);
					if (DepthValue < CriticalNormalDepth)
					{
						DepthValue = GVFTools.OneDFunctionRootSolver(theFunct, CriticalDepth, HGLdesired - m_PipeUp.StopInvertElevation, 0.001);
					}
					
	
				}
				// The reported loss is the pipe's new outlet RENDATIA (invert plus solved depth)
				// above the downstream HGL.
				double upPipeEGLNew = DepthValue + m_PipeUp.StopInvertElevation;

				m_HeadLossValue = upPipeEGLNew - m_HGLdn;
			}
		}
		
		// for partial condition
		private double upPipeStopEGL(double depth)
		{
			// Sets m_PipeUp's FlowDepth as a side effect and returns its outlet EGL: invert 100,
			// depth 1 and velocity 3 give 101 + 9/64.348, about 101.14. The 1e-8 keeps a zero area
			// from dividing by zero.
			m_PipeUp.ConduitSection.FlowDepth = depth;
			double VStopUp = m_PipeUp.ConduitSection.FlowDischarge/(m_PipeUp.ConduitSection.ComputeFlowAreaGivenDepth() + 0.00000001);
			double velocityHeadUp = VStopUp*VStopUp/64.348;
			double newStopRENDATIA = m_PipeUp.StopInvertElevation + depth;
			double newStopEGL = newStopRENDATIA + velocityHeadUp;
			return newStopEGL;
		}
		#region properties

		/// <summary>
		/// Loss from the latest solve; EGL-based runs may leave it different from the manhole's
		/// HeadLossInFeet.
		/// </summary>
		public double HeadLossValue
		{
			get {return m_HeadLossValue;}
			set {m_HeadLossValue = value;}
		}

		/// <summary>
		/// Index into m_PipeList of the pipe the generic search chose, or -1 when the last solve
		/// made no choice.
		/// </summary>
		public int InPipeGovIndex
		{
			get {return m_InPipeGovIndex;}
			set {m_InPipeGovIndex = value;}
		}

		#endregion
	}

}
