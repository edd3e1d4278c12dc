using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;

using System.Windows.Forms.Design;



namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Drop-down editor for date and time fields. Fields with a DateTimeFormat get a picker, and
	/// all others get a one-day month calendar.
	/// </summary>
	public class ElementEditorModelDateTimeUIEditor : UITypeEditor
	{
		public ElementEditorModelDateTimeUIEditor()
		{
		}

		#region UITypeEditor Members

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
		{

			//whether we are dealing with monthcalendar or datetimepicker
			bool blnIsMonthView = false;
			
			IWindowsFormsEditorService editorService = 
				sp.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			//we wouldn't be here if there was no widget to draw/
			ElementEditorModelPropertyDescriptor ipdBase = 
				(ElementEditorModelPropertyDescriptor)context.PropertyDescriptor;

			IBindingFieldDefinition bfd = (IBindingFieldDefinition)ipdBase.FieldDefinition;

			PropertyGridDateTimePickerControl picker = null;
			PropertyGridMonthCalendarControl  monthPicker = null;

			//block used to determine what control needs to be created.
			if (bfd is IDateTimeFieldDefinition)
			{

				// Any other format leaves picker null. The later use of picker then throws, and
				// the catch handler throws again.
				switch (((IDateTimeFieldDefinition)bfd).Format)
				{
					case DateTimeFormat.Date:
						picker = new PropertyGridDateTimePickerControl();
						picker.DateTimePicker.Format = DateTimePickerFormat.Custom;
						picker.DateTimePicker.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
						break;
					case DateTimeFormat.Time://Lots of assumptions here.
						picker = new PropertyGridDateTimePickerControl();
						picker.DateTimePicker.Format = DateTimePickerFormat.Time;
						picker.DateTimePicker.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
						picker.DateTimePicker.ShowUpDown = true;
						break;
					case DateTimeFormat.Custom:
						picker = new PropertyGridDateTimePickerControl();
						picker.DateTimePicker.Format = DateTimePickerFormat.Custom;
						picker.DateTimePicker.CustomFormat = ((IDateTimeFieldDefinition)bfd).CustomFormat;
						break;
				}
			}
			else//if there is no format specified then default to always a
				//Monthview
			{
				monthPicker = new PropertyGridMonthCalendarControl();
				monthPicker.MonthCalendar.MaxSelectionCount = 1;//Allow only one
                //day to be selected
				blnIsMonthView = true;
			}
			//based on value sets the value of the calender of the
			//control to be displayed from the propertygrid

			DateTime date = DateTime.Now;
			if (blnIsMonthView)
			{
				try
				{
					// Month view expects the stored value to be a string in the current culture.
					// If parsing or the cast fails, today's date is used.
					DateTime dtParsed = DateTime.Parse((string)(ipdBase.GetValue(null)),
						System.Globalization.CultureInfo.CurrentCulture);
					// Dates at or before the calendar's MinDate, such as time-only values with an
					// early year, are replaced by the field's default.
					if(dtParsed > monthPicker.MonthCalendar.MinDate)
						monthPicker.MonthCalendar.SetDate(dtParsed);
					else
						monthPicker.MonthCalendar.SetDate((DateTime)bfd.DefaultValue);
				}
				catch
				{
					monthPicker.MonthCalendar.SetDate(DateTime.Now);
				}

				monthPicker.EditorService = editorService;
				editorService.DropDownControl(monthPicker);
				date = monthPicker.MonthCalendar.SelectionEnd;
			}
			else
			{
				try
				{
                    object tempValue = ipdBase.GetValue(null);
					DateTime dtParsed = DateTime.Now;
                    if( tempValue is string)
                        dtParsed = DateTime.Parse((string)ipdBase.GetValue(null), System.Globalization.CultureInfo.CurrentCulture);
                    else if( tempValue is DateTime)
                        dtParsed = (DateTime)tempValue;
                    else
                        throw new InvalidOperationException("The return value was not a string or a dateTime value.");

					//for times defined in the property grid the year is
					//always defaulted to 1753(CE) because they can only
					//be defined as times not dates, by setting the year
					//to minvalue, we have to also check if that is greater
					//than the default, actually uses year of 2000
					if(dtParsed > picker.DateTimePicker.MinDate)
						picker.DateTimePicker.Value = dtParsed;
					else
						if((DateTime)bfd.DefaultValue >=
							System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
							picker.DateTimePicker.Value = (DateTime)bfd.DefaultValue;
						else
							picker.DateTimePicker.Value = System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
				}
				catch
				{
					picker.DateTimePicker.Value = DateTime.Now;
				}

				picker.EditorService = editorService;
				editorService.DropDownControl(picker);
				date = picker.DateTimePicker.Value;

			}

			//finally set the value back in the grid.  This will fire
            //the validate value event for the Macro.
			ipdBase.SetValue(null, date);
			return date;
		}

		#endregion
	}
}
