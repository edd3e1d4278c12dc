/*
 * Base class for undoable actions that move one end of a link from one node to another. Do and
 * redo write the new node into the link's start or stop topology field, move the matching end
 * point of the link's polyline onto the node, and may set the new node's downstream reference to
 * the link. Undo reconnects the link to the old node and restores that reference. Whether the
 * first or last polyline point moves, and how the reference is set, depends on whether the
 * instance is an UndoableDomainElementReconnectStartAction. Success notifies listeners about the
 * link and, when the reference was written, about the new node.
 */
using System.Drawing;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;


namespace Syrofen.Drawing.Domain
{
   public abstract class UndoableDomainElementReconnectActionBase : UndoableDomainElementActionBase
   {
      /// <summary>
      /// The element type ID compared with the new node's type to choose the referenced culvert
      /// branch in UpdateDownstream and DoSucceeded.
      /// </summary>
      private const int CulvertElementTypeId = 800;

      private int m_linkId;
      IDomainElementManager m_linkManager;
      private string m_linkStartOrStopTopologyFieldName;
      private int m_newNodeId;
      private IDomainElementManager m_newNodeManager;
      private int m_oldNodeId;
      private IDomainElementManager m_oldNodeManager;
      /// <summary>
      /// Set once UpdateDownstream has written the new node's downstream or culvert reference.
      /// After that, later calls write regardless of the current value, and DoSucceeded reports the
      /// node.
      /// </summary>
      private bool m_directedNodeUpdated;
      /// <summary>
      /// The reference value read by the last UpdateDownstream call that recorded one; undo hands
      /// it back to UpdateDownstream.
      /// </summary>
      private object m_previousDownstreamLinkId;
            
      public UndoableDomainElementReconnectActionBase( int linkId, IDomainElementManager linkManager, string linkStartOrStopTopologyFieldName,
         int newNodeId, IDomainElementManager newNodeManager, int oldNodeId, IDomainElementManager oldNodeManager, DomainElementEventChannel channel, 
         IDomainProject project, GeometryPoint? newPoint, GeometryPoint? oldPoint)
         : base( channel, project )
      {
         m_linkId = linkId;
         m_linkManager = linkManager;
         m_linkStartOrStopTopologyFieldName = linkStartOrStopTopologyFieldName;
         m_newNodeId = newNodeId;
         m_newNodeManager = newNodeManager;
         m_oldNodeId = oldNodeId;
         m_oldNodeManager = oldNodeManager;
         NewPoint = newPoint;
         OldPoint = oldPoint;
      }

      #region Properties

      public override string Label
      {
         get
         {
            // The label text is built with the link element's own label as its argument.
            return TextManager.Current[ "hdd.UndoabelDomainElementReconnectActionLabel", m_linkManager.Element( m_linkId ).Label ];
         }
      }

      protected IDomainElementManager LinkElementManager
      {
         get
         {
            return m_linkManager;
         }
      }

      protected int LinkId
      {
         get
         {
            return m_linkId;
         }
      }    
       
      protected IDomainElementManager NewDomainElementManager
      {
         get
         {
            return m_newNodeManager;
         }
      }

      protected IDomainElementManager OldDomainElementManager
      {
         get
         {
            return m_oldNodeManager;
         }
      }

      protected int NewNodeID
      {
         get
         {
            return m_newNodeId;
         }
      }      

      protected int OldNodeID
      {
         get
         {
            return m_oldNodeId;
         }
      }
      
      /// <summary>
      /// Unlike the node actions, these field properties look the field up again on every access
      /// rather than caching it.
      /// </summary>
      private IEditField LinkStartOrStopField
      {
         get
         {
            return ( IEditField ) m_linkManager.DomainElementField( m_linkStartOrStopTopologyFieldName, 
               "HMIDataSetTopology" );
         }
      }

      private IGeometryPolylineField LinkGeometryField
      {
         get
         {
            return ( IGeometryPolylineField ) m_linkManager.DomainElementField( "HMIGeometry",
               "HmiDataSetGeometry" );
         }
      }

      private IEditField ReferencedCulvertIDField
      {
         get
         {
            return ( IEditField ) m_newNodeManager.DomainElementField( "HMIDataSetTopology_ReferencedCulvert",
               "HMIDataSetTopology" );
         }
      }


      /// <summary>
      /// Optional positions that replace the node's stored geometry point, but only for polygon
      /// nodes.
      /// </summary>
      private GeometryPoint? NewPoint { get; set;}
      private GeometryPoint? OldPoint { get; set;}

      #endregion

      #region Methods

      protected virtual void ReconnectToNode( IDomainElementManager nodeManager, int nodeId, GeometryPoint? point )
      {
         // An ID of zero or less disconnects the end by storing null; the polyline is then left
         // unchanged.
         if ( nodeId > 0 )
         {
            LinkStartOrStopField.SetValue( m_linkId, nodeId );
         }
         else
         {
            LinkStartOrStopField.SetValue( m_linkId, null );
         }

         IGeometryPolylineField lineField = LinkGeometryField;
         // The link and node geometry are both read in feet, so the copied point is in the same
         // units as the polyline.
         lineField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
         GeometryPoint[] lineFieldPoints = lineField.GetPoints( m_linkId );

         if ( nodeId > 0 )
         {   
            GeometryPoint nodePoint;
            // A supplied point is used only for polygon nodes; every other node shape, or a
            // missing point, takes the node's stored geometry point.
            if ( !point.HasValue || nodeManager.DomainElementType().DomainElementShapeType() != DomainElementShapeType.Polygon )
            {
               IGeometryPointField pointField = GetNodeGeometryField( nodeManager );
               pointField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
               nodePoint = pointField.GetPoint( nodeId );
            }
            else
            {
               nodePoint = point.Value;
            }

            // A start action moves the first vertex, and any other subclass moves the last one;
            // for a three-point line, a stop reconnect replaces index 2.
            if ( this is UndoableDomainElementReconnectStartAction )
            {
               lineFieldPoints[ 0 ] = nodePoint;
            }
            else
            {
               lineFieldPoints[ lineFieldPoints.Length - 1 ] = nodePoint;
            }

            lineField.SetPoints( m_linkId, lineFieldPoints );
         }
      }

