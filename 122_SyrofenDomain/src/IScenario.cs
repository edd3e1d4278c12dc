using System;
using Syrofen.Support.Support;
namespace Syrofen.Domain
{
	/// <summary>
	/// A scenario chooses one alternative per AlternativeType and one CalculationOptions per
	/// numerical engine type. Either choice can be local to this scenario or inherited from the
	/// parent scenario. For alternatives, an ID of 0 means inherited, so a real alternative cannot
	/// be told apart from inheritance if it uses ID 0. Alternative types can be addressed by ID or
	/// by name, but engine types only by name. ActiveTimeStep is an index into the time step list,
	/// not a time value.
	/// </summary>
	public interface IScenario : ITreeElement, IModelingElement, IEditLabeled, ILabeled
	{
		/// <summary>
		/// Retrieves the alternative of the given type that should be used for this scenario.
		/// </summary>
		/// <param name="alternativeTypeID">
		/// ID of the AlternativeType for which to return the scenario alternative.
		/// </param>
		/// <returns>
		/// HmID of the alternative that applies to this scenario.  Returns 0 if the alternative is inherited.  See IsAlternativeInherited
		/// for determining if an alternative is sheduled to be inherited.
		/// </returns>
		int AlternativeID(int alternativeTypeID);
	
		/// <summary>
		/// Retrieves the alternative of the given type that should be used for this scenario.
		/// </summary>
		/// <param name="alternativeTypeName">Name of the AlternativeType.</param>
		/// <returns>ID of the alternative that applies to this scenario.  Returns 0 if the alternative is inherited.
		///  See IsAlternativeInherited for determining if an alternative is scheduled to be inherited.</returns>
		int AlternativeID(string alternativeTypeName);

		/// <summary>
		/// Sets the alternative of the given type for the scenario.
		/// </summary>
		/// <param name="alternativeTypeID">ID of the AlternativeType.</param>
		/// <param name="alternativeID">ID of the alternative that applies to this scenario.  If the alternative of the inheritd scenario should be used, the value should be 0.</param>
		void AlternativeID(int alternativeTypeID, int alternativeID);


		/// <summary>
		/// Sets the alternative of the given type for the scenario.
		/// </summary>
		/// <param name="alternativeTypeName">Name of the AlternativeType.</param>
		/// <param name="alternativeID">ID of the alternative that applies to this scenario.  If the alternative of the inheritd scenario should be used, the value should be 0.</param>
		void AlternativeID(string alternativeTypeName, int alternativeID);

		/// <summary>
		/// Determines if the given alternative is local to this scenario.  I.e. this scenario should overrides the parent scenario to use its own alternative for the given AlternativeType .
		/// </summary>
		/// <param name="alternativeTypeID">AlternativeTypeID of the AlternativeType to test.</param>
		/// <returns>
		/// True if this scenario has it's own alternative. 
		/// </returns>
		bool IsAlternativeLocal(int alternativeTypeID);

		/// <summary>
		/// Sets the given alternative to be local.
		/// </summary>
		/// <param name="alternativeTypeID">AlternativeTypeID of the AlternativeType</param>
		void MakeAlternativeLocal(int alternativeTypeID);

		/// <summary>
		/// Sets the given alternative to be inherited.
		/// </summary>
		/// <param name="alternativeTypeID">AlternativeTypeID of the AlternativeType</param>
		void MakeAlternativeInherited(int alternativeTypeID);

		/// <summary>
		/// Determines if the alternative for the given NumericalEngine is local to this scenario.  What this means is that
		/// the CalculationOptions used by this scenario is no longer the same instance as the CalculationOptions of the 
		/// parent scenario (that is the scenario that this scenario is inherited from automatically).
		/// </summary>
		/// <param name="numericalEngineTypeName">Name of the NumericalEngineType to test.</param>
		/// <returns>
		/// True if this scenario has it's own alternative. 
		/// </returns>
		bool IsCalculationOptionsLocal(string numericalEngineTypeName);

		/// <summary>
		/// Sets the alternative for the given NumericalEngine to be local to this scenario.
		/// </summary>
		/// <param name="numericalEngineTypeName">Name of the NumericalEngineType</param>
		void MakeCalculationOptionsLocal(string numericalEngineTypeName);

		/// <summary>
		/// Sets the alternative for the given NumericalEngine to be inherited from the parent scenario.
		/// </summary>
		/// <param name="numericalEngineTypeName">Name of the NumericalEngineType</param>
		void MakeCalculationOptionsInherited(string numericalEngineTypeName);

		/// <summary>
		/// Returns the ID of the CalculationOptions.
		/// </summary>
		/// <param name="numericalEngineTypeName">Name of the NumericalEngineType.</param>
		/// <returns>ID of the CalculationOptions to use for this scenario for the given NumericalEngineType.</returns>
		int CalculationOptionsID(string numericalEngineTypeName);

		/// <param name="numericalEngineTypeName">Name of the NumericalEngineType.</param>
		/// <param name="calculationOptionsID">ID of the CalculationOptions to use for this scenario for the given NumericalEngineType.</param>
		void CalculationOptionsID(string numericalEngineTypeName, int calculationOptionsID);

		/// <summary>
		/// Returns an instance of a result manager for this scenario for the given NumericalEngine.
		/// </summary>
		/// <param name="numericalEngineTypeName">Name of the NumericalEngineType.</param>
		/// <returns>A result manager for accessing results calculated for this scenario for the given NumericalEngine.</returns>
		IResultManager ResultManager(string numericalEngineTypeName);

		/// <summary>
		/// The engine lookup is keyed by result record type name, but the setter below takes only
		/// the engine type name. Do not assume a get returns the last value set for every record
		/// type.
		/// </summary>
		string GetActiveNumericalEngineTypeName(string resultRecordTypeName);
		void SetActiveNumericalEngineTypeName(string numericalEngineTypeName);



		/// <summary>
		/// The Current time step to show when viewing results.  This value is the index into the list of time steps.
		/// </summary>
		Int32 ActiveTimeStep { get; set; }

		/// <summary>
		/// The increment to automatically pan time steps when running an animation. 
		/// </summary>
		Int32 ActiveTimeIncrement { get; set; }
	}
}
