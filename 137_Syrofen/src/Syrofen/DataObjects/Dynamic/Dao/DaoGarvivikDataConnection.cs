/*
 * Runs schema-upgrade repairs for a DAO database before its schema is brought up to date: each
 * step checks whether a table, column, foreign key or row is missing or wrong and then alters the
 * database in place. BeforeSchemaUpdate calls the base hook first and then runs the private
 * repairs in a fixed order. It works only through the shared Database and data brokers inherited
 * from DaoGenericDataConnection. The public Check and Verify methods are not called from that hook
 * and must be called on their own. Many steps write a failure to the release trace and carry on
 * rather than stop the upgrade.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.DataObjects.Dynamic.Dao
{
   /// <summary>
   /// CAUTION: do not attempt to rename this class.
   /// Dyna-Monkeys may be adversely affected.
   /// </summary>
   public class DaoGarvivikDataConnection : DaoGenericDataConnection
   {
      /// <summary>
      /// Write hook handed to CleanUpNaNDblValue, so the caller decides how a corrected value
      /// reaches the recordset. This lets it put the row into edit mode only when a value actually
      /// changes.
      /// </summary>
      private delegate void UpdateValueDelegate(string fieldName, Object newVal);

      /// <summary>
      /// The base update runs first so its changes are in place before these repairs inspect the
      /// schema.
      /// </summary>
      public override void BeforeSchemaUpdate(SchemaVersion currentSchema, SchemaVersion expectedSchema)
      {
         base.BeforeSchemaUpdate(currentSchema, expectedSchema);

         // The old foreign keys are removed only for databases whose major schema version is below
         // 2. The repairs after this block run on every update, and each one first checks whether
         // its fix is still needed.
         if (currentSchema.Major < 2)
         {
            UpdateDataInheritanceBuild01();
         }

           FixMissingPrototypeRecordsBugPriorToVersion2();
         
           FixMissingCyclicColumsPriorToVersion2();

           // Fix for CR 47762 - will put in each time. no harm in verifying this for every user.
           FixMissingColumns();

           VerifySanitaryLoadingCachedCount();
      }

      // Data Cleanup for Situations from Ixsalio patch releases 
      // CR 41609: Modifications on cross sections from Ixsalio are lost after schema update, Build V2011..   
      public void CheckHMIDataSetGeometrySpatialReferenceField()
      {
         // Returns without change when the table is absent or already has the column, so repeated
         // calls do nothing.
         if (!DaoDataBrokerBase.TableExists(Database, "IxsalioDataSet"))
         {
            return;
         }

         if (DaoDataBrokerBase.FieldExists(Database, "IxsalioDataSet", "HMIDataSetGeometrySpatialReference"))
         {
            return;
         }

         Database.Execute("ALTER TABLE IxsalioDataSet ADD COLUMN HMIDataSetGeometrySpatialReference TEXT(255);");
         // New rows get an empty string rather than null in the added column.
         Database.ChangeFieldDefaultValue("IxsalioDataSet", "HMIDataSetGeometrySpatialReference", string.Empty);
      }

      // Data Cleanup for Situations from Ixsalio patch releases
      //CR 51623: Sanitary Tree dialog generates an error 
      public void CheckConduitInflowHydrographCurveSchema()
      {

         // The table is created at most once; an existing table is left exactly as it is.
         if (DaoDataBrokerBase.TableExists(Database, "Conduit_InfiltrationAndInflow_infHydrographCurve"))
         {
            return;
         }

         Database.Execute("CREATE TABLE `Conduit_InfiltrationAndInflow_infHydrographCurve` " +
            "(ItemID COUNTER, RecordID LONG, infHydrographCurve_infHydTime IEEEDouble, infHydrographCurve_infHydFlow IEEEDouble)");
         Database.ChangeFieldDefaultValue("Conduit_InfiltrationAndInflow_infHydrographCurve", "infHydrographCurve_infHydTime", 0.0);
         Database.ChangeFieldDefaultValue("Conduit_InfiltrationAndInflow_infHydrographCurve", "infHydrographCurve_infHydFlow", 0.0);
         // The foreign key to Conduit_InfHydrographType_MemberRecord is added in a second
         // statement, after the table and its RecordID column exist.
         Database.Execute("ALTER TABLE `Conduit_InfiltrationAndInflow_infHydrographCurve` " +
            "ADD CONSTRAINT `Conduit_InfiltrationAndInflow_infHydrographCurve_FK1` FOREIGN KEY (`RecordID`) " +
            "REFERENCES `Conduit_InfHydrographType_MemberRecord` (`RecordID`);");

      }

      // Clean up since we were unable to complete an online upgrade
      public void CheckIrregularChannelCollection()
      {
         // All three tables must exist; if any one is missing, the method stops before touching
         // relations.
         bool[] exists = DaoDataBrokerBase.TableExists(Database, new[] {
            "CrossSectionNode_GenericCxType_MemberRecord", 
            "CrossSectionNode_Physical_Data",
            "CrossSectionNode_Physical_IrregularChannelCollection" });

         foreach (bool t in exists)
         {
            if (!t)
            {
               return;
            }
         }

         List<DaoRelation> isFkToRecord, isFkAlready;
         DaoDataBrokerBase.RelationsForTable(Database,
            "CrossSectionNode_Physical_IrregularChannelCollection",
            out isFkToRecord,
            out isFkAlready);

         // When the isFkAlready list is empty, no key is dropped and none is created.
         if (isFkAlready.Count > 0)
         {
            string oldRelationName = null;
            bool foundCxData = false;
            //identify bad foreign keys
            foreach (DaoRelation r in isFkAlready)
            {
               // If several relations point at the member-record table, only the last name found
               // is kept and dropped.
               if (r.PrimaryTableName == "CrossSectionNode_GenericCxType_MemberRecord")
               {
                  oldRelationName = r.Name;
               }
               else if (r.PrimaryTableName == "CrossSectionNode_Physical_Data")
               {
                  foundCxData = true;
               }
            }
            //remove bad foreign keys
            if (!string.IsNullOrEmpty(oldRelationName))
            {
               Database.DropForeignKey(oldRelationName);
            }
            // A relation to CrossSectionNode_Physical_Data already exists, so no new key is
            // created after the drop.
            if (foundCxData)
            {
               return;
            }
            // A GUID gives the new foreign key a name that will not clash with an existing
            // relation. The key links RecordID in the two tables.
            Database.CreateForeignKey(Guid.NewGuid().ToString() + "_FK",
               "CrossSectionNode_Physical_Data", "RecordID",
               "CrossSectionNode_Physical_IrregularChannelCollection", "RecordID");
         }

      }


      // Clean up since some customers have had null values in the database for this particular table creating formatting issues in the GUI.
      public void VerifyConduit_TrapezoidalChannelType_MemberRecord_Table()
      {
         if (!DaoDataBrokerBase.TableExists(Database, "Conduit_TrapezoidalChannelType_MemberRecord"))
         {
            return;
         }
         if (!DaoDataBrokerBase.FieldExists(Database, "Conduit_TrapezoidalChannelType_MemberRecord", "TrapezoidalChannelType_BaseWidth"))
         {
            return;
         }
         if (!DaoDataBrokerBase.FieldExists(Database, "Conduit_TrapezoidalChannelType_MemberRecord", "TrapezoidalChannelType_RightSideSlope"))
         {
            return;
         }
         if (!DaoDataBrokerBase.FieldExists(Database, "Conduit_TrapezoidalChannelType_MemberRecord", "TrapezoidalChannelType_LeftSideSlope"))
         {
            return;
         }

         // Each row is checked and, if needed, rewritten in place while the table is walked from
         // start to end.
         using (DaoRecordset rs = Database.OpenTable("Conduit_TrapezoidalChannelType_MemberRecord"))
         {
            while (!rs.EOF)
            {
               // isEditing is declared inside the loop, so it starts false on every row. Edit is
               // called at most once per row, no matter how many of the three fields need fixing.
               bool isEditing = false;
               UpdateValueDelegate updateMethod = (string fieldName, Object newVal) =>
                  {
                     if (!isEditing)
                     {
                        rs.Edit();
                        isEditing = true;
                     }

                     rs.SetFieldValue(fieldName, newVal);
                  };
               
               Object tmp = rs.GetFieldValue("TrapezoidalChannelType_BaseWidth");
               // Defaults are 3.0 for the base width and 2 for each side slope. For example, a
               // null BaseWidth with valid slopes causes one Edit, sets 3.0 and then calls Update.
               CleanUpNaNDblValue(tmp, 3.0, "TrapezoidalChannelType_BaseWidth", updateMethod);

               tmp = rs.GetFieldValue("TrapezoidalChannelType_RightSideSlope");
               CleanUpNaNDblValue(tmp, 2d, "TrapezoidalChannelType_RightSideSlope", updateMethod);
               
               tmp = rs.GetFieldValue("TrapezoidalChannelType_LeftSideSlope");
               CleanUpNaNDblValue(tmp, 2d, "TrapezoidalChannelType_LeftSideSlope", updateMethod);

               // Update runs only when a value changed, so rows that are already valid are not
               // written back.
               if (isEditing)
               {
                  rs.Update();
               }

               rs.MoveNext();
            }
         }
      }
      // Clean up a bad foreign key we were unable to clean prior to the schema update

      private void UpdateDataInheritanceBuild01()
      {
         // Collects every relation from HMIDomainElement to a table whose name contains
         // "HmiTopology", then drops them in a second loop.
         DaoRelation[] relations = Database.Relations;
         IList relationshipNames = new ArrayList();
         for (int i = 0; i < relations.Length; i++)
         {
            if ((relations[i].PrimaryTableName == "HMIDomainElement")
               && (relations[i].ForeignTableName.IndexOf("HmiTopology") > -1))
            {
               relationshipNames.Add(relations[i].Name);
            }
         }
         for (int j = 0; j < relationshipNames.Count; j++)
         {
            Database.DropForeignKey((string)relationshipNames[j]);
         }
         // Drops the per-type foreign key for each domain element type. A drop that fails, for
         // example because the key does not exist, is traced, and the loop moves on to the next
         // type.
         Syrofen.Support.Support.HmIDCollection domainElementTypeIDs = DomainElementTypeDataBroker.DomainElementTypeIDs(false);
         for (int i = 0; i < domainElementTypeIDs.Count; i++)
         {
            try
            {
               Database.DropForeignKey(DaoDomainElementManagerDataBrokerBase.GetDomainElementTypeForeignKeyName(
                 "HMIDomainElement",
                 DomainElementTypeDataBroker.GetName(domainElementTypeIDs[i])));
            }
            catch (Exception x)
            {
               TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
            }
         }
      }
      private void FixMissingPrototypeRecordsBugPriorToVersion2()
      {
         // For each alternative type, every ID from DomainDataSetIDs is checked. Only IDs with
         // more than one alternative are repaired, and each is repaired against the base parent
         // type of every supported domain element type.
         HmIDCollection domainElementIDs = DomainDataSetDataBroker.DomainDataSetIDs(ActiveDataSetTypeID);
         HmIDCollection alternativeTypeIDs = AlternativeTypeDataBroker.AlternativeTypeIDs(ActiveDataSetTypeID);
         foreach (int iDAlternativeType in alternativeTypeIDs)
         {
            HmIDCollection alternativeTypeIDs2 = AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(iDAlternativeType);
            foreach (int iDDomainElement in domainElementIDs)
            {
               HmIDCollection alternativeIDs = AlternativeManagerDataBroker(iDAlternativeType).ElementIDs(iDDomainElement);
               if (alternativeIDs.Count > 1)
               {
                  foreach (int iDAType in alternativeTypeIDs2)
                  {
                     int iDBaseDET = DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(iDAType, iDAlternativeType);
                     CheckAndFixPrototypeRecord(iDAlternativeType, iDBaseDET,
                        alternativeIDs,
                        PrototypeDomainElementManagerDataBroker(iDBaseDET).ElementIDs(iDDomainElement));
                  }
               }
            }
         }
      }
      private void FixMissingColumns()
      {
         CheckAndFixColumnExistence("GravitySurfaceStructure_SurfaceConstantAreaType_MemberRecord", "SurfaceConstantAreaType_SurfaceConstantArea", "IEEEDouble", 0.0);
         // A nonzero ID from GetId is the condition for adding these columns, so tables are not
         // given columns for field types that GetId does not report.
         if (DomainElementFieldTypeDataBroker.GetId("VShapedGutterType_CurbCrossSlope", 4) != 0)
         {
            CheckAndFixColumnExistence("CatchBasin_Physical_Data", "VShapedGutterType_CurbCrossSlope", "IEEEDouble", 0.0);
            CheckAndFixColumnExistence("GutterLink_Physical_Data", "VShapedGutterType_CurbCrossSlope", "IEEEDouble", 0.0);
         }
         if (SupportElementFieldTypeDataBroker.GetId("EffEquationType_EffC1", 12) != 0)
         {
            CheckAndFixColumnExistence("ExtremeFlowFactor", "EffEquationType_EffC1", "IEEEDouble", 0.0);
            CheckAndFixColumnExistence("ExtremeFlowFactor", "EffEquationType_EffC2", "IEEEDouble", 0.0);
            CheckAndFixColumnExistence("ExtremeFlowFactor", "EffEquationType_EffC3", "IEEEDouble", 0.0);
            CheckAndFixColumnExistence("ExtremeFlowFactor", "EffEquationType_EffE1", "IEEEDouble", 0.0);
            CheckAndFixColumnExistence("ExtremeFlowFactor", "EffEquationType_EffE2", "IEEEDouble", 0.0);
            CheckAndFixColumnExistence("ExtremeFlowFactor", "EffEquationType_EffM1", "IEEEDouble", 0.0);
            CheckAndFixColumnExistence("ExtremeFlowFactor", "EffEquationType_EffM2", "IEEEDouble", 0.0);
         }
         //fix per CR 35110
         if ((DomainElementTypeDataBroker.Exists("Catchment"))
            && (DomainElementFieldTypeDataBroker.GetId("Hydrologic_Area", 7) != 0))
         {
            CheckAndFixColumnExistence("Catchment_Hydrologic_Data", "Hydrologic_Area", "IEEEDouble", 0.0);
         }
      }

      /// <summary>
      /// Adds a column only when the table exists and lacks it. Because of this, FixMissingColumns
      /// can safely run on every update.
      /// </summary>
      private void CheckAndFixColumnExistence(String tableName, String columnName, String ddlTypeName, Object defaultValue)
      {
        // if table exists
        if (!DaoDataBrokerBase.TableExists(Database, tableName))
        {
          return;
        }

        // if column exists
        if (DaoDataBrokerBase.FieldExists(Database, tableName, columnName))
        {
          return;
        }

        try
        {
          // Add column
          Database.Execute(String.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD COLUMN {1} {2};", tableName, columnName, ddlTypeName));
          // Set new column default
          Database.ChangeFieldDefaultValue(tableName, columnName, defaultValue);
        }
        catch (Exception x)
        {
          TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
        }
      } 
      // pass through logic to fix missing records and records that
      //  need to be fixed   
      private void FixMissingCyclicColumsPriorToVersion2()
      {
         // Three checks follow, each in its own try block. Each treats a table with fewer than
         // four fields as incomplete. needsFix is reset before each check so one table's result
         // never carries over to the next.
         bool needsFix = false;
         try
         {
            // Check for missing columns for cyclic boundary condition curves
            // This is a table that was introduced in SS version 16.x
            if (DaoDataBrokerBase.TableExists(Database,
               "Outfall_BoundaryCondition_CyclicTimeElevationCurve"))
            {
               using (DaoRecordset rs = Database.OpenTable("Outfall_BoundaryCondition_CyclicTimeElevationCurve"))
               {
                  // The recordset is only opened to read FieldCount and is disposed before any
                  // ALTER runs on the same table.
                  needsFix = rs.FieldCount < 4;
               }
            }
            if (needsFix)
            {
               //create missing cyclic columns
               try
               {
                  Database.Execute("ALTER TABLE Outfall_BoundaryCondition_CyclicTimeElevationCurve ADD COLUMN CyclicTimeElevationCurve_CyclicTime IEEEDouble;");
                  Database.ChangeFieldDefaultValue("Outfall_BoundaryCondition_CyclicTimeElevationCurve", "CyclicTimeElevationCurve_CyclicTime", 0.0);
               }
               catch (Exception x)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
               }
               try
               {
                  Database.Execute("ALTER TABLE Outfall_BoundaryCondition_CyclicTimeElevationCurve ADD COLUMN CyclicTimeElevationCurve_CyclicElevation IEEEDouble;");
                  Database.ChangeFieldDefaultValue("Outfall_BoundaryCondition_CyclicTimeElevationCurve", "CyclicTimeElevationCurve_CyclicElevation", 0.0);
               }
               catch (Exception x)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
               }
            }
         }
         catch (Exception x)
         {
            TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
         }

         //check catchment_landuse table for needed percent landuse area column
         try
         {
            needsFix = false;
            if (DaoDataBrokerBase.TableExists(Database,
              "Catchment_WaterQuality_LandUsesCollection"))
            {
               using (DaoRecordset rs = Database.OpenTable("Catchment_WaterQuality_LandUsesCollection"))
               {
                  needsFix = rs.FieldCount < 4;
               }
            }
            if (needsFix)
            {
               //create missing percent landuse area column
               try
               {
                  // Unlike the cyclic columns, no default value is set for this column or the two
                  // elevation-width columns.
                  Database.Execute("ALTER TABLE Catchment_WaterQuality_LandUsesCollection ADD COLUMN LandUsesCollection_PercentLandUseArea IEEEDouble;");
               }
               catch (Exception x)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
               }
            }
         }
         catch (Exception x)
         {
            TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
         }
         // check the conduit physical elevation width curve table
         try
         {
            needsFix = false;
            if (DaoDataBrokerBase.TableExists(Database,
               "Conduit_Physical_ElevationWidthCurve"))
            {
               using (DaoRecordset rs = Database.OpenTable("Conduit_Physical_ElevationWidthCurve"))
               {
                  needsFix = rs.FieldCount < 4;
               }
            }
            if (needsFix)
            {
               //create missing irregular closed elevation column
               try
               {
                  Database.Execute("ALTER TABLE Conduit_Physical_ElevationWidthCurve ADD COLUMN ElevationWidthCurve_IrregClosedElevation IEEEDouble;");
               }
               catch (Exception x)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
               }
               //create missing irregular closed width column
               try
               {
                  Database.Execute("ALTER TABLE Conduit_Physical_ElevationWidthCurve ADD COLUMN ElevationWidthCurve_IrregClosedWidth IEEEDouble;");
               }
               catch (Exception x)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
               }
            }
         }
         catch (Exception x)
         {
            TraceLibrary.WriteLine(HmTraceLevel.Release, x.Message);
         }
      }
      /// <summary>
      /// Fills in alternative rows that are missing for each prototype element, copying RecordID
      /// and IsLocal from the last row found. For example, with alternatives {A1, A2, A3} and only
      /// A1 present (RecordID 55, IsLocal true), two rows for A2 and A3 are added with 55 and true.
      /// </summary>
      private void CheckAndFixPrototypeRecord(int alternativeTypeID, int baseDomainElementTypeID,
         HmIDCollection alternativeIDs, HmIDCollection prototypeIDs)
      {
         // With no prototypes there is nothing to check, so the alternative record table is never
         // opened.
         if (prototypeIDs.Count == 0)
         {
            return;
         }
         string alternativeTypeName = AlternativeTypeDataBroker.GetName(alternativeTypeID);
         string baseDomainElementTypeName = DomainElementTypeDataBroker.GetName(baseDomainElementTypeID);
         // The table name comes from the base element type name and the alternative type name.
         string tableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(baseDomainElementTypeName, alternativeTypeName);
         using (DaoRecordset rs = Database.OpenTable(tableName))
         {
            foreach (int iDDomainElement in prototypeIDs)
            {
               int iDRecord = 0;
               bool isLocal = false;
               HmIDCollection missingIDs = new HmIDCollection();
               foreach (int iDAlternative in alternativeIDs)
               {
                  // Seek uses the pair (alternative, domain element) as its key. A miss is
                  // remembered so the row can be added after all alternatives are scanned.
                  rs.Seek(iDAlternative, iDDomainElement);
                  if (rs.NoMatch)
                  {
                     missingIDs.Add(iDAlternative);
                     continue;
                  }
                  iDRecord = (int)rs.GetFieldValue("RecordID");
                  isLocal = (bool)rs.GetFieldValue("IsLocal");
               }
               // If no alternative has a row, so RecordID stays 0, the prototype element is
               // deleted instead of repaired. If every row exists, missingIDs is empty and nothing
               // is added.
               if (iDRecord == 0 && missingIDs.Count > 0)
               {
                  PrototypeDomainElementManagerDataBroker(baseDomainElementTypeID).Delete(iDDomainElement,
                     DomainDataSetDataBroker.GetDomainElementTypeID(iDDomainElement));
               }
               else
               {
                  foreach (int iDAlternative in missingIDs)
                  {
                     rs.AddNew();
                     rs.SetFieldValue("AlternativeID", iDAlternative);
                     rs.SetFieldValue("DomainElementID", iDDomainElement);
                     rs.SetFieldValue("RecordID", iDRecord);
                     rs.SetFieldValue("IsLocal", isLocal);
                     rs.Update();
                  }
               }
            }
         }
      }
      /// <summary>
      /// Recounts the non-deleted HMIAlternative rows with AlternativeTypeID 12 that join to
      /// HMIModelingElement, then corrects the cached count stored under key (1, 1, 12) when the
      /// two differ.
      /// </summary>
      private void VerifySanitaryLoadingCachedCount()
      {
         int actualCount = 0;
         using (var countQuery = Database.CreateQueryDef("SELECT COUNT(*) FROM HMIAlternative INNER JOIN HMIModelingElement ON HMIAlternative.AlternativeID = HMIModelingElement.ElementID WHERE AlternativeTypeID = 12 AND HMIModelingElement.IsDeleted = False;"))
         {
            using (var countRs = countQuery.OpenRecordset(RecordsetType.OpenSnapshot))
            {
               actualCount = countRs.GetInt32FieldValue(0);
            }
         }

         using (var rs = Database.OpenTable("HMIElementTypeCount"))
         {
            // The primary-key index must be set before Seek, because the three key values are
            // matched against its columns.
            rs.Index = "HMIElementTypeCount_PK";

            rs.Seek(1, 1, 12);

            // A missing cache row is left missing; only an existing count is corrected.
            if (rs.NoMatch)
            {
               return;
            }

            int cachedCount = rs.get_Fields("Count").Int32Value;

            if (cachedCount != actualCount)
            {
               rs.Edit();
               rs.get_Fields("Count").Value = actualCount;
               rs.Update();
            }
         }
      }

      /// <summary>
      /// Sends the default to the callback when the value is a NaN double or is not a double at
      /// all, such as null. A finite double such as 4.5 produces no call.
      /// </summary>
      private static void CleanUpNaNDblValue(Object val, double defaultVal, string fieldName, UpdateValueDelegate callback)
      {
         if (val is double)
         {
            bool error = Double.IsNaN((double)val);

            if (error)
            {
               callback(fieldName, defaultVal);
            }
         }
         else
         {
            callback(fieldName, defaultVal);
         }
      }
   }
}
