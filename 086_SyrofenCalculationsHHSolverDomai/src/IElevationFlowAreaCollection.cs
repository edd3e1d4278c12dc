/*
 * Unitized series of elevation-flow-area rows, added from three raw values.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IElevationFlowAreaCollection : IUnitizedSeries<IElevationFlowArea>
	{
		void Add(double elevation, double flow, double area);
	}
}
