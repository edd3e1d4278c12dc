using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// The combo box inside ComboButton and ComboNoButton. PostSelectedIndexChanged is raised
	/// after the base class has handled a change of the selected index (which marks the grid's
	/// current cell dirty), so the owner can undo that mark: the grid's model is written by
	/// FlexGridControl, not by the grid's own commit.
	/// </summary>
	public class DataGridViewComboBoxEditingControlEx : DataGridViewComboBoxEditingControl
	{
		public event EventHandler<EventArgs> PostSelectedIndexChanged;

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);

			if (PostSelectedIndexChanged != null)
			{
				PostSelectedIndexChanged(this, e);
			}
		}
	}
}
