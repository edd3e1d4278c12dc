namespace Syrofen.StormSewerProduct.EditorModel.Scenarios.CalculationOptions {
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Dynamic;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Support;
	using Syrofen.Support.User;

	/// <summary>
	/// Manager Level tree view editor model that contains the root tree nodes that represent the
	/// simulation engine types.
	/// </summary>
	public class StormSewerCalculationOptionsManagerTreeViewEditorModel : CalculationOptionsManagerTreeViewEditorModel {
		/// <summary>
		/// Adds no state of its own. Every dependency is handed unchanged, and in the same order,
		/// to the base constructor.
		/// </summary>
		public StormSewerCalculationOptionsManagerTreeViewEditorModel(IDomainProject domainProject, IProjectEventChannel projectEventChannel,
			DomainElementEventChannel achannel, ScenarioEventChannel scenarioEventChannel, IMessageHandler messageHandler)
			: base(domainProject, projectEventChannel, achannel, scenarioEventChannel, messageHandler) {
		}

		/// <summary>
		/// Instantiates the new root tree node model object.
		/// </summary>
		/// <param name="numericalEngineTypeID">The numerical engine type ID.</param>
		/// <param name="numericalEngineTypeName">Name of the numerical engine type.</param>
		/// <param name="calcOptionsManager">The calc options manager.</param>
		protected override CalculationOptionsRootTreeNodeModel NewCalculationOptionsRootTreeNodeModel(int numericalEngineTypeID, string numericalEngineTypeName, ICalculationOptionsManager calcOptionsManager) {
			// Overridden so each engine-type root node is built as the storm sewer node type. The
			// event channel and project are read from inherited properties, not passed in by the
			// caller.
			return new StormSewerCalculationOptionsRootTreeNodeModel(numericalEngineTypeID, numericalEngineTypeName,
				calcOptionsManager, DomainElementEventChannel, DomainProject);
		}
	}
}
