/*
 * Selects a worksheet calculator from the header's FormType and creates a new instance on each
 * call. Several form types share one calculator. An unlisted form type raises
 * InvalidOperationException instead of yielding null, so every new worksheet form needs a case
 * here.
 */
using System;

using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Calculators.Network.Nodes;
using Syrofen.Calculations.HHSolver.Calculators.Worksheets;
using Syrofen.Calculations.HHSolver.Calculators.Worksheets.EstimatedStorage;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for WorksheetCalculatorFactory.</summary>
	///
	/// <remarks>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class WorksheetCalculatorFactory : CalculatorFactoryBase
	{
		public WorksheetCalculatorFactory()
		{}

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// Only null until the switch assigns it, because the default case throws; the method
			// never returns null.
			IHHCalculator calculator = null;

			switch (header.FormType)
			{
				case DataType.FIRSTFLUSH_DATA:
					calculator = new FirstFlushCalculator();
					break;
				case DataType.QQPEAK_SUBMENU:
					calculator = new RationalMethodQPeakCalculator();
					break;
				case DataType.SCSCNVOLUME_SUBMENU:
					calculator = new ScsCnVolumeCalculator();
					break;
				case DataType.WORKSHEET_SUBMENU:
					calculator = new MinimumDrainTimeCalculator();
					break;
				// Both estimated-storage outputs and the pond maker's estimate share one calculator; its pond
				// dimension summary comes back as EstimatedStoragesWorksheet.
				case DataType.ESTIMATED_STORAGE_OUT:
				case DataType.ESTIMATED_STORAGE_TB_OUT:
				case DataType.POND_AUTO_SIZE_SUBMENU:
					calculator = new PeakFlowEstimatedStorageCalculator();
					break;
				// This form type gets its own PondDimensionCalculator rather than the shared
				// estimated-storage calculator above.
				case DataType.EstimatedStoragesWorksheet:
					calculator = new PondDimensionCalculator();
					break;
				case DataType.HYD_OVERLAY_OUT:
					calculator = new OverlayHydrographCalculator();
					break;
				default:
					// The exception message carries only header.FormType.ToString(), with no other
					// context about the header.
					throw new InvalidOperationException(header.FormType.ToString()); 
			}

			return calculator;
		}

		#endregion
	} // End WorksheetCalculatorFactory
}
