/*
 * Reads outlet structure results from a file section: rating tables, per-structure attributes,
 * connectivity and convergence values. Every call takes the element id, and the structure-level
 * calls also take the structure's row.
 */
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// ***NOTE:  DLLs are not permitted to derive from IFileSectionReader.  Use is not recommended and type is subject to change.
	/// </summary>
	public interface IOutletStructureFileSectionReader : IFileSectionReader
	{
		OutletOutputType ReadOutletOutputType(int id, int outletStructureRow, DataType formType);

		IList<IOutletStructureRatingTable> ReadCompositeRatingTable( int id );
		/// <summary>
		/// Returns the single rating table picked by tailwater index, while
		/// ReadStructureRatingTable returns every table for that row.
		/// </summary>
		IOutletStructureRatingTable ReadStructureRatingTableForTW( int id, int outletStructureRow, int tailwaterIndex );
		IList<IOutletStructureRatingTable> ReadStructureRatingTable( int id, int outletStructureRow );

		string GetStructureID( int id, int outletStructureRow );
		int GetStructureType( int id, int outletStructureRow );
		double GetMaximumCapacity( int id, int outletStructureRow );
		string GetUpstreamIDs( int id, int outletStructureRow );
		string GetDownstramIDs( int id, int outletStructureRow );
		double GetRENDATIAConvergenceError( int id );
		double GetFlowPathElevation( int id );
		string GetFlowPath( int id );
		IList<IOutletStructureConnectivity> GetOutletConnectivity( int id );
	}
}
