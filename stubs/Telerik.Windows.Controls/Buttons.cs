// Stand-in for Telerik UI for WPF (outside library, no registry serves it): the ribbon buttons,
// on WPF Button and ToggleButton; the drop-down and split buttons open DropDownContent in a popup.
// Only the members part 149 calls; compiled here, run on Windows only.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Telerik.Windows.Controls.RibbonView;

namespace Telerik.Windows.Controls.RibbonView
{
	/// <summary>What every ribbon button has: its text, images and size.</summary>
	public interface IRibbonButton
	{
		string Text { get; set; }
		ImageSource SmallImage { get; set; }
		ImageSource LargeImage { get; set; }
		ButtonSize Size { get; set; }
	}
}

namespace Telerik.Windows.Controls
{
	public class RadRibbonButton : Button, IRibbonButton
	{
		public string Text { get { return Content as string; } set { Content = value; } }
		public ImageSource SmallImage { get; set; }
		public ImageSource LargeImage { get; set; }
		public ButtonSize Size { get; set; }
		public bool IsAutoSize { get; set; }
		public CollapseThreshold CollapseToSmall { get; set; }
		public CollapseThreshold CollapseToMedium { get; set; }
	}

	public class RadToggleButton : ToggleButton
	{
	}

	public class RadRibbonToggleButton : RadToggleButton, IRibbonButton
	{
		public string Text { get { return Content as string; } set { Content = value; } }
		public ImageSource SmallImage { get; set; }
		public ImageSource LargeImage { get; set; }
		public ButtonSize Size { get; set; }
		public bool IsAutoSize { get; set; }
		public CollapseThreshold CollapseToSmall { get; set; }
		public CollapseThreshold CollapseToMedium { get; set; }
	}

	/// <summary>A button that only opens its drop-down content.</summary>
	public class RadRibbonDropDownButton : RadRibbonButton
	{
		Popup m_popup;

		public object DropDownContent { get; set; }

		protected override void OnClick()
		{
			base.OnClick();
			OpenDropDown(this);
		}

		internal void OpenDropDown(UIElement target)
		{
			ContextMenu menu = DropDownContent as ContextMenu;
			if (menu != null)
			{
				menu.PlacementTarget = target;
				menu.Placement = PlacementMode.Bottom;
				menu.IsOpen = true;
				return;
			}
			if (DropDownContent is UIElement)
			{
				if (m_popup == null)
				{
					m_popup = new Popup { StaysOpen = false, PlacementTarget = target, Placement = PlacementMode.Bottom };
				}
				m_popup.Child = (UIElement)DropDownContent;
				m_popup.IsOpen = true;
			}
		}
	}

	/// <summary>A button whose face runs its command and whose drop-down opens DropDownContent
	/// (right mouse button or the drop-down key).</summary>
	public class RadRibbonSplitButton : RadRibbonDropDownButton
	{
		protected override void OnClick()
		{
			RaiseEvent(new RoutedEventArgs(ClickEvent, this));
			if (Command != null && Command.CanExecute(CommandParameter))
			{
				Command.Execute(CommandParameter);
			}
		}

		protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);
			OpenDropDown(this);
		}
	}
}
