/*
 * A Windows Forms user control that wraps a TeeChart chart and ties it to a graph model, a user
 * settings stream and a factory settings stream. On Load it imports the saved template and then
 * runs the virtual InitializeChart. InitializeChart builds axes and then series, and raises
 * BeforeChartPainted while automatic repainting is off. Series are tracked by identifier in two
 * dictionaries: one holds the chart series and the other holds its index in Chart.Series. Custom
 * left axes are created on demand by the static AxisFor and cached per AxisType. Dispose points
 * every series back at the standard axes, saves the template, and clears all caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Steema.Support;

namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
	using Steema = global::Steema;

	public partial class ChartControl : UserControl
	{
		#region Member Data

		/// <summary>
		/// The chart built in InitializeComponent; every chart operation in this control goes
		/// through it via the Chart property.
		/// </summary>
		private Steema.TeeChart.TChart tChartControl;

		/// <summary>
		/// Maps an AxisType to its custom TeeChart Axis and is filled lazily by CustomAxis. The
		/// Hashtable indexer returns null for a missing key, and CustomAxis relies on that to
		/// detect an empty slot.
		/// </summary>
		private IDictionary customAxisIndex = new Hashtable();

		/// <summary>
		/// Keyed by the series model's identifier; RegisterSeries adds an entry or replaces the
		/// existing one, so each identifier keeps only its latest series.
		/// </summary>
		private IDictionary<Pair, Steema.TeeChart.Styles.Series> chartSeries = new Dictionary<Pair, Steema.TeeChart.Styles.Series>();
        /// <summary>
        /// Holds the position of each identified series in Chart.Series; UnregisterSeries shifts
        /// these indices down when it removes a series from the chart.
        /// </summary>
        private IDictionary<Pair, int> m_chartSeriesMap = new Dictionary<Pair, int>();
		private System.ComponentModel.Container components;
		private IGraphModel graphModel;
		private Stream settingsStream;
		private Stream factorySettingsStream;

		/// <summary>
		/// Built on first access through the DefaultColors property.
		/// </summary>
		private System.Collections.ArrayList m_DefaultColors;

		/// <summary>
		/// Each entry must implement IDisposable, because Clear casts every element to IDisposable
		/// when it disposes them.
		/// </summary>
		private IList axisBinders = new ArrayList();

		private ChartControlModel m_chartControlModel;
		/// <summary>
		/// Set to true by CalculateAndSetRangeAndIncrementForAxis; no code in this class sets it
		/// back to false.
		/// </summary>
		private bool m_customAxisIncrementAndRangeExists = false;
		private bool m_boolMergeChart = false;
		private bool m_isAddExtraSpaceToAxis = true;
		private bool m_LegendVisible = true;
		private bool m_AllowZoomAndScrollAndDrags = true;
        /// <summary>
        /// Invoked from the chart's AfterDraw event when it is not null; assigned through
        /// SetHandleChartAfterDraw.
        /// </summary>
        private GenericOneParameterEventHandler<Steema.TeeChart.Drawing.Graphics3D> m_HandleChartAfterDraw;
        private bool m_IsDetailedLabels = false;
        #endregion

        #region Protected Constants

        /// <summary>
        /// Written into every series title when the template is saved as default;
        /// TaggedIdentifierFromString reads this value as the all-zero identifier.
        /// </summary>
        protected const string EMPTYTITLE = "[Empty]";
        #endregion

        #region Delegates and Events

        /// <summary>
        /// Raised by InitializeChart and UpdateObservedDataSeriesType while Chart.AutoRepaint is
        /// false, so handlers can change the chart without causing a repaint each time.
        /// </summary>
        public event EventHandler BeforeChartPainted;

		#endregion

		#region Constructors
		/// <summary>
		/// Chains to the parameterless constructor, so the chart exists and the TeeChart language
		/// is set before the model is stored.
		/// </summary>
		public ChartControl(ChartControlModel chartControlModel): this()
		{
			m_chartControlModel = chartControlModel;
		}

		public ChartControl()
		{
			this.InitializeComponent();

			// Sets the language for TeeChart to the language selected by the user.
			TeeChartLanguageHelper.SetLanguage();
		}

		#endregion

		#region Overrides
        /// <summary>
        /// CleanUpChart calls Clear(false), which disposes the axis binders but keeps the series
        /// and custom-axis caches; InitializeChart then rebuilds the chart before both the control
        /// and the chart repaint.
        /// </summary>
        public override void Refresh()
        {
            CleanUpChart();
            InitializeChart();
            base.Refresh();
			Chart.Refresh();
        }

        /// <summary>
        /// Bottom-axis visibility is set after InitializeChart, so this argument overrides whatever
        /// initialization chose.
        /// </summary>
        public void Refresh(bool bottomAxisShown)
        {
            CleanUpChart();
            InitializeChart();
            this.Chart.Axes.Bottom.Visible = bottomAxisShown;
            base.Refresh();
			Chart.Refresh();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="axisType"></param>
		/// <returns></returns>
		public virtual Steema.TeeChart.Axis AxisFor(AxisType axisType)
		{
			Steema.TeeChart.Axis steemaAxis = null;
			// The five custom left axes go through CustomAxis so they are cached per AxisType;
			// every other value goes straight to the static AxisFor.
			if (( axisType == AxisType.CustomLeftAxis1 ) ||
				( axisType == AxisType.CustomLeftAxis2 ) ||
				( axisType == AxisType.CustomLeftAxis3 ) ||
				( axisType == AxisType.CustomLeftAxis4 ) ||
				( axisType == AxisType.CustomLeftAxis5))
			{
				steemaAxis = this.CustomAxis(axisType);
			}
			else
			{
				steemaAxis =  AxisFor(axisType,Chart.Chart);
			}
			return steemaAxis;
		}

		
        /// <summary>
        /// Saves the template to settings stream.
        /// </summary>
        /// <param name="saveAsDefault">if set to <c>true</c> saves current settings as default.</param>
        /// <param name="restoreLabels">if set to <c>true</c> [restore labels] from the original graph model. This is useful when saving as default, since we need to clear series tag labels when saving as default, but subsequent calls to this method will screw up the labels.</param>
        public void SaveTemplateToSettingsStream(bool saveAsDefault, bool restoreLabels)
        {
			// Saves only when a stream has already been assigned. That stream is replaced by a new
			// MemoryStream, so callers must read SettingsStream afterwards to get the saved
			// template.
			if (settingsStream != null)
			{
                settingsStream = new System.IO.MemoryStream();
				
				// Remove any chart tools we added when exporting.  This is very 
				// important since we will be adding more onto the collection and 
				// calling Chart.Rereate() fails when the collection is "Not Empty", there is really no easy way around that.
				IList removedTools = new ArrayList(Chart.Tools.Count);
				// Tools are copied aside, cleared, and re-added in their original order once the
				// template has been written.
				for (int i = 0; i < Chart.Tools.Count; i++)
				{
					removedTools.Add(Chart.Tools[i]);
				}
				Chart.Tools.Clear();
                IList<string> tagList = new List<string>();
                IList<string> titleList = new List<string>();

                if (saveAsDefault)
                {
                    #region Saving Settings as Default
                    // Each series' tag and title is stored by index and then blanked, so the
                    // default template carries no per-series identity. Tags are cast to string, so
                    // a tag of any other type would throw.
                    for (int i = 0; i < Chart.Series.Count; i++)
                    {
                        tagList.Add((string)Chart.Series[i].Tag);
                        Chart.Series[i].Tag = null;
                        titleList.Add(Chart.Series[i].Title);
                        Chart.Series[i].Title = EMPTYTITLE;
                    }

                    #endregion
                }

                settingsStream.Position = 0;
                // Only formatting is exported; data points are left out of the template.
                Chart.Export.Template.IncludeData = false;
				
				// Save as a general template.
				this.Chart.Export.Template.Save(settingsStream);

				for (int i = 0; i < removedTools.Count; i++)
				{
					Chart.Tools.Add((Steema.TeeChart.Tools.Tool)removedTools[i]);
				}

				// Restore the Tag variable only if the call is for saving this graph setting as default.
                if (saveAsDefault)
                {
                    #region Restoring Title Variables
                    // Tags are always restored by index. Titles are restored only when
                    // restoreLabels is set; otherwise they stay as EMPTYTITLE.
                    for (int i = 0; i < Chart.Series.Count; i++)
                    {
                        Chart.Series[i].Tag = tagList[i];
                        if (restoreLabels)
                        {
                            Chart.Series[i].Title = titleList[i];
                        }
                    }
                    #endregion
                }
            }
        }

		/// <summary>
		/// Remove any chart tools we added when exporting.  This is very
        /// important since Chart.Rereate() fails when the series collection is "Not Empty".
		/// </summary>
        public void CleanUpGraphToSave()
        {

            // Does the same save as SaveTemplateToSettingsStream with saveAsDefault false: it
            // replaces an already-assigned stream, removes tools during the save and then restores
            // them.
            if (settingsStream != null)
            {
                settingsStream = new System.IO.MemoryStream();

                IList removedTools = new ArrayList(Chart.Tools.Count);
                for (int i = 0; i < Chart.Tools.Count; i++)
                {
                    removedTools.Add(Chart.Tools[i]);
                }
                Chart.Tools.Clear();

                settingsStream.Position = 0;
                Chart.Export.Template.IncludeData = false;
                Chart.Export.Template.Save(settingsStream);
                for (int i = 0; i < removedTools.Count; i++)
                {
                    Chart.Tools.Add((Steema.TeeChart.Tools.Tool)removedTools[i]);
                }
            }
            return;
        }

        /// <summary>
        /// Always allocates a new factory stream. Both tools and series are removed before the
        /// export, so the factory template contains no series; afterwards both are re-added in
        /// their original order.
        /// </summary>
        public void SaveTemplateToFactorySettingsStream()
		{
			// Allocate the settings quantity
			factorySettingsStream = new System.IO.MemoryStream();

			// Clear the ToolCollection which was added by the form designer 
			// when viewed in design-view.  The project that holds this control
			// should handle any factory chart settings by save-as-default
			// and not from the designer.
			IList tools = new ArrayList(Chart.Tools.Count);
			for (int i = 0; i < Chart.Tools.Count; i++)
			{
				tools.Add(Chart.Tools[i]);
			}
			System.Collections.IList seriesCollection = new ArrayList( Chart.Series.Count );
			for ( int i = 0; i < Chart.Series.Count; i++ )
			{
				seriesCollection.Add( Chart.Series[ i ] );
			}

			Chart.Tools.Clear();
			Chart.Series.Clear();

			factorySettingsStream.Position = 0;
			Chart.Export.Template.IncludeData = false;
		
			// Save as a general template.
			this.Chart.Export.Template.Save(factorySettingsStream);

			for (int i = 0; i < tools.Count; i++)
			{
				Chart.Tools.Add((Steema.TeeChart.Tools.Tool)tools[i]);
			}
			for ( int i = 0; i < seriesCollection.Count; i++ )
			{
				Chart.Series.Add( (Steema.TeeChart.Styles.Series)seriesCollection[ i ] );
			}
		}
		
		public void LoadTemplateFromSettingsStream()
		{
			// A missing or empty stream leaves the chart untouched and marks LoadedFromTemplate
			// false.
			if (settingsStream != null && settingsStream.Length > 0)
			{
				settingsStream.Position = 0;
				this.Chart.Import.Template.Load(settingsStream);

                // After the import, each Line series shows its pointer only if the model at the
                // same index is an ISCADAGraphSeriesModel with that field name. It hides the
                // pointer when there is no model or the index is past the model list. For any
                // other model, the template's pointer setting stays.
                for (int i = 0; i < Chart.Series.Count; i++)
                {
                    if (Chart.Series[i] is Steema.TeeChart.Styles.Line)
                    {
                        if (graphModel != null && i < graphModel.GraphSeriesModels.Count)
                        {
                            IGraphSeriesModel graphSeriesModel = this.GraphModel.GraphSeriesModels[i];
                            if (graphSeriesModel is ISCADAGraphSeriesModel && ((ISCADAGraphSeriesModel)graphSeriesModel).Field.Name == "ScadaElementData_SignalValueHistorical")
                            {
                                ((Steema.TeeChart.Styles.Line)Chart.Series[i]).Pointer.Visible = true;
                            }
                        }
                        else
                        {
                             ((Steema.TeeChart.Styles.Line)Chart.Series[i]).Pointer.Visible = false;
                        }
                    }
                }

				LoadedFromTemplate = true;
			}
			else
			{
				LoadedFromTemplate = false;
			}
		}

		public void LoadTemplateFromFactorySettingsStream()
		{
			// Loads only from a non-empty stream. Series tags are nulled afterwards, matching the
			// tags that SaveTemplateToSettingsStream writes when saving as default.
			if (factorySettingsStream != null && factorySettingsStream.Length > 0)
			{
				factorySettingsStream.Position = 0;
				this.Chart.Import.Template.Load(factorySettingsStream);

                // Clear each series tag so it renders the same way it does when 
                // the default template loads.
                for (int i = 0; i < Chart.Series.Count; i++)
                {
                    Chart.Series[i].Tag = null;
                }

				// Specify that the settings are the default settings.
				IsDefaultSettings = true;
			}
		}

		/// <summary>
		/// Empty hook that derived controls can override.
		/// </summary>
		public virtual void HandleTimeStepChanged(int timeStepIndex, double timeInSeconds)
		{
		}

		/// <summary>
		/// Before saving, every series is reset to the Bottom and Left axes. DisposeImpl(true) then
		/// clears the custom axes and the caches.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (Chart != null)
				{
					for (int i = 0; i < Chart.Series.Count; i++)
					{
						Steema.TeeChart.Styles.Series series = Chart.Series[i];
						series.HorizAxis = Steema.TeeChart.Styles.HorizontalAxis.Bottom;
						series.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Left;
					}
					// saveAsDefault is false, so tags and titles are saved as they are.
					SaveTemplateToSettingsStream(false, true);
				}

				DisposeImpl(true);
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Repainting is off while binders and caches are cleared, then turned back on. The series
		/// themselves stay in Chart.Series even when clearCaches is true.
		/// </summary>
		public void Clear(bool clearCaches)
		{
			if (Chart != null)
			{
				this.Chart.AutoRepaint = false;
				if (AxisBinders != null)
				{
					foreach (IDisposable o in AxisBinders)
					{
						o.Dispose();
					}
					AxisBinders.Clear();
				}

				// Removes the custom axes from the chart and empties customAxisIndex and both
				// series dictionaries, so a later CustomAxis or RegisterSeries call starts from
				// nothing.
				if (clearCaches)
				{
                    Chart.Axes.Custom.Clear();

					customAxisIndex.Clear();

					ChartSeries.Clear();

                    ChartSeriesMap.Clear();
				}
				this.Chart.AutoRepaint = true;
			}
		}

        public void SetHandleChartAfterDraw(GenericOneParameterEventHandler<Steema.TeeChart.Drawing.Graphics3D> afterDrawHandler)
        {
            m_HandleChartAfterDraw = afterDrawHandler;
        }

		/// <summary>
		/// Does nothing without a GraphModel; otherwise it only raises BeforeChartPainted with
		/// repainting suspended.
		/// </summary>
		public void UpdateObservedDataSeriesType()
		{
			if (GraphModel != null)
			{
				this.Chart.AutoRepaint = false;

				OnBeforeChartPainted(EventArgs.Empty);
				this.Chart.AutoRepaint = true;
			}
		}

		#endregion
		#region Public Properties
		[Category("Syrofen")]
        public IGraphModel GraphModel
		{
			get { return graphModel; }
			set { graphModel = value; }
		}

		public Stream SettingsStream
		{
			get { return settingsStream; }
			set { settingsStream = value; }
		}

		public Stream FactorySettingsStream
		{
			get { return factorySettingsStream; }
			set { factorySettingsStream = value; }
		}

		public Steema.TeeChart.TChart Chart
		{
			get { return this.tChartControl; }
		}

		/// <summary>
		/// Set by LoadTemplateFromSettingsStream to report whether a non-empty template was
		/// imported.
		/// </summary>
		protected bool LoadedFromTemplate { get; set; }
		public bool LoadingDefaultChartOptions { get; set; } //For avoiding chart legend settings message confirmation.
		protected bool IsDefaultSettings { get; set; }

		public Steema.TeeChart.LegendAlignments LegendAlignment
		{
			get { return this.Chart.Legend.Alignment; }

			set { this.Chart.Legend.Alignment = value; }
		}

        public bool AllowZoomAndScrollAndDrags
        {
            get { return m_AllowZoomAndScrollAndDrags; }
            set { m_AllowZoomAndScrollAndDrags = value; }
        }

		public bool IsLegendVisible
		{
			get { return m_LegendVisible; }
			set { m_LegendVisible = value; }
		}

		public bool LegendAlwaysOff { get; set; } // For Velocity Graph.

        public bool IsDetailedLabels
        {
            get { return m_IsDetailedLabels; }
            set { m_IsDetailedLabels = value; }
        }

		public ChartControlModel ChartControlModel
		{
			get
			{
				return m_chartControlModel;
			}
		}

		public bool IsAddExtraSpaceToAxis
		{
			get { return m_isAddExtraSpaceToAxis; }
			set { m_isAddExtraSpaceToAxis = value; }
		}

		public bool CustomAxisIncrementAndRangeExists
		{
			get { return m_customAxisIncrementAndRangeExists; }
		}

		public bool MergeChart
		{
			get { return m_boolMergeChart; }
			set { m_boolMergeChart = value; }
		}

		public virtual bool NeedsValuesPerTimestep
		{
			get { return true; }
		}

		public bool SpecifyYAxisLimits { get; set; }
		public double YAxisMinimum { get; set; }
		public double YAxisMaximum { get; set; }
        #endregion

        #region Event Handlers
		/// <summary>
		/// The saved template is imported before InitializeChart runs, so initialization works on
		/// the loaded formatting.
		/// </summary>
		private void ChartControl_Load(object sender, EventArgs e)
		{
			LoadTemplateFromSettingsStream();
			InitializeChart();
		}
		#endregion
		#region Protected Methods
        protected IDictionary<Pair, Steema.TeeChart.Styles.Series> ChartSeries
		{
			get { return chartSeries; }
		}


        protected IDictionary<Pair, int> ChartSeriesMap
        {
            get { return m_chartSeriesMap; }
        }

        protected IDictionary CustomAxisIndex
		{
			get { return customAxisIndex; }
		}

		/// <summary>
		/// Reads a nested Pair (((networkId, id), typeSensitiveId), type) and writes
		/// "type,id,networkId,typeSensitiveId". For example, Pair(Pair(Pair(3,7),2),1) gives
		/// "1,7,3,2". Each part must be a boxed int, or its cast throws.
		/// </summary>
		protected virtual string TaggedIdentifierFromPair(Pair pair)
		{
			Pair compositeValue = (Pair)pair.Key;
			int typeSensitiveId = (int)compositeValue.Value;
			Pair typeInsensitiveId = (Pair)compositeValue.Key;
			int networkId = (int)typeInsensitiveId.Key;
			int id = (int)typeInsensitiveId.Value;
			int type = (int)pair.Value;

			string retVal = type.ToString() + "," + id.ToString() + "," + networkId.ToString() + "," + typeSensitiveId.ToString();

			return retVal;
		}

		/// <summary>
		/// Inverse of TaggedIdentifierFromPair. "1,7,3,2" gives Pair(Pair(Pair(3,7),2),1). A null,
		/// empty or EMPTYTITLE string gives the all-zero identifier, and a token count other than
		/// four gives null.
		/// </summary>
		protected virtual Pair TaggedIdentifierFromString(string pair)
		{
			// use ',' as delimiter 
			if ((pair == EMPTYTITLE) || (string.IsNullOrEmpty(pair)))
			{
				Pair empty = new Pair(0, 0);
                return new Pair(new Pair(empty, 0), 0);
			}
			
			string[] indexList = StringLibrary.GetTokens(pair, ',');
			if ( indexList.Length != 4 )
			{
				return null;
			}

			int type = 0;
			int id = 0;
			int networkId = 0;
			int typeSensitiveId = 0;

			// A token that fails IsWholeNumber leaves its field at 0 instead of throwing; tokens
			// are parsed with the invariant culture.
			if ( StringLibrary.IsWholeNumber( indexList[0] ) )
			{
				type = Int32.Parse( indexList[0], NumberStyles.Any, CultureInfo.InvariantCulture );
			}
			
			if ( StringLibrary.IsWholeNumber( indexList[1] ) )
			{
				id = Int32.Parse( indexList[1], NumberStyles.Any, CultureInfo.InvariantCulture );
			}

			if ( StringLibrary.IsWholeNumber( indexList[2] ) )
			{
				networkId = Int32.Parse( indexList[2], NumberStyles.Any, CultureInfo.InvariantCulture );
			}

			if ( StringLibrary.IsWholeNumber( indexList[3] ) )
			{
				typeSensitiveId = Int32.Parse( indexList[3], NumberStyles.Any, CultureInfo.InvariantCulture );
			}

			Pair typeInsensitiveId = new Pair(networkId, id);
            Pair compositeValue = new Pair(typeInsensitiveId, typeSensitiveId);
            Pair multiGraphValue = new Pair(compositeValue, type);
            return multiGraphValue;
		}

		protected System.Collections.IList AxisBinders
		{
			get { return axisBinders; }
		}

		/// <summary>
		/// Builds the colour list on first read, so callers never see it null.
		/// </summary>
		protected System.Collections.IList DefaultColors
		{
			get
			{
				if (m_DefaultColors == null)
					InitializeDefaultColors();

				return m_DefaultColors;
			}
		}

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartControl));
            this.tChartControl = new Steema.TeeChart.TChart();
            this.SuspendLayout();
            // 
            // tChartControl
            // 
            this.tChartControl.Aspect.View3D = false;
            this.tChartControl.Aspect.ZOffset = 0;
            resources.ApplyResources(this.tChartControl, "tChartControl");
            this.tChartControl.Header.Lines = new string[] {
        ""};
            this.tChartControl.Name = "tChartControl";
            this.tChartControl.AfterDraw += new Steema.TeeChart.PaintChartEventHandler(tChartControl_AfterDraw);
            // 
            // ChartControl
            // 
            this.Controls.Add(this.tChartControl);
            this.Name = "ChartControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ChartControl_Load);
            this.ResumeLayout(false);

        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// A cached axis whose Chart is null is dropped and fetched again. A missing entry is
        /// filled from the static AxisFor, which creates custom axes as needed.
        /// </summary>
        protected Steema.TeeChart.Axis CustomAxis(AxisType axisType)
		{
			if (customAxisIndex[axisType] != null && ((Steema.TeeChart.Axis)customAxisIndex[axisType]).Chart == null)
			{
				customAxisIndex.Remove( axisType );
			}

			if (customAxisIndex[axisType] == null)
			{
				customAxisIndex.Add(axisType, AxisFor(axisType, Chart.Chart));
			}
			return (Steema.TeeChart.Axis)customAxisIndex[axisType];
		}

        protected void ApplyBorderOffset(Steema.TeeChart.Axis axis)
        {
            ApplyBorderOffset(axis, false);
        }

		/// <summary>
		/// Sets offsets of 5 on both ends only for component graphs; otherwise the axis is left
		/// unchanged, which is all the one-argument overload ever does.
		/// </summary>
		protected void ApplyBorderOffset(Steema.TeeChart.Axis axis, bool isComponentGraph)
		{
            if (isComponentGraph)
            {
                axis.MinimumOffset = 5;
                axis.MaximumOffset = 5;
            }
		}

		/// <summary>
		/// Sixteen fixed colours in a set order; the list is rebuilt from scratch each time this
		/// runs.
		/// </summary>
		protected void InitializeDefaultColors()
		{
			m_DefaultColors = new ArrayList();
			m_DefaultColors.Add(Color.FromArgb(0, 0, 255));
			m_DefaultColors.Add(Color.FromArgb(255, 0, 0));
			m_DefaultColors.Add(Color.FromArgb(0, 128, 0));
			m_DefaultColors.Add(Color.FromArgb(255, 0, 255));
			m_DefaultColors.Add(Color.FromArgb(0, 255, 255));
			m_DefaultColors.Add(Color.FromArgb(128, 0, 0));
			m_DefaultColors.Add(Color.FromArgb(0, 255, 0));
			m_DefaultColors.Add(Color.FromArgb(128, 128, 0));
			m_DefaultColors.Add(Color.FromArgb(128, 0, 128));
			m_DefaultColors.Add(Color.FromArgb(0, 128, 128));
			m_DefaultColors.Add(Color.FromArgb(255, 215, 0));
			m_DefaultColors.Add(Color.FromArgb(64, 224, 208));
			m_DefaultColors.Add(Color.FromArgb(160, 32, 240));
			m_DefaultColors.Add(Color.FromArgb(154, 205, 50));
			m_DefaultColors.Add(Color.FromArgb(255, 192, 203));
			m_DefaultColors.Add(Color.FromArgb(255, 165, 0));
		}

		/// <summary>
		/// Color.Empty is replaced by the chart panel's background colour; any other colour is
		/// returned unchanged.
		/// </summary>
		protected Color GetColorFor(Color color)
		{
			if (color == Color.Empty)
			{
				return Chart.Panel.Color;
			}

			return color;
		}

		protected void RegisterSeries(IGraphSeriesModel graphSeriesModel, Steema.TeeChart.Styles.Series series)
		{
            // An index of -1 records no position in ChartSeriesMap.
            RegisterSeries(graphSeriesModel, series, -1);
		}

        /// <summary>
        /// Registers the series.
        /// </summary>
        /// <param name="graphSeriesModel"></param>
        /// <param name="series"></param>
        /// <param name="index">The index of the series plotted on the chart.</param>
        protected void RegisterSeries(IGraphSeriesModel graphSeriesModel, Steema.TeeChart.Styles.Series series, int index)
        {
            // A null identifier registers nothing. When index is -1, an existing position entry
            // for the identifier is left as it was.
            if (graphSeriesModel.Identifier != null)
            {
                if (!ChartSeries.ContainsKey(graphSeriesModel.Identifier))
                {
                    ChartSeries.Add(graphSeriesModel.Identifier, series);
                }
                else
                {
                    ChartSeries[graphSeriesModel.Identifier] = series;
                }

                if (index > -1)
                {
                    ChartSeriesMap[graphSeriesModel.Identifier] = index;
                }
            }
        }

		/// <summary>
		/// Always drops the series entry. With removeSeriesFromChart, the mapped chart series is
		/// removed if its index is in range, and higher indices shift down. Example: with A→0, B→1,
		/// C→2, removing B removes Chart.Series[1], C becomes 1 and A stays 0. Without it, only the
		/// map entry goes and nothing shifts.
		/// </summary>
		protected void UnregisterSeries(IGraphSeriesModel graphSeriesModel, bool removeSeriesFromChart)
		{
            if (graphSeriesModel.Identifier != null)
            {
                if (ChartSeries.ContainsKey(graphSeriesModel.Identifier))
                {
                    ChartSeries.Remove(graphSeriesModel.Identifier);
                }

                if (ChartSeriesMap.ContainsKey(graphSeriesModel.Identifier)) 
                {
                    int valueToRemove = -1;
                    if (removeSeriesFromChart)
                    {
                        valueToRemove = ChartSeriesMap[graphSeriesModel.Identifier];
                    }
                    ChartSeriesMap.Remove(graphSeriesModel.Identifier); // only remove identifier and not reduce index, as the identifier will not exist anymore.

                    // Also runs when the stored index is past Chart.Series.Count, so the remaining
                    // indices shift even though no chart series was removed.
                    if (valueToRemove >= 0)
                    {
                        if (valueToRemove < Chart.Series.Count)
                        {
                            Chart.Series.RemoveAt(valueToRemove);
                        }

                        // Now update all the index values that are greater than index value that they being removed.
                        List<Pair> keysToUpdate = new List<Pair>();

                        foreach (KeyValuePair<Pair, int> series in ChartSeriesMap)
                        {

                            if (series.Value > valueToRemove)
                            {
                                keysToUpdate.Add(series.Key);
                            }
                        }

                        for (int i = 0; i < keysToUpdate.Count; i++)
                        {
                            ChartSeriesMap[keysToUpdate[i]] = ChartSeriesMap[keysToUpdate[i]] - 1;  // name to index.
                        }
                    }
                }
            }
		}

		protected void CleanUpChart()
		{
			DisposeImpl(false);
		}

        /// <summary>
        /// Does nothing without a GraphModel. Axes are set up before series, and the event fires
        /// before repainting resumes.
        /// </summary>
        protected virtual void InitializeChart()
        {
            if (GraphModel != null)
            {
                this.Chart.AutoRepaint = false;

                InitializeChartAxes();

                InitializeChartSeries();

                OnBeforeChartPainted(EventArgs.Empty);

                this.Chart.AutoRepaint = true;
            }
        }

		/// <summary>
		/// Rejects NaN, both infinities and values outside the Int64 range; the comparisons run in
		/// double after Int64 is promoted.
		/// </summary>
		protected bool SkipPoint(double point)
		{
			return (Double.IsNaN(point) || Double.IsInfinity(point) || point > Int64.MaxValue || point < Int64.MinValue);
		}

		protected void CalculateAndSetRangeAndIncrementForAxis(Steema.TeeChart.Axis axis, double minSeriesValue, double maxSeriesValue, int maxDecimalDigits)
		{
			CalculateAndSetRangeAndIncrementForAxis(axis, minSeriesValue, maxSeriesValue, maxDecimalDigits, false);
		}

		/// <summary>
		/// ChartLibrary supplies the first range and increment. For percentage results with extra
		/// space enabled, a gap below the threshold at either end triggers a recompute. The
		/// threshold is 1, or 0.01 when the series maximum is at most 1.10. The recompute scales
		/// the minimum by 0.9919 and the maximum by 1.0081. The new bounds are then rounded to 0 or
		/// 2 decimals.
		/// </summary>
		protected void CalculateAndSetRangeAndIncrementForAxis(Steema.TeeChart.Axis axis, double minSeriesValue, double maxSeriesValue, int maxDecimalDigits, bool isPercentageBasedResult)
		{
			double minAxisValue;
			double maxAxisValue;
			double axisIncrement;

			ChartLibrary.CalculateRangeAndIncrementForAxis(minSeriesValue, maxSeriesValue, out minAxisValue, out maxAxisValue, out axisIncrement);
			
			if (isPercentageBasedResult && m_isAddExtraSpaceToAxis)
			{
				double typicalMinimumDifference = 1;
				if (maxSeriesValue <= 1.10)
				{
                    typicalMinimumDifference = .01;
                }

				if (((maxAxisValue - maxSeriesValue) < typicalMinimumDifference) || 
					((minSeriesValue - minAxisValue) < typicalMinimumDifference))
				{
					ChartLibrary.CalculateRangeAndIncrementForAxis(minSeriesValue * 0.9919, maxSeriesValue * 1.0081, out minAxisValue, out maxAxisValue, out axisIncrement);
                    // Exact comparison holds because typicalMinimumDifference is only ever
                    // assigned the literals 1 or .01.
                    if (typicalMinimumDifference == 1)
                    {
                        minAxisValue = Math.Round(minAxisValue, 0);
                        maxAxisValue = Math.Round(maxAxisValue, 0);
                    }
                    else
                    {
                        minAxisValue = Math.Round(minAxisValue, 2);
                        maxAxisValue = Math.Round(maxAxisValue, 2);
                    }

				}
			}

			// Limit the maximum number of decimal points.
			if (maxDecimalDigits >= 0)
			{
				double significantDigit = 1/Math.Pow(10, maxDecimalDigits);
				double userDecimalDigits = Math.Round(axisIncrement, maxDecimalDigits);
				axisIncrement = Math.Max(significantDigit, userDecimalDigits);
			}
			
			// The increment is set before the axis limits; the method then records that a custom
			// range exists.
			axis.Increment = axisIncrement;
			axis.SetMinMax(minAxisValue, maxAxisValue);

			m_customAxisIncrementAndRangeExists = true;
		}

		protected void OnBeforeChartPainted(EventArgs e)
		{
			if (BeforeChartPainted != null)
			{
				BeforeChartPainted(this, e);
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Disposal and refresh share this path; only clearCaches differs.
		/// </summary>
		private void DisposeImpl(bool clearCaches)
		{
			Clear( clearCaches );
		}

		/// <summary>
		/// Bottom, Left and Right map to the standard axes. CustomLeftAxisN returns Custom[N-1] and
		/// first creates enough custom axes when fewer than N exist. Top and horizontal-centre give
		/// null, and any other value throws IndexOutOfRangeException.
		/// </summary>
		public static Steema.TeeChart.Axis AxisFor(AxisType aat, Steema.TeeChart.Chart achart)
        {
            // Becomes the total number of custom axes that must exist, so lower-numbered custom
            // axes are created too.
            int customCount = 0; // Need to keep track of this so we know how many axis to add.
            Steema.TeeChart.Axis axis = null;

            switch(aat)
            {
                case AxisType.BottomAxis:
                    axis = achart.Axes.Bottom;
                    break;
                case AxisType.LeftAxis:
                    axis = achart.Axes.Left;
                    break;
                case AxisType.CustomLeftAxis1:
                    if (achart.Axes.Custom.Count > 0)
                    {
                        axis = achart.Axes.Custom[0];
                    }
                    else
                    {
                        customCount = 1;
						AddCustomAxes(achart, customCount);
                        axis = achart.Axes.Custom[0];
						axis.Title.Angle = 90;
                    }
                    break;
                case AxisType.CustomLeftAxis2:
					if (achart.Axes.Custom.Count > 1)
                    {
                        axis = achart.Axes.Custom[1];
                    }
                    else
                    {
						customCount = 2;
						AddCustomAxes(achart, customCount);
                        axis = achart.Axes.Custom[1];
						axis.Title.Angle = 90;
                    }
                    break;
                case AxisType.CustomLeftAxis3:
					if (achart.Axes.Custom.Count > 2)
                    {
                        axis = achart.Axes.Custom[2];
                    }
                    else
                    {
						customCount = 3;
						AddCustomAxes(achart, customCount);
                        axis = achart.Axes.Custom[2];
						axis.Title.Angle = 90;
                    }
                    break;
                case AxisType.CustomLeftAxis4:
					if (achart.Axes.Custom.Count > 3)
                    {
                        axis = achart.Axes.Custom[3];
                    }
                    else
                    {
						customCount = 4;
                        AddCustomAxes(achart, customCount);
                        axis = achart.Axes.Custom[3];
						axis.Title.Angle = 90;
                    }
                    break;
                case AxisType.CustomLeftAxis5:
					if (achart.Axes.Custom.Count > 4)
                    {
                        axis = achart.Axes.Custom[4];
                    }
                    else
                    {
						customCount = 5;
						AddCustomAxes(achart, customCount);
                        axis = achart.Axes.Custom[4];
						axis.Title.Angle = 90;
                    }
                    break;

                case AxisType.TopHorizontalAxis:
                case AxisType.HorizontalCenterAxis:
                    axis = null;
                    break;
                case AxisType.RightAxis:
                    axis = achart.Axes.Right;
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }

            // Attaches the chart to any returned axis that has none.
            if ((axis != null) && (axis.Chart == null))
            {
                axis.Chart = achart;
            }

            return axis;
		}

		/// <summary>
		/// Appends new axes until the custom count reaches customCount; with one existing and
		/// customCount 3, two are added. Then every custom axis, old or new, is made vertical with
		/// a 90-degree title.
		/// </summary>
		private static void AddCustomAxes(Steema.TeeChart.Chart achart, int customCount)
		{
			for (int i = achart.Axes.Custom.Count; i < customCount; i++ )
			{
				achart.Axes.Custom.Add(new Steema.TeeChart.Axis(achart));
			}

			for (int i = 0; i < achart.Axes.Custom.Count; i++)
			{
                Steema.TeeChart.Axis axis = achart.Axes.Custom[i];
				achart.Axes.Custom[i].Horizontal = false;
                axis.Title.Angle = 90; // setting the angle here avoids having deal with the axis.Cartesian.Axis property.
			}
		}

        /// <summary>
        /// Forwards the chart's graphics to the handler set through SetHandleChartAfterDraw, if
        /// any.
        /// </summary>
        private void tChartControl_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            if (m_HandleChartAfterDraw != null)
            {
                m_HandleChartAfterDraw(g);
            }
        }


		#endregion
	}
}
