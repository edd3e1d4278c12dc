using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The date or time picker that a property grid drops down for a date field. Enter or leaving
	/// the picker closes the drop-down; Esc closes it too.
	/// </summary>
	public class PropertyGridDateTimePickerControl : UserControl
	{
		private readonly DateTimePicker m_dateTimePicker;

		public PropertyGridDateTimePickerControl()
		{
			m_dateTimePicker = new DateTimePicker();
			m_dateTimePicker.Dock = DockStyle.Fill;
			m_dateTimePicker.KeyDown += new KeyEventHandler(HandleKeyDown);
			Controls.Add(m_dateTimePicker);
			Height = m_dateTimePicker.PreferredHeight;
		}

		public DateTimePicker DateTimePicker
		{
			get { return m_dateTimePicker; }
		}

		public IWindowsFormsEditorService EditorService { get; set; }

		private void HandleKeyDown(object sender, KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) && EditorService != null)
			{
				EditorService.CloseDropDown();
			}
		}
	}

	/// <summary>
	/// The month calendar that a property grid drops down for a date field without a format.
	/// Picking a day closes the drop-down.
	/// </summary>
	public class PropertyGridMonthCalendarControl : UserControl
	{
		private readonly MonthCalendar m_monthCalendar;

		public PropertyGridMonthCalendarControl()
		{
			m_monthCalendar = new MonthCalendar();
			m_monthCalendar.Location = new System.Drawing.Point(0, 0);
			m_monthCalendar.DateSelected += new DateRangeEventHandler(HandleDateSelected);
			Controls.Add(m_monthCalendar);
			Size = m_monthCalendar.Size;
		}

		public MonthCalendar MonthCalendar
		{
			get { return m_monthCalendar; }
		}

		public IWindowsFormsEditorService EditorService { get; set; }

		private void HandleDateSelected(object sender, DateRangeEventArgs e)
		{
			if (EditorService != null)
			{
				EditorService.CloseDropDown();
			}
		}
	}
}
