/*
 * Edits a single totalizing flow meter: a list of selected elements, start and stop time index
 * fields, four volume fields and two result grids, all bound to one form model. Committing a start
 * or stop index recomputes the model. Adding elements, or finishing a pick in the drawing, runs
 * element-id processing and then reattaches both grids to the model's tables. A cached inch-unit
 * Graphics measures strings on the model's behalf. Save asks for a label and marks the meter
 * saved, and the close button commits the models and returns OK only once the meter is saved.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Support.Support;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;

using Syrofen.Water.Forms.Application.Components.Curves;

using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;

namespace Syrofen.Water.Forms.Forms.Components.Curves
{
	/// <summary>
	/// Most work is delegated to TotalizingFlowMeterSingleElementEditorFormModel; the form wires
	/// controls to it and reacts to its events.
	/// </summary>
	public class TotalizingFlowMeterSingleElementEditorForm : Framework.Windows.Forms.Forms.SyrofenForm
	{
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStartTimeIndex;
		private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlElements;
		private System.Windows.Forms.Button buttonSelect;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStopTimeIndex;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPositiveVolume;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNetVolume;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNegativeVolume;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTotalVolume;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlResults;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonReport;
		private System.Windows.Forms.ToolBar toolBarSelectedElements;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelectInDrawing;
		private System.Windows.Forms.TabControl tabControlTotalizingFlowMeter;
		private System.Windows.Forms.TabPage tabPageElementType;
		private System.Windows.Forms.TabPage tabPageElements;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlElementDetails;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Created on first use by the Graphics property and released in Dispose; it stays null if
		/// no string was ever measured.
		/// </summary>
		private Graphics m_graphics;

		#region Constructor / Disposing

		public TotalizingFlowMeterSingleElementEditorForm(SyrofenFormModel formModel) : base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Paired with FormModel.End() in SyrofenForm_Closed, so the model stays open for the
			// whole life of the form.
			FormModel.Begin();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_graphics != null)
				{
					m_graphics.Dispose();
				}
				// Cleared so that a later read of Graphics would create a new object rather than
				// return a disposed one.
				m_graphics = null;

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Visual Studio Component Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TotalizingFlowMeterSingleElementEditorForm));
            this.buttonClose = new System.Windows.Forms.Button();
            this.fieldDefinitionControlStartTimeIndex = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.listViewControlElements = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.fieldDefinitionControlStopTimeIndex = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPositiveVolume = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNetVolume = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNegativeVolume = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTotalVolume = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.flexGridControlResults = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonReport = new System.Windows.Forms.Button();
            this.toolBarSelectedElements = new System.Windows.Forms.ToolBar();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSelectInDrawing = new System.Windows.Forms.ToolBarButton();
            this.buttonSave = new System.Windows.Forms.Button();
            this.tabControlTotalizingFlowMeter = new System.Windows.Forms.TabControl();
            this.tabPageElementType = new System.Windows.Forms.TabPage();
            this.tabPageElements = new System.Windows.Forms.TabPage();
            this.flexGridControlElementDetails = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabControlTotalizingFlowMeter.SuspendLayout();
            this.tabPageElementType.SuspendLayout();
            this.tabPageElements.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // fieldDefinitionControlStartTimeIndex
            // 
            this.fieldDefinitionControlStartTimeIndex.FieldDefinition = null;
            this.fieldDefinitionControlStartTimeIndex.FieldDefinitionName = null;
            this.fieldDefinitionControlStartTimeIndex.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStartTimeIndex, "fieldDefinitionControlStartTimeIndex");
            this.fieldDefinitionControlStartTimeIndex.Name = "fieldDefinitionControlStartTimeIndex";
            this.fieldDefinitionControlStartTimeIndex.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStartTimeIndex, ((bool)(resources.GetObject("fieldDefinitionControlStartTimeIndex.ShowHelp"))));
            this.fieldDefinitionControlStartTimeIndex.StandardCheckBox = false;
            this.fieldDefinitionControlStartTimeIndex.SupportsTooltips = false;
            this.fieldDefinitionControlStartTimeIndex.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStartTimeIndex.UseDropdownButton = false;
            this.fieldDefinitionControlStartTimeIndex.UseExtraEditButton2 = false;
            // 
            // listViewControlElements
            // 
            this.listViewControlElements.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlElements.ListViewLargeImageList = null;
            this.listViewControlElements.ListViewModel = null;
            this.listViewControlElements.ListViewSmallImageList = null;
            resources.ApplyResources(this.listViewControlElements, "listViewControlElements");
            this.listViewControlElements.Name = "listViewControlElements";
            this.listViewControlElements.OverrideDoubleClick = false;
            this.listViewControlElements.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlElements, ((bool)(resources.GetObject("listViewControlElements.ShowHelp"))));
            // 
            // buttonSelect
            // 
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.Name = "buttonSelect";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelect, ((bool)(resources.GetObject("buttonSelect.ShowHelp"))));
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // fieldDefinitionControlStopTimeIndex
            // 
            this.fieldDefinitionControlStopTimeIndex.FieldDefinition = null;
            this.fieldDefinitionControlStopTimeIndex.FieldDefinitionName = null;
            this.fieldDefinitionControlStopTimeIndex.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStopTimeIndex, "fieldDefinitionControlStopTimeIndex");
            this.fieldDefinitionControlStopTimeIndex.Name = "fieldDefinitionControlStopTimeIndex";
            this.fieldDefinitionControlStopTimeIndex.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStopTimeIndex, ((bool)(resources.GetObject("fieldDefinitionControlStopTimeIndex.ShowHelp"))));
            this.fieldDefinitionControlStopTimeIndex.StandardCheckBox = false;
            this.fieldDefinitionControlStopTimeIndex.SupportsTooltips = false;
            this.fieldDefinitionControlStopTimeIndex.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStopTimeIndex.UseDropdownButton = false;
            this.fieldDefinitionControlStopTimeIndex.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlPositiveVolume
            // 
            this.fieldDefinitionControlPositiveVolume.FieldDefinition = null;
            this.fieldDefinitionControlPositiveVolume.FieldDefinitionName = null;
            this.fieldDefinitionControlPositiveVolume.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPositiveVolume, "fieldDefinitionControlPositiveVolume");
            this.fieldDefinitionControlPositiveVolume.Name = "fieldDefinitionControlPositiveVolume";
            this.fieldDefinitionControlPositiveVolume.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPositiveVolume, ((bool)(resources.GetObject("fieldDefinitionControlPositiveVolume.ShowHelp"))));
            this.fieldDefinitionControlPositiveVolume.StandardCheckBox = false;
            this.fieldDefinitionControlPositiveVolume.SupportsTooltips = false;
            this.fieldDefinitionControlPositiveVolume.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPositiveVolume.UseDropdownButton = false;
            this.fieldDefinitionControlPositiveVolume.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNetVolume
            // 
            this.fieldDefinitionControlNetVolume.FieldDefinition = null;
            this.fieldDefinitionControlNetVolume.FieldDefinitionName = null;
            this.fieldDefinitionControlNetVolume.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNetVolume, "fieldDefinitionControlNetVolume");
            this.fieldDefinitionControlNetVolume.Name = "fieldDefinitionControlNetVolume";
            this.fieldDefinitionControlNetVolume.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNetVolume, ((bool)(resources.GetObject("fieldDefinitionControlNetVolume.ShowHelp"))));
            this.fieldDefinitionControlNetVolume.StandardCheckBox = false;
            this.fieldDefinitionControlNetVolume.SupportsTooltips = false;
            this.fieldDefinitionControlNetVolume.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNetVolume.UseDropdownButton = false;
            this.fieldDefinitionControlNetVolume.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlNegativeVolume
            // 
            this.fieldDefinitionControlNegativeVolume.FieldDefinition = null;
            this.fieldDefinitionControlNegativeVolume.FieldDefinitionName = null;
            this.fieldDefinitionControlNegativeVolume.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNegativeVolume, "fieldDefinitionControlNegativeVolume");
            this.fieldDefinitionControlNegativeVolume.Name = "fieldDefinitionControlNegativeVolume";
            this.fieldDefinitionControlNegativeVolume.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNegativeVolume, ((bool)(resources.GetObject("fieldDefinitionControlNegativeVolume.ShowHelp"))));
            this.fieldDefinitionControlNegativeVolume.StandardCheckBox = false;
            this.fieldDefinitionControlNegativeVolume.SupportsTooltips = false;
            this.fieldDefinitionControlNegativeVolume.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNegativeVolume.UseDropdownButton = false;
            this.fieldDefinitionControlNegativeVolume.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlTotalVolume
            // 
            this.fieldDefinitionControlTotalVolume.FieldDefinition = null;
            this.fieldDefinitionControlTotalVolume.FieldDefinitionName = null;
            this.fieldDefinitionControlTotalVolume.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlTotalVolume, "fieldDefinitionControlTotalVolume");
            this.fieldDefinitionControlTotalVolume.Name = "fieldDefinitionControlTotalVolume";
            this.fieldDefinitionControlTotalVolume.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTotalVolume, ((bool)(resources.GetObject("fieldDefinitionControlTotalVolume.ShowHelp"))));
            this.fieldDefinitionControlTotalVolume.StandardCheckBox = false;
            this.fieldDefinitionControlTotalVolume.SupportsTooltips = false;
            this.fieldDefinitionControlTotalVolume.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTotalVolume.UseDropdownButton = false;
            this.fieldDefinitionControlTotalVolume.UseExtraEditButton2 = false;
            // 
            // flexGridControlResults
            // 
            this.flexGridControlResults.AllowGlobalEdit = true;
            this.flexGridControlResults.AllowQueryBasedFiltering = false;
            this.flexGridControlResults.ApplicationModel = null;
            this.flexGridControlResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlResults.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlResults, "flexGridControlResults");
            this.flexGridControlResults.IsDockingWindow = false;
            this.flexGridControlResults.Name = "flexGridControlResults";
            this.flexGridControlResults.QueryModelingElementType = Syrofen.Domain.ModelingElementType.TotalizingFlowMeter;
            this.flexGridControlResults.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlResults, ((bool)(resources.GetObject("flexGridControlResults.ShowHelp"))));
            this.flexGridControlResults.SupportsColumnTooltips = false;
            this.flexGridControlResults.TableModel = null;
            this.flexGridControlResults.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlResults_ItemsChanged);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonReport
            // 
            resources.ApplyResources(this.buttonReport, "buttonReport");
            this.buttonReport.Name = "buttonReport";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonReport, ((bool)(resources.GetObject("buttonReport.ShowHelp"))));
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // toolBarSelectedElements
            // 
            resources.ApplyResources(this.toolBarSelectedElements, "toolBarSelectedElements");
            this.toolBarSelectedElements.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonDelete,
            this.toolBarButtonSelectInDrawing});
            this.toolBarSelectedElements.Divider = false;
            this.toolBarSelectedElements.Name = "toolBarSelectedElements";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarSelectedElements, ((bool)(resources.GetObject("toolBarSelectedElements.ShowHelp"))));
            this.toolBarSelectedElements.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarSelectedElements_ButtonClick);
            // 
            // toolBarButtonDelete
            // 
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            // 
            // toolBarButtonSelectInDrawing
            // 
            this.toolBarButtonSelectInDrawing.Name = "toolBarButtonSelectInDrawing";
            this.toolBarButtonSelectInDrawing.Tag = "Select";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonSave, ((bool)(resources.GetObject("buttonSave.ShowHelp"))));
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // tabControlTotalizingFlowMeter
            // 
            resources.ApplyResources(this.tabControlTotalizingFlowMeter, "tabControlTotalizingFlowMeter");
            this.tabControlTotalizingFlowMeter.Controls.Add(this.tabPageElementType);
            this.tabControlTotalizingFlowMeter.Controls.Add(this.tabPageElements);
            this.tabControlTotalizingFlowMeter.Name = "tabControlTotalizingFlowMeter";
            this.tabControlTotalizingFlowMeter.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlTotalizingFlowMeter, ((bool)(resources.GetObject("tabControlTotalizingFlowMeter.ShowHelp"))));
            // 
            // tabPageElementType
            // 
            this.tabPageElementType.Controls.Add(this.flexGridControlResults);
            resources.ApplyResources(this.tabPageElementType, "tabPageElementType");
            this.tabPageElementType.Name = "tabPageElementType";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageElementType, ((bool)(resources.GetObject("tabPageElementType.ShowHelp"))));
            // 
            // tabPageElements
            // 
            this.tabPageElements.Controls.Add(this.flexGridControlElementDetails);
            resources.ApplyResources(this.tabPageElements, "tabPageElements");
            this.tabPageElements.Name = "tabPageElements";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageElements, ((bool)(resources.GetObject("tabPageElements.ShowHelp"))));
            // 
            // flexGridControlElementDetails
            // 
            this.flexGridControlElementDetails.AllowGlobalEdit = true;
            this.flexGridControlElementDetails.AllowQueryBasedFiltering = false;
            this.flexGridControlElementDetails.ApplicationModel = null;
            this.flexGridControlElementDetails.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlElementDetails.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlElementDetails, "flexGridControlElementDetails");
            this.flexGridControlElementDetails.IsDockingWindow = false;
            this.flexGridControlElementDetails.Name = "flexGridControlElementDetails";
            this.flexGridControlElementDetails.QueryModelingElementType = Syrofen.Domain.ModelingElementType.TotalizingFlowMeter;
            this.flexGridControlElementDetails.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlElementDetails, ((bool)(resources.GetObject("flexGridControlElementDetails.ShowHelp"))));
            this.flexGridControlElementDetails.SupportsColumnTooltips = false;
            this.flexGridControlElementDetails.TableModel = null;
            // 
            // TotalizingFlowMeterSingleElementEditorForm
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabControlTotalizingFlowMeter);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.toolBarSelectedElements);
            this.Controls.Add(this.buttonReport);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.fieldDefinitionControlTotalVolume);
            this.Controls.Add(this.fieldDefinitionControlNegativeVolume);
            this.Controls.Add(this.fieldDefinitionControlNetVolume);
            this.Controls.Add(this.fieldDefinitionControlPositiveVolume);
            this.Controls.Add(this.fieldDefinitionControlStopTimeIndex);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.fieldDefinitionControlStartTimeIndex);
            this.Controls.Add(this.listViewControlElements);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TotalizingFlowMeterSingleElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.tabControlTotalizingFlowMeter.ResumeLayout(false);
            this.tabPageElementType.ResumeLayout(false);
            this.tabPageElements.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

		#region SyrofenForm Overrides

		/// <summary>
		/// Element ids are processed after the grids get their tables and before the four volume
		/// fields are bound.
		/// </summary>
		protected override void InitializeBindings()
		{
			base.InitializeHelpEx(buttonHelp, "9027");

			fieldDefinitionControlStartTimeIndex.FieldDefinition = FormModel.TotalizingFlowMeterEditorModel.BindingFieldDefinitionNamed("StartTimeIndex");
			fieldDefinitionControlStopTimeIndex.FieldDefinition = FormModel.TotalizingFlowMeterEditorModel.BindingFieldDefinitionNamed("StopTimeIndex");

			listViewControlElements.ListViewModel = FormModel.SelectedElementsListViewEditorModel;
			listViewControlElements.BindToListViewModel();

			flexGridControlResults.TableModel = FormModel.TotalizingFlowMeterTable;
			flexGridControlElementDetails.TableModel = FormModel.TotalizingFlowMeterElementTable;

			ProcessIds();

			fieldDefinitionControlNetVolume.FieldDefinition = FormModel.TotalizingFlowMeterEditorModel.BindingFieldDefinitionNamed("NetVolume");
			fieldDefinitionControlPositiveVolume.FieldDefinition = FormModel.TotalizingFlowMeterEditorModel.BindingFieldDefinitionNamed("PositiveVolume");
			fieldDefinitionControlNegativeVolume.FieldDefinition = FormModel.TotalizingFlowMeterEditorModel.BindingFieldDefinitionNamed("NegativeVolume");
			fieldDefinitionControlTotalVolume.FieldDefinition = FormModel.TotalizingFlowMeterEditorModel.BindingFieldDefinitionNamed("TotalVolume");
		}
		/// <summary>
		/// Routing the model's string measurement through GetStringMeasurement means sizes come
		/// back in inches, because that Graphics uses GraphicsUnit.Inch.
		/// </summary>
		protected override void InitializeEvents()
		{
			this.fieldDefinitionControlStartTimeIndex.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.StartTimeIndex_ValueSet);
			this.fieldDefinitionControlStopTimeIndex.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.StopTimeIndex_ValueSet);

			this.FormModel.TotalizingFlowMeterEditorModel.FormatChanged += new FormatChangeHandler(TotalizingFlowMeterEditorModel_FormatChanged);
			this.listViewControlElements.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(listViewControlElements_ItemsChanged);

			FormModel.MeasureStringDelegate = new MeasureStringDelegate(this.GetStringMeasurement);
		}
		/// <summary>
		/// Removing a freshly built delegate works because delegates compare equal by target and
		/// method, so these lines undo each += in InitializeEvents.
		/// </summary>
		protected override void DisposeEvents()
		{
			this.fieldDefinitionControlStartTimeIndex.ComboSelectionCommitted -= new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.StartTimeIndex_ValueSet);
			this.fieldDefinitionControlStopTimeIndex.ComboSelectionCommitted -= new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.StopTimeIndex_ValueSet);

			this.FormModel.TotalizingFlowMeterEditorModel.FormatChanged -= new FormatChangeHandler(TotalizingFlowMeterEditorModel_FormatChanged);
			this.listViewControlElements.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(listViewControlElements_ItemsChanged);

			Graphics.Dispose();
		}
		/// <summary>
		/// Only the four volume fields are refreshed; the start and stop index fields are left as
		/// they are.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlNegativeVolume.RefreshControls();
			fieldDefinitionControlPositiveVolume.RefreshControls();
			fieldDefinitionControlNetVolume.RefreshControls();
			fieldDefinitionControlTotalVolume.RefreshControls();
		}
		/// <summary>
		/// The form's resource name is the text key, with the meter's label passed as its format
		/// argument.
		/// </summary>
		protected override void InitializeText()
		{
			this.Text = TextManager.Current[Name, new string[] {FormModel.TotalizingFlowMeterEditorModel.TotalizingFlowMeter.Label}];

			buttonClose.Text = TextManager.Current[buttonClose.Name];
			toolBarButtonDelete.ToolTipText = TextManager.Current["toolBarButtonRemove.Text"];
			toolBarButtonSelectInDrawing.ToolTipText = TextManager.Current["toolBarButtonSelectFromDrawing.Text"];
		}
		/// <summary>
		/// Images are added in the same order as the ImageIndex values set below: "remove" is 0 and
		/// "selectfromdrawing" is 1.
		/// </summary>
		protected override void InitializeVisually()
		{
            Icon = (Icon)GraphicResourceManager.Current["totalizingflowmeter"];

			System.Windows.Forms.ImageList toolBarImageList = new System.Windows.Forms.ImageList();
			toolBarImageList.Images.Add((Icon)GraphicResourceManager.Current["remove"]);
			toolBarImageList.Images.Add((Icon)GraphicResourceManager.Current["selectfromdrawing"]);
			toolBarSelectedElements.ImageList = toolBarImageList;

			toolBarButtonDelete.ImageIndex = 0;
			toolBarButtonSelectInDrawing.ImageIndex = 1;

			System.Windows.Forms.ImageList listViewImageList = new System.Windows.Forms.ImageList();
			listViewImageList.Images.Add((Icon)GraphicResourceManager.Current["blankicon"]);
			listViewControlElements.ListViewSmallImageList = listViewImageList;

			// Save is shown only when saving is allowed and the meter is not yet saved. If
			// AllowSave is false, the button is hidden and IsSaved becomes true, so the close
			// button later returns OK.
			buttonSave.Enabled = FormModel.AllowSave && !FormModel.IsSaved;
			buttonSave.Visible = FormModel.AllowSave && !FormModel.IsSaved;
			FormModel.IsSaved = !(buttonSave.Visible);

			base.InitializeVisually();
		}

		#endregion

		/// <summary>
		/// The progress form is owned by this form and closed afterwards only if it is not already
		/// disposed, since ProcessElementIds may have closed it itself.
		/// </summary>
		private void ProcessIds()
		{
			Syrofen.Support.User.IProgressIndicator progressIndicator = new Framework.Windows.Forms.Forms.ProgressIndicatorForm(true,this);
			FormModel.ProcessElementIds (progressIndicator);

			if (!((Form)progressIndicator).IsDisposed)
			{
				((Form)progressIndicator).Close();
			}
		}
		/// <summary>
		/// Unlike ProcessIds, this indicator is owned by the model's OwnerWindow and not by this
		/// form.
		/// </summary>
		private Syrofen.Support.User.IProgressIndicator NewProgressIndicator()
		{
			return new Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, FormModel.OwnerWindow);
		}

		/// <summary>
		/// The form hides and the owner window is enabled so the user can pick in the drawing.
		/// SelectionEnded is subscribed before the picker opens and selection begins, and
		/// MultipleSelect_SelectionEnded reverses these steps.
		/// </summary>
		private void DoSelection()
		{
			FormLibrary.EnableOwnerWindow(FormModel.OwnerWindow);

			Hide();
			FormModel.MultipleSelect.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);

			MultiPickAssistWithQueriesFormModel multiPickFormModel = FormModel.NewMultiPickAssistWithQueriesFormModel();
			MultiPickAssistWithQueriesForm multiPickForm = new MultiPickAssistWithQueriesForm (multiPickFormModel);

			FormLibrary.Show(multiPickForm, FormModel.OwnerWindow);
			FormModel.BeginSelection();
		}

		delegate void DisposeDelegate();
		delegate void DoProfileSelectionDelegate();

		#region Properties

		/// <summary>
		/// The Graphics object is built lazily from this form with PageUnit set to inches, so every
		/// measurement through it is in inches.
		/// </summary>
		private Graphics Graphics
		{
			get
			{
				if (m_graphics == null)
				{
					m_graphics = CreateGraphics();
					m_graphics.PageUnit = GraphicsUnit.Inch;
				}
				return m_graphics;
			}
		}

		#endregion

		/// <summary>
		/// Casts the base model, so constructing the form with any other SyrofenFormModel type
		/// makes every access throw InvalidCastException.
		/// </summary>
		private TotalizingFlowMeterSingleElementEditorFormModel FormModel
		{
			get {return (TotalizingFlowMeterSingleElementEditorFormModel)base.FormModel;}
		}

		/// <summary>
		/// Hides the form and brings its owner forward, without closing the form or starting a
		/// selection.
		/// </summary>
		private void buttonSelect_Click(object sender, System.EventArgs e)
		{
			Visible = false;
			if (Owner != null)
			{
				Owner.BringToFront();
			}
		}
		protected override void SyrofenForm_Closed(object sender, System.EventArgs e)
		{
			FormModel.End();
		}

		/// <summary>
		/// Saved form settings are loaded before the base load logic runs.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			LoadFormSettings();
			base.SyrofenForm_Load(sender, e);
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveFormSettings();
			base.SyrofenForm_Closing (sender, e);
		}
		/// <summary>
		/// Both editor models commit before Ok. The result is Cancel while Save is still enabled,
		/// meaning the meter is unsaved, and OK once Save has been used or was never offered.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			FormModel.SelectedElementsListViewEditorModel.Commit();
			FormModel.TotalizingFlowMeterEditorModel.Commit();
			FormModel.Ok();

			if (buttonSave.Enabled)
			{
				DialogResult = DialogResult.Cancel;
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
			Close();
		}

		/// <summary>
		/// Discards through the model's Cancel instead of committing.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			FormModel.Cancel();

			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// The model recomputes with a NullProgressIndicator, so no progress window is shown;
		/// StopTimeIndex_ValueSet does the same.
		/// </summary>
		private void StartTimeIndex_ValueSet(object sender, Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			FormModel.Compute(new Syrofen.Support.User.NullProgressIndicator());
		}
		private void StopTimeIndex_ValueSet(object sender, Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			FormModel.Compute(new Syrofen.Support.User.NullProgressIndicator());
		}
		private void TotalizingFlowMeterEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}
		/// <summary>
		/// Only ItemsModified changes refresh the volume fields; added or removed grid rows are
		/// ignored here.
		/// </summary>
		private void flexGridControlResults_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsModified)
			{
				RefreshBoundControls(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Ok runs first so the report uses the current values. The on-screen widths of list
		/// columns 0 and 1 are copied into the model's column definitions so the report matches the
		/// layout, which needs at least two columns. The report receives the list, the results
		/// table and the element details table, in that order.
		/// </summary>
		private void buttonReport_Click(object sender, System.EventArgs e)
		{
			FormModel.Ok();
			TotalizingFlowMeterSingleElementReportFormModel totalizingFlowMeterReportFormModel = FormModel.NewTotalizingFlowMeterReportFormModel();

			((ColumnDefinition)listViewControlElements.ListViewModel.ColumnDefinitions [0]).Width = listViewControlElements.ListView.Columns [0].Width;
			((ColumnDefinition)listViewControlElements.ListViewModel.ColumnDefinitions [1]).Width = listViewControlElements.ListView.Columns [1].Width;

			totalizingFlowMeterReportFormModel.OpenReport (new Syrofen.Framework.Adapting.ITableEditorModel [] {listViewControlElements.ListViewModel, flexGridControlResults.TableModel, flexGridControlElementDetails.TableModel});
		}
		/// <summary>
		/// Returns width and height in inches because of the Graphics page unit.
		/// </summary>
		private SizeF GetStringMeasurement(string astringToMeasure, Font afont)
		{
			return Graphics.MeasureString (astringToMeasure, afont);
		}

		/// <summary>
		/// Only additions trigger work. The finally block reattaches the grids even if ProcessIds
		/// throws, and setting each TableModel to null first makes the reassignment a real change
		/// even when the model returns the same table objects.
		/// </summary>
		private void listViewControlElements_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsAdded)
			{
				try
				{
					ProcessIds();
				}
				finally
				{
					flexGridControlElementDetails.TableModel = null;
					flexGridControlResults.TableModel = null;
					flexGridControlElementDetails.TableModel = FormModel.TotalizingFlowMeterElementTable;
					flexGridControlResults.TableModel = FormModel.TotalizingFlowMeterTable;
					flexGridControlElementDetails.FullRefresh();
					flexGridControlResults.FullRefresh();
				}
			}
		}
		/// <summary>
		/// The tags "Delete" and "Select" are set in InitializeComponent; a button with any other
		/// tag does nothing.
		/// </summary>
		private void toolBarSelectedElements_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string tag = (string)e.Button.Tag;

			switch (tag)
			{
				case "Delete":
					listViewControlElements.DeleteSelectedItems();
					break;
				case "Select":
					DoSelection();
					break;
			}
		}

		/// <summary>
		/// The input box starts with the current label and accepts up to 255 characters. On OK the
		/// label and title update, Save is disabled, and the model is flagged as saved and to be
		/// added to the manager; on cancel nothing changes. The dialog is disposed in both cases.
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			Framework.Windows.Forms.Forms.InputBoxForm loInputBox = new Framework.Windows.Forms.Forms.InputBoxForm(TextManager.Current["createTFM"], TextManager.Current["createTFMboxLabel"], FormModel.TotalizingFlowMeter.Label, 255, null, true, true);
			if (FormLibrary.ShowDialog(loInputBox, this, false) == DialogResult.OK)
			{
				FormModel.TotalizingFlowMeter.Label = loInputBox.InputText;
				this.Text = TextManager.Current[Name, new string[] {FormModel.TotalizingFlowMeterEditorModel.TotalizingFlowMeter.Label}];
				buttonSave.Enabled = false;
				FormModel.IsSaved = true;
				FormModel.AddToManager = true;
			}
			loInputBox.Dispose();
		}
		/// <summary>
		/// Unsubscribing first keeps a later selection from re-entering this handler. The list view
		/// is unbound before being rebound to the model's current list, ids are reprocessed, the
		/// grids are reattached as in listViewControlElements_ItemsChanged, and the owner window
		/// enabled in DoSelection is disabled again.
		/// </summary>
		private void MultipleSelect_SelectionEnded(object sender, Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventArgs e)
		{
			FormModel.MultipleSelect.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);
			Show();
			FormModel.EndSelection(e);

			listViewControlElements.UnbindToListViewModel();
			listViewControlElements.ListViewModel = FormModel.SelectedElementsListViewEditorModel;
			listViewControlElements.BindToListViewModel();

			ProcessIds();

			flexGridControlElementDetails.TableModel = null;
			flexGridControlResults.TableModel = null;

			flexGridControlResults.TableModel = FormModel.TotalizingFlowMeterTable;
			flexGridControlElementDetails.TableModel = FormModel.TotalizingFlowMeterElementTable;

			FormLibrary.DisableOwnerWindow(FormModel.OwnerWindow);
			
			flexGridControlElementDetails.FullRefresh();
			flexGridControlResults.FullRefresh();

			RefreshBoundControls(this, EventArgs.Empty);
		}
	}
}
