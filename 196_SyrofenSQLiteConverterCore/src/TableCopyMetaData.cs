/*
 * Describes one table copy: the source and target table names, the collection and enumeration
 * flags, parent and nested collection table names, and the columns to copy, kept in the order they
 * were added.
 */
using System.Collections.Generic;

namespace Syrofen.SQLiteConverter.Core
{
  public class TableCopyMetaData
  {
    public string FromTableName;
    public string ToTableName;
    public bool IsCollectionTable;
    public bool IsEnumerationTable;
    public string ParentFromTableName;
    public string NestedCollectionTableName;
    private List<string> fieldNamesToCopy;

    public TableCopyMetaData(string fromTableName, string toTableName)
    {
      FromTableName = fromTableName;
      ToTableName = toTableName;
      fieldNamesToCopy = new List<string>();
    }

    public void AddFieldNameToCopy(string fieldName)
    {
      // Duplicates are kept; each call adds one more column.
      fieldNamesToCopy.Add(fieldName);
    }

    /// <summary>
    /// Yields lazily over the live list, so adding a name while enumerating throws
    /// InvalidOperationException.
    /// </summary>
    public IEnumerable<string> GetFieldNamesToCopy()
    {
      foreach (string fieldName in fieldNamesToCopy)
      {
        yield return fieldName;
      }
    }
  }
}
