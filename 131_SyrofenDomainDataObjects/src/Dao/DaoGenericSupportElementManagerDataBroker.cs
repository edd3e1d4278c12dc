/*
 * Manages generic support elements and the Jet-style tables that hold their per-type fields. Add
 * creates the element through the base class and then fills a new row from the type's active
 * prototype. The static helpers keep a chain of link tables, HMISupportElement, HMISupportElement1
 * and so on, so that no link table carries more than 29 relations. Each new field table is hung
 * off the first table in the chain with room, and dropping a table searches the same chain for its
 * link.
 */
using Syrofen.Support.Support;
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using Syrofen.Domain.DaoInterop;
using System.Text;

namespace Syrofen.Domain.DataObjects.Dao
{
	/// <summary>
	/// This is a generic wrapper that can be used for little more that
	/// updating the common data tables such as dataset owner tables.
	/// </summary>
	sealed internal class DaoGenericSupportElementManagerDataBroker : DaoSupportElementManagerDataBrokerBase
	{
		/// <summary>
		/// The returned ID always comes from base.Add; prototype values are copied only when the
		/// active prototype ID is positive, otherwise no row is added.
		/// </summary>
		public override int Add(string label, int domainDataSetID, int typeID)
		{
			int addedSupportElementID = base.Add(label, domainDataSetID, typeID);

			// add field values from the active prototype
			ISupportElementFieldTypeDataBroker fieldBroker = DataConnection.SupportElementFieldTypeDataBroker;
			IPrototypeManagerDataBroker prototypeBroker = DataConnection.PrototypeSupportElementManagerDataBroker(SupportElementTypeID);
			HmIDCollection fieldIdsForTypes = fieldBroker.FieldTypeIDs(SupportElementTypeID);
			int activePrototypeId = prototypeBroker.GetActivePrototypeID(SupportElementTypeID);
			if (activePrototypeId > 0)
			{
				SupportElementTable.AddNew();
				object fieldValue;

				for (int i = 0; i < fieldIdsForTypes.Count; i++)
				{
					fieldValue = prototypeBroker.GetValue(activePrototypeId, fieldIdsForTypes[i]);
					// Null prototype values are written as DBNull.Value, the database form of an
					// empty column.
					SupportElementTable.SetFieldValue(FieldTypeName(fieldIdsForTypes[i]), fieldValue == null ? System.DBNull.Value : fieldValue);
				}

				// Update saves the row begun by AddNew.
				SupportElementTable.Update();
			}

			return addedSupportElementID;
		}

		#region Constructor

		public DaoGenericSupportElementManagerDataBroker(IDaoDataConnection dataConnection, int supportElementTypeID)
			: base(dataConnection, supportElementTypeID)
		{
		}

		#endregion

		#region DaoDataBrokerBase Members

		protected override bool PrototypeValue
		{
			get { return false; }
		}

		#endregion

		#region Public Methods

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public static string GetSubSchemaTableName(string name)
		{
			// For example, "Foo" gives "HMISupportElementFoo".
			return string.Format(CultureInfo.InvariantCulture, "HMISupportElement{0}", name);
		}

