/*
 * Reports a collection field, or a table editor model given directly, as one or more bound tables
 * under a caption. GenerateSection obtains the table model, measures every column and, when
 * wrapping, splits the columns into page-wide groups. Each group goes to a fresh inner table
 * generator, which writes into this section's own tabular subreport. Cancel requests and progress
 * pass between this section and that inner generator. RegenerateSection drops any model that came
 * from a collection field, so that it is read again, and then runs the full generation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportCollectionSection : XtraReportTableSectionBase, ICollectionReportSection, ITableReportSection
    {
        #region Class Member Variables

        /// <summary>
        /// Null when the section was built from a table editor model directly; in that case
        /// RegenerateSection keeps the model instead of rereading it.
        /// </summary>
        ICollectionFieldDefinition m_cfd;
        XtraBasicTabularSubreport m_subreport;
        /// <summary>
        /// Either set by the second constructor or filled from the collection field during
        /// GenerateSection.
        /// </summary>
        ITableEditorModel m_tableEditorModel;
        XRTable m_headerTable;
        XRTable m_dataTable;
        XtraReport m_masterReport;
        MeasureStringDelegate m_measureStringDelegate;
        /// <summary>
        /// Replaced with a new generator on every GenerateSection call; Cancel forwards to
        /// whichever generator is current.
        /// </summary>
        IReportGenerator m_innerGenerator;
        /// <summary>
        /// The page width less the indent and 5. GenerateSection sets it before the caption and the
        /// inner tables use it.
        /// </summary>
        int m_intMaxTableWidth;
        #endregion

        #region Constructors


        /// <summary>
        /// Marks the section as tabular and regenerable; the collection field may be null, as the
        /// other constructor passes it.
        /// </summary>
        public XtraReportCollectionSection(String name, String label, IReportGenerator generator, ICollectionFieldDefinition cfd)
            : base(name, label, generator)
        {
            ReportSectionType = ReportSectionType.Tabular;
            SupportsRegeneration = true;
            m_cfd = cfd;
        }

        /// <summary>
        /// Chains with a null collection field, so the model given here is the only source of table
        /// data.
        /// </summary>
        public XtraReportCollectionSection(String name, String label, IReportGenerator generator, ITableEditorModel tableEditorModel)
            : this(name, label, generator, (ICollectionFieldDefinition)null)
        {
            TableEditorModel = tableEditorModel;

        }

        #endregion

        #region ReportSectionBase Overridden Methods


        /// <summary>
        /// Cancels this section first, then the inner generator if one exists; there is none before
        /// the first GenerateSection call.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            if (InnerGenerator != null)
            {
                InnerGenerator.Cancel();
            }
        }

        /// <summary>
        /// args[0] is the element id, args[1] the master report and args[2] the measuring delegate.
        /// The rows are read once into BoundDataSet; the columns are then split into page-wide
        /// tables (one when the table does not wrap), each a bound table section of the inner
        /// generator stacked in this section's detail band, under the section's caption.
        /// </summary>
        public override bool GenerateSection(params object[] args)
        {
            // args[0] must be a boxed int. The generator's element id overrides it when
            // UseGeneratorElementId is set, and the chosen id decides which value a domain field
            // returns below.
            ElementId = (int)args[0];

            // Set the Element ID only on those sections where the Element ID is used, not at generator level
            if (UseGeneratorElementId)
            {
                ElementId = ReportGenerator.ElementId;
            }

            MasterReport = (XtraReport)args[1];

            // The measuring delegate is optional here, unlike in RegenerateSection, which always
            // reads args[2].
            if (args.Length > 2)
            {
                MeasureStringDelegate = (MeasureStringDelegate)args[2];
            }

            // A collection field holds the table of the element reported.
            if (TableEditorModel == null && CollectionFieldDefinition != null)
            {
                // Skipped when a model is already present. A domain field is asked for its value
                // at the element id; any other collection field must be a binding field whose
                // Value is the model.
                TableEditorModel = (ITableEditorModel)(CollectionFieldDefinition is IDomainFieldDefinition
                    ? ((IDomainFieldDefinition)CollectionFieldDefinition).GetValue(ElementId)
                    : ((IBindingFieldDefinition)CollectionFieldDefinition).Value);
            }

            // With no model, or with no columns, nothing is laid out and false is returned.
            if (TableEditorModel == null || TableEditorModel.ColumnDefinitions.Count == 0)
            {
                return false;
            }

            LoadDataTable(TableEditorModel);

            // Loading the data can be cancelled; this check stops before any layout work.
            if (IsCancelled)
            {
                return false;
            }

            // Tahoma 8.25 pt is used for measuring unless a valid custom font is configured.
            Font font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
            if (UseCustomFont && IsValidCustomFont())
            {
                font = new Font(FontFamilyName, FontSize, FontStyle.Regular, GraphicsUnit.Point);
            }

            // For a page width of 650 and an indent of 20 on an indented section, MaxTableWidth is
            // 650 - 20 - 5 = 625.
            MaxTableWidth = XtraReportLibrary.GetPageWidth(MasterReport) - (Indented ? Indent : 0) - 5;

            // Column widths, with the row header (index 0) first when it is included.
            int columnCount = TableEditorModel.ColumnDefinitions.Count + (IncludeRowHeader ? 1 : 0);
            int[] widths = new int[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                if (IncludeRowHeader && i == 0)
                {
                    // The row header width is measured from its width in characters, with 0 passed
                    // for the pixel width.
                    widths[i] = (int)GetControlWidth(MeasureStringDelegate, 0, ((IFlexGridTableEditorModel)TableEditorModel).RowHeaderColumnWidthInCharacters, font);
                    continue;
                }
                // Data columns sit one index later in widths when the row header takes index 0.
                // Their stored pixel width is passed only when UseColumnWidthInCharacters is off.
                ColumnDefinition cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[IncludeRowHeader ? i - 1 : i];
                widths[i] = (int)GetControlWidth(MeasureStringDelegate, UseColumnWidthInCharacters ? 0 : cd.Width, cd.WidthInCharacters, font);
            }

            // A wrapped table goes on in another table below once the columns fill the page width;
            // each of those tables repeats the row header.
            List<List<int>> segments = new List<List<int>>();
            List<int> segment = new List<int>();
            int runningWidth = 0;
            for (int i = 0; i < columnCount; i++)
            {
                // A new segment starts only when the current one already holds a data column, so a
                // column wider than the page still gets a segment of its own rather than an empty
                // one. Example: with MaxTableWidth 625, a 100-wide row header and three 200-wide
                // columns, indices 0, 1 and 2 reach 500. Index 3 would give 700, so the segments
                // become [0, 1, 2] and [0, 3].
                if (WrapTable && segment.Count > (IncludeRowHeader ? 1 : 0) && runningWidth + widths[i] > MaxTableWidth)
                {
                    segments.Add(segment);
                    segment = new List<int>();
                    runningWidth = 0;
                    // Each continuation segment begins with the row header, and its width is
                    // counted.
                    if (IncludeRowHeader)
                    {
                        segment.Add(0);
                        runningWidth = widths[0];
                    }
                }
                segment.Add(i);
                runningWidth += widths[i];
            }
            // The last segment is always added, so there is at least one; when WrapTable is off,
            // it holds every column.
            segments.Add(segment);

            // Every inner section shares BoundDataSet, and the inner generator's progress is
            // passed on as this section's progress.
            InnerGenerator = new XtraTableReportGenerator(Name, BoundDataSet);
            InnerGenerator.ReportProgressUpdated += ReportSection_ReportProgressUpdated;

            for (int i = 0; i < segments.Count; i++)
            {
                int[] columnIndices = segments[i].ToArray();
                int[] columnWidths = new int[columnIndices.Length];
                // Picks out the measured widths for this segment's indices, so each inner section
                // receives widths in its own column order.
                for (int j = 0; j < columnIndices.Length; j++)
                {
                    columnWidths[j] = widths[columnIndices[j]];
                }

                // Each name is the section name plus the segment index in invariant digits, such
                // as Name_0 and Name_1. The display settings are copied so that every segment
                // looks alike.
                XtraReportTableBoundSection tableSection = new XtraReportTableBoundSection(Name + "_" + i.ToString(CultureInfo.InvariantCulture), Label, InnerGenerator, TableEditorModel, MasterReport, columnIndices, MeasureStringDelegate);
                tableSection.UseBorders = UseBorders;
                tableSection.WrapTable = WrapTable;
                tableSection.UseCustomFont = UseCustomFont;
                tableSection.FontFamilyName = FontFamilyName;
                tableSection.FontSize = FontSize;
                tableSection.KeepTogether = KeepTogether;
                tableSection.IncludeRowHeader = IncludeRowHeader;
                tableSection.ActiveScenario = ActiveScenario;
                tableSection.ActiveTimeStepIndex = ActiveTimeStepIndex;
                tableSection.ComputedColumnWidths = columnWidths;
                tableSection.GroupHeaderSettings.Visible = GroupHeaderSettings.Visible;

                InnerGenerator.ReportSections.Add(tableSection);
            }

            // The caption is built only now that MaxTableWidth is known, since its table spans
            // that width.
            GenerateCaption();

            // The inner generator lays out all segments into Subreport, given 0 and MaxTableWidth;
            // its result becomes this method's result.
            return InnerGenerator.GenerateSections(MasterReport, Subreport, 0, MaxTableWidth);
        }

        /// <summary>
        /// args[2] is cast unconditionally, so regeneration needs all three arguments.
        /// </summary>
        public override bool RegenerateSection(params object[] args)
        {
            ElementId = (int)args[0];

            // Set the Element ID only on those sections where the Element ID is used, not at generator level
            if (UseGeneratorElementId)
            {
                ElementId = ReportGenerator.ElementId;
            }

            MasterReport = (XtraReport)args[1];

            MeasureStringDelegate = (MeasureStringDelegate)args[2];    

            // A model with no columns stops here. A null model goes on to GenerateSection, which
            // either reloads it or returns false.
            if (TableEditorModel != null && TableEditorModel.ColumnDefinitions.Count == 0)
            {
                return false;
            }
            // The collection item index may have changed, so discard the table editor model before regenerating.
            if (CollectionFieldDefinition != null)
            {
                // The old model is disposed before being dropped, since GenerateSection builds a
                // new one from the collection field.
                if (TableEditorModel != null)
                {
                    TableEditorModel.Dispose();
                }
                TableEditorModel = null;
            }
            return GenerateSection(args);
        }
        #endregion

        #region Public Methods
        #endregion

        #region Protected Methods


        #endregion

        #region Private Methods

        /// <summary>
        /// Forwards inner progress events unchanged.
        /// </summary>
        void ReportSection_ReportProgressUpdated(ReportProgressEventArgs e)
        {
            OnReportProgressUpdated(e);
        }

        /// <summary>
        /// Puts the section's label in the group header band, which repeats on every page; the band
        /// shows only when DisplayGroupHeader is set. The group header settings choose another font
        /// and alignment when their custom font is on.
        /// </summary>
        void GenerateCaption()
        {
            GroupHeaderBand captionBand = (GroupHeaderBand)Subreport.Bands[BandKind.GroupHeader];
            captionBand.Visible = DisplayGroupHeader;
            if (!DisplayGroupHeader)
            {
                return;
            }

            // A one-cell caption table, MaxTableWidth wide and 25 high; the band height is later
            // set to this table's height.
            XRTable captionTable = XRTable.CreateTable(new Rectangle(0, 0, MaxTableWidth, 25), 1, 1);
            captionTable.AnchorVertical = VerticalAnchorStyles.None;
            // Turning off style priority lets the table and cell keep their own borders and font
            // instead of taking them from a report style.
            captionTable.StylePriority.UseBorders = false;
            captionTable.StylePriority.UseFont = false;

            XRTableCell captionCell = captionTable.Rows.FirstRow.Cells[0];
            captionCell.Text = Label;
            captionCell.Font = CategoryFont;
            captionCell.TextAlignment = CategoryAlignment;
            captionCell.WordWrap = true;
            captionCell.Multiline = true;
            captionCell.StylePriority.UseFont = false;

            if (GroupHeaderSettings.UseCustomFont)
            {
                if (GroupHeaderSettings.IsValidCustomFont())
                {
                    captionCell.Font = new Font(GroupHeaderSettings.FontFamilyName, GroupHeaderSettings.FontSize);
                }

                // Alignments other than Left, Right and Center keep CategoryAlignment.
                switch (GroupHeaderSettings.TextAlignment)
                {
                    case ColumnDefinitionHorizontalAlignment.Left:
                        captionCell.TextAlignment = TextAlignment.MiddleLeft;
                        break;
                    case ColumnDefinitionHorizontalAlignment.Right:
                        captionCell.TextAlignment = TextAlignment.MiddleRight;
                        break;
                    case ColumnDefinitionHorizontalAlignment.Center:
                        captionCell.TextAlignment = TextAlignment.MiddleCenter;
                        break;
                }
            }

            if (UseBookmark)
            {
                // The bookmark uses CustomBookmarkLabel when UseCustomBookmark is set and the
                // label otherwise, with null turned into an empty string.
                captionCell.Bookmark = (UseCustomBookmark ? CustomBookmarkLabel : Label) ?? string.Empty;
            }

            // Clearing first keeps repeated generation from stacking caption tables in the band.
            captionBand.Controls.Clear();
            captionBand.Controls.Add(captionTable);
            captionBand.Height = captionTable.Height;
            captionBand.KeepTogether = true;
            captionBand.RepeatEveryPage = true;
        }

        #endregion

        #region Properties

        #region ICollectionReportSection Interface Implementation

        public ICollectionFieldDefinition CollectionFieldDefinition
        {
            get
            {
                return m_cfd;
            }
        }

        #endregion

        #region ReportSectionBase Overridden Properties

        public override Object Section
        {
            get
            {
                return Subreport;
            }
        }

        #endregion

        /// <summary>
        /// Created lazily and kept. It is virtual, so a derived section can supply another
        /// subreport, which Section and GenerateCaption then use.
        /// </summary>
        protected virtual XtraReport Subreport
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

        protected ITableEditorModel TableEditorModel
        {
            get
            {
                return m_tableEditorModel;
            }

            set
            {
                m_tableEditorModel = value;
            }
        }

        protected XRTable HeaderTable
        {
            get
            {
                return m_headerTable;
            }

            set
            {
                m_headerTable = value;
            }
        }

        protected XRTable DataTable
        {
            get
            {
                return m_dataTable;
            }

            set
            {
                m_dataTable = value;
            }
        }

        protected XtraReport MasterReport
        {
            get
            {
                return m_masterReport;
            }

            set
            {
                m_masterReport = value;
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

        protected IReportGenerator InnerGenerator
        {
            get
            {
                return m_innerGenerator;
            }

            set
            {
                m_innerGenerator = value;
            }
        }

        protected int MaxTableWidth
        {
            get
            {
                return m_intMaxTableWidth;
            }

            set
            {
                m_intMaxTableWidth = value;
            }
        }

        /// <summary>
        /// A new bold 10 pt Tahoma font is created on each read.
        /// </summary>
        protected virtual Font CategoryFont
        {
            get
            {
                return new Font("Tahoma", 10, FontStyle.Bold, GraphicsUnit.Point);
            }
        }

        protected virtual TextAlignment CategoryAlignment
        {
            get
            {
                return TextAlignment.TopCenter;
            }
        }
        #endregion

        #region ReportSectionBaseOverrides
        /// <summary>
        /// An explicit interface property that reads and writes the base class setting.
        /// </summary>
        bool ITableReportSection.UseConservativeColumnWidths
        {
            get
            {
                return base.UseConservativeColumnWidths;
            }
            set
            {
                base.UseConservativeColumnWidths = value;
            }
        }
        #endregion
        #region Events
        #endregion

        #region Nested Classes
        #endregion
    }
}
