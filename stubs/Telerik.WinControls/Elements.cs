// Stand-in for Telerik UI for WinForms (outside library, no registry serves it): the element
// model (RadElement, RadItem, their visibility and the item collection) and the control base
// RadControl. In Telerik an element is a lightweight, self-drawn object; here each element is
// shown by a plain WinForms control that it creates and keeps in step with its properties.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
	/// <summary>How an element takes part in the layout: Hidden keeps its place, Collapsed does not.</summary>
	public enum ElementVisibility
	{
		Visible,
		Hidden,
		Collapsed
	}

	/// <summary>An element of a Telerik control's tree, shown here by a WinForms control.</summary>
	public class RadElement
	{
		private string m_name = string.Empty;
		private string m_text = string.Empty;
		private bool m_enabled = true;
		private ElementVisibility m_visibility = ElementVisibility.Visible;
		private Control m_hostControl;

		public string Name
		{
			get { return m_name; }
			set
			{
				m_name = value ?? string.Empty;
				if (m_hostControl != null)
				{
					m_hostControl.Name = m_name;
				}
			}
		}

		public virtual string Text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? string.Empty;
				if (m_hostControl != null)
				{
					OnTextChanged();
				}
			}
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set
			{
				m_enabled = value;
				if (m_hostControl != null)
				{
					m_hostControl.Enabled = value;
				}
			}
		}

		public ElementVisibility Visibility
		{
			get { return m_visibility; }
			set
			{
				m_visibility = value;
				if (m_hostControl != null)
				{
					ApplyVisibility();
				}
			}
		}

		public string AccessibleName { get; set; }

		public string AccessibleDescription { get; set; }

		public bool StretchVertically { get; set; }

		public bool StretchHorizontally { get; set; }

		/// <summary>The control showing this element; made on first use.</summary>
		public Control HostControl
		{
			get
			{
				if (m_hostControl == null)
				{
					m_hostControl = CreateHostControl();
					m_hostControl.Name = m_name;
					m_hostControl.Enabled = m_enabled;
					OnTextChanged();
					ApplyVisibility();
				}
				return m_hostControl;
			}
		}

		protected bool IsHostCreated
		{
			get { return m_hostControl != null; }
		}

		protected virtual Control CreateHostControl()
		{
			return new Panel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
		}

		/// <summary>Shows the element's text on its control.</summary>
		protected virtual void OnTextChanged()
		{
			m_hostControl.Text = m_text;
		}

		private void ApplyVisibility()
		{
			// The WinForms layouts here have no empty place holder, so a hidden element is
			// taken out of the layout as a collapsed one is.
			m_hostControl.Visible = m_visibility == ElementVisibility.Visible;
		}
	}

	/// <summary>An element the user works with: it has a tooltip and raises Click.</summary>
	public class RadItem : RadElement
	{
		private string m_toolTipText = string.Empty;
		private readonly ToolTip m_toolTip = new ToolTip();

		public event EventHandler Click;

		public string ToolTipText
		{
			get { return m_toolTipText; }
			set
			{
				m_toolTipText = value ?? string.Empty;
				if (IsHostCreated)
				{
					m_toolTip.SetToolTip(HostControl, m_toolTipText);
				}
			}
		}

		/// <summary>Raises Click as a click on the element's control does.</summary>
		public void PerformClick()
		{
			if (Enabled && Visibility == ElementVisibility.Visible)
			{
				OnClick(EventArgs.Empty);
			}
		}

		protected virtual void OnClick(EventArgs e)
		{
			EventHandler handler = Click;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected override void OnTextChanged()
		{
			base.OnTextChanged();
			m_toolTip.SetToolTip(HostControl, m_toolTipText);
		}
	}

	/// <summary>The items of an element: adding one puts its control into the owner's container.</summary>
	public class RadItemOwnerCollection : Collection<RadItem>
	{
		private readonly Action<RadItem> m_added;
		private readonly Action<RadItem> m_removed;

		public RadItemOwnerCollection(Action<RadItem> added, Action<RadItem> removed)
		{
			m_added = added;
			m_removed = removed;
		}

		public void AddRange(params RadItem[] items)
		{
			foreach (RadItem item in items)
			{
				Add(item);
			}
		}

		protected override void InsertItem(int index, RadItem item)
		{
			base.InsertItem(index, item);
			m_added(item);
		}

		protected override void RemoveItem(int index)
		{
			RadItem item = this[index];
			base.RemoveItem(index);
			m_removed(item);
		}

		protected override void ClearItems()
		{
			RadItem[] items = new RadItem[Count];
			CopyTo(items, 0);
			base.ClearItems();
			foreach (RadItem item in items)
			{
				m_removed(item);
			}
		}
	}

	/// <summary>The root element of a control; its bounds are the control's bounds.</summary>
	public class RootRadElement : RadElement
	{
		private readonly Control m_owner;

		public RootRadElement(Control owner)
		{
			m_owner = owner;
		}

		public Rectangle ControlBounds
		{
			get { return m_owner.Bounds; }
			set { m_owner.Bounds = value; }
		}
	}

	/// <summary>The base of the Telerik controls: a WinForms control with a root element and a theme.</summary>
	public class RadControl : Control, ISupportInitialize
	{
		private readonly RootRadElement m_rootElement;
		private int m_initializing;

		public RadControl()
		{
			m_rootElement = new RootRadElement(this);
		}

		public RootRadElement RootElement
		{
			get { return m_rootElement; }
		}

		public string ThemeName { get; set; }

		protected bool IsInitializing
		{
			get { return m_initializing > 0; }
		}

		public virtual void BeginInit()
		{
			m_initializing++;
			SuspendLayout();
		}

		public virtual void EndInit()
		{
			if (m_initializing > 0)
			{
				m_initializing--;
			}
			ResumeLayout(true);
		}
	}

	/// <summary>The base of the theme components; a theme names the look the controls take.</summary>
	public class RadThemeComponentBase : Component
	{
		public RadThemeComponentBase(string themeName)
		{
			ThemeName = themeName;
		}

		public string ThemeName { get; private set; }

		/// <summary>The back colour of the ribbon's tab area under this theme.</summary>
		public virtual Color RibbonBackColor
		{
			get { return SystemColors.Control; }
		}
	}
}

namespace Telerik.WinControls.Enumerations
{
	/// <summary>The state of a toggle button.</summary>
	public enum ToggleState
	{
		Off,
		On,
		Indeterminate
	}
}

namespace Telerik.WinControls.Themes
{
	/// <summary>The Office 2010 silver theme: a light silver-grey ribbon.</summary>
	public class Office2010SilverTheme : RadThemeComponentBase
	{
		public Office2010SilverTheme() : base("Office2010Silver")
		{
		}

		public override System.Drawing.Color RibbonBackColor
		{
			get { return System.Drawing.Color.FromArgb(233, 237, 241); }
		}
	}
}
