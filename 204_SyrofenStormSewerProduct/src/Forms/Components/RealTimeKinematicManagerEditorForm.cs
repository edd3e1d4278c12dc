/*
 * Provides a fixed-size dialog for editing sets of nine numeric values, R, T and K in each of
 * three groups (rapid inflow, moderate infiltration and slow infiltration), shown beside a list
 * view of the sets. The list view and the nine field controls share one editor model, reached
 * through the form model. InitializeBindings binds each field control to a named field definition
 * and hooks its ValueSet event, and InitializeEvents hooks the model's format, position and items
 * events. The model events refresh all nine controls and then run ValidateInput, as each ValueSet
 * event does; ValidateInput commits the model and shows the first validation error in the status
 * bar. On load the model is positioned on the form model's selected element, each position change
 * writes the current element back, and closing commits once more.
 */
namespace Syrofen.StormSewerProduct.Forms.Components
{
    using Framework.Adapting;
    using Framework.Application;
    using Framework.Support;
    using Framework.Windows.Forms.Components;
    using Framework.Windows.Forms.Forms;
    using Application.Components;
    using EditorModel.Components.SWMM;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Support.Library;

    public class RealTimeKinematicManagerEditorForm : SyrofenForm
    {
        private SupportElementListViewControl realtimekinematicElementManagerListViewControl;
        private FieldDefinitionControl fieldDefinitionControlModInfiltrationK;
        private FieldDefinitionControl fieldDefinitionControlModInfiltrationT;
        private FieldDefinitionControl fieldDefinitionControlModInfiltrationR;
        private FieldDefinitionControl fieldDefinitionControlSlowInfiltrationK;
        private FieldDefinitionControl fieldDefinitionControlSlowInfiltrationT;
        private FieldDefinitionControl fieldDefinitionControlSlowInfiltrationR;
        private FieldDefinitionControl fieldDefinitionControlRapidInflowT;
        private FieldDefinitionControl fieldDefinitionControlRapidInflowK;
        private FieldDefinitionControl fieldDefinitionControlRapidInflowR;
        private ErrorProvider errorProvider;
        /// <summary>
        /// Holds the error text from the current ValidateInput run. Empty means no check has
        /// reported an error yet; once it is non-empty, each later check in that run is skipped.
        /// </summary>
        private string aerrorString = string.Empty;
        private GroupBox groupBoxRapidInflow;
        private GroupBox groupBoxModerateInfiltration;
        private GroupBox groupBoxSlowInfiltration;
        /// <summary>
        /// Combined zero-value warning built at the end of ValidateInput, and reset to empty at the
        /// start of each run.
        /// </summary>
        private string awarningString = string.Empty;
        private StatusBar statusBarErrorProvider;
        private StatusBarPanel statusBarPanelError;
        /// <summary>
        /// Container that owns the error provider, so disposing it in Dispose also releases that
        /// component.
        /// </summary>
        private IContainer components;
        public RealTimeKinematicManagerEditorForm(SyrofenFormModel aformModelSyrofen)
        : base(aformModelSyrofen)
        {
            InitializeComponent();
            // The icon comes from the shared graphic resources under the key rtktable and is cast
            // to Icon, so a resource of another type under that key would throw
            // InvalidCastException here.
            this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rtktable"];
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, and the base call always
            // runs last.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the list view, three group boxes holding three field controls each, the error
        /// provider and a one-panel status bar, and takes their positions, sizes and texts from the
        /// form's resources. Each field control starts with a null FieldDefinition, which
        /// InitializeBindings replaces. Layout stays suspended during setup and resumes at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.StormSewerProduct.Forms.Components.RealTimeKinematicManagerEditorForm));
            this.realtimekinematicElementManagerListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.groupBoxRapidInflow = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlRapidInflowT = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRapidInflowK = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRapidInflowR = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxModerateInfiltration = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlModInfiltrationK = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlModInfiltrationT = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlModInfiltrationR = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxSlowInfiltration = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlSlowInfiltrationK = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSlowInfiltrationT = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSlowInfiltrationR = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.statusBarErrorProvider = new System.Windows.Forms.StatusBar();
            this.statusBarPanelError = new System.Windows.Forms.StatusBarPanel();
            this.groupBoxRapidInflow.SuspendLayout();
            this.groupBoxModerateInfiltration.SuspendLayout();
            this.groupBoxSlowInfiltration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelError)).BeginInit();
            this.SuspendLayout();
            // 
            // realtimekinematicElementManagerListViewControl
            // 
            this.realtimekinematicElementManagerListViewControl.CanEditDelegate = null;
            this.realtimekinematicElementManagerListViewControl.ClearContextMenu = true;
            this.realtimekinematicElementManagerListViewControl.SyrofenContainerControlModel = null;
            this.realtimekinematicElementManagerListViewControl.IncludeEditContextMenuItem = true;
            this.realtimekinematicElementManagerListViewControl.IsDuplicable = true;
            this.realtimekinematicElementManagerListViewControl.IsEditable = false;
            this.realtimekinematicElementManagerListViewControl.IsGraphable = false;
            this.realtimekinematicElementManagerListViewControl.IsReportable = true;
            this.realtimekinematicElementManagerListViewControl.IsSynchronizableObject = false;
            resources.ApplyResources(this.realtimekinematicElementManagerListViewControl, "realtimekinematicElementManagerListViewControl");
            this.realtimekinematicElementManagerListViewControl.Name = "realtimekinematicElementManagerListViewControl";
            this.realtimekinematicElementManagerListViewControl.SupportsBatchLibraryImport = false;
            this.realtimekinematicElementManagerListViewControl.SupportsComputations = false;
            this.realtimekinematicElementManagerListViewControl.SupportsHelpButton = true;
            this.realtimekinematicElementManagerListViewControl.SupportsImport = false;
            this.realtimekinematicElementManagerListViewControl.HelpClicked += new System.EventHandler(this.ListViewControl_HelpClicked);
            // 
            // groupBoxRapidInflow
            // 
            this.groupBoxRapidInflow.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxRapidInflow.Controls.Add(this.fieldDefinitionControlRapidInflowT);
            this.groupBoxRapidInflow.Controls.Add(this.fieldDefinitionControlRapidInflowK);
            this.groupBoxRapidInflow.Controls.Add(this.fieldDefinitionControlRapidInflowR);
            resources.ApplyResources(this.groupBoxRapidInflow, "groupBoxRapidInflow");
            this.groupBoxRapidInflow.Name = "groupBoxRapidInflow";
            this.groupBoxRapidInflow.TabStop = false;
            // 
            // fieldDefinitionControlRapidInflowT
            // 
            this.fieldDefinitionControlRapidInflowT.FieldDefinition = null;
            this.fieldDefinitionControlRapidInflowT.FieldDefinitionName = null;
            this.fieldDefinitionControlRapidInflowT.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlRapidInflowT, "fieldDefinitionControlRapidInflowT");
            this.fieldDefinitionControlRapidInflowT.Name = "fieldDefinitionControlRapidInflowT";
            this.fieldDefinitionControlRapidInflowT.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRapidInflowT.StandardCheckBox = false;
            this.fieldDefinitionControlRapidInflowT.SupportsTooltips = false;
            this.fieldDefinitionControlRapidInflowT.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRapidInflowT.UseDropdownButton = false;
            this.fieldDefinitionControlRapidInflowT.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlRapidInflowK
            // 
            this.fieldDefinitionControlRapidInflowK.FieldDefinition = null;
            this.fieldDefinitionControlRapidInflowK.FieldDefinitionName = null;
            this.fieldDefinitionControlRapidInflowK.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlRapidInflowK, "fieldDefinitionControlRapidInflowK");
            this.fieldDefinitionControlRapidInflowK.Name = "fieldDefinitionControlRapidInflowK";
            this.fieldDefinitionControlRapidInflowK.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRapidInflowK.StandardCheckBox = false;
            this.fieldDefinitionControlRapidInflowK.SupportsTooltips = false;
            this.fieldDefinitionControlRapidInflowK.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRapidInflowK.UseDropdownButton = false;
            this.fieldDefinitionControlRapidInflowK.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlRapidInflowR
            // 
            this.fieldDefinitionControlRapidInflowR.FieldDefinition = null;
            this.fieldDefinitionControlRapidInflowR.FieldDefinitionName = null;
            this.fieldDefinitionControlRapidInflowR.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlRapidInflowR, "fieldDefinitionControlRapidInflowR");
            this.fieldDefinitionControlRapidInflowR.Name = "fieldDefinitionControlRapidInflowR";
            this.fieldDefinitionControlRapidInflowR.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRapidInflowR.StandardCheckBox = false;
            this.fieldDefinitionControlRapidInflowR.SupportsTooltips = false;
            this.fieldDefinitionControlRapidInflowR.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRapidInflowR.UseDropdownButton = false;
            this.fieldDefinitionControlRapidInflowR.UseExtraEditButton2 = false;
            //
            // groupBoxModerateInfiltration
            //
            this.groupBoxModerateInfiltration.Controls.Add(this.fieldDefinitionControlModInfiltrationK);
            this.groupBoxModerateInfiltration.Controls.Add(this.fieldDefinitionControlModInfiltrationT);
            this.groupBoxModerateInfiltration.Controls.Add(this.fieldDefinitionControlModInfiltrationR);
            resources.ApplyResources(this.groupBoxModerateInfiltration, "groupBoxModerateInfiltration");
            this.groupBoxModerateInfiltration.Name = "groupBoxModerateInfiltration";
            this.groupBoxModerateInfiltration.TabStop = false;
            // 
            // fieldDefinitionControlModInfiltrationK
            // 
            this.fieldDefinitionControlModInfiltrationK.FieldDefinition = null;
            this.fieldDefinitionControlModInfiltrationK.FieldDefinitionName = null;
            this.fieldDefinitionControlModInfiltrationK.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlModInfiltrationK, "fieldDefinitionControlModInfiltrationK");
            this.fieldDefinitionControlModInfiltrationK.Name = "fieldDefinitionControlModInfiltrationK";
            this.fieldDefinitionControlModInfiltrationK.ReadOnlyDelegate = null;
            this.fieldDefinitionControlModInfiltrationK.StandardCheckBox = false;
            this.fieldDefinitionControlModInfiltrationK.SupportsTooltips = false;
            this.fieldDefinitionControlModInfiltrationK.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlModInfiltrationK.UseDropdownButton = false;
            this.fieldDefinitionControlModInfiltrationK.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlModInfiltrationT
            // 
            this.fieldDefinitionControlModInfiltrationT.FieldDefinition = null;
            this.fieldDefinitionControlModInfiltrationT.FieldDefinitionName = null;
            this.fieldDefinitionControlModInfiltrationT.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlModInfiltrationT, "fieldDefinitionControlModInfiltrationT");
            this.fieldDefinitionControlModInfiltrationT.Name = "fieldDefinitionControlModInfiltrationT";
            this.fieldDefinitionControlModInfiltrationT.ReadOnlyDelegate = null;
            this.fieldDefinitionControlModInfiltrationT.StandardCheckBox = false;
            this.fieldDefinitionControlModInfiltrationT.SupportsTooltips = false;
            this.fieldDefinitionControlModInfiltrationT.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlModInfiltrationT.UseDropdownButton = false;
            this.fieldDefinitionControlModInfiltrationT.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlModInfiltrationR
            // 
            this.fieldDefinitionControlModInfiltrationR.FieldDefinition = null;
            this.fieldDefinitionControlModInfiltrationR.FieldDefinitionName = null;
            this.fieldDefinitionControlModInfiltrationR.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlModInfiltrationR, "fieldDefinitionControlModInfiltrationR");
            this.fieldDefinitionControlModInfiltrationR.Name = "fieldDefinitionControlModInfiltrationR";
            this.fieldDefinitionControlModInfiltrationR.ReadOnlyDelegate = null;
            this.fieldDefinitionControlModInfiltrationR.StandardCheckBox = false;
            this.fieldDefinitionControlModInfiltrationR.SupportsTooltips = false;
            this.fieldDefinitionControlModInfiltrationR.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlModInfiltrationR.UseDropdownButton = false;
            this.fieldDefinitionControlModInfiltrationR.UseExtraEditButton2 = false;
            //
            // groupBoxSlowInfiltration
            //
            this.groupBoxSlowInfiltration.Controls.Add(this.fieldDefinitionControlSlowInfiltrationK);
            this.groupBoxSlowInfiltration.Controls.Add(this.fieldDefinitionControlSlowInfiltrationT);
            this.groupBoxSlowInfiltration.Controls.Add(this.fieldDefinitionControlSlowInfiltrationR);
            resources.ApplyResources(this.groupBoxSlowInfiltration, "groupBoxSlowInfiltration");
            this.groupBoxSlowInfiltration.Name = "groupBoxSlowInfiltration";
            this.groupBoxSlowInfiltration.TabStop = false;
            // 
            // fieldDefinitionControlSlowInfiltrationK
            // 
            this.fieldDefinitionControlSlowInfiltrationK.FieldDefinition = null;
            this.fieldDefinitionControlSlowInfiltrationK.FieldDefinitionName = null;
            this.fieldDefinitionControlSlowInfiltrationK.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSlowInfiltrationK, "fieldDefinitionControlSlowInfiltrationK");
            this.fieldDefinitionControlSlowInfiltrationK.Name = "fieldDefinitionControlSlowInfiltrationK";
            this.fieldDefinitionControlSlowInfiltrationK.ReadOnlyDelegate = null;
            this.fieldDefinitionControlSlowInfiltrationK.StandardCheckBox = false;
            this.fieldDefinitionControlSlowInfiltrationK.SupportsTooltips = false;
            this.fieldDefinitionControlSlowInfiltrationK.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSlowInfiltrationK.UseDropdownButton = false;
            this.fieldDefinitionControlSlowInfiltrationK.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlSlowInfiltrationT
            // 
            this.fieldDefinitionControlSlowInfiltrationT.FieldDefinition = null;
            this.fieldDefinitionControlSlowInfiltrationT.FieldDefinitionName = null;
            this.fieldDefinitionControlSlowInfiltrationT.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSlowInfiltrationT, "fieldDefinitionControlSlowInfiltrationT");
            this.fieldDefinitionControlSlowInfiltrationT.Name = "fieldDefinitionControlSlowInfiltrationT";
            this.fieldDefinitionControlSlowInfiltrationT.ReadOnlyDelegate = null;
            this.fieldDefinitionControlSlowInfiltrationT.StandardCheckBox = false;
            this.fieldDefinitionControlSlowInfiltrationT.SupportsTooltips = false;
            this.fieldDefinitionControlSlowInfiltrationT.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSlowInfiltrationT.UseDropdownButton = false;
            this.fieldDefinitionControlSlowInfiltrationT.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlSlowInfiltrationR
            // 
            this.fieldDefinitionControlSlowInfiltrationR.FieldDefinition = null;
            this.fieldDefinitionControlSlowInfiltrationR.FieldDefinitionName = null;
            this.fieldDefinitionControlSlowInfiltrationR.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSlowInfiltrationR, "fieldDefinitionControlSlowInfiltrationR");
            this.fieldDefinitionControlSlowInfiltrationR.Name = "fieldDefinitionControlSlowInfiltrationR";
            this.fieldDefinitionControlSlowInfiltrationR.ReadOnlyDelegate = null;
            this.fieldDefinitionControlSlowInfiltrationR.StandardCheckBox = false;
            this.fieldDefinitionControlSlowInfiltrationR.SupportsTooltips = false;
            this.fieldDefinitionControlSlowInfiltrationR.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSlowInfiltrationR.UseDropdownButton = false;
            this.fieldDefinitionControlSlowInfiltrationR.UseExtraEditButton2 = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // statusBarErrorProvider
            // 
            resources.ApplyResources(this.statusBarErrorProvider, "statusBarErrorProvider");
            this.statusBarErrorProvider.Name = "statusBarErrorProvider";
            this.statusBarErrorProvider.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelError});
            this.statusBarErrorProvider.ShowPanels = true;
            this.statusBarErrorProvider.SizingGrip = false;
            // 
            // statusBarPanelError
            // 
            this.statusBarPanelError.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelError, "statusBarPanelError");
            // 
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.statusBarErrorProvider);
            this.Controls.Add(this.realtimekinematicElementManagerListViewControl);
            this.Controls.Add(this.groupBoxModerateInfiltration);
            this.Controls.Add(this.groupBoxSlowInfiltration);
            this.Controls.Add(this.groupBoxRapidInflow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RealTimeKinematicManagerEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Tag = "realtimekinematicElementManagerListViewControl";

            this.groupBoxRapidInflow.ResumeLayout(false);
            this.groupBoxModerateInfiltration.ResumeLayout(false);
            this.groupBoxSlowInfiltration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelError)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Loads the list view with its control model, then binds the nine field controls to field
        /// definitions looked up by name from the editor model. Each FieldDefinition must be
        /// assigned before its ValueSet subscription, because the subscription goes through that
        /// property and would fail on the null left by InitializeComponent.
        /// </summary>
        protected override void InitializeBindings()
        {
            // This is the same topic id that ListViewControl_HelpClicked opens.
            InitializeHelpEx(this, "40032");
            this.realtimekinematicElementManagerListViewControl.LoadUserControl(this.RealTimeKinematicControlModel);

            #region InitializeBindings
            this.fieldDefinitionControlRapidInflowR.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_RapidInflowR");
            this.fieldDefinitionControlRapidInflowT.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_RapidInflowT");
            this.fieldDefinitionControlRapidInflowK.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_RapidInflowK");
            this.fieldDefinitionControlModInfiltrationR.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_ModInfiltrationR");
            this.fieldDefinitionControlModInfiltrationT.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_ModInfiltrationT");
            this.fieldDefinitionControlModInfiltrationK.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_ModInfiltrationK");
            this.fieldDefinitionControlSlowInfiltrationR.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_SlowInfiltrationR");
            this.fieldDefinitionControlSlowInfiltrationT.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_SlowInfiltrationT");
            this.fieldDefinitionControlSlowInfiltrationK.FieldDefinition = RealTimeKinematicEditorModel.BindingFieldDefinitionNamed("RTKSet_SlowInfiltrationK");

            // Any change to one of the nine values triggers validation. Only the slow K handler
            // also corrects the input text first.
            this.fieldDefinitionControlRapidInflowR.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlRapidInflowR_ValueSet);
            this.fieldDefinitionControlRapidInflowT.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlRapidInflowT_ValueSet);
            this.fieldDefinitionControlRapidInflowK.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlRapidInflowK_ValueSet);
            this.fieldDefinitionControlModInfiltrationR.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlModInfiltrationR_ValueSet);
            this.fieldDefinitionControlModInfiltrationT.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlModInfiltrationT_ValueSet);
            this.fieldDefinitionControlModInfiltrationK.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlModInfiltrationK_ValueSet);
            this.fieldDefinitionControlSlowInfiltrationR.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlSlowInfiltrationR_ValueSet);
            this.fieldDefinitionControlSlowInfiltrationT.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlSlowInfiltrationT_ValueSet);
            this.fieldDefinitionControlSlowInfiltrationK.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlSlowInfiltrationK_ValueSet);
            #endregion
        }

        protected override void InitializeEvents()
        {
            // A change of format, current position or item list refreshes the bound controls and
            // revalidates.
            RealTimeKinematicEditorModel.FormatChanged += new FormatChangeHandler(RealTimeKinematicEditorModel_FormatChanged);
            RealTimeKinematicEditorModel.PositionChanged += new PositionChangeHandler(RealTimeKinematicEditorModel_PositionChanged);
            RealTimeKinematicEditorModel.ItemsChanged += new ItemsChangedEventHandler(RealTimeKinematicEditorModel_ItemsChanged);
        }

        protected override void InitializeText()
        {
            this.Text = Syrofen.Support.Support.TextManager.Current[this.Name];
            this.groupBoxRapidInflow.Text = Syrofen.Support.Support.TextManager.Current[@"hmfs.RTKRapidInflow"];
            this.groupBoxModerateInfiltration.Text = Syrofen.Support.Support.TextManager.Current[@"hmfs.RTKModerateInfiltration"];
            this.groupBoxSlowInfiltration.Text = Syrofen.Support.Support.TextManager.Current[@"hmfs.RTKSlowInfiltration"];
        }

        protected override void DisposeEvents()
        {
            // A newly created delegate removes the one added in InitializeEvents, because C#
            // delegates compare equal when their target and method match.
            RealTimeKinematicEditorModel.FormatChanged -= new FormatChangeHandler(RealTimeKinematicEditorModel_FormatChanged);
            RealTimeKinematicEditorModel.PositionChanged -= new PositionChangeHandler(RealTimeKinematicEditorModel_PositionChanged);
            RealTimeKinematicEditorModel.ItemsChanged -= new ItemsChangedEventHandler(RealTimeKinematicEditorModel_ItemsChanged);

            // The ValueSet handlers attached in InitializeBindings live on the field definitions,
            // which outlast this form, so they are removed here as well.
            this.fieldDefinitionControlRapidInflowR.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlRapidInflowR_ValueSet);
            this.fieldDefinitionControlRapidInflowT.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlRapidInflowT_ValueSet);
            this.fieldDefinitionControlRapidInflowK.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlRapidInflowK_ValueSet);
            this.fieldDefinitionControlModInfiltrationR.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlModInfiltrationR_ValueSet);
            this.fieldDefinitionControlModInfiltrationT.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlModInfiltrationT_ValueSet);
            this.fieldDefinitionControlModInfiltrationK.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlModInfiltrationK_ValueSet);
            this.fieldDefinitionControlSlowInfiltrationR.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlSlowInfiltrationR_ValueSet);
            this.fieldDefinitionControlSlowInfiltrationT.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlSlowInfiltrationT_ValueSet);
            this.fieldDefinitionControlSlowInfiltrationK.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlSlowInfiltrationK_ValueSet);
            base.DisposeEvents();
        }

        /// <summary>
        /// Called from each model event handler so the nine controls show the values of the element
        /// now current in the editor model.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            this.fieldDefinitionControlRapidInflowR.RefreshControls();
            this.fieldDefinitionControlRapidInflowT.RefreshControls();
            this.fieldDefinitionControlRapidInflowK.RefreshControls();
            this.fieldDefinitionControlModInfiltrationR.RefreshControls();
            this.fieldDefinitionControlModInfiltrationT.RefreshControls();
            this.fieldDefinitionControlModInfiltrationK.RefreshControls();
            this.fieldDefinitionControlSlowInfiltrationR.RefreshControls();
            this.fieldDefinitionControlSlowInfiltrationT.RefreshControls();
            this.fieldDefinitionControlSlowInfiltrationK.RefreshControls();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            #region Commit changes when form is closing

            // Focus moves to the list view before Commit, so no field control still holds focus
            // when the model is committed. The base closing logic runs only after the commit.
            this.realtimekinematicElementManagerListViewControl.Select();
            RealTimeKinematicEditorModel.Commit();

            #endregion Commit changes when form is closing

            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Casts the base FormModel, so a form model of another type would throw
        /// InvalidCastException on first use.
        /// </summary>
        private RealTimeKinematicManagerEditorFormModel RealTimeKinematicFormModel
        {
            get
            {
                return (RealTimeKinematicManagerEditorFormModel)this.FormModel;
            }
        }

        private RealTimeKinematicManagerListViewControlModel RealTimeKinematicControlModel
        {
            get
            {
                return this.RealTimeKinematicFormModel.RealTimeKinematicListViewControlModel;
            }
        }

        /// <summary>
        /// Editor model shared by the list view and the field controls. It is reached through the
        /// form model and control model on every access rather than cached.
        /// </summary>
        private RealTimeKinematicElementListViewEditorModel RealTimeKinematicEditorModel
        {
            get
            {
                return this.RealTimeKinematicControlModel.RealTimeKinematicListViewEditorModel;
            }
        }

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            this.LoadFormSettings();

            base.SyrofenForm_Load(sender, e);

            // Positions the editor model on the element whose id the form model holds as selected.
            // The PositionChanged handler writes the current id back on each later move, keeping
            // SelectedElementId in step with the list.
            RealTimeKinematicFormModel.RealTimeKinematicListViewControlModel.RealTimeKinematicListViewEditorModel.Position =
                RealTimeKinematicFormModel.RealTimeKinematicListViewControlModel.RealTimeKinematicListViewEditorModel.InitializePositionFromID(RealTimeKinematicFormModel.SelectedElementId);
        }

        private void RealTimeKinematicEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(aobject, afea);
            ValidateInput();
        }

        private void RealTimeKinematicEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshBoundControls(aobject, apea);
            ValidateInput();

            RealTimeKinematicFormModel.SelectedElementId = RealTimeKinematicFormModel.RealTimeKinematicListViewControlModel.RealTimeKinematicListViewEditorModel.ElementId;
        }

        private void RealTimeKinematicEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls(aobject, e);
            ValidateInput();
        }

        private void fieldDefinitionControlRapidInflowR_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlRapidInflowT_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlRapidInflowK_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlModInfiltrationR_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlModInfiltrationT_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlModInfiltrationK_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlSlowInfiltrationR_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlSlowInfiltrationT_ValueSet(object sender, EventArgs e)
        {
            ValidateInput();
        }

        private void fieldDefinitionControlSlowInfiltrationK_ValueSet(object sender, EventArgs e)
        {
            // Unlike the other eight handlers, this one corrects the typed text before validating.
            // A negative parsed value, or any exception while reading or parsing, replaces the
            // text with zero formatted to three decimals. For example, -2.5 becomes 0.000 (with
            // the decimal mark of the current culture), while 1.2 is left unchanged.
            try
            {
                double ld = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlSlowInfiltrationK.ActiveInputControl.Text, 0);

                if (ld < 0)
                {
                    this.fieldDefinitionControlSlowInfiltrationK.ActiveInputControl.Text = 0.ToString(@"f3");
                }
            }
            catch
            {
                this.fieldDefinitionControlSlowInfiltrationK.ActiveInputControl.Text = 0.ToString(@"f3");
            }

            // Validation runs in every case, after any correction.
            ValidateInput();
        }

        private void ListViewControl_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.awarningString = string.Empty;
        }

        /// <summary>
        /// Opens help topic 40032 in a topic-only window when the list view's help button is
        /// clicked. The handler is wired in InitializeComponent.
        /// </summary>
        private void ListViewControl_HelpClicked(object sender, EventArgs e)
        {
            this.HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "40032");
        }

        /// <summary>
        /// Commits pending control values to the editor model before the checks read the field
        /// definition values. Every ValueSet and model event handler goes through here.
        /// </summary>
        private void ValidateInput()
        {
            RealTimeKinematicEditorModel.Commit();
            ValidateInput(true);
        }

        /// <summary>
        /// Runs the rapid, moderate, slow and combined checks in that order and keeps only the
        /// first non-empty error. For example, if ValidateRapidRTK returns an error, the other
        /// three checks are skipped and the status bar keeps that text; if all four return empty,
        /// the last UpateStatusBar call clears the panel. Zero warnings are gathered for all three
        /// groups regardless of errors.
        /// </summary>
        private void ValidateInput(bool aboolCommit)
        {
            this.awarningString = string.Empty;

            string warningstringRapid = string.Empty;
            string warningstringModerate = string.Empty;
            string warningstringSlow = string.Empty;

            // Validate Rapid
            double ldRapidR = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlRapidInflowR.FieldDefinition.Value.ToString(), 0);
            double ldRapidT = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlRapidInflowT.FieldDefinition.Value.ToString(), 0);
            double ldRapidK = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlRapidInflowK.FieldDefinition.Value.ToString(), 0);
            // This first check always overwrites aerrorString, so an error from the previous run
            // cannot block the new one.
            this.aerrorString = this.RealTimeKinematicFormModel.ValidateRapidRTK(ldRapidR, ldRapidT, ldRapidK);
            
            // Only a non-empty result touches the status bar here. An empty result is left to the
            // moderate check, which always updates the bar.
            if (this.aerrorString != string.Empty)
            {
                UpateStatusBar(this.aerrorString);
            }

            //Insert Warning
            if (ldRapidR == 0 || ldRapidT == 0 || ldRapidK == 0)
            {
                // A group warns when any of its R, T or K equals zero, even if it also has an
                // error.
                warningstringRapid = Syrofen.Support.Support.TextManager.Current[@"rapidValZero"];
            }


            // Validate Moderate
            double ldModR = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlModInfiltrationR.FieldDefinition.Value.ToString(), 0);
            double ldModT = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlModInfiltrationT.FieldDefinition.Value.ToString(), 0);
            double ldModK = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlModInfiltrationK.FieldDefinition.Value.ToString(), 0);

            // Reached only when the rapid check passed. The call below writes its result, empty or
            // not, to the status bar.
            if (this.aerrorString == string.Empty)
            {
                this.aerrorString = this.RealTimeKinematicFormModel.ValidateModRTK(ldModR, ldModT, ldModK);
                UpateStatusBar(this.aerrorString);
            }

            //Insert Warning
            if (ldModR == 0 || ldModT == 0 || ldModK == 0)
            {
                warningstringModerate = Syrofen.Support.Support.TextManager.Current[@"modValZero"];
            }


            // Validate Slow
            double ldSlowR = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlSlowInfiltrationR.FieldDefinition.Value.ToString(), 0);
            double ldSlowT = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlSlowInfiltrationT.FieldDefinition.Value.ToString(), 0);
            double ldSlowK = StringLibrary.ParseDoubleAny(this.fieldDefinitionControlSlowInfiltrationK.FieldDefinition.Value.ToString(), 0);

            if (this.aerrorString == string.Empty)
            {
                this.aerrorString = this.RealTimeKinematicFormModel.ValidateSlowRTK(ldSlowR, ldSlowT, ldSlowK);
                UpateStatusBar(this.aerrorString);
            }

            //Insert Warning
            if (ldSlowR == 0 || ldSlowT == 0 || ldSlowK == 0)
            {
                warningstringSlow = Syrofen.Support.Support.TextManager.Current[@"slowValZero"];
            }


            // Check for all alllowed channels
            double[] ladbRTKFlow = new double[3] { ldRapidR, ldModR, ldSlowR };
            // The combined check receives only the three R values, in rapid, moderate, slow order.
            if (this.aerrorString == string.Empty)
            {
                this.aerrorString = this.RealTimeKinematicFormModel.ValidateRTK(ladbRTKFlow);
                UpateStatusBar(this.aerrorString);
            }

            if (warningstringRapid != string.Empty || warningstringModerate != string.Empty || warningstringSlow != string.Empty)
            {
                // The three group warnings fill the RTKvalZero text, with an empty string for each
                // group that has no zero. This text is built only when at least one group has a
                // zero.
                this.awarningString = Syrofen.Support.Support.TextManager.Current[@"RTKvalZero",warningstringRapid,warningstringModerate,warningstringSlow];
            }
        }

        /// <summary>
        /// An empty string clears both the icon and the text. Any other string shows the error
        /// icon, with that string as both panel text and tooltip.
        /// </summary>
        private void UpateStatusBar(string aerrorString)
        {
            if (aerrorString != string.Empty)
            {
                this.statusBarPanelError.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current[@"error"];
            }
            else
            {
                this.statusBarPanelError.Icon = null;
            }
            this.statusBarPanelError.Text = aerrorString;
            this.statusBarPanelError.ToolTipText = aerrorString;
        }
    }
}
