/*
 * Conventional gutter section: road and gutter cross slopes, gutter width, and a depressed flag.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public interface IConventionalGutterSection : IGutterSectionData
	{
		double RoadCrossSlope { get; }

		bool IsDepressed { get; }

		double GutterCrossSlope { get; }

		double GutterWidth { get; }
	}
}
