/*
 * Base identity shared by loaded elements: an integer ID and a label.
 */
namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface IElementData
	{
		int ID { get; }

		string Label { get; }
	}
}
