/*
 * A modal dialog edits a Chicago storm generator. The user picks a data format, then fills in
 * either equation coefficients or an intensity table, and the right-hand pane previews the
 * resulting curves or shows why they can't be drawn. Every control is bound to a field definition
 * looked up by name on the form model's ChicagoStormGeneratorEditorModel. Model events, grid
 * changes and toolbar actions all funnel into RefreshBoundControls and then RefreshGraph, and the
 * shared IgnoreRefresh flag keeps nested or batched changes from redrawing mid-update. Closing
 * with OK runs the form model's validation and keeps the dialog open while it reports an error.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;



namespace Syrofen.StormSewer.Forms.StormEvents
{
    public class GenerateChicagoStormEventForm : SyrofenForm
    {
        #region Controls and objects
        /// <summary>
        /// Owns errorProviderTable, the only component built with this container, and is disposed
        /// in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLabel;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDataFormat;
        /// <summary>
        /// Shares location and size with panelTable; the data-format value decides which of the two
        /// is visible.
        /// </summary>
        private Panel panelEquation;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCoefficientA;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlExpoC;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConstB;
        /// <summary>
        /// Holds the intensity grid and its insert, delete and import toolbar, shown for every
        /// non-Equation format.
        /// </summary>
        private Panel panelTable;
        private CollectionFieldDefinitionControl flexGridControlIDFTable;
        private FieldDefinitionControl fieldDefinitionControlDuration;
        private FieldDefinitionControl fieldDefinitionControlInterval;
        private FieldDefinitionControl fieldDefinitionControlPeakingFactor;
        private FieldDefinitionControl fieldDefinitionControlReturnPeriod;
        private FieldDefinitionControl fieldDefinitionControlIntensityUnit;
        private GroupHeaderUserControl groupHeaderUserControlChicagoData;
        private GroupHeaderUserControl groupHeaderUserControlHyetograph;
        private ToolStrip toolStripIDF;
        private ToolStripButton toolStripButtonInsert;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripSeparator toolStripSeparator1;
        private SplitContainer splitContainerChicago;
        /// <summary>
        /// Docked to fill Panel2 together with labelErrorMessage, so Visible and BringToFront
        /// decide whether the chart or the message is seen.
        /// </summary>
        protected LineChartControl lineChartControlIDFCurves;
        private ToolStripDropDownButton toolStripDropDownButtonImport;
        private ToolStripMenuItem importFromFileToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem importFromIDFTableToolStripMenuItem;
        private ErrorProvider errorProviderTable;
        /// <summary>
        /// Shows a validation message or the "data not entered" text in place of the chart.
        /// </summary>
        private Label labelErrorMessage;
        #endregion
        private PictureBox pictureBoxEquation;

        /// <summary>
        /// The model must be a GenerateChicagoStormEventFormModel, because the typed property uses
        /// an 'as' cast; any other type makes it null and the binding code throws.
        /// </summary>
        public GenerateChicagoStormEventForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // Defaults to Cancel, so closing from the title bar or with Escape takes the cancel
            // branch in SyrofenForm_Closing and skips validation.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Each lookup name must match a field definition on the editor model, since the control
        /// shows and edits whatever definition it is given.
        /// </summary>
        protected override void InitializeBindings()
        {
            this.InitializeHelpEx(buttonHelp, base.FormModel.HelpId);
            fieldDefinitionControlLabel.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("StormEventsCollection_Label");
            fieldDefinitionControlReturnPeriod.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("StormEventsCollection_ReturnEvent");
            fieldDefinitionControlDataFormat.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");
            fieldDefinitionControlIntensityUnit.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("IdfDataInputMethod_IntensityUnit");
            fieldDefinitionControlCoefficientA.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("ChicagoStormType_CoeffA");
            fieldDefinitionControlConstB.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("ChicagoStormType_ConstB");
            fieldDefinitionControlExpoC.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("ChicagoStormType_ExpoC");
            fieldDefinitionControlDuration.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("StormEvent_StormEventDuration");
            ((FieldDefinitionBase)fieldDefinitionControlDuration.FieldDefinition).ValueSet += new EventHandler(Duration_ValueSet);
            fieldDefinitionControlInterval.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("RainDataFileType_TimeInterval");
            fieldDefinitionControlPeakingFactor.FieldDefinition = GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("ChicagoStormType_FractionR");
            // The grid uses FieldDefinitionNamed rather than the binding lookup, and the cast
            // throws InvalidCastException if the definition isn't a collection definition.
            flexGridControlIDFTable.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.FieldDefinitionNamed("ChicagoStormIntensities");

            // Both panels are hidden first so exactly one ends up visible; Equation shows the
            // coefficient panel and any other format shows the table.
            panelEquation.Visible = false;
            panelTable.Visible = false;
            if ((ChicagoStormDataFormatType)fieldDefinitionControlDataFormat.FieldDefinition.Value == ChicagoStormDataFormatType.Equation)
            {
                panelEquation.Visible = true;
                panelEquation.BringToFront();
            }
            else
            {
                panelTable.Visible = true;
                panelTable.BringToFront();
            }

            // Both preview controls start hidden, and the RefreshGraph(true) call at the end of
            // SyrofenForm_Load decides which one appears.
            labelErrorMessage.Visible = false;
            lineChartControlIDFCurves.Visible = false;
        }

        protected override void InitializeEvents()
        {
            // Only ItemsModified changes lead to a refresh, and only while IgnoreRefresh is false;
            // see the handler.
            GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.ItemsChanged += new ItemsChangedEventHandler(ChicagoStormGeneratorEditorModel_ItemsChanged);
            GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.FormatChanged += ChicagoStormGeneratorEditorModel_FormatChanged;

        }

        protected override void DisposeEvents()
        {
            // Removing a freshly built delegate still detaches the handler, because delegates
            // compare equal by target and method.
            GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.ItemsChanged -= new ItemsChangedEventHandler(ChicagoStormGeneratorEditorModel_ItemsChanged);
            GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.FormatChanged -= ChicagoStormGeneratorEditorModel_FormatChanged;
        }

        protected override void InitializeText()
        {
            // Each string is looked up by the control's Name, so renaming a control in the
            // designer changes its text key.
            Text = FormModel.Label;

            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
            groupHeaderUserControlChicagoData.GroupLabel = TextManager.Current[groupHeaderUserControlChicagoData.Name];
            groupHeaderUserControlHyetograph.GroupLabel = TextManager.Current[groupHeaderUserControlHyetograph.Name];

            toolStripButtonInsert.ToolTipText = TextManager.Current[toolStripButtonInsert.Name];
            toolStripButtonDelete.ToolTipText = TextManager.Current[toolStripButtonDelete.Name];
            toolStripDropDownButtonImport.ToolTipText = TextManager.Current[toolStripDropDownButtonImport.Name];
        }

        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current["stormdata"];

            // Image order must match the ImageIndex values below: 0 is insert, 1 is delete, 2 is
            // import.
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["import"]);
            toolStripIDF.ImageList = imageList;

            toolStripButtonInsert.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripDropDownButtonImport.ImageIndex = 2;
        }

        /// <summary>
        /// Rebuilds the preview pane, and returns at once while another refresh or a batched change
        /// holds IgnoreRefresh. The flag stays set for the whole body, so model events raised while
        /// validating or building the graph can't start a nested refresh.
        /// </summary>
        private void RefreshGraph(bool isLoading)
        {
            if (IgnoreRefresh)
            {
                return;
            }

            IgnoreRefresh = true;
            try
            {
                labelErrorMessage.Visible = false;
                labelErrorMessage.Text = string.Empty;
                lineChartControlIDFCurves.Visible = false;
                // Validate intensities
                if ((ChicagoStormDataFormatType)fieldDefinitionControlDataFormat.FieldDefinition.Value == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
                {
                    // Only the IDFCurve_AltBlocks format runs this check, and isLoading is passed
                    // through so the model can treat the first refresh differently.
                    string validationError = GenerateChicagoStormEventFormModel.Validate(isLoading);
                    if (!string.IsNullOrEmpty(validationError))
                    {
                        labelErrorMessage.Visible = true;
                        labelErrorMessage.BringToFront();
                        labelErrorMessage.Text = validationError;
                    }
                }
                // The message label's visibility is the pass flag: hidden means validation passed
                // or was skipped, so the graph model is requested.
                if (!labelErrorMessage.Visible)
                {
                    lineChartControlIDFCurves.GraphModel = GenerateChicagoStormEventFormModel.GetIDFCurveGraphModel(isLoading);
                    lineChartControlIDFCurves.Refresh();
                    if (lineChartControlIDFCurves.GraphModel != null)
                    {
                        lineChartControlIDFCurves.Visible = true;
                        lineChartControlIDFCurves.BringToFront();
                        // Styling is reapplied after every graph model assignment, so each
                        // successful refresh ends with a white, borderless chart and a hidden
                        // legend.
                        lineChartControlIDFCurves.Chart.BackColor = System.Drawing.Color.White;
                        lineChartControlIDFCurves.Chart.Panel.Color = System.Drawing.Color.White;
                        lineChartControlIDFCurves.Chart.Panel.Shadow.Visible = false;
                        lineChartControlIDFCurves.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
                        lineChartControlIDFCurves.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
                        lineChartControlIDFCurves.Chart.Panel.MarginRight = 8.0;
                        lineChartControlIDFCurves.Chart.Legend.Visible = false;
                        lineChartControlIDFCurves.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
                        lineChartControlIDFCurves.Chart.Legend.Alignment = Steema.TeeChart.LegendAlignments.Bottom;
                        if (lineChartControlIDFCurves.GraphModel == null)
                        {
                            lineChartControlIDFCurves.Chart.Series.Clear();
                            return;
                        }
                    }
                    else
                    {
                        // A null graph model is reported as missing data instead of being drawn as
                        // an empty chart.
                        labelErrorMessage.Text = TextManager.Current["ChicagoStormDataNotEnteredLabel"];
                        labelErrorMessage.Visible = true;
                        labelErrorMessage.BringToFront();
                        if (!isLoading)
                        {
                            try
                            {
                                // AllowValidation is on only around this call, and the finally
                                // block turns it off again even if Validate throws. The call is
                                // skipped during load, so opening the dialog only shows the
                                // message.
                                GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.AllowValidation = true;
                                GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.Validate();
                            }
                            finally
                            {
                                GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.AllowValidation = false;
                            }
                        }
                        return;
                    }
                }
                else
                {
                    // On a validation error the old graph is dropped and its series cleared, so
                    // stale curves don't linger behind the message.
                    labelErrorMessage.Text = TextManager.Current["ChicagoStormDataNotEnteredLabel"];
                    labelErrorMessage.Visible = true;
                    labelErrorMessage.BringToFront();
                    lineChartControlIDFCurves.GraphModel = null;
                    lineChartControlIDFCurves.Refresh();
                    lineChartControlIDFCurves.Chart.Series.Clear();
                }
            }
            finally
            {
                // Cleared in finally so an exception during refresh doesn't leave every later
                // refresh suppressed.
                IgnoreRefresh = false;
            }
        }

        /// <summary>
        /// Shared suppression flag. It is set by RefreshGraph itself, by load, by adding a row and
        /// by OK, and checked by RefreshGraph and both ItemsChanged handlers.
        /// </summary>
        private bool IgnoreRefresh { get; set; }

        /// <summary>
        /// Null when FormModel is not this model type; see the constructor.
        /// </summary>
        private GenerateChicagoStormEventFormModel GenerateChicagoStormEventFormModel
        {
            get { return FormModel as GenerateChicagoStormEventFormModel; }
        }

        /// <summary>
        /// The label, return period and format controls are always refreshed, but only the visible
        /// panel's controls are, and the preview is rebuilt last.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlLabel.RefreshControls();
            fieldDefinitionControlReturnPeriod.RefreshControls();
            fieldDefinitionControlDataFormat.RefreshControls();
            if (panelEquation.Visible)
            {
                fieldDefinitionControlIntensityUnit.RefreshControls();
                fieldDefinitionControlCoefficientA.RefreshControls();
                fieldDefinitionControlConstB.RefreshControls();
                fieldDefinitionControlExpoC.RefreshControls();
                fieldDefinitionControlDuration.RefreshControls();
                fieldDefinitionControlInterval.RefreshControls();
                fieldDefinitionControlPeakingFactor.RefreshControls();
            }
            else if (panelTable.Visible)
            {
                flexGridControlIDFTable.RefeshControls();
            }
            RefreshGraph(false);
        }

        /// <summary>
        /// A format change from the model triggers the same full refresh as a combo commit.
        /// </summary>
        private void ChicagoStormGeneratorEditorModel_FormatChanged(System.Object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, afea);
        }

        #region Control Event Handlers
        /// <summary>
        /// IgnoreRefresh is set and left set, so grid and model events fired while leaving the grid
        /// and closing don't redraw the chart. HandleLeave runs before Close, so it finishes before
        /// SyrofenForm_Closing validates.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            IgnoreRefresh = true;

            // Close the dialog
            DialogResult = System.Windows.Forms.DialogResult.OK;
            flexGridControlIDFTable.HandleLeave();
            Close();
        }

        /// <summary>
        /// FormModel.Cancel runs before Close, and the error provider is cleared so no table error
        /// icons remain; Closing then takes the cancel branch.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Close the dialog
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            FormModel.Cancel();
            this.errorProviderTable.Clear();
            Close();
        }

        /// <summary>
        /// Uses the newly committed value from the event args to pick the panel, then refreshes
        /// controls and graph for that format.
        /// </summary>
        private void fieldDefinitionControlDataFormat_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            panelEquation.Visible = false;
            panelTable.Visible = false;
            if ((ChicagoStormDataFormatType)e.Value == ChicagoStormDataFormatType.Equation)
            {
                panelEquation.Visible = true;
                panelEquation.BringToFront();
            }
            else
            {
                panelTable.Visible = true;
                panelTable.BringToFront();
            }

            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// The flag is held across loading settings and the base load so bindings that fire
        /// meanwhile don't redraw. It must be cleared before RefreshGraph(true), or that call would
        /// return at once.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            IgnoreRefresh = true;
            try
            {
                LoadFormSettings(true);

                base.SyrofenForm_Load(sender, e);
            }
            finally
            {
                IgnoreRefresh = false;
                RefreshGraph(true);
            }
        }

        /// <summary>
        /// With OK, a validation message cancels the close and keeps the dialog open; otherwise
        /// FormModel.Ok commits. Settings are saved and the base handler runs on every path, even
        /// when the close is cancelled.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            if (DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                string validationError = GenerateChicagoStormEventFormModel.Validate(false);
                if (!string.IsNullOrEmpty(validationError))
                {
                    // OK left IgnoreRefresh set, so it is cleared here or the refresh below would
                    // skip the graph.
                    IgnoreRefresh = false;
                    ShowWarning(validationError);
                    RefreshBoundControls(this, EventArgs.Empty);
                    e.Cancel = true;
                }
                else
                {
                    this.FormModel.Ok();
                }
            }
            else if (DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                e.Cancel = false;
            }

            this.SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Suppression during AddNew stops each change notification from redrawing, and a single
        /// full refresh follows afterwards.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            IgnoreRefresh = true;
            try
            {
                flexGridControlIDFTable.AddNew();
            }
            finally
            {
                IgnoreRefresh = false;
            }
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Deletion isn't suppressed, so the grid's ItemsChanged handler may redraw the graph
        /// before the explicit full refresh.
        /// </summary>
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            flexGridControlIDFTable.FlexGridControl.DeleteSelectedItems();
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// The filter offers two choices, text or CSV files and .IDF files, and only the local file
        /// name reaches the form model's Import.
        /// </summary>
        private void toolStripButtonImport_Click(object sender, EventArgs e)
        {
            using (OpenFileWrapper openFileDialog = new OpenFileWrapper())
            {
                openFileDialog.AddExtension = true;
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                openFileDialog.DefaultExt = "txt";
                openFileDialog.Filter = TextManager.Current["IDFImportFilter"] + " (*.txt, *.csv)|*.txt;*.csv|" + TextManager.Current["InRoadsIDFFilter"] + " (*.IDF)|*.IDF";
                openFileDialog.Multiselect = false;
                openFileDialog.ReadOnlyChecked = false;
                openFileDialog.ShowHelp = false;
                openFileDialog.ShowReadOnly = false;
                openFileDialog.Title = TextManager.Current["IDFImportTitle"]; ;
                DialogResult result = openFileDialog.ShowPrompt(this, false);
                if (result == DialogResult.OK)
                {
                    // Failed and Cancelled each show a warning and Success refreshes; any other
                    // state does nothing.
                    ImportState state = GenerateChicagoStormEventFormModel.Import(openFileDialog.FileProxy.LocalFileName);
                    if (state == ImportState.Failed)
                    {
                        ShowWarning(TextManager.Current["ChicagoStormImportFailed"]);
                    }
                    else if (state == ImportState.Cancelled)
                    {
                        ShowWarning(TextManager.Current["ChicagoStormImportCancelled"]);
                    }
                    else if (state == ImportState.Success)
                    {
                        RefreshBoundControls(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while IgnoreRefresh is set, and only ItemsModified triggers a refresh; other
        /// change types fall through.
        /// </summary>
        void ChicagoStormGeneratorEditorModel_ItemsChanged(System.Object aobject, ItemsChangedEventArgs e)
        {
            if (IgnoreRefresh)
            {
                return;
            }

            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Grid changes redraw only the preview, not the bound controls; Empty notifications and
        /// suppressed periods are skipped.
        /// </summary>
        void flexGridControlIDFTable_ItemsChanged(System.Object aobject, ItemsChangedEventArgs e)
        {
            if (IgnoreRefresh)
            {
                return;
            }

            if (e.ItemChangeType == ItemChangeType.Empty)
            {
                return;
            }

            RefreshGraph(false);
        }

        /// <summary>
        /// Same result handling as the file import, except the table comes from the form model's
        /// ImportIDFTable.
        /// </summary>
        private void importFromIDFTableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportState state = GenerateChicagoStormEventFormModel.ImportIDFTable();
            if (state == ImportState.Success)
            {
                RefreshBoundControls(this, EventArgs.Empty);
                return;
            }
            else if (state == ImportState.Failed)
            {
                ShowWarning(TextManager.Current["ChicagoStormImportFailed"]);
            }
            else if (state == ImportState.Cancelled)
            {
                ShowWarning(TextManager.Current["ChicagoStormImportCancelled"]);
            }
        }

        /// <summary>
        /// Revalidates the interval field for the form model's Index, so its validation state is
        /// recomputed after every duration change. AllowValidation is enabled only for this call
        /// and reset in finally.
        /// </summary>
        void Duration_ValueSet(object sender, EventArgs e)
        {
            try
            {
                GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.AllowValidation = true;
                ((DomainFieldDefinition)fieldDefinitionControlInterval.FieldDefinition).Validate((object)GenerateChicagoStormEventFormModel.Index);
            }
            finally
            {
                GenerateChicagoStormEventFormModel.ChicagoStormGeneratorEditorModel.AllowValidation = false;
            }

        }
        #endregion
        

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateChicagoStormEventForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.fieldDefinitionControlLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDataFormat = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelEquation = new System.Windows.Forms.Panel();
            this.pictureBoxEquation = new System.Windows.Forms.PictureBox();
            this.fieldDefinitionControlIntensityUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlExpoC = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupHeaderUserControlHyetograph = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.fieldDefinitionControlConstB = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCoefficientA = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPeakingFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlInterval = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelTable = new System.Windows.Forms.Panel();
            this.flexGridControlIDFTable = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripIDF = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonInsert = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonImport = new System.Windows.Forms.ToolStripDropDownButton();
            this.importFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.importFromIDFTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fieldDefinitionControlReturnPeriod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupHeaderUserControlChicagoData = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.splitContainerChicago = new System.Windows.Forms.SplitContainer();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.lineChartControlIDFCurves = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.errorProviderTable = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelEquation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).BeginInit();
            this.panelTable.SuspendLayout();
            this.toolStripIDF.SuspendLayout();
            this.splitContainerChicago.Panel1.SuspendLayout();
            this.splitContainerChicago.Panel2.SuspendLayout();
            this.splitContainerChicago.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTable)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(559, 424);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(67, 25);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "[OK]";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(632, 424);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(67, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "[Cancel]";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Location = new System.Drawing.Point(705, 424);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(67, 25);
            this.buttonHelp.TabIndex = 3;
            this.buttonHelp.Text = "[Help]";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // fieldDefinitionControlLabel
            // 
            this.fieldDefinitionControlLabel.ControlWidthPercent = 65;
            this.fieldDefinitionControlLabel.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlLabel.FieldDefinition = null;
            this.fieldDefinitionControlLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlLabel.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlLabel.LabelWidthPercent = 35;
            this.fieldDefinitionControlLabel.Location = new System.Drawing.Point(13, 14);
            this.fieldDefinitionControlLabel.ManualSizing = true;
            this.fieldDefinitionControlLabel.Name = "fieldDefinitionControlLabel";
            this.fieldDefinitionControlLabel.ReadOnlyDelegate = null;
            this.fieldDefinitionControlLabel.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlLabel.SupportsTooltips = false;
            this.fieldDefinitionControlLabel.TabIndex = 0;
            this.fieldDefinitionControlLabel.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlLabel.UnitsContextMenu = false;
            this.fieldDefinitionControlLabel.UnitWidth = 0;
            this.fieldDefinitionControlLabel.UseDropdownButton = false;
            this.fieldDefinitionControlLabel.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDataFormat
            // 
            this.fieldDefinitionControlDataFormat.ControlWidthPercent = 65;
            this.fieldDefinitionControlDataFormat.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlDataFormat.FieldDefinition = null;
            this.fieldDefinitionControlDataFormat.FieldDefinitionName = null;
            this.fieldDefinitionControlDataFormat.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDataFormat.LabelWidthPercent = 35;
            this.fieldDefinitionControlDataFormat.Location = new System.Drawing.Point(13, 96);
            this.fieldDefinitionControlDataFormat.ManualSizing = true;
            this.fieldDefinitionControlDataFormat.Name = "fieldDefinitionControlDataFormat";
            this.fieldDefinitionControlDataFormat.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDataFormat.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlDataFormat.SupportsTooltips = false;
            this.fieldDefinitionControlDataFormat.TabIndex = 3;
            this.fieldDefinitionControlDataFormat.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDataFormat.UnitsContextMenu = false;
            this.fieldDefinitionControlDataFormat.UnitWidth = 45;
            this.fieldDefinitionControlDataFormat.UseDropdownButton = false;
            this.fieldDefinitionControlDataFormat.UseExtraEditButton2 = false;
            this.fieldDefinitionControlDataFormat.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlDataFormat_ComboSelectionCommitted);
            // 
            // panelEquation
            // 
            this.panelEquation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEquation.Controls.Add(this.pictureBoxEquation);
            this.panelEquation.Controls.Add(this.fieldDefinitionControlIntensityUnit);
            this.panelEquation.Controls.Add(this.fieldDefinitionControlExpoC);
            this.panelEquation.Controls.Add(this.groupHeaderUserControlHyetograph);
            this.panelEquation.Controls.Add(this.fieldDefinitionControlConstB);
            this.panelEquation.Controls.Add(this.fieldDefinitionControlCoefficientA);
            this.panelEquation.Controls.Add(this.fieldDefinitionControlPeakingFactor);
            this.panelEquation.Controls.Add(this.fieldDefinitionControlDuration);
            this.panelEquation.Controls.Add(this.fieldDefinitionControlInterval);
            this.panelEquation.Location = new System.Drawing.Point(3, 126);
            this.panelEquation.Name = "panelEquation";
            this.panelEquation.Size = new System.Drawing.Size(310, 292);
            this.panelEquation.TabIndex = 4;
            // 
            // pictureBoxEquation
            // 
            this.pictureBoxEquation.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEquation.Image")));
            this.pictureBoxEquation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxEquation.Location = new System.Drawing.Point(9, 3);
            this.pictureBoxEquation.Name = "pictureBoxEquation";
            this.helpProviderSyrofenForm.SetShowHelp(this.pictureBoxEquation, true);
            this.pictureBoxEquation.Size = new System.Drawing.Size(70, 38);
            this.pictureBoxEquation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxEquation.TabIndex = 13;
            this.pictureBoxEquation.TabStop = false;
            // 
            // fieldDefinitionControlIntensityUnit
            // 
            this.fieldDefinitionControlIntensityUnit.ControlWidthPercent = 65;
            this.fieldDefinitionControlIntensityUnit.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlIntensityUnit.FieldDefinition = null;
            this.fieldDefinitionControlIntensityUnit.FieldDefinitionName = null;
            this.fieldDefinitionControlIntensityUnit.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlIntensityUnit.LabelWidthPercent = 35;
            this.fieldDefinitionControlIntensityUnit.Location = new System.Drawing.Point(10, 47);
            this.fieldDefinitionControlIntensityUnit.ManualSizing = true;
            this.fieldDefinitionControlIntensityUnit.Name = "fieldDefinitionControlIntensityUnit";
            this.fieldDefinitionControlIntensityUnit.ReadOnlyDelegate = null;
            this.fieldDefinitionControlIntensityUnit.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlIntensityUnit.SupportsTooltips = false;
            this.fieldDefinitionControlIntensityUnit.TabIndex = 0;
            this.fieldDefinitionControlIntensityUnit.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIntensityUnit.UnitsContextMenu = false;
            this.fieldDefinitionControlIntensityUnit.UnitWidth = 45;
            this.fieldDefinitionControlIntensityUnit.UseDropdownButton = false;
            this.fieldDefinitionControlIntensityUnit.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlExpoC
            // 
            this.fieldDefinitionControlExpoC.ControlWidthPercent = 65;
            this.fieldDefinitionControlExpoC.FieldDefinition = null;
            this.fieldDefinitionControlExpoC.FieldDefinitionName = null;
            this.fieldDefinitionControlExpoC.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlExpoC.LabelWidthPercent = 35;
            this.fieldDefinitionControlExpoC.Location = new System.Drawing.Point(10, 137);
            this.fieldDefinitionControlExpoC.ManualSizing = true;
            this.fieldDefinitionControlExpoC.Name = "fieldDefinitionControlExpoC";
            this.fieldDefinitionControlExpoC.ReadOnlyDelegate = null;
            this.fieldDefinitionControlExpoC.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlExpoC.SupportsTooltips = false;
            this.fieldDefinitionControlExpoC.TabIndex = 3;
            this.fieldDefinitionControlExpoC.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlExpoC.UnitWidth = 50;
            this.fieldDefinitionControlExpoC.UseDropdownButton = false;
            this.fieldDefinitionControlExpoC.UseExtraEditButton2 = false;
            // 
            // groupHeaderUserControlHyetograph
            // 
            this.groupHeaderUserControlHyetograph.GroupLabel = "[Hyetograph Settings]";
            this.groupHeaderUserControlHyetograph.Location = new System.Drawing.Point(9, 176);
            this.groupHeaderUserControlHyetograph.Name = "groupHeaderUserControlHyetograph";
            this.groupHeaderUserControlHyetograph.Size = new System.Drawing.Size(285, 16);
            this.groupHeaderUserControlHyetograph.TabIndex = 4;
            this.groupHeaderUserControlHyetograph.TabStop = false;
            // 
            // fieldDefinitionControlConstB
            // 
            this.fieldDefinitionControlConstB.ControlWidthPercent = 65;
            this.fieldDefinitionControlConstB.FieldDefinition = null;
            this.fieldDefinitionControlConstB.FieldDefinitionName = null;
            this.fieldDefinitionControlConstB.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlConstB.LabelWidthPercent = 35;
            this.fieldDefinitionControlConstB.Location = new System.Drawing.Point(9, 107);
            this.fieldDefinitionControlConstB.ManualSizing = true;
            this.fieldDefinitionControlConstB.Name = "fieldDefinitionControlConstB";
            this.fieldDefinitionControlConstB.ReadOnlyDelegate = null;
            this.fieldDefinitionControlConstB.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlConstB.SupportsTooltips = false;
            this.fieldDefinitionControlConstB.TabIndex = 2;
            this.fieldDefinitionControlConstB.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlConstB.UnitWidth = 50;
            this.fieldDefinitionControlConstB.UseDropdownButton = false;
            this.fieldDefinitionControlConstB.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlCoefficientA
            // 
            this.fieldDefinitionControlCoefficientA.ControlWidthPercent = 65;
            this.fieldDefinitionControlCoefficientA.FieldDefinition = null;
            this.fieldDefinitionControlCoefficientA.FieldDefinitionName = null;
            this.fieldDefinitionControlCoefficientA.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCoefficientA.LabelWidthPercent = 35;
            this.fieldDefinitionControlCoefficientA.Location = new System.Drawing.Point(9, 77);
            this.fieldDefinitionControlCoefficientA.ManualSizing = true;
            this.fieldDefinitionControlCoefficientA.Name = "fieldDefinitionControlCoefficientA";
            this.fieldDefinitionControlCoefficientA.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCoefficientA.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlCoefficientA.SupportsTooltips = false;
            this.fieldDefinitionControlCoefficientA.TabIndex = 1;
            this.fieldDefinitionControlCoefficientA.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCoefficientA.UnitWidth = 50;
            this.fieldDefinitionControlCoefficientA.UseDropdownButton = false;
            this.fieldDefinitionControlCoefficientA.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlPeakingFactor
            // 
            this.fieldDefinitionControlPeakingFactor.ControlWidthPercent = 65;
            this.fieldDefinitionControlPeakingFactor.FieldDefinition = null;
            this.fieldDefinitionControlPeakingFactor.FieldDefinitionName = null;
            this.fieldDefinitionControlPeakingFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPeakingFactor.LabelWidthPercent = 35;
            this.fieldDefinitionControlPeakingFactor.Location = new System.Drawing.Point(9, 258);
            this.fieldDefinitionControlPeakingFactor.ManualSizing = true;
            this.fieldDefinitionControlPeakingFactor.Name = "fieldDefinitionControlPeakingFactor";
            this.fieldDefinitionControlPeakingFactor.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPeakingFactor.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlPeakingFactor.SupportsTooltips = false;
            this.fieldDefinitionControlPeakingFactor.TabIndex = 7;
            this.fieldDefinitionControlPeakingFactor.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPeakingFactor.UnitWidth = 50;
            this.fieldDefinitionControlPeakingFactor.UseDropdownButton = false;
            this.fieldDefinitionControlPeakingFactor.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDuration
            // 
            this.fieldDefinitionControlDuration.ControlWidthPercent = 65;
            this.fieldDefinitionControlDuration.FieldDefinition = null;
            this.fieldDefinitionControlDuration.FieldDefinitionName = null;
            this.fieldDefinitionControlDuration.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDuration.LabelWidthPercent = 35;
            this.fieldDefinitionControlDuration.Location = new System.Drawing.Point(9, 198);
            this.fieldDefinitionControlDuration.ManualSizing = true;
            this.fieldDefinitionControlDuration.Name = "fieldDefinitionControlDuration";
            this.fieldDefinitionControlDuration.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDuration.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlDuration.SupportsTooltips = false;
            this.fieldDefinitionControlDuration.TabIndex = 5;
            this.fieldDefinitionControlDuration.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDuration.UnitWidth = 50;
            this.fieldDefinitionControlDuration.UseDropdownButton = false;
            this.fieldDefinitionControlDuration.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlInterval
            // 
            this.fieldDefinitionControlInterval.ControlWidthPercent = 65;
            this.fieldDefinitionControlInterval.FieldDefinition = null;
            this.fieldDefinitionControlInterval.FieldDefinitionName = null;
            this.fieldDefinitionControlInterval.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlInterval.LabelWidthPercent = 35;
            this.fieldDefinitionControlInterval.Location = new System.Drawing.Point(10, 228);
            this.fieldDefinitionControlInterval.ManualSizing = true;
            this.fieldDefinitionControlInterval.Name = "fieldDefinitionControlInterval";
            this.fieldDefinitionControlInterval.ReadOnlyDelegate = null;
            this.fieldDefinitionControlInterval.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlInterval.SupportsTooltips = false;
            this.fieldDefinitionControlInterval.TabIndex = 6;
            this.fieldDefinitionControlInterval.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInterval.UnitWidth = 50;
            this.fieldDefinitionControlInterval.UseDropdownButton = false;
            this.fieldDefinitionControlInterval.UseExtraEditButton2 = false;
            // 
            // panelTable
            // 
            this.panelTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTable.Controls.Add(this.flexGridControlIDFTable);
            this.panelTable.Controls.Add(this.toolStripIDF);
            this.panelTable.Location = new System.Drawing.Point(3, 126);
            this.panelTable.Name = "panelTable";
            this.panelTable.Size = new System.Drawing.Size(310, 292);
            this.panelTable.TabIndex = 4;
            // 
            // flexGridControlIDFTable
            // 
            this.flexGridControlIDFTable.CausesValidation = false;
            this.flexGridControlIDFTable.CollectionDomainFieldDefinition = null;
            this.flexGridControlIDFTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlIDFTable.Location = new System.Drawing.Point(0, 25);
            this.flexGridControlIDFTable.Name = "flexGridControlIDFTable";
            this.flexGridControlIDFTable.NoCollectionDisplayText = "<No Collection>";
            this.flexGridControlIDFTable.Padding = new System.Windows.Forms.Padding(3);
            this.flexGridControlIDFTable.Size = new System.Drawing.Size(310, 267);
            this.flexGridControlIDFTable.TabIndex = 1;
            this.flexGridControlIDFTable.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlIDFTable_ItemsChanged);
            // 
            // toolStripIDF
            // 
            this.toolStripIDF.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripIDF.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonInsert,
            this.toolStripButtonDelete,
            this.toolStripSeparator1,
            this.toolStripDropDownButtonImport});
            this.toolStripIDF.Location = new System.Drawing.Point(0, 0);
            this.toolStripIDF.Name = "toolStripIDF";
            this.toolStripIDF.Size = new System.Drawing.Size(310, 25);
            this.toolStripIDF.TabIndex = 0;
            this.toolStripIDF.Text = "toolStrip1";
            // 
            // toolStripButtonInsert
            // 
            this.toolStripButtonInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonInsert.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonInsert.Image")));
            this.toolStripButtonInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonInsert.Name = "toolStripButtonInsert";
            this.toolStripButtonInsert.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonInsert.Text = "toolStripButton1";
            this.toolStripButtonInsert.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.Text = "toolStripButton2";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButtonImport
            // 
            this.toolStripDropDownButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importFromFileToolStripMenuItem,
            this.toolStripMenuItem1,
            this.importFromIDFTableToolStripMenuItem});
            this.toolStripDropDownButtonImport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonImport.Image")));
            this.toolStripDropDownButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonImport.Name = "toolStripDropDownButtonImport";
            this.toolStripDropDownButtonImport.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButtonImport.Text = "toolStripDropDownButton1";
            // 
            // importFromFileToolStripMenuItem
            // 
            this.importFromFileToolStripMenuItem.Name = "importFromFileToolStripMenuItem";
            this.importFromFileToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.importFromFileToolStripMenuItem.Text = "Import from File";
            this.importFromFileToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonImport_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 6);
            // 
            // importFromIDFTableToolStripMenuItem
            // 
            this.importFromIDFTableToolStripMenuItem.Name = "importFromIDFTableToolStripMenuItem";
            this.importFromIDFTableToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.importFromIDFTableToolStripMenuItem.Text = "Import from IDF Table";
            this.importFromIDFTableToolStripMenuItem.Click += new System.EventHandler(this.importFromIDFTableToolStripMenuItem_Click);
            // 
            // fieldDefinitionControlReturnPeriod
            // 
            this.fieldDefinitionControlReturnPeriod.ControlWidthPercent = 65;
            this.fieldDefinitionControlReturnPeriod.FieldDefinition = null;
            this.fieldDefinitionControlReturnPeriod.FieldDefinitionName = null;
            this.fieldDefinitionControlReturnPeriod.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlReturnPeriod.LabelWidthPercent = 35;
            this.fieldDefinitionControlReturnPeriod.Location = new System.Drawing.Point(13, 44);
            this.fieldDefinitionControlReturnPeriod.ManualSizing = true;
            this.fieldDefinitionControlReturnPeriod.Name = "fieldDefinitionControlReturnPeriod";
            this.fieldDefinitionControlReturnPeriod.ReadOnlyDelegate = null;
            this.fieldDefinitionControlReturnPeriod.Size = new System.Drawing.Size(285, 24);
            this.fieldDefinitionControlReturnPeriod.SupportsTooltips = false;
            this.fieldDefinitionControlReturnPeriod.TabIndex = 1;
            this.fieldDefinitionControlReturnPeriod.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlReturnPeriod.UnitsContextMenu = false;
            this.fieldDefinitionControlReturnPeriod.UnitWidth = 45;
            this.fieldDefinitionControlReturnPeriod.UseDropdownButton = false;
            this.fieldDefinitionControlReturnPeriod.UseExtraEditButton2 = false;
            // 
            // groupHeaderUserControlChicagoData
            // 
            this.groupHeaderUserControlChicagoData.GroupLabel = "[Chicago Storm Input]";
            this.groupHeaderUserControlChicagoData.Location = new System.Drawing.Point(13, 74);
            this.groupHeaderUserControlChicagoData.Name = "groupHeaderUserControlChicagoData";
            this.groupHeaderUserControlChicagoData.Size = new System.Drawing.Size(285, 16);
            this.groupHeaderUserControlChicagoData.TabIndex = 2;
            this.groupHeaderUserControlChicagoData.TabStop = false;
            // 
            // splitContainerChicago
            // 
            this.splitContainerChicago.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerChicago.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerChicago.IsSplitterFixed = true;
            this.splitContainerChicago.Location = new System.Drawing.Point(0, 0);
            this.splitContainerChicago.Name = "splitContainerChicago";
            // 
            // splitContainerChicago.Panel1
            // 
            this.splitContainerChicago.Panel1.Controls.Add(this.panelEquation);
            this.splitContainerChicago.Panel1.Controls.Add(this.fieldDefinitionControlLabel);
            this.splitContainerChicago.Panel1.Controls.Add(this.panelTable);
            this.splitContainerChicago.Panel1.Controls.Add(this.groupHeaderUserControlChicagoData);
            this.splitContainerChicago.Panel1.Controls.Add(this.fieldDefinitionControlReturnPeriod);
            this.splitContainerChicago.Panel1.Controls.Add(this.fieldDefinitionControlDataFormat);
            // 
            // splitContainerChicago.Panel2
            // 
            this.splitContainerChicago.Panel2.Controls.Add(this.labelErrorMessage);
            this.splitContainerChicago.Panel2.Controls.Add(this.lineChartControlIDFCurves);
            this.splitContainerChicago.Size = new System.Drawing.Size(783, 418);
            this.splitContainerChicago.SplitterDistance = 315;
            this.splitContainerChicago.TabIndex = 0;
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelErrorMessage.Location = new System.Drawing.Point(0, 0);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(464, 418);
            this.labelErrorMessage.TabIndex = 0;
            this.labelErrorMessage.Text = "[ErrorMessage]";
            this.labelErrorMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lineChartControlIDFCurves
            // 
            this.lineChartControlIDFCurves.AllowOptions = true;
            this.lineChartControlIDFCurves.AllowZoomAndScrollAndDrags = true;
            this.lineChartControlIDFCurves.ClearSeriesOnInitialization = true;
            this.lineChartControlIDFCurves.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lineChartControlIDFCurves.FactorySettingsStream = null;
            this.lineChartControlIDFCurves.GraphModel = null;
            this.lineChartControlIDFCurves.IsAddExtraSpaceToAxis = true;
            this.lineChartControlIDFCurves.IsComponentGraph = true;
            this.lineChartControlIDFCurves.IsDetailedLabels = false;
            this.lineChartControlIDFCurves.IsLegendVisible = false;
            this.lineChartControlIDFCurves.IsStepWiseFormat = false;
            this.lineChartControlIDFCurves.IsVerticalAxisAlwaysAboveZero = true;
            this.lineChartControlIDFCurves.LegendAlignment = Steema.TeeChart.LegendAlignments.Bottom;
            this.lineChartControlIDFCurves.LegendAlwaysOff = true;
            this.lineChartControlIDFCurves.LoadingDefaultChartOptions = false;
            this.lineChartControlIDFCurves.Location = new System.Drawing.Point(0, 0);
            this.lineChartControlIDFCurves.MergeChart = false;
            this.lineChartControlIDFCurves.Name = "lineChartControlIDFCurves";
            this.lineChartControlIDFCurves.OverrideUserSettings = false;
            this.lineChartControlIDFCurves.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlIDFCurves, false);
            this.lineChartControlIDFCurves.Size = new System.Drawing.Size(464, 418);
            this.lineChartControlIDFCurves.SpecifyYAxisLimits = false;
            this.lineChartControlIDFCurves.TabIndex = 1;
            this.lineChartControlIDFCurves.YAxisMaximum = 0;
            this.lineChartControlIDFCurves.YAxisMinimum = 0;
            // 
            // errorProviderTable
            // 
            this.errorProviderTable.ContainerControl = this;
            // 
            // GenerateChicagoStormEventForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.splitContainerChicago);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenerateChicagoStormEventForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.Text = "GenerateChicagoStormEventForm";
            this.panelEquation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEquation)).EndInit();
            this.panelTable.ResumeLayout(false);
            this.panelTable.PerformLayout();
            this.toolStripIDF.ResumeLayout(false);
            this.toolStripIDF.PerformLayout();
            this.splitContainerChicago.Panel1.ResumeLayout(false);
            this.splitContainerChicago.Panel2.ResumeLayout(false);
            this.splitContainerChicago.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderTable)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Here components holds only errorProviderTable, which is released before the base form
        /// disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
