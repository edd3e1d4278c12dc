/*
 * Table model that gives the width of its row header column in characters.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IFlexGridTableEditorModel : ITableEditorModel 
	{
		int RowHeaderColumnWidthInCharacters {get;}
	}
}
