/*
 * Copies selection-set data from a Jet database into SQLite, working as a specialised type
 * converter on top of the shared field-type walk. The base class groups field types into tables
 * and calls the name hooks here. Every plain field maps to the single HMISelectionSet table, and
 * collection members map to per-collection tables named from the element type given at
 * construction. For each table, the converter builds a Jet query that drops rows whose modeling
 * element is marked deleted. Main-table rows go through the update path, and collection or
 * enumeration rows are copied.
 */
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DaoInterop;
using Syrofen.SQLite;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  public class DomainSelectionSetTypeConverter : DomainTypeConverterBase<IModelingElementType>
  {
    /// <summary>
    /// The element type used for collection table names; the collection-name hooks read this
    /// instead of their type parameter.
    /// </summary>
    private ModelingElementType modelingElementType;

    public DomainSelectionSetTypeConverter(FileConverterBase fileConverter, ModelingElementType modelingElementType)
      : base(fileConverter)
    {
      this.modelingElementType = modelingElementType;
    }

    protected ModelingElementType ModelingElementType
    {
      get
      {
        return modelingElementType;
      }
    }

    protected override string GetJetDataTableName(IModelingElementType modelingElementType, IFieldType fieldType)
    {
      return "HMISelectionSet";
    }

    protected override string GetSQLiteDataTableName(IModelingElementType modelingElementType, IFieldType fieldType)
    {
      return "HMISelectionSet";
    }

    protected override string GetJetCollectionTableName(IModelingElementType modelingElementType, IFieldType fieldType)
    {
      return DaoModelingElementFieldTypeDataBroker.GetCollectionAttributeTableName(ModelingElementType, fieldType.ParentCollectionFieldType.Name);
    }

    protected override string GetSQLiteCollectionTableName(IModelingElementType modelingElementType, IFieldType fieldType)
    {
      return SqliteSchemaUpdaterBase.GetModelingElementCollectionTableName(ModelingElementType, fieldType.ParentCollectionFieldType.Name);
    }

    /// <summary>
    /// Enumerated member fields are not supported; because the base walk calls this while grouping
    /// fields, such a field raises NotSupportedException out of ProcessFieldTypes, outside
    /// ProcessTable's catch.
    /// </summary>
    protected override string GetJetEnumMemberTableName(IModelingElementType modelingElementType, IFieldType fieldType)
    {
      throw new NotSupportedException();
    }

    protected override string GetSQLiteEnumMemberTableName(IModelingElementType modelingElementType, IFieldType fieldType)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// For a main table with fields A and B the result is SELECT
    /// [SelectionSetID],[HMISelectionSet].[A],[HMISelectionSet].[B] FROM [HMISelectionSet] INNER
    /// JOIN HMIModelingElement ON [HMISelectionSet].SelectionSetID = HMIModelingElement.ElementID
    /// WHERE HMIModelingElement.IsDeleted = False ORDER BY SelectionSetID.
    /// </summary>
    protected override string GetCopyTableSQL(TableCopyMetaData table)
    {
      StringBuilder fieldList = new StringBuilder();
      fieldList.Append("SELECT [");

      // Collection tables lead with ItemID, so the key column comes first, followed by the owning
      // SelectionSetID.
      if (table.IsCollectionTable)
      {
        fieldList.Append(table.FromTableName);
        fieldList.Append("].ItemID,[");
      }

      fieldList.Append("SelectionSetID],");

      foreach (string fieldName in table.GetFieldNamesToCopy())
      {
        fieldList.Append('[');
        fieldList.Append(table.FromTableName);
        fieldList.Append("].[");
        fieldList.Append(fieldName);
        fieldList.Append("],");
      }

      // Drops the trailing comma left by the last column; with no fields it drops the one after
      // SelectionSetID, so the query stays valid.
      fieldList.Remove(fieldList.Length - 1, 1);
      fieldList.Append(String.Format(CultureInfo.InvariantCulture, " FROM [{0}] INNER JOIN HMIModelingElement "
        + "ON [{0}].SelectionSetID = HMIModelingElement.ElementID WHERE HMIModelingElement.IsDeleted = False ORDER BY ", new object[] { table.FromTableName }));
      // Collection rows are ordered by item and main rows by selection set, matching each table's
      // leading key column.
      fieldList.Append(table.IsCollectionTable ? "ItemID" : "SelectionSetID");

      return fieldList.ToString();
    }

    /// <summary>
    /// Ignores isSubSchema, unlike the base version. Main-table rows always take the update path,
    /// keyed by the first SQLiteKeyColumnCount columns (SelectionSetID by default).
    /// </summary>
    protected override void ProcessTable(TableCopyMetaData table, DaoDatabase jetDb, SQLiteConnection toConn, bool isSubSchema, IProgressIndicator progressIndicator)
    {
      try
      {
        if (table.IsCollectionTable || table.IsEnumerationTable)
        {
          ConverterLibrary.CopyDataFromQuery(jetDb, GetCopyTableSQL(table), toConn, table.ToTableName, progressIndicator, FileConverter);
        }
        else
        {
          ConverterLibrary.UpdateDataFromQuery(jetDb, GetCopyTableSQL(table), SQLiteKeyColumnCount(table), toConn, table.ToTableName, progressIndicator, FileConverter);
        }
      }
      catch (Exception ex)
      {
        FileConverter.AddUserNotification(NotificationLevel.Error, ReportingLevel.EndUser, ex);
      }
    }
  }
}
