using System.Collections.Generic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPipeVolumeResultsTable : IList<IPipeVolumeResultsTableRow>
	{
		/// <summary>
		/// The arguments map in order onto the row properties; lengthw is the wetted length and
		/// lengths the filled length.
		/// </summary>
		void Add( double elevation, double depthDS, double areaDS, double lengthw, double lengths, double depthUS, double areaUS, double totalVolume, double infiltrationArea);
	}

}
