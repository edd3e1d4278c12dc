/*
 * Adds a new element through a modeling element manager as an undoable step and keeps a prototype
 * tree model in step with it. Doing the action adds the element, stores the id the manager returns
 * and labels it with the tree model's next label. Undo deletes that id and redo restores it, so
 * the same id is used across all three. After each successful step, DoSucceeded tells the tree
 * model to add or remove the matching node.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Undoable action that adds a prototype element.
    /// </summary>
    public class UndoablePrototypeElementAddAction : UndoableActionBase
    {
        #region Methods
        /// <summary>
        /// Class Initialization
        /// </summary>
        public UndoablePrototypeElementAddAction(int elementTypeID,
            IModelingElementManager amanager, PrototypeTreeEditorModel atreeEditorModel, string label)
        {
            m_manager = amanager;
            
            m_treeEditorModel = atreeEditorModel;

            m_elementTypeId = elementTypeID;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Zero until DoActionBasic runs; only ids above zero are treated as real elements by the
        /// Element getter.
        /// </summary>
        private int m_elementId = 0;
        private int m_elementTypeId ;
        private IModelingElementManager m_manager;
        private PrototypeTreeEditorModel m_treeEditorModel;
        private IModelingElement Element
        {
            get
            {
                // The element is fetched once and cached; while the id is zero the getter yields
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

                // The prefix is the manager's domain element type label plus a space; it needs the
                // manager to also be an IPrototypeDomainElementManager, or the cast throws.
                aslabel = this.m_manager.DomainDataSet.DomainDataSetType().DomainElementType(((IPrototypeDomainElementManager)this.m_manager).DomainElementTypeID).Label + " ";

                // Read this only after the action has run, since Element is null while the id is
                // zero.
                return TextManager.Current["addElement", aslabel+TextManager.Current["prototype"] + " " + m_elementId + ":" + Element.Label];
                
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
            // The id returned here is kept for undo and redo, which delete and restore it rather
            // than adding again.
            m_elementId = this.m_manager.Add();
            Element.Label = m_treeEditorModel.NextElementLabel(m_manager, m_elementTypeId);

            // For element type id 69 only, the new element's Physical_PipeMaterial field is set to
            // the translated DuctileIronMaterial text.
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
            m_manager.Restore(m_elementId);
        }

        /// <summary>
        /// Undo this action.
        /// </summary>
        protected override void UndoActionBasic()
        {
            this.m_manager.Delete(m_elementId);

            // When the delete empties the manager, the active prototype id is reset to zero so it
            // no longer names the removed element.
            if (this.m_manager.Count == 0)
                ((IPrototypeManager)m_manager).ActivePrototypeID = 0;

        }

        /// <summary>
        /// After Do/Undo/Redo succeeds, allow derived classes to do something.
        /// </summary>
        protected override void DoSucceeded()
        {
            // Doing and redoing both make the element exist, so both add a tree node; undo removes
            // it.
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
        #endregion
    }
}
