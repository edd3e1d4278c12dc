// The rest of CScrubber, the native half's smart pipe removal: pipes that meet every condition of
// the operation are removed, smallest diameter first, where both end nodes pass CheckConnection
// and, with integrity enforced, another path within the loop sensitivity joins the pipe's ends;
// nodes left without pipes go too where orphans are removed, their loads moving to the removed
// pipe's other end where that is a demand node.
using System;
using System.Collections.Generic;
using NativeStandard;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CScrubber
	{
		/// <summary>
		/// Pipe attributes that conditions name: the diameter and roughness codes the dominant
		/// pipe criteria leave free (as the tolerances use them).
		/// </summary>
		public const int PipeDiameterAttribute = 2;
		public const int PipeRoughnessAttribute = 5;

		/// <summary>
		/// The operation's options (by name): EnforceIntegrity (default 1), RemoveOrphaned
		/// (default 1), LoopSensitivity (the search depth for another path, default 100) and
		/// LoadStrategy (default 0).
		/// </summary>
		public override unsafe void InitializeOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation,
			CCandidateElementManager pCandidateElementManager, CDataBrokerManager dataMan, Syrofen.Network.HmiIdahoNetwork network,
			bool PreviewMode, CPropertyCache* pPropertyCache)
		{
			base.InitializeOperation(pProcessRunManager, pOperation, pCandidateElementManager, dataMan, network,
				PreviewMode, pPropertyCache);
			m_pScrubberOperation = (CScrubberOperation*)pOperation;
			m_enforce_integrity = pOperation->get_option("EnforceIntegrity", 1) != 0;
			m_removed_orphaned = pOperation->get_option("RemoveOrphaned", 1) != 0;
			m_loop_sensitivity = (int)pOperation->get_option("LoopSensitivity", 100);
			m_load_strategy = (int)pOperation->get_option("LoadStrategy", 0);
		}

		public override unsafe void Run()
		{
			OperationComplete(false);
			EXECUTION_RESULT* execution_result = m_pProcessRunManager.ExecutionResult;

			List<KeyValuePair<double, int>> candidates = new List<KeyValuePair<double, int>>();
			foreach (int pipe in network.AllEdgeIds)
			{
				if (!m_pCandidateElementManager.IsPipeCandidate(pipe) || !MeetsConditions(pipe))
					continue;
				candidates.Add(new KeyValuePair<double, int>(dataMan.PipeBroker().GetDiameter(pipe), pipe));
			}
			candidates.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : a.Value.CompareTo(b.Value));

			foreach (KeyValuePair<double, int> candidate in candidates)
				ExecuteAction(candidate.Value, execution_result);

			if (!m_PreviewMode)
				dataMan.RefreshDictionary();
			OperationComplete(true);
		}

		/// <summary>
		/// Removes the pipe ActionID where its end nodes and the network's integrity allow.
		/// </summary>
		public override unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result)
		{
			int start, stop, startCount, stopCount;
			GetEdgeVertices(ActionID, &start, &stop);
			GetAdjacentEdgeCount(start, &startCount);
			GetAdjacentEdgeCount(stop, &stopCount);
			if (!CheckConnection(startCount, start) || !CheckConnection(stopCount, stop))
				return;
			if (m_enforce_integrity && IsPipeDisconnecting(ActionID, m_loop_sensitivity))
				return;

			DeletePipe(ActionID, execution_result);

			if (!m_removed_orphaned)
				return;
			foreach (int node in new int[] { start, stop })
			{
				int count;
				GetAdjacentEdgeCount(node, &count);
				int nodeType = GetNodeType(node);
				if (count != 0 || (nodeType != 0 && nodeType != 8) || !m_pCandidateElementManager.IsNodeCandidate(node))
					continue;
				int other = node == start ? stop : start;
				if (!IsDemandNode(other))
					continue;
				MoveDemands(node, other, 1.0);
				MoveEmitterCoefficient(node, other, 1.0);
				DeleteNode(node, execution_result);
				execution_result->AddUpdatedNode(other);
			}
		}

		/// <summary>
		/// True when the pipe meets every condition (attribute, operator, value) of the
		/// operation. Operators: 0 equal, 1 not equal, 2 less, 3 less or equal, 4 greater,
		/// 5 greater or equal. A condition on an attribute the scrubber does not know fails.
		/// </summary>
		private unsafe bool MeetsConditions(int pipe)
		{
			foreach (double[] condition in m_pOperation->State.Conditions)
			{
				double value;
				switch ((int)condition[0])
				{
					case PipeDiameterAttribute:
						value = dataMan.PipeBroker().GetDiameter(pipe);
						break;
					case PipeRoughnessAttribute:
						value = dataMan.PipeBroker().GetRoughness(pipe);
						break;
					default:
						return false;
				}
				double limit = condition[2];
				bool met;
				switch ((int)condition[1])
				{
					case 0: met = Math.Abs(value - limit) <= 0.000001; break;
					case 1: met = Math.Abs(value - limit) > 0.000001; break;
					case 2: met = value < limit; break;
					case 3: met = value <= limit; break;
					case 4: met = value > limit; break;
					case 5: met = value >= limit; break;
					default: met = false; break;
				}
				if (!met)
					return false;
			}
			return true;
		}
	}
}
