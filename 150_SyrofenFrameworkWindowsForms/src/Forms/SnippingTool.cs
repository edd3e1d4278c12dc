namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Lets the user drag a rectangle over the screen (a translucent full-screen overlay) and
    /// gives it in screen coordinates; Escape gives an empty rectangle.
    /// </summary>
    public sealed class SnippingTool : Form
    {
        private Point m_start;
        private Rectangle m_selection;
        private bool m_dragging;

        private SnippingTool()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = SystemInformation.VirtualScreen;
            BackColor = Color.White;
            Opacity = 0.3;
            TopMost = true;
            ShowInTaskbar = false;
            Cursor = Cursors.Cross;
            DoubleBuffered = true;
            KeyPreview = true;
        }

        /// <summary>Shows the overlay modally and gives the rectangle the user dragged.</summary>
        public static Rectangle Snip()
        {
            using (SnippingTool tool = new SnippingTool())
            {
                return tool.ShowDialog() == DialogResult.OK ? tool.m_selection : Rectangle.Empty;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_start = e.Location;
            m_dragging = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_dragging)
            {
                m_selection = new Rectangle(
                    System.Math.Min(m_start.X, e.X), System.Math.Min(m_start.Y, e.Y),
                    System.Math.Abs(e.X - m_start.X), System.Math.Abs(e.Y - m_start.Y));
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_dragging = false;
            base.OnMouseUp(e);
            if (m_selection.Width > 0 && m_selection.Height > 0)
            {
                m_selection.Offset(Bounds.Location);
                DialogResult = DialogResult.OK;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_selection.Width > 0 && m_selection.Height > 0)
            {
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    e.Graphics.DrawRectangle(pen, m_selection);
                }
            }
        }
    }
}
