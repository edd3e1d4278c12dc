using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
    /// <summary>
    /// The small prompt shown while the user picks a location in the drawing
    /// (SelectLocationFromDrawingInteraction of Syrofen.Drawing). It stands over the mouse
    /// cursor like SelectFromDrawingAssistanceForm; closing it cancels the pick.
    /// </summary>
    public class SelectLocationFromDrawingAssistanceForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label m_label;

        public SelectLocationFromDrawingAssistanceForm()
        {
            m_label = new System.Windows.Forms.Label();
            m_label.Dock = DockStyle.Fill;
            m_label.Padding = new Padding(6);
            m_label.Text = TextManager.Current["selectFromDrawingPrompt"];

            this.Text = TextManager.Current["selectFromDrawingTitle"];
            this.BackColor = SystemColors.Info;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = new Size(220, 50);
            this.Controls.Add(m_label);

            // Below the cursor and inside the screen that holds it.
            Point mousePosition = Control.MousePosition;
            Rectangle bounds = Screen.FromPoint(mousePosition).Bounds;
            Point location = new Point(mousePosition.X - (this.Width / 2), mousePosition.Y + (this.Height / 2));
            location.X = Math.Min(Math.Max(location.X, bounds.Left), bounds.Right - this.Width);
            location.Y = Math.Min(Math.Max(location.Y, bounds.Top), bounds.Bottom - this.Height);
            this.Location = location;
        }

        /// <summary>
        /// Shows or hides the title bar's close button, the only way the user can cancel the pick
        /// from the form.
        /// </summary>
        public void ShowCloseButton(bool show)
        {
            this.ControlBox = show;
        }
    }
}
