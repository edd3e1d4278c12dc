/*
 * Circular channel whose rise is its diameter and whose cross section is built from the channel's
 * own values on each request.
 */
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	public class CircularChannel : ChannelBase, IChannelCircular
	{
		public CircularChannel( int ownerId, int id )
			: base( DataType.FRMCHNCIR, H.ConduitShapeTypeEnum.Circular, ownerId, id )
		{
		}

		public override IChannelCrossSection GetChannelCrossSection()
		{
			IChannelCrossSection channelCrossSection = new CircularChannelCrossSection();
			// Each call builds a fresh section from the current property values, so Diameter
			// changes appear only in sections fetched afterwards.
			channelCrossSection.GenerateCrossSection( this );
			return channelCrossSection;
		}

		/// <summary>
		/// Gets or sets the diameter.
		/// </summary>
		/// <value>The diameter.</value>
		public double Diameter
		{
			get;
			set;
		}

		public override double GetRise()
		{
			return Diameter;
		}

	}
}
