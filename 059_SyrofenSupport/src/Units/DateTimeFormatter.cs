/*
 * Converts values held in a time unit to and from text in one of three ways: as a plain number, as
 * an elapsed span of days, hours, minutes and seconds, or as a calendar date and time measured as
 * an offset from a base moment. StringFromDoubleUnit and DoubleUnitFromString use the date/time
 * paths only while FormatCode is "d", and otherwise defer to NumericFormatter. SetDateTimeFormat
 * is where the elapsed flag, the include-date and include-time flags, the standard format string
 * and the format code are set together, and both the FormatCode setter and the DateTimeFormat
 * property route through it. The base moment comes from a delegate when one is given, or else from
 * a time captured when the object is created. The elapsed separator and patterns are looked up in
 * TextManager on first use and cached.
 */
using System;
using Syrofen.Support.Support;
using System.Globalization;

namespace Syrofen.Support.Units
{
   public class DateTimeFormatter : NumericFormatter
   {
      /// <summary>
      /// Supplies the base moment for date/time conversions. When null, m_fixedDateTimeBaseLocal is
      /// used instead.
      /// </summary>
      private BaseDateTimeDelegate m_baseDateTimeLocalDelegate;

      /// <summary>
      /// Set to the local clock when the instance is created, and replaced only by InitializeFrom.
      /// </summary>
      DateTime m_fixedDateTimeBaseLocal = DateTime.Now;

      /// <summary>
      /// Stays "T" until SetDateTimeFormat or SetDateTimeFormatString changes it, so a formatter
      /// constructed directly with code "d" shows long time.
      /// </summary>
      private string m_DateTimeFormatString = "T";
      /// <summary>
      /// The last code other than "d". It is restored when ElapsedTimeShort is chosen, so the value
      /// goes back to plain numeric display.
      /// </summary>
      private string m_PreviousNumericFormatCode;

      private bool m_IsUsingElapsedLongFormat;
      private bool m_DateTimeFormatIncludesTime = true;
      private bool m_DateTimeFormatIncludesDate;
      /// <summary>
      /// These three caches are null until first read. After that they keep their text for the life
      /// of the instance.
      /// </summary>
      private string m_ElapsedLongFormatStringWithDays;
      private string m_ElapsedLongFormatStringWithoutDays;
      private string m_ElapsedLongSeperator;

      DateTimeFormats m_DateTimeFormat;

      private const string DEFAULT_NUMERIC_FORMAT_CODE = "f";
      private const string DATE_TIME_FORMAT_CODE = "d";
      private const DateTimeFormats DEFAULT_DATETIME_FORMAT = DateTimeFormats.ShortDateAndShortTime;

      public DateTimeFormatter()
      {
      }

      public DateTimeFormatter
      (
         int aintId, string asName, Unit aunit, string asFormatCode,
         int aintDecimalDigits, BaseDateTimeDelegate baseDateTimeDelegate
      ) : this(aintId, asName, aunit, asFormatCode, aintDecimalDigits, null, null, baseDateTimeDelegate)
      {
      }


      public DateTimeFormatter
      (
        int aintId, string asName,
        string asFormatCode, int aintDecimalDigits,
        Unit aunitDisplayDefaultSi, Unit aunitDisplayDefaultUs,
        BaseDateTimeDelegate baseDateTimeDelegate
      )
        : this(aintId, asName, aunitDisplayDefaultUs, asFormatCode, aintDecimalDigits,
               aunitDisplayDefaultSi, aunitDisplayDefaultUs,baseDateTimeDelegate)
      {
      }

      
      /// <summary>
      /// When the given code is already "d", "f" is recorded as the numeric code so that
      /// ElapsedTimeShort still has a numeric code to return to. SetDateTimeFormat is not called
      /// here, so the flags keep their field defaults: time included, date excluded, not elapsed.
      /// </summary>
      public DateTimeFormatter
      (
         int aintId, string asName, Unit aunit, string asFormatCode,
         int aintDecimalDigits,Unit aunitDisplayDefaultSi, Unit aunitDisplayDefaultUs,
         BaseDateTimeDelegate baseDateTimeDelegate
      ) : base(aintId, asName, aunit, asFormatCode, aintDecimalDigits,
                aunitDisplayDefaultSi, aunitDisplayDefaultUs,true, string.Empty)
      {
         m_baseDateTimeLocalDelegate = baseDateTimeDelegate;

         if (asFormatCode != DATE_TIME_FORMAT_CODE)
         {
            m_PreviousNumericFormatCode = asFormatCode;
         }
         else
         {
            m_PreviousNumericFormatCode = DEFAULT_NUMERIC_FORMAT_CODE;
         }

      }

