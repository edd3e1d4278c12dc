/*
 * Spreads the flow measured at monitored nodes over the nodes that feed them. Run first has a
 * NearestNodeEngine attach flow-meter readings to nodes, then asks the subclass to parse the
 * network into branches. Only if both steps succeed does RunImpl walk upstream from each node that
 * has readings, stop at other metered nodes and collect their readings, and split what remains
 * evenly among tributary nodes found in the demand node layer. The Initialize methods must run
 * before Run: they configure the shared engine, which every member creates lazily on first use,
 * and fill the set of valid demand node IDs.
 */
namespace Syrofen.LoadBuilder.Calculations
{
	#region Using directives
	using System;
	using Syrofen.Support.Support;
	using Syrofen.Domain;
	using Syrofen.Calculations.Dynamic;
	using Syrofen.DWNetworkParserBuilder;
	using Syrofen.Support.User;
	using Syrofen.Support.Units;
	using System.Collections;
	#endregion
	
	public abstract class FlowMonitoringDistributionEngineBase : ILoadBuildEngineMethod, IDisposable
	{
		
		/// <summary>
		/// Every member that touches the engine creates it when it is null, so the Initialize calls
		/// and LengthUnitToUse can come in any order.
		/// </summary>
		protected NearestNodeEngine m_mpNearestNodeEngine;
		protected IDomainDataSet m_mpDomainDataSet = null;
		protected IMessageHandler m_mpUserNotification;
		protected IProgressIndicator m_mpProgressIndicator;
		protected bool m_runSuccessful;
		/// <summary>
		/// Keys are node IDs read from the demand node layer. Values are this instance and serve
		/// only as a presence marker, since DistributeFlow checks nothing but Contains.
		/// </summary>
		protected IHmIDToObjectDictionary m_validNodeIDs;
		
		/// <summary>
		/// Run continues only when this returns CorrectParsing. RunImpl treats lower node positions
		/// in a parsed branch as upstream of higher ones.
		/// </summary>
		protected abstract ParsingResultTypeEnum ParseNetwork(out IHFLDNetworkParser parser);
		
		#region ILoadBuildEngineMethod Members
		
		public virtual void InitializeUserNotifications(IMessageHandler pUserNotification, IProgressIndicator pProgressIndicator)
		{
			m_mpUserNotification = pUserNotification;
			m_mpProgressIndicator = pProgressIndicator;
			if (null == m_mpNearestNodeEngine)
			{
				this.m_mpNearestNodeEngine = new NearestNodeEngine();
			}
			// No progress indicator is passed to the engine, so only this class reports progress.
			m_mpNearestNodeEngine.InitializeUserNotifications(pUserNotification, null);
		}
		
