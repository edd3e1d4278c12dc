/*
 * Runs product-specific database upgrade steps after those of the base connection. Each step is
 * chosen by comparing the stored schema version with fixed thresholds. The steps work directly on
 * the DAO database through table and field existence checks, SQL statements and a table recordset.
 * The public cleanup and the cache event are separate from the upgrade and run only when called or
 * raised by UpdateCaches.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;
using Syrofen.DataObjects.Dynamic;
using Syrofen.DataObjects.Dynamic.Dao;


namespace Syrofen.Ixsalio.DataObjects.Dynamic.Dao
{
	/// <summary>
	/// Ixsalio-specific schema upgrade steps run on top of the Garvivik connection, plus the
	/// cleanup of orphaned control set records and a notification when cache updates finish.
	/// </summary>
	public class DaoIxsalioDataConnection : DaoGarvivikDataConnection
    {

        #region Overridden methods
        public override void BeforeSchemaUpdate(SchemaVersion currentSchema,SchemaVersion expectedSchema)
		{
            base.BeforeSchemaUpdate(currentSchema, expectedSchema);

            if (currentSchema.ToVersion() < new Version(2, 2))
            {
                UpdateDataInheritanceBuild01();
                FixMissingPrototypeRecordsBugPriorToVersion2();
            }
            
            if (currentSchema.ToVersion() <= new Version(2, 4, 0, 97))
            {
               CheckSurfaceDepthAreaListTable();
            }

            if (currentSchema.ToVersion() < new Version(2, 5))
            {
                CheckAndDeleteDesignAlternativeType();
            }

            if (currentSchema.ToVersion() < new Version(8, 10, 0, 29))
            {
                RemovedReportingTimeStepsTableIfExists();
            }

            // Check for the versions after 10.0 (schema.version=8.10.0.33) update before 10.0 release (8.11.3.153).
            if (currentSchema.ToVersion() >= new Version(8, 10, 0, 33) && currentSchema.ToVersion() < new Version(8, 11, 3, 153))
            {
                MakeConventionalGutterFieldsShared(this.Database);
            }
		}

        /// <summary>
        /// The event is raised only after the base update returns; if the base update throws, no
        /// event is raised.
        /// </summary>
        public override void UpdateCaches(CompactOperationContext context)
        {
            base.UpdateCaches(context);
            OnUpdateCachesCompleted(new CompactOperationEventArgs(context));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Does nothing when either table is missing. Otherwise it deletes every collection row
        /// whose control ID has no SupportElementID in IdahoControl.
        /// </summary>
        public void CheckControlSetControlCollection()
        {
            // Bug: The WorkspaceAdjusterForIxsalio DLL was creating orphaned records in 
            // IdahoLogicalControlSet_LogicalControlCollection, causing "CreateSupportElementListView"  
            // operation to fail with "system.indexoutofbounds" exception.
            // This method will clean-up those orphaned records.

            // Step 1. Ensure that the tables exist.
            
            foreach (bool tableExists in DaoDataBrokerBase.TableExists(this.Database, new string[]
                {
                    "IdahoLogicalControlSet_LogicalControlCollection",
                    "IdahoControl"
                }))
            {
                // Any false flag returned for the table names ends the method before the delete
                // runs.
                if (!tableExists)
                {
                    return;
                }
            }

            // Step 2. Perform Delete query

            this.Database.Execute(
                "DELETE * FROM IdahoLogicalControlSet_LogicalControlCollection " +
                "WHERE LogicalControlCollection_IdahoLogicalControlID NOT IN " +
                "(SELECT SupportElementID FROM IdahoControl);");
        }

        #endregion

        #region Private methods

        /// <summary>
        /// NOTE: These fields were initially created as local fields, which are now shared fields. 
        /// I'm poping the data into CatalogGutter in order to maintain back compatibility with WorkspaceAdjuster. 
        /// </summary>
        private static void MakeConventionalGutterFieldsShared(DaoDatabase database)
        {
            // The two arrays are parallel: fieldTypes[i] is the column type for newFields[i], so
            // both must be edited together.
            string[] newFields = new string[4] { "ConventionalGutterType_GutterDepression", "ConventionalGutterType_GutterCrossSlope", "ConventionalGutterType_RoadCrossSlope", "ConventionalGutterType_GutterWidth" };
            string[] fieldTypes = new string[4] { "YESNO", "DOUBLE", "DOUBLE", "DOUBLE" };

            if (!DaoDataBrokerBase.TableExists(database, "CatalogGutter")
                || !DaoDataBrokerBase.TableExists(database, "ConventionalGutterType"))
            {
                return;
            }

            for (int i = 0; i < newFields.Length; i++)
            {
                string fieldName = newFields[i];
                // A field is copied only when ConventionalGutterType has it and CatalogGutter does
                // not, so a rerun skips columns already added. The new column gets default 0. Then
                // each CatalogGutter row takes the value from the ConventionalGutterType row with
                // the same SupportElementID, and rows with no match are not updated.
                if (DaoDataBrokerBase.FieldExists(database, "ConventionalGutterType", fieldName) && !DaoDataBrokerBase.FieldExists(database, "CatalogGutter", fieldName))
                {
                    database.Execute(string.Format(System.Globalization.CultureInfo.InvariantCulture, "ALTER TABLE `CatalogGutter` ADD COLUMN `{0}` {1}", fieldName, fieldTypes[i]));
                    database.ChangeFieldDefaultValue("CatalogGutter", fieldName, 0);
                    database.Execute(string.Format(System.Globalization.CultureInfo.InvariantCulture, "UPDATE CatalogGutter INNER JOIN ConventionalGutterType ON CatalogGutter.SupportElementID = ConventionalGutterType.SupportElementID SET CatalogGutter.{0} = ConventionalGutterType.{0}", fieldName));
                }
            }
        }

        /// <summary>
        /// Only remove the table and related columns if the table exists.
        ///		Schema version is checked on opening a dataset. To bypass this check,
        ///		we should remove the table if it exists.
        /// </summary>
        private void RemovedReportingTimeStepsTableIfExists()
        {
            // Check if the table exists
            if (DaoDataBrokerBase.TableExists(Database, "IxsalioProductEngine_ReportingTimeSteps"))
            {
                // Drop the table
                DaoDataBrokerBase.DropTable(Database, "IxsalioProductEngine_ReportingTimeSteps");

                // Drop the column from "VariableType"
                if (DaoDataBrokerBase.FieldExists(Database, "VariableType", "ReportingTimeStepsCount"))
                {
                    Database.Execute("ALTER TABLE `VariableType` DROP COLUMN `ReportingTimeStepsCount`");
                }
            }
        }

        /// <summary>
        /// Does nothing when the table is absent. Depth and Area are each checked and added
        /// separately as double columns with default 0.0, so a table that has only one of them gets
        /// the other.
        /// </summary>
        private void CheckSurfaceDepthAreaListTable()
        {
            if (!DaoDataBrokerBase.TableExists(this.Database, "GravitySurfaceStructure_Physical_SurfaceDepthAreaList"))
            {
                return;
            }

            if (!DaoDataBrokerBase.FieldExists(Database, "GravitySurfaceStructure_Physical_SurfaceDepthAreaList", "SurfaceDepthAreaList_Depth"))
            {
                Database.Execute("ALTER TABLE GravitySurfaceStructure_Physical_SurfaceDepthAreaList ADD COLUMN SurfaceDepthAreaList_Depth IEEEDouble;");
                Database.ChangeFieldDefaultValue("GravitySurfaceStructure_Physical_SurfaceDepthAreaList", "SurfaceDepthAreaList_Depth", 0.0d);
            }

            if (!DaoDataBrokerBase.FieldExists(Database, "GravitySurfaceStructure_Physical_SurfaceDepthAreaList", "SurfaceDepthAreaList_Area"))
            {
                Database.Execute("ALTER TABLE GravitySurfaceStructure_Physical_SurfaceDepthAreaList ADD COLUMN SurfaceDepthAreaList_Area IEEEDouble;");
                Database.ChangeFieldDefaultValue("GravitySurfaceStructure_Physical_SurfaceDepthAreaList", "SurfaceDepthAreaList_Area", 0.0d);
            }
        }

        private void CheckAndDeleteDesignAlternativeType()
        {
            // The Design alternative type is no longer supported. When the alternative type is gone 
            // but its table is still present, remove the scenario and modeling element references 
            // to any existing Designs.

            if (AlternativeTypeDataBroker.Exists("Design"))
            {
                return;
            }

            if (!DaoDataBrokerBase.TableExists(Database, "Design"))
            {
                return;
            }

            // Scenario links are removed both by the alternative IDs listed in Design and by
            // alternative type ID. The modeling element rows for those IDs are then deleted, and
            // the Design table itself is left in place.
            Database.Execute("DELETE FROM HMIScenarioAlternative WHERE AlternativeID IN (SELECT AlternativeID FROM Design);");
            Database.Execute("DELETE FROM HMIScenarioAlternative WHERE AlternativeTypeID = 41;");
            Database.Execute("DELETE FROM HMIModelingElement WHERE ElementID IN (SELECT AlternativeID FROM Design);");
        }
        
        /// <summary>
        /// Data inheritance structure to hold system state re-write in build 01.
        ///		The TeamWorks intialization code performed drops of all data inheritance 
        ///		relationships involving an HmiTopology or HmiActiveTopology in preparation for writing 
        ///		the new system state. Now changed to support well ordered dependency. and any future order changes.
        /// </summary>
        private void UpdateDataInheritanceBuild01()
        {
            // Relation names from HMIDomainElement to tables whose names contain HmiTopology or
            // HmiActiveTopology are gathered in one pass and dropped in a second.
            DaoRelation[] relations = Database.Relations;
            System.Collections.IList relationNames = new System.Collections.ArrayList();

            for (int i = 0; i < relations.Length; i++)
            {
                if ((relations[i].PrimaryTableName == "HMIDomainElement" && relations[i].ForeignTableName.IndexOf("HmiTopology") > -1) ||
                    (relations[i].PrimaryTableName == "HMIDomainElement" && relations[i].ForeignTableName.IndexOf("HmiActiveTopology") > -1))
                {
                    relationNames.Add(relations[i].Name);
                }
            }

            for (int i = 0; i < relationNames.Count; i++)
            {
                Database.DropForeignKey((string)relationNames[i]);
            }


            // Also drops the HMIDomainElement foreign key of each standard type whose name does
            // not contain Base. A failure to drop one key goes to the debug trace, and the loop
            // continues with the next type.
            HmIDCollection ids = DomainElementTypeDataBroker.DomainElementTypeIDs(false);
            for (int idType = 0; idType < ids.Count; idType++)
            {
                if (DomainElementTypeDataBroker.IsStandardType(ids[idType]))
                {
                    string typeName = DomainElementTypeDataBroker.GetName(ids[idType]);
                    if (typeName.IndexOf("Base") == -1)
                    {
                        try
                        {
                            Database.DropForeignKey(DaoDomainElementManagerDataBrokerBase.GetDomainElementTypeForeignKeyName("HMIDomainElement", typeName));
                        }
                        catch (Exception e)
                        {
                            TraceLibrary.WriteLine(HmTraceLevel.Debug2, e.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Datasets with zero or one alternative of a type are skipped. For the rest, each
        /// supported domain element type is mapped to its base parent type that supports the
        /// alternative type. That type's prototype records are then repaired across the dataset's
        /// alternatives.
        /// </summary>
        private void FixMissingPrototypeRecordsBugPriorToVersion2()
        {
            HmIDCollection datasetIDs = DomainDataSetDataBroker.DomainDataSetIDs(ActiveDataSetTypeID);
            HmIDCollection alternativeTypeIDs = AlternativeTypeDataBroker.AlternativeTypeIDs(ActiveDataSetTypeID);

            foreach (int alternativeTypeID in alternativeTypeIDs)
            {
                HmIDCollection domainElementTypeIDs = AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(alternativeTypeID);
                foreach (int datasetID in datasetIDs)
                {
                    HmIDCollection alternativeIDs = AlternativeManagerDataBroker(alternativeTypeID).ElementIDs(datasetID);
                    if (alternativeIDs.Count > 1)
                    {
                        foreach (int domainElementTypeID in domainElementTypeIDs)
                        {
                            int prototypeType = DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
                                domainElementTypeID,alternativeTypeID);
                            
                            CheckAndFixPrototypeRecord(alternativeTypeID, prototypeType, alternativeIDs, 
                                PrototypeDomainElementManagerDataBroker(prototypeType).ElementIDs(datasetID));                                
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Seeks a row for each (alternative, prototype) pair; RecordID and IsLocal come from the
        /// last matching row. If no row gave a nonzero RecordID and some alternative lacks a row,
        /// the prototype is deleted. Otherwise each missing alternative gets a copy. Example:
        /// alternatives 10, 11 and 12, with only (10, 5) present holding RecordID 7 and IsLocal
        /// true, gives new rows (11, 5, 7, true) and (12, 5, 7, true).
        /// </summary>
        private void CheckAndFixPrototypeRecord(int alternativeTypeID, int baseDomainElementTypeID, HmIDCollection alternativeIDs, HmIDCollection prototypeIDs)
        {
            // don't bother if there are no protoypes
            if(prototypeIDs.Count == 0)
            {
                return;
            }

            string alternativeTypeName = AlternativeTypeDataBroker.GetName(alternativeTypeID);
            string domainElementTypeName = DomainElementTypeDataBroker.GetName(baseDomainElementTypeID);
            string tableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(domainElementTypeName,alternativeTypeName);

            // The using block closes the recordset even if a seek or an insert throws.
            using(DaoRecordset recordset = Database.OpenTable(tableName))
            {
                foreach (int prototypeID in prototypeIDs)
                {
                    int recordID = 0;
                    bool isLocal = false;
                    HmIDCollection alternativesWithoutRecords = new HmIDCollection();

                    foreach (int alternativeID in alternativeIDs)
                    {
                        recordset.Seek(alternativeID, prototypeID);
                        
                        if (recordset.NoMatch)
                        {
                             alternativesWithoutRecords.Add(alternativeID);
                        }
                        else
                        {
                            recordID = (int)recordset.GetFieldValue("RecordID");
                            isLocal = (bool)recordset.GetFieldValue("IsLocal");
                        }
                    }

                    if (recordID == 0 && alternativesWithoutRecords.Count > 0)
                    {
                        PrototypeDomainElementManagerDataBroker(baseDomainElementTypeID).Delete(prototypeID,DomainDataSetDataBroker.GetDomainElementTypeID(prototypeID));
                        continue;
                    }

                    foreach (int alternativeID in alternativesWithoutRecords)
                    {
                        recordset.AddNew();
                        recordset.SetFieldValue("AlternativeID", alternativeID);
                        recordset.SetFieldValue("DomainElementID", prototypeID);
                        recordset.SetFieldValue("RecordID", recordID);
                        recordset.SetFieldValue("IsLocal", isLocal);
                        recordset.Update();
                    }                    
                }
            }
        }

        #endregion

        #region Event Definitions

        /// <summary>
        /// Raised by UpdateCaches, carrying the same compaction context, after the base update
        /// completes.
        /// </summary>
        public event CompactOperationEventHandler UpdateCachesCompleted;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnUpdateCachesCompleted(CompactOperationEventArgs e)
        {
            if (UpdateCachesCompleted != null)
            {
                UpdateCachesCompleted(this, e);
            }
        }

        #endregion
    }
}
