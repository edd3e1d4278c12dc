/*
 * Backs a form that edits the property grid customizations of one workspace, falling back to the
 * active workspace when none is given. Begin snapshots the workspace and Ok commits it, while
 * Cancel restores the snapshot before committing; both Ok and Cancel mark the current project
 * dirty. The constructor adds a customization for each domain element type ID that lacks one and
 * builds a tree editor model over the customization manager. Helpers pick, set and test the active
 * workspace across the project, shared and predefined workspace managers.
 */
using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Application
{
    public class WorkspacePropertyGridCustomizationFormModel : PreInitializedSyrofenFormModel
    {
        private IWorkspaceElement m_workspace;
        private HmIDCollection m_domainElementTypeIDs;
        private bool m_boolEditSingle;
        private IWorkspacePropertyGridCustomizationManager m_customizationManager;

        private WorkspaceCustomizationManagerTreeEditorModel m_treeModelWorkspaceManagerCustomization;

        public WorkspacePropertyGridCustomizationFormModel(IWorkspaceElement workspace, HmIDCollection domainElementTypeIDs, bool editSingle):
			base("WorkspaceCustomizationFormModel")
		{
            m_workspace = workspace;

            // A null workspace argument means the form edits whichever workspace is currently
            // active.
            if (Workspace == null)
            {
                m_workspace = GetActiveCustomization();
            }

            // If no workspace is found, the customization manager and type IDs stay null and no
            // tree model is built. Begin, Ok and Cancel all dereference Workspace, so they need
            // one.
            if (Workspace != null)
            {
                m_customizationManager = Workspace.PropertyGridCustomizations;
                m_domainElementTypeIDs = domainElementTypeIDs;
                m_boolEditSingle = editSingle;
            }

            if (CustomizationManager != null)
            {
                // A single passed type ID is widened to the application's full list of domain
                // element type IDs when that list is not empty; for example, one ID passed with
                // five known gives five.
                if (domainElementTypeIDs.Count == 1 && DomainApplicationModel.DomainElementTypeIds.Count > 0)
                {
                    m_domainElementTypeIDs = DomainApplicationModel.DomainElementTypeIds;
                }

                // The fill runs only when there are fewer customizations than type IDs. A count at
                // or above the ID count skips it, even if a particular ID has no customization.
                if (CustomizationManager.Count < DomainElementTypeIDs.Count)
                {
                    InitializeCustomizationManager();
                }

                m_treeModelWorkspaceManagerCustomization = new WorkspaceCustomizationManagerTreeEditorModel(CustomizationManager);
                // The cast requires the application's project manager to implement
                // IDomainProjectManager.
                m_treeModelWorkspaceManagerCustomization.DomainElementAvailabilityContext = new DomainElementAvailabilityContext((IDomainProjectManager)DomainApplicationModel.ProjectManager);
            }

		}

        public override void Begin()
        {
            // Refresh runs first so the snapshot taken by PersistState reflects current data;
            // Cancel rolls back to this snapshot.
            Workspace.Refresh();
            Workspace.PersistState();
            base.Begin();
        }

        public override void Ok()
        {
            // Commits the edits and marks the project dirty so it is treated as changed.
            Workspace.Commit();
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();

            base.Ok();
        }

        public override void Cancel()
        {
            // Rolls back to the snapshot from Begin, then re-reads the customization manager so
            // the field refers to what the workspace holds after the restore. The restored state
            // is then committed and the project marked dirty, as in Ok.
            Workspace.RestoreState();
            m_customizationManager = Workspace.PropertyGridCustomizations;

            Workspace.Commit();
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();

            base.Cancel();
        }

        public override void Dispose()
        {
            if (m_treeModelWorkspaceManagerCustomization != null)
            {
                m_treeModelWorkspaceManagerCustomization.Dispose();
            }

            // Cleared after disposing so a second Dispose does not dispose the tree model again.
            m_treeModelWorkspaceManagerCustomization = null;
            
            base.Dispose();
        }

        public IWorkspaceElement GetActiveCustomization()
        {
            // Returns null outside a domain application or when no project is open.
            if (!(ApplicationModel is IDomainApplicationModel))
            {
                return null;
            }
            else if (DomainApplicationModel.ProjectManager.CurrentProject == null)
            {
                return null;
            }

            IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IWorkspaceManager manager = project.ProjectWorkspaceManager;
            IWorkspaceElement workspace = null;

            if (manager != null)
            {
                int id = manager.ActiveWorkspaceID;

                // The active ID is looked up in the manager chosen by the active manager type; any
                // other type leaves the result null.
                switch (manager.ActiveWorkspaceManagerType)
                {
                    case WorkspaceManagerType.Project:
                        workspace = (IWorkspaceElement)manager.Element(id);
                        break;
                    case WorkspaceManagerType.Shared:
                        workspace = (IWorkspaceElement)DomainApplicationModel.SharedWorkspaceManager.Element(id);
                        break;
                    case WorkspaceManagerType.FactoryDefined:
                        workspace = (IWorkspaceElement)DomainApplicationModel.PredefinedWorkspaceManager.Element(id);
                        break;
                }
            }

            return workspace;
        }

        public static bool HasActiveWorkspace()
        {
            // A throwaway model with a null workspace makes the constructor resolve the active
            // workspace; it is disposed after the checks.
            WorkspacePropertyGridCustomizationFormModel lModel = new WorkspacePropertyGridCustomizationFormModel(null, new HmIDCollection(), true);

            if (lModel.ActiveApplicationModel == null)
            {
                return false;
            }
            else if (lModel.ActiveApplicationModel.ProjectManager.CurrentProject == null)
            {
                return false;
            }

            bool lSuccess = lModel.Workspace != null;
            bool lIsEditable = (lModel.Workspace != null ? lModel.IsEditable(lModel.Workspace.Id) : false);

            lModel.Dispose();

            // True only when an active workspace exists and is not a predefined one.
            return lSuccess && lIsEditable;
        }

        public void SetActiveWorkspace(int id)
        {
            IWorkspaceManager projectManager = (this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).ProjectWorkspaceManager;
            IWorkspaceManager sharedManager = this.DomainApplicationModel.SharedWorkspaceManager;
            IWorkspaceManager predefinedManager = this.DomainApplicationModel.PredefinedWorkspaceManager;

            // An ID of -1 clears the active workspace in all three managers and resets their type
            // to Project.
            if (id == -1)
            {
                projectManager.ActiveWorkspaceID = id;
                sharedManager.ActiveWorkspaceID = id;
                predefinedManager.ActiveWorkspaceID = id;
                
                projectManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
                sharedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
                predefinedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
                
                return;
            }

            // An ID known to no manager changes nothing. This method gives all three managers the
            // same ID and type, so GetActiveCustomization, which reads only the project manager,
            // sees the choice.
            if (projectManager.Exists(id) || sharedManager.Exists(id) || predefinedManager.Exists(id))
            {
                projectManager.ActiveWorkspaceID = id;
                sharedManager.ActiveWorkspaceID = id;
                predefinedManager.ActiveWorkspaceID = id;

                // When an ID exists in several managers, Project wins over Shared and Shared over
                // FactoryDefined; for example, an ID in both the shared and predefined managers is
                // marked Shared.
                if (projectManager.Exists(id))
                {
                    projectManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
                    sharedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
                    predefinedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Project;
                }
                else if (sharedManager.Exists(id))
                {
                    projectManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Shared;
                    sharedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Shared;
                    predefinedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.Shared;
                }
                else if (predefinedManager.Exists(id))
                {
                    projectManager.ActiveWorkspaceManagerType = WorkspaceManagerType.FactoryDefined;
                    sharedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.FactoryDefined;
                    predefinedManager.ActiveWorkspaceManagerType = WorkspaceManagerType.FactoryDefined;
                }
            }
        }

        public bool IsEditable(int customizationId)
        {
            // This is judged by ID alone: any ID present in the predefined workspace manager
            // counts as not editable, whichever manager the workspace came from.
            return !this.DomainApplicationModel.PredefinedWorkspaceManager.Exists(customizationId);
        }

        public IWorkspaceElement Workspace
        {
            get
            {
                return m_workspace;
            }
        }

        public IDomainApplicationModel ActiveApplicationModel
        {
            get
            {
                if (!(ApplicationModel is IDomainApplicationModel))
                {
                    return null;
                }

                return this.DomainApplicationModel;
            }
        }

        public WorkspaceCustomizationManagerTreeEditorModel WorkspaceCustomizationTreeModel
        {
            get
            {
                return m_treeModelWorkspaceManagerCustomization;
            }
        }

        public HmIDCollection DomainElementTypeIDs
        {
            get
            {
                return m_domainElementTypeIDs;
            }
        }

        private void InitializeCustomizationManager()
        {
            if (CustomizationManager.Count < DomainElementTypeIDs.Count)
            {
                // Adds a customization for each type ID that lacks one and skips IDs already
                // present; for example, three IDs with one existing customization gets two added.
                for (int i = 0; i < DomainElementTypeIDs.Count; i++)
                {
                    if (!CustomizationManager.Exists(DomainElementTypeIDs[i]))
                    {
                        CustomizationManager.AddPropertyGridCustomization(DomainElementTypeIDs[i], true);
                    }
                }
            }
        }

        private bool EditSingle
        {
            get
            {
                return m_boolEditSingle;
            }
        }

        private IWorkspacePropertyGridCustomizationManager CustomizationManager
        {
            get
            {
                return m_customizationManager;
            }
        }
    }
}
