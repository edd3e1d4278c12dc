/*
 * Declares the calculation options field type, linked to a numerical engine type and carrying a
 * settable ShowInComputeCenter flag.
 */
namespace Syrofen.Domain {
	public interface ICalculationOptionsFieldType:IFieldType {
		INumericalEngineType NumericalEngineType { get; }

		bool ShowInComputeCenter { get; set; }
	}
}
