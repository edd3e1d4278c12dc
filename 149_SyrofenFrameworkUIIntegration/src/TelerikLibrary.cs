/*
 * Helpers for Telerik ribbon controls: they set screen tips, find where a control sits in the
 * ribbon UI, walk parent chains to find a control's owning tab, group or button, create drop-down
 * context menus for ribbon buttons on demand, and count or classify menu items while skipping
 * separators. A menu item's location and owner come from climbing SubMenuItem parents to the
 * enclosing ContextMenuEx and reading its OwnerButton. That OwnerButton link is set when
 * NewContextMenu builds a menu for GetContextMenu.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

using Syrofen.Support.Library;

namespace Syrofen.Framework.UI.Integration
{
	//////////////////////////////////////////////////////////////////////

	internal static class TelerikLibrary
	{
		//////////////////////////////////////////////////////////////////////

		internal static void SetFrameworkElementToolTip(FrameworkElement element, string toolTipTitle, string toolTipDescription)
		{
			// Both strings are cleaned before the blank test, so text that becomes blank after
			// cleaning sets nothing; a title or description already on the element is left in
			// place rather than cleared.
			toolTipTitle = StringLibrary.CleanTextResource(toolTipTitle);
			toolTipDescription = StringLibrary.CleanTextResource(toolTipDescription);

			if (!StringLibrary.IsBlank(toolTipTitle))
			{
				ScreenTip.SetTitle(element, toolTipTitle);
			}
			if (!StringLibrary.IsBlank(toolTipDescription))
			{
				ScreenTip.SetDescription(element, toolTipDescription);
			}
		}

		internal static RibbonLocation GetControlLocation(this Control control)
		{
			if (control == null) { throw new ArgumentNullException("control"); }

			// A group is tested first, so it is reported as a dialog launcher and never reaches
			// the later tests.
			if (control is RadRibbonGroup)
			{
				return RibbonLocation.DialogLauncher;
			}

			// A control counts as on a ribbon tab only when the logical Parent chain gives it an
			// owning group and, above that group, an owning tab; the tab search starts from the
			// group, not the control.
			RadRibbonGroup ownerGroup = GetOwnerGroup(control);
			RadRibbonTab ownerTab = (ownerGroup == null ? null : GetOwnerTab(ownerGroup));
			if (ownerTab != null)
			{
				return RibbonLocation.RibbonTab;
			}

			// A menu item takes the location of the button that owns its menu, so an item in a
			// split button's menu inside a tab group reports RibbonTab.
			if (control is RadMenuItem)
			{
				return GetMenuLocation((RadMenuItem)control);
			}
			// These two tests search ancestors through GetVisualParent rather than the logical
			// Parent chain used for groups and tabs.
			if (IsOnQuickAccessToolbar(control))
			{
				return RibbonLocation.QuickAccessToolbar;
			}
			if (IsOnBackstage(control))
			{
				return RibbonLocation.Backstage;
			}

			// default
			return RibbonLocation.TopTabStrip;
		}

		/// <summary>
		/// Climbs ParentMenuItem links to the top item, then classifies the OwnerButton of the
		/// enclosing ContextMenuEx through GetControlLocation; if OwnerButton is not a Control, the
		/// cast yields null and GetControlLocation throws ArgumentNullException.
		/// </summary>
		private static RibbonLocation GetMenuLocation(RadMenuItem menuItem)
		{
			if ((menuItem is SubMenuItem) && (((SubMenuItem)menuItem).ParentMenuItem != null))
			{
				SubMenuItem subMenu = ((SubMenuItem)menuItem);
				return GetMenuLocation(subMenu.ParentMenuItem);
			}

			ContextMenuEx contextMenu = menuItem.GetVisualParent<ContextMenuEx>();
			return GetControlLocation(contextMenu.OwnerButton as Control);
		}

		private static bool IsOnQuickAccessToolbar(FrameworkElement frameworkElement)
		{
			if (frameworkElement == null)
			{
				return false;
			}

			QuickAccessToolBar qatb = frameworkElement.GetVisualParent<QuickAccessToolBar>();

			return qatb != null;
		}

		private static bool IsOnBackstage(FrameworkElement frameworkElement)
		{
			if (frameworkElement == null)
			{
				return false;
			}

			RadRibbonBackstage backstage = frameworkElement.GetVisualParent<RadRibbonBackstage>();

			return backstage != null;
		}

		/// <summary>
		/// Recursively follows Parent and returns the nearest RadRibbonTab; it returns null when
		/// the chain ends or a parent is not a FrameworkElement, because the as-cast yields null.
		/// </summary>
		internal static RadRibbonTab GetOwnerTab(this FrameworkElement frameworkElement)
		{
			if (frameworkElement == null)
			{
				return null;
			}

			if (frameworkElement.Parent is RadRibbonTab)
			{
				return (RadRibbonTab)frameworkElement.Parent;
			}
			else
			{
				return GetOwnerTab(frameworkElement.Parent as FrameworkElement);
			}
		}

		/// <summary>
		/// Same recursive Parent walk as GetOwnerTab, stopping at the nearest RadRibbonGroup.
		/// </summary>
		internal static RadRibbonGroup GetOwnerGroup(this FrameworkElement frameworkElement)
		{
			if (frameworkElement == null)
			{
				return null;
			}

			if (frameworkElement.Parent is RadRibbonGroup)
			{
				return (RadRibbonGroup)frameworkElement.Parent;
			}
			else
			{
				return GetOwnerGroup(frameworkElement.Parent as FrameworkElement);
			}
		}

		/// <summary>
		/// Climbs to the top menu item first; a top item with no Parent returns null without
		/// searching. Otherwise the first ContextMenuEx among the item's parents decides the
		/// result, even if its OwnerButton is null, and both not-found paths write a debug trace
		/// naming the item.
		/// </summary>
		internal static IRibbonButton GetOwnerButton(this RadMenuItem menuItem)
		{
			if (menuItem == null)
			{
				return null;
			}

			if ((menuItem is SubMenuItem) && (((SubMenuItem)menuItem).ParentMenuItem != null))
			{
				return GetOwnerButton(((SubMenuItem)menuItem).ParentMenuItem);
			}

			if (menuItem.Parent == null)
			{
				return null;
			}

			foreach (DependencyObject dependObj in menuItem.GetParents())
			{
				if (dependObj is ContextMenuEx)
				{
					IRibbonButton ownerButton = ((ContextMenuEx)dependObj).OwnerButton;
					if (ownerButton == null)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Debug, "TelerikLibrary::GetOwnerButton(). Button not found for: " + menuItem.Name);
					}

					return ownerButton;
				}
			}

			TraceLibrary.WriteLine(HmTraceLevel.Debug, "TelerikLibrary::GetOwnerButton(). Button not found for: " + menuItem.Name);
			return null;
		}

		/// <summary>
		/// DropDownOnly requires a RadRibbonDropDownButton, and every other style casts to
		/// RadRibbonSplitButton, so a mismatched type throws InvalidCastException. A menu is
		/// created only when none exists and closedHandler is given, so passing null only looks up
		/// the menu. The result is null when DropDownContent is not a RadContextMenu.
		/// </summary>
		internal static RadContextMenu GetContextMenu(Control button, RibbonButtonStyleInfo buttonStyleInfo, RoutedEventHandler closedHandler)
		{
			RadContextMenu contextMenu = null;
			if (buttonStyleInfo.ButtonStyle == ButtonStyle.DropDownOnly)
			{
				RadRibbonDropDownButton dropDownButton = (RadRibbonDropDownButton)button;
				if ((dropDownButton.DropDownContent == null) && (closedHandler != null))
				{
					dropDownButton.DropDownContent = NewContextMenu(dropDownButton, closedHandler);
				}
				contextMenu = dropDownButton.DropDownContent as RadContextMenu;
			}
			else
			{
				RadRibbonSplitButton splitButton = (RadRibbonSplitButton)button;
				if ((splitButton.DropDownContent == null) && (closedHandler != null))
				{
					splitButton.DropDownContent = NewContextMenu(splitButton, closedHandler);
				}
				contextMenu = splitButton.DropDownContent as RadContextMenu;
			}

			return contextMenu;
		}

		/// <summary>
		/// The foreach casts each item to RadMenuItem, so any other item type throws
		/// InvalidCastException; for item, separator, item the count is 2.
		/// </summary>
		internal static int GetCountOfTopLevelMenuItems(RadContextMenu contextMenu)
		{
			Int32 count = 0;
			foreach (RadMenuItem menuItem in contextMenu.Items)
			{
				if (!(menuItem is RadMenuSeparatorItem))
				{
					count++;
				}
			}
			return count;
		}

		internal static int GetCountOfSubMenuItems(RadMenuItem parentMenuItem)
		{
			Int32 count = 0;
			foreach (RadMenuItem menuItem in parentMenuItem.Items)
			{
				if (!(menuItem is RadMenuSeparatorItem))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// These predicates split items into visible separators, hidden separators and visible
		/// non-separators; Collapsed and Hidden both count as not visible, and a
		/// non-FrameworkElement argument throws InvalidCastException.
		/// </summary>
		internal static bool GetIsVisibleSeparator(object toolBarItem)
		{
			return (GetIsVisibleElement(toolBarItem) && (toolBarItem is RadMenuSeparatorItem));
		}

		internal static bool GetIsInvisibleSeparator(object toolBarItem)
		{
			return (!GetIsVisibleElement(toolBarItem) && (toolBarItem is RadMenuSeparatorItem));
		}

		internal static bool GetIsVisibleControl(object toolBarItem)
		{
			return (GetIsVisibleElement(toolBarItem) && !(toolBarItem is RadMenuSeparatorItem));
		}

		internal static bool GetIsVisibleElement(object toolBarItem)
		{
			return (((FrameworkElement)toolBarItem).Visibility == System.Windows.Visibility.Visible);
		}

		/// <summary>
		/// Storing the owner button on the menu lets GetOwnerButton and GetMenuLocation get from a
		/// menu item back to its button; the caller's handler is subscribed to Closed here.
		/// </summary>
		private static RadContextMenu NewContextMenu(IRibbonButton ownerButton, RoutedEventHandler closedHandler)
		{
			ContextMenuEx contextMenu = new ContextMenuEx();
			contextMenu.Closed += closedHandler;
			contextMenu.OwnerButton = ownerButton;
			return contextMenu;
		}
	}
}
