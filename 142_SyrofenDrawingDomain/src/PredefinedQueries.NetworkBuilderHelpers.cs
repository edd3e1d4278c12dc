/*
 * Network query helpers for PredefinedQueries. Each query builds a graph from a
 * NetworkBuilderBase, or gets a search from an INetworkFactory, and runs a trace, path search or
 * subnetwork analysis. It then flattens the resulting node and pipe id collections into one
 * HmIDCollection, usually nodes first and pipes after, and returns a new empty collection instead
 * of null when nothing is found. GetPipeIdLengthList supplies pipe lengths as weights for the
 * weighted path searches, and GetPipeDischargeResults supplies active-scenario flow results for
 * the upstream and downstream traces; both drop ids whose HMIActiveTopologyIsActive flag is false.
 * The remaining helpers map shape categories to element type ids and test whether an element is a
 * link.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Collections;
using Syrofen.NetworkBuilder;
using Syrofen.NetworkBuilder.Water;

namespace Syrofen.Drawing.Domain
{
    public partial class PredefinedQueries : IPredefinedQueries
    {
        /// <summary>
        /// Element type ids used to pick domain element managers and active-topology flag fields.
        /// RegulatingValveElementTypeId is the node type the nearest-element search looks for, and
        /// CurveElementTypeId is the one type always left out of shape-category queries.
        /// </summary>
        private const int GenericPipeElementTypeId = 21;
        private const int RegulatingValveElementTypeId = 25;
        private const int IdahoPipeElementTypeId = 69;
        private const int CurveElementTypeId = 70;
        private const int GasPipeElementTypeId = 603;
        /// <summary>
        /// Passed as the data type when the HMIActiveTopologyIsActive flag field is looked up; the
        /// values of that field are later cast to bool.
        /// </summary>
        private const int BooleanFieldDataType = 3;
        /// <summary>
        /// Set as the working unit of the pipe flow result fields before their values are read, so
        /// the gas and non-gas branches both return flows in this one unit.
        /// </summary>
        private const UnitConversionManager.UnitIndex PipeFlowUnitIndex = (UnitConversionManager.UnitIndex)27;
        /// <summary>
        /// Compared with IDomainElementType.DomainElementShapeType(): LineShapeType marks link
        /// types and PolygonShapeType marks polygon types, while PointShapeType, NoneShapeType and
        /// OtherShapeType are all counted as nodes.
        /// </summary>
        private const DomainElementShapeType PointShapeType = 0;
        private const DomainElementShapeType LineShapeType = (DomainElementShapeType)1;
        private const DomainElementShapeType PolygonShapeType = (DomainElementShapeType)2;
        private const DomainElementShapeType NoneShapeType = (DomainElementShapeType)3;
        private const DomainElementShapeType OtherShapeType = (DomainElementShapeType)4;

        /// <summary>
        /// Builds a fresh network, runs the pressure-without-gravity-receiver analysis on it, and
        /// returns the node ids it reports followed by the pipe ids; a null list from the analysis
        /// yields a new empty collection.
        /// </summary>
        private HmIDCollection GetFindPressureElementsWithoutGravityReceivingNodes(NetworkBuilderBase builder)
        {
            HmiNetwork network = builder.CreateNetwork();
            HmiZendadexSubNetworks findPipeNodesWithoutGravityReceiver = new HmiZendadexSubNetworks(network);

            // The analysis must run before its result properties are read, since they are filled
            // by this call.
            findPipeNodesWithoutGravityReceiver.FindPressureElementsWithoutGravityReceivingNodes();

            HmIDCollection nodeIds = findPipeNodesWithoutGravityReceiver.PressureNodesWithoutReceivingGravityNodes;
            HmIDCollection pipeIds = findPipeNodesWithoutGravityReceiver.PressurePipesWithoutReceivingGravityNodes;

            if (nodeIds == null || pipeIds == null)
            {
                return new HmIDCollection();
            }
            if (nodeIds.Count <= 0 || pipeIds.Count <= 0)
            {
                return new HmIDCollection();
            }
            // Created with the combined count; nodes are copied before pipes, so callers see all
            // node ids first.
            HmIDCollection mergedIds = new HmIDCollection(nodeIds.Count + pipeIds.Count);
            HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodeIds.GetEnumerator();
            while (nodesEnumerator.MoveNext())
            {
                mergedIds.Add(nodesEnumerator.Current);
            }
            HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipeIds.GetEnumerator();
            while (pipesEnumerator.MoveNext())
            {
                mergedIds.Add(pipesEnumerator.Current);
            }
            return mergedIds;
        }

        /// <summary>
        /// Traces upstream from downstreamElementId with whatever IUpstreamSearch the factory
        /// builds for this data set and builder, and returns upstream node ids followed by upstream
        /// pipe ids. Being virtual, a subclass can override it.
        /// </summary>
        protected virtual HmIDCollection GetFindTraceUpstream(IDomainDataSet domainDataSet, NetworkBuilderBase builder, INetworkFactory factory, int downstreamElementId)
        {
            IUpstreamSearch upstreamSearch = factory.NewUpstreamSearch(domainDataSet, builder);
            upstreamSearch.StartNode = downstreamElementId;

            // Only the across-subnetworks implementation has its failures converted: any exception
            // from Run becomes an ApplicationException carrying the localized NetworkError text.
            // Other implementations let their exceptions propagate unchanged.
            if (upstreamSearch is HmiZendadexUpstreamSearchAcrossSubnetworks)
            {
                try
                {
                    upstreamSearch.Run();
                }
                catch
                {
                    throw new ApplicationException(TextManager.Current["NetworkError"]);
                }
            }
            else
            {
                upstreamSearch.Run();
            }

            HmIDCollection nodes = upstreamSearch.UpstreamNodes;
            HmIDCollection pipes = upstreamSearch.UpstreamPipes;

            // Empty only when both lists are empty; a trace that finds only nodes or only pipes
            // still returns them.
            if (nodes.Count <= 0 && pipes.Count <= 0)
            {
                return new HmIDCollection();
            }

            HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count);
            HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
            while (nodesEnumerator.MoveNext())
            {
                mergedIds.Add(nodesEnumerator.Current);
            }
            HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
            while (pipesEnumerator.MoveNext())
            {
                mergedIds.Add(pipesEnumerator.Current);
            }
            return mergedIds;
        }
        /// <summary>
        /// Downstream counterpart of GetFindTraceUpstream: uses the factory's IDownstreamSearch
        /// starting at upstreamElementId, with the same exception conversion for the
        /// across-subnetworks type, and returns downstream node ids then pipe ids.
        /// </summary>
        protected virtual HmIDCollection GetFindTraceDownstream(IDomainDataSet domainDataSet, NetworkBuilderBase builder, INetworkFactory factory, int upstreamElementId)
        {
            IDownstreamSearch downstreamSearch = factory.NewDownstreamSearch(domainDataSet, builder);
            downstreamSearch.StartNode = upstreamElementId;

            if (downstreamSearch is HmiZendadexDownstreamSearchAcrossSubnetworks)
            {
                try
                {
                    downstreamSearch.Run();
                }
                catch
                {
                    throw new ApplicationException(TextManager.Current["NetworkError"]);
                }
            }
            else
            {
                downstreamSearch.Run();
            }

            HmIDCollection nodes = downstreamSearch.DownstreamNodes;
            HmIDCollection pipes = downstreamSearch.DownstreamPipes;

            if (nodes.Count <= 0 || pipes.Count <= 0)
            {
                return new HmIDCollection();
            }

            HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count);
            HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
            while (nodesEnumerator.MoveNext())
            {
                mergedIds.Add(nodesEnumerator.Current);
            }
            HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
            while (pipesEnumerator.MoveNext())
            {
                mergedIds.Add(pipesEnumerator.Current);
            }
            return mergedIds;
        }

        /// <summary>
        /// Finds the shortest directed path between two elements on a freshly built network and
        /// returns its ids interleaved in path order. No SetWeight call is made here. The out
        /// parameters receive the raw vertex and edge lists, or new empty collections when no path
        /// exists, so callers can also use them separately.
        /// </summary>
        public HmIDCollection GetFindOrderedShortestPath(NetworkBuilderBase builder, int startElementId, int stopElementId, out HmIDCollection nodes, out HmIDCollection pipes)
        {
            HmiNetwork network = builder.CreateNetwork();
            HmiZendadexShortestDirectedPathSearch search = new HmiZendadexShortestDirectedPathSearch(network);
            search.SourceVertex = startElementId;
            search.TargetVertex = stopElementId;

            search.Run();

            if (!search.PathFound())
            {
                nodes = new HmIDCollection();
                pipes = new HmIDCollection();
                return new HmIDCollection();
            }


            HmIDCollection pathNodes;
            HmIDCollection pathPipes;

            pathNodes = search.GetVertexesInPath();
            pathPipes = search.GetEdgesInPath();

            // The out parameters are assigned before the count check below, so they hold the path
            // lists even when the merged result comes back empty.
            nodes = pathNodes;
            pipes = pathPipes;

            if (pathNodes.Count <= 0 || pathPipes.Count <= 0)
            {
                return new HmIDCollection();
            }

            HmIDCollection mergedIds = new HmIDCollection(pathNodes.Count + pathPipes.Count);

            HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = pathNodes.GetEnumerator();
            // count indexes the next pipe, and each node is followed by the pipe at that index
            // until the pipes run out. For example, nodes A, B, C and pipes p1, p2 give A, p1, B,
            // p2, C; the order follows that of the two lists returned by the search.
            int count = 0;
            while (nodesEnumerator.MoveNext())
            {
                mergedIds.Add(nodesEnumerator.Current);

                if (count < pathPipes.Count)
                {
                    mergedIds.Add(pathPipes[count]);
                    ++count;
                }
            }

            return mergedIds;

        }

        /// <summary>
        /// Runs the factory's shortest directed path search, weighted by pipe length, with pipes
        /// flagged inactive left out of the weights. considerDirection goes to Run, and
        /// forProfilePath goes to the factory, which picks the implementation. Returns path node
        /// ids followed by path pipe ids, not interleaved as in GetFindOrderedShortestPath, or an
        /// empty collection when no path is found.
        /// </summary>
        public HmIDCollection GetFindShortestPath(IDomainDataSet domainDataSet, NetworkBuilderBase builder, INetworkFactory factory,
            int startElementId, int stopElementId, bool considerDirection, bool forProfilePath)
        {
            // Lengths come from GetPipeIdLengthList for the generic pipe type; which result field
            // supplies them depends on the builder's concrete type.
            IDictionary idAndWeightList = GetPipeIdLengthList(builder, domainDataSet,
                GenericPipeElementTypeId);


            IShortestDirectedPathSearch shortestPathSearch = factory.NewShortestDirectedPathSearch(domainDataSet, builder,
                forProfilePath);

            shortestPathSearch.SetWeight(idAndWeightList);
            shortestPathSearch.SourceVertex = startElementId;
            shortestPathSearch.TargetVertex = stopElementId;
            shortestPathSearch.Run(considerDirection);

            if (!shortestPathSearch.PathFound())
            {
                return new HmIDCollection();
            }

            HmIDCollection nodes = shortestPathSearch.GetVertexesInPath();
            HmIDCollection pipes = shortestPathSearch.GetEdgesInPath();

            if (nodes.Count <= 0 || pipes.Count < 0)
            {
                return new HmIDCollection();
            }

            HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count);

            HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
            while (nodesEnumerator.MoveNext())
            {
                mergedIds.Add(nodesEnumerator.Current);
            }

            HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
            while (pipesEnumerator.MoveNext())
            {
                mergedIds.Add(pipesEnumerator.Current);
            }

            return mergedIds;
        }

        /// <summary>
        /// Collects every node and pipe that the subnetwork connected-element search reaches from
        /// elementId, nodes first; the result is empty only when both lists are empty.
        /// </summary>
        private HmIDCollection GetFindConnectedElementsInSubnetwork(
            NetworkBuilderBase builder, int elementId)
        {
            HmiNetwork network = builder.CreateNetwork();
            HmiZendadexSubNetworkConnectedElementSearch connectedElementSearch = new HmiZendadexSubNetworkConnectedElementSearch(network);
            connectedElementSearch.StartNode = elementId;
            connectedElementSearch.Run();

            HmIDCollection nodes = connectedElementSearch.ConnectedNodes;
            HmIDCollection pipes = connectedElementSearch.ConnectedPipes;

            if (nodes.Count <= 0 && pipes.Count <= 0)
            {
                return new HmIDCollection();
            }

            HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count);
            HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
            while (nodesEnumerator.MoveNext())
            {
                mergedIds.Add(nodesEnumerator.Current);
            }
            HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
            while (pipesEnumerator.MoveNext())
            {
                mergedIds.Add(pipesEnumerator.Current);
            }
            return mergedIds;
        }
        /// <summary>
        /// Returns the analysis's own element list when it has entries, or a new empty collection
        /// when that list is null or empty, so callers never receive null.
        /// </summary>
        private HmIDCollection GetFindGravitySubnetworkWithMoreThanOneOutfallOrWetWell(NetworkBuilderBase builder)
        {
            HmiNetwork network = builder.CreateNetwork();
            HmiZendadexSubNetworks events = new HmiZendadexSubNetworks(network);
            events.FindGravitySubnetworkWithMoreThanOneOutfallOrWetwell();
            HmIDCollection elementIds = events.GravitySubNetowrkElementsWithMoreThanOneOutfallOrWetWell;

            if (elementIds == null || elementIds.Count <= 0)
            {
                return new HmIDCollection();
            }

            return elementIds;
        }

        /// <summary>
        /// Flattens the groups of elements that form connected networks without an outfall into one
        /// collection, taking the groups in list order and each group's ids in their own order.
        /// </summary>
        private HmIDCollection GetFindConnectedNetworkWithoutOutfall(NetworkBuilderBase builder)
        {
            HmiNetwork network = builder.CreateNetwork();
            HmiZendadexSubNetworks subnetwork = new HmiZendadexSubNetworks(network);
            subnetwork.FindConnectedNetworkWithoutOutfall();

            // When the analysis reports no such network, the group list is not read at all.
            if (false == subnetwork.HasConnectedNetworkWithoutOutfall)
            {
                return new HmIDCollection();
            }

            IList elementIdsGroupList = subnetwork.ConnectedNetworkElementWithoutOutfallList;

            HmIDCollection mergedLists = new HmIDCollection();
            for (int i = 0; i < elementIdsGroupList.Count; ++i)
            {
                // Each group entry is cast to HmIDCollection, so an entry of any other type throws
                // InvalidCastException.
                HmIDCollection ids = (HmIDCollection)elementIdsGroupList[i];
                HmIDCollection.IHmIDCollectionEnumerator enumerator = ids.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    mergedLists.Add(enumerator.Current);
                }
            }
            return mergedLists;
        }

        /// <summary>
        /// Returns the ids the loop analysis places in gravity and directed loops, or a new empty
        /// collection when there are none.
        /// </summary>
        private HmIDCollection GetFindLoopsInNetwork(NetworkBuilderBase builder)
        {
            HmiNetwork network = builder.CreateNetwork();
            HmiZendadexSubNetworks subnetwork = new HmiZendadexSubNetworks(network);
            subnetwork.FindLoopsInNetwork();

            HmIDCollection loopIds = subnetwork.ElementIdsInGravityAndDirectedLoops;

            if (loopIds.Count <= 0)
            {
                return new HmIDCollection();
            }

            return loopIds;
        }

        /// <summary>
        /// Depth-first search from originElementId over a network supplied by the caller. Returns
        /// everything reached in this order: nodes, tree edges, non-tree edges, then the customers
        /// associated with them.
        /// </summary>
        private HmIDCollection GetFindConnectedIds(IDomainProject project, HmiNetwork network, int originElementId)
        {
            HmiDfsSearch search = new HmiDfsSearch(network);
            search.StartVertex = originElementId;
            // ScanWholeGraph false keeps the search to what is reachable from the start vertex.
            // StoreNonTreeEdges true also records edges that lead to already visited vertexes,
            // which a DFS tree alone would leave out, such as pipes closing a loop.
            search.ScanWholeGraph = false;
            search.StoreNonTreeEdges = true;
            search.Run();
            HmIDCollection nodes = search.GetSearchedVertexes();

            // With no reached vertex, nothing else is gathered and an empty collection is
            // returned.
            if (nodes.Count > 0)
            {
                HmIDCollection pipes = search.GetSearchedEdges();
                HmIDCollection searchedTreeNonTreeEdges = search.GetSearchedNonTreeEdges();
                // Customers are looked up from the reached nodes, the tree edges and the non-tree
                // edges together.
                HmIDCollection customers = CustomerSupportLibrary.GetAssociatedCustomers(project.DomainDataSet, nodes, pipes,
                    searchedTreeNonTreeEdges);

                HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count + searchedTreeNonTreeEdges.Count + customers.Count);
                HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
                while (nodesEnumerator.MoveNext())
                {
                    mergedIds.Add(nodesEnumerator.Current);
                }
                HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
                while (pipesEnumerator.MoveNext())
                {
                    int pipeId = pipesEnumerator.Current;
                    // Edge ids that are zero or negative are skipped, here and for the non-tree
                    // edges; node and customer ids are added unfiltered.
                    if (pipeId > 0)
                        mergedIds.Add(pipeId);
                }
                HmIDCollection.IHmIDCollectionEnumerator searchedTreeNonTreeEdgesEnumerator = searchedTreeNonTreeEdges.GetEnumerator();
                while (searchedTreeNonTreeEdgesEnumerator.MoveNext())
                {
                    int id = searchedTreeNonTreeEdgesEnumerator.Current;
                    if (id > 0)
                        mergedIds.Add(id);
                }
                HmIDCollection.IHmIDCollectionEnumerator customersEnumerator = customers.GetEnumerator();
                while (customersEnumerator.MoveNext())
                {
                    mergedIds.Add(customersEnumerator.Current);
                }

                return mergedIds;
            }
            else
            {
                return new HmIDCollection();
            }
        }

        /// <summary>
        /// Counterpart of GetFindConnectedIds that returns what the search did not reach. It runs
        /// the same limited DFS from originElementId on a newly built network and collects the
        /// unsearched nodes, then unsearched pipes with ids above zero, then the customers
        /// associated with those two lists. Non-tree edges are stored by the search but not used
        /// here.
        /// </summary>
        private HmIDCollection GetFindDisconnectedIds(IDomainProject project, NetworkBuilderBase builder, int originElementId)
        {
            HmiNetwork network = builder.CreateNetwork();
            HmiDfsSearch search = new HmiDfsSearch(network);
            search.StartVertex = originElementId;
            search.ScanWholeGraph = false;
            search.StoreNonTreeEdges = true;
            search.Run();
            HmIDCollection nodes = search.GetUnsearchedVertexes();

            if (nodes.Count > 0)
            {
                HmIDCollection pipes = search.GetUnsearchedEdges();
                HmIDCollection customers = CustomerSupportLibrary.GetAssociatedCustomers(project.DomainDataSet, nodes, pipes);

                HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count + customers.Count);
                HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
                while (nodesEnumerator.MoveNext())
                {
                    mergedIds.Add(nodesEnumerator.Current);
                }
                HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
                while (pipesEnumerator.MoveNext())
                {
                    int pipeId = pipesEnumerator.Current;
                    if (pipeId > 0)
                        mergedIds.Add(pipesEnumerator.Current);
                }
                HmIDCollection.IHmIDCollectionEnumerator customersEnumerator = customers.GetEnumerator();
                while (customersEnumerator.MoveNext())
                {
                    mergedIds.Add(customersEnumerator.Current);
                }

                return mergedIds;
            }
            else
            {
                return new HmIDCollection();
            }
        }

        // DFS upstream search
        private HmIDCollection GetTraceUpstreamIds(IDomainProject project, NetworkBuilderBase builder, int downstreamElementId, IDomainDataSet domainDataSet)
        {
            // Traces upstream from downstreamElementId. With flow results for the active scenario,
            // it hands the pipe flow values to a flow-results search. Without results, a gas data
            // set shows a warning and returns empty, while any other data set falls back to a
            // search over paths from water sources.
            HmiNetwork network = builder.CreateNetwork();
            HmIDCollection nodes, pipes;
            // A null value here means the active scenario has no results for the data set's
            // engine, as decided in GetPipeDischargeResults.
            IDictionary values = GetPipeDischargeResults(domainDataSet);
            if (values == null)
            {
                // The data set type is recognised by its type name only.
                if (project.DomainDataSet.DomainDataSetType().Name.Equals("GasDataSet"))
                {
                    MessageBoxLibrary.ShowWarning(project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow,
                        TextManager.Current["NoCalculationResultsToRunTraceUpstreamOrDownstream"], project.ProjectManager.ApplicationModel.Description.Label);
                    return new HmIDCollection();
                }
                else
                {
                    // Topology-only fallback: collects the nodes and pipes on paths from water
                    // sources to the given node.
                    HmiAllPathFromWaterSourcesSearch upstreamSearch = new HmiAllPathFromWaterSourcesSearch(network);
                    upstreamSearch.DownstreamNodeId = downstreamElementId;
                    upstreamSearch.Run();

                    nodes = upstreamSearch.NodesInPaths;
                    pipes = upstreamSearch.PipesInPaths;
                    upstreamSearch = null;
                }
            }
            else
            {
                // Flow values must be handed over with SetPipeFlowData before Run.
                HmiFlowResultsUpstreamSearch upstreamSearch = new HmiFlowResultsUpstreamSearch(network);
                upstreamSearch.SetPipeFlowData(values);
                upstreamSearch.StartNode = downstreamElementId;
                upstreamSearch.Run();

                nodes = upstreamSearch.UpstreamNodes;
                pipes = upstreamSearch.UpstreamPipes;
                upstreamSearch = null;
            }

            // The result is empty when the trace finds no node, whatever the pipe list holds;
            // otherwise nodes come first, then pipes.
            if (nodes.Count > 0)
            {
                HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count);
                HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
                while (nodesEnumerator.MoveNext())
                {
                    mergedIds.Add(nodesEnumerator.Current);
                }
                HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
                while (pipesEnumerator.MoveNext())
                {
                    mergedIds.Add(pipesEnumerator.Current);
                }

                nodes = null;
                pipes = null;
                nodesEnumerator = null;
                pipesEnumerator = null;
                network = null;

                return mergedIds;
            }
            else
            {
                network = null;
                return new HmIDCollection();
            }
        }

        /// <summary>
        /// Query entry point that expects exactly one parameter holding an element id. Returns the
        /// ids on the length-weighted path from that element to the nearest regulating valve node,
        /// path vertexes first and then path edges. A missing, DBNull or null parameter value, an
        /// unknown id, or no path found each give an empty collection, and errorMessage is always
        /// set to empty.
        /// </summary>
        public HmIDCollection FindPathToNearestRegulatingValveType(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
        {
            errorMessage = String.Empty;

            if (queryParameters == null || queryParameters.Length != 1)
            {
                return new HmIDCollection();
            }
            int elementId = (int)queryParameters[0].DefaultValue;

            if (queryParameters[0].Value == System.DBNull.Value)
            {
                return new HmIDCollection();
            }
            if (queryParameters[0].Value == null)
            {
                return new HmIDCollection();
            }
            // The cast expects the parameter value to be a boxed int; any other type throws
            // InvalidCastException.
            elementId = (int)queryParameters[0].Value;

            if (!project.DomainDataSet.Exists(elementId))
            {
                return new HmIDCollection();
            }

            int elementTypeId = project.DomainDataSet.DomainElementTypeID(elementId);

            // When the element is a gas pipe, the search starts instead from that pipe's start
            // node, read from the HMITopologyStartNodeID field through the generic pipe manager.
            if (elementTypeId == GasPipeElementTypeId)
            {
                IDomainElementManager pipeManager = project.DomainDataSet.DomainElementManager(GenericPipeElementTypeId);
                IField pipeStartNode = pipeManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                elementId = (int)pipeStartNode.GetValue(elementId);
            }

            INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
            NetworkBuilderBase builder = networkFactory.NewNetworkBuilder(project.DomainDataSet);
            // Weights are gas pipe lengths, with pipes flagged inactive removed.
            IDictionary idAndWeightList = GetPipeIdLengthList(builder, project.DomainDataSet, GasPipeElementTypeId);

            HmiPathToNearestElementOfTypeSearch pathSearch = new HmiPathToNearestElementOfTypeSearch(builder.CreateNetwork());
            pathSearch.StartVertex = elementId;
            pathSearch.SearchNodeType = RegulatingValveElementTypeId;
            pathSearch.SetWeight(idAndWeightList);
            pathSearch.Run();

            if (!pathSearch.PathFound)
            {
                return new HmIDCollection();
            }

            HmIDCollection nodes = pathSearch.GetVertexesInPath();
            HmIDCollection pipes = pathSearch.GetEdgesInPath();
            // Edge ids are appended to the vertex collection returned by the search, and that
            // collection itself becomes the result.
            for (int i = 0; i < pipes.Count; i++)
            {
                nodes.Add(pipes[i]);
            }

            return nodes;
        }

        // DFS downstream search
        private HmIDCollection GetTraceDownstreamIds(IDomainProject project, NetworkBuilderBase builder, int upstreamElementId, IDomainDataSet domainDataSet)
        {
            // Downstream counterpart of GetTraceUpstreamIds, with the same gas warning and the
            // same rule that no found node means an empty result. Without results, a non-gas data
            // set falls back to HmiWaterDownstreamSearch from upstreamElementId; with results,
            // HmiFlowResultsDownstreamSearch gets the flow values first.
            HmiNetwork network = builder.CreateNetwork();
            HmIDCollection nodes, pipes;
            IDictionary values = GetPipeDischargeResults(domainDataSet);
            if (values == null)
            {
                if (project.DomainDataSet.DomainDataSetType().Name.Equals("GasDataSet"))
                {
                    MessageBoxLibrary.ShowWarning(project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow,
                        TextManager.Current["NoCalculationResultsToRunTraceUpstreamOrDownstream"], project.ProjectManager.ApplicationModel.Description.Label);
                    return new HmIDCollection();
                }
                else
                {
                    HmiWaterDownstreamSearch downstreamSearch = new HmiWaterDownstreamSearch(network);
                    downstreamSearch.StartNode = upstreamElementId;
                    downstreamSearch.Run();

                    nodes = downstreamSearch.DownstreamNodes;
                    pipes = downstreamSearch.DownstreamPipes;
                    downstreamSearch = null;
                }
            }
            else
            {
                HmiFlowResultsDownstreamSearch downstreamSearch = new HmiFlowResultsDownstreamSearch(network);
                downstreamSearch.SetPipeFlowData(values);
                downstreamSearch.StartNode = upstreamElementId;
                downstreamSearch.Run();

                nodes = downstreamSearch.DownstreamNodes;
                pipes = downstreamSearch.DownstreamPipes;
                downstreamSearch = null;
            }

            if (nodes.Count > 0)
            {
                HmIDCollection mergedIds = new HmIDCollection(nodes.Count + pipes.Count);
                HmIDCollection.IHmIDCollectionEnumerator nodesEnumerator = nodes.GetEnumerator();
                while (nodesEnumerator.MoveNext())
                {
                    mergedIds.Add(nodesEnumerator.Current);
                }
                HmIDCollection.IHmIDCollectionEnumerator pipesEnumerator = pipes.GetEnumerator();
                while (pipesEnumerator.MoveNext())
                {
                    mergedIds.Add(pipesEnumerator.Current);
                }

                nodes = null;
                pipes = null;
                nodesEnumerator = null;
                pipesEnumerator = null;
                network = null;

                return mergedIds;
            }
            else
            {
                network = null;
                return new HmIDCollection();
            }
        }

        /// <summary>
        /// Builds the id-to-weight dictionary for weighted path searches from a unified length
        /// result field of domainElementType's manager. The field name is chosen by builder type:
        /// IdahoNetworkBuilder, GasNetworkBuilder, or the derived link result for any other
        /// builder.
        /// </summary>
        private IDictionary GetPipeIdLengthList(NetworkBuilderBase builder, IDomainDataSet domainDataSet, int domainElementType)
        {
            IDomainElementManager manager = domainDataSet.DomainElementManager(domainElementType);
            IField weightValue = null;
            IField isActiveTopoField = null;
            if (builder is IdahoNetworkBuilder)
            {
                weightValue = manager.ResultField("IdahoPipeLengthResults_PipeUnifiedLength", "IdahoPipeLengthResults");
                isActiveTopoField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", BooleanFieldDataType, IdahoPipeElementTypeId);
            }
            else if (builder is GasNetworkBuilder)
            {
                weightValue = manager.ResultField("GasPipeResults_PipeUnifiedLength", "GasPipeResults");
                isActiveTopoField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", BooleanFieldDataType, GasPipeElementTypeId);
            }
            else
            {
                weightValue = manager.ResultField("DerivedLinkResults_UnifiedLength", "DerivedLinkResults");
                isActiveTopoField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", BooleanFieldDataType, GenericPipeElementTypeId);
            }

            IDictionary idAndWeightList = weightValue.GetValues();

            // Every id whose HMIActiveTopologyIsActive flag is false is removed. For example,
            // lengths {10: 5.0, 11: 7.5} with flags {10: true, 11: false} leave {10: 5.0}. The
            // flag field follows the builder type, not domainElementType.
            if (isActiveTopoField != null)
            {
                IDictionary isActiveTopoValues = isActiveTopoField.GetValues();
                IDictionaryEnumerator enumerator = isActiveTopoValues.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Flag values are cast directly to bool, so each must be a boxed bool.
                    if (!(bool)enumerator.Value)
                    {
                        int id = (int)enumerator.Key;
                        if (idAndWeightList.Contains(id))
                        {
                            idAndWeightList.Remove(id);
                        }
                    }
                }
            }
            return idAndWeightList;
        }

        /// <summary>
        /// Returns the active scenario's pipe flow results as an id-to-value dictionary in the
        /// PipeFlowUnitIndex unit. Returns null when the scenario has no results for the data set's
        /// engine: the gas engine for a data set named GasDataSet, the EpaNet engine for any other.
        /// </summary>
        private IDictionary GetPipeDischargeResults(IDomainDataSet domainDataSet)
        {
            int activeScenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
            String dataSetTypeName = domainDataSet.DomainDataSetType().Name;
            String resultEngineName;
            if (dataSetTypeName.Equals("GasDataSet"))
            {
                resultEngineName = "GasHydraulicEngine";
            }
            else
            {
                resultEngineName = "EpaNetEngine";
            }

            // The element for the active scenario id is cast to IScenario, and the result manager
            // of the chosen engine reports whether any results exist.
            IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(activeScenarioId);
            bool hasResults = scenario.ResultManager(resultEngineName).HasResults;
            if (hasResults == false)
            {
                return null;
            }

            // Used only in the non-gas branch, where pipe discharge varies over time and is read
            // at the scenario's active time step; the gas nominal flow field is read without a
            // time step.
            int timeStep = scenario.ActiveTimeStep;

            IField isActiveTopoField = null;
            IDictionary values = null;
            IDomainElementManager manager;
            if (dataSetTypeName.Equals("GasDataSet"))
            {
                manager = domainDataSet.DomainElementManager("GasPipe");
                IResultNonTimeVariantField resultField = (IResultNonTimeVariantField)manager.ResultField("GasElementResults_ElementNominalFlow", resultEngineName, "GasElementResults");
                ((IUnitizedField)resultField).WorkingUnitIndex = PipeFlowUnitIndex;
                // With the working unit set, values are requested with a one-item collection
                // holding the pipe element type id, and with the active scenario id.
                HmIDCollection ids = new HmIDCollection();
                ids.Add(manager.DomainElementType().Id);
                values = resultField.GetValues(ids, activeScenarioId);
                isActiveTopoField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", BooleanFieldDataType, GasPipeElementTypeId);
            }
            else
            {
                manager = domainDataSet.DomainElementManager("IdahoPipe");
                IResultTimeVariantField resultField = (IResultTimeVariantField)manager.ResultField("IdahoPipeResults_PipeDischarge", "EpaNetEngine", "IdahoPipeResults");
                ((IUnitizedField)resultField).WorkingUnitIndex = PipeFlowUnitIndex;
                HmIDCollection ids = new HmIDCollection();
                ids.Add(manager.DomainElementType().Id);
                values = resultField.GetValues(ids, activeScenarioId, timeStep);
                isActiveTopoField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", BooleanFieldDataType, IdahoPipeElementTypeId);
            }

            // As in GetPipeIdLengthList, pipes whose active-topology flag is false are removed
            // from the result.
            if (isActiveTopoField != null)
            {
                IDictionary isActiveTopoValues = isActiveTopoField.GetValues();
                IDictionaryEnumerator enumerator = isActiveTopoValues.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (!(bool)enumerator.Value)
                    {
                        int id = (int)enumerator.Key;
                        if (values.Contains(id))
                        {
                            values.Remove(id);
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Lists the ids of the data set's element types that match a shape category, always
        /// leaving out CurveElementTypeId. AllLinks keeps line shapes, AllPolygons keeps polygon
        /// shapes, AllNodes keeps point, none and other shapes, and All keeps every type. For
        /// example, with types of point, line and polygon shape, AllNodes yields only the point
        /// type's id. An unlisted enum value throws InvalidOperationException once a non-curve type
        /// is checked; if there is no such type, an empty array is returned.
        /// </summary>
        public int[] GetDomainElementTypeIdsForQueryParameterElementShapeTypeId(QueryParameterElementShapeTypeId customDuplicateLabelsTypeId, IDomainDataSet idomainDataSet)
        {
            DomainElementTypeCollection elementTypeIds = idomainDataSet.DomainDataSetType().DomainElementTypes(false);
            List<int> idList = new List<int>(elementTypeIds.Count);
            foreach (IDomainElementType type in elementTypeIds)
            {
                if(type.Id != CurveElementTypeId)
                {
                    bool include = false;
                    switch (customDuplicateLabelsTypeId)
                    {
                        case QueryParameterElementShapeTypeId.AllLinks:
                            include = (type.DomainElementShapeType() == LineShapeType);
                            break;
                        case QueryParameterElementShapeTypeId.AllPolygons:
                            include = (type.DomainElementShapeType() == PolygonShapeType);
                            break;

                        case QueryParameterElementShapeTypeId.AllNodes:
                            include = type.DomainElementShapeType() == PointShapeType
                                || type.DomainElementShapeType() == NoneShapeType
                                || type.DomainElementShapeType() == OtherShapeType;
                            break;

                        case QueryParameterElementShapeTypeId.All:
                            include = true;
                            break;
                        default:
                            throw new InvalidOperationException("Unexpected CustomDuplicateLabelsElementTypeId enumeration value");
                    }

                    if (include)
                        idList.Add(type.Id);
                }
            }
            return idList.ToArray();
        }
        /// <summary>
        /// Looks up the element's type id, then its type, and returns true only when that type has
        /// the line shape that marks links.
        /// </summary>
        private bool ElementIDIsEdgeType(int elementId, IDomainDataSet domainDataSet)
        {
            // get element type id
            int domainElementTypeId = domainDataSet.DomainElementTypeID(elementId);

            // get domain type
            IDomainElementType type = domainDataSet.DomainDataSetType().DomainElementType(domainElementTypeId);

            // check the shape type
            return type.DomainElementShapeType() == LineShapeType;
        }
    }
}
