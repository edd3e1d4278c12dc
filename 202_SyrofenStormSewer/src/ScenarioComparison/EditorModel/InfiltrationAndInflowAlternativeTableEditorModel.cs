// StormSewerAlternativeRecordUserControlModel makes this class for the infiltration and inflow
// alternative, as SanitaryLoadingAlternativeTableEditorModel for the sanitary loading one.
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
	/// <summary>
	/// The comparison table of the infiltration and inflow alternative: the inflow hydrographs are
	/// reached through each element's inflow list, so their own column is not shown.
	/// </summary>
	public class InfiltrationAndInflowAlternativeTableEditorModel : AlternativeRecordTableEditorModel
	{
		public InfiltrationAndInflowAlternativeTableEditorModel(IScenarioComparison comparison, int alternativeTypeID, IDomainElementType domainElementType, FieldTypeCollection fieldTypes, HmIDCollection elementIdsWithDiffs, IModelingElementManager manager, NumericPresentationManager numericPresentationManager, UndoManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project, IApplicationModel applicationModel)
			: base(comparison, alternativeTypeID, domainElementType, fieldTypes, elementIdsWithDiffs, manager, numericPresentationManager, undoManager, domainEventChannel, project, applicationModel)
		{
		}

		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();

			for (int i = FieldDefinitions.Count - 1; i >= 0; --i)
			{
				IScenarioComparisonFieldDefinition currentVal = FieldDefinitions[i] as IScenarioComparisonFieldDefinition;

				if (currentVal != null && currentVal.FieldName == "InflowHydrographList")
				{
					ColumnDefinitions.RemoveAt(i);
				}
			}
		}
	}
}
