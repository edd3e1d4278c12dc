/*
 * Backs an editor for logical control conditions. It keeps the tab page model and condition list
 * view model it receives, and it reaches the control list view models through the tab page model.
 * It builds a ControlConditionEditorUserControlModel over the same condition list view model on
 * first use. Dispose disposes the condition list view model, so this object owns that model.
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
	public class LogicalControlConditionEditorUserControlModel : SyrofenUserControlModel
	{
		public LogicalControlConditionEditorUserControlModel(IApplicationModel aapplicationModel,
			LogicalControlTabPageUserControlModel logicalControlTabUserControlModel,
			LogicalControlConditionListViewControlModel logicalControlConditionControlModel,
			IDomainProject assignedProject)
			: base("LogicalControlConditionEditorUserControlModel", aapplicationModel)
		{
			m_logicalControlTabUserControlModel = logicalControlTabUserControlModel;
			m_logicalControlConditionControlModel = logicalControlConditionControlModel;
			m_assignedProject = assignedProject;
		}

		public override void Dispose()
		{
			if( m_logicalControlConditionControlModel != null )
			{
				m_logicalControlConditionControlModel.Dispose();
			}
			m_logicalControlConditionControlModel = null;

			base.Dispose();
		}

		/// <summary>
		/// The find form starts at the condition currently in the editor, creating the condition
		/// editor model if needed.
		/// </summary>
		public FindControlConditionFormModel NewFindControlConditionFormModel()
		{
			return new FindControlConditionFormModel( ApplicationModel,
				AssignedProject, ControlConditionEditorUserControlModel.ControlConditionEditorModel.ElementId, -1, false);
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

		public LogicalControlConditionEditorModel LogicalControlConditionEditorModel
		{ 
			get 
			{ 
				// The cast requires the list view's editor model to be a
				// LogicalControlConditionEditorModel.
				return (LogicalControlConditionEditorModel)LogicalControlConditionListViewControlModel.ControlConditionEditorModel;
			} 
		}

		public ControlConditionEditorUserControlModel ControlConditionEditorUserControlModel
		{ 
			get 
			{ 
				// Created once from the application model, the condition list view model and the
				// project; unlike the action counterpart, it is given no name.
				if( m_controlModelConditionEditor == null )
				{
					m_controlModelConditionEditor = new ControlConditionEditorUserControlModel( 
						DomainApplicationModel, 
						LogicalControlConditionListViewControlModel, 
						AssignedProject);
				}
				return m_controlModelConditionEditor;
			} 
		}

		public bool IsDisposed
		{
			get
			{
				// True once Dispose has nulled the condition list view model; the condition editor
				// model is not consulted.
				return m_logicalControlConditionControlModel == null;
			}
		}

		public bool IsOpen
		{
			get
			{
				// The null test comes first, so IsOpen is never read from a missing project and
				// the result is false when no project is current.
				return DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen;
			}
		}

		private LogicalControlTabPageUserControlModel LogicalControlTabPageUserControlModel
		{
			get
			{
				return m_logicalControlTabUserControlModel;
			}
		}

		private LogicalControlConditionListViewControlModel LogicalControlConditionListViewControlModel
		{
			get
			{
				return m_logicalControlConditionControlModel;
			}
		}

		private IDomainProject AssignedProject{ get { return m_assignedProject; } }

		private LogicalControlTabPageUserControlModel m_logicalControlTabUserControlModel;
		private LogicalControlConditionListViewControlModel m_logicalControlConditionControlModel;
		private ControlConditionEditorUserControlModel m_controlModelConditionEditor;
		private IDomainProject m_assignedProject;
	}
}
