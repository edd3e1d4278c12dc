using System;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// IProjectModelWorkspaceElement encapsulates the entire project model workspace.  
    /// It's a bad name and confuses the issue literally causing bugs.
    /// </summary>
    public interface IWorkspaceElement : IEditLabeled, ITreeElement, ICloneableEx
    {
        /// <summary>
        /// Tells a real workspace apart from a folder node.
        /// </summary>
        WorkspaceType WorkspaceType { get;}

        bool Expanded { get; set; }

        /// <summary>
        /// The per-element-type property grid layout owned by this workspace.
        /// </summary>
        IWorkspacePropertyGridCustomizationManager PropertyGridCustomizations { get; }

        /// <summary>
        /// PersistState and RestoreState work as a pair.
        /// </summary>
        void PersistState();

        void RestoreState();
        /// <summary>
        /// Returns an Int32 from committing pending changes.
        /// </summary>
        Int32 Commit();
        void Refresh();
    }
}
