namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Raised when a list view control is about to show its context menu, so the handler can add items.
	/// </summary>
	public delegate void ListViewControlMenuRequestedHandler(object aobject, ListViewControlMenuEventArgs e);
}
