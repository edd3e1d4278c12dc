// Stand-in for Telerik UI for WPF (outside library, no registry serves it): themes, the Windows 8
// palette, the style manager, text localisation, screen tips and key tips. Only the members part
// 149 calls; compiled here, run on Windows only.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
	public class Theme
	{
	}

	public class Windows8Theme : Theme
	{
	}

	/// <summary>The process-wide colours and font size of the Windows 8 theme.</summary>
	public class Windows8Palette
	{
		public static Windows8Palette Palette { get; } = new Windows8Palette();

		public Color AccentColor { get; set; } = Colors.SteelBlue;
		public Color BasicColor { get; set; } = Colors.LightGray;
		public Color MainColor { get; set; } = Colors.White;
		public Color MarkerColor { get; set; } = Colors.Black;
		public Color StrongColor { get; set; } = Colors.DimGray;
		public Color ValidationColor { get; set; } = Colors.Red;
		public Color BackstageHighlightColor { get; set; } = Colors.LightSteelBlue;
		public Color BackstageSelectedColor { get; set; } = Colors.SteelBlue;
		public double FontSize { get; set; } = 12;
	}

	/// <summary>Applies a theme: the palette's colours and font size to the control.</summary>
	public static class StyleManager
	{
		public static Theme ApplicationTheme { get; set; }

		public static void SetTheme(DependencyObject element, Theme theme)
		{
			System.Windows.Controls.Control control = element as System.Windows.Controls.Control;
			if (control != null && theme is Windows8Theme)
			{
				control.Background = new SolidColorBrush(Windows8Palette.Palette.MainColor);
				control.Foreground = new SolidColorBrush(Windows8Palette.Palette.MarkerColor);
				control.FontSize = Windows8Palette.Palette.FontSize;
			}
		}
	}

	/// <summary>Gives the controls' own texts; a subclass set as Manager overrides some of them.</summary>
	public class LocalizationManager
	{
		public static LocalizationManager Manager { get; set; } = new LocalizationManager();

		public virtual string GetStringOverride(string key)
		{
			return null;
		}
	}

	/// <summary>The title and description of a control's tool tip.</summary>
	public static class ScreenTip
	{
		public static void SetTitle(FrameworkElement element, string title)
		{
			element.ToolTip = Compose(title, GetDescription(element));
			element.SetValue(TitleProperty, title);
		}

		public static void SetDescription(FrameworkElement element, string description)
		{
			element.ToolTip = Compose((string)element.GetValue(TitleProperty), description);
			element.SetValue(DescriptionProperty, description);
		}

		static string GetDescription(FrameworkElement element)
		{
			return (string)element.GetValue(DescriptionProperty);
		}

		static string Compose(string title, string description)
		{
			if (string.IsNullOrEmpty(description)) return title;
			if (string.IsNullOrEmpty(title)) return description;
			return title + "\n" + description;
		}

		static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(ScreenTip));
		static readonly DependencyProperty DescriptionProperty = DependencyProperty.RegisterAttached("Description", typeof(string), typeof(ScreenTip));
	}

	/// <summary>Key tips: the access text shown on a control while key tip navigation is on.</summary>
	public class KeyTipService
	{
		public static readonly DependencyProperty AccessTextProperty = DependencyProperty.RegisterAttached("AccessText", typeof(string), typeof(KeyTipService), new PropertyMetadata(string.Empty));
		public static readonly DependencyProperty AltAccessTextProperty = DependencyProperty.RegisterAttached("AltAccessText", typeof(string), typeof(KeyTipService), new PropertyMetadata(string.Empty));
		public static readonly DependencyProperty IsKeyTipsEnabledProperty = DependencyProperty.RegisterAttached("IsKeyTipsEnabled", typeof(bool), typeof(KeyTipService));
		public static readonly DependencyProperty AccessKeysProperty = DependencyProperty.RegisterAttached("AccessKeys", typeof(IList<KeyGesture>), typeof(KeyTipService));

		readonly List<string> m_session = new List<string>();

		public static string GetAccessText(DependencyObject element) { return (string)element.GetValue(AccessTextProperty); }
		public static void SetAccessText(DependencyObject element, string value) { element.SetValue(AccessTextProperty, value); }
		public static void SetAltAccessText(DependencyObject element, string value) { element.SetValue(AltAccessTextProperty, value); }
		public static void SetAccessKeys(DependencyObject element, IList<KeyGesture> value) { element.SetValue(AccessKeysProperty, value); }

		public static void SetIsKeyTipsEnabled(DependencyObject element, bool value)
		{
			element.SetValue(IsKeyTipsEnabledProperty, value);
			RadRibbonView ribbon = element as RadRibbonView;
			if (ribbon != null)
			{
				ribbon.AssociatedKeyTipService = value ? new KeyTipService() : null;
			}
		}

		/// <summary>Forgets the keys typed so far in a key tip sequence.</summary>
		public void ClearSession()
		{
			m_session.Clear();
		}
	}
}
