namespace Syrofen.Support.Units
   {
   public enum DateTimeFormats
      {
      /// <summary>
      /// Format Output similar to "1.3 Days", "13.2 hrs", "81.2 mins", "12.4 secs", 
      /// "627 msecs", "4.78 ms".
      /// </summary>
      ElapsedTimeShort=0,

      /// <summary>
      /// Format Output similar to "2 Days 1:34:12.804", "1:34:12.804", "12:13", "45 mins", 
      /// "18 secs", "212 msecs", "11.4 ms".
      /// </summary>
      ElapsedTimeLong=1,

      /// <summary>
      /// From ShortTime on the members take 2, 3 and so on in order; inserting a member shifts
      /// every later value, so append new ones.
      /// </summary>
      ShortTime=2,
      LongTime,
      ShortDate,
      LongDate,
      ShortDateAndShortTime,
      ShortDateAndLongTime,
      LongDateAndShortTime,
      LongDateAndLongTime,
      SortableDateTime,
      UniversalSortableDateTime,
      UniversalFullDateAndTime,

      // The .NET format letters the callers use; None shows the value as a number.
      None = ElapsedTimeShort, t = ShortTime, T = LongTime, d = ShortDate, D = LongDate, g = ShortDateAndShortTime, G = ShortDateAndLongTime, f = LongDateAndShortTime, F = LongDateAndLongTime, s = SortableDateTime, u = UniversalSortableDateTime, M = 13, R = 14,

      // Other names the callers use for the members above.
      ElapsedHours = ElapsedTimeShort, ElapsedDays = ElapsedTimeLong,
      Date = ShortDate, Time = ElapsedTimeLong, TimeStandard = ShortTime, YearMonthDate = SortableDateTime, YearMonthDateTime = UniversalSortableDateTime,
      CalendarMonthDayYear = LongDate, CalendarMonthDayYearTime = LongDateAndShortTime, CalendarMonthDayYearTimeMilli = LongDateAndLongTime,
      Absolute = 15,
      Simulation = 16,
      }
   }
