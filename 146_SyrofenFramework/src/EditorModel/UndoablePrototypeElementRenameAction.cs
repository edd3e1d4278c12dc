/*
 * Renames an element and its tree node together as an undoable step. The constructor takes the
 * node model and reads the element id and type id from it. Do and redo remember the element's
 * current label, then write the new label to both the element and the node, while undo writes the
 * remembered label back to both. After undo or redo the tree model is told the node changed; the
 * first do sends no notification.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Undoable action that renames a prototype element.
    /// </summary>
    public class UndoablePrototypeElementRenameAction : UndoableActionBase
    {
        #region Methods
        /// <summary>
        /// Class Initialization
        /// </summary>
        public UndoablePrototypeElementRenameAction(PrototypeElementTreeNodeModel anodeModel,
            IModelingElementManager amanager, PrototypeTreeEditorModel atreeEditorModel,
            string anewLabel)
        {
            m_newLabel = anewLabel;
            // The node's Identifier is cast to int, so the node must carry an int identifier.
            m_elementId = (int)anodeModel.Identifier;
            m_manager = amanager;
            m_treeEditorModel = atreeEditorModel;
            // The type id comes from the node rather than the manager and is used only for tree
            // notifications.
            m_elementTypeId = anodeModel.DomainElementTypeId;
            m_nodeModel = anodeModel;
        }
        #endregion
        #region Properties
        private PrototypeElementTreeNodeModel m_nodeModel ;
        private string m_newLabel;
        /// <summary>
        /// Null until the first do, so undo depends on do having run first.
        /// </summary>
        private string m_oldLabel;
        private int m_elementId;
        private int m_elementTypeId;
        private IModelingElementManager m_manager;
        private PrototypeTreeEditorModel m_treeEditorModel;
        /// <summary>
        /// The element is fetched once and cached; a zero id gives null.
        /// </summary>
        private IModelingElement Element
        {
            get
            {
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

                // Element.Label is read at call time, so the text shows the new name after do and
                // the old name after undo.
                return TextManager.Current["renameElementAction",
                    aslabel + TextManager.Current["prototype"]
                    + " " + m_elementId + ":" + Element.Label];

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
            // The old label is read before overwriting, e.g. renaming A to B stores A here so undo
            // can restore it.
            m_oldLabel = Element.Label;
            Element.Label = m_newLabel;
            this.m_nodeModel.Label = m_newLabel;
        }

        /// <summary>
        /// Redo.
        /// </summary>
        protected override void RedoActionBasic()
        {
            // After an undo the element holds the old label again, so re-reading it here keeps
            // m_oldLabel correct for the next undo.
            m_oldLabel = Element.Label;
            Element.Label = m_newLabel;
            this.m_nodeModel.Label = m_newLabel;
        }

        /// <summary>
        /// Undo this action.
        /// </summary>
        protected override void UndoActionBasic()
        {
            // Element and node are reset together so the tree shows the same name as the element.
            Element.Label = m_oldLabel;
            this.m_nodeModel.Label = m_oldLabel;
        }

        /// <summary>
        /// After Do/Undo/Redo succeeds, allow derived classes to do something.
        /// </summary>
        protected override void DoSucceeded()
        {
            switch (m_undoActionState)
            {
                // Do sends no notification, while undo and redo both send NotifyTreeNodeChanged
                // with the same id and type.
                case UndoableActionState.DoingAction:
                    break;
                case UndoableActionState.UndoingAction:
                    m_treeEditorModel.NotifyTreeNodeChanged(m_elementId, m_elementTypeId);
                    break;
                case UndoableActionState.RedoingAction:
                    m_treeEditorModel.NotifyTreeNodeChanged(m_elementId, m_elementTypeId);
                    break;
            }
        }

        // private data
        private IModelingElement m_element;
        #endregion
    }
}
