/*
 * Reads SCADA signal values through the Citect API and holds the helpers both readers share. The
 * historical connection formats a trend query and opens a search with ctFindFirst. It reads time,
 * date, value and quality for each row until ctFindNext returns zero, then closes the search. The
 * realtime connection reads the .Time, .V and .Q fields of one tag and yields one value. Both look
 * up the tag's Type property, map it through GetColumnDataType and convert the raw ASCII text to
 * match. Both readers are iterators, so no Citect call happens until enumeration starts, and the
 * two data source classes pin the table name to Trend or Tag.
 */
namespace Syrofen.SCADA.Domain.Citect
{
  #region Usings

  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Globalization;
  using System.Runtime.InteropServices;
  using System.Text;

  using Syrofen.Support.Support;
  using Syrofen.Support.Win32Api;

  using CitectErrorCode = CitectErrorCodeEnum;

  #endregion

  /// <summary>
  /// Definition for a Citect historical data source connection.
  /// </summary>
  public class CitectHistoricalDataSourceConnection : CitectDataSourceConnectionBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CitectHistoricalDataSourceConnection"/> class.
    /// </summary>
    /// <param name="isRemoteServer">if set to <c>true</c> [is remote server].</param>
    /// <param name="remoteServerName">Name of the remote server.</param>
    /// <param name="authenticationRequired">if set to <c>true</c> [authentication required].</param>
    /// <param name="userName">Name of the user.</param>
    /// <param name="password">The password.</param>
    /// <param name="samplePeriodInSeconds">The sample period in seconds.</param>
    public CitectHistoricalDataSourceConnection(bool isRemoteServer, string remoteServerName, bool authenticationRequired, string userName, string password, int samplePeriodInSeconds)
      : base(isRemoteServer, remoteServerName, authenticationRequired, userName, password, samplePeriodInSeconds)
    {
    }
    #endregion

