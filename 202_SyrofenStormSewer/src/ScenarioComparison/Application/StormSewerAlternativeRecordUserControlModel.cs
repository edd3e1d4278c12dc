/*
 * Specializes the scenario comparison alternative record view model for storm sewer data by
 * choosing editor models from the alternative type name. For table editors, three names get
 * dedicated models. Each is built from the comparison, the alternative type ID, the element type,
 * the field types, the element IDs with differences, the element manager and project services. For
 * the system record editor, only RainfallRunoff gets a dedicated model, built from the two
 * scenarios looked up by ID. Every other name falls back to the base class.
 */
using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Domain;

using Syrofen.StormSewer.ScenarioComparison.EditorModel;

namespace Syrofen.StormSewer.ScenarioComparison.Application
{
	public class StormSewerAlternativeRecordUserControlModel : AlternativeRecordUserControlModel
	{
		#region Constructors (1) 

		/// <summary>
		/// Every argument is forwarded unchanged to the base class, and this class adds no state of
		/// its own.
		/// </summary>
		public StormSewerAlternativeRecordUserControlModel(
			string name, 
			IApplicationModel applicationModel,
			IScenarioComparison scenarioComparison,
			IAlternativeType alternativeType,
			IDomainProject project,
			ZoomToElementHandler zoomToElement,
			ISelectionInteraction selectionInteraction,
			ISelectionSetInteraction selectionSetInteraction)
			: base(name, applicationModel, scenarioComparison, alternativeType, project, zoomToElement, selectionInteraction, selectionSetInteraction)
		{
		}

		#endregion Constructors 

		#region Methods (2) 

		// Protected Methods (2) 

		protected override ITableEditorModel NewAlternativeTableEditorModel(IDomainElementManager domainElementManager, FieldTypeCollection fieldTypes, HmIDCollection elementIdsWithDiffs, int alternativeID1, int alternativeID2, int scenarioID1, int scenarioID2)
		{
			// The element type is resolved once and shared by the three specialized branches.
			IDomainElementType elementType = domainElementManager.DomainElementType();
			// The match is on the exact, case-sensitive type name. A name that matches no case
			// reaches the base call after the switch. The alternative and scenario IDs are passed
			// on only to that base call.
			switch (AlternativeType.Name)
			{
				case "InfiltrationAndInflow":
					return new InfiltrationAndInflowAlternativeTableEditorModel(
						ScenarioComparison,
						AlternativeType.Id,
						elementType,
						fieldTypes,
						elementIdsWithDiffs,
						domainElementManager,
						Project.NumericPresentationManager,
						Project.UndoManager,
						DomainApplicationModel.DomainElementEventChannel,
						base.Project,
						base.ApplicationModel);
				case "SanitaryLoading":
					return new SanitaryLoadingAlternativeTableEditorModel(
						ScenarioComparison,
						AlternativeType.Id,
						elementType,
						fieldTypes,
						elementIdsWithDiffs,
						domainElementManager,
						Project.NumericPresentationManager,
						Project.UndoManager,
						DomainApplicationModel.DomainElementEventChannel,
						base.Project,
						base.ApplicationModel);
				case "RainfallRunoff":
					return new RainfallRunoffAlternativeRecordTableEditorModel(
						ScenarioComparison,
						AlternativeType.Id,
						elementType,
						fieldTypes,
						elementIdsWithDiffs,
						domainElementManager,
						Project.NumericPresentationManager,
						Project.UndoManager,
						DomainApplicationModel.DomainElementEventChannel,
						base.Project,
						base.ApplicationModel);
			}

			return base.NewAlternativeTableEditorModel(domainElementManager, fieldTypes, elementIdsWithDiffs, alternativeID1, alternativeID2, scenarioID1, scenarioID2);
		}

		/// <summary>
		/// Only the name RainfallRunoff is handled here, and every other name takes the default
		/// branch.
		/// </summary>
		protected override IEditorModel NewSystemRecordEditorModel(int scenarioID1, int scenarioID2)
		{
			switch(AlternativeType.Name)
			{
				case "RainfallRunoff":
					// The explicit casts require that both scenario IDs resolve to elements
					// implementing IScenario.
					return new RainfallRunoffSystemRecordEditorModel(
						(IScenario)DomainDataSet.ScenarioManager.Element(scenarioID1),
						(IScenario)DomainDataSet.ScenarioManager.Element(scenarioID2),
						ScenarioComparison,
						Project.NumericPresentationManager,
						ApplicationModel,
						AlternativeType);
				default:
					return base.NewSystemRecordEditorModel(scenarioID1, scenarioID2);

			}

		}

		#endregion Methods 
	}
}