      /// <summary>
      /// Exchanges the String representation of the specified double in
      /// specified Unit for a double in the Unit of this NumericFormatter
      /// </summary>
      public override double DoubleUnitFromString(Unit aunit, string astring)
      {
         if (FormatCode == DATE_TIME_FORMAT_CODE)
         {
            if (m_IsUsingElapsedLongFormat)
            {
               double days = 0;
               double hours = 0;
               double minutes = 0;
               double seconds = 0;

               // Each character of the separator splits the text. Fields are counted from the
               // right, so "1:02:03" with ":" gives 1 h 2 min 3 s. With four or more fields, days
               // come from the first field. double.Parse throws on an empty or non-numeric field,
               // including empty input. A leading minus sign, as written for a negative value,
               // applies to the whole amount.
               bool negative = astring.TrimStart().StartsWith("-");
               if (negative) { astring = astring.TrimStart().Substring(1); }
               string[] dtArray = astring.Split(ElapsedLongSeperator.ToCharArray());
               if (dtArray.Length > 3) { days = double.Parse(dtArray[0]); }
               if (dtArray.Length > 2) { hours = double.Parse(dtArray[dtArray.Length - 3]); }
               if (dtArray.Length > 1) { minutes = double.Parse(dtArray[dtArray.Length - 2]); }
               if (dtArray.Length != 0) { seconds = double.Parse(dtArray[dtArray.Length - 1]); }

               double result = aunit.ConvertFrom(days, Unit.Days) +
                               aunit.ConvertFrom(hours, Unit.Hours) +
                               aunit.ConvertFrom(minutes, Unit.Minutes) +
                               aunit.ConvertFrom(seconds, Unit.Seconds);

               return negative ? -result : result;
            }
            else
            {
               // ParseExact requires the text to match the standard pattern exactly and throws a
               // FormatException otherwise.
               DateTime dateTimeValue;

               if (DateTimeFormatString == "u")
               {
                  // "u" text carries a UTC marker. With AssumeUniversal and no AdjustToUniversal,
                  // ParseExact returns it converted to local time, which undoes the
                  // ToUniversalTime done when formatting.
                  dateTimeValue = DateTime.ParseExact(astring, DateTimeFormatString, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
               }
               else
               {
                  dateTimeValue = DateTime.ParseExact(astring, DateTimeFormatString, CultureInfo.CurrentCulture);
               }

               DateTime baseDateTimeLocal = GetBaseDateTimeLocal();

               // DateTime subtraction ignores Kind, so both sides must hold local clock values for
               // the difference to be right.
               if (baseDateTimeLocal.Kind == DateTimeKind.Utc) { baseDateTimeLocal = baseDateTimeLocal.ToLocalTime(); }
               // A time-only pattern yields the current date, so the date is taken from the base
               // instead. With a base at 10:00, the text 14:00 gives +4 hours.
               if (!m_DateTimeFormatIncludesDate) { dateTimeValue = new DateTime(baseDateTimeLocal.Year, baseDateTimeLocal.Month, baseDateTimeLocal.Day, dateTimeValue.Hour, dateTimeValue.Minute, dateTimeValue.Second, dateTimeValue.Millisecond, DateTimeKind.Local); }
               // A date-only entry keeps the base's time of day, so the result is a whole number
               // of days. The date after the base's gives 24 hours.
               if (!m_DateTimeFormatIncludesTime) { dateTimeValue = new DateTime(dateTimeValue.Year, dateTimeValue.Month, dateTimeValue.Day, baseDateTimeLocal.Hour, baseDateTimeLocal.Minute, baseDateTimeLocal.Second, baseDateTimeLocal.Millisecond, DateTimeKind.Local); }

               TimeSpan difference = dateTimeValue - baseDateTimeLocal;

               // Entries earlier than the base give negative amounts.
               return aunit.ConvertFrom(difference.TotalHours, Unit.Hours);
            }
         }
         else
         {
            return base.DoubleUnitFromString(aunit,astring);
         }
      }

      /// <summary>
      /// Initializes the values of this NumericFormatter with those of the
      /// provided <see cref="NumericFormatter "/>
      /// </summary>
      public override void InitializeFrom(NumericFormatter anf)
      {
         base.InitializeFrom(anf);

         // The cast throws InvalidCastException unless anf is a DateTimeFormatter. Copying both
         // the delegate and the fixed moment makes both formatters measure offsets from the same
         // base.
         DateTimeFormatter dtf = (DateTimeFormatter)anf;
         m_baseDateTimeLocalDelegate = dtf.m_baseDateTimeLocalDelegate;
         m_fixedDateTimeBaseLocal = dtf.m_fixedDateTimeBaseLocal;
      }

      /// <summary>
      /// Converts the specified double in this class's Unit to a string representation
      /// according to the Format and decimal digits in this object
      /// </summary>
      public override string StringFromDoubleUnit(double adouble, Unit aunit)
      {
         if (FormatCode == DATE_TIME_FORMAT_CODE)
         {
            if (m_IsUsingElapsedLongFormat)
            {
               double days, hours, minutes, seconds;

               // For 26.5 hours this gives 1 day, 2 h, 30 min and 0 s. The day part is shown only
               // when it is at least one. A negative value is shown with a leading minus sign.
               double magnitude = Math.Abs(adouble);
               string sign = adouble < 0 ? "-" : string.Empty;
               // Each part is derived from the whole magnitude and then reduced, and all parts are
               // floored. Fractional seconds are therefore dropped: 90.7 seconds shows 1 minute 30
               // seconds, and parsing that back gives 90.
               days = Math.Floor(Unit.Days.ConvertFrom(magnitude, aunit));
               hours = Math.Floor(Unit.Hours.ConvertFrom(magnitude, aunit)) % 24;
               minutes = Math.Floor(Unit.Minutes.ConvertFrom(magnitude, aunit)) % 60;
               seconds = Math.Floor(Unit.Seconds.ConvertFrom(magnitude, aunit)) % 60;

               // The pattern with days receives days, hours, minutes and seconds as arguments 0 to
               // 3. The pattern without days receives hours, minutes and seconds as 0 to 2.
               if (days > 0) { return sign + string.Format(ElapsedLongFormatStringWithDays, days, hours, minutes, seconds); }
               else { return sign + string.Format(ElapsedLongFormatStringWithoutDays, hours, minutes, seconds); }
            }
            else
            {
               // This is the inverse of the parse path. For example, 1.5 in Hours formats as the
               // base moment plus 1:30.
               DateTime resultTime = GetBaseDateTimeLocal().AddHours(Unit.Hours.ConvertFrom(adouble, aunit));

               if (DateTimeFormatString == "u")
               {
                  // The "u" pattern writes a UTC marker without converting, so the value is
                  // converted to UTC first.
                  return resultTime.ToUniversalTime().ToString("u");
               }
               else
               {
                  return resultTime.ToString(DateTimeFormatString);
               }
            }
         }
         else
         {
            return base.StringFromDoubleUnit(adouble, aunit);
         }
      }

      /// <summary>
      /// The flags are reset first so that each case only clears the part its pattern leaves out.
      /// Every case except ElapsedTimeShort ends with FormatCode "d". An unlisted value throws
      /// NotSupportedException.
      /// </summary>
      public void SetDateTimeFormat(DateTimeFormats dateTimeFormat)
      {
         string numericFormatCode = DATE_TIME_FORMAT_CODE;

         m_IsUsingElapsedLongFormat = false;
         m_DateTimeFormatIncludesTime = true;
         m_DateTimeFormatIncludesDate = true;

         switch (dateTimeFormat)
         {
            case DateTimeFormats.ElapsedTimeShort:
               numericFormatCode = m_PreviousNumericFormatCode;
               break;
            // The standard format string is left as it was because the elapsed path does not read
            // it.
            case DateTimeFormats.ElapsedTimeLong:
               m_IsUsingElapsedLongFormat = true;
               m_DateTimeFormatIncludesDate = false;
               break;
            case DateTimeFormats.ShortTime:
               m_DateTimeFormatString = "t";
               m_DateTimeFormatIncludesDate = false;
               break;
            case DateTimeFormats.LongTime:
               m_DateTimeFormatString = "T";
               m_DateTimeFormatIncludesDate = false;
               break;
            case DateTimeFormats.ShortDate:
               m_DateTimeFormatString = "d";
               m_DateTimeFormatIncludesTime = false;
               break;
            case DateTimeFormats.LongDate:
               m_DateTimeFormatString = "D";
               m_DateTimeFormatIncludesTime = false;
               break;
            case DateTimeFormats.ShortDateAndShortTime:
               m_DateTimeFormatString = "g";
               break;
            case DateTimeFormats.ShortDateAndLongTime:
               m_DateTimeFormatString = "G";
               break;
            case DateTimeFormats.LongDateAndShortTime:
               m_DateTimeFormatString = "f";
               break;
            case DateTimeFormats.LongDateAndLongTime:
               m_DateTimeFormatString = "F";
               break;
            case DateTimeFormats.SortableDateTime:
               m_DateTimeFormatString = "s";
               break;
            case DateTimeFormats.UniversalSortableDateTime:
               m_DateTimeFormatString = "u";
               break;
            case DateTimeFormats.UniversalFullDateAndTime:
               m_DateTimeFormatString = "U";
               break;
            case DateTimeFormats.M:
               m_DateTimeFormatString = "M";
               m_DateTimeFormatIncludesTime = false;
               break;
            case DateTimeFormats.R:
               m_DateTimeFormatString = "R";
               break;
            default:
               throw new NotSupportedException("Unhandled Date/Time format");
         }
         // Assigning base.FormatCode directly bypasses the override setter. Going through it would
         // call back into this method when the code is "d", or record the code as the previous
         // numeric code otherwise.
         base.FormatCode = numericFormatCode;
         m_DateTimeFormat = dateTimeFormat;
      }

      /// <summary>
      /// Changes neither FormatCode nor DateTimeFormat, so the string is used only while FormatCode
      /// is "d" and the elapsed long format is off. The flags tell DoubleUnitFromString which parts
      /// to take from the base moment.
      /// </summary>
      public void SetDateTimeFormatString(string formatString, bool formatIncludesDate, bool formatIncludesTime)
      {
         m_DateTimeFormatString = formatString;
         m_DateTimeFormatIncludesDate = formatIncludesDate;
         m_DateTimeFormatIncludesTime = formatIncludesTime;
      }

      public string DateTimeFormatString { get { return m_DateTimeFormatString; } }

      /// <summary>
      /// Expands the current culture's patterns for display. Combined formats join their two
      /// patterns with a space. Both elapsed formats return an empty string.
      /// </summary>
      public string FullDateTimeFormatString
      {
         get
         {
            switch (DateTimeFormat)
            {
               case DateTimeFormats.ShortTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
               case DateTimeFormats.LongTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
               case DateTimeFormats.ShortDate:
                  return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
               case DateTimeFormats.LongDate:
                  return CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
               case DateTimeFormats.ShortDateAndShortTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
               case DateTimeFormats.ShortDateAndLongTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
               case DateTimeFormats.LongDateAndShortTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
               case DateTimeFormats.LongDateAndLongTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
               case DateTimeFormats.SortableDateTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.SortableDateTimePattern;
               case DateTimeFormats.UniversalSortableDateTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.UniversalSortableDateTimePattern;
               case DateTimeFormats.UniversalFullDateAndTime:
                  return CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
               case DateTimeFormats.M:
                  return CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
               case DateTimeFormats.R:
                  return CultureInfo.CurrentCulture.DateTimeFormat.RFC1123Pattern;
               default:
                  return string.Empty;
            }
         }
      }

      /// <summary>
      /// Exposes the format as an int for binding. The setter goes through SetDateTimeFormat, so it
      /// also updates FormatCode and the flags.
      /// </summary>
      public override int DateTimeFormatForBinding
      { 
         get { return (int)DateTimeFormat; }
         set { DateTimeFormat = ((DateTimeFormats)value); }
      }

      public DateTimeFormats DateTimeFormat
      {
         get { return m_DateTimeFormat; }
         set { SetDateTimeFormat(value); }
      }

      /// <summary>
      /// Only ElapsedTimeShort shows a plain number that needs a unit next to it.
      /// </summary>
      public bool HasUnitToDisplay { get { return DateTimeFormat == DateTimeFormats.ElapsedTimeShort; } }

      /// <summary>
      /// The delegate is called on every conversion, so the base can move between a format call and
      /// a later parse.
      /// </summary>
      private DateTime GetBaseDateTimeLocal()
      {
         if (m_baseDateTimeLocalDelegate != null)
         {
            return m_baseDateTimeLocalDelegate();
         }

         return m_fixedDateTimeBaseLocal;
      }

      public override string FormatCode
      {
         get { return base.FormatCode; }
         set
         {
            // Returning early means that setting "d" again keeps the date/time format already
            // chosen instead of resetting it to the default.
            if (FormatCode == value) { return; }

            if (value == DATE_TIME_FORMAT_CODE)
            {
               // The default format sets base.FormatCode to "d" itself, so the assignment below
               // repeats the same value.
               SetDateTimeFormat(DEFAULT_DATETIME_FORMAT);
            }
            else
            {
               // Marking the format as ElapsedTimeShort keeps DateTimeFormat and HasUnitToDisplay
               // in step with a numeric code. The flags are not reset, because that path does not
               // read them.
               m_PreviousNumericFormatCode = value;
               m_DateTimeFormat = DateTimeFormats.ElapsedTimeShort;
            }
            
            base.FormatCode = value;
         }
      }

      private string ElapsedLongFormatStringWithDays
      {
         get
         {
            if (m_ElapsedLongFormatStringWithDays == null)
            {
               // The separator is passed as an argument to the lookup. The result is cached, so a
               // later change of text or separator is not seen by this instance.
               m_ElapsedLongFormatStringWithDays = Syrofen.Support.Support.TextManager.Current["DateTimeFormatter_ElapsedLongFormatStringWithDays", ElapsedLongSeperator];
            }

            return m_ElapsedLongFormatStringWithDays;
         }
      }

      private string ElapsedLongFormatStringWithoutDays
      {
         get
         {
            if (m_ElapsedLongFormatStringWithoutDays == null)
            {
               m_ElapsedLongFormatStringWithoutDays = Syrofen.Support.Support.TextManager.Current["DateTimeFormatter_ElapsedLongFormatStringWithoutDays", ElapsedLongSeperator];
            }

            return m_ElapsedLongFormatStringWithoutDays;
         }
      }

      private string ElapsedLongSeperator
      {
         // Each of its characters is used as a split character when parsing elapsed text, so a
         // separator of more than one character splits on each of them.
         get { if (m_ElapsedLongSeperator == null) { m_ElapsedLongSeperator = Syrofen.Support.Support.TextManager.Current["DateTimeFormatter_ElapsedLongSeperator"]; } return m_ElapsedLongSeperator; }
      }
   }
}
