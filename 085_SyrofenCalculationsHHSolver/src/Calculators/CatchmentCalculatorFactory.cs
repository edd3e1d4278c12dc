using System;

using Syrofen.Support.Support;
using ModCal = Syrofen.Calculations.HHSolver.Calculators.Hydrology.Rational.Modified;

using Syrofen.Calculations.HHSolver.Calculators.Hydrology;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.EPA;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.Rational;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.RTK;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.SBUH;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-------------------------------------------------------------------------
	///
	/// <summary>Summary description for CatchmentCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/7/2005 1:41:58 PM</c>
	/// </remarks>
	///-------------------------------------------------------------------------
	public class CatchmentCalculatorFactory : CalculatorFactoryBase
	{
		public CatchmentCalculatorFactory()
		{}

		#region Public override methods - CalculatorFactoryBase implementation ========

		/// <summary>
		/// Maps the header's form type to a fresh catchment calculator, one new instance per call.
		/// Any form type not listed throws rather than returning null.
		/// </summary>
		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			IHHCalculator calculator = null;

			// Adding a catchment method needs a case here as well as the calculator class; without
			// one, records of that form type fail at run time.
			switch (header.FormType)
			{
				case DataType.NEW_INLET_HYD:
					calculator = new HydrographCalculator();
					break;
				case DataType.NEW_SCS_UHYD_DATA:
					calculator = new ScsUnitHydrographCalculator();
					break;
				case DataType.NEW_SBUH_DATA:
					calculator = new SantaBarbaraUrbanHydrographCalculator();
					break;
				// Both modified rational calculators come through the ModCal alias, which names
				// the Rational.Modified namespace.
				case DataType.NEW_MODRAT_DATA:
					calculator = new ModCal.ModifiedRationalCalculator();
					break;
				case DataType.NEW_STORMSEWER_MODRAT_DATA:
					calculator = new ModCal.StormSewerModifiedRationalCalculator();
					break;
				case DataType.NEW_QQPEAK_DATA:
					calculator = new QqpRationalCalculator();
					break;
				case DataType.NEW_RTK_UHYD_DATA:
					calculator = new RTKUnitHydrographCalculator();
					break;
				case DataType.NEW_ILSAX_DATA:
					calculator = new ILSAXCalculator();
					break;
				case DataType.NEW_TIMEAREA_DATA:
					calculator = new TimeAreaCatchmentCalculator();
					break;
				case DataType.EXTERNAL_CATCHMENT:
					calculator = new EpaSwmmCatchmentCalculator();
					break;
				default:
					// Casts the header to IHHElement to read FormType for the message, so the
					// error text needs the header to implement that interface too.
					throw new System.InvalidOperationException("FormType " +  ((IHHElement) header).FormType + " not handled.");
			}
			
			return calculator;
		}
		
		#endregion
	} // End CatchmentCalculatorFactory
}
