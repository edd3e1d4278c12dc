using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Library
{
	/// <summary>
	/// List view helpers of the list view controls.
	/// </summary>
	public sealed class ListViewLibrary
	{
		private ListViewLibrary()
		{
		}

		/// <summary>
		/// Shows a row's full text in a tool tip when its column is too narrow for it.
		/// </summary>
		public static void SetLabelTipStyle(ListView alistView)
		{
			alistView.ShowItemToolTips = true;
		}

		/// <summary>
		/// Ends a label edit in progress without keeping the typed text; the list still allows
		/// label editing afterwards.
		/// </summary>
		public static void CancelLabelEdit(ListView alistView)
		{
			bool labelEdit = alistView.LabelEdit;
			alistView.LabelEdit = false;
			alistView.LabelEdit = labelEdit;
		}
	}
}
