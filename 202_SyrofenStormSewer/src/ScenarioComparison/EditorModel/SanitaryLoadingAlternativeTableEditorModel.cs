/*
 * Sanitary loading alternative comparison table that hides the top-level hydrograph curve column.
 * It sends the SanitaryLoads collection to SanitaryLoadingComparisonTableEditorModel, where the
 * hydrographs are shown per load instead. All other collections use the base table models.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.ScenarioComparison.EditorModel
{
	public class SanitaryLoadingAlternativeTableEditorModel : AlternativeRecordTableEditorModel
	{

		#region Constructors (1) 

		public SanitaryLoadingAlternativeTableEditorModel(IScenarioComparison comparison, int alternativeTypeID, IDomainElementType domainElementType, FieldTypeCollection fieldTypes, HmIDCollection elementIdsWithDiffs, IModelingElementManager manager, NumericPresentationManager numericPresentationManager, UndoManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project, IApplicationModel applicationModel)
			: base(comparison, alternativeTypeID, domainElementType, fieldTypes, elementIdsWithDiffs, manager, numericPresentationManager, undoManager, domainEventChannel, project, applicationModel)
		{
		}

		#endregion Constructors 

		#region Methods (2) 

		// Protected Methods (2) 

		/// <summary>
		/// Init field definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();

			// The loop removes column and field definitions at the same index i, so it relies on
			// both lists being aligned entry by entry. Walking backwards keeps those indexes valid
			// after each removal.
			for(int i = FieldDefinitions.Count - 1; i >= 0; --i)
			{
				IScenarioComparisonFieldDefinition currentVal = FieldDefinitions[i] as IScenarioComparisonFieldDefinition;

				// Entries that do not implement IScenarioComparisonFieldDefinition are skipped and
				// kept.
				if (currentVal != null && currentVal.FieldName == "SanitaryInflowHydrographCurve")
				{
					ColumnDefinitions.RemoveAt(i);
					FieldDefinitions.RemoveAt(i);
				}
			}
		}

		protected override ITableEditorModel NewCollectionComparisonTableEditorModelImpl(IFieldType collectionFieldType, ICollectionFieldListManager collMgr1, ICollectionFieldListManager collMgr2, int elementID, FieldTypeCollection fieldTypesDifferent, int? indexAtParentCollection, FieldTypeCollection subCollectionFieldTypes)
		{
			string collectionTypeName = collectionFieldType.Name;
			// For SanitaryLoads, the reader for this table's alternative type is fetched from the
			// comparison result connection. subCollectionFieldTypes is given to the new model as
			// its list of differing field types.
			if (collectionTypeName == "SanitaryLoads")
			{
				return new SanitaryLoadingComparisonTableEditorModel(Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeTypeID), collectionFieldType, collMgr1, collMgr2, elementID, subCollectionFieldTypes, indexAtParentCollection, Scenario1, Scenario2, NumericPresentationManager, IsCollectionValueDifferent, ApplicationModel);
			}
			else
				return base.NewCollectionComparisonTableEditorModelImpl(collectionFieldType, collMgr1, collMgr2, elementID, fieldTypesDifferent, indexAtParentCollection, subCollectionFieldTypes);
		}

		#endregion Methods 
	}
}
