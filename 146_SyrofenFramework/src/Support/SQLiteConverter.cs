using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SQLiteConverter.Core;

namespace Syrofen.Framework.Support
{
  public class SQLiteConverter
  {
    public SQLiteConverter(HmiProductBeta product, IUserInterface userInterface)
    {
      this.product = product;
      this.userInterface = userInterface;
    }

    /// <summary>
    /// Converts source database to SQLite database if needed.
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="endsWithLeadFileExtension"></param>
    /// <param name="suggestedSqliteFileName"> null if sqlite database name is not known in advance</param>
    /// <param name="sqliteFileName"> Value of the sqlite file name will be as follows:
    /// -If <param name="suggestedSqliteFileName"> is null and <param name="endsWithLeadFileExtension"> is true, 
    ///  value of sqlite file name will be <param name="fileName"> concated with .lpmdb
    /// -Else sqlite file name will be <param name="fileName"></param>
    /// <returns> Returns null if data source does not require it </returns>
    public IList<IUserNotification> ConvertDatabaseToSQLiteIfNeeded(string fileName, bool endsWithLeadFileExtension, string suggestedSqliteFileName, out string sqliteFileName)
    {
      // The out value is set before any early return, so a caller always receives either the
      // suggested name or the computed one.
      sqliteFileName = suggestedSqliteFileName;
      // Returning null means no conversion was attempted; ConcatConversionNotifications treats
      // null as a failed conversion.
      if ( DomainApplicationModel.GetDataSourceConnectionType() != ConnectionType.Sqlite )
        return null;
      var sourceFileName = fileName;
      if ( string.IsNullOrEmpty(suggestedSqliteFileName) )
      {
        sqliteFileName = fileName;

        // With the lead extension, the same base name gets the SQLite extension for the target and
        // the Access extension for the source.
        if ( endsWithLeadFileExtension )
        {
          sqliteFileName += "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Sqlite);
          sourceFileName += "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Jet4pt0);
        }
      }
      else
        sqliteFileName = suggestedSqliteFileName;

      //Check if converted file already exists
      if ( Path.GetExtension(sqliteFileName) == "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Sqlite) && File.Exists(sqliteFileName) )
        return null;
      //check if source file exists
      if ( !File.Exists(sourceFileName) )
        return null;

      var converterFullFileName = GetSQLiteConverterFullFileName();

      // Check if sqlite database converter exists
      if ( !File.Exists(converterFullFileName) )
        return null;

      // Both temp files are created empty here and filled by the converter; the finally block
      // always removes them, even if the start or parse throws.
      string tempLogFile = Path.GetTempFileName();
      string textResourceDllsFile = Path.GetTempFileName();
      try
      {
        var startInfo = new ProcessStartInfo(converterFullFileName,
          String.Format(CultureInfo.InvariantCulture, 
          "/p:{0} /t:\"{1}\" /w:{2} /l:\"{3}\" /x:\"{4}\" /s:true /e:{5} /r:false /c:{6} \"{7}\"", 
          Product, 
          sqliteFileName, 
          WindowLibrary.GetWindowHandleString(UserInterface == null ? null : UserInterface.OwnerWindow), 
          tempLogFile, 
          textResourceDllsFile,
          TestUnitPermission.IsTestUnitRunning() ? "false" : "true",
          System.Threading.Thread.CurrentThread.CurrentUICulture.ToString(),
          sourceFileName));
        // Shell execution is off so the process starts directly from the given path with this
        // working directory.
        startInfo.UseShellExecute = false;
        startInfo.WorkingDirectory = Path.GetDirectoryName(converterFullFileName);

        // Start the process
        var process = Process.Start(startInfo);
        // The call blocks until the converter ends; the log is read only afterwards, so it is
        // complete.
        process.WaitForExit();

        var userNotifications = new List<IUserNotification>();
        // A missing log gives an empty list, which is not null, so the caller does not see this as
        // a failure.
        if ( File.Exists(tempLogFile) )
          ParseSQLiteConverterLogFile(userNotifications, tempLogFile, textResourceDllsFile);

        return userNotifications;
      }
      finally
      {
        if ( File.Exists(tempLogFile) )
          File.Delete(tempLogFile);
        if ( File.Exists(textResourceDllsFile) )
          File.Delete(textResourceDllsFile);
      }
    }

    /// <param name="logFile"> Format for the log file is as follows:
    /// Column0: Source Id (should always be 1)
    /// Column1: FormatVersion (Should always be 3)
    /// Column2: Notification Type (int)
    /// Column3: Notification Level (string)
    /// Column4: Notification MessageKey (string)
    /// Column5: Notification Parameter Prefix (string)
    /// Column6: Notification Parameter Max Suffix (integer)
    /// Column7: Notification Parameter Suffix (string)
    /// Column8: Notification Parameter Count (integer) (if present)
    /// Column9: Reporting level
    /// Column10: Localized string to add to the text manager
    /// Column11-N: Notification Parameters (string)
    /// </param>
    protected void ParseSQLiteConverterLogFile(IList<IUserNotification> userNotifications, string logFile, string textResourceDllsFile)
    {
      using ( StreamReader logFileReader = new StreamReader(logFile, Encoding.UTF8) )
      {
        int index = 0;
        while ( !logFileReader.EndOfStream )
        {
          var lineData = StringLibrary.TokenizeCsv(logFileReader.ReadLine());
          // Lines with fewer than 11 fields carry no notification and are skipped without error;
          // columns 0 and 1 are never read.
          if ( lineData.Length >= 11 )
          {
            // A notification exits
            var notificationArgs = new string[lineData.Length - 11];
            Array.Copy(lineData, 11, notificationArgs, 0, notificationArgs.Length);

            //Decode any ',' that were encoded in the parameters
            for ( int index2 = 0; index2 < notificationArgs.Length; index2++ )
            {
              if ( !string.IsNullOrEmpty(notificationArgs[index2]) )
                notificationArgs[index2] = notificationArgs[index2].Replace(FileConverterBase.EncodedComma, ",");
            }

            var notification = lineData[4];
            if ( string.IsNullOrEmpty(notification) )
            {
              notification = "hdcs_info_sqliteconversion_key" + index;
              index++;
            }

            // Columns 2, 6 and 8 must be integers and column 3 a NotificationLevel name, otherwise
            // parsing throws and the rest of the log is not read.
            var notifi = new StandardUserNotification(int.Parse(lineData[2]), (NotificationLevel)Enum.Parse(typeof(NotificationLevel), lineData[3]), notification, lineData[5], int.Parse(lineData[6]), lineData[7], int.Parse(lineData[8]), notificationArgs);

            if ( !string.IsNullOrEmpty(lineData[10]) )
            {
              var label = lineData[10].Replace(FileConverterBase.EncodedComma, ",");
              TextManager.Current.PutString(notification, label);
              notifi.Label = label;
            }

            // Only notifications at the default reporting level are returned to the caller; the
            // others are still traced below.
            if ( (ReportingLevel)Enum.Parse(typeof(ReportingLevel), lineData[9]) == ReportingLevel.EndUser )
              userNotifications.Add(notifi);

            if ( notifi.Level == NotificationLevel.Error || notifi.Level == NotificationLevel.Warning )
            {
              TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format(CultureInfo.InvariantCulture,
                "SQLite-conversion {0}: {1}", notifi.Level, string.IsNullOrEmpty(notifi.Label) ? TextManager.Current[notifi.MessageKey, notifi.Parameters] : notifi.Label));

              // Under a test run an error aborts parsing by throwing, so later lines and the
              // resource list are not processed.
              if( TestUnitPermission.IsTestUnitRunning() && notifi.Level == NotificationLevel.Error )
                throw new ApplicationException(TextManager.Current[notifi.MessageKey, notifi.Parameters]);
            }
          }
        }

        // Each line names a resource assembly relative to this assembly's directory; names that do
        // not exist there are skipped.
        if ( File.Exists(textResourceDllsFile) )
        {
          string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

          //Load the actual string resource files.
          using ( StreamReader fileReader = new StreamReader(textResourceDllsFile, Encoding.UTF8) )
          {
            while ( !fileReader.EndOfStream )
            {
              string file = fileReader.ReadLine();
              string sourceFile = Path.Combine(directoryName, file);
              if ( File.Exists(sourceFile) )
              {
                try
                {
                  // A failed load is traced and does not stop loading of the remaining files.
                  Assembly.LoadFile(sourceFile);
                }
                catch ( Exception ex )
                {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ConvertDatabaseToSQLiteIfNeeded", ex);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Concats conversion notifications.
    /// </summary>
    public static string ConcatConversionNotifications(IList<IUserNotification> conversionUserNotification)
    {
      if ( conversionUserNotification == null )
        return TextManager.Current["hdca_error_sqlconversionfailed", ""];

      StringBuilder sb = new StringBuilder();
      // Each notification becomes one line of the combined text, which is passed as the parameter
      // of the failure message.
      foreach ( IUserNotification notification in conversionUserNotification )
        sb.AppendLine(TextManager.Current[notification.MessageKey, notification.Parameters]);

      return TextManager.Current["hdca_error_sqlconversionfailed", sb.ToString()];
    }

    protected virtual string GetSQLiteConverterFullFileName()
    {
      return SqliteLibrary.GetSQLiteConverterFullFileName();
    }


    protected IUserInterface UserInterface { get { return userInterface; } }
    protected HmiProductBeta Product { get { return product; } }


    private IUserInterface userInterface;
    private HmiProductBeta product;
  }

  /// <summary>
  /// Class for capturing tracing messages and redirecting to another tool.
  /// </summary>
  class SqlTraceListener : TraceListener
  {
    private SqlLogWriter m_writer;

    public SqlTraceListener(SqlLogWriter writer)
    {
      m_writer = writer;
    }

    public override void Write(string message)
    {
      m_writer.WriteLine(message);
    }
    public override void WriteLine(string message)
    {
      m_writer.WriteLine(message);
    }
  }
}
