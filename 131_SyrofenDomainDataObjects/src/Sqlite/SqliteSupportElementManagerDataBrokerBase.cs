/*
 * Stores and reads support elements of one support element type in SQLite, adding a
 * HMISupportElement row and a per-type row to the modeling-element row that the base broker
 * manages. Each instance is tied to the type ID given to its constructor. The abstract
 * PrototypeValue splits elements into prototype and ordinary sets, and most queries filter on it.
 * Add, Copy, Delete and Restore call the base class first and then touch HMISupportElement, so the
 * base row exists before dependent rows are written and the base result decides whether deletes
 * and restores go on. The command-text overrides send a field to its attribute table when it
 * belongs to this type, or back to the base for modeling-element fields, and missing attribute
 * rows are filled in before bulk updates.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Syrofen.Support.OOP;
using System.Text;

using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  /// <summary>
  /// Abstract because subclasses must supply PrototypeValue, which decides whether the broker works
  /// on prototype rows or on ordinary ones.
  /// </summary>
  public abstract class SqliteSupportElementManagerDataBrokerBase :
            SqliteModelingElementManagerDataBrokerBase,
            ISupportElementManagerDataBroker
  {
    #region ISupportElementManagerDataBroker Members

    /// <summary>
    /// Creates a support element in three steps: the base class inserts the modeling-element row
    /// and returns its ID, a HMISupportElement row is inserted with that same ID, and then a row is
    /// inserted into the type's own table. A row count other than one at either insert throws
    /// ApplicationException.
    /// </summary>
    public override int Add(string label, int domainDataSetID, int typeID)
    {
      // The base-assigned ID becomes the primary key in both dependent tables, so this call has to
      // run before either insert.
      int newRecID = base.Add(label, domainDataSetID, typeID);

      string sqlText =
        "INSERT INTO HMISupportElement " +
        "(SupportElementID, SupportElementTypeID, IsPrototype, " +
        "EngineeringReferenceGuid, DateModified, DomainDataSetID) " +
        "VALUES (@SupportElementID, @SupportElementTypeID, @IsPrototype, " +
        "@EngineeringReferenceGuid, @DateModified, @DomainDataSetID);";

      SQLiteCommand command;
      // A false result means the command was just created under this key, so parameters are
      // declared only then; later calls reuse the cached command and only reassign the values
      // below.
      if (!this.CachedCommand(
        "SqliteSupportElementManagerDataBrokerBase.Add",
        sqlText, out command))
      {
        command.Parameters.Add(NewParameter("@SupportElementID", DbType.Int32));
        command.Parameters.Add(NewParameter("@SupportElementTypeID", DbType.Int32));
        command.Parameters.Add(NewParameter("@IsPrototype", DbType.Boolean));
        command.Parameters.Add(NewParameter("@EngineeringReferenceGuid", DbType.Guid));
        command.Parameters.Add(NewParameter("@DateModified", DbType.DateTime));
        command.Parameters.Add(NewParameter("@DomainDataSetID", DbType.Int32));
      }

      command.Parameters["@SupportElementID"].Value = newRecID;
      command.Parameters["@SupportElementTypeID"].Value = this.SupportElementTypeID;
      command.Parameters["@IsPrototype"].Value = this.PrototypeValue;
      // Each new element gets a fresh engineering reference GUID, whereas Copy carries over the
      // source element's GUID.
      command.Parameters["@EngineeringReferenceGuid"].Value = Guid.NewGuid();
      // Local time, not UTC.
      command.Parameters["@DateModified"].Value = DateTime.Now;
      command.Parameters["@DomainDataSetID"].Value = domainDataSetID;

      if (1 != command.ExecuteNonQuery())
      {
        throw new ApplicationException();
      }

      //Now add a related record.

      SQLiteCommand command2;
      // The cache key includes the type ID because the SQL names a type-specific table.
      // AddTypedRecordCommandText supplies both the text and the parameter, so nothing is declared
      // here before the value is set.
      this.CachedCommand(
        "SqliteSupportElementManagerDataBrokerBase.Add" + this.SupportElementTypeID.ToString(),
        new CommandTextDelegate(this.AddTypedRecordCommandText),
        null, out command2);

      command2.Parameters["@SupportElementID"].Value = newRecID;

      if (1 != command2.ExecuteNonQuery())
      {
        throw new ApplicationException();
      }

      return newRecID;
    }

    /// <summary>
    /// Duplicates element id under a new ID. The base copies the modeling-element row. The
    /// HMISupportElement row is then copied with the new ID, this broker's type ID and this
    /// broker's prototype flag, while the source's reference GUID, modification date and data set
    /// are kept. Finally, CopyRecordImpl copies the typed record, using callbacks that name the
    /// enumerated-member and collection tables.
    /// </summary>
    public override int Copy(int id, int elementTypeID)
    {
      int newID = base.Copy(id, elementTypeID);

      //HMIModelingElement handles adding the appropriate row to HMIModelingElement so we do not need to do
      //so here as well, just the attribute tables have to be modified here.

      string command =
        string.Format(CultureInfo.InvariantCulture,
            "INSERT INTO HMISupportElement " +
              "(" +
                "SupportElementID, " +
                "SupportElementTypeID, " +
                "IsPrototype, " +
                "EngineeringReferenceGuid, " +
                "DateModified, " +
                "DomainDataSetID" +
              ") " +
              "SELECT {0}, {1}, {2}, EngineeringReferenceGuid, DateModified, DomainDataSetID FROM " +
                "HMISupportElement " +
              "WHERE SupportElementID = {3};",
          newID,
          this.SupportElementTypeID,
          SqliteLibrary.GetStringForBoolean(PrototypeValue),
          id);

      using (SQLiteCommand cmd = this.NewCommand(command))
      {
        // Zero rows here means element id has no HMISupportElement row to copy from.
        if (1 != cmd.ExecuteNonQuery())
        {
          throw new ApplicationException();
        }
      }

      //Copy typed records to other typed record tables.

      //Get the name of the type.

      string supportElementTypeName = this.DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID);

      //Get a list of HmIDs corresponding to the field types that belong to the field.

      var fieldTypeIDs = DataConnection.SupportElementFieldTypeDataBroker.FieldTypeIDs(SupportElementTypeID);

      //Copy all non-collection fields by manually constructing a SQL command from field types.

      this.CopyRecordImpl(SqliteSupportElementTypeSchemaUpdater.GetSupportElementTableName(supportElementTypeName), "SupportElementID",
          delegate(string fieldName, string typeName)
          {
            //Skip the primary key field (we already changed the value of this field for new row).

            string fieldNameUpper = fieldName.ToUpper(CultureInfo.InvariantCulture);

            // The key column is compared in upper case, so any casing of SupportElementID is
            // excluded from the copied columns.
            return fieldNameUpper != "SUPPORTELEMENTID";
          },
          id, newID, fieldTypeIDs, true,
          DataConnection.SupportElementFieldTypeDataBroker,
          DataConnection.SupportElementEnumeratedTypeMemberDataBroker,
          enumMemberId =>
              SqliteSupportElementTypeSchemaUpdater.GetEnumeratedMemberTableName(supportElementTypeName,
                  this.DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId),
          fieldTypeId =>
              SqliteSupportElementTypeSchemaUpdater.GetCollectionTableName(supportElementTypeName,
                  this.DataConnection.SupportElementFieldTypeDataBroker.GetName(fieldTypeId)));

      return newID;
    }

    /// <summary>
    /// Counts the non-deleted elements of this type and prototype flag in one data set. IsDeleted
    /// is fixed to false when the parameter is created and is never reassigned, so it stays false
    /// on every later cached call.
    /// </summary>
    public override int Count(int domainDataSetID)
    {
      string sqlText =
        "SELECT COUNT(*) FROM HMISupportElement " +
        "WHERE " +
          "SupportElementTypeID = @SupportElementTypeID AND " +
          "DomainDataSetID = @DomainDataSetID AND " +
          "IsPrototype = @IsPrototype AND " +
          "IsDeleted = @IsDeleted;";

      SQLiteCommand command;
      if (!this.CachedCommand(
        "SqliteSupportElementManagerDataBrokerBase.Count",
        sqlText, out command))
      {
        command.Parameters.Add(NewParameter("@SupportElementTypeID", DbType.Int32));
        command.Parameters.Add(NewParameter("@DomainDataSetID", DbType.Int32));
        command.Parameters.Add(NewParameter("@IsPrototype", DbType.Boolean));
        command.Parameters.Add(NewParameter("@IsDeleted", DbType.Boolean, false));
      }

      command.Parameters["@SupportElementTypeID"].Value = this.SupportElementTypeID;
      command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
      command.Parameters["@IsPrototype"].Value = this.PrototypeValue;

      int? result = null;

      // When ExecuteInt32 returns false, an exception is thrown rather than a count of zero being
      // returned.
      if (!command.ExecuteInt32(ref result))
      {
        throw new ArgumentException();
      }

      return result.Value;
    }

    /// <summary>
    /// True only when the base broker reports the element and a HMISupportElement row with the same
    /// ID has this broker's prototype flag. Neither the type ID nor IsDeleted is checked in this
    /// query.
    /// </summary>
    public override bool Exists(int id)
    {
      if (base.Exists(id))
      {
        string sqlText =
          "SELECT 1 FROM " +
            "HMISupportElement " +
            "WHERE SupportElementID = @SupportElementID " +
            "AND IsPrototype = @IsPrototype;";

        SQLiteCommand command;
        if (!this.CachedCommand(
          "SqliteSupportElementManagerDataBrokerBase.Exists",
          sqlText, out command))
        {
          command.Parameters.Add(NewParameter("@SupportElementID", DbType.Int32));
          command.Parameters.Add(NewParameter("@IsPrototype", DbType.Boolean));
        }

        command.Parameters["@SupportElementID"].Value = id;
        command.Parameters["@IsPrototype"].Value = this.PrototypeValue;

        int? result = null;

        // The value read into result is discarded; only whether ExecuteInt32 succeeded matters.
        return command.ExecuteInt32(ref result);
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Lists the IDs of non-deleted elements of this type, prototype flag and data set. All values
    /// are formatted straight into the SQL text, and CachedCount for the same data set and type is
    /// passed to GetHmIDCollection together with the command.
    /// </summary>
    public override HmIDCollection ElementIDs(int domainDataSetID)
    {
      string sqlText =
        String.Format(CultureInfo.InvariantCulture,
          "SELECT SupportElementID " +
          "FROM HMISupportElement " +
          "WHERE IsDeleted = {0} AND IsPrototype = {1} AND SupportElementTypeID = {2} " +
          "AND DomainDataSetID = {3};",
          SqliteLibrary.FalseKeyword, SqliteLibrary.GetStringForBoolean(this.PrototypeValue),
          this.SupportElementTypeID, domainDataSetID);

      using (SQLiteCommand command = this.NewCommand(sqlText))
      {
        return SqliteLibrary.GetHmIDCollection(command, this.CachedCount(domainDataSetID, SupportElementTypeID));
      }
    }

    /// <summary>
    /// Soft delete. IsDeleted is set to true in HMISupportElement only after the base delete
    /// succeeds. The result is true only when exactly one row changed, so a missing
    /// HMISupportElement row gives false even though the base delete has already run.
    /// </summary>
    public override bool Delete(int id, int typeID)
    {
      if (base.Delete(id, typeID))
      {
        string command =
          String.Format(CultureInfo.InvariantCulture,
            "UPDATE HMISupportElement SET IsDeleted = {0} WHERE SupportElementID = {1};",
            SqliteLibrary.TrueKeyword, id);

        using (SQLiteCommand cmd = this.NewCommand(command))
        {
          return 1 == cmd.ExecuteNonQuery();
        }
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Reverses Delete: after the base restore succeeds, IsDeleted is set back to false, and the
    /// result is true only if exactly one row changed.
    /// </summary>
    public override bool Restore(int id, int typeID)
    {
      if (base.Restore(id, typeID))
      {
        string command =
          String.Format(CultureInfo.InvariantCulture,
            "UPDATE HMISupportElement SET IsDeleted = {0} WHERE SupportElementID = {1};",
            SqliteLibrary.FalseKeyword, id);

        using (SQLiteCommand cmd = this.NewCommand(command))
        {
          return 1 == cmd.ExecuteNonQuery();
        }
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// The fixed type ID from the constructor; it scopes every type-filtered query and also serves
    /// as ElementTypeID.
    /// </summary>
    public virtual int SupportElementTypeID
    {
      get { return this.supportElementTypeID; }
    }

    /// <summary>
    /// Guid.Empty is the fallback handed to ExecuteNullableScalar for a missing or null result.
    /// </summary>
    public Guid GetEngineeringReferenceGuid(int elementID)
    {
      string sqlText =
        String.Format(CultureInfo.InvariantCulture,
          "SELECT EngineeringReferenceGuid FROM HMISupportElement WHERE SupportElementID = {0};",
          elementID);

      using (SQLiteCommand command = this.NewCommand(sqlText))
      {
        return (Guid)SqliteLibrary.ExecuteNullableScalar(command, Guid.Empty);
      }
    }

    public void SetEngineeringReferenceGuid(int elementID, Guid guid)
    {
      const string columnName = "EngineeringReferenceGuid";
      string commandText =
        String.Format(CultureInfo.InvariantCulture, "UPDATE HMISupportElement SET {0} = @{0} WHERE SupportElementID = {1}", columnName, elementID);

      using (SQLiteCommand command = this.NewCommand(commandText))
      {
        command.Parameters.Add(this.NewParameter("@" + columnName, DbType.Guid, guid));

        if (1 != command.ExecuteNonQuery()) { throw new ApplicationException(); }
      }
    }

    /// <summary>
    /// Same pattern as GetEngineeringReferenceGuid, reading the library GUID column, with
    /// Guid.Empty as the fallback.
    /// </summary>
    public Guid GetEngineeringLibraryGuid(int elementID)
    {
      string sqlText = String.Format(
        CultureInfo.InvariantCulture,
        "SELECT EngineeringLibraryGuid FROM HMISupportElement WHERE SupportElementID = {0};", elementID);

      using (SQLiteCommand command = this.NewCommand(sqlText))
      {
        return (Guid)SqliteLibrary.ExecuteNullableScalar(command, Guid.Empty);
      }
    }

    /// <summary>
    /// Same pattern as SetEngineeringReferenceGuid; a missing element throws ApplicationException.
    /// </summary>
    public void SetEngineeringLibraryGuid(int elementID, Guid guid)
    {
      const string columnName = "EngineeringLibraryGuid";
      string commandText = String.Format(
        CultureInfo.InvariantCulture,
        "UPDATE HMISupportElement SET {0} = @{0} WHERE SupportElementID = {1}",
        columnName, elementID);

      using (SQLiteCommand command = this.NewCommand(commandText))
      {
        command.Parameters.Add(this.NewParameter("@" + columnName, DbType.Guid, guid));

        if (1 != command.ExecuteNonQuery()) { throw new ApplicationException(); }
      }
    }

    public DateTime GetDateModified(int elementID)
    {
      string sqlText = String.Format(
        CultureInfo.InvariantCulture,
        "SELECT DateModified FROM HMISupportElement WHERE SupportElementID = {0};", elementID);

      using (SQLiteCommand command = this.NewCommand(sqlText))
      {
        // DateTime.MinValue stands in for a missing or null date.
        return (DateTime)SqliteLibrary.ExecuteNullableScalar(command, DateTime.MinValue);
      }
    }

    /// <summary>
    /// Binds the date as a DbType.DateTime parameter, and a missing element throws
    /// ApplicationException.
    /// </summary>
    public void SetDateModified(int elementID, DateTime dateTime)
    {
      const string columnName = "DateModified";
      string commandText = String.Format(
        CultureInfo.InvariantCulture,
        "UPDATE HMISupportElement SET {0} = @{0} WHERE SupportElementID = {1}",
        columnName, elementID);

      using (SQLiteCommand command = this.NewCommand(commandText))
      {
        command.Parameters.Add(this.NewParameter("@" + columnName, DbType.DateTime, dateTime));

        if (1 != command.ExecuteNonQuery()) { throw new ApplicationException(); }
      }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Builds one UPDATE that sets a field on many elements. Missing attribute rows are created
    /// first, so that the UPDATE can find them. The SET clause is then built from the field's name,
    /// type, operation and value, and the WHERE clause selects the target elements.
    /// </summary>
    protected override string SetValuesCommandTextDelegate(int domainDataSetID, int fieldTypeID,
                                                           SetValuesOperation operation, object value,
                                                           FilterContextCollection filterContextCollection)
    {
      CheckForLazyInitializedRows(domainDataSetID, null, filterContextCollection, fieldTypeID, null);

      StringBuilder sb = new StringBuilder();

      string tableName = DataConnection.SupportElementFieldTypeDataBroker.GetTableName(fieldTypeID);

      string attributeName = DataConnection.SupportElementFieldTypeDataBroker.GetName(fieldTypeID);
      FieldDataType attributeType = DataConnection.SupportElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID);

      sb.Append(String.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` SET {1} ", tableName,
        SqliteLibrary.GetUpdateSetClause(attributeName, operation, attributeType, value)));

      // Without filters, every non-deleted element of this type in the data set is targeted.
      if (filterContextCollection == null || filterContextCollection.IsEmpty)
      {
        // Optimize this case for the common case in which the attribute is in the main type table.
        if (tableName == MainModelingElementTypeTableName)
        {
          // The main table holds the filter columns itself, so no subquery is needed. This branch
          // appends no trailing semicolon.
          sb.Append("WHERE DomainDataSetID = ");
          sb.Append(domainDataSetID);
          sb.Append(" AND IsDeleted = ");
          sb.Append(SqliteLibrary.FalseKeyword);
          sb.Append(" AND SupportElementTypeID = ");
          sb.Append(SupportElementTypeID);
        }
        else
        {
          // Attribute tables lack DomainDataSetID, IsDeleted and the type column, so the matching
          // IDs are taken from HMISupportElement.
          sb.Append("WHERE SupportElementID IN (SELECT SupportElementID FROM ");
          sb.Append(MainModelingElementTypeTableName);
          sb.Append(" WHERE DomainDataSetID = ");
          sb.Append(domainDataSetID);
          sb.Append(" AND IsDeleted = ");
          sb.Append(SqliteLibrary.FalseKeyword);
          sb.Append(" AND SupportElementTypeID = ");
          sb.Append(SupportElementTypeID);
          sb.Append(");");
        }
      }
      else
      {
        // Filters become a subquery that returns the matching element IDs. The sort collection is
        // empty because order does not matter inside IN.
        SqliteFilterContextSQLGenerator genr =
            new SqliteFilterContextSQLGenerator(MainModelingElementTypeTableName,
                DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID),
                CollectionAttributeForeignKeyFieldName);

        sb.Append("WHERE SupportElementID IN (");
        sb.Append(genr.SelectFilteredElementIDsQueryText(new SortContextCollection(), filterContextCollection));
        sb.Append(");");
      }

      return sb.ToString();
    }

    /// <summary>
    /// Stores the type ID that all type-scoped queries and table names depend on.
    /// </summary>
    public SqliteSupportElementManagerDataBrokerBase(ISqliteDataConnection dataConnection, int supportElementTypeID)
        : base(dataConnection)
    {
      this.supportElementTypeID = supportElementTypeID;
    }

    /// <summary>
    /// Inserts a row holding only elementID into the enumerated-member table for enumMemberId,
    /// whose name is derived from this type's name and the schema metadata. ArgumentException is
    /// thrown unless exactly one row is inserted.
    /// </summary>
    protected override void InitializeEnumRecord(int elementID, int fieldTypeID, int enumMemberId)
    {
      var supportElementTypeName = this.DataConnection.SupportElementTypeDataBroker.GetName(this.SupportElementTypeID);
      string query =
        String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (SupportElementID) " +
                                                    "VALUES ({1});",
          SqliteSupportElementTypeSchemaUpdater.GetEnumeratedMemberTableName(supportElementTypeName,
              DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId),
          elementID);

      using (SQLiteCommand command = NewCommand(query))
      {
        if (1 != command.ExecuteNonQuery())
        {
          throw new ArgumentException();
        }
      }
    }

    //Override the FieldTypeId method so we retrieve the ID first in this descendent instead
    //of the one for ModelingElementType.

    protected override int FieldTypeId(string attributeName)
    {
      // A result of 0 means this type has no support-element field of that name, so the lookup
      // falls back to the base's modeling-element fields.
      int result = this.DataConnection.SupportElementFieldTypeDataBroker.GetId(attributeName, this.ElementTypeID);

      if (result == 0)
      {
        result = base.FieldTypeId(attributeName);
      }

      return result;
    }

    //Override the FieldTypeName method so we retrieve the name first in this descendent instead
    //of the one for ModelingElementType.

    protected override string FieldTypeName(int attributeTypeID)
    {
      ISupportElementFieldTypeDataBroker typeDataBroker = this.DataConnection.SupportElementFieldTypeDataBroker;
      // Fields registered for this support element type are named by the support element field
      // broker; every other field goes to the base.
      if (typeDataBroker.Exists(attributeTypeID, this.SupportElementTypeID))
      {
        return typeDataBroker.GetName(attributeTypeID);
      }
      else
      {
        return base.FieldTypeName(attributeTypeID);
      }
    }

    protected override string GetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
    {
      FieldIDCommandTextContext cx = (FieldIDCommandTextContext)context;

      if (this.DataConnection.SupportElementFieldTypeDataBroker.Exists(cx.FieldID, this.SupportElementTypeID))
      {
        //SELECT ColX FROM SomeTable WHERE SomeTable.SupportElementID = @ElementID;

        parameters = new[] { NewParameter("@ElementID", DbType.Int32) };

        return
          String.Format(CultureInfo.InvariantCulture,
                    "SELECT {0} " +
                    "FROM {1} " +
                    "WHERE SupportElementID = @ElementID;",
            FieldTypeName(cx.FieldID),
              this.DataConnection.SupportElementFieldTypeDataBroker.GetTableName(cx.FieldID));
      }

      return base.GetValueCommandTextDelegate(context, out parameters);
    }

    protected override string
        GetValuesCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
    {
      // The context must be a FieldIDDomainDataSetIDCommandTextContext, or the cast throws. No
      // parameters are returned, because every value is inlined into the text.
      FieldIDDomainDataSetIDCommandTextContext cx = (FieldIDDomainDataSetIDCommandTextContext)context;

      //This method returns the values from the main table for element types and the value of an attribute
      //specific type table for supportelementids.

      parameters = null;

      // Joins the attribute table to HMISupportElement so that deletion, data set and type can be
      // filtered on, and returns pairs of element ID and value. The other branch reads the column
      // through the HMIModelingElement join instead.
      if (this.DataConnection.SupportElementFieldTypeDataBroker.Exists(cx.FieldID, this.SupportElementTypeID))
      {
        //SELECT Tbl.ElementID, ColX
        //FROM HMISupportElement, Tbl
        //WHERE HMISupportElement.SupportElementID = Tbl.ElementID
        //AND IsDeleted = 0
        //AND DomainDataSetID = 0
        //AND SupportElementTypeID = 0;

        return
          String.Format(CultureInfo.InvariantCulture,
                    "SELECT {1}.SupportElementID, {0} " +
                    "FROM HMISupportElement, {1} " +
                    "WHERE HMISupportElement.SupportElementID = {1}.SupportElementID " +
                    "AND IsDeleted = {2} AND DomainDataSetID = {3} AND SupportElementTypeID = {4};",
                    FieldTypeName(cx.FieldID),
              this.DataConnection.SupportElementFieldTypeDataBroker.GetTableName(cx.FieldID),
                    SqliteLibrary.FalseKeyword,
                    cx.DomainDataSetID, this.SupportElementTypeID);
      }
      else
      {
        //SELECT Tbl.ElementID, ColX
        //FROM Tbl
        //WHERE Tbl.IsDeleted = 0
        //AND Tbl.DomainDataSetID = 0
        //AND Tbl.SupportElementTypeID = 0;

        //SELECT HMIModelingElement.ElementID, Label
        return
          String.Format(CultureInfo.InvariantCulture,
                    "SELECT SupportElementID, {0} " +
                    "FROM HMIModelingElement, HMISupportElement " +
                    "WHERE HMIModelingElement.ElementID = HMISupportElement.SupportElementID " +
                    "AND HMIModelingElement.IsDeleted = {1} AND HMIModelingElement.DomainDataSetID = {2} " +
                    "AND SupportElementTypeID = {3};",
                    FieldTypeName(cx.FieldID),
                    SqliteLibrary.FalseKeyword, cx.DomainDataSetID, this.SupportElementTypeID);
      }
    }

    protected override string SetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
    {
      FieldIDCommandTextContext cx = (FieldIDCommandTextContext)context;

      ISupportElementFieldTypeDataBroker typeDataBroker = this.DataConnection.SupportElementFieldTypeDataBroker;
      if (typeDataBroker.Exists(cx.FieldID, this.SupportElementTypeID))
      {
        // UPDATE `MockEtTbl` SET `MockField1` = @FieldValue WHERE SupportElementID = @ElementID;

        parameters =
          new DbParameter[] { NewParameter("@FieldValue", SqliteLibrary.GetDbType(typeDataBroker.GetFieldDataType(cx.FieldID))), NewParameter("@ElementID", DbType.Int32) };

        return
          String.Format(CultureInfo.InvariantCulture,
                    "UPDATE `{0}` " +
                    "SET `{1}` = @FieldValue " +
                    "WHERE SupportElementID = @ElementID;",
              this.DataConnection.SupportElementFieldTypeDataBroker.GetTableName(cx.FieldID),
                    FieldTypeName(cx.FieldID));
      }

      return base.SetValueCommandTextDelegate(context, out parameters);
    }

    /// <summary>
    /// Routes tables in the same way as GetValuesCommandTextDelegate, but returns only DISTINCT
    /// values and no element IDs.
    /// </summary>
    protected override string GetUniqueValuesTextDelegate(CommandTextContext context)
    {
      FieldIDDomainDataSetIDCommandTextContext cx = (FieldIDDomainDataSetIDCommandTextContext)context;

      //SELECT Tbl.ElementID, ColX
      //FROM HMISupportElement, Tbl
      //WHERE HMISupportElement.SupportElementID = Tbl.ElementID
      //AND IsDeleted = 0
      //AND DomainDataSetID = 0
      //AND SupportElementTypeID = 0;

      ISupportElementFieldTypeDataBroker typeDataBroker = this.DataConnection.SupportElementFieldTypeDataBroker;
      if (typeDataBroker.Exists(cx.FieldID, this.SupportElementTypeID))
      {
        return
          String.Format(CultureInfo.InvariantCulture,
                    "SELECT DISTINCT {0} " +
                    "FROM HMISupportElement, {1} " +
                    "WHERE HMISupportElement.SupportElementID = {1}.SupportElementID " +
                    "AND IsDeleted = {2} AND DomainDataSetID = {3} AND SupportElementTypeID = {4};",
                    FieldTypeName(cx.FieldID), typeDataBroker.GetTableName(cx.FieldID),
                    SqliteLibrary.FalseKeyword,
                    cx.DomainDataSetID, this.SupportElementTypeID);
      }
      else
      {

        //SELECT DISTINCT Label
        return
          String.Format(CultureInfo.InvariantCulture,
                    "SELECT DISTINCT {0} " +
                    "FROM HMIModelingElement, HMISupportElement " +
                    "WHERE HMIModelingElement.ElementID = HMISupportElement.SupportElementID " +
                    "AND HMIModelingElement.IsDeleted = {1} AND HMIModelingElement.DomainDataSetID = {2} " +
                    "AND SupportElementTypeID = {3};",
                    FieldTypeName(cx.FieldID),
                    SqliteLibrary.FalseKeyword, cx.DomainDataSetID, this.SupportElementTypeID);
      }
    }

    protected override DataTable NewDataTable(int elementTypeId, int parentFieldTypeId)
    {
      string parentFieldName = this.DataConnection.SupportElementFieldTypeDataBroker.GetName(parentFieldTypeId);

      // The collection table of the field named HMIModelingElementGISIDs is keyed on ElementID,
      // while every other collection is keyed on SupportElementID.
      string foreignKeyFieldName =
        parentFieldName == "HMIModelingElementGISIDs" ? "ElementID" : "SupportElementID";

      // The parent field's metadata row is taken from the current schema's cache and passed to the
      // table builder together with the table-name providers.
      MetaDataCache.FieldTypeRow parentFieldTypeRow
          = this.DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.
                FindByFieldTypeID(parentFieldTypeId);

      return DataLibrary.NewCollectionFieldDataTable(parentFieldTypeRow, elementTypeId, foreignKeyFieldName,
          this.DataConnection.SupportElementFieldTypeDataBroker.GetName,
          CollectionDataTableNameProvider, EnumeratedMemberDataTableNameProvider);
    }

    /// <summary>
    /// For a known support element type, the HMIModelingElementGISIDs field uses a table named
    /// after the field itself, while other fields get a name built from the type name and the field
    /// name. Unknown types are passed to the base.
    /// </summary>
    protected override string GetCollectionTableName(int elementTypeID, int fieldTypeID)
    {
      if (DataConnection.SupportElementTypeDataBroker.Exists(elementTypeID))
      {
        string fieldTypeName = this.DataConnection.SupportElementFieldTypeDataBroker.GetName(fieldTypeID);

        if (fieldTypeName == "HMIModelingElementGISIDs")
        {
          return fieldTypeName;
        }
        else
        {
          string tableName = this.DataConnection.SupportElementTypeDataBroker.GetName(elementTypeID);

          return SqliteSupportElementTypeSchemaUpdater.GetCollectionTableName(tableName, fieldTypeName);
        }
      }
      else
      {
        return base.GetCollectionTableName(elementTypeID, fieldTypeID);
      }
    }

    /// <summary>
    /// Always resolves the name through the support element type's name and the schema metadata,
    /// with no fallback to the base.
    /// </summary>
    protected override string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID)
    {
      string tableName = this.DataConnection.SupportElementTypeDataBroker.GetName(elementTypeID);

      return SqliteSupportElementTypeSchemaUpdater.GetEnumeratedMemberTableName(tableName,
          this.DataConnection.CurrentSchemaVersion.MetaDataCache, enumeratedTypeMemberID);
    }

    /// <summary>
    /// For each field stored outside the type's main table, this finds the elements of the data set
    /// that have a type-table row but no row in the field's table, and calls GetValue for each such
    /// element and field.
    /// </summary>
    protected override void CheckForLazyInitializedRowsImpl(int domainDataSetID, HmIDCollection fieldIds,
                                                            HmIDCollection alternativeIDs)
    {
      //SELECT SupportElementID FROM HMISupportElement INNER JOIN SomeTable ON HMISupportElement.SupportElementID = SomeTable.SupportElementID
      //WHERE SomeTable.SupportElementID IS NULL AND HMISupportElement.IsDeleted = 0 AND HMISupportElement.DomainDataSetID = 0;

      const string baseQuery =
        "SELECT {0}.SupportElementID FROM (HMISupportElement " +
        "INNER JOIN {0} ON HMISupportElement.SupportElementID = {0}.SupportElementID) " +
        "LEFT JOIN {1} ON {0}.SupportElementID = {1}.SupportElementID WHERE " +
        "{1}.SupportElementID IS NULL AND HMISupportElement.IsDeleted={3} AND HMISupportElement.DomainDataSetID={2};";

      // Main table name for this type; fields stored in it are skipped below.
      string supportElementTableName =
          SqliteSupportElementTypeSchemaUpdater.GetSupportElementTableName(
              this.DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID));

      for (int i = 0; i < fieldIds.Count; i++)
      {
        int fieldID = fieldIds[i];

        string attributeTableName = this.DataConnection.SupportElementFieldTypeDataBroker.GetTableName(fieldID);

        // Fields in the main type table share its rows, so they cannot be missing.
        if (attributeTableName != supportElementTableName)
        {
          StringBuilder sb = new StringBuilder();

          // Placeholders are replaced as text. For data set 7, "{2}" becomes 7, giving
          // "HMISupportElement.DomainDataSetID=7".
          sb.Append(baseQuery);
          sb.Replace("{0}", supportElementTableName);
          sb.Replace("{1}", attributeTableName);
          sb.Replace("{2}", domainDataSetID.ToString(CultureInfo.InvariantCulture));
          sb.Replace("{3}", SqliteLibrary.FalseKeyword);

          using (SQLiteCommand command = NewCommand(sb.ToString()))
          {
            // The reader stays open while GetValue runs for each returned row.
            using (DbDataReader reader = command.ExecuteReader())
            {
              while (reader.Read())
              {
                GetValue(reader.GetInt32(0), fieldID);
              }
            }
          }
        }
      }
    }

    protected override ModelingElementType ModelingElementTypeImpl
    {
      get { return Syrofen.Domain.ModelingElementType.SupportElement; }
    }

    protected override int ElementTypeID { get { return this.SupportElementTypeID; } }

    protected override string ElementTypeName { get { return this.DataConnection.SupportElementTypeDataBroker.GetName(ElementTypeID); } }

    /// <summary>
    /// Table holding this broker's shared columns, including IsDeleted, DomainDataSetID and the
    /// type ID.
    /// </summary>
    protected override string MainModelingElementTypeTableName { get { return "HMISupportElement"; } }

    /// <summary>
    /// Foreign key column used by collection tables and by the filter subquery.
    /// </summary>
    protected override string CollectionAttributeForeignKeyFieldName { get { return "SupportElementID"; } }

    #endregion

    /// <summary>
    /// The value written to and matched against IsPrototype by Add, Copy, Count, Exists and
    /// ElementIDs.
    /// </summary>
    protected abstract bool PrototypeValue { get; }

    /// <summary>
    /// The table name is the support element type's name itself, and only the ID column is filled
    /// in. The parameter is returned so that CachedCommand can declare it.
    /// </summary>
    private string AddTypedRecordCommandText(CommandTextContext context, out DbParameter[] parameters)
    {
      parameters =
          new DbParameter[] { new SQLiteParameter("@SupportElementID", DbType.Int32) };

      return String.Format(CultureInfo.InvariantCulture,
          "INSERT INTO {0} (SupportElementID) VALUES (@SupportElementID);",
          DataConnection.SupportElementTypeDataBroker.GetName(this.SupportElementTypeID));
    }

    /// <summary>
    /// Set once in the constructor and never changed.
    /// </summary>
    private int supportElementTypeID;
  }
}
