// Stand-in for Telerik UI for WinForms (outside library, no registry serves it): the ribbon bar
// (Telerik.WinControls.UI.RadRibbonBar) with its command tabs, groups and button groups, on plain
// WinForms: the tabs are the pages of a TabControl, a group is a captioned panel and a button
// group a flow panel. Only the members the parts call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	/// <summary>The ribbon bar: a strip of command tabs, each holding groups of buttons.</summary>
	public class RadRibbonBar : RadControl
	{
		private readonly TabControl m_tabControl;
		private readonly RadItemOwnerCollection m_commandTabs;
		private RadThemeComponentBase m_theme;

		public RadRibbonBar()
		{
			m_tabControl = new TabControl { Dock = DockStyle.Fill, Name = "tabControlRibbon" };
			Controls.Add(m_tabControl);
			m_commandTabs = new RadItemOwnerCollection(AddTab, RemoveTab);
			Size = new Size(400, 108);
		}

		/// <summary>The tabs of the ribbon (RibbonTab items).</summary>
		public RadItemOwnerCollection CommandTabs
		{
			get { return m_commandTabs; }
		}

		/// <summary>The tab shown, or null when the ribbon has none.</summary>
		public RibbonTab SelectedCommandTab
		{
			get
			{
				TabPage page = m_tabControl.SelectedTab;
				return page == null ? null : (RibbonTab)page.Tag;
			}
			set
			{
				if (value != null && m_commandTabs.Contains(value))
				{
					m_tabControl.SelectedTab = (TabPage)value.HostControl;
				}
			}
		}

		/// <summary>Applies a theme's colours to the tab area.</summary>
		public void ApplyTheme(RadThemeComponentBase theme)
		{
			m_theme = theme;
			ThemeName = theme == null ? null : theme.ThemeName;
			foreach (RadItem tab in m_commandTabs)
			{
				ApplyThemeColor((TabPage)tab.HostControl);
			}
		}

		private void ApplyThemeColor(TabPage page)
		{
			page.BackColor = m_theme == null ? SystemColors.Control : m_theme.RibbonBackColor;
		}

		private void AddTab(RadItem item)
		{
			TabPage page = (TabPage)item.HostControl;
			ApplyThemeColor(page);
			m_tabControl.TabPages.Insert(m_commandTabs.IndexOf(item), page);
		}

		private void RemoveTab(RadItem item)
		{
			m_tabControl.TabPages.Remove((TabPage)item.HostControl);
		}
	}

	/// <summary>A command tab of the ribbon: its items are the groups.</summary>
	public class RibbonTab : RadItem
	{
		private readonly RadItemOwnerCollection m_items;

		public RibbonTab()
		{
			m_items = new RadItemOwnerCollection(AddGroup, RemoveGroup);
		}

		public RadItemOwnerCollection Items
		{
			get { return m_items; }
		}

		protected override Control CreateHostControl()
		{
			TabPage page = new TabPage { Tag = this };
			FlowLayoutPanel groupsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, FlowDirection = FlowDirection.LeftToRight, Name = "panelGroups" };
			page.Controls.Add(groupsPanel);
			return page;
		}

		private FlowLayoutPanel GroupsPanel
		{
			get { return (FlowLayoutPanel)HostControl.Controls[0]; }
		}

		private void AddGroup(RadItem item)
		{
			GroupsPanel.Controls.Add(item.HostControl);
			GroupsPanel.Controls.SetChildIndex(item.HostControl, m_items.IndexOf(item));
		}

		private void RemoveGroup(RadItem item)
		{
			GroupsPanel.Controls.Remove(item.HostControl);
		}
	}

	/// <summary>A group of a tab: buttons and button groups above the group's caption.</summary>
	public class RadRibbonBarGroup : RadItem
	{
		private readonly RadItemOwnerCollection m_items;

		public RadRibbonBarGroup()
		{
			m_items = new RadItemOwnerCollection(AddItem, RemoveItem);
		}

		public RadItemOwnerCollection Items
		{
			get { return m_items; }
		}

		protected override Control CreateHostControl()
		{
			Panel groupPanel = new Panel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(2) };
			Label caption = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter, AutoSize = false, Height = 16, Name = "labelCaption" };
			FlowLayoutPanel itemsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, FlowDirection = FlowDirection.LeftToRight, Name = "panelItems" };
			groupPanel.Controls.Add(itemsPanel);
			groupPanel.Controls.Add(caption);
			return groupPanel;
		}

		protected override void OnTextChanged()
		{
			Control caption = HostControl.Controls["labelCaption"];
			caption.Text = Text;
			// The group is at least as wide as its caption.
			HostControl.MinimumSize = new Size(TextRenderer.MeasureText(Text, caption.Font).Width + 12, 0);
		}

		private Control ItemsPanel
		{
			get { return HostControl.Controls["panelItems"]; }
		}

		private void AddItem(RadItem item)
		{
			ItemsPanel.Controls.Add(item.HostControl);
			ItemsPanel.Controls.SetChildIndex(item.HostControl, m_items.IndexOf(item));
		}

		private void RemoveItem(RadItem item)
		{
			ItemsPanel.Controls.Remove(item.HostControl);
		}
	}

	/// <summary>A row or column of buttons inside a group.</summary>
	public class RadRibbonBarButtonGroup : RadItem
	{
		private readonly RadItemOwnerCollection m_items;
		private Orientation m_orientation = Orientation.Horizontal;

		public RadRibbonBarButtonGroup()
		{
			m_items = new RadItemOwnerCollection(AddItem, RemoveItem);
		}

		public RadItemOwnerCollection Items
		{
			get { return m_items; }
		}

		public Orientation Orientation
		{
			get { return m_orientation; }
			set
			{
				m_orientation = value;
				if (IsHostCreated)
				{
					((FlowLayoutPanel)HostControl).FlowDirection = value == Orientation.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight;
				}
			}
		}

		public bool ShowBorder { get; set; }

		protected override Control CreateHostControl()
		{
			return new FlowLayoutPanel
			{
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				WrapContents = false,
				FlowDirection = m_orientation == Orientation.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight,
				BorderStyle = ShowBorder ? BorderStyle.FixedSingle : BorderStyle.None
			};
		}

		protected override void OnTextChanged()
		{
			// A button group shows no text.
		}

		private void AddItem(RadItem item)
		{
			HostControl.Controls.Add(item.HostControl);
			HostControl.Controls.SetChildIndex(item.HostControl, m_items.IndexOf(item));
		}

		private void RemoveItem(RadItem item)
		{
			HostControl.Controls.Remove(item.HostControl);
		}
	}
}
