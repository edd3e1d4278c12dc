using System;
using NativeStandard;
using Syrofen.Network;
using Syrofen.Network.Algorithm;

namespace Syrofen.Water.Skeletonizer.Engine
{
	/**
	 * CWORKER: is here to act as a natural aggregate of all the data brokers
	 * that the Skeletonizer will use to seek some result
	 * Leveraging off of an OOP design principle: 
	 * 'encapsulate what varies' here we can abstract from where we get some data from.
	 */
	public abstract partial class CWorker
	{
		// In Preview Mode, any operation performed on the network does not result in any 
		// permanent change; Reset must be called after each operation to reset 
		// the network to the prior state 

		public unsafe CWorker()
		{
			// A new worker starts with its operation marked incomplete and its own action manager.
			m_OperationComplete = false;
			actionMan = CActionManager.Create();
		}

		//======================= virtual functions ==========================

		public abstract void Run();
		/// <summary>
		/// Each concrete worker runs one action and reports through the result pointer supplied by
		/// the caller.
		/// </summary>
		public abstract unsafe void ExecuteAction(int ActionID, EXECUTION_RESULT* execution_result);

		/**
		 * INITIALIZEOPERATION: ensures that the pointers are initialize for the worker to be ready to work
		 */
		public virtual unsafe void InitializeOperation(CSkeProcessRunManager pProcessRunManager, COperation* pOperation,
			CCandidateElementManager pCandidateElementManager, CDataBrokerManager dataMan, 
			HmiIdahoNetwork network, bool PreviewMode, CPropertyCache* pPropertyCache)
		{
			// Check Pointers
			if(pCandidateElementManager==null) 
			{
				// Only the candidate manager and operation are checked; the data manager, network
				// and property cache are stored even when null.
				throw new Exception("Invalid CCandidateElementManager pointer.");
			}

			if(pOperation == null) 
			{
				throw new Exception("Invalid COperation pointer.");
			}

			m_pCandidateElementManager				 = pCandidateElementManager;
			m_pOperation							 = pOperation;
			// The cache is used in Preview Mode as well, so it carries changes that the data set
			// never receives.
			m_pPropertyCache						 = pPropertyCache;		// implicit

			m_PreviewMode	= PreviewMode;

			this.dataMan = dataMan;
			this.network = network;

			m_pProcessRunManager = pProcessRunManager;

			// Algorithms
			linkLoopSearch = new HmiLinkLoopSearch(network);
		}

		protected void OperationComplete(bool newValue) 
		{m_OperationComplete = newValue;}
		public bool OperationComplete() 
		{return m_OperationComplete;}

		/// <summary>
		/// Gets the total number of pipes in the network.
		/// </summary>
		/// <returns></returns>
		protected int PipeCount() 
		{
			return dataMan.GetPipeIdIsActiveDictionary().Count;
		}

		protected bool FindPipe(int PipeID)
		{
			return dataMan.PipeBroker().Contains(PipeID);
		}

		/// <summary>
		/// Builds the note text for a pipe made by merging two pipes. Each pipe contributes either
		/// its earlier merge list, when its notes already start with the prefix, or its own "label
		/// [id]". For pipes P1 (id 5) and P2 (id 9) with plain notes, dominant 5 and non-dominant 9
		/// give "Pipe created by Skelebrator by merging pipes: P1 [5], P2 [9], ".
		/// </summary>
		protected string CreateNewPipeLabel(int dominantPipeID, int nonDominantPipeID)
		{
			string childLabel = dataMan.PipeBroker().GetLabel(dominantPipeID);
			string childNotes = dataMan.PipeBroker().GetNotes(dominantPipeID);
			string spliceLabel = dataMan.PipeBroker().GetLabel(nonDominantPipeID);
			string spliceNotes = dataMan.PipeBroker().GetNotes(nonDominantPipeID);

			string firstNoteItem = "Pipe created by Skelebrator by merging pipes: ";
		
			// The prefix test is what lets repeated merges build one combined list; a change to
			// firstNoteItem stops older merged pipes from being recognised.
			bool childWasMergedBefore = childNotes.StartsWith(firstNoteItem);
			bool spliceWasMergedBefore = spliceNotes.StartsWith(firstNoteItem);

			string returnValue;

			if(childWasMergedBefore)
			{
				if(spliceWasMergedBefore)
				{
					returnValue = firstNoteItem + childNotes.Substring(firstNoteItem.Length) + ", " + spliceNotes.Substring(firstNoteItem.Length);
				}
				else
				{ 
					// When only the dominant pipe was merged before, the other pipe's label goes
					// first, followed by the dominant pipe's earlier list.
					string num = nonDominantPipeID.ToString();
					returnValue = firstNoteItem + spliceLabel + " [" + num + "], " + childNotes.Substring(firstNoteItem.Length);
				}
			}
			else if(spliceWasMergedBefore)
			{
				string num = dominantPipeID.ToString();
				returnValue = firstNoteItem + childLabel + " [" + num + "], " + spliceNotes.Substring(firstNoteItem.Length);
			}
			else
			{
				string num1 = nonDominantPipeID.ToString();
				string num2 = dominantPipeID.ToString();
				returnValue = firstNoteItem + childLabel + " [" + num2 + "], " + spliceLabel + " [" + num1 + "], ";
			}

			return returnValue;
		}

