/*
 * A multiple pick that also exposes its accepted element type ids.
 */
namespace Syrofen.Mapping.Support
{
	public interface IMultiplePickWithValidElementTypes : IMultiplePick
	{
		int[] ValidElementTypes {get;}
	}
}
