/*
 * Draws a single bordered hour cell whose color shows its Mode and lets a click toggle it between
 * Sleep and Run. Every assignment to CurrentMode, from a click or from code, raises ModeChange
 * with the slot itself, which is how a containing row learns of changes. ModeChangeEnabled only
 * blocks clicks; code can still set any mode, including Gray.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Bentley.EngineeringContent.Utility.UI
{
    /// <summary>
    /// A single clickable hourly slot that toggles between sleep and run.
    /// </summary>
    public class TimeSlot : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Default pixel size applied in the constructor; the row layout reads each slot's Size,
        /// which starts from these.
        /// </summary>
        public static int WIDTH = 12;
        public static int HEIGHT = 22;
        /// <summary>
        /// Sleep is the default; Gray is only set from code and is drawn as a locked hour.
        /// </summary>
        public enum Mode { Sleep = 0, Run, Gray };

        private Mode m_mode;
        private bool m_modeChangeEnabled = true;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Mode CurrentMode
        {
            get
            {
                return m_mode;
            }
            set
            {
                // Raises ModeChange even when the value is unchanged, and does not repaint; only
                // the click handler invalidates.
                m_mode = value;
                OnModeChange(this);
            }
        }

        public bool ModeChangeEnabled
        {
            get
            {
                return m_modeChangeEnabled;
            }
            set
            {
                m_modeChangeEnabled = value;
            }
        }

        public TimeSlot()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.Size = new System.Drawing.Size(WIDTH, HEIGHT);
            // Runs before any handler can be attached, so this initial Sleep raises no event.
            CurrentMode = Mode.Sleep;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimeSlot));
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TimeSlot";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Click += new System.EventHandler(this.TimeSlot_Click);

        }
        #endregion

        protected override void OnPaint(PaintEventArgs paintEvnt)
        {
            Graphics graph = paintEvnt.Graphics;

            System.Drawing.Color color1 = System.Drawing.Color.White;

            switch (this.CurrentMode)
            {
                case Mode.Sleep:
                    color1 = System.Drawing.Color.White;
                    break;
                case Mode.Run:
                    color1 = System.Drawing.Color.CornflowerBlue;
                    break;
                case Mode.Gray:
                    color1 = System.Drawing.Color.LightGray;
                    break;

            }

            SolidBrush brush1 = new SolidBrush(color1);
            // The fill is inset one pixel and the outline drawn at Width - 1 and Height - 1, so a
            // 12 by 22 cell keeps its full one-pixel border inside the client area.
            graph.FillRectangle(brush1, 1, 1, this.Size.Width - 2, this.Size.Height - 2);


            System.Drawing.Pen pen2 = new Pen(System.Drawing.Color.Black);
            graph.DrawRectangle(pen2, 0, 0, this.Size.Width - 1, this.Size.Height - 1);


        }

        /// <summary>
        /// When enabled, Sleep goes to Run and any other mode, including Gray, goes to Sleep; the
        /// Invalidate makes the new color appear.
        /// </summary>
        private void TimeSlot_Click(object sender, System.EventArgs e)
        {
            if (m_modeChangeEnabled)
            {
                if (CurrentMode == Mode.Sleep)
                {
                    CurrentMode = Mode.Run;
                }
                else
                {
                    CurrentMode = Mode.Sleep;
                }

                this.Invalidate();
            }
        }

        public delegate void ModeChangedHandler(Object sender, TimeSlot ts);

        public event ModeChangedHandler ModeChange;

        /// <summary>
        /// Passes the slot as both sender and argument.
        /// </summary>
        protected virtual void OnModeChange(TimeSlot ts)
        {
            if (ModeChange != null)
            {
                ModeChange(ts, ts);
            }
        }
    }
}
