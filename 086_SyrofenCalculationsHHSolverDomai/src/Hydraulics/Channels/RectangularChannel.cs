/*
 * Rectangular open channel with no fields of its own. It sets the rectangular shape type and, on
 * each call, builds a new rectangular cross section from its current values.
 */
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	public class RectangularChannel : OpenChannelBase, IChannelRectangular
	{
		public RectangularChannel( int ownerId, int id )
			: base( DataType.FRMCHNRECT, H.ConduitShapeTypeEnum.Rectangular, ownerId, id )
		{
		}

		public override IChannelCrossSection GetChannelCrossSection()
		{
			IChannelCrossSection channelCrossSection = new RectangularChannelCrossSection();
			channelCrossSection.GenerateCrossSection( this );
			return channelCrossSection;
		}
	}
}
