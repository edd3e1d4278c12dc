/*
 * Adapts the project explorer list to graphical projects. Removing a project first clears its
 * geodatabase connection string and workspace type and saves its lead file. After that, a project
 * in the document management system is removed there, the current project is closed through the
 * project manager, and any other project is closed, removed and deselected. The list editor model
 * is created on first use and reused afterwards, and its Position decides whether a property grid
 * model is built for the selection.
 */
namespace Syrofen.Drawing.Control.Application
{
    using System;

    using Syrofen.Drawing.Control.Adapting;
    using Syrofen.Drawing.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Windows.Forms.Application;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;

    public class GraphicalProjectExplorerListViewControlModel : ProjectExplorerListViewControlModel
    {
        #region Fields

        private ProjectExplorerListViewEditorModel m_ListviewGraphicalProjectManager = null;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the GraphicalProjectExplorerListViewControlModel class.
        /// </summary>
        public GraphicalProjectExplorerListViewControlModel(IDomainApplicationModel aapplicationmodel,
            IProjectManagementUI amanagementUI) : base(aapplicationmodel, amanagementUI)
        {
        }

        #endregion

        #region Operations

        /// <summary>
        /// Saves first when UnsavedProjectShouldBeSaved says so, then clears references and removes
        /// the project by one of three routes.
        /// </summary>
        public override void RemoveProject(IProject aproject)
        {
            if (this.UnsavedProjectShouldBeSaved(aproject))
                SaveProject();

            if (((ProjectBase)aproject).InProjectWise)
            {
                // For a project held in the document management system, the link is cleared on the
                // project passed in.
                RemoveGeodatabaseReferencesFromProject(aproject as IGraphicalProject);
                RemoveProjectWiseProject((ProjectBase)aproject);
            }
            else if (base.ProjectManager.CurrentProject != null && aproject.FullPath == base.ProjectManager.CurrentProject.FullPath)
            {
                RemoveGeodatabaseReferencesFromProject(base.ProjectManager.CurrentProject as IGraphicalProject);
                base.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
            }
            else
            {
                RemoveGeodatabaseReferencesFromProject(aproject as IGraphicalProject);
                aproject.Close();
                aproject.Remove();
                // The removed row is gone, so the selection is set to -1 before the list is
                // refreshed.
                ProjectExplorerListViewModel.Position = -1;
                ProjectExplorerListViewModel.Refresh();
            }
        }


        #endregion

        #region Properties

        public override ProjectExplorerListViewEditorModel ProjectExplorerListViewModel
        {
            get
            {
                // Built once around a graphical project list manager over the base project
                // manager; later calls return the same instance.
                if (m_ListviewGraphicalProjectManager == null)
                    m_ListviewGraphicalProjectManager = new GraphicalProjectExplorerListViewEditorModel(new GraphicalDomainProjectListManager(base.ProjectManager));

                return m_ListviewGraphicalProjectManager;
            }
        }

        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            // A Position of -1 means nothing is selected, so null is returned; otherwise a new
            // editor model for that row is built on each call.
            if (ProjectExplorerListViewModel.Position > -1)
            {
                GraphicalProjectExplorerPropertyGridEditorModel expd = new GraphicalProjectExplorerPropertyGridEditorModel(new GraphicalDomainProjectListManager(base.ProjectManager), ProjectExplorerListViewModel.Position);
                return expd;
            }
            else
                return null;
        }

        /// <summary>
        /// Opens the lead file if the project is closed, clears the connection settings and saves
        /// it. Only UnauthorizedAccessException is caught and shown as a warning; any other
        /// exception propagates to RemoveProject, which then removes nothing.
        /// </summary>
        private void RemoveGeodatabaseReferencesFromProject(IGraphicalProject agraphicalProject)
        {
            try
            {
                ProjectProperties breakProperties = new ProjectProperties();
                breakProperties.NominalProjectPath = agraphicalProject.FullPath;
                if (agraphicalProject.IsOpen == false)
                    ((ProjectBase)agraphicalProject).LeadProjectFile.Open(breakProperties);

                agraphicalProject.DrawingOptions.ConnectionString = String.Empty;

                agraphicalProject.DrawingOptions.WorkspaceType = (int)EnumGdbWorkspaceType.NotSet;

                ((ProjectBase)agraphicalProject).LeadProjectFile.Save(breakProperties);
            }
            catch (UnauthorizedAccessException ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "RemoveGeodatabaseReferencesFromProject", ex);
                MessageBoxLibrary.ShowWarning(TextManager.Current["UnauthorizedToDetachFromGeodatabase"], this.ApplicationDescription.Label);
            }
        }
        #endregion
    }
}
