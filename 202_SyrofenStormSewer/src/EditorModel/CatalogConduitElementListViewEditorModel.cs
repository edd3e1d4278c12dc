/*
 * Builds the list-view editor model for catalog conduits: a three-column list (Label, shape,
 * material) plus a printable report for the selected conduit. The constructor sorts the list by
 * its first column in descending order and then sets Position from the given element id.
 * NewReportGenerator reads the current shape and roughness type from their binding fields and uses
 * them to choose report sections and fields. It adds an optional table and graph for irregular
 * channels and an optional curve table for roughness, and inserts a bank-roughness section ahead
 * of the general section. The TeeChart property supplies the chart that the irregular-channel
 * graph section draws from.
 */
using System.Collections; 
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using CatalogConduitRoughnessTypeEnum = Syrofen.Domain.StormSewer.CatalogConduitRoughnessTypeEnum;
using Syrofen.Framework.Application;

using Steema.TeeChart;

namespace Syrofen.StormSewer.EditorModel
{
	/// <summary>
	/// List-view variant of the catalog conduit editor model; it changes the columns, starts with a
	/// fresh id collection, and builds its own report layout.
	/// </summary>
	public class CatalogConduitElementListViewEditorModel : CatalogConduitElementEditorModel
    {
        /// <summary>
        /// Chart handed to the irregular-channel graph section when a report is built; it is only
        /// read in NewReportGenerator and is set from outside through TeeChart.
        /// </summary>
        private TChart m_teeChartIrregularChannelEditor;

		#region Constructor

		/// <summary>
		/// The id is not added to ElementIds here; it is only used to work out the starting
		/// Position after sorting.
		/// </summary>
		public CatalogConduitElementListViewEditorModel(int id, string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel applicationmodel)
            :base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
		{
			// Sorts on the first entry in ColumnDefinitions, which is Label in the set built by
			// InitializeColumnDefinitions, in descending order.
			TableEditorSortContext context = new TableEditorSortContext( (ColumnDefinition) ColumnDefinitions[0], SortOrder.Descending );
			SortContext = new TableEditorSortContext[] { context };
			// The sort is applied before Position is derived, so the position lookup below already
			// sees the sorted order.
			ApplySortFilter();

			// Position is set last, once the sort context and filter are in place.
			Position = InitializePositionFromID( id );
		}

		#endregion // Constructor

        /// <summary>
        /// This method generates reports.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
        {
            // The title is a localized "ReportTitle" text filled with the localized standard type
            // name for ElementTypeID and the element's label.
            IReportGenerator reportGenerator = new XtraReportGenerator(Name, 
				TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName( ElementTypeID )], ElementLabel], 
				0, elementId);

            // The details section is added first, so ElementID, Label and Notes always open the
            // report.
            IReportSection elementSection = new XtraReportSection("ElementDetailsSection",
                TextManager.Current["ElementDetailsSection"], reportGenerator);

            elementSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
            elementSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
            elementSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));

            reportGenerator.ReportSections.Add(elementSection);

            // The general section takes its heading from the category of the shape field, so the
            // shape and its dimensions appear under that heading.
            IReportSection generalSection = new XtraReportSection(Name, FieldDefinitionNamed("CatalogConduitShape").Category, reportGenerator);
            // The shape field is added as a binding field so that its current Value can be read
            // right below to pick the dimension fields.
            IBindingFieldDefinition shapeTypeBindingField = BindingFieldDefinitionNamed("CatalogConduitShape");
            generalSection.FieldDefinitions.Add(shapeTypeBindingField);

            // The shape value picks the case below; a shape that no case lists leaves the general
            // section with only the shape field.
            CatalogConduitShapeEnum conduitShapeType = (CatalogConduitShapeEnum)shapeTypeBindingField.Value;

			// Both sections stay null unless the IrregularChannel or EquivalentHydraulicRadius
			// case sets them; the null checks after the switch decide whether they are added.
			ITableReportSection irregularChannelSection = null;
			IGraphReportSection irregularChannelGraphSection = null;

            switch (conduitShapeType)
            {
                // These six shapes are sized by span and rise only; for example, Box2 yields a
                // general section of shape, span and rise.
                case CatalogConduitShapeEnum.Box:
                case CatalogConduitShapeEnum.Box2:
                case CatalogConduitShapeEnum.BasketHandlePipe:
                case CatalogConduitShapeEnum.BasketHandle2:
				case CatalogConduitShapeEnum.Horseshoe2:
				case CatalogConduitShapeEnum.SemiElliptical2:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    break;

                case CatalogConduitShapeEnum.CircularPipe:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitDiameter"));
                    break;

                case CatalogConduitShapeEnum.TrapezoidalChannel:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("TrapezoidalChannelType_BottomWidth"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("TrapezoidalChannelType_LeftSideSlope"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("TrapezoidalChannelType_RightSideSlope"));
                    break;

                // Pipe-arch reports list the most fields of any shape here: span, rise and five
                // arch geometry values.
                case CatalogConduitShapeEnum.PipeArch:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_FullArea"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_BottomRadius"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_BottomDistance"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_CornerRadius"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("PipeArchType_TopRadius"));
                    break;

                // Irregular channels have no fixed dimensions; their geometry comes from the
                // station/elevation collection and a chart.
                case CatalogConduitShapeEnum.IrregularChannel:

                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("OpenChannelWeightingMethod"));

                    // The collection field's Value is cast directly to the table editor model, and
                    // that model becomes the source of the collection section's rows.
                    IrregularChannelStationElevationCollectionTableEditorModelBase irregularChannelTableEditorModel = (IrregularChannelStationElevationCollectionTableEditorModelBase)BindingFieldDefinitionNamed("IrregularChannelCollection").Value;
                    irregularChannelSection = new XtraReportCollectionSection("IrregularChannelCollection", TextManager.Current["IrregularChannelCollection"], reportGenerator, irregularChannelTableEditorModel);
										irregularChannelSection.UseBorders = true;
                    irregularChannelSection.UseGroupHeader = true;
                    irregularChannelSection.WrapTable = false;
                    irregularChannelSection.UseColumnWidthInCharacters = true;

                    // The graph section draws from the TChart that the TeeChart property holds
                    // when the report is built, so the chart must be assigned before this runs.
                    irregularChannelGraphSection = new XtraReportGraphSection(Name,TextManager.Current["ConduitCatalogIrregularChannelEditorUserControlModel"], reportGenerator, ChartType.None, TeeChart);

                    break;

                // These seven shapes are sized by rise only.
                case CatalogConduitShapeEnum.SemiCircularPipe:
				case CatalogConduitShapeEnum.HalfCircular2:
                case CatalogConduitShapeEnum.TriangularChannel:
                case CatalogConduitShapeEnum.BasketHandle3:
				case CatalogConduitShapeEnum.HalfCircular3:
				case CatalogConduitShapeEnum.Horseshoe3:
				case CatalogConduitShapeEnum.SemiElliptical3:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    break;

                // RectangularRoundedChannel and RectangularTriangleChannel
                case CatalogConduitShapeEnum.RectRoundChannel:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("RectRoundChannelType_RectBottomRadius"));
                    break;

                case CatalogConduitShapeEnum.RectTriangleChannel:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("RectTriangleChannelType_RectTriangleTriangleHeight"));
                    break;

                // PowerChannel
                case CatalogConduitShapeEnum.PowerChannel:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("PowerChannelType_PowerExponenet"));
                    break;

                // This case builds a table from the elevation-width collection field itself, but
                // it sets no graph section, so no chart is added.
                case CatalogConduitShapeEnum.EquivalentHydraulicRadius:
                    generalSection.FieldDefinitions.Add(FieldDefinitionNamed("OpenChannelWeightingMethod"));

                    ICollectionFieldDefinition ewCollectionField = (ICollectionFieldDefinition)FieldDefinitionNamed("ElevationWidthCurve");
                    irregularChannelSection = new XtraReportCollectionSection(ewCollectionField.Name, ewCollectionField.Label, reportGenerator, ewCollectionField);
                    irregularChannelSection.UseColumnWidthInCharacters = true;
                    irregularChannelSection.UseBorders = true;
                    irregularChannelSection.UseGroupHeader = true;
                    irregularChannelSection.WrapTable = false;
                    break;
            }

            // The general section is added after the details section; the bank-roughness section
            // is later inserted in front of it.
            reportGenerator.ReportSections.Add(generalSection);

			// The graph is only added together with a collection section, right after it, so the
			// table comes before the chart.
			if ( irregularChannelSection != null )
			{
				reportGenerator.ReportSections.Add( irregularChannelSection );

				if ( irregularChannelGraphSection != null )
				{
					reportGenerator.ReportSections.Add( irregularChannelGraphSection );
				}
			}

            // Availability for design always follows the shape-specific sections.
            IReportSection availableSection = new XtraReportSection(Name, TextManager.Current["reportSectionAvailibility"], reportGenerator);
            availableSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduit_AvailableForDesign"));
            reportGenerator.ReportSections.Add(availableSection);

            IReportSection roughnessSection = new XtraReportSection(Name, TextManager.Current["reportSectionRoughness"], reportGenerator);
            // The roughness type field is read first so its value can pick the roughness fields
            // below.
            IBindingFieldDefinition roughnessTypeBindingField = BindingFieldDefinitionNamed("CatalogConduitRoughnessType");
            CatalogConduitRoughnessTypeEnum conduitRoughnessType = (CatalogConduitRoughnessTypeEnum)roughnessTypeBindingField.Value;

            // The roughness type is always the first field of the roughness section, whatever the
            // case.
            roughnessSection.FieldDefinitions.Add(roughnessTypeBindingField);

            // A roughness type that no case lists leaves the roughness section with the type field
            // alone.
            switch (conduitRoughnessType)
            {
                case CatalogConduitRoughnessTypeEnum.Constant:
                    roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("CatalogConduit_Material"));
                    roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_ManningsN"));
                    roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_KuttersN"));
                    roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_DarcyWeisbachE"));
                    roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("ConstantRoughnessType_HazenWilliamsC"));
                    break;

                // This reuses the irregularChannelSection variable; any earlier collection section
                // is already in the report, so reassigning it does not remove that section.
                case CatalogConduitRoughnessTypeEnum.Irregular:
                    ICollectionFieldDefinition collectionField = (ICollectionFieldDefinition)FieldDefinitionNamed("RoughnessFlowCurve");
                    irregularChannelSection = new XtraReportCollectionSection(collectionField.Name, collectionField.Label, reportGenerator, collectionField);
                    irregularChannelSection.UseColumnWidthInCharacters = true;
                    irregularChannelSection.UseBorders = true;
                    irregularChannelSection.UseGroupHeader = true;
                    irregularChannelSection.WrapTable = false;
                    // The curve table is added before roughnessSection, so it appears above the
                    // roughness heading section.
                    reportGenerator.ReportSections.Add(irregularChannelSection);
                    break;

                case CatalogConduitRoughnessTypeEnum.Depth:
                    ICollectionFieldDefinition collectionDepthField = (ICollectionFieldDefinition)FieldDefinitionNamed("RoughnessDepthCurve");
					irregularChannelSection = new XtraReportCollectionSection(collectionDepthField.Name, collectionDepthField.Label, reportGenerator, collectionDepthField);
                    irregularChannelSection.UseColumnWidthInCharacters = true;
                    irregularChannelSection.UseBorders = true;
                    irregularChannelSection.UseGroupHeader = true;
                    irregularChannelSection.WrapTable = false;
                    reportGenerator.ReportSections.Add(irregularChannelSection);
                    break;

                // Kozeny-Karman with banks reports only the friction method, with no
                // bank-roughness section.
                case CatalogConduitRoughnessTypeEnum.KozenyKarmanWithBanks:
                    roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("FrictionMethodType"));
                    break;

                // The bank section lists the left bank station and left value, the right bank
                // station and right value, and the main channel value for the chosen friction
                // method.
                case CatalogConduitRoughnessTypeEnum.SchoklitschWithBanks:
                    roughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("FrictionMethodType"));
                    FrictionMethodTypeEnum selectedFriction = (FrictionMethodTypeEnum)BindingFieldDefinitionNamed("FrictionMethodType").Value;
                    IReportSection bankroughnessSection = new XtraReportSection(Name, TextManager.Current["reportSectionBankRoughness"], reportGenerator);
                    // A friction method that no case lists still inserts the bank section, but
                    // with no fields.
                    switch (selectedFriction)
                    {
                        case FrictionMethodTypeEnum.DarcyWeisbach:
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftDarcyWeisbachE"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightDarcyWeisbachE"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelDarcyWeisbachE"));
                            break;
                        case FrictionMethodTypeEnum.HazenWilliams:
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftHazenWilliamsC"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightHazenWilliamsC"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelHazenWilliamsC"));
                            break;
                        case FrictionMethodTypeEnum.Kutter:
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftKuttersN"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightKuttersN"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelKuttersN"));
                            break;
                        case FrictionMethodTypeEnum.Manning:
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_LeftManningsN"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_RightManningsN"));
                            bankroughnessSection.FieldDefinitions.Add(FieldDefinitionNamed("BankChannelType_ChannelManningsN"));
                            break;
                    }
                    // insert section right before General
                    reportGenerator.ReportSections.Insert(reportGenerator.ReportSections.IndexOf(generalSection), bankroughnessSection);
                    // For example, if the report holds details (index 0), general (1) and
                    // availability (2), IndexOf returns 1, so the bank section takes index 1 and
                    // general moves to 2.
                    break;
            }


            // The roughness section is added last among the conduit sections, after any curve
            // table added in the switch.
            reportGenerator.ReportSections.Add(roughnessSection);


            // The library status table comes from SynchronizationDetails and always closes the
            // report.
            IReportSection syncSection = new XtraReportCollectionSection("LibraryStatusSection", TextManager.Current["LibraryStatusSection"], reportGenerator, SynchronizationDetails);

            ((ITableReportSection)syncSection).DisplayGroupHeader = true;
            ((ITableReportSection)syncSection).UseColumnWidthInCharacters = true;
            reportGenerator.ReportSections.Add(syncSection);

            return reportGenerator;
        }

        /// <summary>
        /// Builds a flat field list: ElementID, Label, Notes, material and shape, then dimension
        /// fields for the current shape. For example, a circular pipe gives six entries ending in
        /// the diameter.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            IList fieldDefinitionList = new ArrayList();

            fieldDefinitionList.Add(FieldDefinitionNamed("ElementID"));
            fieldDefinitionList.Add(FieldDefinitionNamed("Label"));
            fieldDefinitionList.Add(FieldDefinitionNamed("Notes"));
            fieldDefinitionList.Add(FieldDefinitionNamed("CatalogConduit_Material"));

            IBindingFieldDefinition shapeTypeBindingField = BindingFieldDefinitionNamed("CatalogConduitShape");
            fieldDefinitionList.Add(shapeTypeBindingField);

            // This switch casts to CatalogConduit_ConduitShapeType, not the enum used in
            // NewReportGenerator, and covers fewer shapes; any other shape adds no dimension
            // fields.
            switch ((CatalogConduit_ConduitShapeType)shapeTypeBindingField.Value)
            {
                case CatalogConduit_ConduitShapeType.BoxPipe:
                case CatalogConduit_ConduitShapeType.Box2:
                case CatalogConduit_ConduitShapeType.BasketHandlePipe:
                case CatalogConduit_ConduitShapeType.BasketHandle2:
                    fieldDefinitionList.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    break;

                case CatalogConduit_ConduitShapeType.CircularPipe:
                    fieldDefinitionList.Add(FieldDefinitionNamed("CatalogConduitDiameter"));
                    break;

                case CatalogConduit_ConduitShapeType.TrapezoidalChannel:
                    fieldDefinitionList.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("TrapezoidalChannelType_BottomWidth"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("TrapezoidalChannelType_LeftSideSlope"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("TrapezoidalChannelType_RightSideSlope"));
                    break;

                case CatalogConduit_ConduitShapeType.PipeArch:
                    fieldDefinitionList.Add(FieldDefinitionNamed("CatalogConduitSpan"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("CatalogConduitRise"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("PipeArchType_FullArea"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("PipeArchType_BottomRadius"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("PipeArchType_BottomDistance"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("PipeArchType_CornerRadius"));
                    fieldDefinitionList.Add(FieldDefinitionNamed("PipeArchType_TopRadius"));
                    break;
            }
            return fieldDefinitionList;
        }

        /// <summary>
        /// The chart set here is read by NewReportGenerator only when the shape is
        /// IrregularChannel.
        /// </summary>
        public TChart TeeChart
        {
            get { return m_teeChartIrregularChannelEditor; }
            set { m_teeChartIrregularChannelEditor = value; }
        }

        /// <summary>
        /// The override passes straight through to the base in both directions and adds no
        /// behaviour.
        /// </summary>
        public override int Position
        {
            get { return base.Position; }
            set { base.Position = value; }
        }

		

        #region Methods

        /// <summary>
        /// The numbers are column widths; Label comes first, so it is the column the constructor
        /// sorts on.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Clear any existing column definitions from the base class...
            ColumnDefinitions.Clear();

            // ...then create a new set of column definitions applicable to the usser-defined catalog conduit list view editor.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 10));
            // The shape column is bound to the CatalogConduitShape2 field, not
            // CatalogConduitShape, which the report reads.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CatalogConduitShape2"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CatalogConduit_Material"), 15));
        }

        /// <summary>
        /// Starts from a new, empty id collection; the constructor's id only sets Position and is
        /// never added here.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }


		#endregion // Methods

	}
}
