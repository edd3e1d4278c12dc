/*
 * Factory whose NewCalculator ignores the header and returns a new CnAreaCalculator each time, so
 * every form routed here is handled by that single calculator type.
 */
using Syrofen.Calculations.HHSolver.Calculators.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///------------------------------------------------------------------------------
	///
	/// <summary>Summary description for CnCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/10/2005 1:27:12 PM</c>
	/// </remarks>
	///------------------------------------------------------------------------------
	public class CnCalculatorFactory : CalculatorFactoryBase
	{
		public CnCalculatorFactory() {}

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// There is no FormType check, so an unexpected header still yields this calculator
			// rather than null or an exception.
			return new CnAreaCalculator();
		}

		#endregion
	} // End CnCalculatorFactory
} // End Syrofen.Calculations.HHSolver.Calculators
