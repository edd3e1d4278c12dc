/*
 * Keeps the display settings for one profile chart and builds the chart's TeeChart series and
 * custom axes from them. The settings are flags, colours, line widths, axis scales, the profile
 * direction, waypoint IDs and an opaque byte stream. InitializeSettings or RefreshSettings must
 * run first, because they store the chart that every later chart call reads; until then that chart
 * reference is null. The two custom vertical axes share a fixed 0..100 range. The annotation-table
 * series plots against one of them and the row-header series against the other, so header text and
 * table marks line up at the row-height constants. ReadElement and WriteElement persist the
 * settings as XML attributes in a fixed order, and the waypoint block is read only for version 2
 * and later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using Steema.TeeChart.Drawing;

using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;


namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
    /// <summary>
    /// An element held by a ProfileSettingsElementManager. Most chart members depend on the chart
    /// set by InitializeSettings or RefreshSettings, so create the chart series only after one of
    /// those calls.
    /// </summary>
    public class ProfileSettingsElement : ElementListManagerElementBase
    {
        /// <summary>
        /// Backed by m_Label and persisted under the "Label" attribute by WriteLabel and ReadLabel.
        /// </summary>
        public override string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        /// <summary>
        /// Row positions on the fixed 0..100 scale of both custom vertical axes, from top to
        /// bottom. Rows step down by 10, from 92.5 for the link label to 12.5 for station, so all
        /// nine rows fall between the pins at 100 and 0 that the label series adds.
        /// </summary>
        public const double ANNOTATION_TABLE_ROW_HEIGHT_LINK_LABEL  = 92.5;

        public const double ANNOTATION_TABLE_ROW_HEIGHT_LENGTH 	  = 82.5;
        public const double ANNOTATION_TABLE_ROW_HEIGHT_RISE		  = 72.5;
        public const double ANNOTATION_TABLE_ROW_HEIGHT_DISCHARGE	  = 62.5;
        public const double ANNOTATION_TABLE_ROW_HEIGHT_SLOPE		  = 52.5;

        public const double ANNOTATION_TABLE_ROW_HEIGHT_NODE_LABEL  = 42.5;

        public const double ANNOTATION_TABLE_ROW_HEIGHT_GROUND_ELEVATION
                                                     	      = 32.5;
        public const double ANNOTATION_TABLE_ROW_HEIGHT_INVERT_ELEVATION
                                                     		  = 22.5;
        
        public const double ANNOTATION_TABLE_ROW_HEIGHT_STATION	  = 12.5;
        /// <summary>
        /// Equals the 10-unit spacing between consecutive row-height constants above.
        /// </summary>
        public const double ANNOTATION_TABLE_ROW_HEIGHT_INCREMENT   = 10;

        public const int ANNOTATION_ROWLABEL_MAX_CHARS_PER_LINE = 8;

        /// <summary>
        /// Fallback values in ReadAxisSettings when an attribute is missing. Through
        /// ConvertScaleValueToFeet, the US default of 480 becomes 40 feet.
        /// </summary>
        public const double DEFAULT_HORIZONTAL_AXIS_SCALE_US = 480;
        public const double DEFAULT_HORIZONTAL_AXIS_SCALE_SI = 500;
        public const double DEFAULT_VERTICAL_AXIS_SCALE_US   = 48;
        public const double DEFAULT_VERTICAL_AXIS_SCALE_SI   = 50;
        /// <summary>
        /// 0 makes LeftIsUpstream true; ReadAxisSettings also falls back to this value.
        /// </summary>
        public const int    DEFAULT_PROFILE_DIRECTION         = 0;

        /// <summary>
        /// These three flags start false, which matches the defaults that ReadOtherSettings uses.
        /// </summary>
        private bool m_boolLegendOn;
        private bool m_boolAttributeTableOn;
        private bool m_boolAttributeLabelsOn;

        private string m_Label;

        /// <summary>
        /// Both axes are created in InitializeTeeChart and replaced on every call to it, after the
        /// chart's custom-axis list has been cleared.
        /// </summary>
        private Axis m_CustomVerticalAxis;
        private Axis m_LabelAxis;

        /// <summary>
        /// Chart series built by the Initialize methods below; the public getters of the ground,
        /// structure and tap series rebuild them when null.
        /// </summary>
        private global::Steema.TeeChart.Styles.Area  m_groundLine;
        private global::Steema.TeeChart.Styles.Area  m_structureTopLine;
        private global::Steema.TeeChart.Styles.Area  m_structureBottomLine;
        private global::Steema.TeeChart.Styles.Line  m_groundDashedLine;
        private global::Steema.TeeChart.Styles.Line  m_tapLine;
        private global::Steema.TeeChart.Styles.Line  m_tapDropLine;
        private global::Steema.TeeChart.Styles.Line  m_annotationLine;
        private global::Steema.TeeChart.Styles.Line  m_annotationTable;
        private global::Steema.TeeChart.Styles.Line  m_AnnotationTableLabels;

        /// <summary>
        /// Null after construction; set only by InitializeSettings and RefreshSettings, and
        /// dereferenced by every method that touches axes or series.
        /// </summary>
        private TChart m_teeChart;

        private int m_ProfileElementID;
        private int m_intProfileDirection = DEFAULT_PROFILE_DIRECTION;
        /// <summary>
        /// Added to the bottom axis minimum, in axis units, to place the row-header points when the
        /// chart is not zoomed.
        /// </summary>
        private const int HORIZONTAL_OFFSET = 2;


        private bool m_boolRENDATIAOn = true;
        private bool m_boolEGLOn = true;
        /// <summary>
        /// Exposed by get-only properties, so callers fill and clear these tables in place and the
        /// references never change.
        /// </summary>
        private Hashtable m_RendatiaLines    = new Hashtable();
        private Hashtable m_DischargeTable  = new Hashtable();
        /// <summary>
        /// The ground colour is read when the ground series are built, so a later change to
        /// GroundColor reaches the chart only after the ground series are initialized again.
        /// </summary>
        private Color m_StructureColor  = Color.Black;
        private Color m_RendatiaColor        = Color.Blue;
        private Color m_EglColor        = Color.Crimson;
        private Color m_MaxRendatiaColor     = Color.Red;
        private Color m_GroundColor     = Color.Green;

        /// <summary>
        /// m_groundLineWidth sets the ground area pen when the area is built, and through
        /// GroundLineWidth it also sets the dashed-line pen.
        /// </summary>
        private int m_structureLineWidth = 2;
        private int m_groundLineWidth    = 2;
        private int m_rendatiaLineWidth       = 3;
        private int m_maxhglLineWidth    = 4;

        /// <summary>
        /// Opaque settings bytes. WriteSettings turns them into the "Settings" attribute at one
        /// character per byte, and ReadSettings writes them back.
        /// </summary>
        private Stream m_SettingStream = new MemoryStream();
        /// <summary>
        /// Null until ReadProfileWaypoints, a ResetProfileWaypoints overload or the
        /// ProfileWaypoints getter assigns it; WriteProfileWaypoints treats null as zero waypoints.
        /// </summary>
        private HmIDCollection m_profileWaypoints;
        /// <summary>
        /// Created once and never reassigned; CentersOfNodes hands out this same instance.
        /// </summary>
        private Syrofen.Support.Support.DoubleCollection  m_CentersOfNodes = new DoubleCollection();

        private double m_doubleHorizontalAxisScaleUS = DEFAULT_HORIZONTAL_AXIS_SCALE_US;
        private double m_doubleHorizontalAxisScaleSI = DEFAULT_HORIZONTAL_AXIS_SCALE_SI;
        private double m_doubleVerticalAxisScaleUS   = DEFAULT_VERTICAL_AXIS_SCALE_US;
        private double m_doubleVerticalAxisScaleSI   = DEFAULT_VERTICAL_AXIS_SCALE_SI;

        /// <summary>
        /// Clears the chart reference explicitly, so chart-dependent methods must wait for
        /// InitializeSettings or RefreshSettings.
        /// </summary>
        public ProfileSettingsElement( int id, 
									   ProfileSettingsElementManager profileSettingsElementManager )
			: base( id, profileSettingsElementManager )
        {
            TeeChart = null;
        }

        /// <summary>
        /// Only direction 0 counts as left-upstream, so any other stored value, such as 1, gives
        /// false.
        /// </summary>
        public bool LeftIsUpstream { get { return ProfileDirection == 0; } }

        public DoubleCollection CentersOfNodes { get { return m_CentersOfNodes; } }

        public int ProfileElementID
        {
            get { return m_ProfileElementID; }
            set { m_ProfileElementID = value; }
        }

        public Stream SettingsStream
        {
            get { return m_SettingStream; }
            set { m_SettingStream = value; }
        }

        /// <summary>
        /// Stores the chart first, because every Initialize call below reads it. InitializeTeeChart
        /// creates the label axis before any series is bound to it.
        /// </summary>
        public void InitializeSettings( TChart ateeChart,
                                        string aprofileLabel,
                                        Unit astationUnit,
                                        Unit aelevationUnit )
        {
            TeeChart = ateeChart;

            InitializeTeeChart( aprofileLabel, astationUnit, aelevationUnit );
            InitializeGroundArea();
            InitializeStructureAreas();
            InitializeAnnotationLine();
            InitializeAnnotationTableLabels();
            InitializeTapLine();
            InitializeTapDropLine();
        }

        /// <summary>
        /// Sets up the chart as InitializeSettings does, then first fetches the existing series by
        /// the localized titles that the initializers assign. Those text keys must match on both
        /// sides, and a cast throws InvalidCastException if a series with the same title has a
        /// different type.
        /// </summary>
        public void RefreshSettings( TChart ateeChart,
                                     string aprofileLabel,
                                     Unit  astationUnit,
                                     Unit  aelevationUnit,
                                     Unit  ariseUnit )
        {
            TeeChart = ateeChart;

            InitializeTeeChart( aprofileLabel, astationUnit, aelevationUnit );

            GroundLine          = (Area)TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesGround"]);
            GroundDashedLine    = (Line)TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.GroundDashedLine"]);
            StructureTopLine    = (Area)TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"]);
            StructureBottomLine = (Area)TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"]);

            TapLine             = (Line)TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.Tap"]);
            TapDropLine         = (Line)TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TapDrop"]);

            InitializeGroundArea();
            InitializeStructureAreas();
            InitializeAnnotationLine();
            InitializeAnnotationTableLabels();
            InitializeTapLine();
            InitializeTapDropLine();
        }


        /// <summary>
        /// Places the standard row headers, then sets up the annotation-table series against the
        /// custom vertical axis. It needs a chart, so call it only after InitializeSettings or
        /// RefreshSettings.
        /// </summary>
        public void LazyInitializeAnnotationTable( Unit astationUnit, 
                                                   Unit aelevationUnit, 
                                                   Unit adischargeUnit,
                                                   Unit aslopeUnit,
                                                   Unit ariseUnit )
        {
            double idummyXLocation = 0.0;
            // When zoomed, CalcPosPoint turns the zoom rectangle's left pixel x1 into a
            // bottom-axis value, so the headers stay at the visible left edge. Otherwise they sit
            // just inside the axis minimum: with MinXValue 0 the x is 0 + 2 = 2.
            if ( TeeChart.Zoom.Zoomed == true )
            {
                idummyXLocation = TeeChart.Axes.Bottom.CalcPosPoint( TeeChart.Zoom.x1 );
            }
            else
            {
                idummyXLocation = TeeChart.Axes.Bottom.MinXValue + HORIZONTAL_OFFSET;
            }

            AddLabelsToAnnotationTableAxis( astationUnit, 
                                            aelevationUnit,
                                            adischargeUnit,
                                            aslopeUnit,
                                            ariseUnit,
                                            idummyXLocation );

            // Runs after the headers have been added. It reuses a series already on the chart
            // under the annotation-table title, or creates one, and then clears its points either
            // way.
            InitializeAnnotationTableLine();
            
          
        }

        /// <summary>
        /// Same as LazyInitializeAnnotationTable, but uses the VELROTO label set for the link and
        /// node ID rows.
        /// </summary>
        public void LazyInitializeVELROTOAnnotationTable(Unit astationUnit,
                                                   Unit aelevationUnit,
                                                   Unit adischargeUnit,
                                                   Unit aslopeUnit,
                                                   Unit ariseUnit)
        {
            double idummyXLocation = 0.0;

            
            // Picks the x position exactly as LazyInitializeAnnotationTable does; only the header
            // label keys differ.
            if (TeeChart.Zoom.Zoomed == true)
            {
                idummyXLocation = TeeChart.Axes.Bottom.CalcPosPoint(TeeChart.Zoom.x1);
            }
            else
            {
                idummyXLocation = TeeChart.Axes.Bottom.MinXValue + HORIZONTAL_OFFSET;
            }

            AddVELROTOLabelsToAnnotationTableAxis(astationUnit,
                                            aelevationUnit,
                                            adischargeUnit,
                                            aslopeUnit,
                                            ariseUnit,
                                            idummyXLocation);

            InitializeAnnotationTableLine();


        }

        /// <summary>
        /// Uses the bottom axis minimum with no horizontal offset and the standard header set, and
        /// writes the headers into drawingData rather than into a chart series.
        /// </summary>
        public void AddAnnotationTableOutlineDrawingData( Unit stationUnit, Unit elevationUnit, Unit dischargeUnit, Unit slopeUnit, Unit riseUnit, ScaledProfileDrawingData drawingData )
        {
            double idummyXLocation = TeeChart.Axes.Bottom.MinXValue;
            
            AddLabelsToAnnotationTableDrawingData( stationUnit, elevationUnit, dischargeUnit, slopeUnit, riseUnit, idummyXLocation, drawingData );
        }

        /// <summary>
        /// Fills the label axis with the VELROTO row headers. The Impl call clears the series and
        /// adds the top pin at 100. Impl2 adds the nine rows and the bottom pin at 0. Keep that
        /// order, or the pins and labels get out of step.
        /// </summary>
        public void AddVELROTOLabelsToAnnotationTableAxis( Unit astationUnit, 
                                                    Unit aelevationUnit,
                                                    Unit adischargeUnit,
                                                    Unit aslopeUnit,
                                                    Unit ariseUnit,
                                                    double adummyXLocation )
        {
            AddLabelsToAnnotationTableAxisImpl( astationUnit, 
                                            aelevationUnit,
                                            adischargeUnit,
													    aslopeUnit,
													    ariseUnit,
													    adummyXLocation );

            // now get us some points
            GeometryPoint[] points;
            string[] labels;
            GetVELROTOLabelsForAnnotationTable( astationUnit,
                                        aelevationUnit,
                                        adischargeUnit,
                                        aslopeUnit,
                                        ariseUnit,
                                        adummyXLocation,
                                        out points,
                                        out labels );

            // Appends the nine headers after the top pin, then the bottom pin at 0, which gives
            // eleven points in all.
            AddLabelsToAnnotationTableAxisImpl2( adummyXLocation, points, labels );
            
        }

        /// <summary>
        /// Drawing-data version of the VELROTO headers. It does not touch the chart series. Each
        /// header is added in black at its row position, with its full string length.
        /// </summary>
        public void AddVELROTOLabelsToAnnotationTableAxis( Unit stationUnit, 
                                                    Unit elevationUnit, 
                                                    Unit dischargeUnit, 
                                                    Unit slopeUnit, 
                                                    Unit riseUnit, 
                                                    double dummyXLocation,
                                                    ScaledProfileDrawingData drawingData )
        {
            
            // now get us some points
            GeometryPoint[] points;
            string[] labels;
            GetVELROTOLabelsForAnnotationTable( stationUnit,
                                        elevationUnit,
                                        dischargeUnit,
                                        slopeUnit,
                                        riseUnit,
                                        dummyXLocation,
                                        out points,
                                        out labels );

            DrawingColor blackHarris = new DrawingColor( 0, 0, 0, 255 );

            for (int idx = 0; idx < points.Length; idx++)
            {
                drawingData.AddAnnotationTableRowHeaderText( points[ idx ], blackHarris, labels[ idx ], labels[ idx ].Length );
            }

        }

        /// <summary>
        /// Chart-independent twin of AddLabelsToAnnotationTableAxis that writes the standard
        /// headers into drawingData. Each label is passed with its full length.
        /// </summary>
        public void AddLabelsToAnnotationTableDrawingData( Unit stationUnit, Unit elevationUnit, Unit dischargeUnit, Unit slopeUnit, Unit riseUnit, double dummyXLocation, ScaledProfileDrawingData drawingData )
        {
            // now get us some points
            GeometryPoint[] points;
            string[] labels;
            GetLabelsForAnnotationTable( stationUnit,
                                        elevationUnit,
                                        dischargeUnit,
                                        slopeUnit,
                                        riseUnit,
                                        dummyXLocation,
                                        out points,
                                        out labels );

            DrawingColor blackHarris = new DrawingColor( 0, 0, 0, 255 );

            for ( int idx = 0; idx < points.Length; idx++ )
            {
                drawingData.AddAnnotationTableRowHeaderText( points[ idx ], blackHarris, labels[ idx ], labels[ idx ].Length );
            }
        }

        /// <summary>
        /// Looks up the presentation formatter for general numbers and reports whether its display
        /// unit belongs to US customary units. Any other unit system counts as not US.
        /// </summary>
        public bool IsUnitSystemUS( NumericPresentationManager npm )
        {
            return npm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumbers)].DisplayUnit.UnitSystem == UnitSystem.UsCustomary;
        }

        /// <summary>
        /// Applies titles, fonts and interaction limits, then rebuilds both custom axes and the
        /// label series. Zoom and panning are switched off here.
        /// </summary>
        private void InitializeTeeChart( string aprofileLabel, Unit astationUnit, Unit aelevationUnit )
        {
            this.TeeChart.Text = aprofileLabel;
            
            // The axis titles come from localized templates filled with the unit's string form, so
            // a unit change shows up only when this method runs again.
            this.TeeChart.Axes.Bottom.Title.Text       = TextManager.Current["hfwfstp.TeeChartAxesBottomTitleTextStationWithUnit",astationUnit.ToString()];
            this.TeeChart.Axes.Bottom.Title.Font.Size  = 10;
            this.TeeChart.Axes.Bottom.Title.Font.Bold  = true;

            this.TeeChart.Axes.Left.Title.Text         = TextManager.Current["hfwfstp.TeeChartAxesBottomTitleTextElevationWithUnit",aelevationUnit.ToString()];
            this.TeeChart.Axes.Left.Title.Font.Size    = 10;
            this.TeeChart.Axes.Left.Title.Font.Bold    = true;

            this.TeeChart.Legend.Visible = false;
            this.TeeChart.Header.Font.Size = 12;
            this.TeeChart.Header.Font.Bold = true;

            this.TeeChart.Zoom.Allow = false;
            this.TeeChart.Panning.Allow = ScrollModes.None;


            this.TeeChart.Refresh();

            this.TeeChart.Axes.DrawBehind = false;

            // Leaves a 20-pixel margin at both ends of the left and bottom axes.
            this.TeeChart.Axes.Left.MaximumOffset = 20;
            this.TeeChart.Axes.Left.MinimumOffset = 20;
            this.TeeChart.Axes.Bottom.MaximumOffset = 20;
            this.TeeChart.Axes.Bottom.MinimumOffset = 20;

            // Each of the next two calls adds a new custom axis, so clearing first stops repeated
            // Initialize and Refresh calls from stacking old axes on the chart.
            this.TeeChart.Axes.Custom.Clear();

            InitializeCustomAxis();
            // The label axis must exist before InitializeAnnotationTableLabels binds the new label
            // series to it through CustomVertAxis.
            InitializeAnnotationTableLabelAxis();
            InitializeAnnotationTableLabels();
        }

        /// <summary>
        /// An invisible axis with the same 70..100 placement and fixed 0..100 range as the label
        /// axis. Table marks plotted on it therefore land at the same heights as the header text on
        /// the label axis.
        /// </summary>
        public void InitializeCustomAxis()
        {

            CustomVerticalAxis = new Axis( TeeChart.Chart );
            TeeChart.Axes.Custom.Add( CustomVerticalAxis );

            CustomVerticalAxis.Horizontal = false;
            CustomVerticalAxis.Visible = false;
            CustomVerticalAxis.RelativePosition = 0;
            CustomVerticalAxis.StartPosition = 70;
            CustomVerticalAxis.EndPosition = 100;
            // Fixed limits keep the row heights steady whatever values the series hold.
            CustomVerticalAxis.AutomaticMaximum = false;
            CustomVerticalAxis.AutomaticMinimum = false;
            CustomVerticalAxis.Minimum = 0;
            CustomVerticalAxis.Maximum = 100;
            CustomVerticalAxis.Increment = ANNOTATION_TABLE_ROW_HEIGHT_STATION;
        }

        /// <summary>
        /// Builds the dashed ground line with no point markers. The X order is None, so points stay
        /// in the order they are added.
        /// </summary>
        private void InitializeGroundDashedLine()
        {
            GroundDashedLine = new Line();

            ((CustomPoint)GroundDashedLine).Pointer.Visible = false;
            ((Series   )GroundDashedLine).ShowInLegend = false;
            ((Series   )GroundDashedLine).Title = TextManager.Current["hfwfstp.GroundDashedLine"];
            ((Series   )GroundDashedLine).XValues.DataMember = "X";
            ((Series   )GroundDashedLine).XValues.Order = ValueListOrder.None;
            ((Series   )GroundDashedLine).YValues.DataMember = "Y";
            ((Series   )GroundDashedLine).Color = m_GroundColor;
            ((Custom   )GroundDashedLine).Transparency = 50;
            ((BaseLine )GroundDashedLine).LinePen.Visible = true;
            ((BaseLine )GroundDashedLine).LinePen.Width = GroundLineWidth;
            ((BaseLine )GroundDashedLine).LinePen.DashCap = DashCap.Round;
            ((BaseLine )GroundDashedLine).LinePen.EndCap = LineCap.Round;
            ((BaseLine )GroundDashedLine).LinePen.Style = DashStyle.Dash;
            ((Custom   )GroundDashedLine).Transparency = 50;
        }


        /// <summary>
        /// Builds the light-grey ground area with a pen in m_GroundColor at m_groundLineWidth,
        /// sorted by ascending X. It then rebuilds the dashed ground line too.
        /// </summary>
        private void InitializeGroundArea()
        {
            GroundLine = new Area();

            GroundLine.AreaBrush.Color = Color.LightGray;
            GroundLine.AreaBrush.Gradient.Transparency = 0;
            GroundLine.AreaLines.Color = m_GroundColor;
            GroundLine.AreaLines.Visible = false;
            ((Custom)GroundLine).Brush.Color = Color.LightGray;
            ((Custom)GroundLine).Brush.Gradient.Transparency = 0;
            GroundLine.Gradient.Transparency = 0;
            ((BaseLine)GroundLine).LinePen.Color = m_GroundColor;
            ((BaseLine)GroundLine).LinePen.Visible = true;
            ((BaseLine)GroundLine).LinePen.Width = (int)m_groundLineWidth;

            ((Series)GroundLine).Marks.Symbol.Shadow.Height = 1;
            ((Series)GroundLine).Marks.Symbol.Shadow.Visible = true;
            ((Series)GroundLine).Marks.Symbol.Shadow.Width = 1;

            ((CustomPoint)GroundLine).Pointer.Style = PointerStyles.Rectangle;

            ((Series)GroundLine).ShowInLegend = false;
            ((Series)GroundLine).Title = TextManager.Current["hfwfstp.TeeChartSeriesGround"];

            GroundLine.TopGradient.Transparency = 0;

            ((Custom)GroundLine).Transparency = 0;

            ((Series)GroundLine).XValues.DataMember = "X";
            ((Series)GroundLine).XValues.Order = ValueListOrder.Ascending;
            ((Series)GroundLine).YValues.DataMember = "Y";

            ((Series)GroundLine ).ZOrder = 0;

            // Both ground series are rebuilt together, so reading either the GroundLine or the
            // GroundDashedLine getter while null replaces the other one as well.
            InitializeGroundDashedLine();
        }

        /// <summary>
        /// Builds two area series: a white-filled top with dark slate grey area lines, and a
        /// light-grey bottom. Both are sorted by ascending X and hide their line pens.
        /// </summary>
        private void InitializeStructureAreas()
        {
            StructureTopLine = new Area();

            StructureTopLine.AreaBrush.Color = Color.White;
            StructureTopLine.AreaBrush.Gradient.Transparency = 0;
            StructureTopLine.AreaLines.Color = Color.DarkSlateGray;
            StructureTopLine.AreaLines.Visible = true;

            ((Custom)StructureTopLine).Brush.Color = Color.White;
            ((Custom)StructureTopLine).Brush.Gradient.Transparency = 0;
			StructureTopLine.Gradient.Transparency = 0;
            ((BaseLine)StructureTopLine).LinePen.Color = Color.Black;
            ((BaseLine)StructureTopLine).LinePen.Visible = false;
            ((BaseLine)StructureTopLine).LinePen.Width = (int)1;

            ((Series)StructureTopLine).Marks.Symbol.Shadow.Height = 1;
            ((Series)StructureTopLine).Marks.Symbol.Shadow.Visible = true;
            ((Series)StructureTopLine).Marks.Symbol.Shadow.Width = 1;

            ((CustomPoint)StructureTopLine).Pointer.Style = PointerStyles.Rectangle;

            ((Series)StructureTopLine).ShowInLegend = false;
            ((Series)StructureTopLine).Title = TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"];

            StructureTopLine.TopGradient.Transparency = 0;

            ((Custom)StructureTopLine).Transparency = 0;

            ((Series)StructureTopLine).XValues.DataMember = "X";
            ((Series)StructureTopLine).XValues.Order = ValueListOrder.Ascending;
            ((Series)StructureTopLine).YValues.DataMember = "Y";

            // The bottom area is rebuilt whenever the top is, so both structure getters replace
            // the two series together.
            StructureBottomLine = new Area();

            StructureBottomLine.AreaBrush.Color = Color.LightGray;
            StructureBottomLine.AreaBrush.Gradient.Transparency = 0;
            StructureBottomLine.AreaLines.Color = Color.LightGray;
            StructureBottomLine.AreaLines.Visible = true;
            ((Custom)StructureBottomLine).Brush.Color = Color.LightGray;
            ((Custom)StructureBottomLine).Brush.Gradient.Transparency = 0;
			StructureBottomLine.Gradient.Transparency = 0;
            ((BaseLine)StructureBottomLine).LinePen.Color = Color.Black;
            ((BaseLine)StructureBottomLine).LinePen.Visible = false;
            ((BaseLine)StructureBottomLine).LinePen.Width =  (int)1;

            ((Series)StructureBottomLine).Marks.Symbol.Shadow.Height = 1;
            ((Series)StructureBottomLine).Marks.Symbol.Shadow.Visible = true;
            ((Series)StructureBottomLine).Marks.Symbol.Shadow.Width = 1;

            ((CustomPoint)StructureBottomLine).Pointer.Style = PointerStyles.Rectangle;

            ((Series)StructureBottomLine).ShowInLegend = false;
            ((Series)StructureBottomLine).Title = TextManager.Current["hfwfstp.TeeChartSeriesPipeBottom"];

			StructureBottomLine.TopGradient.Transparency = 0;

            ((Custom)StructureBottomLine).Transparency = 0;

            ((Series)StructureBottomLine).XValues.DataMember = "X";
            ((Series)StructureBottomLine).XValues.Order = ValueListOrder.Ascending;
            ((Series)StructureBottomLine).YValues.DataMember = "Y";
        }

        /// <summary>
        /// Builds an unsorted line series with no markers for the tap, titled by the localized
        /// "Tap" key that RefreshSettings looks up.
        /// </summary>
        private void InitializeTapLine()
        {
            TapLine = new Line();
            ((CustomPoint)TapLine ).Pointer.Visible = false;

            ((Series   )TapLine).ShowInLegend = false;
            ((Series   )TapLine).Title = TextManager.Current["hfwfstp.Tap"];
            ((Series   )TapLine).XValues.DataMember = "X";
            ((Series   )TapLine).XValues.Order = ValueListOrder.None;
            ((Series   )TapLine).YValues.DataMember = "Y";
        }

        /// <summary>
        /// Same as the tap line but coloured dark blue, with its own title key for lookup.
        /// </summary>
        private void InitializeTapDropLine()
        {
            TapDropLine = new Line();
            ((Series   )TapDropLine ).Color = Color.DarkBlue;
            ((CustomPoint    )TapDropLine).Pointer.Visible = false;

            ((Series   )TapDropLine).ShowInLegend = false;
            ((Series   )TapDropLine).Title = TextManager.Current["hfwfstp.TapDrop"];
            ((Series   )TapDropLine).XValues.DataMember = "X";
            ((Series   )TapDropLine).XValues.Order = ValueListOrder.None;
            ((Series   )TapDropLine).YValues.DataMember = "Y";
        }

        /// <summary>
        /// Creates a hidden, transparent line whose multi-line marks show point labels. It is
        /// created only by InitializeSettings and RefreshSettings, and the Annotation property does
        /// not create it lazily.
        /// </summary>
        private void InitializeAnnotationLine()
        {
            Annotation = new Line();
            ((CustomPoint)Annotation).Pointer.Visible = false;

            ((Series   )Annotation).Visible = false;

            ((Series   )Annotation).Title = TextManager.Current["hfwfstp.AnnotationTitle"];
            ((Series)Annotation).Marks.Visible = true;
            ((Series   )Annotation).Marks.MultiLine = true;
            ((Series)Annotation).Marks.Style = MarksStyles.Label;
            ((Series)Annotation).ShowInLegend = false;

            ((Series   )Annotation).Color = Color.Transparent;
            
            ((Series   )Annotation).XValues.Order = ValueListOrder.None;
        }

        /// <summary>
        /// Reuses or creates the table series and binds it to CustomVerticalAxis. That axis must
        /// already exist, and InitializeTeeChart creates it.
        /// </summary>
        public void InitializeAnnotationTableLine()
        {

            AnnotationTable = (Line)TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]);

            // WithTitle returns null when no series has that title; a match is cleared instead, so
            // the points from the last fill do not pile up.
            if ( AnnotationTable == null)
            {
                AnnotationTable = new Line();
                ((CustomPoint)AnnotationTable).Pointer.Visible = false;
            }
            else
            {
                ((Series)AnnotationTable).Clear();
            }
            
            ((Series)AnnotationTable).Visible = false; 

            ((Series)AnnotationTable).Title = TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"];
            ((Series)AnnotationTable).Marks.Visible = true;
            ((Series)AnnotationTable).Marks.Color = Color.White;
            ((Series)AnnotationTable).Marks.Shadow.Visible = false;
            ((Series)AnnotationTable).Marks.ArrowLength = -5;
            ((Series)AnnotationTable).CustomVertAxis = CustomVerticalAxis;
            ((BaseLine)AnnotationTable).LinePen.Color = Color.White;
            ((Series)AnnotationTable).Color = Color.Transparent;
            ((Series)AnnotationTable).Marks.Transparent = true;
            ((Series)AnnotationTable).ShowInLegend = false;

            ((Series)AnnotationTable).XValues.Order = ValueListOrder.None;
        }

        /// <summary>
        /// Creates a new hidden label series bound to LabelAxis. If LabelAxis is still null, the
        /// series gets no custom axis, so InitializeTeeChart creates the axis first.
        /// </summary>
        public void InitializeAnnotationTableLabels()
        {
            AnnotationTableLabels = new Line();
            ((CustomPoint)AnnotationTableLabels ).Pointer.Visible = false;

            ((Series   )AnnotationTableLabels).Visible = false; 

            ((Series   )AnnotationTableLabels).Title = TextManager.Current["hfwfstp.AnnotationTableLabelsTitle"];
            ((Series)AnnotationTableLabels).Marks.Visible = false;
            ((Series)AnnotationTableLabels).Marks.Color = Color.White;
            ((Series)AnnotationTableLabels).Marks.Shadow.Visible = false;
            ((Series)AnnotationTableLabels).Marks.ArrowLength = 0;
            ((Series)AnnotationTableLabels).CustomVertAxis = LabelAxis;
            ((BaseLine)AnnotationTableLabels).LinePen.Color = Color.White;
            ((Series)AnnotationTableLabels).Color = Color.Transparent;
            ((Series)AnnotationTableLabels).Marks.Transparent = true;
            ((Series)AnnotationTableLabels).ShowInLegend = false;

            ((Series)AnnotationTableLabels).XValues.Order = ValueListOrder.None;
        }

        /// <summary>
        /// A visible axis with no ticks that covers 70 to 100 percent of the chart's vertical
        /// extent and holds a fixed 0..100 range.
        /// </summary>
        public void InitializeAnnotationTableLabelAxis()
        {
            LabelAxis = new Axis( TeeChart.Chart );
            TeeChart.Axes.Custom.Add( LabelAxis );

            LabelAxis.Horizontal = false;
            LabelAxis.Visible = true;
            LabelAxis.RelativePosition = 0;
            LabelAxis.StartPosition = 70;
            LabelAxis.EndPosition = 100;
            LabelAxis.AutomaticMaximum = false;
            LabelAxis.AutomaticMinimum = false;
            LabelAxis.Minimum = 0;
            LabelAxis.Maximum = 100;
            LabelAxis.Increment = ANNOTATION_TABLE_ROW_HEIGHT_STATION;
            ((ChartPen)LabelAxis.MinorTicks).Visible = false;
            ((ChartPen)LabelAxis.Ticks).Visible = false;
            LabelAxis.Grid.Centered = true;
            LabelAxis.Labels.Separation = 3;
            // The Text style makes the axis show the point labels of the series plotted on it, so
            // the header strings become axis labels.
            LabelAxis.Labels.Style = AxisLabelStyle.Text;
        }

        /// <summary>
        /// Fills the label axis with the standard row headers, in the same clear, pin, rows and pin
        /// order as the VELROTO version.
        /// </summary>
        public void AddLabelsToAnnotationTableAxis( Unit astationUnit, 
                                                    Unit aelevationUnit,
                                                    Unit adischargeUnit,
                                                    Unit aslopeUnit,
                                                    Unit ariseUnit,
                                                    double adummyXLocation )
        {
            AddLabelsToAnnotationTableAxisImpl( astationUnit, 
                                                aelevationUnit,
                                                adischargeUnit,
                                                aslopeUnit,
                                                ariseUnit,
                                                adummyXLocation );

            // now get us some points
            GeometryPoint[] points;
            string[] labels;
            GetLabelsForAnnotationTable( astationUnit,
                                         aelevationUnit,
                                         adischargeUnit,
                                         aslopeUnit,
                                         ariseUnit,
                                         adummyXLocation,
                                         out points,
                                         out labels );

            AddLabelsToAnnotationTableAxisImpl2( adummyXLocation, points, labels );
            
        }

        /// <summary>
        /// Creates the label series again when the chart holds no series under its title. It then
        /// clears the series and adds the top pin at y 100 with a single-space label, so the pin
        /// shows no text.
        /// </summary>
        private void AddLabelsToAnnotationTableAxisImpl( Unit astationUnit, 
                                                    Unit aelevationUnit,
                                                    Unit adischargeUnit,
                                                    Unit aslopeUnit,
                                                    Unit ariseUnit,
                                                    double adummyXLocation )
        {
            if ( TeeChart.Series.WithTitle(TextManager.Current[ "hfwfstp.AnnotationTableLabelsTitle" ]) == null ) 
            {
                InitializeAnnotationTableLabels();
            }

            ((Series)AnnotationTableLabels).Clear();

            ((Series)AnnotationTableLabels).Add( adummyXLocation, 100 );
            ((Series)AnnotationTableLabels).Labels.Add( " " );

        }

        /// <summary>
        /// Adds each row as a point with its matching label. points and labels must be the same
        /// length, because the loop indexes labels by the points count. A bottom pin at y 0 with a
        /// blank label closes the range.
        /// </summary>
        private void AddLabelsToAnnotationTableAxisImpl2( double adummyXLocation, GeometryPoint[] points, string[] labels )
        {
            for ( int irowEntry = 0; irowEntry < points.Length; irowEntry++ )
            {
                ((Series   )AnnotationTableLabels).Add( points[ irowEntry ].X, points[ irowEntry ].Y );
                ((Series   )AnnotationTableLabels).Labels.Add( labels[ irowEntry ] );
            }
            
            ((Series)AnnotationTableLabels).Add( adummyXLocation, 0 );
            ((Series)AnnotationTableLabels).Labels.Add( " " );
        }
        
        /// <summary>
        /// Nine row headers in fixed order from top to bottom, each matched to one of the row
        /// height constants. The link and node rows use the VELROTO ID label keys.
        /// </summary>
        private void GetVELROTOLabelsForAnnotationTable( Unit stationUnit, 
                                                  Unit elevationUnit, 
                                                  Unit dischargeUnit, 
                                                  Unit slopeUnit, 
                                                  Unit riseUnit, 
                                                  double dummyXLocation,
                                                  out GeometryPoint[] points,
                                                  out string[] labels )
        {
            // Both arrays always hold nine entries in row order, and index i of points matches
            // index i of labels.
            points = new GeometryPoint[ 9 ];
            labels = new string[ 9 ];

            points[ 0 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_LINK_LABEL );
            labels[ 0 ]  = TextManager.Current[ "hfwfstp.VELROTOAnnotationTableAxisLabelsLinkIDLabel" ];

            points[ 1 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_LENGTH );
            // The VELROTO length row fills its template with the elevation unit, while the
            // standard set uses the station unit.
            labels[ 1 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsLinkLengthElevationUnit",
                                                            elevationUnit.ToString() ];

            points[ 2 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_RISE );
            // Unit strings longer than 8 characters take the newline variant of the template. A
            // 10-character unit string takes the newline key; one of exactly 8 characters does
            // not.
            string riseAny = riseUnit.ToString();
            // Need more than 8 characters so add new line
            if ( riseAny.Length > 8 )
            {
                labels[ 2 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsLinkRiseMaterialNewLine",
                                                             riseAny ];
            }
            else
            {
                labels[ 2 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsLinkRiseMaterial",
                                                             riseAny ];
            }
;
            points[ 3 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_DISCHARGE );
            labels[ 3 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsFlowDischargeUnit",
                                                            dischargeUnit.ToString() ];
            
            points[ 4 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_SLOPE );
            labels[ 4 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsSlopeSlopeUnit",
                                                            slopeUnit.ToString() ];
            
            points[ 5 ] = new GeometryPoint(dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_NODE_LABEL);
            labels[5] = TextManager.Current["hfwfstp.VELROTOAnnotationTableAxisLabelsNodeIDLabel"];

            points[ 6 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_GROUND_ELEVATION );
            labels[ 6 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsGroundElevationElevationUnit",
                                                            elevationUnit.ToString() ];

            points[ 7 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_INVERT_ELEVATION );
            labels[ 7 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsInvertElevationElevationUnit",
                                                            elevationUnit.ToString() ];
            
            points[ 8 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_STATION );
            labels[ 8 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsStationStationUnit",
                                                            stationUnit.ToString() ];
        }

        /// <summary>
        /// Builds the standard nine headers at the same heights as the VELROTO set. The link and
        /// node ID rows both use the generic ID label key.
        /// </summary>
        private void GetLabelsForAnnotationTable( Unit stationUnit, 
                                                  Unit elevationUnit, 
                                                  Unit dischargeUnit, 
                                                  Unit slopeUnit, 
                                                  Unit riseUnit, 
                                                  double dummyXLocation,
                                                  out GeometryPoint[] points,
                                                  out string[] labels )
        {
            points = new GeometryPoint[ 9 ];
            labels = new string[ 9 ];

            points[ 0 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_LINK_LABEL );
            labels[ 0 ]  = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsIDLabel" ];

            points[ 1 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_LENGTH );
            // The length row here takes the station unit.
            labels[ 1 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsLinkLengthElevationUnit",
				                                            stationUnit.ToString() ];
				
            points[ 2 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_RISE );
            string riseAny = riseUnit.ToString();
            // Need more than 8 characters so add new line
            if ( riseAny.Length > 8 )
            {
                labels[ 2 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsLinkRiseMaterialNewLine",
                                                             riseAny ];
            }
            else
            {
                labels[ 2 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsLinkRiseMaterial",
                                                             riseAny ];
            }
;
            points[ 3 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_DISCHARGE );
            labels[ 3 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsFlowDischargeUnit",
				                                            dischargeUnit.ToString() ];
			
            points[ 4 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_SLOPE );
            labels[ 4 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsSlopeSlopeUnit",
				                                            slopeUnit.ToString() ];
				
            points[ 5 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_NODE_LABEL );
            // Same key as row 0, so the link and node ID rows show the same text.
            labels[ 5 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsIDLabel" ];
				
            points[ 6 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_GROUND_ELEVATION );
            labels[ 6 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsGroundElevationElevationUnit",
				                                            elevationUnit.ToString() ];

            points[ 7 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_INVERT_ELEVATION );
            labels[ 7 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsInvertElevationElevationUnit",
				                                            elevationUnit.ToString() ];
				
            points[ 8 ] = new GeometryPoint( dummyXLocation, ANNOTATION_TABLE_ROW_HEIGHT_STATION );
            labels[ 8 ] = TextManager.Current[ "hfwfstp.AnnotationTableAxisLabelsStationStationUnit",
				                                            stationUnit.ToString() ];
        }


        /// <summary>
        /// The stream must be an IStorageXmlReadStream, or the cast throws InvalidCastException.
        /// Attributes are read in the same order that WriteElement writes them.
        /// </summary>
        public void ReadElement(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream isxrs = (IStorageXmlReadStream)astream;

            ReadLabel(isxrs);
            ReadProfileElementData(isxrs);
            ReadSettings(isxrs);
            ReadAxisSettings(isxrs);
            ReadOtherSettings(isxrs);
            // Versions before 2 have no waypoint attributes, so m_profileWaypoints keeps whatever
            // it held before.
            if (aiVersion >= 2)
            {
                ReadProfileWaypoints(isxrs);
            }
        }

        /// <summary>
        /// Always writes the waypoint block, including a count of 0 when there are no waypoints,
        /// and the stream must be an IStorageXmlWriteStream.
        /// </summary>
        public void WriteElement(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream isxws = (IStorageXmlWriteStream)astream;

            WriteLabel(isxws);
            WriteProfileElementData(isxws);
            WriteSettings(isxws);
            WriteAxisSettings(isxws);
            WriteOtherSettings(isxws);
            WriteProfileWaypoints(isxws);
                                                   
        }

        /// <summary>
        /// Rewinds, reads the whole stream and maps each byte to the char with the same code. For
        /// example, byte 65 becomes 'A' and byte 200 becomes U+00C8, so each byte becomes exactly
        /// one character.
        /// </summary>
        public void WriteSettings(IStorageXmlWriteStream aisxws)
        {
            SettingsStream.Position = 0;
            // The buffer length comes from the stream length, so the read below copies every byte
            // of the settings.
            byte[] data = new byte[SettingsStream.Length];
            SettingsStream.Read(data, 0, (int)SettingsStream.Length);
            StringBuilder strBuilder = new StringBuilder(data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                strBuilder.Append(Convert.ToChar(data[i]));
            }
            aisxws.WriteAttribute("Settings", strBuilder.ToString());
        }

        /// <summary>
        /// Writes the count, then one attribute per ID. For three waypoints that gives
        /// ProfileWaypointIDs_Count = 3 and ProfileWaypointID_0 through ProfileWaypointID_2.
        /// </summary>
        public void WriteProfileWaypoints(IStorageXmlWriteStream aisxws)
        {
            int size = (m_profileWaypoints == null ? 0 : m_profileWaypoints.Count);
            aisxws.WriteAttribute("ProfileWaypointIDs_Count", size);
            for (int i = 0; i < size; i++)
            {
                // The invariant culture keeps the index digits in attribute names the same under
                // every locale.
                aisxws.WriteAttribute("ProfileWaypointID_" + i.ToString(CultureInfo.InvariantCulture), m_profileWaypoints[i]);
            }
        }

        /// <summary>
        /// Reverses WriteSettings by writing one byte per character, starting at position 0, and
        /// leaves the position at the end of the written data.
        /// </summary>
        public void ReadSettings(IStorageXmlReadStream aisxws)
        {
            string data = aisxws.ReadStringAttribute("Settings");
            SettingsStream.Position = 0;
            for (int i = 0; i < data.Length; i++)
            {
                // Convert.ToByte throws OverflowException for any character above U+00FF, so the
                // attribute must hold only characters that WriteSettings could produce.
                SettingsStream.WriteByte(Convert.ToByte(data[i]));
            }
        }

        public void ReadLabel(IStorageXmlReadStream aisxws)
        {
            Label = aisxws.ReadStringAttribute("Label");
        }

        /// <summary>
        /// Each value falls back to its DEFAULT_ constant when its attribute is missing.
        /// </summary>
        public void ReadAxisSettings(IStorageXmlReadStream aisxws)
        {
            HorizontalAxisScaleUS = aisxws.ReadDoubleAttribute("HorizontalAxisScaleUS", DEFAULT_HORIZONTAL_AXIS_SCALE_US);
            HorizontalAxisScaleSI = aisxws.ReadDoubleAttribute("HorizontalAxisScaleSI", DEFAULT_HORIZONTAL_AXIS_SCALE_SI);
            ProfileDirection      = aisxws.ReadIntAttribute   ("ProfileDirection",      DEFAULT_PROFILE_DIRECTION        );
            VerticalAxisScaleUS   = aisxws.ReadDoubleAttribute("VerticalAxisScaleUS",   DEFAULT_VERTICAL_AXIS_SCALE_US   );
            VerticalAxisScaleSI   = aisxws.ReadDoubleAttribute("VerticalAxisScaleSI",   DEFAULT_VERTICAL_AXIS_SCALE_SI   );
        }

        public void ReadOtherSettings(IStorageXmlReadStream aisxws)
        {
            // RENDATIA and EGL default to on; legend and attribute table and labels default to off.
            // This matches the field initialisers.
            RENDATIAOn                   = aisxws.ReadBooleanAttribute("RENDATIAOn",                  true);
            EGLOn                   = aisxws.ReadBooleanAttribute("EGLOn",                  true);
            LegendOn                = aisxws.ReadBooleanAttribute("LegendOn",               false);
            AttributeTableOn        = aisxws.ReadBooleanAttribute("AttributeTableOn",       false);
            AttributeLabelsOn       = aisxws.ReadBooleanAttribute("AttributeLabelsOn",      false);
        }

        /// <summary>
        /// A missing count reads as 0, which leaves an empty collection. The per-ID reads pass no
        /// default, so every index below the count must be present.
        /// </summary>
        public void ReadProfileWaypoints(IStorageXmlReadStream aisxws)
        {
            int size = aisxws.ReadIntAttribute("ProfileWaypointIDs_Count", 0);
            m_profileWaypoints = new HmIDCollection(size);
            for (int i = 0; i < size; i++)
            {
                int profileWaypointID = aisxws.ReadIntAttribute("ProfileWaypointID_" + i.ToString(CultureInfo.InvariantCulture));
                m_profileWaypoints.Add(profileWaypointID);
            }
        }

        /// <summary>
        /// Sizes the new collection by the total ID count, then appends the Ids of each item in
        /// enumeration order. An element that is not a SelectionSetItem makes the as-cast yield
        /// null, and reading Ids then throws.
        /// </summary>
        public void ResetProfileWaypoints(SelectionSetItemCollection newWaypointsCollection)
        {
            IEnumerator enumerator = newWaypointsCollection.GetEnumerator();
            m_profileWaypoints = new HmIDCollection(newWaypointsCollection.CountIds());
            while (enumerator.MoveNext())
            {
                m_profileWaypoints.AddRange( (enumerator.Current as SelectionSetItem).Ids );
            }
        }

        /// <summary>
        /// Stores the given collection itself rather than a copy, so later changes by the caller
        /// show through here. Passing null makes the ProfileWaypoints getter start an empty
        /// collection.
        /// </summary>
        public void ResetProfileWaypoints( HmIDCollection newWaypointsCollection )
        {
            m_profileWaypoints = newWaypointsCollection;
        }

        /// <summary>
        /// Attribute names must match those in ReadAxisSettings for a round trip.
        /// </summary>
        public void WriteAxisSettings(IStorageXmlWriteStream aisxws)
        {
            aisxws.WriteAttribute("HorizontalAxisScaleUS", HorizontalAxisScaleUS) ;
            aisxws.WriteAttribute("HorizontalAxisScaleSI", HorizontalAxisScaleSI) ;
            aisxws.WriteAttribute("ProfileDirection",      ProfileDirection     ) ;
            aisxws.WriteAttribute("VerticalAxisScaleUS",   VerticalAxisScaleUS  ) ;
            aisxws.WriteAttribute("VerticalAxisScaleSI",   VerticalAxisScaleSI  ) ;
        }

        public void WriteOtherSettings(IStorageXmlWriteStream aisxws)
        {
            aisxws.WriteAttribute("RENDATIAOn",                  RENDATIAOn                  );
            aisxws.WriteAttribute("EGLOn",                  EGLOn                  );
            aisxws.WriteAttribute("LegendOn",               LegendOn               );
            aisxws.WriteAttribute("AttributeTableOn",       AttributeTableOn       );
            aisxws.WriteAttribute("AttributeLabelsOn",      AttributeLabelsOn      );

        }

        public void ReadProfileElementData(IStorageXmlReadStream aisxws)
        {
            // Read with no default, unlike the axis settings.
            this.ProfileElementID = aisxws.ReadIntAttribute("ProfileElementID");
        }

        public void WriteProfileElementData(IStorageXmlWriteStream aisxws)
        {
            aisxws.WriteAttribute("ProfileElementID", ProfileElementID);
        }

        public void WriteLabel(IStorageXmlWriteStream aisxws)
        {
            aisxws.WriteAttribute("Label", Label);
        }

        /// <summary>
        /// Lazily built. Building it also replaces GroundDashedLine, because InitializeGroundArea
        /// rebuilds both.
        /// </summary>
        public global::Steema.TeeChart.Styles.Area GroundLine
        {
            get 
            {
                if ( m_groundLine == null)
                {
                    InitializeGroundArea();
                }

                return m_groundLine; 
            }
            set { m_groundLine = value; }
        }

        /// <summary>
        /// When null, this calls InitializeGroundArea, which builds the dashed line and also
        /// replaces GroundLine.
        /// </summary>
        public global::Steema.TeeChart.Styles.Line GroundDashedLine
        {
            get 
            { 
                if ( m_groundDashedLine == null) 
                {
                    InitializeGroundArea();
                }

                return m_groundDashedLine; 
            }
            set { m_groundDashedLine = value; }
        }

        /// <summary>
        /// When null, this rebuilds both structure areas, so StructureBottomLine is replaced too.
        /// </summary>
        public global::Steema.TeeChart.Styles.Area StructureTopLine
        {
            get 
            {
                if ( m_structureTopLine == null)
                {
                    InitializeStructureAreas();
                }

                return m_structureTopLine; 
            }
            set { m_structureTopLine = value; }
        }

        /// <summary>
        /// When null, this rebuilds both structure areas, so StructureTopLine is replaced too.
        /// </summary>
        public global::Steema.TeeChart.Styles.Area StructureBottomLine
        {
            get 
            {
                if ( m_structureBottomLine == null)
                {
                    InitializeStructureAreas();
                }

                return m_structureBottomLine;
            }
            set { m_structureBottomLine = value; }
        }

        public global::Steema.TeeChart.Styles.Line TapLine
        {
            get 
            {
                if ( m_tapLine == null)
                {
                    InitializeTapLine();
                }

                return m_tapLine; 
            }
            set { m_tapLine = value; }
        }

        public global::Steema.TeeChart.Styles.Line TapDropLine
        {
            get 
            {
                if ( m_tapDropLine == null)
                {
                    InitializeTapDropLine();
                }

                return m_tapDropLine; 
            }
            set { m_tapDropLine = value; }
        }

        /// <summary>
        /// No lazy creation: this stays null until InitializeAnnotationLine runs through
        /// InitializeSettings or RefreshSettings.
        /// </summary>
        public global::Steema.TeeChart.Styles.Line Annotation
        {
            get { return m_annotationLine; }
            set { m_annotationLine = value; }
        }

        /// <summary>
        /// Null until InitializeAnnotationTableLine runs from one of the lazy annotation-table
        /// methods.
        /// </summary>
        public global::Steema.TeeChart.Styles.Line AnnotationTable
        {
            get { return m_annotationTable; }
            set { m_annotationTable = value; }
        }

        /// <summary>
        /// Private, and set only by InitializeSettings and RefreshSettings.
        /// </summary>
        private global::Steema.TeeChart.TChart TeeChart
        {
            get { return m_teeChart; }
            set { m_teeChart = value; }
        }

        public Hashtable RendatiaLines
        {
            get { return m_RendatiaLines; }
        }

        public Hashtable DischargeTable
        {
            get { return m_DischargeTable; }
        }

        public Color StructureColor
        {
            get { return m_StructureColor; }
            set { m_StructureColor = value; }
        }

        public Color RendatiaColor
        {
            get { return m_RendatiaColor; }
            set { m_RendatiaColor = value; }
        }

        public Color EglColor
        {
            get { return m_EglColor; }
            set { m_EglColor = value; }
        }

        public Color MaxRendatiaColor
        {
            get { return m_MaxRendatiaColor; }
            set { m_MaxRendatiaColor = value; }
        }

        public Color GroundColor
        {
            get { return m_GroundColor; }
            set { m_GroundColor = value; }
        }

        public int StructureLineWidth
        {
            get { return m_structureLineWidth; }
            set { m_structureLineWidth = value; }
        }

        public int GroundLineWidth
        {
            get { return m_groundLineWidth; }
            set { m_groundLineWidth = value; }
        }

        /// <summary>
        /// Reads and writes the m_rendatiaLineWidth backing field.
        /// </summary>
        public int HglineWidth
        {
            get { return m_rendatiaLineWidth; }
            set { m_rendatiaLineWidth = value; }
        }
        
        public int MaxRendatiaLineWidth
        {
            get { return m_maxhglLineWidth; }
            set { m_maxhglLineWidth = value; }
        }

        public double HorizontalAxisScaleUS
        {
            get
            {
                return m_doubleHorizontalAxisScaleUS;
            }
            set
            {
                m_doubleHorizontalAxisScaleUS = value;
            }
        }

        public double HorizontalAxisScaleSI
        {
            get
            {
                return m_doubleHorizontalAxisScaleSI;
            }
            set
            {
                m_doubleHorizontalAxisScaleSI = value;
            }
        }

        public int ProfileDirection
        {
            get
            {
                return m_intProfileDirection;
            }
            set
            {
                m_intProfileDirection = value;
            }
        }

        public double VerticalAxisScaleUS
        {
            get
            {
                return m_doubleVerticalAxisScaleUS;
            }
            set
            {
                m_doubleVerticalAxisScaleUS = value;
            }
        }

        public double VerticalAxisScaleSI
        {
            get
            {
                return m_doubleVerticalAxisScaleSI;
            }
            set
            {
                m_doubleVerticalAxisScaleSI = value;
            }
        }

        /// <summary>
        /// Picks the US or SI horizontal scale by the presentation unit system and converts it as
        /// shown in ConvertScaleValueToFeet.
        /// </summary>
        public double GetHorizontalAxisScaleInFeet( NumericPresentationManager npm )
        {
            return ConvertScaleValueToFeet( npm, HorizontalAxisScaleUS, HorizontalAxisScaleSI );
        }

        public double GetVerticalAxisScaleInFeet( NumericPresentationManager npm )
        {
            return ConvertScaleValueToFeet( npm, VerticalAxisScaleUS, VerticalAxisScaleSI );
        }

        /// <summary>
        /// Uses valUS for US customary units and valSI otherwise, and returns only the converted
        /// value.
        /// </summary>
        private double ConvertScaleValueToFeet( NumericPresentationManager npm, double valUS, double valSI )
        {
            double returnValue = 0;
            if ( IsUnitSystemUS(npm) )
            {
                // Treats the US value as inches, so 480 becomes 480 / 12 = 40 feet.
                returnValue = Unit.Feet.ConvertFrom( valUS, Unit.Inches );
            }
            else
            {
                // With the standard factors (30.48 cm per foot, 2.54 cm per inch) this works out
                // to valSI / 12. The SI default of 500 gives 500 / 30.48 / 0.3937, which is about
                // 41.67.
                returnValue = Unit.Feet.ConvertFrom( valSI, Unit.Centimeters ) / Unit.Inches.ConvertFrom( 1, Unit.Centimeters );
            }

            return returnValue;
        }

        public bool RENDATIAOn
        {
            get { return m_boolRENDATIAOn; }
            set { m_boolRENDATIAOn = value; }
        }

        public bool EGLOn
        {
            get { return m_boolEGLOn; }
            set { m_boolEGLOn = value; }
        }

        public bool LegendOn 
        {
            get { return m_boolLegendOn; }
            set { m_boolLegendOn = value; }
        }

        public bool AttributeTableOn
        {
            get { return m_boolAttributeTableOn; }
            set { m_boolAttributeTableOn = value; }
        }

        public bool AttributeLabelsOn
        {
            get { return m_boolAttributeLabelsOn; }
            set { m_boolAttributeLabelsOn = value; }
        }

        /// <summary>
        /// Never returns null; it creates an empty collection on first access when none was read or
        /// reset.
        /// </summary>
        public HmIDCollection ProfileWaypoints
        {
            get 
            {
                if ( m_profileWaypoints == null )
                {
                    m_profileWaypoints = new HmIDCollection();
                }

                return m_profileWaypoints; 
            }
        }

        /// <summary>
        /// Replaced on each InitializeTeeChart call, so hold no reference to an older axis after a
        /// refresh.
        /// </summary>
        public Axis CustomVerticalAxis { get { return m_CustomVerticalAxis; } set { m_CustomVerticalAxis = value; } }

        public Axis LabelAxis { get { return m_LabelAxis; } set { m_LabelAxis = value; } }

        /// <summary>
        /// Built by InitializeAnnotationTableLabels and filled by the header methods; it needs
        /// LabelAxis set before it is built.
        /// </summary>
        public global::Steema.TeeChart.Styles.Line AnnotationTableLabels { get { return m_AnnotationTableLabels; } set { m_AnnotationTableLabels = value; } }
    }
}
