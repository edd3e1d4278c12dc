// The rest of CToleranceBasedWorker: loading pipe and junction data and comparing it against the
// operation's tolerances.
using System;
using NativeStandard;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public abstract partial class CToleranceBasedWorker
	{
		/// <summary>
		/// Tolerance attributes of pipes. Diameter and roughness take the pipe attribute codes
		/// that the dominant pipe criteria leave free (2 and 5).
		/// </summary>
		public const int PipeDiameterTolerance = 2;
		public const int PipeRoughnessTolerance = 5;
		/// <summary>
		/// Tolerance attributes of junctions.
		/// </summary>
		public const int NodeElevationTolerance = 100;
		public const int NodeDemandTolerance = 101;

		/// <summary>
		/// Counts the pipe and node tolerances the operation sets.
		/// </summary>
		protected unsafe void GetToleranceStatistics()
		{
			m_pToleranceBasedOperation = (CToleranceBasedOperation*)m_pOperation;
			m_PipeToleranceCount = 0;
			m_NodeToleranceCount = 0;
			double value;
			if (m_pToleranceBasedOperation->get_tolerance(PipeDiameterTolerance, &value)) m_PipeToleranceCount++;
			if (m_pToleranceBasedOperation->get_tolerance(PipeRoughnessTolerance, &value)) m_PipeToleranceCount++;
			if (m_pToleranceBasedOperation->get_tolerance(NodeElevationTolerance, &value)) m_NodeToleranceCount++;
			if (m_pToleranceBasedOperation->get_tolerance(NodeDemandTolerance, &value)) m_NodeToleranceCount++;
		}

		protected unsafe void GetPipeComparisonData(int pipeID, CPipeData* pipe)
		{
			PipeDataBroker broker = dataMan.PipeBroker();
			pipe->ID = pipeID;
			pipe->StartNodeID = broker.GetStartNodeId(pipeID);
			pipe->StopNodeID = broker.GetStopNodeId(pipeID);
			pipe->Diameter = broker.GetDiameter(pipeID);
			pipe->Length = broker.GetLength(pipeID);
			pipe->Roughness = broker.GetRoughness(pipeID);
			pipe->MinorLoss = broker.GetMinorLoss(pipeID);
			pipe->HasCheckValve = broker.GetHasCheckValve(pipeID);
			pipe->InstallationYear = broker.GetInstallationYear(pipeID);
		}

		protected unsafe void GetJunctionComparisonData(int nodeID, CJunctionData* junction)
		{
			junction->ID = nodeID;
			junction->Elevation = dataMan.JunctionBroker().GetElevation(nodeID);
			junction->BaseDemand = GetTotalBaseDemand(nodeID);
			junction->UnitDemand = GetTotalBaseUnitDemand(nodeID);
			junction->Emitter = GetEmitterCoefficient(nodeID);
		}

		/// <summary>
		/// True when the two junctions differ by no more than each tolerance the operation sets.
		/// </summary>
		protected unsafe bool CompareJunctionTolerances(CJunctionData* junction_one, CJunctionData* junction_two)
		{
			if (!Within(NodeElevationTolerance, junction_one->Elevation, junction_two->Elevation))
				return false;
			return Within(NodeDemandTolerance,
				junction_one->BaseDemand + junction_one->UnitDemand,
				junction_two->BaseDemand + junction_two->UnitDemand);
		}

		/// <summary>
		/// True when the two pipes differ by no more than each tolerance the operation sets.
		/// </summary>
		protected unsafe bool ComparePipeTolerances(CPipeData* pipe_one, CPipeData* pipe_two)
		{
			if (!Within(PipeDiameterTolerance, pipe_one->Diameter, pipe_two->Diameter))
				return false;
			return Within(PipeRoughnessTolerance, pipe_one->Roughness, pipe_two->Roughness);
		}

		/// <summary>
		/// An attribute the operation sets no tolerance for is not compared.
		/// </summary>
		private unsafe bool Within(int attribute, double value_one, double value_two)
		{
			double tolerance;
			if (!m_pToleranceBasedOperation->get_tolerance(attribute, &tolerance))
				return true;
			return Abs(value_one - value_two) <= tolerance + 0.000001;
		}

		/// <summary>
		/// Picks the dominant pipe of the pair by the criterion; on a tie the first pipe is
		/// dominant.
		/// </summary>
		protected unsafe void GetDominantPipe(int first_pipe, int second_pipe, EDominantPipeCriteria criteria,
			int* dominant_pipe, int* non_dominant_pipe)
		{
			CPipeData one, two;
			GetPipeComparisonDataByID(first_pipe, second_pipe, &one, &two);
			bool secondDominates;
			switch (criteria)
			{
				case EDominantPipeCriteria.MinimumLength:
					secondDominates = two.Length < one.Length;
					break;
				case EDominantPipeCriteria.MaximumLength:
				case EDominantPipeCriteria.LongestPipe:
					secondDominates = two.Length > one.Length;
					break;
				case EDominantPipeCriteria.MinimumDiameter:
					secondDominates = two.Diameter < one.Diameter;
					break;
				case EDominantPipeCriteria.MaximumDiameter:
				case EDominantPipeCriteria.LargestDiameter:
					secondDominates = two.Diameter > one.Diameter;
					break;
				case EDominantPipeCriteria.MinimumRoughness:
					secondDominates = two.Roughness < one.Roughness;
					break;
				case EDominantPipeCriteria.MaximumRoughness:
					secondDominates = two.Roughness > one.Roughness;
					break;
				default:
					throw new Exception("Dominant pipe criteria not supported");
			}
			*dominant_pipe = secondDominates ? second_pipe : first_pipe;
			*non_dominant_pipe = secondDominates ? first_pipe : second_pipe;
		}

		protected unsafe double GetTotalBaseDemand(int nodeID)
		{
			NativeDemandVector* demands = RetrieveDemands(nodeID);
			double total = 0;
			for (int i = 0; i < demands->size(); i++)
				total += demands->at(i).BaseFlow;
			return total;
		}

		protected unsafe double GetTotalBaseUnitDemand(int nodeID)
		{
			NativeUnitDemandVector* demands = RetrieveUnitDemands(nodeID);
			double total = 0;
			for (int i = 0; i < demands->size(); i++)
				total += demands->at(i).BaseFlow * demands->at(i).Count;
			return total;
		}
	}
}

namespace Syrofen.Water.Skeletonizer.Engine
{
	public abstract partial class CToleranceBasedWorker
	{
		/// <summary>
		/// What InitializeOperation does, for the workers whose direct base declares it
		/// abstract again (the series pipe merges), which cannot call it through base.
		/// </summary>
		protected unsafe void InitializeToleranceBasedOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation,
			CCandidateElementManager pCandidateElementManager, CDataBrokerManager dataMan,
			Syrofen.Network.HmiIdahoNetwork network, bool PreviewMode, CPropertyCache* pPropertyCache)
		{
			base.InitializeOperation(pProcessRunManager, pOperation, pCandidateElementManager,
				dataMan, network, PreviewMode, pPropertyCache);
			GetToleranceStatistics();
		}
	}
}
