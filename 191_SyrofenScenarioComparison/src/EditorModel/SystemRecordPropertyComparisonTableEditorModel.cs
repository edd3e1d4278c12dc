/*
 * Builds a read-only table that compares the system-record fields of one alternative type between
 * two scenarios, and can produce a report of that table. The constructor passes the system fields
 * read from the comparison result to the base class, stores the alternative type, and then builds
 * one field definition and one column per scenario. When any field is a collection, each column
 * gets an extra command that opens the collection differences. Opening a collection builds a
 * nested comparison table from each scenario's collection list manager, and the indices that
 * differ are read from the same comparison result reader.
 */
#region Using Directives

using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.ScenarioComparison.EditorModel
{
    public class SystemRecordPropertyComparisonTableEditorModel : PropertyComparisonTableEditorModelBase
    {
        //--------------------------------------------------------------------------------
        #region Fields

        private IAlternativeType alternativeType;

        #endregion
        //--------------------------------------------------------------------------------
        #region Functions

        public IReportGenerator GetReportGenerator()
        {
            // The generator is named after this editor model type and titled with the comparison
            // label.
            IReportGenerator generator = new XtraReportGenerator("SystemRecordPropertyComparisonTableEditorModel", Comparison.Label, 0, 0);

            // The section title is the localized text for the key, formatted with the alternative
            // type label, and this editor model is passed as the section's table source.
            ITableReportSection section = new XtraReportCollectionSection("SystemRecordPropertyComparisonTableEditorModel",
                TextManager.Current["hsc.info.ReportAlternativeRecordTableSectionTitle", AlternativeType.Label],
                generator, this);

            // These flags fix the report layout: no page break, bordered fixed-layout table,
            // widths in characters, group headers shown and long tables wrapped.
            section.AddPageBreak = false;
            section.IsFlexTable = false;
            section.UseBorders = true;
            section.UseColumnWidthInCharacters = true;
            section.UseConservativeColumnWidths = true;
            section.UseGroupHeader = true;
            section.IncludeRowHeader = true;
            section.WrapTable = true;
            section.DisplayGroupHeader = true;

            generator.ReportSections.Add(section);

            return generator;
        }
        
        #endregion
        //--------------------------------------------------------------------------------
        #region Constructors

        public SystemRecordPropertyComparisonTableEditorModel(IScenario scenario1, IScenario scenario2,
            IScenarioComparison comparison, NumericPresentationManager numericPresentationManager,
            IApplicationModel applicationModel, IAlternativeType alternativeType)
            : base(scenario1, scenario2, comparison, comparison.ComparisonResultConnection
                                            .GetAlternativeTypeReader(alternativeType.Id).GetSystemFields(), numericPresentationManager, applicationModel)
        {
            // The field must be set before InitializeFieldDefinitions runs, because that method
            // reads AlternativeType throughout.
            this.alternativeType = alternativeType;
            InitializeFieldDefinitions();
        }

        #endregion

        //--------------------------------------------------------------------------------

        #region EditorModelBase Implementation

        #region Label

        /// <summary>
        /// Returns the report name for this editor model instance.
        /// </summary>
        public override string Label
        {
            get { return AlternativeType.Label; }
        }

        #endregion

        //----------------------------------------------------------------------------
        #region InitializeFieldDefinitions(...)

        /// <summary>
        /// This method adds <see cref="FieldDefinition"/> instances to defined the fields of this table editor model.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The manager comes from Scenario1's domain data set and is used only to turn each
            // field type name into its system-record field.
            IAlternativeManager alternativeManager =
                Scenario1.Manager.DomainDataSet.AlternativeManager(AlternativeType.Name);

            // Create the appropriate collection of fields:
            FieldCollection fields = new FieldCollection(FieldTypes.Count);
            // Fields are added in FieldTypes order, and both columns share this one collection, so
            // their rows line up.
            foreach (IFieldType type in FieldTypes)
            {
                IField field = alternativeManager.SystemRecordField(type.Name);
                fields.Add(field);
            }

            PropertyComparisonFieldDefinition fieldDefinition;

            // Computed once so that both columns get the same extra command or neither does.
            bool allowExpandingCollections = HasAnyCollectionFieldType();

            // Each column is bound to the id of this alternative type within its own scenario, so
            // the same fields show each scenario's values.
            int alternative1Id = Scenario1.AlternativeID(AlternativeType.Name);
            fieldDefinition = NewPropertyComparisonFieldDefinition(Scenario1, alternative1Id, fields);
            if (allowExpandingCollections)
            {
                // The command has empty text and runs OpenCollectionFieldDifferences when invoked.
                fieldDefinition.ExtraEditCommands.Add(
                        new CommandItem(string.Empty, new SimpleCommand(OpenCollectionFieldDifferences))
                    );
            }

            FieldDefinitions.Add(fieldDefinition);
            ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));

            int alternative2Id = Scenario2.AlternativeID(AlternativeType.Name);
            // The second column mirrors the first, using Scenario2 and its alternative id.
            fieldDefinition = NewPropertyComparisonFieldDefinition(Scenario2, alternative2Id, fields);
            if (allowExpandingCollections)
            {
                fieldDefinition.ExtraEditCommands.Add(
                        new CommandItem(string.Empty, new SimpleCommand(OpenCollectionFieldDifferences))
                    );
            }

            FieldDefinitions.Add(fieldDefinition);
            ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));

            // Every column in ColumnDefinitions is marked read-only, not only the two added here.
            for (int i = 0; i < ColumnDefinitions.Count; i++)
            {
                ((ColumnDefinition)ColumnDefinitions[i]).ColumnReadOnly = true;
            }
        }

        #endregion

        #endregion

        //--------------------------------------------------------------------------------
        #region PropertyComparisonTableEditorModelBase Implementation

        protected override ITableEditorModel NewCollectionComparisonTableEditorModel(IFieldType collectionFieldType)
        {
            // The sub-field types of the chosen collection field are read from the comparison
            // result for this alternative type.
            FieldTypeCollection fieldTypes = Comparison.ComparisonResultConnection
                                                    .GetAlternativeTypeReader(AlternativeType.Id).GetSubCollectionSystemFieldTypes(collectionFieldType);

            // Reading the collection field at each scenario's alternative id yields that
            // scenario's list manager; the cast assumes the value is an
            // ICollectionFieldListManager. The left side is Scenario1 and the right side is
            // Scenario2.
            IField systemRecordField = DomainDataSet.FieldManager.SystemRecordField(collectionFieldType.Name, AlternativeType.Name);

            ICollectionFieldListManager leftCollectionManager =
                (ICollectionFieldListManager)systemRecordField.GetValue(Scenario1.AlternativeID(AlternativeType.Name));

            ICollectionFieldListManager rightCollectionManager =
                (ICollectionFieldListManager)systemRecordField.GetValue(Scenario2.AlternativeID(AlternativeType.Name));

            // IsCollectionValueDifferent is passed on so the nested table can decide which
            // collection values differ.
            return new CollectionComparisonTableEditorModel(collectionFieldType, leftCollectionManager, rightCollectionManager, 0, fieldTypes, null,
                Scenario1, Scenario2, NumericPresentationManager, IsCollectionValueDifferent, ApplicationModel);
        }

        protected override IList<int> GetIndicesDifferentForCollectionFieldType(IFieldType subCollectionFieldType, int elementID,
            int? indexAtParentCollection)
        {
            // The differing indices come from the comparison result, keyed by the sub-collection
            // field type and the parent collection index, which may be null; elementID does not
            // take part in the lookup.
            return Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeType.Id)
                .GetSystemCollectionIndicesDiffs(subCollectionFieldType, indexAtParentCollection);
        }

        protected virtual PropertyComparisonFieldDefinition NewPropertyComparisonFieldDefinition(IScenario scenario, int alternativeId,
            FieldCollection sysAltFields)
        {
            // Because this method is virtual, a subclass can override it to return its own
            // definition type for each scenario column.
            return new PropertyComparisonFieldDefinition(this, scenario, alternativeId, sysAltFields, NumericPresentationManager);
        }

        #endregion
        //--------------------------------------------------------------------------------
        #region Properties

        private IAlternativeType AlternativeType
        {
            get { return alternativeType; }
        }

        #endregion
        //--------------------------------------------------------------------------------
    }
}
