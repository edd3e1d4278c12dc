// Stand-in for Telerik UI for WinForms (outside library, no registry serves it): the ribbon's
// buttons (RadButtonElement, RadToggleButtonElement, RadDropDownButtonElement,
// RadSplitButtonElement, RadMenuItem) and the toggle state event, each shown by a WinForms
// button (a toggle button by a push-like check box, a drop-down's list by a context menu).
// Only the members the parts call.
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
	/// <summary>Data of a toggle button's state change.</summary>
	public class StateChangedEventArgs : EventArgs
	{
		public StateChangedEventArgs(ToggleState toggleState)
		{
			ToggleState = toggleState;
		}

		public ToggleState ToggleState { get; private set; }
	}

	public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

	/// <summary>A push button: its text under or beside its image.</summary>
	public class RadButtonElement : RadItem
	{
		private Image m_image;
		private TextImageRelation m_textImageRelation = TextImageRelation.ImageBeforeText;

		public Image Image
		{
			get { return m_image; }
			set
			{
				m_image = value;
				if (IsHostCreated)
				{
					((ButtonBase)HostControl).Image = value;
				}
			}
		}

		public TextImageRelation TextImageRelation
		{
			get { return m_textImageRelation; }
			set
			{
				m_textImageRelation = value;
				if (IsHostCreated)
				{
					((ButtonBase)HostControl).TextImageRelation = value;
				}
			}
		}

		protected override Control CreateHostControl()
		{
			Button button = new Button();
			SetUpButton(button);
			button.Click += delegate { OnClick(EventArgs.Empty); };
			return button;
		}

		protected void SetUpButton(ButtonBase button)
		{
			button.AutoSize = true;
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			button.Image = m_image;
			button.TextImageRelation = m_textImageRelation;
			button.Margin = new Padding(1);
		}
	}

	/// <summary>A button that stays pressed (On) or not (Off).</summary>
	public class RadToggleButtonElement : RadButtonElement
	{
		private ToggleState m_toggleState = ToggleState.Off;

		public event StateChangedEventHandler ToggleStateChanged;

		public ToggleState ToggleState
		{
			get { return m_toggleState; }
			set
			{
				if (m_toggleState == value)
				{
					return;
				}
				m_toggleState = value;
				if (IsHostCreated)
				{
					((CheckBox)HostControl).CheckState = ToCheckState(value);
				}
				OnToggleStateChanged(new StateChangedEventArgs(value));
			}
		}

		protected override Control CreateHostControl()
		{
			CheckBox checkBox = new CheckBox { Appearance = Appearance.Button, AutoCheck = false, CheckState = ToCheckState(m_toggleState) };
			SetUpButton(checkBox);
			checkBox.Click += delegate
			{
				OnClick(EventArgs.Empty);
			};
			return checkBox;
		}

		/// <summary>A click turns the button over.</summary>
		protected override void OnClick(EventArgs e)
		{
			ToggleState = m_toggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
			base.OnClick(e);
		}

		protected virtual void OnToggleStateChanged(StateChangedEventArgs e)
		{
			StateChangedEventHandler handler = ToggleStateChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private static CheckState ToCheckState(ToggleState toggleState)
		{
			switch (toggleState)
			{
				case ToggleState.On:
					return CheckState.Checked;
				case ToggleState.Indeterminate:
					return CheckState.Indeterminate;
				default:
					return CheckState.Unchecked;
			}
		}
	}

	/// <summary>An item of a drop-down button's list.</summary>
	public class RadMenuItem : RadButtonElement
	{
		private ToolStripMenuItem m_menuItem;

		public RadMenuItem()
		{
		}

		public RadMenuItem(string text)
		{
			Text = text;
		}

		/// <summary>The entry of the drop-down list showing this item.</summary>
		internal ToolStripMenuItem MenuItem
		{
			get
			{
				if (m_menuItem == null)
				{
					m_menuItem = new ToolStripMenuItem(Text, Image);
					m_menuItem.Name = Name;
					m_menuItem.Enabled = Enabled;
					m_menuItem.Click += delegate { PerformClick(); };
				}
				return m_menuItem;
			}
		}
	}

	/// <summary>A button that drops a list of menu items.</summary>
	public class RadDropDownButtonElement : RadButtonElement
	{
		private readonly RadItemOwnerCollection m_items;
		private readonly ContextMenuStrip m_dropDown = new ContextMenuStrip();

		public RadDropDownButtonElement()
		{
			m_items = new RadItemOwnerCollection(AddItem, RemoveItem);
		}

		public RadItemOwnerCollection Items
		{
			get { return m_items; }
		}

		public bool IsDropDownShown
		{
			get { return m_dropDown.Visible; }
		}

		/// <summary>Drops the list under the button.</summary>
		public void ShowDropDown()
		{
			Control button = HostControl;
			if (button.IsHandleCreated && button.Visible)
			{
				m_dropDown.Show(button, new Point(0, button.Height));
			}
		}

		public void HideDropDown()
		{
			m_dropDown.Close();
		}

		protected override Control CreateHostControl()
		{
			Button button = new Button();
			SetUpButton(button);
			button.Click += delegate { OnClick(EventArgs.Empty); };
			return button;
		}

		protected override void OnTextChanged()
		{
			// The arrow tells the button drops a list.
			HostControl.Text = Text + " \u25BE";
		}

		/// <summary>A click on a drop-down button drops its list.</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			ShowDropDown();
		}

		private void AddItem(RadItem item)
		{
			RadMenuItem menuItem = item as RadMenuItem;
			if (menuItem != null)
			{
				m_dropDown.Items.Insert(m_items.IndexOf(item), menuItem.MenuItem);
			}
		}

		private void RemoveItem(RadItem item)
		{
			RadMenuItem menuItem = item as RadMenuItem;
			if (menuItem != null)
			{
				m_dropDown.Items.Remove(menuItem.MenuItem);
			}
		}
	}

	/// <summary>A drop-down button whose button part runs its default item and whose arrow drops the list.</summary>
	public class RadSplitButtonElement : RadDropDownButtonElement
	{
		/// <summary>The item a click on the button part runs; with none, the click drops the list.</summary>
		public RadItem DefaultItem { get; set; }

		protected override Control CreateHostControl()
		{
			Button button = new Button();
			SetUpButton(button);
			button.MouseUp += delegate(object sender, MouseEventArgs e)
			{
				// The right-hand arrow part drops the list; the rest runs the default item.
				if (e.Button == MouseButtons.Left && e.X >= button.Width - 14)
				{
					ShowDropDown();
				}
				else if (e.Button == MouseButtons.Left)
				{
					OnClick(EventArgs.Empty);
				}
			};
			return button;
		}

		protected override void OnClick(EventArgs e)
		{
			RadMenuItem defaultItem = DefaultItem as RadMenuItem;
			if (defaultItem != null)
			{
				defaultItem.PerformClick();
				return;
			}
			base.OnClick(e);
		}
	}
}
