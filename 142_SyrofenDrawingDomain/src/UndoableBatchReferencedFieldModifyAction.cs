/*
 * Sets one reference field to the same referenced element ID for a batch of elements, as an
 * undoable action under one alternative. The first Do records each element's earlier integer value
 * in a map and then writes the new ID. Redo writes the new ID again, and undo writes the recorded
 * values back. Success raises one modified notification that covers all the changed elements and
 * names only the reference field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using Syrofen.Drawing.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Domain
{
   public class UndoableBatchReferencedFieldModifyAction : UndoableDomainElementActionBase
   {
      private HmIDCollection m_idsToChange;
      private int m_newReferencedNodeId;
      private int m_alternativeId;
      private IDomainElementManager m_manager;
      private IAlternativeField m_refField;
      /// <summary>
      /// Filled only by DoActionBasic, so undo depends on Do having run first. An element whose
      /// earlier value was not a boxed int gets no entry here and is set to null on undo.
      /// </summary>
      private Dictionary<int, int> m_oldReferencedIdsMap;

      public UndoableBatchReferencedFieldModifyAction( HmIDCollection idsToChange, IDomainElementManager manager, int newReferencedNodeId,
         IAlternativeField refField, int alternativeId, DomainElementEventChannel channel, IDomainProject project ) :
         base( channel, project )
      {
         m_idsToChange = idsToChange;
         m_newReferencedNodeId = newReferencedNodeId;
         m_manager = manager;
         m_refField = refField;
         m_alternativeId = alternativeId;
      }
      #region Properties

      public override string Label
      {
         get
         {
            return string.Empty;
         }
      }

      #endregion

      #region Methods

      protected override void DoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, string.Format( "Setting {0}", m_refField.Label  ) );

         m_oldReferencedIdsMap = new Dictionary<int, int>( m_idsToChange.Count );
         // The alternative is selected before reading, so the saved values come from the same
         // alternative that the new value is written to.
         m_refField.ActiveAlternativeID = m_alternativeId;
         foreach ( int id in m_idsToChange )
         {
            object oVal = m_refField.GetValue( id );
            // Non-int values, such as null for an unset reference, are not stored. For example,
            // IDs {4, 7} with values 12 and null give the map {4: 12}, and undo then restores 4 to
            // 12 and 7 to null.
            if ( oVal is int )
            {
               m_oldReferencedIdsMap[ id ] = ( int )oVal;
            }
         }

         SetReferencedField( m_newReferencedNodeId );
      }

      protected virtual void SetReferencedField ( int newReferencedId )
      {
         // Set on every call, so redo writes to the stored alternative whatever alternative is
         // active at that moment.
         m_refField.ActiveAlternativeID = m_alternativeId;
         // The cast requires the reference field to also implement IEditField; otherwise it throws
         // InvalidCastException.
         IEditField field = (IEditField)m_refField;

         foreach ( int id in m_idsToChange )
         {
            field.SetValue ( id, newReferencedId );
         }
      }

      protected override void DoSucceeded()
      {
         HmIDCollection fieldIds = new HmIDCollection( 1 );
         fieldIds.Add( m_refField.Id );

         // Listeners receive a new collection copied from the input IDs.
         HmIDCollection idCollection = new HmIDCollection( m_idsToChange );

         DomainElementEventChannel.NotifyElementsModified( m_manager.DomainElementType().Id, idCollection, fieldIds, Project );

         base.DoSucceeded();
      }

      protected override void RedoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, string.Format( "Redo set {0}", m_refField.Label ) );
         SetReferencedField( m_newReferencedNodeId );
      }

      protected override void UndoActionBasic()
      {
         TraceLibrary.WriteLine( HmTraceLevel.Debug2, string.Format( "Undo set {0}", m_refField.Label ) );
         m_refField.ActiveAlternativeID = m_alternativeId;
         IEditField field = ( IEditField ) m_refField;

         foreach ( int id in m_idsToChange )
         {
            // The ContainsKey check sends elements that had no recorded int back to null instead
            // of throwing on a missing key.
            if ( m_oldReferencedIdsMap.ContainsKey( id ) )
            {
               field.SetValue( id, m_oldReferencedIdsMap[ id ] );
            }
            else
            {
               field.SetValue( id, null );
            }
         }
      }

      #endregion
   }
}
