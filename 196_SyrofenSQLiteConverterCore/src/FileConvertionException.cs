/*
 * Conversion failure that carries the notifications collected before the failure and the resource
 * DLL names, so callers can still report them.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.SQLiteConverter.Core
{
  public class FileConvertionException : ApplicationException
  {
    private IEnumerable<string> resourceDlls;
    private IList<IFileConversionUserNotification> conversionNotifications;

    public FileConvertionException(string message, Exception innerException, IList<IFileConversionUserNotification> conversionNotifications, IEnumerable<string> resourceDlls)
      : base(message, innerException)
    {
      this.resourceDlls = resourceDlls;
      this.conversionNotifications = conversionNotifications;
    }

    public IList<IFileConversionUserNotification> ConversionUserNotifications
    {
      get
      {
        return conversionNotifications;
      }
    }

    public IEnumerable<string> ResourceDlls
    {
      get
      {
        return resourceDlls;
      }
    }
  }
}
