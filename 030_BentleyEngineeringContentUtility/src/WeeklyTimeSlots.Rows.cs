using System.Drawing;

namespace Bentley.EngineeringContent.Utility.UI
{
    public partial class WeeklyTimeSlots
    {
        /// <summary>
        /// Makes the schedule's rows, which the designer code does not: a legend row of gray slots
        /// under the hour labels, the seven day rows from Sunday to Saturday below it, and the run
        /// and sleep samples beside their legend labels.
        /// </summary>
        private void CreateDayRows()
        {
            SchedulePanel.SuspendLayout();
            LegendTimeSlots = AddRow(string.Empty, 0);
            LegendTimeSlots.TimeSlotsEnabled = false;
            sundayTimeSlots = AddRow("Sunday", 1);
            mondayTimeSlots = AddRow("Monday", 2);
            tuesdayTimeSlots = AddRow("Tuesday", 3);
            wednesdayTimeSlots = AddRow("Wednesday", 4);
            thursdayTimeSlots = AddRow("Thursday", 5);
            fridayTimeSlots = AddRow("Friday", 6);
            saturdayTimeSlots = AddRow("Saturday", 7);

            timeSlot1 = new TimeSlot { Location = new Point(12, 22), CurrentMode = TimeSlot.Mode.Run, ModeChangeEnabled = false };
            timeSlot2 = new TimeSlot { Location = new Point(102, 22), CurrentMode = TimeSlot.Mode.Sleep, ModeChangeEnabled = false };
            RunSleepGroupBox.Controls.Add(timeSlot1);
            RunSleepGroupBox.Controls.Add(timeSlot2);
            SchedulePanel.ResumeLayout(false);
        }

        private DailyTimeSlots AddRow(string dayName, int row)
        {
            DailyTimeSlots dailyTimeSlots = new DailyTimeSlots();
            dailyTimeSlots.DayNameLabel = dayName;
            dailyTimeSlots.Location = new Point(8, 24 + row * (TimeSlot.HEIGHT + 3));
            dailyTimeSlots.TabIndex = row;
            SchedulePanel.Controls.Add(dailyTimeSlots);
            return dailyTimeSlots;
        }
    }
}
