/*
 * Shows calculation options in an extended list view with a toolbar above it for new, duplicate,
 * delete, rename, edit, report and help. The base class drives setup through the overrides.
 * InitializeBindings attaches a list view model from the user control model, InitializeEvents
 * subscribes the toolbar, list and scenario-channel handlers, and InitializeVisually loads icons
 * and sets the starting button states. After item and position changes, and whenever
 * RefreshControls runs, the enabled state of Delete and Rename is worked out again from a list
 * view model newly requested from the user control model. A flag set from the scenario channel can
 * make position changes be ignored, and a small event args subclass adds a ForceShow flag to
 * selection edits.
 */
namespace Syrofen.Framework.Windows.Forms.Components
{
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	using Support;

	using Syrofen.Support.Support;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;




	public class CalculationOptionsManagerListViewControl : 	SyrofenDockingUserControl
	{
		private  ListViewControlEx listViewControlCalculationOptionsManager;
		private System.Windows.Forms.ToolBar toolBarCalculationOptionsManager;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
		private System.Windows.Forms.ToolBarButton toolBarButtonRename;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		private System.Windows.Forms.ToolBarButton toolBarButtonReport;
		private System.Windows.Forms.ToolBarButton toolBarButtonSeparator;
		private System.Windows.Forms.ToolBarButton toolBarButtonHelp;
		private System.Windows.Forms.ToolBarButton toolBarButtonDuplicate;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts true. ScenarioEventChannel_ScenarioChanged sets it false only for
		/// FXUpdateControlValues and back to true for any other change type. While it is false, the
		/// PositionChanged handler returns at once, so it neither updates the buttons nor notifies
		/// about the selection.
		/// </summary>
		private bool m_boolUpdate = true;

		#region constructors
		public CalculationOptionsManagerListViewControl ()
		{
			InitializeComponent();
		}
		#endregion

		#region properties
		/// <summary>
		/// The cast throws InvalidCastException if the loaded model is of another type. If
		/// UserControlModel is null, it yields null, and callers such as DisposeEvents then fail on
		/// member access.
		/// </summary>
		private CalculationOptionsManagerUserControlModel CalculationOptionsUserControlModel
		{
			get { return (CalculationOptionsManagerUserControlModel) UserControlModel; }
		}

		private bool UpdateListView
		{
			get { return m_boolUpdate; }
			set { m_boolUpdate = value; }
		}
		#endregion

		#region public overrides
		/// <summary>
		/// Delete follows AllowRemove of the model already attached to the list view here, while
		/// the other methods request a new model from the user control model.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel usercontrolmodel)
		{
			base.LoadUserControl(usercontrolmodel);
			
			// Call to EditorModel will define behavior of feature
			toolBarButtonDelete.Enabled = listViewControlCalculationOptionsManager.ListViewModel.AllowRemove;
			Refresh();			
		} 

		public override void UnloadUserControl() 
		{
			base.UnloadUserControl();
		}
		#endregion

		#region public
		/// <summary>
		/// Binding is a separate public step from assigning ListViewModel in InitializeBindings, so
		/// the caller chooses when the list is filled.
		/// </summary>
		public void DoLazyInitialization()
		{
			listViewControlCalculationOptionsManager.BindToListViewModel();
		}
		#endregion

