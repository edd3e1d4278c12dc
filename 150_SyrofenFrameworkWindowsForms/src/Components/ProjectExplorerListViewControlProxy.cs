using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The docking panel of the project explorer, built when first shown.
	/// </summary>
	public class ProjectExplorerListViewControlProxy : SyrofenDockingUserControlProxy
	{
		public ProjectExplorerListViewControlProxy() : base("ProjectExplorer")
		{
		}

		public new ProjectExplorerListViewControl WrappedControl
		{
			get { return (ProjectExplorerListViewControl)base.WrappedControl; }
		}

		protected override UserControl NewWrappedControl()
		{
			return new ProjectExplorerListViewControl();
		}
	}
}
