/*
 * Builds the comparison table for one element's load collection across two scenarios. It drops the
 * load collection's hydrograph index column and adds two columns, one per scenario, for the
 * matching hydrograph collection. The constructor stores the alternative type reader before it
 * calls InitializeFieldDefinitions, because that method needs the reader's field list and its
 * header alternative IDs. Subclasses supply the alternative type, the field names and the factory
 * for the hydrograph field definition through abstract members. This lets each load kind reuse the
 * same steps: build the base definitions, strip the index field, then append the two hydrograph
 * columns.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.ScenarioComparison.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.ScenarioComparison.EditorModel
{
	public abstract class LoadingComparisonTableEditorModelBase : CollectionComparisonTableEditorModel
	{
		#region Private Fields (1) 

		/// <summary>
		/// Source of the parent element's field list and of the header's two alternative IDs, with
		/// AlternativeID1 used for scenario 1 and AlternativeID2 for scenario 2.
		/// </summary>
		private IScenarioComparisonAlternativeTypeReader m_comparisonAlternativeTypeReader;

		#endregion Private Fields 

		#region Constructors (1) 

		public LoadingComparisonTableEditorModelBase(IScenarioComparisonAlternativeTypeReader comparisonAlternativeTypeReader, IFieldType collectionFieldType, ICollectionFieldListManager collMgr1, ICollectionFieldListManager collMgr2, int elementID, FieldTypeCollection fieldTypesDifferent, int? indexAtParentCollection, IScenario scenario1, IScenario scenario2, NumericPresentationManager numericPresentationManager, IsCollectionValueDifferentDelegate isValueDifferentDelegate, IApplicationModel applicationModel)
			: base(collectionFieldType, collMgr1, collMgr2, elementID, fieldTypesDifferent, indexAtParentCollection, scenario1, scenario2, numericPresentationManager, isValueDifferentDelegate, applicationModel)
		{
			m_comparisonAlternativeTypeReader = comparisonAlternativeTypeReader;
			InitializeFieldDefinitions();
		}

		#endregion Constructors 

		#region Properties (7) 

		protected IScenarioComparisonAlternativeTypeReader ComparisonAlternativeTypeReader
		{
			get { return m_comparisonAlternativeTypeReader; }
		}

        /// <summary>
        /// Alternative type ID passed to every FieldManager.AlternativeField lookup in
        /// InitializeFieldDefinitions.
        /// </summary>
        protected abstract int LoadAlternativeType
        {
		    get;
        }
       
        /// <summary>
        /// Name matched against the reader's fields to find the hydrograph collection, and also
        /// used to look up that collection's field in each alternative.
        /// </summary>
        protected abstract string HydrographCollectionFieldName
        {
            get;
        }

        protected abstract string HydrographCollection_HydrographIndexFieldName
        {
            get;
        }

        protected abstract string LoadCollectionFieldName
        {
            get;
        }

        protected abstract string HydrographCollectionFieldNameCount
        {
            get;
        }

        /// <summary>
        /// Name matched by RemoveHydrographIndexField in the column definitions, the field
        /// definitions and the differing field types.
        /// </summary>
        protected abstract string LoadCollection_HydrographIndexFieldName
        {
            get;
        }

	    #endregion Properties 

		#region Methods (3) 

		// Protected Methods (1) 

		protected override void InitializeFieldDefinitions()
		{
			// Returns without building anything while the reader is null, for example when the
			// method is invoked before the constructor has stored the reader.
			if (ComparisonAlternativeTypeReader == null)
				return;
			base.InitializeFieldDefinitions();
			// Runs after the base call because it removes entries that the base has just added.
			RemoveHydrographIndexField();
			FieldTypeCollection hydCurveFieldTypes = ComparisonAlternativeTypeReader.GetFields(ParentElementID);
			bool hasHydCurveField = false;
			IFieldType hydCurveField = null;
			// The first field with the hydrograph collection name wins. If no field matches, the
			// table keeps only the base columns minus the index field.
			foreach (IFieldType fieldType in hydCurveFieldTypes)
			{
				if (fieldType.Name == HydrographCollectionFieldName)
				{
					hasHydCurveField = true;
					hydCurveField = fieldType;
					break;
				}
			}
			if (hasHydCurveField)
			{
				// Recording the hydrograph field type as different lets it be reported alongside
				// the collection's other differing fields.
				FieldTypesDifferent.Add(hydCurveField);
				int domainElementTypeID = DomainDataSet.DomainElementTypeID(ParentElementID);

				#region Hydrology Alternative Hydroghraph Data Fields
				// Hydrology alternative fields which are associated to the sanitary loads hydrograph collection field
				IField stmSanHydrographCollectionField1 = DomainDataSet.FieldManager.AlternativeField(HydrographCollectionFieldName, LoadAlternativeType, domainElementTypeID, ComparisonAlternativeTypeReader.Header.AlternativeID1);
				// Each lookup is made twice, with the header's AlternativeID1 for the first column
				// and AlternativeID2 for the second.
				IField stmSanHydrographCollectionField2 = DomainDataSet.FieldManager.AlternativeField(HydrographCollectionFieldName, LoadAlternativeType, domainElementTypeID, ComparisonAlternativeTypeReader.Header.AlternativeID2);
				IField stmHydCountField1 = DomainDataSet.FieldManager.AlternativeField(HydrographCollectionFieldNameCount, LoadAlternativeType, domainElementTypeID, ComparisonAlternativeTypeReader.Header.AlternativeID1);
				IField stmHydCountField2 = DomainDataSet.FieldManager.AlternativeField(HydrographCollectionFieldNameCount, LoadAlternativeType, domainElementTypeID, ComparisonAlternativeTypeReader.Header.AlternativeID2);
				#endregion

				#region Loading Alternative Data Fields
				
				// The load collection field is handed to the definition as its inflow field, so
				// per-row counts can be resolved through each load's hydrograph index.
				IField loadCollection1 = DomainDataSet.FieldManager.AlternativeField(LoadCollectionFieldName, LoadAlternativeType, domainElementTypeID, ComparisonAlternativeTypeReader.Header.AlternativeID1);
				IField loadCollection2 = DomainDataSet.FieldManager.AlternativeField(LoadCollectionFieldName, LoadAlternativeType, domainElementTypeID, ComparisonAlternativeTypeReader.Header.AlternativeID2);
				#endregion

				FieldDefinitionBase fdbStmSanHydroGraphCllection1 = NewHydrographListDomainFieldDefinition(stmSanHydrographCollectionField1, stmHydCountField1, loadCollection1);
				FieldDefinitionBase fdbStmSanHydroGraphCllection2 = NewHydrographListDomainFieldDefinition(stmSanHydrographCollectionField2, stmHydCountField2, loadCollection2);
				// The label is rebuilt from the text resource with the definition's own label and
				// the scenario label, so the two columns can be told apart.
				fdbStmSanHydroGraphCllection1.Label = TextManager.Current[ "hsc.info.AlternativeTableFieldDefLabel", fdbStmSanHydroGraphCllection1.Label, Scenario1.Label];
				fdbStmSanHydroGraphCllection2.Label = TextManager.Current["hsc.info.AlternativeTableFieldDefLabel", fdbStmSanHydroGraphCllection2.Label, Scenario2.Label];

				// Set up commands
				fdbStmSanHydroGraphCllection1.ExtraEditCommands.Add(new CommandItem(string.Empty, new ParameterizedCommand(OpenCollectionFieldDifferences, hydCurveField)));
				// Both columns carry a command with an empty caption that opens the differences
				// for the same hydrograph field type, so either column leads to the same nested
				// comparison.
				fdbStmSanHydroGraphCllection2.ExtraEditCommands.Add(new CommandItem(string.Empty, new ParameterizedCommand(OpenCollectionFieldDifferences, hydCurveField)));

				FieldDefinitions.Add(fdbStmSanHydroGraphCllection1);
				FieldDefinitions.Add(fdbStmSanHydroGraphCllection2);

				// The columns are appended after the base columns, scenario 1 first.
				ColumnDefinitions.Add(new ColumnDefinition(fdbStmSanHydroGraphCllection1, 15));
				ColumnDefinitions.Add(new ColumnDefinition(fdbStmSanHydroGraphCllection2, 15));
			}
		}

		/// <summary>
		/// Each of the three lists is walked from the end so that RemoveAt does not shift entries
		/// not yet visited. Every entry with the name is removed, not just the first.
		/// </summary>
		private void RemoveHydrographIndexField()
		{
			// Remove the hydrograph index fields from the tabel editor model.
			for (int i = ColumnDefinitions.Count - 1; i >= 0; i--)
			{
				ColumnDefinition columnDefinition = (ColumnDefinition) ColumnDefinitions[i];
				if (columnDefinition.FieldDefinition.Name == LoadCollection_HydrographIndexFieldName)
					ColumnDefinitions.RemoveAt(i);
			}
			for (int i = FieldDefinitions.Count - 1; i >= 0; i--)
			{
				IFieldDefinition fieldDefinition = (IFieldDefinition)FieldDefinitions[i];
				if (fieldDefinition.Name == LoadCollection_HydrographIndexFieldName)
					FieldDefinitions.RemoveAt(i);
			}
			for (int i = FieldTypesDifferent.Count - 1; i >= 0; i--)
			{
				IFieldType fieldType = FieldTypesDifferent[i];
				if (fieldType.Name == LoadCollection_HydrographIndexFieldName)
					FieldTypesDifferent.RemoveAt(i);
			}
		}
        
       

	    /// <summary>
	    /// field is the hydrograph collection field for one alternative, countField is its count
	    /// field, and inflowField is the load collection of the same alternative.
	    /// </summary>
	    protected abstract FieldDefinitionBase NewHydrographListDomainFieldDefinition(IField field, IField countField, IField inflowField);

		#endregion Methods 
	}
}
