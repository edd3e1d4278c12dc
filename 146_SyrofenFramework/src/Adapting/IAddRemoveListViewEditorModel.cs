/*
 * List view model whose rows can be copied in from another model of the same kind by index, one at
 * a time or as an array. Rows can also be removed by index or by an array of indices. The model
 * can report the indices that match a selection set and look up field definitions by name.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IAddRemoveListViewEditorModel : IListViewEditorModel
	{
		IFieldDefinition FieldDefinitionNamed ( string name );
		void Add ( IAddRemoveListViewEditorModel source, int index );
		void AddRange ( IAddRemoveListViewEditorModel source, int[] indices );
		void Remove ( int index );
		void RemoveRange ( int[] indices );
		int[] SelectIndices ( SelectionSetItemCollection elements );
	}
}
