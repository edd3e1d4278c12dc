/*
 * Factory that ignores the header it is given and returns a new CAreaCalculator on every call.
 * Each caller gets its own instance, and no state is kept between calculations.
 */
using Syrofen.Calculations.HHSolver.Calculators.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for CCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/7/2005 2:56:20 PM</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class CCalculatorFactory : CalculatorFactoryBase
		{
		public CCalculatorFactory()
		{}

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// The form type is never checked, so any header yields this same calculator type and
			// never null.
			return new CAreaCalculator();
		}

		#endregion
	} // End CCalculatorFactory
}
