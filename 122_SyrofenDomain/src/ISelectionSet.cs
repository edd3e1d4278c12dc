/*
 * Declares a selection set that has named fields and a fixed element type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	public interface ISelectionSet : IModelingElement, IEditLabeled, ILabeled, ITreeElement
	{
		IField SelectionSetField(string name);
		SelectionSetElementType SelectionSetElementType { get; }
	}
}