		#region protected overrides
		/// <summary>
		/// The help id "9007" matches the topic number 9007 that the Help button passes to
		/// HtmlHelp.
		/// </summary>
		protected override void InitializeBindings()
		{
			listViewControlCalculationOptionsManager.ListViewModel = 
				CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel();

			// Initialize Help Provider Integration
			InitializeHelpEx(this, "9007");
		}
		protected override void InitializeEvents()
		{
			base.InitializeEvents();

			toolBarCalculationOptionsManager.ButtonClick += 
				new ToolBarButtonClickEventHandler(toolBarCalculationOptionsManager_ButtonClick);
			listViewControlCalculationOptionsManager.ItemsChanged +=
				new Syrofen.Framework.Adapting.ItemsChangedEventHandler(listViewControlCalculationOptionsManager_ItemsChanged);
			listViewControlCalculationOptionsManager.SelectionEdited +=
				new Syrofen.Framework.Adapting.SelectionEditedEventHandler(listViewControlCalculationOptionsManager_SelectionEdited);
			listViewControlCalculationOptionsManager.PositionChanged += 
				new Syrofen.Framework.Adapting.PositionChangeHandler(listViewControlCalculationOptionsManager_PositionChanged);
			CalculationOptionsUserControlModel.ScenarioEventChannel.ScenarioChanged += 
				new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
	
		}
		/// <summary>
		/// These texts replace the tooltips loaded from resources in InitializeComponent. Help and
		/// Duplicate use the keys "tooltipHelp" and "tooltipDuplicate" rather than button-named
		/// keys.
		/// </summary>
		protected override void InitializeText()
		{
			toolBarButtonNew.ToolTipText =
				Syrofen.Support.Support.TextManager.Current["toolBarButtonNew"];
			toolBarButtonDelete.ToolTipText =
				Syrofen.Support.Support.TextManager.Current["toolBarButtonDelete"];
			toolBarButtonEdit.ToolTipText =
				Syrofen.Support.Support.TextManager.Current["toolBarButtonEdit"];
			toolBarButtonRename.ToolTipText =
				Syrofen.Support.Support.TextManager.Current["toolBarButtonRename"];
			toolBarButtonReport.ToolTipText =
				Syrofen.Support.Support.TextManager.Current["toolBarButtonReport"];
			toolBarButtonHelp.ToolTipText =
				Syrofen.Support.Support.TextManager.Current["tooltipHelp"];
			toolBarButtonDuplicate.ToolTipText =
				Syrofen.Support.Support.TextManager.Current["tooltipDuplicate"];
		}
		/// <summary>
		/// The image lists are created with the components container so that Dispose releases them
		/// with it. The container is created here only if nothing has created it yet.
		/// </summary>
		protected override void InitializeVisually()
		{
			if(components == null)
				components = new Container();
			
			//List View Control and context menu images
			ImageList imagelist = new ImageList(components);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["calculationoptions"]);
			// This assignment is overwritten further down, where ListViewSmallImageList is set to
			// listImageList, so only that later list stays in effect.
			listViewControlCalculationOptionsManager.ListViewSmallImageList = imagelist;

			//Toolbar button images
			ImageList toolimagelist = new ImageList(components);
			toolimagelist.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			toolimagelist.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			toolimagelist.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
			toolimagelist.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
			toolimagelist.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolimagelist.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
			toolBarCalculationOptionsManager.ImageList = toolimagelist;

			// The indexes follow the order in which the icons were added above, not the button
			// order on the toolbar. For example, Duplicate is the second button but uses image 5.
			// Report gets no index here, so it keeps the one from resources.
			toolBarButtonNew.ImageIndex = 0;
			toolBarButtonDelete.ImageIndex = 1;
			toolBarButtonEdit.ImageIndex = 2;
			toolBarButtonRename.ImageIndex = 3;
			toolBarButtonHelp.ImageIndex = 4;
			toolBarButtonDuplicate.ImageIndex = 5;

			ImageList listImageList = new ImageList(components);
			listImageList.Images.Add((Icon)GraphicResourceManager.Current["calculationoptions"]);
			// The list items can choose between image 0 (calculationoptions) and image 1
			// (calculationoptionscurrent) in both the large and small views.
			listImageList.Images.Add((Icon)GraphicResourceManager.Current["calculationoptionscurrent"]);
			listViewControlCalculationOptionsManager.ListViewLargeImageList = listImageList;
			listViewControlCalculationOptionsManager.ListViewSmallImageList = listImageList;

			toolBarButtonDelete.Enabled = 
				CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().AllowRemove;
			// Position -1 means no item is selected. With an empty list, Rename is disabled; with
			// the first item selected (Position 0), it is enabled.
			toolBarButtonRename.Enabled = 
				CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().Position > -1;
			Refresh();
			// RefreshControls runs last and sets every button again from whether a project is
			// open. It then recomputes Delete and Rename, so the lines above only matter if it is
			// not reached.
			RefreshControls(DockingUserControlModel.HasCurrentProject());
		}

		/// <summary>
		/// Removing works with new delegate instances because delegates compare equal by target and
		/// method. The toolbar ButtonClick handler added in InitializeEvents is not removed here.
		/// </summary>
		protected override void DisposeEvents()
		{
			base.DisposeEvents ();

			listViewControlCalculationOptionsManager.ItemsChanged -= 
				new Syrofen.Framework.Adapting.ItemsChangedEventHandler(listViewControlCalculationOptionsManager_ItemsChanged);
			listViewControlCalculationOptionsManager.SelectionEdited -=
				new Syrofen.Framework.Adapting.SelectionEditedEventHandler(listViewControlCalculationOptionsManager_SelectionEdited);
			listViewControlCalculationOptionsManager.PositionChanged -= 
				new Syrofen.Framework.Adapting.PositionChangeHandler(listViewControlCalculationOptionsManager_PositionChanged);
			CalculationOptionsUserControlModel.ScenarioEventChannel.ScenarioChanged -= 
				new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
		}
		protected override void RefreshBoundControls()
		{
		}

