using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// (For internal use only.)
	/// </summary>
	public interface IOverlayHydrographWorksheet : IPeakFlowEstimatedStorageWorksheet
	{
		/// <summary>
		/// Gets the inflow hydrograph for the overlay hydrograph worksheet.
		/// </summary>
		IDataHeader InflowHydrograph { get; }

		/// <summary>
		/// Gets the outflow hydrograph for the overlay hydrograph worksheet.
		/// </summary>
		IDataHeader OutflowHydrograph { get; }
	}
}
