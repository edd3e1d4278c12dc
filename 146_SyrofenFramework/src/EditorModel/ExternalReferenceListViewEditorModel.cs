/*
 * Presents the external reference table as a list view. Rows, fields and columns are all inherited
 * from the table model, and the list-view queries get fixed answers: no checkboxes, no label
 * editing, and image index 0 for every row.
 */
namespace Syrofen.Framework.EditorModel
{
    using Domain;

    using Adapting;
    using Application;
    using Manager;
    using Support;

    using ProjectWiseFacade;

    public class ExternalReferenceListViewEditorModel : ExternalReferenceTableEditorModel, IListViewEditorModel
    {
        #region Constructors

        /// <summary>
        /// Without a domain element id the base table passes 0, which turns filtering off, so every
        /// element of the manager becomes a row.
        /// </summary>
        public ExternalReferenceListViewEditorModel(string name, int elementTypeId, IEmbeddedStickyObjectManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undoManager, IDomainProject project)
            : base(name, elementTypeId, manager, npm, channel, undoManager, project)
        {
        }

        /// <summary>
        /// A positive domainElementId makes the base table show only the references attached to
        /// that domain element.
        /// </summary>
        public ExternalReferenceListViewEditorModel(string name, int elementTypeId, IEmbeddedStickyObjectManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undoManager, IDomainProject project, int domainElementId)
            : base(name, elementTypeId, manager, npm, channel, undoManager, project, domainElementId)
        {
        }

        #endregion

        #region IListViewEditorModel members.

        public bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Ignores its arguments and returns false, reporting the label change as not applied.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        /// <summary>
        /// Like SetRowLabelAt, ignores its arguments and returns false, so no check state is ever
        /// stored.
        /// </summary>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }
        #endregion IListViewEditorModel members.
    }
}
