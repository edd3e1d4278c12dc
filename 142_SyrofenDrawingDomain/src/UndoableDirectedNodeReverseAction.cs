/*
 * Holds two undoable actions on a directed node's topology. The reverse action swaps the node's
 * upstream and downstream references. Its constructor either takes both IDs or reads the
 * downstream one and works out the upstream one from connected links. Do writes the old upstream
 * ID as the new downstream, and undo writes the old downstream back. Pumps whose physical
 * alternative has a suction field write both the downstream link and the suction element; other
 * nodes write either the downstream link field or, when their type lacks it, the referenced
 * culvert field. The set action records the node's current downstream link when it is built and
 * replaces it with a given link on do and redo.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Domain
{
   public class UndoableDirectedNodeReverseAction : UndoableDomainElementActionBase
   {
      /// <summary>
      /// Compared with the element type ID to decide whether the suction field path applies.
      /// </summary>
      private const int PumpElementTypeId = 68;

      protected int m_elementTypeId;
      protected IDomainElementManager m_manager;
      protected int m_elementId;
      /// <summary>
      /// Boxed element or link IDs, or null when there is none; the reverse swaps these two between
      /// the downstream and upstream roles.
      /// </summary>
      protected object m_upstreamId;
      protected object m_downstreamId;

      /// <summary>
      /// These fields start null and are filled on first use by the private properties below, then
      /// reused.
      /// </summary>
      private IEditField m_downstreamLinkIdField = null;
      private IFieldType m_downstreamLInkIDFieldType = null;
      private IEditField m_referencedCulvert = null;
      private IEditField m_suctionElementIdField = null;
      /// <summary>
      /// Fixed at construction and chooses the pump path in every later read and write.
      /// </summary>
      private bool m_isPump;

      public UndoableDirectedNodeReverseAction( int elementTypeId, int elementId, IDomainElementManager manager,
         DomainElementEventChannel channel, IDomainProject project, int upstreamId, int downstreamId ) :
         base( channel, project )
      {
         m_elementTypeId = elementTypeId;
         m_elementId = elementId;
         m_manager = manager;
         // Zero or negative IDs are stored as null, so null is what later gets written for them.
         m_upstreamId = upstreamId > 0 ? upstreamId : null;
         m_downstreamId = downstreamId > 0 ? downstreamId : null;
         m_isPump = CheckIfElementIsPumpThatSupportsSuctionLink( elementTypeId );
      }

      /// <summary>
      /// Reads the current references from the data set instead of taking them from the caller.
      /// </summary>
      public UndoableDirectedNodeReverseAction( int elementTypeId, int elementId, IDomainElementManager manager,
         DomainElementEventChannel channel, IDomainProject project ) :
         base( channel, project )
      {
         m_elementTypeId = elementTypeId;
         m_elementId = elementId;
         m_manager = manager;
         m_isPump = CheckIfElementIsPumpThatSupportsSuctionLink( elementTypeId );

         if ( IsPump )
         {
            // For a pump the suction element fills the upstream role, so both sides are read
            // directly from fields and no link search is done.
            m_downstreamId = DownstreamLinkID.GetValue ( m_elementId );
            m_upstreamId = SuctionElementID.GetValue ( m_elementId );

            return;
         }

         // Types that do not support the downstream link field type keep their downstream
         // reference in the referenced culvert field, which is read instead.
         if ( m_manager.DomainElementType().SupportsFieldType( DownstreamLinkIDFieldType.Id, true ) )
         {            
            m_downstreamId = DownstreamLinkID.GetValue ( m_elementId );
         }
         else //culvert
         {
            m_downstreamId = ReferencedCulvert.GetValue ( m_elementId );
         }

         // Setting upstreamid is a hack. This should be put in the
         //fix up rule class. We shold be doing a interface call.
         //Currently the UI does not have this functionality if the node is not connected.
         //Added to complete the use case.
         IDomainDataSetSearch search = manager.DomainDataSet as IDomainDataSetSearch;
         // The incoming and outgoing link IDs of the node feed the choice of upstream ID below.
         HmIDCollection incomingLinks = search.GetIncomingLinkIDsToNode( m_elementId );
         HmIDCollection outcomingLinks = search.GetOutcomingLinkIDsFromNode( m_elementId );
                  
         if ( incomingLinks.Count > 0 )
         {
            // Also change the direction of this incoming link if its downstream ID
            //matches the downstreamId of the reverseNode action.
            if ( m_downstreamId == null || incomingLinks[0] != ( int ) m_downstreamId )//no downstream id label from the UI
            {
               m_upstreamId = incomingLinks[0];            
            }
            else
            {
               if ( incomingLinks.Count > 1 )
               {
                  m_upstreamId = incomingLinks[1];
               }
               else if ( outcomingLinks.Count > 0 )
               {
                  m_upstreamId = outcomingLinks[0];
               }
               else
               {
                  m_upstreamId = null;
               }
            }
         }
         else if ( outcomingLinks.Count > 0 )
         {
            // With no incoming links, the first outgoing link that differs from the downstream ID
            // is taken. Equals compares the boxed int by value, and if every outgoing link
            // matches, the upstream ID keeps its default of null.
            for ( int i = 0; i < outcomingLinks.Count; i++ )
            {
               if ( !outcomingLinks[i].Equals( m_downstreamId ) )
               {
                  m_upstreamId = outcomingLinks[i];
                  break;
               }
            }
         }
         else
         {
            m_upstreamId = null;
         }
      }
                  
      #region Properties

      public override string Label
      {
         get
         {
            return TextManager.Current[ "hdd.UndoableDirectedNodeReverseActionReverseDirectedNode" ];
         }
      }

      #endregion

      #region Methods

      /// <summary>
      /// On non-pump nodes only the downstream side is written, and newUpstreamId is not used.
      /// </summary>
      protected void ReverseDirectedNode( object newDownstreamId, object newUpstreamId )
      {
         if ( IsPump )
         {
            DownstreamLinkID.SetValue ( m_elementId, newDownstreamId );
            SuctionElementID.SetValue ( m_elementId, newUpstreamId );

            return;
         }

         if ( m_manager.DomainElementType().SupportsFieldType( DownstreamLinkIDFieldType.Id, true ) )
         {
            DownstreamLinkID.SetValue ( m_elementId, newDownstreamId );
         }
         else
         {
            ReferencedCulvert.SetValue ( m_elementId, newDownstreamId );
         }
      }

      protected override void DoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Reversing Directed Node" );

         // Passing the upstream ID as the new downstream is what reverses the node; undo passes
         // the same two values in the opposite order.
         ReverseDirectedNode( m_upstreamId, m_downstreamId );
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
         // A capacity of 2 leaves room for the suction field that is added for pumps.
         HmIDCollection fieldIds = new HmIDCollection( 2 );
         // The downstream link field ID is always reported; the suction field ID is added only for
         // pumps.
         fieldIds.Add( DownstreamLinkID.Id );

         if ( IsPump)
         {
            fieldIds.Add ( SuctionElementID.Id );
         }
         
         HmIDCollection elementIds = new HmIDCollection( 1 );
         elementIds.Add( m_elementId );

         DomainElementEventChannel.NotifyElementsModified( m_elementTypeId, elementIds, fieldIds, Project );

         base.DoSucceeded();
      }

      protected override void RedoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Redo reverse directed node" );
         ReverseDirectedNode( m_upstreamId, m_downstreamId );
      }

      protected override void UndoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Undo reverse directed node" );
         ReverseDirectedNode( m_downstreamId, m_upstreamId );
      }

      #endregion

      #region Private Methods

      private bool CheckIfElementIsPumpThatSupportsSuctionLink ( int elementTypeId )
      {
         // Both the type ID and the presence of the suction field type in the physical alternative
         // must hold. Because of short-circuit evaluation, the field lookup runs only for the pump
         // type.
         if ( elementTypeId == PumpElementTypeId && m_manager.DomainDataSet.DomainDataSetType().
            AlternativeType( "Physical" ).FieldTypeExists( "Physical_SuctionElementID" ) )
         {
            return true;
         }

         return false;
      }
              
      #endregion

      #region Private Properties

      private IEditField DownstreamLinkID
      {
         get
         {            
            if ( m_downstreamLinkIdField == null )
            {
               // The cast requires the returned field to be editable.
               m_downstreamLinkIdField = ( IEditField )m_manager.DomainElementField( "HMITopologyDownstreamLinkID", "HMIDataSetTopology" );
            }
            return m_downstreamLinkIdField;
         }
      }

      private IFieldType DownstreamLinkIDFieldType
      {
         get
         {
            if ( m_downstreamLInkIDFieldType == null )
            {
               // The second argument passed to SupportsFieldType in the methods above is this
               // field type's Id.
               m_downstreamLInkIDFieldType = m_manager.DomainDataSet.DomainDataSetType().
                  AlternativeType( "HMIDataSetTopology" ).FieldType( "HMITopologyDownstreamLinkID" );
            }
            return m_downstreamLInkIDFieldType;
         }
      }

      private IEditField ReferencedCulvert
      {
         get
         {
            if ( m_referencedCulvert == null )
            {
               m_referencedCulvert = ( IEditField )m_manager.DomainElementField( "HMIDataSetTopology_ReferencedCulvert", "HMIDataSetTopology" );
            }
            return m_referencedCulvert;
         }
      }

      private IEditField SuctionElementID
      {
         get
         {
            if ( m_suctionElementIdField == null )
            {
               m_suctionElementIdField = ( IEditField )m_manager.DomainElementField( "Physical_SuctionElementID", "Physical" );
            }
            return m_suctionElementIdField;
         }
      }

      private bool IsPump
      {
         get
         {
            return m_isPump;
         }
      }
      
      #endregion
   }

   /// <summary>
   /// Replaces a directed node's downstream link with a given link, and restores the earlier link
   /// on undo.
   /// </summary>
   public class UndoableDirectedNodeSetDownstreamLink : UndoableDomainElementActionBase
   {
      protected int m_elementTypeId;
      protected IDomainElementManager m_manager;
      protected int m_elementId;
      protected object m_downstreamId;
      protected object m_previousDownstreamId;

      private IEditField m_downstreamLinkIdField = null;
      
      public UndoableDirectedNodeSetDownstreamLink( int elementTypeId, int elementId, int downstreamLinkId, IDomainElementManager manager,
         DomainElementEventChannel channel, IDomainProject project ) :
         base( channel, project )
      {
         m_elementTypeId = elementTypeId;
         m_elementId = elementId;
         m_manager = manager;
         // The previous value is read at construction, so the action has to be built before the
         // field changes, and undo restores the value seen at that point.
         m_previousDownstreamId = DownstreamLinkID.GetValue ( m_elementId );
         // Stored as given, without the zero-to-null conversion that the reverse action applies.
         m_downstreamId = downstreamLinkId;
      }   
                  
      #region Properties

      public override string Label
      {
         get
         {
            return TextManager.Current[ "hdd.UndoableDirectedNodeReverseActionReverseDirectedNode" ];
         }
      }

      #endregion

      #region Methods

      protected void SetDownstreamLink( object newDownstreamId )
      {
         DownstreamLinkID.SetValue ( m_elementId, newDownstreamId );
      }

      protected override void DoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Setting Downstream Link" );

         SetDownstreamLink( m_downstreamId );
      }

      protected override void DoSucceeded()
      {
         // Only the downstream link field is reported, because it is the only field this action
         // writes.
         HmIDCollection fieldIds = new HmIDCollection( 1 );
         fieldIds.Add( DownstreamLinkID.Id );
         
         HmIDCollection elementIds = new HmIDCollection( 1 );
         elementIds.Add( m_elementId );

         DomainElementEventChannel.NotifyElementsModified( m_elementTypeId, elementIds, fieldIds, Project );

         base.DoSucceeded();
      }

      protected override void RedoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Redo set downstream directed node" );
         SetDownstreamLink( m_downstreamId );
      }

      protected override void UndoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, "Undo set downstream directed node" );
         SetDownstreamLink( m_previousDownstreamId );
      }

      #endregion

      #region Private Properties

      private IEditField DownstreamLinkID
      {
         get
         {            
            if ( m_downstreamLinkIdField == null )
            {
               m_downstreamLinkIdField = ( IEditField )m_manager.DomainElementField( "HMITopologyDownstreamLinkID", "HMIDataSetTopology" );
            }
            return m_downstreamLinkIdField;
         }
      }

      #endregion
   }
}
