/*
 * Copies or moves the GIS IDs linked to one domain element onto another, as an undoable action. Do
 * saves the GIS IDs of both elements, clears the source when asked to, and adds the source IDs to
 * the target. Undo clears the target and restores the target's own earlier IDs. When the IDs were
 * moved, undo also puts the source IDs back on the source.
 */
using System.Collections.Specialized;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Domain
{
   public class UndoableDomainElementCopyGISIDsAction : UndoableActionBase
   {
      bool m_shouldClearGISIDsFromFirstNode;
      int m_fromDomainElementID;
      int m_toDomainElementID;
      IDomainDataSetGISIDLinks m_dataSetGISIDLinks;
      StringCollection m_gisIDsFromNode;
      StringCollection m_gisIDsToNode;

      public UndoableDomainElementCopyGISIDsAction( int fromDomainElementID, int toDomainElementID, IDomainDataSetGISIDLinks dataSetGISIDLinks, bool shouldClearGISIDsFromFirstNode )
      {
         m_fromDomainElementID = fromDomainElementID;
         m_toDomainElementID = toDomainElementID;
         m_dataSetGISIDLinks = dataSetGISIDLinks;
         m_shouldClearGISIDsFromFirstNode = shouldClearGISIDsFromFirstNode;
      }

      public override string Label
      {
         get
         {
            return this.ToString();
         }
      }

      protected override void DoActionBasic()
      {
         // Snapshots are taken only on the first run, so redo, which calls this method again,
         // reuses the lists captured before any change.
         if ( m_gisIDsFromNode == null )
         {
            m_gisIDsFromNode = m_dataSetGISIDLinks.GetGISIDsForElementID( m_fromDomainElementID );  //if we are moving, save off old GIS IDs
            if ( m_shouldClearGISIDsFromFirstNode && m_gisIDsFromNode != null && m_gisIDsFromNode.Count > 0)
            {
               m_dataSetGISIDLinks.DeleteAllGISIDs( m_fromDomainElementID );
            }
         }

         if ( m_gisIDsToNode == null )
         {
            // Read before the add below, so undo can put back whatever the target already had.
            m_gisIDsToNode = m_dataSetGISIDLinks.GetGISIDsForElementID( m_toDomainElementID ); //if we are copying, save off the Gis IDs that were already there.
         }

         if ( m_gisIDsFromNode != null && m_gisIDsFromNode.Count > 0 )
         {
            m_dataSetGISIDLinks.AddGISIDsToElementID( this.m_toDomainElementID, m_gisIDsFromNode );
         }
      }

      protected override void UndoActionBasic()
      {   
         // Nothing was added when the source had no IDs, so in that case the target is not
         // cleared.
         if ( m_gisIDsFromNode != null && m_gisIDsFromNode.Count > 0 )
         {
            // This removes every target ID, including ones it had before; those come back from the
            // saved target list below.
            m_dataSetGISIDLinks.DeleteAllGISIDs( this.m_toDomainElementID );
            if ( m_shouldClearGISIDsFromFirstNode )  //only add GIS IDs back to the first node is we moved them off of it.
            {
               m_dataSetGISIDLinks.AddGISIDsToElementID( this.m_fromDomainElementID, m_gisIDsFromNode );
            }
         }

         if ( m_gisIDsToNode != null && m_gisIDsToNode.Count > 0 )
         {
            m_dataSetGISIDLinks.AddGISIDsToElementID( this.m_toDomainElementID, m_gisIDsToNode );
         }
      }

      protected override void RedoActionBasic()
      {
         DoActionBasic();
      }
   }
}
