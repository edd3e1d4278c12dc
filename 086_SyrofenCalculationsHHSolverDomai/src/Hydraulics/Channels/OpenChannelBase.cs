/*
 * Base for open channels that stores Rise and Span directly and reports the stored Rise as the
 * channel's rise.
 */
using System;

using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	public abstract class OpenChannelBase : ChannelBase, IChannelOpen
	{
		public OpenChannelBase( DataType fType, H.ConduitShapeTypeEnum channelType, int ownerId, int id )
			: base( fType, channelType, ownerId, id )
		{
		}

		public override double GetRise()
		{
			return Rise;
		}

		public double Rise
		{
			get;
			set;
		}

		public double Span
		{
			get;
			set;
		}
	}
}
