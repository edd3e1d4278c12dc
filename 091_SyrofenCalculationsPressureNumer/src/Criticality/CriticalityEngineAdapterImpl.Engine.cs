/*
 * Runs a criticality study through the shared engine adapter. CriticalitySetup records the data
 * set and study id. OpenCriticalityEngine prepares the criticality state, opens a fresh hydraulic
 * solver over the loaded model, initialises it and then saves the start conditions. The iteration,
 * solve and result calls pass the engine's code to TestEngineErrorCode. The time and the
 * pressure-dependent-demand node count come from Module1.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine.Criticality
{
	// The criticality engine's calls into the native engine: each segment's outage is solved by the
	// engine, which writes its results through the pointers it is given.
	public partial class CriticalityEngineAdapterImpl
	{
		public void CriticalitySetup(IDomainDataSet DomainDataSet, int StudyID)
		{
			m_DomainDataSet = DomainDataSet;
			m_intCriticalityStudyId = StudyID;
		}

		/// <summary>
		/// The order counts: OpenHydraulicEngine replaces any earlier solver, and the start
		/// conditions are saved only after that new solver has been initialised.
		/// </summary>
		public void OpenCriticalityEngine()
		{
			InitializeCriticality();
			OpenHydraulicEngine();
			InitializeHydraulicEngine(0);
			SaveCriticalityStartConditions();
		}

		public unsafe int RunSingleIteration(bool runningAgainAfterUnbalancedResult, int runningAgainCount, bool* isSegmentBalanced)
		{
			TestEngineErrorCode(Engine.Refuse("RunSingleIteration"));
			return 0;
		}

		public void SolveCriticalityEngine()
		{
			TestEngineErrorCode(Engine.Refuse("SolveCriticalityEngine"));
		}

		public unsafe void getCriticalityResults(int* nodeID_LargestPercentShortfall, double* PercentShortfallAtWorstNode, int* nodeID_LargestShortfall, double* LargestShortfallAtWorstNode, double* DemandedAtWorstNode, double* SuppliedAtWorstNode, int* nodeID_LargestPressureShortfall, double* PressureShortfallAtWorstNode, ref HmIDCollection UnstatisfiedPressureNumberNodes, double* TotalFlowofUnstatisfiedPressure, ref HmIDCollection OutageNodeIds, int* actualIter)
		{
			TestEngineErrorCode(Engine.Refuse("getCriticalityResults"));
		}

		public int GetCurrentHydraulicTime() { return Module1.ENgetCurrentHydraulicTime(); }

		public int GetPddNodescount() { return Module1.ENgetPddNodescount(); }
	}
}
