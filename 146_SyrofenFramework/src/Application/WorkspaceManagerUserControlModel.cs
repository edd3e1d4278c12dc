/*
 * Backs a docked workspace manager panel whose tree editor model is created on first access and
 * whose project event handlers do nothing. NewCustomizationFormModel builds a property grid
 * customization form for the selected workspace node, restricted to the domain element type ids
 * given at construction. Dispose commits pending tree edits before disposing the tree.
 */
using System;

using Syrofen.Domain;

using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;


namespace Syrofen.Framework.Application
{
	public class WorkspaceManagerUserControlModel : SyrofenDockingUserControlModel
	{
		#region Constructors

		public WorkspaceManagerUserControlModel( IDomainApplicationModel aapplicationModel, HmIDCollection domainElementTypeIDs )
			:base ("WorkspaceManagerUserControlModel", aapplicationModel)
		{
			m_domainElementTypeIDs = domainElementTypeIDs;
		}

		#endregion Constructors

		#region Methods
		#region IDisposable Members

		public override void Dispose()
		{
			if(m_treeEditorModelWorkspaceManager != null)
			{
				// Pending tree edits are committed before disposal. The field is already non-null
				// here, so the getter does not create a new tree.
				WorkspaceManagerTreeEditorModel.Commit();
				m_treeEditorModelWorkspaceManager.Dispose();
			}

			m_treeEditorModelWorkspaceManager = null;
			
			base.Dispose ();

			
		}

		#endregion

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return null;
		}

		public override void HandleProjectOpened( ProjectEventArgs e )
		{
		}

		public override void HandleProjectChanged( ProjectEventArgs e )
		{
		}

		public override void HandleProjectClosed( ProjectEventArgs e )
		{
		}

		public WorkspacePropertyGridCustomizationFormModel NewCustomizationFormModel()
		{
			// Needs a selected node of WorkspaceManagerTreeNodeModelBase type; its Identifier,
			// cast to int, picks the workspace element to customize.
			WorkspaceManagerTreeNodeModelBase treenode = (WorkspaceManagerTreeNodeModelBase)WorkspaceManagerTreeEditorModel.SelectedNodeModel;

			return new WorkspacePropertyGridCustomizationFormModel((IWorkspaceElement)treenode.WorkspaceManager.Element( (int)treenode.Identifier),
				DomainElementTypeIDs,
				false);
		}

		#endregion

		public WorkspaceManagerTreeEditorModel WorkspaceManagerTreeEditorModel
		{
			get
			{
				if(m_treeEditorModelWorkspaceManager == null)
				{
					m_treeEditorModelWorkspaceManager = new WorkspaceManagerTreeEditorModel(null, DomainApplicationModel, this.DomainApplicationModel.ProjectManager);
				}
				return m_treeEditorModelWorkspaceManager;
			}
		}
	
		#region Data

		private WorkspaceManagerTreeEditorModel m_treeEditorModelWorkspaceManager;

		private HmIDCollection m_domainElementTypeIDs;

		#endregion

		#region Properties

		private HmIDCollection DomainElementTypeIDs 
		{
			get
			{
				return m_domainElementTypeIDs;
			}
		}

		#endregion Properties
	}
}
