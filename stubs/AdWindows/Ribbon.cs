// Stand-in for the CAD host's ribbon library (AdWindows.dll, namespace Autodesk.Windows): the
// ribbon's model of tabs, panels, panel sources and items, as the host builds and shows it. A tab
// raises Activated when it becomes the active tab. Nothing is drawn here. Images and orientation
// are WPF types; they are kept in fields of plain types so that the ribbon model loads where WPF
// is missing (Mono).
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.Windows
{
    /// <summary>
    /// In this stub, Ribbon has a public setter, so code can supply the ribbon itself. In AdWindows
    /// the property is read-only and the host fills it.
    /// </summary>
    public static class ComponentManager
    {
        /// <summary>The host's ribbon; null until the host has made it.</summary>
        public static RibbonControl Ribbon { get; set; }
    }

    public class RibbonControl
    {
        private readonly RibbonTabCollection m_tabs = new RibbonTabCollection();
        private RibbonTab m_activeTab;

        public RibbonTabCollection Tabs
        {
            get { return m_tabs; }
        }

        public RibbonTab ActiveTab
        {
            get { return m_activeTab; }
            set
            {
                if (m_activeTab == value)
                {
                    return;
                }
                if (m_activeTab != null)
                {
                    m_activeTab.IsActive = false;
                }
                m_activeTab = value;
                if (value != null)
                {
                    value.IsActive = true;
                }
            }
        }
    }

    public class RibbonTabCollection : Collection<RibbonTab>
    {
    }

    public class RibbonPanelCollection : Collection<RibbonPanel>
    {
    }

    public class RibbonItemCollection : Collection<RibbonItem>
    {
    }

    public class RibbonTab
    {
        private readonly RibbonPanelCollection m_panels = new RibbonPanelCollection();
        private bool m_isActive;

        public event EventHandler Activated;

        public string Id { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public object Tag { get; set; }

        public RibbonPanelCollection Panels
        {
            get { return m_panels; }
        }

        public bool IsActive
        {
            get { return m_isActive; }
            set
            {
                if (m_isActive == value)
                {
                    return;
                }
                m_isActive = value;
                if (value && Activated != null)
                {
                    Activated(this, EventArgs.Empty);
                }
            }
        }
    }

    public class RibbonPanel
    {
        public string UID { get; set; }

        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        private readonly RibbonItemCollection m_items = new RibbonItemCollection();

        public string Id { get; set; }

        public string Title { get; set; }

        public object Tag { get; set; }

        public RibbonItemCollection Items
        {
            get { return m_items; }
        }

        /// <summary>The item run by the panel's dialog launcher (its corner arrow).</summary>
        public RibbonCommandItem DialogLauncher { get; set; }
    }

    public enum RibbonItemSize
    {
        Standard = 0,
        Large = 1,
    }

    [Flags]
    public enum RibbonItemResizeStyles
    {
        NoResize = 0,
        HideText = 1,
        ChangeSize = 2,
        Collapse = 4,
        HideImage = 8,
        ResizeWidth = 16,
    }

    public class RibbonToolTip
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }

    public class RibbonItem
    {
        private object m_image;
        private object m_largeImage;

        public string Id { get; set; }

        public string Name { get; set; }

        public string Text { get; set; }

        public object Tag { get; set; }

        public object ToolTip { get; set; }

        public bool ShowText { get; set; }

        public bool ShowImage { get; set; }

        public bool IsEnabled { get; set; } = true;

        public RibbonItemSize Size { get; set; }

        public RibbonItemResizeStyles ResizeStyle { get; set; }

        public System.Windows.Media.ImageSource Image
        {
            get { return (System.Windows.Media.ImageSource)m_image; }
            set { m_image = value; }
        }

        public System.Windows.Media.ImageSource LargeImage
        {
            get { return (System.Windows.Media.ImageSource)m_largeImage; }
            set { m_largeImage = value; }
        }
    }

    public class RibbonPanelBreak : RibbonItem
    {
    }

    public class RibbonRowBreak : RibbonItem
    {
    }

    public class RibbonRowPanel : RibbonItem
    {
        private readonly RibbonItemCollection m_items = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get { return m_items; }
        }
    }

    /// <summary>An item that runs a command: the host calls its handler with the item when it is
    /// clicked.</summary>
    public class RibbonCommandItem : RibbonItem
    {
        public ICommand CommandHandler { get; set; }
    }

    public class RibbonCommandButton : RibbonCommandItem
    {
    }

    public class RibbonButton : RibbonCommandItem
    {
        private int m_orientation = 0;

        public System.Windows.Controls.Orientation Orientation
        {
            get { return (System.Windows.Controls.Orientation)m_orientation; }
            set { m_orientation = (int)value; }
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        public bool? IsChecked { get; set; } = false;
    }

    public class RibbonCheckBox : RibbonToggleButton
    {
    }

    public class RibbonListButton : RibbonButton
    {
        private readonly RibbonItemCollection m_items = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get { return m_items; }
        }

        public bool IsSplit { get; set; } = true;
    }

    public class RibbonSplitButton : RibbonListButton
    {
    }

    public class RibbonMenuButton : RibbonListButton
    {
    }

    public class RibbonMenuItem : RibbonCommandItem
    {
    }
}