		public void InitializeDemandNodeLayer(IDataLayer pDemandNode, string strNodeIDField)
		{        
			m_validNodeIDs = new HmIDToObjectHashtable(pDemandNode.FeatureCount);
			// Reset followed by a guarded do-while means an empty layer leaves the set empty
			// without reading any row.
			pDemandNode.Reset();
			if (pDemandNode.MoveNext())
			{
				do
				{
					int iNodeID = pDemandNode.GetInt32Value(strNodeIDField);
					m_validNodeIDs[iNodeID] = this;
				}
				while (pDemandNode.MoveNext());
			}
			if (null == m_mpNearestNodeEngine)
			{
				this.m_mpNearestNodeEngine = new NearestNodeEngine();
			}
			// The engine gets the same layer and ID field, so its node results use the same IDs
			// that DistributeFlow checks against m_validNodeIDs.
			m_mpNearestNodeEngine.InitializeDemandNodeLayer(pDemandNode, strNodeIDField);
		}
		
		
		public void InitializeFlowMeterLayer(IDataLayer pFlowMeter, string strUsageField, UnitConversionManager.UnitIndex unit)
		{
			if (null == m_mpNearestNodeEngine)
			{
				this.m_mpNearestNodeEngine = new NearestNodeEngine();
			}
			// The meter layer fills the engine's billing meter slot. Its usage field and unit
			// supply the readings the engine assigns to nodes, and null and String.Empty fill the
			// remaining slots.
			m_mpNearestNodeEngine.InitializeBillingMeterLayer(pFlowMeter, null, String.Empty, strUsageField, unit, false);
		}
		
		
		public void InitializeProject(IDomainDataSet pProject)
		{
			m_mpDomainDataSet = pProject;
		}
		
		
		public virtual void Run(LoadBuildResult pResult)
		{
			// Cleared first, so a failed nearest-node run or a bad parse leaves IsRunSuccessful
			// false, with no warning shown in either case.
			m_runSuccessful = false;
			// pResult must be a LoadBuildDemandResult. Any other type makes the as-cast return
			// null, and reading FlowUnit then throws.
			LoadBuildDemandResult pDemandResult = pResult as LoadBuildDemandResult;
			// The engine writes to a separate result with the same flow unit, so its per-meter
			// output never lands in the caller's result.
			LoadBuildDemandResult pNearestNodeResult = new LoadBuildDemandResult(pDemandResult.FlowUnit);
			
			if (null == m_mpNearestNodeEngine)
			{
				this.m_mpNearestNodeEngine = new NearestNodeEngine();
			}
			m_mpNearestNodeEngine.Run(pNearestNodeResult);
			
			IHFLDNetworkParser parser;
			if (null == m_mpNearestNodeEngine)
			{
				this.m_mpNearestNodeEngine = new NearestNodeEngine();
			}
			// Because of short-circuit evaluation, ParseNetwork is called only after the engine
			// reports success.
			if (m_mpNearestNodeEngine.IsRunSuccessful
						&& (ParseNetwork(out parser) == ParsingResultTypeEnum.CorrectParsing))
			{
				// first notify the user that we have started
				CalculationStarted();
				// RunImpl ends the progress task that CalculationStarted opens.
				RunImpl(pNearestNodeResult, parser, pDemandResult);
			}
		}
		
		public virtual Syrofen.Support.Units.LengthUnit LengthUnitToUse
		{
			get
			{
				if (null == m_mpNearestNodeEngine)
				{
					this.m_mpNearestNodeEngine = new NearestNodeEngine();
				}
				return m_mpNearestNodeEngine.LengthUnitToUse;
			}
			set
			{
				if (null == m_mpNearestNodeEngine)
				{
					this.m_mpNearestNodeEngine = new NearestNodeEngine();
				}
				m_mpNearestNodeEngine.LengthUnitToUse = value;
			}
		}
		
		public virtual bool IsRunSuccessful
		{
			get
			{
				return this.m_runSuccessful;
			}
		}
		#endregion
		
		
		
		
		protected void CalculationStarted()
		{
			m_runSuccessful = false;
			if (null != m_mpProgressIndicator)
			{
				// This opens a single task sized at 100 steps. RunImpl ends it without stepping
				// through it.
				m_mpProgressIndicator.AddTask("Computing...");
				m_mpProgressIndicator.IncrementTask();
				m_mpProgressIndicator.BeginTask(100);
			}
		}
		
		/// <summary>
		/// Closes progress and shows a warning. It does not touch m_runSuccessful, which
		/// CalculationStarted has already set to false.
		/// </summary>
		protected void CalculationFailed(string message)
		{
			if (null != m_mpProgressIndicator)
			{
				m_mpProgressIndicator.EndTask();
				m_mpProgressIndicator.Done();
			}
			IMessageHandler msuccessful = m_mpUserNotification;
			if (null != msuccessful)
			{
				msuccessful.ShowWarning(message);
			}
		}
		
		
		/// <summary>
		/// The success counterpart of CalculationFailed: it sets the flag and closes progress
		/// without showing a message.
		/// </summary>
		protected void CalculationFinished()
		{
			m_runSuccessful = true;
			if (null != m_mpProgressIndicator)
			{
				m_mpProgressIndicator.EndTask();
				m_mpProgressIndicator.Done();
			}
		}
		
