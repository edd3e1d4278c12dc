/*
 * A parabolic gutter section described by its height and width.
 */
namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public interface IParabolicGutterSection : IGutterSectionData
	{
		double Height { get; }
		double Width { get; }
	}
}
