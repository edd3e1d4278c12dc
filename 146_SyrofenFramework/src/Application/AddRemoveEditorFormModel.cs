/*
 * Abstract base for a form that moves items between a source list and a destination list, where
 * subclasses build both lists through factory methods and implement the add operations. Each list
 * is created on first access and can be disposed and reset by protected helpers, after which the
 * next access builds a new one. When selection is supported, SelectElements sends
 * StartDrawingSelection, subscribes to SelectionEnded and starts an interactive selection in the
 * current project; the handler unsubscribes and sends EndDrawingSelection. GetSelectedIndices maps
 * the interaction's selected items onto indices in the source list.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Application
{
    //Legacy code in need of PPW
    #pragma warning disable 1591
    public abstract class AddRemoveEditorFormModel : PreInitializedSyrofenFormModel
    {
        #region Private Fields

        private bool m_boolSupportsSelection;
        private ISelectionInteractionEx m_selectionInteraction;
        private IAddRemoveListViewEditorModel m_source;
        private IAddRemoveListViewEditorModel m_destination;

        #endregion

        #region Constructors

        public AddRemoveEditorFormModel( bool supportsSelection, ISelectionInteractionEx selectionInteraction) : base("AddRemoveEditorFormModel")
        {
            m_boolSupportsSelection = supportsSelection;
            m_selectionInteraction = selectionInteraction;

            // Selection support requires an interaction; with supportsSelection true and a null
            // interaction, construction throws.
            if (SupportsSelection && SelectionInteraction == null)
            {
                throw new InvalidOperationException("If SupportsSelection is true, you must provide a non-null implementation of ISelectionInteractionEx");
            }
        }

        #endregion

        #region Public Methods

        public abstract void AddToDestination( int index );

        public abstract void AddRangeToDestination( int[] indices );

        public abstract void AddToSource( int index );
        public abstract void AddRangeToSource( int[] indices );

        public void SelectElements()
        {
            if (SupportsSelection && SelectionInteraction != null)
            {
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
                // Subscribing before starting lets a selection that ends during SelectElements
                // still reach the handler and send the end notification.
                SelectionInteraction.SelectionEnded += new EventHandler(SelectionInteraction_SelectionEnded);
                SelectionInteraction.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
            }
        }

        public int[] GetSelectedIndices()
        {
            if (SupportsSelection && SelectionInteraction != null)
            {
                SelectionSetItemCollection selectedItems = SelectionInteraction.SelectedItems;

                // A null selection is replaced by an empty collection, so SelectIndices always
                // gets a collection.
                if (selectedItems == null)
                {
                    selectedItems = new SelectionSetItemCollection();
                }

                // Indices refer to the source list, which is created here if it did not exist yet.
                return Source.SelectIndices(selectedItems);
            }

            // Without selection support the result is an empty array, never null.
            return new int[0];
        }

        #endregion

        #region Public Properties

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }

        public IAddRemoveListViewEditorModel Source
        {
            get
            {
                if (m_source == null)
                {
                    // Built by the subclass factory only on first access, or again after
                    // DisposeSource.
                    m_source = NewSourceAddRemoveList();
                }

                return m_source;
            }
        }

        public IAddRemoveListViewEditorModel Destination
        {
            get
            {
                if (m_destination == null)
                {
                    m_destination = NewDestinationAddRemoveList();
                }

                return m_destination;
            }
        }

        public bool SupportsSelection
        {
            get { return m_boolSupportsSelection; }
        }

        public ISelectionInteractionEx SelectionInteraction
        {
            get {return m_selectionInteraction; }
        }

        #endregion

        #region Protected Methods

        protected void DisposeSource()
        {
            if (m_source != null)
            {
                m_source.Dispose();
            }

            // The field is reset even when already null, so the next Source access calls the
            // factory again.
            m_source = null;
        }

        protected void DisposeDestination()
        {
            if (m_destination != null)
            {
                m_destination.Dispose();
            }

            // As with the source, the next Destination access rebuilds the list through
            // NewDestinationAddRemoveList.
            m_destination = null;
        }

        protected abstract IAddRemoveListViewEditorModel NewSourceAddRemoveList();

        protected abstract IAddRemoveListViewEditorModel NewDestinationAddRemoveList();

        #endregion

        #region Event Handlers

        private void SelectionInteraction_SelectionEnded(object sender, EventArgs e)
        {
            // A new delegate for the same instance and method compares equal, so this removes the
            // subscription made in SelectElements.
            SelectionInteraction.SelectionEnded -= new EventHandler(SelectionInteraction_SelectionEnded);
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
        }

        #endregion
    }
}
