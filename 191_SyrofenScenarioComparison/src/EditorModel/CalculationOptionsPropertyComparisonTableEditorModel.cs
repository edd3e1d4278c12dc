/*
 * Table model that compares the calculation options of one engine type between two scenarios. The
 * constructor gets the field types from the comparison result's calculation options reader, stores
 * the engine type name, then builds one read-only column per scenario that share one field
 * collection and differ by scenario and calculation options ID. When any field type is a
 * collection, each column also gets a command that opens the collection differences, and
 * NewCollectionComparisonTableEditorModel builds the nested table from both scenarios' collection
 * values. GetReportGenerator wraps the same model in a one-section report.
 */
using System;
using System.Collections.Generic;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Application;

namespace Syrofen.ScenarioComparison.EditorModel
{
    public class CalculationOptionsPropertyComparisonTableEditorModel : PropertyComparisonTableEditorModelBase
    {
        private readonly string engineTypeName;

        /// <summary>
        /// Builds a new report each call with a single table section backed by this model; its
        /// title is localized text holding the engine type's label from the domain data set.
        /// </summary>
        public IReportGenerator GetReportGenerator()
        {
            string sectionLabel = TextManager.Current["hsc.info.ReportEngineTypeTableSectionTitle", DomainDataSet.DomainDataSetType().NumericalEngineType(EngineTypeName).Label];
            string name = "CalculationOptionsPropertyComparisonTableEditorModel";
            IReportGenerator reportGenerator = new XtraReportGenerator(name, sectionLabel, 0, 0);
            ITableReportSection tableSection = new XtraReportCollectionSection(name, sectionLabel, reportGenerator, this);
            tableSection.AddPageBreak = false;
            tableSection.IsFlexTable = false;
            tableSection.UseBorders = true;
            tableSection.UseColumnWidthInCharacters = true;
            tableSection.IncludeRowHeader = true;
            tableSection.UseGroupHeader = true;
            tableSection.WrapTable = true;
            tableSection.DisplayGroupHeader = false;
            reportGenerator.ReportSections.Add(tableSection);
            return reportGenerator;
        }

        /// <summary>
        /// The row header is 15 characters wide, matching the width given to each scenario column.
        /// </summary>
        public override int RowHeaderColumnWidthInCharacters
        {
            get { return 15; }
        }
        
        public override string Label
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The base call fetches the field types with the engineTypeName parameter because the
        /// engineTypeName field is still unset at that point.
        /// </summary>
        public CalculationOptionsPropertyComparisonTableEditorModel(IScenario scenario1, IScenario scenario2, string engineTypeName, IScenarioComparison comparison, NumericPresentationManager numericPresentationManager, IApplicationModel appModel)
            : base(scenario1, scenario2, comparison,
            comparison.ComparisonResultConnection.GetCalculationOptionsReader(engineTypeName).GetCalculationOptionsFields(), numericPresentationManager, appModel)
        {
            this.engineTypeName = engineTypeName;
            // Called here, after engineTypeName is stored, because the method reads
            // EngineTypeName.
            InitializeFieldDefinitions();
        }

        /// <summary>
        /// Works from the scenario Manger perspective
        /// </summary>
        protected virtual IField GetCalculationOptionsField(IFieldType fieldType, ICalculationOptionsManager calcOptMgr)
        {
            // Looks up the calculation options field whose name equals the field type's name.
            return calcOptMgr.CalculationOptionsField(fieldType.Name);
        }

        /// <summary>
        /// Scenario1's manager is cast to IScenarioManager and throws if it is another kind; its
        /// calculation options manager for the engine type supplies the fields for both columns.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            ICalculationOptionsManager calcOptMgr = ((IScenarioManager)Scenario1.Manager).CalculationOptionsManager(EngineTypeName);
            // Fields are collected in FieldTypes order, one per field type, and the collection is
            // sized to that count up front.
            FieldCollection calcOptsFields = new FieldCollection(FieldTypes.Count);
            foreach (IFieldType fieldType in FieldTypes)
            {
                IField field = GetCalculationOptionsField(fieldType, calcOptMgr);
                calcOptsFields.Add(field);
            }

