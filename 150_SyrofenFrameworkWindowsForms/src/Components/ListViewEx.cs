using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The list view inside ListViewControl. Header tells which column header the last mouse press
	/// landed on, so a context menu can tell a header click from a row click.
	/// </summary>
	public class ListViewEx : ListView
	{
		private readonly ListViewHeader m_header;

		public ListViewEx()
		{
			m_header = new ListViewHeader(this);
		}

		public ListViewHeader Header
		{
			get { return m_header; }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_header.LastMousePosition = e.Location;
			base.OnMouseDown(e);
		}

		/// <summary>
		/// The column header row of a ListViewEx in Details view.
		/// </summary>
		public class ListViewHeader
		{
			private readonly ListViewEx m_listView;

			internal ListViewHeader(ListViewEx alistView)
			{
				m_listView = alistView;
				LastMousePosition = new Point(-1, -1);
			}

			internal Point LastMousePosition { get; set; }

			/// <summary>
			/// The index of the column whose header holds the last mouse press, or -1 when the press
			/// was below the header row or beside the columns.
			/// </summary>
			public int ColumnIndex
			{
				get
				{
					if (m_listView.View != View.Details || LastMousePosition.Y < 0 || LastMousePosition.Y >= HeaderHeight)
					{
						return -1;
					}

					int left = 0;
					foreach (ColumnHeader column in m_listView.Columns)
					{
						if (LastMousePosition.X >= left && LastMousePosition.X < left + column.Width)
						{
							return column.Index;
						}
						left += column.Width;
					}

					return -1;
				}
			}

			/// <summary>
			/// The rows start below the header: the first item's top, or a font line and its margins
			/// when the list is empty.
			/// </summary>
			private int HeaderHeight
			{
				get
				{
					if (m_listView.Items.Count > 0 && !m_listView.VirtualMode)
					{
						return m_listView.GetItemRect(0).Top;
					}

					return m_listView.Font.Height + 8;
				}
			}
		}
	}
}
