/*
 * Accepts area, initial-loss and loss-rate entries and computes one composite entry from them.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IConstRateDataCollection
	{
		void Add(double area, double initialLoss, double lossRateValue);

		IConstRateData ComputeComposite();
	}
}
