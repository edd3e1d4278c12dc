/*
 * Edits extreme flow factor elements: a list view on the left picks the current element, and a tab
 * control on the right shows its data, its library synchronization details and its notes. Each
 * element is one of four kinds, equation or table crossed with base load or contributing
 * population. DisplayControl shows only the one data group box that matches the current element's
 * two type fields. InitializeBindings ties the New menu, the grids and the field controls to the
 * form model's editor model, and the list view's events lead back through DisplayControl and
 * RefreshBoundControls. The ShouldRefresh flag blocks refreshes from the start of a
 * synchronization until it has run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.EditorModel.Support.ExtremeFlowFactors;
using Syrofen.StormSewer.Application.Support.ExtremeFlowFactors;

namespace Syrofen.StormSewer.Forms.Support
{
	public class ExtremeFlowFactorEditorForm : SyrofenForm
    {
        #region Control Declarations
        protected System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageData;
        private System.Windows.Forms.TabPage tabPageLibrary;
        protected System.Windows.Forms.GroupBox groupBoxEquation;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlm2;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlm1;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControle2;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControle1;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlc3;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlc1;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlc2;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCutoffValue;
        protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlowUnitId;
        protected System.Windows.Forms.GroupBox groupBoxTableBaseLoad;
        protected Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlTableBaseLoad;
        protected Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlTableBaseLoad;
        protected System.Windows.Forms.GroupBox groupBoxTablePopulation;
        protected Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControlContributingPopulation;
        protected Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlContributingPopulation;
        protected Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlLibrary;
		protected Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl extremeFlowFactorManagerListViewControl;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPopUnitId;
		protected System.Windows.Forms.PictureBox pictureBoxEquation;
		protected Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabPage tabPageNotes;
        private System.ComponentModel.Container components = null;
        #endregion
		#region Fields
        bool m_boolIsAdding;
        /// <summary>
        /// Starts true so refreshes run normally; SynchronizationStarted clears it and
        /// SynchronizationExecuted sets it again.
        /// </summary>
        bool m_boolShouldRefresh = true;
		#endregion

		#region Constructors
		/// <summary>
		/// Builds the controls without passing a form model to the base.
		/// </summary>
		public ExtremeFlowFactorEditorForm() : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

		/// <summary>
		/// The model given here is what the ExtremeFlowFactorEditorFormModel property casts
		/// FormModel to, so it must be that type or every binding step throws InvalidCastException.
		/// </summary>
		public ExtremeFlowFactorEditorForm( SyrofenFormModel aformmodel ) : base( aformmodel )
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

		#endregion

		#region Dispose methods
		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			// Managed objects are released only when disposing is true; otherwise only the base
			// runs.
			if ( disposing )
            {
				// The DisposeEvents override below has no body, so this call currently does
				// nothing.
				DisposeEvents();

				if ( FormModel != null )
				{
					// The form model is disposed together with the form, so callers must not use
					// it after the form is disposed.
					FormModel.Dispose();
				}

				if (components != null)
                {
                    components.Dispose();
                }
            }
			
			base.Dispose( disposing );
        }
		#endregion

		#region Code Generated by the Windows Form Designer

		/// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtremeFlowFactorEditorForm));
			this.extremeFlowFactorManagerListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageData = new System.Windows.Forms.TabPage();
			this.groupBoxEquation = new System.Windows.Forms.GroupBox();
			this.pictureBoxEquation = new System.Windows.Forms.PictureBox();
			this.fieldDefinitionControlm2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlm1 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControle2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControle1 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlc3 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlc1 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlc2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCutoffValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPopUnitId = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFlowUnitId = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxTableBaseLoad = new System.Windows.Forms.GroupBox();
			this.collectionEditorToolbarUserControlTableBaseLoad = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.collectionFieldDefinitionControlTableBaseLoad = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.groupBoxTablePopulation = new System.Windows.Forms.GroupBox();
			this.collectionEditorToolbarUserControlContributingPopulation = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.collectionFieldDefinitionControlContributingPopulation = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.tabPageLibrary = new System.Windows.Forms.TabPage();
			this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControl1.SuspendLayout();
			this.tabPageData.SuspendLayout();
			this.groupBoxEquation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).BeginInit();
			this.groupBoxTableBaseLoad.SuspendLayout();
			this.groupBoxTablePopulation.SuspendLayout();
			this.tabPageLibrary.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// extremeFlowFactorManagerListViewControl
			// 
			this.extremeFlowFactorManagerListViewControl.CanEditDelegate = null;
			this.extremeFlowFactorManagerListViewControl.ClearContextMenu = true;
			resources.ApplyResources(this.extremeFlowFactorManagerListViewControl, "extremeFlowFactorManagerListViewControl");
			this.extremeFlowFactorManagerListViewControl.SyrofenContainerControlModel = null;
			this.extremeFlowFactorManagerListViewControl.IsDuplicable = true;
			this.extremeFlowFactorManagerListViewControl.IsEditable = false;
			this.extremeFlowFactorManagerListViewControl.IsGraphable = false;
			this.extremeFlowFactorManagerListViewControl.IsReportable = true;
			this.extremeFlowFactorManagerListViewControl.IsSynchronizableObject = true;
			this.extremeFlowFactorManagerListViewControl.Name = "extremeFlowFactorManagerListViewControl";
			this.extremeFlowFactorManagerListViewControl.SupportsBatchLibraryImport = true;
			this.extremeFlowFactorManagerListViewControl.SupportsComputations = false;
			this.extremeFlowFactorManagerListViewControl.SupportsHelpButton = true;
			this.extremeFlowFactorManagerListViewControl.SupportsImport = false;
			this.extremeFlowFactorManagerListViewControl.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.extremeFlowFactorManagerListViewControl_SelectionEdited);
			this.extremeFlowFactorManagerListViewControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.ListViewControl_PositionChanged);
			this.extremeFlowFactorManagerListViewControl.ToolbarClicked += new System.EventHandler(this.extremeFlowFactorManagerListViewControl_ToolbarClicked);
			this.extremeFlowFactorManagerListViewControl.ReportClicked += new System.EventHandler(this.extremeFlowFactorManagerListViewControl_ReportClicked);
			this.extremeFlowFactorManagerListViewControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.ExtremeFlowFactorEditorModel_ItemsChanged);
			this.extremeFlowFactorManagerListViewControl.HelpClicked += new System.EventHandler(this.extremeFlowFactorManagerListViewControl_HelpClicked);
			this.extremeFlowFactorManagerListViewControl.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.ExtremeFlowFactorEditorModel_FormatChanged);
			this.extremeFlowFactorManagerListViewControl.SynchronizationExecuted += new System.EventHandler(this.extremeFlowFactorManagerListViewControl_SynchronizationExecuted);
			this.extremeFlowFactorManagerListViewControl.SynchronizationStarted += new System.EventHandler(this.extremeFlowFactorManagerListViewControl_SynchronizationStarted);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageData);
			this.tabControl1.Controls.Add(this.tabPageLibrary);
			this.tabControl1.Controls.Add(this.tabPageNotes);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabPageData
			// 
			this.tabPageData.Controls.Add(this.groupBoxEquation);
			this.tabPageData.Controls.Add(this.groupBoxTableBaseLoad);
			this.tabPageData.Controls.Add(this.groupBoxTablePopulation);
			resources.ApplyResources(this.tabPageData, "tabPageData");
			this.tabPageData.Name = "tabPageData";
			// 
			// groupBoxEquation
			// 
			this.groupBoxEquation.Controls.Add(this.pictureBoxEquation);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlm2);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlm1);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControle2);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControle1);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlc3);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlc1);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlc2);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlCutoffValue);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlPopUnitId);
			this.groupBoxEquation.Controls.Add(this.fieldDefinitionControlFlowUnitId);
			resources.ApplyResources(this.groupBoxEquation, "groupBoxEquation");
			this.groupBoxEquation.Name = "groupBoxEquation";
			this.groupBoxEquation.TabStop = false;
			// 
			// pictureBoxEquation
			// 
			resources.ApplyResources(this.pictureBoxEquation, "pictureBoxEquation");
			this.pictureBoxEquation.Name = "pictureBoxEquation";
			this.pictureBoxEquation.TabStop = false;
			// 
			// fieldDefinitionControlm2
			// 
			this.fieldDefinitionControlm2.ControlWidthPercent = 40;
			this.fieldDefinitionControlm2.FieldDefinition = null;
			this.fieldDefinitionControlm2.FieldDefinitionName = null;
			this.fieldDefinitionControlm2.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlm2.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlm2, "fieldDefinitionControlm2");
			this.fieldDefinitionControlm2.ManualSizing = true;
			this.fieldDefinitionControlm2.Name = "fieldDefinitionControlm2";
			this.fieldDefinitionControlm2.ReadOnlyDelegate = null;
			this.fieldDefinitionControlm2.UnitsContextMenu = false;
			this.fieldDefinitionControlm2.UnitWidth = 0;
			// 
			// fieldDefinitionControlm1
			// 
			this.fieldDefinitionControlm1.ControlWidthPercent = 40;
			this.fieldDefinitionControlm1.FieldDefinition = null;
			this.fieldDefinitionControlm1.FieldDefinitionName = null;
			this.fieldDefinitionControlm1.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlm1.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlm1, "fieldDefinitionControlm1");
			this.fieldDefinitionControlm1.ManualSizing = true;
			this.fieldDefinitionControlm1.Name = "fieldDefinitionControlm1";
			this.fieldDefinitionControlm1.ReadOnlyDelegate = null;
			this.fieldDefinitionControlm1.UnitsContextMenu = false;
			this.fieldDefinitionControlm1.UnitWidth = 0;
			// 
			// fieldDefinitionControle2
			// 
			this.fieldDefinitionControle2.ControlWidthPercent = 40;
			this.fieldDefinitionControle2.FieldDefinition = null;
			this.fieldDefinitionControle2.FieldDefinitionName = null;
			this.fieldDefinitionControle2.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControle2.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControle2, "fieldDefinitionControle2");
			this.fieldDefinitionControle2.ManualSizing = true;
			this.fieldDefinitionControle2.Name = "fieldDefinitionControle2";
			this.fieldDefinitionControle2.ReadOnlyDelegate = null;
			this.fieldDefinitionControle2.UnitsContextMenu = false;
			this.fieldDefinitionControle2.UnitWidth = 0;
			// 
			// fieldDefinitionControle1
			// 
			this.fieldDefinitionControle1.ControlWidthPercent = 40;
			this.fieldDefinitionControle1.FieldDefinition = null;
			this.fieldDefinitionControle1.FieldDefinitionName = null;
			this.fieldDefinitionControle1.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControle1.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControle1, "fieldDefinitionControle1");
			this.fieldDefinitionControle1.ManualSizing = true;
			this.fieldDefinitionControle1.Name = "fieldDefinitionControle1";
			this.fieldDefinitionControle1.ReadOnlyDelegate = null;
			this.fieldDefinitionControle1.UnitsContextMenu = false;
			this.fieldDefinitionControle1.UnitWidth = 0;
			// 
			// fieldDefinitionControlc3
			// 
			this.fieldDefinitionControlc3.ControlWidthPercent = 40;
			this.fieldDefinitionControlc3.FieldDefinition = null;
			this.fieldDefinitionControlc3.FieldDefinitionName = null;
			this.fieldDefinitionControlc3.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlc3.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlc3, "fieldDefinitionControlc3");
			this.fieldDefinitionControlc3.ManualSizing = true;
			this.fieldDefinitionControlc3.Name = "fieldDefinitionControlc3";
			this.fieldDefinitionControlc3.ReadOnlyDelegate = null;
			this.fieldDefinitionControlc3.UnitsContextMenu = false;
			this.fieldDefinitionControlc3.UnitWidth = 0;
			// 
			// fieldDefinitionControlc1
			// 
			this.fieldDefinitionControlc1.ControlWidthPercent = 40;
			this.fieldDefinitionControlc1.FieldDefinition = null;
			this.fieldDefinitionControlc1.FieldDefinitionName = null;
			this.fieldDefinitionControlc1.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlc1.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlc1, "fieldDefinitionControlc1");
			this.fieldDefinitionControlc1.ManualSizing = true;
			this.fieldDefinitionControlc1.Name = "fieldDefinitionControlc1";
			this.fieldDefinitionControlc1.ReadOnlyDelegate = null;
			this.fieldDefinitionControlc1.UnitsContextMenu = false;
			this.fieldDefinitionControlc1.UnitWidth = 0;
			// 
			// fieldDefinitionControlc2
			// 
			this.fieldDefinitionControlc2.ControlWidthPercent = 40;
			this.fieldDefinitionControlc2.FieldDefinition = null;
			this.fieldDefinitionControlc2.FieldDefinitionName = null;
			this.fieldDefinitionControlc2.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlc2.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlc2, "fieldDefinitionControlc2");
			this.fieldDefinitionControlc2.ManualSizing = true;
			this.fieldDefinitionControlc2.Name = "fieldDefinitionControlc2";
			this.fieldDefinitionControlc2.ReadOnlyDelegate = null;
			this.fieldDefinitionControlc2.UnitsContextMenu = false;
			this.fieldDefinitionControlc2.UnitWidth = 0;
			// 
			// fieldDefinitionControlCutoffValue
			// 
			this.fieldDefinitionControlCutoffValue.ControlWidthPercent = 40;
			this.fieldDefinitionControlCutoffValue.FieldDefinition = null;
			this.fieldDefinitionControlCutoffValue.FieldDefinitionName = null;
			this.fieldDefinitionControlCutoffValue.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlCutoffValue.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlCutoffValue, "fieldDefinitionControlCutoffValue");
			this.fieldDefinitionControlCutoffValue.ManualSizing = true;
			this.fieldDefinitionControlCutoffValue.Name = "fieldDefinitionControlCutoffValue";
			this.fieldDefinitionControlCutoffValue.ReadOnlyDelegate = null;
			this.fieldDefinitionControlCutoffValue.UnitsContextMenu = false;
			this.fieldDefinitionControlCutoffValue.UnitWidth = 0;
			// 
			// fieldDefinitionControlPopUnitId
			// 
			this.fieldDefinitionControlPopUnitId.ControlWidthPercent = 40;
			this.fieldDefinitionControlPopUnitId.FieldDefinition = null;
			this.fieldDefinitionControlPopUnitId.FieldDefinitionName = null;
			this.fieldDefinitionControlPopUnitId.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPopUnitId.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlPopUnitId, "fieldDefinitionControlPopUnitId");
			this.fieldDefinitionControlPopUnitId.ManualSizing = true;
			this.fieldDefinitionControlPopUnitId.Name = "fieldDefinitionControlPopUnitId";
			this.fieldDefinitionControlPopUnitId.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPopUnitId.UnitsContextMenu = false;
			this.fieldDefinitionControlPopUnitId.UnitWidth = 0;
			// 
			// fieldDefinitionControlFlowUnitId
			// 
			this.fieldDefinitionControlFlowUnitId.ControlWidthPercent = 40;
			this.fieldDefinitionControlFlowUnitId.FieldDefinition = null;
			this.fieldDefinitionControlFlowUnitId.FieldDefinitionName = null;
			this.fieldDefinitionControlFlowUnitId.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlFlowUnitId.LabelWidthPercent = 60;
			resources.ApplyResources(this.fieldDefinitionControlFlowUnitId, "fieldDefinitionControlFlowUnitId");
			this.fieldDefinitionControlFlowUnitId.ManualSizing = true;
			this.fieldDefinitionControlFlowUnitId.Name = "fieldDefinitionControlFlowUnitId";
			this.fieldDefinitionControlFlowUnitId.ReadOnlyDelegate = null;
			this.fieldDefinitionControlFlowUnitId.UnitsContextMenu = false;
			this.fieldDefinitionControlFlowUnitId.UnitWidth = 0;
			// 
			// groupBoxTableBaseLoad
			// 
			this.groupBoxTableBaseLoad.Controls.Add(this.collectionEditorToolbarUserControlTableBaseLoad);
			this.groupBoxTableBaseLoad.Controls.Add(this.collectionFieldDefinitionControlTableBaseLoad);
			resources.ApplyResources(this.groupBoxTableBaseLoad, "groupBoxTableBaseLoad");
			this.groupBoxTableBaseLoad.Name = "groupBoxTableBaseLoad";
			this.groupBoxTableBaseLoad.TabStop = false;
			// 
			// collectionEditorToolbarUserControlTableBaseLoad
			// 
			resources.ApplyResources(this.collectionEditorToolbarUserControlTableBaseLoad, "collectionEditorToolbarUserControlTableBaseLoad");
			this.collectionEditorToolbarUserControlTableBaseLoad.DeleteStatusDelegate = null;
			this.collectionEditorToolbarUserControlTableBaseLoad.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlTableBaseLoad.IsGraphable = false;
			this.collectionEditorToolbarUserControlTableBaseLoad.IsReportable = false;
			this.collectionEditorToolbarUserControlTableBaseLoad.IsTablable = false;
			this.collectionEditorToolbarUserControlTableBaseLoad.Name = "collectionEditorToolbarUserControlTableBaseLoad";
			this.collectionEditorToolbarUserControlTableBaseLoad.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlTableBaseLoad_DeleteClicked);
			// 
			// collectionFieldDefinitionControlTableBaseLoad
			// 
			resources.ApplyResources(this.collectionFieldDefinitionControlTableBaseLoad, "collectionFieldDefinitionControlTableBaseLoad");
			this.collectionFieldDefinitionControlTableBaseLoad.CollectionDomainFieldDefinition = null;
			this.collectionFieldDefinitionControlTableBaseLoad.Name = "collectionFieldDefinitionControlTableBaseLoad";
			this.collectionFieldDefinitionControlTableBaseLoad.NoCollectionDisplayText = "<No Collection>";
			// 
			// groupBoxTablePopulation
			// 
			this.groupBoxTablePopulation.Controls.Add(this.collectionEditorToolbarUserControlContributingPopulation);
			this.groupBoxTablePopulation.Controls.Add(this.collectionFieldDefinitionControlContributingPopulation);
			resources.ApplyResources(this.groupBoxTablePopulation, "groupBoxTablePopulation");
			this.groupBoxTablePopulation.Name = "groupBoxTablePopulation";
			this.groupBoxTablePopulation.TabStop = false;
			// 
			// collectionEditorToolbarUserControlContributingPopulation
			// 
			resources.ApplyResources(this.collectionEditorToolbarUserControlContributingPopulation, "collectionEditorToolbarUserControlContributingPopulation");
			this.collectionEditorToolbarUserControlContributingPopulation.DeleteStatusDelegate = null;
			this.collectionEditorToolbarUserControlContributingPopulation.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarUserControlContributingPopulation.IsGraphable = false;
			this.collectionEditorToolbarUserControlContributingPopulation.IsReportable = false;
			this.collectionEditorToolbarUserControlContributingPopulation.IsTablable = false;
			this.collectionEditorToolbarUserControlContributingPopulation.Name = "collectionEditorToolbarUserControlContributingPopulation";
			this.collectionEditorToolbarUserControlContributingPopulation.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlContributingPopulation_DeleteClicked);
			// 
			// collectionFieldDefinitionControlContributingPopulation
			// 
			resources.ApplyResources(this.collectionFieldDefinitionControlContributingPopulation, "collectionFieldDefinitionControlContributingPopulation");
			this.collectionFieldDefinitionControlContributingPopulation.CollectionDomainFieldDefinition = null;
			this.collectionFieldDefinitionControlContributingPopulation.Name = "collectionFieldDefinitionControlContributingPopulation";
			this.collectionFieldDefinitionControlContributingPopulation.NoCollectionDisplayText = "<No Collection>";
			// 
			// tabPageLibrary
			// 
			this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
			resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
			this.tabPageLibrary.Name = "tabPageLibrary";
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
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
			resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
			this.tabPageNotes.Name = "tabPageNotes";
			// 
			// notesFieldDefinitionControl
			// 
			resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
			this.notesFieldDefinitionControl.FieldDefinition = null;
			this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.extremeFlowFactorManagerListViewControl);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
			// 
			// ExtremeFlowFactorEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExtremeFlowFactorEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.tabControl1.ResumeLayout(false);
			this.tabPageData.ResumeLayout(false);
			this.groupBoxEquation.ResumeLayout(false);
			this.groupBoxEquation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).EndInit();
			this.groupBoxTableBaseLoad.ResumeLayout(false);
			this.groupBoxTablePopulation.ResumeLayout(false);
			this.tabPageLibrary.ResumeLayout(false);
			this.tabPageNotes.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region SyrofenForm Method Overrides

		#region Control Initialization
		/// <summary>
		/// Builds a New drop-down with four items, one per type pair, and each item calls
		/// AddExtremeFlowFactor with its pair.
		/// </summary>
		protected override void InitializeBindings()
		{
			// SyrofenContainerControlModelCode
			ToolStripDropDownMenu toolStripNewExtremeFlowFactorMenu = new ToolStripDropDownMenu();
			ToolStripDropDown newToolStripMenuItems = toolStripNewExtremeFlowFactorMenu;

			ToolStripMenuItem toolStripMenuItemTablePopulation =
				new ToolStripMenuItem(TextManager.Current["InsertTablePopulation"], null,
					new EventHandler(HandleInsertTablePopulation));
			ToolStripMenuItem toolStripMenuItemTableBaseLoad =
				new ToolStripMenuItem(TextManager.Current["InsertTableBaseLoad"], null,
					new EventHandler(HandleInsertTableBaseLoad));
			ToolStripMenuItem toolStripMenuItemEquationPopulation =
				new ToolStripMenuItem(TextManager.Current["InsertEquationPopulation"], null,
					new EventHandler(HandleInsertEquationPopulation));
			ToolStripMenuItem toolStripMenuItemEquationBaseLoad =
				new ToolStripMenuItem(TextManager.Current["InsertEquationBaseLoad"], null,
					new EventHandler(HandleInsertEquationBaseLoad));
			
			// The order of these adds sets the menu order: table population, table base load,
			// equation population, equation base load.
			newToolStripMenuItems.Items.Add(toolStripMenuItemTablePopulation);
			newToolStripMenuItems.Items.Add(toolStripMenuItemTableBaseLoad);
			newToolStripMenuItems.Items.Add(toolStripMenuItemEquationPopulation);
			newToolStripMenuItems.Items.Add(toolStripMenuItemEquationBaseLoad);

			// Hands the menu to the list view together with the list view control model that the
			// rest of the form reads its position from.
			extremeFlowFactorManagerListViewControl.LoadUserControl( ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorListViewControlModel,
				newToolStripMenuItems );
                
			// ListViewContolCode
			listViewControlLibrary.ListViewModel = ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorListViewControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
			
			// Must follow the ListViewModel assignment above, since binding uses whatever model is
			// set at the time.
			listViewControlLibrary.BindToListViewModel();

			// NotesControlCode
			notesFieldDefinitionControl.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("Notes");

			#region Collection Editor Bindings
			// The field's Value is cast to ITableEditorModel for the toolbar, so the grid and its
			// toolbar share one table model; either cast throws InvalidCastException if the field
			// holds another type.
			CollectionDomainFieldDefinition popTable =
				(CollectionDomainFieldDefinition)ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.FieldDefinitionNamed(ExtremeFlowFactorEditorModelBase.EffPopulationTable);
			collectionFieldDefinitionControlContributingPopulation.CollectionDomainFieldDefinition = popTable;

			collectionEditorToolbarUserControlContributingPopulation.LoadToolbar((ITableEditorModel)popTable.Value);

			// Same pairing of grid and toolbar for the base load table.
			CollectionDomainFieldDefinition loadTable = 
				(CollectionDomainFieldDefinition)ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.FieldDefinitionNamed(ExtremeFlowFactorEditorModelBase.EffBaseLoadTable);
			collectionFieldDefinitionControlTableBaseLoad.CollectionDomainFieldDefinition = loadTable;
			collectionEditorToolbarUserControlTableBaseLoad.LoadToolbar((ITableEditorModel)loadTable.Value);

			#endregion

			#region Equation Field Definition Bindings
		
			// Field names are looked up by string and must match the editor model's field names
			// exactly.
			fieldDefinitionControlPopUnitId.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("ExtremeFlowFactor_PopUnitID");

			fieldDefinitionControlFlowUnitId.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("ExtremeFlowFactor_FlowUnitID");

			fieldDefinitionControlCutoffValue.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("ExtremeFlowFactor_CutOffValue");
		                
			// The seven coefficient controls all sit in groupBoxEquation and are refreshed
			// together whenever that box is visible.
			fieldDefinitionControlc1.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffEquationType_EffC1");

			fieldDefinitionControlc2.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffEquationType_EffC2");

			fieldDefinitionControlc3.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffEquationType_EffC3");

			fieldDefinitionControle1.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffEquationType_EffE1");
		                
			fieldDefinitionControle2.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffEquationType_EffE2");

			fieldDefinitionControlm1.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffEquationType_EffM1");

			fieldDefinitionControlm2.FieldDefinition =
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffEquationType_EffM2");
			#endregion
		
			// After help is set up, DisplayControl runs for the current position so the correct
			// group box is showing before any refresh depends on visibility.
			InitializeHelpEx( this, FormModel.HelpId );

			// Make sure the controls for the current data are visible
            DisplayControl( ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.Position );
		}
		/// <summary>
		/// Kept empty because every control event is wired in InitializeComponent.
		/// </summary>
		protected override void InitializeEvents()
        {
		}
		/// <summary>
		/// Texts come from TextManager keyed by control name; the data tab adds the suffix
		/// "ExtremeFlowFactor" to its key.
		/// </summary>
		protected override void InitializeText()
		{
			Text = TextManager.Current[Name];
			
			tabPageData.Text = TextManager.Current[tabPageData.Name + "ExtremeFlowFactor"];
			tabPageLibrary.Text = TextManager.Current[tabPageLibrary.Name];
		}
		protected override void InitializeVisually()
		{
			// The icon is fetched from GraphicResourceManager under the key "extremeflows" and
			// cast to Icon.
			Icon = (Icon)GraphicResourceManager.Current["extremeflows"];
		}

		/// <summary>
		/// Returns at once while a synchronization is running. Notes are always refreshed, but the
		/// grids and equation fields are refreshed according to visibility, so DisplayControl must
		/// run first, as every handler here does. Example: for an equation element with base load
		/// source, FlowUnitId plus the cutoff and the seven coefficients are refreshed, and
		/// PopUnitId is skipped.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
            if (!ShouldRefresh) return;
                        
			notesFieldDefinitionControl.RefreshControls();
        
			// Each table grid is refreshed only when its own table group is visible.
			if (groupBoxTablePopulation.Visible)
			{
				collectionFieldDefinitionControlContributingPopulation.ForceRefreshBindings();
			}
			if (groupBoxTableBaseLoad.Visible)
			{
				collectionFieldDefinitionControlTableBaseLoad.ForceRefreshBindings();
			}
				
			if (groupBoxEquation.Visible)
			{
				// DisplayControl shows only one of the two unit controls for an equation element,
				// so only that one is refreshed.
				if (fieldDefinitionControlFlowUnitId.Visible)
				{
					fieldDefinitionControlFlowUnitId.RefreshControls();
				}
				if (fieldDefinitionControlPopUnitId.Visible)
				{
					fieldDefinitionControlPopUnitId.RefreshControls();
				}
				fieldDefinitionControlCutoffValue.RefreshControls();
				fieldDefinitionControlc1.RefreshControls();
				fieldDefinitionControlc2.RefreshControls();
				fieldDefinitionControlc3.RefreshControls();
				fieldDefinitionControle1.RefreshControls();
				fieldDefinitionControle2.RefreshControls();
				fieldDefinitionControlm1.RefreshControls();
				fieldDefinitionControlm2.RefreshControls();
			}

		}

		/// <summary>
		/// Has no body, so Dispose gains nothing from calling it.
		/// </summary>
		protected override void DisposeEvents()
		{
		}

		/// <summary>
		/// Order matters: pending edits are committed to the editor model and the population grid
		/// gets HandleLeave before Ok is called on the form model, and only then does the base
		/// closing logic run.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
            // Select the ListView Control First
			extremeFlowFactorManagerListViewControl.Select();

			ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.Commit();
			collectionFieldDefinitionControlContributingPopulation.HandleLeave();
			ExtremeFlowFactorEditorFormModel.Ok();
			
			base.SyrofenForm_Closing(sender, e);
		}

		#endregion

		#region User Event Handling
		/// <summary>
		/// Casts FormModel on every read; it returns null when FormModel is null and throws
		/// InvalidCastException when FormModel is another model type.
		/// </summary>
		private ExtremeFlowFactorEditorFormModel ExtremeFlowFactorEditorFormModel
		{
			get
			{
				return (ExtremeFlowFactorEditorFormModel)FormModel;
			}
		}

		private bool IsAdding
		{
			get
			{
				return m_boolIsAdding;
			}
			set
			{
				m_boolIsAdding = value;
			}
		}

		private bool ShouldRefresh
		{
			get
			{
				return m_boolShouldRefresh;
			}
			set
			{
				m_boolShouldRefresh = value;
			}
		}

		/// <summary>
		/// The type pair is stored on the editor model before AddNew is called, and the position
		/// AddNew returns is used to show the matching group box.
		/// </summary>
		private void AddExtremeFlowFactor(EffDataTypeEnum atypeEff, EffSourceDataTypeEnum atypeSource)
		{
			ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.NewEffDataType = atypeEff;
			ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.NewSourceDataType = atypeSource;
			int intPosition = ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.AddNew();
			DisplayControl(intPosition);
		}

		/// <summary>
		/// All three group boxes are hidden first, so at most one is visible afterwards. A negative
		/// position means there is no element, and everything stays hidden. Otherwise the type
		/// values are read from the editor model's current binding fields; the position argument
		/// only decides the empty case. Example: table type with base load source shows
		/// groupBoxTableBaseLoad alone, while equation type with contributing population shows
		/// groupBoxEquation with PopUnitId visible, FlowUnitId hidden and the population picture.
		/// </summary>
		private void DisplayControl(int aintPosition)
		{
            groupBoxEquation.Visible = false;
            groupBoxTableBaseLoad.Visible = false;
            groupBoxTablePopulation.Visible = false;

			if (aintPosition < 0)
			{
                // no data
				return;
			}

			// Get the two type fields for the current element.
			IBindingFieldDefinition sdtTypeField = 
                ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("EffDataType");
			IBindingFieldDefinition ssdtTypeField = 
                ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.BindingFieldDefinitionNamed("SourceDataType");
            // Unboxing casts: a null Value or a Value of another type throws here.
            EffDataTypeEnum sdtType = (EffDataTypeEnum)sdtTypeField.Value;
            EffSourceDataTypeEnum ssdtType = (EffSourceDataTypeEnum)ssdtTypeField.Value;

            if (sdtType == EffDataTypeEnum.EffEquationType)
            {
                groupBoxEquation.Visible = true;

                // A source type other than these two leaves the unit controls and picture as an
                // earlier call left them.
                switch (ssdtType)
                {
                    case EffSourceDataTypeEnum.BaseLoad:
                        fieldDefinitionControlPopUnitId.Visible = false;
                        fieldDefinitionControlFlowUnitId.Visible = true;
                        pictureBoxEquation.Image = (Image)GraphicResourceManager.Current["EFFBaseLoad"];
                        break;

                    case EffSourceDataTypeEnum.ContributingPopulation:
                        fieldDefinitionControlFlowUnitId.Visible = false;
                        fieldDefinitionControlPopUnitId.Visible = true;
                        pictureBoxEquation.Image = (Image)GraphicResourceManager.Current["EFFPopulation"];
                        break;
                }
            }
            else if (sdtType == EffDataTypeEnum.EffTableType)
            {
                // For tables the equation box stays hidden and exactly one grid box is shown for
                // the two known source types.
                switch (ssdtType)
                {
                    case EffSourceDataTypeEnum.BaseLoad:
                        groupBoxTableBaseLoad.Visible = true;
                        break;

                    case EffSourceDataTypeEnum.ContributingPopulation:
                        groupBoxTablePopulation.Visible = true;
                        break;
                }
            }
		}

		/// <summary>
		/// After the base load runs, the editor model's position is set from SelectedElementId, the
		/// ID that PositionChanged records, so the form opens on the element that was selected.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.SyrofenForm_Load(sender, e);
			
			// Sets the position to the selected object on listview
			ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.Position = 
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.InitializePositionFromID(ExtremeFlowFactorEditorFormModel.SelectedElementId);
		}

		/// <summary>
		/// Each of the four insert handlers maps one menu item to its data type and source type
		/// pair.
		/// </summary>
		private void HandleInsertTablePopulation(object aobject, EventArgs e)
		{
			AddExtremeFlowFactor(EffDataTypeEnum.EffTableType, EffSourceDataTypeEnum.ContributingPopulation);
		}
		
		private void HandleInsertTableBaseLoad(object aobject, EventArgs e)
		{
			AddExtremeFlowFactor(EffDataTypeEnum.EffTableType, EffSourceDataTypeEnum.BaseLoad);
		}

		private void HandleInsertEquationPopulation(object aobject, EventArgs e)
		{
			AddExtremeFlowFactor(EffDataTypeEnum.EffEquationType, EffSourceDataTypeEnum.ContributingPopulation);
		}
		
		private void HandleInsertEquationBaseLoad(object aobject, EventArgs e)
		{
			AddExtremeFlowFactor(EffDataTypeEnum.EffEquationType, EffSourceDataTypeEnum.BaseLoad);
		}
		
		/// <summary>
		/// Editing the selected element may change displayed values, so all bound controls are
		/// refreshed.
		/// </summary>
		private void extremeFlowFactorManagerListViewControl_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			RefreshBoundControls( this, EventArgs.Empty );
		}

		/// <summary>
		/// Clearing the flag makes RefreshBoundControls return at once until
		/// SynchronizationExecuted sets it again.
		/// </summary>
		private void extremeFlowFactorManagerListViewControl_SynchronizationStarted(object sender, EventArgs e)
		{
			ShouldRefresh = false;
		}

		/// <summary>
		/// The sort and filter run while the animation is shown, and the finally block stops the
		/// animation even if ApplySortFilter throws. The flag is restored before DisplayControl and
		/// the refresh; otherwise the refresh would return without doing anything. The position is
		/// read after the sort, because the sort may move the current element.
		/// </summary>
		private void extremeFlowFactorManagerListViewControl_SynchronizationExecuted(object sender, EventArgs e)
		{
			AnimationFormManager.Current.StartAnimation(TextManager.Current["ApplyingSort"], this);
			try
			{
				ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorListViewControlModel.ExtremeFlowFactorElementEditorModel.ApplySortFilter();
			}
			finally
			{
				AnimationFormManager.Current.StopAnimation();
			}
			ShouldRefresh = true;
			DisplayControl(ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorListViewControlModel.ListViewEditorModel.Position);
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Pending edits are committed whenever the list view toolbar is clicked.
		/// </summary>
		private void extremeFlowFactorManagerListViewControl_ToolbarClicked(object sender, EventArgs e)
		{
			ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.Commit();
		}

		/// <summary>
		/// Pending edits are committed the same way when the report button is clicked.
		/// </summary>
		private void extremeFlowFactorManagerListViewControl_ReportClicked(object sender, EventArgs e)
		{
			ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.Commit();
		}

		/// <summary>
		/// The matching box is shown before the refresh, since the refresh depends on visibility.
		/// The new element's ID is then stored so a later load can restore this selection.
		/// </summary>
		private void ListViewControl_PositionChanged(object aobject, PositionEventArgs apea)
		{
			DisplayControl(apea.Position);
			RefreshBoundControls(this, EventArgs.Empty);
			ExtremeFlowFactorEditorFormModel.SelectedElementId = ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorEditorModel.ElementId;
		}
		
		private void ExtremeFlowFactorEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only additions run DisplayControl again, because a new element may be of a different
		/// kind than the one shown before; every kind of change triggers a refresh.
		/// </summary>
		private void ExtremeFlowFactorEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			//Item added.
			if (e.ItemChangeType == ItemChangeType.ItemsAdded)
			{
				DisplayControl( ExtremeFlowFactorEditorFormModel.ExtremeFlowFactorListViewControlModel.ListViewEditorModel.Position );
			}

			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Deletes the rows selected in the population grid.
		/// </summary>
		private void collectionEditorToolbarUserControlContributingPopulation_DeleteClicked(object sender, EventArgs e)
		{
            collectionFieldDefinitionControlContributingPopulation.FlexGridControl.DeleteSelectedItems();
		}

		/// <summary>
		/// Deletes the rows selected in the base load grid.
		/// </summary>
		private void collectionEditorToolbarUserControlTableBaseLoad_DeleteClicked(object sender, EventArgs e)
		{
            collectionFieldDefinitionControlTableBaseLoad.FlexGridControl.DeleteSelectedItems();
		}

		/// <summary>
		/// Opens the help topic for the form's HelpId, as a topic-only window.
		/// </summary>
		private void extremeFlowFactorManagerListViewControl_HelpClicked( object sender, EventArgs e )
		{
			HtmlHelp.ShowHelp( this, HtmlHelp.HelpWindowType.TopicOnly, FormModel.HelpId );
		}
		#endregion

        #endregion

	}
}
