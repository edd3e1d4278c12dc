using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder.Forms.Components
{
	/// <summary>
	/// A labelled drop-down list of rows gathered under group headings (domain, support and
	/// collection element types on the field mapping pages). Items holds the rows only, in the order
	/// they were added, so an index in it is an index in the list.
	/// </summary>
	public class FilteredComboboxFlyout : UserControl
	{
		private readonly Label m_label = new Label();
		private readonly ComboBox m_comboBox = new ComboBox();
		private readonly ArrayList m_items = new ArrayList();

		public event EventHandler SelectionChangedEvent;

		public FilteredComboboxFlyout()
		{
			m_label.AutoSize = true;
			m_label.Dock = DockStyle.Left;
			m_comboBox.Dock = DockStyle.Fill;
			m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_comboBox.SelectedIndexChanged += delegate(object sender, EventArgs e)
			{
				if (SelectionChangedEvent != null)
					SelectionChangedEvent(this, e);
			};
			Controls.Add(m_comboBox);
			Controls.Add(m_label);
		}

		public string Label
		{
			get { return m_label.Text; }
			set { m_label.Text = value; }
		}

		public IList Items
		{
			get { return m_items; }
		}

		public int SelectedIndex
		{
			get { return m_comboBox.SelectedIndex; }
			set { m_comboBox.SelectedIndex = value < m_comboBox.Items.Count ? value : -1; }
		}

		public object SelectedItem
		{
			get { return m_comboBox.SelectedItem; }
			set { m_comboBox.SelectedItem = value; }
		}

		public void Clear()
		{
			m_items.Clear();
			m_comboBox.Items.Clear();
		}

		/// <summary>
		/// Starts a group of rows under a heading; the heading is returned for AddMenuItems.
		/// </summary>
		public object AddParentMenuItem(string text)
		{
			return text;
		}

		public void AddMenuItems(IArrayListRow[] rows, object parentMenuItem)
		{
			foreach (IArrayListRow row in rows)
			{
				m_items.Add(row);
				m_comboBox.Items.Add(row);
			}
		}
	}
}
