using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Syrofen.Framework.Windows.Forms.RadControls.Support
{
	/// <summary>
	/// Lays out a Telerik WinForms ribbon bar by name: tabs, the groups of a tab, the button groups
	/// of a group, buttons and the menu items of drop-down buttons, each added under a name that
	/// later finds it again (GetButton, GetRibbonGroup). Images are looked up by key through the
	/// graphic resource manager; a key with no image gives a button with text only.
	/// </summary>
	public class RibbonBuilder
	{
		public enum ButtonGroupOrientation
		{
			Horizontal,
			Vertical
		}

		public enum ButtonSize
		{
			Small,
			Medium,
			Large
		}

		public enum ButtonStyle
		{
			Normal,
			Toggle,
			SplitSmall
		}

		private readonly RadRibbonBar m_ribbonBar;
		private readonly bool m_autoSizeRibbonBar;
		private readonly bool m_selectFirstTab;
		private readonly bool m_collapseEmptyGroups;
		private readonly Font m_font;
		private readonly Dictionary<string, RibbonTab> m_tabs = new Dictionary<string, RibbonTab>();
		private readonly Dictionary<string, RadRibbonBarGroup> m_ribbonGroups = new Dictionary<string, RadRibbonBarGroup>();
		private readonly Dictionary<string, RadRibbonBarButtonGroup> m_buttonGroups = new Dictionary<string, RadRibbonBarButtonGroup>();
		private readonly Dictionary<string, RadButtonElement> m_buttons = new Dictionary<string, RadButtonElement>();

		/// <param name="ribbonBar">The ribbon bar to lay out.</param>
		/// <param name="autoSizeRibbonBar">At the end of the layout the bar takes the height its tallest tab needs.</param>
		/// <param name="selectFirstTab">At the end of the layout the first tab is shown.</param>
		/// <param name="collapseEmptyGroups">At the end of the layout groups that hold nothing are collapsed.</param>
		/// <param name="theme">The theme the bar takes.</param>
		/// <param name="font">The font of the bar's captions and buttons.</param>
		public RibbonBuilder(RadRibbonBar ribbonBar, bool autoSizeRibbonBar, bool selectFirstTab, bool collapseEmptyGroups, RadThemeComponentBase theme, Font font)
		{
			if (ribbonBar == null)
			{
				throw new ArgumentNullException("ribbonBar");
			}
			m_ribbonBar = ribbonBar;
			m_autoSizeRibbonBar = autoSizeRibbonBar;
			m_selectFirstTab = selectFirstTab;
			m_collapseEmptyGroups = collapseEmptyGroups;
			m_font = font;
			if (font != null)
			{
				m_ribbonBar.Font = font;
			}
			m_ribbonBar.ApplyTheme(theme);
			m_ribbonBar.SuspendLayout();
		}

		public RadRibbonBar RibbonBar
		{
			get { return m_ribbonBar; }
		}

		public void AddTabToRibbonBar(string tabName, string text)
		{
			RibbonTab tab = new RibbonTab { Name = tabName, Text = text };
			m_tabs.Add(tabName, tab);
			m_ribbonBar.CommandTabs.Add(tab);
		}

		public void AddRibbonGroupToTab(string tabName, string groupName, string text)
		{
			// A group asked for before the layout (GetRibbonGroup) is the one laid out here.
			RadRibbonBarGroup group;
			if (!m_ribbonGroups.TryGetValue(groupName, out group))
			{
				group = new RadRibbonBarGroup { Name = groupName };
				m_ribbonGroups.Add(groupName, group);
			}
			group.Text = text;
			GetTab(tabName).Items.Add(group);
		}

		public void AddButtonGroupToRibbonGroup(string groupName, string buttonGroupName, ButtonGroupOrientation orientation)
		{
			RadRibbonBarButtonGroup buttonGroup = new RadRibbonBarButtonGroup { Name = buttonGroupName };
			buttonGroup.Orientation = orientation == ButtonGroupOrientation.Vertical ? Orientation.Vertical : Orientation.Horizontal;
			m_buttonGroups.Add(buttonGroupName, buttonGroup);
			GetAddedRibbonGroup(groupName).Items.Add(buttonGroup);
		}

		/// <summary>
		/// Adds a button to a button group. The handler is an EventHandler for a click, a
		/// StateChangedEventHandler for a toggle button's change of state, or null (a drop-down
		/// button whose menu items do the work).
		/// </summary>
		public void AddButtonToButtonGroup(string buttonGroupName, string buttonName, string text, string toolTip, string imageKey, ButtonSize buttonSize, ButtonStyle buttonStyle, Delegate handler)
		{
			RadButtonElement button = NewButton(buttonName, text, toolTip, imageKey, buttonSize, buttonStyle, handler);
			GetButtonGroup(buttonGroupName).Items.Add(button);
		}

		/// <summary>Adds a button straight into a group (large buttons stand there).</summary>
		public void AddButtonToRibbonGroup(string groupName, string buttonName, string text, string toolTip, string imageKey, ButtonSize buttonSize, ButtonStyle buttonStyle, Delegate handler)
		{
			RadButtonElement button = NewButton(buttonName, text, toolTip, imageKey, buttonSize, buttonStyle, handler);
			GetAddedRibbonGroup(groupName).Items.Add(button);
		}

		public void AddMenuItemToDropDownButton(string buttonName, string menuItemName, string text, string imageKey, EventHandler clickHandler)
		{
			AddMenuItem(buttonName, menuItemName, text, LoadImage(imageKey, ButtonSize.Small), clickHandler, false);
		}

		public void AddMenuItemToDropDownButton(string buttonName, string menuItemName, string text, EventHandler clickHandler)
		{
			AddMenuItem(buttonName, menuItemName, text, null, clickHandler, false);
		}

		/// <param name="isDefaultItem">A click on the button part of a split button runs this item.</param>
		public void AddMenuItemToDropDownButton(string buttonName, string menuItemName, string text, EventHandler clickHandler, bool isDefaultItem)
		{
			AddMenuItem(buttonName, menuItemName, text, null, clickHandler, isDefaultItem);
		}

		/// <summary>Ends the layout: the bar lays itself out and takes the options given at construction.</summary>
		public void EndRibbonLayout()
		{
			if (m_collapseEmptyGroups)
			{
				foreach (RadRibbonBarGroup group in m_ribbonGroups.Values)
				{
					if (group.Items.Count == 0)
					{
						group.Visibility = ElementVisibility.Collapsed;
					}
				}
			}
			if (m_selectFirstTab && m_ribbonBar.CommandTabs.Count > 0)
			{
				m_ribbonBar.SelectedCommandTab = (RibbonTab)m_ribbonBar.CommandTabs[0];
			}
			m_ribbonBar.ResumeLayout(true);
			if (m_autoSizeRibbonBar)
			{
				int height = 0;
				foreach (RibbonTab tab in m_tabs.Values)
				{
					height = Math.Max(height, tab.HostControl.Controls[0].GetPreferredSize(Size.Empty).Height);
				}
				// The tab strip above the groups.
				int tabStripHeight = (m_font ?? m_ribbonBar.Font).Height + 12;
				m_ribbonBar.Height = height + tabStripHeight + 8;
			}
		}

		/// <summary>The button (of any style) added under the name.</summary>
		public RadButtonElement GetButton(string buttonName)
		{
			RadButtonElement button;
			if (!m_buttons.TryGetValue(buttonName, out button))
			{
				throw new ArgumentException("No ribbon button named " + buttonName + ".", "buttonName");
			}
			return button;
		}

		/// <summary>
		/// The group added under the name. A form may set a group up (its visibility) before it lays
		/// the ribbon out: a name not added yet gives the group that AddRibbonGroupToTab will lay out.
		/// </summary>
		public RadRibbonBarGroup GetRibbonGroup(string groupName)
		{
			RadRibbonBarGroup group;
			if (!m_ribbonGroups.TryGetValue(groupName, out group))
			{
				group = new RadRibbonBarGroup { Name = groupName };
				m_ribbonGroups.Add(groupName, group);
			}
			return group;
		}

		private RadRibbonBarGroup GetAddedRibbonGroup(string groupName)
		{
			RadRibbonBarGroup group;
			if (!m_ribbonGroups.TryGetValue(groupName, out group))
			{
				throw new ArgumentException("No ribbon group named " + groupName + ".", "groupName");
			}
			return group;
		}

		private RibbonTab GetTab(string tabName)
		{
			RibbonTab tab;
			if (!m_tabs.TryGetValue(tabName, out tab))
			{
				throw new ArgumentException("No ribbon tab named " + tabName + ".", "tabName");
			}
			return tab;
		}

		private RadRibbonBarButtonGroup GetButtonGroup(string buttonGroupName)
		{
			RadRibbonBarButtonGroup buttonGroup;
			if (!m_buttonGroups.TryGetValue(buttonGroupName, out buttonGroup))
			{
				throw new ArgumentException("No ribbon button group named " + buttonGroupName + ".", "buttonGroupName");
			}
			return buttonGroup;
		}

		private RadButtonElement NewButton(string buttonName, string text, string toolTip, string imageKey, ButtonSize buttonSize, ButtonStyle buttonStyle, Delegate handler)
		{
			RadButtonElement button;
			switch (buttonStyle)
			{
				case ButtonStyle.Toggle:
					RadToggleButtonElement toggleButton = new RadToggleButtonElement();
					StateChangedEventHandler stateChangedHandler = handler as StateChangedEventHandler;
					if (stateChangedHandler != null)
					{
						toggleButton.ToggleStateChanged += stateChangedHandler;
					}
					button = toggleButton;
					break;
				case ButtonStyle.SplitSmall:
					button = new RadSplitButtonElement();
					break;
				default:
					button = new RadButtonElement();
					break;
			}
			EventHandler clickHandler = handler as EventHandler;
			if (clickHandler != null)
			{
				button.Click += clickHandler;
			}
			button.Name = buttonName;
			button.Text = text;
			button.ToolTipText = toolTip;
			button.Image = LoadImage(imageKey, buttonSize);
			button.TextImageRelation = buttonSize == ButtonSize.Large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
			m_buttons.Add(buttonName, button);
			return button;
		}

		private void AddMenuItem(string buttonName, string menuItemName, string text, Image image, EventHandler clickHandler, bool isDefaultItem)
		{
			RadDropDownButtonElement dropDownButton = GetButton(buttonName) as RadDropDownButtonElement;
			if (dropDownButton == null)
			{
				throw new ArgumentException("The ribbon button " + buttonName + " drops no list.", "buttonName");
			}
			RadMenuItem menuItem = new RadMenuItem { Name = menuItemName, Text = text, Image = image };
			if (clickHandler != null)
			{
				menuItem.Click += clickHandler;
			}
			dropDownButton.Items.Add(menuItem);
			RadSplitButtonElement splitButton = dropDownButton as RadSplitButtonElement;
			if (isDefaultItem && splitButton != null)
			{
				splitButton.DefaultItem = menuItem;
			}
		}

		/// <summary>The image under the key at the button size's image size, or null when there is none.</summary>
		private static Image LoadImage(string imageKey, ButtonSize buttonSize)
		{
			if (string.IsNullOrEmpty(imageKey))
			{
				return null;
			}
			int side = buttonSize == ButtonSize.Large ? 32 : 16;
			object resource = GraphicResourceManager.Current[imageKey];
			Icon icon = resource as Icon;
			if (icon != null)
			{
				return new Icon(icon, side, side).ToBitmap();
			}
			Image image = resource as Image;
			if (image != null)
			{
				return new Bitmap(image, side, side);
			}
			return null;
		}
	}
}
