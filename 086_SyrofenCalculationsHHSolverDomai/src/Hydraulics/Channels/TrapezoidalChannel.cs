/*
 * Trapezoidal open channel that adds a bottom width and separate left and right side slopes to the
 * inherited Rise and Span. Each cross-section request builds a new trapezoidal section.
 */
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	public class TrapezoidalChannel : OpenChannelBase, IChannelTrapezoidal
	{
		public TrapezoidalChannel( int ownerId, int id )
			: base( DataType.FRMCHNTRAPZ, H.ConduitShapeTypeEnum.Trapezoid, ownerId, id )
		{
		}

		public override IChannelCrossSection GetChannelCrossSection()
		{
			IChannelCrossSection channelCrossSection = new TrapezoidalChannelCrossSection();
			channelCrossSection.GenerateCrossSection( this );
			return channelCrossSection;
		}

		public double BottomWidth
		{
			get;
			set;
		}

		/// <summary>
		/// The left and right slopes are stored apart, so the section may be asymmetric.
		/// </summary>
		public double LeftSideSlope
		{
			get;
			set;
		}

		public double RightSideSlope
		{
			get;
			set;
		}
	}
}
