/*
 * Builds a DevExpress subreport that prints a table editor model as a bordered, data-bound table.
 * GenerateSection reads widths and a DataSet from its arguments and sizes the columns. It then
 * puts a one-row header table in the group header band and a data table in the detail band, and
 * BindDataTable adds a single row whose cells are bound to the DataSet's first table, so that row
 * repeats for each record. When IncludeRowHeader is set, table position 0 is a virtual row-header
 * column and position i maps to column definition ColumnIndices[i] - 1. During printing,
 * BeforePrint handlers push the active time step into the scenario and track the printed record
 * index in CurrentPosition to choose each cell's borders.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportTableBoundSection : XtraReportTableSectionBase
    {
        #region Fields

        /// <summary>
        /// Index of the subreport record being printed, copied from Subreport.CurrentRowIndex in
        /// DataTableRow_BeforePrint and reset to 0 by GenerateSection and RegenerateSection;
        /// AssignBorders reads it to tell the first and last rows apart.
        /// </summary>
        private int m_intCurrentPosition;

        /// <summary>
        /// Created lazily by the Subreport property, so the first access builds the report that
        /// Section returns.
        /// </summary>
        private XtraBasicTabularSubreport m_subreport;
        private XtraReport m_masterReport;

        private ITableEditorModel m_tableEditorModel;

        /// <summary>
        /// Holds the caller's array by reference; GenerateSection sorts it in place, so after the
        /// first generation both this field and the caller's array are in ascending order.
        /// </summary>
        private int[] m_columnIndices;

        private MeasureStringDelegate m_measureStringDelegate;

        private XRTable m_headerTable;
        private XRTable m_dataTable;
        /// <summary>
        /// Per-column width taken from args[1]; when above zero it replaces measured widths for
        /// columns that have no computed width.
        /// </summary>
        private int m_intDefaultWidth;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public XtraReportTableBoundSection(
            string name,
            string label,
            IReportGenerator generator,
            ITableEditorModel tableEditorModel,
            XtraReport masterReport,
            int[] columnIndices,
            MeasureStringDelegate measureStringDelegate)
            :base(name,label,generator)
        {
            // Marks the section as a tabular subreport; the object handed out through Section is
            // the subreport built here.
            ReportSectionType = Syrofen.Framework.Support.ReportSectionType.TabularSubreport;
            m_tableEditorModel = tableEditorModel;
            m_masterReport = masterReport;
            m_columnIndices = columnIndices;
            m_measureStringDelegate = measureStringDelegate;
            // RegenerateSection below only clears the row position and detaches print handlers,
            // rather than rebuilding the tables.
            SupportsRegeneration = true;
        }
        #endregion //Constructors

        #region ReportSection Members

        /// <summary>
        /// Expects args[1] as an int default column width, args[2] as an int forced table width and
        /// args[3] as the DataSet; args[0] is not read here, and missing trailing entries fall back
        /// to 0 or null.
        /// </summary>
        public override bool GenerateSection(params object[] args)
        {
            DefaultWidth = args.Length > 1 ? (int)args[1] : 0;
            int forcedTableWidthInPixels = args.Length > 2 ? (int)args[2] : 0;

            DataSet ds = args.Length > 3 ? (DataSet)args[3] : null;
            if (ds == null)
            {
                // A missing DataSet stops generation, since every binding below refers to its
                // first table.
                throw new InvalidOperationException();
            }

            // BoundDataSet, read from here on, is taken after this call, and its first table
            // supplies both the data member and the binding paths.
            SetBoundDataTable(ds);

            //set Subreport data source and data member
            Subreport.DataSource = BoundDataSet;
            Subreport.DataMember = BoundDataSet.Tables[0].TableName;
            // Preview row count follows the model's row count, the same Count later stored in each
            // data row's Tag.
            Subreport.PreviewRowCount = TableEditorModel.Count;


            ResetSection();

            // Tahoma 8.25 pt is the fallback; the custom font replaces it only when UseCustomFont
            // is on and IsValidCustomFont accepts the settings.
            Font labelFont = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);

            if (UseCustomFont && IsValidCustomFont())
            {
                labelFont = new Font(FontFamilyName, FontSize, FontStyle.Regular, GraphicsUnit.Point);
            }

            //Key Intermediate calculation
            int tableWidth = 0;
            // Sorting first keeps every later loop in ascending column order, which AssignBorders
            // relies on when it compares ColumnIndices[i] and ColumnIndices[0] with zero.
            Array.Sort(ColumnIndices);
            for (int i = 0; i < ColumnIndices.Length; i++)
            {
                ColumnDefinition columnDefinition = null;
                int charWidth = 0;
                int min = 0; ;

                // Maps the table position to a column definition. With a row header, ColumnIndices
                // {0, 1, 3} gives the virtual header, then definitions 0 and 2.
                if (!IncludeRowHeader)
                {
                    columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i]] as ColumnDefinition;
                    charWidth = columnDefinition.WidthInCharacters;
                    min = columnDefinition.Width;
                }
                else
                {
                    if (i == 0)
                    {
                        columnDefinition = null; //virtual row header
                        // The virtual header column has no definition, so its character width
                        // comes from the flex grid model and its pixel minimum is 0.
                        charWidth = (TableEditorModel as IFlexGridTableEditorModel).RowHeaderColumnWidthInCharacters;
                        min = 0;
                    }
                    else
                    {
                        columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i] - 1] as ColumnDefinition;
                        charWidth = columnDefinition.WidthInCharacters;
                        min = columnDefinition.Width;
                    }
                }
                int thisColumnWidth = 0;
                // Width priority is a computed width for that position, then DefaultWidth, then a
                // measured width. Example: computed {100, 80} with three columns and DefaultWidth
                // 50 gives 100 + 80 + 50 = 230.
                if (this.ComputedColumnWidths != null && i < ComputedColumnWidths.Length)
                {
                    thisColumnWidth = ComputedColumnWidths[i];
                }
                else
                {
                    thisColumnWidth = (DefaultWidth > 0)
                                ? DefaultWidth
                                : (int)GetControlWidth(MeasureStringDelegate, min, charWidth, labelFont);
                }

                tableWidth += thisColumnWidth;
            }
            // A forced width overrides the summed width only when the table is not wrapped.
            if (!WrapTable && forcedTableWidthInPixels > 0)
            {
                tableWidth = forcedTableWidthInPixels;
            }

            DetailBand detailBand = (DetailBand)Subreport.Bands[BandKind.Detail];
            detailBand.Font = labelFont;

            GroupHeaderBand groupHeaderBand = (GroupHeaderBand)Subreport.Bands[BandKind.GroupHeader];
            groupHeaderBand.Font = labelFont;


            //Header Table
            HeaderTable = XRTable.CreateTable(new Rectangle(0, 0, tableWidth, 30), 1, ColumnIndices.Length);
            if (UseBorders)
            {
                HeaderTable.Borders = BorderSide.All;
            }

            //Create the Data Table
            DataTable = XRTable.CreateTable(new Rectangle(0, 0, tableWidth, 20), 0, ColumnIndices.Length);

            HeaderTable.AnchorVertical =               
                DataTable.AnchorVertical = VerticalAnchorStyles.None;
            HeaderTable.KeepTogether =
                DataTable.KeepTogether = KeepTogether;
            
            HeaderTable.ParentStyleUsing.UseBorders = true;
            HeaderTable.ParentStyleUsing.UseBorderWidth = true;
            // UseBackColor is off so the ControlLight back color set next belongs to the header
            // table itself instead of coming from the band.
            HeaderTable.ParentStyleUsing.UseBackColor = false;

            HeaderTable.ParentStyleUsing.UseFont = true;
            HeaderTable.BackColor = System.Drawing.SystemColors.ControlLight;

            DataTable.ParentStyleUsing.UseFont = true;

            // Data table borders are not taken from the parent; CreateRow and AssignBorders set
            // them per cell.
            DataTable.ParentStyleUsing.UseBorders = false;

            // BeginInit and EndInit bracket the cell changes, and the finally block ensures
            // EndInit runs even if a column lookup throws.
            HeaderTable.BeginInit();
            try
            {
                XRTableRow headerRow = HeaderTable.Rows.FirstRow;
                headerRow.CanShrink = true;
                headerRow.CanGrow = true;
                headerRow.KeepTogether = true;

                headerRow.ParentStyleUsing.UseBorders = false;

                for (int i = 0; i < ColumnIndices.Length; i++)
                {
                    ColumnDefinition columnDefinition = null;
                    if (!IncludeRowHeader)
                    {
                        columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i]] as ColumnDefinition;
                    }
                    else
                    {
                        if (i == 0)
                        {
                            columnDefinition = null; //virtual row header column
                        }
                        else
                        {
                            columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i] - 1] as ColumnDefinition;
                        }
                    }
                    // The cell already exists because the table was created with one cell per
                    // entry of ColumnIndices.
                    XRTableCell cell = headerRow.Cells[i];
                    if (columnDefinition != null)
                    {
                        // The "<field>_Header" name is the key HeaderTable_BeforePrint uses to
                        // find this cell again.
                        cell.Name = columnDefinition.FieldDefinition.Name + "_Header";
                    }
                    else
                    {
                        cell.Name = "Row_Header"; //default name (virtual header)
                    }
                    cell.CanGrow = true;
                    cell.CanShrink = true;
                    cell.KeepTogether = true;
                    cell.WordWrap = true;
                    cell.Multiline = true;
                    cell.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;

                    cell.ParentStyleUsing.UseFont = true;

                    //add some padding to fix autofit horzontal scroll bar issue
                    //note subset does not accurately calculate the need haven't figured out why
                    cell.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0);

                    if (columnDefinition != null)
                    {
                        cell.Text = columnDefinition.Label;

                        // Add units to the column header if unitized.
                        if (columnDefinition.FieldDefinition is IUnitizedFieldDefinition)
                        {
                            Syrofen.Support.Units.Unit displayUnit = ((IUnitizedFieldDefinition)columnDefinition.FieldDefinition).DisplayUnit;
                            // The localized unit suffix is appended only when the display unit has
                            // a non-empty label and is not Unit.None.
                            if (displayUnit.Label != string.Empty && displayUnit != Syrofen.Support.Units.Unit.None)
                            {
                                cell.Text += TextManager.Current["hfwfda.BasicTabularReportUnitizedFieldDefinitionReportColumnHeaderControlLabel", displayUnit.Label];
                            }
                        }
                    }
                    else
                    {
                        cell.Text = string.Empty;
                    }

                    // This loop indexes ComputedColumnWidths with the same length check used in the
                    // width loop above. Positions the array does not cover keep their default width.
                    if (ComputedColumnWidths != null && i < ComputedColumnWidths.Length)
                    {
                        cell.Width = ComputedColumnWidths[i];
                    }

                    // Setting Parent attaches the configured cell to the header row.
                    cell.Parent = headerRow;
                }
            }
            finally
            {
                HeaderTable.EndInit();
            }

            //set group footer band visibility to false
            if (Subreport.Bands[BandKind.GroupFooter] != null)
            {
                ((GroupFooterBand)Subreport.Bands[BandKind.GroupFooter]).Visible = false;
            }

            groupHeaderBand.KeepTogether =
                detailBand.KeepTogether = KeepTogether;

            groupHeaderBand.Controls.Add(HeaderTable);
            groupHeaderBand.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.None;
            // Repeating the group header reprints the header table at the top of every page the
            // subreport spans.
            groupHeaderBand.RepeatEveryPage = true;

            detailBand.Controls.Add(DataTable);

            //check for active scenario
            if (ActiveScenario != null)
            {
                // Time-step syncing is wired only when a scenario is active; without one the
                // detail band gets no BeforePrint handler here.
                detailBand.BeforePrint += Detail_BeforePrint;
            }

            CurrentPosition = 0; //clear the position of the sub table       
            
            // Widths are set again after the tables are filled, and ComputedTableWidth records the
            // final value for the section.
            HeaderTable.Width = tableWidth;
            DataTable.Width = tableWidth;
            ComputedTableWidth = tableWidth;
            
            // Both bands must now hold their tables, so an empty band means the adds above did not
            // take effect and generation stops.
            if (((GroupHeaderBand)Subreport.Bands[BandKind.GroupHeader]).Controls.Count == 0)
            {
                throw new ArgumentOutOfRangeException("No controls!");
            }

            if (((DetailBand)Subreport.Bands[BandKind.Detail]).Controls.Count == 0)
            {
                throw new ArgumentOutOfRangeException("No controls!");
            }

            //update header table visibility after group header band controls have been created      
            HeaderTable.Visible = GroupHeaderSettings.Visible; ; //hook in GH settings

            // The code timer runs only around the data binding step, which is then logged under
            // the section's name.
            XtraReportLibrary.ResumeCodeTimer(LogType.DataTable);

            BindDataTable();

            XtraReportLibrary.Log(LogType.DataTable, base.Name + ".XtraReportTableBoundSection.BindDataTable");

            XtraReportLibrary.PauseCodeTimer(LogType.DataTable);

            return true;
        }

        /// <summary>
        /// Clears the printed-row position and detaches the detail and header handlers, so a later
        /// GenerateSection attaching Detail_BeforePrint again leaves one subscription.
        /// </summary>
        public override bool RegenerateSection(params object[] args)
        {
            CurrentPosition = 0; //clear the position of the sub table 

            (Subreport.Bands[BandKind.Detail] as DetailBand).BeforePrint -= this.Detail_BeforePrint;

            this.HeaderTable.BeforePrint -= this.HeaderTable_BeforePrint;

            return true;
        }

        public override object Section
        {
            get
            {
                return Subreport;
            }
        }

        protected override void ResetSection()
        {
        }

        /// <summary>
        /// Builds the single template row for the data table, with one cell per entry of
        /// ColumnIndices and the same position-to-definition mapping as GenerateSection.
        /// </summary>
        private XRTableRow CreateRow(XRTable parent)
        {           
            // Row width follows the data table's width at this point, and its height starts at 20.
            XRTableRow row = XRTableRow.CreateRow(new Size(DataTable.Width, 20), ColumnIndices.Length);

            row.AnchorVertical = VerticalAnchorStyles.None;
            row.KeepTogether = true;

            row.ParentStyleUsing.UseBorders = false;

            row.Parent = parent;

            // The model's row count is stored on the row so DataTableRow_BeforePrint can tell
            // which printed record is last.
            row.Tag = TableEditorModel.Count;

            for (int i = 0; i < ColumnIndices.Length; i++)
            {
                ColumnDefinition columnDefinition = null;

                string textBinding = null;

                if (!IncludeRowHeader)
                {
                    columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i]] as ColumnDefinition;
                    textBinding = columnDefinition.FieldDefinition.Name;
                }
                else
                {
                    if (i == 0)
                    {
                        columnDefinition = null; //virtual row header column
                        textBinding = "Row_Header";
                    }
                    else
                    {
                        columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i] - 1] as ColumnDefinition;
                        textBinding = columnDefinition.FieldDefinition.Name;
                    }
                }
                XRTableCell cell = row.Cells[i];
                cell.Parent = row;
                // The cell is named after the field it will be bound to, or "Row_Header" for the
                // virtual column.
                cell.Name = textBinding;
                cell.AnchorVertical = VerticalAnchorStyles.None;
                cell.CanGrow = true;
                cell.CanShrink = true;
                cell.KeepTogether = true;
                cell.Multiline = true;
                cell.WordWrap = true;

                //set some label defaults
                cell.ParentStyleUsing.UseFont = true;

                //add some padding to fix autofit horzontal scroll bar issue
                //note subset does not accurately calcaulte the need haven't figured out why
                cell.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0);

                // GetAlignment receives null for the virtual row-header column.
                cell.TextAlignment = GetAlignment(columnDefinition);

                if (ComputedColumnWidths != null && i < ComputedColumnWidths.Length) 
                {
                    cell.Width = ComputedColumnWidths[i];
                }

                // Initial borders: the first cell gets left and right and the others only right.
                // DataTableRow_BeforePrint recomputes them for each printed record.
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

            //hook BeforePrint here
            if (UseBorders)
            {
                // The per-record border handler is attached only when borders are on.
                row.BeforePrint += DataTableRow_BeforePrint;
            }

            return row;
        }

        /// <summary>
        /// helper to bind data tables
        /// cannot use XtraTable as we cannot bind to the DataSource AFTER THE FACT
        /// We add a new row and go back and connect it to the dataset
        /// </summary>
        private void BindDataTable()
        {
            // The schema is kept on serialization and the locale fixed to the invariant culture
            // before any binding is made.
            BoundDataSet.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;

            BoundDataSet.Locale = CultureInfo.InvariantCulture;
            DataTable table = BoundDataSet.Tables[0];

            DataTable.BeginInit();

            XRTableRow row = CreateRow(DataTable);
            ((DetailBand)Subreport.Bands[BandKind.Detail]).Height = row.Height;

            for (int i = 0; i < ColumnIndices.Length; ++i)
            {
                ColumnDefinition columnDefinition = null;
                string textBinding = null;

                if (!IncludeRowHeader)
                {
                    columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i]] as ColumnDefinition;
                    textBinding = columnDefinition.FieldDefinition.Name;
                }
                else
                {
                    if (i == 0)
                    {
                        columnDefinition = null; //virtual row header column
                        textBinding = "Row_Header";
                    }
                    else
                    {
                        columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i] - 1] as ColumnDefinition;
                        textBinding = columnDefinition.FieldDefinition.Name;
                    }
                }                

                XRTableCell cell = row.Cells[i];
                // Each cell's Text is bound to "<table>.<field>", or "<table>.Row_Header" for the
                // virtual column, so the DataSet's first table must contain a column with that
                // name.
                cell.DataBindings.Add(new XRBinding("Text", null, table.TableName + "." + textBinding, ""));
            }

            DataTable.Rows.Add(row);
            // The table grows by the added row's height, since it was created with no rows.
            DataTable.Height += row.Height;

            DataTable.EndInit();
        }

        #endregion //ReportSection Members

        #region Properties
        /// <summary>
        /// Lazily creates the subreport on first access, so Section and GenerateSection always work
        /// on the same instance.
        /// </summary>
        private XtraBasicTabularSubreport Subreport
        {
            get
            {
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

        /// <summary>
        /// Used for reporting header rows at the table level
        /// Note the page header belongs to the group (row based tables)
        /// or the master report (column based tables)
        /// </summary>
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

        #endregion //Properties

        #region Helpers
        //update the scenario before printing hook
        private void Detail_BeforePrint(object sender, PrintEventArgs e)
        {
            // A cancelled report cancels this band's printing and skips the scenario update.
            if (IsCancelled)
            {
                e.Cancel = true;
                return;
            }

            XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);

            // A time step index of -1 or below leaves the scenario's current step unchanged.
            if (ActiveScenario != null && ActiveTimeStepIndex > -1)
            {
                ActiveScenario.ActiveTimeStep = ActiveTimeStepIndex;
            }

            if (XtraReportLibrary.EnableCodeTimer)
            {
                // For a flex table model the logged name comes from its inner model; for other
                // element models from the model itself, otherwise it stays empty.
                string name = "";
                if (TableEditorModel is Syrofen.Framework.EditorModel.FlexTableEditorModel)
                {
                    name = ((ElementEditorModelBase)(object)(TableEditorModel as Syrofen.Framework.EditorModel.FlexTableEditorModel).TableEditorModel).Name;
                }
                else if (TableEditorModel is ElementEditorModelBase)
                {
                    name = (TableEditorModel as ElementEditorModelBase).Name;
                }
                XtraReportLibrary.Log(LogType.BeforePrint, name + ".XtraReportTableBoundSection.Detail_BeforePrint");
            }

            XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
        }

        /// <summary>
        /// Runs for each printed record: reads the total count stored in the row's Tag by
        /// CreateRow, syncs CurrentPosition with the subreport's row index, then recomputes every
        /// cell's borders.
        /// </summary>
        private void DataTableRow_BeforePrint(object sender, PrintEventArgs e)
        {
            XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);

            XRTableRow row = (XRTableRow)sender;

            // Unboxing assumes Tag still holds the int set in CreateRow.
            int totalTableEditorModelCount = (int)row.Tag;

            //sync up page - database index to property
            CurrentPosition = this.Subreport.CurrentRowIndex;

            for (int i = 0; i < row.Cells.Count; i++)
            {
                AssignBorders(i, totalTableEditorModelCount, row.Cells[i]);
            }
            XtraReportLibrary.Log(LogType.BeforePrint, "AssignBorders::CurrentPosition:  " + CurrentPosition.ToString());

            XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
        }

        /// <summary>
        /// With borders on, picks each cell's sides from the record position. Example: with 3
        /// records, position 0 gives left and right for column 0 and right elsewhere; position 2
        /// adds bottom to each cell and left to the first cell; position 1 gives left and right for
        /// column 0 and right elsewhere.
        /// </summary>
        private void AssignBorders(int i, int totalTableEditoModelCount, XRTableCell cell)
        {
            if (UseBorders)
            {
                cell.Borders = BorderSide.None;
                cell.Borders = BorderSide.Right;

                if (CurrentPosition == 0)//first row
                {
                    if (ColumnIndices[i] == 0)
                    {
                        //first column and row has a left and right border
                        cell.Borders = BorderSide.Left | BorderSide.Right;
                    }

                    // A single-record table closes its only row with a bottom border here, because
                    // the last-row branch below requires more than one record.
                    if (totalTableEditoModelCount == 1)
                    {
                        //add bottom for oneliners
                        cell.Borders |= BorderSide.Bottom;
                    }
                }
                else if (totalTableEditoModelCount > 1 && CurrentPosition == totalTableEditoModelCount - 1)
                {
                    //last element in table (one element tables do not get this pass)
                    cell.Borders |= BorderSide.Bottom; //last cell - add bottom

                    // A cell with no previous cell is the row's first, so it also gets a left
                    // edge.
                    if (cell.PreviousCell == null)
                    {
                        cell.Borders |= BorderSide.Left; //single cell in its own report - add left
                    }
                }
                else if (ColumnIndices[i] == 0)
                {
                    //row has a left and right border
                    cell.Borders = BorderSide.Left | BorderSide.Right;
                }
                else
                {
                    cell.Borders = BorderSide.Right;
                }

                // When the table starts past model column 0, no cell matches the column-0 rule, so
                // the row's first cell gets its left edge here.
                if (ColumnIndices[0] > 0 && cell.PreviousCell == null)
                {
                    cell.Borders |= BorderSide.Left; //long cell - add left
                }
            }
        }

        /// <summary>
        /// Reapplies computed widths to the header cells when the header table prints, then
        /// detaches itself in the outer finally, so it runs at most once per subscription,
        /// including on cancellation.
        /// </summary>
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

                HeaderTable.BeginInit();
                try
                { 

                    for (int i = 0; i < ColumnIndices.Length; i++)
                    {
                        ColumnDefinition columnDefinition = null;
                        XRTableCell cell = null;

                        if (!IncludeRowHeader)
                        {
                            columnDefinition = TableEditorModel.ColumnDefinitions[ColumnIndices[i]] as ColumnDefinition;
                            // Without a row header, cells are found by their "<field>_Header"
                            // name; with one, they are found by the value ColumnIndices[i] rather
                            // than by position i.
                            cell = HeaderTable.Rows.LastRow.Cells[columnDefinition.FieldDefinition.Name + "_Header"] as XRTableCell;
                        }
                        else
                        {
                            cell = HeaderTable.Rows.LastRow.Cells[ColumnIndices[i]] as XRTableCell;
                        }

                        // Only positions covered by ComputedColumnWidths change; the rest keep
                        // their current width.
                        if (ComputedColumnWidths != null && i < ComputedColumnWidths.Length)
                        {
                            cell.Width = ComputedColumnWidths[i];
                        }
                    }
                }
                finally
                {
                    HeaderTable.EndInit();
                }
            }
            finally
            {
                if (XtraReportLibrary.EnableCodeTimer)
                {
                    string name = "";
                    if (TableEditorModel is Syrofen.Framework.EditorModel.FlexTableEditorModel)
                    {
                        name = ((ElementEditorModelBase)(object)(TableEditorModel as Syrofen.Framework.EditorModel.FlexTableEditorModel).TableEditorModel).Name;
                    }
                    else if (TableEditorModel is ElementEditorModelBase)
                    {
                        name = (TableEditorModel as ElementEditorModelBase).Name;
                    }
                    XtraReportLibrary.Log(LogType.BeforePrint, name + ": XtraReportTableBoundSection.HeaderTable_BeforePrint");
                }

                XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);

                // Detaching here is inside the finally block, so it also happens after the cancel
                // path returns early.
                this.HeaderTable.BeforePrint -= this.HeaderTable_BeforePrint;
            }
        }
        #endregion //Helpers
    }
}
