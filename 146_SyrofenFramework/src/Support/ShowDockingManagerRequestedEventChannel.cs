/*
 * Raises ShowDockingManagerRequested through two notify methods that differ only in how they build
 * DockingManagerEventArgs. The first passes a chosen docking manager type, leaving ShowFindElement
 * false; the second always selects the Properties docking manager and passes the find flag.
 * Neither creates event args when there are no subscribers.
 */
namespace Syrofen.Framework.Support
{
    public class ShowDockingManagerRequestedEventChannel : IShowDockingManagerRequestedEventChannel
    {
        #region Events

        public event ShowDockingManagerRequestedHandler ShowDockingManagerRequested;

        #endregion Events

        #region Constructors

        public ShowDockingManagerRequestedEventChannel() : base()
        {
        }

        #endregion Constructors

        #region Methods

        public void NotifyShowDockingManagerRequested(Syrofen.Framework.Application.IDomainProject project, Syrofen.Framework.Application.DockingManagerType dockingManagerType, int id)
        {
            if (ShowDockingManagerRequested != null)
            {
                ShowDockingManagerRequested(this, new DockingManagerEventArgs(project, dockingManagerType, id));
            }
        }

        /// <summary>
        /// Uses the args constructor that fixes the docking manager type to Properties.
        /// </summary>
        public void NotifyShowPropertyGridFindRequested(Syrofen.Framework.Application.IDomainProject project, int id, bool showFindElement)
        {
            if (ShowDockingManagerRequested != null)
            {
                ShowDockingManagerRequested(this, new DockingManagerEventArgs(project, id, showFindElement));
            }
        }

        #endregion Methods
    }
}
