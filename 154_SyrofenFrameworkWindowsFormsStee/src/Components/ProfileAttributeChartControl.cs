/*
 * Draws profile attribute values as line series, one series for each pair of scenario ID and field
 * ID, with one point for each graphed field. Each point sits at a position from the shared
 * horizontal values and shows its scenario's value at the active time step. InitializeChart runs
 * the build in a set order: it hides and binds the axes, then rebuilds the series while keeping
 * every point's full time history in m_seriesToValuesCollectionMap, then fits each vertical axis
 * to all stored values. HandleTimeStepChanged later reuses that history to move the active
 * scenario's points to a new time step without rebuilding anything. The vertical axes split the
 * chart's length into equal slices.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using Steema.TeeChart;
using Steema.TeeChart.Styles;

using Color = System.Drawing.Color;
using ManagerDomain = Syrofen.Framework.Manager;

namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
    public class ProfileAttributeChartControl : TimeInstancedChartControlBase
    {
        /// <summary>
        /// Maps each chart series to an ArrayList of value arrays. There is one array per point, in
        /// the same order as the series' points, and each array holds that point's value at every
        /// time step.
        /// </summary>
        private IDictionary m_seriesToValuesCollectionMap;
        /// <summary>
        /// Maps a Pair of (scenario ID, field ID) to the one series built for it, so several series
        /// models that share both IDs add their points to the same series.
        /// </summary>
        private IDictionary m_scenarioIdFieldIdPairToSeriesMap;
        /// <summary>
        /// Decides marks visibility for series that had no cached counterpart with the same tag
        /// when the chart was rebuilt.
        /// </summary>
        private bool m_IsProfileSeriesLabelsVisible = true;

        public ProfileAttributeChartControl()
        {
            InitializeComponent();
        }

        public ProfileAttributeChartControl(ChartControlModel chartControlModel)
            : base(chartControlModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rewrites the y value of every point in the active scenario's series from the stored
        /// histories; series of other scenarios keep their values.
        /// </summary>
        public override void HandleTimeStepChanged(int timeStepIndex, double timeInSeconds)
        {
            IScenarioManager manager = ChartControlModel.ScenarioManager;
            int activeScenarioId = manager.ActiveScenarioID;

            IDictionaryEnumerator scenarioIdFieldIdPairToSeries = m_scenarioIdFieldIdPairToSeriesMap.GetEnumerator();
            while (scenarioIdFieldIdPairToSeries.MoveNext())
            {
                Pair scenarioIdFieldIdPair = (Pair)scenarioIdFieldIdPairToSeries.Key;
                if ((int)scenarioIdFieldIdPair.First == activeScenarioId)
                {
                    Series series = (Series)scenarioIdFieldIdPairToSeries.Value;
                    // Point index and array index line up here because InitializeChartSeries adds
                    // exactly one array and one point per field, in the same order.
                    IList valuesCollection = (IList)m_seriesToValuesCollectionMap[series];
                    for (int index = 0; index < valuesCollection.Count; index++)
                    {
                        Array values = (Array)valuesCollection[index];
                        // Clamps the requested step to the last stored step: with 4 stored values
                        // and timeStepIndex 6 the point takes the value at index 3.
                        int adjustedIndex = values.Length > timeStepIndex ? timeStepIndex : values.Length - 1;
                        // Arrays stored by InitializeChartSeries hold at least one value, so the
                        // clamped index falls inside the array.
                        series.YValues[index] = values.Length > adjustedIndex ? (double)values.GetValue(adjustedIndex) : 0;
                    }
                }
            }

            // Redraws so the values written straight into YValues appear.
            Chart.Refresh();
        }

        public bool IsProfileSeriesLabelsVisible
        {
            get { return m_IsProfileSeriesLabelsVisible; }
            set { m_IsProfileSeriesLabelsVisible = value; }
        }

        /// <summary>
        /// Starts with every axis hidden. It then binds a UnitizedAxisDesignerBinder to the axis of
        /// each unitized field definition and keeps the binder in AxisBinders.
        /// </summary>
        protected override void InitializeChartAxes()
        {
            Axes axes = Chart.Axes;
            for (int i = 0; i < axes.Count; i++)
            {
                axes[i].Visible = false;
            }

            bool axisMade = false;
            foreach (IGraphFieldDefinition graphFieldDefinition in GraphModel.FieldDefinitions)
            {
                AxisType axisType = graphFieldDefinition.AxisType;
                // Records whether any field uses one of the five custom left axes; if none does,
                // the custom axes and CustomAxisIndex are cleared after the loop.
                if (axisType == AxisType.CustomLeftAxis1
                    || axisType == AxisType.CustomLeftAxis3
                    || axisType == AxisType.CustomLeftAxis2
                    || axisType == AxisType.CustomLeftAxis5
                    || axisType == AxisType.CustomLeftAxis4)
                {
                    axisMade = true;
                }

                Axis axis = AxisFor(graphFieldDefinition.AxisType);
                ApplyBorderOffset(axis);
                // Field definitions that are not unitized only get the border offset, with no
                // designer binder.
                if (axis != null && graphFieldDefinition is IUnitizedFieldDefinition)
                {
                    UnitizedAxisDesignerBinder designer = new UnitizedAxisDesignerBinder(this, axis, (IUnitizedFieldDefinition)graphFieldDefinition);
                    designer.Design();
                    designer.Bind();
                    AxisBinders.Add(designer);
                }
            }

            if (!axisMade)
            {
                Chart.Axes.Custom.Clear();
                CustomAxisIndex.Clear();
            }
        }

        /// <summary>
        /// Fits each series' vertical axis to every value of every point at every time step, not
        /// only the step on show, so the scale stays put while the time step changes. The first
        /// series on an axis starts from the extreme sentinels. Later series on the same axis start
        /// from the axis's current Minimum and Maximum, so ranges 0–10 and 5–20 on one axis give
        /// 0–20.
        /// </summary>
        private void InitializeVerticalAxesMinMax()
        {
            IDictionaryEnumerator seriesToVauesCollectionEnumerator = m_seriesToValuesCollectionMap.GetEnumerator();
            Hashtable mmVertAxes = new Hashtable();
            while (seriesToVauesCollectionEnumerator.MoveNext())
            {
                Series series = seriesToVauesCollectionEnumerator.Key as Series;
                Axis vertAxis = series.GetVertAxis;
                double min = mmVertAxes.ContainsKey(vertAxis) ? vertAxis.Minimum : double.MaxValue;
                double max = mmVertAxes.ContainsKey(vertAxis) ? vertAxis.Maximum : double.MinValue;
                IList valuesCollection = seriesToVauesCollectionEnumerator.Value as ArrayList;
                for (int i = 0; i < valuesCollection.Count; i++)
                {
                    // The cast holds because InitializeChartSeries stores only double arrays in
                    // this map.
                    double[] values = (double[])valuesCollection[i];
                    for (int j = 0; j < values.Length; j++)
                    {
                        min = Math.Min(min, values[j]);
                        max = Math.Max(max, values[j]);
                    }
                }
                vertAxis.SetMinMax(min, max);
                mmVertAxes[vertAxis] = vertAxis;
            }
        }

        /// <summary>
        /// Gives each vertical axis an equal share of the chart length, using one fewer axis than
        /// there are field definitions. With three field definitions, two axes get 0–50 and 50–100
        /// percent.
        /// </summary>
        private void SetAxesPositions()
        {
            int visibleAxesCount = GraphModel.FieldDefinitions.Length - 1;
            double displayAreaWidth = 100d / visibleAxesCount;
            double currentPosition = 0;

            for (int i = 0; i < visibleAxesCount; i++)
            {
                // Steps through the AxisType values upward from LeftAxis by adding i to its
                // integer value.
                AxisType axisType = (AxisType)((int)AxisType.LeftAxis + i);
                Axis axis = AxisFor(axisType);
                axis.StartPosition = currentPosition;
                currentPosition += displayAreaWidth;             
                axis.EndPosition = currentPosition;
                axis.Title.Angle = 90;
            }
        }

        /// <summary>
        /// Rebuilds every series from GraphModel. A cache of the old series keeps display settings
        /// such as marks visibility, and it supplies series to reuse.
        /// </summary>
        protected override void InitializeChartSeries()
        {
            IScenarioManager scenMgr = ChartControlModel.ScenarioManager;

            // Cache the series that currently have elements - these elements will be
            // cleared. This avoids care to be taken to preserve the visibility, titles, etc.
            // of individual series.
            IDictionary seriesCache = new Hashtable();
            foreach (Series series in Chart.Series)
            {
                if (series.Tag != null)
                {
                    // Only series whose tag does not parse into an identifier pair are cached,
                    // keyed by the tag itself.
                    Pair labelIdPair = TaggedIdentifierFromString(series.Tag.ToString());
                    if (labelIdPair == null)
                    {
                        seriesCache[series.Tag] = series;
                    }
                }
            }

            // Get rid of any series that may be hanging around.
            Chart.Series.Clear();

            // Both maps start fresh on each rebuild, so HandleTimeStepChanged only ever sees
            // series from the latest build.
            m_seriesToValuesCollectionMap = new Hashtable();
            m_scenarioIdFieldIdPairToSeriesMap = new Hashtable();

            if (GraphModel.GraphSeriesModels.Count > 0)
            {
                // X positions come from the first BottomAxis field met across all series models
                // and are shared by every series, so a BottomAxis field must come before the first
                // left-axis field.
                Array xValues = null;
                foreach (IGraphSeriesModel graphSeriesModel in GraphModel.GraphSeriesModels)
                {
                    IProfileAttributeSeriesModel profileAttributeSeriesModel = (IProfileAttributeSeriesModel)graphSeriesModel;
                    foreach (IGraphFieldDefinition graphFieldDefinition in graphSeriesModel.FieldDefinitions)
                    {
                        AxisType axisType = graphFieldDefinition.AxisType;
                        switch (axisType)
                        {
                            case AxisType.BottomAxis:
                                if (xValues == null)
                                {
                                    xValues = graphFieldDefinition.GetValues(profileAttributeSeriesModel);
                                }
                                break;
                            case AxisType.LeftAxis:
                            case AxisType.CustomLeftAxis1:
                            case AxisType.CustomLeftAxis2:
                            case AxisType.CustomLeftAxis3:
                            case AxisType.CustomLeftAxis4:
                            case AxisType.CustomLeftAxis5:
                                // Series are keyed by scenario and field, so models with the same
                                // scenario and field add their points to one series.
                                Pair seriesKey = new Pair(profileAttributeSeriesModel.ScenarioID, ((GraphFieldDefinitionBase)graphFieldDefinition).FieldId);

                                if (!m_scenarioIdFieldIdPairToSeriesMap.Contains(seriesKey))
                                {
                                    Line seriesToUse;
                                    // A cached series whose tag equals this model's Label is
                                    // reused after its points are cleared, keeping its other
                                    // settings; otherwise a new Line is made.
                                    if (seriesCache.Contains(profileAttributeSeriesModel.Label))
                                    {
                                        seriesToUse = seriesCache[profileAttributeSeriesModel.Label] as Line;
                                        seriesToUse.Clear();
                                    }
                                    else
                                    {
                                        seriesToUse = GetNewSeries();
                                    }

                                    // Chart.Series.Add returns the series it added, and that
                                    // series is what the map stores.
                                    m_scenarioIdFieldIdPairToSeriesMap[seriesKey] = Chart.Series.Add(seriesToUse);                                   
                                }

                                Series series = (Series)m_scenarioIdFieldIdPairToSeriesMap[seriesKey];
                                // The tag is set on every pass, so a series shared by several
                                // models ends up with the identifier of the last model.
                                series.Tag = TaggedIdentifierFromPair(profileAttributeSeriesModel.Identifier);
                                
                                // The values list is created only once per series, so later models
                                // sharing the series append to it.
                                if (!m_seriesToValuesCollectionMap.Contains(series))
                                {
                                    m_seriesToValuesCollectionMap[series] = new ArrayList();
                                }

                                ((Line)series).Title = profileAttributeSeriesModel.Label;
                                ((Line)series).Pointer.Visible = true;
                                AssignAxisForSeries(axisType, series);

                                IList valuesCollection = (IList)m_seriesToValuesCollectionMap[series];

                                IProfileAttributeGraphModel idGraphModel = GraphModel as IProfileAttributeGraphModel;
                                IProfileAttributeFieldDefinition profileAttributeFieldDefinition
                                    = graphFieldDefinition as IProfileAttributeFieldDefinition;

                                // Each field adds one array to valuesCollection and one point to
                                // the series, which keeps array i paired with point i for
                                // HandleTimeStepChanged.
                                foreach (IField field in idGraphModel.FieldsToGraph
                                    (profileAttributeFieldDefinition, profileAttributeSeriesModel.Id))
                                {
                                    double[] yValues;
                                    // A missing field or an empty history becomes a single zero,
                                    // so every stored array holds at least one value.
                                    if (field == null)
                                    {
                                        yValues = new double[1];
                                    }
                                    else
                                    {
                                        yValues = profileAttributeFieldDefinition.GetValuesOverTime(profileAttributeSeriesModel, field);
                                        if (yValues.Length == 0) yValues = new double[1];
                                    }

                                    for (int i = 0; i < yValues.Length; i++)
                                    {
                                        // NaN becomes 0 because Math.Min and Math.Max in
                                        // InitializeVerticalAxesMinMax would otherwise return NaN
                                        // for the axis range.
                                        if (double.IsNaN(yValues[i]))
                                        {
                                            yValues[i] = 0;
                                        }
                                    }

                                    valuesCollection.Add(yValues);

                                    IScenario scenario = scenMgr.Element(profileAttributeSeriesModel.ScenarioID) as IScenario;
                                    // Shows the scenario's active time step, clamped to the last
                                    // stored value: with 3 values and active step 5, index 2 is
                                    // used.
                                    int valueIndex =
                                        yValues.Length > scenario.ActiveTimeStep ? scenario.ActiveTimeStep : yValues.Length - 1;
                                    double yValue = (double)yValues.GetValue(valueIndex);
                                    // The point's x comes from its position in this series: the
                                    // fourth point uses xValues[3], or the last x value when
                                    // xValues is shorter.
                                    int xValueIndex = valuesCollection.Count - 1;
                                    if (xValueIndex >= xValues.Length)
                                    {
                                        xValueIndex = xValues.Length - 1;
                                    }

                                    series.Add((double)xValues.GetValue(xValueIndex),
                                        yValue, GetDomainElementLabel(profileAttributeSeriesModel.Id));
                                }

                                break;
                            default:
                                // Field definitions may only use the bottom, left or custom left
                                // axes; any other axis type stops the rebuild.
                                throw new IndexOutOfRangeException("Incorrect axis type.");
                        }
                    }
                }
            }

            // Looks up the left axis. Its value format, taken from the second field definition of
            // the first series model, is applied to every series.
            Axis xAxis = AxisFor(AxisType.LeftAxis);
            foreach (Series series in Chart.Series)
            {
                string formatString = string.Empty;

                if (xAxis != null)
                {
                    UnitizedAxisDesignerBinder designer = new UnitizedAxisDesignerBinder(this, xAxis,
                      (IUnitizedFieldDefinition)GraphModel.GraphSeriesModels[0].FieldDefinitions[1]);
                    formatString = designer.GetValueFormatForAxis();

                    series.ValueFormat = formatString;
                }

                // Marks visibility carries over from a cached series with the same tag; otherwise
                // IsProfileSeriesLabelsVisible decides.
                if (seriesCache.Contains(series.Tag))
                {
                    series.Marks.Visible = ((Line)seriesCache[series.Tag]).Marks.Visible;
                }
                else
                {
                    series.Marks.Visible = IsProfileSeriesLabelsVisible;
                }
            }

            // Axis positions are set after the series exist, with the same layout on every
            // rebuild.
            SetAxesPositions();
        }

        /// <summary>
        /// Runs the build in a fixed order: axes come before the series that are assigned to them,
        /// and the min/max pass reads the value map that InitializeChartSeries fills. AutoRepaint
        /// is off meanwhile so the chart is not redrawn halfway through. Nothing happens while
        /// GraphModel is null.
        /// </summary>
        protected override void InitializeChart()
        {
            if (GraphModel != null)
            {
                CleanUpChart();

                Chart.AutoRepaint = false;
                InitializeChartAxes();
                InitializeChartSeries();
                InitializeVerticalAxesMinMax();
                OnBeforeChartPainted(EventArgs.Empty);
                Chart.AutoRepaint = true;
                Chart.Legend.Alignment = LegendAlignments.Bottom;
            }
        }

        /// <summary>
        /// Binds a designer to the axis of the given type, passing false to ApplyBorderOffset, and
        /// makes that axis visible.
        /// </summary>
        private void InitializeChartAxis(AxisType axisType, UnitizedGraphFieldDefinitionBase graphFieldDefinition)
        {
            Axis axis = AxisFor(axisType);
            ApplyBorderOffset(axis, false);
            if (axis != null)
            {
                UnitizedAxisDesignerBinder designer = new UnitizedAxisDesignerBinder(this, axis, graphFieldDefinition);
                designer.Design();
                designer.Bind();
                AxisBinders.Add(designer);
                axis.Visible = true;
            }
        }

        /// <summary>
        /// Every series uses the top horizontal axis. The vertical axis is the left axis or the
        /// matching custom axis, and any other axis type throws.
        /// </summary>
        private void AssignAxisForSeries(AxisType axisType, Series series)
        {
            series.HorizAxis = HorizontalAxis.Top;
            switch (axisType)
            {
                case AxisType.LeftAxis:
                    series.VertAxis = VerticalAxis.Left;
                    break;
                case AxisType.CustomLeftAxis1:
                case AxisType.CustomLeftAxis2:
                case AxisType.CustomLeftAxis3:
                case AxisType.CustomLeftAxis4:
                case AxisType.CustomLeftAxis5:
                    series.VertAxis = VerticalAxis.Custom;
                    series.CustomVertAxis = CustomAxis(axisType);
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Expects GraphModel to be a DomainGraphModel whose GraphElement is a
        /// ProfileAttributeElement. Returns the domain element's label, or an empty string when the
        /// manager finds no element.
        /// </summary>
        private string GetDomainElementLabel(int domainElementId)
        {
            ProfileAttributeElement profileAttributeElement = (ProfileAttributeElement)
              ((DomainGraphModel)GraphModel).GraphElement;
            IModelingElement element = profileAttributeElement.ProfileAttributeElementManager.GetDomainElement(domainElementId);
            if (element != null)
            {
                return element.Label;
            }
            return string.Empty;
        }

        /// <summary>
        /// Marks show label text, which InitializeChartSeries fills with the domain element label.
        /// The pointer hidden here is turned on again there.
        /// </summary>
        private Line GetNewSeries()
        {
            Line series = new Line();
            series.Pointer.Visible = false;
            series.Marks.Style = MarksStyles.Label;

            return series;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProfileAttributeChartControl
            // 
            this.Name = "ProfileAttributeChartControl";
            this.ResumeLayout(false);

        }
    }
}
