/*
 * Turns a list of layout rows into a header or footer table inside an XtraReport band, filling
 * each cell with text, a picture or a page counter. Subclasses supply the band name and vertical
 * anchor. The calls must come in order: BuildControlsImpl stores the project, page size and title
 * and prepares the dynamic variables, then LayoutControlsImpl builds the table in the named band.
 * AdjustControls records a new page width and clears both adjusted flags. The BeforePrint handlers
 * then resize the table and the page counter cells once per cycle. Dispose detaches every handler
 * it attached.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public abstract class XtraReportHeaderFooterSectionBase : ReportSectionDefinitionBase
    {
        #region Fields (12) 

        /// <summary>
        /// Set by BuildControlsImpl; LayoutControlsImpl refuses to run until it is true.
        /// </summary>
        private bool m_boolControlsBuilt;
        /// <summary>
        /// True when each row has left, center and right cells; false when a header uses one
        /// centered cell per row.
        /// </summary>
        private bool m_boolUseLeftandRightColumns = true;
        private Syrofen.Framework.Application.IProject m_project;
        private MeasureStringDelegate m_measureStringDelegate;
        private float m_effectivePageWidth;
        private float m_effectivePageHeight;
        private string m_stringReportTitle;
        private DevExpress.XtraReports.UI.XtraReport m_xtraReport;
        private DevExpress.XtraReports.UI.XRTable m_headerFooterTable;
        /// <summary>
        /// Holds every cell given a Cell_BeforePrint handler, so that Dispose can detach each one.
        /// </summary>
        private IList m_cellsWithEvents;
        /// <summary>
        /// Cleared by AdjustControls and set by HeaderFooterTable_BeforePrint, so the table width
        /// is reset only once per page-width change.
        /// </summary>
        private bool m_boolWidthAdjusted;
        /// <summary>
        /// Cleared by AdjustControls and set by Cell_BeforePrint, so only the first page-counter
        /// cell printed after a reset is resized.
        /// </summary>
        private bool m_boolHeightAdjusted;

        #endregion Fields 

        #region Constructors (1) 

        public XtraReportHeaderFooterSectionBase(Syrofen.Framework.Manager.ReportHeaderFooterTableElementManager textLayoutTableManager, Font font, IApplicationModel aapplicationModel)
            : base(textLayoutTableManager, font, aapplicationModel)
        {
        }

        #endregion Constructors 

        #region Properties (10) 

        protected bool UseLeftandRightColumns
        {
            get
            {
                return m_boolUseLeftandRightColumns;
            }
            set
            {
                m_boolUseLeftandRightColumns = value;
            }
        }

        protected bool ControlsBuilt
        {
            get
            {
                return m_boolControlsBuilt;
            }
            set
            {
                m_boolControlsBuilt = value;
            }
        }

        protected IProject Project
        {
            get
            {
                return m_project;
            }
            set
            {
                m_project = value;
            }
        }

        protected MeasureStringDelegate MeasureStringDelegate
        {
            get
            {
                return m_measureStringDelegate;
            }
            set
            {
                m_measureStringDelegate = value;
            }
        }

        protected float EffectivePageWidth
        {
            get
            {
                return m_effectivePageWidth;
            }
            set
            {
                m_effectivePageWidth = value;
            }
        }

        protected float EffectivePageHeight
        {
            get
            {
                return m_effectivePageHeight;
            }
            set
            {
                m_effectivePageHeight = value;
            }
        }

        protected string ReportTitle
        {
            get
            {
                return m_stringReportTitle;
            }
            set
            {
                m_stringReportTitle = value;
            }
        }

        protected DevExpress.XtraReports.UI.XtraReport XtraReport
        {
            get
            {
                return m_xtraReport;
            }
            set
            {
                m_xtraReport = value;
            }
        }

        protected DevExpress.XtraReports.UI.XRTable HeaderFooterTable
        {
            get
            {
                return m_headerFooterTable;
            }
            set
            {
                m_headerFooterTable = value;
            }
        }

        protected IList CellsWithEvents
        {
            get
            {
                // Created on first use, so Dispose and SetupPageInfo never see null.
                if (m_cellsWithEvents == null)
                {
                    m_cellsWithEvents = new ArrayList();
                }

                return m_cellsWithEvents;
            }
        }

        protected bool WidthAdjusted
	    {
		    get
            {
                return m_boolWidthAdjusted;
            }
		    set
            {
                m_boolWidthAdjusted = value;
            }
	    }

        protected bool HeightAdjusted
        {
            get
            {
                return m_boolHeightAdjusted;
            }
            set
            {
                m_boolHeightAdjusted = value;
            }
        }

        #endregion Properties 

        #region Methods (19) 

        /// <summary>
        /// Stores the new width and clears both adjusted flags, so the next BeforePrint events
        /// apply the new size again.
        /// </summary>
        public override void AdjustControls(float pageWidth)
        {
            EffectivePageWidth = pageWidth;

            WidthAdjusted = false;
            HeightAdjusted = false;
        }

        public override void Dispose()
        {
            // Detaches the same handler instances LayoutControlsImpl and SetupPageInfo attached;
            // the list is cleared afterwards so a second call finds no cells.
            HeaderFooterTable.BeforePrint -= new PrintEventHandler(HeaderFooterTable_BeforePrint);

            for (int i = 0; i < CellsWithEvents.Count; i++)
            {
                XRTableCell cell = (XRTableCell)CellsWithEvents[i];
                cell.BeforePrint -= new PrintEventHandler(Cell_BeforePrint);
            }

            CellsWithEvents.Clear();
        }

        protected override void BuildControlsImpl(params object[] arguments)
        {
            // The arguments come by position in this order: project, page width, page height,
            // title. Index 1 and 2 must be boxed floats or the casts throw.
            if (arguments.Length != 4)
            {
                throw new ArgumentOutOfRangeException("Must have 4 arguments");
            }

            Project = (IProject)arguments[0];
            EffectivePageWidth = (float)arguments[1];
            EffectivePageHeight = (float)arguments[2];
            ReportTitle = (string)arguments[3];

            // Fills the dynamic variable map used later by TranslateDynamicVariable when standard
            // cells are populated.
            InitializeDynamicVariables(Project, ApplicationModel.Description, ReportTitle);

            //cannot create the table here because we do not know the size of the page yet
            //incorrect sizes would be used, so save off the values and create the table in
            //the Layout function
            ControlsBuilt = true;
        }

        protected override void LayoutControlsImpl(params object[] arguments)
        {
            // Building only saves values; the table is created here, because the band and the
            // final page width come from the report passed in.
            if (!ControlsBuilt)
            {
                throw new ApplicationException("Controls not yet built.  You must build the controls before laying them out.");
            }

            if (arguments.Length != 1)
            {
                throw new ArgumentOutOfRangeException("Must have 1 argument - XtraReport");
            }

            XtraReport = (XtraReport)arguments[0];

            Band band = XtraReport.Bands[BandName];
            // The band may split across pages, and a page break follows it.
            band.KeepTogether = false;
            band.PageBreak = PageBreak.AfterBand;

            UseLeftandRightColumns = true;
            if(BandName == "Footer")
            {
                // A footer always gets three columns, one row per layout element. Width is rounded
                // up, so a width of 749.2 gives a 750-wide table.
                HeaderFooterTable = XRTable.CreateTable(new Rectangle(0, StartTopLocation, Convert.ToInt32(Math.Ceiling(Convert.ToDouble(EffectivePageWidth))), XtraReport.Bands[BandName].Height), LayoutTableManager.Count, 3);
            }
            else
            {
                HeaderFooterTable = XRTable.CreateTable(new Rectangle(0, StartTopLocation, Convert.ToInt32(Math.Ceiling(Convert.ToDouble(EffectivePageWidth))), XtraReport.Bands[BandName].Height), LayoutTableManager.Count, LayoutTableManager.UseSingleHeaderColumn ? 1 : 3);

                // The left and right columns are filled only when the header has three columns.
                UseLeftandRightColumns = !LayoutTableManager.UseSingleHeaderColumn;
            }

            HeaderFooterTable.AnchorVertical = DockStyle;
            HeaderFooterTable.Font = Font;
            // Removing the handler before adding it keeps a repeated layout from attaching it
            // twice.
            HeaderFooterTable.BeforePrint -= new PrintEventHandler(HeaderFooterTable_BeforePrint);
            HeaderFooterTable.BeforePrint += new PrintEventHandler(HeaderFooterTable_BeforePrint);

            for (int i = 0; i < LayoutTableManager.Count; i++)
            {
                ReportHeaderFooterTableElement element = (ReportHeaderFooterTableElement)LayoutTableManager.ElementAt(i);
                XRTableRow row = HeaderFooterTable.Rows[i];

                if (UseLeftandRightColumns)
                {
                    // The first row aligns to the bottom, the last row to the top and rows between
                    // to the middle. With one row, only the first-row branch runs, so the text
                    // sits at the bottom.
                    if (i == 0)
                    {
                        //top row
                        PopulateCell(row.Cells[0], element, TextAlignment.BottomLeft, ReportTextAlignment.Left, i);
                        PopulateCell(row.Cells[1], element, TextAlignment.BottomCenter, ReportTextAlignment.Center, i);
                        PopulateCell(row.Cells[2], element, TextAlignment.BottomRight, ReportTextAlignment.Right, i);
                    }
                    else if (i == LayoutTableManager.Count - 1)
                    {
                        //bottom
                        PopulateCell(row.Cells[0], element, TextAlignment.TopLeft, ReportTextAlignment.Left, i);
                        PopulateCell(row.Cells[1], element, TextAlignment.TopCenter, ReportTextAlignment.Center, i);
                        PopulateCell(row.Cells[2], element, TextAlignment.TopRight, ReportTextAlignment.Right, i);
                    }
                    else
                    {
                        //middle rows
                        PopulateCell(row.Cells[0], element, TextAlignment.MiddleLeft, ReportTextAlignment.Left, i);
                        PopulateCell(row.Cells[1], element, TextAlignment.MiddleCenter, ReportTextAlignment.Center, i);
                        PopulateCell(row.Cells[2], element, TextAlignment.MiddleRight, ReportTextAlignment.Right, i);
                    }
                }
                else
                {
                    //center
                    PopulateCell(row.Cells[0], element, TextAlignment.MiddleCenter, ReportTextAlignment.Center, i);
                }
            }

            // The band takes the table's height so the band neither clips the table nor leaves
            // empty space below it.
            band.Height = HeaderFooterTable.Height;
            band.Controls.Add(HeaderFooterTable);
        }

        /// <summary>
        /// Resets the cell, then lets GetHeaderFooterType pick its kind from the element and
        /// column. It returns true when the cell receives content and false for None or any unknown
        /// kind. Image and Standard cells take their text from ActiveAlignmentValue. Pagination
        /// cells get a page counter instead.
        /// </summary>
        protected bool PopulateCell(XRTableCell cell, ReportHeaderFooterTableElement element, TextAlignment alignment, ReportTextAlignment reportAlignment, int row)
        {
            SetStandardCellSettings(cell, row, alignment);

            HeaderFooterType type = GetHeaderFooterType(element, reportAlignment);
            switch (type)
            {
                case HeaderFooterType.None:
                    return false;
                case HeaderFooterType.Image:
                    cell.Text = ActiveAlignmentValue;
                    SetupImageControl(cell, alignment, reportAlignment, element, row);
                    return true;
                case HeaderFooterType.Pagination:
                    SetupPageInfo(cell, alignment, element);
                    return true;
                case HeaderFooterType.Standard:
                    cell.Text = ActiveAlignmentValue;
                    TranslateDynamicVariable(cell);
                    return true;
                default:
                    return false;
            }
        }

        protected void SetupPageInfo(XRTableCell cell, TextAlignment alignment, ReportHeaderFooterTableElement element)
        {
            // Sized to the cell and placed at its corner; Cell_BeforePrint later stretches it 3
            // units taller than the cell.
            XRPageInfo pageInfo = new XRPageInfo();
            pageInfo.CanGrow = true;
            pageInfo.CanShrink = true;
            pageInfo.WordWrap = true;
            pageInfo.Location = new Point(0, 0);
            pageInfo.Size = cell.Size;
            pageInfo.Format = "Page {0} of {1}";
            pageInfo.Visible = true;
            pageInfo.AnchorVertical = VerticalAnchorStyles.None;
            pageInfo.TextAlignment = alignment;
            cell.CanGrow = true;
            cell.CanShrink = true;
            // Removing first keeps the handler from being attached twice; the cell is recorded so
            // Dispose can detach it.
            cell.BeforePrint -= new PrintEventHandler(Cell_BeforePrint);
            cell.BeforePrint += new PrintEventHandler(Cell_BeforePrint);
            CellsWithEvents.Add(cell);
            pageInfo.Parent = cell;
            pageInfo.Font = Font;
            cell.Font = Font;
            cell.Controls.Add(pageInfo);
        }

        protected void SetupImageControl(XRTableCell cell, TextAlignment alignment, ReportTextAlignment reportAlignment, ReportHeaderFooterTableElement element, int row)
        {
            // The cell text holds the image reference at this point. ExtractImagePath turns it
            // into a file name for the file proxy.
            string filename = ExtractImagePath(cell.Text);
            IFileProxy proxy = FileProxyFactory.CreateAndDeserialize(filename, true, true);
            if (proxy != null && File.Exists(proxy.LocalFileName))
            {
                XRPictureBox label = new XRPictureBox();
                label.Image = Image.FromFile(proxy.LocalFileName);
                label.Sizing = ImageSizeMode.ZoomImage;
                label.CanGrow = true;
                label.CanShrink = true;
                // Names read like "Header_Picture_2" for the picture in row 2.
                label.Name = BandName + "_Picture_" + row.ToString(CultureInfo.InvariantCulture);
                label.Size = cell.Size;
                label.Location = new Point(0, 0);
                label.Parent = cell;
                label.Sizing = ImageSizeMode.AutoSize;
                cell.Controls.Add(label);
            }
            else
            {
                // Without a resolved local file, the text is cleared so the image reference does
                // not print.
                cell.Text = string.Empty;
            }
        }

        protected void SetStandardCellSettings(XRTableCell cell, int row, TextAlignment alignment)
        {
            // Also clears the text, so each kind of content starts from an empty cell.
            cell.TextAlignment = alignment;
            cell.CanGrow = true;
            cell.CanShrink = true;
            cell.Multiline = true;
            // Names depend on column and row, e.g. "Footer_RightAlign_1". Any other alignment
            // leaves the name unchanged.
            switch (alignment)
            {
                case TextAlignment.BottomLeft:
                case TextAlignment.MiddleLeft:
                case TextAlignment.TopLeft:
                    cell.Name = BandName + "_LeftAlign_" + row.ToString(CultureInfo.InvariantCulture);
                    break;
                case TextAlignment.BottomCenter:
                case TextAlignment.MiddleCenter:
                case TextAlignment.TopCenter:
                    cell.Name = BandName + "_CenterAlign_" + row.ToString(CultureInfo.InvariantCulture);
                    break;
                case TextAlignment.BottomRight:
                case TextAlignment.MiddleRight:
                case TextAlignment.TopRight:
                    cell.Name = BandName + "_RightAlign_" + row.ToString(CultureInfo.InvariantCulture);
                    break;
            }
            cell.WordWrap = true;
            cell.Visible = true;
            cell.KeepTogether = true;
            cell.Text = string.Empty;
            cell.Font = Font;
        }

        protected override void TranslateDynamicVariable(object acontrol)
        {
            XRControl control = (XRControl)acontrol;

            string stringSearchString = control.Text;

            // Finds tokens written as %(Name). The inner word is looked up in DynamicVariablesMap.
            // For example "%(Title) - %(User)", where only Title is in the map as "Plan", becomes
            // "Plan - %(User)".
            MatchCollection matches = Regex.Matches(stringSearchString, @"%\(\w+\)");

            for (int i = 0; i < matches.Count; i++)
            {
                string token = Regex.Match(matches[i].Value, @"\w+").Value;

                if (DynamicVariablesMap.Contains(token))
                {
                    // Replaces every occurrence of the token at once, so a repeated token is
                    // already gone on its later iterations.
                    control.Text = Regex.Replace(control.Text, String.Format(@"%\({0}\)", token), (string)DynamicVariablesMap[token]);
                }
            }
        }

        protected void HeaderFooterTable_BeforePrint(object sender, PrintEventArgs e)
        {
            // Runs once per AdjustControls cycle; later BeforePrint calls do nothing until the
            // flag is cleared again.
            if (!WidthAdjusted)
            {
                //report is not set up to possess multi logging threads, so we have to control
                //when we time our events and when we do not
                XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);

                //reset the width
                HeaderFooterTable.StylePriority.UseFont = false;
                // Convert.ToInt32 rounds to the nearest integer; a width of 750.6 becomes 751,
                // then 750 after subtracting one.
                HeaderFooterTable.Width = Convert.ToInt32(EffectivePageWidth) - 1;
                WidthAdjusted = true;

                XtraReportLibrary.Log(LogType.BeforePrint, "XtraReportHeaderFooterSectionBase.HeaderFooterTable_BeforePrint");

                XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
            }
        }

        protected void Cell_BeforePrint(object sender, PrintEventArgs e)
        {
            // Only cells set up by SetupPageInfo have this handler, and their first child is the
            // page counter. That child takes the cell's width and its height plus 3.
            if (!HeightAdjusted)
            {
                XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);

                (sender as XRControl).Controls[0].Size = new Size((sender as XRControl).Size.Width, (sender as XRControl).Size.Height + 3);

                XtraReportLibrary.Log(LogType.BeforePrint, "XtraReportHeaderFooterSectionBase.Cell_BeforePrint");

                XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);

                HeightAdjusted = true;
            }
        }

        /// <summary>
        /// The table's top offset inside the band; zero unless a subclass overrides it.
        /// </summary>
        protected virtual int StartTopLocation
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Selects the band in XtraReport.Bands and starts every cell and picture name. "Footer"
        /// forces three columns.
        /// </summary>
        protected abstract string BandName
        {
            get;
        }

        protected abstract VerticalAnchorStyles DockStyle
        {
            get;
        }
       
        #endregion Methods 
    }
}