      protected override void DoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Reconnecting (" + m_linkStartOrStopTopologyFieldName + ") " + m_linkId );       

         ReconnectToNode( m_newNodeManager, m_newNodeId, this.NewPoint );

         UpdateDownstream( m_newNodeManager, m_newNodeId, m_linkId );
      }

      protected override void DoActionComplete()
      {
         base.DoActionComplete();
      }

      protected override void DoActionStart()
      {
         base.DoActionStart();
      }

      protected override void DoSucceeded()
      {
         DomainElementEventChannel.NotifyElementsModified( m_linkManager.DomainElementType().Id, new HmIDCollection( new int[] { m_linkId } ), new HmIDCollection( new int[] { LinkGeometryField.Id, LinkStartOrStopField.Id } ), Project );

         if(m_directedNodeUpdated)
         {
            // Culverts report the referenced culvert field, and other node types report the
            // downstream link field.
            if ( m_newNodeManager.DomainElementType().Id == CulvertElementTypeId)
            {
               DomainElementEventChannel.NotifyElementsModified ( m_newNodeManager.DomainElementType().Id, new HmIDCollection ( new int[] { m_newNodeId } ), new HmIDCollection ( new int[] { ReferencedCulvertIDField.Id } ), Project );
            }
            else
            {
               DomainElementEventChannel.NotifyElementsModified ( m_newNodeManager.DomainElementType().Id, new HmIDCollection ( new int[] { m_newNodeId } ), new HmIDCollection ( new int[] { GetDownstreamLinkIDField(m_newNodeManager).Id } ), Project );
            }
         }
         base.DoSucceeded();
      }

      protected override void RedoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Redoing Reconnect (" + m_linkStartOrStopTopologyFieldName + ") " + m_linkId );
         ReconnectToNode( m_newNodeManager, m_newNodeId, this.NewPoint );
         UpdateDownstream( m_newNodeManager, m_newNodeId, m_linkId );
      }

      protected override void UndoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Undoing Reconnect (" + m_linkStartOrStopTopologyFieldName + ") " + m_linkId );
         ReconnectToNode( m_oldNodeManager, m_oldNodeId, this.OldPoint );
         // The reference is restored on the new node, not the old one, because the new node is the
         // one UpdateDownstream may have changed during Do.
         UpdateDownstream( m_newNodeManager, m_newNodeId, m_previousDownstreamLinkId );
      }

      private IGeometryPointField GetNodeGeometryField( IDomainElementManager nodeManager )
      {
         return ( IGeometryPointField ) nodeManager.DomainElementField( "HMIGeometry", "HmiDataSetGeometry" );
      }

      #endregion

      private IEditField GetDownstreamLinkIDField ( IDomainElementManager nodeManager )
      {
         return (IEditField) nodeManager.DomainElementField ( "HMITopologyDownstreamLinkID", "HMIDataSetTopology" );
      }

       private void UpdateDownstream(IDomainElementManager nodeManager, int nodeId, object downstreamID)
      {
         // Skipped when the manager is missing or the ID is zero or less, which covers undoing to
         // a disconnected end.
         if ( nodeManager != null && nodeId > 0 )
         {
            DomainElementShapeType nodeType = nodeManager.DomainElementType().DomainElementShapeType();

            if ( nodeType == DomainElementShapeType.DirectedNode )
            {
               IEditField downstreamIdField = GetDownstreamLinkIDField ( nodeManager );

               object val = downstreamIdField.GetValue(nodeId);
               // On the first Do the reference is overwritten only when it is empty, so an
               // existing downstream link is kept. Once a run has written it, later calls always
               // write.
               if( val == null || m_directedNodeUpdated)
               {
                  if ( this is UndoableDomainElementReconnectStartAction)
                  {
                     downstreamIdField.SetValue ( nodeId, downstreamID );
                     m_directedNodeUpdated = true;
                  }
                  else
                  {
                     //cannot set downstream link field for reconnecting stop link.
                     IDomainDataSetSearch search = nodeManager.DomainDataSet as IDomainDataSetSearch;

                     HmIDCollection incomingLinks = search.GetIncomingLinkIDsToNode ( nodeId );
                     // For a stop reconnect the node's downstream is set only when the node has
                     // two or more incoming links, or when an earlier run already set it.
                     if ( incomingLinks.Count >= 2 || m_directedNodeUpdated )
                     {
                        downstreamIdField.SetValue ( nodeId, downstreamID );
                        m_directedNodeUpdated = true;
                     }
                  }
                  // In this branch the value is saved for undo only when the condition above was
                  // met.
                  m_previousDownstreamLinkId = val;
               }
            }
            else if ( nodeManager.DomainElementType().Id == CulvertElementTypeId )
            {
               IEditField referencedCulvertIdField = ReferencedCulvertIDField;
               object val = referencedCulvertIdField.GetValue(nodeId); 
               if( val == null || m_directedNodeUpdated)
               {
                  referencedCulvertIdField.SetValue ( nodeId, downstreamID );
                  m_directedNodeUpdated = true;
               }
               // Unlike the directed node branch, the value is recorded even when the field was
               // not written.
               m_previousDownstreamLinkId = val;
            }
         }
      }      
   }
}
