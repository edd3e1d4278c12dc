/*
 * Builds a DevExpress tabular subreport that prints the rows of a table editor model as a bordered
 * grid. GenerateSection works out the column widths, creates a one-row header table and an empty
 * data table, places them in the group header and detail bands, and hooks three BeforePrint
 * handlers. At print time, Detail_BeforePrint clears old rows and selects the active time step.
 * DataTable_BeforePrint then adds one row per model row through CreateRow and fills its cells, and
 * HeaderTable_BeforePrint reapplies widths once. CurrentPosition is the shared cursor: it picks
 * the model row being read and drives AssignBorders. When IncludeRowHeader is set, output position
 * 0 is a row-label column and the other column indices are shifted down by one into the model's
 * column definitions.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FieldDataType=Syrofen.Support.Support.FieldDataType;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    /// <summary>
    /// Represents the data grid section of a report.
    /// </summary>
    public class XtraReportTableSection : XtraReportTableSectionBase
    {
        /// <summary>
        /// Index of the model row being filled. Zero makes Detail_BeforePrint clear the data rows
        /// and makes AssignBorders apply first-row borders.
        /// </summary>
        private int m_intCurrentPosition;
        /// <summary>
        /// Created on first use by the Subreport property; holds the header, detail and footer
        /// bands that this section fills.
        /// </summary>
        private XtraBasicTabularSubreport m_subreport;
        private XtraReport m_masterReport;
        private ITableEditorModel m_tableEditorModel;
        /// <summary>
        /// Stored as passed, not copied, so Array.Sort in GenerateSection reorders the caller's
        /// array too. After sorting, position 0 holds the smallest index.
        /// </summary>
        private int[] m_columnIndices;
        /// <summary>
        /// Passed to GetControlWidth to measure a column when neither a computed width nor
        /// DefaultWidth supplies one.
        /// </summary>
        private MeasureStringDelegate m_measureStringDelegate;
        private XRTable m_headerTable = null;
        private XRTable m_dataTable = null;

        /// <summary>
        /// Set from args[1] on each generation; a positive value replaces the measured width of any
        /// column that has no computed width.
        /// </summary>
        private int m_intDefaultWidth;

        /// <summary>
        /// Initializes the <see cref="XtraReportTableSection"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="label">The label.</param>
        /// <param name="generator">The generator.</param>
        /// <param name="tableEditorModel">The table editor model.</param>
        /// <param name="masterReport">The master report.</param>
        /// <param name="columnIndices">The column indices.</param>
        /// <param name="measureStringDelegate">The measure string delegate.</param>
        public XtraReportTableSection(string name, string label, IReportGenerator generator,
            ITableEditorModel tableEditorModel, XtraReport masterReport, int[] columnIndices,
            MeasureStringDelegate measureStringDelegate)
            : base(name, label, generator)
        {
            ReportSectionType = ReportSectionType.DataGridTable;
            m_tableEditorModel = tableEditorModel;
            m_masterReport = masterReport;
            m_columnIndices = columnIndices;
            m_measureStringDelegate = measureStringDelegate;
            // Marks the section as able to take RegenerateSection calls, which detach the print
            // handlers added here.
            SupportsRegeneration = true;
        }

        /// <summary>
        /// Generates the section.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns><c>true</c> if the section was generated</returns>
        public override bool GenerateSection(params object[] args)
        {
            // args[1] is the default column width and args[2] the desired table width; args[0] is
            // not read here. A missing entry counts as 0, and a present entry must be a boxed int
            // or the cast throws. Example: args {x, 0, 500} gives DefaultWidth 0 and desired width
            // 500.
            DefaultWidth = (args.Length > 1) ? (int)args[1] : 0;
            int intDesiredTableWidth = (args.Length > 2) ? (int)args[2] : 0;

            // Clears both bands first so a repeated generation does not stack a second pair of
            // tables in them.
            ResetSection();

            // Tahoma 8.25 pt is the fallback. The custom family and size are used only when
            // UseCustomFont is set and the custom font checks out as valid.
            Font f = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
            if (UseCustomFont && IsValidCustomFont())
            {
                f = new Font(FontFamilyName, FontSize, FontStyle.Regular, GraphicsUnit.Point);
            }

            int intWidth = 0;
            // Sorting fixes the print order for every later loop. With IncludeRowHeader, the
            // smallest index lands at position 0 and that position becomes the row-label column.
            Array.Sort(ColumnIndices);

            for (int i = 0; i < ColumnIndices.Length; i++)
            {
                ColumnDefinition cd = null;
                int intWidthInCharacters = 0;
                int intWidthInPixels = 0;

                // Maps output position to column definition. Example: IncludeRowHeader with
                // indices {0,2,3} gives the row label, then definitions 1 and 2. Without it, {1,4}
                // gives definitions 1 and 4.
                if (!IncludeRowHeader)
                {
                    cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ColumnIndices[i]];
                    intWidthInCharacters = cd.WidthInCharacters;
                    intWidthInPixels = cd.Width;
                }
                else
                {
                    if (i == 0)
                    {
                        cd = null;
                        // The row-label column has no column definition, so only its character
                        // width comes from the flex-grid model and 0 is passed as its pixel width.
                        intWidthInCharacters =
                            ((IFlexGridTableEditorModel) TableEditorModel).RowHeaderColumnWidthInCharacters;
                        intWidthInPixels = 0;
                    }
                    else
                    {
                        cd = (ColumnDefinition) TableEditorModel.ColumnDefinitions[ColumnIndices[i] - 1];
                        intWidthInCharacters = cd.WidthInCharacters;
                        intWidthInPixels = cd.Width;
                    }
                }

                int controlWidth;

                // Width precedence is the computed width at the same position, then DefaultWidth
                // if positive, then a measured width. Example: computed {100,80}, three columns,
                // DefaultWidth 0 gives 100, 80, then a measured third width.
                if (ComputedColumnWidths != null && (i < ComputedColumnWidths.Length))
                {
                    controlWidth = ComputedColumnWidths[i];
                }
                else
                {
                    controlWidth = (DefaultWidth > 0)
                                       ? DefaultWidth
                                       : (int) GetControlWidth(MeasureStringDelegate, intWidthInPixels,
                                                               intWidthInCharacters, f);
                }

                // The total becomes the width of both tables unless the desired width below
                // replaces it.
                intWidth += controlWidth;
            }

            // When wrapping is off and a desired width is given, it replaces the summed width.
            // Example: sum 260, desired 500, WrapTable false gives 500. With WrapTable true the
            // width stays 260.
            if ((WrapTable == false) && (intDesiredTableWidth > 0))
            {
                intWidth = intDesiredTableWidth;
            }

            //Defaults
            DetailBand detail = (DetailBand) Subreport.Bands[BandKind.Detail];
            // Fonts are set on the bands, and the tables and cells take them because their
            // ParentStyleUsing.UseFont is true.
            detail.Font = f;

            GroupHeaderBand headerBand = (GroupHeaderBand) Subreport.Bands[BandKind.GroupHeader];
            headerBand.Font = f;

            //create headers
            HeaderTable = XRTable.CreateTable(new Rectangle(0, 0, intWidth, 30), 1, ColumnIndices.Length);

            // The header table gets a full box. Data cells get their borders one by one from
            // CreateRow and AssignBorders instead.
            if (UseBorders)
            {
                HeaderTable.Borders = BorderSide.All;
            }

            // The data table starts with zero rows at height 20. Rows are only added at print time
            // by DataTable_BeforePrint, which grows this height.
            DataTable = XRTable.CreateTable(new Rectangle(0, 0, intWidth, 20), 0, ColumnIndices.Length);
            HeaderTable.AnchorVertical = VerticalAnchorStyles.None;
            DataTable.AnchorVertical = VerticalAnchorStyles.None;

            // Both tables follow the section's KeepTogether setting, and the bands get the same
            // value further down.
            HeaderTable.KeepTogether = KeepTogether;
            DataTable.KeepTogether = KeepTogether;

            // The header stops inheriting borders, border width and back color so its own full
            // border and Control-colored background show, while it still inherits the band font.
            HeaderTable.ParentStyleUsing.UseBorders = false;
            HeaderTable.ParentStyleUsing.UseBorderWidth = false;
            HeaderTable.ParentStyleUsing.UseBackColor = false;
            HeaderTable.ParentStyleUsing.UseFont = true;

            HeaderTable.BackColor = SystemColors.Control;

            DataTable.ParentStyleUsing.UseFont = true;
            DataTable.ParentStyleUsing.UseBorders = false;
            // The single row created by CreateTable with one cell per column. It grows and shrinks
            // with wrapped label text.
            XRTableRow header = HeaderTable.Rows.FirstRow;

            header.CanShrink = true;
            header.CanGrow = true;
            header.KeepTogether = true;
            header.ParentStyleUsing.UseBorders = false;

            // Uses the same position-to-definition mapping as the width loop, so header cell i
            // sits over data cell i.
            for (int i = 0; i < ColumnIndices.Length; i++)
            {
                ColumnDefinition cd = null;
                if (!IncludeRowHeader)
                {
                    cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ColumnIndices[i]];
                }
                else
                {
                    if (i == 0)
                    {
                        cd = null;
                    }
                    else
                    {
                        cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ColumnIndices[i] - 1];
                    }
                }

                XRTableCell cell = header.Cells[i];
                if (cd != null)
                {
                    // HeaderTable_BeforePrint looks up these "<field>_Header" names when no row
                    // header is included. The row-label cell is named "Row_Header" and gets empty
                    // text.
                    cell.Name = cd.FieldDefinition.Name + "_Header";
                }
                else
                {
                    cell.Name = "Row_Header";
                }
                cell.CanGrow = true;
                cell.CanShrink = true;
                cell.KeepTogether = true;
                cell.WordWrap = true;
                cell.Multiline = true;
                cell.TextAlignment = TextAlignment.TopCenter;
                cell.ParentStyleUsing.UseFont = true;

                cell.Padding = new PaddingInfo(5, 5, 0, 0);

                if (cd != null)
                {
                    cell.Text = cd.Label;
                    // For unitized fields, a localized header suffix built from the display unit's
                    // label is appended, unless that label is empty or the unit is Unit.None.
                    if (cd.FieldDefinition is IUnitizedFieldDefinition)
                    {
                        Unit unit = ((IUnitizedFieldDefinition) (cd.FieldDefinition)).DisplayUnit;
                        if (unit.Label != string.Empty && unit != Unit.None)
                        {
                            cell.Text += TextManager.Current["hfwfda.BasicTabularReportUnitizedFieldDefinitionReportColumnHeaderControlLabel",
                                        unit.Label];
                        }
                    }
                }
                else
                {
                    cell.Text = string.Empty;
                }

                // When widths were computed, each header cell takes the width at its position so
                // header and data columns line up.
                if (ComputedColumnWidths != null)
                {
                    cell.Width = ComputedColumnWidths[i];
                }
                cell.Parent = header;
            }


            //turn off group footer, if any
            if (Subreport.Bands[BandKind.GroupFooter] != null)
            {
                ((GroupFooterBand) Subreport.Bands[BandKind.GroupFooter]).Visible = false;
            }

            ((DetailBand) Subreport.Bands[BandKind.Detail]).RepeatCountOnEmptyDataSource = 1;

            ((GroupHeaderBand) Subreport.Bands[BandKind.GroupHeader]).KeepTogether = KeepTogether;
            ((DetailBand) Subreport.Bands[BandKind.Detail]).KeepTogether = KeepTogether;

            ((GroupHeaderBand) Subreport.Bands[BandKind.GroupHeader]).Controls.Add(HeaderTable);
            ((GroupHeaderBand) (Subreport.Bands[BandKind.GroupHeader])).GroupUnion = GroupUnion.None;
            ((GroupBand) (GroupHeaderBand) Subreport.Bands[BandKind.GroupHeader]).RepeatEveryPage = true;
            ((DetailBand) Subreport.Bands[BandKind.Detail]).Controls.Add(DataTable);


            ((DetailBand) Subreport.Bands[BandKind.Detail]).BeforePrint += new PrintEventHandler(Detail_BeforePrint);
            // Starts at zero so the first Detail_BeforePrint clears any data rows left from an
            // earlier print.
            CurrentPosition = 0;

            // These handlers are removed again by RegenerateSection. The header handler also
            // removes itself after its first run.
            DataTable.BeforePrint += new PrintEventHandler(DataTable_BeforePrint);
            HeaderTable.BeforePrint += new PrintEventHandler(HeaderTable_BeforePrint);


            // Both tables get the final width from the width step, and the same figure is
            // published through ComputedTableWidth.
            HeaderTable.Width = intWidth;
            DataTable.Width = intWidth;
            ComputedTableWidth = intWidth;

            //Validate
            if (Subreport.Bands[BandKind.GroupHeader].Controls.Count == 0)
            {
                // Guards that the header table really landed in the group header band; the detail
                // check below does the same for the data table.
                throw new ArgumentOutOfRangeException("No controls!");
            }
            if (Subreport.Bands[BandKind.Detail].Controls.Count == 0)
            {
                throw new ArgumentOutOfRangeException("No controls!");
            }

            // Only the header table is hidden here; it stays in the band with its handler
            // attached.
            HeaderTable.Visible = GroupHeaderSettings.Visible;

            // Reaching this point returns true; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// Regenerates the section.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns><c>true</c> if the section was regenerated</returns>
        public override bool RegenerateSection(params object[] args)
        {
            // Resets the row cursor and detaches all three handlers without rebuilding the tables;
            // a later GenerateSection attaches them again.
            CurrentPosition = 0;
            ((DetailBand) Subreport.Bands[BandKind.Detail]).BeforePrint -= new PrintEventHandler(Detail_BeforePrint);
            DataTable.BeforePrint -= new PrintEventHandler(DataTable_BeforePrint);
            HeaderTable.BeforePrint -= new PrintEventHandler(HeaderTable_BeforePrint);

            return true;
        }


        /// <summary>
        /// Gets the section.
        /// </summary>
        /// <value>The section.</value>
        public override object Section
        {
            // Returns the subreport itself, which creates it if no generation has run yet.
            get { return Subreport; }
        }

        /// <summary>
        /// Resets the section.
        /// </summary>
        protected override void ResetSection()
        {
            // DataTable is still null before the first generation, so there is no handler to
            // detach yet.
            if (DataTable != null)
            {
                DataTable.BeforePrint -= new PrintEventHandler(DataTable_BeforePrint);
            }
            ((GroupHeaderBand) (Subreport.Bands[BandKind.GroupHeader])).Controls.Clear();
            ((DetailBand) (Subreport.Bands[BandKind.Detail])).Controls.Clear();
        }

        /// <summary>
        /// Creates a row for a table.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns>The new row</returns>
        private XRTableRow CreateRow(XRTable parent)
        {
            // Builds a 20-high row as wide as the data table, with one cell per column. The cell
            // names must match the names DataTable_BeforePrint looks up.
            XRTableRow row = XRTableRow.CreateRow(new Size(DataTable.Width, 20), ColumnIndices.Length);
            row.AnchorVertical = VerticalAnchorStyles.None;
            row.Parent = parent;
            row.CanGrow = true;
            row.CanShrink = true;
            row.KeepTogether = true;
            row.ParentStyleUsing.UseBorders = false;

            for (int i = 0; i < ColumnIndices.Length; i++)
            {
                ColumnDefinition cd = null;
                string strCellName = null;
                if (!IncludeRowHeader)
                {
                    cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ColumnIndices[i]];
                }
                else
                {
                    if (i == 0)
                    {
                        // Example: the row-label cell for index 0 is "Row_Header_0", and a data
                        // cell for field "Depth" at index 3 is "Depth_3".
                        strCellName = "Row_Header_" + ColumnIndices[i].ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ColumnIndices[i] - 1];
                    }
                }

                XRTableCell cell = row.Cells[i];
                // strCellName is set only for the row-label cell, so every other cell falls back
                // to the field-based name.
                cell.Name = strCellName ?? cd.FieldDefinition.Name + "_" + ColumnIndices[i].ToString(CultureInfo.InvariantCulture);

                cell.AnchorVertical = VerticalAnchorStyles.None;
                cell.CanGrow = true;
                cell.CanShrink = true;

                // All data cells keep together so that the logic which hides empty
                // bands works correctly, e.g. no blank header cell is printed for a
                // cell that is hidden when blank, or for an empty tabular subreport.
                cell.KeepTogether = true;
                cell.Multiline = true;
                cell.WordWrap = true;
                cell.ParentStyleUsing.UseFont = true;

                cell.Padding = new PaddingInfo(5, 5, 0, 0);

                if (ComputedColumnWidths != null)
                {
                    cell.Width = ComputedColumnWidths[i];
                }

                // These are first borders only: the first cell gets left and right, the others
                // right. AssignBorders replaces them when the row is filled.
                if (UseBorders)
                {
                    cell.ParentStyleUsing.UseBorders = false;
                    cell.ParentStyleUsing.UseBorderWidth = false;

                    if (i == 0)
                    {
                        cell.Borders = BorderSide.Left | BorderSide.Right;
                    }
                    else
                    {
                        cell.Borders = BorderSide.Right;
                    }
                }
            }

            return row;
        }
        #region Properties

        private XtraBasicTabularSubreport Subreport
        {
            get
            {
                // Created lazily so that the Section property and GenerateSection share one
                // subreport instance.
                if (m_subreport == null)
                {
                    m_subreport = new XtraBasicTabularSubreport();
                }
                return m_subreport;
            }
        }

        private ITableEditorModel TableEditorModel
        {
            get { return m_tableEditorModel; }
        }

        private XtraReport MasterReport
        {
            get { return m_masterReport; }
        }

        private int[] ColumnIndices
        {
            get { return m_columnIndices; }
        }

        private MeasureStringDelegate MeasureStringDelegate
        {
            get { return m_measureStringDelegate; }
        }

        private XRTable HeaderTable
        {
            get { return m_headerTable; }
            set { m_headerTable = value; }
        }

        private XRTable DataTable
        {
            get { return m_dataTable; }
            set { m_dataTable = value; }
        }

        private int CurrentPosition
        {
            get { return m_intCurrentPosition; }
            set { m_intCurrentPosition = value; }
        }

        private int DefaultWidth
        {
            get { return m_intDefaultWidth; }
            set { m_intDefaultWidth = value; }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Handles the BeforePrint event of the Detail control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Drawing.Printing.PrintEventArgs"/> instance containing the event data.</param>
        private void Detail_BeforePrint(object sender, PrintEventArgs e)
        {
            // A cancelled report cancels printing of the detail band before any rows are touched.
            if (IsCancelled)
            {
                e.Cancel = true;
                return;
            }

            // The BeforePrint timer is resumed on entry and paused on exit, so only this handler's
            // time is counted.
            XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);
            // Position zero means a fresh pass, so old rows are cleared and rows are not printed
            // twice when the band prints again.
            if (CurrentPosition == 0)
            {
                DataTable.Rows.Clear();
            }
            // Values read later by GetDisplayValueAt come from this time step. The step is set
            // only when an index above -1 is given.
            if (ActiveScenario != null)
            {
                if (ActiveTimeStepIndex > -1)
                {
                    ActiveScenario.ActiveTimeStep = ActiveTimeStepIndex;
                }
            }
            // For logging, the table name comes from the wrapped model of a FlexTableEditorModel,
            // or from the model itself if it is an ElementEditorModelBase, and is otherwise empty.
            if (XtraReportLibrary.EnableCodeTimer)
            {
                string strTableName = string.Empty;
                if (TableEditorModel is FlexTableEditorModel)
                {
                    strTableName = ((ElementEditorModelBase)((FlexTableEditorModel)TableEditorModel).TableEditorModel).Name;
                }
                else if (TableEditorModel is ElementEditorModelBase)
                {
                    strTableName = ((ElementEditorModelBase)TableEditorModel).Name;
                }

                XtraReportLibrary.Log(LogType.BeforePrint, strTableName + @": XtraReportTableSection.Detail_BeforePrint");
            }
            XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
        }


        /// <summary>
        /// Handles the BeforePrint event of the DataTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Drawing.Printing.PrintEventArgs"/> instance containing the event data.</param>
        /// <para>
        /// Fills the current position rows.
        /// </para>
        private void DataTable_BeforePrint(object sender, PrintEventArgs e)
        {
            // The finally block logs and pauses the timer even on a cancel or an early return.
            try
            {
                XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);
                if (IsCancelled)
                {
                    e.Cancel = true;
                    return;
                }

                // An empty model adds no rows; the detail band was set to repeat once on an empty
                // data source.
                if (TableEditorModel.Count == 0)
                {
                    return;
                }

                // Returns without adding rows once the cursor is at or past the last model row.
                if (CurrentPosition >= TableEditorModel.Count)
                {
                    return;
                }

                // Adds all model rows in one pass. Example: Count 3 adds rows 0 to 2, each about
                // 20 high, so the table grows from 20 to about 80.
                for (int i = 0; i < TableEditorModel.Count; i++)
                {
                    if (IsCancelled)
                    {
                        e.Cancel = true;
                        return;
                    }

                    XRTableRow row = CreateRow(DataTable);
                    // The row add and the height change are bracketed in BeginInit and EndInit.
                    DataTable.BeginInit();
                    DataTable.Rows.Add(row);
                    DataTable.Height += row.Height;
                    DataTable.EndInit();
                    // Setting the cursor lets GetRowLabelAt, GetDisplayValueAt and AssignBorders
                    // all work on row i.
                    CurrentPosition = i;

                    // Reports progress once per added row.
                    OnReportProgressUpdated(int.MinValue);
                    for (int j = 0; j < ColumnIndices.Length; j++)
                    {
                        ColumnDefinition cd = null;
                        string strControlName = string.Empty;
                        if (!IncludeRowHeader)
                        {
                            cd = (ColumnDefinition) TableEditorModel.ColumnDefinitions[ColumnIndices[j]];
                            strControlName = cd.FieldDefinition.Name + "_" + ColumnIndices[j].ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (j == 0)
                            {
                                strControlName = "Row_Header_" + ColumnIndices[j].ToString(CultureInfo.InvariantCulture);
                                // The row-label cell is found by its CreateRow name, filled with
                                // the model's row label and aligned middle-left. The continue then
                                // skips the value logic.
                                XRTableCell rowHeader = ((XRTableCell) DataTable.Rows.LastRow.Cells[strControlName]);
                                rowHeader.TextAlignment = TextAlignment.MiddleLeft;
                                rowHeader.Text = TableEditorModel.GetRowLabelAt(CurrentPosition);

                                AssignBorders(j, rowHeader);

                                if (ComputedColumnWidths != null)
                                {
                                    rowHeader.Width = ComputedColumnWidths[j];
                                }
                                continue;
                            }
                            cd =
                                (ColumnDefinition)
                                TableEditorModel.ColumnDefinitions[ColumnIndices[j] - 1];
                            strControlName = cd.FieldDefinition.Name + "_" + ColumnIndices[j].ToString(CultureInfo.InvariantCulture);
                        }

                        // Looks the cell up in the newest row by the name CreateRow gave it.
                        XRTableCell cell =
                            ((XRTableCell) DataTable.Rows.LastRow.Cells[strControlName]);
                        cell.Parent = DataTable.Rows.LastRow;

                        if (cell != null)
                        {
                            IFieldDefinition countFieldDef = null;
                            // For Real fields, a companion field named "<field>Count" is looked up
                            // on the model and passed to GetDisplayValueAt. This requires the
                            // model to be an IElementEditorModel; other types pass null.
                            if (cd.FieldDataType == FieldDataType.Real)
                            {
                                countFieldDef =
                                    ((IElementEditorModel)TableEditorModel).FieldDefinitionNamed(
                                        cd.FieldDefinition.Name + "Count");
                            }
                            // Get the value of the cell
                            XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                            // The value lookup is timed separately under LogType.GetValue.
                            cell.Text = GetDisplayValueAt(cd, CurrentPosition, countFieldDef).ToString();
                            XtraReportLibrary.Log(LogType.GetValue, @"GetDisplayValueAt:""" + cd.FieldDefinition.Name);
                            XtraReportLibrary.PauseCodeTimer(LogType.GetValue);

                            // Text matching the invariant-culture form of NaN is shown as the
                            // localized short no-data text.
                            if (cell.Text == double.NaN.ToString(CultureInfo.InvariantCulture))
                            {
                                cell.Text = TextManager.Current["NoDataAvailable_ShortText"];
                            }
                            // Alignment comes from the column definition, while the header cells
                            // stay top-centered.
                            cell.TextAlignment = GetAlignment(cd);

                            AssignBorders(j, cell);

                            if (ComputedColumnWidths != null)
                            {
                                cell.Width = ComputedColumnWidths[j];
                            }
                        }
                        else
                        {
                            TraceLibrary.WriteLine(HmTraceLevel.Debug, @"DataTable_BeforePrint", @"Cell name '" + strControlName + @"' not found!");
                        }
                    }
                }
            }
            finally
            {
                if (XtraReportLibrary.EnableCodeTimer)
                {
                    string strTableName = string.Empty;
                    if (TableEditorModel is Syrofen.Framework.EditorModel.FlexTableEditorModel)
                    {
                        strTableName = ((Syrofen.Framework.Adapting.ElementEditorModelBase)((Syrofen.Framework.EditorModel.FlexTableEditorModel)TableEditorModel).TableEditorModel).Name;
                    }
                    else if (TableEditorModel is Syrofen.Framework.Adapting.ElementEditorModelBase)
                    {
                        strTableName = ((Syrofen.Framework.Adapting.ElementEditorModelBase)TableEditorModel).Name;
                    }
                    XtraReportLibrary.Log(LogType.BeforePrint, strTableName + @": XtraReportSection.DataTable_BeforePrint");
                }
                XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
            }
        }

        /// <summary>
        /// Assigns the borders.
        /// </summary>
        /// <param name="i">The index.</param>
        /// <param name="cell">The XRTableCell.</param>
        private void AssignBorders(int i, XRTableCell cell)
        {
            // Border rules by row. The first row gets a right border, a left one too when the
            // column index is 0, and a bottom one when the model has a single row. The last of
            // several rows gets right and bottom, plus left on the row's first cell. Middle rows
            // get left and right for index 0, otherwise right. Parameter i is a position in
            // ColumnIndices.
            if (UseBorders)
            {
                cell.Borders = BorderSide.None;
                cell.Borders = BorderSide.Right;
                if (CurrentPosition == 0)
                {
                    if (ColumnIndices[i] == 0)
                    {
                        cell.Borders = BorderSide.Left | BorderSide.Right;
                    }

                    if (TableEditorModel.Count == 1)
                    {
                        cell.Borders |= BorderSide.Bottom;
                    }
                }
                else if ((TableEditorModel.Count > 1) && CurrentPosition == TableEditorModel.Count - 1)
                {
                    cell.Borders |= BorderSide.Bottom;
                    if (cell.PreviousCell == null)
                    {
                        cell.Borders |= BorderSide.Left;
                    }
                }
                else if (ColumnIndices[i] == 0)
                {
                    cell.Borders = BorderSide.Left | BorderSide.Right;
                }
                else
                {
                    cell.Borders = BorderSide.Right;
                }

                // ColumnIndices[0] is the smallest index after sorting. When column 0 is not
                // printed, the first cell still gets a left edge. Example: indices {2,5} on a
                // middle row make the cell at 2 Left|Right.
                if (ColumnIndices[0] > 0)
                {
                    if(cell.PreviousCell == null)
                    {
                        cell.Borders |= BorderSide.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the BeforePrint event of the HeaderTable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Drawing.Printing.PrintEventArgs"/> instance containing the event data.</param>
        private void HeaderTable_BeforePrint(object sender, PrintEventArgs e)
        {
            try
            {
                XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);
                if (IsCancelled)
                {
                    e.Cancel = true;
                    return;
                }

                // Without a row header, cells are found by their "<field>_Header" names. With one,
                // a cell is taken by the position equal to the column index value.
                for (int j = 0; j < ColumnIndices.Length; j++)
                {
                    ColumnDefinition cd = null;
                    XRTableCell cell = null;
                    if (!IncludeRowHeader)
                    {
                        cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[ColumnIndices[j]];
                        cell = ((XRTableCell)HeaderTable.Rows.LastRow.Cells[cd.FieldDefinition.Name + "_Header"]);
                    }
                    else
                    {
                        cell = HeaderTable.Rows.LastRow.Cells[ColumnIndices[j]];
                    }

                    // Reapplies the computed widths at print time so header cells match the data
                    // cells sized in DataTable_BeforePrint.
                    if (ComputedColumnWidths != null)
                    {
                        cell.Width = ComputedColumnWidths[j];
                    }
                    cell.Parent = HeaderTable.Rows.LastRow;
                }
            }
            finally
            {
                if (XtraReportLibrary.EnableCodeTimer)
                {
                    string strTableName = string.Empty;
                    if (TableEditorModel is Syrofen.Framework.EditorModel.FlexTableEditorModel)
                    {
                        strTableName = ((Syrofen.Framework.Adapting.ElementEditorModelBase)((Syrofen.Framework.EditorModel.FlexTableEditorModel)TableEditorModel).TableEditorModel).Name;
                    }
                    else if (TableEditorModel is Syrofen.Framework.Adapting.ElementEditorModelBase)
                    {
                        strTableName = ((Syrofen.Framework.Adapting.ElementEditorModelBase)TableEditorModel).Name;
                    }
                    XtraReportLibrary.Log(LogType.BeforePrint, strTableName + @": XtraReportTableSection.HeaderTable_BeforePrint");
                }
                XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
                // Detaches itself in the finally block, so this handler runs once per generation,
                // cancel included, until GenerateSection adds it again.
                HeaderTable.BeforePrint -= new PrintEventHandler(HeaderTable_BeforePrint);
            }
        }
        #endregion
    }
}
