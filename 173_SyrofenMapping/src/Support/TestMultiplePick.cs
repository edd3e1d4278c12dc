/*
 * Provides a placeholder IMultiplePick that keeps no selection. Queries return null and selection
 * commands do nothing. InteractionMode always reads Active, SelectionMode always reads Add, and
 * both setters discard their value. SupportsClearSelection reports false, and the private raisers
 * fire their events only when handlers are attached.
 */
using Syrofen.Support.Support;


namespace Syrofen.Mapping.Support
{
    public class TestMultiplePick : IMultiplePick
    {
        #region IMultiplePick Members

        public event InteractionModeChangedEventHandler InteractionModeChanged;

        public HmIDCollection CurrentSelection()
        {
            return null;
        }

        public HmIDCollection AddElement(int id)
        {
            return null;
        }

        public HmIDCollection RemoveElement(int id)
        {
            return null;
        }

        public void ClearSelection()
        {
        }

        public event MultiPickSelectionEndedEventHandler SelectionEnded;

        public void EndSelection()
        {
        }

        public void CancelSelection()
        {
        }

        public InteractionMode InteractionMode
        {
            get
            {
                return InteractionMode.Active;
            }
            set
            {
            }
        }

        public event MultiPickSelectionModeChangedEventHandler SelectionModeChanged;

        public MultiPickSelectionMode SelectionMode
        {
            get
            {
                return MultiPickSelectionMode.Add;
            }
            set
            {
            }
        }

        public bool SupportsClearSelection
        {
            get { return false; }
        }

        private void OnInteractionModeChanged()
        {
            // Passes the current interaction mode, which is always Active here.
            if (InteractionModeChanged != null)
            {
                InteractionModeChanged(this, new InteractionModeChangedEventArgs(InteractionMode));
            }
        }

        private void OnSelectionEnded()
        {
            if (SelectionEnded != null)
            {
                // Reports an empty id collection with cancelled set to true.
                SelectionEnded(this, new MultiPickSelectionEndedEventArgs(new HmIDCollection(), true));
            }
        }

        private void OnSelectionModeChanged()
        {
            if (SelectionModeChanged != null)
            {
                // Passes SelectionMode, which is always Add here.
                SelectionModeChanged(this, new MultiPickSelectionModeChangedEventArgs(SelectionMode));
            }
        }

        #endregion
    }
}
