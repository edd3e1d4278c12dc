using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The tree view inside TreeViewControl.
	/// </summary>
	public class TreeViewEx : TreeView
	{
	}
}
