/*
 * Lists, filters and edits control actions on one tab page. A virtual list view bound to the page
 * model's ControlActionEditorModel sits under a filter toolbar and an action toolstrip; the right
 * side holds the action editor and the description summary, split by a splitter. When the list
 * position changes, the editor UI, toolbar enablement and summary are updated from the model. The
 * base class's InitializeBindings must run before InitializeEvents, because the events hook
 * ListViewModel, which binding assigns. Filter results are passed on to the container through
 * ControlsFiltered.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
	/// <summary>
	/// Hosts the list, editor and summary panels, and wires toolbar, filter and model events
	/// between them.
	/// </summary>
	public class ControlActionTabPageUserControl : SyrofenUserControl
	{
		#region Fields

		private System.Windows.Forms.Panel panelActionsLeft;
		private Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl listViewControlActions;
		private System.Windows.Forms.Panel panelActionsRight;
		private LogicalControlsDescriptionSummaryUserControl logicalControlsDescriptionSummaryUserControl;
		private System.Windows.Forms.Panel panelActionsInnerLeft;
		private System.Windows.Forms.Splitter splitterVertical;
		private System.Windows.Forms.Panel panelActionsInnerRight;

		private ControlFilterToolbarControl filterToolbarControl;
		private ControlActionEditorUserControl controlActionEditorUserControl;


		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripActions;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonNew;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSimple;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemComposite;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripButton toolStripButtonReport;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonHelp;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True while bindings are built or a sort is handled, so that ItemsChanged events raised
		/// in the meantime return at once.
		/// </summary>
		private bool m_boolIsBinding = false;


		private bool m_boolRefreshCollection = true;
		private IDictionary m_dictionaryIndexViewed = new Hashtable(3);
		/// <summary>
		/// Set by LoadUserControl and cleared by UnloadUserControl; DisposeEvents does nothing
		/// while it is false.
		/// </summary>
		private bool m_boolIsLoaded;
		/// <summary>
		/// Set by Dispose and DisposeEvents and reset by LoadUserControl, so a second DisposeEvents
		/// call does not detach handlers again.
		/// </summary>
		private bool m_boolIsControlDisposed;
		private bool m_boolCustomSizeControls = true;
		/// <summary>
		/// Non-null only between StartAnimation and StopAnimation.
		/// </summary>
		private ProcessAnimationForm m_processanimationform;
		/// <summary>
		/// Guards filterToolbarControl_FilterExecuted against running a filter while one is already
		/// running.
		/// </summary>
		private bool m_boolIsFiltering;
		#endregion

		public ControlActionTabPageUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		#region Properties
        /// <summary>
        ///	 Gets a reference to the control action tab page user control's control 
        //	 action tab page user control model.
        /// </summary>
        private ControlActionTabPageUserControlModel ControlActionControlModel
        {
            // A hard cast, so a UserControlModel of any other type throws InvalidCastException
            // here.
            get { return (ControlActionTabPageUserControlModel)UserControlModel; }
        }

		private bool IsBinding
		{
			get{return m_boolIsBinding;}
			set{m_boolIsBinding = value;}
		}

		private bool RefreshCollection
		{
			get { return m_boolRefreshCollection; }
			set { m_boolRefreshCollection = value; }
		}

		private IDictionary IndicesViewed
		{
			get { return m_dictionaryIndexViewed; }
		}

		private bool IsLoaded
		{
			get { return m_boolIsLoaded; }
			set { m_boolIsLoaded = value; }
		}

		private bool IsControlDisposed
		{
			get { return m_boolIsControlDisposed; }
			set { m_boolIsControlDisposed = value; }
		}

		private bool CustomSizeControls
		{
			get { return m_boolCustomSizeControls; }
			set { m_boolCustomSizeControls = value; }
		}
		#endregion


		/// <summary>
		/// Raised at the start of every toolstrip item click, before the clicked action runs.
		/// </summary>
		public event EventHandler ToolbarClicked;

		/// <summary>
		/// Carries the editor model's filter counts, tagged ControlToolbarType.Actions.
		/// </summary>
		public event ControlsFilteredDelegate ControlsFiltered;

		/// <summary>
		/// Dispatches on the clicked item's Tag string after committing pending edits. Items
		/// without a Tag, such as the help button, match no branch; help is handled by its own
		/// Click handler.
		/// </summary>
		private void toolStripConditions_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// notify containing form of blank click.
			OnToolbarClicked();

			// be sure to commit any changes
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Commit();

			// we need to determine which button was actually pressed
			string atag = (string)e.ClickedItem.Tag;
			// The drop-down is opened explicitly; the chosen item then calls AddSimpleAction or
			// AddCompositeAction.
			if(atag == "New")
			{
                ((ToolStripDropDownButton)e.ClickedItem).ShowDropDown();
			}
			else if(atag == "Duplicate")
			{
				if(ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.CanDuplicate())
				{
					// The new-action type is set to simple before Copy of the current ElementId,
					// whatever type the selected action has.
					ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.NewControlAction
                        = ControlActionTypeEnum.SimpleActionType;
					ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Copy(ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.ElementId);
				}
			}
			else if(atag == "Delete")
			{
				// Deletion goes through the list view, which acts on all selected rows.
				listViewControlActions.DeleteSelectedItems();
			}
			else if(atag == "Refresh")
			{
				SoftRefreshUserControl();
			}
			else if(atag == "Report")
			{
				// A wait cursor stays in place while OpenReport runs and is reset to the default
				// afterwards.
				this.Cursor = Cursors.WaitCursor;
				ControlActionControlModel.OpenReport(this);
				this.Cursor = Cursors.Default;
			}
		}


		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
				IsControlDisposed = true;
			}
			// The base dispose runs whether or not components were disposed.
			base.Dispose(disposing);
		}


		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlActionTabPageUserControl));
			this.panelActionsLeft = new System.Windows.Forms.Panel();
			this.listViewControlActions = new Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl();
			this.filterToolbarControl = new ControlFilterToolbarControl();
			this.toolStripActions = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripDropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemSimple = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemComposite = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.panelActionsRight = new System.Windows.Forms.Panel();
			this.panelActionsInnerRight = new System.Windows.Forms.Panel();
			this.logicalControlsDescriptionSummaryUserControl = new LogicalControlsDescriptionSummaryUserControl();
			this.splitterVertical = new System.Windows.Forms.Splitter();
			this.panelActionsInnerLeft = new System.Windows.Forms.Panel();
			this.controlActionEditorUserControl = new ControlActionEditorUserControl();
			this.panelActionsLeft.SuspendLayout();
			this.toolStripActions.SuspendLayout();
			this.panelActionsRight.SuspendLayout();
			this.panelActionsInnerRight.SuspendLayout();
			this.panelActionsInnerLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelActionsLeft
			// 
			this.panelActionsLeft.Controls.Add(this.listViewControlActions);
			this.panelActionsLeft.Controls.Add(this.filterToolbarControl);
			this.panelActionsLeft.Controls.Add(this.toolStripActions);
			resources.ApplyResources(this.panelActionsLeft, "panelActionsLeft");
			this.panelActionsLeft.Name = "panelActionsLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelActionsLeft, ((bool)(resources.GetObject("panelActionsLeft.ShowHelp"))));
			// 
			// listViewControlActions
			// 
			this.listViewControlActions.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlActions, "listViewControlActions");
			this.listViewControlActions.ListViewLargeImageList = null;
			this.listViewControlActions.ListViewModel = null;
			this.listViewControlActions.ListViewSmallImageList = null;
			this.listViewControlActions.Name = "listViewControlActions";
			this.listViewControlActions.OverrideDoubleClick = false;
			this.listViewControlActions.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlActions, ((bool)(resources.GetObject("listViewControlActions.ShowHelp"))));
			this.listViewControlActions.HeaderMenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlActions_HeaderMenuRequested);
			this.listViewControlActions.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlActions_MenuRequested);
			this.listViewControlActions.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlActions_ConfirmDeleteRequested);
			// 
			// filterToolbarControl
			// 
			resources.ApplyResources(this.filterToolbarControl, "filterToolbarControl");
			this.filterToolbarControl.SyrofenContainerControlModel = null;
			this.filterToolbarControl.Name = "filterToolbarControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.filterToolbarControl, ((bool)(resources.GetObject("filterToolbarControl.ShowHelp"))));
			this.filterToolbarControl.FilterExecuted += new ControlFilterToolbarControl.FilterExecutedDelegate(this.filterToolbarControl_FilterExecuted);
			// 
			// toolStripActions
			// 
			this.toolStripActions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripDropDownButtonNew,
			this.toolStripButtonDelete,
			this.toolStripButtonDuplicate,
			this.toolStripButtonRefresh,
			this.toolStripSeparator,
			this.toolStripButtonReport,
			this.toolStripSeparator1,
			this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripActions, "toolStripActions");
			this.toolStripActions.Name = "toolStripActions";
			this.toolStripActions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripConditions_ItemClicked);
			// 
			// toolStripDropDownButtonNew
			// 
			this.toolStripDropDownButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripDropDownButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemSimple,
			this.toolStripMenuItemComposite});
			resources.ApplyResources(this.toolStripDropDownButtonNew, "toolStripDropDownButtonNew");
			this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
			this.toolStripDropDownButtonNew.Tag = "New";
			// 
			// toolStripMenuItemSimple
			// 
			this.toolStripMenuItemSimple.Name = "toolStripMenuItemSimple";
			resources.ApplyResources(this.toolStripMenuItemSimple, "toolStripMenuItemSimple");
			this.toolStripMenuItemSimple.Click += new System.EventHandler(this.AddSimpleAction);
			// 
			// toolStripMenuItemComposite
			// 
			this.toolStripMenuItemComposite.Name = "toolStripMenuItemComposite";
			resources.ApplyResources(this.toolStripMenuItemComposite, "toolStripMenuItemComposite");
			this.toolStripMenuItemComposite.Click += new System.EventHandler(this.AddCompositeAction);
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripButtonDuplicate
			// 
			this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
			this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
			this.toolStripButtonDuplicate.Tag = "Duplicate";
			// 
			// toolStripButtonRefresh
			// 
			this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
			this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
			this.toolStripButtonRefresh.Tag = "Refresh";
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
			// 
			// toolStripButtonReport
			// 
			this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
			this.toolStripButtonReport.Name = "toolStripButtonReport";
			this.toolStripButtonReport.Tag = "Report";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
			// 
			// panelActionsRight
			// 
			resources.ApplyResources(this.panelActionsRight, "panelActionsRight");
			this.panelActionsRight.Controls.Add(this.panelActionsInnerRight);
			this.panelActionsRight.Controls.Add(this.splitterVertical);
			this.panelActionsRight.Controls.Add(this.panelActionsInnerLeft);
			this.panelActionsRight.Name = "panelActionsRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelActionsRight, ((bool)(resources.GetObject("panelActionsRight.ShowHelp"))));
			// 
			// panelActionsInnerRight
			// 
			this.panelActionsInnerRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelActionsInnerRight.Controls.Add(this.logicalControlsDescriptionSummaryUserControl);
			resources.ApplyResources(this.panelActionsInnerRight, "panelActionsInnerRight");
			this.panelActionsInnerRight.Name = "panelActionsInnerRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelActionsInnerRight, ((bool)(resources.GetObject("panelActionsInnerRight.ShowHelp"))));
			// 
			// logicalControlsDescriptionSummaryUserControl
			// 
			resources.ApplyResources(this.logicalControlsDescriptionSummaryUserControl, "logicalControlsDescriptionSummaryUserControl");
			this.logicalControlsDescriptionSummaryUserControl.SyrofenContainerControlModel = null;
			this.logicalControlsDescriptionSummaryUserControl.Name = "logicalControlsDescriptionSummaryUserControl";
			this.logicalControlsDescriptionSummaryUserControl.ResetToDefaultValue = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlsDescriptionSummaryUserControl, ((bool)(resources.GetObject("logicalControlsDescriptionSummaryUserControl.ShowHelp"))));
			// 
			// splitterVertical
			// 
			resources.ApplyResources(this.splitterVertical, "splitterVertical");
			this.splitterVertical.Name = "splitterVertical";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
			this.splitterVertical.TabStop = false;
			// 
			// panelActionsInnerLeft
			// 
			this.panelActionsInnerLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelActionsInnerLeft.Controls.Add(this.controlActionEditorUserControl);
			resources.ApplyResources(this.panelActionsInnerLeft, "panelActionsInnerLeft");
			this.panelActionsInnerLeft.Name = "panelActionsInnerLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelActionsInnerLeft, ((bool)(resources.GetObject("panelActionsInnerLeft.ShowHelp"))));
			// 
			// controlActionEditorUserControl
			// 
			resources.ApplyResources(this.controlActionEditorUserControl, "controlActionEditorUserControl");
			this.controlActionEditorUserControl.SyrofenContainerControlModel = null;
			this.controlActionEditorUserControl.Name = "controlActionEditorUserControl";
			this.controlActionEditorUserControl.SummaryRefreshed += new System.EventHandler(this.controlActionEditorUserControl_SummaryRefreshed);
			// 
			// ControlActionTabPageUserControl
			// 
			this.Controls.Add(this.panelActionsLeft);
			this.Controls.Add(this.panelActionsRight);
			this.Name = "ControlActionTabPageUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.Leave += new System.EventHandler(this.ControlActionTabPageUserControl_Leave);
			this.panelActionsLeft.ResumeLayout(false);
			this.panelActionsLeft.PerformLayout();
			this.toolStripActions.ResumeLayout(false);
			this.toolStripActions.PerformLayout();
			this.panelActionsRight.ResumeLayout(false);
			this.panelActionsInnerRight.ResumeLayout(false);
			this.panelActionsInnerLeft.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Trims the row context menu. With more than two items the last two are removed, so 5
		/// items become 3. With exactly one item, the menu is replaced by two items that add a
		/// simple or a composite action. Menus with zero or two items are left untouched.
		/// </summary>
		private void listViewControlActions_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			if(e.ContextMenu.MenuItems.Count > 2)
			{
				e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
				e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
			}
			else if(e.ContextMenu.MenuItems.Count == 1)
			{
				e.ContextMenu.MenuItems.Clear();
				
				// Uses the same text keys as the New drop-down built in InitializeVisually.
				MenuItem mi = new MenuItem(TextManager.Current["controlactiontype_simpleactiontype"], new EventHandler(this.AddSimpleAction));
				e.ContextMenu.MenuItems.Add(mi);
				
				mi = new MenuItem(TextManager.Current["controlactiontype_compositeactiontype"], new EventHandler(this.AddCompositeAction));
				e.ContextMenu.MenuItems.Add(mi);
			}
		}
        /// <summary>
        /// The standard prompt's result becomes Cancel, so true stops the delete.
        /// </summary>
        private void listViewControlActions_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = listViewControlActions.StandardStoredConfirmationUndoDeletePromptHandler();
        }
		#endregion

		/// <summary>
		/// Refreshes the summary first, then re-runs the filter and refreshes the toolbar and list.
		/// </summary>
		public void SoftRefreshUserControl()
		{
			RefreshBoundControls();
			Filter();
		}

		public void Filter()
		{
			// The model is filtered first, so the filter toolbar and the full list refresh both
			// reflect the filtered set.
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Filter();
            filterToolbarControl.RefreshUserControl();
			listViewControlActions.FullRefresh();
		}

		/// <summary>
		/// Delegates to the page model and returns whatever it returns.
		/// </summary>
		public int SelectElementId(int id)
		{
			return ControlActionControlModel.SelectElementId(id);
		}

        /// <summary>
        ///	 Refreshes this control action tab page user control to 
        //	 the editor models.
        /// </summary>
		public override void RefreshUserControl()
		{
			controlActionEditorUserControl.RefreshUserControl();
		}

		/// <summary>
		/// Makes the editor drop focus, then moves focus forward among the child controls (tab-stop
		/// only, nested, wrapping). Only after that is the model committed, so values pushed in by
		/// the focus change are included.
		/// </summary>
		public void LooseFocus()
		{
			//we want to force the control with focus to update it's model
			//one of the easiest ways is to shift focus
			controlActionEditorUserControl.LooseFocus();

			SelectNextControl (this, true, true, true, true);
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Commit();
		}

		public void ClearSelection()
		{
			// An empty position collection leaves no rows selected.
			listViewControlActions.SelectPositions(new Syrofen.Support.Support.HmIDCollection(), true);
		}


		#region Public Events
		/// <summary>
		/// Marks the control live so that a later DisposeEvents detaches its handlers.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl (amodelUserControl);
			
			IsLoaded = true;
			IsControlDisposed = false;
		}

		public override void UnloadUserControl()
		{
			// The list view is unbound before the base unload runs.
			listViewControlActions.UnbindToListViewModel();
			base.UnloadUserControl ();

			IsLoaded = false;
		}


		/// <summary>
		/// Returns two elements, the bounds of the left and right outer panels, keyed by panel
		/// name; SetControlLayoutSettings reads them back by the same names.
		/// </summary>
		public IList GetControlLayoutSettings()
		{
			IList ilist = new ArrayList(4);
			ilist.Add(new ControlSettingsElement(panelActionsLeft.Name, panelActionsLeft.Left, panelActionsLeft.Top, panelActionsLeft.Width, panelActionsLeft.Height));
			ilist.Add(new ControlSettingsElement(panelActionsRight.Name, panelActionsRight.Left, panelActionsRight.Top, panelActionsRight.Width, panelActionsRight.Height));

			return ilist;
		}

		public void SetControlLayoutSettings(FormSettingsStorageElement compositeLayout)
		{
			ControlSettingsElement control = null;

			// A panel with no stored entry keeps its current bounds.
			control = compositeLayout.GetControl(panelActionsLeft.Name);
			if(control != null)
			{
				panelActionsLeft.Left = control.Left;
				panelActionsLeft.Top = control.Top;
				panelActionsLeft.Width = control.Width;
				panelActionsLeft.Height = control.Height;
			}

			control = compositeLayout.GetControl(panelActionsRight.Name);
			if(control != null)
			{
				panelActionsRight.Left = control.Left;
				panelActionsRight.Top = control.Top;
				panelActionsRight.Width = control.Width;
				panelActionsRight.Height = control.Height;
			}
		}
		#endregion

		#region Base class overrides

		/// <summary>
		/// Rebinds the list view to the editor model and loads the three child controls with their
		/// sub-models. IsBinding stays true throughout, and the finally block clears it even when a
		/// step throws. Extra editing is enabled only when a row is current (position above -1).
		/// </summary>
		protected override void InitializeBindings()
		{
			IsBinding = true;
			try
			{
				// Unbinding and clearing first means that binding to a new model leaves no old
				// binding attached.
				listViewControlActions.UnbindToListViewModel();
				listViewControlActions.ListViewModel = null;
				// The editor model must implement IListViewEditorModel, or this cast throws.
				listViewControlActions.ListViewModel = (IListViewEditorModel)ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel;
				listViewControlActions.BindToListViewModel();

				listViewControlActions.ListView.FullRowSelect = true;
				listViewControlActions.ListView.MultiSelect = true;

				controlActionEditorUserControl.LoadUserControl(ControlActionControlModel.ControlActionEditorUserControlModel);

				filterToolbarControl.LoadUserControl(ControlActionControlModel.FilterToolbarControlModel);

				logicalControlsDescriptionSummaryUserControl.LoadUserControl(ControlActionControlModel.DescriptionSummaryControlModel);
				controlActionEditorUserControl.SetExtraEditEnableStatus(listViewControlActions.ListViewModel.Position > -1);
				
				// initialize the help tabs
				InitializeHelpEx(this, "80002");
			}
			finally
			{
				IsBinding = false;
			}
		}

		/// <summary>
		/// Subscribes to list view, list model, summary and editor model events. DisposeEvents
		/// detaches the same set; a handler added here has to be removed there as well.
		/// </summary>
		protected override void InitializeEvents()
		{
			listViewControlActions.PositionChanged += new PositionChangeHandler(listViewControlActions_PositionChanged);
			listViewControlActions.ItemsChanged += new ItemsChangedEventHandler(listViewControlActions_ItemsChanged);
			listViewControlActions.ListViewModel.FormatChanged +=new Syrofen.Framework.Support.FormatChangeHandler(ListViewModel_FormatChanged);
			logicalControlsDescriptionSummaryUserControl.DescriptionChanged += new EventHandler(logicalControlsDescriptionSummaryUserControl_DescriptionChanged);

			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.ControlsFiltered += new ControlsFilteredDelegate(ControlActionListViewEditorModel_ControlsFiltered);
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BeforeSortAndFilter += new EventHandler(ControlActionListViewEditorModel_BeforeSortAndFilter);
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.AfterSortAndFilter += new EventHandler(ControlActionListViewEditorModel_AfterSortAndFilter);

			// Both branches set up the toolbar; only a non-empty list also shows the editor UI for
			// the current action and element type.
			if(listViewControlActions.ListViewModel.Count == 0)
			{
				SetupActionsToolbar();
			}
			else
			{
				SetupActionsToolbar();
				controlActionEditorUserControl.ShowActionUI(ControlActionControlModel.ControlActionListViewControlModel.GetActionType());
				controlActionEditorUserControl.ShowActionElementUI(ControlActionControlModel.ControlActionListViewControlModel.GetElementType());
			}

		}

		private void HandleProjectEventUnload()
		{
			ControlActionControlModel.ResetDescriptionSummaryControlModel();
			DisposeEvents();
		}

		private void HandleProjectEventLoad()
		{
			LoadUserControl(UserControlModel);
			CustomSizeControls = true;
		}

		/// <summary>
		/// Detaches the handlers added in InitializeEvents. Removing a freshly created delegate
		/// works because delegates compare equal when their target and method match. The
		/// editor-model handlers are removed only while the list view control model is not
		/// disposed. Afterwards the control is marked disposed, so repeat calls return early.
		/// </summary>
		protected override void DisposeEvents()
		{
			if(IsLoaded == false)
				return;

			if(IsControlDisposed)
				return;

			listViewControlActions.PositionChanged -= new PositionChangeHandler(listViewControlActions_PositionChanged);
			listViewControlActions.ItemsChanged -= new ItemsChangedEventHandler(listViewControlActions_ItemsChanged);
			listViewControlActions.ListViewModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(ListViewModel_FormatChanged);
			logicalControlsDescriptionSummaryUserControl.DescriptionChanged -= new EventHandler(logicalControlsDescriptionSummaryUserControl_DescriptionChanged);

			if(ControlActionControlModel.ControlActionListViewControlModel.IsDisposed == false)
			{
				ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.ControlsFiltered -= new ControlsFilteredDelegate(ControlActionListViewEditorModel_ControlsFiltered);
				ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.BeforeSortAndFilter -= new EventHandler(ControlActionListViewEditorModel_BeforeSortAndFilter);
				ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.AfterSortAndFilter -= new EventHandler(ControlActionListViewEditorModel_AfterSortAndFilter);
			}

			logicalControlsDescriptionSummaryUserControl.UnloadUserControl();

			IsControlDisposed = true;
		}


		/// <summary>
		/// Tooltips come from TextManager keys; the help button uses its own key.
		/// </summary>
		protected override void InitializeText()
		{
			this.Text = TextManager.Current[this.Name];
			
			this.toolStripDropDownButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
			this.toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
			this.toolStripButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
			this.toolStripButtonRefresh.ToolTipText = TextManager.Current["toolBarButtonRefresh"];
			this.toolStripButtonDuplicate.ToolTipText = TextManager.Current["tooltipDuplicate"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
		}

		/// <summary>
		/// The image list order fixes the indices: new 0, delete 1, report 2, refresh 3, duplicate
		/// 4, help 5. Adding or reordering images means changing the ImageIndex assignments below.
		/// </summary>
		protected override void InitializeVisually()
		{
			System.Windows.Forms.ImageList imageListToolBar = new System.Windows.Forms.ImageList();
            imageListToolBar.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageListToolBar.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			imageListToolBar.Images.Add((Icon)GraphicResourceManager.Current["report"]);
			imageListToolBar.Images.Add((Icon)GraphicResourceManager.Current["refresh"]);
			imageListToolBar.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
            imageListToolBar.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolStripActions.ImageList = imageListToolBar;

            toolStripDropDownButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonReport.ImageIndex = 2;
			toolStripButtonRefresh.ImageIndex = 3;
			toolStripButtonDuplicate.ImageIndex = 4;
            toolStripButtonHelp.ImageIndex = 5;

            // Replaces the drop-down built in InitializeComponent with a new menu whose two items
            // call the same add handlers.
            ToolStripDropDownMenu menu1 = new ToolStripDropDownMenu();
            ToolStripMenuItem tmitemNew = null;
            tmitemNew = new ToolStripMenuItem(TextManager.Current["controlactiontype_simpleactiontype"], null, new EventHandler(this.AddSimpleAction));
            menu1.Items.Add(tmitemNew);
            tmitemNew = new ToolStripMenuItem(TextManager.Current["controlactiontype_compositeactiontype"], null, new EventHandler(this.AddCompositeAction));
            menu1.Items.Add(tmitemNew);

            this.toolStripDropDownButtonNew.DropDown = menu1;

			// One icon serves every row of the list.
			System.Windows.Forms.ImageList imageListSmallControlActions = new System.Windows.Forms.ImageList();
			imageListSmallControlActions.Images.Add((Icon)GraphicResourceManager.Current["logicalcontrolaction"]);
			listViewControlActions.ListViewSmallImageList = imageListSmallControlActions;
		}

		/// <summary>
		/// Only the description summary is refreshed here; the list and editor are refreshed by
		/// their own calls.
		/// </summary>
		protected override void RefreshBoundControls()
		{
            logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
		}

		#region Animation

		/// <summary>
		/// Derived controls can return false to suppress the animation form.
		/// </summary>
		protected virtual bool ShouldAnimate
		{
			get{return true;}
		}

		/// <summary>
		/// Creates a form only when none is showing. DoEvents lets the form paint before the
		/// following work blocks the UI thread.
		/// </summary>
		protected virtual void StartAnimation(string currentTask)
		{
			if(m_processanimationform == null && ShouldAnimate)
			{
				m_processanimationform = new ProcessAnimationForm(this, currentTask);
				m_processanimationform.StartPosition = FormStartPosition.CenterScreen;

				ShowAnimationForm();
				m_processanimationform.Cursor = Cursors.WaitCursor;
				System.Windows.Forms.Application.DoEvents();

				Cursor.Current = Cursors.WaitCursor;
			}
		}

		protected virtual void ShowAnimationForm()
		{
			FormLibrary.Show(m_processanimationform, this);
		}

		/// <summary>
		/// Changes the task text on the form that is showing; does nothing when no form is showing.
		/// </summary>
		protected void UpdateAnimationTask(string newTask)
		{
			if(m_processanimationform != null && ShouldAnimate)
			{
				m_processanimationform.CurrentTask = newTask;
			}
		}

		/// <summary>
		/// Closes the form, restores the cursor and clears the field, so the next StartAnimation
		/// creates a fresh form.
		/// </summary>
		protected virtual void StopAnimation()
		{
			if(m_processanimationform != null)
			{
				m_processanimationform.Close();
				Cursor.Current = Cursors.Default;
				System.Windows.Forms.Application.DoEvents();
				m_processanimationform = null;
			}
		}
		#endregion

		#endregion

        /// <summary>
        /// Delete, Report and Refresh are enabled only when the list has rows. Duplicate also needs
        /// CanDuplicate and exactly one selected row: 3 rows with 2 selected enables Delete but
        /// disables Duplicate.
        /// </summary>
        private void SetupActionsToolbar()
        {
            toolStripButtonDelete.Enabled = this.listViewControlActions.ListViewModel.Count > 0;
            toolStripButtonReport.Enabled = toolStripButtonDelete.Enabled;
            toolStripButtonRefresh.Enabled = toolStripButtonDelete.Enabled;
            toolStripButtonDuplicate.Enabled = ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.CanDuplicate()
                && listViewControlActions.ListView.SelectedIndices.Count == 1;
        }

		/// <summary>
		/// Raised with EventArgs.Empty, and only when there are subscribers.
		/// </summary>
		private void OnToolbarClicked()
		{
			if(ToolbarClicked != null)
			{
				ToolbarClicked(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Wraps the counts in event args for the Actions toolbar; nothing is raised without
		/// subscribers.
		/// </summary>
		private void OnControlsFiltered(int filterCount, int totalCount, bool showStatus)
		{
			if(ControlsFiltered != null)
			{
				ControlsFiltered(new ControlsFilteredEventArgs(ControlToolbarType.Actions, filterCount, totalCount, showStatus));
			}
		}

		#region Events

		/// <summary>
		/// A position equal to or beyond Count is traced and ignored; for example, with 3 rows,
		/// position 3 is ignored. Otherwise the editor, toolbar and summary follow the new
		/// position.
		/// </summary>
		private void listViewControlActions_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// Added a check here because during a different Delete Notice Undo/Redo event the Conditions List View 
			//	This was getting set to a Position that was no longer valid
			if (apea.Position >= listViewControlActions.ListViewModel.Count)
			{
				Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Low, this, "listViewControlActions_PositionChanged", "Position no longer valid.");
				return;
			}

			controlActionEditorUserControl.UpdateUI(apea);

            SetupActionsToolbar();

			RefreshBoundControls();
		}

		/// <summary>
		/// Ignored while binding. A sort updates the editor from the model's position with
		/// IsBinding set, so nested ItemsChanged calls return, then refreshes the summary and
		/// filter toolbar. An items reset re-runs Filter. Other change types are ignored.
		/// </summary>
		private void listViewControlActions_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if(IsBinding)
				return;

			if(e.ItemChangeType == ItemChangeType.Sort)
			{
				TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "listViewControlActions_ItemsChanged");

				if(IsBinding == false)
				{
					IsBinding = true;
					try
					{
						PositionEventArgs apea = new PositionEventArgs(ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Position);
						controlActionEditorUserControl.UpdateUI(apea);

					    SetupActionsToolbar();

						RefreshBoundControls();
					}
					finally
					{
						IsBinding = false;
					}
				}
				RefreshBoundControls();
                filterToolbarControl.RefreshUserControl();
			}
			else if(e.ItemChangeType == ItemChangeType.ItemsReset)
				Filter();
		}

		/// <summary>
		/// Adds a simple action without committing, unlike AddCompositeAction, which commits
		/// straight away.
		/// </summary>
		private void AddSimpleAction(object aobject, System.EventArgs e)
		{
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.NewControlAction
                = ControlActionTypeEnum.SimpleActionType;
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.AddNew();		
		}

		private void AddCompositeAction(object aobject, System.EventArgs e)
		{
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.NewControlAction
                = ControlActionTypeEnum.CompositeActionType;
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.AddNew();
			ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Commit();
		}

		/// <summary>
		/// When the tab page loses focus, the editor drops focus too.
		/// </summary>
		private void ControlActionTabPageUserControl_Leave(object sender, System.EventArgs e)
		{
            controlActionEditorUserControl.LooseFocus();
		}

		private void logicalControlsDescriptionSummaryUserControl_DescriptionChanged(object sender, EventArgs e)
		{
			// Redraws the list row at the current position so the changed description shows there.
			listViewControlActions.RefreshListView(listViewControlActions.ListViewModel.Position, 2);
		}

		private void ListViewModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
		{
			RefreshBoundControls();
		}

		/// <summary>
		/// Shows the animation form while the model filters, refreshing the toolbar first when the
		/// args ask for it. The finally block stops the animation and clears the guard even if
		/// filtering throws.
		/// </summary>
		private void filterToolbarControl_FilterExecuted(FilterExecutedEventArgs e)
		{
			if(m_boolIsFiltering == false)
			{
				m_boolIsFiltering = true;
				StartAnimation(TextManager.Current["logicalControlsFilter"]);
				try
				{
					if(e.RequiresRefresh)
						filterToolbarControl.RefreshUserControl();
					ControlActionControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Filter();
				}
				finally
				{
					StopAnimation();
					m_boolIsFiltering = false;
				}
			}
		}

		/// <summary>
		/// Passes the model's counts on unchanged through ControlsFiltered.
		/// </summary>
		private void ControlActionListViewEditorModel_ControlsFiltered(ControlsFilteredEventArgs e)
		{
			OnControlsFiltered(e.FilterCount, e.TotalCount, e.ShowStatus);
		}

		/// <summary>
		/// A wait cursor stays in place from BeforeSortAndFilter until AfterSortAndFilter restores
		/// the default.
		/// </summary>
		private void ControlActionListViewEditorModel_BeforeSortAndFilter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
		}

		private void ControlActionListViewEditorModel_AfterSortAndFilter(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// After the editor refreshes its summary, the current list row and the summary control are
		/// redrawn.
		/// </summary>
		private void controlActionEditorUserControl_SummaryRefreshed(object sender, EventArgs e)
		{
			listViewControlActions.RefreshListView(listViewControlActions.ListViewModel.Position, 2);
			logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
		}

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            // Opens the popup help for the same topic id passed to InitializeHelpEx in
            // InitializeBindings.
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.PopupWindow, "80002");
        }

		/// <summary>
		/// Clears every item from the header context menu.
		/// </summary>
		private void listViewControlActions_HeaderMenuRequested( object aobject,  Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e )
		{
			e.ContextMenu.MenuItems.Clear();
		}
		#endregion
	}
}
