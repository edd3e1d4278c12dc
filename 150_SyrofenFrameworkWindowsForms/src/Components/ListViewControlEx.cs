namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The list view control that the forms place and that VirtualListViewControl extends: a
	/// <see cref="ListViewControl"/> bound to an IListViewEditorModel, with all of its behaviour.
	/// </summary>
	public class ListViewControlEx : ListViewControl
	{
	}
}
