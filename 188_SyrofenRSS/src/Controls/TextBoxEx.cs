/*
 * Draws the text box's single border itself after each paint message, colouring it from the hot
 * state that mouse and focus events keep; the property setters and each change of state call
 * Invalidate so the border is repainted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.RSS.Controls
{
    /// <summary>
    /// A text box whose single border is drawn in BorderColor, or in HotColor while the mouse is
    /// over it or it has the focus when HotTrack is on.
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private Color m_borderColor = SystemColors.ControlDark;
        private Color m_hotColor = SystemColors.Highlight;
        private bool m_hotTrack;
        /// <summary>
        /// Tracked even while HotTrack is off, so turning HotTrack on shows the current state at
        /// once.
        /// </summary>
        private bool m_isHot;

        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; Invalidate(); }
        }

        public Color HotColor
        {
            get { return m_hotColor; }
            set { m_hotColor = value; Invalidate(); }
        }

        public bool HotTrack
        {
            get { return m_hotTrack; }
            set { m_hotTrack = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            SetHot(true);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // The box stays hot while it still has the focus after the mouse leaves.
            SetHot(Focused);
            base.OnMouseLeave(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            SetHot(true);
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Losing the focus clears the hot state even with the mouse still over the box.
            SetHot(false);
            base.OnLostFocus(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The border is drawn after base.WndProc so the text box's own painting can't cover
            // it; Width - 1 and Height - 1 keep the right and bottom edges of the one-pixel
            // outline inside the control.
            if (m.Msg == WM_PAINT && BorderStyle == BorderStyle.FixedSingle)
            {
                using (Graphics graphics = Graphics.FromHwnd(Handle))
                using (Pen pen = new Pen(m_hotTrack && m_isHot ? m_hotColor : m_borderColor))
                {
                    graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }

        private void SetHot(bool isHot)
        {
            // Invalidate is called only on a change, so repeated events don't repaint.
            if (m_isHot != isHot)
            {
                m_isHot = isHot;
                Invalidate();
            }
        }
    }
}
