/*
 * Builds DataSet shapes from field metadata and turns them to and from bytes.
 * NewCollectionFieldDataTable and AddDataTableColumns build one table per collection field and one
 * per enumerated member that has fields. Each of these tables is joined to its parent table by a
 * cascading relation named after both tables, which GetParentTableFor searches for when it walks
 * back through the DataSet. SerializeCollectionValue writes every table of that DataSet into one
 * framed byte array, and DeserializeCollectionValue loads the tables back in the same order. Other
 * helpers turn comparison operators into text and give fuzzy bounds for doubles.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
  public class DataLibrary
  {
    #region Fields

    /// <summary>
    /// Two-character operators come before their one-character prefixes, so "x&gt;=5" matches
    /// "&gt;=" rather than "&gt;".
    /// </summary>
    public static readonly string[] ComparisonOperators =
        {
            ">=",
            "<=",
            "<>",
            ">",
            "<",
            "=",
        };

    /// <summary>
    /// a double precision comparison epsilon.  the tolerance is the the value
    /// multiplied by the factor.
    /// </summary>
    public const double FuzzyComparisonFactor = 0.000001;
    /// <summary>
    /// SerializeCollectionValue writes these single bytes after each column value, each row and
    /// each table, and the magic number opens and closes the stream.
    /// </summary>
    public const byte CollectionSerializationColumnDelimiter = 7;
    public const byte CollectionSerializationRowDelimiter = 3;
    public const byte CollectionSerializationTableDelimiter = 21;
    public const byte CollectionSerializationMagicNumber = 0xDB;

    #endregion Fields

    #region Methods

    // Public Methods
    
    public static bool ContainsComparisonOperator(string str, ref string compOperator)
    {
      // Returns the first operator in list order found anywhere in str, not the leftmost one: "a>1
      // and b<=2" yields "<=". compOperator is left unchanged when nothing matches.
      for (int i = 0; i < ComparisonOperators.Length; i++)
      {
        int j = str.IndexOf(ComparisonOperators[i]);
        if (j > -1)
        {
          compOperator = ComparisonOperators[i];
          return true;
        }
      }
      return false;
    }

    public static bool IsComparisonOperator(string str)
    {
      // Only a whole operator matches after trimming, so " <> " is true and "<>x" is false.
      string trimmedString = str.Trim();
      for (int i = 0; i < ComparisonOperators.Length; i++)
      {
        if (ComparisonOperators[i] == trimmedString)
        {
          return true;
        }
      }
      return false;
    }

    
    /// <summary>
    /// static function to find the limits for a fuzzy comparison
    /// </summary>
    public static void GetLimitsForFuzzyComparison(double val, out double lower, out double upper)
    {
      // Scales val by one millionth each way: 100 gives 99.9999 and 100.0001, and 0 gives 0 for
      // both. For a negative val the names swap, since -100 gives lower -99.9999 and upper
      // -100.0001.
      lower = val * (1.0 - FuzzyComparisonFactor);
      upper = val * (1.0 + FuzzyComparisonFactor);
    }

    /// <summary>
    /// Makes the table for one collection field. Its name comes from collectionTableNameHandler,
    /// and its extended properties mark it as a collection table and record the field's name and
    /// id.
    /// </summary>
    public static DataTable NewCollectionFieldDataTable(MetaDataCache.FieldTypeRow fieldType, int elementTypeId, string parentFieldName, FieldTypeNameHandler fieldTypeNameHandler, FieldTypeDataTableNameHandler collectionTableNameHandler, EnumeratedMemberDataTableNameHandler enumeratedTableNameHandler)
    {
      // A nested Collection field puts this table in a DataSet beside its own table.
      DataTable dataTable = new DataTable(collectionTableNameHandler(fieldType, elementTypeId));
      dataTable.Locale = CultureInfo.InvariantCulture;
      dataTable.ExtendedProperties["HmiIsCollectionTable"] = true;
      dataTable.ExtendedProperties["HmiCollectionFieldName"] = fieldTypeNameHandler(fieldType.FieldTypeID);
      dataTable.ExtendedProperties["HmiFieldTypeID"] = fieldType.FieldTypeID;

      DataView view = new DataView(fieldType.Table);
      // Finding on this collection's id with EnumeratedTypeMemberParentID 0 picks the fields that
      // belong directly to the collection and leaves out those under an enumerated member.
      view.Sort = "CollectionFieldTypeID, EnumeratedTypeMemberParentID";
      DataRowView[] rowViews = view.FindRows(new object[] { fieldType.FieldTypeID, 0 });
      MetaDataCache.FieldTypeRow[] fields = new MetaDataCache.FieldTypeRow[rowViews.Length];
      for (int i = 0; i < rowViews.Length; i++)
      {
        fields[i] = (MetaDataCache.FieldTypeRow)rowViews[i].Row;
      }

      // Passing true makes the first column ItemID and adds the parentFieldName link column
      // second.
      AddDataTableColumns(dataTable, fields, true, elementTypeId, parentFieldName, fieldTypeNameHandler, collectionTableNameHandler, enumeratedTableNameHandler);
      return dataTable;
    }

    /// <summary>
    /// The result is stored as the flag on each new product row in
    /// DomainDataSetTypeDataBrokerPriv.AddProduct.
    /// </summary>
    internal static bool IsStandardElementType()
    {
        return StandardElementTypePermission.IsGranted();
    }

    /// <summary>
    /// this function returns the String representation of the falgs in Comparision operator
    /// </summary>
    public static string ComparisonOperatorText(ComparisonOperator op)
    {
      // Contains maps to LIKE padded with spaces on both sides; any other value throws
      // IndexOutOfRangeException.
      switch (op)
      {
        case ComparisonOperator.EqualTo: return "=";
        case ComparisonOperator.NotEqualTo: return "<>";
        case ComparisonOperator.GreaterThan: return ">";
        case ComparisonOperator.GreaterThanOrEqualTo: return ">=";
        case ComparisonOperator.LessThan: return "<";
        case ComparisonOperator.LessThanOrEqualTo: return "<=";
        case ComparisonOperator.Contains: return " LIKE ";
      }
      throw new IndexOutOfRangeException();
    }

    public static DataTable GetParentTableFor(DataTable dataTable, DataSet ds)
    {
      // The tables follow a depth first recursive ordering.
      // Least common ancestor in the tree will be nearest result of the
      // search start point (the dataTable in this case).
      int iTable = ds.Tables.IndexOf(dataTable);
      DataRelationCollection relations = ds.Relations;
      DataTableCollection tables = ds.Tables;
      // Walks from the table just before dataTable back to index 0. When dataTable is first, or is
      // not in ds so IndexOf gives -1, the loop never runs and null is returned.
      for (int i = iTable - 1; i >= 0; i--)
      {
        DataTable potentialParent = tables[i];
        // Looks for a relation named in the parent_child form that AddDataTableColumns gives its
        // relations; the name indexer gives null when no relation has that name.
        if (relations[string.Format(CultureInfo.InvariantCulture, "{0}_{1}",
            potentialParent, dataTable.TableName)] != null)
        {
          return potentialParent;
        }
      }
      return null;
    }

    /// <summary>
    /// Refills the whole DataSet of dataTable from a SerializeCollectionValue array and returns
    /// dataTable. A null array leaves everything unchanged, and loaded rows are appended to any
    /// rows already present.
    /// </summary>
    public static DataTable DeserializeCollectionValue(Byte[] bytes, DataTable dataTable)
    {
      if (bytes != null)
      {
        using (MemoryStream ms = new MemoryStream(bytes))
        {
          using (BinaryReader br = new BinaryReader(ms))
          {
            byte magicNumberStart = br.ReadByte();
            // Checks the last byte against the first before parsing; an empty array fails on the
            // first ReadByte with EndOfStreamException.
            ms.Seek(-Marshal.SizeOf(typeof(byte)), SeekOrigin.End);
            byte magicNumberEnd = br.ReadByte();
            if (magicNumberEnd != magicNumberStart ||
                magicNumberStart != CollectionSerializationMagicNumber)
            {
              throw new System.ApplicationException(Syrofen.Support.Support.TextManager.Current["hdd.error.ApplicationExceptionCorruptBinaryStreamInCollectionValue"]);
            }

            // Moves back to just past the opening magic byte, so the table count is read next.
            ms.Seek(Marshal.SizeOf(typeof(byte)), SeekOrigin.Begin);
            DataSet ds = dataTable.DataSet;
            int tableCount = br.ReadInt32();
            // The DataSet must already have the shape that wrote the bytes: the same number of
            // tables and, further down, the same column count in each table, in the same order.
            if (tableCount != ds.Tables.Count)
            {
              throw new System.ApplicationException(Syrofen.Support.Support.TextManager.Current["hdd.error.ApplicationExceptionCorruptBinaryStreamInCollectionValueExpectedTablesDoNotMatch"]);
            }
            for (int iTable = 0; iTable < ds.Tables.Count; iTable++)
            {
              DataTable table = ds.Tables[iTable];
              DataColumnCollection columns = table.Columns;

              // BeginLoadData turns off notifications, index upkeep and constraints while rows go
              // in, and EndLoadData turns them back on after AcceptChanges.
              table.BeginLoadData();
              int columnCount = br.ReadInt32();
              if (columnCount != columns.Count)
              {
                throw new System.ApplicationException(Syrofen.Support.Support.TextManager.Current["hdd.error.ApplicationExceptionCorruptBinaryStreamInCollectionValueExpectedTablesDoNotMatch"]);
              }
              int rowCount = br.ReadInt32();
              for (int iRow = 0; iRow < rowCount; iRow++)
              {
                DataRow row = table.NewRow();
                for (int iColumn = 0; iColumn < columnCount; iColumn++)
                {
                  // Each value is read by its column's own type, so the column order and types
                  // must match the writer's. The delimiter byte after each value is read only to
                  // step past it.
                  row[columns[iColumn]] = DeserializeData(columns[iColumn].DataType, br);
                  byte columnDelimiter = br.ReadByte();
                }
                table.Rows.Add(row);
                byte rowDelimieter = br.ReadByte();
              }
              byte tableDelimiter = br.ReadByte();
              // AcceptChanges leaves the loaded rows Unchanged rather than Added.
              table.AcceptChanges();
              table.EndLoadData();
            }
          }
        }
      }
      return dataTable;
    }

    /// <summary>
    /// Writes the magic byte and the table count. For each table of dataTable's DataSet, in DataSet
    /// order, it writes the column and row counts, then each row's values with a column delimiter
    /// after every value and a row delimiter after every row, then a table delimiter. A closing
    /// magic byte ends the array.
    /// </summary>
    public static byte[] SerializeCollectionValue(DataTable dataTable)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        using (BinaryWriter bw = new BinaryWriter(ms))
        {
          bw.Write(CollectionSerializationMagicNumber);
          DataSet ds = dataTable.DataSet;
          bw.Write(ds.Tables.Count);
          for (int iTable = 0; iTable < ds.Tables.Count; iTable++)
          {
            DataTable table = ds.Tables[iTable];
            DataColumnCollection columns = table.Columns;
            bw.Write(columns.Count);
            bw.Write(table.Rows.Count);
            for (int iRow = 0; iRow < table.Rows.Count; iRow++)
            {
              for (int iColumn = 0; iColumn < table.Columns.Count; iColumn++)
              {
                SerializeData(columns[iColumn].DataType, table.Rows[iRow][iColumn], bw);
                bw.Write(CollectionSerializationColumnDelimiter);
              }
              bw.Write(CollectionSerializationRowDelimiter);
            }
            bw.Write(CollectionSerializationTableDelimiter);
          }
          bw.Write(CollectionSerializationMagicNumber);
        }
        // MemoryStream.ToArray still works after the disposed writer has closed the stream.
        return ms.ToArray();
      }
    }

    // Private Methods

    private static void AddDataTableColumns(DataTable dataTable, MetaDataCache.FieldTypeRow[] fieldTypes, bool isCollectionTable, int elementTypeId, string parentFieldName, FieldTypeNameHandler fieldTypeNameHandler, FieldTypeDataTableNameHandler collectionTableNameHandler, EnumeratedMemberDataTableNameHandler enumeratedTableNameHandler)
    {
      // Column 0 of every table is an auto-incrementing key starting at 1 and marked HmiInternal;
      // the relations below link on it.
      DataColumn column = dataTable.Columns.Add("RowID", typeof(int));
      column.AutoIncrement = true;
      column.AutoIncrementSeed = column.AutoIncrementStep = 1;
      column.ExtendedProperties.Add("HmiInternal", true);
      dataTable.PrimaryKey = new DataColumn[] { column };

      DataColumn parentColumn = null;
      if (isCollectionTable)
      {
        // Collection tables rename the key to ItemID and add the parent link as column 1, which
        // the relation below uses as its child column.
        column.ColumnName = "ItemID";
        parentColumn = dataTable.Columns.Add(parentFieldName, typeof(int));
        parentColumn.ExtendedProperties.Add("HmiInternal", true);
      }

      for (int i = 0; i < fieldTypes.Length; i++)
      {
        MetaDataCache.FieldTypeRow fieldType = fieldTypes[i];
        FieldDataType dataType = (FieldDataType) fieldType.FieldDataType;
        // A collection field gets no column here; it becomes its own table with a cascading
        // relation instead.
        if (dataType == FieldDataType.Collection)
        {
          DataTable collectionDataTable = NewCollectionFieldDataTable(fieldType, elementTypeId, parentFieldName, fieldTypeNameHandler, collectionTableNameHandler, enumeratedTableNameHandler);
          collectionDataTable.ExtendedProperties["HmiFieldTypeTable"] = fieldType.FieldTypeID;
          // A top-level table with no DataSet is put in a new one so that relations can be added.
          if (dataTable.DataSet == null)
            new DataSet().Tables.Add(dataTable);
          dataTable.DataSet.Tables.Add(collectionDataTable);
          ForeignKeyConstraint constraint = dataTable.DataSet.Relations.Add(
              string.Format(CultureInfo.InvariantCulture, "{0}_{1}",
              dataTable.TableName, collectionDataTable.TableName),
              dataTable.Columns[0],
              collectionDataTable.Columns[1]).ChildKeyConstraint;
          // Cascade rules make a delete, a key update, or an accept or reject on a parent row
          // carry over to its collection rows.
          constraint.DeleteRule = Rule.Cascade;
          constraint.UpdateRule = Rule.Cascade;
          constraint.AcceptRejectRule = AcceptRejectRule.Cascade;
        }
        else
        {
          DataColumn dc = dataTable.Columns.Add(fieldTypeNameHandler(fieldType.FieldTypeID),
            TypeLibrary.TypeFromFieldDataType(dataType));
          dc.ExtendedProperties.Add("HmiFieldTypeID", fieldType.FieldTypeID);
          // Marks reference columns, whose id 0 (none) the SQLite brokers store as NULL.
          if (dataType == FieldDataType.Referenced)
            dc.ExtendedProperties.Add("HmiReferenced", true);
          // The column default is parsed from the field type's stored default string.
          dc.DefaultValue = TypeLibrary.DeserializeFromString((FieldDataType)fieldType.FieldDataType,
              fieldType.DefaultValue);
        }
        // Besides its own column, an enumerated field gets one table for each member that has
        // fields, linked key to key.
        if(dataType == FieldDataType.Enumerated)
        {
          if(dataTable.DataSet == null)
          {
            // if we're the parent table, set us up as part of a dataset
            new DataSet().Tables.Add(dataTable);
          }
          DataSet ds = dataTable.DataSet;
          DataTable[] enumeratedMemberTables = NewEnumeratedFieldMemberDataTables((MetaDataCache.FieldTypeDataTable)fieldType.Table, fieldType.GetEnumeratedTypeMemberRows(), ds, elementTypeId, parentFieldName, fieldTypeNameHandler, collectionTableNameHandler, enumeratedTableNameHandler);
          foreach(DataTable memberTable in enumeratedMemberTables)
          {
            DataColumn parentTableColumn = dataTable.Columns[0];
            DataColumn childTableColumn = memberTable.Columns[0];
            ForeignKeyConstraint theConstraint = ds.Relations.Add(
                string.Format(CultureInfo.InvariantCulture, "{0}_{1}",
                dataTable.TableName, memberTable.TableName),
                parentTableColumn,
                childTableColumn).ChildKeyConstraint;
            theConstraint.DeleteRule =
                theConstraint.UpdateRule = Rule.Cascade;
            theConstraint.AcceptRejectRule = AcceptRejectRule.Cascade;
            // The member table's key column 0, now the child end of the relation, is renamed to
            // parentFieldName.
            memberTable.Columns[0].ColumnName = parentFieldName;
          }
        }
      }
    }

    /// <summary>
    /// Builds tables for an enumerated field's members, skipping members that have no fields, and
    /// returns only the tables it built.
    /// </summary>
    private static DataTable[] NewEnumeratedFieldMemberDataTables(MetaDataCache.FieldTypeDataTable fieldTypes, MetaDataCache.EnumeratedTypeMemberRow[] members, DataSet dataSet, int elementTypeId, string parentFieldName, FieldTypeNameHandler fieldTypeNameHandler, FieldTypeDataTableNameHandler collectionTableNameHandler, EnumeratedMemberDataTableNameHandler enumeratedTableNameHandler)
    {
      System.Collections.IList nonEmptyTables = new System.Collections.ArrayList();
      DataView view = new DataView(fieldTypes);
      // Field types are found by an EnumeratedTypeMemberParentID equal to the member id.
      view.Sort = "EnumeratedTypeMemberParentID";
      for (int i = 0; i < members.Length; i++)
      {
        MetaDataCache.EnumeratedTypeMemberRow member = members[i];
        DataRowView[] rowViews = view.FindRows(member.EnumeratedTypeMemberID);
        if(rowViews.Length > 0)     // don't construct a data table if there are no column rows
        {
          DataTable enumeratedDataTable = new DataTable(enumeratedTableNameHandler(member, elementTypeId));
          enumeratedDataTable.Locale = CultureInfo.InvariantCulture;
          nonEmptyTables.Add(enumeratedDataTable);
          // The table joins the DataSet before its columns are built, so any nested tables it
          // creates are added after it.
          dataSet.Tables.Add(enumeratedDataTable);
          MetaDataCache.FieldTypeRow[] fields = new MetaDataCache.FieldTypeRow[rowViews.Length];
          for (int j = 0; j < rowViews.Length; j++)
          {
            fields[j] = (MetaDataCache.FieldTypeRow)rowViews[j].Row;
          }
          // Passing false keeps RowID as the key and adds no parent column; the caller links and
          // renames column 0 instead.
          AddDataTableColumns(enumeratedDataTable, fields, false, elementTypeId, parentFieldName, fieldTypeNameHandler, collectionTableNameHandler, enumeratedTableNameHandler);
        }
      }
      DataTable[] returnTables = new DataTable[nonEmptyTables.Count];
      nonEmptyTables.CopyTo(returnTables, 0);
      return returnTables;
    }

    /// <summary>
    /// Reverses SerializeData for the same four types: Int32.MinValue and a set null flag come back
    /// as DBNull, while a double and a string are returned as read, so NaN stays NaN and an empty
    /// string stays empty. Any other column type throws IndexOutOfRangeException.
    /// </summary>
    private static object DeserializeData(Type type, BinaryReader br)
    {
      if (type == typeof(double))
      {
        return br.ReadDouble();
      }
      else if (type == typeof(string))
      {
        return br.ReadString();
      }
      else if (type == typeof(int))
      {
        int data = br.ReadInt32();
        if (data == System.Int32.MinValue)
        {
          return System.DBNull.Value;
        }
        else
        {
          return data;
        }
      }
      else if (type == typeof(bool))
      {
        bool isNull = br.ReadBoolean();
        bool data = br.ReadBoolean();
        if (isNull)
        {
          return System.DBNull.Value;
        }
        else
        {
          return data;
        }
      }
      throw new System.IndexOutOfRangeException();
    }

    /// <summary>
    /// Writes double, string, int and bool values, turning DBNull into NaN, an empty string,
    /// Int32.MinValue, or a true null flag followed by false. BinaryWriter length-prefixes each
    /// string, and every bool takes two bytes with the null flag first. Other types throw
    /// IndexOutOfRangeException.
    /// </summary>
    private static void SerializeData(Type type, object data, BinaryWriter bw)
    {
      if (type == typeof(double))
      {
        if (data == System.DBNull.Value)
        {
          bw.Write(System.Double.NaN);
        }
        else
        {
          bw.Write((double)data);
        }
      }
      else if (type == typeof(string))
      {
        if (data == System.DBNull.Value)
        {
          bw.Write(string.Empty);
        }
        else
        {
          bw.Write((string)data);
        }
      }
      else if (type == typeof(int))
      {
        if (data == System.DBNull.Value)
        {
          bw.Write(System.Int32.MinValue);
        }
        else
        {
          bw.Write((int)data);
        }
      }
      else if (type == typeof(bool))
      {
        if (data == System.DBNull.Value)
        {
          bw.Write(true);
          bw.Write(false);
        }
        else
        {
          bw.Write(false);
          bw.Write((bool)data);
        }
      }
      else
      {
        throw new System.IndexOutOfRangeException();
      }
    }

    #endregion Methods

    /// <summary>
    /// The private constructor keeps this all-static class from being instantiated.
    /// </summary>
    private DataLibrary()
    {
    }
  }
}
