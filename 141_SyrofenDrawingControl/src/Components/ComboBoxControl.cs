using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// A combo box whose drop-down shows another control (such as a tree) in place of its list.
    /// </summary>
    public class ComboBoxControl : ComboBox
    {
        /// <summary>How the shown control's height is chosen.</summary>
        public enum SizeMode
        {
            /// <summary>The drop-down is as high as the control's minimum height.</summary>
            FitHeightToMinimum
        }

        private ToolStripDropDown m_dropDown;

        public SizeMode DropDownSizeMode { get; set; }

        /// <summary>The control shown when the combo box drops down.</summary>
        public System.Windows.Forms.Control DropDownControl { get; set; }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (DropDownControl == null)
                return;
            DroppedDown = false;
            if (m_dropDown == null)
            {
                m_dropDown = new ToolStripDropDown { Padding = Padding.Empty };
                m_dropDown.Items.Add(new ToolStripControlHost(DropDownControl) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false });
                m_dropDown.Closed += (sender, args) => OnDropDownClosed(EventArgs.Empty);
            }
            DropDownControl.Size = new Size(Math.Max(Width, DropDownControl.MinimumSize.Width), DropDownControl.MinimumSize.Height);
            m_dropDown.Items[0].Size = DropDownControl.Size;
            m_dropDown.Show(this, new Point(0, Height));
        }

        /// <summary>Whether the shown control is open.</summary>
        public bool IsDroppedDown
        {
            get { return m_dropDown != null && m_dropDown.Visible; }
        }

        public void HideDropDown()
        {
            if (m_dropDown != null)
                m_dropDown.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_dropDown != null)
                m_dropDown.Dispose();
            base.Dispose(disposing);
        }
    }
}
