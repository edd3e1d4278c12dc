/*
 * An undoable modify action that, once it succeeds, reports a modification of the single edited
 * element. The report carries the element type id given at construction.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Adapting
{
    public class UndoableGISIDModifyAction : UndoableDomainElementModifyAction
    {
        #region Construction

        public UndoableGISIDModifyAction( IDomainElementEditorModel aeditormodel,
                                                int elementTypeId,
                                                int aeditid,
                                                IModelingElementManager manager,
                                                DomainElementEventChannel channel,
                                                IDomainProject project )
            : base( aeditormodel, aeditid, manager, channel, project )
        {
        	// Stored for DoSucceeded, which reports the modification under this type id.
        	ElementTypeID = elementTypeId;
        }

        #endregion

        #region UndoableAction Overrides

        protected override void DoSucceeded()
        {
			// The collection has a capacity of one because only the edited ElementId is reported.
			HmIDCollection affectedIds = new HmIDCollection( 1 );
			affectedIds.Add( ElementId);
            // Passes the stored type id along with the attribute ids and project held by the base
            // action.
            NotifyElementsModified( ElementTypeID, affectedIds, AttributeIds, Project );
        }

        #endregion
		#region Properties

		/// <summary>
		/// Set only in the constructor and read only by DoSucceeded.
		/// </summary>
		private int ElementTypeID {
			get;
			set;
		}
		#endregion
    }
}
