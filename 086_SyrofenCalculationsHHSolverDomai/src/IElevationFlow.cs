/*
 * Read-only elevation and flow pair, one row of an elevation-flow series.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IElevationFlow
	{
		double Elevation
		{
			get;
		}
		double Flow
		{
			get;
		}
	}
}
