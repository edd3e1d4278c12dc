/*
 * Edits a performance study's system head curve times in a checkable list, beside fields for the
 * number of intervals and optional vertical axis limits, all bound to field definitions and a list
 * model from the form model. InitializeBindings wires the controls, and the specify-limits field's
 * ValueSet event shows or hides the minimum and maximum head controls. Item or format changes on
 * the number-of-intervals editor model rerun RefreshBoundControls. OK commits and validates the
 * list, and sets DialogResult to Ignore on failure; SyrofenForm_Closing reads that value to veto
 * the close. Toolbar buttons check or uncheck every row, or reload the times after a confirmation.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpPerformance;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Water.Forms.Forms.Components.Curves.PumpPerformance
{
	/// <summary>
	/// The form model passed in must be a PerformanceStudySystemHeadTimesFormModel, because every
	/// handler reaches it through the as-cast property below.
	/// </summary>
	public class PerformanceStudySystemHeadTimesForm : SyrofenForm
	{
		private System.ComponentModel.IContainer components;

		private Button buttonOK;
		private Button buttonCancel;
		protected Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlTimes;
		private ToolStrip toolStripSystemHeadCurveTimes;
		private ToolStripButton toolStripButtonReset;
		private ToolStripButton toolStripButtonSelectAll;
		private ToolStripButton toolStripButtonClear;
		private ToolStripSeparator toolStripSeparator1;
		private SplitContainer splitContainerSystemHeadCurves;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxSystemHead;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinSystemHead;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSpecifyVerticalAxisLimits;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNumberOfIntervals;
		protected Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl fieldDefinitionControlGroupCustomizeVerticalAxis;

		#region Initialization

		public PerformanceStudySystemHeadTimesForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			// The value is cast to IListViewEditorModel here, but the toolbar and OK handlers
			// later cast the same model to SystemHeadCurveTimesCollectionTableModel, so it must be
			// of that type.
			listViewControlTimes.ListViewModel = (IListViewEditorModel)PerformanceStudySystemHeadTimesFormModel.SystemHeadCurveTimes.Value;
			listViewControlTimes.BindToListViewModel();
			listViewControlTimes.ListView.FullRowSelect = true;
			fieldDefinitionControlNumberOfIntervals.FieldDefinition = PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_NumberOfIntervals"];
			fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinition = PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_SpecifyVerticalAxisLimits"];
			((FieldDefinitionBase)(object)fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinition).ValueSet += SpecifyVerticalLimits_ValueSet;
			fieldDefinitionControlMinSystemHead.FieldDefinition = PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_MinimumSystemHead"];
			fieldDefinitionControlMaxSystemHead.FieldDefinition = PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_MaximumSystemHead"];
			// Runs only after the specify-limits field definition is assigned, because
			// ShowHideMinMaxSystemHead reads that definition's value.
			this.ShowHideMinMaxSystemHead();
		}

		protected override void InitializeText()
		{
			this.Text = this.FormModel.Label;
			// Each caption is looked up by the control's Name, so renaming a control changes the
			// text key it uses.
			this.buttonOK.Text = Syrofen.Support.Support.TextManager.Current[buttonOK.Name];
			this.buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[buttonCancel.Name];
			this.toolStripButtonReset.ToolTipText = Syrofen.Support.Support.TextManager.Current[toolStripButtonReset.Name];
			this.toolStripButtonSelectAll.ToolTipText = Syrofen.Support.Support.TextManager.Current[toolStripButtonSelectAll.Name];
			this.toolStripButtonClear.ToolTipText = Syrofen.Support.Support.TextManager.Current[toolStripButtonClear.Name];
			this.toolStripButtonSelectAll.Text = Syrofen.Support.Support.TextManager.Current[toolStripButtonSelectAll.Name];
			this.toolStripButtonClear.Text = Syrofen.Support.Support.TextManager.Current[toolStripButtonClear.Name];
		}

		protected override void InitializeVisually()
		{
			// Image indexes 0, 1 and 2 below follow the order of these Add calls, so reordering
			// them would swap the button icons.
			ImageList toolStripImageList = new ImageList();
			toolStripImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["reset"]);
			toolStripImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["checkall"]);
			toolStripImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["uncheckall"]);
			this.toolStripSystemHeadCurveTimes.ImageList = toolStripImageList;
			this.toolStripButtonReset.ImageIndex = 0;
			this.toolStripButtonSelectAll.ImageIndex = 1;
			this.toolStripButtonClear.ImageIndex = 2;
		}

		/// <summary>
		/// The number-of-intervals control is not refreshed here. The minimum and maximum controls
		/// are refreshed only while they are shown.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlSpecifyVerticalAxisLimits.RefreshControls();
			if (fieldDefinitionControlMinSystemHead.Visible)
			{
				fieldDefinitionControlMinSystemHead.RefreshControls();
			}
			if (fieldDefinitionControlMaxSystemHead.Visible)
			{
				fieldDefinitionControlMaxSystemHead.RefreshControls();
			}
		}

		/// <summary>
		/// Both events on the number-of-intervals editor model lead to RefreshBoundControls.
		/// DisposeEvents must remove the same handlers, found by the same key.
		/// </summary>
		protected override void InitializeEvents()
		{
			((FieldDefinitionBase)(object)PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_NumberOfIntervals"]).EditorModel.ItemsChanged += PerformanceStudyEditorModel_ItemsChanged;
			((FieldDefinitionBase)(object)PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_NumberOfIntervals"]).EditorModel.FormatChanged += PerformanceStudyEditorModel_FormatChanged;
		}

		protected override void DisposeEvents()
		{
			((FieldDefinitionBase)(object)PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_NumberOfIntervals"]).EditorModel.ItemsChanged -= PerformanceStudyEditorModel_ItemsChanged;
			((FieldDefinitionBase)(object)PerformanceStudySystemHeadTimesFormModel.FieldDefinitions["PerformanceStudy_NumberOfIntervals"]).EditorModel.FormatChanged -= PerformanceStudyEditorModel_FormatChanged;
		}

		#endregion

		/// <summary>
		/// The cast needs the field value to be a boxed bool. A null value would throw here. Both
		/// limit controls always share one visibility.
		/// </summary>
		private void ShowHideMinMaxSystemHead()
		{
			bool isVisible = (bool)fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinition.Value;
			fieldDefinitionControlMinSystemHead.Visible = isVisible;
			fieldDefinitionControlMaxSystemHead.Visible = isVisible;
		}

		/// <summary>
		/// Returns null if the form model is of another type, and every caller dereferences it
		/// without a check.
		/// </summary>
		PerformanceStudySystemHeadTimesFormModel PerformanceStudySystemHeadTimesFormModel
		{
			get
			{
				return this.FormModel as PerformanceStudySystemHeadTimesFormModel;
			}
		}

		#region Event handlers

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Setting Position to -1 ends any in-place edit, so Commit picks up the edited value
			// before validation.
			listViewControlTimes.ListViewModel.Position = -1;
			listViewControlTimes.ListViewModel.Commit();
			// Validate returns null when the times pass. Otherwise it returns the text shown in
			// the warning.
			string sBadEvents = PerformanceStudySystemHeadTimesFormModel.Validate(((SystemHeadCurveTimesCollectionTableModel)listViewControlTimes.ListViewModel).CollectionFieldListManager);

			if (sBadEvents != null)
			{
				// Ignore is the marker SyrofenForm_Closing reads to cancel the close. AcceptButton
				// can close the dialog without this handler finishing, so the result has to be set
				// before returning.
				this.DialogResult = DialogResult.Ignore;
				ShowWarning(sBadEvents);
				return;
			}

			// DialogResult is set to OK before Close, so SyrofenForm_Closing sees OK rather than a
			// leftover Ignore from an earlier failed attempt.
			this.DialogResult = DialogResult.OK;
			this.FormModel.Ok();
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Resetting DialogResult to Cancel lets the close go through even after a failed OK
			// left it at Ignore.
			this.DialogResult = DialogResult.Cancel;
			this.FormModel.Cancel();
			this.Close();
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//The DialogResult is set to Ignore when there are bad events.
			e.Cancel = this.DialogResult == DialogResult.Ignore;
			// The veto is placed on e before the base handler runs, so the base handler already
			// sees the cancelled state.
			base.SyrofenForm_Closing(sender, e);
		}

		/// <summary>
		/// The Reset button is created hidden in the layout, so this handler runs only if something
		/// makes the button visible. The reload happens only on a Yes answer.
		/// </summary>
		private void toolStripButtonReset_Click(object sender, EventArgs e)
		{
			//Make sure no item is in edit mode.
			this.listViewControlTimes.ListViewModel.Position = -1;

			//Make sure user really wants to reset these times.
			if (MessageBoxLibrary.ShowQuestion(this, Syrofen.Support.Support.TextManager.Current["PerformanceStudy_ReloadSystemHeadCurveTimes"], Syrofen.Support.Support.TextManager.Current["PerformanceStudy_ReloadSHCTitle"]) == DialogResult.Yes)
			{
				((SystemHeadCurveTimesCollectionTableModel)listViewControlTimes.ListViewModel).ReloadSystemHeadCurveTimes(PerformanceStudySystemHeadTimesFormModel.PerformanceStudy);
			}
		}

		/// <summary>
		/// Checks every row for the current study. Clear does the same with false.
		/// </summary>
		private void toolStripButtonSelectAll_Click(object sender, EventArgs e)
		{
			((SystemHeadCurveTimesCollectionTableModel)listViewControlTimes.ListViewModel).SetCheckedState(this.PerformanceStudySystemHeadTimesFormModel.PerformanceStudy, true);
		}

		private void toolStripButtonClear_Click(object sender, EventArgs e)
		{
			((SystemHeadCurveTimesCollectionTableModel)listViewControlTimes.ListViewModel).SetCheckedState(this.PerformanceStudySystemHeadTimesFormModel.PerformanceStudy, false);
		}

		/// <summary>
		/// Raised whenever the specify-limits field definition gets a new value, so the limit
		/// fields follow the checkbox without a full refresh.
		/// </summary>
		private void SpecifyVerticalLimits_ValueSet(object sender, EventArgs e)
		{
			this.ShowHideMinMaxSystemHead();
		}

		/// <summary>
		/// A format change, such as a unit switch, reruns the same refresh as an item change.
		/// </summary>
		void PerformanceStudyEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void PerformanceStudyEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit Dispose call, not from a
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceStudySystemHeadTimesForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.listViewControlTimes = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.toolStripSystemHeadCurveTimes = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonSelectAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
			this.splitContainerSystemHeadCurves = new System.Windows.Forms.SplitContainer();
			this.fieldDefinitionControlMaxSystemHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlMinSystemHead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlSpecifyVerticalAxisLimits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlNumberOfIntervals = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlGroupCustomizeVerticalAxis = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.toolStripSystemHeadCurveTimes.SuspendLayout();
			this.splitContainerSystemHeadCurves.Panel1.SuspendLayout();
			this.splitContainerSystemHeadCurves.Panel2.SuspendLayout();
			this.splitContainerSystemHeadCurves.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(409, 206);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(67, 25);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "[OK]";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(482, 206);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(67, 25);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "[Cancel]";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// listViewControlTimes
			// 
			this.listViewControlTimes.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlTimes.CanEditDelegate = null;
			this.listViewControlTimes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewControlTimes.IncludeEditContextMenuItem = true;
			this.listViewControlTimes.ListViewLargeImageList = null;
			this.listViewControlTimes.ListViewModel = null;
			this.listViewControlTimes.ListViewSmallImageList = null;
			this.listViewControlTimes.Location = new System.Drawing.Point(0, 25);
			this.listViewControlTimes.Name = "listViewControlTimes";
			this.listViewControlTimes.OverrideDoubleClick = false;
			this.listViewControlTimes.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlTimes, false);
			this.listViewControlTimes.Size = new System.Drawing.Size(211, 176);
			this.listViewControlTimes.TabIndex = 4;
			// 
			// toolStripSystemHeadCurveTimes
			// 
			this.toolStripSystemHeadCurveTimes.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripSystemHeadCurveTimes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSelectAll,
            this.toolStripButtonClear,
            this.toolStripSeparator1,
            this.toolStripButtonReset});
			this.toolStripSystemHeadCurveTimes.Location = new System.Drawing.Point(0, 0);
			this.toolStripSystemHeadCurveTimes.Name = "toolStripSystemHeadCurveTimes";
			this.toolStripSystemHeadCurveTimes.Size = new System.Drawing.Size(211, 25);
			this.toolStripSystemHeadCurveTimes.TabIndex = 5;
			this.toolStripSystemHeadCurveTimes.Text = "toolStrip1";
			// 
			// toolStripButtonSelectAll
			// 
			this.toolStripButtonSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSelectAll.Image")));
			this.toolStripButtonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSelectAll.Name = "toolStripButtonSelectAll";
			this.toolStripButtonSelectAll.Size = new System.Drawing.Size(83, 22);
			this.toolStripButtonSelectAll.Text = "[Select All]";
			this.toolStripButtonSelectAll.Click += new System.EventHandler(this.toolStripButtonSelectAll_Click);
			// 
			// toolStripButtonClear
			// 
			this.toolStripButtonClear.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClear.Image")));
			this.toolStripButtonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonClear.Name = "toolStripButtonClear";
			this.toolStripButtonClear.Size = new System.Drawing.Size(62, 22);
			this.toolStripButtonClear.Text = "[Clear]";
			this.toolStripButtonClear.Click += new System.EventHandler(this.toolStripButtonClear_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator1.Visible = false;
			// 
			// toolStripButtonReset
			// 
			this.toolStripButtonReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonReset.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReset.Image")));
			this.toolStripButtonReset.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonReset.Name = "toolStripButtonReset";
			this.toolStripButtonReset.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonReset.Text = "toolStripButton1";
			this.toolStripButtonReset.Visible = false;
			this.toolStripButtonReset.Click += new System.EventHandler(this.toolStripButtonReset_Click);
			// 
			// splitContainerSystemHeadCurves
			// 
			this.splitContainerSystemHeadCurves.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainerSystemHeadCurves.IsSplitterFixed = true;
			this.splitContainerSystemHeadCurves.Location = new System.Drawing.Point(1, -1);
			this.splitContainerSystemHeadCurves.Name = "splitContainerSystemHeadCurves";
			// 
			// splitContainerSystemHeadCurves.Panel1
			// 
			this.splitContainerSystemHeadCurves.Panel1.Controls.Add(this.fieldDefinitionControlMaxSystemHead);
			this.splitContainerSystemHeadCurves.Panel1.Controls.Add(this.fieldDefinitionControlMinSystemHead);
			this.splitContainerSystemHeadCurves.Panel1.Controls.Add(this.fieldDefinitionControlSpecifyVerticalAxisLimits);
			this.splitContainerSystemHeadCurves.Panel1.Controls.Add(this.fieldDefinitionControlNumberOfIntervals);
			this.splitContainerSystemHeadCurves.Panel1.Controls.Add(this.fieldDefinitionControlGroupCustomizeVerticalAxis);
			// 
			// splitContainerSystemHeadCurves.Panel2
			// 
			this.splitContainerSystemHeadCurves.Panel2.Controls.Add(this.listViewControlTimes);
			this.splitContainerSystemHeadCurves.Panel2.Controls.Add(this.toolStripSystemHeadCurveTimes);
			this.splitContainerSystemHeadCurves.Size = new System.Drawing.Size(559, 201);
			this.splitContainerSystemHeadCurves.SplitterDistance = 344;
			this.splitContainerSystemHeadCurves.TabIndex = 6;
			// 
			// fieldDefinitionControlMaxSystemHead
			// 
			this.fieldDefinitionControlMaxSystemHead.ControlWidthPercent = 51;
			this.fieldDefinitionControlMaxSystemHead.FieldDefinition = null;
			this.fieldDefinitionControlMaxSystemHead.FieldDefinitionName = null;
			this.fieldDefinitionControlMaxSystemHead.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlMaxSystemHead.LabelWidthPercent = 49;
			this.fieldDefinitionControlMaxSystemHead.Location = new System.Drawing.Point(11, 99);
			this.fieldDefinitionControlMaxSystemHead.ManualSizing = true;
			this.fieldDefinitionControlMaxSystemHead.Name = "fieldDefinitionControlMaxSystemHead";
			this.fieldDefinitionControlMaxSystemHead.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxSystemHead, false);
			this.fieldDefinitionControlMaxSystemHead.Size = new System.Drawing.Size(330, 24);
			this.fieldDefinitionControlMaxSystemHead.StandardCheckBox = false;
			this.fieldDefinitionControlMaxSystemHead.SupportsTooltips = false;
			this.fieldDefinitionControlMaxSystemHead.TabIndex = 11;
			this.fieldDefinitionControlMaxSystemHead.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMaxSystemHead.UseDropdownButton = false;
			this.fieldDefinitionControlMaxSystemHead.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlMinSystemHead
			// 
			this.fieldDefinitionControlMinSystemHead.ControlWidthPercent = 51;
			this.fieldDefinitionControlMinSystemHead.FieldDefinition = null;
			this.fieldDefinitionControlMinSystemHead.FieldDefinitionName = null;
			this.fieldDefinitionControlMinSystemHead.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlMinSystemHead.LabelWidthPercent = 49;
			this.fieldDefinitionControlMinSystemHead.Location = new System.Drawing.Point(11, 69);
			this.fieldDefinitionControlMinSystemHead.ManualSizing = true;
			this.fieldDefinitionControlMinSystemHead.Name = "fieldDefinitionControlMinSystemHead";
			this.fieldDefinitionControlMinSystemHead.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinSystemHead, false);
			this.fieldDefinitionControlMinSystemHead.Size = new System.Drawing.Size(330, 24);
			this.fieldDefinitionControlMinSystemHead.StandardCheckBox = false;
			this.fieldDefinitionControlMinSystemHead.SupportsTooltips = false;
			this.fieldDefinitionControlMinSystemHead.TabIndex = 10;
			this.fieldDefinitionControlMinSystemHead.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlMinSystemHead.UseDropdownButton = false;
			this.fieldDefinitionControlMinSystemHead.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlSpecifyVerticalAxisLimits
			// 
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.ControlWidthPercent = 100;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinition = null;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.FieldDefinitionName = null;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.LabelWidthPercent = 0;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.Location = new System.Drawing.Point(11, 43);
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.ManualSizing = true;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.Name = "fieldDefinitionControlSpecifyVerticalAxisLimits";
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.ReadOnlyDelegate = null;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.Size = new System.Drawing.Size(150, 24);
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.SupportsTooltips = false;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.TabIndex = 9;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UnitsContextMenu = false;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UnitWidth = 0;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UseDropdownButton = false;
			this.fieldDefinitionControlSpecifyVerticalAxisLimits.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlNumberOfIntervals
			// 
			this.fieldDefinitionControlNumberOfIntervals.ControlWidthPercent = 51;
			this.fieldDefinitionControlNumberOfIntervals.FieldDefinition = null;
			this.fieldDefinitionControlNumberOfIntervals.FieldDefinitionName = null;
			this.fieldDefinitionControlNumberOfIntervals.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlNumberOfIntervals.LabelWidthPercent = 49;
			this.fieldDefinitionControlNumberOfIntervals.Location = new System.Drawing.Point(11, 13);
			this.fieldDefinitionControlNumberOfIntervals.ManualSizing = true;
			this.fieldDefinitionControlNumberOfIntervals.Name = "fieldDefinitionControlNumberOfIntervals";
			this.fieldDefinitionControlNumberOfIntervals.ReadOnlyDelegate = null;
			this.fieldDefinitionControlNumberOfIntervals.Size = new System.Drawing.Size(330, 24);
			this.fieldDefinitionControlNumberOfIntervals.SupportsTooltips = false;
			this.fieldDefinitionControlNumberOfIntervals.TabIndex = 7;
			this.fieldDefinitionControlNumberOfIntervals.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlNumberOfIntervals.UnitsContextMenu = false;
			this.fieldDefinitionControlNumberOfIntervals.UseDropdownButton = false;
			this.fieldDefinitionControlNumberOfIntervals.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlGroupCustomizeVerticalAxis
			// 
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.GroupLabel = "";
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.Location = new System.Drawing.Point(3, 47);
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.Name = "fieldDefinitionControlGroupCustomizeVerticalAxis";
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGroupCustomizeVerticalAxis, true);
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.Size = new System.Drawing.Size(338, 16);
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.TabIndex = 8;
			this.fieldDefinitionControlGroupCustomizeVerticalAxis.TabStop = false;
			// 
			// PerformanceStudySystemHeadTimesForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(561, 243);
			this.Controls.Add(this.splitContainerSystemHeadCurves);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PerformanceStudySystemHeadTimesForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "PerformanceStudySystemHeadTimesForm";
			this.toolStripSystemHeadCurveTimes.ResumeLayout(false);
			this.toolStripSystemHeadCurveTimes.PerformLayout();
			this.splitContainerSystemHeadCurves.Panel1.ResumeLayout(false);
			this.splitContainerSystemHeadCurves.Panel2.ResumeLayout(false);
			this.splitContainerSystemHeadCurves.Panel2.PerformLayout();
			this.splitContainerSystemHeadCurves.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
