/*
 * Abstract base for channel elements. Each subclass supplies its own rise and cross-section
 * object. This class holds the shape type, invert, slope, Manning's n and a rating-table range
 * created once per instance.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	public abstract class ChannelBase : HHElementBase, IChannel
	{
		public ChannelBase( DataType fType, H.ConduitShapeTypeEnum channelType, int ownerId, int id )
			: base( fType, ownerId, id )
		{
			ChannelType = channelType;
			// Created here so RatingTableRange is never null, and the private setter keeps each
			// channel bound to this one instance.
			RatingTableRange = new ChannelRatingTableRange();
		}

		public abstract IChannelCrossSection GetChannelCrossSection();

		public abstract double GetRise();

		public double GetHeight( double invert )
		{
			return Invert + GetRise();
		}

		public H.ConduitShapeTypeEnum ChannelType
		{
			get;
			private set;
		}

		public IChannelRatingTableRange RatingTableRange
		{
			get;
			private set;
		}

		public double Invert
		{
			get;
			set;
		}


		public double Slope
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the mannings n.
		/// </summary>
		/// <value>The mannings n.</value>
		public double ManningsN
		{
			get;
			set;
		}
	}
}
