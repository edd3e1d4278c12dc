/*
 * Presents one day as a label followed by 24 TimeSlot controls, one per hour, and converts between
 * their modes and DayTime entries. Construction builds the slots in hour order and subscribes to
 * each slot's ModeChange, so every mode change of a slot, from a click or from code here, is
 * re-raised as ChildModeChange carrying this row and the slot. Callers read the schedule with
 * CountSlots or FillRunSlots and write it with SetTimeSlot, ClearRunSlots and TimeSlotsEnabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.EngineeringContent.Utility.UI
{
    /// <summary>
    /// A row of 24 hourly time slots for a single day.
    /// </summary>
    public class DailyTimeSlots : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Width in pixels of the day-name area to the left of the slots; slot positions, the
        /// control width, the label size and OnPaint all use it.
        /// </summary>
        public static int DAY_FIELD_WIDTH = 70;
        private System.Windows.Forms.Label dayNameLabel;
        /// <summary>
        /// The index is the hour of day, 0 to 23; FillRunSlots and SetTimeSlot rely on that
        /// mapping.
        /// </summary>
        private TimeSlot[] m_timeSlots = new TimeSlot[24];
        private bool m_timeslotsEnabled = true;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public string DayNameLabel
        {
            get { return dayNameLabel.Text; }
            set { dayNameLabel.Text = value; }
        }

        public bool TimeSlotsEnabled
        {
            // Disabling paints every slot gray and locks it against clicks; enabling resets every
            // slot to Sleep and unlocks it, so any Run hours set earlier are lost. Each assignment
            // raises the slot's ModeChange, so ChildModeChange fires 24 times.
            set
            {
                m_timeslotsEnabled = value;
                foreach (TimeSlot aTimeSlot in m_timeSlots)
                {
                    if (!value)
                    {
                        aTimeSlot.CurrentMode = TimeSlot.Mode.Gray;
                        aTimeSlot.ModeChangeEnabled = false;
                    }
                    else
                    {
                        aTimeSlot.CurrentMode = TimeSlot.Mode.Sleep;
                        aTimeSlot.ModeChangeEnabled = true;
                    }
                }
            }
            get { return m_timeslotsEnabled; }
        }

        public DailyTimeSlots()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Must run after InitializeComponent, whose resource-loaded Size it replaces.
            AdditionalSetup();
        }


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DailyTimeSlots));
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
            this.Name = "DailyTimeSlots";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

        }

        private void AdditionalSetup()
        {
            this.SuspendLayout();

            for (int i = 0; i < 24; i++)
            {
                m_timeSlots[i] = new TimeSlot();
                // The mode is set before the ModeChange handler is attached below, so building the
                // row raises no ChildModeChange.
                m_timeSlots[i].CurrentMode = TimeSlot.Mode.Sleep;
                // Each slot steps one pixel less than its width so neighbouring borders overlap;
                // with the 12-pixel width, hour i sits at x = 70 + 11i, so hour 23 starts at 323.
                m_timeSlots[i].Location = new System.Drawing.Point(i * (m_timeSlots[i].Size.Width - 1) + DAY_FIELD_WIDTH, 0);
                m_timeSlots[i].Name = "Hour" + i.ToString();
                m_timeSlots[i].TabIndex = i;
                m_timeSlots[i].ModeChange += new TimeSlot.ModeChangedHandler(TimeSlotModeChangedHandler);
                this.Controls.Add(m_timeSlots[i]);
            }


            // Sized as if slots did not overlap, giving 24 * 12 + 70 = 358 pixels for the default
            // sizes, while the last slot ends at 335.
            this.Size = new Size((24 * m_timeSlots[0].Size.Width) + DAY_FIELD_WIDTH, m_timeSlots[0].Size.Height);

            dayNameLabel = new System.Windows.Forms.Label();
            dayNameLabel.Location = new System.Drawing.Point(48, 48);
            dayNameLabel.Name = "dayNameLabel";
            dayNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            dayNameLabel.TabIndex = 0;

            dayNameLabel.Location = new Point(5, 1);
            dayNameLabel.BackColor = Color.LightGray;
            // Five pixels shorter than a slot so that, placed at y = 1, it stays inside the
            // outline OnPaint draws.
            dayNameLabel.Size = new Size(DAY_FIELD_WIDTH, m_timeSlots[0].Size.Height - 5);
            this.Controls.Add(dayNameLabel);

            this.ResumeLayout(false);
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

        /// <summary>
        /// Draws the day field behind the label: a light gray fill and a black outline matching the
        /// 22-pixel slot height.
        /// </summary>
        protected override void OnPaint(PaintEventArgs paintEvnt)
        {
            Graphics graph = paintEvnt.Graphics;

            System.Drawing.Color color1 = System.Drawing.Color.LightGray;
            SolidBrush brush1 = new SolidBrush(color1);
            graph.FillRectangle(brush1, 1, 1, DAY_FIELD_WIDTH, 22);


            System.Drawing.Pen pen2 = new Pen(System.Drawing.Color.Black);
            graph.DrawRectangle(pen2, 0, 0, DAY_FIELD_WIDTH, 21);


        }

        /// <summary>
        /// Counts the slots currently in the given mode; the result is 0 to 24.
        /// </summary>
        public int CountSlots(TimeSlot.Mode targetMode)
        {
            int count = 0;
            foreach (TimeSlot ts in m_timeSlots)
            {
                if (ts.CurrentMode == targetMode)
                    ++count;
            }
            return count;
        }



        /// <summary>
        /// Writes a DayTime for every Run hour, in hour order, into slots starting at firstSlot and
        /// returns how many were written; the array needs room for up to 24 more entries. For
        /// example, with hours 2 and 14 in Run and firstSlot 5, slots[5] gets 02:00, slots[6] gets
        /// 14:00 and the result is 2, so the next day can start at firstSlot + 2.
        /// </summary>
        public int FillRunSlots(DayTime[] slots, int firstSlot, DayOfWeek dayOfWeek)
        {

            int index = firstSlot;
            for (int i = 0; i < 24; ++i)
            {
                TimeSlot ts = m_timeSlots[i];
                TimeSpan tspan = new TimeSpan(i, 0, 0);

                if (ts.CurrentMode == TimeSlot.Mode.Run)
                {
                    slots[index] = new DayTime(dayOfWeek, tspan);
                    index++;
                }
            }

            return index - firstSlot;
        }

        /// <summary>
        /// Returns clickable slots to Sleep; locked slots, such as the gray ones left by disabling
        /// the row, keep their mode.
        /// </summary>
        public void ClearRunSlots()
        {
            foreach (TimeSlot ts in m_timeSlots)
            {
                if (ts.ModeChangeEnabled)
                    ts.CurrentMode = TimeSlot.Mode.Sleep;
            }
        }

        /// <summary>
        /// Uses only the Hours component of tspan, so days and minutes are ignored: 1 day 3 hours
        /// 30 minutes sets hour 3.
        /// </summary>
        public void SetTimeSlot(TimeSlot.Mode mode, TimeSpan tspan)
        {
            if (tspan.Hours < 24)
                m_timeSlots[tspan.Hours].CurrentMode = mode;
        }



        private void TimeSlotModeChangedHandler(Object source, TimeSlot ts)
        {
            OnChildModeChange(this, ts);
        }

        public delegate void ChildModeChangedHandler(Object sender, DailyTimeSlots dts, TimeSlot ts);

        public event ChildModeChangedHandler ChildModeChange;

        /// <summary>
        /// Raises ChildModeChange with this row as both sender and dts, plus the slot that changed.
        /// </summary>
        protected virtual void OnChildModeChange(DailyTimeSlots dts, TimeSlot ts)
        {
            if (ChildModeChange != null)
            {
                ChildModeChange(dts, dts, ts);
            }
        }
    }

    /// <summary>
    /// One scheduled hour: the day and an offset from midnight, which FillRunSlots builds from
    /// whole hours.
    /// </summary>
    public struct DayTime
    {
        public DayOfWeek Day;
        public TimeSpan Time;

        public DayTime(DayOfWeek dayOfWeek, TimeSpan hourOfDay)
        {
            Day = dayOfWeek;
            Time = hourOfDay;
        }
    }
}
