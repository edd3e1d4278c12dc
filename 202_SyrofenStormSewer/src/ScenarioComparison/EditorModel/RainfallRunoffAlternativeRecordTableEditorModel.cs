/*
 * Rainfall-runoff alternative comparison table that gives only the storm event field a
 * storm-specific field definition. Every other field type goes through the base class's
 * definitions.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.StormSewer.ScenarioComparison.Support;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.ScenarioComparison.EditorModel
{
	public class RainfallRunoffAlternativeRecordTableEditorModel : AlternativeRecordTableEditorModel
	{
		#region Constructors (1) 

		public RainfallRunoffAlternativeRecordTableEditorModel(IScenarioComparison comparison, int alternativeTypeID, IDomainElementType domainElementType, FieldTypeCollection fieldTypes, HmIDCollection elementIdsWithDiffs, IModelingElementManager manager, NumericPresentationManager numericPresentationManager, UndoManager undoManager, DomainElementEventChannel domainEventChannel, IDomainProject project, IApplicationModel applicationModel)
			: base(comparison, alternativeTypeID, domainElementType, fieldTypes, elementIdsWithDiffs, manager, numericPresentationManager, undoManager, domainEventChannel, project, applicationModel)
		{
		}

		#endregion Constructors 

		#region Methods (1) 

		// Protected Methods (1) 

		protected override void NewFieldDefinitions(IFieldType fieldType, IField fieldAlt1, IField fieldAlt2, out FieldDefinitionBase afd1, out FieldDefinitionBase afd2)
		{
			// The match is an exact name comparison, and each alternative's field gets its own
			// StormScenarioComparisonDomainFieldDefinition bound to this model and its
			// DomainDataSet. Both out parameters are assigned in this branch, so the base method
			// is not called for this field. Any other name, including differently cased ones,
			// falls through to the base definitions.
			if (fieldType.Name == "RainfallRunoff_StormEventID")
			{
				afd1 = new StormScenarioComparisonDomainFieldDefinition(this, fieldAlt1, DomainDataSet);
				afd2 = new StormScenarioComparisonDomainFieldDefinition(this, fieldAlt2, DomainDataSet);
			}
			else
				base.NewFieldDefinitions(fieldType, fieldAlt1, fieldAlt2, out afd1, out afd2);
		}

		#endregion Methods 
	}
}
