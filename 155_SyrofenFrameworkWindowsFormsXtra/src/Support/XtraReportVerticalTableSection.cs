/*
 * Builds a two-column vertical table subreport, with a label cell and a value cell for each column
 * definition of the table editor model, under a group header band that shows the section label on
 * every page. GenerateSection rebuilds the rows, then LoadDataTable copies every model record into
 * a DataSet table and BindDataTable binds each row's cells to that table's label and value
 * columns. Rows and bindings are matched by index, so both must walk the same column definitions
 * in the same order. CurrentPosition is shared state: the generate and regenerate methods reset it
 * to zero, and VerticalTable_BeforePrint writes values for that record and then advances it.
 */
using System.Data;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    /// <summary>
    /// Section whose subreport prints each model record as a block of rows, one row per column
    /// definition, rather than one table row per record.
    /// </summary>
    public class XtraReportVerticalTableSection : XtraReportTableSectionBase
    {
        #region Fields

        #region Private Member Variables
        
        /// <summary>
        /// Created on first access by the Subreport property, so Section and every method share one
        /// instance.
        /// </summary>
        private XtraVerticalTableSubreport m_subreport;
		
        private ITableEditorModel m_tableEditorModel;
        private XtraReport m_masterReport;
        private MeasureStringDelegate m_measureStringDelegate;

        /// <summary>
        /// Index of the model record whose values VerticalTable_BeforePrint writes next.
        /// </summary>
        private int m_intCurrentPosition;

        #endregion
        #endregion

        #region Constructors

        /// <param name="label">If specified, this label acts as the 'header' for this table.</param>
        /// <param name="tableEditorModel">The IEditorModel whose DataSource and column definitions drive the construction of this table.</param>
        public XtraReportVerticalTableSection(string name, string label, IReportGenerator generator, ITableEditorModel tableEditorModel)
            : base(name, label, generator)
        {
            this.ReportSectionType = ReportSectionType.Table;
            m_tableEditorModel = tableEditorModel;
            // Lets a generator call RegenerateSection instead of rebuilding the section.
            this.SupportsRegeneration = true;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Casts args[1] to the master report and args[2] to the measuring delegate, so callers
        /// must put those types at those positions or the casts throw.
        /// </summary>
        public override bool GenerateSection(params object[] args)
        {
            this.MasterReport = (XtraReport)args[1];
            this.MeasureStringDelegate = (MeasureStringDelegate)args[2];
            
            // The table is 15 units narrower than the master page: for example, a page width of
            // 750 gives a table width of 735.
            int pageWidth = XtraReportLibrary.GetPageWidth(this.MasterReport) - 15;

            this.Subreport.xrVerticalTable.Rows.Clear();
            this.Subreport.xrVerticalTable.Width = pageWidth;
            this.Subreport.xrVerticalTable.StylePriority.UseBorders = false;

            // Despite the name, the label column gets one fifth of the table width: 735 / 5 = 147
            // by integer division, which leaves 588 for the value cell.
            int halfTableWidth = this.Subreport.xrVerticalTable.Width / 5;
            Font standardFont = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);

            // Tahoma 8.25 stays in use unless a custom font is both requested and valid.
            if (this.UseCustomFont && this.IsValidCustomFont())
            {
                standardFont = new Font(this.FontFamilyName, this.FontSize, FontStyle.Regular, GraphicsUnit.Point);
            }

            GroupHeaderBand labelBand = (GroupHeaderBand)this.Subreport.Bands[BandKind.GroupHeader];
            
            // A subreport without a group header band gets a new one of height 18, so later calls
            // reuse the existing band.
            if (labelBand == null)
            {
                this.Subreport.Bands.Add(new GroupHeaderBand());
                labelBand = (GroupHeaderBand)this.Subreport.Bands[BandKind.GroupHeader];
                labelBand.Height = 18;
            }

            labelBand.Visible = this.DisplayGroupHeader;
            labelBand.KeepTogether = true; //instructs the renderer to render the entire band on the same page.
            labelBand.RepeatEveryPage = true; //this ensures the header shows up every page
            labelBand.GroupUnion = GroupUnion.None;

            int width = pageWidth;
            
            // One-row, one-cell table that holds the section label, 50 units narrower than the
            // page width.
            XRTable labelTable = XRTable.CreateTable(new Rectangle(x: 0, y: 0, width: width - 50, height: 15), 1, 1);
            labelTable.StylePriority.UseBorders = false;
            labelTable.StylePriority.UseBorderWidth = false;
            labelTable.StylePriority.UseFont = false;
            labelTable.AnchorVertical = VerticalAnchorStyles.None;

            XRTableRow headerTableRow = labelTable.Rows.FirstRow;
                       
            XRTableCell headerTableCell = headerTableRow.Cells[0];
            headerTableCell.TextAlignment = TextAlignment.TopCenter;
            headerTableCell.Font = new Font("Tahoma", 10f, FontStyle.Bold, GraphicsUnit.Point);
            headerTableCell.Text = this.Label;
            headerTableCell.WordWrap = true;
            headerTableCell.Multiline = true;
            headerTableCell.StylePriority.UseFont = false;
            this.Subreport.xrVerticalTable.Top = 0;
           
            // A custom alignment replaces the default TopCenter with a Middle variant, and any
            // other enum value keeps TopCenter. The custom font is applied only if it is valid.
            if (this.GroupHeaderSettings.UseCustomFont)
            {
                if (this.GroupHeaderSettings.IsValidCustomFont())
                {
                    headerTableCell.Font = new Font(this.GroupHeaderSettings.FontFamilyName, this.GroupHeaderSettings.FontSize);
                }

                switch (this.GroupHeaderSettings.TextAlignment)
                {
                    case ColumnDefinitionHorizontalAlignment.Left:
                        headerTableCell.TextAlignment = TextAlignment.MiddleLeft;
                        break;
                    case ColumnDefinitionHorizontalAlignment.Right:
                        headerTableCell.TextAlignment = TextAlignment.MiddleRight;
                        break;
                    case ColumnDefinitionHorizontalAlignment.Center:
                        headerTableCell.TextAlignment = TextAlignment.MiddleCenter;
                        break;
                }
            }

            // Clearing first keeps repeated generation from stacking several label tables in the
            // band.
            labelBand.Controls.Clear();
            labelBand.Controls.Add(labelTable);

            // A custom bookmark label overrides the section label, and a null result becomes an
            // empty string. The bookmark must be set here, before the loop below reuses
            // headerTableCell for the row cells.
            if (this.UseBookmark)
            {
                string tbl = this.Label;

                if (this.UseCustomBookmark)
                {
                    tbl = this.CustomBookmarkLabel;
                }

                if (tbl == null)
                {
                    tbl = string.Empty;
                }

                headerTableCell.Bookmark = tbl;
            }

            // Each column definition adds one row. BeginInit and EndInit sit in try/finally, so
            // the table leaves init mode even if a cast or cell setup throws.
            for (int i = 0; i < this.TableEditorModel.ColumnDefinitions.Count; i++)
            {
                this.Subreport.xrVerticalTable.BeginInit();

                try
                {
                    ColumnDefinition colDef = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];

                    headerTableRow = new XRTableRow();
                    this.InitializeRow(headerTableRow, standardFont);

                    headerTableCell = new XRTableCell();
                    this.InitializeCell(headerTableCell, standardFont);

                    XRTableCell valueTableCell = new XRTableCell();
                    this.InitializeCell(valueTableCell, standardFont);

                    headerTableRow.Cells.Add(headerTableCell);
                    headerTableRow.Cells.Add(valueTableCell);

                    headerTableCell.Text = colDef.Label;

                    //BidsPlus-1208 - Show units for unitized field definitions
                    if (colDef.FieldDefinition is IUnitizedFieldDefinition)
                    {
                        Unit displayUnit = (colDef.FieldDefinition as IUnitizedFieldDefinition).DisplayUnit;
                        // Unit text is appended only when the unit has a non-empty label and is
                        // not Unit.None.
                        if (displayUnit.Label != string.Empty && displayUnit != Unit.None)
                        {
                            headerTableCell.Text += TextManager.Current["hfwfda.BasicTabularReportUnitizedFieldDefinitionReportColumnHeaderControlLabel", displayUnit.Label];
                        }
                    }

                    headerTableCell.Width = halfTableWidth;

                    valueTableCell.Text = string.Empty;
                    valueTableCell.Width = this.Subreport.xrVerticalTable.Width - headerTableCell.Width;

                    // The left padding of 25 sets the value text apart from its label.
                    valueTableCell.Padding = new PaddingInfo(25, 0, 0, 0);

                    // The first row gets a top border and the last row a bottom border. With a
                    // single column definition, the i == 0 branch wins, so that row gets only a
                    // top border.
                    if (i == 0)
                    {
                        headerTableRow.Borders = BorderSide.Top;
                    }
                    else if (i == this.TableEditorModel.ColumnDefinitions.Count - 1)
                    {
                        headerTableRow.Borders = BorderSide.Bottom;
                    }
                    else
                    {
                        headerTableRow.Borders = BorderSide.None;
                    }

                    this.Subreport.xrVerticalTable.Rows.Add(headerTableRow);

                    // The table height grows by each added row's height.
                    this.Subreport.xrVerticalTable.Height += headerTableRow.Height;
                }
                finally
                {
                    this.Subreport.xrVerticalTable.EndInit();
                }
            }

            // The timer for the DataTable log type runs only across the load and bind steps.
            XtraReportLibrary.ResumeCodeTimer(LogType.DataTable);

            this.LoadDataTable();
            XtraReportLibrary.Log(LogType.DataTable, this.Name + ".XtraReportVerticalSection.LoadDataTable");

            this.BindDataTable();
            XtraReportLibrary.Log(LogType.DataTable, this.Name + ".XtraReportVerticalSection.BindDataTable");
            
            XtraReportLibrary.PauseCodeTimer(LogType.DataTable);
           
            // Printing starts from the first model record.
            this.CurrentPosition = 0;
            return true;
        }
        
        /// <summary>
        /// Regeneration keeps the existing rows and bindings and only resets the position and
        /// refits the width. The width is the page width minus twice the table's left offset, so a
        /// left offset of 10 on a 750-wide page gives 730.
        /// </summary>
        public override bool RegenerateSection(params object[] args)
        {
            this.MasterReport = (XtraReport)args[1];
            this.MeasureStringDelegate = (MeasureStringDelegate)args[2];

            this.CurrentPosition = 0;

            this.Subreport.xrVerticalTable.Width = XtraReportLibrary.GetPageWidth(this.MasterReport) - (Subreport.xrVerticalTable.Left * 2);
            
            return true;
        }
        #endregion
       
        #region Public Properties
        public override object Section
        {
            get { return this.Subreport; }
        }
        #endregion

        #region Private Helper Methods
        /// <summary>
        /// The table is named after the section and has two string columns per column definition:
        /// field name plus "Label", and the field name itself. Two definitions with the same field
        /// name would produce a duplicate column name, which DataTable rejects with an exception.
        /// An empty model gives a table with columns but no rows.
        /// </summary>
        private void LoadDataTable()
        {
            this.InitializeDataSet(this.Name);

            DataTable dataTable = new DataTable(this.Name);

            this.BoundDataSet.Tables.Add(dataTable);

            for (int i = 0; i < this.TableEditorModel.ColumnDefinitions.Count; i++)
            {
                ColumnDefinition columnDefinition = (ColumnDefinition)this.TableEditorModel.ColumnDefinitions[i];

                DataColumn labelColumn = new DataColumn(columnDefinition.FieldDefinition.Name + "Label");
                dataTable.Columns.Add(labelColumn);

                DataColumn dataColumn = new DataColumn(columnDefinition.FieldDefinition.Name, typeof(string));
                dataTable.Columns.Add(dataColumn);
            }

            dataTable.BeginLoadData();
            try
            {
                // Each model record becomes one data row, and the label column repeats the
                // definition label in every row.
                for (int i = 0; i < this.TableEditorModel.Count; i++)
                {
                    DataRow row = dataTable.NewRow();

                    for (int j = 0; j < this.TableEditorModel.ColumnDefinitions.Count; j++)
                    {
                        ColumnDefinition columnDefinition = (ColumnDefinition)this.TableEditorModel.ColumnDefinitions[j];                        
                        
                        row[columnDefinition.FieldDefinition.Name + "Label"] = columnDefinition.Label;

                        XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                        row[columnDefinition.FieldDefinition.Name] = this.GetDisplayValueAt(columnDefinition, i, null);
                        XtraReportLibrary.Log(LogType.GetValue, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.XtraReportVerticalTableSection.GetDisplayValueAt", dataTable.TableName));
                        XtraReportLibrary.PauseCodeTimer(LogType.GetValue);
                    }

                    dataTable.Rows.Add(row);
                }
            }
            finally
            {
                // These steps run in finally, so the table leaves load mode and commits the rows
                // that were added even if reading a value throws.
                dataTable.AcceptChanges();
                dataTable.EndLoadData();
            }
        }

        /// <summary>
        /// Relies on Tables[0] being the table LoadDataTable added and on row i of the vertical
        /// table matching column definition i, as GenerateSection builds them.
        /// </summary>
        private void BindDataTable()
        {
            DataTable dataTable = this.BoundDataSet.Tables[0];
            for (int i = 0; i < this.TableEditorModel.ColumnDefinitions.Count; i++)
            {
                ColumnDefinition cd = (ColumnDefinition)this.TableEditorModel.ColumnDefinitions[i];

                XRTableRow detailRow = this.Subreport.xrVerticalTable.Rows[i];
                XRTableCell keyTableCell = detailRow.Cells[0];
                XRTableCell valueTableCell = detailRow.Cells[1];

                // Binding paths take the form "TableName.FieldLabel" and "TableName.Field",
                // matching the column names created in LoadDataTable.
                keyTableCell.DataBindings.Add(new XRBinding("Text", (object)null, dataTable.TableName + "." + cd.FieldDefinition.Name + "Label", string.Empty));

                valueTableCell.DataBindings.Add(new XRBinding("Text", (object)null, dataTable.TableName + "." + cd.FieldDefinition.Name, string.Empty));
            }

            this.Subreport.DataSource = this.BoundDataSet;

            //Instructs the report subreport to use the DataTable whose name matches the Name of the row band's control.
            this.Subreport.DataMember = dataTable.TableName;
        }

        /// <summary>
        /// Rows may grow or shrink with their content and are kept on one page.
        /// </summary>
        private void InitializeRow(XRTableRow row, Font standardFont)
        {
            row.CanGrow = true;
            row.CanShrink = true;
            row.KeepTogether = true;
            row.StylePriority.UseBorders = false;
            row.StylePriority.UseBorderWidth = false;

            row.Font = standardFont;
        }

        /// <summary>
        /// Cells wrap multiline text and grow with it, so long values extend the row rather than
        /// being clipped.
        /// </summary>
        private void InitializeCell(XRTableCell cell, Font standardFont)
        {
            cell.CanGrow = true;
            cell.CanShrink = true;
            cell.KeepTogether = true;
		 	cell.Multiline = true;
			cell.WordWrap = true;
			cell.StylePriority.UseBorderWidth = true;
			cell.StylePriority.UseBorders = true;
            
            cell.Font = standardFont;
        }
        #endregion
             
        #region Private Properties
        private XtraVerticalTableSubreport Subreport
        {
            get
            {
                if (m_subreport == null)
                {
                    m_subreport = new XtraVerticalTableSubreport();
                }

                return m_subreport;
            }
        }
        #endregion

        #region Private Properties

        private ITableEditorModel TableEditorModel
        {
            get { return m_tableEditorModel; }
        }

        private XtraReport MasterReport
        {
            get { return m_masterReport; }
            set { m_masterReport = value; }
        }

        private MeasureStringDelegate MeasureStringDelegate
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

        private int CurrentPosition
        {
            get { return m_intCurrentPosition; }
            set { m_intCurrentPosition = value; }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Writes the display values of the record at CurrentPosition into the value cells,
        /// overwriting their text, then advances CurrentPosition. A cancel seen before the loop
        /// returns without advancing. A cancel seen inside the loop breaks, but progress is still
        /// reported and the position still advances. The finally block logs and pauses the timer on
        /// every path.
        /// </summary>
        private void VerticalTable_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            try
            {
                XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);

                if (this.IsCancelled)
                {
                    e.Cancel = true;
                    return;
                }

                for (int i = 0; i < this.Subreport.xrVerticalTable.Rows.Count; i++)
                {
                    if (this.IsCancelled)
                    {
                        e.Cancel = true;
                       
                        break;
                    }

                    XRTableRow detailRow = this.Subreport.xrVerticalTable.Rows[i];
                    XRTableCell valueTableCell = detailRow.Cells[1];
                   
                    // The bottom border goes on the last row only when the last model record
                    // prints: with Count 3, that is when CurrentPosition is 2. The blocks before
                    // it get no bottom line.
                    if (i == 0)
                    {
                        detailRow.Borders = BorderSide.Top;
                    }
                    else if (i == this.Subreport.xrVerticalTable.Rows.Count - 1 && CurrentPosition == this.TableEditorModel.Count - 1)
                    {
                        detailRow.Borders = BorderSide.Bottom;
                    }
                    else
                    {
                        detailRow.Borders = BorderSide.None;
                    }

                    XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                    valueTableCell.Text = this.GetDisplayValueAt((ColumnDefinition)this.TableEditorModel.ColumnDefinitions[i], this.CurrentPosition, null).ToString();
                    
                                      
                    XtraReportLibrary.Log(LogType.GetValue, "XtraReportVerticalTableSection.GetDisplayValueAt");
                    XtraReportLibrary.PauseCodeTimer(LogType.GetValue);
                }

                // int.MinValue is passed as the progress value instead of a computed percentage.
                this.OnReportProgressUpdated(int.MinValue);

                CurrentPosition++;
            }
            finally
            {
                XtraReportLibrary.Log(LogType.BeforePrint, Name + ".XtraReportVerticalTableSection.VerticalTable_BeforePrint");
                XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
            }
           
        }
        #endregion

    }
}
