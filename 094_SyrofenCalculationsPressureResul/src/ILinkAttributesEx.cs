/*
 * Adds a lookup from a link ID to its integer index.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface ILinkAttributesEx : ILinkAttributes
	{
		int LinkIndexFor(string linkId);
	}
}
