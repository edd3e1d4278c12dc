// The rest of CInlineIsolatingValveReplacer, the native half's inline valve replacement: a TCV,
// PBV or GPV (as the operation allows) that sits between two pipes is removed, its pipes are
// merged as series pipes are, and an isolation valve on the new pipe takes its place.
using NativeStandard;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CInlineIsolatingValveReplacer
	{
		/// <summary>
		/// The operation's options (by name): DominantPipeCriteria (an EDominantPipeCriteria, by
		/// default LargestDiameter), UseEquivalentPipes, IgnoreMinorLosses, AllowRemovalOfTCVs,
		/// AllowRemovalOfPBVs and AllowRemovalOfGPVs (0 or 1).
		/// </summary>
		public override unsafe void InitializeOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation,
			CCandidateElementManager pCandidateElementManager, CDataBrokerManager dataMan, Syrofen.Network.HmiIdahoNetwork network,
			bool PreviewMode, CPropertyCache* pPropertyCache)
		{
			InitializeToleranceBasedOperation(pProcessRunManager, pOperation, pCandidateElementManager, dataMan, network,
				PreviewMode, pPropertyCache);

			m_pInlineIsolatingValveReplacementOperation = (CInlineIsolatingValveReplacementOperation*)pOperation;
			m_dominantPipeCriteria = (EDominantPipeCriteria)(int)pOperation->get_option("DominantPipeCriteria", (int)EDominantPipeCriteria.LargestDiameter);
			m_useEquivalentPipes = pOperation->get_option("UseEquivalentPipes", 0) != 0;
			m_ignoreMinorLosses = pOperation->get_option("IgnoreMinorLosses", 0) != 0;
			m_allowRemovalOfTcvs = pOperation->get_option("AllowRemovalOfTCVs", 0) != 0;
			m_allowRemovalOfPbvs = pOperation->get_option("AllowRemovalOfPBVs", 0) != 0;
			m_allowRemovalOfGpvs = pOperation->get_option("AllowRemovalOfGPVs", 0) != 0;

			m_CandidateList = NativeElementMap.Create();
			m_networkDataHelper = new CNetworkDataHelper(network);
			m_candidateListBuilder = new CCandidateListBuilder(m_networkDataHelper, m_CandidateList, IsValveCandidate);
		}

		public override unsafe void Run()
		{
			OperationComplete(false);
			EXECUTION_RESULT* execution_result = m_pProcessRunManager.ExecutionResult;

			BuildCandidateList();
			foreach (int valve in m_CandidateList->keys())
			{
				// An earlier replacement may have changed the valve's pipes.
				if (IsValveCandidate(valve))
					ExecuteAction(valve, execution_result);
			}

			if (!m_PreviewMode)
				dataMan.RefreshDictionary();
			OperationComplete(true);
		}

		/// <summary>
		/// Replaces the inline valve ActionID by an isolation valve on its merged pipes.
		/// </summary>
		public override unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result)
		{
			int[] pipes = GetAdjacentEdgeIDs(ActionID);
			if (pipes.Length != 2)
				return;

			int nodeType = GetNodeType(ActionID);
			ValveDataBroker valves = nodeType == 5 ? dataMan.TCVBroker() : nodeType == 6 ? dataMan.PBVBroker() : dataMan.GPVBroker();
			string label = valves.GetValveLabel(ActionID);
			int valveStatus = GetValveStatus(ActionID);

			int newPipeID;
			if (!MergeSeriesPipes(pipes[0], pipes[1], execution_result, 4, m_dominantPipeCriteria,
				m_ignoreMinorLosses, m_useEquivalentPipes, m_pEquivalentPipeCalculator, &newPipeID))
			{
				return;
			}

			if (m_PreviewMode)
				return;

			IsolationValveDataBroker isolationValves = dataMan.IsolationValveBroker();
			int isolationValveID = CreateIsolationValve();
			AttachIsolationValveToNewPipe(newPipeID, isolationValveID);
			isolationValves.SetLabel(isolationValveID, label);
			isolationValves.SetIsActive(isolationValveID, true);
			// A closed valve (setting 2) becomes a closed isolation valve (1); any other is open (0).
			if (isolationValves.HasInitialSettings)
				isolationValves.SetInitialSettings(isolationValveID, valveStatus == 2 ? 1 : 0);
			execution_result->AddCreatedIsolationValve(isolationValveID);
		}

		/// <summary>
		/// A TCV, PBV or GPV that the operation allows to go, that may be removed, with two
		/// different candidate pipes to two different nodes within the operation's tolerances.
		/// </summary>
		private unsafe bool IsValveCandidate(int node)
		{
			switch (GetNodeType(node))
			{
				case 5:
					if (!m_allowRemovalOfTcvs) return false;
					break;
				case 6:
					if (!m_allowRemovalOfPbvs) return false;
					break;
				case 7:
					if (!m_allowRemovalOfGpvs) return false;
					break;
				default:
					return false;
			}
			if (!m_pCandidateElementManager.IsNodeCandidate(node))
				return false;
			int[] pipes = GetAdjacentEdgeIDs(node);
			if (pipes.Length != 2 || pipes[0] == pipes[1])
				return false;
			if (!m_pCandidateElementManager.IsPipeCandidate(pipes[0]) || !m_pCandidateElementManager.IsPipeCandidate(pipes[1]))
				return false;
			int start, stop, otherStart, otherStop;
			GetEdgeVertices(pipes[0], &start, &stop);
			GetEdgeVertices(pipes[1], &otherStart, &otherStop);
			if ((start == node ? stop : start) == (otherStart == node ? otherStop : otherStart))
				return false;
			CPipeData one, two;
			if (!GetPipeComparisonDataByID(pipes[0], pipes[1], &one, &two))
				return false;
			return ComparePipeTolerances(&one, &two);
		}
	}
}
