/*
 * Unitized series of elevation-flow rows, added from two raw values.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IElevationFlowCollection :IUnitizedSeries<IElevationFlow>
	{
		void Add(double elevation, double flow);
	}
}
