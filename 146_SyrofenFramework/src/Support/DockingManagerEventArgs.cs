/*
 * Event data for a request to show a docking manager for a project and a selected id. The first
 * constructor always selects the Properties docking manager and carries the ShowFindElement flag;
 * the second takes any docking manager type and sets ShowFindElement to false. All properties are
 * set only in the constructors.
 */
using System;

namespace Syrofen.Framework.Support
{
    public class DockingManagerEventArgs : EventArgs
    {
        #region Constructors

        public DockingManagerEventArgs(Syrofen.Framework.Application.IDomainProject project, int id, bool showFindElement)
        {
            this.Project = project;
            this.DockingManagerType = Syrofen.Framework.Application.DockingManagerType.Properties;
            this.SelectedId = id;
            this.ShowFindElement = showFindElement;
        }

        public DockingManagerEventArgs(Syrofen.Framework.Application.IDomainProject project, Syrofen.Framework.Application.DockingManagerType dockingManagerType, int id)
        {
            this.Project = project;
            this.DockingManagerType = dockingManagerType;
            this.SelectedId = id;
            this.ShowFindElement = false;
        }

        #endregion Constructors

        #region Properties

        public Syrofen.Framework.Application.IDomainProject Project { get; private set; }

        public Syrofen.Framework.Application.DockingManagerType DockingManagerType { get; private set; }

        public int SelectedId { get; private set; }

        public bool ShowFindElement { get; private set; }

        #endregion Properties
    }
}
