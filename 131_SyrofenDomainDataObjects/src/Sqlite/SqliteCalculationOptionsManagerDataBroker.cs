/*
 * Manages calculation-options elements for the one numerical engine type given at construction.
 * Each element has a row made by the base modeling element broker, a row in HMICalculationOptions
 * holding its engine type, data set and deletion flag, and a row in a table for the engine type,
 * plus rows in enumerated-member tables. ElementTypeID returns the engine type ID, so base-class
 * queries and the counts and ID lists here are limited to that engine. The command-text overrides
 * send fields that the field type broker knows for this engine to the engine or member table, and
 * leave all other fields to the base class.
 */
using System;
using System.Globalization;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.Support.Support;
using Syrofen.SQLite;
using System.Data;
using System.Data.Common;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    #region SqliteCalculationOptionsManagerDataBroker

    /// <summary>
    /// Sqlite implementation of the ICalculationOptionsManagerDataBroker interface.
    /// </summary>
    public class SqliteCalculationOptionsManagerDataBroker :
        SqliteModelingElementManagerDataBrokerBase,
        ICalculationOptionsManagerDataBroker
    {
        /// <summary>
        /// Fixed for the broker's lifetime. It is also what ElementTypeID returns, so it scopes
        /// every query to this engine.
        /// </summary>
        private int numericalEngineTypeID;

        #region OperationsOverrides

        public int NumericalEngineTypeID
        {
            get { return numericalEngineTypeID; }
        }

        /// <summary>
        /// Adds a new calculation options with the specified label, domain data set ID and calculation options class ID.
        /// </summary>
        /// <param name="label">The calculation options label.</param>
        /// <param name="domainDataSetID">The domain data set ID.</param>
        /// <param name="classID">The calculation option ID.</param>
        public override int Add(string label, int domainDataSetID, int classID)
        {
            // The base class creates the element and assigns its ID. The two inserts below then
            // add the calculation-options rows under that same ID.
            int id = base.Add(label, domainDataSetID, classID);
            using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture,
                "INSERT INTO HMICalculationOptions (CalculationOptionsID, NumericalEngineTypeID, DomainDataSetID) VALUES ({0}, {1}, {2});",
                id, NumericalEngineTypeID, domainDataSetID)))
            {
                // Each insert must affect exactly one row; any other count throws
                // ArgumentException, by which point the base row has already been written.
                if (1 != cmd.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }

            }

            // This per-engine table is named by the engine type's name exactly as the broker
            // returns it, and only the new ID is set in the row.
            string numericalEngineTypeName = DataConnection.NumericalEngineTypeDataBroker.GetName(NumericalEngineTypeID);
            using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture,
                "INSERT INTO {0} (CalculationOptionsID) VALUES ({1});",
                numericalEngineTypeName, id)))
            {
                if (1 != cmd.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }

            }
            
            return id;
        }

        /// <summary>
        /// Copies an element into the current data broker.
        /// </summary>
        /// <param name="id">The original element ID.</param>
        public override int Copy(int id, int numericalEngineTypeID)
        {
            // The numericalEngineTypeID parameter goes only to the base copy. The engine name and
            // field list below use the broker's own NumericalEngineTypeID.
            int newId = base.Copy(id, numericalEngineTypeID);
            // INSERT ... SELECT copies the source's engine type and data set into a new row under
            // newId. If no source row exists, zero rows are inserted and ArgumentException is
            // thrown.
            using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture,
                   "INSERT INTO HMICalculationOptions (CalculationOptionsID, NumericalEngineTypeID, DomainDataSetID) SELECT {0}, NumericalEngineTypeID, DomainDataSetID FROM HMICalculationOptions WHERE CalculationOptionsID = {1};",
                   newId, id)))
            {
                if (1 != cmd.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }

            }

            string numericalEngineTypeName =
                DataConnection.NumericalEngineTypeDataBroker.GetName(NumericalEngineTypeID);
            IModelingElementFieldTypeDataBroker fieldTypeDataBroker =
                DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.CalculationOptions);
            // These are the calculation-options field types for this engine. CopyRecordImpl copies
            // their values along with the enumerated-member and collection tables named by the
            // delegates below.
            HmIDCollection fieldTypeIDs =
                fieldTypeDataBroker.FieldTypeIDs(Syrofen.Domain.ModelingElementType.CalculationOptions, NumericalEngineTypeID);

            CopyRecordImpl(SqliteNumericalEngineTypeSchemaUpdater.GetNumericalEngineTableName(numericalEngineTypeName), "CalculationOptionsID",
                    ((string fieldName, string typeName) => 
                    {
                        // Excludes the key column, compared in upper case under the invariant
                        // culture so any casing matches, so the copied record keeps newId instead
                        // of the source ID.
                        string fieldNameUpper = fieldName.ToUpper(CultureInfo.InvariantCulture);
                        return fieldNameUpper != "CALCULATIONOPTIONSID";
                    }
                )
                , id, newId, fieldTypeIDs, true, fieldTypeDataBroker,
                DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(Syrofen.Domain.ModelingElementType.CalculationOptions),
                delegate(int enumMemberId)
                {
                    // Maps an enumerated member ID to that member's table for this engine, using
                    // the current schema's metadata cache.
                    return
                    SqliteNumericalEngineTypeSchemaUpdater.GetEnumeratedMemberTableName(numericalEngineTypeName,
                    DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId);
                }, delegate(int fieldTypeId)
                     {
                         // Maps a field type ID to the engine's collection table for that field's
                         // name.
                         return SqliteNumericalEngineTypeSchemaUpdater.GetCollectionTableName(
                             numericalEngineTypeName, fieldTypeDataBroker.GetName(fieldTypeId));
                     });

            return newId;
        }

        /// <summary>
        /// Returns the number of calculation options in the specified domain data set ID.
        /// </summary>
        /// <param name="domainDataSetID">The ID of the domain data set to filter the calculation options query.</param>
        public override int Count(int domainDataSetID)
        {
            SQLiteCommand cmd;
            // Parameters are added only when CachedCommand returns false. Because the command is
            // reused, their values are set on every call.
            if (!CachedCommand(
              "SqliteCalculationOptionsManagerDataBroker.Count",
              "SELECT COUNT(*) FROM HMICalculationOptions WHERE DomainDataSetID = @DomainDataSetID AND NumericalEngineTypeID = @NumericalEngineTypeID AND IsDeleted = @IsDeleted;",
              out cmd))
            {
                AddParameter(cmd, "@DomainDataSetID", System.Data.DbType.Int32);
                AddParameter(cmd, "@NumericalEngineTypeID", System.Data.DbType.Int32);
                AddParameter(cmd, "@IsDeleted", System.Data.DbType.Boolean);
            }
            cmd.Parameters["@DomainDataSetID"].Value =  domainDataSetID;
            // ElementTypeID is the engine type ID, so only this engine's calculation options are
            // counted.
            cmd.Parameters["@NumericalEngineTypeID"].Value =  ElementTypeID;
            cmd.Parameters["@IsDeleted"].Value =  false;

            int? count = null;
            // A failed scalar read throws ArgumentException instead of returning zero.
            if (!cmd.ExecuteInt32(ref count))
            {
                throw new ArgumentException();
            }

            return count.Value;
        }

        /// <summary>
        /// Deletes the element having the specified element ID.
        /// </summary>
        /// <param name="id">The element ID.</param>
        /// <param name="typeID">The element type ID.</param>
        public override bool Delete(int id, int typeID)
        {
            bool passed;
            // The HMICalculationOptions flag is set only after the base delete succeeds. If the
            // base fails, the method returns false without touching that table.
            if (base.Delete(id, typeID))
            {
                using (SQLiteCommand cmd = NewCommand(
                       String.Format(CultureInfo.InvariantCulture,
                       "UPDATE HMICalculationOptions SET IsDeleted = {0} WHERE CalculationOptionsID = {1}",
                        SqliteLibrary.TrueKeyword, id)))
                {
                    // True only when exactly one row is updated. If the base delete passed but
                    // this update did not, the result is false and the base change remains.
                    passed = 1 == cmd.ExecuteNonQuery();
                }
            }
            else
            {
                return false;
            }
            return passed;
        }

        /// <summary>
        /// Mirrors Delete: the base restore runs first, then the IsDeleted flag is cleared, again
        /// returning true only when exactly one row is updated.
        /// </summary>
        public override bool Restore(int id, int typeID)
        {
            bool passed;
            if (base.Restore(id, typeID))
            {
                using (SQLiteCommand cmd = NewCommand(
                       String.Format(CultureInfo.InvariantCulture,
                       "UPDATE HMICalculationOptions SET IsDeleted = {0} WHERE CalculationOptionsID = {1}",
                        SqliteLibrary.FalseKeyword, id)))
                {
                    passed = 1 == cmd.ExecuteNonQuery();
                }
            }
            else
            {
                return false;
            }
            return passed;
        }

        /// <summary>
        /// Returns a collection of calculation options IDs in the specified domain data set ID.
        /// </summary>
        /// <param name="domainDataSetID">The ID of the domain data set to filter the calculation options query.</param>
        public override HmIDCollection ElementIDs(int domainDataSetID)
        {
            SQLiteCommand cmd;
            if (!CachedCommand(
              "SqliteCalculationOptionsManagerDataBroker.ElementIDs",
              "SELECT CalculationOptionsID FROM HMICalculationOptions WHERE DomainDataSetID = @DomainDataSetID AND NumericalEngineTypeID = @NumericalEngineTypeID AND IsDeleted = @IsDeleted;",
              out cmd))
            {
                AddParameter(cmd, "@DomainDataSetID", System.Data.DbType.Int32);
                AddParameter(cmd, "@NumericalEngineTypeID", System.Data.DbType.Int32);
                AddParameter(cmd, "@IsDeleted", System.Data.DbType.Boolean);
            }
            cmd.Parameters["@DomainDataSetID"].Value =  domainDataSetID;
            cmd.Parameters["@NumericalEngineTypeID"].Value =  ElementTypeID;
            cmd.Parameters["@IsDeleted"].Value =  false;

            // Returns the IDs of this engine's calculation options in the data set that are not
            // deleted.
            return SqliteLibrary.GetHmIDCollection(cmd);
        }

        /// <summary>
        /// Constructs a new instance of the SqliteCalculationOptionsManagerDataBroker class.
        /// </summary>
        public SqliteCalculationOptionsManagerDataBroker(ISqliteDataConnection dataConnection, int numericalEngineTypeID)
            : base(dataConnection)
        {
            this.numericalEngineTypeID = numericalEngineTypeID;
        }
        
        /// <summary>
        /// For engine types, collection tables are named from the engine and field names, except
        /// the field named HMIModelingElementGISIDs, whose table has that name itself. IDs that are
        /// not engine types go to the base class.
        /// </summary>
        protected override string GetCollectionTableName(int elementTypeID, int fieldTypeID)
        {
            if (DataConnection.NumericalEngineTypeDataBroker.Exists(elementTypeID))
            {
                string fieldTypeName = DataConnection.SupportElementFieldTypeDataBroker.GetName(fieldTypeID);
                if (fieldTypeName == "HMIModelingElementGISIDs")
                    return fieldTypeName;
                string typeName = DataConnection.NumericalEngineTypeDataBroker.GetName(elementTypeID);
                return SqliteNumericalEngineTypeSchemaUpdater.GetCollectionTableName(typeName, fieldTypeName);
            }
            else
            {
                return base.GetCollectionTableName(elementTypeID, fieldTypeID);
            }
        }

        /// <summary>
        /// Inserts the row an enumerated member's table needs for an element, keyed by
        /// CalculationOptionsID, in the table for this broker's engine. Exactly one row must be
        /// inserted, or ArgumentException is thrown.
        /// </summary>
        protected override void InitializeEnumRecord(int elementID, int fieldTypeID, int enumMemberId)
        {
            string typeName = DataConnection.NumericalEngineTypeDataBroker.GetName(NumericalEngineTypeID);
            string collectionTableName =
                SqliteNumericalEngineTypeSchemaUpdater.GetEnumeratedMemberTableName(typeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId);
            using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture,
                "INSERT INTO {0} (CalculationOptionsID) VALUES ({1});",
                collectionTableName, elementID)))
            {
                if (1 != cmd.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }
            }
        }
        #endregion //ModelingElementManagerDataBrokerBase Overridables

        #region Commands

        protected override string GetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
        {
            // The cast throws InvalidCastException if any other context type is passed.
            FieldIDCommandTextContext fieldIdContext = (FieldIDCommandTextContext) context;
            IModelingElementFieldTypeDataBroker fieldTypeBroker =
                DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
            // Fields known for this engine's calculation options are read from the table
            // GetTableName chooses, with @ElementID as the only parameter. All other fields fall
            // back to the base query.
            if (fieldTypeBroker.Exists(fieldIdContext.FieldID, ModelingElementTypeImpl,
                                 NumericalEngineTypeID))
            {
                parameters = new DbParameter[] {
                                               NewParameter("@ElementID", DbType.Int32),
                                           };
                return string.Format(CultureInfo.InvariantCulture,
                    "SELECT {0} FROM {1} WHERE CalculationOptionsID = @ElementID;",
                           FieldTypeName(fieldIdContext.FieldID), GetTableName(fieldIdContext.FieldID));
            }
            else
            {
                return base.GetValueCommandTextDelegate(context, out parameters);
            }
        }

        protected override string GetValuesCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
        {
            FieldIDDomainDataSetIDCommandTextContext fieldIdContext = (FieldIDDomainDataSetIDCommandTextContext) context;
            // No parameters are used: the data set ID and the deleted flag are written directly
            // into the text.
            parameters = null;
            if (DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).Exists(
                                                fieldIdContext.FieldID,
                                                ModelingElementTypeImpl, ElementTypeID
                                                ))
            {
                // Engine fields join HMICalculationOptions with the table named by the engine
                // name, keeping rows that are not deleted and belong to the data set.
                return string.Format(CultureInfo.InvariantCulture,
                       "SELECT HMICalculationOptions.CalculationOptionsID, {0} FROM HMICalculationOptions, {1} WHERE HMICalculationOptions.CalculationOptionsID = {1}.CalculationOptionsID AND HMICalculationOptions.IsDeleted = {2} AND HMICalculationOptions.DomainDataSetID = {3};",
                        FieldTypeName(fieldIdContext.FieldID),
                        DataConnection.NumericalEngineTypeDataBroker.GetName(ElementTypeID),
                        SqliteLibrary.FalseKeyword,
                        fieldIdContext.DomainDataSetID);
            }
            else
            {
                // Fields not known for this engine are read from HMIModelingElement joined with
                // HMICalculationOptions, filtered on the modeling element's deletion flag and data
                // set, and limited to this engine type.
                return string.Format(CultureInfo.InvariantCulture,
                       "SELECT CalculationOptionsID, {0} FROM HMIModelingElement, HMICalculationOptions WHERE HMIModelingElement.ElementID = HMICalculationOptions.CalculationOptionsID AND HMIModelingElement.IsDeleted = {1} AND HMIModelingElement.DomainDataSetID = {2} AND NumericalEngineTypeID = {3};",
                        FieldTypeName(fieldIdContext.FieldID),
                        SqliteLibrary.FalseKeyword, fieldIdContext.DomainDataSetID, ElementTypeID);
            }
        }

        protected override string GetUniqueValuesTextDelegate(CommandTextContext context)
        {
            FieldIDDomainDataSetIDCommandTextContext fieldIdContext = (FieldIDDomainDataSetIDCommandTextContext) context;
            // Matches the fallback branch of GetValuesCommandTextDelegate but uses DISTINCT and
            // returns no ID column, so each stored value appears once.
            return string.Format(CultureInfo.InvariantCulture,
                       "SELECT DISTINCT {0} FROM HMICalculationOptions, HMIModelingElement WHERE HMIModelingElement.ElementID = HMICalculationOptions.CalculationOptionsID AND HMIModelingElement.IsDeleted = {1} AND HMIModelingElement.DomainDataSetID = {2} AND NumericalEngineTypeID = {3};",
                        FieldTypeName(fieldIdContext.FieldID),
                        SqliteLibrary.FalseKeyword, fieldIdContext.DomainDataSetID, ElementTypeID);
        }

        protected override string SetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
        {
            FieldIDCommandTextContext fieldIdContext = (FieldIDCommandTextContext) context;
            IModelingElementFieldTypeDataBroker fieldTypeBroker =
                DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
            if (fieldTypeBroker.Exists(fieldIdContext.FieldID, ModelingElementTypeImpl,
                                 NumericalEngineTypeID))
            {
                // Parameter order is @FieldValue then @ElementID. The value's DbType comes from
                // the field's data type through SqliteLibrary.GetDbType.
                parameters = new DbParameter[] {
                                                    NewParameter(
                                                "@FieldValue",
                                                SqliteLibrary.GetDbType(
                                                    fieldTypeBroker.GetFieldDataType(
                                                        fieldIdContext.FieldID))),NewParameter("@ElementID", DbType.Int32),
                                               };
                return string.Format(CultureInfo.InvariantCulture,
                       "UPDATE {0} SET {1} = @FieldValue WHERE CalculationOptionsID = @ElementID;", GetTableName(fieldIdContext.FieldID), FieldTypeName(fieldIdContext.FieldID));
            }
            else
            {
                return base.SetValueCommandTextDelegate(context, out parameters);
            }
        }

        protected override int FieldTypeId(string attributeName)
        {
            // Searches this engine's calculation-options fields first. A result of 0 means not
            // found and triggers a second lookup among ModelingElementType.All fields with engine
            // type 0, which can also return 0.
            int fieldTypeId =
                DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).GetId(attributeName,
                                                                                                 NumericalEngineTypeID,
                                                                                                 ModelingElementTypeImpl);
            if (fieldTypeId == 0)
            {
                fieldTypeId =
                    DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).GetId(attributeName, 0,
                                                                                                        Syrofen.Domain.ModelingElementType.All);
            }
            return fieldTypeId;
        }

        #endregion //Commands

        #region Fitler Context

        protected override SqliteFilterContextSQLGenerator NewFilterContextSQLGenerator()
        {
            // The filter SQL generator receives the main table, the engine name and the engine
            // type ID, so filtered queries stay within this engine.
            return new SqliteFilterContextCalculationOptionsSQLGenerator(MainModelingElementTypeTableName, ElementTypeName, CollectionAttributeForeignKeyFieldName, NumericalEngineTypeID);
        }

        #endregion

        #region Properties

        protected override int ElementTypeID
        {
            // Returning the engine type ID here makes every base-class query that filters by
            // element type filter by engine instead.
            get { return NumericalEngineTypeID; }
        }

        protected override string ElementTypeName
        {
            // The engine type's name, as used to name its tables in this broker.
            get { return DataConnection.NumericalEngineTypeDataBroker.GetName(ElementTypeID); }
        }

        protected override ModelingElementType ModelingElementTypeImpl
        {
            get { return Syrofen.Domain.ModelingElementType.CalculationOptions; }
        }

        protected override string MainModelingElementTypeTableName
        {
            // Main table for this element kind, shared with the filter generator.
            get { return "HMICalculationOptions"; }
        }

        #endregion
        #region Helpers

        private string GetTableName(int fieldId)
        {
            IModelingElementFieldTypeDataBroker fieldTypeDataBroker =
                DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);

            string typeName = DataConnection.NumericalEngineTypeDataBroker.GetName(NumericalEngineTypeID);
            
            // A field whose enumerated member parent ID is 0 lives in the engine's main table. Any
            // other field lives in that member's table for this engine.
            int enumMemberId = fieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldId);
            if (enumMemberId == 0)
            {
                return SqliteNumericalEngineTypeSchemaUpdater.GetNumericalEngineTableName(typeName);
            }

            return SqliteNumericalEngineTypeSchemaUpdater.GetEnumeratedMemberTableName(typeName, DataConnection.CurrentSchemaVersion.MetaDataCache, enumMemberId);
        }
        
        #endregion
    }

    #endregion //Class SqliteCalculationOptionsManagerDataBroker
}
