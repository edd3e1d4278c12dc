using Syrofen.Support.Support;
namespace Syrofen.Domain
{
	public interface IScenarioManager : ITreeElementManager, IModelingElementManager, IListManager
	{
		/// <summary>
		/// Holds the ID of the scenario treated as active by this manager.
		/// </summary>
		int ActiveScenarioID {get; set; }

		/// <summary>
		/// Returns an instance of the calculation options manager so that a single instance can be shared by the scenarios
		/// if more than one scenario uses the same Calculation options.  This would be a more efficient way to handle the
		/// scenarios than creating and destroying it with each access.
		/// </summary>
		/// <param name="numericalEngineTypeName">Name of the NumericalEngine used by this manager.</param>
		/// <returns>ICalculationOptionsManager for the given NumericalEngineType.</returns>
		ICalculationOptionsManager CalculationOptionsManager(string numericalEngineTypeName);

		/// <summary>
		/// Returns a FieldType instance so that additional fields may be added to results provided by a result manager.
		/// </summary>
		/// <returns>A new instance of a FieldType from the ResultManager</returns>
		IField ResultField(string fieldName);

		/// <summary>
		/// Returns a Field instance for a supported result field.  A one parameter result fieldName means that all numerical engines supporting the requested
		/// result will be returned.  The Field specification for this field is equal to the numerical engine type name.
		/// </summary>
		IField ResultField(string fieldName, string numericalEngineTypeName);

		/// <summary>
		/// The parameterless overload covers all engine types, and the other is limited to one
		/// engine, matching the ResultField overloads.
		/// </summary>
		FieldCollection SupportedResultFields();
		FieldCollection SupportedResultFields(string numericalEngineTypeName);
	}
}
