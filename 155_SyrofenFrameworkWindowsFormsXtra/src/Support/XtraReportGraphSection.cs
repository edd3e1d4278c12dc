/*
 * Turns a chart into a metafile picture inside a subreport's detail band. The chart can be a chart
 * control built from a graph model, a chart control passed in ready-made, or a bare TChart.
 * GenerateSection takes the master report from its arguments and builds a chart control if it
 * needs one. It then sizes the chart and picture box through ResizeChart and exports the image
 * through GenerateGraphImage. Finally it aligns the picture box and adds it to the subreport.
 * RegenerateSection repeats only the sizing and export, so it relies on GenerateSection having set
 * the master report and picture box first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;

using DevExpress.XtraPrinting;

using Steema.TeeChart;
using Steema.TeeChart.Tools;
using Steema.TeeChart.Styles;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    /// <summary>
    /// Class contains code for generating graphs
    /// Graphs can be created in the following ways:
    ///     1. By passing in a chart control - in this case no graph modeling is done.  The chart control
    ///        is assumed to be already populated with data.
    ///     2. By passing in a Chart - much the same as 1.
    ///     3. By Passing an IGraphModel - Either a DomainGraphModel or the generic GraphModel.  In the
    ///        DomainGraphModel case default settings from the graph element manager are used if they exist.
    ///        If they don't exist - the factory settings of the created chart are used as template.
    /// </summary>    
    public class XtraReportGraphSection : ReportSectionBase, ITeeChartGraphReportSection
    {
        #region Data Members

        /// <summary>
        /// Set only by the graph-model constructors; a chart control is built in GenerateSection
        /// only when this is non-null and no control was supplied.
        /// </summary>
        IGraphModel m_graphModel;  // Might be null
        /// <summary>
        /// Chooses which chart control subclass GenerateSection builds; unknown values fall back to
        /// a line chart.
        /// </summary>
        ChartType m_chartType;
        bool m_boolIsTimeSeries;

        /// <summary>
        /// Created on first use by the Subreport property and returned as this section's output.
        /// </summary>
        XtraBasicGenericReport m_subreport = null;
        /// <summary>
        /// CustomSize, Scale, width and height drive which branch ResizeChart takes.
        /// </summary>
        Boolean m_boolCustomSize;
        Boolean m_boolScale;
        Int32 m_intGraphWidth;
        Int32 m_intGraphHeight;
        /// <summary>
        /// Backing store for GraphSettings, a serialized chart template applied in the generic
        /// graph-model path.
        /// </summary>
        MemoryStream m_memoryStream;
        Boolean m_boolUseLegend;
        /// <summary>
        /// Assigned from args[1] in GenerateSection and read by every page width and height lookup.
        /// </summary>
        XtraReport m_masterReport;
        /// <summary>
        /// Either supplied by a constructor or built and cached by GenerateSection.
        /// </summary>
        ChartControl m_chartControl;
        /// <summary>
        /// Set only by the TChart constructor; GenerateGraphImage exports it only when there is no
        /// chart control.
        /// </summary>
        TChart m_chart;
        /// <summary>
        /// When true, ResizeChart ignores Scale and CustomSize and only the page-factor and
        /// aspect-ratio branch can resize.
        /// </summary>
        Boolean m_boolOverrideResize;

        /// <summary>
        /// Replaced with a new picture box on each GenerateSection call.
        /// </summary>
        XRPictureBox m_chartImage;
        System.Drawing.Imaging.Metafile m_metaFile;

        #endregion

        #region Events
        /// <summary>
        /// Raised with the chart control after it is refreshed in the domain-model path, and in the
        /// generic path only when no GraphSettings are given.
        /// </summary>
        public event GraphRefreshedEventHandler GraphRefreshed;
        #endregion

        #region Constructors

        /// <summary>
        /// Defaults to a scaled 320x240 graph with OverrideResize off, so ResizeChart takes its
        /// Scale branch unless the caller changes these.
        /// </summary>
        public XtraReportGraphSection(String name, String label, IReportGenerator generator, ChartType chartType, IGraphModel graphModel, bool isTimeSeries)
            : base(name, label, generator)
        {
            m_chartType = chartType;
            m_graphModel = graphModel;
            m_boolIsTimeSeries = isTimeSeries;

            GraphHeight = 240;
            GraphWidth = 320;
            Scale = true;
            base.SupportsRegeneration = true;
            OverrideResize = false;
        }

        public XtraReportGraphSection(String name, String label, IApplicationModel applicationModel, IReportGenerator generator, ChartType chartType, IGraphModel graphModel, bool isTimeSeries)
            : this(name, label, generator, chartType, graphModel, isTimeSeries)
        {
            // Required for DomainGraphModel graphs, because the domain path reads this model's
            // Description to look up default settings.
            DomainApplicationModel = applicationModel;
        }

        /// <summary>
        /// Constructor for generating Graph Section from a chart.
        /// </summary>
        public XtraReportGraphSection(
            String name,
            String label,
            IReportGenerator generator,
            ChartType chartType,
            TChart chart)
            : base(name, label, generator)
        {

            m_chartType = chartType;
            m_chart = chart;
            m_boolIsTimeSeries = false;
            base.SupportsRegeneration = true;
            GraphHeight = 240;
            GraphWidth = 320;
            Scale = true;
            // OverrideResize is on here, so the chart keeps its own size unless page-factor sizing
            // is enabled; GenerateGraphImage narrows it only when it is wider than the page width.
            OverrideResize = true;
        }
        /// <summary>
        /// Constructor for generating Graph Section from an already populated chart control.
        /// </summary>
        public XtraReportGraphSection(
            String name,
            String label,
            IReportGenerator generator,
            ChartType chartType,
            ChartControl chartControl)
            : base(name, label, generator)
        {
            m_chartType = chartType;
            m_boolIsTimeSeries = false;
            // With Scale on, the 640 width is an upper bound: ResizeChart uses the smaller of it
            // and the page width less 5, and height is three quarters of that.
            GraphWidth = 640;
            GraphHeight = 480;
            Scale = true;
            base.SupportsRegeneration = true;
            m_chartControl = chartControl;
            OverrideResize = false;
        }

        #endregion


        #region Report Section generation functions

        /// <summary>
        /// Generates seciton of xtrareport from supplied IGraphModel
        /// </summary>
        public override Boolean GenerateSection(params object[] args)
        {
            // Callers must pass the page width first and the XtraReport second; the casts throw if
            // the order or types differ.
            int pageWidth = (int)args[0];
            if (UseGeneratorElementId)
            {
                ElementId = ReportGenerator.ElementId;
            }

            // Must be set before ResizeChart runs, since every page measurement there reads
            // MasterReport.
            MasterReport = (XtraReport)args[1];
            GraphImage = new XRPictureBox();
            // CloneImage is set on the fresh picture box; ImageSizeMode.Normal is replaced with
            // ZoomImage once the metafile is assigned.
            GraphImage.CloneImage = true;
            GraphImage.Sizing = ImageSizeMode.Normal;

            // Generate the Chart control needed to draw the Image - if we don't have it yet.
            if (ChartControl == null && GraphModel != null)
            {
                ChartControl chartControl = null;
             
                switch (ChartType)
			    {
			        case ChartType.Line:
                        chartControl = new LineChartControl();
                       break;
                    case ChartType.Bar:
                        // Bar charts get detailed labels and a legend forced off, whatever
                        // UseLegends says.
                        chartControl = new BarChartControl();
                        chartControl.IsDetailedLabels = true;
                        chartControl.IsLegendVisible = false;
                        chartControl.LegendAlwaysOff = true;
                        break;
                    case ChartType.Scatter:
                        chartControl = new ScatterChartControl();
                        break;
                    default:
                        chartControl = new LineChartControl();
                        break;
                }
                
                // The generic path runs when model settings are not requested or the model is not
                // a DomainGraphModel; only a domain model with UseGraphModelSettings reaches the
                // default-settings path.
                if (!UseGraphModelSettings || !(GraphModel is DomainGraphModel))
                {
                    // Generic Graph Image Setting and Loading 
                    chartControl.GraphModel = GraphModel;
                    // The control is refreshed with the model's data before the legend options are
                    // applied.
                    chartControl.Refresh();
                    chartControl.Chart.Legend.Visible = UseLegends;
                    chartControl.Chart.Legend.LegendStyle = LegendStyles.Series;
                    if (chartControl.Chart.Legend.Visible)
                    {
                        chartControl.Chart.Legend.LegendStyle = LegendStyles.Series;
                        chartControl.Chart.Legend.Alignment = LegendAlignments.Bottom;
                        chartControl.Chart.Legend.VertSpacing = 2;
                        chartControl.Chart.Legend.TextSymbolGap = 10;
                        chartControl.Chart.Legend.Symbol.Width = 10;
                        chartControl.Chart.Legend.HorizMargin = 0;
                        chartControl.Chart.Legend.VertMargin = 0;
                    }

                    if (GraphSettings != null)
                    {
                        if (!UseGraphModelSettings)
                        {
                            // The stream is rewound first because the template loader reads from
                            // the current position, and an earlier write or read may have left it
                            // at the end.
                            GraphSettings.Position = 0;
                            chartControl.Chart.Import.Template.Load(GraphSettings);
                        }
                        else
                        {
                            // When model settings are requested for a non-domain model, only line
                            // charts apply GraphSettings; bar and scatter charts ignore them. The
                            // factory template is saved first, so the control can still return to
                            // its built-in look.
                            if (ChartType == ChartType.Line)
                            {
                                (chartControl as LineChartControl).IsComponentGraph = false;
                                chartControl.SaveTemplateToFactorySettingsStream();
                                bool clearOnInt = (chartControl as LineChartControl).ClearSeriesOnInitialization;

                                try
                                {
                                    // Make an exception in this case because series will theoretically be provided
                                    // elsewhere - i.e. not in the template itself.  Series=Elements Scenario(s)
                                    chartControl.SettingsStream = GraphSettings;
                                    (chartControl as LineChartControl).ClearSeriesOnInitialization = true;
                                    // ClearSeriesOnInitialization is forced on for this load, so
                                    // template series are cleared and the model supplies them. The
                                    // finally block restores the caller's flag and sets the header
                                    // to the label even if loading fails.
                                    chartControl.Clear(true);
                                    chartControl.LoadTemplateFromSettingsStream();
                                    chartControl.Refresh();
                                }
                                finally
                                {
                                    (chartControl as LineChartControl).ClearSeriesOnInitialization = clearOnInt;
                                    chartControl.Chart.Header.Text = Label;
                                }
                            }
                        }
                    }
                    else
                    {
                        // GraphRefreshed fires here only when no GraphSettings stream is set; both
                        // settings branches above skip the event.
                        OnGraphRefreshed(chartControl);
                    }
                }
                else
                {
                    // This is a domain graph model
                    DomainGraphModel domainGraphModel = (GraphModel as DomainGraphModel);
                    GraphElement graphElement = (GraphModel as DomainGraphModel).GraphElement;
                    bool defaultSettings = false;
                    // Default settings are looked up by the application model's description; a
                    // null DefaultSettings afterwards means none exist.
                    graphElement.GraphElementManager.ReadDefaultSettings(DomainApplicationModel.Description);
                    if(graphElement.GraphElementManager.DefaultSettings != null)
                    {
                        if(graphElement.SettingsStream == null)
                        {
                            // Creates the element's settings stream if it has none, so the default
                            // bytes have somewhere to go.
                            graphElement.SettingsStream = new MemoryStream();
                        }
                        // The default bytes are written at the stream's current position, so they
                        // append to any existing content rather than replace it.
                        graphElement.SettingsStream.Write(graphElement.GraphElementManager.DefaultSettings, 0, graphElement.GraphElementManager.DefaultSettings.Length);
                        defaultSettings = true;
                    }
                    else
                    {
                        // Without defaults, the legend style and visibility are set before saving
                        // the factory template, so the reload below keeps them.
                        chartControl.Chart.Legend.LegendStyle = LegendStyles.Series;
                        chartControl.Chart.Legend.Visible = chartControl.IsLegendVisible;
                        chartControl.SaveTemplateToFactorySettingsStream();
                    }

                    if (chartControl is LineChartControl)
                    {
                        (chartControl as LineChartControl).IsComponentGraph = false;
                    }

                    chartControl.GraphModel = GraphModel;
                    // The factory template is applied first, and the stored defaults are then
                    // layered on top when they exist.
                    chartControl.LoadTemplateFromFactorySettingsStream();
                    if(defaultSettings)
                    {
                        chartControl.SettingsStream = domainGraphModel.GraphElement.SettingsStream;
                        chartControl.LoadTemplateFromSettingsStream();      
                    }
                    chartControl.Refresh();
                    OnGraphRefreshed(chartControl);
                }

                // Caching the control makes later GenerateSection calls skip this build and lets
                // RegenerateSection and the alignment code resize the same control.
                m_chartControl = chartControl;
            }

            int pWidth = ResizeChart();

            // The default axis layout is applied only to a control built from this section's
            // model, with no template stream and no custom axes, so a template's axis layout is
            // not overwritten. Repainting is paused during the change and always re-enabled.
            if(ChartControl != null && GraphModel != null && ChartControl.GraphModel == GraphModel && GraphSettings == null &&
                ChartControl.Chart.Axes.Custom.Count == 0)
            {
                ChartControl.Chart.AutoRepaint = false;
                try
                {
                    ChartControl.Chart.Axes.Right.AutomaticMinimum = false;
                    ChartControl.Chart.Axes.Right.Minimum = 0;
                    ChartControl.Chart.Axes.Right.StartPosition = 0;
                    ChartControl.Chart.Axes.Right.EndPosition = 100;
                    ChartControl.Chart.Axes.Right.Grid.Visible = false;
                    ChartControl.Chart.Axes.Left.StartPosition = 0;
                    ChartControl.Chart.Axes.Left.EndPosition = 100;
                }
                finally
                {
                   ChartControl.Chart.AutoRepaint = true;
                }
             }
            
            GenerateGraphImage(pWidth);

            // Center the graph image if required
            if (Alignment == ReportTextAlignment.Center)
            {
                // Centering example: a 600-wide page and a 320-wide image give 300 - 160, so the
                // image starts at x = 140.
                int offsetPage = (int)(XtraReportLibrary.GetPageWidth(MasterReport) * 0.5);
                int offsetControl = (int)(GraphImage.Width * 0.5);
                int x = offsetPage - offsetControl;
                GraphImage.Left = x;
                if (ChartControl != null)
                {
                    // The chart control is moved to match, keeping its position in step with the
                    // picture box.
                    ChartControl.Left = GraphImage.Left;
                }
            }
            else if (Alignment == ReportTextAlignment.Right)
            {
                // Right alignment example: a 600-wide page and a 320-wide image give Left = 280.
                GraphImage.Left = XtraReportLibrary.GetPageWidth(MasterReport) - GraphImage.Width;
                if (ChartControl != null)
                {
                    ChartControl.Left = GraphImage.Left;
                }
            }

            // The picture box goes into the subreport's detail band, and the subreport is what
            // Section returns to the generator.
            Subreport.Bands[BandKind.Detail].Controls.Add(GraphImage);
            return true;

        }

        /// <summary>
        /// Re-sizes and re-exports into the picture box created by the last GenerateSection call.
        /// It then copies the chart control's size onto the picture box, overriding any narrowing
        /// done during export.
        /// </summary>
        public override Boolean RegenerateSection(params object[] args)
        {
            int pageWidth = ResizeChart();
            GenerateGraphImage(pageWidth);
            if (ChartControl != null)
            {
                GraphImage.Width = ChartControl.Width;
                GraphImage.Height = ChartControl.Height;
            }

            return true;
        }

        #endregion

        #region ReportSectionBase Abstract Function Implementations

        public override object Section
        {
            // The subreport is created on first access, so reading Section before generation
            // returns an empty report.
            get { return Subreport; }
        }

        public override bool IsValid
        {
            get { return true; }
        }

        #endregion

        #region ITeeChartGraphReportSection Church


        public Boolean CustomSize
        {
            get { return m_boolCustomSize; }
            set { m_boolCustomSize = value; }
        }

        public Boolean Scale
        {
            get { return m_boolScale; }
            set { m_boolScale = value; }
        }

        public Int32 GraphHeight
        {
            get { return m_intGraphHeight; }
            set { m_intGraphHeight = value; }
        }

        public Int32 GraphWidth
        {
            get { return m_intGraphWidth; }
            set { m_intGraphWidth = value; }
        }

        public MemoryStream GraphSettings
        {
            get { return m_memoryStream; }
            set { m_memoryStream = value; }
        }

        public Boolean UseLegends
        {
            get { return m_boolUseLegend; }
            set { m_boolUseLegend = value; }
        }

        /// <summary>
        /// When true, a DomainGraphModel takes the default-settings path, and a generic line chart
        /// loads GraphSettings as a settings stream rather than as a direct template.
        /// </summary>
        public Boolean UseGraphModelSettings { get; set; }

        /// <summary>
        /// The width of the graph as a factor of the generic report width.  Similar to UseCustomPageDimension
        /// choose one or the other.
        /// </summary>
        public Boolean UseWidthOfPageFactor { get; set; }
        /// <summary>
        /// Used only by ResizeChart's final branch, which needs OverrideResize,
        /// UseWidthOfPageFactor and UseAspectRatio all true.
        /// </summary>
        public double WidthOfPageFactor { get; set; }

        /// <summary>
        /// The aspect ratio of the graph compared to the generic report width.  Combine with UseWidthOfPageFactor
        /// </summary>
        public Boolean UseAspectRatio { get; set; }
        /// <summary>
        /// Height divided by width gives the factor applied to the factored page width; both are
        /// needed together.
        /// </summary>
        public Int32 AspectRatioWidth { get; set; }
        public Int32 AspectRatioHeight { get; set; }

        

        #endregion

        #region ITeeChartGraphReportSection Church

        public Boolean OverrideResize
        {
            get { return m_boolOverrideResize; }
            set { m_boolOverrideResize = value; }
        }

        /// <summary>
        /// Exposes the TChart passed to its constructor; it is null for sections built from a graph
        /// model or chart control.
        /// </summary>
        public TChart Chart
        {
            get { return m_chart; }
        }

        public ReportTextAlignment Alignment { get; set; }
        #endregion

        #region Private Functions

        private void OnGraphRefreshed(ChartControl chartControl)
        {
            // The null check avoids invoking an event with no subscribers.
            if (GraphRefreshed != null)
            {
                this.GraphRefreshed(chartControl);
            }
        }

        /// <summary>
        /// Sets up gnerically sized chart control based on whether you want scaling, custom width,
        /// or default object sizes.
        /// </summary>
        private int ResizeChart()
        {
            // Starts from the page width less 5; this value is returned unchanged by every branch
            // that does not reassign it.
            int pageWidth = XtraReportLibrary.GetPageWidth(MasterReport) - 5;

            // Scale branch example: page width 600 gives 595, which is capped to GraphWidth 320;
            // height is 3 * 320 / 4 = 240.
            if (Scale && !OverrideResize)
            {
                if (pageWidth > GraphWidth)
                {
                    pageWidth = GraphWidth;
                }

                int pageHeight = 3 * pageWidth / 4;
                GraphImage.Width = pageWidth;
                GraphImage.Height = pageHeight;

                if (ChartControl != null)
                {
                    ChartControl.Width = pageWidth;
                    ChartControl.Height = pageHeight;
                }
            }
            else if (!Scale && CustomSize && !OverrideResize)
            {
                // Custom sizes are honored only when both sides exceed 100; otherwise the graph
                // falls back to 100x75.
                if (GraphHeight > 100 && GraphWidth > 100)
                {
                    GraphImage.Width = GraphWidth;
                    GraphImage.Height = GraphHeight;

                    if (ChartControl != null)
                    {
                        ChartControl.Width = GraphWidth;
                        ChartControl.Height = GraphHeight;
                    }
                }
                else
                {
                    GraphImage.Width = 100;
                    GraphImage.Height = 75;

                    if (ChartControl != null)
                    {
                        ChartControl.Width = 100;
                        ChartControl.Height = GraphImage.Height;
                    }
                }
            }
            else if (!OverrideResize)
            {
                // When neither Scale nor CustomSize applies, the graph gets a fixed 320x240 size.
                GraphImage.Width = 320;
                GraphImage.Height = 240;

                if (ChartControl != null)
                {
                    ChartControl.Width = 320;
                    ChartControl.Height = 240;
                }
            }
            else if(UseWidthOfPageFactor && UseAspectRatio)
            {
                pageWidth = XtraReportLibrary.GetPageWidth(MasterReport);
                // Example: aspect ratio 4:3 gives 0.75; a factor of 0.5 on a 600-wide page gives
                // width 300 and height (int)(300 * 0.75) = 225.
                double factor = (1.0) * AspectRatioHeight/AspectRatioWidth;
                GraphImage.Width = (int)(WidthOfPageFactor*pageWidth);
                GraphImage.Height = (int)(GraphImage.Width * factor);
                if (ChartControl != null)
                {
                    ChartControl.Width = GraphImage.Width;
                    ChartControl.Height = GraphImage.Height;
                }
                int pageHeight = XtraReportLibrary.GetPageHeight(MasterReport);

                // need to adjust aspect ratio down based upon report footer and header Height
                if (GraphImage.Height > pageHeight)
                {
                    float[] heights = XtraReportLibrary.GetHeaderFooterHeights(MasterReport);
                    int totalMargins = (int)((heights[0] + heights[1]) / 3.0f); 
                    GraphImage.Height = pageHeight - totalMargins;
                    if (ChartControl != null)
                    {
                        ChartControl.Height = pageHeight - totalMargins;
                    }
                }
            }
           

            // The result is the capped width in the Scale branch and the full page width in the
            // factor branch; elsewhere it is the page width less 5. GenerateGraphImage uses it to
            // limit a TChart's width.
            return pageWidth;
        }

        /// <summary>
        /// Exports the chart control if there is one, otherwise the TChart, as a metafile into
        /// memory. The metafile then becomes the picture box image.
        /// </summary>
        private void GenerateGraphImage(int pageWidth)
        {
            MemoryStream chartMemoryStream = new MemoryStream();

            if (ChartControl != null)
            {
                ChartControl.BorderStyle = System.Windows.Forms.BorderStyle.None;

                // The section label replaces the chart header only when group headers are used and
                // a label exists.
                if (base.UseGroupHeader && base.Label != null)
                {
                    // Note: in context of xtrareporting, header is what section []'s label value is
                    ChartControl.Chart.Header.Text = base.Label;
                }

                // The metafile export size matches the control's size, which ResizeChart set just
                // before.
                ChartControl.Chart.Export.Image.Metafile.Width = ChartControl.Width;
                ChartControl.Chart.Export.Image.Metafile.Height = ChartControl.Height;
                ChartControl.Chart.Export.Image.Metafile.Save(chartMemoryStream);
            }
            else
            {
                if (Chart != null)
                {
                    if (base.UseGroupHeader && base.Label != null)
                    {
                        // Note: in context of xtrareporting, header is what section []'s label value is
                        Chart.Header.Text = base.Label;
                    }
                    Chart.Export.Image.Metafile.Width = Chart.Width;
                    Chart.Chart.Export.Image.Metafile.Height = Chart.Height;

                    // The TChart is narrowed to the page width only after its metafile size was
                    // taken. The picture box then copies the narrowed size.
                    if (Chart.Width > pageWidth)
                    {
                        Chart.Width = pageWidth;
                    }

                    GraphImage.Width = Chart.Width;
                    GraphImage.Height = Chart.Height;

                    Chart.Export.Image.Metafile.Save(chartMemoryStream);
                }
            }

            // The stream is rewound because saving left it at the end, and the Metafile
            // constructor reads from the current position.
            chartMemoryStream.Position = 0;
            System.Drawing.Imaging.Metafile tchartmetaFile = new System.Drawing.Imaging.Metafile(chartMemoryStream);
            GraphImage.Image = tchartmetaFile;
            // Zooming makes the metafile scale to the picture box size set earlier, rather than
            // drawing at its native size.
            GraphImage.Sizing = ImageSizeMode.ZoomImage;
        }
        #endregion

        #region Private Properties

        private XtraBasicGenericReport Subreport
        {
            get
            {
                // Lazy creation means all generations of this section share one subreport.
                if (m_subreport == null)
                {
                    m_subreport = new XtraBasicGenericReport();

                }
                return m_subreport;
            }
        }

        private IGraphModel GraphModel
        {
            get { return m_graphModel; }
        }

        private ChartType ChartType
        {
            get { return m_chartType; }
        }

        private Boolean IsTimeSeries
        {
            get { return m_boolIsTimeSeries; }
        }

        private XtraReport MasterReport
        {
            get { return m_masterReport; }
            set { m_masterReport = value; }
        }

        private ChartControl ChartControl
        {
            get { return m_chartControl; }
        }

        private XRPictureBox GraphImage
        {
            get { return m_chartImage; }
            set { m_chartImage = value; }
        }

        private System.Drawing.Imaging.Metafile GraphMetaFile
        {
            get { return m_metaFile; }
            set { m_metaFile = value; }
        }

        /// <summary>
        /// Set only by the constructor that takes an application model; the domain graph path
        /// dereferences it.
        /// </summary>
        private IApplicationModel DomainApplicationModel { get; set; }

        #endregion
    }
}
