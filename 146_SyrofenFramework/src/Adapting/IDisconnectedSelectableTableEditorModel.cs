/*
 * Selectable table model that maps a row position to an element id.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IDisconnectedSelectableTableEditorModel : ISelectableTableEditorModel
	{
		int ElementIdAt(int position);
	}
}
