/*
 * Connection for the generic schema: it names its schema version table and upgrades older core
 * schemas to the expected version. UpdateCoreSchemaImpl compares the stored version with build
 * thresholds and runs each one-time data or structure fix whose threshold applies, some before and
 * most after the base class's own upgrade. The fixes work directly on tables through Database and
 * the connection's type brokers, reading per-data-set-type metadata from
 * SchemaVersion.MetaDataCache. Every check requires major 1 and minor 0, and each fix runs at most
 * once per call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoGenericDataConnection : DaoDataConnectionBase
	{
		#region Constructors (1) 

		public DaoGenericDataConnection()
		{
		}

		#endregion Constructors 

		#region Properties (1) 

		protected override string SchemaInfoTableName
		{
			get
			{
				return "HMISchemaVersionInfo";
			}
		}

		#endregion Properties 

		#region Methods (17) 

		/// <summary>
		/// The build 16 fix runs before the base upgrade and all others run after it. Example: a
		/// stored 1.0.9 runs the fixes for builds below 10, 11, 15, 16, 17, 18 and 19, but skips
		/// UpdateCachingManagerCounts (below 7) and the build-12-only check.
		/// </summary>
		protected override void UpdateCoreSchemaImpl(SchemaVersion version)
		{
			if (version.Major == 1 && version.Minor == 0 && version.Build < 16)
			{
				AddHMICalculationOptionsHMIScenarioCalculationOptionsFKBuild16();
			}

			base.UpdateCoreSchemaImpl(version);

			if (version.Major == 1 && version.Minor == 0 && version.Build < 7)
			{
				UpdateCachingManagerCounts();
			}

			if (version.Major == 1 && version.Minor == 0 && version.Build < 10)
			{
				UpdateDenormalizedIsDeletedFlags();
			}

			// For build 11 this runs only when Revision is below 1.
			if (version.Major == 1 && version.Minor == 0 && (version.Build < 11 || (version.Build == 11 && version.Revision < 1)))
			{
				DeleteUnnecessaryRelationsToHMIDomainElementTable();
			}

			// Only a database stored at exactly build 12 gets this check.
			if (version.Major == 1 && version.Minor == 0 && version.Build == 12)
			{
				CheckForNumericalEngineTypeIDsLeftBehindBuild12();
			}

			if (version.Major == 1 && version.Minor == 0 && version.Build < 15)
			{
				AddHmiGeometryOpenNumberModifiedFieldBuild15();
			}

			if (version.Major == 1 && version.Minor == 0 && version.Build < 17)
			{
				SetSmartLabelDataBuild17();
			}

			if (version.Major == 1 && version.Minor == 0 && version.Build < 18)
			{
				AddIntermediateSupportElementTablesBuild18();
			}

			if (version.Major == 1 && version.Minor == 0 && version.Build < 19)
			{
				SetHMIGISIDCountDefaultValueBuild19();
			}
		}

		/// <summary>
		/// Every build threshold checked in UpdateCoreSchemaImpl is below this version's build of
		/// 36.
		/// </summary>
		protected override Version GetExpectedCoreSchemaVersion()
		{
			return new Version(1, 0, 36, 0);
		}

		/// <summary>
		/// Calls Count(1) on the manager broker of each domain element type, then of each support
		/// element type.
		/// </summary>
		private void UpdateCachingManagerCounts()
		{
			HmIDCollection domainElementTypeIDs = DomainElementTypeDataBroker.DomainElementTypeIDs();

			for (int index = 0; index < domainElementTypeIDs.Count; index++)
			{
				DomainElementManagerDataBroker(domainElementTypeIDs[index]).Count(1);
			}

			HmIDCollection supportElementTypeIDs = SupportElementTypeDataBroker.SupportElementTypeIDs();

			for (int index = 0; index < supportElementTypeIDs.Count; index++)
			{
				SupportElementManagerDataBroker(supportElementTypeIDs[index]).Count(1);
			}

		}

		/// <summary>
		/// For every data set type, finds child domain element types (ParentID not 0) whose table
		/// still has a DomainElementID relation from HMIDomainElement. It drops that relation and
		/// links the table to its parent type's table instead, under the name Parent_Child_FK.
		/// Types without such a relation are skipped.
		/// </summary>
		private void DeleteUnnecessaryRelationsToHMIDomainElementTable()
		{
			HmIDCollection ids = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();

			for (int index = 0; index < ids.Count; index++)
			{
				SchemaVersion schemaVersion = DomainDataSetTypeDataBroker.GetDataSetTypeSchema(ids[index]);

				foreach (MetaDataCache.DomainElementTypeRow domainElementTypeRow in schemaVersion.MetaDataCache.DomainElementType.Select("ParentID <> 0"))
				{
					string relationName = DaoDataBrokerBase.RelationName(Database, "HMIDomainElement", domainElementTypeRow.Name, "DomainElementID");

					if (relationName != null)
					{
						Database.DropForeignKey(relationName);
						
						MetaDataCache.DomainElementTypeRow parentDomainElementTypeRow = schemaVersion.MetaDataCache.DomainElementType.FindByDomainElementTypeID(domainElementTypeRow.ParentID);

						Database.CreateForeignKey(
							String.Format(CultureInfo.InvariantCulture, "{0}_{1}_FK", parentDomainElementTypeRow.Name, domainElementTypeRow.Name),
							parentDomainElementTypeRow.Name,
							"DomainElementID",
							domainElementTypeRow.Name,
							"DomainElementID");
					}
				}
			}
		}

		/// <summary>
		/// For each data set type that has numerical engine types, rewrites field index 1 of its
		/// HMICalculationOptions rows. A value v from 1 to 4 becomes the ID of row v-1 when the
		/// table has at least v rows, and otherwise the ID of row 0. Example: 2 with three rows
		/// gives row 1's ID, and 4 with three rows gives row 0's ID. Other values are left as they
		/// are. One query def is reused by changing its parameter for each type.
		/// </summary>
		private void CheckForNumericalEngineTypeIDsLeftBehindBuild12()
		{
			string commandText = "PARAMETERS " +
								 "[@DomainDataSetTypeID] Long; " +
								 "SELECT CalculationOptionsID FROM HMICalculationOptions INNER JOIN HMIDomainDataSet " +
								 "ON HMICalculationOptions.DomainDataSetID = HMIDomainDataSet.DomainDataSetID WHERE " +
								 "DomainDataSetTypeID=[@DomainDataSetTypeID];";

			HmIDCollection domainDataSetTypeIDs = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();

			using (DaoQueryDef query = Database.CreateQueryDef(commandText))
			{
				for (int index = 0; index < domainDataSetTypeIDs.Count; index++)
				{
					int domainDataSetTypeID = domainDataSetTypeIDs[index];
					query.SetParameterValue("[@DomainDataSetTypeID]", domainDataSetTypeID);

					SchemaVersion schemaVersion = DomainDataSetTypeDataBroker.GetDataSetTypeSchema(domainDataSetTypeID);
					MetaDataCache.NumericalEngineTypeDataTable numericalEngineTypeTable = schemaVersion.MetaDataCache.NumericalEngineType;

					//numerical engine type ids don't change release to release so it is safe to just compare to build 12's values
					if (numericalEngineTypeTable.Count > 0)
					{
						using (DaoRecordset result = query.OpenRecordset(RecordsetType.OpenForwardOnly))
						{
							using (var calcRecordset = Database.OpenTable("HMICalculationOptions"))
							{
								// Errors from MoveFirst, such as on an empty result, are
								// swallowed, and the EOF test below then ends the loop.
								try
								{
									result.MoveFirst();
								}
								catch
								{
								}

								while (!result.EOF)
								{
									// Positions the table on the calculation options ID read from
									// the query's first column.
									calcRecordset.Seek(result.GetInt32FieldValue(0));
									int value = calcRecordset.GetInt32FieldValue(1);
									if (value > 0 && value < 5)
									{
										calcRecordset.Edit();
										int newValue = value <= numericalEngineTypeTable.Count ? numericalEngineTypeTable[value - 1].NumericalEngineTypeID : numericalEngineTypeTable[0].NumericalEngineTypeID;
										calcRecordset.SetFieldValue(1, newValue);
										calcRecordset.Update();
									}

									result.MoveNext();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only root data set types (parent ID 0) are processed. For each root domain element type
		/// supported by a field of alternative type ID 1, it adds a LONG column
		/// HMIGeometryOpenNumberModified, default 0, to that type's HmiDataSetGeometry data table,
		/// then fills existing rows with the HMITotalNumberOfOpens property. The Hashtable records
		/// handled types so a type supported by several fields is altered only once, since the
		/// column would already exist.
		/// </summary>
		private void AddHmiGeometryOpenNumberModifiedFieldBuild15()
		{
			//if this is the core schema and we don't have an HmiDataSetGeometry, skip this step
			bool hasGeometry = this.AlternativeTypeDataBroker.Exists("HmiDataSetGeometry");
			if (!hasGeometry)
			{
				return;
			}

			object initialValue = Database.GetPropertyValue("HMITotalNumberOfOpens");

			HmIDCollection domainDataSetTypeIDs = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();

			for (int index = 0; index < domainDataSetTypeIDs.Count; index++)
			{
				if (DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeIDs[index]) == 0)
				{
					SchemaVersion schema = DomainDataSetTypeDataBroker.GetDataSetTypeSchema(domainDataSetTypeIDs[index]);

					MetaDataCache.AlternativeTypeRow geometryAlternativeTypeRow = schema.MetaDataCache.AlternativeType.FindByAlternativeTypeID(1);
					MetaDataCache.DomainElementFieldTypeRow[] geometryFieldTypeRows = geometryAlternativeTypeRow.GetDomainElementFieldTypeRows();
					IDictionary processedDomainElementTypeIDs = new Hashtable();

					foreach (MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow in geometryFieldTypeRows)
					{
						MetaDataCache.SupportedDomainElementTypeRow[] supportedDomainElementTypeRows = domainElementFieldTypeRow.GetSupportedDomainElementTypeRows();
						foreach (MetaDataCache.SupportedDomainElementTypeRow supportedDomainElementTypeRow in supportedDomainElementTypeRows)
						{
							if (!processedDomainElementTypeIDs.Contains(supportedDomainElementTypeRow.DomainElementTypeID))
							{
								MetaDataCache.DomainElementTypeRow domainElementTypeRow = supportedDomainElementTypeRow.DomainElementTypeRow;

								if (domainElementTypeRow.ParentID == 0)
								{
									string tableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeRow.Name, "HmiDataSetGeometry");
									string alterTableSql = string.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ADD COLUMN `{1}` LONG;", tableName, "HMIGeometryOpenNumberModified");
									Database.Execute(alterTableSql);
									Database.ChangeFieldDefaultValue(tableName, "HMIGeometryOpenNumberModified", 0);

									// initialValue is placed into the SQL text by string.Format,
									// so every existing row gets the open count the database held
									// at upgrade time.
									string updateSql = string.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` SET `{1}` = {2}", tableName, "HMIGeometryOpenNumberModified", initialValue);

									using (DaoQueryDef query = Database.CreateQueryDef(updateSql))
									{
										query.Execute();
									}
								}

								processedDomainElementTypeIDs[supportedDomainElementTypeRow.DomainElementTypeID] = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks every HMIScenarioCalculationOptions row and sets CalculationOptionsID to null when
		/// it names no HMICalculationOptions row, or names one whose NumericalEngineTypeID differs
		/// from the scenario's. Matching links and links that are already null stay as they are.
		/// </summary>
		private void AddHMICalculationOptionsHMIScenarioCalculationOptionsFKBuild16()
		{
			using (DaoRecordset scenarioOptionsRecordset = Database.OpenTable("HMIScenarioCalculationOptions"))
			{
				using (DaoRecordset calcOptionsRecordset = Database.OpenTable("HMICalculationOptions"))
				{
					while (!scenarioOptionsRecordset.EOF)
					{
						bool found = false;
						int scenarioID = (int)scenarioOptionsRecordset.GetFieldValue("ScenarioID");
						object numericalEngineTypeID = scenarioOptionsRecordset.GetFieldValue("NumericalEngineTypeID");
						object calcOptionsID = scenarioOptionsRecordset.GetFieldValue("CalculationOptionsID");

						// The is-int test filters out DBNull, so a null link never reaches Seek.
						if (calcOptionsID is int)
						{
							calcOptionsRecordset.Seek((int)calcOptionsID);
							if (!calcOptionsRecordset.NoMatch)
							{
								if ((int)numericalEngineTypeID == (int)calcOptionsRecordset.GetFieldValue("NumericalEngineTypeID"))
								{
									found = true;
								}
							}
						}

						if (!found && calcOptionsID != System.DBNull.Value)
						{
							scenarioOptionsRecordset.Edit();
							scenarioOptionsRecordset.SetFieldValue("CalculationOptionsID", System.DBNull.Value);
							scenarioOptionsRecordset.Update();
						}

						scenarioOptionsRecordset.MoveNext();
					}
				}
			}
		}

		/// <summary>
		/// Fills SmartLabel from Label with StringLibrary.GetSmartLabel for every
		/// HMIModelingElement row whose Label is a string. Rows with a null Label keep their
		/// SmartLabel.
		/// </summary>
		private void SetSmartLabelDataBuild17()
		{
			using (DaoRecordset meRecordset = Database.OpenTable("HMIModelingElement"))
			{
				while (!meRecordset.EOF)
				{
					object label = meRecordset.GetFieldValue("Label");

					if (label is string)
					{
						meRecordset.Edit();
						meRecordset.SetFieldValue("SmartLabel", StringLibrary.GetSmartLabel((string)label));
						meRecordset.Update();
					}

					meRecordset.MoveNext();
				}
			}
		}

		/// <summary>
		/// For every child data set type, creates an intermediate table named by
		/// GetSubSchemaTableName and copies the first column of each support element type table
		/// into it. Each type's HMISupportElement_{type}_FK1 key is recreated against the
		/// intermediate table, and the intermediate table is then linked to HMISupportElement. Rows
		/// are copied before the new key is made, so every referenced ID already exists. A failure
		/// to drop the old key is only traced.
		/// </summary>
		private void AddIntermediateSupportElementTablesBuild18()
		{
			HmIDCollection dataSetIDs = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();

			for (int parentIndex = 0; parentIndex < dataSetIDs.Count; parentIndex++)
			{
				int parentDataSetTypeID = dataSetIDs[parentIndex];
				HmIDCollection childDataSetIDs = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs(parentDataSetTypeID);

				for (int childIndex = 0; childIndex < childDataSetIDs.Count; childIndex++)
				{
					int domainDataSetID = childDataSetIDs[childIndex];
					string dataSetName = DomainDataSetTypeDataBroker.GetName(domainDataSetID);
					string supportElementTableName = DaoGenericSupportElementManagerDataBroker.GetSubSchemaTableName(dataSetName);

					Database.Execute(String.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (SupportElementID LONG NOT NULL, constraint `{0}_PK` primary key (`SupportElementID`))", supportElementTableName));

					SchemaVersion schemaVersion = DomainDataSetTypeDataBroker.GetDataSetTypeSchema(domainDataSetID);

					foreach (MetaDataCache.SupportElementTypeRow supportElementTypeRow in schemaVersion.MetaDataCache.SupportElementType.Rows)
					{
						try
						{
							Database.DropForeignKey(String.Format(CultureInfo.InvariantCulture, "HMISupportElement_{0}_FK1", supportElementTypeRow.Name));
						}
						catch (Exception exception)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Release, this, "AddIntermediateSupportElementTablesBuild18", exception);
						}

						using (DaoRecordset seTypeRecordset = Database.OpenTable(supportElementTypeRow.Name))
						{
							using (DaoRecordset intermediateRecordset = Database.OpenTable(supportElementTableName))
							{
								while (!seTypeRecordset.EOF)
								{
									intermediateRecordset.AddNew();
									intermediateRecordset.SetFieldValue(0, seTypeRecordset.GetInt32FieldValue(0));
									intermediateRecordset.Update();

									seTypeRecordset.MoveNext();
								}
							}
						}

						Database.CreateForeignKey(String.Format(CultureInfo.InvariantCulture, "HMISupportElement_{0}_FK1", supportElementTypeRow.Name), supportElementTableName, "SupportElementID", supportElementTypeRow.Name, "SupportElementID");
					}

					Database.CreateForeignKey(String.Format(CultureInfo.InvariantCulture, "HMISupportElement_{0}_FK1", supportElementTableName), "HMISupportElement", "SupportElementID", supportElementTableName, "SupportElementID");
				}
			}
		}

		/// <summary>
		/// Only null counts become 0; rows that already hold a value keep it.
		/// </summary>
		private void SetHMIGISIDCountDefaultValueBuild19()
		{
			Database.Execute("UPDATE HMIModelingElement SET HMIModelingElementGISIDsCount = 0 WHERE HMIModelingElementGISIDsCount IS NULL;");
		}
		#endregion Methods 
	}
}
