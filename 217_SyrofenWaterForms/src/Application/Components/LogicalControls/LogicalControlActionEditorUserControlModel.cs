/*
 * Backs an editor for one action of a logical control, recording the action field name and whether
 * it is an else action. It keeps the tab page model and action list view model handed to it, and
 * it reaches the control list view models through the tab page model. It builds a
 * ControlActionEditorUserControlModel over the same action list view model on first use. Dispose
 * disposes the action list view model it was given, so this object owns that model.
 */
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	public class LogicalControlActionEditorUserControlModel : SyrofenUserControlModel
	{
		public LogicalControlActionEditorUserControlModel(
			string name, 
			IApplicationModel aapplicationModel,
			string actionFieldName,
			LogicalControlTabPageUserControlModel logicalControlTabUserControlModel,
			LogicalControlActionListViewControlModel logicalControlActionControlModel,
			bool isElseAction,
			IDomainProject assignedProject)
			: base(name, aapplicationModel)
		{
			m_stringActionFieldName = actionFieldName;
			m_logicalControlTabUserControlModel = logicalControlTabUserControlModel;
			m_logicalControlActionControlModel = logicalControlActionControlModel;
			m_boolIsElseAction = isElseAction;
			m_assignedProject = assignedProject;
		}

		public override void Dispose()
		{
			if( m_logicalControlActionControlModel != null )
			{
				m_logicalControlActionControlModel.Dispose();
			}
			m_logicalControlActionControlModel = null;

			base.Dispose();
		}

		/// <summary>
		/// The find form starts at the action currently in the editor, and reading it creates the
		/// action editor model if it does not exist yet.
		/// </summary>
		public FindControlActionFormModel NewFindControlActionFormModel()
		{
			return new FindControlActionFormModel( ApplicationModel,
				AssignedProject, ControlActionEditorUserControlModel.ControlActionEditorModel.ElementId, -1, false );
		}

		public ControlListViewControlModel LogicalControlListViewControlModel 
		{ 
			get 
			{ 
				return LogicalControlTabPageUserControlModel.LogicalControlListViewControlModel;
			} 
		}		

		public ControlListViewEditorModel ControlListViewEditorModel
		{ 
			get 
			{
				return LogicalControlListViewControlModel.ControlListViewEditorModel;
			} 
		}

		public LogicalControlActionEditorModel LogicalControlActionEditorModel
		{ 
			get 
			{ 
				// The cast requires the list view's editor model to be a
				// LogicalControlActionEditorModel.
				return (LogicalControlActionEditorModel)LogicalControlActionListViewControlModel.ControlActionEditorModel;
			} 
		}

		public ControlActionEditorUserControlModel ControlActionEditorUserControlModel
		{ 
			get 
			{ 
				// Created once, sharing this model's name, its project and its action list view
				// model.
				if( m_controlModelActionEditor == null )
				{
					m_controlModelActionEditor = new ControlActionEditorUserControlModel( 
						Name,
						DomainApplicationModel,
						LogicalControlActionListViewControlModel, 
						AssignedProject);
				}
				return m_controlModelActionEditor;
			} 
		}

		public string ActionFieldName { get { return m_stringActionFieldName; } }

		public bool IsElseAction  
		{ 
			get 
			{ 
				return m_boolIsElseAction;
			} 
		}

		public bool IsOpen
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen;
			}
		}

		/// <summary>
		/// Reports the action editor model's disposed state, creating that editor model first if it
		/// has not been made yet.
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				return ControlActionEditorUserControlModel.IsDisposed;
			}
		}

		private LogicalControlTabPageUserControlModel LogicalControlTabPageUserControlModel
		{
			get
			{
				return m_logicalControlTabUserControlModel;
			}
		}

		private LogicalControlActionListViewControlModel LogicalControlActionListViewControlModel
		{
			get
			{
				return m_logicalControlActionControlModel;
			}
		}

		private IDomainProject AssignedProject{ get { return m_assignedProject; } }

		private LogicalControlTabPageUserControlModel m_logicalControlTabUserControlModel;
		private string m_stringActionFieldName;
		private LogicalControlActionListViewControlModel m_logicalControlActionControlModel;
		private ControlActionEditorUserControlModel m_controlModelActionEditor;
		private bool m_boolIsElseAction;
		private IDomainProject m_assignedProject;
	}
}
