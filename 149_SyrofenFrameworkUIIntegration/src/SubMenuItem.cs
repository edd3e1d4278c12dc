/*
 * Telerik menu item that can hold a reference to its parent item.
 */
using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
	public class SubMenuItem : RadMenuItem
	{
		public SubMenuItem()
		{
		}

		public RadMenuItem ParentMenuItem { get; set; }
	}
}
