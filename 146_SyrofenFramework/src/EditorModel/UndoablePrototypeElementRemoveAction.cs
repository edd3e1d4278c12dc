/*
 * Removes an existing element through a modeling element manager as an undoable step. The element
 * id is given at construction; do and redo delete it and undo restores it, so the manager must be
 * able to bring back a deleted id. DoSucceeded then tells the prototype tree model to add the node
 * back on undo and to remove it on redo. The first do sends no tree notification.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Undoable action that removes a prototype element.
    /// </summary>
    public class UndoablePrototypeElementRemoveAction : UndoableActionBase
    {
        #region Methods
        /// <summary>
        /// Class Initialization
        /// </summary>
        /// <param name="elementId">Prototype ID that shall be removed.</param>
        /// <param name="elementTypeID">DomainElement Type ID of the prototype</param>
        /// <param name="amanager"> IModelElement manager</param>
        /// <param name="atreeEditorModel">TreeEditorModel containing the element</param>
        public UndoablePrototypeElementRemoveAction(int elementId, int elementTypeID,
            IModelingElementManager amanager, PrototypeTreeEditorModel atreeEditorModel)
        {
            m_elementId = elementId;
            m_manager = amanager;
            m_treeEditorModel = atreeEditorModel;
            m_elementTypeId = elementTypeID;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Given at construction, unlike the add and copy actions where the id comes from the
        /// manager.
        /// </summary>
        private int m_elementId;
        private int m_elementTypeId;
        private IModelingElementManager m_manager;
        private PrototypeTreeEditorModel m_treeEditorModel;
        private IModelingElement Element
        {
            get
            {
                // The element is fetched on first read and cached, so a read of Label before the
                // delete keeps the element object for later labels.
                if (m_elementId > 0)
                {
                    if (m_element == null)
                    {
                        m_element = m_manager.Element(m_elementId);
                    }
                    return m_element;
                }
                return null;
            }
        }
        /// <summary>
        /// The label.
        /// </summary>
        public override string Label
        {
            get
            {
                string aslabel = string.Empty;

                // The prefix needs the manager to also be an IPrototypeDomainElementManager, or
                // the cast throws.
                aslabel = this.m_manager.DomainDataSet.DomainDataSetType().DomainElementType(((IPrototypeDomainElementManager)this.m_manager).DomainElementTypeID).Label + " ";

                // The message combines the type label, the translated prototype word, the id and
                // the element label inside the removeElement text.
                return TextManager.Current["removeElement", aslabel + TextManager.Current["prototype"] + " " + m_elementId + ":" + Element.Label];

            }
        }

        /// <summary>
        /// Element Id.
        /// </summary>
        public int ElementId
        {
            get
            {
                return m_elementId;
            }
        }

        /// <summary>
        /// Do.
        /// </summary>
        protected override void DoActionBasic()
        {
            this.m_manager.Delete(m_elementId);
        }

        /// <summary>
        /// Redo.
        /// </summary>
        protected override void RedoActionBasic()
        {
            // Redo repeats the delete of the same id rather than removing anything new.
            this.m_manager.Delete(m_elementId);
        }

        /// <summary>
        /// Undo this action.
        /// </summary>
        protected override void UndoActionBasic()
        {
            // Undo brings back the same id, which lets a later redo delete it again.
            this.m_manager.Restore(m_elementId);
        }

        /// <summary>
        /// After Do/Undo/Redo succeeds, allow derived classes to do something.
        /// </summary>
        protected override void DoSucceeded()
        {
            switch (m_undoActionState)
            {
                // The first do sends no notification; only undo and redo report node changes to
                // the tree model.
                case UndoableActionState.DoingAction:
                    break;
                case UndoableActionState.UndoingAction:
                    m_treeEditorModel.NotifyTreeNodeAdded(m_elementId, m_elementTypeId);
                    break;
                case UndoableActionState.RedoingAction:
                    m_treeEditorModel.NotifyTreeNodeRemoved(m_elementId, m_elementTypeId);
                    break;
            }
        }

        // private data
        private IModelingElement m_element;
        #endregion
    }
}
