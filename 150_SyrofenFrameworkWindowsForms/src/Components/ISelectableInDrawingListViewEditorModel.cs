using System.Collections.Generic;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// A list whose rows can be selected in the drawing.
	/// </summary>
	public interface ISelectableInDrawingListViewEditorModel
	{
		/// <summary>
		/// Selects in the drawing the elements at the list positions given; returns how many were
		/// selected.
		/// </summary>
		int SelectInDrawing(IList<int> collection, ISelectionInteraction selectionInteraction);
	}
}
