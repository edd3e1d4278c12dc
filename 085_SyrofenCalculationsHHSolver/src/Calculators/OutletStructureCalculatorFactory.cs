/*
 * Factory that returns a new CompositeOutletStructureCalculator for every header, so all outlet
 * structure forms routed here are handled by that one composite calculator.
 */
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for OutletStructureCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/11/2005 4:25:48 PM</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class OutletStructureCalculatorFactory : CalculatorFactoryBase
		{
		public OutletStructureCalculatorFactory()
		{}

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// There is no FormType switch and no null path: the header argument is ignored, and a
			// fresh instance is created on each call.
			return new CompositeOutletStructureCalculator();
		}

		#endregion
	} // End OutletStructureCalculatorFactory
} // End Syrofen.Calculations.HHSolver.Calculators
