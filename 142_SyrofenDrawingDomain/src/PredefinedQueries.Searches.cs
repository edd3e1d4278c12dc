using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.Network.Segmentation;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// The network searches behind the shortest path, isolation, isolated element and nearest
    /// element queries.
    /// </summary>
    public partial class PredefinedQueries
    {
        /// <summary>
        /// The nodes and links of the shortest path from startId to stopId, in travel order.
        /// </summary>
        private HmIDCollection GetFindShortestPathIds(NetworkBuilderBase networkBuilder, int startId, int stopId, IDomainProject project, bool forProfilePath)
        {
            HmIDCollection nodeIds, pipeIds;
            return GetFindShortestPath(networkBuilder, startId, stopId, out nodeIds, out pipeIds, forProfilePath);
        }

        /// <summary>
        /// The segment that isolates the element (a node or a pipe): its nodes and pipes, and the
        /// isolation valves that close it off.
        /// </summary>
        private HmIDCollection GetIsolateIds(int inputId, IDomainProject project)
        {
            HmiNetwork network = NewNetworkBuilder(project).CreateNetwork();
            HmiSegmentation segmentation = new HmiSegmentation(network);
            bool isLink = project.DomainDataSet.DomainDataSetType().DomainElementType(project.DomainDataSet.DomainElementTypeID(inputId)).DomainElementShapeType() == DomainElementShapeType.Polyline;
            HmiSegmentList segments = isLink ? segmentation.CreateSegmentForOnePipe(inputId, false) : segmentation.CreateSegmentForOneNode(inputId, false);
            return SegmentIds(segments, null);
        }

        /// <summary>
        /// The elements that isolate a break in the pipe: the pipe's segment with its isolation
        /// valves, leaving out the elements that cannot be closed. The segment is the pipe's as a
        /// whole, wherever along it the break lies.
        /// </summary>
        private HmIDCollection GetIsolateIdsForPipeBreak(int pipeID, IDomainProject project, HmIDCollection elementsToExclude, double breakOffset)
        {
            HmiNetwork network = NewNetworkBuilder(project).CreateNetwork();
            return SegmentIds(new HmiSegmentation(network).CreateSegmentForOnePipe(pipeID, false), elementsToExclude);
        }

        /// <summary>
        /// The nodes and pipes cut off from every source of the network.
        /// </summary>
        public HmIDCollection FindInitiallyIsolatedNetworkElements(IDomainProject project, out string errorMessage)
        {
            errorMessage = null;
            HmiWaterIsolatedElementSearch search = new HmiWaterIsolatedElementSearch(NewNetworkBuilder(project).CreateNetwork());
            search.Run();

            HmIDCollection ids = new HmIDCollection(search.IsolatedNodes);
            ids.AddRange(search.IsolatedPipes);
            return ids;
        }

        /// <summary>
        /// The path from the start element (the first parameter) to the nearest tank, reservoir or,
        /// for FindPathToNearestElement, element of the type the second parameter gives; pipes are
        /// weighed by their lengths.
        /// </summary>
        public HmIDCollection FindPathToNearestElementType(IDomainProject project, IQueryParameter[] queryParameters, DrawingQueryType queryType, out string errorMessage)
        {
            errorMessage = String.Empty;
            int parameterCount = queryType == DrawingQueryType.PathToNearestElementOfType ? 2 : 1;
            if (queryParameters == null || queryParameters.Length != parameterCount
                || queryParameters[0].Value == null || queryParameters[0].Value == DBNull.Value)
            {
                return new HmIDCollection();
            }

            int elementId = (int)queryParameters[0].Value;
            if (!project.DomainDataSet.Exists(elementId))
            {
                return new HmIDCollection();
            }

            int searchTypeId;
            if (queryType == DrawingQueryType.FindPathToNearestTank)
            {
                searchTypeId = (int)DomainElementType.IdahoTankElementManager;
            }
            else if (queryType == DrawingQueryType.FindPathToNearestReservoir)
            {
                searchTypeId = (int)DomainElementType.IdahoReservoirElementManager;
            }
            else
            {
                searchTypeId = (int)queryParameters[1].Value;
            }

            NetworkBuilderBase builder = NewNetworkBuilder(project);
            HmiPathToNearestElementOfTypeSearch pathSearch = new HmiPathToNearestElementOfTypeSearch(builder.CreateNetwork());
            pathSearch.StartVertex = elementId;
            pathSearch.SearchNodeType = searchTypeId;
            pathSearch.SetWeight(GetPipeIdLengthList(builder, project.DomainDataSet, (int)DomainElementType.IdahoPipeElementManager));
            pathSearch.Run();
            if (!pathSearch.PathFound)
            {
                return new HmIDCollection();
            }

            HmIDCollection ids = pathSearch.GetVertexesInPath();
            ids.AddRange(pathSearch.GetEdgesInPath());
            return ids;
        }

        private static NetworkBuilderBase NewNetworkBuilder(IDomainProject project)
        {
            INetworkFactory networkFactory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
            return networkFactory.NewNetworkBuilder(project.DomainDataSet);
        }

        private static HmIDCollection SegmentIds(HmiSegmentList segments, HmIDCollection elementsToExclude)
        {
            HmIDCollection ids = new HmIDCollection();
            for (int i = 0; i < segments.Count; i++)
            {
                HmiNetworkSegment segment = segments.GetSegment(i);
                foreach (HmIDCollection part in new HmIDCollection[] { segment.SegmentNodes, segment.SegmentPipes, segment.IsolationValves })
                {
                    for (int j = 0; j < part.Count; j++)
                    {
                        if ((elementsToExclude == null || !elementsToExclude.Contains(part[j])) && !ids.Contains(part[j]))
                        {
                            ids.Add(part[j]);
                        }
                    }
                }
            }

            return ids;
        }
    }
}
