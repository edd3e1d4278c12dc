using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Support.Support;
using System.Data;
using Syrofen.SQLite;
using System.Data.Common;
using System.Globalization;

namespace Syrofen.Domain.DataObjects.Water.Sqlite
{
    /// <summary>
    /// SQLite implementation of the Idaho connection. It repairs schema left by an earlier
    /// user-defined-length change, renames the WaterSafe analysis type and recomputes unit demand
    /// base flows during cache updates.
    /// </summary>
    public class SqliteIdahoDataConnection : SqliteGenericDataConnection, IIdahoDataConnection
    {
        public SqliteIdahoDataConnection()
        {

        }

        #region HelperMethodsTFS616558

        /// <summary>
        /// True means both tables exist but the IdahoPipe_Physical_Data DDL lacks the
        /// BaseLink_Physical_Data FK constraint name, so the refactor still has to be applied. A
        /// database missing either table returns false.
        /// </summary>
        public bool HasUserDefinedLengthRefactorUpBugTFS616558()
        {
            // The table IdahoPipe_Physical_Data was added to WaterMetadata in the same build as
            // the fixing of the user-defined-length bug.  We key off that table to ensure 
            // that its modifications to the table BaseLink_Physical_Data are already in the
            // metadata.
            if (!SqliteLibrary.TableExists(Connection, "BaseLink_Physical_Data") ||
                !SqliteLibrary.TableExists(Connection, "IdahoPipe_Physical_Data"))
            {
                return false;
            }

            // ActiveConnection.FieldExists is quite slow.  I'll do a direct manual search
            // instead.
            var tableDDL = SqliteLibrary.GetTableDDL(Connection, "IdahoPipe_Physical_Data");
            // This is a plain substring search over the CREATE TABLE text, so the match is on the
            // constraint name as it appears in the DDL.
            if (tableDDL.IndexOf("BaseLink_Physical_Data_IdahoPipe_Physical_Data_FK") == -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true with fieldsToAdd set only when at least one calibrator field is registered
        /// in the field type table but has no column on IdahoPipe_Physical_Data. Otherwise
        /// fieldsToAdd stays null.
        /// </summary>
        public bool HasSufferedRegressionDueToTFS616558Fix(out string[] fieldsToAdd) 
        {
            fieldsToAdd = null;

            // This table was added with the user-defined-length scenario fix, just like
            // in HasUserDefinedLengthRefactorUpBugTFS616558 above.  This table will only exist
            // on databases with this bug.
            if (!SqliteLibrary.TableExists(Connection, "IdahoPipe_Physical_Data"))
            {
                return false;
            }

            // In this metadata regression, 3 fields have been added.  These fields aren't actually meaningful to the user.
            string[] potentialFields = new string[] { "Calibrator_RoughnessGroupID", "Calibrator_StatusGroupID", "Calibrator_DemandGroupID" };
            
            // Create a list we'll add the fields to if they exist on disk (in HMIFieldType) but don't exist on the
            // table on disk.
            IList<string> missingFields = new List<string>(potentialFields.Length);

            foreach (string potentialField in potentialFields)
            {
                // It's possible that a database doesn't have a Roughness group, a Demand group, or a Status group.
                // It's possible that this database has one, without any calibration scenarios.
                bool fieldExists = (DomainElementFieldTypeDataBroker.GetId(potentialField, 4) != 0);
                if (fieldExists)
                {
                    bool columnWasAddedEarlier = false;
                    // We have a field in HMIFieldType, but does it exist as a column in the modeling engine?
                    IEnumerable<string> pipePhysicalTableFields = SqliteLibrary.GetTableFieldNames(Connection, "IdahoPipe_Physical_Data", false);
                    foreach (string fieldName in pipePhysicalTableFields)
                    {
                        if (fieldName == potentialField)
                        {
                            columnWasAddedEarlier = true;
                            break;
                        }
                    }

                    if (!columnWasAddedEarlier)
                    {
                        // This could be the case for databases that were making calibration scenarios around when 
                        // TFS616558 was fixed - the columns were never added, so they're just inside of HMIField.
                        // We add the column directly, and we're done.
                        missingFields.Add(potentialField);
                    }
                }
            }

            if (missingFields.Count > 0)
            {
                // Copies the list into a fixed array because the out parameter is a string array.
                fieldsToAdd = new string[missingFields.Count];
                for (int i = 0; i < missingFields.Count; i++)
                {
                    fieldsToAdd[i] = missingFields[i];
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a nullable INTEGER column. The name is wrapped in double quotes with embedded
        /// quotes doubled, so an odd name still forms a single identifier. A null name becomes an
        /// empty quoted identifier.
        /// </summary>
        public void AddCalibratorColumnToPipePhysicalDataTable(string columnName) 
        {
            string quotedColumnName = "\"" + (columnName ?? string.Empty).Replace("\"", "\"\"") + "\"";
            using (SQLiteCommand cmd = new SQLiteCommand("ALTER TABLE IdahoPipe_Physical_Data ADD " + quotedColumnName + " INTEGER DEFAULT NULL", Connection)) 
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates the WaterSafe table only if it is missing and fills it from existing
        /// WaterSafeAnalysis data sets. It then renames the type. The lookup by the old name must
        /// run before the rename, or no id would be found.
        /// </summary>
        public void RenameWaterSafeAnalysisSubSchema()
        {
            if (!SqliteLibrary.TableExists(Connection, "WaterSafe"))
            {
                // Flush runs before the DDL, presumably so that pending broker state is written
                // out before the schema changes.
                Flush(true);
                int waterSafeAnalysisID = DomainDataSetTypeDataBroker.GetId("WaterSafeAnalysis");
                using (SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE WaterSafe (DomainDataSetID INTEGER PRIMARY KEY NOT NULL, CONSTRAINT HMIDomainDataSet_WaterSafe_FK1 FOREIGN KEY (DomainDataSetID) REFERENCES HMIDomainDataSet (DomainDataSetID) ON DELETE CASCADE);", Connection))
                {
                    cmd.ExecuteNonQuery();
                }
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO WaterSafe (DomainDataSetID) SELECT DomainDataSetID FROM HMIDomainDataSet WHERE DomainDataSetTypeID = " + waterSafeAnalysisID, Connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            // The rename must touch exactly one row. If it finds none, for example because the
            // rename already ran, or if it finds several, the method throws.
            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE HMIDomainDataSetType SET Name = 'WaterSafe' WHERE Name = 'WaterSafeAnalysis'", Connection))
            {
                if (1 != cmd.ExecuteNonQuery())
                {
                    throw new ArgumentException(); // Throwing using incomplete constructor for compile list.
                }
            }
        }
        #endregion

        #region Misc overrides

        public event CompactOperationEventHandler UpdateCachesCompleted;

        /// <summary>
        /// After the base cache update, and only when demand resynchronisation is requested, base
        /// flows are recomputed for every alternative of every data set of the active type.
        /// Subscribers are notified in every case, including when no resynchronisation ran.
        /// </summary>
        public override void UpdateCaches(CompactOperationContext context)
        {
            base.UpdateCaches(context);
            if (context.Contains(CompactOperationTask.WaterRefreshCachedUnitDemandBaseFlow))
            {
                HmIDCollection dataSetIDs = DomainDataSetDataBroker.DomainDataSetIDs(ActiveDataSetTypeID);
                foreach (int modelingDataSetID in dataSetIDs)
                {
                    //This may only work for the normal alternative. Decided to just run on every alternative where the 
                    //user demand group is defined.
                    HmIDCollection alternativeIDs = AlternativeManagerDataBroker(20).ElementIDs(modelingDataSetID);
                    foreach (int alternativeID in alternativeIDs)
                    {
                        BulkReComputeUnitDemandBaseFlow(alternativeID);
                    }
                }
            }
            OnUpdateCachesCompleted(new CompactOperationEventArgs(context));
        }

        /// <summary>
        /// For one alternative, sets each row's base flow to its number of loading units times the
        /// unit load of the row's referenced UnitDemandLoad. Example: 12 units times a unit load of
        /// 0.5 gives 6. Rows with a null load id get 0. Rows whose load id no longer exists in
        /// UnitDemandLoad are left unchanged.
        /// </summary>
        public void BulkReComputeUnitDemandBaseFlow(int alternativeID)
        {
            string query = string.Format(CultureInfo.InvariantCulture,
                "SELECT DISTINCT UnitDemandLoadCollection_UnitDemandLoadID FROM IdahoDemandNode_Demand_UnitDemandLoadCollection WHERE AlternativeID = {0}",
                alternativeID);

            using (SQLiteCommand queryCommand = new SQLiteCommand(query, Connection))
            {
                string getUnitLoadQuery = "SELECT UnitDemandLoad_UnitLoad FROM UnitDemandLoad WHERE SupportElementID = @UnitLoadID;";

                using (SQLiteCommand getUnitLoadCommand = new SQLiteCommand(getUnitLoadQuery, Connection))
                {
                    string updateBaseFlowQuery = string.Format(CultureInfo.InvariantCulture,
                        "UPDATE IdahoDemandNode_Demand_UnitDemandLoadCollection SET UnitDemandLoadCollection_UnitDemandBaseFlow = UnitDemandLoadCollection_NumberOfLoadingUnits * @UnitLoadValue WHERE AlternativeID = {0} AND UnitDemandLoadCollection_UnitDemandLoadID = @UnitLoadID;",
                        alternativeID);

                    using (SQLiteCommand update1Command = new SQLiteCommand(updateBaseFlowQuery, Connection))
                    {
                        string updateNullsQuery = string.Format(CultureInfo.InvariantCulture,
                            "UPDATE IdahoDemandNode_Demand_UnitDemandLoadCollection SET UnitDemandLoadCollection_UnitDemandBaseFlow = 0 WHERE UnitDemandLoadCollection_UnitDemandLoadID IS NULL AND AlternativeID = {0};",
                            alternativeID);

                        using (SQLiteCommand update2Command = new SQLiteCommand(updateNullsQuery, Connection))
                        {
                            bool nullSet = false;

                            HmIDCollection ids = new HmIDCollection();

                            // The distinct ids are fully read and the reader is closed before any
                            // UPDATE runs on the same connection.
                            using (DbDataReader rs = queryCommand.ExecuteReader())
                            {
                                while (rs.Read())
                                {
                                    if (rs.IsDBNull(0))
                                    {
                                        // Rs has found a load id that is null.  
                                        // Indicate that the update null
                                        // command has to be run.
                                        nullSet = true;
                                    }
                                    else
                                    {
                                        int id = rs.GetInt32(0);
                                        ids.Add(id);
                                    }
                                }
                            }

                            // Parameters are added once and only their values change per id, so
                            // each command is reused across the loop.
                            getUnitLoadCommand.Parameters.Add(new SQLiteParameter("@UnitLoadID", DbType.Int32));
                            update1Command.Parameters.Add(new SQLiteParameter("@UnitLoadValue", DbType.Double));
                            update1Command.Parameters.Add(new SQLiteParameter("@UnitLoadID", DbType.Int32));

                            // ExecuteDouble fills this when a row is found. Because it is declared
                            // outside the loop, it may still hold a previous id's value when the
                            // call returns false. It is only read after a true result.
                            double? unitLoad = null;

                            foreach (int id in ids)
                            {
                                getUnitLoadCommand.Parameters["@UnitLoadID"].Value = id;

                                // If the unit demand load id is not stale (doesn't exist)
                                // it will proceed to updating the unit demand load
                                // and the unit load value.

                                if (getUnitLoadCommand.ExecuteDouble(ref unitLoad))
                                {

                                    update1Command.Parameters["@UnitLoadID"].Value = id;
                                    update1Command.Parameters["@UnitLoadValue"].Value = unitLoad.Value;
                                    update1Command.ExecuteNonQuery();
                                }
                            }

                            // If a null unit demand load was set, update
                            // any nulled out entries to 0.

                            if (nullSet)
                            {
                                update2Command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Raised only if a handler is attached.
        /// </summary>
        protected void OnUpdateCachesCompleted(CompactOperationEventArgs e)
        {
            if (UpdateCachesCompleted != null)
            {
                UpdateCachesCompleted(this, e);
            }
        }

    }

}
