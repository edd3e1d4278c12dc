/*
 * Extends the gutter editing model for the list-view element editor: it fixes the visible columns,
 * sorts by the first of them, and builds the printed report for one gutter. The constructor sets
 * the sort order, loads element ids and then positions on the requested element, in that order.
 * NewReportGenerator reads the current gutter shape and adds only the geometry fields that shape
 * uses. It also adds table and graph sections for irregular gutters, followed by roughness and
 * library status sections. The irregular graph is drawn on whatever chart was assigned to the
 * TeeChart property.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.EditorModel.Collections;
using Steema.TeeChart;

namespace Syrofen.StormSewer.EditorModel
{
    /// <summary>
    /// CatalogGutterElementEditorModel adapt ElementEditor.
    /// </summary>
    public class CatalogGutterElementListViewEditorModel : CatalogGutterElementEditorModel
    {
        /// <summary>
        /// Chart handed to the irregular gutter graph section. Nothing in this class assigns it
        /// except the TeeChart setter.
        /// </summary>
        private TChart m_teeChartIrregularChannelEditor;

        /// <summary>
        /// CatalogGutter AdaptedElementEditor.  Here are the constructors.
        /// </summary>
        /// <param name="id">Id of SupportElement.</param>
        /// <param name="aname">Elemnent name.</param>
        /// <param name="elementTypeID">Element typeID.</param>
        /// <param name="amanager">Domain manager.</param>
        /// <param name="anpm">Unit manager.</param>
        /// <param name="achannel">Event channel.</param>
        /// <param name="aundomanager">Undo manager.</param>
        /// <param name="applicationmodel">App model.</param>
        public CatalogGutterElementListViewEditorModel(
            int id,
            string aname,
            int elementTypeID,
            IModelingElementManager amanager,
            NumericPresentationManager anpm,
            SupportElementEventChannel achannel,
            UndoManager aundomanager,
            IApplicationModel applicationmodel)
            : base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
        {
            // Sorts ascending on ColumnDefinitions[0], which InitializeColumnDefinitions makes the
            // Label column. The sort context must be in place before ApplySortFilter loads the
            // ids.
            TableEditorSortContext sortContext = new TableEditorSortContext(
                (ColumnDefinition)this.ColumnDefinitions[0], Syrofen.Support.Support.SortOrder.Ascending);
            this.SortContext = new TableEditorSortContext[] { sortContext };

            ApplySortFilter();

            // Position is computed only after the ids are loaded, because finding id depends on
            // the filled list.
            this.Position = InitializePositionFromID(id);
        }

        /// <summary>
        /// Create report generator.
        /// </summary>
        /// <param name="elementId">Id of SupportElement.</param>
        /// <returns></returns>
        public override Framework.Support.IReportGenerator NewReportGenerator(int elementId)
        {
            // The report title combines the localized "CatalogGutter" text with this element's
            // label.
            Syrofen.Framework.Support.IReportGenerator generator = new XtraReportGenerator(
                Name,
                TextManager.Current["ReportTitle",
                    TextManager.Current["CatalogGutter"], ElementLabel],
                0,
                elementId);

            // The first section holds the identity fields: id, label and notes.
            Framework.Support.IReportSection elementSection = new XtraReportSection("ElementDetailsSection",
                TextManager.Current["ElementDetailsSection"], generator);

            elementSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            elementSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            elementSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));

            generator.ReportSections.Add(elementSection);

            Framework.Support.IReportSection sectionType = new XtraReportSection(Name,
                TextManager.Current["CatalogGutterCategory"], generator);

            // The shape value read here decides which geometry fields go into the category
            // section.
            IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed("GutterShape");
            sectionType.FieldDefinitions.Add(fieldDefinition);

            GutterShapeType gutterShapeType = (GutterShapeType)fieldDefinition.Value;

            // Irregular gutter table and graph sections.
            ITableReportSection irregularGutterTableSection = null;
            IGraphReportSection irregularGutterGraphSection = null;

            // Example: a Trapezoidal gutter lists bottom width and both side slopes, while a
            // VShaped one lists curb cross slope followed by the conventional fields. Any shape
            // value without a case here throws NotSupportedException, so a new GutterShapeType
            // member needs a case.
            switch (gutterShapeType)
            {
                case GutterShapeType.Conventional:
                    AddConventionalFieldsInReportSection(sectionType);
                    break;
                case GutterShapeType.Irregular:
                    // For irregular gutters, the collection field's value is the table model
                    // itself, reused as the source of the cross-section table section.
                    IrregularGutterCollectionTableEditorModel gutterCollectionModel = (IrregularGutterCollectionTableEditorModel)BindingFieldDefinitionNamed("IrregularGutterCrossSection").Value;

                    // The graph title combines the localized element type name with the gutter's
                    // label.
                    string title = TextManager.Current["GutterCatalogIrregularChannelEditorUserControlModel", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)],
                        (string)BindingFieldDefinitionNamed("Label").Value];
                    irregularGutterTableSection = new XtraReportCollectionSection("IrregularGutterCrossSection",
                        TextManager.Current["IrregularGutterCrossSection"], generator,
                        gutterCollectionModel);
                    irregularGutterTableSection.UseBorders = true;
                    irregularGutterTableSection.UseGroupHeader = true;
                    irregularGutterTableSection.WrapTable = false;
                    irregularGutterTableSection.UseColumnWidthInCharacters = true;
                    // The graph section is an XY line chart drawn on the TeeChart instance.
                    irregularGutterGraphSection = new XtraReportGraphSection(Name, title, generator,
                        ChartType.XYLine, this.TeeChart);
                    break;
                case GutterShapeType.Parabolic:
                    sectionType.FieldDefinitions.Add(FieldDefinitionNamed("ParabolicGutterType_Height"));
                    sectionType.FieldDefinitions.Add(FieldDefinitionNamed("ParabolicGutterType_Width"));
                    break;
                case GutterShapeType.Trapezoidal:
                    sectionType.FieldDefinitions.Add(FieldDefinitionNamed("TrapezoidalGutterType_BottomWidth"));
                    sectionType.FieldDefinitions.Add(FieldDefinitionNamed("GutterShapeType_LeftSideSlope"));
                    sectionType.FieldDefinitions.Add(FieldDefinitionNamed("GutterShapeType_RightSideSlope"));
                    break;
                case GutterShapeType.VShaped:
                    sectionType.FieldDefinitions.Add(FieldDefinitionNamed("VShapedGutterType_CurbCrossSlope"));
                    AddConventionalFieldsInReportSection(sectionType);
                    break;
                default:
                    throw new NotSupportedException("Unhandled Gutter Type");
            }

            generator.ReportSections.Add(sectionType);
            // The table and graph sections follow the category section directly. Both are set only
            // in the Irregular case, so other shapes skip them.
            if (irregularGutterTableSection != null)
            {
                generator.ReportSections.Add(irregularGutterTableSection);

                if (irregularGutterGraphSection != null)
                {
                    generator.ReportSections.Add(irregularGutterGraphSection);
                }
            }

            // The roughness section lists the material and the four coefficients that
            // SelectLibraryRoughness fills.
            Framework.Support.IReportSection roughnessSection = new XtraReportSection(this.Name,
                TextManager.Current["reportSectionRoughness"], generator);
            roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogGutter_Material"));
            roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogGutter_ManningsN"));
            roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogGutter_KuttersN"));
            roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogGutter_DarcyWeisbachE"));
            roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogGutter_HazenWilliamsC"));
            generator.ReportSections.Add(roughnessSection);

            // The library status section shows SynchronizationDetails as a table with a group
            // header.
            Framework.Support.IReportSection librarySyncSection = new XtraReportCollectionSection(
                "LibraryStatusSection",
                TextManager.Current["LibraryStatusSection"],
                generator,
                this.SynchronizationDetails);

            ((ITableReportSection)librarySyncSection).DisplayGroupHeader = true;
            ((ITableReportSection)librarySyncSection).UseColumnWidthInCharacters = true;

            generator.ReportSections.Add(librarySyncSection);

            return generator;
        }

        /// <summary>
        /// TChart object for GraphVisual at design time.
        /// </summary>
        public TChart TeeChart
        {
            get { return m_teeChartIrregularChannelEditor; }
            set { m_teeChartIrregularChannelEditor = value; }
        }

        #region IAdaptedElementEditorModel Overridden members.
        /// <summary>
        /// Initialize ColumnDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Cleared first so that repeated initialization does not duplicate columns. The shape
            // column uses "GutterShapeEnumerated", which the base class's ValueSet handler keeps
            // in step with the edited choice.
            this.ColumnDefinitions.Clear();
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 10));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("GutterShape" + "Enumerated"), 20));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("CatalogGutter_Material"), 15));
        }

        /// <summary>
        /// Initialize ElementIds.  Clear the IDs this is a singleton element.
        /// </summary>
        protected override void InitializeElementIds()
        {
            // this is a singleton element, clear out the IDs
            this.ElementIds = new HmIDCollection();
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Always lists road cross slope and the depression flag, and adds gutter cross slope and
        /// width only when the flag is true. A null flag counts as false, so an unset flag gives
        /// just the first two fields.
        /// </summary>
        private void AddConventionalFieldsInReportSection(Framework.Support.IReportSection sectionType)
        {
            // Because showConventional is the constant true, the comparison below simply tests
            // whether the depression flag is true.
            const bool showConventional = true;

            IBindingFieldDefinition gutterDepressionFieldDefinition = BindingFieldDefinitionNamed("ConventionalGutterType_GutterDepression");
            bool showDepressedGutter = gutterDepressionFieldDefinition.Value != null ? (bool)gutterDepressionFieldDefinition.Value : false;

            sectionType.FieldDefinitions.Add(FieldDefinitionNamed("ConventionalGutterType_RoadCrossSlope"));
            sectionType.FieldDefinitions.Add(gutterDepressionFieldDefinition);
            if (showDepressedGutter == showConventional)
            {
                sectionType.FieldDefinitions.Add(FieldDefinitionNamed("ConventionalGutterType_GutterCrossSlope"));
                sectionType.FieldDefinitions.Add(FieldDefinitionNamed("ConventionalGutterType_GutterWidth"));
            }
        }

        #endregion
    }
}
