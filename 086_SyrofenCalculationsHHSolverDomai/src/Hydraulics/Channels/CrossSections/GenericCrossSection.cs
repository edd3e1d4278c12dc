/*
 * Cross section type whose generation step does nothing with the given channel.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections
{
	public class GenericCrossSection : ChannelCrossSectionBase
	{
		public GenericCrossSection()
		{
		}

		public override void GenerateCrossSection( IChannel channel )
		{
		}
	}
}