		/// <summary>
		/// Really does the nearest node algorithm using the network parser object,
		/// the nearest node engine's result object and the calling object's result object.
		/// </summary>
		/// <param name="pNearestNodeResult">Output of the NearestNodeEngine.</param>
		/// <param name="pParser">An IFHNetworkParser representing data from domain and results from NearestNodeEngine.</param>
		/// <param name="pResult">This is the result intended for production (statistical demand calcuation). It will be filled.</param>
		protected void RunImpl(LoadBuildDemandResult pNearestNodeResult, IHFLDNetworkParser pParser, LoadBuildDemandResult pResult)
		{
			// build up what we need from the pNearestNodeResult, store it in a dictionary keyed on node id.
			IDictionary nodeIDsWithMetersToUpStreamFlow = GetNodeIDsWithMetersToUpStreamFlowDictionary(pNearestNodeResult);
			
			// build up what we need to walk the parser branches and loops quickly.
			IDictionary stopNodeIDToBranchIndices = GetStopNodeIDToBranchIndicesDictionary(pParser);
			// This map is passed in empty, so GetTributaryNodes finds no loop entries on this
			// path.
			IDictionary startNodeIDToLoopIndices = new Hashtable();
			
			// initialize the result
			pResult.InitializeDemandTypes(pNearestNodeResult.DemandTypes);
			// Order matters: demand types are set, Begin is called, DistributeFlow adds node
			// results, and only then do End and MakeRunSuccessful run.
			pResult.Begin();
			
			HmIDCollection tributaryNodes;
			for (int i = 0;(i < pNearestNodeResult.NodeResults.Length);i = (i + 1))
			{
				// This uses the same filter that built nodeIDsWithMetersToUpStreamFlow, so
				// DistributeFlow always finds a Pair for nodeID.
				if ((pNearestNodeResult.NodeResults[i].DemandResults.Length > 0))
				{
					tributaryNodes = new HmIDCollection();
					int nodeID = pNearestNodeResult.NodeResults[i].NodeID;
					// The monitored node counts as its own tributary, so it also gets a share if
					// it is in the demand node layer.
					tributaryNodes.Add(nodeID);
					GetTributaryNodes(nodeID, nodeID, nodeIDsWithMetersToUpStreamFlow, stopNodeIDToBranchIndices, startNodeIDToLoopIndices, pParser, tributaryNodes);
					DistributeFlow(nodeID, tributaryNodes, nodeIDsWithMetersToUpStreamFlow, pResult);
				}
			}
			
			// finialize pResult before calling makerunsuccessful or otherwise performance will really suffer on large data sets
			pResult.End();
			
			// make pResult run successful. This locks the result too.
			pResult.MakeRunSuccessful();
			
			// also make this called object's result run successful
			m_runSuccessful = true;
			
			// finish off the progress indicator
			if (null != m_mpProgressIndicator)
			{
				m_mpProgressIndicator.EndTask();
				m_mpProgressIndicator.Done();
			}
		}
		
		protected IDictionary GetNodeIDsWithMetersToUpStreamFlowDictionary(LoadBuildDemandResult pNearestNodeResult)
		{
			LoadBuildNodeResult loadBuildNodeResult;
			// Each Pair holds the node result in First. Second holds a map from demand type index
			// to the summed readings of metered nodes upstream, which AddNodesFromBranch fills
			// while walking.
			IDictionary nodeIDsWithMetersToUpStreamFlow = new Hashtable(pNearestNodeResult.NodeResults.Length);
			for (int m = 0;(m < pNearestNodeResult.NodeResults.Length);m = (m + 1))
			{
				loadBuildNodeResult = pNearestNodeResult.NodeResults[m];
				if ((loadBuildNodeResult.DemandResults.Length > 0))
				{
					nodeIDsWithMetersToUpStreamFlow[loadBuildNodeResult.NodeID] = new Pair(loadBuildNodeResult, new Hashtable());
				}
			}
			return nodeIDsWithMetersToUpStreamFlow;
		}
		
