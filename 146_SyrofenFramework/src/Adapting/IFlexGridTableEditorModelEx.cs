/*
 * Flex grid table model that also exposes its row header column definition.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IFlexGridTableEditorModelEx : IFlexGridTableEditorModel
	{
		ColumnDefinition RowHeaderColumnDefinition {get;}	
	}
}
