namespace Syrofen.Support.Units
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Shows a date and time value, stored as an OLE Automation date (a double), as date/time
	/// text, and reads such text back. Its name is that of the date/time stamp formatter.
	/// </summary>
	public class DateTimeNumericFormatter : NumericFormatter
	{
		public DateTimeNumericFormatter()
			: base(0, "DateTimeStamp", Unit.None, "g", 0)
		{
		}

		public override int DateTimeFormatForBinding
		{
			get { return m_dateTimeFormatForBinding; }
			set { m_dateTimeFormatForBinding = value; }
		}

		public override string StringFromDoubleUnit(double adouble, Unit aunit)
		{
			return DateTime.FromOADate(adouble).ToString(CultureInfo.CurrentCulture);
		}

		public override double DoubleUnitFromString(Unit aunit, string astring)
		{
			return DateTime.Parse(astring, CultureInfo.CurrentCulture).ToOADate();
		}

		private int m_dateTimeFormatForBinding;
	}
}
