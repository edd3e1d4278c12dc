/*
 * Renders one report section as a single two-column table of label and value pairs, with one row
 * per field definition, for a given element id. GenerateSection and RegenerateSection both read
 * the element id and the host XtraReport from args. They point the left-table indices at every
 * field, empty the right side, and size the columns from the page width. GenerateSection also
 * drops the unit column, builds the DataTable in LoadDataSet, binds it in BindDataSet, then wires
 * events and the bookmark. RegenerateSection only redoes visibility and widths, and the group
 * header band and its border lines follow UseGroupHeader.
 */
using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportScenarioSection : XtraReportSection
    {
        #region ctor
        public XtraReportScenarioSection(string name, string label, IReportGenerator generator)
            : base(name, label, generator)
        {
        }
        #endregion

        #region Private Consts
        /// <summary>
        /// Fixed width of the label column; the value column gets whatever is left of the page
        /// width.
        /// </summary>
        private const int CELLVALUEWIDTH = 200;
        #endregion

        #region Overrides
        public override bool GenerateSection(params object[] args)
        {
            // args[0] must be an int and args[1] an XtraReport; a shorter array or other types
            // make these lines throw before anything is changed.
            ElementId = (int)args[0];
            XtraReport xtraReport = (XtraReport)args[1];

            int pageWidth = XtraReportLibrary.GetPageWidth(xtraReport) - 50;

            Subreport.xrLeftTable.Visible = true;
            Subreport.xrRightTable.Visible = false;

            // Every field goes to the left table. With 5 definitions this gives LeftCount 5,
            // LeftStartIndex 0 and LeftEndIndex 4, and the right side stays at zero because
            // HasRightTable is false.
            LeftCount = FieldDefinitions.Count;
            LeftStartIndex = 0;
            LeftEndIndex = FieldDefinitions.Count - 1;
            LeftIndex = LeftStartIndex;

            RightCount = 0;
            RightEndIndex = 0;
            RightStartIndex = 0;
            RightIndex = 0;

            // The unit column is removed because HasUnitLabel is false; RegenerateSection does not
            // repeat this step.
            Subreport.xrLeftTable.DeleteColumn(Subreport.xrLeftTableCellUnitLabel);
            Subreport.xrRightTable.Visible = false;

            // Example: a page width of 800 gives pageWidth 750, and with a table Left of 10 the
            // table is 740 wide, the label cell 200 and the value cell 550.
            Subreport.xrLeftTable.Width = pageWidth - Subreport.xrLeftTable.Left;
            Subreport.xrLeftTableCellLabel.Width = CELLVALUEWIDTH;
            Subreport.xrLeftTableCellValue.Width = pageWidth - CELLVALUEWIDTH;

            // The timer brackets both loading and binding, and each Log call records the time
            // under the DataTable log type.
            XtraReportLibrary.ResumeCodeTimer(LogType.DataTable);
            // LoadDataSet must run before BindDataSet, which reads the table this call adds.
            LoadDataSet();
            XtraReportLibrary.Log(LogType.DataTable, Name + ".XtraReportScenarioSection.LoadDataTable");
            BindDataSet();
            XtraReportLibrary.Log(LogType.DataTable, Name + ".XtraReportScenarioSection.BindDataSet");
            XtraReportLibrary.PauseCodeTimer(LogType.DataTable);

            InitializeEvents();

            Subreport.xrBorder.Visible = UseGroupHeader;
            Subreport.xrLineCategoryBottom.Visible = UseGroupHeader;
            Subreport.xrLineCategoryTop.Visible = UseGroupHeader;

            BindBookmark();

            Subreport.Bands[BandKind.GroupHeader].Visible = UseGroupHeader;
            Subreport.Bands[BandKind.GroupFooter].Visible = UseGroupHeader;

            if (UseGroupHeader)
            {
                Subreport.xrLabelCategory.Text = Label;
                Subreport.xrLabelCategory.Width = pageWidth / 2;
                Subreport.xrBorder.Width = pageWidth - Subreport.xrBorder.Left;
                Subreport.xrLineCategoryTop.Width = pageWidth - Subreport.xrLineCategoryTop.Left;
                Subreport.xrLineCategoryBottom.Width = pageWidth - Subreport.xrLineCategoryBottom.Left;
            }

            return true;
        }

        public override bool RegenerateSection(params object[] args)
        {
            ElementId = (int)args[0];
            XtraReport xtraReport = (XtraReport)args[1];

            int pageWidth = XtraReportLibrary.GetPageWidth(xtraReport) - 50 - Subreport.xrLeftTable.Left;

            Subreport.xrLeftTable.Visible = true;
            Subreport.xrRightTable.Visible = false;

            LeftCount = FieldDefinitions.Count;
            LeftStartIndex = 0;
            LeftEndIndex = FieldDefinitions.Count - 1;
            LeftIndex = LeftStartIndex;

            RightCount = 0;
            RightEndIndex = 0;
            RightStartIndex = 0;
            RightIndex = 0;

            Subreport.xrRightTable.Visible = false;

            Subreport.xrLeftTable.Width = pageWidth - Subreport.xrLeftTable.Left;
            Subreport.xrLeftTableCellLabel.Width = CELLVALUEWIDTH;
            Subreport.xrLeftTableCellValue.Width = pageWidth - CELLVALUEWIDTH;
            if (!UseGroupHeader)
            {
                Subreport.xrBorder.Visible = false;
                Subreport.xrLineCategoryBottom.Visible = false;
                Subreport.xrLineCategoryTop.Visible = false;

                Subreport.Bands[BandKind.GroupHeader].Visible = false;
                Subreport.Bands[BandKind.GroupFooter].Visible = false;
            }
            else
            {
                Subreport.xrLabelCategory.Text = Label;
                Subreport.xrLabelCategory.Width = pageWidth / 2;
                Subreport.xrBorder.Width = pageWidth - Subreport.xrBorder.Left;
                Subreport.xrLineCategoryTop.Width = pageWidth - Subreport.xrLineCategoryTop.Left;
                Subreport.xrLineCategoryBottom.Width = pageWidth - Subreport.xrLineCategoryBottom.Left;
            }
            return true;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Adds a new table, named after the section, to BoundDataSet with string Label and Value
        /// columns. The loop runs from LeftStartIndex up to LeftCount, so every field definition
        /// becomes one row, and zero definitions give an empty table.
        /// </summary>
        protected override void LoadDataSet()
        {
            DataTable dataTable = new DataTable(Name);
            BoundDataSet.Tables.Add(dataTable);

            DataColumn labelColumn = new DataColumn("Label", typeof(string));
            DataColumn valueColumn = new DataColumn("Value", typeof(string));

            dataTable.Columns.Add(labelColumn);
            dataTable.Columns.Add(valueColumn);

            dataTable.BeginLoadData();
            try
            {
                for (int i = LeftStartIndex; i < LeftCount; i++)
                {
                    DataRow row = dataTable.NewRow();
                    IFieldDefinition fieldDefinition = FieldDefinitionAt(i);

                    row[labelColumn] = fieldDefinition.Label;

                    XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                    // The value is fetched per field for the current ElementId and timed
                    // separately under the GetValue log type.
                    row[valueColumn] = GetDisplayValue(fieldDefinition, ElementId);
                    XtraReportLibrary.Log(LogType.GetValue, dataTable.TableName + ".XtraReportScenarioSection.GetDisplayValue");
                    XtraReportLibrary.PauseCodeTimer(LogType.GetValue);

                    dataTable.Rows.Add(row);
                }
            }
            finally
            {
                // Running in finally commits and ends loading even if GetDisplayValue throws, so
                // rows added before the failure stay in the table.
                dataTable.AcceptChanges();
                dataTable.EndLoadData();
            }
        }

        /// <summary>
        /// Takes Tables[0], which relies on the table from LoadDataSet being the first in
        /// BoundDataSet. The bindings use a null data source with a "TableName.Column" member, so
        /// they resolve against Subreport.DataSource, set at the end. The BeginInit and EndInit
        /// calls enclose the cell changes.
        /// </summary>
        protected override void BindDataSet()
        {
            DataTable dataTable = BoundDataSet.Tables[0];

            Subreport.xrLeftTable.BeginInit();
            Subreport.xrRightTable.BeginInit();

            SetStandardFont(Subreport.xrLeftTableCellLabel);
            SetStandardFont(Subreport.xrLeftTableCellValue);

            Subreport.xrLeftTableCellLabel.TextAlignment = TextAlignment.MiddleLeft;
            Subreport.xrLeftTableCellValue.TextAlignment = TextAlignment.MiddleLeft;

            Subreport.xrLeftTableCellLabel.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".Label", ""));
            Subreport.xrLeftTableCellValue.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".Value", ""));

            Subreport.xrLeftTable.EndInit();
            Subreport.xrRightTable.EndInit();

            Subreport.DataSource = BoundDataSet;
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// False tells the base class there is no unit column, matching the DeleteColumn call in
        /// GenerateSection.
        /// </summary>
        protected override bool HasUnitLabel
        {
            get { return false; }
        }

        /// <summary>
        /// False keeps all fields in the left table, matching the zeroed right indices.
        /// </summary>
        protected override bool HasRightTable
        {
            get { return false; }
        }
        #endregion
    }
}
