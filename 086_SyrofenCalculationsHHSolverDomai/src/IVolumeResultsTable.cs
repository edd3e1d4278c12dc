/*
 * A list of volume result rows; Add builds one row from elevation, planimeter, area, incremental
 * area, volume and total volume.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IVolumeResultsTable : IList<IVolumeResultsTableRow>
	{
		void Add(double elevation, double planimeter, double area,
			double incrementalArea, double volume, double totalVolume);
	}
}
