// The rest of CParallelPipeRemover, the native half's parallel pipe removal: of two pipes that
// join the same two nodes and lie within the operation's tolerances, the non-dominant one is
// removed; with equivalent pipes the dominant pipe takes the diameter that carries the pair's
// flow at the same head loss.
using System;
using NativeStandard;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CParallelPipeRemover
	{
		/// <summary>
		/// The operation's options (by name): DominantPipeCriteria (an EDominantPipeCriteria, by
		/// default LargestDiameter) and UseEquivalentPipes (0 or 1).
		/// </summary>
		public override unsafe void InitializeOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation,
			CCandidateElementManager pCandidateElementManager, CDataBrokerManager dataMan, Syrofen.Network.HmiIdahoNetwork network,
			bool PreviewMode, CPropertyCache* pPropertyCache)
		{
			base.InitializeOperation(pProcessRunManager, pOperation, pCandidateElementManager, dataMan, network,
				PreviewMode, pPropertyCache);
			m_pParallelPipeOperation = (CParallelPipeOperation*)pOperation;
			m_dominant_pipe_criteria = (EDominantPipeCriteria)(int)pOperation->get_option("DominantPipeCriteria", (int)EDominantPipeCriteria.LargestDiameter);
			m_use_equivalent_pipes = pOperation->get_option("UseEquivalentPipes", 0) != 0;
			m_CandidateList = NativeElementMap.Create();
		}

		public override unsafe void Run()
		{
			OperationComplete(false);
			EXECUTION_RESULT* execution_result = m_pProcessRunManager.ExecutionResult;

			bool removed = true;
			while (removed)
			{
				removed = false;
				m_CandidateList->clear();
				foreach (int pipe in network.GetDuplicateLinks())
					if (m_pCandidateElementManager.IsPipeCandidate(pipe))
						m_CandidateList->insert(pipe, 1);

				foreach (int pipe in m_CandidateList->keys())
				{
					// A pipe removed by an earlier action of this pass is left out.
					if (!m_CandidateList->contains(pipe) || FindParallelPartner(pipe) == 0)
						continue;
					int pipesBefore = network.NumberOfEdges;
					ExecuteAction(pipe, execution_result);
					removed |= network.NumberOfEdges != pipesBefore;
				}
			}

			if (!m_PreviewMode)
				dataMan.RefreshDictionary();
			OperationComplete(true);
		}

		/// <summary>
		/// Removes the non-dominant pipe of ActionID and its parallel partner.
		/// </summary>
		public override unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result)
		{
			int partner = FindParallelPartner(ActionID);
			if (partner == 0)
				return;

			int dominant_pipe, non_dominant_pipe;
			GetDominantPipe(ActionID, partner, m_dominant_pipe_criteria, &dominant_pipe, &non_dominant_pipe);

			if (m_use_equivalent_pipes)
			{
				CPipeData dominant, other;
				GetPipeComparisonDataByID(dominant_pipe, non_dominant_pipe, &dominant, &other);
				double diameter = GetParallelEquivalentDiameter(&dominant, &other);
				if (diameter > 0 && Math.Abs(diameter - dominant.Diameter) > 0.000001)
				{
					if (!m_PreviewMode)
						dataMan.PipeBroker().SetPipeDiameter(dominant_pipe, diameter);
					dominant.Diameter = diameter;
					m_pPropertyCache->AddPipe(dominant_pipe, &dominant);
					execution_result->AddUpdatedPipe(dominant_pipe);
				}
			}

			if (!m_PreviewMode)
				dataMan.AddParallelPipeMergeGISIDs(dominant_pipe, non_dominant_pipe);
			DeletePipe(non_dominant_pipe, execution_result);
			m_CandidateList->erase(non_dominant_pipe);
		}

		/// <summary>
		/// Another candidate pipe joining the same two nodes (either way round) within the
		/// operation's tolerances, 0 where there is none.
		/// </summary>
		private unsafe int FindParallelPartner(int pipe)
		{
			int start, stop;
			GetEdgeVertices(pipe, &start, &stop);
			foreach (int other in GetAdjacentEdgeIDs(start))
			{
				if (other == pipe)
					continue;
				int otherStart, otherStop;
				GetEdgeVertices(other, &otherStart, &otherStop);
				if ((otherStart == start ? otherStop : otherStart) != stop)
					continue;
				if (!m_pCandidateElementManager.IsPipeCandidate(other))
					continue;
				CPipeData one, two;
				if (!GetPipeComparisonDataByID(pipe, other, &one, &two))
					continue;
				if (ComparePipeTolerances(&one, &two))
					return other;
			}
			return 0;
		}

		/// <summary>
		/// The diameter at which the dominant pipe, over its own length, carries the flow of both
		/// pipes at the same head loss: Hazen-Williams (Q ~ C D^2.63 L^-0.54) where the friction
		/// method is Hazen-Williams, else Darcy-Weisbach at equal friction factors
		/// (Q ~ D^2.5 L^-0.5).
		/// </summary>
		private unsafe double GetParallelEquivalentDiameter(CPipeData* dominant, CPipeData* other)
		{
			if (dominant->Length <= 0 || other->Length <= 0)
				return 0;
			if (dataMan.GetRoughnessType() == 1 && dominant->Roughness > 0 && other->Roughness > 0)
			{
				double sum = Math.Pow(dominant->Diameter, 2.63)
					+ (other->Roughness / dominant->Roughness) * Math.Pow(other->Diameter, 2.63) * Math.Pow(dominant->Length / other->Length, 0.54);
				return Math.Pow(sum, 1.0 / 2.63);
			}
			double total = Math.Pow(dominant->Diameter, 2.5)
				+ Math.Pow(other->Diameter, 2.5) * Math.Pow(dominant->Length / other->Length, 0.5);
			return Math.Pow(total, 1.0 / 2.5);
		}
	}
}
