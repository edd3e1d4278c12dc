/*
 * Maps three form types to calculators. FRMHYDTR55 gets Tr55TabularHydrographCalculator, while
 * FRMTR55PEAK and FRMTR55POND share Tr55GraphicalPeakAndStorageCalculator. A new instance is
 * created on each call.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Calculators.Worksheets;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for Tr55CalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/27/2005 2:38:17 PM</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class Tr55CalculatorFactory : CalculatorFactoryBase
		{
		public Tr55CalculatorFactory()
		{}

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// With no default case, any other FormType returns null instead of throwing, unlike
			// the catchment and worksheet factories.
			IHHCalculator calculator = null;

			switch (header.FormType)
			{
				case DataType.FRMHYDTR55:
					calculator = new Tr55TabularHydrographCalculator();
					break;
				case DataType.FRMTR55PEAK:
				case DataType.FRMTR55POND:
					calculator = new Tr55GraphicalPeakAndStorageCalculator();
					break;
			}

			return calculator;
		}

		#endregion
	} // End Tr55CalculatorFactory
} // End Syrofen.Calculations.HHSolver.Calculators
