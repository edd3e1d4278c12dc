/*
 * Shows the statistics results for one element on four tabs: a summary of input and output fields,
 * an events grid, a histogram chart and a frequency plot. All displayed data comes from the editor
 * model held by the form model. InitializeBindings attaches each control to a named field
 * definition, a table model or a graph model, then refreshes once. RefreshBoundControls repaints
 * every bound control. It runs again whenever the editor model raises FormatChanged, which
 * InitializeEvents subscribes to and DisposeEvents unsubscribes from.
 */
namespace Syrofen.StormSewerProduct.Forms.Components.Statistics
{
  #region Using Directives

  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using Syrofen.Support.Support;

  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Support;
  using Syrofen.Framework.Windows.Forms.Forms;

  using Syrofen.StormSewerProduct.Application.Components.Statistics;

  #endregion

  /// <summary>
  /// A form that only displays results; no code here writes back to the model, and all refreshing
  /// is driven by the editor model's FormatChanged event.
  /// </summary>
  public class StatisticsSingleElementResultForm : SyrofenForm
  {
    #region Windows Form Designer generated fields

    private IContainer components;
    private TabControl tabControlStatisticsResults;
    private TabPage tabPageSummary;
    private TabPage tabPageEvents;
    private TabPage tabPageHistogram;
    private TabPage tabPageFrequencyPlot;
    /// <summary>
    /// Protected rather than private, so derived forms can reach the events grid.
    /// </summary>
    protected Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlEvents;
    private GroupBox groupBoxInput;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPeriodOfRecord;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEventVolumeThreshold;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEventValueThreshold;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEventStatistic;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEventPeriod;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlVariable;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlObject;
    private GroupBox groupBoxOutput;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSkewnessCoeff;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStandardDeviation;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMeanValue;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaxValue;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMinValue;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEventFrequency;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNumOfEvents;
    /// <summary>
    /// Despite its name, the histogram uses the same line chart control type as the frequency plot.
    /// </summary>
    private Framework.Windows.Forms.Steema.Components.LineChartControl barChartHistogram;
    private Framework.Windows.Forms.Steema.Components.LineChartControl lineChartFrequencyPlot;

    #endregion

    /// <summary>
    /// InitializeComponent creates the controls from the resource file, and every field above stays
    /// null until it runs, so the overrides below depend on it having completed.
    /// </summary>
    public StatisticsSingleElementResultForm( SyrofenFormModel aformmodel ) : base( aformmodel )
    {
      InitializeComponent();
    }

    #region Methods

