/*
 * Channel defined by a table of elevation-flow pairs, also exposed as an ITxyTable.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelEQ : IChannel, ITxyTable
	{
		IElevationFlowCollection EQCollection
		{
			get;
		}
	}
}
