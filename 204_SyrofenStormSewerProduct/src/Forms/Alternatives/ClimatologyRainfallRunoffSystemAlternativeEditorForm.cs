/*
 * Runs the dialog that edits the climatology settings of a rainfall-runoff alternative, on
 * temperature, evaporation, wind speed, snow melt, areal depletion and adjustments tabs. Each
 * control is bound to a field definition or table model looked up by name on the editor model,
 * which is reached through the form model. InitializeEvents subscribes to ValueSet on those bound
 * definitions, so InitializeBindings has to run first. When a type selector changes, its ValueSet
 * handler calls a Display method that shows only the group boxes matching the new type. OK commits
 * the editor model, and Cancel calls CancelEdit on the table models, the evaporation collection
 * and the editor model before closing.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Alternatives;
using Syrofen.StormSewerProduct.EditorModel.Alternatives;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using System.Globalization;
using Syrofen.Framework.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.ProjectWiseFacade;
using Syrofen.Drawing.Control.Forms;

namespace Syrofen.StormSewerProduct.Forms.Alternatives
{
  public class ClimatologyRainfallRunoffSystemAlternativeEditorForm : SyrofenForm
  {
    #region User Controls
    /// <summary>
    /// Designer container, released in Dispose when disposing is true.
    /// </summary>
    private IContainer components;

    private Button buttonHelp;

    private Button buttonOK;

    private Button buttonCancel;

    private GroupBox groupBoxMonthlyEvaporation;

    /// <summary>
    /// Bound in InitializeBindings to the monthly evaporation table model and shown only when the
    /// evaporation type is monthly.
    /// </summary>
    protected FlexGridControl flexGridControlMonthlyEvaporation;

    /// <summary>
    /// Holds the monthly pan coefficients inside groupBoxClimateFile, which
    /// DisplayEvaporationControls shows only for the Pan evaporation type.
    /// </summary>
    protected FlexGridControl flexGridControlPanCoefficient;

    private GroupBox groupBoxTimeSeriesEvaporation;

    private CollectionEditorToolbarUserControl collectionEditorToolbarUserControlTimeSeriesEvaporation;

    /// <summary>
    /// Grid for the evaporation time series; its toolbar's delete, graph and report events are
    /// wired in InitializeComponent to handlers near the end of this class.
    /// </summary>
    private CollectionFieldDefinitionControl collectionFieldDefinitionControlTimeSeriesEvaporation;

    private GroupBox groupBoxConstantEvaporation;

    private FieldDefinitionControl fieldDefinitionControlConstantEvaporation;

    private GroupBox groupBoxTimeSeriesTemperature;

    private CollectionEditorToolbarUserControl collectionEditorToolbarUserControlTimeSeriesTemperature;

    /// <summary>
    /// Grid for the temperature time series; its toolbar's DeleteClicked is subscribed in
    /// InitializeEvents, not in the designer.
    /// </summary>
    private CollectionFieldDefinitionControl collectionFieldDefinitionControlTimeSeriesTemperature;

    private TabPage tabPageAreaDepletion;

    protected FlexGridControl flexGridControlArealDepletion;

    private TabPage tabPageSnowMelt;

    private TabPage tabPageWindSpeed;

    private GroupBox groupBoxMonthlyWindSpeed;

    protected FlexGridControl flexGridControlMonthlyAverageWindSpeed;

    /// <summary>
    /// The four depletion menu items are not built by the designer, so they stay null until
    /// InitializeVisually creates them, and DisposeEvents expects them to exist.
    /// </summary>
    private MenuItem imperviousNoDepletionItem;

    private MenuItem imperviousNaturalAreaItem;

    private MenuItem perviousNoDepletionItem;

    private MenuItem perviousNaturalAreaItem;

    private FieldDefinitionControl fieldDefinitionControlWindSpeedType;

    private TabPage tabPageEvaporation;

    /// <summary>
    /// Gets a field definition only when the editor model has the monthly pattern field, and
    /// DisplayEvaporationControls checks that definition before making it visible.
    /// </summary>
    private FieldDefinitionControl fieldDefinitionControlSoilRecoveryPattern;

    private FieldDefinitionControl fieldDefinitionControlEvaporationType;

    private GroupBox groupBoxClimateFile;

    private TabPage tabPageTemperature;

    private GroupBox groupBoxExternalClimateFile;

    private FieldDefinitionControl fieldDefinitionControlClimateFileStartDate;

    private FieldDefinitionControl fieldDefinitionControlSpecifyClimateFileStartDate;

    private Button buttonBrowse;

    private FieldDefinitionControl fieldDefinitionExternalClimateFile;

    private FieldDefinitionControl fieldDefinitionControlTemperatureType;

    private Button buttonInitializePervious;

    private Button buttonInitializeImpervious;

    private Label labelFractionArea;

    /// <summary>
    /// Pages are added in the order Temperature, Evaporation, Wind Speed, Snow Melt, Areal
    /// Depletion, Adjustments, and the constructor can preselect Adjustments.
    /// </summary>
    private TabControl tabControlClimatology;

    private FieldDefinitionControl fieldDefinitionEvapDuringDryTime;

    private TabPage tabPageAdjustments;

    private GroupBox AdjustmentsGroupBox;

    private FieldDefinitionControl fieldDefinitionControlApplyAdjustments;

    /// <summary>
    /// Monthly adjustments grid inside AdjustmentsGroupBox, visible only when the adjustment type
    /// is Monthly.
    /// </summary>
    private CollectionFieldDefinitionControl collectionFieldDefinitionMonthlyAdjustments;

    private FieldDefinitionControl fieldDefinitionControlClimateFileUnits;

    private FieldDefinitionControl fieldDefinitionControlLongitudeCorrection;

    private FieldDefinitionControl fieldDefinitionControlLatitude;

    private FieldDefinitionControl fieldDefinitionControlElevationAboveMSL;

    private FieldDefinitionControl fieldDefinitionControlNegativeMeltRatio;

    private FieldDefinitionControl fieldDefinitionControlATIWeight;

    private FieldDefinitionControl fieldDefinitionControlDividingTemperature;

    /// <summary>
    /// Single value used when the adjustment type is Constant and hidden for every other type.
    /// </summary>
    private FieldDefinitionControl climateAdjustmentFieldDefControl;
    #endregion
    
    #region Public Methods

    /// <summary>
    /// The form model passed in must be a
    /// ClimatologyRainfallRunoffSystemAlternativeEditorFormModel, because the private properties
    /// cast FormModel to that type. Passing true for startOnAdjustmentsTab opens the dialog on the
    /// Adjustments page instead of the first page.
    /// </summary>
    public ClimatologyRainfallRunoffSystemAlternativeEditorForm(SyrofenFormModel aformmodel, bool startOnAdjustmentsTab = false)
      : base(aformmodel)
    {
      this.InitializeComponent();
      // Connects the Help button to a fixed help topic identifier.
      this.InitializeHelpEx(this.buttonHelp, "60072");
      if(startOnAdjustmentsTab)
        this.tabControlClimatology.SelectTab(this.tabPageAdjustments);
    }

    #endregion

    #region Protected Methods

    protected override void InitializeBindings()
    {
      // The designer sets every FieldDefinition to null, so these assignments are what link each
      // control to a named field on the editor model.
      fieldDefinitionControlTemperatureType.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.TemperatureDataType);
      fieldDefinitionExternalClimateFile.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.RainfallRunoff_ClimateFile);
      // The designer sets the temperature toolbar to not graphable; this setup turns graphing on,
      // then loads the toolbar with the collection's table model so its buttons act on that
      // collection. The as cast gives null if the value is not an ITableEditorModel.
      collectionFieldDefinitionControlTimeSeriesTemperature.CollectionDomainFieldDefinition =
        TemperatureCollectionFormModel.CollectionFieldDefinition;
      collectionEditorToolbarUserControlTimeSeriesTemperature.IsGraphable = true;
      collectionEditorToolbarUserControlTimeSeriesTemperature.IsReportable = true;
      collectionEditorToolbarUserControlTimeSeriesTemperature.LoadToolbar(TemperatureCollectionFormModel.CollectionFieldDefinition.Value as ITableEditorModel);
      fieldDefinitionControlSpecifyClimateFileStartDate.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.RainfallRunoff_SpecifyClimateFileStartDate);

      // CheckFileType runs before ShouldDisplayClimateFileUnit is queried, and the Browse handler
      // keeps that same order after a new file is picked.
      ClimatologyFormModel.CheckFileType();

      fieldDefinitionControlClimateFileUnits.FieldDefinition = this.ClimatologyEditorModel.BindingFieldDefinitionNamed("ClimateFileUnitSystem");
      this.fieldDefinitionControlClimateFileUnits.Visible = this.ClimatologyFormModel.ShouldDisplayClimateFileUnit();
      fieldDefinitionControlClimateFileStartDate.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.RainfallRunoff_ClimateFileStartDate);

      // The start date field is editable only while the specify flag is true, and
      // RefreshBoundControls repeats this test so the state follows later changes. The value is
      // unboxed directly to bool, so the bound value has to hold a bool.
      if ((bool)fieldDefinitionControlSpecifyClimateFileStartDate.FieldDefinition.Value == true)
        this.fieldDefinitionControlClimateFileStartDate.Enabled = true;
      else
        this.fieldDefinitionControlClimateFileStartDate.Enabled = false;
      
      fieldDefinitionControlEvaporationType.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.EvaporationType);
      fieldDefinitionEvapDuringDryTime.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_EvapDuringDryPeriods");
      fieldDefinitionControlConstantEvaporation.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("ConstantEvaporationType_ConstantEvaporation");

      flexGridControlMonthlyEvaporation.TableModel = ClimatologyEditorModel.MonthlyEvaporationTableEditorModel;
      
      // Same setup as the temperature series: bind the collection, enable the graph and report
      // buttons, then load the toolbar with the collection's table model.
      this.collectionFieldDefinitionControlTimeSeriesEvaporation.CollectionDomainFieldDefinition = this.EvaporationCollectionFormModel.CollectionFieldDefinition;
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.IsGraphable = true;
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.IsReportable = true;
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.LoadToolbar(this.EvaporationCollectionFormModel.CollectionFieldDefinition.Value as ITableEditorModel);

      flexGridControlPanCoefficient.TableModel = ClimatologyEditorModel.MonthlyPanCoefficientTableEditorModel;

      // The monthly pattern field is optional. When the editor model returns null for it, the
      // selector is hidden and keeps its null definition, which DisplayEvaporationControls relies
      // on to keep it hidden.
      IBindingFieldDefinition monthlyMaxMoisturePattern = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_MonthlyEvaporationPatternID");
      if (monthlyMaxMoisturePattern != null)
      {
        fieldDefinitionControlSoilRecoveryPattern.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_MonthlyEvaporationPatternID");
        fieldDefinitionControlSoilRecoveryPattern.Visible = true;
      }
      else
        fieldDefinitionControlSoilRecoveryPattern.Visible = false;

      fieldDefinitionControlWindSpeedType.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.WindSpeedDataType);
      this.flexGridControlMonthlyAverageWindSpeed.TableModel = ClimatologyEditorModel.MonthlyAverageWindSpeedTableEditorModel;

      fieldDefinitionControlDividingTemperature.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_SnowDividingTemperature");
      fieldDefinitionControlATIWeight.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_SnowATIWeight");
      fieldDefinitionControlNegativeMeltRatio.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_SnowNegativeMeltRatio");
      fieldDefinitionControlElevationAboveMSL.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_SnowElevationAboveMSL");
      fieldDefinitionControlLatitude.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_SnowLatitude");
      fieldDefinitionControlLongitudeCorrection.FieldDefinition = ClimatologyEditorModel.BindingFieldDefinitionNamed("RainfallRunoff_SnowLongitudeCorrection");

      flexGridControlArealDepletion.TableModel = ClimatologyEditorModel.ArealDepletionTableEditorModel;

      // ClimateAdjustmentType decides, through DisplayMonthlyAdjustmentControls, which of the two
      // adjustment inputs bound below is visible.
      fieldDefinitionControlApplyAdjustments.FieldDefinition = this.ClimatologyEditorModel.BindingFieldDefinitionNamed("ClimateAdjustmentType");
      climateAdjustmentFieldDefControl.FieldDefinition = this.ClimatologyEditorModel.BindingFieldDefinitionNamed("ConstantClimateType_ClimateAdjustment");
      this.collectionFieldDefinitionMonthlyAdjustments.CollectionDomainFieldDefinition = this.MonthlyAdjustmentsFormModel.CollectionFieldDefinition;
      
    }

    /// <summary>
    /// The four menu items are created here and then reused by both Initialize buttons. Their Click
    /// handlers are attached here too, as the form's Load runs InitializeVisually after InitializeEvents.
    /// </summary>
    protected override void InitializeVisually()
    {
      base.InitializeVisually();

      this.Icon = GraphicResourceManager.Current["climatology"] as System.Drawing.Icon;
      // Pervious and impervious items share captions but are separate instances, so each can carry
      // its own Click handler.
      this.imperviousNoDepletionItem = new MenuItem(TextManager.Current["NoDepletion"]);
      this.imperviousNaturalAreaItem = new MenuItem(TextManager.Current["NaturalArea"]);
      this.perviousNoDepletionItem = new MenuItem(TextManager.Current["NoDepletion"]);
      this.perviousNaturalAreaItem = new MenuItem(TextManager.Current["NaturalArea"]);
      imperviousNoDepletionItem.Click += new System.EventHandler(this.HandleImperviousNoDepletion);
      imperviousNaturalAreaItem.Click += new System.EventHandler(this.HandleImperviousNaturalArea);
      perviousNoDepletionItem.Click += new System.EventHandler(this.HandlePerviousNoDepletion);
      perviousNaturalAreaItem.Click += new System.EventHandler(this.HandlePerviousNaturalArea);
    }

    /// <summary>
    /// Pushes model values back into the controls: field controls re-read through RefreshControls
    /// and grids are redrawn with Refresh. It runs on FormatChanged, when the specify start date
    /// flag is set, and after each depletion initialization, which passes null for both arguments
    /// because they are not read here.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
    {
      this.fieldDefinitionControlTemperatureType.RefreshControls();
      this.fieldDefinitionExternalClimateFile.RefreshControls();

      // Evaluated again on every refresh, so toggling the specify flag enables or disables the
      // start date field immediately.
      if ((bool)fieldDefinitionControlSpecifyClimateFileStartDate.FieldDefinition.Value == true)
        this.fieldDefinitionControlClimateFileStartDate.Enabled = true;
      else
        this.fieldDefinitionControlClimateFileStartDate.Enabled = false;

      this.fieldDefinitionControlConstantEvaporation.RefreshControls();
      this.fieldDefinitionEvapDuringDryTime.RefreshControls();
      this.flexGridControlMonthlyEvaporation.Refresh();

      this.flexGridControlMonthlyAverageWindSpeed.Refresh();

      this.fieldDefinitionControlDividingTemperature.RefreshControls();
      this.fieldDefinitionControlATIWeight.RefreshControls();
      this.fieldDefinitionControlNegativeMeltRatio.RefreshControls();
      this.fieldDefinitionControlElevationAboveMSL.RefreshControls();
      this.fieldDefinitionControlLatitude.RefreshControls();
      this.fieldDefinitionControlLongitudeCorrection.RefreshControls();
      this.flexGridControlPanCoefficient.Refresh();
      
      // Redrawing the depletion grid here makes values written by the ArealDepletionElementManager
      // calls visible.
      this.flexGridControlArealDepletion.Refresh();
    }

    /// <summary>
    /// Reads FieldDefinition.ValueSet on the bound controls, so InitializeBindings must already
    /// have set those definitions, or these lines would dereference null.
    /// </summary>
    protected override void InitializeEvents()
    {
      ClimatologyEditorModel.FormatChanged += new FormatChangeHandler(this.ClimateEditorModel_FormatChanged);
      buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      buttonBrowse.Click += new System.EventHandler(buttonBrowse_Click);

      // ValueSet on the type definitions drives the Display methods, so the visible groups follow
      // each new selection.
      this.fieldDefinitionControlEvaporationType.FieldDefinition.ValueSet += new System.EventHandler(this.EvaporationRainfallRunoffSystemAlternativeEditorForm_ValueSet);
      this.fieldDefinitionControlTemperatureType.FieldDefinition.ValueSet += new System.EventHandler(this.FieldDefinitionControlTemperatureType_ValueSet);

      fieldDefinitionControlSpecifyClimateFileStartDate.FieldDefinition.ValueSet += new System.EventHandler(FieldDefinitionControlSpecifyClimateFileStartDate_ValueSet);

      this.fieldDefinitionControlApplyAdjustments.FieldDefinition.ValueSet += new System.EventHandler(fieldDefinitionControlApplyAdjustments_ValueSet);    

      collectionEditorToolbarUserControlTimeSeriesTemperature.DeleteClicked += new System.EventHandler(this.CollectionEditorToolbarUserControlTimeSeriesTemperature_DeleteClicked);

      // Called once after subscribing, so the initial visibility matches the stored types before
      // the user changes anything.
      DisplayTemperatureControls();
      DisplayEvaporationControls();
      DisplayWindSpeedControls();
      DisplayMonthlyAdjustmentControls();       

      this.fieldDefinitionControlWindSpeedType.FieldDefinition.ValueSet += new System.EventHandler(FieldDefinitionControlWindSpeedType_ValueSet);
    }

    /// <summary>
    /// Most captions come from TextManager by a fixed key, and the title format is filled with the
    /// form's localized name and the alternative label.
    /// </summary>
    protected override void InitializeText()
    {
      IAlternative alternative = ClimatologyEditorModel.RainfallRunoffAlternative;

      this.Text = TextManager.Current["ClimatologyRainfallRunoffSystemAlternativeEditorForm.Text", TextManager.Current[this.Name], alternative.Label];
      this.buttonOK.Text = TextManager.Current[this.buttonOK.Name];
      this.buttonCancel.Text = TextManager.Current[this.buttonCancel.Name];
      this.buttonHelp.Text = TextManager.Current[this.buttonHelp.Name];
      this.tabPageAreaDepletion.Text = TextManager.Current["tabPageAreaDepletion"];
      this.tabPageEvaporation.Text = TextManager.Current["tabPageEvaporation"];
      this.tabPageSnowMelt.Text = TextManager.Current["tabPageSnowMelt"];
      this.tabPageTemperature.Text = TextManager.Current["tabPageTemperature"];
      this.tabPageWindSpeed.Text = TextManager.Current["tabPageWindSpeed"];
      // These group boxes use their designer-applied Text as the lookup key, so changing that
      // resource text changes which string is found.
      this.groupBoxExternalClimateFile.Text = TextManager.Current[this.groupBoxExternalClimateFile.Text];
      this.groupBoxTimeSeriesTemperature.Text = TextManager.Current[this.groupBoxTimeSeriesTemperature.Text];
      this.groupBoxConstantEvaporation.Text = TextManager.Current["groupBoxConstantEvaporation"];
      this.groupBoxMonthlyEvaporation.Text = TextManager.Current["groupBoxMonthlyEvaporation"];
      this.groupBoxTimeSeriesEvaporation.Text = TextManager.Current["groupBoxTimeSeriesEvaporation"];
      this.groupBoxClimateFile.Text = TextManager.Current["groupBoxClimateFile"];
      this.groupBoxMonthlyWindSpeed.Text = TextManager.Current[this.groupBoxMonthlyWindSpeed.Text];
      this.labelFractionArea.Text = TextManager.Current["FractionOfAreaCoveredBySnow"];
      this.buttonInitializeImpervious.Text = TextManager.Current["InitializeImpervious"];
      this.buttonInitializePervious.Text = TextManager.Current["InitializePervious"];
    }

    /// <summary>
    /// Detaches handlers that InitializeEvents, InitializeComponent and InitializeVisually
    /// attached; each new delegate compares equal to the original by target and method, so -= finds
    /// it.
    /// </summary>
    protected override void DisposeEvents()
    {
      ClimatologyEditorModel.FormatChanged -= new FormatChangeHandler(this.ClimateEditorModel_FormatChanged);
      buttonOK.Click -= new System.EventHandler(this.buttonOK_Click);
      buttonCancel.Click -= new System.EventHandler(this.buttonCancel_Click);

      buttonBrowse.Click -= new System.EventHandler(buttonBrowse_Click);

      // The type controls are checked for a null definition first, because their ValueSet events
      // belong to the bound definition, not to the control.
      if (this.fieldDefinitionControlTemperatureType.FieldDefinition != null)
      {
        this.fieldDefinitionControlTemperatureType.FieldDefinition.ValueSet -= new System.EventHandler(this.FieldDefinitionControlTemperatureType_ValueSet);
      }

      if (this.fieldDefinitionControlEvaporationType.FieldDefinition != null)
      {
        this.fieldDefinitionControlEvaporationType.FieldDefinition.ValueSet -= new System.EventHandler(this.EvaporationRainfallRunoffSystemAlternativeEditorForm_ValueSet);
      }

      // The temperature graph and report handlers were attached in InitializeComponent, so
      // detaching them here also undoes part of the designer wiring.
      collectionEditorToolbarUserControlTimeSeriesTemperature.GraphClicked -= new System.EventHandler(CollectionEditorToolbarUserControlTimeSeriesTemperature_GraphClicked);
      collectionEditorToolbarUserControlTimeSeriesTemperature.ReportClicked -= new System.EventHandler(CollectionEditorToolbarUserControlTimeSeriesTemperature_ReportClicked);
      collectionEditorToolbarUserControlTimeSeriesTemperature.DeleteClicked -= new System.EventHandler(this.CollectionEditorToolbarUserControlTimeSeriesTemperature_DeleteClicked);

      this.imperviousNoDepletionItem.Click -= new System.EventHandler(this.HandleImperviousNoDepletion);
      this.imperviousNaturalAreaItem.Click -= new System.EventHandler(this.HandleImperviousNaturalArea);
      this.perviousNoDepletionItem.Click -= new System.EventHandler(this.HandlePerviousNoDepletion);
      this.perviousNaturalAreaItem.Click -= new System.EventHandler(this.HandlePerviousNaturalArea);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Casts the base FormModel, so an InvalidCastException follows if the form was built with
    /// another form model type.
    /// </summary>
    private ClimatologyRainfallRunoffSystemAlternativeEditorFormModel ClimatologyFormModel
    {
      get { return (ClimatologyRainfallRunoffSystemAlternativeEditorFormModel)this.FormModel; }
    }
    private ClimatologyRainfallRunoffSystemAlternativeEditorModel ClimatologyEditorModel
    {
      get { return this.ClimatologyFormModel.ClimatologyEditorModel; }
    }

    /// <summary>
    /// These collection form models are read through the form model on each access and not cached
    /// here.
    /// </summary>
    public GenericCollectionEditorFormModel TemperatureCollectionFormModel
    {
      get { return this.ClimatologyFormModel.TemperatureCollectionFormModel; }
    }
    public GenericCollectionEditorFormModel EvaporationCollectionFormModel
    {
      get { return this.ClimatologyFormModel.EvaporationCollectionFormModel; }
    }

    public GenericCollectionEditorFormModel MonthlyAdjustmentsFormModel
    {
      get { return this.ClimatologyFormModel.MonthlyAdjustmentsCollectionFormModel; }
    }

    #endregion
    
    #region Protected Methods
    /// <summary>
    /// Sets the dialog result, commits the editor model, then closes, so the commit happens while
    /// the form is still open.
    /// </summary>
    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.OK;

      ClimatologyEditorModel.Commit();
      this.Close();
    }
    /// <summary>
    /// Any format change on the editor model is answered with a full control refresh.
    /// </summary>
    private void ClimateEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      this.RefreshBoundControls(aobject, afea);
    }

    private void FieldDefinitionControlTemperatureType_ValueSet(object sender, System.EventArgs e)
    {
      DisplayTemperatureControls();
    }
    private void FieldDefinitionControlWindSpeedType_ValueSet(object sender, System.EventArgs e)
    {
      DisplayWindSpeedControls();
    }

    private void fieldDefinitionControlApplyAdjustments_ValueSet(object sender, System.EventArgs e)
    {
     DisplayMonthlyAdjustmentControls();
    }

    /// <summary>
    /// Only ClimateFile and MonthlyAverages are handled, and any other value leaves the group box
    /// visibility as it was. The cast assumes the field holds a WindSpeedType.
    /// </summary>
    private void DisplayWindSpeedControls()
    {
      IBindingFieldDefinition tempDataTypeField = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.WindSpeedDataType);
      switch ((WindSpeedType)tempDataTypeField.Value)
      {
        case WindSpeedType.ClimateFile:
          groupBoxMonthlyWindSpeed.Visible = false;
          break;
        case WindSpeedType.MonthlyAverages:
          groupBoxMonthlyWindSpeed.Visible = true;
          break;
      }
    }

    /// <summary>
    /// A full refresh is how the start date field's Enabled state gets evaluated again after the
    /// flag changes.
    /// </summary>
    private void FieldDefinitionControlSpecifyClimateFileStartDate_ValueSet(object sender, System.EventArgs e)
    {
      RefreshBoundControls(sender, e);
    }

    /// <summary>
    /// Shows at most one adjustment input: Monthly shows the grid group box, Constant shows the
    /// single value control, and None or any unknown value hides both.
    /// </summary>
    private void DisplayMonthlyAdjustmentControls()
    {
      IBindingFieldDefinition adjustmentsType = ClimatologyEditorModel.BindingFieldDefinitionNamed("ClimateAdjustmentType");
      switch ((ClimateAdjustmentType)adjustmentsType.Value)
      {
          case ClimateAdjustmentType.Monthly:
              AdjustmentsGroupBox.Visible = true;
              climateAdjustmentFieldDefControl.Visible = false;
              break;
          case ClimateAdjustmentType.Constant:
              climateAdjustmentFieldDefControl.Visible = true;
              AdjustmentsGroupBox.Visible = false;
              break;
          case ClimateAdjustmentType.None:
          default:
              AdjustmentsGroupBox.Visible = false;
              climateAdjustmentFieldDefControl.Visible = false;
              break;
      }
    }

    /// <summary>
    /// Shows the input group that matches the temperature source. NodeData hides both groups,
    /// TimeSeriesTemperature shows the series group, ExternalClimateFile shows the file group, and
    /// any other value changes nothing.
    /// </summary>
    private void DisplayTemperatureControls()
    {
      IBindingFieldDefinition tempDataTypeField = ClimatologyEditorModel.BindingFieldDefinitionNamed(ClimatologyRainfallRunoffSystemAlternativeEditorModel.TemperatureDataType);
      switch ((TemperatureType)tempDataTypeField.Value)
      {
        default:
          break;
        case TemperatureType.NodeData:
          groupBoxTimeSeriesTemperature.Visible = false;
          groupBoxExternalClimateFile.Visible = false;
          break;
        case TemperatureType.TimeSeriesTemperature:
          groupBoxTimeSeriesTemperature.Visible = true;
          // BringToFront puts the shown group at the top of the tab page's z-order, so no sibling
          // is drawn over it.
          groupBoxTimeSeriesTemperature.BringToFront();
          groupBoxExternalClimateFile.Visible = false;
          break;
        case TemperatureType.ExternalClimateFile:
          groupBoxTimeSeriesTemperature.Visible = false;
          groupBoxExternalClimateFile.Visible = true;
          // Units visibility is worked out again each time the external file option is chosen, as
          // in InitializeBindings and the Browse handler.
          this.fieldDefinitionControlClimateFileUnits.Visible = this.ClimatologyFormModel.ShouldDisplayClimateFileUnit();
          groupBoxExternalClimateFile.BringToFront();
          break;
      }
    }

    /// <summary>
    /// Sets visibility of the four evaporation input groups and the two shared fields from the
    /// evaporation type. For example, Pan shows groupBoxClimateFile with the pan coefficient grid
    /// and hides the other three, while PenmanMonteith hides all four and keeps only the shared
    /// fields. NoEvaporationType hides everything, and an unknown value changes nothing.
    /// </summary>
    private void DisplayEvaporationControls()
    {
      IBindingFieldDefinition monthlyPatternSoilMoistureField = ClimatologyEditorModel.BindingFieldDefinitionNamed("EvaporationType");
      switch ((EvaporationTypeEnum)monthlyPatternSoilMoistureField.Value)
      {
        default:
          break;
        case EvaporationTypeEnum.NoEvaporationType:
          groupBoxConstantEvaporation.Visible = false;
          groupBoxMonthlyEvaporation.Visible = false;
          groupBoxTimeSeriesEvaporation.Visible = false;
          groupBoxClimateFile.Visible = false;
          fieldDefinitionControlSoilRecoveryPattern.Visible = false;
          fieldDefinitionEvapDuringDryTime.Visible = false;
          break;
        case EvaporationTypeEnum.ConstantEvaporationType:
          {
            fieldDefinitionEvapDuringDryTime.Visible = true;
            groupBoxConstantEvaporation.Visible = true;
            groupBoxMonthlyEvaporation.Visible = false;
            groupBoxTimeSeriesEvaporation.Visible = false;
            groupBoxClimateFile.Visible = false;
            // The pattern selector becomes visible only if InitializeBindings found its field, so
            // a missing field keeps it hidden for every type.
            if (fieldDefinitionControlSoilRecoveryPattern.FieldDefinition != null)
              fieldDefinitionControlSoilRecoveryPattern.Visible = true;
            break;
          }
        case EvaporationTypeEnum.MonthlyEvaporationType:
          {
            fieldDefinitionEvapDuringDryTime.Visible = true;
            groupBoxMonthlyEvaporation.Visible = true;
            groupBoxConstantEvaporation.Visible = false;
            groupBoxTimeSeriesEvaporation.Visible = false;
            groupBoxClimateFile.Visible = false;
            if (fieldDefinitionControlSoilRecoveryPattern.FieldDefinition != null)
              fieldDefinitionControlSoilRecoveryPattern.Visible = true;
            break;
          }
        case EvaporationTypeEnum.TimeSeriesEvaporationType:
          {
            fieldDefinitionEvapDuringDryTime.Visible = true;
            groupBoxTimeSeriesEvaporation.Visible = true;
            groupBoxConstantEvaporation.Visible = false;
            groupBoxMonthlyEvaporation.Visible = false;
            groupBoxClimateFile.Visible = false;
            if (fieldDefinitionControlSoilRecoveryPattern.FieldDefinition != null)
              fieldDefinitionControlSoilRecoveryPattern.Visible = true;
            break;
          }
        case EvaporationTypeEnum.PenmanMonteith:
          {
            fieldDefinitionEvapDuringDryTime.Visible = true;
            groupBoxClimateFile.Visible = false;
            groupBoxTimeSeriesEvaporation.Visible = false;
            groupBoxConstantEvaporation.Visible = false;
            groupBoxMonthlyEvaporation.Visible = false;
            if (fieldDefinitionControlSoilRecoveryPattern.FieldDefinition != null)
              fieldDefinitionControlSoilRecoveryPattern.Visible = true;
            break;
          }
        case EvaporationTypeEnum.Pan:
          {
            fieldDefinitionEvapDuringDryTime.Visible = true;
            groupBoxClimateFile.Visible = true;
            groupBoxTimeSeriesEvaporation.Visible = false;
            groupBoxConstantEvaporation.Visible = false;
            groupBoxMonthlyEvaporation.Visible = false;
            if (fieldDefinitionControlSoilRecoveryPattern.FieldDefinition != null)
              fieldDefinitionControlSoilRecoveryPattern.Visible = true;
            break;
          }
      }
    }

    /// <summary>
    /// Calls CancelEdit on the four table models, then on the evaporation collection editor when
    /// its definition and editor both exist, and last on the editor model itself, before closing.
    /// Nothing is committed on this path.
    /// </summary>
    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;

      ClimatologyEditorModel.ArealDepletionTableEditorModel.CancelEdit();
      ClimatologyEditorModel.MonthlyAverageWindSpeedTableEditorModel.CancelEdit();
      ClimatologyEditorModel.MonthlyEvaporationTableEditorModel.CancelEdit();
      ClimatologyEditorModel.MonthlyPanCoefficientTableEditorModel.CancelEdit();
      if (EvaporationCollectionFormModel.CollectionFieldDefinition != null && EvaporationCollectionFormModel.CollectionFieldDefinition.EditorModel != null)
        EvaporationCollectionFormModel.CollectionFieldDefinition.EditorModel.CancelEdit();

      ClimatologyEditorModel.CancelEdit();

      this.Close();
      }
    /// <summary>
    /// Opens a file prompt filtered on .dat, .txt and all files, with the three patterns passed as
    /// arguments to a localized filter format. Cancelling the prompt leaves the field untouched.
    /// </summary>
    private void buttonBrowse_Click(object sender, System.EventArgs e)
    {
      OpenFileWrapper browser = new OpenFileWrapper();
      string filter = string.Format(CultureInfo.CurrentCulture, TextManager.Current["FileFilterDataFileTextFileAllFiles",
        @"(*.dat)|*.dat|", @"(*.txt)|*.txt|", @"(*.*)|*.*"]);
      browser.Filter = filter;
      DialogResult diagResult = browser.ShowPrompt(this, false);

      if (diagResult == DialogResult.OK)
      {
        // Stores the prompt's local file path in the bound field and refreshes the control so the
        // path shows. It then checks the file type again so the units field visibility matches the
        // new file.
        this.fieldDefinitionExternalClimateFile.FieldDefinition.Value = browser.FileProxy.LocalFileName;
        this.fieldDefinitionExternalClimateFile.RefreshControls();

        ClimatologyFormModel.CheckFileType();

        this.fieldDefinitionControlClimateFileUnits.Visible = ClimatologyFormModel.ShouldDisplayClimateFileUnit();

      }
    }

    /// <summary>
    /// Deletes the rows selected in the temperature series grid.
    /// </summary>
    private void CollectionEditorToolbarUserControlTimeSeriesTemperature_DeleteClicked(object sender, System.EventArgs e)
    {
      collectionFieldDefinitionControlTimeSeriesTemperature.FlexGridControl.DeleteSelectedItems();
    }

    /// <summary>
    /// Updates visibility after the evaporation type is set.
    /// </summary>
    private void EvaporationRainfallRunoffSystemAlternativeEditorForm_ValueSet(object sender, System.EventArgs e)
    {
      DisplayEvaporationControls();
    }
    #endregion

    private void buttonImperviousNaturalArea_Click(object sender, System.EventArgs e)
    {
      ClimatologyEditorModel.ArealDepletionElementManager.SetImperviousNaturalArea();
      RefreshBoundControls(null, null);
    }

    /// <summary>
    /// Shows the pervious menu beside the Initialize Pervious button. The point (Width, 0) is
    /// relative to the button, so for an 80 pixel wide button the menu opens at x = 80, y = 0, its
    /// top right corner. A new ContextMenu is built on each click around the shared items.
    /// </summary>
    private void buttonPerviousNoDepletion_Click(object sender, System.EventArgs e)
    {
      ContextMenu menu = new ContextMenu();
      menu.MenuItems.Add(perviousNoDepletionItem);
      menu.MenuItems.Add(perviousNaturalAreaItem);
      menu.Show(buttonInitializePervious, new System.Drawing.Point(buttonInitializePervious.Width, 0));
    }

    /// <summary>
    /// Each of the four menu handlers calls one ArealDepletionElementManager setter on the editor
    /// model, then refreshes so the depletion grid shows the new values.
    /// </summary>
    private void HandleImperviousNoDepletion(object sender, System.EventArgs e)
    {
      ClimatologyEditorModel.ArealDepletionElementManager.SetImperviousNoDepletion();
      RefreshBoundControls(null, null);
    }

    private void HandleImperviousNaturalArea(object sender, System.EventArgs e)
    {
      ClimatologyEditorModel.ArealDepletionElementManager.SetImperviousNaturalArea();
      RefreshBoundControls(null, null);
    }

    private void HandlePerviousNoDepletion(object sender, System.EventArgs e)
    {
      ClimatologyEditorModel.ArealDepletionElementManager.SetPerviousNoDepletion();
      RefreshBoundControls(null, null);
    }

    private void HandlePerviousNaturalArea(object sender, System.EventArgs e)
    {
      ClimatologyEditorModel.ArealDepletionElementManager.SetPerviousNaturalArea();
      RefreshBoundControls(null, null);
    }

    private void buttonPerviousNaturalArea_Click(object sender, System.EventArgs e)
    {
      ClimatologyEditorModel.ArealDepletionElementManager.SetPerviousNaturalArea();
      RefreshBoundControls(null, null);
    }

    /// <summary>
    /// Works like the pervious menu, but anchored at the impervious button's top right corner and
    /// holding the two impervious items.
    /// </summary>
    private void buttonImperviousNoDepletion_Click(object sender, System.EventArgs e)
    {
      ContextMenu menu = new ContextMenu();
      menu.MenuItems.Add(imperviousNoDepletionItem);
      menu.MenuItems.Add(imperviousNaturalAreaItem);
      menu.Show(buttonInitializeImpervious, new System.Drawing.Point(buttonInitializeImpervious.Width, 0));
    }

    private void buttonReport_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Calls HandleLeave on the grid first, then sets the label, type name and a string measuring
    /// delegate on the temperature collection form model before opening the report with the grid's
    /// current sort and filter. OpenReport runs inside the using block because the delegate is
    /// bound to a Graphics object that is disposed at the block's end.
    /// </summary>
    private void CollectionEditorToolbarUserControlTimeSeriesTemperature_ReportClicked(object sender, System.EventArgs e)
    {
      this.collectionFieldDefinitionControlTimeSeriesTemperature.HandleLeave();
      using (System.Drawing.Graphics graphics = this.CreateGraphics())
      {
          this.ClimatologyFormModel.TemperatureCollectionFormModel.MeasureStringDelegate = new MeasureStringDelegate(graphics.MeasureString);
          this.ClimatologyFormModel.TemperatureCollectionFormModel.DomainElementLabel = this.ClimatologyFormModel.ClimatologyEditorModel.RainfallRunoffAlternative.Label;
          // The type name is looked up in TextManager by the Name of the alternative's type.
          this.ClimatologyFormModel.TemperatureCollectionFormModel.DomainElementTypeName = TextManager.Current[this.ClimatologyFormModel.ClimatologyEditorModel.RainfallRunoffAlternative.AlternativeType().Name];
          this.ClimatologyFormModel.TemperatureCollectionFormModel.OpenReport(this, ((ISelectableTableEditorModel)this.collectionFieldDefinitionControlTimeSeriesTemperature.CollectionTableModel).SortContext, ((ISelectableTableEditorModel)this.collectionFieldDefinitionControlTimeSeriesTemperature.CollectionTableModel).FilterContext);
      }
    }

    /// <summary>
    /// Calls HandleLeave and commits the temperature collection editor model before building the
    /// graph form, so the graph opens on committed edits. The graph is shown as a dialog owned by
    /// this form.
    /// </summary>
    private void CollectionEditorToolbarUserControlTimeSeriesTemperature_GraphClicked(object sender, System.EventArgs e)
    {
        this.collectionFieldDefinitionControlTimeSeriesTemperature.HandleLeave();
        CollectionDomainFieldDefinition collectionFieldDefinition = this.TemperatureCollectionFormModel.CollectionFieldDefinition;
        collectionFieldDefinition.EditorModel.Commit();
        GenericGraphViewerFormModel formModel = new GenericGraphViewerFormModel(
            TextManager.Current["TemperatureTimeSeriesCurve"],
            TextManager.Current["TemperatureTimeSeriesCurve"],
            ClimatologyFormModel.ClimatologyEditorModel.TemperatureTimeSeriesGraphModel);
        GenericGraphViewerForm instance = new GenericGraphViewerForm(formModel);
        FormLibrary.ShowDialog(instance, this, true);
    }

    /// <summary>
    /// Same steps as the temperature report but for the evaporation series, with HandleLeave called
    /// inside the using block.
    /// </summary>
    private void collectionEditorToolbarUserControlTimeSeriesEvaporation_ReportClicked(object sender, System.EventArgs e)
    {
      using (System.Drawing.Graphics graphics = this.CreateGraphics())
      {
        this.collectionFieldDefinitionControlTimeSeriesEvaporation.HandleLeave();
        this.ClimatologyFormModel.EvaporationCollectionFormModel.MeasureStringDelegate = new MeasureStringDelegate(graphics.MeasureString);
        this.ClimatologyFormModel.EvaporationCollectionFormModel.DomainElementLabel = this.ClimatologyFormModel.ClimatologyEditorModel.RainfallRunoffAlternative.Label;
        this.ClimatologyFormModel.EvaporationCollectionFormModel.DomainElementTypeName = TextManager.Current[this.ClimatologyFormModel.ClimatologyEditorModel.RainfallRunoffAlternative.AlternativeType().Name];
        this.ClimatologyFormModel.EvaporationCollectionFormModel.OpenReport(this, ((ISelectableTableEditorModel)this.collectionFieldDefinitionControlTimeSeriesEvaporation.CollectionTableModel).SortContext, ((ISelectableTableEditorModel)this.collectionFieldDefinitionControlTimeSeriesEvaporation.CollectionTableModel).FilterContext);
      }
    }

    /// <summary>
    /// Passes the graph request to the form model's OpenGraph and commits nothing here, unlike the
    /// temperature graph. The cast needs the control's definition to be a
    /// CollectionDomainFieldDefinition.
    /// </summary>
    private void collectionEditorToolbarUserControlTimeSeriesEvaporation_GraphClicked(object sender, System.EventArgs e)
    {
      this.collectionFieldDefinitionControlTimeSeriesEvaporation.HandleLeave();
      this.ClimatologyFormModel.EvaporationCollectionFormModel.OpenGraph(this, (CollectionDomainFieldDefinition)this.collectionFieldDefinitionControlTimeSeriesEvaporation.CollectionDomainFieldDefinition);
    }

    /// <summary>
    /// Deletes the rows selected in the evaporation series grid.
    /// </summary>
    private void collectionEditorToolbarUserControlTimeSeriesEvaporation_DeleteClicked(object sender, System.EventArgs e)
    {
      collectionFieldDefinitionControlTimeSeriesEvaporation.FlexGridControl.DeleteSelectedItems();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClimatologyRainfallRunoffSystemAlternativeEditorForm));
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.tabPageAreaDepletion = new System.Windows.Forms.TabPage();
      this.flexGridControlArealDepletion = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.labelFractionArea = new System.Windows.Forms.Label();
      this.buttonInitializePervious = new System.Windows.Forms.Button();
      this.buttonInitializeImpervious = new System.Windows.Forms.Button();
      this.tabPageSnowMelt = new System.Windows.Forms.TabPage();
      this.fieldDefinitionControlLongitudeCorrection = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlLatitude = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlElevationAboveMSL = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlNegativeMeltRatio = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlATIWeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlDividingTemperature = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabPageWindSpeed = new System.Windows.Forms.TabPage();
      this.fieldDefinitionControlWindSpeedType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxMonthlyWindSpeed = new System.Windows.Forms.GroupBox();
      this.flexGridControlMonthlyAverageWindSpeed = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.tabPageEvaporation = new System.Windows.Forms.TabPage();
      this.fieldDefinitionEvapDuringDryTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlSoilRecoveryPattern = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEvaporationType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxMonthlyEvaporation = new System.Windows.Forms.GroupBox();
      this.flexGridControlMonthlyEvaporation = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.groupBoxClimateFile = new System.Windows.Forms.GroupBox();
      this.flexGridControlPanCoefficient = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.groupBoxTimeSeriesEvaporation = new System.Windows.Forms.GroupBox();
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
      this.collectionFieldDefinitionControlTimeSeriesEvaporation = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
      this.groupBoxConstantEvaporation = new System.Windows.Forms.GroupBox();
      this.fieldDefinitionControlConstantEvaporation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabPageTemperature = new System.Windows.Forms.TabPage();
      this.fieldDefinitionControlTemperatureType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxExternalClimateFile = new System.Windows.Forms.GroupBox();
      this.fieldDefinitionControlClimateFileUnits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlClimateFileStartDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlSpecifyClimateFileStartDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.buttonBrowse = new System.Windows.Forms.Button();
      this.fieldDefinitionExternalClimateFile = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxTimeSeriesTemperature = new System.Windows.Forms.GroupBox();
      this.collectionEditorToolbarUserControlTimeSeriesTemperature = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
      this.collectionFieldDefinitionControlTimeSeriesTemperature = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
      this.tabControlClimatology = new System.Windows.Forms.TabControl();
      this.tabPageAdjustments = new System.Windows.Forms.TabPage();
      this.AdjustmentsGroupBox = new System.Windows.Forms.GroupBox();
      this.collectionFieldDefinitionMonthlyAdjustments = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
      this.fieldDefinitionControlApplyAdjustments = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.climateAdjustmentFieldDefControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabPageAreaDepletion.SuspendLayout();
      this.tabPageSnowMelt.SuspendLayout();
      this.tabPageWindSpeed.SuspendLayout();
      this.groupBoxMonthlyWindSpeed.SuspendLayout();
      this.tabPageEvaporation.SuspendLayout();
      this.groupBoxMonthlyEvaporation.SuspendLayout();
      this.groupBoxClimateFile.SuspendLayout();
      this.groupBoxTimeSeriesEvaporation.SuspendLayout();
      this.groupBoxConstantEvaporation.SuspendLayout();
      this.tabPageTemperature.SuspendLayout();
      this.groupBoxExternalClimateFile.SuspendLayout();
      this.groupBoxTimeSeriesTemperature.SuspendLayout();
      this.tabControlClimatology.SuspendLayout();
      this.tabPageAdjustments.SuspendLayout();
      this.AdjustmentsGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // tabPageAreaDepletion
      // 
      this.tabPageAreaDepletion.Controls.Add(this.flexGridControlArealDepletion);
      this.tabPageAreaDepletion.Controls.Add(this.labelFractionArea);
      this.tabPageAreaDepletion.Controls.Add(this.buttonInitializePervious);
      this.tabPageAreaDepletion.Controls.Add(this.buttonInitializeImpervious);
      resources.ApplyResources(this.tabPageAreaDepletion, "tabPageAreaDepletion");
      this.tabPageAreaDepletion.Name = "tabPageAreaDepletion";
      // 
      // flexGridControlArealDepletion
      // 
      this.flexGridControlArealDepletion.AllowGlobalEdit = true;
      this.flexGridControlArealDepletion.AllowQueryBasedFiltering = false;
      resources.ApplyResources(this.flexGridControlArealDepletion, "flexGridControlArealDepletion");
      this.flexGridControlArealDepletion.ApplicationModel = null;
      this.flexGridControlArealDepletion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.flexGridControlArealDepletion.CausesValidation = false;
      this.flexGridControlArealDepletion.IsDockingWindow = false;
      this.flexGridControlArealDepletion.ListViewMode = false;
      this.flexGridControlArealDepletion.Name = "flexGridControlArealDepletion";
      this.flexGridControlArealDepletion.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
      this.flexGridControlArealDepletion.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlArealDepletion, ((bool)(resources.GetObject("flexGridControlArealDepletion.ShowHelp"))));
      this.flexGridControlArealDepletion.SupportsColumnTooltips = false;
      this.flexGridControlArealDepletion.TableModel = null;
      // 
      // labelFractionArea
      // 
      resources.ApplyResources(this.labelFractionArea, "labelFractionArea");
      this.labelFractionArea.Name = "labelFractionArea";
      // 
      // buttonInitializePervious
      // 
      resources.ApplyResources(this.buttonInitializePervious, "buttonInitializePervious");
      this.buttonInitializePervious.Name = "buttonInitializePervious";
      this.buttonInitializePervious.UseVisualStyleBackColor = true;
      this.buttonInitializePervious.Click += new System.EventHandler(this.buttonPerviousNoDepletion_Click);
      // 
      // buttonInitializeImpervious
      // 
      resources.ApplyResources(this.buttonInitializeImpervious, "buttonInitializeImpervious");
      this.buttonInitializeImpervious.Name = "buttonInitializeImpervious";
      this.buttonInitializeImpervious.UseVisualStyleBackColor = true;
      this.buttonInitializeImpervious.Click += new System.EventHandler(this.buttonImperviousNoDepletion_Click);
      // 
      // tabPageSnowMelt
      // 
      this.tabPageSnowMelt.Controls.Add(this.fieldDefinitionControlLongitudeCorrection);
      this.tabPageSnowMelt.Controls.Add(this.fieldDefinitionControlLatitude);
      this.tabPageSnowMelt.Controls.Add(this.fieldDefinitionControlElevationAboveMSL);
      this.tabPageSnowMelt.Controls.Add(this.fieldDefinitionControlNegativeMeltRatio);
      this.tabPageSnowMelt.Controls.Add(this.fieldDefinitionControlATIWeight);
      this.tabPageSnowMelt.Controls.Add(this.fieldDefinitionControlDividingTemperature);
      resources.ApplyResources(this.tabPageSnowMelt, "tabPageSnowMelt");
      this.tabPageSnowMelt.Name = "tabPageSnowMelt";
      // 
      // fieldDefinitionControlLongitudeCorrection
      // 
      this.fieldDefinitionControlLongitudeCorrection.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlLongitudeCorrection.FieldDefinition = null;
      this.fieldDefinitionControlLongitudeCorrection.FieldDefinitionName = null;
      this.fieldDefinitionControlLongitudeCorrection.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlLongitudeCorrection, "fieldDefinitionControlLongitudeCorrection");
      this.fieldDefinitionControlLongitudeCorrection.Name = "fieldDefinitionControlLongitudeCorrection";
      this.fieldDefinitionControlLongitudeCorrection.ReadOnlyDelegate = null;
      this.fieldDefinitionControlLongitudeCorrection.StandardCheckBox = false;
      this.fieldDefinitionControlLongitudeCorrection.SupportsTooltips = false;
      this.fieldDefinitionControlLongitudeCorrection.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlLongitudeCorrection.UseDropdownButton = false;
      this.fieldDefinitionControlLongitudeCorrection.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlLatitude
      // 
      this.fieldDefinitionControlLatitude.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlLatitude.FieldDefinition = null;
      this.fieldDefinitionControlLatitude.FieldDefinitionName = null;
      this.fieldDefinitionControlLatitude.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlLatitude, "fieldDefinitionControlLatitude");
      this.fieldDefinitionControlLatitude.Name = "fieldDefinitionControlLatitude";
      this.fieldDefinitionControlLatitude.ReadOnlyDelegate = null;
      this.fieldDefinitionControlLatitude.StandardCheckBox = false;
      this.fieldDefinitionControlLatitude.SupportsTooltips = false;
      this.fieldDefinitionControlLatitude.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlLatitude.UseDropdownButton = false;
      this.fieldDefinitionControlLatitude.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlElevationAboveMSL
      // 
      this.fieldDefinitionControlElevationAboveMSL.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlElevationAboveMSL.FieldDefinition = null;
      this.fieldDefinitionControlElevationAboveMSL.FieldDefinitionName = null;
      this.fieldDefinitionControlElevationAboveMSL.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlElevationAboveMSL, "fieldDefinitionControlElevationAboveMSL");
      this.fieldDefinitionControlElevationAboveMSL.Name = "fieldDefinitionControlElevationAboveMSL";
      this.fieldDefinitionControlElevationAboveMSL.ReadOnlyDelegate = null;
      this.fieldDefinitionControlElevationAboveMSL.StandardCheckBox = false;
      this.fieldDefinitionControlElevationAboveMSL.SupportsTooltips = false;
      this.fieldDefinitionControlElevationAboveMSL.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlElevationAboveMSL.UseDropdownButton = false;
      this.fieldDefinitionControlElevationAboveMSL.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlNegativeMeltRatio
      // 
      this.fieldDefinitionControlNegativeMeltRatio.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlNegativeMeltRatio.FieldDefinition = null;
      this.fieldDefinitionControlNegativeMeltRatio.FieldDefinitionName = null;
      this.fieldDefinitionControlNegativeMeltRatio.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlNegativeMeltRatio, "fieldDefinitionControlNegativeMeltRatio");
      this.fieldDefinitionControlNegativeMeltRatio.Name = "fieldDefinitionControlNegativeMeltRatio";
      this.fieldDefinitionControlNegativeMeltRatio.ReadOnlyDelegate = null;
      this.fieldDefinitionControlNegativeMeltRatio.StandardCheckBox = false;
      this.fieldDefinitionControlNegativeMeltRatio.SupportsTooltips = false;
      this.fieldDefinitionControlNegativeMeltRatio.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlNegativeMeltRatio.UseDropdownButton = false;
      this.fieldDefinitionControlNegativeMeltRatio.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlATIWeight
      // 
      this.fieldDefinitionControlATIWeight.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlATIWeight.FieldDefinition = null;
      this.fieldDefinitionControlATIWeight.FieldDefinitionName = null;
      this.fieldDefinitionControlATIWeight.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlATIWeight, "fieldDefinitionControlATIWeight");
      this.fieldDefinitionControlATIWeight.Name = "fieldDefinitionControlATIWeight";
      this.fieldDefinitionControlATIWeight.ReadOnlyDelegate = null;
      this.fieldDefinitionControlATIWeight.StandardCheckBox = false;
      this.fieldDefinitionControlATIWeight.SupportsTooltips = false;
      this.fieldDefinitionControlATIWeight.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlATIWeight.UseDropdownButton = false;
      this.fieldDefinitionControlATIWeight.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlDividingTemperature
      // 
      this.fieldDefinitionControlDividingTemperature.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlDividingTemperature.FieldDefinition = null;
      this.fieldDefinitionControlDividingTemperature.FieldDefinitionName = null;
      this.fieldDefinitionControlDividingTemperature.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlDividingTemperature, "fieldDefinitionControlDividingTemperature");
      this.fieldDefinitionControlDividingTemperature.Name = "fieldDefinitionControlDividingTemperature";
      this.fieldDefinitionControlDividingTemperature.ReadOnlyDelegate = null;
      this.fieldDefinitionControlDividingTemperature.StandardCheckBox = false;
      this.fieldDefinitionControlDividingTemperature.SupportsTooltips = false;
      this.fieldDefinitionControlDividingTemperature.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlDividingTemperature.UseDropdownButton = false;
      this.fieldDefinitionControlDividingTemperature.UseExtraEditButton2 = false;
      // 
      // tabPageWindSpeed
      // 
      this.tabPageWindSpeed.Controls.Add(this.fieldDefinitionControlWindSpeedType);
      this.tabPageWindSpeed.Controls.Add(this.groupBoxMonthlyWindSpeed);
      resources.ApplyResources(this.tabPageWindSpeed, "tabPageWindSpeed");
      this.tabPageWindSpeed.Name = "tabPageWindSpeed";
      // 
      // fieldDefinitionControlWindSpeedType
      // 
      this.fieldDefinitionControlWindSpeedType.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlWindSpeedType.ControlWidthPercent = 60;
      this.fieldDefinitionControlWindSpeedType.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlWindSpeedType.FieldDefinition = null;
      this.fieldDefinitionControlWindSpeedType.FieldDefinitionName = null;
      this.fieldDefinitionControlWindSpeedType.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlWindSpeedType.LabelWidthPercent = 40;
      resources.ApplyResources(this.fieldDefinitionControlWindSpeedType, "fieldDefinitionControlWindSpeedType");
      this.fieldDefinitionControlWindSpeedType.ManualSizing = true;
      this.fieldDefinitionControlWindSpeedType.Name = "fieldDefinitionControlWindSpeedType";
      this.fieldDefinitionControlWindSpeedType.ReadOnlyDelegate = null;
      this.fieldDefinitionControlWindSpeedType.SupportsTooltips = false;
      this.fieldDefinitionControlWindSpeedType.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlWindSpeedType.UseDropdownButton = false;
      this.fieldDefinitionControlWindSpeedType.UseExtraEditButton2 = false;
      // 
      // groupBoxMonthlyWindSpeed
      // 
      resources.ApplyResources(this.groupBoxMonthlyWindSpeed, "groupBoxMonthlyWindSpeed");
      this.groupBoxMonthlyWindSpeed.Controls.Add(this.flexGridControlMonthlyAverageWindSpeed);
      this.groupBoxMonthlyWindSpeed.Name = "groupBoxMonthlyWindSpeed";
      this.groupBoxMonthlyWindSpeed.TabStop = false;
      // 
      // flexGridControlMonthlyAverageWindSpeed
      // 
      this.flexGridControlMonthlyAverageWindSpeed.AllowGlobalEdit = true;
      this.flexGridControlMonthlyAverageWindSpeed.AllowQueryBasedFiltering = false;
      resources.ApplyResources(this.flexGridControlMonthlyAverageWindSpeed, "flexGridControlMonthlyAverageWindSpeed");
      this.flexGridControlMonthlyAverageWindSpeed.ApplicationModel = null;
      this.flexGridControlMonthlyAverageWindSpeed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.flexGridControlMonthlyAverageWindSpeed.CausesValidation = false;
      this.flexGridControlMonthlyAverageWindSpeed.IsDockingWindow = false;
      this.flexGridControlMonthlyAverageWindSpeed.ListViewMode = false;
      this.flexGridControlMonthlyAverageWindSpeed.Name = "flexGridControlMonthlyAverageWindSpeed";
      this.flexGridControlMonthlyAverageWindSpeed.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
      this.flexGridControlMonthlyAverageWindSpeed.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlMonthlyAverageWindSpeed, ((bool)(resources.GetObject("flexGridControlMonthlyAverageWindSpeed.ShowHelp"))));
      this.flexGridControlMonthlyAverageWindSpeed.SupportsColumnTooltips = false;
      this.flexGridControlMonthlyAverageWindSpeed.TableModel = null;
      // 
      // tabPageEvaporation
      // 
      this.tabPageEvaporation.Controls.Add(this.fieldDefinitionEvapDuringDryTime);
      this.tabPageEvaporation.Controls.Add(this.fieldDefinitionControlSoilRecoveryPattern);
      this.tabPageEvaporation.Controls.Add(this.fieldDefinitionControlEvaporationType);
      this.tabPageEvaporation.Controls.Add(this.groupBoxMonthlyEvaporation);
      this.tabPageEvaporation.Controls.Add(this.groupBoxClimateFile);
      this.tabPageEvaporation.Controls.Add(this.groupBoxTimeSeriesEvaporation);
      this.tabPageEvaporation.Controls.Add(this.groupBoxConstantEvaporation);
      resources.ApplyResources(this.tabPageEvaporation, "tabPageEvaporation");
      this.tabPageEvaporation.Name = "tabPageEvaporation";
      // 
      // fieldDefinitionEvapDuringDryTime
      // 
      this.fieldDefinitionEvapDuringDryTime.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionEvapDuringDryTime.ControlWidthPercent = 60;
      this.fieldDefinitionEvapDuringDryTime.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionEvapDuringDryTime.FieldDefinition = null;
      this.fieldDefinitionEvapDuringDryTime.FieldDefinitionName = null;
      this.fieldDefinitionEvapDuringDryTime.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionEvapDuringDryTime.LabelWidthPercent = 40;
      resources.ApplyResources(this.fieldDefinitionEvapDuringDryTime, "fieldDefinitionEvapDuringDryTime");
      this.fieldDefinitionEvapDuringDryTime.ManualSizing = true;
      this.fieldDefinitionEvapDuringDryTime.Name = "fieldDefinitionEvapDuringDryTime";
      this.fieldDefinitionEvapDuringDryTime.ReadOnlyDelegate = null;
      this.fieldDefinitionEvapDuringDryTime.SupportsTooltips = false;
      this.fieldDefinitionEvapDuringDryTime.TooltipAutoPopDelay = 0;
      this.fieldDefinitionEvapDuringDryTime.UseDropdownButton = false;
      this.fieldDefinitionEvapDuringDryTime.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlSoilRecoveryPattern
      // 
      resources.ApplyResources(this.fieldDefinitionControlSoilRecoveryPattern, "fieldDefinitionControlSoilRecoveryPattern");
      this.fieldDefinitionControlSoilRecoveryPattern.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlSoilRecoveryPattern.ControlWidthPercent = 60;
      this.fieldDefinitionControlSoilRecoveryPattern.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlSoilRecoveryPattern.FieldDefinition = null;
      this.fieldDefinitionControlSoilRecoveryPattern.FieldDefinitionName = null;
      this.fieldDefinitionControlSoilRecoveryPattern.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlSoilRecoveryPattern.LabelWidthPercent = 40;
      this.fieldDefinitionControlSoilRecoveryPattern.ManualSizing = true;
      this.fieldDefinitionControlSoilRecoveryPattern.Name = "fieldDefinitionControlSoilRecoveryPattern";
      this.fieldDefinitionControlSoilRecoveryPattern.ReadOnlyDelegate = null;
      this.fieldDefinitionControlSoilRecoveryPattern.SupportsTooltips = false;
      this.fieldDefinitionControlSoilRecoveryPattern.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlSoilRecoveryPattern.UseDropdownButton = false;
      this.fieldDefinitionControlSoilRecoveryPattern.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlEvaporationType
      // 
      this.fieldDefinitionControlEvaporationType.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlEvaporationType.ControlWidthPercent = 60;
      this.fieldDefinitionControlEvaporationType.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlEvaporationType.FieldDefinition = null;
      this.fieldDefinitionControlEvaporationType.FieldDefinitionName = null;
      this.fieldDefinitionControlEvaporationType.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlEvaporationType.LabelWidthPercent = 40;
      resources.ApplyResources(this.fieldDefinitionControlEvaporationType, "fieldDefinitionControlEvaporationType");
      this.fieldDefinitionControlEvaporationType.ManualSizing = true;
      this.fieldDefinitionControlEvaporationType.Name = "fieldDefinitionControlEvaporationType";
      this.fieldDefinitionControlEvaporationType.ReadOnlyDelegate = null;
      this.fieldDefinitionControlEvaporationType.SupportsTooltips = false;
      this.fieldDefinitionControlEvaporationType.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlEvaporationType.UseDropdownButton = false;
      this.fieldDefinitionControlEvaporationType.UseExtraEditButton2 = false;
      // 
      // groupBoxMonthlyEvaporation
      // 
      resources.ApplyResources(this.groupBoxMonthlyEvaporation, "groupBoxMonthlyEvaporation");
      this.groupBoxMonthlyEvaporation.Controls.Add(this.flexGridControlMonthlyEvaporation);
      this.groupBoxMonthlyEvaporation.Name = "groupBoxMonthlyEvaporation";
      this.groupBoxMonthlyEvaporation.TabStop = false;
      // 
      // flexGridControlMonthlyEvaporation
      // 
      this.flexGridControlMonthlyEvaporation.AllowGlobalEdit = true;
      this.flexGridControlMonthlyEvaporation.AllowQueryBasedFiltering = false;
      resources.ApplyResources(this.flexGridControlMonthlyEvaporation, "flexGridControlMonthlyEvaporation");
      this.flexGridControlMonthlyEvaporation.ApplicationModel = null;
      this.flexGridControlMonthlyEvaporation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.flexGridControlMonthlyEvaporation.CausesValidation = false;
      this.flexGridControlMonthlyEvaporation.IsDockingWindow = false;
      this.flexGridControlMonthlyEvaporation.ListViewMode = false;
      this.flexGridControlMonthlyEvaporation.Name = "flexGridControlMonthlyEvaporation";
      this.flexGridControlMonthlyEvaporation.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
      this.flexGridControlMonthlyEvaporation.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlMonthlyEvaporation, ((bool)(resources.GetObject("flexGridControlMonthlyEvaporation.ShowHelp"))));
      this.flexGridControlMonthlyEvaporation.SupportsColumnTooltips = false;
      this.flexGridControlMonthlyEvaporation.TableModel = null;
      // 
      // groupBoxClimateFile
      // 
      resources.ApplyResources(this.groupBoxClimateFile, "groupBoxClimateFile");
      this.groupBoxClimateFile.Controls.Add(this.flexGridControlPanCoefficient);
      this.groupBoxClimateFile.Name = "groupBoxClimateFile";
      this.groupBoxClimateFile.TabStop = false;
      // 
      // flexGridControlPanCoefficient
      // 
      this.flexGridControlPanCoefficient.AllowGlobalEdit = true;
      this.flexGridControlPanCoefficient.AllowQueryBasedFiltering = false;
      resources.ApplyResources(this.flexGridControlPanCoefficient, "flexGridControlPanCoefficient");
      this.flexGridControlPanCoefficient.ApplicationModel = null;
      this.flexGridControlPanCoefficient.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.flexGridControlPanCoefficient.CausesValidation = false;
      this.flexGridControlPanCoefficient.IsDockingWindow = false;
      this.flexGridControlPanCoefficient.ListViewMode = false;
      this.flexGridControlPanCoefficient.Name = "flexGridControlPanCoefficient";
      this.flexGridControlPanCoefficient.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
      this.flexGridControlPanCoefficient.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPanCoefficient, ((bool)(resources.GetObject("flexGridControlPanCoefficient.ShowHelp"))));
      this.flexGridControlPanCoefficient.SupportsColumnTooltips = false;
      this.flexGridControlPanCoefficient.TableModel = null;
      // 
      // groupBoxTimeSeriesEvaporation
      // 
      resources.ApplyResources(this.groupBoxTimeSeriesEvaporation, "groupBoxTimeSeriesEvaporation");
      this.groupBoxTimeSeriesEvaporation.Controls.Add(this.collectionEditorToolbarUserControlTimeSeriesEvaporation);
      this.groupBoxTimeSeriesEvaporation.Controls.Add(this.collectionFieldDefinitionControlTimeSeriesEvaporation);
      this.groupBoxTimeSeriesEvaporation.Name = "groupBoxTimeSeriesEvaporation";
      this.groupBoxTimeSeriesEvaporation.TabStop = false;
      // 
      // collectionEditorToolbarUserControlTimeSeriesEvaporation
      // 
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.DeleteStatusDelegate = null;
      resources.ApplyResources(this.collectionEditorToolbarUserControlTimeSeriesEvaporation, "collectionEditorToolbarUserControlTimeSeriesEvaporation");
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.SyrofenContainerControlModel = null;
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.IsGraphable = false;
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.IsReportable = true;
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.IsTablable = false;
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.Name = "collectionEditorToolbarUserControlTimeSeriesEvaporation";
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.ReportClicked += new System.EventHandler(this.collectionEditorToolbarUserControlTimeSeriesEvaporation_ReportClicked);
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.GraphClicked += new System.EventHandler(this.collectionEditorToolbarUserControlTimeSeriesEvaporation_GraphClicked);
      this.collectionEditorToolbarUserControlTimeSeriesEvaporation.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControlTimeSeriesEvaporation_DeleteClicked);
      // 
      // collectionFieldDefinitionControlTimeSeriesEvaporation
      // 
      resources.ApplyResources(this.collectionFieldDefinitionControlTimeSeriesEvaporation, "collectionFieldDefinitionControlTimeSeriesEvaporation");
      this.collectionFieldDefinitionControlTimeSeriesEvaporation.CollectionDomainFieldDefinition = null;
      this.collectionFieldDefinitionControlTimeSeriesEvaporation.Name = "collectionFieldDefinitionControlTimeSeriesEvaporation";
      this.collectionFieldDefinitionControlTimeSeriesEvaporation.NoCollectionDisplayText = "<No Collection>";
      // 
      // groupBoxConstantEvaporation
      // 
      resources.ApplyResources(this.groupBoxConstantEvaporation, "groupBoxConstantEvaporation");
      this.groupBoxConstantEvaporation.Controls.Add(this.fieldDefinitionControlConstantEvaporation);
      this.groupBoxConstantEvaporation.Name = "groupBoxConstantEvaporation";
      this.groupBoxConstantEvaporation.TabStop = false;
      // 
      // fieldDefinitionControlConstantEvaporation
      // 
      this.fieldDefinitionControlConstantEvaporation.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlConstantEvaporation.FieldDefinition = null;
      this.fieldDefinitionControlConstantEvaporation.FieldDefinitionName = null;
      this.fieldDefinitionControlConstantEvaporation.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlConstantEvaporation, "fieldDefinitionControlConstantEvaporation");
      this.fieldDefinitionControlConstantEvaporation.Name = "fieldDefinitionControlConstantEvaporation";
      this.fieldDefinitionControlConstantEvaporation.ReadOnlyDelegate = null;
      this.fieldDefinitionControlConstantEvaporation.SupportsTooltips = false;
      this.fieldDefinitionControlConstantEvaporation.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlConstantEvaporation.UseDropdownButton = false;
      this.fieldDefinitionControlConstantEvaporation.UseExtraEditButton2 = false;
      // 
      // tabPageTemperature
      // 
      this.tabPageTemperature.Controls.Add(this.fieldDefinitionControlTemperatureType);
      this.tabPageTemperature.Controls.Add(this.groupBoxExternalClimateFile);
      this.tabPageTemperature.Controls.Add(this.groupBoxTimeSeriesTemperature);
      resources.ApplyResources(this.tabPageTemperature, "tabPageTemperature");
      this.tabPageTemperature.Name = "tabPageTemperature";
      // 
      // fieldDefinitionControlTemperatureType
      // 
      this.fieldDefinitionControlTemperatureType.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlTemperatureType.ControlWidthPercent = 60;
      this.fieldDefinitionControlTemperatureType.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlTemperatureType.FieldDefinition = null;
      this.fieldDefinitionControlTemperatureType.FieldDefinitionName = null;
      this.fieldDefinitionControlTemperatureType.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlTemperatureType.LabelWidthPercent = 40;
      resources.ApplyResources(this.fieldDefinitionControlTemperatureType, "fieldDefinitionControlTemperatureType");
      this.fieldDefinitionControlTemperatureType.ManualSizing = true;
      this.fieldDefinitionControlTemperatureType.Name = "fieldDefinitionControlTemperatureType";
      this.fieldDefinitionControlTemperatureType.ReadOnlyDelegate = null;
      this.fieldDefinitionControlTemperatureType.SupportsTooltips = false;
      this.fieldDefinitionControlTemperatureType.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlTemperatureType.UseDropdownButton = false;
      this.fieldDefinitionControlTemperatureType.UseExtraEditButton2 = false;
      // 
      // groupBoxExternalClimateFile
      // 
      resources.ApplyResources(this.groupBoxExternalClimateFile, "groupBoxExternalClimateFile");
      this.groupBoxExternalClimateFile.Controls.Add(this.fieldDefinitionControlClimateFileUnits);
      this.groupBoxExternalClimateFile.Controls.Add(this.fieldDefinitionControlClimateFileStartDate);
      this.groupBoxExternalClimateFile.Controls.Add(this.fieldDefinitionControlSpecifyClimateFileStartDate);
      this.groupBoxExternalClimateFile.Controls.Add(this.buttonBrowse);
      this.groupBoxExternalClimateFile.Controls.Add(this.fieldDefinitionExternalClimateFile);
      this.groupBoxExternalClimateFile.Name = "groupBoxExternalClimateFile";
      this.groupBoxExternalClimateFile.TabStop = false;
      // 
      // fieldDefinitionControlClimateFileUnits
      // 
      this.fieldDefinitionControlClimateFileUnits.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlClimateFileUnits.ControlWidthPercent = 80;
      this.fieldDefinitionControlClimateFileUnits.FieldDefinition = null;
      this.fieldDefinitionControlClimateFileUnits.FieldDefinitionName = null;
      this.fieldDefinitionControlClimateFileUnits.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlClimateFileUnits.LabelWidthPercent = 20;
      resources.ApplyResources(this.fieldDefinitionControlClimateFileUnits, "fieldDefinitionControlClimateFileUnits");
      this.fieldDefinitionControlClimateFileUnits.Name = "fieldDefinitionControlClimateFileUnits";
      this.fieldDefinitionControlClimateFileUnits.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlClimateFileUnits, ((bool)(resources.GetObject("fieldDefinitionControlClimateFileUnits.ShowHelp"))));
      this.fieldDefinitionControlClimateFileUnits.SupportsTooltips = false;
      this.fieldDefinitionControlClimateFileUnits.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlClimateFileUnits.UnitWidth = 0;
      this.fieldDefinitionControlClimateFileUnits.UseDropdownButton = false;
      this.fieldDefinitionControlClimateFileUnits.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlClimateFileStartDate
      // 
      this.fieldDefinitionControlClimateFileStartDate.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlClimateFileStartDate.ControlWidthPercent = 80;
      this.fieldDefinitionControlClimateFileStartDate.FieldDefinition = null;
      this.fieldDefinitionControlClimateFileStartDate.FieldDefinitionName = null;
      this.fieldDefinitionControlClimateFileStartDate.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlClimateFileStartDate.LabelWidthPercent = 20;
      resources.ApplyResources(this.fieldDefinitionControlClimateFileStartDate, "fieldDefinitionControlClimateFileStartDate");
      this.fieldDefinitionControlClimateFileStartDate.Name = "fieldDefinitionControlClimateFileStartDate";
      this.fieldDefinitionControlClimateFileStartDate.ReadOnlyDelegate = null;
      this.fieldDefinitionControlClimateFileStartDate.SupportsTooltips = false;
      this.fieldDefinitionControlClimateFileStartDate.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlClimateFileStartDate.UnitWidth = 0;
      this.fieldDefinitionControlClimateFileStartDate.UseDropdownButton = false;
      this.fieldDefinitionControlClimateFileStartDate.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlSpecifyClimateFileStartDate
      // 
      this.fieldDefinitionControlSpecifyClimateFileStartDate.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.ControlWidthPercent = 80;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.FieldDefinition = null;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.FieldDefinitionName = null;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.LabelWidthPercent = 20;
      resources.ApplyResources(this.fieldDefinitionControlSpecifyClimateFileStartDate, "fieldDefinitionControlSpecifyClimateFileStartDate");
      this.fieldDefinitionControlSpecifyClimateFileStartDate.Name = "fieldDefinitionControlSpecifyClimateFileStartDate";
      this.fieldDefinitionControlSpecifyClimateFileStartDate.ReadOnlyDelegate = null;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.SupportsTooltips = false;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.UnitWidth = 0;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.UseDropdownButton = false;
      this.fieldDefinitionControlSpecifyClimateFileStartDate.UseExtraEditButton2 = false;
      // 
      // buttonBrowse
      // 
      resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
      this.buttonBrowse.Name = "buttonBrowse";
      this.buttonBrowse.UseVisualStyleBackColor = true;
      // 
      // fieldDefinitionExternalClimateFile
      // 
      this.fieldDefinitionExternalClimateFile.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionExternalClimateFile.ControlWidthPercent = 70;
      this.fieldDefinitionExternalClimateFile.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionExternalClimateFile.FieldDefinition = null;
      this.fieldDefinitionExternalClimateFile.FieldDefinitionName = null;
      this.fieldDefinitionExternalClimateFile.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionExternalClimateFile.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionExternalClimateFile, "fieldDefinitionExternalClimateFile");
      this.fieldDefinitionExternalClimateFile.ManualSizing = true;
      this.fieldDefinitionExternalClimateFile.Name = "fieldDefinitionExternalClimateFile";
      this.fieldDefinitionExternalClimateFile.ReadOnlyDelegate = null;
      this.fieldDefinitionExternalClimateFile.SupportsTooltips = false;
      this.fieldDefinitionExternalClimateFile.TooltipAutoPopDelay = 0;
      this.fieldDefinitionExternalClimateFile.UnitWidth = 0;
      this.fieldDefinitionExternalClimateFile.UseDropdownButton = false;
      this.fieldDefinitionExternalClimateFile.UseExtraEditButton2 = false;
      // 
      // groupBoxTimeSeriesTemperature
      // 
      resources.ApplyResources(this.groupBoxTimeSeriesTemperature, "groupBoxTimeSeriesTemperature");
      this.groupBoxTimeSeriesTemperature.Controls.Add(this.collectionEditorToolbarUserControlTimeSeriesTemperature);
      this.groupBoxTimeSeriesTemperature.Controls.Add(this.collectionFieldDefinitionControlTimeSeriesTemperature);
      this.groupBoxTimeSeriesTemperature.Name = "groupBoxTimeSeriesTemperature";
      this.groupBoxTimeSeriesTemperature.TabStop = false;
      // 
      // collectionEditorToolbarUserControlTimeSeriesTemperature
      // 
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.DeleteStatusDelegate = null;
      resources.ApplyResources(this.collectionEditorToolbarUserControlTimeSeriesTemperature, "collectionEditorToolbarUserControlTimeSeriesTemperature");
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.SyrofenContainerControlModel = null;
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.IsGraphable = false;
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.IsReportable = true;
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.IsTablable = false;
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.Name = "collectionEditorToolbarUserControlTimeSeriesTemperature";
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.ReportClicked += new System.EventHandler(this.CollectionEditorToolbarUserControlTimeSeriesTemperature_ReportClicked);
      this.collectionEditorToolbarUserControlTimeSeriesTemperature.GraphClicked += new System.EventHandler(this.CollectionEditorToolbarUserControlTimeSeriesTemperature_GraphClicked);
      // 
      // collectionFieldDefinitionControlTimeSeriesTemperature
      // 
      resources.ApplyResources(this.collectionFieldDefinitionControlTimeSeriesTemperature, "collectionFieldDefinitionControlTimeSeriesTemperature");
      this.collectionFieldDefinitionControlTimeSeriesTemperature.CollectionDomainFieldDefinition = null;
      this.collectionFieldDefinitionControlTimeSeriesTemperature.Name = "collectionFieldDefinitionControlTimeSeriesTemperature";
      this.collectionFieldDefinitionControlTimeSeriesTemperature.NoCollectionDisplayText = "<No Collection>";
      // 
      // tabControlClimatology
      // 
      resources.ApplyResources(this.tabControlClimatology, "tabControlClimatology");
      this.tabControlClimatology.Controls.Add(this.tabPageTemperature);
      this.tabControlClimatology.Controls.Add(this.tabPageEvaporation);
      this.tabControlClimatology.Controls.Add(this.tabPageWindSpeed);
      this.tabControlClimatology.Controls.Add(this.tabPageSnowMelt);
      this.tabControlClimatology.Controls.Add(this.tabPageAreaDepletion);
      this.tabControlClimatology.Controls.Add(this.tabPageAdjustments);
      this.tabControlClimatology.Name = "tabControlClimatology";
      this.tabControlClimatology.SelectedIndex = 0;
      // 
      // tabPageAdjustments
      // 
      this.tabPageAdjustments.BackColor = System.Drawing.SystemColors.Control;
      this.tabPageAdjustments.Controls.Add(this.AdjustmentsGroupBox);
      this.tabPageAdjustments.Controls.Add(this.fieldDefinitionControlApplyAdjustments);
      this.tabPageAdjustments.Controls.Add(this.climateAdjustmentFieldDefControl);
      resources.ApplyResources(this.tabPageAdjustments, "tabPageAdjustments");
      this.tabPageAdjustments.Name = "tabPageAdjustments";
      // 
      // AdjustmentsGroupBox
      // 
      resources.ApplyResources(this.AdjustmentsGroupBox, "AdjustmentsGroupBox");
      this.AdjustmentsGroupBox.Controls.Add(this.collectionFieldDefinitionMonthlyAdjustments);
      this.AdjustmentsGroupBox.Name = "AdjustmentsGroupBox";
      this.helpProviderSyrofenForm.SetShowHelp(this.AdjustmentsGroupBox, ((bool)(resources.GetObject("AdjustmentsGroupBox.ShowHelp"))));
      this.AdjustmentsGroupBox.TabStop = false;
      // 
      // collectionFieldDefinitionMonthlyAdjustments
      // 
      resources.ApplyResources(this.collectionFieldDefinitionMonthlyAdjustments, "collectionFieldDefinitionMonthlyAdjustments");
      this.collectionFieldDefinitionMonthlyAdjustments.CollectionDomainFieldDefinition = null;
      this.collectionFieldDefinitionMonthlyAdjustments.Name = "collectionFieldDefinitionMonthlyAdjustments";
      this.collectionFieldDefinitionMonthlyAdjustments.NoCollectionDisplayText = "<No Collection>";
      this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionMonthlyAdjustments, ((bool)(resources.GetObject("collectionFieldDefinitionMonthlyAdjustments.ShowHelp"))));
      // 
      // fieldDefinitionControlApplyAdjustments
      // 
      this.fieldDefinitionControlApplyAdjustments.BackColor = System.Drawing.SystemColors.Control;
      this.fieldDefinitionControlApplyAdjustments.ControlWidthPercent = 60;
      this.fieldDefinitionControlApplyAdjustments.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlApplyAdjustments.FieldDefinition = null;
      this.fieldDefinitionControlApplyAdjustments.FieldDefinitionName = null;
      this.fieldDefinitionControlApplyAdjustments.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlApplyAdjustments.LabelWidthPercent = 40;
      resources.ApplyResources(this.fieldDefinitionControlApplyAdjustments, "fieldDefinitionControlApplyAdjustments");
      this.fieldDefinitionControlApplyAdjustments.ManualSizing = true;
      this.fieldDefinitionControlApplyAdjustments.Name = "fieldDefinitionControlApplyAdjustments";
      this.fieldDefinitionControlApplyAdjustments.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlApplyAdjustments, ((bool)(resources.GetObject("fieldDefinitionControlApplyAdjustments.ShowHelp"))));
      this.fieldDefinitionControlApplyAdjustments.SupportsTooltips = false;
      this.fieldDefinitionControlApplyAdjustments.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlApplyAdjustments.UseDropdownButton = false;
      this.fieldDefinitionControlApplyAdjustments.UseExtraEditButton2 = false;
      // 
      // climateAdjustmentFieldDefControl
      // 
      this.climateAdjustmentFieldDefControl.BackColor = System.Drawing.SystemColors.Control;
      this.climateAdjustmentFieldDefControl.ControlWidthPercent = 60;
      this.climateAdjustmentFieldDefControl.ExpandInputControlOverUnitLabel = false;
      this.climateAdjustmentFieldDefControl.FieldDefinition = null;
      this.climateAdjustmentFieldDefControl.FieldDefinitionName = null;
      this.climateAdjustmentFieldDefControl.InputBackColor = System.Drawing.Color.Empty;
      this.climateAdjustmentFieldDefControl.LabelWidthPercent = 40;
      resources.ApplyResources(this.climateAdjustmentFieldDefControl, "climateAdjustmentFieldDefControl");
      this.climateAdjustmentFieldDefControl.ManualSizing = true;
      this.climateAdjustmentFieldDefControl.Name = "climateAdjustmentFieldDefControl";
      this.climateAdjustmentFieldDefControl.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.climateAdjustmentFieldDefControl, ((bool)(resources.GetObject("climateAdjustmentFieldDefControl.ShowHelp"))));
      this.climateAdjustmentFieldDefControl.SupportsTooltips = false;
      this.climateAdjustmentFieldDefControl.TooltipAutoPopDelay = 0;
      this.climateAdjustmentFieldDefControl.UseDropdownButton = false;
      this.climateAdjustmentFieldDefControl.UseExtraEditButton2 = false;
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.tabControlClimatology);
      this.Name = "ClimatologyRainfallRunoffSystemAlternativeEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.tabPageAreaDepletion.ResumeLayout(false);
      this.tabPageAreaDepletion.PerformLayout();
      this.tabPageSnowMelt.ResumeLayout(false);
      this.tabPageWindSpeed.ResumeLayout(false);
      this.groupBoxMonthlyWindSpeed.ResumeLayout(false);
      this.tabPageEvaporation.ResumeLayout(false);
      this.groupBoxMonthlyEvaporation.ResumeLayout(false);
      this.groupBoxClimateFile.ResumeLayout(false);
      this.groupBoxTimeSeriesEvaporation.ResumeLayout(false);
      this.groupBoxConstantEvaporation.ResumeLayout(false);
      this.tabPageTemperature.ResumeLayout(false);
      this.groupBoxExternalClimateFile.ResumeLayout(false);
      this.groupBoxTimeSeriesTemperature.ResumeLayout(false);
      this.tabControlClimatology.ResumeLayout(false);
      this.tabPageAdjustments.ResumeLayout(false);
      this.AdjustmentsGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
