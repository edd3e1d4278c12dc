/*
 * List view table model with optional check boxes and row label editing. The row label and
 * checked-state setters return a bool, and each row can give an image index.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IListViewEditorModel : ITableEditorModel, IEditorModel
	{
		bool SupportsCheckBoxes {get;}
		bool SupportsRowLabelEditing {get;}
		bool SetRowLabelAt(int aposition, string alabel);
		int GetIndexOfImageAt(int aposition);
		bool GetCheckedAt(int aposition);
		bool SetCheckedAt(int aposition, bool aboolchecked);
	}
}
