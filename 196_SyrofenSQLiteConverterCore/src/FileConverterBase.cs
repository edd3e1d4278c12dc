/*
 * Base for converters that turn a Jet source file into a SQLite target, with a shared run sequence
 * and a list of user notifications. ConvertFile first checks that the source exists. It then
 * overwrites the target with the subclass's prototype database, makes the target writable and
 * calls ConvertFileImpl. Failures there are recorded and rethrown as FileConvertionException.
 * After that, result files named by the subclass are optionally renamed or copied. The run ends
 * with the elapsed time added to the notifications, which are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  public abstract class FileConverterBase : IFileConverter, IUserNotificationManager
  {
    public static readonly string EncodedComma = "&comma;";
    private IDataSource sqliteDataSource;
    private ISubSchemaUpdaterFactory subSchemaUpdaterFactory;
    /// <summary>
    /// Collected across the whole run; the same list object is handed out by
    /// ConversionUserNotifications and to FileConvertionException.
    /// </summary>
    private List<IFileConversionUserNotification> conversionNotifications = new List<IFileConversionUserNotification>();
    protected readonly string MDBExtension = ".mdb";

    public FileConverterBase(ISubSchemaUpdaterFactory subSchemaUpdaterFactory)
    {
      this.subSchemaUpdaterFactory = subSchemaUpdaterFactory;
    }

    public IEnumerable<IFileConversionUserNotification> ConvertFile(FileConversionSettings settings, out IEnumerable<string> resourceDlls)
    {
      int startTicks = Environment.TickCount;

      if (! File.Exists(settings.SourceFileName))
      {
        throw new FileNotFoundException(settings.SourceFileName);
      }

      resourceDlls = GetResourceDlls();

      try
      {
        // The target always starts as a fresh copy of the prototype, overwriting any existing
        // file.
        File.Copy(SqlitePrototypeFileName, settings.TargetFileName, true);
        FileLibrary.SetReadWriteSafely(settings.TargetFileName);
        ConvertFileImpl(settings);
      }
      catch (Exception ex)
      {
        AddUserNotification(Syrofen.Support.User.NotificationLevel.Error, ReportingLevel.EndUser, "hsc_error_ConversionError", ex.Message);
        // Carries the notifications gathered so far and the resource DLL names, so callers can
        // still show the messages.
        throw new FileConvertionException(TextManager.Current["hsc_error_ConversionError", ex.Message], ex, ConversionUserNotifications, resourceDlls);
      }

      if (settings.ProcessResultFiles)
      {
        try
        {
          // A failure here is only a warning, because the main conversion has already succeeded.
          ProcessResultFiles(GetResultFileNames(settings), settings);
        }
        catch (Exception ex)
        {
          AddUserNotification(NotificationLevel.Warning, ReportingLevel.EndUser, ex);
        }
      }

      int ticks = Environment.TickCount - startTicks;
      // Whole seconds: 2500 ticks give 2500 / 1000 = 2.
      AddUserNotification(NotificationLevel.Information, ReportingLevel.EndUser, "hsc_info_TimeElapsed", ticks / 1000);
      return ConversionUserNotifications;
    }

    public IFileConversionUserNotification AddUserNotification(NotificationLevel level, ReportingLevel reportingLevel, string messageKey, params object[] parameters)
    {
      IFileConversionUserNotification notification = new FileConversionUserNotification(level, reportingLevel, messageKey, parameters);
      ConversionUserNotifications.Add(notification);
      return notification;
    }

    /// <summary>
    /// The notification has an empty message key, and its label is the exception message.
    /// </summary>
    public IFileConversionUserNotification AddUserNotification(NotificationLevel level, ReportingLevel reportingLevel, Exception ex)
    {
      FileConversionUserNotification notification = new FileConversionUserNotification(level, reportingLevel, string.Empty);
      notification.Label = ex.Message;
      ConversionUserNotifications.Add(notification);
      return notification;
    }

    protected abstract IDataSource NewDataSource(ConnectionType connectionType);

    protected abstract void ConvertFileImpl(FileConversionSettings settings);

    protected abstract string SqlitePrototypeFileName { get; }

    protected virtual IEnumerable<string> GetResourceDlls()
    {
      Assembly thisAssembly = Assembly.GetExecutingAssembly();
      string dllName = Path.GetFileName(thisAssembly.Location);
      return new List<string>() { dllName };
    }

    protected virtual IEnumerable<string> GetResultFileNames(FileConversionSettings settings)
    {
      return new List<string>(0);
    }

    /// <summary>
    /// All connection properties are set before Initialize and Open. The data source must also
    /// implement IDataSourceMessaging, or the cast throws InvalidCastException.
    /// </summary>
    protected void OpenDataSource(IDataSourceConnection dataSource, string fileName, ConnectionType connType,
      IProgressIndicator progressIndicator)
    {
      dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, connType);
      dataSource.SetConnectionProperty(ConnectionProperty.IsGeospatialEnabled, true);
      dataSource.SetConnectionProperty(ConnectionProperty.DBConversionEnabled, true);
      dataSource.SetConnectionProperty(ConnectionProperty.FileName, fileName);
      ((IDataSourceMessaging) dataSource).Initialize(null, progressIndicator);
      dataSource.Open();
    }

    /// <summary>
    /// Removes the last ".mdb", matched case-insensitively, wherever it appears: "Run.MDB" becomes
    /// "Run" and "a.mdb.txt" becomes "a.txt". A name without it comes back unchanged.
    /// </summary>
    protected virtual string GetTargetResultFileName(string sourceResultFileName)
    {
      int mdbIndex = sourceResultFileName.ToLowerInvariant().LastIndexOf(MDBExtension);

      if (mdbIndex < 0)
      {
        return sourceResultFileName;
      }

      return sourceResultFileName.Substring(0, mdbIndex) + sourceResultFileName.Substring(mdbIndex + MDBExtension.Length);
    }

    protected ISubSchemaUpdaterFactory SubSchemaUpdaterFactory
    {
      get
      {
        return subSchemaUpdaterFactory;
      }
    }

    /// <summary>
    /// Created on first use through the subclass's NewDataSource and reused afterwards.
    /// </summary>
    protected IDataSource SqliteDataSource
    {
      get
      {
        if (sqliteDataSource == null)
        {
          sqliteDataSource = NewDataSource(ConnectionType.Sqlite);
        }

        return sqliteDataSource;
      }
    }

    protected IList<IFileConversionUserNotification> ConversionUserNotifications
    {
      get
      {
        return conversionNotifications;
      }
    }

    private void ProcessResultFiles(IEnumerable<string> resultFileNames, FileConversionSettings settings)
    {
      foreach (string resultFileName in resultFileNames)
      {
        string targetResultFileName = GetTargetResultFileName(resultFileName);

        // Files whose names don't change are left alone.
        if (targetResultFileName == resultFileName)
        {
          continue;
        }

        if (settings.CopyResultFiles)
        {
          File.Copy(resultFileName, targetResultFileName, true);
        }
        else
        {
          // The existing target is deleted first because File.Move throws when the destination
          // already exists.
          if (File.Exists(targetResultFileName))
          {
            File.Delete(targetResultFileName);
          }

          File.Move(resultFileName, targetResultFileName);
        }
      }
    }
  }
}
