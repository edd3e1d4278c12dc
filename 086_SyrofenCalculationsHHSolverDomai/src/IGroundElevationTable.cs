/*
 * List of ground elevation points, added from a distance, depth and elevation.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IGroundElevationTable : IList<IGroundElevationPoint>
	{
		void Add(double distance, double depth, double elevation);
	}
}
