/*
 * Extends the generic DAO data connection with water-model queries and schema upkeep for a Jet
 * database. GetUnifiedMinorLossValues reads one minor-loss coefficient per element. UpdateCaches
 * recomputes unit-demand base flows for every alternative of each active data set and then raises
 * UpdateCachesCompleted. The remaining public methods and UpdateCoreSchemaImpl change or repair
 * stored data: they add missing data rows, columns and tables, rename a data set type, and remap
 * stored type IDs to string-hash IDs while keeping HMIElementTypeCount in step. Two broker factory
 * overrides supply brokers that tolerate one foreign-key error.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DaoInterop;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using System.Globalization;

namespace Syrofen.Domain.DataObjects.Water.Dao
{
    /// <summary>
    /// Every method works on the open Database. Apart from the UpdateCachesCompleted subscribers,
    /// the class keeps no state of its own.
    /// </summary>
    public class DaoIdahoDataConnection : DaoGenericDataConnection, IIdahoDataConnectionSearch, IIdahoDataConnection
    {
        public DaoIdahoDataConnection()
        {

        }

        #region IGenericDataConnectionSearch Members

        /// <summary>
        /// Returns a dictionary that maps each domain element ID to one minor-loss coefficient, for
        /// every live element of the given type in the given physical alternative. Elements with no
        /// record in that alternative are absent, and an empty result gives an empty dictionary.
        /// </summary>
        public IDictionary GetUnifiedMinorLossValues(int domainElementTypeID, int physicalAltId)
        {
            int minorLossFieldId = DomainElementFieldTypeDataBroker.GetId("Physical_CalculatedMinorLossCoefficient", 4);
            int pipeTypeId = DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, 4);

            // The data table is named from the ancestor type that carries the calculated
            // minor-loss field. The record table, which holds AlternativeID and DomainElementID,
            // is named from the ancestor that supports the alternative type. The query joins the
            // two on RecordID.
            int baseTypeWithMinorLoss = DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID, minorLossFieldId);
            string pipeTypeName = DomainElementTypeDataBroker.GetName(pipeTypeId);
            string minorLossParentTypeName = DomainElementTypeDataBroker.GetName(baseTypeWithMinorLoss);
            string alternativeParentTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(minorLossParentTypeName, "Physical");
            string alternativeMemberTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(pipeTypeName, "Physical");

            // Only the table names and the type ID are formatted into the text; the alternative is
            // bound through the PARAMETERS clause. Rows must be non-prototype, not deleted and in
            // data set 1.
            string query = string.Format(CultureInfo.InvariantCulture,
                "PARAMETERS [@PhysicalAltID] Long; SELECT HMIDomainElement.DomainElementID, {0}.Physical_SpecifyLocalMinorLoss,"+
                " {0}.Physical_CalculatedMinorLossCoefficient,"+
                " {0}.Physical_CompositeMinorLoss FROM HMIDomainElement INNER JOIN ({0} INNER"+
                " JOIN {1} ON {0}.RecordID = {1}.RecordID) ON HMIDomainElement.DomainElementID = {1}.DomainElementID"+
                " WHERE (((HMIDomainElement.IsPrototype)=False) AND ((HMIDomainElement.IsDeleted)=False)"+
                " AND ((HMIDomainElement.DomainDataSetID)=1) AND ((HMIDomainElement.DomainElementTypeID)={2})"+
                " AND (({1}.AlternativeID)=[@PhysicalAltID]));",
                alternativeParentTableName, alternativeMemberTableName, domainElementTypeID.ToString());

            using (DaoQueryDef query1 = Database.CreateQueryDef(query))
            {
                query1.SetParameterValue("@PhysicalAltID", physicalAltId);
                // The dictionary is typed for Real values, and the loop below writes into it with
                // the element ID as key.
                IDictionary itemInfo1 = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, DomainElementManagerDataBroker(69).Count(1));

                using (DaoRecordset rs = query1.OpenRecordset(RecordsetType.OpenSnapshot))
                {
                    // The snapshot is read once from front to back; if an element ID repeats, the
                    // indexer overwrites the earlier value.
                    while (!rs.EOF)
                    {
                        int id = rs.GetInt32FieldValue(0);
                        // The flag is tested with "is bool", so a null or non-boolean flag falls
                        // to the calculated column. Example: flag true, composite 0.8 and
                        // calculated 1.5 give 0.8; flag false or null gives 1.5.
                        object specifiedMinorLossValue = rs.GetFieldValue(1);
                        double loss;

                        // PTracker 63046

                        if ((specifiedMinorLossValue is bool) && (bool)specifiedMinorLossValue)
                        {
                            loss = rs.GetDoubleFieldValue(3); // Composite minor loss when specifying local minor losses
                        }
                        else
                        {
                            loss = rs.GetDoubleFieldValue(2); // Calculated minor losses when not specifying local minor losses
                        }

                        itemInfo1[id] = loss;
                        rs.MoveNext();
                    }
                }

                return itemInfo1;
            }
        }

        #endregion

        #region Misc overrides

        /// <summary>
        /// Raised at the end of every UpdateCaches call, whether or not the refresh task was
        /// requested.
        /// </summary>
        public event CompactOperationEventHandler UpdateCachesCompleted;

        /// <summary>
        /// Can run more than once. When the WaterSafe table already exists only the rename runs,
        /// and once the type has been renamed that UPDATE matches no row.
        /// </summary>
        public void RenameWaterSafeAnalysisSubSchema()
        {
            if (!DaoDataBrokerBase.TableExists(Database, "WaterSafe"))
            {
                DisconnectBrokers();
                // The ID must be looked up by the old name before the rename at the end of the
                // method, because afterward no type row carries that name.
                int waterSafeAnalysisID = DomainDataSetTypeDataBroker.GetId("WaterSafeAnalysis");
                Database.Execute("CREATE TABLE WaterSafe (DomainDataSetID LONG, constraint WaterSafe_PK primary key (DomainDataSetID));");
                Database.CreateForeignKey("HMIDomainDataSet_WaterSafe_FK", "HMIDomainDataSet", "DomainDataSetID", "WaterSafe", "DomainDataSetID");
                // Copies every existing WaterSafeAnalysis data set into the new table so each has
                // a row; the foreign key just created ties each row to HMIDomainDataSet.
                Database.Execute("INSERT INTO WaterSafe (DomainDataSetID) SELECT DomainDataSetID FROM HMIDomainDataSet WHERE DomainDataSetTypeID = " + waterSafeAnalysisID);
            }
            Database.Execute("UPDATE HMIDomainDataSetType SET Name = 'WaterSafe' WHERE Name = 'WaterSafeAnalysis'");
        }

        /// <summary>
        /// The base caches are refreshed first, then the unit-demand base flow when the context
        /// asks for it. An exception in a recompute stops the loop, and the completion event is
        /// then not raised.
        /// </summary>
        public override void UpdateCaches(CompactOperationContext context)
        {
            base.UpdateCaches(context);
            if (context.Contains(CompactOperationTask.WaterRefreshCachedUnitDemandBaseFlow))
            {
                // Walks each data set of the active type and every alternative the manager broker
                // lists for it, recomputing one alternative at a time.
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
        /// Recomputes the cached base flow of one alternative's unit-demand rows in two statements;
        /// rows of other alternatives are untouched.
        /// </summary>
        public void BulkReComputeUnitDemandBaseFlow(int alternativeID)
        {
            // Sets base flow to the number of loading units times the unit load of the referenced
            // UnitDemandLoad element; for example, 3 units at 2.5 give 7.5. The inner join skips
            // rows whose load ID is null or names no UnitDemandLoad row, so those rows keep their
            // old value here.
            using (DaoQueryDef cmd11 = NewQuery("PARAMETERS [@AlternativeID] Long; UPDATE UnitDemandLoad"+
                " INNER JOIN (IdahoDemandNode_Demand_Record INNER JOIN IdahoDemandNode_Demand_UnitDemandLoadCollection"+
                " ON IdahoDemandNode_Demand_Record.RecordID = IdahoDemandNode_Demand_UnitDemandLoadCollection.RecordID) ON"+
                " UnitDemandLoad.SupportElementID = IdahoDemandNode_Demand_UnitDemandLoadCollection.UnitDemandLoadCollection_UnitDemandLoadID"+
                " SET IdahoDemandNode_Demand_UnitDemandLoadCollection.UnitDemandLoadCollection_UnitDemandBaseFlow ="+
                " IdahoDemandNode_Demand_UnitDemandLoadCollection.UnitDemandLoadCollection_NumberOfLoadingUnits*UnitDemandLoad.UnitDemandLoad_UnitLoad"+
                " WHERE IdahoDemandNode_Demand_Record.AlternativeID = [@AlternativeID];"))
            {
                cmd11.SetParameterValue("[@AlternativeID]", alternativeID);
                cmd11.Execute();
            }
            // Rows with no load ID get a base flow of 0. A load ID that points at a missing
            // UnitDemandLoad row is still left unchanged by both statements.
            using (DaoQueryDef cmd12 = NewQuery("PARAMETERS [@AlternativeID] Long; UPDATE IdahoDemandNode_Demand_Record" +
                " INNER JOIN IdahoDemandNode_Demand_UnitDemandLoadCollection ON IdahoDemandNode_Demand_Record.RecordID ="+
                " IdahoDemandNode_Demand_UnitDemandLoadCollection.RecordID SET"+
                " IdahoDemandNode_Demand_UnitDemandLoadCollection.UnitDemandLoadCollection_UnitDemandBaseFlow = 0 WHERE"+
                " IdahoDemandNode_Demand_UnitDemandLoadCollection.UnitDemandLoadCollection_UnitDemandLoadID IS NULL AND"+
                " IdahoDemandNode_Demand_Record.AlternativeID = [@AlternativeID];"))
            {
                cmd12.SetParameterValue("[@AlternativeID]", alternativeID);
                cmd12.Execute();
            }
        }

        /// <summary>
        /// Rewrites the stored type IDs of the listed support element types to string-hash IDs. The
        /// Build117 methods differ only in the type names and tables they pass.
        /// </summary>
        public void UpdateCalibratorSubSchemaVersionBuild117()
        {
            UpdateTypes(new string[] { "CalibrationProject", "CalibrationProjectSnapshot", "CalibrationRun", "CalibrationAdjustmentGroup" }, "HMISupportElement", "SupportElementID", "SupportElementTypeID");
        }

        public void UpdateDesignerSubSchemaVersionBuild117()
        {
            UpdateTypes(new string[] { "DesignStudy", "DesignEvent", "DesignRun", "DesignPipeGroup", "RehabFunction", "DesignPipeConfiguration", "DesignRehabAction", "OptionGroup" }, "HMISupportElement", "SupportElementID", "SupportElementTypeID");
        }

        public void UpdateSkelebratorSubSchemaVersionBuild117()
        {
            UpdateTypes(new string[] { "Skelebrator", "SkelebratorGroup" }, "HMISupportElement", "SupportElementID", "SupportElementTypeID");
        }

        public void UpdateCapitalCostSubSchemaVersionBuild117()
        {
            UpdateTypes(new string[] { "UnitCostFunction" }, "HMISupportElement", "SupportElementID", "SupportElementTypeID");
            // CapitalCost is an alternative type, so its rows live in HMIAlternative, and
            // UpdateElementType then also updates HMIScenarioAlternative.
            UpdateTypes(new string[] { "CapitalCost" }, "HMIAlternative", "AlternativeID", "AlternativeTypeID");
        }

        public void UpdateWaterSafeSubSchemaVersionBuild117()
        {
            UpdateTypes(new string[] { "WaterSafeAnalysis" }, "HMISupportElement", "SupportElementID", "SupportElementTypeID");
        }

        /// <summary>
        /// The LEFT JOIN yields a null SupportElementID when the referenced element row is gone.
        /// One statement therefore clears to Null every reference to a missing or soft-deleted
        /// support element.
        /// </summary>
        public void CheckForDeletedReferencedControlIDs() 
        {
            using (DaoQueryDef command = Database.CreateQueryDef("UPDATE IdahoLogicalControlSet_LogicalControlCollection LEFT JOIN" +
                " HMISupportElement ON" +
                " IdahoLogicalControlSet_LogicalControlCollection.[LogicalControlCollection_IdahoLogicalControlID] =" +
                " HMISupportElement.[SupportElementID] SET" +
                " IdahoLogicalControlSet_LogicalControlCollection.LogicalControlCollection_IdahoLogicalControlID = Null" +
                " WHERE (((HMISupportElement.SupportElementID) Is Null) OR HMISupportElement.IsDeleted = True);"))
            {
                command.Execute();
            }
        }

        /// <summary>
        /// Adds an IdahoTank_Physical_Data row holding only RecordID for each physical record of a
        /// type 52 element that lacks one. Deleted elements and deleted alternatives are skipped,
        /// and a second run finds nothing to add.
        /// </summary>
        public void CheckIdahoTank_Physical_DataRecords() 
        {
            if (!DaoDataBrokerBase.TableExists(Database, "IdahoTank_Physical_Data"))
            {
                return;
            }

            using (DaoQueryDef missingQuery = Database.CreateQueryDef("SELECT DISTINCT BaseIdahoNode_Physical_Record.RecordID "+
                "FROM ((BaseIdahoNode_Physical_Record INNER JOIN HMIDomainElement ON BaseIdahoNode_Physical_Record.DomainElementID = HMIDomainElement.DomainElementID) INNER JOIN HMIAlternative ON BaseIdahoNode_Physical_Record.AlternativeID = HMIAlternative.AlternativeID) "+
                "LEFT JOIN IdahoTank_Physical_Data ON BaseIdahoNode_Physical_Record.RecordID = IdahoTank_Physical_Data.RecordID "+
                "WHERE HMIDomainElement.IsDeleted = False AND HMIAlternative.IsDeleted = False AND DomainElementTypeID = " + 52 + " AND IdahoTank_Physical_Data.RecordID IS NULL"))
            {
                using (DaoRecordset missingRs = missingQuery.OpenRecordset(RecordsetType.OpenSnapshot))
                {
                    // The missing IDs come from a snapshot, a static copy, so rows added through
                    // the table recordset do not reappear in the loop. DISTINCT keeps one RecordID
                    // from being added twice.
                    using (DaoRecordset idahoTankPhysicalRs = Database.OpenTable("IdahoTank_Physical_Data"))
                    {
                        while (!missingRs.EOF)
                        {
                            int recordID = missingRs.GetInt32FieldValue(0);
                            idahoTankPhysicalRs.AddNew();
                            idahoTankPhysicalRs.SetFieldValue("RecordID", recordID);
                            idahoTankPhysicalRs.Update();
                            missingRs.MoveNext();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures the two-compartment member table exists with both compartment columns and
        /// defaults of 100 and 0. The defaults are set only when a column or the table was just
        /// created; a table that is already complete returns early and is not touched.
        /// </summary>
        public void CheckConventionalTankTwoCompartmentTableExists() 
        {
            if (!DaoDataBrokerBase.TableExists(Database, "ConventionalTank_Constituent_Data"))
            {
                // This table was added end of 118 
                return;
            }

            string table = "ConventionalTank_TwoCompartmentType_MemberRecord";
            if (DaoDataBrokerBase.TableExists(Database, table))
            {
                bool itemAdded = false;
                if (!DaoDataBrokerBase.FieldExists(Database,table,"TwoCompartmentType_Compartment1"))
                {
                    Database.Execute("ALTER TABLE `"+table+"` ADD COLUMN `TwoCompartmentType_Compartment1` DOUBLE;");
                    itemAdded = true;
                }

                if (!DaoDataBrokerBase.FieldExists(Database,table,"TwoCompartmentType_Compartment2"))
                {
                    Database.Execute("ALTER TABLE `"+table+"` ADD COLUMN `TwoCompartmentType_Compartment2` DOUBLE;");
                    itemAdded = true;
                }

                if (!itemAdded)
                {
                    return;
                }
            }

            else
            {
                // A new table gets both columns, a RecordID primary key and a foreign key to
                // ConventionalTank_Constituent_Data. Each of its rows must therefore belong to an
                // existing constituent data record.
                Database.Execute("CREATE TABLE `"+table+"` (RecordID LONG, TwoCompartmentType_Compartment1 DOUBLE, TwoCompartmentType_Compartment2 DOUBLE, CONSTRAINT `" + table + "_PK` PRIMARY KEY (`RecordID`));");
                Database.Execute("alter table `" + table + "` ADD CONSTRAINT `" + table + "_FK1` FOREIGN KEY (`RecordID`) REFERENCES `ConventionalTank_Constituent_Data` (`RecordID`);");
            }

            Database.ChangeFieldDefaultValue(table, "TwoCompartmentType_Compartment1", 100d);
            Database.ChangeFieldDefaultValue(table, "TwoCompartmentType_Compartment2", 0d);
        }

        /// <summary>
        /// The version gates run before the base upgrade. Example: 1.0.10 runs both repairs,
        /// 1.0.100 runs only the missing-row repair, and 1.0.169 or any 2.x version runs neither.
        /// </summary>
        protected override void UpdateCoreSchemaImpl(SchemaVersion version)
        {
            // The remove domain scenario was bugged for Idaho-specific scenarios.
            if (version.Major == 1 && version.Minor == 0 && version.Build < 18)
            {
                FixDuplicateCalibratorIDsPTracker40605();
            }

            if (version.Major == 1 && version.Minor == 0 && version.Build <= 168)
            {
                FixMissingDataRowsPTracker42958();
            }

            base.UpdateCoreSchemaImpl(version);
        }

        #endregion

        /// <summary>
        /// Raises UpdateCachesCompleted, with this connection as sender, when any handler is
        /// attached; otherwise it does nothing.
        /// </summary>
        protected void OnUpdateCachesCompleted(CompactOperationEventArgs e)
        {
            if (UpdateCachesCompleted != null)
            {
                UpdateCachesCompleted(this, e);
            }
            
        }

        /// <summary>
        /// Supplies the Idaho broker, which adds foreign keys like the base broker but ignores one
        /// Jet error code on keys whose parent is HMIDomainElement.
        /// </summary>
        protected override IDomainElementFieldTypeDataBroker NewDomainElementFieldTypeDataBroker()
        {
            return new DaoIdahoDomainElementFieldTypeDataBroker(this);
        }

        /// <summary>
        /// Same substitution as the domain element broker, here for support element field types.
        /// </summary>
        protected override ISupportElementFieldTypeDataBroker NewSupportElementFieldTypeDataBroker()
        {
            return new DaoIdahoSupportElementFieldTypeDataBroker(this);
        }

        // 127 build fixed up an issue in which PTracker decided it would be a good idea to use FK / PK referential integrity magic.
        // This lead to data rows not being generated for idaho specific elements (hydrants and fire flow hydrants) that had fire
        // flow analyses run on them. Data in the databases is fine, it just may mean that the hydrant is missing available
        // flow to TFS 774765
        private void FixMissingDataRowsPTracker42958()
        {
            // Both the base record table and the fire-flow data table must exist; otherwise
            // nothing is changed.
            if (!DaoDataBrokerBase.TableExists(Database, "BaseIdahoNode_Physical_Record"))
            {
                return;
            }

            if (!DaoDataBrokerBase.TableExists(Database, "IdahoFireFlowNode_Physical_Data"))
            {
                return;
            }

            // Seek searches each table recordset by its current index. The data table is sought by
            // RecordID and HMIDomainElement by DomainElementID.
            using (DaoRecordset hmiRs = Database.OpenTable("HMIDomainElement"))
            {
                using (DaoRecordset basePhysicalRs = Database.OpenTable("BaseIdahoNode_Physical_Record"))
                {
                    using (DaoRecordset dataRs = Database.OpenTable("IdahoFireFlowNode_Physical_Data"))
                    {
                        // Every base physical record is visited. A data row is added only when
                        // none exists for its RecordID and its element exists, is not deleted and
                        // has type 55 or 54, so a rerun adds nothing.
                        while (!basePhysicalRs.EOF)
                        {
                            int recordID = (int)basePhysicalRs.GetFieldValue("RecordID");
                            dataRs.Seek(recordID);
                            if (dataRs.NoMatch)
                            {
                                int domainElementID = (int)basePhysicalRs.GetFieldValue("DomainElementID");
                                hmiRs.Seek(domainElementID);
                                
                                if (!hmiRs.NoMatch)
                                {
                                    bool isDeleted = (bool)hmiRs.GetFieldValue("IsDeleted");
                                    if (!isDeleted)
                                    {
                                        int domainElementTypeID = (int)hmiRs.GetFieldValue("DomainElementTypeID");
                                        if (domainElementTypeID == 55 ||
                                            domainElementTypeID == 54)
                                        {
                                            dataRs.AddNew();
                                            dataRs.SetFieldValue("RecordID", recordID);
                                            dataRs.Update();

                                        }

                                    }
                                }
                            }
                            basePhysicalRs.MoveNext();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each type name, every old type ID found in mainTableName is rewritten to the hash
        /// ID. A name whose table has no matching rows is skipped, and an old ID equal to the hash
        /// leaves the data as it was.
        /// </summary>
        private void UpdateTypes(string[] typeNames, string mainTableName, string mainIDColumnName, string typeColumnName)
        {
            for (int i = 0; i < typeNames.Length; i++)
            {
                // The library string hash is used, so the ids match the type ids expected
                // elsewhere and stay stable across platforms and framework versions.
                int newTypeID = StringLibrary.GetHashCode(typeNames[i]);
                HmIDCollection oldTypeIDs = GetOldTypeIDsFromTypeTable(mainTableName, mainIDColumnName, typeColumnName, typeNames[i]);
                for (int j = 0; j < oldTypeIDs.Count; j++)
                {
                    UpdateElementType(mainTableName, typeColumnName, oldTypeIDs[j], newTypeID);
                }
            }
        }

        /// <summary>
        /// The tableName argument is the type name itself, used as the table that holds that type's
        /// elements. Joining on the ID column lists the distinct type IDs those elements carry in
        /// the main table.
        /// </summary>
        private HmIDCollection GetOldTypeIDsFromTypeTable(string mainTableName, string mainIDColumnName, string typeColumnName, string tableName)
        {
            HmIDCollection collection = new HmIDCollection();
            using (DaoQueryDef query = Database.CreateQueryDef(string.Format("SELECT DISTINCT {2} FROM {0} INNER JOIN [{3}] ON {0}.{1} = [{3}].{1}", mainTableName, mainIDColumnName, typeColumnName, tableName)))
            {
                using (DaoRecordset rs = query.OpenRecordset(RecordsetType.OpenSnapshot))
                {
                    rs.BulkLoadData(collection);
                }
            }
            return collection;
        }

        /// <summary>
        /// Rewrites one old type ID to the new one in the main table, then moves the matching
        /// HMIElementTypeCount entry, which is keyed by 1, a per-table number and the type ID.
        /// </summary>
        private void UpdateElementType(string mainTableName, string typeColumnName, int oldTypeID, int newTypeID)
        {
            Database.Execute(string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {2} WHERE {1} = {3};", mainTableName, typeColumnName, newTypeID, oldTypeID));
            int pseudoElement;
            // The per-table number selects the HMIElementTypeCount key. HMIAlternative also needs
            // its scenario links updated, and any other table name throws
            // IndexOutOfRangeException.
            if (mainTableName == "HMISupportElement")
            {
                pseudoElement = 4;
            }
            else if (mainTableName == "HMIAlternative")
            {
                Database.Execute(string.Format(CultureInfo.InvariantCulture, "UPDATE HMIScenarioAlternative SET AlternativeTypeID = {0} WHERE AlternativeTypeID = {1}", newTypeID, oldTypeID));
                pseudoElement = 1;
            }
            else if (mainTableName == "HMIDomainElement")
            {
                pseudoElement = 3;
            }
            else
            {
                throw new IndexOutOfRangeException(); // Throwing using incomplete constructor for compile list.
            }

            using (DaoRecordset rs = Database.OpenTable("HMIElementTypeCount"))
            {
                // If the old type has a count row and the new type has none, the old row is
                // renamed to the new ID. Otherwise the new row's Count is overwritten with the old
                // count and the old row is kept; for example, old 5 and new 2 leave both rows at
                // 5.
                rs.Seek(1, pseudoElement, oldTypeID);
                if (!rs.NoMatch)
                {
                    object count = rs.GetFieldValue("Count");
                    rs.Seek(1, pseudoElement, newTypeID);
                    if (rs.NoMatch)
                    {
                        // A failed Seek leaves no current row, so the old row is sought again
                        // before it is edited.
                        rs.Seek(1, pseudoElement, oldTypeID);
                        rs.Edit();
                        rs.SetFieldValue("ElementTypeID", newTypeID);
                        rs.Update();
                    }
                    else
                    {
                        rs.Edit();
                        rs.SetFieldValue("Count", count);
                        rs.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Removes CalibrationRun rows whose HMISupportElement entry has a type ID other than the
        /// hash of "CalibrationRun". The HMISupportElement rows themselves are left as they are.
        /// </summary>
        private void FixDuplicateCalibratorIDsPTracker40605()
        {
            if (!DaoDataBrokerBase.TableExists(Database, "CalibrationRun"))
            {
                return;
            }

            HmIDCollection elementIDs = new HmIDCollection();
            int calibrationRunHashCode = StringLibrary.GetHashCode("CalibrationRun");

            // The IDs are gathered from a snapshot that is closed before the table is opened, so
            // no delete runs while the query recordset is open.
            using (DaoQueryDef listOfWrongIDsQuery = Database.CreateQueryDef("SELECT CalibrationRun.SupportElementID FROM CalibrationRun INNER JOIN HMISupportElement ON CalibrationRun.SupportElementID = HMISupportElement.SupportElementID WHERE HMISupportElement.SupportElementTypeID <> " + calibrationRunHashCode))
            {
                using (DaoRecordset rs = listOfWrongIDsQuery.OpenRecordset(RecordsetType.OpenSnapshot))
                {
                    while (!rs.EOF)
                    {
                        elementIDs.Add(rs.GetInt32FieldValue(0));
                        rs.MoveNext();
                    }
                }
            }

            using (DaoRecordset rs = Database.OpenTable("CalibrationRun"))
            {
                for (int i = 0; i < elementIDs.Count; i++)
                {
                    int id = elementIDs[i];
                    // An ID listed twice by the join is deleted on its first pass and skipped
                    // through NoMatch afterward.
                    rs.Seek(id);
                    if (!rs.NoMatch)
                    {
                        rs.Delete();
                    }
                }
            }
        }


    }
}