		protected IDictionary GetStopNodeIDToBranchIndicesDictionary(IHFLDNetworkParser pParser)
		{
			// Groups branch indices by the ID of their last node. For example, if branches 2 and 5
			// both end at node 40, the map gets 40 -> [2, 5].
			IDictionary stopNodeIDToBranchIndices = new Hashtable(pParser.NumberOfBranches);
			for (int n = 0;(n < pParser.NumberOfBranches);n = (n + 1))
			{
				IHBranch branch = pParser.GetBranch(n);
				int potentialStopNodeID = branch.GetNodeID((branch.NumberOfNodes - 1));
				if ((!(stopNodeIDToBranchIndices.Contains(potentialStopNodeID)) == true))
				{
					stopNodeIDToBranchIndices.Add(potentialStopNodeID, new HmIDCollection());
				}
				((HmIDCollection)(stopNodeIDToBranchIndices[potentialStopNodeID])).Add(n);
			}
			return stopNodeIDToBranchIndices;
		}
		
		/// <summary>
		/// Returns a new empty map.
		/// </summary>
		protected IDictionary GetStartNodeIDToLoopIndicesDictionary(IHFLDNetworkParser pParser)
		{
			IDictionary startNodeIDToLoopIndices = new Hashtable();
			return startNodeIDToLoopIndices;
		}
		
		/// <summary>
		/// Recursive: GetTributaryNodes and AddNodesFromBranch call each other one node at a time,
		/// moving to lower positions. The walk ends at the start of a branch or at a metered node.
		/// Example: for a branch [10, 11, 12] and nodeID 12, it visits 11, then 10, then tries
		/// position -1 and stops.
		/// </summary>
		protected void GetTributaryNodes(int currentMonitoredNodeID, int nodeID, IDictionary nodeIDsWithMetersToUpStreamFlow, IDictionary stopNodeIDToBranchIndices, IDictionary startNodeIDToLoopIndices, IHFLDNetworkParser pParser, HmIDCollection tributaryNodes)
		{
			HmIDCollection tributaryNodeIDs;
			IHBranch branch;
			// edge case for stop nodes lying on other branches:
			// check to see if the nodeID is contained in the keys of the HmIDCollection keys of stopNodeIDToBranchIndices.
			// if it is, then for each branch index in the value of stopNodeIDToBranchIndices...
			if (stopNodeIDToBranchIndices.Contains(nodeID))
			{
				tributaryNodeIDs = ((HmIDCollection)(stopNodeIDToBranchIndices[nodeID]));
				for (int q = 0;(q < tributaryNodeIDs.Count);q = (q + 1))
				{
					IHBranch branch2 = pParser.GetBranch(tributaryNodeIDs[q]);
					// NumberOfNodes - 2 is the node just before the stop node, which is nodeID
					// itself. The walk therefore continues up every branch that ends here.
					AddNodesFromBranch(currentMonitoredNodeID, branch2, (branch2.NumberOfNodes - 2), nodeIDsWithMetersToUpStreamFlow, stopNodeIDToBranchIndices, startNodeIDToLoopIndices, pParser, tributaryNodes);
				}
			}
			
			// edge case for loop nodes:
			// check to see if the nodeID is contained in the keys of the HmIDCollection keys of startNodeIDToLoopIndices.
			// if it is, then for each loops index in the value of startNodeIDToLoopIndices...
			if (startNodeIDToLoopIndices.Contains(nodeID))
			{
				HmIDCollection tributaryNodesIDsToLoop = ((HmIDCollection)(startNodeIDToLoopIndices[nodeID]));
				for (int r = 0;(r < tributaryNodesIDsToLoop.Count);r = (r + 1))
				{
					branch = pParser.GetLoop(tributaryNodesIDsToLoop[r]);
					if ((branch.NumberOfNodes > 2))
					{
						// Starts at position 1, skipping the loop's first node. Loops with two
						// nodes or fewer are skipped.
						AddNodesFromBranch(currentMonitoredNodeID, branch, 1, nodeIDsWithMetersToUpStreamFlow, stopNodeIDToBranchIndices, startNodeIDToLoopIndices, pParser, tributaryNodes);
					}
				}
			}
			
			// The branch number is treated as 1-based, which is why GetBranch is called with index
			// - 1.
			int index = pParser.GetBranchNumberOfNode(nodeID);
			if ((index <= pParser.NumberOfBranches))
			{
				branch = pParser.GetBranch((index - 1));
				for (int i = 0;(i < branch.NumberOfNodes);i = (i + 1))
				{
					if ((branch.GetNodeID(i) == nodeID))
					{
						// i - 1 is the node just upstream of nodeID. If nodeID is first in the
						// branch this gives -1, and AddNodesFromBranch does nothing.
						AddNodesFromBranch(currentMonitoredNodeID, branch, (i - 1), nodeIDsWithMetersToUpStreamFlow, stopNodeIDToBranchIndices, startNodeIDToLoopIndices, pParser, tributaryNodes);
						break;
					}
				}
			}
		}
		
