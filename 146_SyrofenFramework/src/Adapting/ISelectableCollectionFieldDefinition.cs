/*
 * Collection field with sort and filter contexts that can be set. These are applied to produce a
 * table model for the whole collection, for one id, or for one position.
 */
namespace Syrofen.Framework.Adapting
{
	public interface ISelectableCollectionFieldDefinition : ICollectionFieldDefinition
	{
		TableEditorSortContext[] SortContexts { get;set;}
		TableEditorFilterContext[] FilterContexts { get;set;}
		ITableEditorModel ApplySortFilter();
		ITableEditorModel ApplySortFilter(int id);
		ITableEditorModel ApplySortFilterAt(int position);
	}
}
