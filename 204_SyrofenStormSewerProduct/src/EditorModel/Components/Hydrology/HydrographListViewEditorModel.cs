/*
 * Presents hydrograph support elements as a list and builds a printable report for one of them.
 * InitializeFieldDefinitions registers the hydrograph collection and the tag, read-only start,
 * increment and end times. It also adds the construct collection and a read-only source scenario
 * definition, and the column and report members look these up by name afterwards.
 * NewReportGenerator assembles four sections in order: details, notes, a hydrograph table and a
 * line graph. The report title and the graph header both use ElementLabelFor, the same padded
 * label-plus-tag text that ElementLabel gives for the current element.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewerProduct.Adapting.Components.Hydrology;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydrology;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Components.Hydrology;
using Syrofen.Support.Support;
using Steema.TeeChart.Drawing;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydrology
{
 public class HydrographListViewEditorModel : StormSewerProductComponentElementEditorModelBase
    ,IListViewEditorModel
    {
        public HydrographListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base("HydrographListViewEditorModel", (int)SupportElementType.HydrographManager, manager, npm, channel, undomanager, aapplicationmodel)
        {
        }

        /// <summary>
        /// Looks a field up on the manager viewed as an ISupportElementManager; the explicit cast
        /// throws InvalidCastException if the manager does not implement that interface.
        /// </summary>
        public IField TimeFieldNamed(string name)
        {
            return ((ISupportElementManager)Manager).SupportElementField(name);
        }

        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The report is built for elementId, not for the current element, and every value
            // below is read for that id. The title fills the localized ReportTitle template with
            // the element type name and the padded text from ElementLabelFor.
            IReportGenerator reportGenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator("Hydrographs", TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], ElementLabelFor(elementId)], 0, elementId);

            // Add element details section
            IReportSection reportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], reportGenerator);
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Hydrographs_Tag"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Hydrographs_StartTime"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Hydrographs_Increment"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Hydrographs_EndTime"));
            reportGenerator.ReportSections.Add(reportSection);

            // Add notes section
            reportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportScenarioSection("Notes", TextManager.Current["Notes"], reportGenerator);
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            reportGenerator.ReportSections.Add(reportSection);

            // Add hydrograph table
            ITimeSeriesCollectionFieldListManager supportmanager = new HydrographCollectionFieldListManager(Manager.DomainDataSet);
            supportmanager.Load(elementId);
            HydrographReportCollectionTableEditorModel tableEditorModel = new HydrographReportCollectionTableEditorModel(supportmanager, "HydrographCollection", NumericPresentationManager, new CollectionEventArgs(Project.ProjectManager.ApplicationModel));
            ITableReportSection tableSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("HydrographCollection", TextManager.Current["HydrographTableHeader",
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)].DisplayUnit.Label, ((IDomainFieldDefinition)FieldDefinitionNamed("Hydrographs_Increment")).GetValue(elementId).ToString(),
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)].DisplayUnit.Label],
                reportGenerator, tableEditorModel);
            // Turns on borders, column widths counted in characters, a displayed group header and
            // table wrapping.
            tableSection.UseBorders = true;
            tableSection.UseColumnWidthInCharacters = true;
            tableSection.UseGroupHeader = true;
            tableSection.DisplayGroupHeader = true;
            tableSection.WrapTable = true;
            reportGenerator.ReportSections.Add(tableSection);

            // Add hydrograph graph                
            CollectionDomainFieldDefinition hydrographCollectionFieldDefinition = (CollectionDomainFieldDefinition)FieldDefinitionNamed("HydrographCollection");
            // The graph data is the HydrographCollection definition's value for elementId, cast to
            // CollectionElementTableEditorModelBase, which supplies the graph model.
            CollectionElementTableEditorModelBase hydrographCollection = (CollectionElementTableEditorModelBase)hydrographCollectionFieldDefinition.GetValue(elementId);
            IGraphModel graphModel = hydrographCollection.GraphModel();

            IGraphReportSection graphSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection("HydrographCollection", TextManager.Current["HydrographCollection"], reportGenerator, ChartType.Line, graphModel, false);
            // A line chart 600 wide, scaled, with no legend.
            graphSection.GraphWidth = 600;
            graphSection.Scale = true;
            graphSection.UseLegends = false;
            // When the chart refreshes, its header is set to the label of the elementId passed
            // to this method.
            graphSection.GraphRefreshed += new GraphRefreshedEventHandler(delegate(object chartControl)
            {
                // The anonymous method captures elementId, so the header keeps naming the reported
                // element even if the model's current element changes later; the refreshed control
                // must be a LineChartControl for this cast to succeed.
                LineChartControl graphControl = (LineChartControl)chartControl;
                (graphControl.Chart.Header as Steema.TeeChart.TextShape).Text = ElementLabelFor(elementId);
            });
            reportGenerator.ReportSections.Add(graphSection);

            return reportGenerator;
        }

        /// <summary>
        /// Re-reads the element ids and the position, then raises ItemsReset with an empty list so
        /// listeners rebuild their whole view instead of applying single changes.
        /// </summary>
        public void Refresh()
        {
            InitializeElementIds();
            InitializePosition();

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayListEx()));
        }


        public override string ElementLabel
        {
            get
            {
                // Uses the same formatting as the report title and graph header, applied to the
                // current element.
                return ElementLabelFor(ElementId);
            }
        }

        /// <summary>
        /// Fills the localized HydrographLabel template with the Label padded to 16 characters and
        /// the tag padded to 6. PadRight only adds spaces, so a label "H1" becomes "H1" followed by
        /// 14 spaces, while a 20-character label stays whole.
        /// </summary>
        private string ElementLabelFor(int id)
        {
            IDomainFieldDefinition labelField = (IDomainFieldDefinition)FieldDefinitionNamed("Label");
            IDomainFieldDefinition tagField = (IDomainFieldDefinition)FieldDefinitionNamed("Hydrographs_Tag");
            return TextManager.Current["HydrographLabel", ((string)labelField.GetValue(id)).PadRight(16), ((string)tagField.GetValue(id)).PadRight(6)];
        }

        protected override void InitializeFieldDefinitions()
        {
            // The base definitions come first; each time field below is made read-only by setting
            // ReadOnly on the last item of FieldDefinitions, so that line must stay directly after
            // its Add.
            base.InitializeFieldDefinitions();

            IField supportfield = SupportElementField("HydrographCollection");
            // The collection definition gets CollectionEventArgs built from the project's
            // application model, as the report table does.
            FieldDefinitions.Add(new HydrographCollectionFieldDefinition(supportfield.Name, typeof(HydrographCollectionTableEditorModel), this, NumericPresentationManager, supportfield, supportfield.Name, (supportfield as IEditField).DefaultValue,
                new CollectionEventArgs(Project.ProjectManager.ApplicationModel)));

            supportfield = SupportElementField("Hydrographs_Tag");
            FieldDefinitions.Add(new DomainFieldDefinition(this, supportfield, supportfield.Name, (supportfield as IEditField).DefaultValue));

            supportfield = SupportElementField("Hydrographs_StartTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, supportfield, supportfield.Name, (supportfield as IEditField).DefaultValue, NumericPresentationManager[(supportfield as IDomainField).FieldType.NumericFormatterName]));
            (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnly = true;

            supportfield = SupportElementField("Hydrographs_Increment");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, supportfield, supportfield.Name, (supportfield as IEditField).DefaultValue, NumericPresentationManager[(supportfield as IDomainField).FieldType.NumericFormatterName]));
            (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnly = true;

            supportfield = SupportElementField("Hydrographs_EndTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, supportfield, supportfield.Name, (supportfield as IEditField).DefaultValue, NumericPresentationManager[(supportfield as IDomainField).FieldType.NumericFormatterName]));
            (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnly = true;

            supportfield = SupportElementField("ConstructHydrographCollection");
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(supportfield.Name, typeof(ConstructHydrographCollectionTableEditorModel), this, NumericPresentationManager, supportfield, supportfield.Name, (supportfield as IEditField).DefaultValue));

            // The source scenario id is wrapped in a ReferenceField. The definition is handed the
            // scenario Label field, the scenario manager and the project's element identifier
            // format along with it, and is then made read-only.
            IEditField sourceField = EditableSupportElementField("Hydrographs_SourceScenarioID");
            ReferenceField field = new ReferenceField(sourceField);
            FieldDefinitions.Add(new HydrographSourceScenarioLabelFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue,
                Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0), Manager.DomainDataSet.ScenarioManager, Project.Options.ElementIdentifierFormat));
            (FieldDefinitions[FieldDefinitions.Count - 1] as FieldDefinitionBase).ReadOnly = true;

        }

        protected override void InitializeColumnDefinitions()
        {
            // Three columns: label 15, tag 10 and source scenario 15. The third lookup needs the
            // name the reference definition was registered under, which comes from the wrapped
            // field's Name.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Hydrographs_Tag"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Hydrographs_SourceScenarioID"), 15));
        }
    }
}
