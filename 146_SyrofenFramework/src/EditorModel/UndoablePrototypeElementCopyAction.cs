/*
 * Copies an existing element through a modeling element manager as an undoable step and keeps a
 * prototype tree model in step. Doing the action copies the source id, keeps the id of the copy
 * and labels it from the translated CopyOf text filled with the source label passed in. Undo
 * deletes the copy and redo restores that same id. After each successful step, DoSucceeded tells
 * the tree model to add or remove the node.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Undoable action that copies a prototype element.
    /// </summary>
    public class UndoablePrototypeElementCopyAction : UndoableActionBase
    {
        #region Methods
        /// <summary>
        /// Class Initialization
        /// </summary>
        public UndoablePrototypeElementCopyAction(int elementTypeID,
            IModelingElementManager amanager, PrototypeTreeEditorModel atreeEditorModel,int id, string label)
        {
            // Source element id and label, used only when the copy is first made.
            m_id = id;
            m_label = label;
            m_manager = amanager;
            m_treeEditorModel = atreeEditorModel;
            m_elementTypeId = elementTypeID;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Id of the copy, zero until DoActionBasic runs and then reused by undo and redo.
        /// </summary>
        private int m_elementId = 0;
        private int m_elementTypeId;
        private IModelingElementManager m_manager;
        private PrototypeTreeEditorModel m_treeEditorModel;
        private IModelingElement Element
        {
            get
            {
                // The copy is fetched once and cached; while the id is zero the getter yields
                // null.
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

                // Read this only after the copy exists, since Element is null while the id is
                // zero.
                return TextManager.Current["copyElement", aslabel + TextManager.Current["prototype"] + " " + m_elementId + ":" + Element.Label];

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
            m_elementId = this.m_manager.Copy(m_id);
            // The label comes from the stored source label, not from the source element, e.g. a
            // label passed in as Main becomes the translated CopyOf text filled with Main.
            Element.Label = TextManager.Current["CopyOf", m_label];

            // For element type id 69 only, the copy's Physical_PipeMaterial field is set to the
            // translated DuctileIronMaterial text.
            if (m_elementTypeId == 69)
            {
                IEditField pipeMaterial = ((IPrototypeDomainElementManager)m_manager).PrototypeDomainElementField("Physical_PipeMaterial", "Physical") as IEditField;
                pipeMaterial.SetValue(m_elementId, TextManager.Current["DuctileIronMaterial"]); 
            }
        }

        /// <summary>
        /// Redo.
        /// </summary>
        protected override void RedoActionBasic()
        {
            // Redo restores the deleted copy instead of copying again, so the id and label set by
            // the first do stay in place.
            m_manager.Restore(m_elementId);
        }

        /// <summary>
        /// Undo this action.
        /// </summary>
        protected override void UndoActionBasic()
        {
            this.m_manager.Delete(m_elementId);

            // When the delete empties the manager, the active prototype id is reset to zero.
            if (this.m_manager.Count == 0)
                ((IPrototypeManager)m_manager).ActivePrototypeID = 0;

        }

        /// <summary>
        /// After Do/Undo/Redo succeeds, allow derived classes to do something.
        /// </summary>
        protected override void DoSucceeded()
        {
            // Doing and redoing make the copy exist, so both add a tree node; undo removes it.
            switch (m_undoActionState)
            {
                case UndoableActionState.DoingAction:
                case UndoableActionState.RedoingAction:
                    m_treeEditorModel.NotifyTreeNodeAdded(m_elementId, m_elementTypeId);
                    break;
                case UndoableActionState.UndoingAction:
                    m_treeEditorModel.NotifyTreeNodeRemoved(m_elementId, m_elementTypeId);
                    break;
            }
        }

        // private data
        private IModelingElement m_element;
        private int m_id;
        private string m_label;
        #endregion
    }
}
