/*
 * Edits the list of unit demand loads: a list on the left picks an item, and tabs on the right
 * show that item's fields, its library synchronization details and its notes. InitializeBindings
 * builds a three-entry "new" menu, binds every field control to a named field definition of the
 * editor model, and shows the fields for the current position. Position changes go through
 * DisplayField, which picks the visible controls by load type, and then through
 * RefreshBoundControls. The ShouldRefresh flag stops refreshes between the list's
 * SynchronizationStarted and SynchronizationExecuted events. The editor model is committed on
 * close, on toolbar clicks, on tab switches and when the report-adjusted-population value is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.Water.Forms.Forms.Components
{
	public class UnitDemandEditorForm : SyrofenForm
	{
		private Button buttonClose;
		private Button buttonHelp;
		private System.ComponentModel.Container components;
		private TabControl tabControlUnitDemandLoad;
		private TabPage tabPageUnitDemandLoad;
		private TabPage tabPageUnitDemandLoadNotes;
		private TabPage tabPageUnitDemandLoadLibrary;
		private Panel panelOuter;
		private Panel panelLeft;
		private Splitter splitter;
		private Panel panelRight;
		private SupportElementListViewControl supportElementListViewControlUnitDemands;
		private FieldDefinitionControl fieldDefinitionControlAreaUnit;
		private FieldDefinitionControl fieldDefinitionControlCountUnit;
		private FieldDefinitionControl fieldDefinitionControlPopulationUnit;
		private FieldDefinitionControl fieldDefinitionControlUnitLoad;
		private NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
		private FieldDefinitionControl fieldDefinitionControlReportAdjustedPopulation;
		private FieldDefinitionControl fieldDefinitionControlPopulationEquivalent;
		private ListViewControl listViewControlLibrary;

		/// <summary>
		/// Starts true so refreshes run from the start. SynchronizationStarted clears it and
		/// SynchronizationExecuted sets it again, so RefreshBoundControls does nothing while a
		/// synchronization is in progress.
		/// </summary>
		private bool m_boolShouldRefresh = true;

		public UnitDemandEditorForm( SyrofenFormModel formModel ) : base( formModel )
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnitDemandEditorForm));
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.supportElementListViewControlUnitDemands = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.tabControlUnitDemandLoad = new System.Windows.Forms.TabControl();
			this.tabPageUnitDemandLoad = new System.Windows.Forms.TabPage();
			this.fieldDefinitionControlPopulationEquivalent = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlReportAdjustedPopulation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPopulationUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCountUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlAreaUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlUnitLoad = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabPageUnitDemandLoadLibrary = new System.Windows.Forms.TabPage();
			this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.tabPageUnitDemandLoadNotes = new System.Windows.Forms.TabPage();
			this.notesFieldDefinitionControlNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.panelOuter = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.splitter = new System.Windows.Forms.Splitter();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.tabControlUnitDemandLoad.SuspendLayout();
			this.tabPageUnitDemandLoad.SuspendLayout();
			this.tabPageUnitDemandLoadLibrary.SuspendLayout();
			this.tabPageUnitDemandLoadNotes.SuspendLayout();
			this.panelOuter.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// supportElementListViewControlUnitDemands
			// 
			this.supportElementListViewControlUnitDemands.CanEditDelegate = null;
			this.supportElementListViewControlUnitDemands.ClearContextMenu = true;
			resources.ApplyResources(this.supportElementListViewControlUnitDemands, "supportElementListViewControlUnitDemands");
			this.supportElementListViewControlUnitDemands.SyrofenContainerControlModel = null;
			this.supportElementListViewControlUnitDemands.IsDuplicable = true;
			this.supportElementListViewControlUnitDemands.IsEditable = true;
			this.supportElementListViewControlUnitDemands.IsGraphable = false;
			this.supportElementListViewControlUnitDemands.IsReportable = true;
			this.supportElementListViewControlUnitDemands.IsSynchronizableObject = true;
			this.supportElementListViewControlUnitDemands.Name = "supportElementListViewControlUnitDemands";
			this.helpProviderSyrofenForm.SetShowHelp(this.supportElementListViewControlUnitDemands, ((bool)(resources.GetObject("supportElementListViewControlUnitDemands.ShowHelp"))));
			this.supportElementListViewControlUnitDemands.SupportsBatchLibraryImport = true;
			this.supportElementListViewControlUnitDemands.SupportsComputations = false;
			this.supportElementListViewControlUnitDemands.SupportsHelpButton = false;
			this.supportElementListViewControlUnitDemands.SupportsImport = false;
			this.supportElementListViewControlUnitDemands.ToolbarClicked += new System.EventHandler(this.supportElementListViewControlUnitDemands_ToolbarClicked);
			this.supportElementListViewControlUnitDemands.SynchronizationStarted += new System.EventHandler(this.supportElementListViewControlUnitDemands_SynchronizationStarted);
			this.supportElementListViewControlUnitDemands.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControlUnitDemands_SynchronizationExecuted);
			// 
			// tabControlUnitDemandLoad
			// 
			this.tabControlUnitDemandLoad.Controls.Add(this.tabPageUnitDemandLoad);
			this.tabControlUnitDemandLoad.Controls.Add(this.tabPageUnitDemandLoadLibrary);
			this.tabControlUnitDemandLoad.Controls.Add(this.tabPageUnitDemandLoadNotes);
			resources.ApplyResources(this.tabControlUnitDemandLoad, "tabControlUnitDemandLoad");
			this.tabControlUnitDemandLoad.Name = "tabControlUnitDemandLoad";
			this.tabControlUnitDemandLoad.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlUnitDemandLoad, ((bool)(resources.GetObject("tabControlUnitDemandLoad.ShowHelp"))));
			this.tabControlUnitDemandLoad.SelectedIndexChanged += new System.EventHandler(this.tabControlUnitDemandLoad_SelectedIndexChanged);
			// 
			// tabPageUnitDemandLoad
			// 
			this.tabPageUnitDemandLoad.Controls.Add(this.fieldDefinitionControlPopulationEquivalent);
			this.tabPageUnitDemandLoad.Controls.Add(this.fieldDefinitionControlReportAdjustedPopulation);
			this.tabPageUnitDemandLoad.Controls.Add(this.fieldDefinitionControlPopulationUnit);
			this.tabPageUnitDemandLoad.Controls.Add(this.fieldDefinitionControlCountUnit);
			this.tabPageUnitDemandLoad.Controls.Add(this.fieldDefinitionControlAreaUnit);
			this.tabPageUnitDemandLoad.Controls.Add(this.fieldDefinitionControlUnitLoad);
			resources.ApplyResources(this.tabPageUnitDemandLoad, "tabPageUnitDemandLoad");
			this.tabPageUnitDemandLoad.Name = "tabPageUnitDemandLoad";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageUnitDemandLoad, ((bool)(resources.GetObject("tabPageUnitDemandLoad.ShowHelp"))));
			// 
			// fieldDefinitionControlPopulationEquivalent
			// 
			this.fieldDefinitionControlPopulationEquivalent.ControlWidthPercent = 50;
			this.fieldDefinitionControlPopulationEquivalent.FieldDefinition = null;
			this.fieldDefinitionControlPopulationEquivalent.FieldDefinitionName = null;
			this.fieldDefinitionControlPopulationEquivalent.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPopulationEquivalent.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlPopulationEquivalent, "fieldDefinitionControlPopulationEquivalent");
			this.fieldDefinitionControlPopulationEquivalent.ManualSizing = true;
			this.fieldDefinitionControlPopulationEquivalent.Name = "fieldDefinitionControlPopulationEquivalent";
			this.fieldDefinitionControlPopulationEquivalent.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPopulationEquivalent, ((bool)(resources.GetObject("fieldDefinitionControlPopulationEquivalent.ShowHelp"))));
			this.fieldDefinitionControlPopulationEquivalent.SupportsTooltips = false;
			this.fieldDefinitionControlPopulationEquivalent.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPopulationEquivalent.UnitWidth = 70;
			this.fieldDefinitionControlPopulationEquivalent.UseDropdownButton = false;
			this.fieldDefinitionControlPopulationEquivalent.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlReportAdjustedPopulation
			// 
			this.fieldDefinitionControlReportAdjustedPopulation.FieldDefinition = null;
			this.fieldDefinitionControlReportAdjustedPopulation.FieldDefinitionName = null;
			this.fieldDefinitionControlReportAdjustedPopulation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlReportAdjustedPopulation, "fieldDefinitionControlReportAdjustedPopulation");
			this.fieldDefinitionControlReportAdjustedPopulation.Name = "fieldDefinitionControlReportAdjustedPopulation";
			this.fieldDefinitionControlReportAdjustedPopulation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlReportAdjustedPopulation, ((bool)(resources.GetObject("fieldDefinitionControlReportAdjustedPopulation.ShowHelp"))));
			this.fieldDefinitionControlReportAdjustedPopulation.SupportsTooltips = false;
			this.fieldDefinitionControlReportAdjustedPopulation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlReportAdjustedPopulation.UseDropdownButton = false;
			this.fieldDefinitionControlReportAdjustedPopulation.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlPopulationUnit
			// 
			this.fieldDefinitionControlPopulationUnit.ControlWidthPercent = 50;
			this.fieldDefinitionControlPopulationUnit.FieldDefinition = null;
			this.fieldDefinitionControlPopulationUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlPopulationUnit.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPopulationUnit.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlPopulationUnit, "fieldDefinitionControlPopulationUnit");
			this.fieldDefinitionControlPopulationUnit.ManualSizing = true;
			this.fieldDefinitionControlPopulationUnit.Name = "fieldDefinitionControlPopulationUnit";
			this.fieldDefinitionControlPopulationUnit.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPopulationUnit, ((bool)(resources.GetObject("fieldDefinitionControlPopulationUnit.ShowHelp"))));
			this.fieldDefinitionControlPopulationUnit.SupportsTooltips = false;
			this.fieldDefinitionControlPopulationUnit.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPopulationUnit.UnitWidth = 70;
			this.fieldDefinitionControlPopulationUnit.UseDropdownButton = false;
			this.fieldDefinitionControlPopulationUnit.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCountUnit
			// 
			this.fieldDefinitionControlCountUnit.ControlWidthPercent = 50;
			this.fieldDefinitionControlCountUnit.FieldDefinition = null;
			this.fieldDefinitionControlCountUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlCountUnit.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlCountUnit.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlCountUnit, "fieldDefinitionControlCountUnit");
			this.fieldDefinitionControlCountUnit.ManualSizing = true;
			this.fieldDefinitionControlCountUnit.Name = "fieldDefinitionControlCountUnit";
			this.fieldDefinitionControlCountUnit.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCountUnit, ((bool)(resources.GetObject("fieldDefinitionControlCountUnit.ShowHelp"))));
			this.fieldDefinitionControlCountUnit.SupportsTooltips = false;
			this.fieldDefinitionControlCountUnit.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCountUnit.UnitWidth = 70;
			this.fieldDefinitionControlCountUnit.UseDropdownButton = false;
			this.fieldDefinitionControlCountUnit.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlAreaUnit
			// 
			this.fieldDefinitionControlAreaUnit.ControlWidthPercent = 50;
			this.fieldDefinitionControlAreaUnit.FieldDefinition = null;
			this.fieldDefinitionControlAreaUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlAreaUnit.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlAreaUnit.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlAreaUnit, "fieldDefinitionControlAreaUnit");
			this.fieldDefinitionControlAreaUnit.ManualSizing = true;
			this.fieldDefinitionControlAreaUnit.Name = "fieldDefinitionControlAreaUnit";
			this.fieldDefinitionControlAreaUnit.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAreaUnit, ((bool)(resources.GetObject("fieldDefinitionControlAreaUnit.ShowHelp"))));
			this.fieldDefinitionControlAreaUnit.SupportsTooltips = false;
			this.fieldDefinitionControlAreaUnit.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlAreaUnit.UnitWidth = 70;
			this.fieldDefinitionControlAreaUnit.UseDropdownButton = false;
			this.fieldDefinitionControlAreaUnit.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlUnitLoad
			// 
			this.fieldDefinitionControlUnitLoad.ControlWidthPercent = 50;
			this.fieldDefinitionControlUnitLoad.FieldDefinition = null;
			this.fieldDefinitionControlUnitLoad.FieldDefinitionName = null;
			this.fieldDefinitionControlUnitLoad.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlUnitLoad.LabelWidthPercent = 50;
			resources.ApplyResources(this.fieldDefinitionControlUnitLoad, "fieldDefinitionControlUnitLoad");
			this.fieldDefinitionControlUnitLoad.ManualSizing = true;
			this.fieldDefinitionControlUnitLoad.Name = "fieldDefinitionControlUnitLoad";
			this.fieldDefinitionControlUnitLoad.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlUnitLoad, ((bool)(resources.GetObject("fieldDefinitionControlUnitLoad.ShowHelp"))));
			this.fieldDefinitionControlUnitLoad.SupportsTooltips = false;
			this.fieldDefinitionControlUnitLoad.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlUnitLoad.UnitWidth = 70;
			this.fieldDefinitionControlUnitLoad.UseDropdownButton = false;
			this.fieldDefinitionControlUnitLoad.UseExtraEditButton2 = false;
			// 
			// tabPageUnitDemandLoadLibrary
			// 
			this.tabPageUnitDemandLoadLibrary.Controls.Add(this.listViewControlLibrary);
			resources.ApplyResources(this.tabPageUnitDemandLoadLibrary, "tabPageUnitDemandLoadLibrary");
			this.tabPageUnitDemandLoadLibrary.Name = "tabPageUnitDemandLoadLibrary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageUnitDemandLoadLibrary, ((bool)(resources.GetObject("tabPageUnitDemandLoadLibrary.ShowHelp"))));
			// 
			// listViewControlLibrary
			// 
			this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
			this.listViewControlLibrary.ListViewLargeImageList = null;
			this.listViewControlLibrary.ListViewModel = null;
			this.listViewControlLibrary.ListViewSmallImageList = null;
			this.listViewControlLibrary.Name = "listViewControlLibrary";
			this.listViewControlLibrary.OverrideDoubleClick = false;
			this.listViewControlLibrary.Position = ((int)(-1));
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
			// 
			// tabPageUnitDemandLoadNotes
			// 
			this.tabPageUnitDemandLoadNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
			resources.ApplyResources(this.tabPageUnitDemandLoadNotes, "tabPageUnitDemandLoadNotes");
			this.tabPageUnitDemandLoadNotes.Name = "tabPageUnitDemandLoadNotes";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageUnitDemandLoadNotes, ((bool)(resources.GetObject("tabPageUnitDemandLoadNotes.ShowHelp"))));
			// 
			// notesFieldDefinitionControlNotes
			// 
			resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
			this.notesFieldDefinitionControlNotes.FieldDefinition = null;
			this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
			this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
			// 
			// panelOuter
			// 
			this.panelOuter.Controls.Add(this.panelRight);
			this.panelOuter.Controls.Add(this.splitter);
			this.panelOuter.Controls.Add(this.panelLeft);
			resources.ApplyResources(this.panelOuter, "panelOuter");
			this.panelOuter.Name = "panelOuter";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.tabControlUnitDemandLoad);
			resources.ApplyResources(this.panelRight, "panelRight");
			this.panelRight.Name = "panelRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
			// 
			// splitter
			// 
			resources.ApplyResources(this.splitter, "splitter");
			this.splitter.Name = "splitter";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitter, ((bool)(resources.GetObject("splitter.ShowHelp"))));
			this.splitter.TabStop = false;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.supportElementListViewControlUnitDemands);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.panelLeft.Name = "panelLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
			// 
			// UnitDemandEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelOuter);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UnitDemandEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tabControlUnitDemandLoad.ResumeLayout(false);
			this.tabPageUnitDemandLoad.ResumeLayout(false);
			this.tabPageUnitDemandLoadLibrary.ResumeLayout(false);
			this.tabPageUnitDemandLoadNotes.ResumeLayout(false);
			this.panelOuter.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Initialization Methods

		protected override void InitializeBindings()
		{
			// Initialize list view new menu items:
			ToolStripDropDownMenu loNewItemMenu = new ToolStripDropDownMenu();

			// Resource keys are lowercased with the invariant culture so the text lookup gives the
			// same key under any current culture; for example "UnitDemandLoadType_AreaBasedType"
			// becomes "unitdemandloadtype_areabasedtype". Each menu entry's handler sets a
			// different load type before adding an item.
			loNewItemMenu.Items.Add( new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[
				"UnitDemandLoadType_AreaBasedType".ToLower( System.Globalization.CultureInfo.InvariantCulture )]
				, null
				, new EventHandler( HandleNewAreaUnit ) ) );

			loNewItemMenu.Items.Add( new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[
				"UnitDemandLoadType_CountUnitType".ToLower( System.Globalization.CultureInfo.InvariantCulture )]
				, null
				, new EventHandler( HandleNewCountUnit ) ) );

			loNewItemMenu.Items.Add( new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[
				"UnitDemandLoadType_PopulationBasedType".ToLower( System.Globalization.CultureInfo.InvariantCulture )]
				, null
				, new EventHandler( HandleNewPopulation ) ) );

			// Hands the list control its model together with the three-entry menu built above, so
			// new items are created through these typed handlers.
			supportElementListViewControlUnitDemands.LoadUserControl( UnitDemandEditorFormModel.UnitDemandListViewControlModel, loNewItemMenu );

			// Each control is bound by looking up a field definition by name on the editor model,
			// so these strings must match the model's definition names exactly.
			fieldDefinitionControlUnitLoad.FieldDefinition = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.BindingFieldDefinitionNamed( "UnitDemandLoad_UnitLoad" );
			fieldDefinitionControlAreaUnit.FieldDefinition = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.BindingFieldDefinitionNamed( "AreaBasedType_AreaUnit" );
			fieldDefinitionControlCountUnit.FieldDefinition = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.BindingFieldDefinitionNamed( "CountUnitType_CountLoadUnit" );
			fieldDefinitionControlPopulationUnit.FieldDefinition = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.BindingFieldDefinitionNamed( "PopulationBasedType_PopulationUnit" );
			fieldDefinitionControlReportAdjustedPopulation.FieldDefinition = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.BindingFieldDefinitionNamed( "ReportPopEquivalent" );
			fieldDefinitionControlPopulationEquivalent.FieldDefinition = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.BindingFieldDefinitionNamed( "PopulationEquivalent" );
			
			notesFieldDefinitionControlNotes.FieldDefinition = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.BindingFieldDefinitionNamed( "Notes" );

			// The model is assigned before BindToListViewModel so the library tab binds to the
			// editor model's SynchronizationDetails.
			listViewControlLibrary.ListViewModel = UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.SynchronizationDetails;
			listViewControlLibrary.BindToListViewModel();

			// Sets control visibility for the item already selected when the form opens; a
			// position of -1 hides every field control.
			DisplayField( UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.Position );

			// Set control's help topic ID.
			InitializeHelpEx( buttonHelp, @"9032" );
		}

		/// <summary>
		/// The text keys are the control names, except the first tab, which uses the fixed key
		/// "UnitDemand".
		/// </summary>
		protected override void InitializeText()
		{
			// Text assignment
			this.Text = Syrofen.Support.Support.TextManager.Current[Name];

			buttonClose.Text = Syrofen.Support.Support.TextManager.Current[buttonClose.Name];
			buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
			tabPageUnitDemandLoad.Text = Syrofen.Support.Support.TextManager.Current["UnitDemand"];
			tabPageUnitDemandLoadLibrary.Text = Syrofen.Support.Support.TextManager.Current[tabPageUnitDemandLoadLibrary.Name];
			tabPageUnitDemandLoadNotes.Text = Syrofen.Support.Support.TextManager.Current[tabPageUnitDemandLoadNotes.Name];
		}

		protected override void InitializeEvents()
		{
			supportElementListViewControlUnitDemands.ListViewControl.PositionChanged += new PositionChangeHandler( ListViewControl_PositionChanged );
			supportElementListViewControlUnitDemands.ListViewControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler( ListViewControl_ItemsChanged );
			supportElementListViewControlUnitDemands.ListViewControl.ListViewModel.FormatChanged += new FormatChangeHandler( ListViewModel_FormatChanged );
			// Only this field gets a value-set handler, so changing it commits and refreshes at
			// once, while other fields wait for a focus change, tab switch, toolbar click or
			// close.
			fieldDefinitionControlReportAdjustedPopulation.FieldDefinition.ValueSet += new EventHandler( UnitDemandEditorForm_ValueSet );
		}

		/// <summary>
		/// Refreshes all seven bound controls, hidden or not, and ignores sender and args. It
		/// returns early while ShouldRefresh is false.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			if( !ShouldRefresh )
			{
				return;
			}

			fieldDefinitionControlUnitLoad.RefreshControls();
			fieldDefinitionControlAreaUnit.RefreshControls();
			fieldDefinitionControlCountUnit.RefreshControls();
			fieldDefinitionControlPopulationUnit.RefreshControls();
			fieldDefinitionControlReportAdjustedPopulation.RefreshControls();
			fieldDefinitionControlPopulationEquivalent.RefreshControls();
			notesFieldDefinitionControlNotes.RefreshControls();
		}

		/// <summary>
		/// The icon is looked up by key and cast to Icon before the base class runs its own visual
		/// setup.
		/// </summary>
		protected override void InitializeVisually()
		{
			//Icon
			Icon = ( System.Drawing.Icon )Syrofen.Support.Support.GraphicResourceManager.Current[@"unitdemand"];
			base.InitializeVisually();
		}

		/// <summary>
		/// Removes the three list handlers added in InitializeEvents. A new delegate with the same
		/// target and method compares equal, so -= finds the earlier subscription.
		/// </summary>
		protected override void DisposeEvents()
		{
			supportElementListViewControlUnitDemands.ListViewControl.PositionChanged -= new PositionChangeHandler( ListViewControl_PositionChanged );
			supportElementListViewControlUnitDemands.ListViewControl.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler( ListViewControl_ItemsChanged );
			supportElementListViewControlUnitDemands.ListViewControl.ListViewModel.FormatChanged -= new FormatChangeHandler( ListViewModel_FormatChanged );
		}




		#endregion Initialization Methods

		#region Private Methods
		/// <summary>
		/// A position of -1 means no unit demand is selected. The notes control is never hidden
		/// here, since it sits on its own tab.
		/// </summary>
		private void DisplayField( int position )
		{
			// If there are no unit demands, hide all controls.
			if( position == -1 )
			{
				fieldDefinitionControlAreaUnit.Visible = false;
				fieldDefinitionControlCountUnit.Visible = false;
				fieldDefinitionControlPopulationEquivalent.Visible = false;
				fieldDefinitionControlPopulationUnit.Visible = false;
				fieldDefinitionControlReportAdjustedPopulation.Visible = false;
				fieldDefinitionControlUnitLoad.Visible = false;
				return;
			}

			fieldDefinitionControlUnitLoad.Visible = true;

			// The load type is read at the given position through the positioning interface, not
			// through the editor's current item. This lets a position-change event show the new
			// item before anything else moves.
			UnitDemandLoadTypeEnum type = ( UnitDemandLoadTypeEnum )
				(( Syrofen.Framework.Adapting.IPositioningFieldDefinition )
					UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.FieldDefinitionNamed( "UnitDemandLoadType" )
					).GetValueAt( position );

			// For example, an item of CountUnitType shows unit load, report adjusted population,
			// population equivalent and count unit. Any type other than area or count, including
			// population-based, shows only unit load and population unit.
			switch( type )
			{
				case ( UnitDemandLoadTypeEnum.AreaBasedType ):
					fieldDefinitionControlReportAdjustedPopulation.Visible = true;
					fieldDefinitionControlPopulationEquivalent.Visible = true;
					fieldDefinitionControlPopulationUnit.Visible = false;
					fieldDefinitionControlCountUnit.Visible = false;
					fieldDefinitionControlAreaUnit.Visible = true;
					// Raises the shown unit control to the top of the tab page's z-order, above
					// its sibling controls.
					fieldDefinitionControlAreaUnit.BringToFront();
					break;
				case ( UnitDemandLoadTypeEnum.CountUnitType ):
					fieldDefinitionControlReportAdjustedPopulation.Visible = true;
					fieldDefinitionControlPopulationEquivalent.Visible = true;
					fieldDefinitionControlPopulationUnit.Visible = false;
					fieldDefinitionControlAreaUnit.Visible = false;
					fieldDefinitionControlCountUnit.Visible = true;
					fieldDefinitionControlCountUnit.BringToFront();
					break;
				default:
					fieldDefinitionControlReportAdjustedPopulation.Visible = false;
					fieldDefinitionControlPopulationEquivalent.Visible = false;
					fieldDefinitionControlAreaUnit.Visible = false;
					fieldDefinitionControlCountUnit.Visible = false;
					fieldDefinitionControlPopulationUnit.Visible = true;
					fieldDefinitionControlPopulationUnit.BringToFront();
					break;
			}
		}

		/// <summary>
		/// Every member depends on this cast. A form built with any other SyrofenFormModel type
		/// throws InvalidCastException on first use.
		/// </summary>
		private UnitDemandEditorFormModel UnitDemandEditorFormModel
		{
			get { return ( UnitDemandEditorFormModel )FormModel; }
		}

		private bool ShouldRefresh
		{
			get { return m_boolShouldRefresh; }
			set { m_boolShouldRefresh = value; }
		}

		#endregion Private Methods

		#region Event Handlers

		protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
		{
			// Moving focus to the next control raises the focused control's Leave and validation
			// events before the model is committed.
			this.SelectNextControl( this, true, true, false, true );
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.Commit();
			base.SyrofenForm_Closing( sender, e );
		}

		private void HandleNewAreaUnit( object aobject, EventArgs e )
		{
			// The new item's load type is stored on the editor model first, then AddNew runs, then
			// in-place renaming starts on the list's focused item. The other two handlers follow
			// the same three steps with their own types.
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.NewUnitDemandLoadType = UnitDemandLoadTypeEnum.AreaBasedType;
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.AddNew();
			supportElementListViewControlUnitDemands.ListViewControl.RenameFocusedItem();
		}

		private void HandleNewCountUnit( object aobject, EventArgs e )
		{
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.NewUnitDemandLoadType = UnitDemandLoadTypeEnum.CountUnitType;
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.AddNew();
			supportElementListViewControlUnitDemands.ListViewControl.RenameFocusedItem();
		}

		private void HandleNewPopulation( object aobject, EventArgs e )
		{
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.NewUnitDemandLoadType = UnitDemandLoadTypeEnum.PopulationBasedType;
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.AddNew();
			supportElementListViewControlUnitDemands.ListViewControl.RenameFocusedItem();
		}

		private void ListViewControl_PositionChanged( object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea )
		{
			// Visibility is set before the refresh so the controls match the new item's load type
			// when their values are redrawn.
			DisplayField( apea.Position );
			RefreshBoundControls( this, EventArgs.Empty );
		}

		private void buttonClose_Click( object sender, EventArgs e )
		{
			// Commits first, then asks the collection editor form, if one is open, to update its
			// data, so it sees the committed values before this form closes.
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.Commit();

			if( Application.WaterParentFormUIModelBase.UnitDemandCollectionEditorForm != null )
			{
				Application.WaterParentFormUIModelBase.UnitDemandCollectionEditorForm.UpdateData();
			}

			this.Close();
		}

		private void ListViewModel_FormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea )
		{
			RefreshBoundControls( this, EventArgs.Empty );
		}

		/// <summary>
		/// Acts only on additions with a valid position. It selects the list item at the model's
		/// position and focuses the list view, which relies on model positions matching ListView
		/// item indices.
		/// </summary>
		private void ListViewControl_ItemsChanged( object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e )
		{
			if( e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsAdded &&
				supportElementListViewControlUnitDemands.ListViewControl.ListViewModel.Position > -1 )
			{
				supportElementListViewControlUnitDemands.ListViewControl.ListView.Items[ supportElementListViewControlUnitDemands.ListViewControl.ListViewModel.Position ].Selected = true;
				supportElementListViewControlUnitDemands.ListViewControl.ListView.Focus();
			}
		}

		private void supportElementListViewControlUnitDemands_ToolbarClicked( object sender, EventArgs e )
		{
			// Whenever the toolbar is clicked, focus is moved off the current field and pending
			// edits are committed.
			this.SelectNextControl( this, true, true, false, true );
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.Commit();
		}

		private void UnitDemandEditorForm_ValueSet( object sender, EventArgs e )
		{
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.Commit();
			// The null sender does not matter, because RefreshBoundControls ignores its arguments.
			RefreshBoundControls( null, EventArgs.Empty );
		}

		private void tabControlUnitDemandLoad_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Commits the edits from the page being left, so the newly shown page refreshes with
			// committed values.
			this.SelectNextControl( this, true, true, false, true );
			UnitDemandEditorFormModel.UnitDemandListViewControlModel.UnitDemandElementListViewEditorModel.Commit();
			RefreshBoundControls( this, EventArgs.Empty );
		}

		private void supportElementListViewControlUnitDemands_SynchronizationStarted( object sender, EventArgs e )
		{
			// Stops refreshes while the list synchronizes, so the bound controls are not redrawn
			// as each item changes.
			ShouldRefresh = false;
		}

		private void supportElementListViewControlUnitDemands_SynchronizationExecuted( object sender, EventArgs e )
		{
			// The flag is set again before refreshing. Otherwise the refresh call would return
			// early and the controls would keep values from before the synchronization.
			ShouldRefresh = true;
			RefreshBoundControls( this, EventArgs.Empty );
		}


		#endregion Event Handlers
	}
}
