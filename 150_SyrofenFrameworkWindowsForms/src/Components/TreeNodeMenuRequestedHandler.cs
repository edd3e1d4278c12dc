namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Raised when a tree view control is about to show a node's context menu.
	/// </summary>
	public delegate void TreeNodeMenuRequestedHandler(object aobject, TreeNodeMenuEventArgs e);
}
