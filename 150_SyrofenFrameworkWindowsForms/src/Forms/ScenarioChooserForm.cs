/*
 * Shows a dialog where the user checks scenarios in a tree and then confirms or cancels the
 * choice. Setup runs through overridden hooks of the base form: InitializeBindings hands the tree
 * the scenario tree model and builds it, while InitializeText and InitializeVisually add localized
 * texts and icons. Toolbar, drop-down and context-menu commands pass checking, unchecking,
 * expanding and collapsing to the form model. The check commands set IsBatchCheck so per-node
 * change events do not recompute the OK state, and SetOKButtonState then runs once when the batch
 * ends. The optional custom-option combo box writes its selection back to the form model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	using Adapting = Syrofen.Framework.Adapting;
	using Application = Syrofen.Framework.Application;
	using Support = Syrofen.Support;
	/// <summary>
	/// The model passed to the constructor must be an Application.ScenarioChooserFormModel, because
	/// ScenarioChooserFormModel casts with as and any other model type makes every member access
	/// through it throw NullReferenceException.
	/// </summary>
	public class ScenarioChooserForm : SyrofenForm
	{
		private IContainer components;
		private Button buttonOK;
		private Button buttonCancel;
		private TreeViewControlEx treeViewControlScenarios;
		private Label labelAnalyze;
		private ToolStrip toolStripScenarioChooser;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonExpandAll;
		private ToolStripButton toolStripButtonCollapseAll;
		private ToolStripSplitButton toolStripSplitButtonCheckAll;
		private ToolStripSplitButton toolStripSplitButtonUncheckAll;
		private ToolStripMenuItem checkChildrenToolStripMenuItem;
		private ToolStripMenuItem checkHierarchyToolStripMenuItem;
		private ToolStripMenuItem uncheckChildrenToolStripMenuItem;
		private ToolStripMenuItem uncheckHierarchyToolStripMenuItem;
		private ToolStripMenuItem checkAllValidScenariosToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem uncheckAllScenariosToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private Button buttonHelp;
		/// <summary>
		/// This separator and the combo box after it are made visible only in InitializeVisually,
		/// when the model's ShowCustomOption is true.
		/// </summary>
		private ToolStripSeparator toolStripSeparatorCustomOptions;
		private ToolStripComboBox toolStripComboBoxCustomOptions;

		public ScenarioChooserForm(Application.SyrofenFormModel formModel)
			: base(formModel)
		{
			// Creates the controls and wires the designer events that the Initialize overrides and
			// handlers below use.
			InitializeComponent();
		}

		/// <summary>
		/// Binds the data- and content-related elements of the user interface to the form model or controller.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Form.Cursor keeps the wait cursor while the pointer is over the form, and
			// Cursor.Current changes it at once, because the tree loads synchronously on the UI
			// thread.
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The model must be assigned before InitializeTree, since the tree is built from
				// it.
				treeViewControlScenarios.TreeModel = ScenarioChooserFormModel.ScenarioChooserTreeModel;
				treeViewControlScenarios.InitializeTree();
			}
			finally
			{
				// The cursor is restored in finally, so a failure while loading the tree does not
				// leave the wait cursor showing.
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}

			// Runs after the tree is loaded, so the initial OK state reflects the scenarios
			// already checked in the model.
			SetOKButtonState();

			InitializeHelpEx(buttonHelp, FormModel.HelpId);

			if (ScenarioChooserFormModel.ShowCustomOption)
			{
				// DataSource is bound before the member names and SelectedValue are set. Each item
				// must expose Key, which is the shown text, and Value, which is what SelectedValue
				// returns. The model's current CustomOptionValue then picks the matching item.
				toolStripComboBoxCustomOptions.ComboBox.DataSource = ScenarioChooserFormModel.CustomOptions;
				toolStripComboBoxCustomOptions.ComboBox.DisplayMember = "Key";
				toolStripComboBoxCustomOptions.ComboBox.ValueMember = "Value";
				toolStripComboBoxCustomOptions.ComboBox.SelectedValue = ScenarioChooserFormModel.CustomOptionValue;
			}
		}

		protected override void InitializeText()
		{
			Text = FormModel.Label;
			// Each text is looked up by the control's Name, so renaming a control in the designer
			// changes its text key.
			buttonOK.Text = Support.Support.TextManager.Current[buttonOK.Name];
			buttonCancel.Text = Support.Support.TextManager.Current[buttonCancel.Name];
			buttonHelp.Text = Support.Support.TextManager.Current[buttonHelp.Name];
			labelAnalyze.Text = Support.Support.TextManager.Current[labelAnalyze.Name];

			// The menu item reuses the split button's key, so the menu text and the tooltip are
			// the same string.
			checkAllValidScenariosToolStripMenuItem.Text = Support.Support.TextManager.Current[toolStripSplitButtonCheckAll.Name];
			toolStripSplitButtonCheckAll.ToolTipText = Support.Support.TextManager.Current[toolStripSplitButtonCheckAll.Name];
			toolStripSplitButtonUncheckAll.ToolTipText = Support.Support.TextManager.Current[toolStripSplitButtonUncheckAll.Name];
			uncheckAllScenariosToolStripMenuItem.Text = Support.Support.TextManager.Current[toolStripSplitButtonUncheckAll.Name];
			toolStripButtonExpandAll.ToolTipText = Support.Support.TextManager.Current[toolStripButtonExpandAll.Name];
			toolStripButtonCollapseAll.ToolTipText = Support.Support.TextManager.Current[toolStripButtonCollapseAll.Name];
		}

		protected override void InitializeVisually()
		{
			var imageListTree = new ImageList();
			// The three tree icons get indices 0, 1 and 2 in the order they are added here.
			imageListTree.Images.Add((System.Drawing.Icon)Support.Support.GraphicResourceManager.Current["folderclosed"]);
			imageListTree.Images.Add((System.Drawing.Icon)Support.Support.GraphicResourceManager.Current["folderclosedinactive"]);
			imageListTree.Images.Add((System.Drawing.Icon)Support.Support.GraphicResourceManager.Current["folderclosedx"]);
			treeViewControlScenarios.TreeViewImageList = imageListTree;

			var imageListToolStrip = new ImageList();
			imageListToolStrip.Images.Add((System.Drawing.Icon)Support.Support.GraphicResourceManager.Current["checkall"]);
			imageListToolStrip.Images.Add((System.Drawing.Icon)Support.Support.GraphicResourceManager.Current["uncheckall"]);
			imageListToolStrip.Images.Add((System.Drawing.Icon)Support.Support.GraphicResourceManager.Current["expandall"]);
			imageListToolStrip.Images.Add((System.Drawing.Icon)Support.Support.GraphicResourceManager.Current["collapseall"]);
			toolStripScenarioChooser.ImageList = imageListToolStrip;

			// These indices follow the Images.Add order above: 0 checkall, 1 uncheckall, 2
			// expandall, 3 collapseall.
			toolStripSplitButtonCheckAll.ImageIndex = 0;
			toolStripSplitButtonUncheckAll.ImageIndex = 1;
			toolStripButtonExpandAll.ImageIndex = 2;
			toolStripButtonCollapseAll.ImageIndex = 3;

			if (ScenarioChooserFormModel.ShowCustomOption)
			{
				toolStripSeparatorCustomOptions.Visible = true;
				toolStripComboBoxCustomOptions.Visible = true;
			}
		}

		protected override void InitializeEvents()
		{
			// Paired with the removal in DisposeEvents. The tree events are wired in
			// InitializeComponent instead.
			toolStripComboBoxCustomOptions.ComboBox.SelectedValueChanged += ComboBox_SelectedValueChanged;
		}

		protected override void DisposeEvents()
		{
			toolStripComboBoxCustomOptions.ComboBox.SelectedValueChanged -= ComboBox_SelectedValueChanged;
		}

		#region Event Handlers

		/// <summary>
		/// Sets the OK button state via the HasCheckedScenarios method.
		/// </summary>
		/// <remarks>Called when adding a checked scenario. </remarks>
		void SetOKButtonState()
		{
			// OK is enabled only while the tree model reports at least one checked scenario. Then
			// AcceptButton is set so Enter confirms. When OK is disabled, AcceptButton is left
			// unchanged.
			buttonOK.Enabled = ScenarioChooserFormModel.ScenarioChooserTreeModel.HasCheckedScenarios();
			if (buttonOK.Enabled)
			{
				AcceptButton = buttonOK;
			}
		}

		/// <summary>
		/// Gets the attached form model that was used to launch this form.
		/// </summary>
		/// <value>The attached form's form model.</value>
		Application.ScenarioChooserFormModel ScenarioChooserFormModel => FormModel as Application.ScenarioChooserFormModel;

		/// <summary>
		/// Gets or sets a value indicating you are in the middle of a batch scenario update.
		/// </summary>
		/// <value>
		/// <c>true</c> if [is batch check]; otherwise, <c>false</c>.
		/// </value>
		bool IsBatchCheck { get; set; }

		#region Event Handlers - Form

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			// Saved settings are applied before the base load handler runs. Closing saves them
			// before the base closed handler runs.
			LoadFormSettings(false);
			base.SyrofenForm_Load(sender, e);
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			SaveFormSettings();
			base.SyrofenForm_Closed(sender, e);
		}
		#endregion Event Handlers - Form

		#region Event Handlers - Form Buttons

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// OK's designer DialogResult is Cancel, so this assignment is what makes the caller
			// see OK.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion Event Handlers - Buttons

		#region Event Handlers - Tree

		private void treeViewControlScenarios_TreeNodeChanged(object aobject, Adapting.TreeNodeChangedEventArgs e)
		{
			// Skipped during batch commands, which refresh the OK state themselves when they
			// finish.
			if (IsBatchCheck)
			{
				return;
			}

			// Only check-state changes can alter whether OK is allowed. Other change types are
			// ignored.
			if (e.TreeNodeChangedType == Adapting.TreeNodeChangedType.CheckChanged ||
				e.TreeNodeChangedType == Adapting.TreeNodeChangedType.CheckChanged)
			{
				// trigger OK button state
				SetOKButtonState();
			}
		}
		#endregion Event Handlers - Tree

		#region Event Handlers - Toolstrip

		/// <summary>
		/// Handles both the split button's main click and its "check all valid" drop-down item. The
		/// finally block clears IsBatchCheck even if the model throws, so later single-node changes
		/// still update OK.
		/// </summary>
		private void toolStripSplitButtonCheckAll_Click(object sender, EventArgs e)
		{
			IsBatchCheck = true;
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				ScenarioChooserFormModel.CheckAllValidScenarios();
			}
			finally
			{
				IsBatchCheck = false;
				// trigger OK button state
				SetOKButtonState();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Shared by the split button's main click and its "uncheck all" item. Afterwards no
		/// scenario may be checked, so SetOKButtonState can disable OK.
		/// </summary>
		private void toolStripSplitButtonUncheckAll_Click(object sender, EventArgs e)
		{
			IsBatchCheck = true;
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				ScenarioChooserFormModel.UncheckAllScenarios();
			}
			finally
			{
				IsBatchCheck = false;
				// trigger OK button state
				SetOKButtonState();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		private void toolStripButtonExpandAll_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			// BeginUpdate stops repainting while every node expands. EndUpdate is in finally so
			// the tree is never left frozen.
			treeViewControlScenarios.TreeView.BeginUpdate();
			try
			{
				ScenarioChooserFormModel.ExpandAll();
			}
			finally
			{
				treeViewControlScenarios.TreeView.EndUpdate();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		private void toolStripButtonCollapseAll_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			// Same pattern as ExpandAll, with repainting held off until CollapseAll finishes.
			treeViewControlScenarios.TreeView.BeginUpdate();
			try
			{
				ScenarioChooserFormModel.CollapseAll();
			}
			finally
			{
				treeViewControlScenarios.TreeView.EndUpdate();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}
		#endregion Event Handlers - Toolbar

		#region Event Handlers - Context Menu

		/// <summary>
		/// Called from the drop-down item and from the tree's context menu. The model decides which
		/// nodes CheckChildren affects.
		/// </summary>
		private void checkChildrenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;

			IsBatchCheck = true;

			try
			{
				ScenarioChooserFormModel.CheckChildren();
			}
			finally
			{
				IsBatchCheck = false;
				// trigger OK button state
				SetOKButtonState();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Same batch pattern as CheckChildren, but it calls the model's CheckHierarchy.
		/// </summary>
		private void checkHierarchyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			IsBatchCheck = true;

			try
			{
				ScenarioChooserFormModel.CheckHierarchy();
			}
			finally
			{
				IsBatchCheck = false;
				// trigger OK button state
				SetOKButtonState();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Batch pattern around the model's UncheckChildren. Unchecking can clear the last checked
		/// scenario and disable OK.
		/// </summary>
		private void uncheckChildrenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			IsBatchCheck = true;
			try
			{
				ScenarioChooserFormModel.UncheckChildren();
			}
			finally
			{
				IsBatchCheck = false;
				// trigger OK button state
				SetOKButtonState();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Batch pattern around the model's UncheckHierarchy, with OK recomputed once at the end.
		/// </summary>
		private void uncheckHierarchyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Cursor.Current = Cursors.WaitCursor;
			IsBatchCheck = true;
			try
			{
				ScenarioChooserFormModel.UncheckHierarchy();
			}
			finally
			{
				IsBatchCheck = false;
				// trigger OK button state
				SetOKButtonState();
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		private void treeViewControlScenarios_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			// The menu is rebuilt on each request, so clearing first keeps items from piling up. A
			// MenuItem with text "-" is drawn as a separator. The handlers are the tool strip ones
			// and ignore their sender.
			e.ContextMenu.MenuItems.Clear();
			e.ContextMenu.MenuItems.Add(new MenuItem(Support.Support.TextManager.Current[checkChildrenToolStripMenuItem.Name], checkChildrenToolStripMenuItem_Click));
			e.ContextMenu.MenuItems.Add(new MenuItem(Support.Support.TextManager.Current[checkHierarchyToolStripMenuItem.Name], checkHierarchyToolStripMenuItem_Click));
			e.ContextMenu.MenuItems.Add("-");
			e.ContextMenu.MenuItems.Add(new MenuItem(Support.Support.TextManager.Current[uncheckChildrenToolStripMenuItem.Name], uncheckChildrenToolStripMenuItem_Click));
			e.ContextMenu.MenuItems.Add(new MenuItem(Support.Support.TextManager.Current[uncheckHierarchyToolStripMenuItem.Name], uncheckHierarchyToolStripMenuItem_Click));
		}
		#endregion Event Handlers - Context Menu

		private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			// validate component change
			object c = toolStripComboBoxCustomOptions.ComboBox.SelectedValue;
			// inform form model.
			ScenarioChooserFormModel.CustomOptionValue = c;
		}

		#endregion Event Handlers

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only when disposing is true are managed components released. The base class then
			// releases its own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer-built layout. Texts and positions come from the form's resources, and layout is
		/// suspended until all controls are added.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ScenarioChooserForm));
			buttonOK = new Button();
			buttonCancel = new Button();
			treeViewControlScenarios = new TreeViewControlEx();
			labelAnalyze = new Label();
			toolStripScenarioChooser = new ToolStrip();
			toolStripSplitButtonCheckAll = new ToolStripSplitButton();
			checkAllValidScenariosToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator2 = new ToolStripSeparator();
			checkChildrenToolStripMenuItem = new ToolStripMenuItem();
			checkHierarchyToolStripMenuItem = new ToolStripMenuItem();
			toolStripSplitButtonUncheckAll = new ToolStripSplitButton();
			uncheckAllScenariosToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator3 = new ToolStripSeparator();
			uncheckChildrenToolStripMenuItem = new ToolStripMenuItem();
			uncheckHierarchyToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			toolStripButtonExpandAll = new ToolStripButton();
			toolStripButtonCollapseAll = new ToolStripButton();
			buttonHelp = new Button();
			toolStripSeparatorCustomOptions = new ToolStripSeparator();
			toolStripComboBoxCustomOptions = new ToolStripComboBox();
			toolStripScenarioChooser.SuspendLayout();
			SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(buttonOK, "buttonOK");
			buttonOK.DialogResult = DialogResult.Cancel;
			buttonOK.Name = "buttonOK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += buttonOK_Click;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(buttonCancel, "buttonCancel");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Name = "buttonCancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += buttonCancel_Click;
			// 
			// treeViewControlScenarios
			// 
			resources.ApplyResources(treeViewControlScenarios, "treeViewControlScenarios");
			treeViewControlScenarios.BackColor = SystemColors.Window;
			treeViewControlScenarios.CustomDrageEffects = DragDropEffects.Move;
			treeViewControlScenarios.EditAfterAdd = true;
			treeViewControlScenarios.Name = "treeViewControlScenarios";
			treeViewControlScenarios.ReflectChildOrder = false;
			treeViewControlScenarios.TreeModel = null;
			treeViewControlScenarios.TreeViewImageList = null;
			treeViewControlScenarios.TreeNodeChanged += new Adapting.TreeNodeChangedEventHandler(treeViewControlScenarios_TreeNodeChanged);
			treeViewControlScenarios.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler(treeViewControlScenarios_TreeNodeMenuRequested);
			// 
			// labelAnalyze
			// 
			resources.ApplyResources(labelAnalyze, "labelAnalyze");
			labelAnalyze.FlatStyle = FlatStyle.System;
			labelAnalyze.Name = "labelAnalyze";
			// 
			// toolStripScenarioChooser
			// 
			toolStripScenarioChooser.GripStyle = ToolStripGripStyle.Hidden;
			toolStripScenarioChooser.Items.AddRange(new ToolStripItem[] {
				toolStripSplitButtonCheckAll,
				toolStripSplitButtonUncheckAll,
				toolStripSeparator1,
				toolStripButtonExpandAll,
				toolStripButtonCollapseAll,
				toolStripSeparatorCustomOptions,
				toolStripComboBoxCustomOptions});
			resources.ApplyResources(toolStripScenarioChooser, "toolStripScenarioChooser");
			toolStripScenarioChooser.Name = "toolStripScenarioChooser";
			// 
			// toolStripSplitButtonCheckAll
			// 
			toolStripSplitButtonCheckAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripSplitButtonCheckAll.DropDownItems.AddRange(new ToolStripItem[] {
				checkAllValidScenariosToolStripMenuItem,
				toolStripSeparator2,
				checkChildrenToolStripMenuItem,
				checkHierarchyToolStripMenuItem});
			resources.ApplyResources(toolStripSplitButtonCheckAll, "toolStripSplitButtonCheckAll");
			toolStripSplitButtonCheckAll.Name = "toolStripSplitButtonCheckAll";
			toolStripSplitButtonCheckAll.ButtonClick += toolStripSplitButtonCheckAll_Click;
			// 
			// checkAllValidScenariosToolStripMenuItem
			// 
			checkAllValidScenariosToolStripMenuItem.Name = "checkAllValidScenariosToolStripMenuItem";
			resources.ApplyResources(checkAllValidScenariosToolStripMenuItem, "checkAllValidScenariosToolStripMenuItem");
			checkAllValidScenariosToolStripMenuItem.Click += toolStripSplitButtonCheckAll_Click;
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
			// 
			// checkChildrenToolStripMenuItem
			// 
			checkChildrenToolStripMenuItem.Name = "checkChildrenToolStripMenuItem";
			resources.ApplyResources(checkChildrenToolStripMenuItem, "checkChildrenToolStripMenuItem");
			checkChildrenToolStripMenuItem.Click += checkChildrenToolStripMenuItem_Click;
			// 
			// checkHierarchyToolStripMenuItem
			// 
			checkHierarchyToolStripMenuItem.Name = "checkHierarchyToolStripMenuItem";
			resources.ApplyResources(checkHierarchyToolStripMenuItem, "checkHierarchyToolStripMenuItem");
			checkHierarchyToolStripMenuItem.Click += checkHierarchyToolStripMenuItem_Click;
			// 
			// toolStripSplitButtonUncheckAll
			// 
			toolStripSplitButtonUncheckAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			toolStripSplitButtonUncheckAll.DropDownItems.AddRange(new ToolStripItem[] {
				uncheckAllScenariosToolStripMenuItem,
				toolStripSeparator3,
				uncheckChildrenToolStripMenuItem,
				uncheckHierarchyToolStripMenuItem});
			resources.ApplyResources(toolStripSplitButtonUncheckAll, "toolStripSplitButtonUncheckAll");
			toolStripSplitButtonUncheckAll.Name = "toolStripSplitButtonUncheckAll";
			toolStripSplitButtonUncheckAll.ButtonClick += toolStripSplitButtonUncheckAll_Click;
			// 
			// uncheckAllScenariosToolStripMenuItem
			// 
			uncheckAllScenariosToolStripMenuItem.Name = "uncheckAllScenariosToolStripMenuItem";
			resources.ApplyResources(uncheckAllScenariosToolStripMenuItem, "uncheckAllScenariosToolStripMenuItem");
			uncheckAllScenariosToolStripMenuItem.Click += toolStripSplitButtonUncheckAll_Click;
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
			// 
			// uncheckChildrenToolStripMenuItem
			// 
			uncheckChildrenToolStripMenuItem.Name = "uncheckChildrenToolStripMenuItem";
			resources.ApplyResources(uncheckChildrenToolStripMenuItem, "uncheckChildrenToolStripMenuItem");
			uncheckChildrenToolStripMenuItem.Click += uncheckChildrenToolStripMenuItem_Click;
			// 
			// uncheckHierarchyToolStripMenuItem
			// 
			uncheckHierarchyToolStripMenuItem.Name = "uncheckHierarchyToolStripMenuItem";
			resources.ApplyResources(uncheckHierarchyToolStripMenuItem, "uncheckHierarchyToolStripMenuItem");
			uncheckHierarchyToolStripMenuItem.Click += uncheckHierarchyToolStripMenuItem_Click;
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonExpandAll
			// 
			toolStripButtonExpandAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(toolStripButtonExpandAll, "toolStripButtonExpandAll");
			toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
			toolStripButtonExpandAll.Click += toolStripButtonExpandAll_Click;
			// 
			// toolStripButtonCollapseAll
			// 
			toolStripButtonCollapseAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(toolStripButtonCollapseAll, "toolStripButtonCollapseAll");
			toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
			toolStripButtonCollapseAll.Click += toolStripButtonCollapseAll_Click;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(buttonHelp, "buttonHelp");
			buttonHelp.Name = "buttonHelp";
			buttonHelp.UseVisualStyleBackColor = true;
			// 
			// toolStripSeparatorCustomOptions
			// 
			toolStripSeparatorCustomOptions.Name = "toolStripSeparatorCustomOptions";
			resources.ApplyResources(toolStripSeparatorCustomOptions, "toolStripSeparatorCustomOptions");
			// 
			// toolStripComboBoxCustomOptions
			// 
			toolStripComboBoxCustomOptions.DropDownStyle = ComboBoxStyle.DropDownList;
			toolStripComboBoxCustomOptions.Name = "toolStripComboBoxCustomOptions";
			resources.ApplyResources(toolStripComboBoxCustomOptions, "toolStripComboBoxCustomOptions");
			// 
			// ScenarioChooserForm
			// 
			AcceptButton = buttonOK;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonCancel;
			Controls.Add(buttonHelp);
			Controls.Add(labelAnalyze);
			Controls.Add(treeViewControlScenarios);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOK);
			Controls.Add(toolStripScenarioChooser);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ScenarioChooserForm";
			helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Show;
			toolStripScenarioChooser.ResumeLayout(false);
			toolStripScenarioChooser.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
