#region Imports

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Support;

#endregion

namespace Syrofen.Framework.Adapting
{
    #region Imports
    using Framework.Application;
    #endregion

    /// <summary>
    /// Handles removal of a tree element + all of its descendants.
    /// </summary>
    public class UndoableTreeElementRemoveAction : UndoableDomainElementRemoveAction
    {
        #region ContainersVar

        /// <summary>
        /// The element and all its descendants as they were at construction; undo keeps only these.
        /// </summary>
        Hashset m_existingElementIds = new Hashset();

        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public UndoableTreeElementRemoveAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel achannel, IDomainProject project, int elementId) :
              base(elementTypeID, amanager, achannel, project, new HmIDCollection(new int[] { elementId }))
        {
            // Fill container with direct + indirect children element ids that exist in the manager before the undo.
            for (int i = 0; i < m_elementids.Count; i++)
            {
                HarvestExistingElementIds(m_elementids[i]);
            }
        }

        #endregion

        #region UndoActionBasic


        /// <summary>
        /// The base restore may bring back descendants that did not exist when this action was
        /// built, so they are deleted again here.
        /// </summary>
        protected override void UndoActionBasic()
        {
            base.UndoActionBasic();

            // Delete descendant elements that were prematurely restored by undo - assumes that the container
            // of existing element ids is updated appropriately by undo operation.
            for (int i = 0; i < m_elementids.Count; i++)
            {
                DeletePrematurelyRestoredChildren(m_elementids[i]);
            }
        }

        #endregion

        #region RemovePrematurelyRestoredChildren

        /// <summary>
        /// Remove parent element + children whose ids are not found in the existing element ids container.
        /// </summary>
        /// <param name="parentid">Element whose children to check for restored state.</param>
        private void DeletePrematurelyRestoredChildren(int parentid)
        {
            // If the parentid wasn't found in the original container, the element to which it refers
            // was prematurely restored by undo...delete the premature element.
            if (!m_existingElementIds.Contains(parentid))
            {
                m_manager.Delete(parentid);
            }

            // Recurse through nested children - parent element does not exist in undo tree so this won't get
            // confused by nested parents or cyclic tree structures.
            ModelingElementCollection children = ((ITreeElementManager)m_manager).ChildrenOfElement(parentid);
            for (int i = 0; i < children.Count; i++)
            {
                int childId = children[i].Id;
                DeletePrematurelyRestoredChildren(childId);
            }
        }

        #endregion

        #region HarvestExistingChildren

        /// <summary>
        /// Store ids of existing element and all of its children.
        /// </summary>
        /// <param name="parentid">Element whose children to store.</param>
        private void HarvestExistingElementIds(int parentid)
        {
            // Each child is added both here and in the recursive call; the set makes the repeat
            // harmless.
            m_existingElementIds.Add(parentid);

            ModelingElementCollection children = ((ITreeElementManager)m_manager).ChildrenOfElement(parentid);
            for (int i = 0; i < children.Count; i++)
            {
                int childId = children[i].Id;
                m_existingElementIds.Add(childId);
                HarvestExistingElementIds(childId);
            }
        }

        #endregion

    }
}
