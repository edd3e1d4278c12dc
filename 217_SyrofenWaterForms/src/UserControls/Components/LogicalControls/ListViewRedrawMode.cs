namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
	/// <summary>
	/// The column of the controls list view (ControlListViewEditorModel: label, type, summary)
	/// that a change redraws, passed to ListViewControl.RefreshListView as its column index.
	/// A change of the control's type redraws the
	/// type column and the summary, a change of its description or priority the summary.
	/// </summary>
	public static class ListViewRedrawMode
	{
		/// <summary>The control's type (simple or logical), the list's second column.</summary>
		public const int Conditions = 1;

		/// <summary>The control's summary or, when one is defined, its description: the third column.</summary>
		public const int Documentation = 2;
	}
}
