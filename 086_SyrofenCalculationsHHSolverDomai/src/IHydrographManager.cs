using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IHydrographManager : ITimeSeries
	{
		/// <summary>
		/// Used only for the temp Blue Book version.
		/// </summary>
		event CalculationStepProgressEventHandler RefreshRequested;

		/// <summary>
		/// Creates a hydrograph object from the parents of this hydrograph manager object.
		/// </summary>
		/// <returns>ITimeSeries object.</returns>
		ITimeSeries ComputeInflowHydrograph();

		/// <summary>
		/// Creates a hydrograph object from the parents of this hydrograph manager object.
		/// </summary>
		/// <param name="normalize">Indicates whether the hydrograph object should be interpolated into equally-spaced time intervals (normalized).</param>
		/// <returns>ITimeSeries object.</returns>
		ITimeSeries ComputeInflowHydrograph( bool normalize );


		/// <summary>
		/// Gets a collection of hydrographs.
		/// </summary>
		IList<ITimeSeries> Hydrographs { get; }

		/// <summary>
		/// Adds two sets of coordinates that represent hydrographs.
		/// </summary>
		/// <param name="times1">List of times associated with the first hydrograph's flows.</param>
		/// <param name="flows1"> List of flows associated with the first hydrograph.</param>
		/// <param name="times2">List of times associated with the second hydrograph's flows.</param>
		/// <param name="flows2">List of flows associated with the second hydrograph.</param>
		/// <param name="allTimes">[out] List of times</param>
		/// <param name="allFlows">[out] List of flows</param>
		void AddTwoHydrographs( DoubleCollection times1, DoubleCollection flows1, DoubleCollection times2, DoubleCollection flows2, out DoubleCollection allTimes, out DoubleCollection allFlows );

		/// <summary>
		/// The start, increment and end times set the grid that a normalized inflow hydrograph is
		/// interpolated onto.
		/// </summary>
		double Start { get; set; }
		double Increment { get; set; }
		double End { get; set; }

	} // interface IHydrographManager
} // namespace Syrofen.Calculations.HHSolver.Domain
