using System;
using System.Collections.Generic;
using System.Data;

namespace Syrofen.SCADA.Domain
{
	/// <summary>
	/// Used for handling string expressions for derivedSignals
	/// </summary>
	public interface IDerivedFormulaHandler
	{
		/// <summary>
		/// Give the chance to precompile the expression before generating the table or calculating the signal.
		/// </summary>
		/// <param name="data"></param>
		/// <exception cref="DataException">Thrown when the string cannot be parsed</exception>
		void CompileFormula(IFormulaExpressionData data);
		/// <summary>
		/// Each value is matched to a formula parameter by its Parameter name, so the list should
		/// hold one entry per parameter used in the expression.
		/// </summary>
		double CalculateSignalValue(IList<IDerivedSignalFormulaParameterValue> pVals);

		///<summary>
		/// Validates the formula stored in the underlying expression metadata.
		/// This function checks if the number of parameters is as expected, and whether
		/// the expected parameters are unused.
		///</summary>
		///<param name="message">The output message, explaining why validaton has failed. 
		/// Message includes a cuyrly bracketed list of which parameters are used, and a semicolon separated list of wrong parameters as the last field. </param>
		///<param name="signalChecker">Used to check the signal name whether a proper signal exists. SignalName contains a 'type:name' pair, for example 'flow:Pump 1'</param>
		bool Validate(out string message, Func<string, bool> signalChecker);
	}



	/// <summary>
	/// Binds a name used inside the expression to a signal, which Validate checks through its
	/// signalChecker.
	/// </summary>
	public interface IDerivedSignalFormulaParameter
	{
		string ParameterName { get; }
		string SignalName { get; }
	}

	public interface IDerivedSignalFormulaParameterValue
	{
		string Parameter { get; }
		double Value { get; }
	}

	/// <summary>
	/// Expression is the string that CompileFormula parses; Parameters lists the names it may refer
	/// to.
	/// </summary>
	public interface IFormulaExpressionData
	{
		IList<IDerivedSignalFormulaParameter> Parameters { get; }
		string Expression { get; }
	}
}
