using System.ComponentModel;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Raised before a project is added to the project explorer; setting Cancel stops the add.
	/// </summary>
	public delegate void ProjectExplorerEventHandler(object sender, CancelEventArgs e);
}
