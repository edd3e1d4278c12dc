/*
 * Filters changes by the TimeStamp column in two modes. "Between" uses StartTime and StopTime;
 * "Last" counts back a number of minutes, hours, days, weeks, months or years from the current
 * minute. The clause is rebuilt on every WhereClause read, so a "Last" window and the default stop
 * time move with the clock. Dates become quoted literals in invariant-culture format.
 */
using System;
using System.Globalization;
using System.Text;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class ChangeLogTimeStampFilterElement : ChangeLogFilterElementBase
  {
    #region Constructors (1) 

    public ChangeLogTimeStampFilterElement(ChangeLogFilterElementManager changeLogFilterManager) : base(changeLogFilterManager)
    {
      StartTime = DateTime.Now.Subtract(new TimeSpan(30, 0, 0, 0)); // Default last 30 days.
      // Truncates to midnight; for example, a constructor run at 14:20 gives 00:00 on the day
      // thirty days earlier.
      StartTime = new DateTime(StartTime.Year, StartTime.Month, StartTime.Day, 0, 0, 0);
      StopTime = DateTime.Now;
      DateFilterType = DateFilterType.Last;
      LastDateType = LastDateType.Days;
      // The default mode is "Last 1 day"; the StartTime and StopTime defaults are used only if the
      // mode becomes Between.
      LastDateValue = 1;
    }

    #endregion Constructors 

    #region Properties (9) 

    public DateFilterType DateFilterType { get; set; }

    public DateTime StartTime { get; set; }

    public DateTime StopTime { get; set; }

    public LastDateType LastDateType { get; set; }

    public int LastDateValue { get; set; }

    public bool UseCustomStopTime { get; set; }

    public override ChangeLogFilterEditorModelBase NewChangeLogFilterEditorModel()
    {
      return new ChangeLogTimeStampFilterEditorModel(this);
    }

    public override FilterType FilterType
    {
      get { return FilterType.TimeStamp; }
    }

    public override string Label
    {
      get
      {
        return TextManager.Current["filtertype_timestamp"];
      }
      set
      {

      }
    }

    public override string ColumnName
    {
      get { return "TimeStamp"; }
    }

    #endregion Properties 

    #region Methods (2) 

    // Protected Methods (1) 

    protected override string GetWhereClause()
    {
      // A disabled filter, or any mode other than Between or Last, yields an empty string, which
      // ChangeLogWhereClauseElement skips.
      if (Enabled)
      {
        if (DateFilterType == DateFilterType.Between)
        {
          if (!UseCustomStopTime)
          {
            // Without a custom stop time, StopTime is overwritten with now plus one day on each
            // read, so the upper bound never cuts off recent changes.
            StopTime = DateTime.Now.Add(new TimeSpan(1, 0, 0, 0, 0));
          }
          // A 12-hour format with AM/PM and no seconds; midnight prints as "12:00 AM".
          return BuildWhereClause(StartTime, StopTime, "MM/dd/yyyy hh:mm tt"); 
        }
        if (DateFilterType == DateFilterType.Last)
        {
          int days = 0;
          int minutes = 0;
          int hours = 0;
          string strDateFormat = "MM/dd/yyyy";
          // Weeks, months and years become days at 7, 30 and 365 days each; for example, 2 Months
          // is 60 days. Day-based units keep the date-only format, so their cutoff literal carries
          // no time of day.
          switch (LastDateType)
          {
            case LastDateType.Minutes:
              minutes = LastDateValue;
              strDateFormat += " hh:mm tt";
              break;
            case LastDateType.Hours:
              hours = LastDateValue;
              strDateFormat += " hh:mm tt";
              break;
            case LastDateType.Days:
              days = LastDateValue;
              break;
            case LastDateType.Weeks:
              days = LastDateValue*7;
              break;
            case LastDateType.Months:
              days = LastDateValue*30;
              break;
            case LastDateType.Years:
              days = LastDateValue * 365 ;
              break;
          }

          DateTime now = DateTime.Now;
          // Seconds are dropped so the cutoff falls on a whole minute.
          DateTime currentTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute,0);
          DateTime value = currentTime.Subtract(new TimeSpan(days, hours, minutes, 0));
          // DateTime.MinValue as the stop time means no upper bound, only "TimeStamp > start".
          return BuildWhereClause(value, DateTime.MinValue, strDateFormat);
        }
      }

      return string.Empty;
    }

    /// <summary>
    /// Builds "TimeStamp &gt; 'start'" and, unless stopTime is DateTime.MinValue, appends " AND
    /// TimeStamp &lt; 'stop'"; both bounds are exclusive.
    /// </summary>
    private string BuildWhereClause(DateTime startTime, DateTime stopTime, string format)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(ColumnName);
      sb.Append(" > ");
      sb.Append("'" + startTime.ToString(format, CultureInfo.InvariantCulture) + "'");

      if (stopTime != DateTime.MinValue)
      {
        sb.Append(" AND ");
        sb.Append(ColumnName);
        sb.Append(" < ");
        sb.Append("'" + stopTime.ToString(format, CultureInfo.InvariantCulture) + "'");
      }
      return sb.ToString();
    }


    #endregion Methods 
  }
}
