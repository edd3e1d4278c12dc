/*
 * A Windows Forms user control that shows a week schedule as seven DailyTimeSlots rows, one per
 * day, beside a legend row, hour labels and a repeat check box. It draws tick marks above the
 * legend and turns each row's Run slots into one DayTime array, or back again. The constructor
 * lays out the designer controls, calls CreateDayRows, hooks the panel's paint and routes all
 * seven rows' ChildModeChange events into a single handler. That handler raises this control's own
 * ChildModeChange, so a listener needs one subscription for the whole week.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Bentley.EngineeringContent.Utility.UI
{
    public partial class WeeklyTimeSlots : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Handlers receive this weekly control as both sender and wts, plus the day row and slot
        /// whose mode changed.
        /// </summary>
        public delegate void ChildModeChangedHandler(object sender, WeeklyTimeSlots wts, DailyTimeSlots dts, TimeSlot ts);
        public event ChildModeChangedHandler ChildModeChange;

        private System.Windows.Forms.GroupBox ScheduleGroupBox;
        private System.Windows.Forms.Panel SchedulePanel;
        private System.Windows.Forms.Label Label_8PM;
        private System.Windows.Forms.Label Label_4PM;
        private System.Windows.Forms.Label Label_12PM;
        private System.Windows.Forms.Label Label_8AM;
        private System.Windows.Forms.Label Label_4AM;
        private System.Windows.Forms.Label Label_12AM;
        private System.Windows.Forms.CheckBox RepeatCheckBox;
        private System.Windows.Forms.GroupBox RunSleepGroupBox;
        private System.Windows.Forms.Label LegendSleepLabel;
        private TimeSlot timeSlot2;
        private System.Windows.Forms.Label LegendRunLabel;
        private TimeSlot timeSlot1;
        private DailyTimeSlots LegendTimeSlots;
        private DailyTimeSlots saturdayTimeSlots;
        private DailyTimeSlots mondayTimeSlots;
        private DailyTimeSlots sundayTimeSlots;
        private DailyTimeSlots fridayTimeSlots;
        private DailyTimeSlots tuesdayTimeSlots;
        private DailyTimeSlots thursdayTimeSlots;
        private DailyTimeSlots wednesdayTimeSlots;
        private System.ComponentModel.Container components;

        #region constructor
        public WeeklyTimeSlots()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // InitializeComponent never assigns the day row fields, yet the subscriptions below
            // use them, so CreateDayRows has to run first and this order must stay.
            CreateDayRows();
            SchedulePanel.Paint += new PaintEventHandler(SchedulePanelPaint);

            // Every day row shares one handler, which tells days apart only by the DailyTimeSlots
            // argument it passes on.
            sundayTimeSlots.ChildModeChange += new DailyTimeSlots.ChildModeChangedHandler(DailyTimeSlotModeChangedHandler);
            mondayTimeSlots.ChildModeChange += new DailyTimeSlots.ChildModeChangedHandler(DailyTimeSlotModeChangedHandler);
            tuesdayTimeSlots.ChildModeChange += new DailyTimeSlots.ChildModeChangedHandler(DailyTimeSlotModeChangedHandler);
            wednesdayTimeSlots.ChildModeChange += new DailyTimeSlots.ChildModeChangedHandler(DailyTimeSlotModeChangedHandler);
            thursdayTimeSlots.ChildModeChange += new DailyTimeSlots.ChildModeChangedHandler(DailyTimeSlotModeChangedHandler);
            fridayTimeSlots.ChildModeChange += new DailyTimeSlots.ChildModeChangedHandler(DailyTimeSlotModeChangedHandler);
            saturdayTimeSlots.ChildModeChange += new DailyTimeSlots.ChildModeChangedHandler(DailyTimeSlotModeChangedHandler);
		}
        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WeeklyTimeSlots));
            this.ScheduleGroupBox = new System.Windows.Forms.GroupBox();
            this.SchedulePanel = new System.Windows.Forms.Panel();
            this.Label_8PM = new System.Windows.Forms.Label();
            this.Label_4PM = new System.Windows.Forms.Label();
            this.Label_12PM = new System.Windows.Forms.Label();
            this.Label_8AM = new System.Windows.Forms.Label();
            this.Label_4AM = new System.Windows.Forms.Label();
            this.Label_12AM = new System.Windows.Forms.Label();
            this.RepeatCheckBox = new System.Windows.Forms.CheckBox();
            this.RunSleepGroupBox = new System.Windows.Forms.GroupBox();
            this.LegendSleepLabel = new System.Windows.Forms.Label();
            this.LegendRunLabel = new System.Windows.Forms.Label();
            this.ScheduleGroupBox.SuspendLayout();
            this.SchedulePanel.SuspendLayout();
            this.RunSleepGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScheduleGroupBox
            // 
            this.ScheduleGroupBox.AccessibleDescription = resources.GetString("ScheduleGroupBox.AccessibleDescription");
            this.ScheduleGroupBox.AccessibleName = resources.GetString("ScheduleGroupBox.AccessibleName");
            this.ScheduleGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ScheduleGroupBox.Anchor")));
            this.ScheduleGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ScheduleGroupBox.BackgroundImage")));
            this.ScheduleGroupBox.Controls.Add(this.SchedulePanel);
            this.ScheduleGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ScheduleGroupBox.Dock")));
            this.ScheduleGroupBox.Enabled = ((bool)(resources.GetObject("ScheduleGroupBox.Enabled")));
            this.ScheduleGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("ScheduleGroupBox.Font")));
            this.ScheduleGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ScheduleGroupBox.ImeMode")));
            this.ScheduleGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("ScheduleGroupBox.Location")));
            this.ScheduleGroupBox.Name = "ScheduleGroupBox";
            this.ScheduleGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ScheduleGroupBox.RightToLeft")));
            this.ScheduleGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("ScheduleGroupBox.Size")));
            this.ScheduleGroupBox.TabIndex = ((int)(resources.GetObject("ScheduleGroupBox.TabIndex")));
            this.ScheduleGroupBox.TabStop = false;
            this.ScheduleGroupBox.Text = resources.GetString("ScheduleGroupBox.Text");
            this.ScheduleGroupBox.Visible = ((bool)(resources.GetObject("ScheduleGroupBox.Visible")));
            // 
            // SchedulePanel
            // 
            this.SchedulePanel.AccessibleDescription = resources.GetString("SchedulePanel.AccessibleDescription");
            this.SchedulePanel.AccessibleName = resources.GetString("SchedulePanel.AccessibleName");
            this.SchedulePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SchedulePanel.Anchor")));
            this.SchedulePanel.AutoScroll = ((bool)(resources.GetObject("SchedulePanel.AutoScroll")));
            this.SchedulePanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("SchedulePanel.AutoScrollMargin")));
            this.SchedulePanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("SchedulePanel.AutoScrollMinSize")));
            this.SchedulePanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SchedulePanel.BackgroundImage")));
            this.SchedulePanel.Controls.Add(this.Label_8PM);
            this.SchedulePanel.Controls.Add(this.Label_4PM);
            this.SchedulePanel.Controls.Add(this.Label_12PM);
            this.SchedulePanel.Controls.Add(this.Label_8AM);
            this.SchedulePanel.Controls.Add(this.Label_4AM);
            this.SchedulePanel.Controls.Add(this.Label_12AM);
            this.SchedulePanel.Controls.Add(this.RepeatCheckBox);
            this.SchedulePanel.Controls.Add(this.RunSleepGroupBox);
            this.SchedulePanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SchedulePanel.Dock")));
            this.SchedulePanel.Enabled = ((bool)(resources.GetObject("SchedulePanel.Enabled")));
            this.SchedulePanel.Font = ((System.Drawing.Font)(resources.GetObject("SchedulePanel.Font")));
            this.SchedulePanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SchedulePanel.ImeMode")));
            this.SchedulePanel.Location = ((System.Drawing.Point)(resources.GetObject("SchedulePanel.Location")));
            this.SchedulePanel.Name = "SchedulePanel";
            this.SchedulePanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SchedulePanel.RightToLeft")));
            this.SchedulePanel.Size = ((System.Drawing.Size)(resources.GetObject("SchedulePanel.Size")));
            this.SchedulePanel.TabIndex = ((int)(resources.GetObject("SchedulePanel.TabIndex")));
            this.SchedulePanel.Text = resources.GetString("SchedulePanel.Text");
            this.SchedulePanel.Visible = ((bool)(resources.GetObject("SchedulePanel.Visible")));
            // 
            // Label_8PM
            // 
            this.Label_8PM.AccessibleDescription = resources.GetString("Label_8PM.AccessibleDescription");
            this.Label_8PM.AccessibleName = resources.GetString("Label_8PM.AccessibleName");
            this.Label_8PM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Label_8PM.Anchor")));
            this.Label_8PM.AutoSize = ((bool)(resources.GetObject("Label_8PM.AutoSize")));
            this.Label_8PM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Label_8PM.Dock")));
            this.Label_8PM.Enabled = ((bool)(resources.GetObject("Label_8PM.Enabled")));
            this.Label_8PM.Font = ((System.Drawing.Font)(resources.GetObject("Label_8PM.Font")));
            this.Label_8PM.Image = ((System.Drawing.Image)(resources.GetObject("Label_8PM.Image")));
            this.Label_8PM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_8PM.ImageAlign")));
            this.Label_8PM.ImageIndex = ((int)(resources.GetObject("Label_8PM.ImageIndex")));
            this.Label_8PM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Label_8PM.ImeMode")));
            this.Label_8PM.Location = ((System.Drawing.Point)(resources.GetObject("Label_8PM.Location")));
            this.Label_8PM.Name = "Label_8PM";
            this.Label_8PM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Label_8PM.RightToLeft")));
            this.Label_8PM.Size = ((System.Drawing.Size)(resources.GetObject("Label_8PM.Size")));
            this.Label_8PM.TabIndex = ((int)(resources.GetObject("Label_8PM.TabIndex")));
            this.Label_8PM.Text = resources.GetString("Label_8PM.Text");
            this.Label_8PM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_8PM.TextAlign")));
            this.Label_8PM.Visible = ((bool)(resources.GetObject("Label_8PM.Visible")));
            // 
            // Label_4PM
            // 
            this.Label_4PM.AccessibleDescription = resources.GetString("Label_4PM.AccessibleDescription");
            this.Label_4PM.AccessibleName = resources.GetString("Label_4PM.AccessibleName");
            this.Label_4PM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Label_4PM.Anchor")));
            this.Label_4PM.AutoSize = ((bool)(resources.GetObject("Label_4PM.AutoSize")));
            this.Label_4PM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Label_4PM.Dock")));
            this.Label_4PM.Enabled = ((bool)(resources.GetObject("Label_4PM.Enabled")));
            this.Label_4PM.Font = ((System.Drawing.Font)(resources.GetObject("Label_4PM.Font")));
            this.Label_4PM.Image = ((System.Drawing.Image)(resources.GetObject("Label_4PM.Image")));
            this.Label_4PM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_4PM.ImageAlign")));
            this.Label_4PM.ImageIndex = ((int)(resources.GetObject("Label_4PM.ImageIndex")));
            this.Label_4PM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Label_4PM.ImeMode")));
            this.Label_4PM.Location = ((System.Drawing.Point)(resources.GetObject("Label_4PM.Location")));
            this.Label_4PM.Name = "Label_4PM";
            this.Label_4PM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Label_4PM.RightToLeft")));
            this.Label_4PM.Size = ((System.Drawing.Size)(resources.GetObject("Label_4PM.Size")));
            this.Label_4PM.TabIndex = ((int)(resources.GetObject("Label_4PM.TabIndex")));
            this.Label_4PM.Text = resources.GetString("Label_4PM.Text");
            this.Label_4PM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_4PM.TextAlign")));
            this.Label_4PM.Visible = ((bool)(resources.GetObject("Label_4PM.Visible")));
            // 
            // Label_12PM
            // 
            this.Label_12PM.AccessibleDescription = resources.GetString("Label_12PM.AccessibleDescription");
            this.Label_12PM.AccessibleName = resources.GetString("Label_12PM.AccessibleName");
            this.Label_12PM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Label_12PM.Anchor")));
            this.Label_12PM.AutoSize = ((bool)(resources.GetObject("Label_12PM.AutoSize")));
            this.Label_12PM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Label_12PM.Dock")));
            this.Label_12PM.Enabled = ((bool)(resources.GetObject("Label_12PM.Enabled")));
            this.Label_12PM.Font = ((System.Drawing.Font)(resources.GetObject("Label_12PM.Font")));
            this.Label_12PM.Image = ((System.Drawing.Image)(resources.GetObject("Label_12PM.Image")));
            this.Label_12PM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_12PM.ImageAlign")));
            this.Label_12PM.ImageIndex = ((int)(resources.GetObject("Label_12PM.ImageIndex")));
            this.Label_12PM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Label_12PM.ImeMode")));
            this.Label_12PM.Location = ((System.Drawing.Point)(resources.GetObject("Label_12PM.Location")));
            this.Label_12PM.Name = "Label_12PM";
            this.Label_12PM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Label_12PM.RightToLeft")));
            this.Label_12PM.Size = ((System.Drawing.Size)(resources.GetObject("Label_12PM.Size")));
            this.Label_12PM.TabIndex = ((int)(resources.GetObject("Label_12PM.TabIndex")));
            this.Label_12PM.Text = resources.GetString("Label_12PM.Text");
            this.Label_12PM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_12PM.TextAlign")));
            this.Label_12PM.Visible = ((bool)(resources.GetObject("Label_12PM.Visible")));
            // 
            // Label_8AM
            // 
            this.Label_8AM.AccessibleDescription = resources.GetString("Label_8AM.AccessibleDescription");
            this.Label_8AM.AccessibleName = resources.GetString("Label_8AM.AccessibleName");
            this.Label_8AM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Label_8AM.Anchor")));
            this.Label_8AM.AutoSize = ((bool)(resources.GetObject("Label_8AM.AutoSize")));
            this.Label_8AM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Label_8AM.Dock")));
            this.Label_8AM.Enabled = ((bool)(resources.GetObject("Label_8AM.Enabled")));
            this.Label_8AM.Font = ((System.Drawing.Font)(resources.GetObject("Label_8AM.Font")));
            this.Label_8AM.Image = ((System.Drawing.Image)(resources.GetObject("Label_8AM.Image")));
            this.Label_8AM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_8AM.ImageAlign")));
            this.Label_8AM.ImageIndex = ((int)(resources.GetObject("Label_8AM.ImageIndex")));
            this.Label_8AM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Label_8AM.ImeMode")));
            this.Label_8AM.Location = ((System.Drawing.Point)(resources.GetObject("Label_8AM.Location")));
            this.Label_8AM.Name = "Label_8AM";
            this.Label_8AM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Label_8AM.RightToLeft")));
            this.Label_8AM.Size = ((System.Drawing.Size)(resources.GetObject("Label_8AM.Size")));
            this.Label_8AM.TabIndex = ((int)(resources.GetObject("Label_8AM.TabIndex")));
            this.Label_8AM.Text = resources.GetString("Label_8AM.Text");
            this.Label_8AM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_8AM.TextAlign")));
            this.Label_8AM.Visible = ((bool)(resources.GetObject("Label_8AM.Visible")));
            // 
            // Label_4AM
            // 
            this.Label_4AM.AccessibleDescription = resources.GetString("Label_4AM.AccessibleDescription");
            this.Label_4AM.AccessibleName = resources.GetString("Label_4AM.AccessibleName");
            this.Label_4AM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Label_4AM.Anchor")));
            this.Label_4AM.AutoSize = ((bool)(resources.GetObject("Label_4AM.AutoSize")));
            this.Label_4AM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Label_4AM.Dock")));
            this.Label_4AM.Enabled = ((bool)(resources.GetObject("Label_4AM.Enabled")));
            this.Label_4AM.Font = ((System.Drawing.Font)(resources.GetObject("Label_4AM.Font")));
            this.Label_4AM.Image = ((System.Drawing.Image)(resources.GetObject("Label_4AM.Image")));
            this.Label_4AM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_4AM.ImageAlign")));
            this.Label_4AM.ImageIndex = ((int)(resources.GetObject("Label_4AM.ImageIndex")));
            this.Label_4AM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Label_4AM.ImeMode")));
            this.Label_4AM.Location = ((System.Drawing.Point)(resources.GetObject("Label_4AM.Location")));
            this.Label_4AM.Name = "Label_4AM";
            this.Label_4AM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Label_4AM.RightToLeft")));
            this.Label_4AM.Size = ((System.Drawing.Size)(resources.GetObject("Label_4AM.Size")));
            this.Label_4AM.TabIndex = ((int)(resources.GetObject("Label_4AM.TabIndex")));
            this.Label_4AM.Text = resources.GetString("Label_4AM.Text");
            this.Label_4AM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_4AM.TextAlign")));
            this.Label_4AM.Visible = ((bool)(resources.GetObject("Label_4AM.Visible")));
            // 
            // Label_12AM
            // 
            this.Label_12AM.AccessibleDescription = resources.GetString("Label_12AM.AccessibleDescription");
            this.Label_12AM.AccessibleName = resources.GetString("Label_12AM.AccessibleName");
            this.Label_12AM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Label_12AM.Anchor")));
            this.Label_12AM.AutoSize = ((bool)(resources.GetObject("Label_12AM.AutoSize")));
            this.Label_12AM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Label_12AM.Dock")));
            this.Label_12AM.Enabled = ((bool)(resources.GetObject("Label_12AM.Enabled")));
            this.Label_12AM.Font = ((System.Drawing.Font)(resources.GetObject("Label_12AM.Font")));
            this.Label_12AM.Image = ((System.Drawing.Image)(resources.GetObject("Label_12AM.Image")));
            this.Label_12AM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_12AM.ImageAlign")));
            this.Label_12AM.ImageIndex = ((int)(resources.GetObject("Label_12AM.ImageIndex")));
            this.Label_12AM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Label_12AM.ImeMode")));
            this.Label_12AM.Location = ((System.Drawing.Point)(resources.GetObject("Label_12AM.Location")));
            this.Label_12AM.Name = "Label_12AM";
            this.Label_12AM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Label_12AM.RightToLeft")));
            this.Label_12AM.Size = ((System.Drawing.Size)(resources.GetObject("Label_12AM.Size")));
            this.Label_12AM.TabIndex = ((int)(resources.GetObject("Label_12AM.TabIndex")));
            this.Label_12AM.Text = resources.GetString("Label_12AM.Text");
            this.Label_12AM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("Label_12AM.TextAlign")));
            this.Label_12AM.Visible = ((bool)(resources.GetObject("Label_12AM.Visible")));
            // 
            // RepeatCheckBox
            // 
            this.RepeatCheckBox.AccessibleDescription = resources.GetString("RepeatCheckBox.AccessibleDescription");
            this.RepeatCheckBox.AccessibleName = resources.GetString("RepeatCheckBox.AccessibleName");
            this.RepeatCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("RepeatCheckBox.Anchor")));
            this.RepeatCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("RepeatCheckBox.Appearance")));
            this.RepeatCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("RepeatCheckBox.BackgroundImage")));
            this.RepeatCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("RepeatCheckBox.CheckAlign")));
            this.RepeatCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("RepeatCheckBox.Dock")));
            this.RepeatCheckBox.Enabled = ((bool)(resources.GetObject("RepeatCheckBox.Enabled")));
            this.RepeatCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("RepeatCheckBox.FlatStyle")));
            this.RepeatCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("RepeatCheckBox.Font")));
            this.RepeatCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("RepeatCheckBox.Image")));
            this.RepeatCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("RepeatCheckBox.ImageAlign")));
            this.RepeatCheckBox.ImageIndex = ((int)(resources.GetObject("RepeatCheckBox.ImageIndex")));
            this.RepeatCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("RepeatCheckBox.ImeMode")));
            this.RepeatCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("RepeatCheckBox.Location")));
            this.RepeatCheckBox.Name = "RepeatCheckBox";
            this.RepeatCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("RepeatCheckBox.RightToLeft")));
            this.RepeatCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("RepeatCheckBox.Size")));
            this.RepeatCheckBox.TabIndex = ((int)(resources.GetObject("RepeatCheckBox.TabIndex")));
            this.RepeatCheckBox.Text = resources.GetString("RepeatCheckBox.Text");
            this.RepeatCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("RepeatCheckBox.TextAlign")));
            this.RepeatCheckBox.Visible = ((bool)(resources.GetObject("RepeatCheckBox.Visible")));
            // 
            // RunSleepGroupBox
            // 
            this.RunSleepGroupBox.AccessibleDescription = resources.GetString("RunSleepGroupBox.AccessibleDescription");
            this.RunSleepGroupBox.AccessibleName = resources.GetString("RunSleepGroupBox.AccessibleName");
            this.RunSleepGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("RunSleepGroupBox.Anchor")));
            this.RunSleepGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("RunSleepGroupBox.BackgroundImage")));
            this.RunSleepGroupBox.Controls.Add(this.LegendSleepLabel);
            this.RunSleepGroupBox.Controls.Add(this.LegendRunLabel);
            this.RunSleepGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("RunSleepGroupBox.Dock")));
            this.RunSleepGroupBox.Enabled = ((bool)(resources.GetObject("RunSleepGroupBox.Enabled")));
            this.RunSleepGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("RunSleepGroupBox.Font")));
            this.RunSleepGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("RunSleepGroupBox.ImeMode")));
            this.RunSleepGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("RunSleepGroupBox.Location")));
            this.RunSleepGroupBox.Name = "RunSleepGroupBox";
            this.RunSleepGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("RunSleepGroupBox.RightToLeft")));
            this.RunSleepGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("RunSleepGroupBox.Size")));
            this.RunSleepGroupBox.TabIndex = ((int)(resources.GetObject("RunSleepGroupBox.TabIndex")));
            this.RunSleepGroupBox.TabStop = false;
            this.RunSleepGroupBox.Text = resources.GetString("RunSleepGroupBox.Text");
            this.RunSleepGroupBox.Visible = ((bool)(resources.GetObject("RunSleepGroupBox.Visible")));
            // 
            // LegendSleepLabel
            // 
            this.LegendSleepLabel.AccessibleDescription = resources.GetString("LegendSleepLabel.AccessibleDescription");
            this.LegendSleepLabel.AccessibleName = resources.GetString("LegendSleepLabel.AccessibleName");
            this.LegendSleepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("LegendSleepLabel.Anchor")));
            this.LegendSleepLabel.AutoSize = ((bool)(resources.GetObject("LegendSleepLabel.AutoSize")));
            this.LegendSleepLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("LegendSleepLabel.Dock")));
            this.LegendSleepLabel.Enabled = ((bool)(resources.GetObject("LegendSleepLabel.Enabled")));
            this.LegendSleepLabel.Font = ((System.Drawing.Font)(resources.GetObject("LegendSleepLabel.Font")));
            this.LegendSleepLabel.Image = ((System.Drawing.Image)(resources.GetObject("LegendSleepLabel.Image")));
            this.LegendSleepLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LegendSleepLabel.ImageAlign")));
            this.LegendSleepLabel.ImageIndex = ((int)(resources.GetObject("LegendSleepLabel.ImageIndex")));
            this.LegendSleepLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("LegendSleepLabel.ImeMode")));
            this.LegendSleepLabel.Location = ((System.Drawing.Point)(resources.GetObject("LegendSleepLabel.Location")));
            this.LegendSleepLabel.Name = "LegendSleepLabel";
            this.LegendSleepLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("LegendSleepLabel.RightToLeft")));
            this.LegendSleepLabel.Size = ((System.Drawing.Size)(resources.GetObject("LegendSleepLabel.Size")));
            this.LegendSleepLabel.TabIndex = ((int)(resources.GetObject("LegendSleepLabel.TabIndex")));
            this.LegendSleepLabel.Text = resources.GetString("LegendSleepLabel.Text");
            this.LegendSleepLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LegendSleepLabel.TextAlign")));
            this.LegendSleepLabel.Visible = ((bool)(resources.GetObject("LegendSleepLabel.Visible")));
            // 
            // LegendRunLabel
            // 
            this.LegendRunLabel.AccessibleDescription = resources.GetString("LegendRunLabel.AccessibleDescription");
            this.LegendRunLabel.AccessibleName = resources.GetString("LegendRunLabel.AccessibleName");
            this.LegendRunLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("LegendRunLabel.Anchor")));
            this.LegendRunLabel.AutoSize = ((bool)(resources.GetObject("LegendRunLabel.AutoSize")));
            this.LegendRunLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("LegendRunLabel.Dock")));
            this.LegendRunLabel.Enabled = ((bool)(resources.GetObject("LegendRunLabel.Enabled")));
            this.LegendRunLabel.Font = ((System.Drawing.Font)(resources.GetObject("LegendRunLabel.Font")));
            this.LegendRunLabel.Image = ((System.Drawing.Image)(resources.GetObject("LegendRunLabel.Image")));
            this.LegendRunLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LegendRunLabel.ImageAlign")));
            this.LegendRunLabel.ImageIndex = ((int)(resources.GetObject("LegendRunLabel.ImageIndex")));
            this.LegendRunLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("LegendRunLabel.ImeMode")));
            this.LegendRunLabel.Location = ((System.Drawing.Point)(resources.GetObject("LegendRunLabel.Location")));
            this.LegendRunLabel.Name = "LegendRunLabel";
            this.LegendRunLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("LegendRunLabel.RightToLeft")));
            this.LegendRunLabel.Size = ((System.Drawing.Size)(resources.GetObject("LegendRunLabel.Size")));
            this.LegendRunLabel.TabIndex = ((int)(resources.GetObject("LegendRunLabel.TabIndex")));
            this.LegendRunLabel.Text = resources.GetString("LegendRunLabel.Text");
            this.LegendRunLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LegendRunLabel.TextAlign")));
            this.LegendRunLabel.Visible = ((bool)(resources.GetObject("LegendRunLabel.Visible")));
            // 
            // WeeklyTimeSlots
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.ScheduleGroupBox);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "WeeklyTimeSlots";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ScheduleGroupBox.ResumeLayout(false);
            this.SchedulePanel.ResumeLayout(false);
            this.RunSleepGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region private functions
        /// <summary>
        /// Draws six upward ticks, each 5 pixels tall, ending on the legend row's top edge. The
        /// first tick sits just past the day-name column, DAY_FIELD_WIDTH from the legend's left.
        /// Each following tick is 4 * (TimeSlot.WIDTH - 1) pixels further right. For example, a
        /// WIDTH of 10 gives a step of 36, so ticks fall at offsets 0, 36, 72, 108, 144 and 180.
        /// </summary>
        private void SchedulePanelPaint(object sender, System.Windows.Forms.PaintEventArgs paintEvnt)
        {
            int x, y;
            Graphics graph;
            Pen pen;
            int i;

            Point loc = LegendTimeSlots.Location;

            x = loc.X + DailyTimeSlots.DAY_FIELD_WIDTH;
            y = LegendTimeSlots.Location.Y;
            graph = paintEvnt.Graphics;
            pen = new Pen(System.Drawing.Color.Black);
            for (i = 0; i < 6; i++)
            {
                // GDI+ y grows downward, so y - 5 draws the tick above the legend row rather than
                // into it.
                graph.DrawLine(pen, x, y, x, y - 5);
                x += 4 * (TimeSlot.WIDTH - 1);
            }
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets or Sets the day/time slots that have Run mode in the schedule view.
        /// Null is returned in the getter if there are no Run slots.
        /// The setter always clears the existing Run slots first; setting null or an
        /// empty array leaves no Run slots.
        /// </summary>
        public DayTime[] RunTimes
        {
            get
            {
                // Run slots are counted first so the array can be sized exactly before any row
                // writes into it.
                int capacity = sundayTimeSlots.CountSlots(TimeSlot.Mode.Run);
                capacity += mondayTimeSlots.CountSlots(TimeSlot.Mode.Run);
                capacity += tuesdayTimeSlots.CountSlots(TimeSlot.Mode.Run);
                capacity += wednesdayTimeSlots.CountSlots(TimeSlot.Mode.Run);
                capacity += thursdayTimeSlots.CountSlots(TimeSlot.Mode.Run);
                capacity += fridayTimeSlots.CountSlots(TimeSlot.Mode.Run);
                capacity += saturdayTimeSlots.CountSlots(TimeSlot.Mode.Run);

                // A week with no Run slots returns null, not an empty array, so callers must check
                // for null.
                if (capacity == 0)
                    return null;

                DayTime[] runTimes = new DayTime[capacity];
                int offset = 0;

                // Each FillRunSlots call writes from offset and returns how many entries it wrote,
                // which moves the next day's start point. For example, 2 Sunday slots and 3 Monday
                // slots put Monday at index 2 and Tuesday at index 5. Entries therefore come out
                // Sunday first. Saturday's return value is not needed because nothing follows it.
                offset += sundayTimeSlots.FillRunSlots(runTimes, offset, DayOfWeek.Sunday);
                offset += mondayTimeSlots.FillRunSlots(runTimes, offset, DayOfWeek.Monday);
                offset += tuesdayTimeSlots.FillRunSlots(runTimes, offset, DayOfWeek.Tuesday);
                offset += wednesdayTimeSlots.FillRunSlots(runTimes, offset, DayOfWeek.Wednesday);
                offset += thursdayTimeSlots.FillRunSlots(runTimes, offset, DayOfWeek.Thursday);
                offset += fridayTimeSlots.FillRunSlots(runTimes, offset, DayOfWeek.Friday);
                saturdayTimeSlots.FillRunSlots(runTimes, offset, DayOfWeek.Saturday);

                return runTimes;

            }
            set
            {
                // Existing Run slots are cleared first, so the setter replaces the schedule
                // instead of merging into it.
                ClearRunSlots();

                if (value == null)
                    return;

                // A DayTime whose Day matches none of the seven cases is skipped without error.
                foreach (DayTime curTime in value)
                   switch(curTime.Day)
                   {
                       case DayOfWeek.Sunday:
                            sundayTimeSlots.SetTimeSlot(TimeSlot.Mode.Run, curTime.Time);
                            break;
                       case DayOfWeek.Monday:
                            mondayTimeSlots.SetTimeSlot(TimeSlot.Mode.Run, curTime.Time);
                            break;
                       case DayOfWeek.Tuesday:
                            tuesdayTimeSlots.SetTimeSlot(TimeSlot.Mode.Run, curTime.Time);
                            break;
                       case DayOfWeek.Wednesday:
                            wednesdayTimeSlots.SetTimeSlot(TimeSlot.Mode.Run, curTime.Time);
                            break;
                       case DayOfWeek.Thursday:
                            thursdayTimeSlots.SetTimeSlot(TimeSlot.Mode.Run, curTime.Time);
                            break;
                       case DayOfWeek.Friday:
                            fridayTimeSlots.SetTimeSlot(TimeSlot.Mode.Run, curTime.Time);
                            break;
                       case DayOfWeek.Saturday:
                            saturdayTimeSlots.SetTimeSlot(TimeSlot.Mode.Run, curTime.Time);
                            break;
                   }

                // The view is repainted once, after every slot has been set.
                Refresh();
            }
        }

        /// <summary>
        /// Clears all seven rows but does not repaint; the RunTimes setter refreshes after calling
        /// it.
        /// </summary>
        public void ClearRunSlots()
        {
            sundayTimeSlots.ClearRunSlots();
            mondayTimeSlots.ClearRunSlots();
            tuesdayTimeSlots.ClearRunSlots();
            wednesdayTimeSlots.ClearRunSlots();
            thursdayTimeSlots.ClearRunSlots();
            fridayTimeSlots.ClearRunSlots();
            saturdayTimeSlots.ClearRunSlots();
        }

        public bool IsRepeating
        {
            get
            {
                // Reads and writes the check box directly, with no separate stored state.
                return RepeatCheckBox.Checked;
            }
            set
            {
                RepeatCheckBox.Checked = value;
            }
        }
        #endregion

        #region event handlers
        private void DailyTimeSlotModeChangedHandler(object sender, DailyTimeSlots dts, TimeSlot ts)
        {
            // The original sender is dropped and replaced by this control, so listeners only see
            // the weekly control as the source.
            OnChildModeChange(this, dts, ts);
        }
        #endregion

        #region protected functions
        /// <summary>
        /// Derived classes that override this must call the base method, or the event is never
        /// raised.
        /// </summary>
        protected virtual void OnChildModeChange(WeeklyTimeSlots wts, DailyTimeSlots dts, TimeSlot ts)
        {
            if (ChildModeChange != null)
                ChildModeChange(wts, wts, dts, ts);
        }
        #endregion
	}
}
