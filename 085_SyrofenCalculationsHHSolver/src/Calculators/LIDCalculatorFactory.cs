/*
 * Factory that always returns a new EpaSwmmLIDCalculator, whatever header is passed. It holds no
 * state, so one instance can serve any number of calls.
 */
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.EPA;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///----------------------------------------------------------------------------
	///
	/// <summary>Summary description for LIDCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>4/1/2008 12:09:51 PM</c>
	/// </remarks>
	///----------------------------------------------------------------------------
	public class LIDCalculatorFactory : CalculatorFactoryBase
	{
		#region Constructors - LIDCalculatorFactory ====================================

		public LIDCalculatorFactory()
		{}

		#endregion

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// The header is unused, so the form type never changes which calculator is built, and
			// the result is never null.
			return new EpaSwmmLIDCalculator();
		}

		#endregion
	} // End LIDCalculatorFactory
} // End Syrofen.Calculations.HHSolver.Calculators
