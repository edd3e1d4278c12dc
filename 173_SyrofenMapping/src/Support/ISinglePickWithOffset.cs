/*
 * A single pick that also accepts x and y offsets.
 */
namespace Syrofen.Mapping.Support
{
	public interface ISinglePickWithOffset : ISinglePick
	{
		bool SelectElement(int id, double offsetX, double offsetY);

		bool ComputeOffsetOnElement { get; }
	}
}