		/// <summary>
		/// Every button first takes the value of enabled. Delete and Rename are then recomputed
		/// from the model no matter what enabled is, so with enabled false they can still report
		/// true while the toolbar itself is disabled.
		/// </summary>
		protected override void RefreshControls(bool enabled) 
		{
			if (toolBarCalculationOptionsManager.Enabled != enabled)
			{
				toolBarCalculationOptionsManager.Enabled = enabled;
			}

			if (listViewControlCalculationOptionsManager.Enabled != enabled)
				listViewControlCalculationOptionsManager.Enabled = enabled;

			foreach(ToolBarButton tbtn in toolBarCalculationOptionsManager.Buttons)
			{
				tbtn.Enabled = enabled;
			}
			toolBarButtonDelete.Enabled = 
				CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().AllowRemove;
			toolBarButtonRename.Enabled = 
				CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().Position > -1;
			
			base.RefreshControls(enabled);
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// DisposeEvents reads ScenarioEventChannel through the model, so it runs only when a
			// model exists.
			if(disposing)
			{
				if(UserControlModel != null)
					DisposeEvents();

				if(UserControlModel != null)
				{
					// The control disposes the model it was given, so that model must not be used
					// after this control is disposed.
					UserControlModel.Dispose();
				}
		
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalculationOptionsManagerListViewControl));
			this.listViewControlCalculationOptionsManager = new ListViewControlEx();
			this.toolBarCalculationOptionsManager = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDuplicate = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// listViewControlCalculationOptionsManager
			// 
			this.listViewControlCalculationOptionsManager.AccessibleDescription = ((string)(resources.GetObject("listViewControlCalculationOptionsManager.AccessibleDescription")));
			this.listViewControlCalculationOptionsManager.AccessibleName = ((string)(resources.GetObject("listViewControlCalculationOptionsManager.AccessibleName")));
			this.listViewControlCalculationOptionsManager.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewControlCalculationOptionsManager.Anchor")));
			this.listViewControlCalculationOptionsManager.AutoScroll = ((bool)(resources.GetObject("listViewControlCalculationOptionsManager.AutoScroll")));
			this.listViewControlCalculationOptionsManager.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("listViewControlCalculationOptionsManager.AutoScrollMargin")));
			this.listViewControlCalculationOptionsManager.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("listViewControlCalculationOptionsManager.AutoScrollMinSize")));
			this.listViewControlCalculationOptionsManager.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlCalculationOptionsManager.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewControlCalculationOptionsManager.BackgroundImage")));
			this.listViewControlCalculationOptionsManager.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewControlCalculationOptionsManager.Dock")));
			this.listViewControlCalculationOptionsManager.Enabled = ((bool)(resources.GetObject("listViewControlCalculationOptionsManager.Enabled")));
			this.listViewControlCalculationOptionsManager.Font = ((System.Drawing.Font)(resources.GetObject("listViewControlCalculationOptionsManager.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.listViewControlCalculationOptionsManager, resources.GetString("listViewControlCalculationOptionsManager.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.listViewControlCalculationOptionsManager, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewControlCalculationOptionsManager.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.listViewControlCalculationOptionsManager, resources.GetString("listViewControlCalculationOptionsManager.HelpString"));
			this.listViewControlCalculationOptionsManager.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewControlCalculationOptionsManager.ImeMode")));
			this.listViewControlCalculationOptionsManager.ListViewLargeImageList = null;
			this.listViewControlCalculationOptionsManager.ListViewModel = null;
			this.listViewControlCalculationOptionsManager.ListViewSmallImageList = null;
			this.listViewControlCalculationOptionsManager.Location = ((System.Drawing.Point)(resources.GetObject("listViewControlCalculationOptionsManager.Location")));
			this.listViewControlCalculationOptionsManager.Name = "listViewControlCalculationOptionsManager";
			this.listViewControlCalculationOptionsManager.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewControlCalculationOptionsManager.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlCalculationOptionsManager, ((bool)(resources.GetObject("listViewControlCalculationOptionsManager.ShowHelp"))));
			this.listViewControlCalculationOptionsManager.Size = ((System.Drawing.Size)(resources.GetObject("listViewControlCalculationOptionsManager.Size")));
			this.listViewControlCalculationOptionsManager.TabIndex = ((int)(resources.GetObject("listViewControlCalculationOptionsManager.TabIndex")));
			this.listViewControlCalculationOptionsManager.Visible = ((bool)(resources.GetObject("listViewControlCalculationOptionsManager.Visible")));
			// 
			// toolBarCalculationOptionsManager
			// 
			this.toolBarCalculationOptionsManager.AccessibleDescription = ((string)(resources.GetObject("toolBarCalculationOptionsManager.AccessibleDescription")));
			this.toolBarCalculationOptionsManager.AccessibleName = ((string)(resources.GetObject("toolBarCalculationOptionsManager.AccessibleName")));
			this.toolBarCalculationOptionsManager.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarCalculationOptionsManager.Anchor")));
			this.toolBarCalculationOptionsManager.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarCalculationOptionsManager.Appearance")));
			this.toolBarCalculationOptionsManager.AutoSize = ((bool)(resources.GetObject("toolBarCalculationOptionsManager.AutoSize")));
			this.toolBarCalculationOptionsManager.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarCalculationOptionsManager.BackgroundImage")));
			this.toolBarCalculationOptionsManager.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																											   this.toolBarButtonNew,
																											   this.toolBarButtonDuplicate,
																											   this.toolBarButtonDelete,
																											   this.toolBarButtonRename,
																											   this.toolBarButtonSeparator,
																											   this.toolBarButtonEdit,
																											   this.toolBarButtonReport,
																											   this.toolBarButtonHelp});
			this.toolBarCalculationOptionsManager.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarCalculationOptionsManager.ButtonSize")));
			this.toolBarCalculationOptionsManager.Divider = false;
			this.toolBarCalculationOptionsManager.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarCalculationOptionsManager.Dock")));
			this.toolBarCalculationOptionsManager.DropDownArrows = ((bool)(resources.GetObject("toolBarCalculationOptionsManager.DropDownArrows")));
			this.toolBarCalculationOptionsManager.Enabled = ((bool)(resources.GetObject("toolBarCalculationOptionsManager.Enabled")));
			this.toolBarCalculationOptionsManager.Font = ((System.Drawing.Font)(resources.GetObject("toolBarCalculationOptionsManager.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.toolBarCalculationOptionsManager, resources.GetString("toolBarCalculationOptionsManager.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.toolBarCalculationOptionsManager, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarCalculationOptionsManager.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.toolBarCalculationOptionsManager, resources.GetString("toolBarCalculationOptionsManager.HelpString"));
			this.toolBarCalculationOptionsManager.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarCalculationOptionsManager.ImeMode")));
			this.toolBarCalculationOptionsManager.Location = ((System.Drawing.Point)(resources.GetObject("toolBarCalculationOptionsManager.Location")));
			this.toolBarCalculationOptionsManager.Name = "toolBarCalculationOptionsManager";
			this.toolBarCalculationOptionsManager.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarCalculationOptionsManager.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarCalculationOptionsManager, ((bool)(resources.GetObject("toolBarCalculationOptionsManager.ShowHelp"))));
			this.toolBarCalculationOptionsManager.ShowToolTips = ((bool)(resources.GetObject("toolBarCalculationOptionsManager.ShowToolTips")));
			this.toolBarCalculationOptionsManager.Size = ((System.Drawing.Size)(resources.GetObject("toolBarCalculationOptionsManager.Size")));
			this.toolBarCalculationOptionsManager.TabIndex = ((int)(resources.GetObject("toolBarCalculationOptionsManager.TabIndex")));
			this.toolBarCalculationOptionsManager.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarCalculationOptionsManager.TextAlign")));
			this.toolBarCalculationOptionsManager.Visible = ((bool)(resources.GetObject("toolBarCalculationOptionsManager.Visible")));
			this.toolBarCalculationOptionsManager.Wrappable = ((bool)(resources.GetObject("toolBarCalculationOptionsManager.Wrappable")));
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.Enabled = ((bool)(resources.GetObject("toolBarButtonNew.Enabled")));
			this.toolBarButtonNew.ImageIndex = ((int)(resources.GetObject("toolBarButtonNew.ImageIndex")));
			this.toolBarButtonNew.Tag = "Insert";
			this.toolBarButtonNew.Text = resources.GetString("toolBarButtonNew.Text");
			this.toolBarButtonNew.ToolTipText = resources.GetString("toolBarButtonNew.ToolTipText");
			this.toolBarButtonNew.Visible = ((bool)(resources.GetObject("toolBarButtonNew.Visible")));
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.Enabled = ((bool)(resources.GetObject("toolBarButtonDelete.Enabled")));
			this.toolBarButtonDelete.ImageIndex = ((int)(resources.GetObject("toolBarButtonDelete.ImageIndex")));
			this.toolBarButtonDelete.Tag = "Delete";
			this.toolBarButtonDelete.Text = resources.GetString("toolBarButtonDelete.Text");
			this.toolBarButtonDelete.ToolTipText = resources.GetString("toolBarButtonDelete.ToolTipText");
			this.toolBarButtonDelete.Visible = ((bool)(resources.GetObject("toolBarButtonDelete.Visible")));
			// 
			// toolBarButtonRename
			// 
			this.toolBarButtonRename.Enabled = ((bool)(resources.GetObject("toolBarButtonRename.Enabled")));
			this.toolBarButtonRename.ImageIndex = ((int)(resources.GetObject("toolBarButtonRename.ImageIndex")));
			this.toolBarButtonRename.Tag = "Rename";
			this.toolBarButtonRename.Text = resources.GetString("toolBarButtonRename.Text");
			this.toolBarButtonRename.ToolTipText = resources.GetString("toolBarButtonRename.ToolTipText");
			this.toolBarButtonRename.Visible = ((bool)(resources.GetObject("toolBarButtonRename.Visible")));
			// 
			// toolBarButtonSeparator
			// 
			this.toolBarButtonSeparator.Enabled = ((bool)(resources.GetObject("toolBarButtonSeparator.Enabled")));
			this.toolBarButtonSeparator.ImageIndex = ((int)(resources.GetObject("toolBarButtonSeparator.ImageIndex")));
			this.toolBarButtonSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSeparator.Text = resources.GetString("toolBarButtonSeparator.Text");
			this.toolBarButtonSeparator.ToolTipText = resources.GetString("toolBarButtonSeparator.ToolTipText");
			this.toolBarButtonSeparator.Visible = ((bool)(resources.GetObject("toolBarButtonSeparator.Visible")));
			// 
			// toolBarButtonEdit
			// 
			this.toolBarButtonEdit.Enabled = ((bool)(resources.GetObject("toolBarButtonEdit.Enabled")));
			this.toolBarButtonEdit.ImageIndex = ((int)(resources.GetObject("toolBarButtonEdit.ImageIndex")));
			this.toolBarButtonEdit.Tag = "Edit";
			this.toolBarButtonEdit.Text = resources.GetString("toolBarButtonEdit.Text");
			this.toolBarButtonEdit.ToolTipText = resources.GetString("toolBarButtonEdit.ToolTipText");
			this.toolBarButtonEdit.Visible = ((bool)(resources.GetObject("toolBarButtonEdit.Visible")));
			// 
			// toolBarButtonReport
			// 
			this.toolBarButtonReport.Enabled = ((bool)(resources.GetObject("toolBarButtonReport.Enabled")));
			this.toolBarButtonReport.ImageIndex = ((int)(resources.GetObject("toolBarButtonReport.ImageIndex")));
			this.toolBarButtonReport.Tag = "Report";
			this.toolBarButtonReport.Text = resources.GetString("toolBarButtonReport.Text");
			this.toolBarButtonReport.ToolTipText = resources.GetString("toolBarButtonReport.ToolTipText");
			this.toolBarButtonReport.Visible = ((bool)(resources.GetObject("toolBarButtonReport.Visible")));
			// 
			// toolBarButtonHelp
			// 
			this.toolBarButtonHelp.Enabled = ((bool)(resources.GetObject("toolBarButtonHelp.Enabled")));
			this.toolBarButtonHelp.ImageIndex = ((int)(resources.GetObject("toolBarButtonHelp.ImageIndex")));
			this.toolBarButtonHelp.Tag = "Help";
			this.toolBarButtonHelp.Text = resources.GetString("toolBarButtonHelp.Text");
			this.toolBarButtonHelp.ToolTipText = resources.GetString("toolBarButtonHelp.ToolTipText");
			this.toolBarButtonHelp.Visible = ((bool)(resources.GetObject("toolBarButtonHelp.Visible")));
			// 
			// toolBarButtonDuplicate
			// 
			this.toolBarButtonDuplicate.Enabled = ((bool)(resources.GetObject("toolBarButtonDuplicate.Enabled")));
			this.toolBarButtonDuplicate.ImageIndex = ((int)(resources.GetObject("toolBarButtonDuplicate.ImageIndex")));
			this.toolBarButtonDuplicate.Tag = "Duplicate";
			this.toolBarButtonDuplicate.Text = resources.GetString("toolBarButtonDuplicate.Text");
			this.toolBarButtonDuplicate.ToolTipText = resources.GetString("toolBarButtonDuplicate.ToolTipText");
			this.toolBarButtonDuplicate.Visible = ((bool)(resources.GetObject("toolBarButtonDuplicate.Visible")));
			// 
			// CalculationOptionsManagerListViewControl
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.toolBarCalculationOptionsManager);
			this.Controls.Add(this.listViewControlCalculationOptionsManager);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "CalculationOptionsManagerListViewControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Arguments of type ListViewItemsChangedEventArgs are ignored. For every other kind, the
		/// buttons are refreshed, and listeners are told about a new selection only when the change
		/// type is PositionChanged.
		/// </summary>
		private void listViewControlCalculationOptionsManager_ItemsChanged(
			object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			if (!(e is Syrofen.Framework.Adapting.ListViewItemsChangedEventArgs))
			{
				toolBarButtonDelete.Enabled = 
					CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().AllowRemove;
				toolBarButtonRename.Enabled = 
					CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().Position > -1;
				if(e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.PositionChanged)
					NotifyActiveSelectionChanged();
			}
		}
		
		private void listViewControlCalculationOptionsManager_SelectionEdited(
			object aobject, Syrofen.Framework.Adapting.SelectionEditedEventArgs e)
		{
			NotifyActiveSelectionEdited();
		}

		private void toolBarCalculationOptionsManager_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The cases match the Tag strings set in InitializeComponent. Tags with no case do
			// nothing.
			switch(e.Button.Tag.ToString())  
			{
				case "Insert":
					listViewControlCalculationOptionsManager.ListViewModel.AddNew();
					break;
				case "Edit":
					NotifyActiveSelectionEdited();
					break;
				case "Duplicate":	
					((Syrofen.Framework.EditorModel.CalculationOptionsManagerEditorModel)listViewControlCalculationOptionsManager.ListViewModel).Copy(((Syrofen.Framework.EditorModel.CalculationOptionsManagerEditorModel)listViewControlCalculationOptionsManager.ListViewModel).ElementId);
					listViewControlCalculationOptionsManager.RefreshListView(listViewControlCalculationOptionsManager.ListViewModel.Position, 0);
					break;
				case "Rename":
					// Rename needs at least one item. After the rename starts, the current
					// project, cast to ProjectBase, is marked dirty.
					if(CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().Count > 0)
					{
						listViewControlCalculationOptionsManager.RenameFocusedItem();
						((ProjectBase)CalculationOptionsUserControlModel.AppModel.ProjectManager.CurrentProject).MakeDirty();
					}
					break;
				case "Delete":
					// Delete needs more than one item, so the last calculation option cannot be
					// removed here. With a Count of 1, clicking Delete does nothing.
					if(CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().Count > 1)
					{
						listViewControlCalculationOptionsManager.DeleteSelectedItems();
					}
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, 
						HtmlHelp.HelpWindowType.TopicOnly, 9007);
					break;
			}
		}
		private void listViewControlCalculationOptionsManager_PositionChanged(object aobject, 
			Syrofen.Framework.Adapting.PositionEventArgs apea)
		{
			// This skip applies while the last scenario change was FXUpdateControlValues.
			if (! UpdateListView)
				return;

			toolBarButtonDelete.Enabled = 
				CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().AllowRemove;
			toolBarButtonRename.Enabled = 
				CalculationOptionsUserControlModel.NewCalculationOptionsManagerListViewModel().Position > -1;
			
			NotifyActiveSelectionChanged();
		}

		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			if (e.ScenarioChangeType == ScenarioChangeType.FXUpdateControlValues)
			{
				UpdateListView = false;
			}
			else
			{
				UpdateListView = true;
			}
		}
		#endregion 

	}

	/// <summary>
	/// Adds a read-only ForceShow flag, fixed in the constructor, to the selection-edited
	/// arguments. The id is passed to the base class unchanged.
	/// </summary>
	public class SelectionEditedExtEventArgs:Syrofen.Framework.Adapting.SelectionEditedEventArgs
	{
		private bool forceshow;

		public SelectionEditedExtEventArgs(int id, bool forceshow):
			base (id)
		{
			this.forceshow = forceshow;
		}
		
		public bool ForceShow
		{
			get{return forceshow;}
		}

	}
}
