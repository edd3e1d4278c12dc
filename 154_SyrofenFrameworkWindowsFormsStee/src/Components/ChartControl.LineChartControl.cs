/*
 * Draws line, area, point and bar series in a TeeChart for a graph model, and rebuilds them each
 * time the model is initialized. Initialization first reconciles the chart's existing series with
 * the model in PreProcessGraphSettings. Then, for each series model, it finds or creates a chart
 * series (GetSeries, NewChartSeries), styles it, loads its points (BindSeries), picks a color and
 * assigns its axes. Last, it removes series that no longer match a model and sets the axis scales.
 * Two base-class identifier maps, ChartSeriesMap and ChartSeries, are rebuilt before these steps
 * and shared by them. The bottom-axis binder stored by InitializeChartAxes is what BindSeries and
 * InitializeBottomAxisInterval read to choose date-time plotting; while it is null they plot plain
 * numbers.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;
using System.Drawing;
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using System.Drawing.Drawing2D;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.User;

#endregion  //Using Directives
namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
	#region LineChartControl

	/// <summary>
	/// Component graphs, the default since IsComponentGraph starts true, rebuild every series from
	/// scratch. Other graphs try to reuse chart series the user has saved, matching them by tag
	/// identifier and title so that their styling survives a new initialization.
	/// </summary>
	public class LineChartControl : ChartControl
	{
	    #region Private Member Variables

	    /// <summary>
	    /// When true, InitializeChartSeries empties the points of each series before rebinding. It
	    /// also stops forcing a reused series to keep its own color, so the color then depends on
	    /// what GetSeries reported.
	    /// </summary>
	    private bool m_boolClearSeriesOnInitialization;
	    /// <summary>
	    /// Pushed onto Custom series only on the OverrideUserSettings path; series built from a
	    /// StairsGraphSeriesModel are stepped whatever this holds.
	    /// </summary>
	    private bool m_boolIsStepWiseFormat;
	    /// <summary>
	    /// Read by InitializeVerticalAxisInterval, which then pins the axis minimum at zero and, on
	    /// a flat range, pads only upward.
	    /// </summary>
	    private bool m_boolIsVerticalAxisAlwaysAboveZero;
	    /// <summary>
	    /// Copied onto each unitized axis binder created in InitializeChartAxes, but only when
	    /// false; true leaves each binder's own setting in place.
	    /// </summary>
	    private bool m_allowChartOptions = true;
	    /// <summary>
	    /// Defaults to true, which makes PreProcessGraphSettings clear the whole chart and makes
	    /// GetSeries create every series anew.
	    /// </summary>
	    private bool m_boolIsComponentGraph = true;
        /// <summary>
        /// Together with IsComponentGraph or a newly created series, decides whether
        /// IsStepWiseFormat is written onto Custom series during initialization.
        /// </summary>
        private bool m_boolOverrideUserSettings;
	    /// <summary>
	    /// Set by InitializeChartAxes when a unitized field sits on the bottom axis. It is not
	    /// reset there, so it keeps the last binder found, and it is null until one is found.
	    /// </summary>
	    private UnitizedAxisDesignerBinder m_BottomAxisBinder;

	    #endregion  //Private Member Variables

        #region Constructors

        /// <summary>
        /// Both constructors subscribe the same label handler, so elapsed-time labels are
        /// reformatted whichever way the control is built.
        /// </summary>
        public LineChartControl()
        {
            this.Chart.GetAxisLabel += new GetAxisLabelEventHandler(Chart_GetAxisLabel);
        }

        public LineChartControl(ChartControlModel chartControlModel)
            : base(chartControlModel)
        {
            this.Chart.GetAxisLabel += new GetAxisLabelEventHandler(Chart_GetAxisLabel);
        }
        #endregion  //Constructors

        #region Framework

        protected override void Dispose( bool disposing )
        {
            // The step-wise flag is cleared before the base class releases the chart.
            m_boolIsStepWiseFormat = false;
            base.Dispose( disposing );
        }

        #endregion  //Framework

        #region Properties

	    /// <summary>
	    /// Gets if the control supports the animation indicator.
	    /// </summary>
	    public override bool SupportsAnimationIndicator
	    {
	        get
	        {
	            return true;
	        }
	    }

	    /// <summary>
	    /// Only consulted when axis binders are created in InitializeChartAxes, so it must be set
	    /// before axes are initialized to have an effect.
	    /// </summary>
	    public bool AllowOptions
	    {
	        get { return m_allowChartOptions; }
	        set { m_allowChartOptions = value; }
	    }

	    /// <summary>
	    /// Gets or Sets whether to force the minimum of the vertical axes to zero.
	    /// </summary>
	    public bool IsVerticalAxisAlwaysAboveZero
	    {
	        get
	        {
	            return m_boolIsVerticalAxisAlwaysAboveZero;
	        }
	        set
	        {
	            m_boolIsVerticalAxisAlwaysAboveZero = value;
	        }
	    }

        /// <summary>
	    /// Gets or Sets whether to represent the Line Chart data with an horizontal discontinuity between data points, i.e. by a staircase pattern.
	    /// </summary>
	    public bool IsStepWiseFormat
	    {
	        get
	        {
	            return m_boolIsStepWiseFormat;
	        }
	        set
	        {
	            m_boolIsStepWiseFormat = value;
	        }
	    }

	    /// <summary>
	    /// Gets or Sets whether to clear all series on initialization
	    /// </summary>
	    public bool ClearSeriesOnInitialization
	    {
	        get
	        {
	            return m_boolClearSeriesOnInitialization;
	        }
	        set
	        {
	            m_boolClearSeriesOnInitialization = value;
	        }
	    }

	    /// <summary>
	    /// Used by Component graphs - indicates the correct associations between series are already set up and don't
	    /// need to be analyzed
	    /// </summary>
	    public bool IsComponentGraph
	    {
	        get { return m_boolIsComponentGraph; }
            set { m_boolIsComponentGraph = value; }
	    }

        /// <summary>
        /// Used by Component graphs - when sharing component graph style, controls whether to override the chart series user settings or term the new series defaults
        /// </summary>
        public bool OverrideUserSettings
        {
            get { return m_boolOverrideUserSettings; }
            set { m_boolOverrideUserSettings = value; }
        }

        #endregion  //Properties
    
        #region BaseClass Overrides

        /// <summary>
        /// Determines whether the control requires that the model provide values at every model time step.
        /// In the case of Line charts, it typically will not and the control should fill in as necessary.
        /// </summary>
	    public override bool NeedsValuesPerTimestep
	    {
            get
            {
                // With false, BindSeries plots only the x/y pairs the model actually supplies and
                // skips any pair containing NaN; it does not pad missing time steps.
                return false;
            }
        }

	    /// <summary>
	    /// Runs the whole series pass in a fixed order. Existing series are reconciled first. Then
	    /// each model's series is found or created, styled, bound to data, colored and put on its
	    /// axes. Then leftover series are removed, the historical SCADA series is moved to the
	    /// front, and the axis scales, stairs flags and subclass settings are applied.
	    /// </summary>
	    protected override void InitializeChartSeries()
	    {
	        // Counts the processed models; it is compared afterwards with the chart's series count
	        // to detect leftover series.
	        int numOriginalSeries = 0;
	        int modelSeriesCount = this.GraphModel.GraphSeriesModels.Count;
	        // Records, for each series, whether GetSeries created it (true) or reused it (false).
	        // Only new series receive factory colors, pen width and X ordering.
	        IDictionary<Series, bool> newSeriesFlagMap = new Dictionary<Series, bool>();

	        // Must come first: it rebuilds ChartSeriesMap and ChartSeries, and every identifier
	        // lookup below reads them.
	        PreProcessGraphSettings();

            // Set when any series has its Stairs flag written from IsStepWiseFormat, so that all
            // Custom series are switched together after scaling.
            bool isStairs = false;
	        ApplyMinimumFactoryChartSettings();
            // Colors claimed so far in this pass. GetSeries and the color loop below both add to
            // it, so two series avoid sharing a default color.
            IList<Color> listColorsAlreadyInUse = new List<Color>();

	        for (int i = 0; i < modelSeriesCount; i++)
	        {
	            IGraphSeriesModel graphSeriesModel = this.GraphModel.GraphSeriesModels[i];
                bool seriesColorAssigned = false;

	            // Normally the model's position, but a series already mapped by identifier keeps
	            // its recorded chart index, so GetSeries inspects its old slot. For example, model
	            // 0 whose identifier was mapped to chart index 3 is checked against
	            // Chart.Series[3].
	            int dictionaryKeyIndex = i;
	            if (graphSeriesModel.Identifier != null && this.ChartSeriesMap.ContainsKey(graphSeriesModel.Identifier))
	            {
	                dictionaryKeyIndex = this.ChartSeriesMap[graphSeriesModel.Identifier];
	            }

	            // May return a reused, renamed or freshly added series. seriesColorAssigned comes
	            // back true when the series' current color should be kept.
	            Series series = GetSeries(newSeriesFlagMap, dictionaryKeyIndex, graphSeriesModel, out seriesColorAssigned, ref listColorsAlreadyInUse);

	            // Passed by ref because this step can replace the series with a Line; every later
	            // step must use the returned instance.
	            ApplyMinimumFactoryLineSeriesSettings(ref series, graphSeriesModel);
	            ApplyCustomSeriesSettingsBeforeRefresh(ref series, graphSeriesModel);

	            // New series get factory styling: area styling, a pen at least 2 wide, and a color
	            // chosen by position, or orange for PointsOnLine models. With 8 default colors,
	            // for example, model 10 takes color 2.
	            if (newSeriesFlagMap.ContainsKey(series) && newSeriesFlagMap[series])
	            {
	                if (series is Area)
	                    InitializeAreaSeries(series as Area);

                    if (series is Line)
                        ((Line)series).LinePen.Width = Math.Max(((Line)series).LinePen.Width, 2);

                    if (this.GraphModel.GraphSeriesModels[i] is PointsOnLineSeriesModel)
	                    series.Color = Color.Orange;
	                else
	                    series.Color = (Color)DefaultColors[i % this.DefaultColors.Count];
	            }
	            else
	            {
	                // A reused series without a tag gets one now, so later identifier lookups can
	                // find it.
	                if (series.Tag == null)
	                    series.Tag = TaggedIdentifierFromPair(graphSeriesModel.Identifier);
	                // Reused series keep their color unless the chart is cleared on
	                // initialization.
	                if (!this.ClearSeriesOnInitialization)
	                    seriesColorAssigned = true;
	            }

	            series.Title = graphSeriesModel.Label;

	            // Empties old points so BindSeries below does not append the new data to them.
	            if (this.ClearSeriesOnInitialization && series.Count > 0)
	                series.Clear();

                // Only new series get their X ordering: ascending when a GraphModelBase asks to
                // sort points, otherwise insertion order. Reused series keep their saved ordering.
                if (newSeriesFlagMap.ContainsKey(series) && newSeriesFlagMap[series])
	            {
	                if (this.GraphModel is GraphModelBase)
	                {
	                    if (((GraphModelBase)this.GraphModel).SortPoints)
	                    {
	                        series.XValues.Order = ValueListOrder.Ascending;
	                    }
	                    else
	                    {
	                        series.XValues.Order = ValueListOrder.None;
	                    }
	                }
	                else
	                {
	                    series.XValues.Order = ValueListOrder.None;
	                }
	            }

	            // Registered with its current chart index; that index can still change when the
	            // historical series is later swapped to the front.
	            RegisterSeries(graphSeriesModel, series, this.Chart.Series.IndexOf(series));
	            BindSeries(series, graphSeriesModel);

	            // Searches DefaultColors from this model's position for a color not yet claimed.
	            // DefaultColors must not be empty, since the index is taken modulo its count. With
	            // 4 colors, model 1 and colors 1 and 2 claimed, index 1 and 2 are skipped and
	            // color 3 is used. If color 3 is claimed too, index 4 wraps to color 0.
	            int index = i;
	            while (!seriesColorAssigned)
	            {
	                Color colorOrNull = (Color)DefaultColors[index % DefaultColors.Count];
	                if (listColorsAlreadyInUse.Contains(colorOrNull))
	                {
	                    // Once the search has run past the end of the list, a claimed color is
	                    // accepted anyway, which guarantees the loop ends.
	                    if (index >= DefaultColors.Count)
	                    {
	                        series.Color = colorOrNull;
	                        seriesColorAssigned = true;
	                    }
	                    else
	                        index += 1;
	                }
	                else
	                {
	                    listColorsAlreadyInUse.Add(colorOrNull);
	                    series.Color = colorOrNull;
	                    seriesColorAssigned = true;
	                }

	            }
	            // Throws IndexOutOfRangeException for any axis type AssignAxisForSeries does not
	            // handle.
	            AssignAxisForSeries(graphSeriesModel, series);

	            // With OverrideUserSettings, a new series or a component graph gets Stairs from
	            // IsStepWiseFormat, and isStairs makes every Custom series follow after scaling.
	            if ((newSeriesFlagMap.ContainsKey(series) && newSeriesFlagMap[series]) || this.IsComponentGraph)
	                if (newSeriesFlagMap[series] || this.IsComponentGraph)
	                    if (this.OverrideUserSettings && series is Custom)
	                    {
	                        ((Custom)series).Stairs = IsStepWiseFormat;
	                        isStairs = true;
	                    }

	            // The label angle is set for each series in turn, so the last processed series
	            // decides: vertical labels for a date-time axis, horizontal otherwise.
	            if (series.GetHorizAxis.IsDateTime)
	            {
	                this.Chart.Axes.Bottom.Labels.Angle = 90;
	            }
	            else
	            {
	                this.Chart.Axes.Bottom.Labels.Angle = 0;
	            }

	            numOriginalSeries++;
	        }

	        // More chart series than models means some series were not claimed in this pass; they
	        // are checked against the model before removal.
	        if (numOriginalSeries < this.Chart.Series.Count)
	        {

	            IList<Series> seriesToRemove = new List<Series>();

	            for (int j = 0; j < this.Chart.Series.Count; j++)
	            {
	                // An untagged series cannot be matched to any model and is dropped.
	                if (this.Chart.Series[j].Tag == null)
	                {
	                    seriesToRemove.Add(this.Chart.Series[j]);
	                    continue;
	                }

	                Pair pchartSeriesId = TaggedIdentifierFromString(this.Chart.Series[j].Tag.ToString());
	                bool flag = false;
	                // A series survives only if some model has its identifier and each such model,
	                // up to the first mismatch, carries the series' title. A label mismatch on any
	                // matching model marks the series for removal.
	                for (int k = 0; k < this.GraphModel.GraphSeriesModels.Count; k++)
	                {
	                    if (IsIdentifierSame(this.GraphModel.GraphSeriesModels[k].Identifier, pchartSeriesId))
	                    {
	                        flag = true;
	                        if (this.Chart.Series[j].Title != this.GraphModel.GraphSeriesModels[k].Label)
	                        {
	                            flag = false;
	                            break;
	                        }
	                    }
	                }

	                if (!flag)
	                {
	                    seriesToRemove.Add(this.Chart.Series[j]);
	                }

	            }

	            if (seriesToRemove.Count > 0)
	            {
	                // Removal happens after the scan because removing inside the index loop would
	                // shift the positions still being read.
	                for (int j = 0; j < seriesToRemove.Count; j++)
	                {
	                    this.Chart.Series.Remove(seriesToRemove[j]);
	                }
	            }

	        }

            // Handle SCADA charts.
            // SCADA charts need to display the historical signal series as the
	        // first series in the chart. This has little effect on the data display,
	        // but does influence the chart legend (because TeeChart orders the legend
	        // based on the series indexes).
	        foreach (IGraphSeriesModel identifier in this.GraphModel.GraphSeriesModels)
            {
                // Only the first historical series not already at index 0 is moved. If one is
                // already first, the search continues with later models.
                if (IsHistoricalSignalGraphSeriesModel(identifier))
                {
                    global::Steema.TeeChart.Styles.Series seriesByIdentifier = GetSeriesByIdentifier(identifier);
                    if (seriesByIdentifier != null)
                    {
                        int historicalSignalSourceIndex = this.Chart.Series.IndexOf(seriesByIdentifier);
                        if (historicalSignalSourceIndex > -1 && historicalSignalSourceIndex != 0)
                        {
                            // Exchange swaps two positions, so the series that was first moves to
                            // the historical series' old slot.
                            this.Chart.Series.Exchange(0, historicalSignalSourceIndex);
                            break;
                        }
                    }
                }
            }
            // Scales are set after all points are bound, because the interval code reads each
            // axis' data minimum and maximum.
            InitializeAxisScales();
	        // Done after scaling so that every Custom series, reused ones included, matches
	        // IsStepWiseFormat once any series was switched.
	        if (isStairs)
	        {
	            for (int i = 0; i < this.Chart.Series.Count; i++)
	            {
	                Series wSeries = this.Chart.Series[i];
	                if (wSeries is Custom)
	                {
	                    ((Custom)wSeries).Stairs = IsStepWiseFormat;
	                }
	            }
	        }
	        // Merged charts stretch the left and right axes over the full height, overriding the
	        // position InitializeAxisScales gave the left axis, and hide the right grid so only
	        // one grid is drawn.
	        if (this.MergeChart)
	        {
	            this.Chart.Axes.Left.StartPosition = 0;
	            this.Chart.Axes.Left.EndPosition = 100;
	            this.Chart.Axes.Right.StartPosition = 0;
	            this.Chart.Axes.Right.EndPosition = 100;
	            this.Chart.Axes.Right.Grid.Visible = false;
	        }


	        // Subclass hook, run after all factory and scale settings so that it can override
	        // them.
	        ApplyCustomGraphSettings();
	        if (this.IsComponentGraph)
	            this.Chart.Refresh();

            // Clearing these flags makes the next initialization treat existing series as user
            // settings. GetSeries then stops overwriting empty slots with factory settings, and
            // PreProcessGraphSettings maps untitled series by position only while default options
            // are loading.
            this.IsDefaultSettings = false;
            this.LoadedFromTemplate = false;
		}

	    /// <summary>
	    /// Runs on every initialization and resets the bottom axis to an automatic maximum with no
	    /// offsets and with visible ticks, grid and labels. It also lays out a compact legend at
	    /// the bottom, so saved bottom-axis and legend spacing values are overwritten.
	    /// </summary>
	    private void ApplyMinimumFactoryChartSettings()
	    {
            this.Chart.Axes.Bottom.MinimumOffset = 0;
            this.Chart.Axes.Bottom.MaximumOffset = 0;
            this.Chart.Axes.Bottom.AutomaticMaximum = true;
	        this.Chart.Axes.Bottom.Labels.Separation = 10;
	        this.Chart.Axes.Bottom.Ticks.Visible = true;
	        this.Chart.Axes.Bottom.Grid.Visible = true;
	        this.Chart.Axes.Bottom.Labels.Visible = true;
	        this.Chart.Axes.Bottom.MinorTicks.Visible = true;

            // When IsLegendVisible is false, the legend is switched on unless LegendAlwaysOff is
            // set. When IsLegendVisible is true, the legend is left as it is.
            if (!this.IsLegendVisible)
	        {
	            if (!this.LegendAlwaysOff)
	                this.Chart.Legend.Visible = !IsLegendVisible;
	            else
	                this.Chart.Legend.Visible = false;
	        }

	        this.Chart.Legend.Alignment = LegendAlignments.Bottom;
	        // Zoom and panning are only switched off here, never switched back on.
	        if (!this.AllowZoomAndScrollAndDrags)
	        {
	            this.Chart.Zoom.Allow = false;
	            this.Chart.Panning.Allow = ScrollModes.None;
	        }
            this.Chart.Legend.VertSpacing = 2;
            this.Chart.Legend.TextSymbolGap = 10;
            this.Chart.Legend.Symbol.Width = 10;
            this.Chart.Legend.HorizMargin = 0;
            this.Chart.Legend.VertMargin = 0;
        }

	    /// <summary>
	    /// Applies to non-component graphs only. SCADA historical and observed series are forced to
	    /// Line and given marker defaults. Any other Line with both pen and markers hidden gets its
	    /// pen back.
	    /// </summary>
	    private void ApplyMinimumFactoryLineSeriesSettings(ref Series series, IGraphSeriesModel graphSeriesModel)
	    {
            if (!this.IsComponentGraph)
	        {
                if (this.IsHistoricalSignalGraphSeriesModel(graphSeriesModel) ||
                    graphSeriesModel is ObservedDataGraphSeriesModel)
                {
                    // Replaces the series in the chart and in ChartSeries; the ref parameter hands
                    // the replacement back to InitializeChartSeries.
                    series = ChangeSeriesToLine(series, graphSeriesModel);
                }

                if (this.IsHistoricalSignalGraphSeriesModel(graphSeriesModel)) {
                    ApplySCADASeriesDefaults(series);
                }
                else if (graphSeriesModel is ObservedDataGraphSeriesModel) {
                    ApplyObservedDataSeriesDefaults(series, graphSeriesModel);
                }
                else if (series is Line &&
                         !((Line)series).LinePen.Visible &&
                         !((Line)series).Pointer.Visible) {

                    // Series needs to be visible or inspector legend doesn't display.
                    ((Line)series).LinePen.Visible = true;
                }
            }
	    }

	    protected virtual void ApplyCustomGraphSettings()
	    {
	        //Concrete classes override this method to set custom graph settings.
     	}

        /// <summary>
        /// Concrete classes override this method if they have any renderings/settings
        /// as to how to render a series prior to it being refreshed
	    /// The base class implementation does nothing.
        /// </summary>
        /// <param name="series"></param>
        /// <param name="graphSeriesModel"></param>
	    protected virtual void ApplyCustomSeriesSettingsBeforeRefresh(ref Series series, IGraphSeriesModel graphSeriesModel)
	    {
	        //Concrete classes override to apply additional settings
	    }

	    /// <summary>
	    /// Converts a non-Line series into the series NewChartSeries builds for the model, at the
	    /// same chart position; a Line is returned untouched. For example, with the old series at
	    /// index 2 of 5, the new one is added at 5, swapped into 2, and the old one, now at 5, is
	    /// removed.
	    /// </summary>
	    private Series ChangeSeriesToLine(Series series, IGraphSeriesModel graphSeriesModel)
	    {
	        if (!(series is Line))
	        {
	            int oldIndex = this.Chart.Series.IndexOf(series);
	            Series newser = NewChartSeries(graphSeriesModel);
	            // Assign and AssignValues are called on the old series with the new one before it
	            // is put in place.
	            series.Assign(series, newser);
                series.AssignValues(newser);
	            this.Chart.Series.Add(newser);
	            this.Chart.Series.Exchange(oldIndex, this.Chart.Series.Count - 1);
	            this.Chart.Series.Remove(series);
	            // Keeps the identifier map pointing at the live series rather than the removed
	            // one.
	            this.ChartSeries[graphSeriesModel.Identifier] = newser;
	            series = newser;
	        }
	        return series;
	    }

	    /// <summary>
	    /// SCADA historical samples are drawn as 2x2 markers with no connecting line or outline.
	    /// The series must already be a Line, or the casts throw.
	    /// </summary>
	    private static void ApplySCADASeriesDefaults(Series series)
	    {
	        ((Line)series).Pointer.Visible = true;
	        ((Line)series).Pointer.VertSize = 2;
	        ((Line)series).Pointer.HorizSize = 2;
	        ((Line)series).LinePen.Visible = false;
	        ((Line)series).OutLine.Visible = false;
	    }

	    /// <summary>
	    /// Observed data is drawn as 4x4 markers unless the model asks for a line, in which case
	    /// markers are hidden and the pen is shown.
	    /// </summary>
	    private static void ApplyObservedDataSeriesDefaults(Series series, IGraphSeriesModel graphSeriesModel)
	    {
	        if (!((ObservedDataGraphSeriesModel)graphSeriesModel).ShowSeriesAsLine)
	        {
	            ((Line)series).Pointer.Visible = true;
	            ((Line)series).Pointer.VertSize = 4;
	            ((Line)series).Pointer.HorizSize = 4;
	            ((Line)series).LinePen.Visible = false;
	        }
	        else
	        {
	            if (((ObservedDataGraphSeriesModel)graphSeriesModel).ShowSeriesAsLine)
	            {
	                ((Line)series).Pointer.Visible = false;
	                ((Line)series).LinePen.Visible = true;
	            }

	        }
	    }

        #endregion  //BaseClass Overrides

        #region Chart Configuration

        /// <summary>
        /// Hides every axis, then sets up only the axes the field definitions use, creating a
        /// designer binder for each unitized field. Custom axes are emptied at the start for
        /// component graphs, and at the end when no field uses a custom left axis.
        /// </summary>
        protected override void InitializeChartAxes()
	    {
	        Axes wAxes = this.Chart.Axes;

            //"Clear" the axes in order to properly initialize. TeeChart has no simple "Clear" method it seems.
	        if (this.IsComponentGraph)
	        {
	            this.Chart.Axes.Custom.Clear();
	            this.CustomAxisIndex.Clear();
	        }
	        // All axes start hidden; the field definitions below decide which are set up again.
	        for (int i = 0; i < wAxes.Count; i++)
	        {
	            wAxes[i].Visible = false;
	        }
	        // Becomes true when any field uses one of the custom left axes; otherwise the custom
	        // axes are cleared at the end.
	        bool flag = false;

	        foreach (IGraphFieldDefinition fieldDefintion in this.GraphModel.FieldDefinitions)
	        {
	            AxisType wAxisType = fieldDefintion.AxisType;
	            switch (wAxisType)
	            {
	                case AxisType.CustomLeftAxis1:
	                case AxisType.CustomLeftAxis2:
	                case AxisType.CustomLeftAxis3:
	                case AxisType.CustomLeftAxis4:
	                case AxisType.CustomLeftAxis5:
	                    flag = true;
	                    break;
	            }
	            Axis wAxis = this.AxisFor(wAxisType);

                ApplyBorderOffset(wAxis, this.IsComponentGraph);
                if (wAxis != null && fieldDefintion is IUnitizedFieldDefinition)
	            {
	                // Each unitized field gets its own binder, with Design called before Bind, and
	                // all of them are kept in AxisBinders.
	                UnitizedAxisDesignerBinder uabinder = new UnitizedAxisDesignerBinder(this, wAxis, (IUnitizedFieldDefinition) fieldDefintion);
	                if (!this.AllowOptions)
	                    uabinder.AllowOptions = false;
	                uabinder.Design();
	                uabinder.Bind();
	                this.AxisBinders.Add(uabinder);
	                // The bottom binder is remembered for the date-time decisions made in
	                // BindSeries and InitializeBottomAxisInterval.
	                if (fieldDefintion.AxisType == AxisType.BottomAxis)
	                    m_BottomAxisBinder = uabinder;
	            }
	        }

	        if (!flag)
	        {
	            this.Chart.Axes.Custom.Clear();
	            this.CustomAxisIndex.Clear();
	        }
	    }

	    /// <summary>
	    /// Picks the series style from the model's type. The checks run in order, so the first
	    /// matching type wins and unrecognized models become a plain Line. Non-component series are
	    /// tagged with the model identifier so later initializations can find them.
	    /// </summary>
	    protected virtual Series NewChartSeries(IGraphSeriesModel graphSeriesModel)
	    {
	        Series newser;
	        // Time-series models become point series without lines.
	        if (graphSeriesModel is TimeSeriesGraphSeriesModel)
	        {
	            newser = new Points();
	        }
            else if (graphSeriesModel is ObservedDataGraphSeriesModel)
	        {
	            newser = new Line();
	        }
            else if (this.IsHistoricalSignalGraphSeriesModel(graphSeriesModel))
            {
                newser = new Line();
            }
	        else if (graphSeriesModel is AreaGraphSeriesModel)
	        {
	            // Area series take their stepped look from the model.
	            newser = new Area();
	            ((Area)newser).Stairs = ((AreaGraphSeriesModel) graphSeriesModel).HasStairs;
	        }
	        else if (graphSeriesModel is StairsGraphSeriesModel)
	        {
	            // Stair models become stepped lines without markers.
	            newser = new Line();
	            ((Line)newser).Pointer.Visible = false;
	            ((Custom)newser).Stairs = true;
	        }
	        else if (graphSeriesModel is DashedLineSeriesModel)
	        {
	            // Dashed models draw a 1-wide dashed pen with triangle caps and no markers.
	            newser = new Line();
	            ((Line)newser).Pointer.Visible = false;
	            ((Custom)newser).Brush.Style = HatchStyle.DashedHorizontal;
	            ((Line)newser).LinePen.DashCap = DashCap.Triangle;
	            ((Line)newser).LinePen.Style = DashStyle.Dash;
	            ((Line)newser).LinePen.Width = 1;
	        }
	        else if (graphSeriesModel is PointsOnLineSeriesModel)
	        {
	            // PointsOnLine models show 4x4 markers on a 3-wide line, and InitializeChartSeries
	            // colors them orange when they are new.
	            newser = new Line();
	            ((Line)newser).Pointer.Visible = true;
	            ((Line)newser).Pointer.VertSize = 4;
	            ((Line)newser).Pointer.HorizSize = 4;
	            ((Line)newser).LinePen.Width = 3;
	        }
	        else if (graphSeriesModel is ThinkLineSeriesModel)
	        {
	            newser = new Line();
	            ((Line)newser).Pointer.Visible = false;
	            ((Line)newser).LinePen.Width = 3;
	        }
	        else if (graphSeriesModel is ColumnTypeLineSeriesModel)
	        {
	            // Bars take 99 percent of the available width, so neighbors nearly touch.
	            newser = new Bar();
	            ((Bar)newser).BarWidthPercent = 99;
	        }
	        else
	        {
	            newser = new Line();
	        }

	        // Component-graph series stay untagged; other graphs tag them so later passes can
	        // match them by identifier.
	        if (!this.IsComponentGraph)
	        {
	            newser.Tag = TaggedIdentifierFromPair(graphSeriesModel.Identifier);
	        }
	        return newser;
	    }

	    /// <summary>
	    /// Styles a new area series: no area lines, no stacking, rectangular pointer and mark
	    /// callouts with no arrow head, and 60 percent transparency on all of its brushes and
	    /// gradients.
	    /// </summary>
	    private void InitializeAreaSeries(Area areaSeries)
	    {
	        areaSeries.AreaLines.Visible = false;
	        ((Callout) areaSeries.Marks.Callout).ArrowHead = ArrowHeadStyles.None;
	        ((Callout) areaSeries.Marks.Callout).ArrowHeadSize = 8;
	        ((SeriesPointer) areaSeries.Marks.Callout).Brush.Color = Color.Black;
	        ((Callout) areaSeries.Marks.Callout).Distance = 0;
	        ((SeriesPointer) areaSeries.Marks.Callout).Draw3D = false;
	        areaSeries.Marks.Callout.Length = 10;
	        ((SeriesPointer) areaSeries.Marks.Callout).Style = PointerStyles.Rectangle;
	        areaSeries.MultiArea = MultiAreas.None;
	        ((CustomPoint) areaSeries).Pointer.Style = PointerStyles.Rectangle;
	        ((CustomPoint) areaSeries).Stacked = CustomStack.None;
	        areaSeries.AreaBrush.Transparency = 60;
            ((global::Steema.TeeChart.Styles.Custom)areaSeries).Brush.Transparency = 60;
	        areaSeries.TopGradient.Transparency = 60;
	        areaSeries.Gradient.Transparency = 60;
	        ((Custom) areaSeries).Transparency = 60;
	    }

	    /// <summary>
	    /// For non-component graphs, rebuilds ChartSeriesMap (identifier to chart index) and
	    /// ChartSeries (identifier to series) from the chart's current series, then drops entries,
	    /// and usually the series, that no model claims. Component graphs are simply cleared.
	    /// </summary>
	    private void PreProcessGraphSettings()
	    {
            if (!this.IsComponentGraph)
	        {
                // Only a domain model can mark its element as new, which enables the type-based
                // positional mapping below.
                bool isDomainGraphModel = this.GraphModel is DomainGraphModel;
                bool isNewElement = false;

                if (isDomainGraphModel)
	                isNewElement = ((DomainGraphModel) this.GraphModel).GraphElement.IsNewElement;

	            // Both maps are rebuilt from the chart on every initialization, so they never
	            // carry entries from a previous model.
	            this.ChartSeriesMap.Clear();
                this.ChartSeries.Clear();
                for (int i = 0; i < this.Chart.Series.Count; i++)
	            {
	                // Fallback identifier for this position: the negative 1-based index repeated
	                // four times, so chart index 0 gives "-1,-1,-1,-1".
	                string defaultIdentifier = CreateDefaultIdentifierForIndex(i+1);
                    Series series = this.Chart.Series[i];
                    // A string-tagged series with a real title is mapped by its own tag.
                    if (series.Tag != null && series.Tag is string && !series.Title.Equals(EMPTYTITLE))
	                {
	                    Pair serIdentifier = TaggedIdentifierFromString(series.Tag.ToString());
	                    ChartSeriesMap.Add(serIdentifier, i);
                        ChartSeries.Add(serIdentifier, series);
                    }
	                else
	                {
	                    // Untagged or untitled series are matched to the model at the same
	                    // position, and only while loading default options or a template.
	                    if (this.LoadingDefaultChartOptions || this.LoadedFromTemplate)
	                    {
	                        if (i < this.GraphModel.GraphSeriesModels.Count)
	                        {
	                            IGraphSeriesModel graphSeriesModel = this.GraphModel.GraphSeriesModels[i];
	                            // Skipped when the model's identifier is already mapped, so an
	                            // earlier tagged series wins.
	                            if (!ChartSeriesMap.ContainsKey(graphSeriesModel.Identifier))
	                            {
                                    if (isNewElement || this.LoadingDefaultChartOptions)
	                                {
                                        // A historical series is tagged, titled and mapped by the
                                        // model's own identifier.
                                        if (this.IsHistoricalSignalGraphSeriesModel(graphSeriesModel))
                                        {
                                            series.Tag = TaggedIdentifierFromPair(graphSeriesModel.Identifier);
                                            series.Title = graphSeriesModel.Label;
                                            ChartSeriesMap.Add(graphSeriesModel.Identifier, i);
                                            ChartSeries.Add(graphSeriesModel.Identifier, series);
                                        }
                                        else if (graphSeriesModel is ObservedDataGraphSeriesModel) {

                                            // Observed series are tagged with the model's
                                            // identifier but mapped under the negative fallback
                                            // identifier, so a lookup by model identifier in the
                                            // maps misses them.
                                            series.Tag = TaggedIdentifierFromPair(graphSeriesModel.Identifier);
	                                        series.Title = graphSeriesModel.Label;
	                                        Pair observed = TaggedIdentifierFromString(defaultIdentifier);
	                                        ChartSeriesMap.Add(observed, i);
	                                        ChartSeries.Add(observed, series);
	                                    }
                                        else if (graphSeriesModel is TimeSeriesGraphSeriesModel)
                                        {
                                            // Time-series models are handled like observed data:
                                            // the tag carries the model identifier, while the maps
                                            // use the fallback identifier.
                                            series.Tag = TaggedIdentifierFromPair(graphSeriesModel.Identifier);
	                                        series.Title = graphSeriesModel.Label;
	                                        Pair timeseries = TaggedIdentifierFromString(defaultIdentifier);
	                                        ChartSeriesMap.Add(timeseries, i);
	                                        ChartSeries.Add(timeseries, series);
	                                    }
	                                    else
	                                    {
	                                        // Other model types are mapped by their own
	                                        // identifier.
	                                        Pair identifier = graphSeriesModel.Identifier;
	                                        series.Title = graphSeriesModel.Label;
	                                        series.Tag = TaggedIdentifierFromPair(identifier);
	                                        ChartSeriesMap.Add(identifier, i);
	                                        ChartSeries.Add(identifier, series);
	                                    }
	                                }
	                                else
	                                {
	                                    // Existing elements loaded from a template map every model
	                                    // type by its own identifier.
	                                    Pair identifier = graphSeriesModel.Identifier;
	                                    series.Title = graphSeriesModel.Label;
	                                    series.Tag = TaggedIdentifierFromPair(identifier);
	                                    ChartSeriesMap.Add(identifier, i);
	                                    ChartSeries.Add(identifier, series);
	                                    continue;
	                                }

	                            }
	                        }
	                    }
	                }
	            }

	            // Each map entry is matched with at most one model; entries that no model claims
	            // are removed.
	            if (this.ChartSeries.Count > 0 && this.ChartSeriesMap.Count > 0)
                {
                    IEnumerator<KeyValuePair<Pair, Series>> chartserenumerator = this.ChartSeries.GetEnumerator();
                    IList<Pair> seriesToRemove = new List<Pair>();
                    // Model indexes already claimed, so two map entries cannot both match the same
                    // model.
                    IDictionary<int, int> usedIndexes = new Dictionary<int, int>(this.ChartSeries.Count);

                    while (chartserenumerator.MoveNext())
                    {
                        IGraphSeriesModel series = null;
                        for (int i = 0; i < this.GraphModel.GraphSeriesModels.Count; i++)
                        {
                            if (!usedIndexes.ContainsKey(i))
                            {
                                series = this.GraphModel.GraphSeriesModels[i];
                                if (IsIdentifierSame(series.Identifier, chartserenumerator.Current.Key))
                                {
                                    usedIndexes.Add(i, i);
                                    break;
                                }
                                else
                                {
                                    series = null;
                                }
                            }
                        }
                        if (series == null)
                        {
                            seriesToRemove.Add(chartserenumerator.Current.Key);
                        }
                    }

                    for (int i = 0; i < seriesToRemove.Count; i++)
                    {
                        if (this.ChartSeries.ContainsKey(seriesToRemove[i]))
                        {
                            // While default options are loading, an orphan is dropped from the
                            // maps but stays in the chart.
                            if (!this.LoadingDefaultChartOptions)
                                this.Chart.Series.Remove(this.ChartSeries[seriesToRemove[i]]);
                            this.ChartSeries.Remove(seriesToRemove[i]);
                        }
                        if (this.ChartSeriesMap.ContainsKey(seriesToRemove[i]))
                        {
                            this.ChartSeriesMap.Remove(seriesToRemove[i]);
                        }
                    }


                }
                else if (this.Chart.Series.Count > 0)
                {
                    // Remove empty default series if none of the series contains a tag
                    List<Series> serietoremove = new List<Series>();
                    // With nothing mapped, untitled series whose Description is not "Line" are
                    // removed, while untitled Line series remain as slots GetSeries can reuse.
                    foreach (Series wSeries in this.Chart.Series)
                    {
                        if (!wSeries.Description.Equals("Line") && wSeries.Title.Equals(EMPTYTITLE))
                        {
                            serietoremove.Add(wSeries);
                        }
                    }
                    for (int i = 0; i < serietoremove.Count; i++)
                    {
                        this.Chart.Series.Remove(serietoremove[i]);
                    }
                }
            }
            else
            {
	            // Component graphs drop every series and both maps, and start from an empty white
	            // chart.
	            ClearGraph();
	        }
	    }

	    private static string CreateDefaultIdentifierForIndex(int i)
	    {
	        string id = (-i).ToString();
	        return id + "," + id + "," + id + "," + id;
	    }

	    /// <summary>
	    /// Empties the chart series and both identifier maps together, so no map entry points at a
	    /// removed series, and resets the panel to a flat white background.
	    /// </summary>
	    private void ClearGraph()
	    {
            this.Chart.Series.Clear();
            this.ChartSeries.Clear();
            this.ChartSeriesMap.Clear();
            this.Chart.BackColor = Color.White;
            this.Chart.Panel.Color = Color.White;
            this.Chart.Panel.Shadow.Visible = false;
            this.Chart.Panel.Bevel.Inner = BevelStyles.None;
	        this.Chart.Panel.Bevel.Outer = BevelStyles.None;
	    }

	    /// <summary>
	    /// Returns the chart series for one model, and records in newSeriesMap whether it was
	    /// created (true) or reused (false). seriesColorAssigned is set true when the series'
	    /// current color should be kept; CheckColorInUse claims that color in colorsAlreadyInUse.
	    /// Component graphs always get a new series. Other graphs try the identifier maps, then
	    /// title and tag matches, then empty placeholder slots, before adding a series.
	    /// </summary>
	    private Series GetSeries(IDictionary<Series, bool> newSeriesMap, int index, IGraphSeriesModel graphSeriesModel, out bool seriesColorAssigned, ref IList<Color> colorsAlreadyInUse)
	    {
	        Series series = null;
	        seriesColorAssigned = false;

        if (!this.IsComponentGraph)
	        {
                // The identifier is already mapped from the chart's saved series.
                if (ChartSeries.ContainsKey(graphSeriesModel.Identifier))
                {
                    series = ChartSeries[graphSeriesModel.Identifier];
    	            // Prefers a chart series with both the model's title and tag, then one with
    	            // only the tag, then the mapped series itself if it is still in the chart,
    	            // renamed to the label.
    	            Series serByTitleTag = SeriesWithTitleAndTag(graphSeriesModel.Label, graphSeriesModel.Identifier);
	                if (serByTitleTag == null)
	                {
	                    serByTitleTag = GetSeriesByIdentifier(graphSeriesModel);
	                    // A series found by tag keeps its color.
	                    seriesColorAssigned = true;
	                    if (serByTitleTag == null)
	                    {
                            int indexOfSeriesInChart = this.Chart.Series.IndexOf(series);
	                        if (indexOfSeriesInChart > -1 && indexOfSeriesInChart < this.Chart.Series.Count)
	                        {
                                serByTitleTag = this.Chart.Series[indexOfSeriesInChart];
                                serByTitleTag.Title = graphSeriesModel.Label;
	                        }
	                        else
	                        {
	                            serByTitleTag = null;
	                            seriesColorAssigned = false;
	                        }
	                    }
	                }

                    // The mapped series, the found series and the model label all carry the same
                    // title.
                    if (serByTitleTag != null && series.Title == serByTitleTag.Title && series.Title == graphSeriesModel.Label && serByTitleTag.Title == graphSeriesModel.Label)
	                {
	                    if (index > -1 && index < this.Chart.Series.Count)
	                    {
	                        // The mapped series and the series at the slot differ in runtime type:
	                        // Assign and AssignValues are called on the found series with the
	                        // mapped one, and the mapped series itself is returned.
	                        if (series.GetType().ToString() != this.Chart.Series[index].GetType().ToString())
	                        {
	                            serByTitleTag.Assign(series);
	                            serByTitleTag.AssignValues(series);
	                            seriesColorAssigned = true;
	                        }
	                        else
	                        {
	                            // Same type: the found series is assigned from the mapped one
	                            // outside template loading, and the other way round after a
	                            // template load. The found series then replaces the mapped one in
	                            // ChartSeries and is returned.
	                            if (!LoadedFromTemplate)
	                                serByTitleTag.Assign(series);
	                            else
	                                series.Assign(serByTitleTag);

	                            serByTitleTag.AssignValues(series);
                                this.ChartSeries[graphSeriesModel.Identifier] = serByTitleTag;
	                            series = serByTitleTag;
	                            seriesColorAssigned = true;
	                        }
                        }
                        else if (this.Chart.Series.IndexOf(series) < 0)
	                    {
                            // A mapped series that is no longer in the chart and has no valid slot
                            // is added back.
                            this.Chart.Series.Add(series);
	                        seriesColorAssigned = true;
	                    }
	                }
	                else if (series.Title != graphSeriesModel.Label)
	                {
	                    // The mapped series carries an outdated title.
	                    if (serByTitleTag != null)
	                    {
	                        // The tags are compared as object references here; when they differ, a
	                        // fresh series is added and flagged new.
	                        if (series.Tag != serByTitleTag.Tag)
	                        {
                                series = this.Chart.Series.Add(NewChartSeries(graphSeriesModel));

	                            series.Title = graphSeriesModel.Label;
	                            newSeriesMap[series] = true;
	                            seriesColorAssigned = false;
	                            return series;
	                        }
	                        // Otherwise the found series is reused and renamed to the model label.
	                        series = serByTitleTag;
	                        series.Title = graphSeriesModel.Label;
	                        newSeriesMap[series] = false;
	                        seriesColorAssigned = true;
	                        return series;
	                    }
	                }
                    else if (this.Chart.Series.IndexOf(series) < 0)
	                {
	                    // Mapped, but removed from the chart: a new series takes its place.
	                    series = this.Chart.Series.Add(NewChartSeries(graphSeriesModel));
	                    newSeriesMap[series] = true;
	                    seriesColorAssigned = false;
	                    return series;
	                }
	                if (series == null)
	                {
                        // Reached only when no earlier step produced a series.
                        throw new NullReferenceException();
	                }
	                newSeriesMap[series] = false;
	                // The series is reused, and keeps its color only if no earlier series in this
	                // pass claimed it.
	                seriesColorAssigned = CheckColorInUse(ref  colorsAlreadyInUse, series.Color);
	            }
	            else
	            {
	                // The identifier is not mapped: an existing series carrying the model's label
	                // is adopted by tagging it with the identifier.
	                Series serByTitle = SeriesWithTitle(graphSeriesModel.Label, graphSeriesModel.Identifier);
	                if (serByTitle != null)
	                {
	                    series = serByTitle;
	                    series.Tag = TaggedIdentifierFromPair(graphSeriesModel.Identifier);
	                    newSeriesMap[series] = false;
	                    seriesColorAssigned = CheckColorInUse(ref colorsAlreadyInUse, series.Color);
	                }
	                else
	                {
	                    // Falls back to a series whose tag names the identifier; if none exists, a
	                    // series is built.
	                    Series serByTag = GetSeriesByIdentifier(graphSeriesModel);
	                    if (serByTag == null)
	                    {
	                        Series newser = NewChartSeries(graphSeriesModel);
                            // An empty-titled placeholder at the expected slot is reused instead
                            // of adding a series.
                            if (index > -1 && index < this.Chart.Series.Count && this.Chart.Series[index].Title == EMPTYTITLE)
                            {
	                            // Default, non-template charts give the placeholder the factory
	                            // settings and count it as new. Otherwise the placeholder keeps
	                            // its saved look and color.
	                            if (!LoadedFromTemplate && IsDefaultSettings)
	                            {
                                    series = this.Chart.Series[index];
	                                series.Assign(newser);
	                                newSeriesMap[series] = true;
	                                seriesColorAssigned = false;
	                            }
	                            else
	                            {
                                    series = this.Chart.Series[index];
	                                newSeriesMap[series] = false;
	                                seriesColorAssigned = CheckColorInUse(ref colorsAlreadyInUse, series.Color);
                                }
	                            series.AssignValues(newser);

	                            series.Title = graphSeriesModel.Label;
	                        }
	                        else
	                        {
                                // With no slot to reuse, the new series is appended and gets a
                                // default color later.
                                this.Chart.Series.Add(newser);
	                            series = newser;

	                            newSeriesMap[series] = true;
	                            seriesColorAssigned = false;
	                        }
                        }
	                    else
	                    {
	                        series = serByTag;
	                        newSeriesMap[series] = false;
	                        seriesColorAssigned = true;
	                    }
	                }

	            }

	        }
	        else
	        {
                // Component graphs add a new series for every model, with markers hidden on lines.
                series = this.Chart.Series.Add(NewChartSeries(graphSeriesModel));
	            if (series is Line)
	            {
	                ((Line)series).Pointer.Visible = false;
	            }
	            newSeriesMap[series] = true;
	            seriesColorAssigned = false;
	        }
            return series;
	    }
            
        /// <summary>
        /// Returns the first series whose title equals the label and whose string tag parses to the
        /// identifier, or null.
        /// </summary>
        private Series SeriesWithTitleAndTag( string title, Pair identifier )
        {
        	for ( int i = 0; i < this.Chart.Series.Count; i++ )
        	{
        		Series series = this.Chart.Series [i];
        		if ( series.Title == title && this.IsIdentifierSame( series, identifier))
					return series;
        	}
        	return null;
        }

        /// <summary>
        /// Returns the series WithTitle finds if it is untagged. If that series is tagged, it
        /// searches instead for an untagged series with the title, or a differently titled series
        /// whose Tag is the very same object as the identifier. It returns null when nothing
        /// qualifies.
        /// </summary>
        private Series SeriesWithTitle( string title, Pair identifier )
        {
        	Series series = this.Chart.Series.WithTitle( title );

            if (series != null && series.Tag != null)
            {
                series = null;
            for ( int i = 0; i < this.Chart.Series.Count; i++ )
	        	{
	        		Series seriesTemp = this.Chart.Series [i];
                    if (seriesTemp.Title == title && seriesTemp.Tag == null)
                    {
                        series = seriesTemp;
                        break;
                    }
                    else if (seriesTemp.Title != title && seriesTemp.Tag == (object)identifier)
	                  {
	        				series = seriesTemp;
						break;	                	
	                }
	       	}
            }
            return series;
        }


        /// <summary>
        /// Returns the first series whose string tag parses to the model's identifier; series with
        /// missing or non-string tags never match.
        /// </summary>
        private Series GetSeriesByIdentifier(IGraphSeriesModel graphSeriesModel)
	    {
	       Series series  = null;
            for ( int i = 0; i < this.Chart.Series.Count; i++ )
    		{
    			if (IsIdentifierSame(this.Chart.Series[i], graphSeriesModel.Identifier))
    			{
                    series = this.Chart.Series[i];
    				break;
    			}
    		}
	        return series;
	    }


        #endregion  //Chart Configuration

        #region Individual Series Routines

        /// <summary>
        /// Stacks the vertical axes evenly over the chart height, then sets each field's axis
        /// interval: bottom-axis fields go through InitializeBottomAxisInterval, and the others get
        /// either automatic intervals or the user's fixed limits.
        /// </summary>
        private void InitializeAxisScales()
	    {
	        // Lays out Length - 1 axis types, starting at LeftAxis in enum order. With 3 field
	        // definitions, each axis gets 50 percent: the first spans 0 to 48, leaving a 2-point
	        // gap, and the second spans 50 to 98, then extends to 100 as the last one.
	        int j = this.GraphModel.FieldDefinitions.Length - 1;
	        double ind = 100.0 / j;
	        double posInX = 0;

	        AxisType wAxisType;
	        Axis wAxis;

	        for (int i = 0; i < j; i++)
	        {
	            wAxisType = (AxisType.LeftAxis + i);

	            wAxis = this.AxisFor(wAxisType);
	            

	            wAxis.StartPosition = posInX;
	            posInX += ind;
	            wAxis.EndPosition = posInX - 2;
	            wAxis.MaximumOffset = 4;
	            wAxis.MinimumOffset = 4;
	            // The last axis gets its gap back, so the stack reaches the bottom edge.
	            if (i == j - 1)
	            {
	                wAxis.EndPosition = wAxis.EndPosition + 2;
	            }
	        }

            // Every field definition must be a UnitizedGraphFieldDefinitionBase, or the cast
            // throws.
            for ( int k = 0; k < this.GraphModel.FieldDefinitions.Length; k++ )
	        {
	            UnitizedGraphFieldDefinitionBase unitizedGraphFieldDefinition = (UnitizedGraphFieldDefinitionBase) this.GraphModel.FieldDefinitions[k];
	            // Half of the field's minimum Y value is handed on and added to the span that is
	            // tested for flatness.
	            double minValue = unitizedGraphFieldDefinition.GetMinYValue() / 2;
	            //max decimal digits -1 means use default (display unit's decimal digits)
	            int maxDecimalDigits = -1;
	            NumericFormatter numericFormatter = (unitizedGraphFieldDefinition).NumericFormatterEditorModel().NumericFormatter;

	            // Integer formats with zero decimals force whole-number vertical ticks; -1 keeps
	            // the display unit's digits.
	            if (String.Compare(numericFormatter.Name, Syrofen.Framework.Support.StandardNumericFormatters.BasicInt.ToString().ToLowerInvariant()) == 0
                    && numericFormatter.DecimalDigits == 0)
	            {
	                maxDecimalDigits = 0;
	            }
	            //hard wire based on unit dimension.
	            bool isPercentageBasedResult = (numericFormatter.Dimension.Name == UnitConversionManager.Current.DimensionAt(UnitConversionManager.DimensionIndex.Percent).Name);
	            if (unitizedGraphFieldDefinition.AxisType == AxisType.BottomAxis)
	            {
	                this.InitializeBottomAxisInterval(minValue, unitizedGraphFieldDefinition);
	            }
	            else
	            {
	                // With SpecifyYAxisLimits, the user's fixed limits replace automatic scaling.
	                if (!this.SpecifyYAxisLimits)
	                {
	                    this.InitializeVerticalAxisInterval(minValue, this.AxisFor(unitizedGraphFieldDefinition.AxisType), maxDecimalDigits, isPercentageBasedResult);
	                }
	                else
	                {
	                    Axis verticalAxis = this.AxisFor(unitizedGraphFieldDefinition.AxisType);
	                    verticalAxis.Automatic = false;
	                    verticalAxis.AutomaticMinimum = false;
	                    verticalAxis.AutomaticMaximum = false;
	                    verticalAxis.Minimum = this.YAxisMinimum;
	                    verticalAxis.Maximum = this.YAxisMaximum;
	                }
	            }


	        }
	    }

	    /// <summary>
	    /// Overload for callers without a percentage flag; it passes false.
	    /// </summary>
	    protected void InitializeVerticalAxisInterval(double minValue, Axis verticalAxis, int maxDecimalDigits)
	    {
	        InitializeVerticalAxisInterval(minValue, verticalAxis, maxDecimalDigits, false);
	    }

	    /// <summary>
	    /// Sets the vertical interval from the axis' data range. A flat range is padded by hand;
	    /// any other range goes to the shared range and increment calculation.
	    /// </summary>
	    protected virtual void InitializeVerticalAxisInterval(double minValue, Axis verticalAxis, int maxDecimalDigits, bool isPercentageBasedResult)
	    {
	        if (this.IsVerticalAxisAlwaysAboveZero)
	        {
	            verticalAxis.Minimum = 0;
	        }

	        // Span tested for flatness: the data maximum plus the field's minimum term, minus the
	        // data minimum.
	        double verticalRange = verticalAxis.MaxYValue + minValue - verticalAxis.MinYValue;

	        //Make a diagram with a flat area (always equal) after this
	        if (MathLibrary.EqualsWithinPrecision(verticalRange, 0, 10))
	        {
	            //Bar Chart was plotted with 0 increment, the following is a work-around to make sure that 
	            //bar is always visible.
	            double minMaxOffset = Math.Round(verticalAxis.MinYValue/10.0, 0);

	            // Flat at a large value: with both limits at 50, the offset is Round(5) = 5, so
	            // the increment is 5 and the axis runs from 45 to 55. With both at 3, the offset
	            // rounds to 0, the increment becomes 1, and the axis runs from 2 to 4, or from 3
	            // to 4 when the axis is kept above zero.
	            if (minMaxOffset > 0)
	            {
	                verticalAxis.Increment = Math.Abs(verticalAxis.MinYValue /10.0);
	                verticalAxis.SetMinMax(verticalAxis.MinYValue - minMaxOffset, verticalAxis.MaxYValue + minMaxOffset);
	            }
	            else
	            {
	                verticalAxis.Increment = 1;
	                if (m_boolIsVerticalAxisAlwaysAboveZero)
	                {
	                    verticalAxis.SetMinMax(verticalAxis.MinYValue, verticalAxis.MaxYValue + verticalAxis.Increment);
	                }
	                else
	                {
	                    verticalAxis.SetMinMax(verticalAxis.MinYValue - verticalAxis.Increment,
	                                           verticalAxis.MaxYValue + verticalAxis.Increment);
	                }
	            }
	            return;
	        }

	        // Non-flat data uses the shared calculation, which also receives the decimal-digit
	        // limit and the percentage flag.
	        CalculateAndSetRangeAndIncrementForAxis(verticalAxis, verticalAxis.MinYValue, verticalAxis.MaxYValue, maxDecimalDigits, isPercentageBasedResult);
	    }

	    /// <summary>
	    /// Chooses the bottom increment from the X span, measured as the difference of the absolute
	    /// minimum and maximum. Date-time axes use a fixed step. Small spans get a tenth of the
	    /// span rounded to 3, 2 or 1 decimals. Larger spans are tuned by time unit or by unit
	    /// system.
	    /// </summary>
	    protected virtual void InitializeBottomAxisInterval(double minValue,
            UnitizedGraphFieldDefinitionBase gfd)
	    {
	        Axis bottomAxis = this.Chart.Axes.Bottom;

	        bool shouldShowDateTime = false;
	        if (this.BottomAxisBinder != null)
	        {
	            shouldShowDateTime = this.BottomAxisBinder.ShouldShowDateTimeFormat();
	        }

	        if (!shouldShowDateTime)
	        {
	            // For example, X from 0 to 0.3 falls into the second tier, giving an increment of
	            // Round(0.03, 2) = 0.03.
	            if (Math.Abs(Math.Abs(bottomAxis.MaxXValue) - Math.Abs(bottomAxis.MinXValue)) < 0.05)
	            {
	                bottomAxis.Increment = Math.Round((Math.Abs(Math.Abs(bottomAxis.MaxXValue) - Math.Abs(bottomAxis.MinXValue))/10.0), 3);
	                return;
	            }
	            if (Math.Abs(Math.Abs(bottomAxis.MaxXValue) - Math.Abs(bottomAxis.MinXValue)) < 0.5)
	            {
	                bottomAxis.Increment = Math.Round((Math.Abs(Math.Abs(bottomAxis.MaxXValue) - Math.Abs(bottomAxis.MinXValue))/10.0), 2);
	                return;
	            }
	            if (Math.Abs(Math.Abs(bottomAxis.MaxXValue) - Math.Abs(bottomAxis.MinXValue)) < 5)
	            {
	                bottomAxis.Increment = Math.Round((Math.Abs(Math.Abs(bottomAxis.MaxXValue) - Math.Abs(bottomAxis.MinXValue))/10.0), 1);
	                return;
	            }

	            // A tenth of the span, rounded to a whole number: X from 0 to 120 gives 12.
	            double tmpStep = Math.Round((Math.Abs(Math.Abs(bottomAxis.MaxXValue) - Math.Abs(bottomAxis.MinXValue)) / 10.0), 0);

	            // Time fields in hours or in minutes and seconds get stepped increments; any other
	            // time unit uses the rounded tenth directly.
	            if (gfd is  TimeResultUnitizedGraphFieldDefinition)
	            {
	                NumericFormatter tempFormatter =
	                    ((TimeResultUnitizedGraphFieldDefinition) gfd).NumericFormatterTime;
	                if (tempFormatter.DisplayUnit == Unit.Hours)
	                {
	                    double timeDiffStep = GetLogicalIncrementForHours(bottomAxis.MinXValue, bottomAxis.MaxXValue, tmpStep);
	                    bottomAxis.Increment = timeDiffStep;
	                    return;
	                } 
	                if(tempFormatter.DisplayUnit == Unit.Minutes || tempFormatter.DisplayUnit == Unit.Seconds)
	                {
                        double timeDiffIncrement = GetLogicalIncrementForMinutesSeconds(bottomAxis.MinXValue, bottomAxis.MaxXValue, tmpStep);
	                    bottomAxis.Increment = timeDiffIncrement;
	                    return;
	                }
	                // the incoming time unit could be anything. 
	                // In the following lines, just round the number.
	                bottomAxis.Increment = tmpStep;
	                return;
	            }

                // SI units round the step up to a multiple of five, so 12 becomes 15.
                if( gfd.DisplayUnit.UnitSystem == UnitSystem.Si)
	            {
	                tmpStep = FindCloseToMultipleOfFiveIncrement(tmpStep);
	                bottomAxis.Increment = tmpStep;
	            }
	            else
	            {
	                double minRange;
	                double maxRange;
	                // Other unit systems take the increment from the shared range calculation.
	                ChartLibrary.CalculateRangeAndIncrementForAxis (Chart.Axes.Bottom.MinXValue, Chart.Axes.Bottom.MaxXValue, out minRange, out maxRange, out tmpStep);
	                bottomAxis.Increment = tmpStep;
	            }

	        }
	        else
	        {
	            // Date-time axes use TeeChart's ten-second step.
	            bottomAxis.Increment = global::Steema.TeeChart.Utils.GetDateTimeStep(global::Steema.TeeChart.DateTimeSteps.TenSeconds);
	        }
	    }

	    /// <summary>
	    /// Puts the series on the axes its field definitions name, with custom left axes resolved
	    /// through CustomAxis. Legend, Z and color fields are skipped, and any other axis type
	    /// throws IndexOutOfRangeException.
	    /// </summary>
	    private void AssignAxisForSeries(IGraphSeriesModel aigsm, Series series)
	    {
	        foreach (IGraphFieldDefinition fieldDefintion in aigsm.FieldDefinitions)
	        {
	            AxisType wAxisType = fieldDefintion.AxisType;
	            switch (wAxisType)
	            {

	                case AxisType.PointsLegend:
	                case AxisType.ZValues:
	                case AxisType.PointColor:
	                    break;

	                case AxisType.BottomAxis:
	                    series.HorizAxis = HorizontalAxis.Bottom;
	                    break;

	                case AxisType.LeftAxis:
	                    series.VertAxis = VerticalAxis.Left;
	                    break;

	                case AxisType.CustomLeftAxis1:
	                case AxisType.CustomLeftAxis2:
	                case AxisType.CustomLeftAxis3:
	                case AxisType.CustomLeftAxis4:
	                case AxisType.CustomLeftAxis5:
	                    series.VertAxis = VerticalAxis.Custom;
	                    series.CustomVertAxis = this.CustomAxis(wAxisType);
	                    break;

	                case AxisType.RightAxis:
	                    series.VertAxis = VerticalAxis.Right;
	                    break;

	                default:
	                    throw new IndexOutOfRangeException();
	            }
	        }
	    }

	    /// <summary>
	    /// Loads the model's points into the series. X values come from the bottom field and Y
	    /// values from the last vertical field listed; point legends and colors are optional. In
	    /// date-time mode, X values are converted into dates counted from the scenario's simulation
	    /// start.
	    /// </summary>
	    private void BindSeries(Series ais, IGraphSeriesModel aigsm)
	    {
            IGraphFieldDefinition igfdBottomAxis = null;
	        IGraphFieldDefinition igfdVertFirstAxis = null;
            IGraphFieldDefinition igfdPointLegend = null;
            IGraphFieldDefinition igfdPointColors = null;


	        double val1;
	        double val2;
	        string pointlegend;

	        // If several vertical fields are present, the last one listed supplies Y. Unsupported
	        // axis types are traced and skipped.
	        foreach (IGraphFieldDefinition fieldDefintion in aigsm.FieldDefinitions)
	        {
	            AxisType wAxisType = fieldDefintion.AxisType;
	            switch (wAxisType)
	            {

	                case AxisType.BottomAxis:
	                    igfdBottomAxis = fieldDefintion;
	                    break;
	                case AxisType.RightAxis:
	                    igfdVertFirstAxis = fieldDefintion;
	                    break;
	                case AxisType.LeftAxis:
	                case AxisType.CustomLeftAxis1:
	                case AxisType.CustomLeftAxis2:
	                case AxisType.CustomLeftAxis3:
	                case AxisType.CustomLeftAxis4:
	                case AxisType.CustomLeftAxis5:
	                    igfdVertFirstAxis = fieldDefintion;
	                    break;
	                case AxisType.PointsLegend:
	                    igfdPointLegend = fieldDefintion;
	                    break;
	                case AxisType.PointColor:
	                    igfdPointColors = fieldDefintion;
	                    break;
	                default:
	                    TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "BindSeries", "AxisType not supported. FieldDefinition ignored.");
	                    continue;
	            }
	        }

	        double[] aupxValues;
	        double[] aupyValues;
	        // Extended models produce both value arrays in one call.
	        if (aigsm is IGraphSeriesModelEx)
	        {
	            // Not used when/because the axes are custom fields, which are the majority of chart uses
                (aigsm as IGraphSeriesModelEx).GetGraphSeriesValues(igfdBottomAxis, igfdVertFirstAxis, out aupxValues,
	                                                      out aupyValues);
	        }
	        else
	        {
	            // Other models need both a bottom and a vertical field, since each one's GetValues
	            // is called directly.
	            aupxValues = (double[]) igfdBottomAxis.GetValues(aigsm);
	            aupyValues = (double[]) igfdVertFirstAxis.GetValues(aigsm);
	        }


	        // Legend and color arrays are indexed by X position, so when present they must be at
	        // least as long as the X values.
	        string[] aupxPointLegends = igfdPointLegend == null ? null : (string[]) igfdPointLegend.GetValues(aigsm);
	        Color[] aupxPointColors = igfdPointColors == null ? null : (Color[]) igfdPointColors.GetValues(aigsm);
	        bool isUnitizedBottomAxis = false;
	        DateTime baseDateTime = DateTime.Now;
	        Unit timeDisplayUnit = Unit.None;

	        // Date-time mode holds only when a bottom binder exists and asks for a date-time
	        // format.
	        if (this.BottomAxisBinder != null && this.BottomAxisBinder.ShouldShowDateTimeFormat())
	        {

	            isUnitizedBottomAxis = true;

	            int scenarioId = (int) aigsm.Identifier.Value;

	            // The scenario comes from the identifier's Value. Zero, negative or unknown ids
	            // fall back to the active scenario.
	            if (scenarioId <= 0 || !this.ExistsScenarioId(scenarioId))
	            {
	                scenarioId = this.GetActiveScenarioId();
	            }

	            baseDateTime = this.GetBaseDateTime(scenarioId);
	            timeDisplayUnit = ((IUnitizedFieldDefinition)igfdBottomAxis).DisplayUnit;
	        }

	        // Outside date-time mode, a date-time horizontal axis has this series' X values
	        // switched back to plain numbers.
	        if (!isUnitizedBottomAxis && ais.GetHorizAxis.IsDateTime)
	        {
	            ais.XValues.DateTime = false;
	        }

	        for (int i = 0; i < aupxValues.Length; i++)
	        {
	            val1 = aupxValues[i];
	            // Missing Y values repeat the last one: with 5 X values and 3 Y values, points 4
	            // and 5 use the third Y. With no Y values at all, Y is 0.
	            if (aupyValues.Length != 0)
	            {
	                if (i > aupyValues.Length - 1)
	                {
	                    val2 = aupyValues[aupyValues.Length - 1];
	                }
	                else
	                {
	                    val2 = aupyValues[i];
	                }
	            }
	            else
	            {
	                val2 = 0;
	            }
	            // Any point with NaN in either coordinate is left out entirely.
	            if (!double.IsNaN(val1) && !double.IsNaN(val2))
	            {
	                // Values that SkipPoint flags are drawn at 0 rather than dropped.
	                val1 = SkipPoint(val1) ? 0 : val1;
	                val2 = SkipPoint(val2) ? 0 : val2;
	                pointlegend = igfdPointLegend == null
	                                            ? ""
	                                            : aupxPointLegends[i];
	                Color color = igfdPointColors == null
	                              ? Color.Empty
	                              : aupxPointColors[i];

	                if (isUnitizedBottomAxis)
	                {
	                    // X is converted from the display unit to hours: 90 minutes gives 1.5, so
	                    // the point lands 1.5 hours after the base date.
	                    double hoursFromOffset = Unit.Hours.ConvertFrom(val1, timeDisplayUnit);

	                    AddSeriesValue(ais, baseDateTime.AddHours(hoursFromOffset), val2, pointlegend, color);

	                }
	                else
	                {
	                    AddSeriesValue(ais, val1, val2, pointlegend, color);
	                }
	            }
	        }
	    }

		/// <summary>
		/// Bubble series need a radius, so each point gets the small radius 0.001.
		/// </summary>
		private void AddSeriesValue(Series ais, double xValue, double yValue, string pointlegend, System.Drawing.Color color) {
			Debug.Assert(ais != null);
			if (ais is global::Steema.TeeChart.Styles.Bubble) {
				((Bubble)ais).Add(xValue, yValue, 0.001, pointlegend, color);
			} else if (ais is global::Steema.TeeChart.Styles.Shape) {
				ais.Add(xValue, yValue, pointlegend, color);
			} else {
				((Series)ais).Add(xValue, yValue, pointlegend, color);
			}
		}

	    /// <summary>
	    /// Date-time X values go through each style's Add overload that takes a DateTime.
	    /// </summary>
	    private void AddSeriesValue(Series ais, DateTime xValue, double yValue, string pointlegend, Color color)
	    {
	        Debug.Assert(ais != null);

            if (ais is global::Steema.TeeChart.Styles.Bubble)
	        {
	            ais.Add(xValue, yValue, pointlegend, color);
	        }

            else if (ais is global::Steema.TeeChart.Styles.Shape)
	        {
	            ais.Add(xValue, yValue, pointlegend, color);
	        }
	        else
	        {
	            ais.Add(xValue, yValue, pointlegend, color);
	        }
	    }

	    /// <summary>
	    /// Called only in date-time mode; GraphModel must be a DomainGraphModel, or the cast here
	    /// and in the next two helpers throws.
	    /// </summary>
	    private DateTime GetBaseDateTime(int scenarioId)
	    {
            return ((DomainGraphModel)this.GraphModel).GetSimulationStartDateTime(scenarioId);
	    }

	    private int GetActiveScenarioId()
	    {
            return ((DomainGraphModel)this.GraphModel).GetActiveScenarioId();
	    }

	    private bool ExistsScenarioId(int ascenarioId)
	    {
            return ((DomainGraphModel)this.GraphModel).ExistsScenarioId(ascenarioId);
	    }

	    private bool IsIdentifierSame(Pair pair, Pair pair_2)
	    {
	        // Identifiers match through Pair.Equals.
	        return pair.Equals(pair_2);
	    }

	    private bool IsIdentifierSame(Series series, Pair pr)
	    {
            // Only string tags are parsed into identifiers; series with any other tag, or none,
            // never match.
            if (series.Tag is string)
            {
                Pair chartSeriesId = TaggedIdentifierFromString((string) series.Tag);
                return IsIdentifierSame(chartSeriesId, pr);
            }
	        return false;
	    }

	    /// <summary>
        /// This Determines whether or not the series is a SCADA Historical Signal series.
        /// </summary>
        /// <param name="graphSeriesModel"></param>
        /// <returns></returns>
	    private bool IsHistoricalSignalGraphSeriesModel(IGraphSeriesModel graphSeriesModel)
	    {
            // A series counts as historical only when it is a SCADA model whose field has this
            // exact name.
            if (graphSeriesModel is ISCADAGraphSeriesModel)
            {
                if (((ISCADAGraphSeriesModel)graphSeriesModel).Field.Name == "ScadaElementData_SignalValueHistorical")
	                return true;

	            return false;
	        }

	        return false;
        }

        #endregion  //Individual Series Routines

        #region Event Handlers

        /// <summary>
        /// Event Handler for the Chart control's GetAxisLabel event
        /// </summary>
        private void Chart_GetAxisLabel(object sender, GetAxisLabelEventArgs e)
        {
            // Rewrites labels only on horizontal axes of domain models whose time field uses an
            // elapsed-time-long DateTimeFormatter. The default label text is read as hours and
            // reformatted in the formatter's display unit.
            Axis axis = (Axis) sender;

            if (axis.Horizontal 
                && this.GraphModel is DomainGraphModel)
            {
                IGraphFieldDefinition igfdTime = ((DomainGraphModel) this.GraphModel).GetTimeFieldDefinition();

                if (igfdTime is TimeResultUnitizedGraphFieldDefinition)
                {
                    NumericFormatter tempFormatter =
                        ((TimeResultUnitizedGraphFieldDefinition) igfdTime).NumericFormatterTime;

                    if (tempFormatter is DateTimeFormatter)
                    {
                        DateTimeFormatter dtfDateTimeFormatter = (DateTimeFormatter) tempFormatter;
                        if (dtfDateTimeFormatter.DateTimeFormat == DateTimeFormats.ElapsedTimeLong)
                        {
                            try
                            {
                                // Parsing uses the current culture; a label that fails to parse is
                                // traced and left unchanged.
                                double dHours = double.Parse(e.LabelText);
                                e.LabelText =
                                    dtfDateTimeFormatter.StringFromDoubleUnit(dHours,
                                                                              dtfDateTimeFormatter.DisplayUnit);
                            }
                            catch (System.Exception ex)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Chart_GetAxisLabel", ex);
                            }
                        }
                    }
                }
            }
        }
        #endregion  //Event Handlers
        #region Helper methods
        /// <summary>
        /// Adds the color to the list if not already present and returns false if already present (in use)
        /// and true if not
        /// </summary>
        /// <param name="alistColorsAlreadyInUse"></param>
        /// <param name="acolor">the color to check</param>
        /// <returns>false if the color is already in use</returns>
        private bool CheckColorInUse(ref IList<Color>alistColorsAlreadyInUse, Color acolor)
        {
            // Returns true when the color was free and is now claimed by the caller; false means
            // an earlier series already took it.
            if (alistColorsAlreadyInUse.Contains(acolor))
                return false;
            alistColorsAlreadyInUse.Add(acolor);
            return true;
        }

        // In low precision mode, some values will make the chart higher than needed.
        // This function rounds the increment up to the next multiple of five.
        private double FindCloseToMultipleOfFiveIncrement(double adIncrement)
        {
            // Steps of 5 or less are returned unchanged; larger ones are truncated and rounded up
            // to a multiple of five, so 12 gives 15 and 20 stays 20.
            if (adIncrement <= 5)
                return adIncrement;

            Int32 liIncrement = (Int32)adIncrement;
            Int32 liYu = liIncrement % 5;
            if (liYu != 0)
            {
                return liIncrement + (5 - liYu);
            }
            return liIncrement;
        }
        // Method to get the time axis increment for minutes and seconds
        private double GetLogicalIncrementForMinutesSeconds(double adMin, double adMax, double adIncrement)
        {
            // Small steps map to fixed values: up to 3 unchanged, up to 4 gives 3, up to 9 gives
            // 5, and up to 14 gives 10. Larger ones start at 15 and double until at most 9
            // intervals fit, so a span of 600 with step 60 ends at 120. Equal limits stop the
            // doubling.
            if (adIncrement <= 3)
                return adIncrement;
            if (adIncrement <= 4)
            {
                return 3;
            }
            if (adIncrement <= 9)
            {
                return 5;
            }
            if (adIncrement <= 14)
            {
                return 10;
            }

            double ladIncrement = 15;
            while ((adMax - adMin)/ladIncrement > 9 && adMax != adMin)
            {
                ladIncrement = 2*ladIncrement;
            }
            return ladIncrement;
        }
        // Method to caluclate the time axis increment hours
        private double GetLogicalIncrementForHours(double adMin, double adMax, double adIncrement)
        {
            // Steps up to 4 are kept. Larger ones start at 6 and double until the span holds at
            // most 9 intervals: for 0 to 120 hours, 6 and 12 give too many intervals, so 24 is
            // used.
            if (adIncrement <= 4)
            {
                return adIncrement;
            }

            double ladIncrement = 6;
            while ((adMax - adMin)/ladIncrement > 9 && adMax != adMin)
            {
                ladIncrement = 2*ladIncrement;
            }
            return ladIncrement;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Null until InitializeChartAxes finds a unitized bottom field; while null, BindSeries and
        /// InitializeBottomAxisInterval use plain numeric X values.
        /// </summary>
        private UnitizedAxisDesignerBinder BottomAxisBinder
        {
            get { return m_BottomAxisBinder; }
        }

        #endregion

	}

	#endregion //LineChartControl
}
