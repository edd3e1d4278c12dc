/*
 * Factory that creates a new TcCalculator on every call and ignores the header, so each form
 * routed to it is calculated by that single class with no shared instance.
 */
using Syrofen.Calculations.HHSolver.Calculators.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for TcCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/28/2005 11:46:46 AM</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class TcCalculatorFactory : CalculatorFactoryBase
		{
		#region Constructors - TcCalculatorFactory =====================================

		public TcCalculatorFactory()
		{}

		#endregion

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// Never returns null, so callers need no null check for this factory.
			return new TcCalculator();
		}

		#endregion
	} // End TcCalculatorFactory
} // End Syrofen.Calculations.HHSolver.Calculators