    /// <summary>
    /// Reads the signal values.
    /// </summary>
    /// <param name="signalName">Name of the signal.</param>
    /// <param name="fromDateTime">From date time.</param>
    /// <param name="toDateTime">To date time.</param>
    /// <returns></returns>
    internal override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime)
    {
      // The span between the two bounds is the only use of fromDateTime; the query itself is
      // anchored on toDateTime. The int cast truncates TotalSeconds, so a span of 1 hour 30.7
      // seconds gives 3630, and an end before the start gives a negative count.
      TimeSpan queryTimeSpan = toDateTime - fromDateTime;
      int queryTimeSpanInSeconds = (int) queryTimeSpan.TotalSeconds;

      // A local copy is needed because GetNumberOfSamples rewrites its argument by ref: it becomes
      // 1 when the configured period is zero or less, and it grows when the sample count would
      // pass 1000. The adjusted period is what goes into the command, while the
      // SamplePeriodInSeconds property keeps its value.
      int samplePeriodInSeconds = SamplePeriodInSeconds;

      // For a 3630-second span with a 60-second period this gives 3630 / 60 + 1 = 61 samples and
      // leaves the period at 60. With a 1-second period over 7200 seconds it gives 901 samples and
      // a period of 8.
      int numberOfTrendSamples = CitectSupportLibrary.GetNumberOfSamples(ref samplePeriodInSeconds, queryTimeSpanInSeconds);

      // The command carries the end time, formatted in invariant culture with the T pattern
      // (HH:mm:ss), and the end date in the current culture's short date pattern. It then adds the
      // adjusted period, the sample count, a constant 1 and the signal name. Row dates below are
      // parsed back with the same current culture.
      string command = string.Format(
        CultureInfo.InvariantCulture,
        "CTAPITrend( \"{0} \", \"{1}\",{2},{3},1,\"{4}\")",
        toDateTime.ToString("T", CultureInfo.InvariantCulture),
        toDateTime.Date.ToString("d", DateTimeFormatInfo.CurrentInfo),
        samplePeriodInSeconds,
        numberOfTrendSamples,
        signalName);

      // initial memory allocations for ctGetProperty and ctTagGetProperty
      // for a tag name and trend values, everything fits in 80 characters
      // neither ctGetProperty or ctTagGetProperty give us a way of knowing
      // how many bytes the value requires
      byte[] valueBuffer = new byte[32];
      // Each buffer is allocated once and reused for every row, and the sizes passed to
      // ctGetProperty below must stay equal to these lengths.
      byte[] dateBuffer = new byte[32];
      byte[] timeBuffer = new byte[32];
      // ConvertToInteger decodes the whole 16-byte quality buffer, so every byte in it contributes
      // to the quality number.
      byte[] qualityBuffer = new byte[16];

      // One byte count serves every ctGetProperty call; each call sets it before the GetString
      // that reads exactly that many bytes from its own buffer.
      int bytesCopied = 0;
      // Receives, by ref, the row value that ctFindFirst and ctFindNext produce, and every
      // ctGetProperty call reads the current row through it. Zero after ctFindFirst means there is
      // no row to walk.
      int columnDataType = 0;
      // Zero means the search did not open; any other value is a live search that the finally
      // block hands to ctFindClose.
      int trendSearchHandle = 0;

      // get the first trend
      trendSearchHandle = CitectAPI.ctFindFirst(ctAPIHandle, Encoding.ASCII.GetBytes(command), null, ref columnDataType, 0);
      //ctFindFirst returns 0 on error; returns handle if ok.
      if (trendSearchHandle == 0)
      {
        // On this path the error is reported and the sequence ends empty without calling
        // ctFindClose, as there is no search to close.
        HandleCitectError(string.Format(" occurred when calling ctFindFirst({0}) for signal {1}.", command, signalName));
      }
      else
      {
        // The finally block runs when the loop ends and when a conversion throws. It also runs
        // when the caller disposes the enumerator early, for instance by breaking out of a
        // foreach, so the search is closed in each of those cases.
        try
        {
          // walk through the list
          if (columnDataType != 0)
          {
            // The first row comes from ctFindFirst itself, so it is processed before ctFindNext is
            // ever called; the loop stops when ctFindNext returns zero.
            do
            {
              // An unparseable time or date or a failed value read clears this flag. An invalid
              // row still yields an item, SignalValue.None, so the caller gets one element per
              // row.
              bool signalValid = true;

              // get trend date and time information
              DateTime trendTime = DateTime.Now;
              // If the call itself fails, the error is reported but the row stays valid and
              // trendTime keeps DateTime.Now. Only text that DateTime.TryParse rejects marks the
              // row invalid.
              if (CitectAPI.ctGetProperty(columnDataType, Encoding.ASCII.GetBytes("TIME"), timeBuffer, 32, ref bytesCopied, 129) == 0)
              {
                HandleCitectError(string.Format(" occurred when calling ctGetProperty(TIME) for signal {0}.", signalName));
              }
              else if (!DateTime.TryParse(Encoding.ASCII.GetString(timeBuffer, 0, bytesCopied).Trim(), out trendTime))
              {
                signalValid = false;
              }

              // Only the date part of trendDate and the hour, minute and second of trendTime are
              // combined into the row's timestamp. The date is parsed with the current culture,
              // matching the culture used for the date in the command.
              DateTime trendDate = DateTime.Now; // Don't need to convert this to the native format.
              if (CitectAPI.ctGetProperty(columnDataType, Encoding.ASCII.GetBytes("DATE"), dateBuffer, 32, ref bytesCopied, 129) == 0)
              {
                HandleCitectError(string.Format(" occurred when calling ctGetProperty(DATE) for signal {0}.", signalName));
              }
              else if (!DateTime.TryParse(Encoding.ASCII.GetString(dateBuffer, 0, bytesCopied).Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out trendDate))
              {
                signalValid = false;
              }

              // get the tag type
              byte[] propertyType = new byte[1];
              // The Type property belongs to the tag, not the row, yet it is read again for every
              // row. When the call fails the type is forced to Unknown, which GetColumnDataType
              // maps to Unusable, so the value is kept as text unless it parses as a double.
              if (CitectAPI.ctTagGetProperty(ctAPIHandle, signalName, "Type", propertyType, 1, 16) == 0)
              {
                HandleCitectError(string.Format(" occurred when calling ctTagGetProperty({0}) for signal {1}.", signalName, signalName));
                // Arbitrarily setting the datatype to Unknown
                propertyType[0] = (byte) CitectDataDictionary.Unknown;
              }

              // get the value of the trend at TrendTime
              object trendValue = null;
              // The value column is addressed by the signal name itself. A failed read reports the
              // error, leaves trendValue null and marks the row invalid.
              if (CitectAPI.ctGetProperty(columnDataType, Encoding.ASCII.GetBytes(signalName), valueBuffer, 32, ref bytesCopied, 129) == 0)
              {
                HandleCitectError(string.Format(" occurred when calling ctGetProperty({0}) for signal {1}.", signalName, signalName));
                signalValid = false;
              }
              else
              {
                // The value starts as the raw ASCII text of exactly bytesCopied bytes; the switch
                // below replaces it with a typed value where the column type calls for one.
                trendValue = Encoding.ASCII.GetString(valueBuffer, 0, bytesCopied);

                // Byte, short, long, float, unsigned and double tags map to Numeric, digital tags
                // to Boolean and string tags to String; anything else maps to Unusable.
                ColumnDataType msDataType = CitectSupportLibrary.GetColumnDataType(propertyType[0]);
                switch (msDataType)
                {
                  case ColumnDataType.Boolean:
                    // Text such as "1" becomes true and "0" becomes false. Text that
                    // Convert.ToInt16 cannot parse throws, which ends the enumeration after the
                    // finally block closes the search.
                    trendValue = (Convert.ToInt16(trendValue) != 0);
                    break;

                  case ColumnDataType.Numeric:
                    trendValue = Convert.ToDouble(trendValue);
                    break;

                  case ColumnDataType.String:
                  case ColumnDataType.Unusable:
                    double trend;
                    // Text and unknown tags keep their text unless it parses as a double: "42"
                    // becomes 42.0, while "OPEN" stays a string.
                    if (double.TryParse((string) trendValue, out trend))
                    {
                      trendValue = trend;
                    }
                    break;

                  case ColumnDataType.DateTime:
                    // Convert.ToDateTime parses the text with the current culture.
                    trendValue = Convert.ToDateTime(trendValue);
                    break;

                  default:
                    // Any other column type is logged through the text manager, and the raw text
                    // is kept as the value.
                    HandleError(TextManager.Current["ReadSignalValues_Problem", LogLabel, signalName, TextManager.Current["UnhandledColumnDataType"]]);
                    break;
                }
              }

              // Quality starts bad and turns good only for a valid row. For a valid row the
              // Quality read below may replace it; an invalid row keeps bad.
              SignalValueQuality qualityValue = SignalValueQuality.bad;
              if (signalValid)
              {
                qualityValue = SignalValueQuality.good;
              }

              // retrieve the quality attribute of the data point
              if (CitectAPI.ctGetProperty(columnDataType, Encoding.ASCII.GetBytes("Quality"), qualityBuffer, 16, ref bytesCopied, 2) == 0)
              {
                //// Gets an error when reading anything but the raw value.
                HandleCitectError(string.Format(" occurred when calling ctGetProperty(Quality) for signal {0}.", signalName));
              }
              else
              {
                // The buffer is folded into one integer. A failed Quality read above leaves a
                // valid row's quality at good.
                int quality = CitectSupportLibrary.ConvertToInteger(qualityBuffer);
                if (signalValid)
                {
                  // The historical reader passes true as the second argument, where the realtime
                  // reader passes false.
                  qualityValue = ScadaSupportLibrary.SignalValueQualityFrom(quality, true);
                }
              }

              //Citect gives the time as 1970-01-01 00:00:00 and the date as now. Although, when I request a sample that doesn't exist (time of day is in the future)
              //it gives a zero timestamp.
              yield return signalValid ? ScadaFactory.NewSignalValue(trendValue, new DateTime(trendDate.Year, trendDate.Month, trendDate.Day, trendTime.Hour, trendTime.Minute, trendTime.Second), qualityValue) : SignalValue.None;
            }
            while (CitectAPI.ctFindNext(trendSearchHandle, ref columnDataType) != 0);
          }
        }
        finally
        {
          // close the find function
          CitectAPI.ctFindClose(trendSearchHandle);
        }
      }
    }
  }

  /// <summary>
  /// Definition for a Citect realtime data source connection.
  /// </summary>
  public class CitectRealtimeDataSourceConnection : CitectDataSourceConnectionBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CitectRealtimeDataSourceConnection"/> class.
    /// </summary>
    /// <param name="isRemoteServer">Whether this is a remote server connection.</param>
    /// <param name="remoteServerName">Name of the remote server.</param>
    /// <param name="authenticationRequired">Whether authentication is required.</param>
    /// <param name="userName">Name of the user.</param>
    /// <param name="password">The password.</param>
    /// <param name="samplePeriodInSeconds">The sample period in seconds.</param>
    public CitectRealtimeDataSourceConnection(bool isRemoteServer, string remoteServerName, bool authenticationRequired, string userName, string password, int samplePeriodInSeconds)
      : base(isRemoteServer, remoteServerName, authenticationRequired, userName, password, samplePeriodInSeconds)
    {
    }
    #endregion

    /// <summary>
    /// Reads the signal values.
    /// </summary>
    /// <param name="signalName">Name of the signal.</param>
    /// <param name="fromDateTime"></param>
    /// <param name="toDateTime"></param>
    /// <returns></returns>
    internal override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime)
    {
      // ret stays SignalValue.None unless every step up to the last succeeds, so a failed or
      // invalid read still yields exactly one element. fromDateTime and toDateTime are not used;
      // the sequence always holds one current value.
      ISignalValue ret = SignalValue.None;
      // C# does not allow yield return inside a try that has a catch, so the result is stored in
      // ret and yielded after the block. Any exception from the Citect calls or the conversions
      // goes to HandleError, and None is yielded.
      try
      {
        // initial memory allocations for ctTagRead
        // for a tag name and a value, everything fits in 80 characters
        // Citect doesn't give us a way of knowing how many bytes the value requires
        byte[] valueBuffer = new byte[32];
        // Buffer lengths must match the sizes passed to ctTagRead below.
        byte[] timeBuffer = new byte[32];
        // ConvertToInteger decodes all sixteen bytes.
        byte[] qualityBuffer = new byte[16];

        // One ASCII encoder turns field names into bytes for ctTagRead and turns the returned
        // buffers back into text.
        ASCIIEncoding encoding = new ASCIIEncoding();

        // The flag is cleared when the time text cannot be converted or the value read fails; an
        // invalid signal yields None.
        bool signalValid = true;

        // get the signal time
        DateTime signalTime = DateTime.Now;
        // The .Time field is read as text. If the call fails, the error is reported, signalTime
        // keeps DateTime.Now and the signal stays valid.
        if (CitectAPI.ctTagRead(ctAPIHandle, encoding.GetBytes(signalName + ".Time"), timeBuffer, 32) == 0)
        {
          HandleCitectError(string.Format(" occurred when calling ctTagRead({0}.Time) for signal {1}.", signalName, signalName));
        }
        else
        {
          // Holds seconds since the Unix epoch; it stays 0 when the text cannot be converted.
          double unixtime = 0;
          try
          {
            // Convert the string into a number that we can use to create a date.
            unixtime = Convert.ToInt64(encoding.GetString(timeBuffer, 0, 32));
          }
          catch
          {
            // Any conversion exception lands here. The epoch arithmetic below still runs with 0,
            // but the cleared flag keeps that timestamp from being returned.
            signalValid = false;
          }

          // The epoch is built as UTC so that ToLocalTime shifts the result into the machine's
          // time zone.
          DateTime unixdate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
          // For example, 86400 seconds gives 1970-01-02 00:00 UTC, which is then expressed in
          // local time.
          signalTime = unixdate.AddSeconds(unixtime).ToLocalTime();
        }

        // get the tag type
        var propertyType = new byte[1];
        // This is the same Type lookup as in the historical reader: a failed call falls back to
        // Unknown, which maps to Unusable and keeps the value as text unless it parses as a
        // double.
        if (CitectAPI.ctTagGetProperty(ctAPIHandle, signalName, "Type", propertyType, 1, 16) == 0)
        {
          HandleCitectError(string.Format(" occurred when calling ctTagGetProperty({0}) for signal {1}.", signalName, signalName));
          // Arbitrarily setting the datatype to Unknown
          propertyType[0] = (byte) CitectDataDictionary.Unknown;
        }

        // get the value of the TagName
        object signalValue = null;
        // The .V field holds the value; a failed read reports the error, marks the signal invalid
        // and leaves signalValue null.
        if (CitectAPI.ctTagRead(ctAPIHandle, encoding.GetBytes(signalName + ".V"), valueBuffer, 32) == 0)
        {
          HandleCitectError(string.Format(" occurred when calling ctTagRead({0}.V) for signal {1}.", signalName, signalName));
          signalValid = false;
        }
        else
        {
          // ctTagRead returns no byte count here, so all 32 bytes of the buffer are decoded into
          // the text that the switch converts.
          signalValue = encoding.GetString(valueBuffer, 0, 32);
          ColumnDataType msDataType = CitectSupportLibrary.GetColumnDataType(propertyType[0]);
          switch (msDataType)
          {
            case ColumnDataType.Boolean:
              // Nonzero text becomes true and "0" becomes false. Text that Convert.ToInt16 rejects
              // throws into the catch below, which yields None.
              signalValue = (Convert.ToInt16(signalValue) != 0);
              break;

            case ColumnDataType.Numeric:
              // The text is parsed with the current culture; a FormatException goes to the catch,
              // and the call yields None.
              signalValue = Convert.ToDouble(signalValue);
              break;

            case ColumnDataType.String:
            case ColumnDataType.Unusable:
              double value;
              // Text and unknown tags become a double when the text parses; otherwise they stay a
              // string.
              if (double.TryParse((string) signalValue, out value))
              {
                signalValue = value;
              }
              break;

            case ColumnDataType.DateTime:
              signalValue = Convert.ToDateTime(signalValue);
              break;

            default:
              // Other column types are logged and keep their raw text.
              HandleError(TextManager.Current["ReadSignalValues_Problem", LogLabel, signalName, TextManager.Current["UnhandledColumnDataType"]]);
              break;
          }
        }

        // get the quality value
        var qualityValue = SignalValueQuality.good;

        // retrieve the quality attribute of the data point
        if (CitectAPI.ctTagRead(ctAPIHandle, encoding.GetBytes(signalName + ".Q"), qualityBuffer, 16) == 0)
        {
          // A failed .Q read is reported but leaves the quality at good, whereas the historical
          // reader starts from bad.
          HandleCitectError(string.Format(" occurred when calling ctTagRead({0}.Q) for signal {1}.", signalName, signalName));
        }
        else
        {
          // The whole 16-byte buffer is folded into one integer.
          int quality = CitectSupportLibrary.ConvertToInteger(qualityBuffer);
          if (signalValid)
          {
            // Only a valid signal takes its quality from the integer; this reader passes false
            // where the historical reader passes true.
            qualityValue = ScadaSupportLibrary.SignalValueQualityFrom(quality, false);
          }
        }

        // An invalid signal leaves ret as None, so no value is built from a DateTime.Now or epoch
        // timestamp.
        if (signalValid)
        {
          ret = ScadaFactory.NewSignalValue(signalValue, signalTime, qualityValue);
        }
      }
      catch (Exception e)
      {
        // ret is assigned only as the last step, so any exception leaves it None; the error goes
        // to HandleError rather than to the caller.
        HandleError(e);
      }

      // The single yield sits after the try so that the iterator can catch exceptions from the
      // reads.
      yield return ret;
    }
  }

  /// <summary>
  /// Class that provides restricted access to the underlying DataReader's data.
  /// </summary>
  public class CitectHistoricalDataSource : CitectDataSourceBase
  {
    #region Constants

    /// <summary>
    /// The base class passes this table name, through TableName, to ReadSignalsPresentInSource when
    /// it lists the available signals.
    /// </summary>
    private const string HISTORICAL_TABLE_NAME = "Trend"; 

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CitectHistoricalDataSource"/> class.
    /// </summary>
    /// <param name="dataSourceConnection">The data source connection.</param>
    public CitectHistoricalDataSource(IDataSourceConnection dataSourceConnection)
      : base(dataSourceConnection)
    {
    }

    /// <summary>
    /// Gets or sets the name of the table.
    /// </summary>
    /// <value>The name of the table.</value>
    public override string TableName
    {
      get
      {
        // The getter returns the fixed constant, whatever was assigned before.
        return HISTORICAL_TABLE_NAME;
      }

      set
      {
        // The table is fixed for this class, so every assignment throws NotSupportedException.
        throw new NotSupportedException("CitectHistoricalDataSource does not support setting the TableName.");
      }
    }
  }

  /// <summary>
  /// CitectRealtimeDataSource class.
  /// </summary>
  public class CitectRealtimeDataSource : CitectDataSourceBase
  {
    #region Constants

    /// <summary>
    /// The base class passes this table name, through TableName, to ReadSignalsPresentInSource when
    /// it lists signals for this source.
    /// </summary>
    private const string REALTIME_TABLE_NAME = "Tag";

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CitectRealtimeDataSource"/> class.
    /// </summary>
    /// <param name="dataSourceConnection">The data source connection.</param>
    public CitectRealtimeDataSource(IDataSourceConnection dataSourceConnection)
      : base(dataSourceConnection)
    {
    }

    /// <summary>
    /// Gets or sets the name of the table.
    /// </summary>
    /// <value>The name of the table.</value>
    public override string TableName
    {
      get
      {
        // The getter returns the fixed constant.
        return REALTIME_TABLE_NAME;
      }

      set
      {
        // Every assignment throws, so the table name cannot change.
        throw new NotSupportedException("CitectRealtimeDataSource does not support setting the TableName.");
      }
    }
  }

  /// <summary>
  /// Citect Support Library.
  /// </summary>
  public class CitectSupportLibrary
  {
    /// <summary>
    /// Gets the last error message.
    /// </summary>
    /// <returns></returns>
    public static string GetLastErrorMessage()
    {
      // Reads the error code recorded by the last platform-invoke call made with SetLastError on
      // this thread.
      int errorCode = Marshal.GetLastWin32Error();
      if (errorCode == 0) // no error
      {
        // Zero means no error, and the caller gets an empty string rather than a formatted
        // message.
        return string.Empty;
      }

      string errorText = string.Empty;
      int errorTextSize = 0;
      // Codes below CitectErrorFlag go to the system message table through FormatMessage; the rest
      // are Citect codes offset by the flag.
      if (errorCode < (int) CitectErrorCode.CitectErrorFlag)
      {
        var buffer = new byte[256];
        var asdf = new ASCIIEncoding();
        // The returned size decides below between the looked-up text and the unknown-error
        // resource; zero counts as no text.
        errorTextSize = Kernel32Dll.FormatMessage(0x1200, 0, errorCode, 0, buffer, 256, 0);
        // All 256 bytes are decoded as ASCII, and the text is then cut at its first line break so
        // only the first line is kept.
        errorText = asdf.GetString(buffer);
        if (errorText.IndexOf(Environment.NewLine) != -1)
        {
          errorText = errorText.Substring(0, errorText.IndexOf(Environment.NewLine));
        }
      }
      else // Citect Error
      {
        // Removing the flag leaves the plain Citect number that the lookup table expects; this
        // reduced number is also the one printed in the message.
        errorCode -= (int) CitectErrorCode.CitectErrorFlag;
        errorText = ErrorTextFromCitectErrorCode(errorCode);
        // The lookup never returns an empty string, so a Citect code always gets text, at worst
        // "Unknown error.".
        errorTextSize = errorText.Length;
      }

      string errorMessage = string.Empty;
      if (errorTextSize > 0)
      {
        // The message is built from the CitectDataSource_ErrorMessage resource with the code and
        // the trimmed text.
        errorMessage = TextManager.Current["CitectDataSource_ErrorMessage", errorCode.ToString(CultureInfo.InvariantCulture), errorText.Trim()];
      }
      else
      {
        // With no text, the generic unknown-error resource fills the text slot.
        errorMessage = TextManager.Current["CitectDataSource_ErrorMessage", errorCode.ToString(CultureInfo.InvariantCulture), TextManager.Current["CitectDataSource_UnknownError"]];
      }

      return errorMessage;
    }

    /// <summary>
    /// Gets the number of samples.
    /// </summary>
    /// <param name="samplePeriodInSeconds">The sample period in seconds.</param>
    /// <param name="totalSeconds">Total seconds.</param>
    /// <returns></returns>
    public static int GetNumberOfSamples(ref int samplePeriodInSeconds, int totalSeconds)
    {
      int numberOfTrendSamples = 0;
      // A period of zero or less means one sample per second: the count is the span itself, never
      // below 0, and 1 is written back as the period. For 500 seconds this gives 500 samples.
      if (samplePeriodInSeconds <= 0)
      {
        numberOfTrendSamples = Math.Max(0, totalSeconds);
        samplePeriodInSeconds = 1;
      }
      else
      {
        // Compute total periods, round up
        numberOfTrendSamples = (totalSeconds / samplePeriodInSeconds) + 1;
      }

      // Citect puts a upperbound on the number of samples - I think it's 1000? We bound it here.
      if (numberOfTrendSamples > 1000)
      {
        // The new period, total / 1000 + 1, is larger than total / 1000, so the recursive call
        // counts at most 1000 samples and returns at once. For 5000 seconds at a 1-second period,
        // the first pass counts 5001, the period becomes 6 and the result is 5000 / 6 + 1 = 834.
        samplePeriodInSeconds = (totalSeconds / 1000) + 1;
        return GetNumberOfSamples(ref samplePeriodInSeconds, totalSeconds);
      }

      // The caller uses this count together with the period written back through the ref argument.
      return numberOfTrendSamples;
    }

    /// <summary>
    /// Decode the quality attribute of Citect data point
    /// </summary>
    public static int ConvertToInteger(byte[] bytes)
    {
      // Each byte is weighted by a power of two according to its distance from the end: the last
      // byte counts once, the one before twice, and so on. Whole byte values are multiplied, not
      // single bits, so a 16-byte buffer ending in 0x02, 0x01 gives 2 * 2 + 1 * 1 = 5.
      int result = 0;
      for (int index = 0; index < bytes.Length; index++)
      {
        // Math.Pow returns a double, which is converted back to int. With 16 bytes the largest
        // weight is 2^15 = 32768, and an empty array gives 0.
        result += Convert.ToInt32(Math.Pow(2, index)) * bytes[bytes.Length - 1 - index];
      }

      return result;
    }

    /// <summary>
    /// Gets the data type of a Citect column from its integer value.
    /// </summary>
    public static ColumnDataType GetColumnDataType(byte propertyType)
    {
      // Maps the one-byte Type property read from a tag onto the column types the readers switch
      // on.
      switch (propertyType)
      {
        case (byte) CitectDataDictionary.Byte:
        case (byte) CitectDataDictionary.Short:
        case (byte) CitectDataDictionary.Long:
        case (byte) CitectDataDictionary.Float:
        case (byte) CitectDataDictionary.Unsigned:
        case (byte) CitectDataDictionary.Double:
          // All numeric storage types are treated alike, so the readers convert them to double.
          return ColumnDataType.Numeric;

        case (byte) CitectDataDictionary.Digital:
          return ColumnDataType.Boolean;

        case (byte) CitectDataDictionary.String:
          return ColumnDataType.String;

        // Unknown, which the readers substitute when the Type lookup fails, falls to Unusable
        // along with every unlisted code.
        case (byte) CitectDataDictionary.Unknown:
        default:
          return ColumnDataType.Unusable;
      }
    }

    /// <summary>
    /// Gets the error text from Citect error code.
    /// </summary>
    /// <param name="errorCode">The error code.</param>
    /// <returns></returns>
    private static string ErrorTextFromCitectErrorCode(int errorCode)
    {
      // Expects the code with CitectErrorFlag already removed, as GetLastErrorMessage passes it;
      // each known code returns fixed English text.
      switch (errorCode)
      {
        case (int) CitectErrorCode.CtWarningLimited: return "Tag value is limited";
        case (int) CitectErrorCode.CtErrorGeneral: return "General software error";
        case (int) CitectErrorCode.CtErrorRange: return "Value is out of range";
        case (int) CitectErrorCode.CtErrorOverrun: return "Buffer has been overrun";
        case (int) CitectErrorCode.CtErrorArrayOverrun: return "Array has been overrun";
        case (int) CitectErrorCode.CtErrorPath: return "Path does not exist";
        case (int) CitectErrorCode.CtErrorNoFile: return "File does not exist";
        case (int) CitectErrorCode.CtErrorOpen: return "Cannot open file";
        case (int) CitectErrorCode.CtErrorRead: return "Cannot read file";
        case (int) CitectErrorCode.CtErrorWrite: return "Cannot write to file";
        case (int) CitectErrorCode.CtErrorFileType: return "Invalid file type";
        case (int) CitectErrorCode.CtErrorField: return "Field not found in file";
        case (int) CitectErrorCode.CtErrorBadMode: return "File mode is invalid";
        case (int) CitectErrorCode.CtErrorNoKey: return "Key not found in file";
        case (int) CitectErrorCode.CtErrorHandle: return "Bad handle specified";
        case (int) CitectErrorCode.CtErrorNoMoreHandles: return "No more free handles left";
        case (int) CitectErrorCode.CtErrorMemory: return "Out of memory";
        case (int) CitectErrorCode.CtErrorDivideByZero: return "Divide by zero";
        case (int) CitectErrorCode.CtErrorBadArgument: return "Invalid argument passed";
        case (int) CitectErrorCode.CtErrorOverflow: return "Overflow";
        case (int) CitectErrorCode.CtErrorLogon: return "No privilege for operation";
        case (int) CitectErrorCode.CtErrorArea: return "Not in correct area";
        case (int) CitectErrorCode.CtReportBusy: return "Report already busy";
        case (int) CitectErrorCode.CtReportPurged: return "Report is late for execution";
        case (int) CitectErrorCode.CtBadReport: return "Invalid report ID specified";
        case (int) CitectErrorCode.CtErrorNetWorkPathNotFound: return "No server could be found";
        case (int) CitectErrorCode.CtErrorNoBlock: return "Foreground Cicode cannot block";
        case (int) CitectErrorCode.CtErrorOverSampled: return "Trend has missed samples";
        case (int) CitectErrorCode.CtErrorDriverDisabled: return "Device is disabled";
        case (int) CitectErrorCode.CtErrorRunOut: return "Foreground Cicode run is too long";
        case (int) CitectErrorCode.CtErrorOutOfThreads: return "Out of Cicode threads";
        case (int) CitectErrorCode.CtErrorFP: return "Floating point exception trap";
        case (int) CitectErrorCode.CtErrorOutOfBuffers: return "Out of buffers";
        case (int) CitectErrorCode.CtErrorNotExist: return "Name does not exist";
        case (int) CitectErrorCode.CtErrorNotFinished: return "Not finished";
        case (int) CitectErrorCode.CtErrorCITFileType: return "File not CitectSCADA format";
        case (int) CitectErrorCode.CtErrorBadFunction: return "Invalid function";
        case (int) CitectErrorCode.CtErrorIo: return "File error";
        case (int) CitectErrorCode.CtErrorIoEof: return "File EOF";
        case (int) CitectErrorCode.CtErrorStackOverflow: return "Cicode stack overflow";
        case (int) CitectErrorCode.CtErrorQueueEmpty: return "Queue empty";
        case (int) CitectErrorCode.CtErrorOwnerDied: return "Semaphore owner died";
        case (int) CitectErrorCode.CtErrorSemTimeout: return "Semaphore timeout";
        case (int) CitectErrorCode.CtErrorCancel: return "Cancelled";
        case (int) CitectErrorCode.CtErrorNoTrend: return "Trend not found";
        case (int) CitectErrorCode.CtErrorNoTrendPen: return "Trend pen not found";
        case (int) CitectErrorCode.CtErrorTrendDataInvalid: return "Trend data not valid";
        case (int) CitectErrorCode.CtErrorNoAnimation: return "Invalid animation number";
        case (int) CitectErrorCode.CtErrorGoingDown: return "File server inoperative, stand-by active";
        case (int) CitectErrorCode.CtErrorWrongAnimType: return "Conflicting types of animation";
        case (int) CitectErrorCode.CtErrorSQLTruncate: return "SQL field value truncated";
        case (int) CitectErrorCode.CtErrorSQLDB: return "SQL database error";
        case (int) CitectErrorCode.CtErrorSQLNull: return "SQL null field data returned";
        case (int) CitectErrorCode.CtErrorTrendsGated: return "Trend data is gated";
        case (int) CitectErrorCode.CtErrorVersion: return "Incompatible server version";
        case (int) CitectErrorCode.CtErrorSyncAlarmTag: return "Alarm tag synchronize error";
        case (int) CitectErrorCode.CtErrorMapi: return "MAPI generic error";
        case (int) CitectErrorCode.CtErrorMapiNoMail: return "No MAPI";
        case (int) CitectErrorCode.CtErrorMapiOffline: return "MAPI offline";
        case (int) CitectErrorCode.CtErrorMapiNoMail2: return "MAPI no mail";
        case (int) CitectErrorCode.CtErrorDbaseLock: return "dBASE record locked by another";
        case (int) CitectErrorCode.CtErrorNotInThisVersion: return "Not in this version";
        case (int) CitectErrorCode.CtErrorPageFx: return "Invalid page function";
        case (int) CitectErrorCode.CtErrorWindowMemoryLow: return "Low physical memory";
        case (int) CitectErrorCode.CtErrorWindowCantFree: return "Cannot free window";
        case (int) CitectErrorCode.CtErrorWindowCantFindFont: return "Font cannot be found";
        case (int) CitectErrorCode.CtErrorCantConnect: return "Cannot connect to LAN";
        case (int) CitectErrorCode.CtErrorRemoteNotAssoc: return "Super Genie not Associated";
        case (int) CitectErrorCode.CtErrorProjectNotCompiled: return "Project is not compiled";
        case (int) CitectErrorCode.CtErrorCitectCompilerExec: return "Could not run the CitectSCADA compiler";
        case (int) CitectErrorCode.CtErrorUserTypeNotFound: return "User type not found";
        case (int) CitectErrorCode.CtErrorUserAlreadyExists: return "User already exists";
        case (int) CitectErrorCode.CtErrorCantHaveMixTrends: return "Cannot have mixed trends";
        case (int) CitectErrorCode.CtErrorExpectedEvent: return "Event type trend is expected";
        case (int) CitectErrorCode.CtErrorNoTrendInFile: return "Trend in file does not exist";
        case (int) CitectErrorCode.CtErrorPxnMismatch: return "Plot Functions Sequence Mismatch";
        case (int) CitectErrorCode.CtErrorPlotTicSym: return "Plot Marker is not Defined";
        case (int) CitectErrorCode.CtErrorBadSubgroup: return "Invalid subgroup size";
        case (int) CitectErrorCode.CtErrorCursorDisabled: return "Trend Cursor Disabled";
        case (int) CitectErrorCode.CtErrorBreak: return "Debug break";
        case (int) CitectErrorCode.CtErrorNoBreak: return "Foreground Cicode cannot break";
        case (int) CitectErrorCode.CtErrorFormatOverflow: return "Format overflow";
        case (int) CitectErrorCode.CtErrorTrendData: return "Trend data not ready";
        case (int) CitectErrorCode.CtErrorNotEnoughScanPoints: return "Dynamic Out of licence points";
        case (int) CitectErrorCode.CtErrorAssertion: return "Assertion did not succeed in user Cicode";
        case (int) CitectErrorCode.CtErrorPropertyNotExist: return "Property does not exist";
        case (int) CitectErrorCode.CtErrorRdbNotFound: return "RDB file not found";
        case (int) CitectErrorCode.CtErrorFTP: return "Cannot connect to FTP";
        case (int) CitectErrorCode.CtErrorObjectNameNotFound: return "Unrecognized object class";
        case (int) CitectErrorCode.CtErrorObjectNoDispinterface: return "Object has no interface";
        case (int) CitectErrorCode.CtErrorObjectAutomationException: return "Object automation exception";
        case (int) CitectErrorCode.CtErrorObjectTooManyParam: return "Too many arguments";
        case (int) CitectErrorCode.CtErrorObjectTooFewParam: return "Too few arguments";
        case (int) CitectErrorCode.CtErrorObjectExist: return "Named object already exists";
        case (int) CitectErrorCode.CtErrorObjectNotFound: return "Unrecognized named object";
        case (int) CitectErrorCode.CtErrorObjectPageMismatch: return "Page CTG/RDB record mismatch";
        case (int) CitectErrorCode.CtErrorObjectEventFlood: return "Object event queue flooded";
        case (int) CitectErrorCode.CtErrorObjectParameters: return "Incorrect number of arguments";
        case (int) CitectErrorCode.CtErrorObjectThisMissing: return "No 'this' argument";
        case (int) CitectErrorCode.CtErrorPageNotPrintable: return "File cannot be printed";
        case (int) CitectErrorCode.CtErrorBadAnimationNumber: return "Animation number invalid";
        case (int) CitectErrorCode.CtErrorTextUnionMismatch: return "Wrong type for text display";
        case (int) CitectErrorCode.CtErrorNoFindFirstInstances: return "No FileFind instances to close";
        case (int) CitectErrorCode.CtErrorDialbackNoResponse: return "No dialback response returned";
        case (int) CitectErrorCode.CtErrorActiveXObjectCreateFailed: return "Unrecognised ActiveX object";
        case (int) CitectErrorCode.CtErrorDateTime: return "Date Time Conflict";
        case (int) CitectErrorCode.CtErrorPasswordExpired: return "Password Expired";
        case (int) CitectErrorCode.CtErrorTrendWrite: return "Error Writing to Files of Trend";
        case (int) CitectErrorCode.CtErrorTrendRead: return "Error Reading Files of Trend";
        case (int) CitectErrorCode.CtErrorTrendImmutable: return "Cannot modify field";
        case (int) CitectErrorCode.CtErrorTrendNameExist: return "Name Exists";
        case (int) CitectErrorCode.CtErrorFileFormat: return "File Format Error";
        case (int) CitectErrorCode.CtErrorObjectWrongRdb: return "Page data / variable tag data mismatch";
        case (int) CitectErrorCode.CtErrorQueueOrSemSignaled: return "The code this queue/semaphore was waiting for exited due to an error";
        case (int) CitectErrorCode.CtErrorDownloadingWebsig: return "Cannot download websignature.xml";
        case (int) CitectErrorCode.CtErrorOIDDisabled: return "OID check disabled";
        case (int) CitectErrorCode.CtErrorCitectWebCicodeUnsupported: return "Unsupported Cicode function in Citect Web Client";
        case (int) CitectErrorCode.CtErrorRndAlmTimeout: return "Timeout from Rnd Alarm Server";
        case (int) CitectErrorCode.CtErrorRdbMismatch: return "RDB and associated page mismatch";
        case (int) CitectErrorCode.CtErrorRemoteLicenseLost: return "Remote license lost";
        case (int) CitectErrorCode.CtErrorReadOnly: return "Project or file is Read-Only";
        case (int) CitectErrorCode.CtErrorNoRedundantServer: return "Redundant server not found";
        case (int) CitectErrorCode.CtErrorClusterNotSpecified: return "Cluster not specified";
        case (int) CitectErrorCode.CtErrorClusterNotFound: return "Cluster not found";
        case (int) CitectErrorCode.CtErrorClusterLDMismatch: return "Cluster name and tag mismatch";
        case (int) CitectErrorCode.CtErrorClusterNotConnected: return "Cluster not connected";
        case (int) CitectErrorCode.CtErrorClusterAlreadyConnected: return "Cluster already connected";
        case (int) CitectErrorCode.CtErrorDatabrowsePending: return "Databrowse pending";
        case (int) CitectErrorCode.CtErrorDatabrowseNotSupported: return "Databrowse not supported";
        case (int) CitectErrorCode.CtErrorDatabrowseTypeNotFound: return "Databrowse type not found";
        case (int) CitectErrorCode.CtErrorDatabrowseSessionNotFound: return "Databrowse session not found";
        case (int) CitectErrorCode.CtErrorDatabrowseSessionExists: return "Databrowse session exists";
        case (int) CitectErrorCode.CtErrorDatabrowseEof: return "Databrowse session EOF";
        case (int) CitectErrorCode.CtErrorDatabrowseFieldNotFound: return "Databrowse field not found";
        case (int) CitectErrorCode.CtErrorDatabrowseInvalidField: return "Databrowse invalid field";
        case (int) CitectErrorCode.CtErrorDatabrowseNoCommand: return "Databrowse no command";
        case (int) CitectErrorCode.CtErrorDatabrowseNoNextCluster: return "Databrowse no next cluster";
        case (int) CitectErrorCode.CtErrorClusterRequired: return "Cluster required for operation";
        case (int) CitectErrorCode.CtErrorClusterLacksServer: return "No server of type on cluster";
        case (int) CitectErrorCode.CtErrorClientServerMismatch: return "Client / Server ID mismatch";
        case (int) CitectErrorCode.CtErrorXProcOnly: return "Not available outside process";
        case (int) CitectErrorCode.CtErrorInvalidTran: return "Invalid tran handle detected";
        case (int) CitectErrorCode.CtErrorDialUnsuccessful: return "Dial call did not succeed";
        case (int) CitectErrorCode.CtErrorInitialDataPending: return "Waiting for initial data";
        case (int) CitectErrorCode.CtErrorTagNotFound: return "Tag not found";
        case (int) CitectErrorCode.CtErrorNoConnector: return "No connector";
        case (int) CitectErrorCode.CtErrorNPWriteFailed: return "Write to named pipe did not succeed";
        case (int) CitectErrorCode.CtErrorRedirectFromNonCicodeTask: return "Redirect from non-Cicode task";
        case (int) CitectErrorCode.CtErrorDatabrowseRecordInvalid: return "Data browse record is invalid";
        case (int) CitectErrorCode.CtErrorPlotTicSymToPrinter: return "Can't plot symbol to printer";
        case (int) CitectErrorCode.CtErrorBadAlarmSortParm: return "Alarm sort parameters mismatch";
        case (int) CitectErrorCode.CtErrorBadSummarySortParm: return "Summary sort parameters mismatch";
        case (int) CitectErrorCode.CtErrorPropertyNotReady: return "Property not ready";
        case (int) CitectErrorCode.CtErrorCicodeTypeMismatch: return "Cicode type mismatch";
        case (int) CitectErrorCode.CtErrorInvalidDataConversion: return "Invalid data conversion";
        case (int) CitectErrorCode.CtErrorSecurityPasswordInvalid: return "User password invalid";
        case (int) CitectErrorCode.CtErrorSecurityLoadProvider: return "Unable to load security provider";
        case (int) CitectErrorCode.CtErrorSecurityAuthenticate: return "Authentication did not succeed";
        case (int) CitectErrorCode.CtErrorSecurityAuthSession: return "Authentication session does not exist";
        case (int) CitectErrorCode.CtErrorSecurityCheckRole: return "Role checking did not succeed";
        case (int) CitectErrorCode.CtErrorSecurityNoLinkedRole: return "No linked role";
        case (int) CitectErrorCode.CtErrorSecurityAcquireCreds: return "Acquire user credentials did not succeed";
        case (int) CitectErrorCode.CtErrorSecurityAcquireToken: return "Acquire user access token did not succeed";
        case (int) CitectErrorCode.CtErrorSecurityEncryptData: return "Encrypt data did not succeed";
        case (int) CitectErrorCode.CtErrorSecurityDecryptData: return "Decrypt data did not succeed";
        case (int) CitectErrorCode.CtErrorInvalidFile: return "The name of the table can not be found in the kernel.";
        case (int) CitectErrorCode.CtErrorInvalidLogout: return "Invalid logout";
        case (int) CitectErrorCode.CtErrorInvalidTagData: return "Invalid tag data";
        case (int) CitectErrorCode.CtErrorSubValuePending: return "Subscription value is pending";
        case (int) CitectErrorCode.CtErrorTimeout: return "Time out error";
        case (int) CitectErrorCode.CtErrorAccess: return "Access denied error";
        case (int) CitectErrorCode.CtErrorNoWrite: return "Write unsuccessful";
        case (int) CitectErrorCode.CtErrorCantSwap: return "Can't swap pages from foreground";
        case (int) CitectErrorCode.CtErrorTooManyArgument: return "Too Many arguments for function";
        case (int) CitectErrorCode.CtErrorInvalidComBreak: return "ComBreak is obsolete parameter";
        case (int) CitectErrorCode.CtErrorTagUsingLUV: return "Tag in Last Usable Value";
        case (int) CitectErrorCode.CtErrorTranAuthenticationFailed: return "Tran authentication unsuccessful";
        case (int) CitectErrorCode.CtErrorTranHighwaterMark: return "High watermark reached on Tran";
        case (int) CitectErrorCode.CtWarningPageReduced: return "Reduced size of resized page";
        case (int) CitectErrorCode.CtErrorTooFewArguments: return "Too few arguments";
        case (int) CitectErrorCode.CtErrorNullPointer: return "Null pointer as an argument";
        case (int) CitectErrorCode.CtErrorWSAENETDOWN: return "WSAENETDOWN";
        case (int) CitectErrorCode.CtErrorWSAESHUTDOWN: return "Socket unreachable";
        case (int) CitectErrorCode.CtErrorWSAENETRESET: return "Network reset";
        case (int) CitectErrorCode.CtErrorWSAECONNABORTED: return "Connection aborted";
        case (int) CitectErrorCode.CtErrorWSAECONNRESET: return "Connection reset";
        case (int) CitectErrorCode.CtErrorWSAENOBUFS: return "No buffers available";
        case (int) CitectErrorCode.CtErrorWSAETIMEDOUT: return "Socket timeout";
        case (int) CitectErrorCode.CtErrorWSAECONNREFUSED: return "Connection refused";
        case (int) CitectErrorCode.CtErrorWSAENAMETOOLONG: return "Name too long";
        case (int) CitectErrorCode.CtErrorWSAEHOSTDOWN: return "Host down";
        case (int) CitectErrorCode.CtErrorWSAEHOSTUNREACH: return "Host unreachable";
        // Codes not in the table get a generic text, so the result is never empty.
        default: return "Unknown error.";
      }
    }
  }
}
