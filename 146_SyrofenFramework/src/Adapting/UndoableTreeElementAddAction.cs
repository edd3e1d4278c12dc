#region Namespaces

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Add action for tree elements that also records the new element's parent.
    /// </summary>
    public class UndoableTreeElementAddAction : UndoableDomainElementAddAction
    {

        #region Constructors

        public UndoableTreeElementAddAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel achannel, IDomainProject project, string label, int parentid)
            : base( elementTypeID, amanager, achannel, project, label )
		{
		    m_parentid = parentid;
        } 

        public UndoableTreeElementAddAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, InitializeNewElementDelegate initializeNewElement, int parentId)
            : base( elementTypeID, amanager, channel, project, initializeNewElement )
        {
            m_parentid = parentId;
        }

        #endregion


        #region Public Members
        #endregion


        #region Detailed Members
        #region Instance Variables

        /// <summary>
        /// Get the parent of this element.
        /// </summary>
        protected int ParentID
        {
            get
            {
                return m_parentid;
            }
        }

        #endregion // Variables
        #region Overrides

        #region Actions

        #region DoActionBasic
        /// <summary>
        /// Handles behavior specific to each type of UndoableDomainElementActionBase.
        /// </summary>
        protected override void DoActionBasic()
        {
            // The element exists only after the base add, so the parent can be set only after it.
            // The manager's elements must implement ITreeElement.
            base.DoActionBasic();
            ( ( ITreeElement ) m_manager.Element( m_elementid ) ).ParentID = m_parentid;
        }
        #endregion

        #region RedoActionBasic
        /// <summary>
        /// Redo the action for multitree element add.
        /// </summary>
        protected override void RedoActionBasic()
        {
            // After the restore, any children the element now has are deleted so it comes back as
            // a leaf.
            base.RedoActionBasic();

            // A restore is needed in case this element does not exist in manager list.
            m_manager.Restore( m_elementid );

            // Always make sure the element does not have any children when restoring it.
            // - In case an connectable/multitree element that the user added after this
            // element is connected to this one.
            ModelingElementCollection children = ( ( ITreeElementManager ) m_manager ).ChildrenOfElement( m_elementid );
            // The children are gathered once before deletion starts, and each one is deleted by
            // its own id.
            for ( int i = 0; i < children.Count; i++ )
            {
                m_manager.Delete( children[ i ].Id);
            }
        }
        #endregion

        #endregion // Actions

        #endregion // Overrides
        #endregion // Details
        #region Protected Members
        #endregion
        #region Private Members
        #region Instance Variables
        private int m_parentid;
        #endregion
        #region Overrides
        #endregion
        #region Details
        #endregion
        #endregion
    }
}
