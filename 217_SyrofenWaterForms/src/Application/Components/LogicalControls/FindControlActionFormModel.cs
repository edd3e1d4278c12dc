#region

using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.DataExchange.Controls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Application.Components.LogicalControls;

#endregion

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	/// <summary>
	/// Edit model for the actions to search inside.
	/// </summary>
	public class FindControlActionFormModel : SyrofenFormModel
	{
		#region Fields

		private ControlActionListViewControlModel m_controlModelControlActions;

		#endregion

		#region Constructors & Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FindControlActionFormModel"/> class.
		/// </summary>
		public FindControlActionFormModel(IApplicationModel applicationModel, IProject assignedProject, 
			int elementId, int parentElementId, bool editingFromComposite)
			: base("FindControlActionFormModel", applicationModel)
		{
			AssignedProject = assignedProject;
			SelectedActionID = elementId;
			ParentElementId = parentElementId;
			EditingFromComposite = editingFromComposite;

			//Workaround to "EditorModelUserControlModelBase.SyncUserControlModelFromEditorModel()"
			//clearing the helper editormodel's position.
			ControlActionListViewControlModel.ControlActionEditorModel.Position = 
				ControlActionListViewControlModel.ControlActionEditorModel.GetPositionFromId(elementId);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		public override void Dispose()
		{
			if (m_controlModelControlActions != null)
				m_controlModelControlActions.Dispose();

			m_controlModelControlActions = null;
			base.Dispose();
		}

		/// <summary>
		/// Sets the position of the selected item.
		/// </summary>
		public void SetSelectedItem( int position )
		{
			// Stores the ID at the given list position, not the position itself; IsValidSelection
			// works on this ID.
			SelectedActionID = ControlActionListViewControlModel.ControlActionEditorModel.ElementIdAt(position);
		}
		
		/// <summary>
		/// Determines if the current selected action is valid.
		/// </summary>
		public bool IsValidSelection( bool isCancel )
		{
			//Cancels are always valid
			if (!isCancel)
			{
				//Actions are never valid if editing a composite and the selected action is the current composite
				if (ParentElementId > -1 && ParentElementId == SelectedActionID)
				{
					MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
					                              TextManager.Current["InvalidActionSelection"],
					                              ApplicationDescription.Label);
					return false;
				}
				
				if (SelectedActionID < 1)
				{
					MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
					                              TextManager.Current["NoActionSelected"], 
					                              ApplicationDescription.Label);
					return false;
				}

				// Checked against the domain data set; AssignedProject must be an IDomainProject
				// here, or the property returns null.
				if (ParentElementId > -1 && !ControlsLibrary.IsActionValidForComposite(AssignedDomainProject.DomainDataSet, ParentElementId, SelectedActionID))
				{
					MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
					                              TextManager.Current["ActionSelectionResultsInRecurssion"],
					                              ApplicationDescription.Label);
					return false;
				}
			}
			
			return true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the ID of the selected action.
		/// </summary>
		public int SelectedActionID { get; private set; }

		public ControlActionListViewControlModel ControlActionListViewControlModel
		{
			get
			{
				if (m_controlModelControlActions == null)
				{
					m_controlModelControlActions = NewControlActionListViewControlModel();
				}
				return m_controlModelControlActions;
			}
		}

		private ControlActionListViewControlModel NewControlActionListViewControlModel()
		{
			return new FindControlActionListViewControlModel(
				"FindActions", DomainApplicationModel, AssignedProject, ParentElementId, EditingFromComposite);
		}

		private IProject AssignedProject { get; set; }

		private IDomainProject AssignedDomainProject
		{
			get
			{
				return AssignedProject as IDomainProject;
			}
		}

		private int ParentElementId { get; set; }

		private bool EditingFromComposite { get; set; }
		#endregion
	}
}