    /// <summary>
    /// Each string must match a binding field definition name in the editor model. Several differ
    /// from the control names, for example the value threshold control binds "EventThreshold" and
    /// the maximum binds "Xmax".
    /// </summary>
    protected override void InitializeBindings()
    {
      fieldDefinitionControlObject.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "ObjectStr" );
      fieldDefinitionControlVariable.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "VariableStr" );
      fieldDefinitionControlEventPeriod.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "EventPeriod" );
      fieldDefinitionControlEventStatistic.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "EventStatistic" );
      fieldDefinitionControlEventValueThreshold.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "EventThreshold" );
      fieldDefinitionControlEventVolumeThreshold.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "EventVolumeThreshold" );
      fieldDefinitionControlPeriodOfRecord.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "PeriodOfRecord" );
      fieldDefinitionControlNumOfEvents.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "NumOfEvents" );
      fieldDefinitionControlEventFrequency.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "EventFreq" );
      fieldDefinitionControlMaxValue.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "Xmax" );
      fieldDefinitionControlMinValue.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "Xmin" );
      fieldDefinitionControlMeanValue.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "Mean" );
      fieldDefinitionControlStandardDeviation.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "StdDev" );
      fieldDefinitionControlSkewnessCoeff.FieldDefinition = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.BindingFieldDefinitionNamed( "Skew" );

      // The grid and charts are bound to whole table and graph models rather than to single field
      // definitions.
      flexGridControlEvents.TableModel = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.StatisticsResultEventsTableEditorModel;
      barChartHistogram.GraphModel = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.StatisticsResultHistogramGraphModel;
      lineChartFrequencyPlot.GraphModel = StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.StatisticsResultFrequencyPlotGraphModel;

      // Refreshes once right after binding, with null sender and arguments, so the controls show
      // current values before any FormatChanged event arrives.
      RefreshBoundControls( null, null );

      // Initialize F1 Help
      InitializeHelpEx( this, "60052" );  
    }

    /// <summary>
    /// Ignores both arguments, so it serves as the FormatChanged handler and as a plain call. A
    /// control added to the bindings must also be added here, or it will not update when the format
    /// changes.
    /// </summary>
    protected override void RefreshBoundControls( object aoSender, EventArgs aea )
    {
      fieldDefinitionControlObject.RefreshControls();
      fieldDefinitionControlVariable.RefreshControls();
      fieldDefinitionControlEventPeriod.RefreshControls();
      fieldDefinitionControlEventStatistic.RefreshControls();
      fieldDefinitionControlEventValueThreshold.RefreshControls();
      fieldDefinitionControlEventVolumeThreshold.RefreshControls();
      fieldDefinitionControlPeriodOfRecord.RefreshControls();
      fieldDefinitionControlNumOfEvents.RefreshControls();
      fieldDefinitionControlEventFrequency.RefreshControls();
      fieldDefinitionControlMaxValue.RefreshControls();
      fieldDefinitionControlMinValue.RefreshControls();
      fieldDefinitionControlMeanValue.RefreshControls();
      fieldDefinitionControlStandardDeviation.RefreshControls();
      fieldDefinitionControlSkewnessCoeff.RefreshControls();

      // The grid and charts use Control.Refresh, which invalidates and repaints them; the field
      // controls use their own RefreshControls instead.
      flexGridControlEvents.Refresh();
      barChartHistogram.Refresh();
      lineChartFrequencyPlot.Refresh();
    }

    protected override void InitializeVisually()
    {
      // The cast assumes the "stats" resource is an Icon; any other object type throws
      // InvalidCastException.
      Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["stats"];

      // Hides the legends that the designer marks as visible through IsLegendVisible = true.
      barChartHistogram.Chart.Legend.Visible = false;
      lineChartFrequencyPlot.Chart.Legend.Visible = false;

      base.InitializeVisually();
    }

    protected override void InitializeText()
    {
      // The title text is looked up by key, with the form model's Label passed as an argument to
      // the text.
      Text = TextManager.Current[
        "StatisticsResultsTitle", StatisticsSingleElementResultFormModel.Label ];

      tabPageSummary.Text = TextManager.Current[ "tabPageSummary" ];
      tabPageEvents.Text = TextManager.Current[ "tabPageEvents" ];
      tabPageHistogram.Text = TextManager.Current[ "tabPageHistogram" ];
      tabPageFrequencyPlot.Text = TextManager.Current[ "tabPageFrequencyPlot" ];

      this.groupBoxInput.Text = TextManager.Current[ "groupBoxInput" ];
      this.groupBoxOutput.Text = TextManager.Current[ "groupBoxOutput" ];

      base.InitializeText();
    }

    protected override void InitializeEvents()
    {
      base.InitializeEvents();

      // The handler is attached only here, so it fires only after InitializeEvents has run.
      StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.FormatChanged += new FormatChangeHandler( StatisticsSingleElementResultEditorModel_FormatChanged );
    }

    protected override void DisposeEvents()
    {
      base.DisposeEvents();

      // Removing with a new delegate instance still detaches the handler, because delegates
      // compare equal when they have the same target and method. Without this, the editor model
      // would keep a reference to the form after it closes.
      StatisticsSingleElementResultFormModel.StatisticsSingleElementResultEditorModel.FormatChanged -= new FormatChangeHandler( StatisticsSingleElementResultEditorModel_FormatChanged );

    }

    /// <summary>
    /// Forwards the event unchanged, so every format change repaints all bound controls.
    /// </summary>
    private void StatisticsSingleElementResultEditorModel_FormatChanged( object aobject, FormatChangeEventArgs afea )
    {
      RefreshBoundControls( aobject, afea );
    }

    #endregion

    #region Properties

    /// <summary>
    /// Narrows the base FormModel to the statistics form model. A form built with any other model
    /// type throws InvalidCastException the first time this property is read.
    /// </summary>
    private StatisticsSingleElementResultFormModel StatisticsSingleElementResultFormModel
    {
      get { return (StatisticsSingleElementResultFormModel)FormModel; }
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Disposes the container only on an explicit dispose and only when it exists; base.Dispose
      // runs in every case.
      if ( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( StatisticsSingleElementResultForm ) );
      this.barChartHistogram = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
      this.lineChartFrequencyPlot = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
      this.tabControlStatisticsResults = new System.Windows.Forms.TabControl();
      this.tabPageSummary = new System.Windows.Forms.TabPage();
      this.groupBoxInput = new System.Windows.Forms.GroupBox();
      this.fieldDefinitionControlPeriodOfRecord = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEventVolumeThreshold = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEventValueThreshold = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEventStatistic = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEventPeriod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlVariable = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlObject = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxOutput = new System.Windows.Forms.GroupBox();
      this.fieldDefinitionControlSkewnessCoeff = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlStandardDeviation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlMeanValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlMaxValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlMinValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlEventFrequency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlNumOfEvents = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabPageEvents = new System.Windows.Forms.TabPage();
      this.flexGridControlEvents = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.tabPageHistogram = new System.Windows.Forms.TabPage();
      this.tabPageFrequencyPlot = new System.Windows.Forms.TabPage();
      this.tabControlStatisticsResults.SuspendLayout();
      this.tabPageSummary.SuspendLayout();
      this.groupBoxInput.SuspendLayout();
      this.groupBoxOutput.SuspendLayout();
      this.tabPageEvents.SuspendLayout();
      this.tabPageHistogram.SuspendLayout();
      this.tabPageFrequencyPlot.SuspendLayout();
      this.SuspendLayout();
      // 
      // barChartHistogram
      // 
      this.barChartHistogram.AllowZoomAndScrollAndDrags = true;
      this.barChartHistogram.ClearSeriesOnInitialization = false;
      resources.ApplyResources( this.barChartHistogram, "barChartHistogram" );
      this.barChartHistogram.FactorySettingsStream = null;
      this.barChartHistogram.GraphModel = null;
      this.barChartHistogram.IsComponentGraph = true;
      this.barChartHistogram.IsDetailedLabels = false;
      this.barChartHistogram.IsLegendVisible = true;
      this.barChartHistogram.IsStepWiseFormat = false;
      this.barChartHistogram.IsVerticalAxisAlwaysAboveZero = false;
      this.barChartHistogram.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
      this.barChartHistogram.MergeChart = false;
      this.barChartHistogram.Name = "barChartHistogram";
      this.barChartHistogram.OverrideUserSettings = false;
      this.barChartHistogram.SettingsStream = null;
      // 
      // lineChartFrequencyPlot
      // 
      this.lineChartFrequencyPlot.AllowZoomAndScrollAndDrags = true;
      this.lineChartFrequencyPlot.ClearSeriesOnInitialization = false;
      resources.ApplyResources( this.lineChartFrequencyPlot, "lineChartFrequencyPlot" );
      this.lineChartFrequencyPlot.FactorySettingsStream = null;
      this.lineChartFrequencyPlot.GraphModel = null;
      this.lineChartFrequencyPlot.IsComponentGraph = true;
      this.lineChartFrequencyPlot.IsDetailedLabels = false;
      this.lineChartFrequencyPlot.IsLegendVisible = true;
      this.lineChartFrequencyPlot.IsStepWiseFormat = false;
      this.lineChartFrequencyPlot.IsVerticalAxisAlwaysAboveZero = false;
      this.lineChartFrequencyPlot.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
      this.lineChartFrequencyPlot.MergeChart = false;
      this.lineChartFrequencyPlot.Name = "lineChartFrequencyPlot";
      this.lineChartFrequencyPlot.OverrideUserSettings = false;
      this.lineChartFrequencyPlot.SettingsStream = null;
      // 
      // tabControlStatisticsResults
      // 
      this.tabControlStatisticsResults.Controls.Add( this.tabPageSummary );
      this.tabControlStatisticsResults.Controls.Add( this.tabPageEvents );
      this.tabControlStatisticsResults.Controls.Add( this.tabPageHistogram );
      this.tabControlStatisticsResults.Controls.Add( this.tabPageFrequencyPlot );
      resources.ApplyResources( this.tabControlStatisticsResults, "tabControlStatisticsResults" );
      this.tabControlStatisticsResults.Name = "tabControlStatisticsResults";
      this.tabControlStatisticsResults.SelectedIndex = 0;
      // 
      // tabPageSummary
      // 
      this.tabPageSummary.Controls.Add( this.groupBoxInput );
      this.tabPageSummary.Controls.Add( this.groupBoxOutput );
      resources.ApplyResources( this.tabPageSummary, "tabPageSummary" );
      this.tabPageSummary.Name = "tabPageSummary";
      // 
      // groupBoxInput
      // 
      this.groupBoxInput.Controls.Add( this.fieldDefinitionControlPeriodOfRecord );
      this.groupBoxInput.Controls.Add( this.fieldDefinitionControlEventVolumeThreshold );
      this.groupBoxInput.Controls.Add( this.fieldDefinitionControlEventValueThreshold );
      this.groupBoxInput.Controls.Add( this.fieldDefinitionControlEventStatistic );
      this.groupBoxInput.Controls.Add( this.fieldDefinitionControlEventPeriod );
      this.groupBoxInput.Controls.Add( this.fieldDefinitionControlVariable );
      this.groupBoxInput.Controls.Add( this.fieldDefinitionControlObject );
      resources.ApplyResources( this.groupBoxInput, "groupBoxInput" );
      this.groupBoxInput.Name = "groupBoxInput";
      this.groupBoxInput.TabStop = false;
      // 
      // fieldDefinitionControlPeriodOfRecord
      // 
      this.fieldDefinitionControlPeriodOfRecord.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlPeriodOfRecord.FieldDefinition = null;
      this.fieldDefinitionControlPeriodOfRecord.FieldDefinitionName = null;
      this.fieldDefinitionControlPeriodOfRecord.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlPeriodOfRecord, "fieldDefinitionControlPeriodOfRecord" );
      this.fieldDefinitionControlPeriodOfRecord.Name = "fieldDefinitionControlPeriodOfRecord";
      this.fieldDefinitionControlPeriodOfRecord.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlEventVolumeThreshold
      // 
      this.fieldDefinitionControlEventVolumeThreshold.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlEventVolumeThreshold.FieldDefinition = null;
      this.fieldDefinitionControlEventVolumeThreshold.FieldDefinitionName = null;
      this.fieldDefinitionControlEventVolumeThreshold.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlEventVolumeThreshold, "fieldDefinitionControlEventVolumeThreshold" );
      this.fieldDefinitionControlEventVolumeThreshold.Name = "fieldDefinitionControlEventVolumeThreshold";
      this.fieldDefinitionControlEventVolumeThreshold.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlEventValueThreshold
      // 
      this.fieldDefinitionControlEventValueThreshold.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlEventValueThreshold.FieldDefinition = null;
      this.fieldDefinitionControlEventValueThreshold.FieldDefinitionName = null;
      this.fieldDefinitionControlEventValueThreshold.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlEventValueThreshold, "fieldDefinitionControlEventValueThreshold" );
      this.fieldDefinitionControlEventValueThreshold.Name = "fieldDefinitionControlEventValueThreshold";
      this.fieldDefinitionControlEventValueThreshold.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlEventStatistic
      // 
      this.fieldDefinitionControlEventStatistic.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlEventStatistic.FieldDefinition = null;
      this.fieldDefinitionControlEventStatistic.FieldDefinitionName = null;
      this.fieldDefinitionControlEventStatistic.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlEventStatistic, "fieldDefinitionControlEventStatistic" );
      this.fieldDefinitionControlEventStatistic.Name = "fieldDefinitionControlEventStatistic";
      this.fieldDefinitionControlEventStatistic.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlEventPeriod
      // 
      this.fieldDefinitionControlEventPeriod.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlEventPeriod.FieldDefinition = null;
      this.fieldDefinitionControlEventPeriod.FieldDefinitionName = null;
      this.fieldDefinitionControlEventPeriod.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlEventPeriod, "fieldDefinitionControlEventPeriod" );
      this.fieldDefinitionControlEventPeriod.Name = "fieldDefinitionControlEventPeriod";
      this.fieldDefinitionControlEventPeriod.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlVariable
      // 
      this.fieldDefinitionControlVariable.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlVariable.FieldDefinition = null;
      this.fieldDefinitionControlVariable.FieldDefinitionName = null;
      this.fieldDefinitionControlVariable.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlVariable, "fieldDefinitionControlVariable" );
      this.fieldDefinitionControlVariable.Name = "fieldDefinitionControlVariable";
      this.fieldDefinitionControlVariable.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlObject
      // 
      this.fieldDefinitionControlObject.ExpandInputControlOverUnitLabel = true;
      this.fieldDefinitionControlObject.FieldDefinition = null;
      this.fieldDefinitionControlObject.FieldDefinitionName = null;
      this.fieldDefinitionControlObject.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlObject, "fieldDefinitionControlObject" );
      this.fieldDefinitionControlObject.Name = "fieldDefinitionControlObject";
      this.fieldDefinitionControlObject.ReadOnlyDelegate = null;
      // 
      // groupBoxOutput
      // 
      this.groupBoxOutput.Controls.Add( this.fieldDefinitionControlSkewnessCoeff );
      this.groupBoxOutput.Controls.Add( this.fieldDefinitionControlStandardDeviation );
      this.groupBoxOutput.Controls.Add( this.fieldDefinitionControlMeanValue );
      this.groupBoxOutput.Controls.Add( this.fieldDefinitionControlMaxValue );
      this.groupBoxOutput.Controls.Add( this.fieldDefinitionControlMinValue );
      this.groupBoxOutput.Controls.Add( this.fieldDefinitionControlEventFrequency );
      this.groupBoxOutput.Controls.Add( this.fieldDefinitionControlNumOfEvents );
      resources.ApplyResources( this.groupBoxOutput, "groupBoxOutput" );
      this.groupBoxOutput.Name = "groupBoxOutput";
      this.groupBoxOutput.TabStop = false;
      // 
      // fieldDefinitionControlSkewnessCoeff
      // 
      this.fieldDefinitionControlSkewnessCoeff.FieldDefinition = null;
      this.fieldDefinitionControlSkewnessCoeff.FieldDefinitionName = null;
      this.fieldDefinitionControlSkewnessCoeff.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlSkewnessCoeff, "fieldDefinitionControlSkewnessCoeff" );
      this.fieldDefinitionControlSkewnessCoeff.Name = "fieldDefinitionControlSkewnessCoeff";
      this.fieldDefinitionControlSkewnessCoeff.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlStandardDeviation
      // 
      this.fieldDefinitionControlStandardDeviation.FieldDefinition = null;
      this.fieldDefinitionControlStandardDeviation.FieldDefinitionName = null;
      this.fieldDefinitionControlStandardDeviation.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlStandardDeviation, "fieldDefinitionControlStandardDeviation" );
      this.fieldDefinitionControlStandardDeviation.Name = "fieldDefinitionControlStandardDeviation";
      this.fieldDefinitionControlStandardDeviation.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlMeanValue
      // 
      this.fieldDefinitionControlMeanValue.FieldDefinition = null;
      this.fieldDefinitionControlMeanValue.FieldDefinitionName = null;
      this.fieldDefinitionControlMeanValue.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlMeanValue, "fieldDefinitionControlMeanValue" );
      this.fieldDefinitionControlMeanValue.Name = "fieldDefinitionControlMeanValue";
      this.fieldDefinitionControlMeanValue.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlMaxValue
      // 
      this.fieldDefinitionControlMaxValue.FieldDefinition = null;
      this.fieldDefinitionControlMaxValue.FieldDefinitionName = null;
      this.fieldDefinitionControlMaxValue.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlMaxValue, "fieldDefinitionControlMaxValue" );
      this.fieldDefinitionControlMaxValue.Name = "fieldDefinitionControlMaxValue";
      this.fieldDefinitionControlMaxValue.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlMinValue
      // 
      this.fieldDefinitionControlMinValue.FieldDefinition = null;
      this.fieldDefinitionControlMinValue.FieldDefinitionName = null;
      this.fieldDefinitionControlMinValue.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlMinValue, "fieldDefinitionControlMinValue" );
      this.fieldDefinitionControlMinValue.Name = "fieldDefinitionControlMinValue";
      this.fieldDefinitionControlMinValue.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlEventFrequency
      // 
      this.fieldDefinitionControlEventFrequency.FieldDefinition = null;
      this.fieldDefinitionControlEventFrequency.FieldDefinitionName = null;
      this.fieldDefinitionControlEventFrequency.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlEventFrequency, "fieldDefinitionControlEventFrequency" );
      this.fieldDefinitionControlEventFrequency.Name = "fieldDefinitionControlEventFrequency";
      this.fieldDefinitionControlEventFrequency.ReadOnlyDelegate = null;
      // 
      // fieldDefinitionControlNumOfEvents
      // 
      this.fieldDefinitionControlNumOfEvents.FieldDefinition = null;
      this.fieldDefinitionControlNumOfEvents.FieldDefinitionName = null;
      this.fieldDefinitionControlNumOfEvents.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources( this.fieldDefinitionControlNumOfEvents, "fieldDefinitionControlNumOfEvents" );
      this.fieldDefinitionControlNumOfEvents.Name = "fieldDefinitionControlNumOfEvents";
      this.fieldDefinitionControlNumOfEvents.ReadOnlyDelegate = null;
      // 
      // tabPageEvents
      // 
      this.tabPageEvents.Controls.Add( this.flexGridControlEvents );
      resources.ApplyResources( this.tabPageEvents, "tabPageEvents" );
      this.tabPageEvents.Name = "tabPageEvents";
      // 
      // flexGridControlEvents
      // 
      this.flexGridControlEvents.AllowGlobalEdit = true;
      this.flexGridControlEvents.AllowQueryBasedFiltering = false;
      this.flexGridControlEvents.ApplicationModel = null;
      resources.ApplyResources( this.flexGridControlEvents, "flexGridControlEvents" );
      this.flexGridControlEvents.IsDockingWindow = false;
      this.flexGridControlEvents.Name = "flexGridControlEvents";
      this.flexGridControlEvents.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp( this.flexGridControlEvents, ( (bool)( resources.GetObject( "flexGridControlEvents.ShowHelp" ) ) ) );
      this.flexGridControlEvents.TableModel = null;
      // 
      // tabPageHistogram
      // 
      this.tabPageHistogram.Controls.Add( this.barChartHistogram );
      resources.ApplyResources( this.tabPageHistogram, "tabPageHistogram" );
      this.tabPageHistogram.Name = "tabPageHistogram";
      // 
      // tabPageFrequencyPlot
      // 
      this.tabPageFrequencyPlot.Controls.Add( this.lineChartFrequencyPlot );
      resources.ApplyResources( this.tabPageFrequencyPlot, "tabPageFrequencyPlot" );
      this.tabPageFrequencyPlot.Name = "tabPageFrequencyPlot";
      // 
      // StatisticsSingleElementResultForm
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.tabControlStatisticsResults );
      this.Name = "StatisticsSingleElementResultForm";
      this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
      this.tabControlStatisticsResults.ResumeLayout( false );
      this.tabPageSummary.ResumeLayout( false );
      this.groupBoxInput.ResumeLayout( false );
      this.groupBoxOutput.ResumeLayout( false );
      this.tabPageEvents.ResumeLayout( false );
      this.tabPageHistogram.ResumeLayout( false );
      this.tabPageFrequencyPlot.ResumeLayout( false );
      this.ResumeLayout( false );

    }
    #endregion
  }
}
