/*
 * Returns, for each scenario ID, the active numerical engine and whether it supports validation.
 */
namespace Syrofen.Domain {
	public interface ICompositeNumericalEngine {
		INumericalEngine GetActiveNumericalEngine(int scenarioID);

		bool SupportsValidation(int scenarioID);
	}
}
