/*
 * Serves as the list-view editor model for catalog conduit classes, and builds printable reports
 * for the selected element. The constructor sorts rows by the first column, ascending, before it
 * turns the requested id into a row position. NewReportGenerator reads the element's shape and
 * roughness type and assembles sections to match. Those sections are a details block, a shape
 * block with an optional table and graph, availability, optional bank-roughness and
 * roughness-curve blocks, roughness, and library status. ReportFieldDefinitions gives a flat field
 * list driven by shape. The TeeChart property must hold the chart before a report is built for an
 * irregular channel, because that report's graph section receives it.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;
using Steema.TeeChart;

namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
	public class CatalogConduitClassListViewEditorModel : CatalogConduitClassEditorModelBase
    {
        #region Properties
        /// <summary>
        /// Hands both the get and the set straight to the base class, so positioning behaves
        /// exactly as in the base model.
        /// </summary>
        public override int Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                base.Position = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The order of steps matters here. The sort context reads ColumnDefinitions[0], so at
        /// least one column must already be defined. The position is resolved only after
        /// ApplySortFilter, so the id maps to a row index in the sorted order rather than the
        /// unsorted one.
        /// </summary>
        public CatalogConduitClassListViewEditorModel(int id, string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel applicationmodel) : base (aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
		{
            // Index 0 is the Label column set up in InitializeColumnDefinitions, so rows list
            // alphabetically by label.
            TableEditorSortContext tesc = new TableEditorSortContext((ColumnDefinition)this.ColumnDefinitions[0], SortOrder.Ascending);
            this.SortContext = new TableEditorSortContext[] { tesc };
            this.ApplySortFilter();
            Position = InitializePositionFromID(id);
		}
        
        /// <summary>
        /// Gives outside callers a way to rerun the base position setup after construction.
        /// </summary>
        public void InitializeCurrentPosition()
        {
            this.InitializePosition();
        }

        #endregion Constructors

        #region Overridden ListViewEditorModelBase Methods
        /// <summary>
        /// Clears the list first so that repeated calls do not stack duplicate columns. Three
        /// columns are defined, with widths of 10, 10 and 15: label, shape and material. Label must
        /// stay first because the constructor sorts on index 0.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("CatalogConduitShape2"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("CatalogConduit_Material"), 15));
        }

        /// <summary>
        /// Starts the model with an empty id collection.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }
        #endregion OverriddenListViewEditorModelBase Methods

        #region Reporting

        /// <summary>
        /// Builds the report in a fixed order. Some sections are present only for certain shapes or
        /// roughness types. For a Circular conduit with Constant roughness, the result is Details,
        /// Main (shape, diameter), Availability, Roughness (type, material and four coefficients),
        /// then LibraryStatus. The bank section is the only one not appended at the end; it is
        /// inserted ahead of Main.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The title comes from the localized "ReportTitle" text, filled with the localized
            // element-type name and the current ElementLabel.
            IReportGenerator reportGenerator = new XtraReportGenerator(
                this.Name, 
                TextManager.Current["ReportTitle", new string[] {TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)], ElementLabel}],
                0, 
                elementId);

            IReportSection reportSectionBasic = new XtraReportSection(
                "ElementDetailsSection", 
                TextManager.Current["ElementDetailsSection"], 
                reportGenerator);

            // The details section always lists id, label and notes, whatever the shape.
            reportSectionBasic.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            reportSectionBasic.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            reportSectionBasic.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
            reportGenerator.ReportSections.Add(reportSectionBasic);

            // The main section takes its heading from the category of the shape field.
            IReportSection reportSectionMain = new XtraReportSection(
                this.Name, 
                FieldDefinitionNamed("CatalogConduitShape").Category,
                reportGenerator);
            // The binding field is kept because its Value selects the shape branch below, and the
            // field itself is also printed.
            IBindingFieldDefinition conduitShapeBFD = BindingFieldDefinitionNamed("CatalogConduitShape");
            reportSectionMain.FieldDefinitions.Add(conduitShapeBFD);

            // Both stay null unless a shape branch creates them. Only IrregularChannel and Shallow
            // create the table section, and only IrregularChannel creates the graph.
            ITableReportSection customPipeSection = null;
            IGraphReportSection graphSection = null;

 			// The bound value is cast to CatalogConduitShapeEnum. A shape with no case here leaves
 			// the main section holding only the shape field.
 			switch((CatalogConduitShapeEnum)conduitShapeBFD.Value)
            {
                case CatalogConduitShapeEnum.Arch:
                case CatalogConduitShapeEnum.Box:
                case CatalogConduitShapeEnum.CircularArch:
                case CatalogConduitShapeEnum.EllipticalPipe:
                case CatalogConduitShapeEnum.HorizontalEllipse:
                case CatalogConduitShapeEnum.VerticalEllipse:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    break;

                case CatalogConduitShapeEnum.Circular:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitDiameter"));
                    break;

                case CatalogConduitShapeEnum.TrapezoidalChannel:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("TrapezoidalChannelType_BottomWidth"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("TrapezoidalChannelType_LeftSideSlope"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("TrapezoidalChannelType_RightSideSlope"));
                    break;
                case CatalogConduitShapeEnum.PipeArch:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_FullArea"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_BottomRadius"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_BottomDistance"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_CornerRadius"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_TopRadius"));
                    break;
                case CatalogConduitShapeEnum.IrregularChannel:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("OpenChannelWeightingMethod"));
                    // For an irregular channel, the station/elevation table comes from the bound
                    // value, which must be an
                    // IrregularChannelStationElevationCollectionTableEditorModelBase. The Shallow
                    // branch uses the field definition instead.
                    IrregularChannelStationElevationCollectionTableEditorModelBase irregularChannelIrregularChannelCollectionTableEditorModelBase = (IrregularChannelStationElevationCollectionTableEditorModelBase) BindingFieldDefinitionNamed("IrregularChannelCollection").Value;
                    customPipeSection = new XtraReportCollectionSection(
                        "IrregularChannelCollection", 
                        TextManager.Current["IrregularChannelCollection"],
                        reportGenerator,
                        irregularChannelIrregularChannelCollectionTableEditorModelBase);
                        customPipeSection.UseBorders = true;
                    customPipeSection.UseGroupHeader = true;
                    customPipeSection.WrapTable = false;
                    customPipeSection.UseColumnWidthInCharacters = true;

                    // The graph plots the chart held in TeeChart as an XY point chart. It is
                    // titled with the localized text for the irregular-channel editor.
                    graphSection = new XtraReportGraphSection(
                        this.Name,
                        TextManager.Current["ConduitCatalogIrregularChannelEditorUserControlModel"],
                        reportGenerator,
                        ChartType.XYPoint,
                        this.TeeChart);


                    break;

                case CatalogConduitShapeEnum.Rectangular:
                case CatalogConduitShapeEnum.SemiCircularPipe:
                case CatalogConduitShapeEnum.Trapezoidal:
                case CatalogConduitShapeEnum.Triangular:
                case CatalogConduitShapeEnum.Egg:
                case CatalogConduitShapeEnum.Horseshoe:
                case CatalogConduitShapeEnum.Gothic:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    break;
                case CatalogConduitShapeEnum.RectRound:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("RectRoundChannelType_RectBottomRadius"));
                    break;
                case CatalogConduitShapeEnum.RectTriangle:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("RectTriangleChannelType_RectTriangleTriangleHeight"));
                    break;
                case CatalogConduitShapeEnum.PowerChannel:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("PowerChannelType_PowerExponenet"));
                    break;
                case CatalogConduitShapeEnum.Shallow:
                    reportSectionMain.FieldDefinitions.Add(FieldDefinitionNamed("OpenChannelWeightingMethod"));
                    // Here the table is built straight from the collection field definition, with
                    // its own name and label.
                    ICollectionFieldDefinition cfdShallow = (ICollectionFieldDefinition)FieldDefinitionNamed("ElevationWidthCurve");
                    customPipeSection = new XtraReportCollectionSection(cfdShallow.Name, cfdShallow.Label, reportGenerator, cfdShallow);
                    customPipeSection.UseColumnWidthInCharacters = true;
                    customPipeSection.UseBorders = true;
                    customPipeSection.UseGroupHeader = true;
                    customPipeSection.WrapTable = false;
                    break;
            }

            reportGenerator.ReportSections.Add(reportSectionMain);
            // The graph is added only after its table, so an irregular channel prints its station
            // table first and then the plot.
            if (customPipeSection != null)
            {
                reportGenerator.ReportSections.Add(customPipeSection);

                if (graphSection != null)
                {
                    reportGenerator.ReportSections.Add(graphSection); 
                }
            }
            

            // The availability section holds one field and is added for every element.
            IReportSection reportSectionAvailability = new XtraReportSection(this.Name, TextManager.Current["reportSectionAvailibility"], reportGenerator);
            reportSectionAvailability.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduit_AvailableForDesign"));
            reportGenerator.ReportSections.Add(reportSectionAvailability);

            IReportSection reportSectionRoughness = new XtraReportSection(this.Name, TextManager.Current["reportSectionRoughness"], reportGenerator);
            // The roughness type is read once. It decides the roughness branch and is also the
            // first field of the roughness section.
            IBindingFieldDefinition conduitRoughnessType = BindingFieldDefinitionNamed("CatalogConduitRoughnessType");
            CatalogConduitRoughnessTypeEnum roughnessType = (CatalogConduitRoughnessTypeEnum)conduitRoughnessType.Value;
            reportSectionRoughness.FieldDefinitions.Add(conduitRoughnessType);

            // Branches that add a table append it at once. Because reportSectionRoughness is
            // appended only afterwards, those tables print before it. Reusing customPipeSection
            // does not disturb the shape table, which was added earlier.
            switch(roughnessType)
            {
                // Constant roughness lists material plus four fixed coefficients: Manning's n,
                // Kutter's n, Darcy-Weisbach e and Hazen-Williams C.
                case CatalogConduitRoughnessTypeEnum.Constant:
                    reportSectionRoughness.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduit_Material"));
                    reportSectionRoughness.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_ManningsN"));
                    reportSectionRoughness.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_KuttersN"));
                    reportSectionRoughness.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_DarcyWeisbachE"));
                    reportSectionRoughness.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_HazenWilliamsC"));
                    break;
                // The roughness-versus-flow curve prints as its own bordered table. The roughness
                // section then holds only the type field.
                case CatalogConduitRoughnessTypeEnum.Irregular:
                    ICollectionFieldDefinition roughnessFlowCurveFieldDefinition = (ICollectionFieldDefinition)FieldDefinitionNamed("RoughnessFlowCurve");
                    customPipeSection = new XtraReportCollectionSection(
                        roughnessFlowCurveFieldDefinition.Name,
                        roughnessFlowCurveFieldDefinition.Label,
                        reportGenerator,
                        roughnessFlowCurveFieldDefinition   );
                    customPipeSection.UseColumnWidthInCharacters = true;
                    customPipeSection.UseBorders = true;
                    customPipeSection.UseGroupHeader = true;
                    customPipeSection.WrapTable = false;
                    reportGenerator.ReportSections.Add(customPipeSection);
                    break;
                // The roughness-versus-depth curve is handled the same way as the flow curve,
                // using the RoughnessDepthCurve collection.
                case CatalogConduitRoughnessTypeEnum.Depth:
                    ICollectionFieldDefinition roughnessDepthCurveFieldDefinition = (ICollectionFieldDefinition)FieldDefinitionNamed("RoughnessDepthCurve");
                    customPipeSection = new XtraReportCollectionSection(
                        roughnessDepthCurveFieldDefinition.Name,
                        roughnessDepthCurveFieldDefinition.Label,
                        reportGenerator,
                        roughnessDepthCurveFieldDefinition);
                    customPipeSection.UseColumnWidthInCharacters = true;
                    customPipeSection.UseBorders = true;
                    customPipeSection.UseGroupHeader = true;
                    customPipeSection.WrapTable = false;
                    reportGenerator.ReportSections.Add(customPipeSection);
                    break;
                // This type adds only the friction method field, with no bank section.
                case CatalogConduitRoughnessTypeEnum.KozenyKarmanWithBanks:
                    reportSectionRoughness.FieldDefinitions.Add(FieldDefinitionNamed("FrictionMethodType"));
                    break;
                // The bank section lists the left bank station and coefficient, the right bank
                // station and coefficient, and then the main-channel coefficient. The coefficient
                // used matches the chosen friction method.
                case CatalogConduitRoughnessTypeEnum.SchoklitschWithBanks:
                    reportSectionRoughness.FieldDefinitions.Add(FieldDefinitionNamed("FrictionMethodType"));

                    // A friction method with no case below still gets the bank section inserted,
                    // just with no fields.
                    FrictionMethodTypeEnum typeEnum = (FrictionMethodTypeEnum)BindingFieldDefinitionNamed("FrictionMethodType").Value;

                    IReportSection reportSectionChannelBank = new XtraReportSection(this.Name, TextManager.Current["reportSectionBankRoughness"], reportGenerator);

                    switch(typeEnum)
                    {
                        case FrictionMethodTypeEnum.DarcyWeisbach:
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftDarcyWeisbachE"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightDarcyWeisbachE"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelDarcyWeisbachE"));
                            break;
                        case FrictionMethodTypeEnum.HazenWilliams:
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftHazenWilliamsC"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightHazenWilliamsC"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelHazenWilliamsC"));
                            break;
                        case FrictionMethodTypeEnum.Kutter:
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftKuttersN"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightKuttersN"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelKuttersN"));
                            break;
                        case FrictionMethodTypeEnum.Manning:
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftManningsN"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightManningsN"));
                            reportSectionChannelBank.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelManningsN"));
                            break;
                    }

                    // Inserting at the index of the main section places the bank block just ahead
                    // of it. For example, from [Details, Main, Availability], index 1 gives
                    // [Details, Bank, Main, Availability].
                    int intIndex = reportGenerator.ReportSections.IndexOf(reportSectionMain);
                    reportGenerator.ReportSections.Insert(intIndex, reportSectionChannelBank);
                    break;
            }

            // The roughness section is appended after any curve table added in the branches above.
            reportGenerator.ReportSections.Add(reportSectionRoughness);

            
            // The library status table is built from SynchronizationDetails, with group headers
            // shown, and is always the last section.
            ITableReportSection reportCollection = new XtraReportCollectionSection(
                "LibraryStatusSection", 
                TextManager.Current["LibraryStatusSection"], 
                reportGenerator, 
                this.SynchronizationDetails);
            
            reportCollection.DisplayGroupHeader = true;
            reportCollection.UseColumnWidthInCharacters = true;
            reportGenerator.ReportSections.Add(reportCollection);

            return reportGenerator;
        }

        /// <summary>
        /// Returns the fields for a flat report. It always lists id, label, notes, material and
        /// shape, then adds dimension fields for the shape. Shapes not matched here contribute only
        /// that common part.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            IList list = new ArrayList();
            list.Add(FieldDefinitionNamed("ElementID"));
            list.Add(FieldDefinitionNamed("Label"));
            list.Add(FieldDefinitionNamed("Notes"));
            list.Add(FieldDefinitionNamed("CatalogConduit_Material"));

            IBindingFieldDefinition conduitShapeBFD = BindingFieldDefinitionNamed("CatalogConduitShape");
            list.Add(conduitShapeBFD);

			// This method casts the shape to CatalogConduit_ConduitShapeType rather than the
			// CatalogConduitShapeEnum used in NewReportGenerator, so its cases follow that enum's
			// members.
			CatalogConduit_ConduitShapeType cclt = (CatalogConduit_ConduitShapeType) conduitShapeBFD.Value;
 			switch(cclt)
            {
                case CatalogConduit_ConduitShapeType.Arch:
                case CatalogConduit_ConduitShapeType.BoxPipe:
                case CatalogConduit_ConduitShapeType.CircularArch:
                case CatalogConduit_ConduitShapeType.EllipticalPipe:

                    list.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    list.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    break;
                case CatalogConduit_ConduitShapeType.CircularPipe:
                    list.Add(FieldDefinitionNamed("CatalogConduitDiameter"));
                    break;
                case CatalogConduit_ConduitShapeType.TrapezoidalChannel:
                    list.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    list.Add(FieldDefinitionNamed("TrapezoidalChannelType_BottomWidth"));
                    list.Add(FieldDefinitionNamed("TrapezoidalChannelType_LeftSideSlope"));
                    list.Add(FieldDefinitionNamed("TrapezoidalChannelType_RightSideSlope"));
                    break;
                case CatalogConduit_ConduitShapeType.PipeArch:
                    list.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    list.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    list.Add(FieldDefinitionNamed("PipeArchType_FullArea"));
                    list.Add(FieldDefinitionNamed("PipeArchType_BottomRadius"));
                    list.Add(FieldDefinitionNamed("PipeArchType_BottomDistance"));
                    list.Add(FieldDefinitionNamed("PipeArchType_CornerRadius"));
                    list.Add(FieldDefinitionNamed("PipeArchType_TopRadius"));
                    break;
            }

            return list;
        }

        /// <summary>
        /// Holds the chart that the irregular-channel graph section draws from. It has no default
        /// and stays null until a caller assigns it.
        /// </summary>
        public Steema.TeeChart.TChart TeeChart
        {
            get { return m_teeChartIrregularChannelEditor; }
            set { m_teeChartIrregularChannelEditor = value; }
        }
        
        private Steema.TeeChart.TChart m_teeChartIrregularChannelEditor;
        #endregion
    }
}