            bool hasCollectionFields = HasAnyCollectionFieldType();

            // Column 1 reads values at Scenario1's calculation options ID for this engine type;
            // column 2 below does the same for Scenario2.
            int calcOptionID1 = Scenario1.CalculationOptionsID(EngineTypeName);
            PropertyComparisonFieldDefinition fieldDefinition = NewPropertyComparisonFieldDefinition(Scenario1, calcOptionID1, calcOptsFields);
            // The extra command has an empty label and runs OpenCollectionFieldDifferences; it is
            // added only when at least one field type is a collection.
            if (hasCollectionFields)
                fieldDefinition.ExtraEditCommands.Add(new CommandItem(string.Empty, new SimpleCommand(new CommandDelegate(OpenCollectionFieldDifferences))));
            FieldDefinitions.Add(fieldDefinition);
            ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));

            int calcOptionID2 = Scenario2.CalculationOptionsID(EngineTypeName);
            fieldDefinition = NewPropertyComparisonFieldDefinition(Scenario2, calcOptionID2, calcOptsFields);
            if (hasCollectionFields)
                fieldDefinition.ExtraEditCommands.Add(new CommandItem(string.Empty, new SimpleCommand(new CommandDelegate(OpenCollectionFieldDifferences))));
            FieldDefinitions.Add(fieldDefinition);
            ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));

            // Runs after both columns exist, so both are read-only.
            foreach (ColumnDefinition columnDefinition in ColumnDefinitions)
                columnDefinition.ColumnReadOnly = true;
        }

        /// <summary>
        /// Factory for each scenario column, which a subclass can override to supply its own column
        /// definition.
        /// </summary>
        protected virtual PropertyComparisonFieldDefinition NewPropertyComparisonFieldDefinition(IScenario scenario, int calcOptionID, FieldCollection calcOptsFields)
        {
            return new PropertyComparisonFieldDefinition(this, scenario, calcOptionID, calcOptsFields, NumericPresentationManager);
        }

        /// <summary>
        /// Gets the sub-field types from the result reader and the collection field from the domain
        /// data set's scenario manager, reads that field at each scenario's calculation options ID,
        /// and casts both values to ICollectionFieldListManager, throwing if either value is
        /// another type. IsCollectionValueDifferent is passed on so the nested table can ask which
        /// values differ.
        /// </summary>
        protected override ITableEditorModel NewCollectionComparisonTableEditorModel(IFieldType collectionFieldType)
        {
            FieldTypeCollection subFieldTypes = Comparison.ComparisonResultConnection.GetCalculationOptionsReader(EngineTypeName).GetSubCollectionFieldTypes(collectionFieldType);
            IField collectionField = DomainDataSet.ScenarioManager.CalculationOptionsManager(EngineTypeName).CalculationOptionsField(collectionFieldType.Name);
            ICollectionFieldListManager collection1 = (ICollectionFieldListManager)collectionField.GetValue(Scenario1.CalculationOptionsID(EngineTypeName));
            ICollectionFieldListManager collection2 = (ICollectionFieldListManager)collectionField.GetValue(Scenario2.CalculationOptionsID(EngineTypeName));
            return new CollectionComparisonTableEditorModel(collectionFieldType, collection1, collection2, 0, subFieldTypes, null,
                Scenario1, Scenario2, NumericPresentationManager, new IsCollectionValueDifferentDelegate(IsCollectionValueDifferent), ApplicationModel);
        }

        /// <summary>
        /// elementID is not used; the differing indices come from the result reader for this engine
        /// type, keyed by the sub-collection field type and the index in the parent collection.
        /// </summary>
        protected override IList<int> GetIndicesDifferentForCollectionFieldType(IFieldType subCollectionFieldType, int elementID, int? indexAtParentCollection)
        {
            return Comparison.ComparisonResultConnection.GetCalculationOptionsReader(EngineTypeName).GetCollectionIndicesDiffs(subCollectionFieldType, indexAtParentCollection);
        }

        protected string EngineTypeName
        {
            get { return engineTypeName; }
        }
    }
}