		public static void CreateEmptySupportElementTable(DaoDatabase database, string tableName)
		{
			database.Execute(CreateTableQueryText(tableName));

			int tableIndex = 0;
			List<DaoRelation> primaryRelations, foreignRelations;
			string baseTableName = "HMISupportElement";
			int relationCount = RelationsForTable(database, baseTableName, out primaryRelations, out foreignRelations);
			// Walks the link-table chain until one has fewer than 29 relations or a new overflow
			// table is created.
			while (relationCount >= 29)
			{
				string previousTableName = baseTableName;
				tableIndex++;
				baseTableName = "HMISupportElement" + tableIndex.ToString();
				// An existing overflow table is recounted and the walk goes on to the next index.
				if (TableExists(database, baseTableName))
				{
					relationCount = RelationsForTable(database, baseTableName, out primaryRelations, out foreignRelations);
					continue;
				}

				// For example, 31 relations on the previous table gives 2 relations to move.
				int relationsToMove = relationCount - 29;
				if (relationsToMove > primaryRelations.Count)
					throw new ApplicationException();

				database.Execute(CreateTableQueryText(baseTableName));
				database.Execute(string.Format(CultureInfo.InvariantCulture,
					"INSERT INTO {0} (SupportElementID) SELECT SupportElementID FROM HMISupportElement", baseTableName));
				for (int i = 0; i < relationsToMove; i++)
				{
					// Relations are taken from the end of the primary list.
					DaoRelation relation = primaryRelations[primaryRelations.Count - i - 1];
					string relationName = relation.Name;

					// Each relation is recreated on the new table under a renamed key before the
					// old one is dropped.
					database.CreateForeignKey(
						relation.Name.Replace(previousTableName, baseTableName),
						baseTableName, "SupportElementID",
						relation.ForeignTableName, relation.Fields[0].ForeignName);
					database.DropForeignKey(relationName);
				}

				// Chains the previous link table to the new one by SupportElementID.
				database.CreateForeignKey(previousTableName + "_" + baseTableName + "_FK1",
					previousTableName, "SupportElementID", baseTableName, "SupportElementID");
				break;
			}

			// baseTableName is now the link table that was found or created, and it becomes the
			// parent of the new field table.
			database.CreateForeignKey(baseTableName + "_" + tableName + "_FK1", baseTableName, "SupportElementID", tableName, "SupportElementID");
		}

		public static void CreateEmptySubSchemaTable(DaoDatabase database, string tableName)
		{
			CreateEmptySupportElementTable(database, tableName);
		}

		public static void CreateEmptySubSchemaSupportElementTable(DaoDatabase database, string tableName, string subSchemaTableName)
		{
			database.Execute(CreateTableQueryText(tableName));
			// The key name always uses the HMISupportElement_ prefix whatever the parent, which is
			// the first name DropSupportElementTable probes.
			database.CreateForeignKey("HMISupportElement_" + tableName + "_FK1",
				subSchemaTableName, "SupportElementID", tableName, "SupportElementID");
		}

		public static void DropSupportElementTable(DaoDatabase database, string tableName)
		{
			int tableIndex = 0;
			string relationName = "HMISupportElement_" + tableName + "_FK1";
			string parentTableName = "HMISupportElement";
			// Probes HMISupportElement_X_FK1, then HMISupportElementN_X_FK1 for N = 1, 2, …,
			// stopping when the link is found or table N does not exist.
			while (!RelationExists(database, relationName))
			{
				tableIndex++;
				string nextTableName = "HMISupportElement" + tableIndex.ToString();
				if (!TableExists(database, nextTableName))
				{
					relationName = null;
					break;
				}
				relationName = nextTableName + "_" + tableName + "_FK1";
				parentTableName = nextTableName;
			}
			if (relationName != null)
				database.DropForeignKey(relationName);

			// drop all relations with no ForeignName SupportElementID
			List<string> relationsToDrop = new List<string>();
			// Collects relations from this table whose fields point at anything other than
			// SupportElementID, so they are removed before the table is dropped.
			foreach (DaoRelation relation in database.Relations)
			{
				if (relation.PrimaryTableName == tableName)
				{
					foreach (DaoField field in relation.Fields)
					{
						if (field.ForeignName != "SupportElementID")
							relationsToDrop.Add(relation.Name);
					}
				}
			}
			foreach (string tableToDrop in relationsToDrop)
				database.DropForeignKey(tableToDrop);

			DropTable(database, tableName);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// For table "X" this gives CREATE TABLE `X` (`SupportElementID` LONG NOT NULL, constraint
		/// `X_PK` primary key (`SupportElementID`) );
		/// </summary>
		static string CreateTableQueryText(string tableName)
		{
			StringBuilder str = new StringBuilder("CREATE TABLE `");
			str.Append(tableName);
			str.Append("` (`SupportElementID` LONG NOT NULL, constraint `");
			str.Append(tableName);
			str.Append("_PK` primary key (`SupportElementID`) );");

			return str.ToString();
		}

		static string DropTableQueryText(string tableName)
		{
			StringBuilder str = new StringBuilder("DROP TABLE `");
			str.Append(tableName);
			str.Append("`;");

			return str.ToString();
		}

		#endregion
	}
}