		// Vertices are junctions, hydrant and protected elements along pipes
		// Vertices don't have demands.  They do have x and y coordinates
		private bool MoveToFirstVertice(int PipeID)
		{
			return false;
		}

		private bool MoveToNextVertice()
		{
			return false;
		}


		private bool DeleteCurrentVertice()
		{
			return false;
		}

		private unsafe void GetCurrentVertice(VERTICE* vertice)
		{
		}

		private void UpdateVertices()
		{
		}

		private unsafe void AddNewVertice(VERTICE* vertice)
		{
		}
		/// <summary>
		///  Junction (Nodes) Manipulation Functions
		/// </summary>
		protected bool FindJunction(int JunctionID)
		{
			// if m_PreviewMode==TRUE then do not allow the cache since  
			// the junctions may have been altered in-memory
			return dataMan.GetJunctionIdIsActiveDictionary().Contains(JunctionID);
		}

		// target node gets sources emitter coefficient
		// junctions identifier 
		protected unsafe void SetEmitterCoefficient(int  junctionID, double value)
		{
			// This option is provided for pre-checking operations; no network 
			// manipulation is desired in Preview Mode
			if(m_PreviewMode == false)
				dataMan.JunctionBroker().SetEmitterCoefficient(junctionID, value);

			m_pPropertyCache->AddEmitter(junctionID, value);

		}

		/**
		 * Will take the source node's emitter and convert the given 
		 * proportion of the emitter to the target node's emitter then remove
		 * the emitter from the source node
		 */
		protected bool MoveEmitterCoefficient(int SourceNodeID, int TargetNodeID, 
			double Proportion)
		{
			// A zero or negative proportion moves nothing, and values above 1 are capped at 1.
			if(Proportion <= 0)
				return false;
			else if(Proportion > 1)
				Proportion = 1;

			double sourceValue = GetEmitterCoefficient(SourceNodeID);
			double targetValue = GetEmitterCoefficient(TargetNodeID);

			// adding 0 to the targetValue was to copy into a non-primative type value
			if(sourceValue>(-0.000001+0)&&sourceValue<(0.000001+0))
				return false;  // Demand is no change.

			// span the emitter along
			SetEmitterCoefficient(TargetNodeID, 
				targetValue+sourceValue*Proportion);

			// The branchRemovalWorker class will take care of removing it later
			return true;
		}

		private void DeleteAllDemands(int JunctionID)
		{
			if(dataMan.GetJunctionIdIsActiveDictionary().Contains(JunctionID) == false) {
				throw new Exception("Cannot delete demands " +
					"for specified junction.");
			}

		}

		protected unsafe void AddNewDemand(DEMAND* demand, double Proportion)
		{

		}

		/// <summary>
		/// Looks in the property cache first; on a miss the vector comes from the node broker and
		/// is cached, so later reads return the cached copy, including in Preview Mode.
		/// </summary>
		public unsafe NativeDemandVector* RetrieveDemands(int SourceNodeID)
		{
			// This fresh vector is replaced by the broker's vector on a cache miss.
			NativeDemandVector* DemandVector = NativeDemandVector.Create();
			DemandVector->clear();
			if(!m_pPropertyCache->GetNodeDemand(SourceNodeID, DemandVector))
			{
				// not cached, so get it from the data broker
				DemandVector = dataMan.NodeBroker().GetDemandVector(SourceNodeID);
				m_pPropertyCache->AddNodeDemand(SourceNodeID, DemandVector);
			}

			return DemandVector;
		}

		public unsafe NativeUnitDemandVector* RetrieveUnitDemands(int SourceNodeID)
		{
			NativeUnitDemandVector* ReturnUnitElements = NativeUnitDemandVector.Create();
			ReturnUnitElements->clear();
			if(!m_pPropertyCache->GetNodeUnitDemand(SourceNodeID, ReturnUnitElements))
			{
				// not cached, so get it from the data broker
				ReturnUnitElements = dataMan.NodeBroker().GetUnitDemandVector(SourceNodeID);

				// update the cache with this node's information, so it will be used later
				m_pPropertyCache->AddNodeUnitDemand(SourceNodeID, ReturnUnitElements);
			}
		
			return ReturnUnitElements;
		}

		public unsafe NativeCustomerMeterVector* RetrieveCustomerMeters(int SourceNodeID)
		{
			NativeCustomerMeterVector* returnCustomerMeters = NativeCustomerMeterVector.Create();
			returnCustomerMeters->clear();

			if(!m_pPropertyCache->GetNodeCustomerMeters(SourceNodeID, returnCustomerMeters))
			{
				// not cached, so get it from the data broker
				returnCustomerMeters = dataMan.NodeBroker().GetCustomerMeterVector(SourceNodeID);
			
				m_pPropertyCache->AddNodeCustomerMeters(SourceNodeID, returnCustomerMeters);
			}

			return returnCustomerMeters;
		}

