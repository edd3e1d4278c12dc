using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Gives a calculation the options that its product sets outside the calculation options
	/// record: the minimum time of concentration of a scenario, in the given unit.
	/// </summary>
	public interface ICalculationOptionsRetriever
	{
		double MinimumTc(UnitConversionManager.UnitIndex workingUnitIndex, int scenarioID);

		Syrofen.Support.Support.HmiProductBeta Product { get; }
	}
}
