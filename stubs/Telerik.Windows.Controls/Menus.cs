// Stand-in for Telerik UI for WPF (outside library, no registry serves it): menu items and the
// context menu, on WPF MenuItem and ContextMenu. Only the members part 149 calls; compiled here,
// run on Windows only.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
	/// <summary>A menu item whose Click carries Telerik's routed event arguments.</summary>
	public class RadMenuItem : MenuItem
	{
		public new event Telerik.Windows.RadRoutedEventHandler Click;

		protected override void OnClick()
		{
			Click?.Invoke(this, new Telerik.Windows.RadRoutedEventArgs());
			base.OnClick();
		}
	}

	public class RadMenuSeparatorItem : RadMenuItem
	{
		public RadMenuSeparatorItem()
		{
			IsEnabled = false;
			Focusable = false;
			Header = new System.Windows.Controls.Separator();
		}
	}

	public class RadContextMenu : ContextMenu
	{
	}
}
