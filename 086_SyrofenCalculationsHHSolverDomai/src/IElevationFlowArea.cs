/*
 * Read-only elevation, flow and area triple for one table row.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IElevationFlowArea
	{
		double Elevation { get; }
		double Flow { get; }
		double Area { get; }
	}
}
