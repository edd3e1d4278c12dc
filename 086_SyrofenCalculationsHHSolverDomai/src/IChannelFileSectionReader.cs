/*
 * Extends the irregular-channel section reader with per-ID rating table and cross-section reads.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelFileSectionReader : IChannelIrregularFileSectionReader
	{
		IChannelRatingTable ReadChannelRatingTableFor(int id);
		IChannelCrossSection ReadCrossSectionFor(int id);
	}
}
