/*
 * Picks the catchment calculator for a header by switching on its FormType, mapping each of ten
 * recognised form types to a new instance of one calculator class. An unrecognised form type is an
 * error rather than a default, so a new catchment form needs its own case here before it can be
 * calculated. Each call creates a fresh calculator, and no state is shared between calls.
 */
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

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// Starts null, but every path through the switch that does not throw assigns it, so
			// the method never returns null.
			IHHCalculator calculator = null;

			switch (header.FormType)
			{
				case DataType.FRMHYDQUE:
					calculator = new HydrographCalculator();
					break;
				case DataType.FRMHYDSCS0:
					calculator = new ScsUnitHydrographCalculator();
					break;
				case DataType.FRMHYDSBH0:
					calculator = new SantaBarbaraUrbanHydrographCalculator();
					break;
				case DataType.FRMRATNETMOD:
					// ModCal is the alias declared above for the Modified rational namespace, and
					// the two modified-rational calculators are qualified through it.
					calculator = new ModCal.ModifiedRationalCalculator();
					break;
				case DataType.FRMRATNETMODSS:
					calculator = new ModCal.StormSewerModifiedRationalCalculator();
					break;
				case DataType.FRMRATNETQQP:
					calculator = new QqpRationalCalculator();
					break;
				case DataType.FRMHYDRTK:
					calculator = new RTKUnitHydrographCalculator();
					break;
				case DataType.FRMHYDILSAX:
					calculator = new ILSAXCalculator();
					break;
				case DataType.FRMHYDTIMEAREA:
					calculator = new TimeAreaCatchmentCalculator();
					break;
				case DataType.FRMHYDEPA:
					calculator = new EpaSwmmCatchmentCalculator();
					break;
				default:
					// The message reads FormType through a cast to IHHElement, so a header object
					// that does not implement that interface makes the cast itself throw
					// InvalidCastException before this exception is built.
					throw new System.InvalidOperationException("FormType " +  ((IHHElement) header).FormType + " not handled.");
			}
			
			return calculator;
		}
		
		#endregion
	} // End CatchmentCalculatorFactory
}
