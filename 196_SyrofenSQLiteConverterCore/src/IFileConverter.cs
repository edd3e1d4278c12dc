using System.Collections.Generic;

namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Converts one file as the settings describe; returns the notifications of the conversion and
  /// names the resource assemblies that their message keys come from.
  /// </summary>
  public interface IFileConverter
  {
    IEnumerable<IFileConversionUserNotification> ConvertFile(FileConversionSettings settings, out IEnumerable<string> resourceDlls);
  }
}
