/*
 * Finds and reports shortest paths between two nodes of a network built for profiling. Links are
 * weighted by the unified length result of each conduit. Subclasses supply the Dijkstra search
 * object and the network builder. One query runs the search forward and then backward if needed,
 * and interleaves nodes and links into a single ordered list. The other query returns nodes, links
 * and total length separately. Links and nodes can be hidden or restored on the network between
 * queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Network.Algorithm;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
   public abstract class ProfileShortestPathHelperBase : IProfileShortestPathHelper
   {
      #region Data

      protected IDomainDataSet m_domaindataset;
      protected HmiNetwork m_hmiNetwork;

      /// <summary>
      /// Cached pipe-length map, filled on first use by PipeIdToLengthDictionary.
      /// </summary>
      private IDictionary m_pipeIdToLengthDictionary;

      #endregion

      /// <summary>
      /// GetNetworkBuilder and CreateNetwork run inside the base constructor, before any derived
      /// constructor body. Overrides cannot rely on state that the derived constructor sets.
      /// </summary>
      protected ProfileShortestPathHelperBase(IDomainDataSet domaindataset)
      {
         m_domaindataset = domaindataset;
         m_hmiNetwork = CreateNetwork(GetNetworkBuilder());
      }

      #region IProfileShortestPathHelper Members

      /// <summary>
      /// Uses endNodeIds[0] and endNodeIds[1], so the array needs at least two items. If no path
      /// runs from the first to the second node, it tries from the second to the first. An empty
      /// collection means neither direction has a path.
      /// </summary>
      public HmIDCollection RunShortestPathQuery(int[] endNodeIds)
      {
         HmIDCollection shortestPathIds = FindShortestPathIds(endNodeIds[0], endNodeIds[1]);
         bool orderReversed = false;
         if (shortestPathIds.Count == 0)
         {
            shortestPathIds = FindShortestPathIds(endNodeIds[1], endNodeIds[0]);
            orderReversed = true;
         }
         if (shortestPathIds.Count == 0)
         {
            return shortestPathIds;
         }

         HmIDCollection _ids = new HmIDCollection(shortestPathIds.Count);
         // The search result holds all nodes followed by all links. Example: 3 nodes and 2 links
         // give count 5, so centerEnd = 5/2+1 = 3. The loop then yields node0, link0, node1,
         // link1, node2. A link id that is not positive is skipped.
         int centerEnd = shortestPathIds.Count / 2 + 1;
         for (int i = 0; i < centerEnd; i++)
         {
            _ids.Add(shortestPathIds[i]);
            if (centerEnd + i < shortestPathIds.Count
               && shortestPathIds[centerEnd + i] > 0)
            {
               _ids.Add(shortestPathIds[centerEnd + i]);
            }
         }
         if (orderReversed)
         {
            // Only the backward search's result is reversed, flipping its interleaved order.
            _ids.ReverseInPlace();
         }
         return _ids;
      }

      public void ActivateNetworkLinks(HmIDCollection linkIds)
      {
         // Restores edges on the network built in the constructor, undoing an earlier
         // DeactivateNetworkLinks for those ids.
         foreach (int linkId in linkIds)
         {
            m_hmiNetwork.RestoreEdge(linkId);
         }
      }

      public void DeactivateNetworkLinks(HmIDCollection linkIds)
      {
         foreach (int linkId in linkIds)
         {
            // Hides edges on the constructed network. They stay hidden until ActivateNetworkLinks
            // restores them.
            m_hmiNetwork.HideEdge(linkId);
         }
      }

      public void DeactivateNetworkNodes(HmIDCollection nodeIds)
      {
         foreach (int nodeId in nodeIds)
         {
            m_hmiNetwork.HideVertex(nodeId);
         }
      }

      /// <summary>
      /// Searches in one direction only, from endNodeIds[0] to endNodeIds[1]. Total length is the
      /// sum of each path link's entry in the length map.
      /// </summary>
      public void RunShortestPathQuery(int[] endNodeIds, out HmIDCollection linkIds, out HmIDCollection nodeIds, out double totalLength)
      {
         HmiDijkstraSearch sp = GetSearchObject();
         sp.SetWeight(PipeIdToLengthDictionary);
         sp.SourceVertex = endNodeIds[0];
         sp.TargetVertex = endNodeIds[1];
         sp.Run(false);
         if (sp.PathFound())
         {
            nodeIds = sp.GetVertexesInPath();
            linkIds = sp.GetEdgesInPath(false);
            totalLength = 0;
            foreach (int linkId in linkIds)
            {
               totalLength += (double)(PipeIdToLengthDictionary[linkId]);
            }
         }
         else
         {
            nodeIds = null;
            linkIds = null;
            // With no path found, both lists are null and the total length is 1e21.
            totalLength = 1e21;
         } 
      }

      #endregion

      #region Helper functions

      protected abstract HmiDijkstraSearch GetSearchObject();

      protected abstract NetworkBuilderBase GetNetworkBuilder();

      protected virtual IDictionary GetPipeIdToLengthList()
      {
         IDomainElementManager pipeManager = m_domaindataset.DomainElementManager((int)DomainElementType.ConduitElementManager);
         // Reads the conduit manager's unified length result and returns every value it holds,
         // keyed by pipe id.
         IField pipeLengths = pipeManager.ResultField(@"DerivedLinkResults_UnifiedLength", "DerivedLinkResults");
         return pipeLengths.GetValues();
      }

      protected virtual HmiNetwork CreateNetwork(NetworkBuilderBase networkBuilder)
      {
         return networkBuilder.CreateNetworkForProfiling();
      }

      /// <summary>
      /// Returns the path's node ids followed by its link ids in one collection.
      /// RunShortestPathQuery relies on this order to interleave them.
      /// </summary>
      private HmIDCollection FindShortestPathIds(int startVertexId, int stopVertexId)
      {

         HmiDijkstraSearch sp = GetSearchObject();
         sp.SetWeight(PipeIdToLengthDictionary);
         sp.SourceVertex = startVertexId;
         sp.TargetVertex = stopVertexId;
         sp.Run(false);

         if (sp.PathFound())
         {
            HmIDCollection nodeIds = sp.GetVertexesInPath();
            HmIDCollection pipeIds = sp.GetEdgesInPath(false);
            HmIDCollection _ids = new HmIDCollection(nodeIds.Count + pipeIds.Count);
            _ids.AddRange(nodeIds);
            _ids.AddRange(pipeIds);
            return _ids;
         }
         return new HmIDCollection();
      }

      protected IDictionary PipeIdToLengthDictionary
      {
         get
         {
            // Read once per helper instance; later changes to lengths are not seen.
            if (m_pipeIdToLengthDictionary == null)
            {
               m_pipeIdToLengthDictionary = GetPipeIdToLengthList();
            }
            return m_pipeIdToLengthDictionary;
         }
      }

      #endregion
   }
}
