// The rest of the workers' shared logic, the calls the managed half makes into its native half:
// node types, emitters, demands, and the removal and addition of pipes and nodes in both the data
// set and the in-memory network.
using System.Collections.Generic;
using NativeStandard;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public abstract partial class CWorker
	{
		/// <summary>
		/// The node kind the workers switch on: 0 junction, 1 reservoir, 2 pump, 3 tank, 4 other
		/// control valve (FCV, PRV, PSV), 5 TCV, 6 PBV, 7 GPV, 8 hydrant, 9 check valve, 10 any
		/// other element.
		/// </summary>
		protected int GetNodeType(int nodeID)
		{
			switch (dataMan.GetDomainElementTypeId(nodeID))
			{
				case 55: return 0;
				case 56: return 1;
				case 68:
				case 72: return 2;
				case 52: return 3;
				case 60:
				case 63:
				case 64:
				case 65: return 4;
				case 61: return 5;
				case 66: return 6;
				case 62: return 7;
				case 54: return 8;
				case 309: return 9;
				default: return 10;
			}
		}

		/// <summary>
		/// Junctions, tanks and hydrants carry demands; loads may move only to them.
		/// </summary>
		protected bool IsDemandNode(int nodeID)
		{
			int nodeType = GetNodeType(nodeID);
			return nodeType == 0 || nodeType == 3 || nodeType == 8;
		}

		/// <summary>
		/// The cached emitter coefficient where one is cached, else the data set's.
		/// </summary>
		protected unsafe double GetEmitterCoefficient(int junctionID)
		{
			double value;
			if (m_pPropertyCache->GetEmitter(junctionID, &value))
				return value;
			value = GetNodeType(junctionID) == 8
				? 0.0
				: dataMan.JunctionBroker().GetEmitterCoefficient(junctionID);
			m_pPropertyCache->AddEmitter(junctionID, value);
			return value;
		}

		/// <summary>
		/// Adds the given proportion of the source node's demands and unit demands to the target
		/// node (in the data set outside Preview Mode, and in the cache).
		/// </summary>
		protected unsafe void MoveDemands(int sourceNodeID, int targetNodeID, double proportion)
		{
			if (proportion <= 0)
				return;
			NativeDemandVector* source = RetrieveDemands(sourceNodeID);
			NativeDemandVector* target = RetrieveDemands(targetNodeID);
			for (int i = 0; i < source->size(); i++)
			{
				DEMAND demand = source->at(i);
				demand.BaseFlow *= proportion;
				if (!m_PreviewMode)
					dataMan.NodeBroker().AddDemand(targetNodeID, demand.BaseFlow, demand.PatternID);
				target->push_back(demand);
			}
			m_pPropertyCache->AddNodeDemand(targetNodeID, target);

			NativeUnitDemandVector* sourceUnits = RetrieveUnitDemands(sourceNodeID);
			NativeUnitDemandVector* targetUnits = RetrieveUnitDemands(targetNodeID);
			for (int i = 0; i < sourceUnits->size(); i++)
			{
				DEMAND demand = sourceUnits->at(i);
				demand.Count *= proportion;
				if (!m_PreviewMode)
					dataMan.NodeBroker().AddUnitDemand(targetNodeID, demand.PatternID, demand.Count);
				targetUnits->push_back(demand);
			}
			m_pPropertyCache->AddNodeUnitDemand(targetNodeID, targetUnits);
		}

		/// <summary>
		/// Deletes a pipe from the data set (outside Preview Mode) and from the network, and
		/// records it.
		/// </summary>
		protected unsafe void DeletePipe(int pipeID, EXECUTION_RESULT* execution_result)
		{
			if (!m_PreviewMode)
				dataMan.PipeBroker().DeletePipe(pipeID);
			RemoveEdge(pipeID);
			m_pPropertyCache->RemovePipe(pipeID);
			execution_result->AddDeletedPipe(pipeID);
		}

		/// <summary>
		/// Deletes a junction, hydrant or TCV, PBV or GPV valve from the data set (outside Preview Mode) and from the
		/// network, and records it.
		/// </summary>
		protected unsafe void DeleteNode(int nodeID, EXECUTION_RESULT* execution_result)
		{
			int nodeType = GetNodeType(nodeID);
			if (!m_PreviewMode)
			{
				switch (nodeType)
				{
					case 5:
						dataMan.TCVBroker().DeleteValve(nodeID);
						break;
					case 6:
						dataMan.PBVBroker().DeleteValve(nodeID);
						break;
					case 7:
						dataMan.GPVBroker().DeleteValve(nodeID);
						break;
					case 8:
						dataMan.HydrantBroker().DeleteHydrant(nodeID);
						break;
					default:
						dataMan.JunctionBroker().DeleteJunction(nodeID);
						break;
				}
				if (nodeType >= 5 && nodeType <= 7)
					dataMan.DeleteValveGISID(nodeID);
			}
			RemoveVertice(nodeID);
			m_pPropertyCache->RemoveNode(nodeID);
			if (nodeType >= 5 && nodeType <= 7)
				execution_result->AddDeletedValve(nodeType, nodeID);
			else
				execution_result->AddDeletedNode(nodeID);
		}

		/// <summary>
		/// Adds a pipe made by an action to the network, and records it.
		/// </summary>
		protected unsafe void AddNewPipe(int pipeID, int startNodeID, int stopNodeID, EXECUTION_RESULT* execution_result)
		{
			AddEdge(pipeID, startNodeID, stopNodeID);
			execution_result->AddCreatedPipe(pipeID);
		}

		/// <summary>
		/// The ids of the pipes at a node, copied.
		/// </summary>
		protected int[] GetAdjacentEdgeIDs(int VerticeID)
		{
			List<int> ids = new List<int>();
			foreach (int id in network.GetAllEdgesOfVertex(VerticeID))
				ids.Add(id);
			return ids.ToArray();
		}
	}
}
