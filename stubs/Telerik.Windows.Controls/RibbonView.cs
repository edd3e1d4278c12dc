// Stand-in for Telerik UI for WPF (outside library, no registry serves it): the ribbon view, its
// tabs, groups, backstage and quick access toolbar, on WPF ItemsControl, HeaderedItemsControl and
// TabControl. Only the members part 149 calls; WPF does not run under Mono, so this is compiled
// here and run on Windows only. The ribbon's own look (tab strip, title bar layout) is not drawn:
// the controls keep WPF's default templates.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.RibbonView;

namespace Telerik.Windows.Controls
{
	/// <summary>The ribbon: its items are the tabs; it keeps the backstage, the quick access toolbar
	/// and the two extra content slots of the tab strip.</summary>
	public class RadRibbonView : ItemsControl
	{
		// The ribbon's root grid: the title bar row (title bar panel with the window title) above
		// the tab row; read by name through reflection by derived ribbons.
		Grid rootPanel = new Grid();
		StackPanel ribbonTitleBarPanel = new StackPanel { Orientation = Orientation.Horizontal };
		bool m_isMinimized;
		QuickAccessToolBarPosition m_toolBarPosition;
		bool m_isBackstageOpen;
		RadRibbonTab m_selectedTab;
		RadRibbonBackstage m_backstage;

		public RadRibbonView()
		{
			RadRibbonButton helpButton = new RadRibbonButton();
			HelpButton = helpButton;
			helpButton.Click += delegate { if (HelpCommand != null && HelpCommand.CanExecute(null)) HelpCommand.Execute(null); };
			WindowTitle = new Telerik.Windows.Controls.RibbonView.Primitives.WindowTitle();
			ribbonTitleBarPanel.Children.Add(WindowTitle);
			rootPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootPanel.RowDefinitions.Add(new RowDefinition());
			rootPanel.Children.Add(ribbonTitleBarPanel);
		}

		protected Telerik.Windows.Controls.RibbonView.Primitives.WindowTitle WindowTitle { get; private set; }

		public event EventHandler<RadRoutedEventArgs> MinimizedChanged;
		public event EventHandler<RadRoutedEventArgs> ToolBarPositionChanged;
		public event EventHandler<RadRoutedEventArgs> ApplicationMenuOpenStateChanged;
		public event RadSelectionChangedEventHandler SelectionChanged;

		public string Title
		{
			get { return WindowTitle.Text; }
			set { WindowTitle.Text = value; }
		}
		public string ApplicationName { get; set; }
		public object ApplicationButtonContent { get; set; }
		public bool IsApplicationButtonEnabled { get; set; } = true;
		public object TabStripAdditionalContent { get; set; }
		public object TabStripAdditionalContent2 { get; set; }
		public Visibility HelpButtonVisibility { get; set; }
		public Visibility MinimizeButtonVisibility { get; set; }
		public ImageSource HelpButtonImageSource { get; set; }
		public ICommand HelpCommand { get; set; }
		public Control HelpButton { get; private set; }
		public RadRibbonBackstage Backstage
		{
			get { return m_backstage; }
			set
			{
				m_backstage = value;
				if (value != null)
				{
					value.Ribbon = this;
				}
			}
		}
		public QuickAccessToolBar QuickAccessToolBar { get; set; }
		public bool IsMinimizedPopupOpen { get; set; }
		public Size CollapseThresholdSize { get; set; }
		public KeyTipService AssociatedKeyTipService { get; internal set; }

		public bool IsMinimized
		{
			get { return m_isMinimized; }
			set
			{
				if (m_isMinimized == value) return;
				m_isMinimized = value;
				MinimizedChanged?.Invoke(this, new RadRoutedEventArgs());
			}
		}

		public QuickAccessToolBarPosition QuickAccessToolBarPosition
		{
			get { return m_toolBarPosition; }
			set
			{
				if (m_toolBarPosition == value) return;
				m_toolBarPosition = value;
				ToolBarPositionChanged?.Invoke(this, new RadRoutedEventArgs());
			}
		}

