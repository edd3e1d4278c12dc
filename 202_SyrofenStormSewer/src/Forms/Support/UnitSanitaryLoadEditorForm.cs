/*
 * Provides a dialog for editing unit sanitary load records. A list control on the left pages
 * through the records, and a tab control on the right shows the fields of the selected record.
 * Every record has one of four types, and each type has its own group box of field controls;
 * DisplayUnitLoad brings the matching group box to the front and refreshes the bound controls.
 * InitializeBindings must run before the dialog is used. It connects the list control to the form
 * model's control model, adds a four-entry insert menu, and binds each field control to a named
 * binding field definition. Position changes, inserts and sort synchronization all end in
 * DisplayUnitLoad. Close, toolbar and report clicks commit the element editor model.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Support;
using Syrofen.StormSewer.Application.Support;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Forms.Support
{
	/// <summary>
	/// The four group boxes are children of the same tab page, and only their z-order decides which
	/// one is visible on top.
	/// </summary>
	public class UnitSanitaryLoadEditorForm : SyrofenForm
	{
		#region controls
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Panel panelOuter;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Splitter splitterVertical;
		private System.Windows.Forms.Panel panelRight;
		private SupportElementListViewControl unitSanitaryLoadListViewControl;
		private System.Windows.Forms.TabControl tabControlUnitSanitaryLoad;
		private System.Windows.Forms.TabPage tabPageUnitSanitaryLoad;
		protected System.Windows.Forms.GroupBox groupBoxDischarge;
		protected FieldDefinitionControl fieldDefinitionControlDischargeReportAdjustedPopulation;
		protected FieldDefinitionControl fieldDefinitionControlDischargePopulationEquivalent;
		protected FieldDefinitionControl fieldDefinitionControlDischargeUnitLoad;
		protected System.Windows.Forms.GroupBox groupBoxCount;
		protected FieldDefinitionControl fieldDefinitionControlCountReportAdjustedPopulation;
		protected FieldDefinitionControl fieldDefinitionControlCountPopulationEquivalent;
		protected FieldDefinitionControl fieldDefinitionControlCountUnitLoad;
		protected FieldDefinitionControl fieldDefinitionControlCountUnit;
		protected System.Windows.Forms.GroupBox groupBoxArea;
		protected FieldDefinitionControl fieldDefinitionControlAreaReportAdjustedPopulation;
		protected FieldDefinitionControl fieldDefinitionControlAreaPopulationEquivalent;
		protected FieldDefinitionControl fieldDefinitionControlAreaUnitLoad;
		protected FieldDefinitionControl fieldDefinitionControlAreaUnit;
		protected System.Windows.Forms.GroupBox groupBoxPopulation;
		protected FieldDefinitionControl fieldDefinitionControlPopulationUnitLoad;
		protected FieldDefinitionControl fieldDefinitionControlPopulationUnit;
		private System.Windows.Forms.TabPage tabPageLibrary;
		private System.Windows.Forms.TabPage tabPageNotes;
		private ListViewControl listViewControlLibrary;
		private NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
		#endregion

		#region constants
		/// <summary>
		/// These are resource keys for the insert menu item texts, looked up through
		/// TextManager.Current in InitializeBindings.
		/// </summary>
		private static readonly string InsertArea = "InsertAreaUnitLoad";
		private static readonly string InsertCount = "InsertCountUnitLoad";
		private static readonly string InsertDischarge = "InsertDischargeUnitLoad";
		private static readonly string InsertPopulation = "InsertPopulationUnitLoad";
		#endregion

		#region fields
		/// <summary>
		/// This is the designer container, released in Dispose only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Backs IsAdding, which is true only while AddUnitLoad creates a record and moves to it.
		/// </summary>
		private bool m_boolIsAdding;
		/// <summary>
		/// Cached drawing surface created on first use by the Graphics property and released in
		/// Dispose.
		/// </summary>
		private Graphics m_graphics;
		/// <summary>
		/// Backs ShouldRefresh, which is false from SynchronizationStarted until a synchronization
		/// finishes without an exception.
		/// </summary>
		private bool m_boolShouldRefresh;
		#endregion

		#region constructors
		/// <summary>
		/// Only builds the controls here; data binding happens separately in InitializeBindings.
		/// </summary>
		public UnitSanitaryLoadEditorForm(
			SyrofenFormModel formModel):
			base(formModel)
		{
			InitializeComponent();
		}
		#endregion

		#region overrides
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The field is cleared after disposal so that the lazy Graphics property creates a
				// new surface instead of returning a disposed one.
				if (m_graphics != null)
				{
					m_graphics.Dispose();
				}
				m_graphics = null;

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		#region windows code

		/// <summary>
		/// Sizes, positions and texts come from the localized resources. panelOuter holds the left
		/// list panel, the splitter and the right tab panel.
		/// </summary>
		private void InitializeComponent() 
		{
  System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnitSanitaryLoadEditorForm));
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.panelOuter = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.tabControlUnitSanitaryLoad = new System.Windows.Forms.TabControl();
			this.tabPageUnitSanitaryLoad = new System.Windows.Forms.TabPage();
			this.groupBoxDischarge = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlDischargeReportAdjustedPopulation = new FieldDefinitionControl();
			this.fieldDefinitionControlDischargePopulationEquivalent = new FieldDefinitionControl();
			this.fieldDefinitionControlDischargeUnitLoad = new FieldDefinitionControl();
			this.groupBoxCount = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlCountReportAdjustedPopulation = new FieldDefinitionControl();
			this.fieldDefinitionControlCountPopulationEquivalent = new FieldDefinitionControl();
			this.fieldDefinitionControlCountUnitLoad = new FieldDefinitionControl();
			this.fieldDefinitionControlCountUnit = new FieldDefinitionControl();
			this.groupBoxArea = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlAreaReportAdjustedPopulation = new FieldDefinitionControl();
			this.fieldDefinitionControlAreaPopulationEquivalent = new FieldDefinitionControl();
			this.fieldDefinitionControlAreaUnitLoad = new FieldDefinitionControl();
			this.fieldDefinitionControlAreaUnit = new FieldDefinitionControl();
			this.groupBoxPopulation = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlPopulationUnitLoad = new FieldDefinitionControl();
			this.fieldDefinitionControlPopulationUnit = new FieldDefinitionControl();
			this.tabPageLibrary = new System.Windows.Forms.TabPage();
			this.listViewControlLibrary = new ListViewControl();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.notesFieldDefinitionControlNotes = new NotesFieldDefinitionControl();
			this.splitterVertical = new System.Windows.Forms.Splitter();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.unitSanitaryLoadListViewControl = new SupportElementListViewControl();
			this.panelOuter.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.tabControlUnitSanitaryLoad.SuspendLayout();
			this.tabPageUnitSanitaryLoad.SuspendLayout();
			this.groupBoxDischarge.SuspendLayout();
			this.groupBoxCount.SuspendLayout();
			this.groupBoxArea.SuspendLayout();
			this.groupBoxPopulation.SuspendLayout();
			this.tabPageLibrary.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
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
			// panelOuter
			// 
			resources.ApplyResources(this.panelOuter, "panelOuter");
			this.panelOuter.Controls.Add(this.panelRight);
			this.panelOuter.Controls.Add(this.splitterVertical);
			this.panelOuter.Controls.Add(this.panelLeft);
			this.panelOuter.Name = "panelOuter";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.tabControlUnitSanitaryLoad);
			resources.ApplyResources(this.panelRight, "panelRight");
			this.panelRight.Name = "panelRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
			// 
			// tabControlUnitSanitaryLoad
			// 
			this.tabControlUnitSanitaryLoad.Controls.Add(this.tabPageUnitSanitaryLoad);
			this.tabControlUnitSanitaryLoad.Controls.Add(this.tabPageLibrary);
			this.tabControlUnitSanitaryLoad.Controls.Add(this.tabPageNotes);
			resources.ApplyResources(this.tabControlUnitSanitaryLoad, "tabControlUnitSanitaryLoad");
			this.tabControlUnitSanitaryLoad.Name = "tabControlUnitSanitaryLoad";
			this.tabControlUnitSanitaryLoad.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlUnitSanitaryLoad, ((bool)(resources.GetObject("tabControlUnitSanitaryLoad.ShowHelp"))));
			// 
			// tabPageUnitSanitaryLoad
			// 
			this.tabPageUnitSanitaryLoad.Controls.Add(this.groupBoxDischarge);
			this.tabPageUnitSanitaryLoad.Controls.Add(this.groupBoxCount);
			this.tabPageUnitSanitaryLoad.Controls.Add(this.groupBoxArea);
			this.tabPageUnitSanitaryLoad.Controls.Add(this.groupBoxPopulation);
			resources.ApplyResources(this.tabPageUnitSanitaryLoad, "tabPageUnitSanitaryLoad");
			this.tabPageUnitSanitaryLoad.Name = "tabPageUnitSanitaryLoad";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageUnitSanitaryLoad, ((bool)(resources.GetObject("tabPageUnitSanitaryLoad.ShowHelp"))));
			// 
			// groupBoxDischarge
			// 
			this.groupBoxDischarge.Controls.Add(this.fieldDefinitionControlDischargeReportAdjustedPopulation);
			this.groupBoxDischarge.Controls.Add(this.fieldDefinitionControlDischargePopulationEquivalent);
			this.groupBoxDischarge.Controls.Add(this.fieldDefinitionControlDischargeUnitLoad);
			resources.ApplyResources(this.groupBoxDischarge, "groupBoxDischarge");
			this.groupBoxDischarge.Name = "groupBoxDischarge";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxDischarge, ((bool)(resources.GetObject("groupBoxDischarge.ShowHelp"))));
			this.groupBoxDischarge.TabStop = false;
			// 
			// fieldDefinitionControlDischargeReportAdjustedPopulation
			// 
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.FieldDefinition = null;
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlDischargeReportAdjustedPopulation, "fieldDefinitionControlDischargeReportAdjustedPopulation");
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.Name = "fieldDefinitionControlDischargeReportAdjustedPopulation";
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDischargeReportAdjustedPopulation, ((bool)(resources.GetObject("fieldDefinitionControlDischargeReportAdjustedPopulation.ShowHelp"))));
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.StandardCheckBox = false;
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.SupportsTooltips = false;
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.UseDropdownButton = false;
			this.fieldDefinitionControlDischargeReportAdjustedPopulation.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlDischargePopulationEquivalent
			// 
			this.fieldDefinitionControlDischargePopulationEquivalent.FieldDefinition = null;
			this.fieldDefinitionControlDischargePopulationEquivalent.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargePopulationEquivalent.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlDischargePopulationEquivalent, "fieldDefinitionControlDischargePopulationEquivalent");
			this.fieldDefinitionControlDischargePopulationEquivalent.Name = "fieldDefinitionControlDischargePopulationEquivalent";
			this.fieldDefinitionControlDischargePopulationEquivalent.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDischargePopulationEquivalent, ((bool)(resources.GetObject("fieldDefinitionControlDischargePopulationEquivalent.ShowHelp"))));
			this.fieldDefinitionControlDischargePopulationEquivalent.StandardCheckBox = false;
			this.fieldDefinitionControlDischargePopulationEquivalent.SupportsTooltips = false;
			this.fieldDefinitionControlDischargePopulationEquivalent.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargePopulationEquivalent.UseDropdownButton = false;
			this.fieldDefinitionControlDischargePopulationEquivalent.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlDischargeUnitLoad
			// 
			this.fieldDefinitionControlDischargeUnitLoad.FieldDefinition = null;
			this.fieldDefinitionControlDischargeUnitLoad.FieldDefinitionName = null;
			this.fieldDefinitionControlDischargeUnitLoad.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlDischargeUnitLoad, "fieldDefinitionControlDischargeUnitLoad");
			this.fieldDefinitionControlDischargeUnitLoad.Name = "fieldDefinitionControlDischargeUnitLoad";
			this.fieldDefinitionControlDischargeUnitLoad.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDischargeUnitLoad, ((bool)(resources.GetObject("fieldDefinitionControlDischargeUnitLoad.ShowHelp"))));
			this.fieldDefinitionControlDischargeUnitLoad.StandardCheckBox = false;
			this.fieldDefinitionControlDischargeUnitLoad.SupportsTooltips = false;
			this.fieldDefinitionControlDischargeUnitLoad.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDischargeUnitLoad.UseDropdownButton = false;
			this.fieldDefinitionControlDischargeUnitLoad.UseExtraEditButton2 = false;
			// 
			// groupBoxCount
			// 
			this.groupBoxCount.Controls.Add(this.fieldDefinitionControlCountReportAdjustedPopulation);
			this.groupBoxCount.Controls.Add(this.fieldDefinitionControlCountPopulationEquivalent);
			this.groupBoxCount.Controls.Add(this.fieldDefinitionControlCountUnitLoad);
			this.groupBoxCount.Controls.Add(this.fieldDefinitionControlCountUnit);
			resources.ApplyResources(this.groupBoxCount, "groupBoxCount");
			this.groupBoxCount.Name = "groupBoxCount";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxCount, ((bool)(resources.GetObject("groupBoxCount.ShowHelp"))));
			this.groupBoxCount.TabStop = false;
			// 
			// fieldDefinitionControlCountReportAdjustedPopulation
			// 
			this.fieldDefinitionControlCountReportAdjustedPopulation.FieldDefinition = null;
			this.fieldDefinitionControlCountReportAdjustedPopulation.FieldDefinitionName = null;
			this.fieldDefinitionControlCountReportAdjustedPopulation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCountReportAdjustedPopulation, "fieldDefinitionControlCountReportAdjustedPopulation");
			this.fieldDefinitionControlCountReportAdjustedPopulation.Name = "fieldDefinitionControlCountReportAdjustedPopulation";
			this.fieldDefinitionControlCountReportAdjustedPopulation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCountReportAdjustedPopulation, ((bool)(resources.GetObject("fieldDefinitionControlCountReportAdjustedPopulation.ShowHelp"))));
			this.fieldDefinitionControlCountReportAdjustedPopulation.StandardCheckBox = false;
			this.fieldDefinitionControlCountReportAdjustedPopulation.SupportsTooltips = false;
			this.fieldDefinitionControlCountReportAdjustedPopulation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCountReportAdjustedPopulation.UseDropdownButton = false;
			this.fieldDefinitionControlCountReportAdjustedPopulation.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCountPopulationEquivalent
			// 
			this.fieldDefinitionControlCountPopulationEquivalent.FieldDefinition = null;
			this.fieldDefinitionControlCountPopulationEquivalent.FieldDefinitionName = null;
			this.fieldDefinitionControlCountPopulationEquivalent.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCountPopulationEquivalent, "fieldDefinitionControlCountPopulationEquivalent");
			this.fieldDefinitionControlCountPopulationEquivalent.Name = "fieldDefinitionControlCountPopulationEquivalent";
			this.fieldDefinitionControlCountPopulationEquivalent.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCountPopulationEquivalent, ((bool)(resources.GetObject("fieldDefinitionControlCountPopulationEquivalent.ShowHelp"))));
			this.fieldDefinitionControlCountPopulationEquivalent.StandardCheckBox = false;
			this.fieldDefinitionControlCountPopulationEquivalent.SupportsTooltips = false;
			this.fieldDefinitionControlCountPopulationEquivalent.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCountPopulationEquivalent.UseDropdownButton = false;
			this.fieldDefinitionControlCountPopulationEquivalent.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCountUnitLoad
			// 
			this.fieldDefinitionControlCountUnitLoad.FieldDefinition = null;
			this.fieldDefinitionControlCountUnitLoad.FieldDefinitionName = null;
			this.fieldDefinitionControlCountUnitLoad.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCountUnitLoad, "fieldDefinitionControlCountUnitLoad");
			this.fieldDefinitionControlCountUnitLoad.Name = "fieldDefinitionControlCountUnitLoad";
			this.fieldDefinitionControlCountUnitLoad.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCountUnitLoad, ((bool)(resources.GetObject("fieldDefinitionControlCountUnitLoad.ShowHelp"))));
			this.fieldDefinitionControlCountUnitLoad.StandardCheckBox = false;
			this.fieldDefinitionControlCountUnitLoad.SupportsTooltips = false;
			this.fieldDefinitionControlCountUnitLoad.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCountUnitLoad.UseDropdownButton = false;
			this.fieldDefinitionControlCountUnitLoad.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCountUnit
			// 
			this.fieldDefinitionControlCountUnit.FieldDefinition = null;
			this.fieldDefinitionControlCountUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlCountUnit.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCountUnit, "fieldDefinitionControlCountUnit");
			this.fieldDefinitionControlCountUnit.Name = "fieldDefinitionControlCountUnit";
			this.fieldDefinitionControlCountUnit.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCountUnit, ((bool)(resources.GetObject("fieldDefinitionControlCountUnit.ShowHelp"))));
			this.fieldDefinitionControlCountUnit.StandardCheckBox = false;
			this.fieldDefinitionControlCountUnit.SupportsTooltips = false;
			this.fieldDefinitionControlCountUnit.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCountUnit.UseDropdownButton = false;
			this.fieldDefinitionControlCountUnit.UseExtraEditButton2 = false;
			// 
			// groupBoxArea
			// 
			this.groupBoxArea.Controls.Add(this.fieldDefinitionControlAreaReportAdjustedPopulation);
			this.groupBoxArea.Controls.Add(this.fieldDefinitionControlAreaPopulationEquivalent);
			this.groupBoxArea.Controls.Add(this.fieldDefinitionControlAreaUnitLoad);
			this.groupBoxArea.Controls.Add(this.fieldDefinitionControlAreaUnit);
			resources.ApplyResources(this.groupBoxArea, "groupBoxArea");
			this.groupBoxArea.Name = "groupBoxArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxArea, ((bool)(resources.GetObject("groupBoxArea.ShowHelp"))));
			this.groupBoxArea.TabStop = false;
			// 
			// fieldDefinitionControlAreaReportAdjustedPopulation
			// 
			this.fieldDefinitionControlAreaReportAdjustedPopulation.FieldDefinition = null;
			this.fieldDefinitionControlAreaReportAdjustedPopulation.FieldDefinitionName = null;
			this.fieldDefinitionControlAreaReportAdjustedPopulation.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlAreaReportAdjustedPopulation, "fieldDefinitionControlAreaReportAdjustedPopulation");
			this.fieldDefinitionControlAreaReportAdjustedPopulation.Name = "fieldDefinitionControlAreaReportAdjustedPopulation";
			this.fieldDefinitionControlAreaReportAdjustedPopulation.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAreaReportAdjustedPopulation, ((bool)(resources.GetObject("fieldDefinitionControlAreaReportAdjustedPopulation.ShowHelp"))));
			this.fieldDefinitionControlAreaReportAdjustedPopulation.StandardCheckBox = false;
			this.fieldDefinitionControlAreaReportAdjustedPopulation.SupportsTooltips = false;
			this.fieldDefinitionControlAreaReportAdjustedPopulation.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlAreaReportAdjustedPopulation.UseDropdownButton = false;
			this.fieldDefinitionControlAreaReportAdjustedPopulation.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlAreaPopulationEquivalent
			// 
			this.fieldDefinitionControlAreaPopulationEquivalent.FieldDefinition = null;
			this.fieldDefinitionControlAreaPopulationEquivalent.FieldDefinitionName = null;
			this.fieldDefinitionControlAreaPopulationEquivalent.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlAreaPopulationEquivalent, "fieldDefinitionControlAreaPopulationEquivalent");
			this.fieldDefinitionControlAreaPopulationEquivalent.Name = "fieldDefinitionControlAreaPopulationEquivalent";
			this.fieldDefinitionControlAreaPopulationEquivalent.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAreaPopulationEquivalent, ((bool)(resources.GetObject("fieldDefinitionControlAreaPopulationEquivalent.ShowHelp"))));
			this.fieldDefinitionControlAreaPopulationEquivalent.StandardCheckBox = false;
			this.fieldDefinitionControlAreaPopulationEquivalent.SupportsTooltips = false;
			this.fieldDefinitionControlAreaPopulationEquivalent.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlAreaPopulationEquivalent.UseDropdownButton = false;
			this.fieldDefinitionControlAreaPopulationEquivalent.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlAreaUnitLoad
			// 
			this.fieldDefinitionControlAreaUnitLoad.FieldDefinition = null;
			this.fieldDefinitionControlAreaUnitLoad.FieldDefinitionName = null;
			this.fieldDefinitionControlAreaUnitLoad.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlAreaUnitLoad, "fieldDefinitionControlAreaUnitLoad");
			this.fieldDefinitionControlAreaUnitLoad.Name = "fieldDefinitionControlAreaUnitLoad";
			this.fieldDefinitionControlAreaUnitLoad.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAreaUnitLoad, ((bool)(resources.GetObject("fieldDefinitionControlAreaUnitLoad.ShowHelp"))));
			this.fieldDefinitionControlAreaUnitLoad.StandardCheckBox = false;
			this.fieldDefinitionControlAreaUnitLoad.SupportsTooltips = false;
			this.fieldDefinitionControlAreaUnitLoad.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlAreaUnitLoad.UseDropdownButton = false;
			this.fieldDefinitionControlAreaUnitLoad.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlAreaUnit
			// 
			this.fieldDefinitionControlAreaUnit.FieldDefinition = null;
			this.fieldDefinitionControlAreaUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlAreaUnit.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlAreaUnit, "fieldDefinitionControlAreaUnit");
			this.fieldDefinitionControlAreaUnit.Name = "fieldDefinitionControlAreaUnit";
			this.fieldDefinitionControlAreaUnit.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAreaUnit, ((bool)(resources.GetObject("fieldDefinitionControlAreaUnit.ShowHelp"))));
			this.fieldDefinitionControlAreaUnit.StandardCheckBox = false;
			this.fieldDefinitionControlAreaUnit.SupportsTooltips = false;
			this.fieldDefinitionControlAreaUnit.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlAreaUnit.UseDropdownButton = false;
			this.fieldDefinitionControlAreaUnit.UseExtraEditButton2 = false;
			// 
			// groupBoxPopulation
			// 
			this.groupBoxPopulation.Controls.Add(this.fieldDefinitionControlPopulationUnitLoad);
			this.groupBoxPopulation.Controls.Add(this.fieldDefinitionControlPopulationUnit);
			resources.ApplyResources(this.groupBoxPopulation, "groupBoxPopulation");
			this.groupBoxPopulation.Name = "groupBoxPopulation";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxPopulation, ((bool)(resources.GetObject("groupBoxPopulation.ShowHelp"))));
			this.groupBoxPopulation.TabStop = false;
			// 
			// fieldDefinitionControlPopulationUnitLoad
			// 
			this.fieldDefinitionControlPopulationUnitLoad.FieldDefinition = null;
			this.fieldDefinitionControlPopulationUnitLoad.FieldDefinitionName = null;
			this.fieldDefinitionControlPopulationUnitLoad.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlPopulationUnitLoad, "fieldDefinitionControlPopulationUnitLoad");
			this.fieldDefinitionControlPopulationUnitLoad.Name = "fieldDefinitionControlPopulationUnitLoad";
			this.fieldDefinitionControlPopulationUnitLoad.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPopulationUnitLoad, ((bool)(resources.GetObject("fieldDefinitionControlPopulationUnitLoad.ShowHelp"))));
			this.fieldDefinitionControlPopulationUnitLoad.StandardCheckBox = false;
			this.fieldDefinitionControlPopulationUnitLoad.SupportsTooltips = false;
			this.fieldDefinitionControlPopulationUnitLoad.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPopulationUnitLoad.UseDropdownButton = false;
			this.fieldDefinitionControlPopulationUnitLoad.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlPopulationUnit
			// 
			this.fieldDefinitionControlPopulationUnit.FieldDefinition = null;
			this.fieldDefinitionControlPopulationUnit.FieldDefinitionName = null;
			this.fieldDefinitionControlPopulationUnit.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlPopulationUnit, "fieldDefinitionControlPopulationUnit");
			this.fieldDefinitionControlPopulationUnit.Name = "fieldDefinitionControlPopulationUnit";
			this.fieldDefinitionControlPopulationUnit.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPopulationUnit, ((bool)(resources.GetObject("fieldDefinitionControlPopulationUnit.ShowHelp"))));
			this.fieldDefinitionControlPopulationUnit.StandardCheckBox = false;
			this.fieldDefinitionControlPopulationUnit.SupportsTooltips = false;
			this.fieldDefinitionControlPopulationUnit.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPopulationUnit.UseDropdownButton = false;
			this.fieldDefinitionControlPopulationUnit.UseExtraEditButton2 = false;
			// 
			// tabPageLibrary
			// 
			this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
			resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
			this.tabPageLibrary.Name = "tabPageLibrary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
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
			this.listViewControlLibrary.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
			resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
			this.tabPageNotes.Name = "tabPageNotes";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
			// 
			// notesFieldDefinitionControlNotes
			// 
			resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
			this.notesFieldDefinitionControlNotes.FieldDefinition = null;
			this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
			this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
			// 
			// splitterVertical
			// 
			resources.ApplyResources(this.splitterVertical, "splitterVertical");
			this.splitterVertical.Name = "splitterVertical";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
			this.splitterVertical.TabStop = false;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.unitSanitaryLoadListViewControl);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.panelLeft.Name = "panelLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
			// 
			// unitSanitaryLoadListViewControl
			// 
			this.unitSanitaryLoadListViewControl.CanEditDelegate = null;
			this.unitSanitaryLoadListViewControl.ClearContextMenu = true;
			resources.ApplyResources(this.unitSanitaryLoadListViewControl, "unitSanitaryLoadListViewControl");
			this.unitSanitaryLoadListViewControl.SyrofenContainerControlModel = null;
			this.unitSanitaryLoadListViewControl.IsDuplicable = true;
			this.unitSanitaryLoadListViewControl.IsEditable = false;
			this.unitSanitaryLoadListViewControl.IsGraphable = false;
			this.unitSanitaryLoadListViewControl.IsReportable = true;
			this.unitSanitaryLoadListViewControl.IsSynchronizableObject = true;
			this.unitSanitaryLoadListViewControl.Name = "unitSanitaryLoadListViewControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.unitSanitaryLoadListViewControl, ((bool)(resources.GetObject("unitSanitaryLoadListViewControl.ShowHelp"))));
			this.unitSanitaryLoadListViewControl.SupportsBatchLibraryImport = true;
			this.unitSanitaryLoadListViewControl.SupportsComputations = false;
			this.unitSanitaryLoadListViewControl.SupportsHelpButton = false;
			this.unitSanitaryLoadListViewControl.SupportsImport = false;
			this.unitSanitaryLoadListViewControl.ReportClicked += new System.EventHandler(this.unitSanitaryLoadListViewControl_ReportClicked);
			this.unitSanitaryLoadListViewControl.ToolbarClicked += new System.EventHandler(this.unitSanitaryLoadListViewControl_ToolbarClicked);
			this.unitSanitaryLoadListViewControl.SynchronizationStarted += new System.EventHandler(this.unitSanitaryLoadListViewControl_SynchronizationStarted);
			this.unitSanitaryLoadListViewControl.SynchronizationExecuted += new System.EventHandler(this.unitSanitaryLoadListViewControl_SynchronizationExecuted);
			this.unitSanitaryLoadListViewControl.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.unitSanitaryLoadListViewControl_SelectionEdited);
			// 
			// UnitSanitaryLoadEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelOuter);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UnitSanitaryLoadEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.panelOuter.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.tabControlUnitSanitaryLoad.ResumeLayout(false);
			this.tabPageUnitSanitaryLoad.ResumeLayout(false);
			this.groupBoxDischarge.ResumeLayout(false);
			this.groupBoxCount.ResumeLayout(false);
			this.groupBoxArea.ResumeLayout(false);
			this.groupBoxPopulation.ResumeLayout(false);
			this.tabPageLibrary.ResumeLayout(false);
			this.tabPageNotes.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region event overrides
		/// <summary>
		/// Builds the insert menu, subscribes to list events, hands the control model and menu to
		/// the list control, and binds every field control to its definition.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Each menu entry takes its text from TextManager and calls a handler that passes one
			// fixed load type to AddUnitLoad.
			ToolStripMenuItem toolStripMenuItemInsertArea = new ToolStripMenuItem(TextManager.Current[InsertArea], null, new EventHandler(HandleInsertArea));
			ToolStripMenuItem toolStripMenuItemInsertCount = new ToolStripMenuItem(TextManager.Current[InsertCount], null, new EventHandler(HandleInsertCount));
			ToolStripMenuItem toolStripMenuItemInsertDischarge = new ToolStripMenuItem(TextManager.Current[InsertDischarge], null, new EventHandler(HandleInsertDischarge));
			ToolStripMenuItem toolStripMenuItemInsertPopulation = new ToolStripMenuItem(TextManager.Current[InsertPopulation], null, new EventHandler(HandleInsertPopulation));

			ToolStripDropDownMenu menuStrip = new ToolStripDropDownMenu();
			menuStrip.Items.Add(toolStripMenuItemInsertArea);
			menuStrip.Items.Add(toolStripMenuItemInsertCount);
			menuStrip.Items.Add(toolStripMenuItemInsertDischarge);
			menuStrip.Items.Add(toolStripMenuItemInsertPopulation);

			unitSanitaryLoadListViewControl.FormatChanged
				+= new FormatChangeHandler(ListViewControl_FormatChanged);
			unitSanitaryLoadListViewControl.PositionChanged
				+= new PositionChangeHandler(ListViewControl_PositionChanged);

			unitSanitaryLoadListViewControl.LoadUserControl(
				UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel,
				menuStrip);

			// The notes tab edits the record's "Notes" field definition.
			notesFieldDefinitionControlNotes.FieldDefinition = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.BindingFieldDefinitionNamed("Notes");

			// The library tab lists the element editor model's SynchronizationDetails.
			listViewControlLibrary.ListViewModel = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.SynchronizationDetails;
			listViewControlLibrary.BindToListViewModel();

			UnitSanitaryLoadListViewEditorModel model = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel;
        
			// All four unit-load controls share this one definition, so the same value appears in
			// whichever group box is on top.
			IBindingFieldDefinition fieldDefinitionUnitLoad = model.BindingFieldDefinitionNamed("UnitSanitaryLoad_UnitLoad");

			fieldDefinitionControlAreaPopulationEquivalent.FieldDefinition = model.BindingFieldDefinitionNamed("AreaBasedType_AreaPopulationEquivalent");
			fieldDefinitionControlAreaReportAdjustedPopulation.FieldDefinition = model.BindingFieldDefinitionNamed("AreaBasedType_AreaReportPopEquivalent");
			fieldDefinitionControlAreaUnit.FieldDefinition = model.BindingFieldDefinitionNamed("AreaBasedType_AreaUnit");
			fieldDefinitionControlAreaUnitLoad.FieldDefinition = fieldDefinitionUnitLoad;

			fieldDefinitionControlCountPopulationEquivalent.FieldDefinition = model.BindingFieldDefinitionNamed("CountBasedType_CountPopEquivalent");
			fieldDefinitionControlCountReportAdjustedPopulation.FieldDefinition = model.BindingFieldDefinitionNamed("CountBasedType_CountReportAdjustedEquivalent");
			fieldDefinitionControlCountUnit.FieldDefinition = model.BindingFieldDefinitionNamed("CountBasedType_CountLoadUnit");
			fieldDefinitionControlCountUnitLoad.FieldDefinition = fieldDefinitionUnitLoad;

			fieldDefinitionControlDischargePopulationEquivalent.FieldDefinition = model.BindingFieldDefinitionNamed("DischargeBasedType_DischargePopEquivalent");
			fieldDefinitionControlDischargeReportAdjustedPopulation.FieldDefinition = model.BindingFieldDefinitionNamed("DischargeBasedType_DischargeReportAdjustedPopulation");
			fieldDefinitionControlDischargeUnitLoad.FieldDefinition = fieldDefinitionUnitLoad;

			fieldDefinitionControlPopulationUnit.FieldDefinition = model.BindingFieldDefinitionNamed("PopulationBasedType_PopSanitaryUnitLoadUnit");
			fieldDefinitionControlPopulationUnitLoad.FieldDefinition = fieldDefinitionUnitLoad;

			// Attaches context help to buttonHelp under a fixed topic key.
			InitializeHelpEx(buttonHelp, "40004");

			// Building the delegate reads the Graphics property at once, so m_graphics is created
			// here, before any measuring happens.
			UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.MeasureStringDelegate = Graphics.MeasureString;
		}
		protected override void InitializeEvents() 
		{
			// Shows the group box for the element editor model's current position once events are
			// set up.
			DisplayUnitLoad(UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Position);
		}
		protected override void DisposeEvents()
		{
			// Removing a freshly built delegate works because delegates compare equal by target
			// and method. This detaches the handlers added in InitializeBindings.
			unitSanitaryLoadListViewControl.FormatChanged
				-= new FormatChangeHandler(ListViewControl_FormatChanged);
			unitSanitaryLoadListViewControl.PositionChanged
				-= new PositionChangeHandler(ListViewControl_PositionChanged);
		}
		protected override void InitializeText()
		{
            // The title is looked up in TextManager by the form's Name.
            this.Text = TextManager.Current[Name];
        }
		protected override void InitializeVisually()
		{
            // The window icon is taken from the graphic resource "loading".
            Icon = (Icon)GraphicResourceManager.Current["loading"];
		}
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Each refresh sits in its own try block so that one failing control does not stop the
			// others from refreshing.
			try { fieldDefinitionControlAreaPopulationEquivalent.RefreshControls(); } catch { }
			try { fieldDefinitionControlAreaReportAdjustedPopulation.RefreshControls(); } catch { }
			try { fieldDefinitionControlAreaUnit.RefreshControls(); } catch { }
			try { fieldDefinitionControlAreaUnitLoad.RefreshControls(); } catch { }
			try { fieldDefinitionControlCountPopulationEquivalent.RefreshControls(); } catch { }
			try { fieldDefinitionControlCountReportAdjustedPopulation.RefreshControls(); } catch { }			
			try { fieldDefinitionControlCountUnit.RefreshControls(); } catch { }
			try { fieldDefinitionControlCountUnitLoad.RefreshControls(); } catch { }
			try { fieldDefinitionControlDischargePopulationEquivalent.RefreshControls(); } catch { }
			try { fieldDefinitionControlDischargeReportAdjustedPopulation.RefreshControls(); } catch { }
			try { fieldDefinitionControlPopulationUnit.RefreshControls(); } catch { }
			try { fieldDefinitionControlPopulationUnitLoad.RefreshControls(); } catch { }
			// The notes refresh is not wrapped, so an exception thrown here reaches the caller.
			notesFieldDefinitionControlNotes.RefreshControls();
		}
		#endregion

		#region helpers

		/// <summary>
		/// Adds a record and stamps it with the given type, then selects it and shows its group
		/// box.
		/// </summary>
		private void AddUnitLoad(UnitSanitaryLoadTypeEnum atypeUnitLoad)
		{
			IsAdding = true;

			// AddNew returns the position of the new record. For example, it returns 5, the type
			// is set, Position goes to -1 and then to 5, and DisplayUnitLoad(5) brings up the
			// group box for that type.
			int intPosition = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.AddNew();

			IBindingFieldDefinition fieldDefinitionType = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.BindingFieldDefinitionNamed("UnitSanitaryLoadType");
        
			fieldDefinitionType.Value = atypeUnitLoad;

			// Force refresh of the position:
			UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Position = -1;
			UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Position = intPosition;

			IsAdding = false;

			DisplayUnitLoad(intPosition);  
		}
		
		/// <summary>
		/// A position of -1 means there is no current record. The group boxes then keep their
		/// z-order, but the bound controls are still refreshed.
		/// </summary>
		private void DisplayUnitLoad(int aintPosition)
		{
			if (aintPosition > -1)
			{
				IBindingFieldDefinition fieldDefinitionUnitLoadType = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.BindingFieldDefinitionNamed("UnitSanitaryLoadType");

				// The stored value is cast to UnitSanitaryLoadTypeEnum, so a value of another type
				// throws InvalidCastException. An enum value outside the four cases leaves the
				// z-order as it is.
				switch ((UnitSanitaryLoadTypeEnum)fieldDefinitionUnitLoadType.Value)
				{
					case UnitSanitaryLoadTypeEnum.AreaBasedType:
						groupBoxArea.BringToFront();
						break;
					case UnitSanitaryLoadTypeEnum.CountBasedType:
						groupBoxCount.BringToFront();
						break;
					case UnitSanitaryLoadTypeEnum.DischargeBasedType:
						groupBoxDischarge.BringToFront();
						break;
					case UnitSanitaryLoadTypeEnum.PopulationBasedType:
						groupBoxPopulation.BringToFront();
						break;
				}
			}

			RefreshBoundControls(this, EventArgs.Empty);
		}
		#endregion

		#region properties
		/// <summary>
		/// The form model is cast with "as", so a model of any other type gives null and every
		/// member access through this property throws.
		/// </summary>
		private UnitSanitaryLoadEditorFormModel UnitSanitaryLoadEditorFormModel
		{
			get
			{
				return FormModel as UnitSanitaryLoadEditorFormModel;
			}
		}

		private bool IsAdding
		{
			get { return m_boolIsAdding; }
			set { m_boolIsAdding = value; }
		}

		/// <summary>
		/// Creates the drawing surface with CreateGraphics on first access and returns the same
		/// instance after that.
		/// </summary>
		private Graphics Graphics
		{
			get
			{
				if (m_graphics == null) { m_graphics = CreateGraphics(); }
				return m_graphics;
			}
		}

		bool ShouldRefresh
		{
			get { return m_boolShouldRefresh; }
			set { m_boolShouldRefresh = value; }
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Runs the base load first, then moves to the record whose id the form model holds in
		/// SelectedElementId.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.SyrofenForm_Load(sender,
				e);

			UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Position =
				UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.InitializePositionFromID(UnitSanitaryLoadEditorFormModel.SelectedElementId);
		}
		/// <summary>
		/// A report click commits pending edits to the element editor model.
		/// </summary>
		private void unitSanitaryLoadListViewControl_ReportClicked(object sender, EventArgs e)
		{
			UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Commit();
		}
		private void unitSanitaryLoadListViewControl_SelectionEdited(
			object aobject,
			Syrofen.Framework.Adapting.SelectionEditedEventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}
		/// <summary>
		/// Clears ShouldRefresh while a synchronization is running.
		/// </summary>
		private void unitSanitaryLoadListViewControl_SynchronizationStarted(object sender, EventArgs e)
		{
			ShouldRefresh = false;
		}
		/// <summary>
		/// Reapplies the sort filter after synchronization under a progress animation. The finally
		/// block stops the animation even if sorting throws; in that case ShouldRefresh stays false
		/// and no final refresh happens.
		/// </summary>
		private void unitSanitaryLoadListViewControl_SynchronizationExecuted(object sender, EventArgs e)
		{
			AnimationFormManager.Current.StartAnimation(
				TextManager.Current["ApplyingSort"],
				this);

			try
			{
				// The index is restored, not the record id. For example, position 3 before sorting
				// becomes position 3 again, which may now hold a different record.
				int intPosition = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Position;
				UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.ApplySortFilter();
				UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Position = intPosition;
				DisplayUnitLoad(UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Position);
			}
			finally
			{
				AnimationFormManager.Current.StopAnimation();
			}

			ShouldRefresh = true;
			RefreshBoundControls(this, EventArgs.Empty);
		}
		private void unitSanitaryLoadListViewControl_ToolbarClicked(object sender, EventArgs e)
		{
			// Moving focus to the help button lets the focused field control finish its edit
			// before Commit runs.
			buttonHelp.Select();
			UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Commit();
		}
		/// <summary>
		/// Each insert handler forwards one fixed load type to AddUnitLoad.
		/// </summary>
		private void HandleInsertArea(object aobject, EventArgs e)
		{
			AddUnitLoad(UnitSanitaryLoadTypeEnum.AreaBasedType);
		}
		private void HandleInsertCount(object aobject, EventArgs e)
		{
			AddUnitLoad(UnitSanitaryLoadTypeEnum.CountBasedType);
		}
		private void HandleInsertDischarge(object aobject, EventArgs e)
		{
			AddUnitLoad(UnitSanitaryLoadTypeEnum.DischargeBasedType);
		}
		private void HandleInsertPopulation(object aobject, EventArgs e)
		{
			AddUnitLoad(UnitSanitaryLoadTypeEnum.PopulationBasedType);
		}
		/// <summary>
		/// A format change in the list redraws every bound field control.
		/// </summary>
		private void ListViewControl_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}
		/// <summary>
		/// Commits pending edits, sets the OK result and closes the dialog; focus is moved first,
		/// as in the toolbar handler.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			buttonHelp.Select();
			UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.Commit();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Shows the group box for the new position, then records the current element id so that a
		/// later Load can reopen on the same record through InitializePositionFromID.
		/// </summary>
		private void ListViewControl_PositionChanged(
			object aobject,
			PositionEventArgs apea)
		{
			DisplayUnitLoad(apea.Position);

			UnitSanitaryLoadEditorFormModel.SelectedElementId = UnitSanitaryLoadEditorFormModel.UnitSanitaryLoadControlModel.UnitSanitaryLoadElementEditorModel.ElementId;
		}
		#endregion
	}
}
