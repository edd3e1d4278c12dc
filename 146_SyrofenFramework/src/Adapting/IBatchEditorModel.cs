/*
 * BeginBatch opens a labelled batch of one kind of item change, and a later EndBatch closes it.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IBatchEditorModel : IEditorModel
	{
		void BeginBatch(ItemChangeType itemChangeType, string label);
		
		
		void EndBatch();

	}
}
