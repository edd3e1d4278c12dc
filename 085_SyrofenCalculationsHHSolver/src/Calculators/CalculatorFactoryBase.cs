/*
 * Abstract base for ICalculatorFactory; subclasses supply NewCalculator, building a calculator
 * from a header.
 */
namespace Syrofen.Calculations.HHSolver.Calculators
{
	public abstract class CalculatorFactoryBase : ICalculatorFactory
	{
		#region ICalculatorFactory Members

		public abstract IHHCalculator NewCalculator(Syrofen.Calculations.HHSolver.Domain.IDataHeader header);

		#endregion
	}

}
