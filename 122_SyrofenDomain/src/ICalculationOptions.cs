/*
 * Declares a labeled calculation options element that names its numerical engine type and returns
 * fields by name.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface ICalculationOptions:IModelingElement,IEditLabeled {

		string NumericalEngineTypeName { get; }

		IField CalculationOptionsField(string name);
	}
}
