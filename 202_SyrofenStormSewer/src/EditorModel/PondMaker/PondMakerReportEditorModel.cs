/*
 * Builds the Pond Maker report for one pond maker support element, putting several worksheets into
 * a single report. The constructor stores the element's ID and the two sets of extra graph series.
 * InitializeFieldDefinitions registers the field definitions that the summary section later looks
 * up by name. NewReportModel is the entry point. It fills one report generator with the details
 * and notes sections, the pond dimension sections taken from a pond dimensions editor model, and,
 * for each flag that is set, a table and an outlet structure graph for the design or routing
 * worksheet, then wraps the generator in a report model.
 */
namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    #region Using Directives

    using Syrofen.Drawing.Support;
    using Syrofen.Drawing.Control.EditorModel.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.StormSewer.Support.PondMaker;

    #endregion

    /// <summary>
    /// The Pond Maker Report editor model is used to create the PondMaker report.
    /// Unlike other report editor models, this model can create a report containing
    /// multiple worksheets in a single report.
    /// </summary>
    public class PondMakerReportEditorModel : Syrofen.Drawing.Control.EditorModel.Domain.GraphicalSupportElementEditorModelBase
    {
        /// <summary>
        /// Element type passed to the domain data set to get the manager whose elements are offered
        /// as choices for the PondMaker_PondID field.
        /// </summary>
        private const int PondElementTypeId = 7;

        /// <summary>
        /// Creates the pond dimensions and composite outlet structure models that the report
        /// sections are built from.
        /// </summary>
        private IPondMakerFactory m_pondMakerFactory;
        /// <summary>
        /// Extra series (target rating curve and maximum water surface elevations) drawn on the
        /// routing worksheet graph; exposed as OutletStructureSeriesData.
        /// </summary>
        private PondMakerOutletStructureAdditionalSeriesData m_outletStructureSeriesData;
        /// <summary>
        /// Extra series drawn on the design worksheet graph; exposed as OutletStructureDesignData.
        /// </summary>
        private PondMakerOutletStructureAdditionalSeriesData m_outletDesignData;

        /// <summary>
        /// Initializes a new instance of the <b>PondMakerReportEditorModel</b> class.
        /// </summary>
        public PondMakerReportEditorModel(int pondMakerID, IPondMakerFactory pondMakerFactor, IModelingElementManager manager, NumericPresentationManager npm, IApplicationModel aapplicationmodel, PondMakerOutletStructureAdditionalSeriesData outletStructureSeriesData, PondMakerOutletStructureAdditionalSeriesData outletStructureDesignData)
            : base("PondMakerReportEditorModel", 121, manager, npm, new SupportElementEventChannel(), new UndoManager(1), aapplicationmodel)
        {
            m_pondMakerFactory = pondMakerFactor;
            m_outletStructureSeriesData = outletStructureSeriesData;
            m_outletDesignData = outletStructureDesignData;
            // The report covers this single pond maker ID.
            ElementIds.Add(pondMakerID);

            InitializePosition();
        }

        /// <summary>
        /// Builds the report model. Sections are added in print order: element details, notes, pond
        /// dimensions, then the design worksheet table and graph, then the routing worksheet table
        /// and graph. A worksheet table model is read only when its flag is true, so it may be null
        /// when its flag is false but must be set when the flag is true. Example: with only the
        /// routing flag set, the design block is skipped, and the routing graph gets no page break
        /// because it is the last section.
        /// </summary>
        public Syrofen.Framework.Application.IReportModel NewReportModel(bool includeOutletDesignWorksheet, bool includeRoutingDesignWorksheet, ITableEditorModel pondMakerDesignWorksheet, ITableEditorModel pondMakerRoutingWorksheet)
        {
            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();

            // One generator holds every section, which is how several worksheets end up in one
            // report. Its title is built from the ReportTitle text, the worksheet collection
            // caption and the element label.
            IReportGenerator generator = new Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current["PondMakerWorksheetCollection"], ElementLabel], 0, ElementId);
            generator.ReportSections.AddRange(NewPondMakerSummarySections(generator));
            generator.ReportSections.AddRange(NewPondPropertiesSections(generator));
            if (includeOutletDesignWorksheet)
            {
                generator.ReportSections.AddRange(NewWorksheetSummarySection(generator, TextManager.Current["DesignWorksheet"], pondMakerDesignWorksheet));
                // The design graph gets a page break only when the routing block follows it;
                // otherwise it is the last section.
                generator.ReportSections.AddRange(NewOutletStructureSection(generator, OutletStructureDesignData, includeRoutingDesignWorksheet, TextManager.Current["DesignWorksheetGraph"]));
            }
            if (includeRoutingDesignWorksheet)
            {
                generator.ReportSections.AddRange(NewWorksheetSummarySection(generator, TextManager.Current["RoutingWorksheet"], pondMakerRoutingWorksheet));
                // When the routing block is included it is added last, so its graph never adds a
                // page break.
                generator.ReportSections.AddRange(NewOutletStructureSection(generator, OutletStructureSeriesData, false, TextManager.Current["RoutingWorksheetGraph"]));
            }
            reportGeneratorCollection.Add(generator);

            return new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(Project, reportGeneratorCollection);
        }

        /// <summary>
        /// Starts with an empty ID collection; the constructor then adds the one pond maker ID.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        /// <summary>
        /// Sets up the <see cref="PondMakerReportEditorModel"/>'s 
        /// <see cref="EditorModelBase.FieldDefinitions">FieldDefinitions</see> property.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Each definition is registered under its field name, which is the key
            // FieldDefinitionNamed uses when the details section is built, so a name changed here
            // must also change there.
            IField field = null;

            field = ModelingElementField("ElementID");
            // ElementID gets a fixed default of 0; Label and Notes take the default declared on
            // the field.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            field = ModelingElementField("Notes");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            field = SupportElementField("PondMaker_PondID");
            // The pond field is a choice list over the elements of the PondElementTypeId manager,
            // shown in the project's element identifier format.
            IDomainElementManager mgr = Manager.DomainDataSet.DomainElementManager(PondElementTypeId);
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field, mgr, Project.Options.ElementIdentifierFormat));

            field = SupportElementField("PondMaker_DesignFlowBelowTargetTolerance");
            // The six tolerance fields share one pattern: a unitized definition whose formatter is
            // looked up in the numeric presentation manager by the field type's
            // NumericFormatterName.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = SupportElementField("PondMaker_DesignFlowAboveTargetTolerance");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = SupportElementField("PondMaker_RoutingFlowBelowTargetTolerance");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = SupportElementField("PondMaker_RoutingFlowAboveTargetTolerance");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = SupportElementField("PondMaker_RoutingVolumeBelowTargetTolerance");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = SupportElementField("PondMaker_RoutingVolumeAboveTargetTolerance");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            field = SupportElementField("PondMaker_ToleranceDisplay");
            // Tolerance display is built from an enumerated field, so its choices come from that
            // field's own enumeration.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (IEnumeratedField)field, true));
        }

        /// <summary>
        /// Returns two scenario sections. The first holds element details: the identity fields and
        /// every tolerance. The second is a separate Notes section with an empty title. Every name
        /// passed to FieldDefinitionNamed must already have been registered by
        /// InitializeFieldDefinitions.
        /// </summary>
        private Syrofen.Framework.Support.IReportSection[] NewPondMakerSummarySections(IReportGenerator generator)
        {
            IReportSection reportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportScenarioSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], generator);
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_PondID"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_DesignFlowBelowTargetTolerance"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_DesignFlowAboveTargetTolerance"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_RoutingFlowBelowTargetTolerance"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_RoutingFlowAboveTargetTolerance"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_RoutingVolumeBelowTargetTolerance"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_RoutingVolumeAboveTargetTolerance"));
            reportSection.FieldDefinitions.Add(FieldDefinitionNamed("PondMaker_ToleranceDisplay"));

            IReportSection reportSection2 = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportScenarioSection("Notes", string.Empty, generator);
            reportSection2.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));

            return new Syrofen.Framework.Support.IReportSection[]{reportSection, reportSection2};
        }

        /// <summary>
        /// Reuses the section layout of the pond dimensions editor, which the factory builds for
        /// this element, instead of defining pond property fields here. The sections are copied out
        /// of that editor's generator into an array, which NewReportModel adds to this report's
        /// generator.
        /// </summary>
        private Syrofen.Framework.Support.IReportSection[] NewPondPropertiesSections(IReportGenerator generator)
        {
            PondMakerPondDimensionsEditorModel pondMakerPondDimensionsEditorModel = PondMakerFactory.NewPondDimensionsEditorModel(ElementId, new UndoManager(1));
            IReportGenerator reportGenerator = pondMakerPondDimensionsEditorModel.NewReportGenerator(ElementId);

            IReportSection[] reportSections = new IReportSection[reportGenerator.ReportSections.Count];
            for (int i = 0; i < reportGenerator.ReportSections.Count; ++i)
            {
                reportSections[i] = reportGenerator.ReportSections[i];
            }
            // A page break after the last pond section starts the worksheet blocks on a new page.
            // This indexing needs the pond dimensions generator to return at least one section.
            reportSections[reportSections.Length - 1].AddPageBreak = true;

            return reportSections;
        }

        /// <summary>
        /// Not all pondMaker reports will need the outletStructure, so this should only be called
        /// if the outletStructure worksheet is checked.
        /// </summary>
        private Syrofen.Framework.Support.IReportSection[] NewOutletStructureSection(IReportGenerator generator, PondMakerOutletStructureAdditionalSeriesData data, bool addPageBreak, string label)
        {
            // The composite outlet structure model is used here to reach the outlet structure tree
            // and to add the extra series to a graph.
            Syrofen.StormSewer.Application.Components.Hydraulics.CompositeOutletStructureUserControlModelBase outletStructureModel = PondMakerFactory.NewCompositeOutletStructureUserControlModel(null, null);
            ReferenceField rf = new ReferenceField(SupportElementField("PondMaker_DesignOutletStructureID") as IEditField);
            // Both the design and routing graphs use the outlet structure stored in this element's
            // PondMaker_DesignOutletStructureID field. The value is unboxed to int, so the field
            // must hold an ID at this point.
            int outletStructureId = (int)rf.GetValue(ElementId);

            //find the graph model for the selected outlet structure, and add the extra series
            ITreeNodeModel[] treeNodeModels = outletStructureModel.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.GetRootTreeNodeModels();
            Syrofen.StormSewer.EditorModel.Components.ICompositeOutletStructureTreeNodeModel cosEditNode =  null;
            // Searches the root nodes for the one whose identifier equals the outlet structure ID.
            // If none matches, cosEditNode stays null and no graph section is produced.
            foreach(ITreeNodeModel model in treeNodeModels)
            {
                if((int)model.Identifier == outletStructureId)
                {
                    cosEditNode = (Syrofen.StormSewer.EditorModel.Components.ICompositeOutletStructureTreeNodeModel)model;
                    break;
                }
            }

            IGraphReportSection graphSection = null;
            if (cosEditNode != null)
            {
                IGraphableComponent osEditorModel = (IGraphableComponent)cosEditNode.PropertyGridEditorModelFor(outletStructureId);
                // The first graph of the outlet structure's property editor is used. If that graph
                // is missing, the report fails with a PondMakerException instead of leaving the
                // graph out.
                IGraphModel osGraphModel = osEditorModel.GraphModelFor(0);
                if (osGraphModel == null)
                {
                    throw new PondMakerException(Syrofen.StormSewer.PondMakerExceptionEnum.OutletStructureGraphNotFoundForReport);
                }

                // The target rating curve is given the graph model to draw on. The maximum water
                // surface series are returned by AddMaxWSElevations and appended here. Both use
                // the series data passed in, either design or routing.
                outletStructureModel.AddTargetRatingCurve(data.TargetRatingCurveLabel, data.TargetElevations, data.TargetFlows, osGraphModel);
                osGraphModel.GraphSeriesModels.AddRange(outletStructureModel.AddMaxWSElevations(data.MaxWSLabels, data.MaxWSElevations, osGraphModel, data.TargetMaxFlow));

                graphSection = new Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection("OutletStructureGraph", label, generator, Syrofen.Framework.Adapting.ChartType.Line, osGraphModel, false);
                // After each refresh the handler adjusts the axis and legend; the settings below
                // fix the graph's width and turn on scaling and legends.
                graphSection.GraphRefreshed += OutletStructureGraphRefreshed;
                graphSection.GraphWidth = 575;
                graphSection.Scale = true;
                graphSection.UseLegends = true;
                graphSection.AddPageBreak = addPageBreak;
            }


            // An empty array keeps AddRange in NewReportModel working when no matching outlet
            // structure was found, so the worksheet table still prints without its graph.
            if (graphSection == null)
            {
                return new IReportSection[0];
            }
            return new IReportSection[] { graphSection };
        }

        /// <summary>
        /// Builds one table section from the worksheet's table model. It is keyed by name and
        /// titled with the table model's label. The table wraps and shows group headers, and its
        /// column widths are measured in characters.
        /// </summary>
        private Syrofen.Framework.Support.IReportSection[] NewWorksheetSummarySection(IReportGenerator generator, string name, ITableEditorModel tableModel)
        {
            ITableReportSection sectionTwo = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(name, tableModel.Label, generator, tableModel);
            sectionTwo.DisplayGroupHeader = true;
            sectionTwo.UseColumnWidthInCharacters = true;
            sectionTwo.UseGroupHeader = true;
            sectionTwo.WrapTable = true;
            return new IReportSection[] { sectionTwo };
        }

        private IPondMakerFactory PondMakerFactory
        {
            get { return m_pondMakerFactory; }
        }

        private PondMakerOutletStructureAdditionalSeriesData OutletStructureSeriesData
        {
            get { return m_outletStructureSeriesData; }
        }

        private PondMakerOutletStructureAdditionalSeriesData OutletStructureDesignData
        {
            get { return m_outletDesignData; }
        }


        /// <summary>
        /// Changes the look and feel of the legends.
        /// </summary>
        void OutletStructureGraphRefreshed(object chartControl)
        {
            // The argument is cast to the line chart control type, so a graph drawn with any other
            // control would throw InvalidCastException. The handler makes the bottom axis
            // automatic and tightens legend spacing, symbol width and margins.
            Framework.Windows.Forms.Steema.Components.LineChartControl chartSizeEquipmentDGVController = ((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)chartControl);
            chartSizeEquipmentDGVController.Chart.Axes.Bottom.Automatic = true;
            chartSizeEquipmentDGVController.Chart.Legend.VertSpacing = 2;
            chartSizeEquipmentDGVController.Chart.Legend.TextSymbolGap = 10;
            chartSizeEquipmentDGVController.Chart.Legend.Symbol.Width = 10;
            chartSizeEquipmentDGVController.Chart.Legend.HorizMargin = 0;
            chartSizeEquipmentDGVController.Chart.Legend.VertMargin = 0;
        }
    }
}
