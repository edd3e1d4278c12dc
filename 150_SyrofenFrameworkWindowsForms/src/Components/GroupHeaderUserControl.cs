using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// A group heading: its label followed by a line across the rest of the control.
	/// </summary>
	public class GroupHeaderUserControl : UserControl
	{
		private Label m_label;

		public GroupHeaderUserControl()
		{
			m_label = new Label();
			m_label.AutoSize = true;
			m_label.Location = new Point(0, 0);
			m_label.Name = "labelGroup";
			Controls.Add(m_label);
			Size = new Size(300, 16);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public string GroupLabel
		{
			get { return m_label.Text; }
			set
			{
				m_label.Text = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			int left = m_label.Right + 4;
			int y = m_label.Top + m_label.Height / 2;
			if (left < Width)
			{
				e.Graphics.DrawLine(SystemPens.ControlDark, left, y, Width - 1, y);
				e.Graphics.DrawLine(SystemPens.ControlLightLight, left, y + 1, Width - 1, y + 1);
			}
		}
	}
}
