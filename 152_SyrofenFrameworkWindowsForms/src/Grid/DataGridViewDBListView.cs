namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// The grid of FlexGridControlListView: starts in list view mode.
	/// </summary>
	public class DataGridViewDBListView : DataGridViewDB
	{
		public DataGridViewDBListView()
		{
			ListViewMode = true;
		}
	}
}
