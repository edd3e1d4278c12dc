using System;
using System.Globalization;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region DaoNumericalEngineTypeDataBroker

	public class DaoNumericalEngineTypeDataBroker : NumericalEngineTypeDataBrokerBase, ITypeDataBrokerUpdatable
	{
		public override void Delete(int id)
		{
			base.Delete(id);

			// delete all the calculation options for the given element type
			IModelingElementManagerDataBroker modelingElementManagerDataBroker = DataConnection.ModelingElementManagerDataBroker(ModelingElementType.CalculationOptions, id);
			// Each domain data set gets its own transaction, so a failure rolls back only the
			// current data set; data sets already processed stay deleted.
			int domainDataSetTypeID = DataConnection.ActiveDataSetTypeID;
			// Check to see if the domain is a variation (derived); if it is, use its parent type
			int parentID = DataConnection.DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeID);
			if (parentID > 0)
				domainDataSetTypeID = parentID;
			HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);
			for (int i = 0; i < domainDataSetIDs.Count; i++)
			{
				DaoDataConnection.Database.BeginTrans();
				try
				{
					// Deletes the options element and its HMICalculationOptions row together
					// through the join on ElementID = CalculationOptionsID, so no modeling element
					// is left without its options row.
					using (DaoQueryDef qdf = DaoDataConnection.Database.CreateQueryDef("PARAMETERS [@DomainDataSetID] Long, [@NumericalEngineTypeID] Long; DELETE HMIModelingElement.*, HMICalculationOptions.* " +
						"FROM HMIModelingElement INNER JOIN HMICalculationOptions ON HMIModelingElement.ElementID = HMICalculationOptions.CalculationOptionsID " +
						"WHERE DomainDataSetID = [@DomainDataSetID] AND HMICalculationOptions.NumericalEngineTypeID = [@NumericalEngineTypeID]"))
					{
						qdf.SetParameterValue("[@DomainDataSetID]", domainDataSetIDs[i]);
						qdf.SetParameterValue("[@NumericalEngineTypeID]", id);
						qdf.Execute();
					}

					// Removes the per-scenario links to this engine, joined through the scenario's
					// modeling element so that only scenarios in the current domain data set are
					// touched.
					using (DaoQueryDef qdf = DaoDataConnection.Database.CreateQueryDef("PARAMETERS [@DomainDataSetID] Long, [@NumericalEngineTypeID] Long; DELETE HMIScenarioCalculationOptions.* " +
						"FROM HMIModelingElement INNER JOIN (HMIScenario INNER JOIN HMIScenarioCalculationOptions ON HMIScenario.ScenarioID = HMIScenarioCalculationOptions.ScenarioID) ON HMIModelingElement.ElementID = HMIScenario.ScenarioID " +
						"WHERE DomainDataSetID = [@DomainDataSetID] AND NumericalEngineTypeID = [@NumericalEngineTypeID];"))
					{
						qdf.SetParameterValue("[@DomainDataSetID]", domainDataSetIDs[i]);
						qdf.SetParameterValue("[@NumericalEngineTypeID]", id);
						qdf.Execute();
					}

					DaoDataConnection.Database.CommitTrans();
				}
				catch (Exception e)
				{
					// Rolls back both deletes for this data set before rethrowing, so the options
					// rows and scenario links stay consistent with each other.
					DaoDataConnection.Database.RollbackTrans();
					throw e;
				}
			}
		}

		public override void SetID(int oldId, int newId)
		{
			// A derived (variation) data set type keeps its data sets under the parent type, so
			// the rename has to walk the parent's data sets.
			int domainDataSetTypeID = DataConnection.ActiveDataSetTypeID;

			// Check to see if the domain is a variation (derived); if it is, use its parent type
			int parentID = DataConnection.DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeID);
			if (parentID > 0)
				domainDataSetTypeID = parentID;

			HmIDCollection dataSets = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);

			// All three queries are prepared once. The old and new IDs are bound once, and only
			// the data set ID is rebound inside the loop.
			using (DaoQueryDef qdf1 = DaoDataConnection.Database.CreateQueryDef("PARAMETERS [@OldID] Long, [@NewID] Long, [@DomainDataSetID] Long; " +
				"UPDATE HMIScenarioCalculationOptions INNER JOIN HMIModelingElement ON HMIScenarioCalculationOptions.ScenarioID = HMIModelingElement.ElementID " +
				"SET NumericalEngineTypeID = [@NewID] WHERE NumericalEngineTypeID = [@OldID] AND DomainDataSetID = [@DomainDataSetID];"))
			{
				using (DaoQueryDef qdf2 = DaoDataConnection.Database.CreateQueryDef("PARAMETERS [@OldID] Long, [@NewID] Long, [@DomainDataSetID] Long; " +
					"UPDATE HMICalculationOptions SET NumericalEngineTypeID = [@NewID] WHERE NumericalEngineTypeID = [@OldID] AND DomainDataSetID = [@DomainDataSetID];"))
				{
					// ElementType is fixed to CalculationSettings, so count rows of other element
					// types that happen to share the same numeric type ID are left alone.
					using (DaoQueryDef qdf3 = DaoDataConnection.Database.CreateQueryDef("PARAMETERS [@OldID] Long, [@NewID] Long, [@DomainDataSetID] Long; " +
						"UPDATE HMIElementTypeCount SET ElementTypeID = [@NewID] WHERE ElementType = " + ((int)ModelingElementType.CalculationOptions).ToString() + " AND ElementTypeID = [@OldID] AND DomainDataSetID = [@DomainDataSetID];"))
					{
						qdf1.SetParameterValue("[@OldID]", oldId);
						qdf2.SetParameterValue("[@OldID]", oldId);
						qdf3.SetParameterValue("[@OldID]", oldId);
						qdf1.SetParameterValue("[@NewID]", newId);
						qdf2.SetParameterValue("[@NewID]", newId);
						qdf3.SetParameterValue("[@NewID]", newId);

						for (int i = 0; i < dataSets.Count; i++)
						{
							qdf1.SetParameterValue("[@DomainDataSetID]", dataSets[i]);
							qdf1.Execute();
							qdf2.SetParameterValue("[@DomainDataSetID]", dataSets[i]);
							qdf2.Execute();
							qdf3.SetParameterValue("[@DomainDataSetID]", dataSets[i]);
							qdf3.Execute();
						}
					}
				}
			}
			// The cached type row and the dependent field rows are renumbered only after the
			// database rows, so the cache keeps pointing at oldId if any query throws.
			MetaDataCache.NumericalEngineTypeRow typeRow = NumericalEngineTypeRowFor(oldId);
			typeRow.NumericalEngineTypeID = newId;

			// Update dependent fields
			MetaDataCache.ModelingElementFieldTypeRow[] fieldRows = (MetaDataCache.ModelingElementFieldTypeRow[])
				MetaDataCache.ModelingElementFieldType.Select(string.Format(CultureInfo.InvariantCulture, "ElementTypeID = {0} AND ModelingElementType = '{1}'", oldId, ModelingElementType.CalculationOptions.ToString()));
			foreach (MetaDataCache.ModelingElementFieldTypeRow fieldRow in fieldRows)
				fieldRow.ElementTypeID = newId;
		}

		/// <summary>
		/// The old name is read before base.SetName changes the cached row; it is the current name
		/// of the engine's options table.
		/// </summary>
		public override void SetName(int id, string name)
		{
			MetaDataCache.NumericalEngineTypeRow row = NumericalEngineTypeRowFor(id);
			// The engine name doubles as the name of its calculation options table, so renaming
			// the engine renames that table and every table whose name contains it.
			string oldTableName = row.Name;
			base.SetName(id, name);

			// rename the table and all related tables and foreign keys
			System.Collections.Generic.List<string> tableNames = new System.Collections.Generic.List<string>(1);
			tableNames.Add(oldTableName);

			// tableNames grows while this loop runs. Linker tables found through relations are
			// appended and handled in later passes, so Count must be read on every pass.
			for (int i = 0; i < tableNames.Count; i++)
			{
				string tableName = tableNames[i];

				// retrieve data about all Version 3 Relations on the given table
				System.Collections.Generic.List<string[]> relations = new System.Collections.Generic.List<string[]>();
				foreach (DaoRelation relation in DaoDataConnection.Database.Relations)
				{
					if (relation.ForeignTableName == tableName || relation.PrimaryTableName == tableName)
					{
						string[] row2 = new string[6] { relation.Name, relation.PrimaryTableName, relation.ForeignTableName, relation.Fields[0].Name, relation.Fields[0].ForeignName, relation.Attributes.ToString() };
						relations.Add(row2);

						// A related table whose name contains the current table name is treated as
						// a linker table of this engine and queued for its own rename.
						if (relation.PrimaryTableName != tableName && relation.PrimaryTableName.Contains(tableName))
						{
							// the calculation options table has a linker table that also needs to be updated
							tableNames.Add(relation.PrimaryTableName);
						}

						if (relation.ForeignTableName != tableName && relation.ForeignTableName.Contains(tableName))
						{
							// the calculation options table has a linker table that also needs to be updated
							tableNames.Add(relation.ForeignTableName);
						}
					}
				}

				// delete all Version 3 relations on the given table
				foreach (string[] relation in relations)
				{
					// Relations are collected first and dropped afterwards, so the Relations
					// collection is not changed while it is being enumerated. They must be gone
					// before the table can be renamed.
					DaoDataConnection.Database.DropForeignKey(relation[0]);
				}

				// rename the given table
				string newTableName = tableName.Replace(oldTableName, name);		// IMPORTANT!  Use Replace function, to ensure that other table names with 'key' (NumericalEngineType) are not altered
				DaoDataBrokerBase.RenameTable(DaoDataConnection.Database, tableName, newTableName);

				// replace all Version 3 relations on the given table
				foreach (string[] relation in relations)
				{
					string relationName = relation[0].Replace(oldTableName, name);		// IMPORTANT!  Use Replace function, to ensure that other table names with 'key' (NumericalEngineType) are not altered
					// Only the side that was the renamed table gets the new name; the other side
					// keeps its existing name.
					string primaryTableName = relation[1] == tableName ? relation[1].Replace(oldTableName, name) : relation[1];		// IMPORTANT!  Use Replace function, to ensure that other table names with 'key' (NumericalEngineType) are not altered
					string foreignTableName = relation[2] == tableName ? relation[2].Replace(oldTableName, name) : relation[2];		// IMPORTANT!  Use Replace function, to ensure that other table names with 'key' (NumericalEngineType) are not altered

					// The relation is rebuilt from its first field pair only, and its attributes
					// are parsed back from their string form.
					DaoDataConnection.Database.CreateForeignKey(relationName, primaryTableName, relation[3], foreignTableName, relation[4], System.Convert.ToInt32(relation[5], System.Globalization.CultureInfo.InvariantCulture));
				}
			}
		}

		public override int Add(string name, int domainDataSetTypeID)
		{
			// Add the NumericalEngineType record
			int id = base.Add(name, domainDataSetTypeID);

			// Add the calculation options table, does not have to exist already
			if (!CalculationOptionsTableExists(DaoDataConnection.Database, name))
			{
				// Ensure the MetaDataCache ADO recordset for the calculation options does not interfere with adding the needed table
				DaoDataConnection.DisconnectBrokers();
				CreateCalculationOptionsTable(DaoDataConnection.Database, name);
			}

			// Check to see if the domain is a variation (derived); if it is, use its parent type
			int parentID = Connection.DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeID);
			if (parentID > 0)
				domainDataSetTypeID = parentID;

			// Add a new calculation options record to every scenario for this numerical engine
			IModelingElementManagerDataBroker calcOptionsManager = DataConnection.ModelingElementManagerDataBroker(ModelingElementType.CalculationOptions, id);
			HmIDCollection domainIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);

			for (int d = 0; d < domainIDs.Count; d++)
			{
				int domainID = domainIDs[d];
				HmIDCollection scenarioIDs = DataConnection.ScenarioManagerDataBroker.ElementIDs(domainID);

				// retrieve (or create) a calculation options ID for this new calculation engine
				int calcOptionsID;
				HmIDCollection optionsIDs = calcOptionsManager.ElementIDs(domainID);
				// Each data set shares one calculation options element per engine. The first
				// existing one is reused, and a default-labelled one is created only when none
				// exists.
				if (optionsIDs.Count == 0)
					calcOptionsID = calcOptionsManager.Add(TextManager.Current["defaultCalculationOptionsLabel"], domainID, id);
				else
					calcOptionsID = optionsIDs[0];

				for (int s = 0; s < scenarioIDs.Count; s++)
				{
					int scenarioID = scenarioIDs[s];

					// when adding an engine to a base scenario, make sure to set the 'IsDefinedByScenario' to true
					bool definedByScenario;
					// A parent ID of 0 marks a base scenario. Only base scenarios define the
					// options themselves; child scenarios get false.
					if (DataConnection.ScenarioManagerDataBroker.GetParentID(scenarioID) == 0)
						definedByScenario = true;
					else
						definedByScenario = false;

					// if this calc engine is being run by the scenario, then a calc option id may exist for this scenario
					// if a calc option id does not exist for this scenario, create one via InsertCalculationOptions
					if (!DataConnection.ScenarioManagerDataBroker.IsCalculationOptionsIDInitialized(scenarioID, id))
						DataConnection.ScenarioManagerDataBroker.InsertCalculationOptionsID(scenarioID, id, calcOptionsID, definedByScenario);
				}
			}
			return id;
		}

		#region Creating and Removing CalculationOptions tables

		public DaoNumericalEngineTypeDataBroker(IDaoDataConnection dataConnection)
			: base(dataConnection)
		{ }

		protected IDaoDataConnection DaoDataConnection
		{
			get { return (IDaoDataConnection)DataConnection; }
		}

		public static void CreateCalculationOptionsTable(DaoDatabase database, string numericalEngineTypeName)
		{
			// create the calculation options table
			database.Execute(CreateCalculationOptionsTableQueryText(numericalEngineTypeName));

			// create the primary/foreign key relation (Version 3)
			database.CreateForeignKey(numericalEngineTypeName + "_FK1", "HMICalculationOptions", "CalculationOptionsID", numericalEngineTypeName, "CalculationOptionsID");
		}

		private static bool CalculationOptionsTableExists(DaoDatabase database, string numericalEngineTypeName)
		{
			return DaoDataBrokerBase.TableExists(database, numericalEngineTypeName);
		}

		private static string CreateCalculationOptionsTableQueryText(string numericalEngineTypeName)
		{
			// The name is wrapped in backquotes so engine names with spaces still form a valid Jet
			// identifier. A name that itself contains a backquote is not escaped.
			return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`CalculationOptionsID` LONG NOT NULL, constraint `{0}_PK` primary key (`CalculationOptionsID`));", numericalEngineTypeName);
		}


		#endregion
	}
	#endregion
}
