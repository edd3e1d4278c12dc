/*
 * Base for report sections that show a table editor model. It holds the section's layout and font
 * settings, checks whether the chosen custom font can be built, and turns a table model into a
 * DataSet holding one string-typed DataTable. LoadDataTable builds that table row by row from the
 * model's column definitions, with an optional row-header column first, and attaches it to
 * BoundDataSet only once every row is in. Subclasses read BoundDataSet afterwards or supply their
 * own set through InitializeDataSet or SetBoundDataTable. GetAlignment and the GetControlWidth
 * override give each column's text alignment and a width based on pixels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public abstract class XtraReportTableSectionBase : ReportSectionBase, ITableReportSection
    {
        #region Private Member Variables
        private bool m_boolDisplayGroupHeader;
        private bool m_boolUseColumnWidthInCharacters;
        private bool m_boolUseBorders;
        private bool m_boolWrapTable;
        /// <summary>
        /// -1 means no time step has been chosen; LoadDataTable passes the index to ActiveScenario
        /// only when it is above -1 and a scenario is set.
        /// </summary>
        private int m_intActiveTimeStepIndex = -1;
        private IScenario m_activeScenario;
        private bool m_boolIsFlexTable;
        private bool m_boolUseCustomFont;
        /// <summary>
        /// Default family and size used when a custom font is requested but not changed;
        /// IsValidCustomFont checks whatever values these hold.
        /// </summary>
        private String m_stringFontFamilyName = "Tahoma";
        private float m_floatFontSize = 8.25F;
        private bool m_boolUseMultipleColumns;
        private int m_intColumns;
        private IReportSectionHeaderSettings m_headerSettings;
        private bool m_boolKeepTogether;
        private bool m_boolIncludeRowHeader;
        /// <summary>
        /// Null until LoadDataTable, InitializeDataSet or SetBoundDataTable assigns it; each of
        /// those replaces the whole set rather than adding to it.
        /// </summary>
        private DataSet m_dataSet;
        private int[] m_computedColumnWidths;
        private int m_intComputedTableWidth;
        private bool m_boolShowRowHeaderOnTableEmpty = true;
        private int m_intMinTableWidth = 649;
        private bool m_boolUseColumWidthAsPercentage;
        private bool m_boolUseDataTable = true;
        #endregion Private Member Variables

        #region Constructors
        public XtraReportTableSectionBase(string name, string label, IReportGenerator generator)
            : base(name, label, generator)
        {
            // Starts the column count at 1 instead of the int default of 0.
            Columns = 1;  //only way to set the number of columns
        }
        #endregion Constructors

        /// <summary>
        /// Tests the font settings without keeping a font. A null or empty family name, or a size
        /// of zero or less, fails at once; for example, FontSize 0 returns false without building
        /// anything. Otherwise a Font is constructed and disposed straight away so no handle is
        /// held, and any exception from the constructor turns into false.
        /// </summary>
        public bool IsValidCustomFont()
        {
            if (FontFamilyName == null || FontFamilyName == "" || FontFamilyName == String.Empty)
            {
                return false;
            }

            if (FontSize <= 0)
            {
                return false;
            }

            bool boolRetVal = false;
            try
            {
                Font font = new Font(FontFamilyName, FontSize);
                font.Dispose();
                boolRetVal = true;
            }
            catch
            {
                boolRetVal = false;
            }

            return boolRetVal;
        }
        #region Public Properties
        public bool DisplayGroupHeader
        {
            get { return m_boolDisplayGroupHeader; }
            set { m_boolDisplayGroupHeader = value; }
        }

        public bool UseColumnWidthInCharacters
        {
            get { return m_boolUseColumnWidthInCharacters; }
            set
            {
                m_boolUseColumnWidthInCharacters = value;
            }
        }

        public bool UseBorders
        {
            get { return m_boolUseBorders; }
            set { m_boolUseBorders = value; }
        }
        public int MinTableWidth
        {
            get { return m_intMinTableWidth; }
            set { m_intMinTableWidth = value; }
        }
        #endregion Public Properties

        #region Base Property And Method Overrides
        /// <summary>
        /// Reports every table section as valid whatever its settings; subclasses can override
        /// this.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
        #endregion Base Property And Method Overrides

        #region ITableReportSection Implementation
        public bool WrapTable
        {
            get { return m_boolWrapTable; }
            set { m_boolWrapTable = value; }
        }

        public int ActiveTimeStepIndex
        {
            get { return m_intActiveTimeStepIndex; }
            set { m_intActiveTimeStepIndex = value; }
        }

        public IScenario ActiveScenario
        {
            get { return m_activeScenario; }
            set { m_activeScenario = value; }
        }

        public bool IsFlexTable
        {
            get { return m_boolIsFlexTable; }
            set { m_boolIsFlexTable = value; }
        }

        public bool UseCustomFont
        {
            get { return m_boolUseCustomFont; }
            set { m_boolUseCustomFont = value; }
        }

        public string FontFamilyName
        {
            get { return m_stringFontFamilyName; }
            set { m_stringFontFamilyName = value; }
        }

        public float FontSize
        {
            get { return m_floatFontSize; }
            set { m_floatFontSize = value; }
        }

        public bool UseMultipleColumns
        {
            get { return m_boolUseMultipleColumns; }
            set { m_boolUseMultipleColumns = value; }
        }

        public int Columns
        {
            get { return m_intColumns; }
            set { m_intColumns = value; }
        }

        /// <summary>
        /// Created on first read and then reused, so callers that change the returned object change
        /// this section's settings; there is no setter.
        /// </summary>
        public IReportSectionHeaderSettings GroupHeaderSettings
        {
            get
            {
                if (m_headerSettings == null)
                {
                    m_headerSettings = new ReportSectionHeaderSettings();
                }
                return m_headerSettings;
            }
        }

        public bool KeepTogether
        {
            get { return m_boolKeepTogether; }
            set { m_boolKeepTogether = value; }
        }

        public bool IncludeRowHeader
        {
            get { return m_boolIncludeRowHeader; }
            set { m_boolIncludeRowHeader = value; }
        }

        public bool UseDataTable
        {
            get { return m_boolUseDataTable; }
            set { m_boolUseDataTable = value; }
        }

        public int[] ComputedColumnWidths
        {
            get { return m_computedColumnWidths; }
            set { m_computedColumnWidths = value; }
        }

        public int ComputedTableWidth
        {
            get { return m_intComputedTableWidth; }
            set { m_intComputedTableWidth = value; }
        }

        public bool ShowRowHeaderOnTableEmpty
        {
            get { return m_boolShowRowHeaderOnTableEmpty; }
            set { m_boolShowRowHeaderOnTableEmpty = value; }
        }

        public bool UseColumWidthAsPercentage
        {
            get { return m_boolUseColumWidthAsPercentage; }
            set { m_boolUseColumWidthAsPercentage = value; }
        }

        /// <summary>
        /// Explicit interface member that forwards both get and set to the base class property of
        /// the same name.
        /// </summary>
        bool ITableReportSection.UseConservativeColumnWidths
        {
            get { return base.UseConservativeColumnWidths; }
            set { base.UseConservativeColumnWidths = value; }
        }
        #endregion ITableReportSection Implementation

        #region Protected Methods and Properties
        /// <summary>
        /// For a positive pixel width, adds 10 percent plus 5 pixels converted to hundredths of an
        /// inch (5 × 100 / 96 ≈ 5.21), then rounds. For example, pixelWidth 100 gives 110 + 5.21 =
        /// 115.21, which is returned as 115. Zero or negative pixel widths fall back to the base
        /// calculation from character width and font.
        /// </summary>
        protected override float GetControlWidth(MeasureStringDelegate measureStringDelegate, int pixelWidth, int awidthInCharacters, Font afont)
        {
            if (pixelWidth > 0)
            {
                float width = pixelWidth * 1.1F + GraphicsUnitConverter.Convert(5, GraphicsDpi.Pixel, 100);

                return (int)Math.Ceiling(Math.Round(width, 0));
            }

            return base.GetControlWidth(measureStringDelegate, pixelWidth, awidthInCharacters, afont);
        }

        /// <summary>
        /// A null column gets MiddleLeft. The first switch picks a value from the field's data
        /// type, but the comparison below replaces it whenever it differs from the value mapped
        /// from HorizontalAlignment. The result therefore follows HorizontalAlignment alone: Left
        /// gives MiddleLeft, Right gives MiddleRight, and Center or any other value gives
        /// MiddleCenter.
        /// </summary>
        protected DevExpress.XtraPrinting.TextAlignment GetAlignment(ColumnDefinition cd)
        {
            if (cd == null)
            {
                return TextAlignment.MiddleLeft;
            }

            DevExpress.XtraPrinting.TextAlignment txtAlignment = TextAlignment.MiddleCenter;
            switch (cd.FieldDataType)
            {
                case FieldDataType.Integer:
                case FieldDataType.Real:
                case FieldDataType.UnitizedDouble:
                case FieldDataType.MultiValueUnitizedDouble:
                    txtAlignment = TextAlignment.MiddleLeft;
                    break;
                default:
                    txtAlignment = TextAlignment.MiddleRight;
                    break;
            }

            DevExpress.XtraPrinting.TextAlignment colDefAlignment = TextAlignment.MiddleCenter;
            switch (cd.HorizontalAlignment)
            {
                case ColumnDefinitionHorizontalAlignment.Center:
                    colDefAlignment = TextAlignment.MiddleCenter;
                    break;
                case ColumnDefinitionHorizontalAlignment.Left:
                    colDefAlignment = TextAlignment.MiddleLeft;
                    break;
                case ColumnDefinitionHorizontalAlignment.Right:
                    colDefAlignment = TextAlignment.MiddleRight;
                    break;
            }

            if (txtAlignment != colDefAlignment)
            {
                txtAlignment = colDefAlignment;
            }
            return (txtAlignment);
        }

        /// <summary>
        /// Rebuilds BoundDataSet from scratch as a new DataSet named after the section. It then
        /// fills one DataTable that has one string column per distinct field name and one row per
        /// model row.
        /// </summary>
        protected virtual void LoadDataTable(ITableEditorModel tableModel)
        {

            m_dataSet = new DataSet(Name);

            string tableName = Name;
            // For a flex table, the name comes from the wrapped editor model, which must be an
            // ElementEditorModelBase or the cast throws.
            if (tableModel is FlexTableEditorModel)
            {
                tableName = ((ElementEditorModelBase)((FlexTableEditorModel)tableModel).TableEditorModel).Name;
            }
            else if (tableModel is ElementEditorModelBase)
            {
                tableName = ((ElementEditorModelBase)tableModel).Name;
            }

            // An empty name becomes "Unknown" so the DataTable always gets a non-empty name; a
            // null name is not caught by this test.
            if (tableName == String.Empty)
            {
                tableName = "Unknown";
            }

            DataTable dataTable = new DataTable(tableName);
            if (IncludeRowHeader == true)
            {

                // The row-header column is added before any field column, so it is column 0 when
                // present.
                DataColumn dataColumn = new DataColumn("Row_Header", typeof(string));

                if (dataTable.Columns["Row_Header"] == null)
                {
                    dataTable.Columns.Add(dataColumn);
                }
            }

            IList columnDefinitions = tableModel.ColumnDefinitions;
            for (int j = 0; j < columnDefinitions.Count; j++)
            {
                ColumnDefinition cd = (ColumnDefinition)columnDefinitions[j];
                DataColumn dataColumn = new DataColumn(cd.FieldDefinition.Name, typeof(string));

                // Duplicate field names share one column: only the first creates it. In the row
                // loop every duplicate writes to that same cell, so the last one's value is kept.
                if (dataTable.Columns[cd.FieldDefinition.Name] == null)
                {
                    dataTable.Columns.Add(dataColumn);
                }
            }
            // The scenario's time step is set before any value is read, so every GetDisplayValueAt
            // call below sees the chosen step.
            if (ActiveScenario != null && ActiveTimeStepIndex > -1)
            {
                ActiveScenario.ActiveTimeStep = ActiveTimeStepIndex;
            }
            // BeginLoadData suspends notifications and constraint checks during the bulk load; the
            // finally block ends it even on an early return or an exception.
            dataTable.BeginLoadData();

            try
            {
                for (int index = 0; index < tableModel.Count; index++)
                {
                    DataRow dataRow = dataTable.NewRow();
                    if (IncludeRowHeader == true)
                    {
                        DataColumn dataColumn = dataTable.Columns["Row_Header"];
                        // The GetValue timer runs only around each lookup and is paused after it,
                        // so it adds up lookup time across all cells.
                        XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                        dataRow[dataColumn] = tableModel.GetRowLabelAt(index);

                        XtraReportLibrary.Log(LogType.GetValue, this.Name + ".XtraReportTableSectionBase.GetDisplayValueAt");
                        XtraReportLibrary.PauseCodeTimer(LogType.GetValue);
                    }

                    for (int j = 0; j < columnDefinitions.Count; j++)
                    {
                        ColumnDefinition cd = (ColumnDefinition)columnDefinitions[j];
                        DataColumn dataColumn = dataTable.Columns[cd.FieldDefinition.Name];
                        XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                        dataRow[dataColumn] = GetDisplayValueAt(cd, index, null);

                        XtraReportLibrary.Log(LogType.GetValue, this.Name + ".XtraReportTableSectionBase.GetDisplayValueAt");
                        XtraReportLibrary.PauseCodeTimer(LogType.GetValue);
                    }
                    dataTable.Rows.Add(dataRow);
                    // Progress is reported once per row, so a cancel request is noticed only at a
                    // row boundary.
                    OnReportProgressUpdated(int.MinValue);
                    // On cancel the method returns before the table is added, which leaves
                    // BoundDataSet as the new empty set; the finally block still accepts and ends
                    // the load on the partial table.
                    if (IsCancelled == true)
                    {
                        return;
                    }
                }
            }
            finally
            {
                // AcceptChanges marks all added rows as unchanged, so the table carries no pending
                // row states.
                dataTable.AcceptChanges();
                dataTable.EndLoadData();
            }
            // Reached only after every row has been loaded without cancellation.
            BoundDataSet.Tables.Add(dataTable);
        }

        /// <summary>
        /// Keeps the caller's DataSet instance itself, so later changes made by either side are
        /// seen by both.
        /// </summary>
        protected void SetBoundDataTable(DataSet dataSet)
        {
            m_dataSet = dataSet;
        }

        /// <summary>
        /// Starts an empty named data set and drops any previous one.
        /// </summary>
        protected void InitializeDataSet(string name)
        {
            m_dataSet = new DataSet(name);
        }

        /// <summary>
        /// Read-only access to the current data set; it is null until one of the three methods
        /// above assigns it.
        /// </summary>
        protected DataSet BoundDataSet
        {
            get
            {
                return m_dataSet;
            }
        }
        #endregion Protected Methods and Properties
    }
}
