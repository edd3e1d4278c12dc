using System.Collections.Generic;
using System.IO;
using Syrofen.Shapefile;

namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// Implements the basic database/model synchronization, but differs
  /// from <see cref="HmShapefileExternalDatabaseType2"/> by reading and writing
  /// snapshots, rather than shapefiles directly.
  /// </summary>
  public class HmSnapshotExternalDatabaseType : HmShapefileExternalDatabaseType2
  {
    /// <seealso cref="HmShapefileExternalDatabaseType2.HmShapefileExternalDatabaseType2"/>
    public HmSnapshotExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid,
        string alabel, string aextension)
      : base(aenumid, alabel, aextension)
    {
    }


    #region Overridable members

    /// <seealso cref="IExternalDatabaseType.ShouldCompareFieldnamesInsensitively"/>
    public override bool ShouldCompareFieldnamesInsensitively
    {
      // Snapshot field names are matched exactly, unlike plain shapefiles.
      get { return false; }
    }

    /// <summary>
    /// Reads the field names out of the shapefile's DBF, maps them to the known
    /// snapshot field names (if possible), and returns them...
    /// </summary>
    /// <remarks>
    /// The caller will assume the column labels for the resulting dataset
    /// are the same as the names returned by this method, and will
    /// not fail gracefully if the array is the wrong size...
    /// </remarks>
    /// <param name="source"></param>
    protected override string[] GetFieldNames(ShapefileDataSource source)
    {
      string[] result = base.GetFieldNames(source);

      // Need to get the actual names used in the snapshot xml file, if present
      SnapshotFieldMapper fieldMapper = new SnapshotFieldMapper();
      IDictionary<string, string> mapping;
      // The mapping is read from a sidecar file named after the shapefile with a snp.xml
      // extension.
      mapping = fieldMapper.GetShapefileFieldMapping(Path.ChangeExtension(source.FileName, "snp.xml"));
      if (mapping != null)
      {
        for (int i = 0; i < result.Length; i++)
        {
          string friendlyName;
          // Unmapped names keep their DBF spelling, so the array keeps its length and order, as
          // the caller relies on.
          if (!mapping.TryGetValue(result[i], out friendlyName))
          {
            friendlyName = result[i];
          }

          result[i] = friendlyName;
        }
      }

      return result;
    }

    /// <seealso cref="HmShapefileExternalDatabaseType2.NewShapefileDataSourceReader"/>
    protected override ShapefileDataSourceReader NewShapefileDataSourceReader()
    {
      // Every layer this type opens is a snapshot reader instead of a plain shapefile reader.
      return new SnapshotDataSourceReader();
    }

    #endregion
  }
}
