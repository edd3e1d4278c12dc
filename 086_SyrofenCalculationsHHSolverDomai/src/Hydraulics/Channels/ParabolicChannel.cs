/*
 * Parabolic open channel with no fields of its own. It only selects the parabolic shape type and,
 * on each request, builds a new parabolic cross section from itself.
 */
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	public class ParabolicChannel : OpenChannelBase, IChannelParabolic
	{
		public ParabolicChannel( int ownerId, int id )
			: base( DataType.FRMCHNPARAB, H.ConduitShapeTypeEnum.Parabolic, ownerId, id )
		{
		}

		public override IChannelCrossSection GetChannelCrossSection()
		{
			IChannelCrossSection channelCrossSection = new ParabolicChannelCrossSection();
			channelCrossSection.GenerateCrossSection( this );
			return channelCrossSection;
		}
	}
}