		protected void AddNodesFromBranch(int currentMonitoredNodeID, IHBranch pBranch, int startNodeIndex, IDictionary nodeIDsWithMetersToUpStreamFlow, IDictionary stopNodeIDToBranchIndices, IDictionary startNodeIDToLoopIndices, IHFLDNetworkParser pParser, HmIDCollection tributaryNodes)
		{
			// An index outside the branch ends this line of the walk.
			if (((startNodeIndex >= 0)
						&& (startNodeIndex < pBranch.NumberOfNodes)))
			{
				int nodeID = pBranch.GetNodeID(startNodeIndex);
				if (!(nodeIDsWithMetersToUpStreamFlow.Contains(nodeID)))
				{
					// this node is just a pipe node with no demand,
					// or it does have demand but wasn't close enough to be blamed for the flow we're monitoring. Either way,
					// add it to the tributary nodes...
					tributaryNodes.Add(nodeID);
					GetTributaryNodes(currentMonitoredNodeID, nodeID, nodeIDsWithMetersToUpStreamFlow, stopNodeIDToBranchIndices, startNodeIDToLoopIndices, pParser, tributaryNodes);
				}
				else {
					// figure out what to do with this and all the rest from here on up.
					Pair pair = ((Pair)(nodeIDsWithMetersToUpStreamFlow[nodeID]));
					LoadBuildNodeResult nodeResult = ((LoadBuildNodeResult)(pair.First));
					IDictionary demandTypeIndexToTotalDemandFlow = ((IDictionary)(pair.Second));
					
					Pair pair2 = ((Pair)(nodeIDsWithMetersToUpStreamFlow[currentMonitoredNodeID]));
					LoadBuildNodeResult currentNodeResult = ((LoadBuildNodeResult)(pair2.First));
					IDictionary currentdemandTypeIndexToTotalDemandFlow = ((IDictionary)(pair2.Second));
					
					if ((nodeResult.DemandResults.Length > 0))
					{
						for (int i = 0;(i < nodeResult.DemandResults.Length);i = (i + 1))
						{
							int demandTypeIndex = nodeResult.DemandResults[i].DemandTypeIndex;
							if (!(currentdemandTypeIndexToTotalDemandFlow.Contains(demandTypeIndex)))
							{
								currentdemandTypeIndexToTotalDemandFlow.Add(demandTypeIndex, ((double)(0)));
							}
							double currentTotalDemand = ((double)(currentdemandTypeIndexToTotalDemandFlow[demandTypeIndex]));
							currentTotalDemand = (nodeResult.DemandResults[i].Demand + currentTotalDemand);
							currentdemandTypeIndexToTotalDemandFlow[demandTypeIndex] = currentTotalDemand;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Same lazy creation as the other members, exposed to subclasses.
		/// </summary>
		protected NearestNodeEngine NearestNodeInstance
		{
			get
			{
				if (null == m_mpNearestNodeEngine)
				{
					this.m_mpNearestNodeEngine = new NearestNodeEngine();
				}
				return m_mpNearestNodeEngine;
			}
		}
		
		protected void DistributeFlow(int nodeID, HmIDCollection tributaryNodes, IDictionary nodeIDsWithMetersToUpStreamFlow, LoadBuildDemandResult pResult)
		{
			// Only tributary nodes that appear in the demand node layer receive a share. Pipe
			// nodes outside that layer are dropped here.
			HmIDCollection validTributaryNodes = new HmIDCollection(tributaryNodes.Count);
			for (int h = 0;(h < tributaryNodes.Count);h = (h + 1))
			{
				int tributaryNodeID = tributaryNodes[h];
				if ((m_validNodeIDs.Contains(tributaryNodeID) == true))
				{
					validTributaryNodes.Add(tributaryNodeID);
				}
			}
			
			Pair pair = ((Pair)(nodeIDsWithMetersToUpStreamFlow[nodeID]));
			LoadBuildNodeResult nodeResult = ((LoadBuildNodeResult)(pair.First));
			IDictionary demandTypeIndexToTotalDemandFlow = ((IDictionary)(pair.Second));
			double[] dividedFlowAmount = new double[nodeResult.DemandResults.Length];
			int[] demandTypeIndices = new int[nodeResult.DemandResults.Length];
			for (int i = 0;(i < nodeResult.DemandResults.Length);i = (i + 1))
			{
				double flowAmountToDivide = nodeResult.DemandResults[i].Demand;
				int demandTypeIndex = nodeResult.DemandResults[i].DemandTypeIndex;
				object demandTypeIndexObject = demandTypeIndex;
				if ((demandTypeIndexToTotalDemandFlow.Contains(demandTypeIndexObject) == true))
				{
					double totalFlowToMinus = ((double)(demandTypeIndexToTotalDemandFlow[demandTypeIndexObject]));
					flowAmountToDivide = (flowAmountToDivide - totalFlowToMinus);
				}
				// Example: a reading of 100 for type 0, with 30 already metered upstream, spread
				// over 7 valid nodes gives 10 each. With no valid nodes the double division does
				// not throw, and the loop below adds nothing.
				double divideFlowAmount = (flowAmountToDivide / validTributaryNodes.Count);
				dividedFlowAmount[i] = divideFlowAmount;
				demandTypeIndices[i] = demandTypeIndex;
			}
			// Each valid node gets one node result with one pair per demand type. A node ID listed
			// twice in the tributaries gets two results.
			for (int j = 0;(j < validTributaryNodes.Count);j = (j + 1))
			{
				// for each tributary node, make a new load build node result and append to pResult
				int currentNodeID = validTributaryNodes[j];
				int resultsCount = dividedFlowAmount.Length;
				LoadBuildDemandResultPair[] newPairs = new LoadBuildDemandResultPair[resultsCount];
				for (int n = 0;(n < resultsCount);n = (n + 1))
				{
					newPairs[n] = new LoadBuildDemandResultPair(dividedFlowAmount[n], demandTypeIndices[n], currentNodeID, pResult);
				}
				pResult.AddNodeResult(new LoadBuildNodeResult(currentNodeID, newPairs, pResult));
			}
		}
		
		#region IDisposable Members
		
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (null == m_mpNearestNodeEngine)
				{
					this.m_mpNearestNodeEngine = new NearestNodeEngine();
				}
				((IDisposable)(m_mpNearestNodeEngine)).Dispose();
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			// Dispose(true) has already disposed the engine, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
