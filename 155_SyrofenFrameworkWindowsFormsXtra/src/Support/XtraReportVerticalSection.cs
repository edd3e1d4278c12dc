/*
 * Shows one element's fields as a vertical list in a left-table subreport, with one row per field
 * holding its label, display value and unit label. GenerateSection takes the element id from its
 * arguments or from the generator, sets the left index range to cover all fields and empties the
 * right range. It then loads the rows into a DataTable, binds the table cells to its columns and
 * sets which group-header bands and lines show. RegenerateSection repeats only the index and
 * visibility steps and reuses the cached subreport with its earlier data and bindings, which
 * Section hands to callers.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportVerticalSection : XtraReportSection
    {
        #region Private Member Variables
        private bool m_boolSpecialRowAdded;
        private XtraGenericSubreportLeft m_subReport;
        #endregion Private Member Variables

        #region Constructors
        /// <summary>
        /// Sets SupportsRegeneration, in line with the RegenerateSection override below that reuses
        /// the subreport already built.
        /// </summary>
        public XtraReportVerticalSection(string name, string label, IReportGenerator generator)
            : base(name, label, generator)
        {
            SupportsRegeneration = true;
        }
        #endregion Constructors

        #region Base class Method Overides
        /// <summary>
        /// args[0] must be a boxed int or the cast throws; a fourth argument becomes DomainDataSet
        /// only when it implements IDomainDataSet. Order matters: the indices come first because
        /// LoadDataSet reads LeftStartIndex and LeftCount, and loading comes before binding because
        /// BindDataSet reads the first table of BoundDataSet. With 4 fields, LeftCount 4 and
        /// LeftEndIndex 3 give rows for fields 0 through 3.
        /// </summary>
        public override bool GenerateSection(params object[] args)
        {
            ElementId = (int)args[0];
            // The generator's ElementId replaces the argument when UseGeneratorElementId is set,
            // but args[0] is still cast first.
            if (UseGeneratorElementId)
            {
                ElementId = ReportGenerator.ElementId;
            }


            if (args.Length > 3 && args[3] is IDomainDataSet)
            {
                DomainDataSet = (IDomainDataSet)args[3];
            }
            Subreport.xrLeftTable.Visible = true;
            LeftCount = FieldDefinitions.Count;
            LeftStartIndex = 0;
            LeftEndIndex = FieldDefinitions.Count - 1;
            LeftIndex = LeftStartIndex;

            RightCount = 0;
            RightEndIndex = 0;
            RightStartIndex = 0;
            RightIndex = 0;
            // The DataTable timer spans both loading and binding, and each step is logged by name
            // between them.
            XtraReportLibrary.ResumeCodeTimer(LogType.DataTable);
            LoadDataSet();

            XtraReportLibrary.Log(LogType.DataTable, Name + ".XtraReportVerticalSection.LoadDataSet");
            BindDataSet();
            XtraReportLibrary.Log(LogType.DataTable, Name + ".XtraReportVerticalSection.BindDataSet");
            XtraReportLibrary.PauseCodeTimer(LogType.DataTable);
            // Hooks the detail band's BeforePrint and AfterPrint events to Detail_BeforePrint and
            // Detail_AfterPrint.
            InitializeEvents();

            Subreport.xrBorder.Visible = UseGroupHeader;
            Subreport.xrLineCategoryBottom.Visible = UseGroupHeader;
            Subreport.xrLineCategoryTop.Visible = UseGroupHeader;
            BindBookmark();


            // The group header and footer bands follow UseGroupHeader. The blocks below repeat the
            // hidden case and set the category label, which is Label either way.
            Subreport.Bands[BandKind.GroupHeader].Visible = UseGroupHeader;
            Subreport.Bands[BandKind.GroupFooter].Visible = UseGroupHeader;

            if (UseGroupHeader == false)
            {
                Subreport.xrBorder.Visible = false;
                Subreport.xrLineCategoryBottom.Visible = false;
                Subreport.xrLineCategoryTop.Visible = false;
                Subreport.xrLabelCategory.Text = Label;
                Subreport.Bands[BandKind.GroupHeader].Visible = false;
                Subreport.Bands[BandKind.GroupFooter].Visible = false;
            }

            if (UseGroupHeader == true)
            {
                Subreport.xrLabelCategory.Text = Label;
            }
            return (true);
        }

        /// <summary>
        /// Loads and binds no data and ignores args[3]; it only resets the element id and the index
        /// range. When UseGroupHeader is true, the borders, lines and bands keep whatever
        /// visibility the last GenerateSection left on the cached subreport.
        /// </summary>
        public override bool RegenerateSection(params object[] args)
        {
            ElementId = (int)args[0];

            if (UseGeneratorElementId)
            {
                ElementId = ReportGenerator.ElementId;
            }

            Subreport.xrLeftTable.Visible = true;
            LeftCount = FieldDefinitions.Count;
            LeftStartIndex = 0;
            LeftEndIndex = FieldDefinitions.Count - 1;
            LeftIndex = LeftStartIndex;

            RightCount = 0;
            RightEndIndex = 0;
            RightStartIndex = 0;
            RightIndex = 0;
            //No data to load nor data to bind to - we're just re-using the preview control

            if (UseGroupHeader == false)
            {
                Subreport.xrBorder.Visible = false;
                Subreport.xrLineCategoryBottom.Visible = false;
                Subreport.xrLineCategoryTop.Visible = false;
                Subreport.Bands[BandKind.GroupHeader].Visible = false;
                Subreport.Bands[BandKind.GroupFooter].Visible = false;
            }
            return (true);

        }

        /// <summary>
        /// Returns the lazily created subreport, so every call hands back the same instance.
        /// </summary>
        public override object Section
        {
            get
            {
                return Subreport;
            }
        }

        /// <summary>
        /// Invalid when there are no field definitions; for example, an empty list gives Count 0
        /// and false, since the section would have no rows.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (FieldDefinitions == null)
                {
                    return false;
                }
                return (FieldDefinitions.Count > 0);
            }
        }
        #endregion

        /// <summary>
        /// Leaves the left range starting at 0 and ending at the last field, with LeftCount one
        /// less than the field count. The right range is marked unused, with its start, end and
        /// index at -1 and RightCount at 0.
        /// </summary>
        protected override void InitializeParameters()
        {
            LeftCount = 0;
            RightCount = -1;

            LeftCount = FieldDefinitions.Count - 1;
            RightCount = 0;

            LeftStartIndex = 0;
            RightStartIndex = -1;

            LeftEndIndex = FieldDefinitions.Count - 1;
            RightEndIndex = -1;

            LeftIndex = 0;
            RightIndex = -1;
        }

        /// <summary>
        /// Same width rule as the table section base: pixelWidth 50 gives 55 + 5.21 = 60.21, which
        /// is returned as 60. Zero or negative widths use the base calculation.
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

        protected override void InitializeEvents()
        {
            Subreport.Detail.BeforePrint += new System.Drawing.Printing.PrintEventHandler(Detail_BeforePrint);
            Subreport.Detail.AfterPrint += new System.EventHandler(Detail_AfterPrint);
        }

        /// <summary>
        /// Created on first access and kept, so generation and regeneration both work on one
        /// subreport instance.
        /// </summary>
        protected XtraGenericSubreportLeft Subreport
        {
            get
            {
                if (m_subReport == null)
                {
                    m_subReport = new XtraGenericSubreportLeft();
                }
                return m_subReport;
            }
        }

        protected override bool HasUnitLabel
        {
            get
            {
                return true;  //For consistent look among the reports, always include a units label.  This can, obviously, be changed if needed.
            }
        }
        /// <summary>
        /// Together with the zeroed right indices set during generation, this keeps the whole list
        /// in the left table.
        /// </summary>
        protected override bool HasRightTable
        {
            get
            {
                //No need for a right table within group sections
                return false;
            }
        }

        private bool SpecialRowAdded
        {
            get { return m_boolSpecialRowAdded; }
            set { m_boolSpecialRowAdded = value; }
        }

        /// <summary>
        /// Adds a new DataTable named after the section to BoundDataSet, with three string columns.
        /// Rows cover fields from LeftStartIndex up to but not including LeftCount, which after
        /// GenerateSection means every field.
        /// </summary>
        protected override void LoadDataSet()
        {
            string dataTableName = Name;
            System.Data.DataTable dataTable = new System.Data.DataTable(dataTableName);

            BoundDataSet.Tables.Add(dataTable);

            DataColumn labelColumn = new DataColumn("Label", typeof(string));
            DataColumn valueColumn = new DataColumn("Value", typeof(string));
            DataColumn unitLabelColumn = new DataColumn("UnitLabel", typeof(string));

            dataTable.Columns.Add(labelColumn);
            dataTable.Columns.Add(valueColumn);
            dataTable.Columns.Add(unitLabelColumn);

            dataTable.BeginLoadData();

            try
            {
                for (int i = LeftStartIndex; i < LeftCount; i++)
                {
                    DataRow workingRow = dataTable.NewRow();

                    // Each FieldDefinitions entry must implement IFieldDefinition or the cast
                    // throws.
                    IFieldDefinition workingFieldDef = (IFieldDefinition)FieldDefinitions[i];
                    workingRow[labelColumn] = workingFieldDef.Label;
                    XtraReportLibrary.ResumeCodeTimer(LogType.GetValue);
                    workingRow[valueColumn] = GetDisplayValue(workingFieldDef, ElementId);
                    XtraReportLibrary.Log(LogType.GetValue, dataTable.TableName + ".XtraReportVerticalSection.GetDisplayValue");
                    XtraReportLibrary.PauseCodeTimer(LogType.GetValue);

                    // Fields without units get an empty string, so the unit-label cell prints
                    // blank rather than null.
                    if (workingFieldDef is IUnitizedFieldDefinition)
                    {
                        workingRow[unitLabelColumn] = ((IUnitizedFieldDefinition)workingFieldDef).DisplayUnit.Label;
                    }
                    else
                    {
                        workingRow[unitLabelColumn] = String.Empty;
                    }

                    dataTable.Rows.Add(workingRow);
                }
            }
            finally
            {
                // The finally block ends the load even if a value lookup throws. The table was
                // added to the set before loading, so in that case it stays in BoundDataSet with
                // the rows added so far.
                dataTable.AcceptChanges();
                dataTable.EndLoadData();
            }
        }

        protected override void BindDataSet()
        {
            // Uses the first table in BoundDataSet; LoadDataSet adds its table there, so this
            // relies on that table being the first.
            DataTable dataTable = BoundDataSet.Tables[0];

            // Font, alignment and bindings are all set between BeginInit and EndInit on the table.
            Subreport.xrLeftTable.BeginInit();

            SetStandardFont((XRTableCell)Subreport.xrLeftTableCellLabel);
            SetStandardFont((XRTableCell)Subreport.xrLeftTableCellValue);
            SetStandardFont((XRTableCell)Subreport.xrLeftTableCellUnitLabel);

            // Labels and unit labels align left, and values align right.
            Subreport.xrLeftTableCellLabel.TextAlignment = TextAlignment.MiddleLeft;
            Subreport.xrLeftTableCellValue.TextAlignment = TextAlignment.MiddleRight;
            Subreport.xrLeftTableCellUnitLabel.TextAlignment = TextAlignment.MiddleLeft;

            // The bindings pass no data source and a "Table.Column" member, so they resolve
            // against the subreport's DataSource and DataMember set below.
            Subreport.xrLeftTableCellLabel.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".Label", ""));
            Subreport.xrLeftTableCellValue.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".Value", ""));
            Subreport.xrLeftTableCellUnitLabel.DataBindings.Add(new XRBinding("Text", null, dataTable.TableName + ".UnitLabel", ""));

            Subreport.xrLeftTable.EndInit();
            // Binding the subreport to the data set with this table as DataMember makes the detail
            // band print once per row, which is once per field.
            Subreport.DataSource = BoundDataSet;
            Subreport.DataMember = dataTable.TableName;
        }
    }
}
