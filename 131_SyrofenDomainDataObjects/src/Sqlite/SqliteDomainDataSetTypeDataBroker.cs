/*
 * Reads and writes domain data-set types in HMIDomainDataSetType and their serialized schemas in
 * HMIDomainDataSetTypeSchema over a SQLite connection shared with other brokers. Single-value
 * reads use named cached commands. Updates build SQL per call and require exactly one affected
 * row. Adding or deleting a type moves the connection's active data-set type. Schema writes first
 * push pending metadata changes through a schema updater and only then accept them. Product
 * operations are delegated to DomainDataSetTypeDataBrokerPriv.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Data;
using Syrofen.SQLite;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using System.Globalization;
using System.IO;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   #region Sqlite Class
   internal class SqliteDomainDataSetTypeDataBroker : SqliteMetaDataBrokerBase, Syrofen.Domain.DataObjects.IDomainDataSetTypeDataBroker
   {
      #region Fields

      /// <summary>
      /// Product filter for the active data-set type. It is held only in this broker instance and
      /// is not written to the database here.
      /// </summary>
      private string activeProductFilter;

      #endregion

      #region Dataset Name Methods

      public string GetName(int id)
      {
         SQLiteCommand cmd;
         // CachedCommand returns false when it has just built the command, so the parameter is
         // added only once. Later calls reuse the cached command and only set the parameter value.
         if (!CachedCommand("HMIDomainDataSetType.GetName", "SELECT Name FROM HMIDomainDataSetType WHERE DomainDataSetTypeID = @DomainDataSetTypeID", out cmd))
         {
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = id;

         // When no row matches, ExecuteScalar returns null, so the result is null.
         return (string)cmd.ExecuteScalar();
      }

      public void SetName(int id, string name)
      {
         // The integer id is formatted into the SQL with the invariant culture, while the name
         // goes in as a parameter.
         string sql = string.Format(CultureInfo.InvariantCulture,
                                    "UPDATE HMIDomainDataSetType SET Name = @Name WHERE DomainDataSetTypeID = {0}", id);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            // A null name is stored as an empty string.
            cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String, name ?? string.Empty));

            // Exactly one row must change, so an id with no row raises ArgumentException.
            if (cmd.ExecuteNonQuery() != 1)
            {
               throw new ArgumentException();
            }
         }
      }

      #endregion

      #region Dataset Label Methods

      public string GetLabel(int id)
      {
         SQLiteCommand cmd;
         if (!CachedCommand("HMIDomainDataSetType.GetLabel", "SELECT Label FROM HMIDomainDataSetType WHERE DomainDataSetTypeID = @DomainDataSetTypeID", out cmd))
         {
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = id;

         // Unlike GetName, the value passes through SqliteLibrary.ExecuteNullableScalar before the
         // cast.
         return (string) SqliteLibrary.ExecuteNullableScalar(cmd);
      }

      /// <summary>
      /// Follows the SetName pattern: a null label is stored as an empty string, and an unknown id
      /// raises ArgumentException.
      /// </summary>
      public void SetLabel(int id, string name)
      {
         string sql = string.Format(CultureInfo.InvariantCulture,
                                    "UPDATE HMIDomainDataSetType SET Label = @Label WHERE DomainDataSetTypeID = {0}", id);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            cmd.Parameters.Add(new SQLiteParameter("@Label", DbType.String, name ?? string.Empty));

            if (cmd.ExecuteNonQuery() != 1)
            {
               throw new ArgumentException();
            }
         }
      }
      #endregion

      #region Dataset Notes Methods

      public string GetNotes(int id)
      {
         SQLiteCommand cmd;
         if (!CachedCommand("HMIDomainDataSetType.GetNotes", "SELECT Notes FROM HMIDomainDataSetType WHERE DomainDataSetTypeID = @DomainDataSetTypeID", out cmd))
         {
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = id;

         return (string)SqliteLibrary.ExecuteNullableScalar(cmd);
      }

      /// <summary>
      /// Follows the SetName pattern for the Notes column.
      /// </summary>
      public void SetNotes(int id, string notes)
      {
         string sql = string.Format(CultureInfo.InvariantCulture,
                                    "UPDATE HMIDomainDataSetType SET Notes = @Notes WHERE DomainDataSetTypeID = {0}", id);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            cmd.Parameters.Add(new SQLiteParameter("@Notes", DbType.String, notes ?? string.Empty));

            if (cmd.ExecuteNonQuery() != 1)
            {
               throw new ArgumentException();
            }
         }
      }
      #endregion

      #region Delete Methods

      /// <summary>
      /// Deletes the type row, then moves the connection's active type to the first id still
      /// present, or to 0 when none remain. As a result the active id no longer points at the
      /// deleted row.
      /// </summary>
      public void Delete(int id)
      {
         string sql = string.Format(CultureInfo.InvariantCulture, "DELETE FROM HMIDomainDataSetType WHERE DomainDataSetTypeID = {0}", id);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            // An unknown id throws before the active type is changed.
            if (cmd.ExecuteNonQuery() != 1)
            {
               throw new ArgumentException();
            }
         }

         HmIDCollection allids = DomainDataSetTypeIDs();
         // The collection is copied to an array only so its first element can be read.
         int[] idArray = new int[allids.Count];
         
         allids.CopyTo(idArray, 0);
         if (allids.Count > 0)
         {
            DataConnection.ActiveDataSetTypeID = idArray[0];
         }
         else
         {
            DataConnection.ActiveDataSetTypeID = 0;
         }
      }
      #endregion

      #region Name to ID conversion

      public int GetId(string name)
      {
         SQLiteCommand cmd;
         // Matches on the exact Name.
         if (!CachedCommand("HMIDomainDataSetType.GetId", "SELECT DomainDataSetTypeID FROM HMIDomainDataSetType WHERE Name = @Name", out cmd))
         {
            AddParameter(cmd, "@Name", DbType.String);
         }

         cmd.Parameters["@Name"].Value = name;

         int? id = null;
         // ExecuteInt32 returning false means no row was found, which raises ArgumentException.
         if (!cmd.ExecuteInt32(ref id))
            throw new ArgumentException();

         return id.Value;
      }

      #endregion

      #region Name validation

      /// <summary>
      /// Checks to see if the name is valid for the DataSetType
      /// </summary>
      /// <returns>Always true</returns>
      public bool IsValidName(string name)
      {
        return true;
      }

      public bool IsStandardType(int id)
      {
        return true;
      }
      #endregion

      #region Products
      /// <summary>
      /// Adds a product to the designated dataset type.
      /// </summary>
      /// <param name="domainDataSetTypeID">The int value that indexes the dataset type in the database</param>
      /// <param name="name">The name of the product</param>
      public void AddProduct(int domainDataSetTypeID, string name)
      {
         // Product handling lives in DomainDataSetTypeDataBrokerPriv, which is given this broker
         // to work through.
         DomainDataSetTypeDataBrokerPriv.AddProduct(this, domainDataSetTypeID, name);
      }

      public bool ProductExists(int domainDataSetTypeID, string productName)
      {
         return DomainDataSetTypeDataBrokerPriv.ProductExists(this, domainDataSetTypeID, productName);
      }

      /// <summary>
      /// Returns a list of all the products in the selected dataset type
      /// </summary>
      /// <param name="domainDataSetTypeID">The int value that indexes the dataset type in the database</param>
      public IList<string> Products(int domainDataSetTypeID)
      {
         return DomainDataSetTypeDataBrokerPriv.Products(this, domainDataSetTypeID);
      }

      public void DeleteProduct(int domainDataSetTypeID, string productName)
      {
         DomainDataSetTypeDataBrokerPriv.DeleteProduct(this, domainDataSetTypeID, productName);
      }

      public string GetActiveProductFilter(int domainDataSetTypeID)
      {
         // Only the active type has a filter, so any other id raises ArgumentException. Before any
         // SetActiveProductFilter call the result is null.
         if (domainDataSetTypeID != DataConnection.ActiveDataSetTypeID)
         {
            throw new ArgumentException();
         }

         return activeProductFilter;
      }

      public void SetActiveProductFilter(int domainDataSetTypeID, string productName)
      {
         if (domainDataSetTypeID != DataConnection.ActiveDataSetTypeID)
         {
            throw new ArgumentException();
         }
         // The filter cannot be changed while the connection is in schema-edit mode.
         if (DataConnection.ConnectionMode == ConnectionMode.SchemaEdit)
         {
            throw new ApplicationException(TextManager.Current["ex_InvalidModeForOperation"]);
         }

         activeProductFilter = productName;
         DataConnection.DisconnectBrokers();
      }

      #endregion

      #region Exists Methods

      public bool Exists(int domainDataSetTypeID)
      {
         SQLiteCommand cmd;
         // Existence is decided only by whether a row comes back. The returned id is discarded.
         if (!CachedCommand("HMIDomainDataSetType.Exists", "SELECT DomainDataSetTypeID FROM HMIDomainDataSetType WHERE DomainDataSetTypeID = @DomainDataSetTypeID", out cmd))
         {
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = domainDataSetTypeID;

         int? dummy = null;
         return cmd.ExecuteInt32(ref dummy);
      }

      public bool Exists(int parentDomainDataSetTypeID, string childDomainDataSetTypeName)
      {
         // Looks for a child with the given name under one parent. A null name is matched as an
         // empty string, the same way Add stores it.
         string sql = string.Format(CultureInfo.InvariantCulture, "SELECT DomainDataSetTypeID FROM HMIDomainDataSetType WHERE ParentID = {0} AND Name = @Name;", parentDomainDataSetTypeID);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String, childDomainDataSetTypeName ?? string.Empty));

            int? id = null;
            return cmd.ExecuteInt32(ref id);
         }
      }
      #endregion

      #region Add Methods

      #region Add Methods

      /// <summary>
      /// A parent id of 0 means a top-level type, stored with a NULL ParentID.
      /// </summary>
      public int Add(string name)
      {
         return Add(name, 0);
      }

      public int Add(string name, int parentDataSetTypeID)
      {
         // Types can only be added in schema-edit mode.
         if (DataConnection.ConnectionMode != ConnectionMode.SchemaEdit)
         {
            throw new ApplicationException(TextManager.Current["ex_SchemaEditModeRequired"]);
         }
         // A child name only has to be unique within its parent.
         if (parentDataSetTypeID != 0 && Exists(parentDataSetTypeID, name))
         {
            throw new ApplicationException(TextManager.Current["ex_SubschemaAlreadyExists", name]);
         }
         else if (parentDataSetTypeID == 0)
         {
            // For a top-level type, the name is compared with every existing type, children
            // included, by reading each name in turn.
            HmIDCollection ids = DomainDataSetTypeIDs();
            foreach (int i in ids)
            {
               if (GetName(i) == name)
               {
                  throw new ApplicationException(TextManager.Current["ex_schemaAlreadyExists", name]);
               }
            }
         }

         // Pending metadata changes of the currently active type are applied and saved before the
         // active type is switched to the new one below.
         UpdateDataSetTypeSchema(DataConnection.ActiveDataSetTypeID, DataConnection.CurrentSchemaVersion);

         int id = 0;
         // ParentID is NULL for top-level types, and CanBeHidden starts as false.
         string sql = string.Format(CultureInfo.InvariantCulture, "INSERT INTO HMIDomainDataSetType (Name, ParentID, CanBeHidden) VALUES (@Name, {0}, {1});",
                                    parentDataSetTypeID == 0 ? SqliteLibrary.NullKeyword : parentDataSetTypeID.ToString(), SqliteLibrary.FalseKeyword);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String, name ?? string.Empty));

            if (cmd.ExecuteNonQuery() != 1)
            {
               throw new ApplicationException();
            }

            // The new id is SQLite's last inserted row id, read right after the insert on the same
            // connection.
            id = (int) SqliteConnection.GetLastInsertRowId();
         }

         SchemaVersion newSchemaVersion = new SchemaVersion(1, 0, 0, 0);
         using (MemoryStream memStream = new MemoryStream())
         {
            // Disposing the writer flushes its output into the stream before the buffer is read.
            using (BinaryWriter binaryWriter = new BinaryWriter(memStream))
            {
               newSchemaVersion.Write(binaryWriter);
            }

            // Born takes today's date from DateTime.Today.ToString(), which uses the current
            // culture rather than the invariant one used for the other values.
            sql = string.Format(CultureInfo.InvariantCulture, "INSERT INTO HMIDomainDataSetTypeSchema (DomainDataSetTypeID, MajorVersion, MinorVersion, BuildVersion, RevisionVersion, Born, SchemaInfo)VALUES ({0}, {1}, {2}, {3}, {4}, '{5}', @SchemaInfo);",
                                id, newSchemaVersion.Major, newSchemaVersion.Minor, newSchemaVersion.Build, newSchemaVersion.Revision, DateTime.Today.ToString());

            using (SQLiteCommand cmd = NewCommand(sql))
            {
               cmd.Parameters.Add(new SQLiteParameter("@SchemaInfo", DbType.Binary, memStream.GetBuffer()));

               if (cmd.ExecuteNonQuery() != 1)
               {
                  throw new ApplicationException();
               }
            }

            // From here on the connection's active type is the new one. The global field types are
            // then added through the all-elements modeling field-type broker.
            DataConnection.ActiveDataSetTypeID = id;

            DomainDataSetTypeDataBrokerPriv.AddGlobalFieldTypes(DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.All));

            // AcceptChanges clears the cache's pending state. The NewDataSetType mark keeps
            // ApplySchemaChanges from skipping this schema on its next update, even though
            // HasChanges is then false.
            DataConnection.CurrentSchemaVersion.MetaDataCache.AcceptChanges();
            DataConnection.CurrentSchemaVersion.MetaDataCache.ExtendedProperties["NewDataSetType"] = true;
         }

         return id;
      }
      #endregion

      #endregion

      #region DomainDataSet Type methods

      /// <summary>
      /// Returns the ids of all types, top-level and child, in whatever order the query yields
      /// them.
      /// </summary>
      public HmIDCollection DomainDataSetTypeIDs()
      {
         using (SQLiteCommand cmd = NewCommand("SELECT DomainDataSetTypeID FROM HMIDomainDataSetType;"))
         {
            return SqliteLibrary.GetHmIDCollection(cmd);
         }
      }

      public HmIDCollection DomainDataSetTypeIDs(int parentDomainDataSetTypeID)
      {
         string sql = string.Format(CultureInfo.InvariantCulture, "SELECT DomainDataSetTypeID FROM HMIDomainDataSetType WHERE ParentID = {0}",
            parentDomainDataSetTypeID);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            return SqliteLibrary.GetHmIDCollection(cmd);
         }
      }
      #endregion

      #region DataSetType Schema Version methods

      /// <summary>
      /// Returns null for id 0. Otherwise it always returns a new SchemaVersion, filled from the
      /// stored blob only when SchemaInfo comes back as a byte array. An unknown id therefore
      /// yields a default-constructed version, not null.
      /// </summary>
      public SchemaVersion GetDataSetTypeSchema(int id)
      {
         if (id == 0)
         {
            return null;
         }
         SQLiteCommand cmd;
         if (!CachedCommand("SqliteDomainDataSetTypeDataBroker.GetDataSetTypeSchema", "SELECT SchemaInfo FROM HMIDomainDataSetTypeSchema WHERE DomainDataSetTypeID = @DomainDataSetTypeID", out cmd))
         {
            cmd.Parameters.Add(new SQLiteParameter("@DomainDataSetTypeID", DbType.Int32));
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = id;

         System.Object obj = cmd.ExecuteScalar();

         SchemaVersion returnVersion = new SchemaVersion();

         if (obj is byte[])
         {
            byte[] buffer = (byte[]) obj;
            using (MemoryStream stream = new MemoryStream(buffer))
            {
               BinaryReader reader = new BinaryReader(stream);
               returnVersion.Read(reader);
            }
         }

         return returnVersion;
      }

      /// <summary>
      /// Reads only the version part of the stored blob through ReadVersion, not the whole schema.
      /// A missing or non-blob SchemaInfo gives new Version(), which is 0.0.
      /// </summary>
      public Version GetDataSetTypeVersion(int id)
      {
         if (id == 0)
         {
            return null;
         }
        SQLiteCommand cmd;
        if (!CachedCommand("HMIDomainDataSetTypeSchema.GetDataSetTypeVersion", "SELECT SchemaInfo FROM HMIDomainDataSetTypeSchema WHERE DomainDataSetTypeID = @DomainDataSetTypeID;", out cmd))
         {
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = id;

         System.Object obj = cmd.ExecuteScalar();

         if (obj is byte[])
         {
            byte[] buffer = (byte[]) obj;
            using (MemoryStream stream = new MemoryStream(buffer))
            {
               using (BinaryReader reader = new BinaryReader(stream))
               {
                  SchemaVersion schema = new SchemaVersion();
                  return schema.ReadVersion(reader);
               }
            }
         }

         return new Version();
      }
      #endregion

      #region Other

      public int GetParentID(int domainDataSetTypeID)
      {
         SQLiteCommand cmd;
         if (!CachedCommand("HMIDomainDataSetType.GetParentID", "SELECT ParentID FROM HMIDomainDataSetType WHERE DomainDataSetTypeID = @DomainDataSetTypeID;", out cmd))
         {
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = domainDataSetTypeID;

        int? parentDataSetTypeID = null;

         // False means the type row is missing, which throws. A NULL ParentID leaves the value
         // null, and it is returned as 0, the same id Add uses for no parent.
         if (!cmd.ExecuteInt32(ref parentDataSetTypeID))
         {
            throw new ArgumentException();
         }

         return parentDataSetTypeID == null ? 0 : parentDataSetTypeID.Value;
      }

      public void UpdateDataSetTypeSchema(int id, SchemaVersion schemaVersion)
      {
         // Id 0, the value used when no type is active, is ignored.
         if (id == 0)
         {
            return;
         }

         // Pending changes go through the schema updater only when the version passed in is the
         // connection's current one.
         if (DataConnection.CurrentSchemaVersion.Equals(schemaVersion))
         {
            ApplySchemaChanges(id, DataConnection.CurrentSchemaVersion);
         }

         SQLiteCommand cmd;
         if (!CachedCommand("HMIDomainDataSetTypeSchema.UpdateDataSetTypeSchema", "UPDATE HMIDomainDataSetTypeSchema SET SchemaInfo = @SchemaInfo WHERE DomainDataSetTypeID = @DomainDataSetTypeID;", out cmd))
         {
            AddParameter(cmd, "@SchemaInfo", DbType.Binary);
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         using (MemoryStream memStream = new MemoryStream())
         {
            BinaryWriter binaryWriter = new BinaryWriter(memStream);
            // AcceptChanges must come after ApplySchemaChanges, because ApplySchemaChanges skips a
            // cache that has no pending changes. The accepted cache is then serialized.
            schemaVersion.MetaDataCache.AcceptChanges();
            schemaVersion.Write(binaryWriter);
            cmd.Parameters["@DomainDataSetTypeID"].Value = id;
            cmd.Parameters["@SchemaInfo"].Value = memStream.GetBuffer();

            // Zero affected rows means no schema row exists for the id.
            if (cmd.ExecuteNonQuery() == 0)
            {
               throw new ArgumentException();
            }
         }

         // When the updated type is the active one, the connection's current schema version is
         // replaced by the one just written. The cast requires the connection to derive from
         // SqliteDataConnectionBase.
         if (DataConnection.ActiveDataSetTypeID == id)
         {
            ((SqliteDataConnectionBase) DataConnection).SetCurrentSchemaVersion(schemaVersion);
         }
      }

      public bool GetCanBeHidden(int domainDataSetTypeID)
      {
         SQLiteCommand cmd;
         if (!CachedCommand("SqliteDomainDataSetTypeDataBroker.GetCanBeHidden", "SELECT CanBeHidden FROM HMIDomainDataSetType WHERE DomainDataSetTypeID = @DomainDataSetTypeID;", out cmd))
         {
            AddParameter(cmd, "@DomainDataSetTypeID", DbType.Int32);
         }

         cmd.Parameters["@DomainDataSetTypeID"].Value = domainDataSetTypeID;

         bool? canBeHidden = null;

         // False means no row was found, which raises ArgumentException.
         if (!cmd.ExecuteBoolean(ref canBeHidden))
         {
            throw new ArgumentException();
         }

         return canBeHidden.Value;
      }

      public void SetCanBeHidden(int domainDataSetTypeID, bool canBeHidden)
      {
         // The boolean is written into the SQL as text from SqliteLibrary.GetStringForBoolean.
         // Exactly one row must change.
         string sql = string.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSetType SET CanBeHidden = {0} WHERE DomainDataSetTypeID = {1};", SqliteLibrary.GetStringForBoolean(canBeHidden), domainDataSetTypeID);

         using (SQLiteCommand cmd = NewCommand(sql))
         {
            if (1 != cmd.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }
      }

      public string GetMainNumericalEngineTypeName(int domainDataSetTypeID)
      {
         // For the active type, the in-memory current schema is read, so unsaved edits are
         // visible. Other types are read from their stored blob.
         MetaDataCache cache = domainDataSetTypeID == DataConnection.ActiveDataSetTypeID ? DataConnection.CurrentSchemaVersion.MetaDataCache :
                                                                                            GetDataSetTypeSchema(domainDataSetTypeID).MetaDataCache;

         return DomainDataSetTypeDataBrokerPriv.GetMainNumericalEngineTypeName(cache);
      }

      public void SetMainNumericalEngineTypeName(int domainDataSetTypeID, string name)
      {
         // Requires schema-edit mode. For the active type only the in-memory cache is changed
         // here.
         if (DataConnection.ConnectionMode != ConnectionMode.SchemaEdit)
         {
            throw new InvalidOperationException();
         }

         bool isCurrentSchema = domainDataSetTypeID == DataConnection.ActiveDataSetTypeID;
         SchemaVersion schemaVersion = isCurrentSchema ? DataConnection.CurrentSchemaVersion : GetDataSetTypeSchema(domainDataSetTypeID);

         DomainDataSetTypeDataBrokerPriv.SetMainNumericalEngineTypeName(schemaVersion.MetaDataCache, name);

         // A non-active type's cache is a copy just read, so it is written back, as in
         // SetMainTextResourceAssemblyName.
         if (!isCurrentSchema)
         {
            UpdateDataSetTypeSchema(domainDataSetTypeID, schemaVersion);
         }
      }

      public string GetMainTextResourceAssemblyName(int domainDataSetTypeID)
      {
         // Picks the cache the same way as GetMainNumericalEngineTypeName.
         MetaDataCache cache = domainDataSetTypeID == DataConnection.ActiveDataSetTypeID ? DataConnection.CurrentSchemaVersion.MetaDataCache :
                                                                                            GetDataSetTypeSchema(domainDataSetTypeID).MetaDataCache;

         return DomainDataSetTypeDataBrokerPriv.GetMainTextResourceAssemblyName(cache);
      }

      public void SetMainTextResourceAssemblyName(int domainDataSetTypeID, string assemblyName)
      {
         // Requires schema-edit mode, and writes back a non-active type's schema the same way as
         // SetMainNumericalEngineTypeName.
         if (DataConnection.ConnectionMode != ConnectionMode.SchemaEdit)
         {
            throw new InvalidOperationException();
         }
         bool isCurrentSchema = domainDataSetTypeID == DataConnection.ActiveDataSetTypeID;
         SchemaVersion schemaVersion = isCurrentSchema ? DataConnection.CurrentSchemaVersion : GetDataSetTypeSchema(domainDataSetTypeID);

         DomainDataSetTypeDataBrokerPriv.SetMainTextResourceAssemblyName(schemaVersion.MetaDataCache, assemblyName);

         if (!isCurrentSchema)
         {
            UpdateDataSetTypeSchema(domainDataSetTypeID, schemaVersion);
         }
      }

      #endregion

      #region Constructors

      public SqliteDomainDataSetTypeDataBroker(ISqliteDataConnection connection)
         : base(connection)
      {
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Virtual, so a derived broker can supply a different SqliteSchemaUpdater for the given
      /// type.
      /// </summary>
      protected virtual Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate.SqliteSchemaUpdater NewSchemaUpdater(int domainDataSetTypeID)
      {
         return new SqliteSchemaUpdater(DataConnection, domainDataSetTypeID);
      }

      protected virtual void ApplySchemaChanges(int domainDataSetTypeID, SchemaVersion schemaVersion)
      {
         // Skips the updater when the cache has no pending changes and is not marked as belonging
         // to a newly added type.
         if (!schemaVersion.MetaDataCache.HasChanges() && !schemaVersion.MetaDataCache.ExtendedProperties.ContainsKey("NewDataSetType"))
         {
            return;
         }

         SqliteSchemaUpdater updater = NewSchemaUpdater(domainDataSetTypeID);
         updater.ApplyChanges(schemaVersion);
      }

      #endregion
   }
      #endregion
}
