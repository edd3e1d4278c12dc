/*
 * Manager-level counterpart of ICalculationOptions, with the same engine type name and field
 * lookup by name.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface ICalculationOptionsManager:IModelingElementManager {

		string NumericalEngineTypeName { get; }

		IField CalculationOptionsField(string name);
	}
}
