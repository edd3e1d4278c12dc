/*
 * Open channel adding read-write rise and span to IChannel.
 */
using System;
using System.Xml.Serialization;


namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelOpen : IChannel
	{
		double Rise
		{
			get;
			set;
		}
		double Span
		{
			get;
			set;
		}

	}
}
