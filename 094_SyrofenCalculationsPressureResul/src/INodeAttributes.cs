/*
 * Node and tank ID lists with existence checks, plus node elevation and tank cross-section area
 * looked up by ID. Both bool results are marshalled as one byte.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface INodeAttributes
	{
		string[] NodeIDs { get; }
		string[] TankIDs { get; }

		[return: MarshalAs(UnmanagedType.U1)]
		bool NodeIDExists(string nodeId);

		[return: MarshalAs(UnmanagedType.U1)]
		bool TankIDExists(string tankId);
		
		double GetElevationForNode(string nodeId);
		double GetCrossSectionAreaForTank(string tankId);
	}
}
