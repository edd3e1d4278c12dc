// SanitaryLoadingComparisonTableEditorModel opens this class for one load's hydrograph.
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.ScenarioComparison.EditorModel
{
	/// <summary>
	/// The comparison table of one load's hydrograph: the rows of the two scenarios' hydrographs
	/// side by side, without the column that ties each row to its hydrograph (hydrographIndexFieldName).
	/// </summary>
	public class HydrographListComparisonTableEditorModel : CollectionComparisonTableEditorModel
	{
		private readonly IScenarioComparisonAlternativeTypeReader m_comparisonAlternativeTypeReader;
		private readonly string m_hydrographIndexFieldName;

		public HydrographListComparisonTableEditorModel(IScenarioComparisonAlternativeTypeReader comparisonAlternativeTypeReader, IFieldType collectionFieldType, ICollectionFieldListManager collMgr1, ICollectionFieldListManager collMgr2, int elementID, FieldTypeCollection fieldTypesDifferent, int? indexAtParentCollection, IScenario scenario1, IScenario scenario2, NumericPresentationManager numericPresentationManager, IsCollectionValueDifferentDelegate isValueDifferentDelegate, IApplicationModel applicationModel, string hydrographIndexFieldName)
			: base(collectionFieldType, collMgr1, collMgr2, elementID, fieldTypesDifferent, indexAtParentCollection, scenario1, scenario2, numericPresentationManager, isValueDifferentDelegate, applicationModel)
		{
			m_comparisonAlternativeTypeReader = comparisonAlternativeTypeReader;
			m_hydrographIndexFieldName = hydrographIndexFieldName;
			// The base constructor ran before the index field's name was set (and built nothing).
			InitializeFieldDefinitions();
		}

		protected IScenarioComparisonAlternativeTypeReader ComparisonAlternativeTypeReader
		{
			get { return m_comparisonAlternativeTypeReader; }
		}

		protected override void InitializeFieldDefinitions()
		{
			if (m_hydrographIndexFieldName == null)
				return;
			// The index column is dropped from the different field types first, so that each pair
			// of columns stays at the field its differences are read for.
			if (FieldTypesDifferent != null)
			{
				for (int i = FieldTypesDifferent.Count - 1; i >= 0; i--)
				{
					if (FieldTypesDifferent[i].Name == m_hydrographIndexFieldName)
						FieldTypesDifferent.RemoveAt(i);
				}
			}
			base.InitializeFieldDefinitions();
		}
	}
}
