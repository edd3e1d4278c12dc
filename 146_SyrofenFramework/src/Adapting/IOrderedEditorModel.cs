/*
 * Editor model that adds InsertNew alongside AddNew, both of which return an int.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IOrderedEditorModel : IEditorModel
	{
		int InsertNew();
	}
}
