/*
 * Pairs a list of catalog conduit classes in the left pane with a tabbed editor area on the right.
 * Position changes in the list call ShowEditor, which picks the editor control and loads its model
 * from the form model once. It then refreshes the control, shows it, and hides the other controls
 * on the first tab. Synchronization events turn ShouldRefresh off and back on, then reset the list
 * position so the editor reloads for the same item. On closing, the form commits the current
 * control and the editor model, unloads every loaded control and saves form settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.StormSewer.Application.Components.CatalogConduitClasses;
using Syrofen.StormSewer.Components.CatalogConduitClasses;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Forms.Components.CatalogConduitClasses
{
	public partial class CatalogConduitClassForm : SyrofenForm
	{
		#region Private Member Variables

		/// <summary>
		/// The control last chosen by ShowEditor. Commits on closing, on synchronization and on
		/// toolbar clicks act on it.
		/// </summary>
		private SyrofenUserControl m_currentUserControl;
		/// <summary>
		/// Set at the start of closing and never cleared there, so the removal handler ignores any
		/// later item changes. The removal handler also sets it around its own ShowEditor call to
		/// block re-entry.
		/// </summary>
		private bool m_committing;

		#endregion

		#region Construction, Initialization, and Disposal

		public CatalogConduitClassForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			// Runs before InitializeComponent, so the form model has begun before any control
			// exists.
			FormModel.Begin();
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			// The same help topic id is passed in catalogPipeManagerListViewControl_HelpClicked,
			// so the two places must change together.
			this.InitializeHelpEx(this, "35023");
			catalogPipeManagerListViewControl.LoadUserControl(CatalogConduitClassFormModel.CatalogConduitClassListViewControlModel);
			this.notesFieldDefinitionControlNotes.FieldDefinition = CatalogConduitClassFormModel.CatalogConduitClassEditorModel.BindingFieldDefinitionNamed("Notes");

			// The library tab shows the synchronization details of the list model's element
			// editor. The position handler later casts this same model to
			// SynchronizationDetailListViewEditorModel to refresh it.
			listViewControlLibrary.ListViewModel = CatalogConduitClassFormModel.CatalogConduitClassListViewControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
			listViewControlLibrary.BindToListViewModel();

			// A position of -1 means no item is selected, so no editor is shown.
			if (CatalogConduitClassFormModel.CatalogConduitClassEditorModel.Position > -1)
			{
				ShowEditor();
			}
		}

		protected override void InitializeText()
		{
			Text = FormModel.Label;
			// Tab titles are looked up by control name, which replaces the designer's placeholder
			// texts such as "tabPage1".
			tabPageSupportElementFields.Text = TextManager.Current[tabPageSupportElementFields.Name];
			tabPageLibrary.Text = TextManager.Current[tabPageLibrary.Name];
			tabPageNotes.Text = TextManager.Current[tabPageNotes.Name];
		}

		protected override void InitializeVisually()
		{
			// Hides every control on the fields tab, so only the empty placeholder control is left
			// showing.
			InitializeUserControls();

			Icon = (Icon)GraphicResourceManager.Current["pipecatalog"];
		}

		protected override void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{
		}

		#endregion

		#region Private Methods

		private void ShowEditor()
		{
			// Always picks the CatalogConduitClass editor type, so this path never selects the
			// size editor.
			CurrentUserControl = this.GetUserControlFor(CatalogConduitClassEditorType.CatalogConduitClass);
			EnsureLoadUserControl(CurrentUserControl, CatalogConduitClassEditorType.CatalogConduitClass);
			RefreshUserControl(CurrentUserControl);
			ShowUserControl(CurrentUserControl);
		}

		private void InitializeUserControls()
		{
			foreach (Control control in tabPageSupportElementFields.Controls)
			{
				control.Hide();
			}

			this.catalogConduitClassEmptyUserControl.Show();
		}

		/// <summary>
		/// Welcome and unknown types map to null, and each helper below returns without doing
		/// anything for null.
		/// </summary>
		private SyrofenUserControl GetUserControlFor(
			CatalogConduitClassEditorType editorType)
		{
			switch (editorType)
			{
			case CatalogConduitClassEditorType.Welcome:
				return null;
			case CatalogConduitClassEditorType.CatalogConduitClass:
				return this.catalogConduitClassEditorControl;
			case CatalogConduitClassEditorType.ClassSize:
				return this.catalogConduitClassSizeEditorControl;
			default:
				return null;
			}
		}

		/// <summary>
		/// Loads each control at most once, because a non-null container model means it is already
		/// loaded. The form model builds a new model for the given editor type.
		/// </summary>
		private void EnsureLoadUserControl(SyrofenUserControl usercontrol, CatalogConduitClassEditorType studyEditorType)
		{
			// Load the usercontrol if it needs to be loaded.
			if (usercontrol == null || usercontrol.SyrofenContainerControlModel != null)
				return;

			SyrofenUserControlModel model =
				CatalogConduitClassFormModel.NewCatalogConduitClassUserControlModel(studyEditorType);
			usercontrol.LoadUserControl(model);
		}

		private bool IsUserControlLoaded(SyrofenUserControl usercontrol)
		{
			if (usercontrol == null)
				return false;

			return (usercontrol.SyrofenContainerControlModel != null);
		}

		private void RefreshUserControl(SyrofenUserControl usercontrol)
		{
			if (usercontrol == null)
				return;

			usercontrol.RefreshUserControl();
		}

		private void CommitUserControl(SyrofenUserControl usercontrol)
		{
			if (usercontrol == null)
				return;

            // Only a CatalogConduitClassEmptyUserControl receives a CommitUserControl call here;
            // any other control is passed over.
            if (usercontrol is CatalogConduitClassEmptyUserControl)
			{
                ((CatalogConduitClassEmptyUserControl)usercontrol).CommitUserControl();
			}
		}

		private void HideUserControl(SyrofenUserControl usercontrol)
		{
			if (usercontrol == null)
				return;

			usercontrol.Hide();
		}

		private void ShowUserControl(SyrofenUserControl usercontrol)
		{
			if (usercontrol == null)
				return;

			// All three editor controls fill the same area, so BringToFront puts the chosen one on
			// top. HideControls then hides the others.
			if (!usercontrol.Visible)
				usercontrol.Visible = true;

			usercontrol.Show();
			usercontrol.BringToFront();
			HideControls(usercontrol);
		}

		private void HideControls(SyrofenUserControl usercontrol)
		{
			foreach (Control control in tabPageSupportElementFields.Controls)
			{
				if (control != usercontrol)
					control.Hide();
			}
		}

		#endregion
		#region Properties

		private SyrofenUserControl CurrentUserControl
		{
			get { return m_currentUserControl; }
			set { m_currentUserControl = value; }
		}

		private CatalogConduitClassFormModel CatalogConduitClassFormModel
		{
			get
			{
				return FormModel as CatalogConduitClassFormModel;
			}
		}

		private bool ShouldRefresh { get; set; }

		#endregion

		#region Event Handlers

		/// <summary>
		/// Only forwards to the base class.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			base.RefreshBoundControls(aoSender, aea);
		}

		/// <summary>
		/// After the editor is shown, the library details and the notes field are refreshed so they
		/// follow the newly selected item.
		/// </summary>
		private void CatalogConduitClassEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			ShowEditor();

			((SynchronizationDetailListViewEditorModel)listViewControlLibrary.ListViewModel).Refresh();
			this.notesFieldDefinitionControlNotes.RefreshControls();
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Set first so that item changes raised by the commits and unloads below are ignored
			// by the removal handler.
			m_committing = true;

			CommitUserControl(CurrentUserControl);

			CatalogConduitClassFormModel.CatalogConduitClassEditorModel.Commit();

			// Only controls that have a model are unloaded; IsUserControlLoaded returns false for
			// controls that are not SyrofenUserControls and for controls never loaded.
			foreach (Control control in tabPageSupportElementFields.Controls)
			{
				if (this.IsUserControlLoaded(control as SyrofenUserControl))
					((SyrofenUserControl)control).UnloadUserControl();
			}

			this.SaveFormSettings();

			base.SyrofenForm_Closing(sender, e);
		}

		private void catalogConduitClassTreeControl_ToolbarClicked(object sender, EventArgs e)
		{
			CommitUserControl(CurrentUserControl);
			CatalogConduitClassFormModel.CatalogConduitClassEditorModel.Commit();
		}

		/// <summary>
		/// Acts only when refresh is on, no commit is running, and the change removed items. The
		/// finally block clears the flag even if ShowEditor throws.
		/// </summary>
		private void CatalogConduitClassEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (!ShouldRefresh)
				return;

			if (m_committing)
				return;
			
			if (e.ItemChangeType != ItemChangeType.ItemsRemoved)
				return;

			m_committing = true;

			try
			{
				ShowEditor();
			}
			finally
			{
				m_committing = false;
			}
		}

		private void catalogPipeManagerListViewControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// After an add, the list row at the model position is selected. The check against -1
			// skips this when there is no valid row index.
			if (e.ItemChangeType == ItemChangeType.ItemsAdded && catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position > -1)
				catalogPipeManagerListViewControl.ListViewControl.ListView.Items[catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position].Selected = true;

			ShowEditor();
		}

		private void catalogPipeManagerListViewControl_SynchronizationStarted(object sender, EventArgs e)
		{
			// Stays false until SynchronizationExecuted sets it back, so the removal handler does
			// nothing while synchronization runs.
			ShouldRefresh = false;
		}

		private void catalogPipeManagerListViewControl_SynchronizationExecuted(object sender, EventArgs e)
		{
			ShouldRefresh = true;
			CommitUserControl(CurrentUserControl);

			// The position goes through -1 and back instead of being assigned its own value, so it
			// changes twice; for example, 3 becomes -1 and then 3 again.
			int currentPosition = catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position;
			catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position = -1;
			catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position = currentPosition;
			ShowEditor();
		}

		private void catalogPipeManagerListViewControl_HelpClicked(object sender, EventArgs e)
		{
			// Opens the help table of contents at the same topic id set in InitializeBindings.
			HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, "35023");
		}

		#endregion
	}
}
