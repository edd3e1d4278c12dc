/*
 * Channel defined by elevation-flow-area rows, also exposed as an ITxyTable.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelEQA : IChannel, ITxyTable
	{
		IElevationFlowAreaCollection EQACollection
		{
			get;
		}
	}
}
