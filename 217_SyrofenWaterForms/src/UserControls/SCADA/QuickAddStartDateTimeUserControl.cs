/*
 * A Windows Forms control for choosing a start date and time, either by editing two pickers or by
 * choosing a preset offset from a toolbar drop-down. InitializeBindings builds the drop-down from
 * a list of TimeSpan offsets and fills the pickers from the model's current start values. Clicking
 * an item takes the model's current time, adds the item's offset and writes the sum to both
 * pickers. Each picker change that is not part of loading shows a tooltip with the gap between the
 * chosen moment and the reference time m_dateTime. The flags m_updatingDateTime and IsLoading
 * control how those change events behave while code sets the pickers itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.UserControls.SCADA
{
    public class QuickAddStartDateTimeUserControl : SyrofenUserControl
    {
        #region Fields

        /// <summary>
        /// Reference moment that GetTimeSpan measures picker values against. InitializeDateTimeNow
        /// refreshes it from the model's GetDateTime.
        /// </summary>
        DateTime m_dateTime;
        /// <summary>
        /// True while code is writing the pickers. ValueChanged then keeps the m_dateTime already
        /// taken, so both writes in UpdateStartTime are measured from the same moment.
        /// </summary>
        bool m_updatingDateTime;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStripStart;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonStartTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
        private System.Windows.Forms.ToolTip toolTipStart;

        #endregion

        #region Construction


        public QuickAddStartDateTimeUserControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #endregion [Construction]

        #region Public Methods

        /// <summary>
        /// Date and time are set separately, so the time part of selectedDate and the date part of
        /// selectedTime also reach the pickers. Neither flag is set here, so each resulting
        /// ValueChanged refreshes m_dateTime and shows the tooltip.
        /// </summary>
        public void SetSelectedDateTime(DateTime selectedDate, DateTime selectedTime)
        {
            dateTimePickerStartDate.Value = selectedDate;
            dateTimePickerStartTime.Value = selectedTime;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the date picker's full Value, including whatever time part was last assigned.
        /// GetTimeSpan takes only its year, month and day.
        /// </summary>
        public DateTime SelectedStartDate
        {
            get
            {
                return dateTimePickerStartDate.Value;
            }
        }

        public DateTime SelectedStartTime
        {
            get
            {
                return dateTimePickerStartTime.Value;
            }
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Builds the drop-down items first, then fills the pickers with both flags raised so the
        /// loading values show no tooltip.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Entries are label keys paired with offsets. Only the first, zero-offset entry
            // differs by mode: its key depends on IsLive.
            IList<KeyValuePair<string, TimeSpan>> dropDownTimeSpans = new List<KeyValuePair<string, TimeSpan>>();

            if (QuickAddStartDateTimeUserControlModel.IsLive)
            {
                dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("ZeroMinFromNow", new TimeSpan(0, 0, 0)));
            }
            else
            {
                dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("ZeroFromStart", new TimeSpan(0, 0, 0)));
            }
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("FifteenMinFromNow", new TimeSpan(0, 15, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("ThirtyMinFromNow", new TimeSpan(0, 30, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("FourtyFiveMinFromNow", new TimeSpan(0, 45, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("OneHourFromNow", new TimeSpan(1, 0, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("OneHourThirtyMinFromNow", new TimeSpan(1, 30, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("TwoHoursFromNow", new TimeSpan(2, 0, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("ThreeHoursFromNow", new TimeSpan(3, 0, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("FourHoursFromNow", new TimeSpan(4, 0, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("FiveHoursFromNow", new TimeSpan(5, 0, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("TenHoursFromNow", new TimeSpan(10, 0, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("TwelveHoursFromNow", new TimeSpan(12, 0, 0)));
            dropDownTimeSpans.Add(new KeyValuePair<string, TimeSpan>("EighteenHoursFromNow", new TimeSpan(18, 0, 0)));

            for (int i = 0; i < dropDownTimeSpans.Count; ++i)
            {
                KeyValuePair<string, TimeSpan> dropDownTimeSpan = dropDownTimeSpans[i];

                ToolStripMenuItem tsmi = null;
                // The first item is chosen by its position, so it must stay the zero entry added
                // above.
                if (i == 0 && QuickAddStartDateTimeUserControlModel.IsLive)
                {
                    tsmi = new ToolStripMenuItem(TextManager.Current[dropDownTimeSpan.Key], null, new EventHandler(HandleStartTime_Click));
                }
                else if(i == 0 && ! QuickAddStartDateTimeUserControlModel.IsLive)
                {
                    // In non-live mode, the model's current time as a string is passed to
                    // TextManager as a second argument along with the key.
                    tsmi = new ToolStripMenuItem(TextManager.Current[dropDownTimeSpan.Key, QuickAddStartDateTimeUserControlModel.GetDateTime().ToString()], null, new EventHandler(HandleStartTime_Click));
                }
                else
                {
                    tsmi = new ToolStripMenuItem(TextManager.Current[dropDownTimeSpan.Key], null, new EventHandler(HandleStartTime_Click));
                }
                // HandleStartTime_Click unboxes this Tag back to a TimeSpan, so every item added
                // here needs one.
                tsmi.Tag = dropDownTimeSpan.Value;

                toolStripDropDownButtonStartTime.DropDownItems.Add(tsmi);                
            }

            // The finally block clears both flags even if a picker rejects the value, so later
            // edits are not left silent.
            m_updatingDateTime = true;
            try
            {
                IsLoading = true;

                dateTimePickerStartDate.Value = QuickAddStartDateTimeUserControlModel.CurrentStartDate;
                dateTimePickerStartTime.Value = QuickAddStartDateTimeUserControlModel.CurrentStartTime;
            }
            finally
            {
                IsLoading = false;
                m_updatingDateTime = false;
            }
        }

        protected override void InitializeEvents()
        {
            dateTimePickerStartDate.ValueChanged += new EventHandler(dateTimePicker_ValueChanged);
            dateTimePickerStartTime.ValueChanged += new EventHandler(dateTimePicker_ValueChanged);
        }

        /// <summary>
        /// Removing a new delegate works because delegates with the same target and method compare
        /// equal.
        /// </summary>
        protected override void DisposeEvents()
        {
            dateTimePickerStartDate.ValueChanged -= new EventHandler(dateTimePicker_ValueChanged);
            dateTimePickerStartTime.ValueChanged -= new EventHandler(dateTimePicker_ValueChanged);
        }

        void HandleStartTime_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;

            // A direct unboxing cast; it depends on the Tag set in InitializeBindings.
            TimeSpan timespan = (TimeSpan)tsmi.Tag;
            UpdateStartTime(timespan);
        }

        protected override void InitializeText()
        {
            toolStripDropDownButtonStartTime.Text = TextManager.Current[toolStripDropDownButtonStartTime.Name];
        }

        protected override void InitializeVisually()
        {
            // One model flag both disables the whole control, pickers included, and hides the
            // toolbar.
            Enabled = QuickAddStartDateTimeUserControlModel.ShowStartDropDown;
            toolStripStart.Visible = QuickAddStartDateTimeUserControlModel.ShowStartDropDown;
        }
        
        #endregion

        #region Utility Methods

        /// <summary>
        /// Example: model time 23:50 plus a 30-minute offset gives 00:20 the next day. Both pickers
        /// get that full value, so the date rolls over too.
        /// </summary>
        private void UpdateStartTime(TimeSpan timespan)
        {
            InitializeDateTimeNow();

            m_updatingDateTime = true;
            try
            {
                // The time picker is written before the date picker. With m_updatingDateTime
                // raised, both writes use the m_dateTime taken just above.
                dateTimePickerStartTime.Value = m_dateTime + timespan;
                dateTimePickerStartDate.Value = m_dateTime + timespan;
            }
            finally
            {
                m_updatingDateTime = false;
            }
            // Moves focus back to the toolbar after a preset is applied.
            toolStripStart.Focus();
        }

        private void InitializeDateTimeNow()
        {
            m_dateTime = QuickAddStartDateTimeUserControlModel.GetDateTime();
        }

        /// <summary>
        /// Uses the default TimeSpan format, e.g. "00:22:15", "-00:05:00", or "1.02:00:00" when a
        /// day is included.
        /// </summary>
        private string GetTimeString(TimeSpan timespan)
        {
            return timespan.ToString();
        }

        /// <summary>
        /// Joins the date picker's day with the time picker's hour and minute, dropping seconds.
        /// Example: chosen 14:30, m_dateTime 14:07:45 on the same day gives 00:22:15. Earlier
        /// choices give negative spans.
        /// </summary>
        private TimeSpan GetTimeSpan(DateTime date, DateTime time)
        {
            DateTime dateTime = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, 0);
            return dateTime.Subtract(m_dateTime);
        }

        #endregion [Utility Methods]

        #region Helper Properties

        /// <summary>
        /// Casts the base class's model with "as", so a model of another type yields null and the
        /// members using it throw.
        /// </summary>
        QuickAddStartDateTimeUserControlModel QuickAddStartDateTimeUserControlModel
        {
            get { return (UserControlModel as QuickAddStartDateTimeUserControlModel); }
        }

        private bool IsLoading
        {
            get;
            set;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// A user edit refreshes the reference time to now before the gap is measured. Code-driven
        /// changes keep the time already taken.
        /// </summary>
        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (!m_updatingDateTime)
            {
                InitializeDateTimeNow();
            }

            if (!IsLoading)
            {
                TimeSpan deltaTimeSpan = GetTimeSpan(dateTimePickerStartDate.Value, dateTimePickerStartTime.Value);
                // Shows the gap just right of the time picker, 8 pixels past its width, for 3000
                // milliseconds.
                toolTipStart.Show(GetTimeString(deltaTimeSpan), dateTimePickerStartTime, dateTimePickerStartTime.Width + 8, 0, 3000);
            }
        }
        #endregion


        #region Methods unique to Windows Form Designer
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container, which owns the tooltip, only on an explicit Dispose
            // call.
            if( disposing )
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
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickAddStartDateTimeUserControl));
            this.toolStripStart = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonStartTime = new System.Windows.Forms.ToolStripDropDownButton();
            this.dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.toolTipStart = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripStart.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripStart
            // 
            this.toolStripStart.AutoSize = false;
            this.toolStripStart.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripStart.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonStartTime});
            this.toolStripStart.Location = new System.Drawing.Point(0, 0);
            this.toolStripStart.Name = "toolStripStart";
            this.toolStripStart.Size = new System.Drawing.Size(63, 25);
            this.toolStripStart.TabIndex = 0;
            this.toolStripStart.Text = "toolStrip1";
            // 
            // toolStripDropDownButtonStartTime
            // 
            this.toolStripDropDownButtonStartTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonStartTime.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonStartTime.Image")));
            this.toolStripDropDownButtonStartTime.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonStartTime.Name = "toolStripDropDownButtonStartTime";
            this.toolStripDropDownButtonStartTime.Size = new System.Drawing.Size(44, 22);
            this.toolStripDropDownButtonStartTime.Text = "Start";
            // 
            // dateTimePickerStartDate
            // 
            this.dateTimePickerStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTimePickerStartDate.Checked = false;
            this.dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerStartDate.Location = new System.Drawing.Point(79, 3);
            this.dateTimePickerStartDate.Name = "dateTimePickerStartDate";
            this.dateTimePickerStartDate.Size = new System.Drawing.Size(83, 20);
            this.dateTimePickerStartDate.TabIndex = 1;
            // 
            // dateTimePickerStartTime
            // 
            this.dateTimePickerStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTimePickerStartTime.Checked = false;
            this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerStartTime.Location = new System.Drawing.Point(168, 3);
            this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
            this.dateTimePickerStartTime.ShowUpDown = true;
            this.dateTimePickerStartTime.Size = new System.Drawing.Size(83, 20);
            this.dateTimePickerStartTime.TabIndex = 2;
            // 
            // QuickAddStartDateTimeUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dateTimePickerStartTime);
            this.Controls.Add(this.dateTimePickerStartDate);
            this.Controls.Add(this.toolStripStart);
            this.Name = "QuickAddStartDateTimeUserControl";
            this.Size = new System.Drawing.Size(254, 25);
            this.toolStripStart.ResumeLayout(false);
            this.toolStripStart.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        
    }
}
