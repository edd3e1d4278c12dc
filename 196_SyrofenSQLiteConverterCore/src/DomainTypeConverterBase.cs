/*
 * Turns a list of field types into per-table copy jobs and runs each job from a Jet database into
 * SQLite. ProcessFieldTypes first checks the ShouldProcessFieldTypes gate. It then walks the
 * fields, using subclass hooks to pick the source and target table names for plain,
 * collection-member and enumerated-member fields. Fields that share a source table are gathered
 * into one TableCopyMetaData, kept in first-seen order. Each table is finally passed to
 * ProcessTable, which uses the subclass's SQL to copy or update rows and reports failures through
 * the owning file converter.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.SQLite;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  public abstract class DomainTypeConverterBase<T>
  {
    private FileConverterBase fileConverter;

    /// <summary>
    /// Entry point; tables run in the order returned by the grouping overload, initial tables
    /// first.
    /// </summary>
    public void ProcessFieldTypes(FieldTypeCollection fieldTypes, T jetType, T sqliteType, DaoDatabase jetDb, SQLiteConnection toConn, bool isSubSchema, IProgressIndicator progressIndicator)
    {
      if (!ShouldProcessFieldTypes(fieldTypes, jetType, sqliteType, isSubSchema))
      {
        return;
      }

      IEnumerable<TableCopyMetaData> tablesToProcess = ProcessFieldTypes(fieldTypes, jetType, sqliteType);

      foreach (TableCopyMetaData table in tablesToProcess)
      {
        ProcessTable(table, jetDb, toConn, isSubSchema, progressIndicator);
      }
    }

    public DomainTypeConverterBase(FileConverterBase fileConverter)
    {
      this.fileConverter = fileConverter;
    }

    protected virtual IEnumerable<TableCopyMetaData> ProcessFieldTypes(FieldTypeCollection fieldTypes, T jetType, T sqliteType)
    {
      // The dictionary merges fields into one job per source table, and the list keeps that job
      // order stable for processing.
      Dictionary<string, TableCopyMetaData> tables = new Dictionary<string, TableCopyMetaData>();
      List<TableCopyMetaData> orderList = new List<TableCopyMetaData>();

      foreach (TableCopyMetaData table in InitialTablesToProcess())
      {
        orderList.Add(table);
        // Keyed by source name, so two initial tables with the same FromTableName make Add throw.
        tables.Add(table.FromTableName, table);
      }

      // Count is read on every pass, so field types appended below are also visited in this loop.
      for (int i = 0; i < fieldTypes.Count; i++)
      {
        IFieldType fieldType = fieldTypes[i];

        if (!ShouldProcessFieldType(fieldType))
        {
          continue;
        }

        // A non-binary collection contributes no column of its own; its member field types are
        // appended to the passed collection, which the caller also sees grown after the call.
        if (fieldType.FieldDataType() == Support.Support.FieldDataType.Collection
          && !fieldType.IsSerializedAsBinary)
        {
          fieldTypes.AddRange(fieldType.CollectionFieldTypes());
          continue;
        }

        string fromTableName;
        string toTableName;

        if (fieldType.IsCollectionMemberField)
        {
          fromTableName = GetJetCollectionTableName(jetType, fieldType);
          toTableName = GetSQLiteCollectionTableName(sqliteType, fieldType);
        }
        else if (fieldType.IsEnumeratedMemberField)
        {
          fromTableName = GetJetEnumMemberTableName(jetType, fieldType);
          toTableName = GetSQLiteEnumMemberTableName(sqliteType, fieldType);
        }
        else
        {
          fromTableName = GetJetDataTableName(jetType, fieldType);
          toTableName = GetSQLiteDataTableName(sqliteType, fieldType);
        }

        TableCopyMetaData table;

        // The first field seen for a source table fixes its target name and its collection and
        // enumeration flags; later fields only add column names.
        if (!tables.TryGetValue(fromTableName, out table))
        {
          table = new TableCopyMetaData(fromTableName, toTableName);
          table.IsCollectionTable = fieldType.IsCollectionMemberField;
          table.IsEnumerationTable = fieldType.IsEnumeratedMemberField;

          if (table.IsCollectionTable)
          {
            if (table.IsEnumerationTable)
            {
              // An enumeration table inside a collection records the Jet table of the collection
              // it belongs to.
              table.ParentFromTableName = GetJetCollectionTableName(jetType, fieldType.ParentCollectionFieldType);
            }

            // Set when the parent collection is itself a member of another collection: the table of
            // that outer collection (the one the parent collection's field is held in).
            if (fieldType.ParentCollectionFieldType.IsCollectionMemberField)
            {
              table.NestedCollectionTableName = GetJetCollectionTableName(jetType, fieldType.ParentCollectionFieldType);
            }
          }

          tables.Add(fromTableName, table);
          orderList.Add(table);
        }

        table.AddFieldNameToCopy(fieldType.Name);
      }

      return orderList;
    }

    protected abstract string GetJetDataTableName(T parentType, IFieldType fieldType);

    protected abstract string GetSQLiteDataTableName(T parentType, IFieldType fieldType);

    protected abstract string GetJetCollectionTableName(T parentType, IFieldType fieldType);

    protected abstract string GetSQLiteCollectionTableName(T parentType, IFieldType fieldType);

    protected abstract string GetJetEnumMemberTableName(T parentType, IFieldType fieldType);

    protected abstract string GetSQLiteEnumMemberTableName(T parentType, IFieldType fieldType);

    protected abstract string GetCopyTableSQL(TableCopyMetaData table);

    protected virtual IEnumerable<TableCopyMetaData> InitialTablesToProcess()
    {
      return new TableCopyMetaData[0];
    }

    /// <summary>
    /// Hook for skipping single fields; skipped fields create no table and add no column.
    /// </summary>
    protected virtual bool ShouldProcessFieldType(IFieldType fieldType)
    {
      return true;
    }

    protected virtual bool ShouldProcessFieldTypes(FieldTypeCollection fieldTypes, T jetType, T sqliteType, bool isSubSchema)
    {
      return true;
    }

    /// <summary>
    /// In a sub-schema run, a target table that already has rows is updated by key, and an empty
    /// one is filled by a plain copy. Outside sub-schema runs, rows are always copied. Any
    /// exception becomes an end-user error notification, so the other tables still run.
    /// </summary>
    protected virtual void ProcessTable(TableCopyMetaData table, DaoDatabase jetDb, SQLiteConnection toConn, bool isSubSchema, IProgressIndicator progressIndicator)
    {
      try
      {
        if (isSubSchema)
        {
          if (ConverterLibrary.GetTableRowCount(toConn, table.ToTableName) > 0)
          {
            ConverterLibrary.UpdateDataFromQuery(jetDb, GetCopyTableSQL(table), SQLiteKeyColumnCount(table), toConn, table.ToTableName, progressIndicator, FileConverter);
          }
          else
          {
            ConverterLibrary.CopyDataFromQuery(jetDb, GetCopyTableSQL(table), toConn, table.ToTableName, progressIndicator, FileConverter);
          }
        }
        else
        {
          ConverterLibrary.CopyDataFromQuery(jetDb, GetCopyTableSQL(table), toConn, table.ToTableName, progressIndicator, FileConverter);
        }
      }
      catch (Exception ex)
      {
        FileConverter.AddUserNotification(NotificationLevel.Error, ReportingLevel.EndUser, ex);
      }
    }

    /// <summary>
    /// Number of leading query columns that identify a row when updating.
    /// </summary>
    protected virtual int SQLiteKeyColumnCount(TableCopyMetaData table)
    {
      return 1;
    }

    protected FileConverterBase FileConverter
    {
      get
      {
        return fileConverter;
      }
    }
  }
}