		///////////////////////////////////////////////////////////////////////////
		//  Valves Manipulation Functions
		///////////////////////////////////////////////////////////////////////////
		protected int GetValveStatus(int ValveID)
		{
			// Every valve status is read through the TCV broker, whatever the valve's type.
			return dataMan.TCVBroker().GetValveSetting(ValveID);
		}

		///////////////////////////////////////////////////////////////////////////
		//   Network - get vertice and pipe Functions
		//
		//   Comments: Similar to graph theory whereby EDGES of the graph connect
		//             VERTICES.  
		//
		//             Here Pipes are similar to EDGES, and Nodes are similar to VERTICES.
		//
		//             Unlike graph theory, Pipes always have exactly two distinct 
		//             nodes on either side - makes life a little easier
		//
		///////////////////////////////////////////////////////////////////////////

		protected unsafe void GetEdgeVertices(int EdgeID, int* UpVerticeID, int* DownVerticeID )
		{
			*UpVerticeID = network.GetEdgeStartId(EdgeID);
			*DownVerticeID = network.GetEdgeStopId(EdgeID);

		}

		/** 
		 * Returns the total number of pipes connected to a given node.
		 * For use by other Functions.
		 */
		protected unsafe void GetAdjacentEdgeCount(int VerticeID, int* Count)
		{
			*Count = network.GetAllEdgeCountOfVertex(VerticeID);

		}

		/** 
		 * Returns the pipe (edge) id of the ith edge connected to a given node (vertice)
		 * For use by other Functions.
		 */
		protected int GetAdjacentEdgeID(int VerticeID, int Index)
		{
			// Index must be below GetAdjacentEdgeCount for the same vertex.
			return network.GetAllEdgesOfVertex(VerticeID)[Index];
		}
		///////////////////////////////////////////////////////////////////////////
		//   Actual Graph Search and Relational Functions
		///////////////////////////////////////////////////////////////////////////

		/** 
		 * MoveToStartNode and MoveToNextNode are pema functions - see pema for more documentation
		 */
		protected int MoveToStartNode()
		{
			return 0;
		}
		protected int MoveToNextNode()
		{
			return 0;
		}

		/**
		 * MoveToFirstPipe and MoveToNextPipe are pema functions - see pema for more documentation
		 */
		protected int MoveToFirstPipe()
		{
			return 0;
		}
		protected int MoveToNextPipe()
		{
			return 0;
		}

		/**
		 * Checks to see if deleting a pipe will separate the network into disjoint
		 */
		protected bool IsPipeDisconnecting(int PipeID, int BFSDepth)
		{
			// BFSDepth limits how far the search looks for another path around the pipe.
			return linkLoopSearch.IsEdgeDisconnecting(PipeID, BFSDepth);
		}

		/**
		 * ADDVERTICE: Call to an inherited function - to add a vertice (node) back into
		 * the network
		 */
		private void AddVertice(int VerticeID)
		{
			network.AddVertex(VerticeID, HmiIdahoNetwork.JUNCTION, true);
		}
		/**
		 * ADDEDGE: Call to an inherited function - to add a pipe (edge) back into the 
		 * network
		 */
		private void AddEdge(int PipeID, int StartID, int StopID)
		{
			network.AddEdge(PipeID, StartID, StopID, HmiIdahoNetwork.PIPE, true);
		}
		/**
		 * REMOVEVERTICE: Call to an inherited function - to remove the vertice (node) 
		 * from the network
		 */
		private void RemoveVertice(int VerticeID)
		{
			network.DeleteVertex(VerticeID);
		}
		/**
		 * REMOVEEDGE: Call to an inherited function - to remove the Edge (pipe) from the 
		 * network
		 */
		private void RemoveEdge(int EdgeID)
		{
			network.DeleteEdge(EdgeID);
		}

		/**
		 * ADDISOLATIONVALVE: (used in ISOLATIONVALVEFINDER) Call to an inherited function - 
		 * to add a isolation valve to the network
		 */
		private void AddIsolationValve(int IsoID)
		{
			// Isolation valves go into the network as junction vertices.
			network.AddVertex(IsoID, HmiIdahoNetwork.JUNCTION, true);
		}

		//=================

		protected CSkeProcessRunManager m_pProcessRunManager;
		protected CCandidateElementManager m_pCandidateElementManager;
		protected unsafe COperation			*m_pOperation;
		protected unsafe CPropertyCache		*m_pPropertyCache;  // implicit

		protected bool m_PreviewMode;

		protected CDataBrokerManager dataMan;
		protected HmiIdahoNetwork network;
		private unsafe CActionManager* actionMan;

		private bool m_OperationComplete;
		private HmiLinkLoopSearch linkLoopSearch;

	}
}
