/*
 * Switches which prototype element is active on a prototype domain element manager as an undoable
 * step. The constructor takes the previous and new node models and reads their identifiers as
 * element ids. Do and redo set the active prototype id to the new id, and undo sets it back to the
 * previous one. After any of the three succeeds, the tree model is told that the current prototype
 * changed and is marked dirty.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Undoable action that makes a prototype element the current one.
    /// </summary>
    public class UndoablePrototypeElementMakeCurrentAction : UndoableActionBase
    {
        #region Methods
        /// <summary>
        /// Class Initialization
        /// </summary>
        public UndoablePrototypeElementMakeCurrentAction(IPrototypeDomainElementManager amanager,
            PrototypeTreeEditorModel atreeEditorModel,
            PrototypeTreeNodeModel apreviousCurrentNodeModel, PrototypeTreeNodeModel acurrentNodeModel)
        {
            m_previousCurrentNodeModel = apreviousCurrentNodeModel;
            // Both ids are read once here, so both node models must be non-null when the action is
            // built.
            m_previousCurrentElementId = (int)m_previousCurrentNodeModel.Identifier;
            m_currentNodeModel = acurrentNodeModel;
            m_currentElementId = (int)m_currentNodeModel.Identifier;
            m_manager = amanager;
            m_treeEditorModel = atreeEditorModel;
        }
        #endregion
        #region Properties
        private PrototypeTreeNodeModel m_previousCurrentNodeModel ;
        private PrototypeTreeNodeModel m_currentNodeModel;
        private int m_previousCurrentElementId;
        private int m_currentElementId;
        private IPrototypeDomainElementManager m_manager;
        private PrototypeTreeEditorModel m_treeEditorModel;
        private IModelingElement Element
        {
            get
            {
                // Element refers to the new current element, fetched once and cached; a zero id
                // gives null.
                if (m_currentElementId > 0)
                {
                    if (m_element == null)
                    {
                        m_element = m_manager.Element(m_currentElementId);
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

                // No cast is needed here because the manager is already typed as
                // IPrototypeDomainElementManager.
                aslabel = this.m_manager.DomainDataSet.DomainDataSetType().DomainElementType(m_manager.DomainElementTypeID).Label + " ";

                return TextManager.Current["makeScenarioCurrentAction",
                    aslabel + TextManager.Current["prototype"]
                    + " " + m_currentElementId + ":" + Element.Label];
            }
        }

        /// <summary>
        /// Do.
        /// </summary>
        protected override void DoActionBasic()
        {
            // Do and redo write the same id, so repeating them leaves the manager in the same
            // state.
            m_manager.ActivePrototypeID = m_currentElementId;
        }

        /// <summary>
        /// Redo.
        /// </summary>
        protected override void RedoActionBasic()
        {
            m_manager.ActivePrototypeID = m_currentElementId;
        }

        /// <summary>
        /// Undo this action.
        /// </summary>
        protected override void UndoActionBasic()
        {
            // Undo writes back the id read at construction, not whatever was active just before
            // undo.
            m_manager.ActivePrototypeID = m_previousCurrentElementId;
        }

        /// <summary>
        /// After Do/Undo/Redo succeeds, allow derived classes to do something.
        /// </summary>
        protected override void DoSucceeded()
        {
            switch (m_undoActionState)
            {
                case UndoableActionState.DoingAction:
                case UndoableActionState.RedoingAction:
                // All three states pass the same node pair in the same order, so the tree model
                // receives previous and current as given at construction, even on undo.
                case UndoableActionState.UndoingAction:
                    m_treeEditorModel.NotifyCurrentPrototypeChanged(m_previousCurrentNodeModel, m_currentNodeModel);
                    // The tree model is marked dirty after every step, including undo.
                    m_treeEditorModel.MakeDirty();
                    break ;
            }
        }

        // private data
        private IModelingElement m_element;
        #endregion
    }
}
