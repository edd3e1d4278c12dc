/*
 * Finds the part of a network reachable from one element by depth-first search over plain ID maps
 * instead of a graph object. The constructor turns the edge start and stop maps into a
 * node-to-edges adjacency map that holds only active edges of the accepted link types. It uses
 * outgoing edges, incoming edges or both, depending on the trace direction. Run resolves a start
 * node from a node or edge ID and passes it to RunFromNode, which walks the adjacency map with an
 * explicit edge stack. Reached nodes and edges build up in SearchedNodes and SearchedEdges across
 * calls on the same instance.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Network
{
   /// <summary>
   /// Define Depth First Search Without Graph Helper Class
   /// </summary>
   public class DFSWithoutGraph
   {
      /// <summary>
      /// Maps a node ID to the edges that can be followed from it in the trace direction. It is
      /// built once by the constructor and only read afterwards.
      /// </summary>
      private IDictionary<int, IList<int>> m_nodeConnectedEdgesMap;
      private IDictionary m_edgeStartIdMap;
      private IDictionary m_edgeStopIdMap;
      private IDictionary m_isNodeActiveMap;
      private IDictionary m_isDirectedNodeActiveMap;
      private IDictionary m_isEdgeActiveMap;
      private IDictionary m_elementTypesMap;
      private TraceDirection m_traceDirection;
      /// <summary>
      /// These dictionaries give fast "already reached" checks. The HmIDCollections below keep the
      /// same IDs in the order they were first reached, for callers.
      /// </summary>
      private IDictionary<int, bool> m_nodeSearched = new Dictionary<int, bool>();
      private IDictionary<int, bool> m_edgeSearched = new Dictionary<int, bool>();
      private HmIDCollection m_searchedNodes = new HmIDCollection();
      private HmIDCollection m_searchedEdges = new HmIDCollection();

      /// <summary>
      /// Constructor for DFSWithoutGraph
      /// </summary>
      /// <param name="edgeStartIdMap"></param>
      /// <param name="edgeStopIdMap"></param>
      /// <param name="isNodeActiveMap"></param>
      /// <param name="isDirectedNodeActiveMap"></param>
      /// <param name="isLinkActiveMap"></param>
      /// <param name="elementTypesMap"></param>
      /// <param name="traceDirection"></param>
      public DFSWithoutGraph( IDictionary edgeStartIdMap,
                              IDictionary edgeStopIdMap,
                              IDictionary isNodeActiveMap,
                              IDictionary isDirectedNodeActiveMap,
                              IDictionary isLinkActiveMap,
                              IDictionary elementTypesMap,
                              TraceDirection traceDirection )
      {
         m_edgeStartIdMap = edgeStartIdMap;
         m_edgeStopIdMap = edgeStopIdMap;
         m_isNodeActiveMap = isNodeActiveMap;
         m_isDirectedNodeActiveMap = isDirectedNodeActiveMap;
         m_isEdgeActiveMap = isLinkActiveMap;
         m_elementTypesMap = elementTypesMap;
         m_traceDirection = traceDirection;
         CreateNodeConnectedEdgesMap();
      }

      /// <summary>
      /// DFSWithoutGraph Run
      /// </summary>
      /// <param name = "elementId">int</param>
      public void Run( int elementId )
      {
         int nodeId;
         // A node ID is recognised by being present as a key in either node map; the stored value
         // is not read.
         if ( m_isNodeActiveMap.Contains( elementId ) )
         {
            nodeId = elementId;
         }
         else if ( m_isDirectedNodeActiveMap.Contains( elementId ) )
         {
            nodeId = elementId;
         }
         else if ( (bool)m_isEdgeActiveMap[ elementId ] )
         {
            m_searchedEdges.Add( elementId );
            m_edgeSearched[ elementId ] = true;
            // The start edge is recorded as searched before the walk. The walk begins at its start
            // node for upstream traces and at its stop node otherwise; for example, edge 7 from
            // node 3 to node 5 traced upstream starts at node 3.
            if ( m_traceDirection == TraceDirection.Upstream )
            {
               nodeId = (int)m_edgeStartIdMap[ elementId ];
            }
            else
            {
               nodeId = (int)m_edgeStopIdMap[ elementId ];
            }
         }
         else
         {
            return;
         }
         RunFromNode( nodeId );
      }

      /// <summary>
      /// DFSWithoutGraph SearchedNodes
      /// </summary>
      public HmIDCollection SearchedNodes
      {
         get
         {
            // Holds the nodes in the order first reached, with each run's start node first among
            // that run's nodes.
            if (m_searchedNodes == null)
            {
               m_searchedNodes = new HmIDCollection();
            }
            return m_searchedNodes;
         }
      }

      /// <summary>
      /// DFSWithoutGraph SearchedEdges Property
      /// </summary>
      public HmIDCollection SearchedEdges
      {
         get
         {
            // Holds the edges in the order first popped, after any start edge recorded by Run.
            if (m_searchedEdges == null)
            {
               m_searchedEdges = new HmIDCollection();
            }
            return m_searchedEdges;
         }
      }

      /// <summary>
      /// DFSWithoutGraph Run from Node
      /// </summary>
      /// <param name = "nodeId">int</param>
      public void RunFromNode( int nodeId )
      {
         Stack<int> searchEdgeStack = new Stack<int>();
         // m_nodeSearched.Add throws ArgumentException if nodeId was already reached on this
         // instance, so each start node must be new to it. Every edge listed for the start node is
         // pushed without filtering.
         m_searchedNodes.Add( nodeId );
         m_nodeSearched.Add( nodeId, true );
         if ( m_nodeConnectedEdgesMap.ContainsKey( nodeId ) )
         {
            IList<int> connectedEdges = m_nodeConnectedEdgesMap[ nodeId ];
            foreach ( int edgeId in connectedEdges )
            {
               searchEdgeStack.Push( edgeId );
            }
         }

         while ( searchEdgeStack.Count != 0 )
         {
            // An edge can sit on the stack more than once if two nodes push it before it is
            // popped. The ContainsKey checks keep each edge and node recorded only once.
            int edgeId = searchEdgeStack.Pop();
            if ( !m_edgeSearched.ContainsKey( edgeId ) )
            {
               m_searchedEdges.Add( edgeId );
               m_edgeSearched.Add( edgeId, true );
            }
            int nextNodeId;
            if ( m_traceDirection == TraceDirection.Downstream )
            {
               nextNodeId = (int)m_edgeStopIdMap[ edgeId ];
            }
            else if ( m_traceDirection == TraceDirection.Upstream )
            {
               nextNodeId = (int)m_edgeStartIdMap[ edgeId ];
            }
            else
            {
               // When the trace has neither direction, the edge leads to whichever end has not
               // been reached yet, preferring its start end. An edge whose ends are both reached
               // is still recorded but leads nowhere.
               int upStreamNodeId = (int)m_edgeStartIdMap[ edgeId ];
               int downStreamNodeId = (int)m_edgeStopIdMap[ edgeId ];
               if ( m_nodeSearched.ContainsKey( upStreamNodeId ) )
               {
                  if ( m_nodeSearched.ContainsKey( downStreamNodeId ) )
                  {
                     continue;
                  }
                  nextNodeId = downStreamNodeId;
               }
               else
               {
                  nextNodeId = upStreamNodeId;
               }
            }
            // Only a newly reached node is expanded, pushing those of its edges not yet recorded.
            // Because reached nodes are never expanded again, the search ends on networks that
            // contain loops.
            if ( !m_nodeSearched.ContainsKey( nextNodeId ) )
            {
               m_searchedNodes.Add( nextNodeId );
               m_nodeSearched.Add( nextNodeId, true );
               if ( m_nodeConnectedEdgesMap.ContainsKey( nextNodeId ) )
               {
                  IList<int> connectedEdges = m_nodeConnectedEdgesMap[ nextNodeId ];
                  foreach ( int connectedEdgeId in connectedEdges )
                  {
                     if ( !m_edgeSearched.ContainsKey( connectedEdgeId ) )
                     {
                        searchEdgeStack.Push( connectedEdgeId );
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// CreateNodeConnectedEdgesMap
      /// </summary>
      private void CreateNodeConnectedEdgesMap()
      {
         // For traces in neither direction, incoming links must be added first. AddIncomingLinks
         // replaces the map, so it would discard any outgoing entries added before it.
         m_nodeConnectedEdgesMap = new Dictionary<int, IList<int>>();
         if ( m_traceDirection == TraceDirection.Downstream )
         {
            AddOutgoingLinks();
         }
         else if ( m_traceDirection == TraceDirection.Upstream )
         {
            AddIncomingLinks();
         }
         else
         {
            AddIncomingLinks();
            AddOutgoingLinks();
         }
      }

      /// <summary>
      /// AddIncomingLinks
      /// </summary>
      private void AddIncomingLinks()
      {
         // Groups each active edge of an accepted type under its stop node. An upstream trace then
         // moves from a node to the edges that end at it, and on to their start nodes.
         m_nodeConnectedEdgesMap = new Dictionary<int, IList<int>>();
         IDictionaryEnumerator edgeStopEnumerator = m_edgeStopIdMap.GetEnumerator();
         while ( edgeStopEnumerator.MoveNext() )
         {
            int linkId = (int)edgeStopEnumerator.Key;
            if ( (bool) m_isEdgeActiveMap[ linkId ] && (IsEdgeValid(linkId)== true))
            {
               int stopNodeId = (int)edgeStopEnumerator.Value;
               if ( !m_nodeConnectedEdgesMap.ContainsKey( stopNodeId ) )
               {
                  IList<int> edgeIds = new List<int>( 4 );
                  edgeIds.Add( linkId );
                  m_nodeConnectedEdgesMap.Add( stopNodeId, edgeIds );
               }
               else
               {
                  IList<int> edgeIds = m_nodeConnectedEdgesMap[ stopNodeId ];
                  edgeIds.Add( linkId );
               }
            }
         }
      }

      /// <summary>
      /// AddOutgoingLinks to the adjacency list structure
      /// </summary>
      private void AddOutgoingLinks()
      {
         // Groups each active edge of an accepted type under its start node, adding to the
         // existing map rather than replacing it.
         IDictionaryEnumerator edgeStartEnumerator = m_edgeStartIdMap.GetEnumerator();
         while ( edgeStartEnumerator.MoveNext() )
         {
            int linkId = (int)edgeStartEnumerator.Key;
            if ( (bool)m_isEdgeActiveMap[ linkId ] && ( IsEdgeValid( linkId ) == true ) )
            {
               int startNodeId = (int)edgeStartEnumerator.Value;
               if ( !m_nodeConnectedEdgesMap.ContainsKey( startNodeId ) )
               {
                  IList<int> edgeIds = new List<int>( 4 );
                  edgeIds.Add( linkId );
                  m_nodeConnectedEdgesMap.Add( startNodeId, edgeIds );
               }
               else
               {
                  IList<int> edgeIds = m_nodeConnectedEdgesMap[ startNodeId ];
                  edgeIds.Add( linkId );
               }
            }
         }
      }

      /// <summary>
      /// IsNodeValid
      /// </summary>
      /// <param name="nodeId"></param>
      /// <returns></returns>
      private bool IsNodeValid( int nodeId )
      {
         // Returns true only for the listed node element types, using the type stored for nodeId
         // in the element-types map.
         int type = (int)m_elementTypesMap[ nodeId ];
         if ( (type == (int)DomainElementType.WaterNode)
               || (type == (int)DomainElementType.HmHydraulicNode)
               || (type == (int)DomainElementType.Junction)
               || (type == (int)DomainElementType.ManholeElementManager)
               || (type == (int)DomainElementType.WWTP)
               || (type == (int)DomainElementType.IdahoReservoirElementManager)
               || (type == (int)DomainElementType.OutfallElementManager)
               || (type == (int)DomainElementType.Tank)
               || (type == (int)DomainElementType.PondOutletStructureElementManager) )
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// IsEdgeValid
      /// </summary>
      /// <param name="edgeId"></param>
      /// <returns></returns>
      private bool IsEdgeValid( int edgeId )
      {
         // Only conduit, channel, WSPipe and PMP links pass this check, so other link types never
         // enter the adjacency map and cannot be followed. Run can still begin from one, because
         // it checks only the edge-active map.
         int type = (int)m_elementTypesMap[ edgeId ];
         if ( (type == (int)DomainElementType.ConduitElementManager)
               || (type == (int)DomainElementType.ChannelElementManager)
               || (type == (int)DomainElementType.WSPipe)
               || (type == (int)DomainElementType.PMP) )
         {
            return true;
         }
         return false;
      }
   }
}
