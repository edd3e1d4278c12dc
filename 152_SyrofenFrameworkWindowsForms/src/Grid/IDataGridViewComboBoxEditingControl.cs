using System;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// The combo box editing controls of the grid (ComboNoButton, ComboButton). FlexGridControl
	/// loads their choices and value itself and writes the user's pick straight into the model,
	/// so the grid never commits these cells on its own.
	/// </summary>
	public interface IDataGridViewComboBoxEditingControl
	{
		/// <summary>
		/// The list is about to drop down; the grid reloads the choices.
		/// </summary>
		event EventHandler<DropDownShowingEventArgs> DropDownShowing;

		/// <summary>
		/// The user picked an item from the list.
		/// </summary>
		event EventHandler<EventArgs> SelectionChangeCommitted;

		/// <summary>
		/// An editable combo lost the focus after its text was typed in.
		/// </summary>
		event EventHandler<EventArgs> EditingControlLostFocus;

		bool PickOnly { get; }

		string Text { get; }

		object SelectedValue { get; }

		int SelectedIndex { get; }

		/// <summary>
		/// True while the choices or the value are being loaded by the grid.
		/// </summary>
		bool IsUpdatingDataSource { get; }

		void InitializeDataSource(object dataSourceArg, string displayMember, string valueMember);

		void InitializeSelectedValue(object selectedValue);

		void ClearUndo();
	}
}
