/*
 * Circular channel adding a read-write diameter to IChannel.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelCircular : IChannel
	{
		double Diameter
		{
			get;
			set;
		}
	}
}