		public bool IsBackstageOpen
		{
			get { return m_isBackstageOpen; }
			set
			{
				if (m_isBackstageOpen == value) return;
				m_isBackstageOpen = value;
				ApplicationMenuOpenStateChanged?.Invoke(this, new RadRoutedEventArgs());
			}
		}

		public RadRibbonTab SelectedTab
		{
			get { return m_selectedTab; }
			set
			{
				if (m_selectedTab == value) return;
				object old = m_selectedTab;
				m_selectedTab = value;
				SelectionChanged?.Invoke(this, new RadSelectionChangedEventArgs(
					old == null ? new object[0] : new[] { old }, value == null ? new object[0] : new object[] { value }));
			}
		}
	}

	public class RadRibbonTab : HeaderedItemsControl
	{
	}

	/// <summary>A group of a tab; its dialog launcher runs DialogLauncherCommand.</summary>
	public class RadRibbonGroup : HeaderedItemsControl
	{
		public ImageSource Icon { get; set; }
		public Visibility DialogLauncherVisibility { get; set; } = Visibility.Collapsed;
		public ICommand DialogLauncherCommand { get; set; }
	}

	/// <summary>The backstage (File tab): a tab control whose items are backstage items.</summary>
	public class RadRibbonBackstage : TabControl
	{
		public BackstagePosition BackstagePosition { get; set; }

		internal RadRibbonView Ribbon { get; set; }
	}

	/// <summary>A backstage entry: a page when selectable, else a button that runs Command.</summary>
	public class RadRibbonBackstageItem : TabItem
	{
		public ICommand Command { get; set; }
		public bool CloseOnClick { get; set; }
		public bool IsSelectable { get; set; } = true;
		public bool IsGroupSeparator { get; set; }
		public bool IsDefault { get; set; }
		public Brush HeaderForeground { get; set; }

		/// <summary>Runs the command; an item that closes on click closes the backstage.</summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (CloseOnClick)
			{
				RadRibbonBackstage backstage = ItemsControl.ItemsControlFromItemContainer(this) as RadRibbonBackstage;
				if (backstage != null && backstage.Ribbon != null)
				{
					backstage.Ribbon.IsBackstageOpen = false;
				}
			}
			if (Command != null && Command.CanExecute(null))
			{
				Command.Execute(null);
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			ChangeVisualState(true);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			ChangeVisualState(true);
		}

		/// <summary>Moves the item to the visual state that matches the mouse.</summary>
		protected virtual void ChangeVisualState(bool useTransitions)
		{
			VisualStateManager.GoToState(this, IsMouseOver ? "MouseOver" : "Normal", useTransitions);
		}
	}

	public enum BackstagePosition
	{
		Office2010
	}

	public enum QuickAccessToolBarPosition
	{
		BelowRibbon,
		AboveRibbon
	}

	public enum CollapseThreshold
	{
		Never,
		WhenGroupIsSmall
	}

	/// <summary>A panel that lays out a group's small buttons in columns.</summary>
	public class RadCollapsiblePanel : StackPanel
	{
		public static readonly DependencyProperty SmallButtonsPerColumnProperty = DependencyProperty.RegisterAttached(
			"SmallButtonsPerColumn", typeof(int), typeof(RadCollapsiblePanel), new FrameworkPropertyMetadata(3, FrameworkPropertyMetadataOptions.Inherits));

		public static void SetSmallButtonsPerColumn(DependencyObject element, int value)
		{
			element.SetValue(SmallButtonsPerColumnProperty, value);
		}
	}

	public class RadButtonGroup : ItemsControl
	{
	}

	public class RadOrderedWrapPanel : WrapPanel
	{
	}

	public class RadGroupHeader : ContentControl
	{
	}

	public class Separator : System.Windows.Controls.Separator
	{
	}
}

namespace Telerik.Windows.Controls.RibbonView
{
	/// <summary>The toolbar above or below the ribbon; its items are buttons and separators.</summary>
	public class QuickAccessToolBar : ItemsControl
	{
	}

	public enum ButtonSize
	{
		Small,
		Medium,
		Large
	}
}

namespace Telerik.Windows.Controls.RibbonView.Primitives
{
	/// <summary>The window title shown in the ribbon's title bar.</summary>
	public class WindowTitle : System.Windows.Controls.TextBlock
	{
	}
}
