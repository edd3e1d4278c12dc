/*
 * Keeps the DAO database's physical tables in step with changes to domain element type metadata.
 * Each public override reads what it still needs, such as old names and parent ids, before
 * metadata changes. It then either calls the base class and renames or creates tables (SetID,
 * SetName, Add), or reshapes tables first and calls the base last (Delete, SetParentID). The two
 * refactor methods move field values, alternative records and collection attribute rows between a
 * child element type's tables and its parent's tables for one alternative type. Private helpers
 * run SQL over each domain data set of the active data set type. They soft-delete elements, retag
 * type ids and fill in missing parent-table rows.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Common;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region class DaoDomainElementTypeDataBroker

	/// <summary>
	/// Domain Element Type data broker implementation for DAO databases
	/// </summary>
	internal class DaoDomainElementTypeDataBroker : DomainElementTypeDataBrokerBase, ITypeDataBrokerUpdatable
	{
		#region ctors
		/// <summary>
		/// The connection is handed to the base class unchanged; the DaoDataConnection property
		/// casts it back, so every table operation in this broker goes through this one connection.
		/// </summary>
		public DaoDomainElementTypeDataBroker(IDaoDataConnection dataConnection) : base(dataConnection)
		{

		}
		#endregion

		#region properties
		protected IDaoDataConnection DaoDataConnection
		{
			// The cast holds because the constructor accepts only an IDaoDataConnection and passes
			// it to the base as DataConnection.
			get { return (IDaoDataConnection)this.DataConnection; }
		}
		#endregion

		#region public methods
		/// <summary>
		/// Soft-deletes the type's elements and drops its alternative tables and element table,
		/// then removes the metadata through the base class. The tables are kept when the parent
		/// data set type's schema also defines a type of the same name. The name lookups here must
		/// run before base.Delete, since the tables are found by the type's name.
		/// </summary>
		public override void Delete(int id)
		{
			// Only drop the table here if the schema doesn't have anything from a base schema (like Node or Pipe)
			// to avoid dropping a table we need to not be able to load the project.
			// This is a hack around the schema architecture.  Ids have to match and ideally, un-modifyable types (Node and Pipe)
			// wouldn't allow dropping, but rather making them behave like user-defined types (just custom ones) would be better
			bool dropTable = true;
			// A result of zero leaves dropTable true, so a data set type without a parent always
			// has its tables dropped.
			int baseParentDataSetTypeID = DataConnection.DomainDataSetTypeDataBroker.GetParentID(this.DataConnection.ActiveDataSetTypeID);
			if (baseParentDataSetTypeID != 0)
			{
				string name = this.GetName(id);
				SchemaVersion baseParentSchema = DataConnection.DomainDataSetTypeDataBroker.GetDataSetTypeSchema(baseParentDataSetTypeID);
				// Builds a filter such as Name = 'Node' over the parent schema's cached element
				// type rows; one match or more gives a non-zero Length and keeps the table, zero
				// matches drops it.
				dropTable = baseParentSchema.MetaDataCache.DomainElementType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", name)).Length == 0;
			}

			if (dropTable)
			{
				// Elements are flagged as deleted in the shared element tables before any type
				// table disappears.
				DeleteElementIDs(id);
				
				// drop alternative tables
				string elementTypeName = GetName(id);
				// Each supported alternative can have its own record and data tables, which are
				// dropped one alternative at a time.
				HmIDCollection alternativeTypeIDs = SupportedAlternativeTypeIDs(id);
				for (int i = 0; i < alternativeTypeIDs.Count; i++)
				{
					string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeIDs[i]);

					// Get the parent-most supporting type if this type supports the alternative.
					// Basically, if an Alternative supports a Base type also referenced by types beneath it, drop all the child tables
					int alternativeSupportingBaseParentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(id, alternativeTypeIDs[i]);
					// The record tables can be named after the parent-most type supporting the
					// alternative, so that type's name is passed along with this type's name.
					string alternativeSupportingBaseParentName = DataConnection.DomainElementTypeDataBroker.GetName(alternativeSupportingBaseParentID);
					
					DaoGenericAlternativeRecordDataBroker.DropAlternativeRecordTables(this.DaoDataConnection.Database, elementTypeName, alternativeTypeName, alternativeSupportingBaseParentName);
				}

				// The element table itself is dropped only after all of its alternative tables are
				// gone.
				DaoDomainElementManagerDataBrokerBase.DropDomainElementTable(this.DaoDataConnection.Database, elementTypeName);
			}
			// Runs whether or not tables were dropped, so the metadata row is removed in both
			// cases.
			base.Delete(id);
		}

		/// <summary>
		/// The base call changes the id in metadata first; the SQL helper then rewrites
		/// DomainElementTypeID on existing element rows, limited to the active data set type.
		/// </summary>
		public override void SetID(int oldId, int newId)
		{
			
			base.SetID(oldId, newId);
			UpdateDataElementTypeID(oldId, newId);
		}

		/// <summary>
		/// The old name is read before base.SetName because every table of this type is named after
		/// the type. The element table is renamed first, then each alternative's record and data
		/// tables, then the collection attribute tables of that alternative.
		/// </summary>
		public override void SetName(int id, string name)
		{
			string oldName = this.GetName(id);

			base.SetName(id, name);
			DaoDataBrokerBase.RenameTable(this.DaoDataConnection.Database, oldName, name);

			// If we have alternatives, we need to change their table names accordingly
			HmIDCollection alternativeTypeIDs = this.SupportedAlternativeTypeIDs(id, true);
			for (int i = 0; i < alternativeTypeIDs.Count; i++)
			{
				int alternativeTypeId = alternativeTypeIDs[i];
				string alternativeName = this.Connection.AlternativeTypeDataBroker.GetName(alternativeTypeId);
				string oldAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(oldName, alternativeName);
				// Record and data tables are renamed only if they exist under the old name; a
				// missing one is skipped rather than raising an error.
				if (DaoDataBrokerBase.TableExists(this.DaoDataConnection.Database, oldAltRecordTableName))
				{
					string newAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(name, alternativeName);
					DaoDataBrokerBase.RenameTable(this.DaoDataConnection.Database, oldAltRecordTableName, newAltRecordTableName);
				}
				string oldAltDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(oldName, alternativeName);
				if (DaoDataBrokerBase.TableExists(this.DaoDataConnection.Database, oldAltDataTableName))
				{
					string newAltDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(name, alternativeName);
					DaoDataBrokerBase.RenameTable(this.DaoDataConnection.Database, oldAltDataTableName, newAltDataTableName);
				}				

				// now deal with collection attribute tables for the alternative
				// If we have collection attributes, we need to change their table names accordingly
				HmIDCollection alternativeFieldTypeIDs = this.Connection.DomainElementFieldTypeDataBroker.FieldTypeIDs(alternativeTypeId, id);
				// Only non-binary Collection field types get a table renamed here. Unlike the
				// record and data tables above, this rename is not preceded by an existence check.
				foreach (int alternativeFieldTypeId in alternativeFieldTypeIDs)
				{
					// Only care about those field types which are Collections
					if (this.Connection.DomainElementFieldTypeDataBroker.GetFieldDataType(alternativeFieldTypeId) == FieldDataType.Collection)
					{
						// and that are not serialized as binary.
						if (!this.Connection.DomainDataSetFieldTypeDataBroker.GetIsSerializedAsBinary(alternativeFieldTypeId))
						{
							string alternativeFieldName = this.Connection.DomainElementFieldTypeDataBroker.GetName(alternativeFieldTypeId);
							string oldCollectionAttributeTable = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(oldName, alternativeName, alternativeFieldName);
							string newCollectionAttributeTable = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(name, alternativeName, alternativeFieldName);
							DaoDataBrokerBase.RenameTable(this.DaoDataConnection.Database, oldCollectionAttributeTable, newCollectionAttributeTable);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Drops the foreign key from the old parent's table to this type's table, then adds a row
		/// for every element of this type to each table on the new parent's ancestor chain. The
		/// metadata is changed last through the base class. When the old parent id is 0 the
		/// relation is looked up against HMIDomainElement, the same table Add uses for a type with
		/// no parent.
		/// </summary>
		public override void SetParentID(int elementTypeID, int parentID)
		{
			int oldParentID = GetParentID(elementTypeID);
			string oldParentName = "HMIDomainElement";
			IList storedRecordsetList;
			try
			{
				if (oldParentID != 0)
				{
					oldParentName = GetName(oldParentID);
				}
				string relationName = DaoDomainElementManagerDataBrokerBase.GetDomainElementTypeForeignKeyName(
					oldParentName, GetName(elementTypeID));
				if (DaoDataBrokerBase.RelationExists(this.DaoDataConnection.Database, relationName))
				{
					// Any failure while finding or dropping the old relation is written to the
					// trace at Release level and swallowed, so the reparenting still goes on.
					this.DaoDataConnection.Database.DropForeignKey(relationName);
				}
			}
			catch (Exception ex)
			{
				// we need to be able to rectify this situation
				TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
			}

			#region populate antecedent element type tables
			// For every existing element of type elementTypeID,
			// add a corresponding record to each table of its parent element type
			storedRecordsetList = new ArrayList();
			try
			{
				// Walks from the new parent up through GetParentID until it reaches 0. Each table
				// is inserted at the front, so the list runs from the top ancestor down. Example:
				// new parent C, C's parent B, B's parent A with parent 0 gives the list [A, B, C].
				int id = parentID;
				do
				{
					storedRecordsetList.Insert(0, 
						this.DaoDataConnection.Database.OpenTable(this.GetName(id)));
					id = this.GetParentID(id);
				} while (id != 0);

				HmIDCollection domainDataSetIDs = 
					this.DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(this.DataConnection.ActiveDataSetTypeID);
				for (int i = 0; i < domainDataSetIDs.Count; i++)
				{
					// Element ids are gathered per data set. Prototype elements are appended, and
					// the whole list is sorted ascending before rows are written.
					HmIDCollection elementIDs = 
						this.DataConnection.DomainElementManagerDataBroker(elementTypeID).ElementIDs(domainDataSetIDs[i]);
					// include proto elements
					elementIDs.AddRange(this.DataConnection.PrototypeDomainElementManagerDataBroker(elementTypeID).ElementIDs(domainDataSetIDs[i]));
					elementIDs.Sort();
					for (int j = 0; j < elementIDs.Count; j++)
					{
						foreach (DaoRecordset recordset in storedRecordsetList)
						{
							// Seek looks the id up on each table's index. A row is added only when
							// no match exists, so ids already present are left alone and no
							// duplicates are created.
							recordset.Seek(elementIDs[j]);
							if (recordset.NoMatch)
							{
								recordset.AddNew();
								recordset.SetFieldValue("DomainElementID", elementIDs[j]);
								recordset.Update();
							}
						}
					}
				}
			}
			finally
			{
				// The finally block disposes every table opened so far, even when opening or
				// writing failed part way through the chain.
				foreach (IDisposable recordset in storedRecordsetList)
				{
					if (recordset != null)
					{
						recordset.Dispose();
					}
				}
			}
			#endregion
			// The metadata parent changes only after the tables are filled; an exception above
			// skips this call.
			base.SetParentID(elementTypeID, parentID);
		}

		public override int Add(string name, DomainElementShapeType shapeType, int parentDomainElementTypeID)
		{
			// The base call creates the metadata and the id first; the table is created only when
			// no table with this name already exists.
			int id = base.Add(name, shapeType, parentDomainElementTypeID);

			if (!DaoDataBrokerBase.TableExists(this.DaoDataConnection.Database, name))
			{
				// A parent id of 0 makes the new table hang off HMIDomainElement instead of
				// another type's table.
				string parentTableName = (parentDomainElementTypeID == 0) ? "HMIDomainElement" : this.GetName(parentDomainElementTypeID);
				// create new table
				DaoDomainElementManagerDataBrokerBase.CreateEmptyDomainElementTable(this.DaoDataConnection.Database, name, parentTableName);
			}

			return id;
		}
		#endregion

		#region HmInternal methods
		/// <summary>
		/// Moves the common field types for one alternative type from elementTypeID up to
		/// parentElementTypeID. The parent is registered as supporting each field, with
		/// parent-table rows checked first. Non-binary collection attribute rows are copied up,
		/// then local alternative records and data rows are copied and their RecordIDs remapped.
		/// Support is then dropped from the child. Finally the RecordID column and relations on the
		/// destination data table are adjusted, and the source record table is dropped when it
		/// differs from the destination.
		/// </summary>
		protected override void RefactorFieldTypesUp(HmIDCollection commonFieldTypeIDs, int elementTypeID, int parentElementTypeID, int alternativeTypeID)
		{
			// The parent-most types supporting the alternative on each side; record tables may be
			// named after these rather than after the types themselves.
			int baseElementType = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(elementTypeID, alternativeTypeID);
			int baseParentElementType = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(parentElementTypeID, alternativeTypeID);
			
			string parentRecordTableName = this.GetName(parentElementTypeID);
			string parentAltRecordTableName = GetName(baseParentElementType);

			string elementRecordTableName = this.GetName(elementTypeID);
			string elementAltRecordTableName = GetName(baseElementType);

			string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
			// Destination record table: named after the parent's base type. Destination data
			// table: named after the parent itself. Source data table: named after the element
			// type.
			string destinationAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(parentAltRecordTableName, alternativeName);
			string destinationAltDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(parentRecordTableName, alternativeName);
			string sourceAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(elementRecordTableName, alternativeName);
			// The source record table is named after the element type when that table exists.
			// Otherwise it falls back to the element's base type, whose record table then holds
			// the rows.
			if (!DaoDataBrokerBase.TableExists(this.DaoDataConnection.Database, sourceAltRecordTableName))
			{
				sourceAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(elementAltRecordTableName, alternativeName);
			}
			string sourceAltDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(elementRecordTableName, alternativeName);

			// adjust supported types for the range of child element types of elementTypeID
			for (int i = 0; i < commonFieldTypeIDs.Count; i++)
			{
				// Support is added only when the parent lacks it. Before that, the parent's table
				// is given a row for every element of each of its child types via
				// VerifyManagerTableRows.
				if (!DataConnection.DomainElementFieldTypeDataBroker.SupportsFieldType(commonFieldTypeIDs[i], parentElementTypeID))
				{
					HmIDCollection recordTableChildIds = ChildIDs(parentElementTypeID, true);
					for (int j = 0; j < recordTableChildIds.Count; j++)
					{
						VerifyManagerTableRows(parentRecordTableName, GetName(recordTableChildIds[j]));
					}
					DataConnection.DomainElementFieldTypeDataBroker.AddSupportedDomainElementType(parentElementTypeID, commonFieldTypeIDs[i]);
				}

				// If we have collection attributes and they are not serialized as binary, we need to move the data up to the new location.
				// Collection attribtues live in HMIC1_... and off of HMIFieldType.TableName.
				FieldDataType fieldDataType = DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(commonFieldTypeIDs[i]);
				// Collection fields serialized as binary live in the record itself; only the
				// others have a separate attribute table to copy, and only when the source table
				// exists.
				if (fieldDataType == FieldDataType.Collection)
				{
					bool isSerializedAsBinary = DataConnection.DomainDataSetFieldTypeDataBroker.GetIsSerializedAsBinary(commonFieldTypeIDs[i]);
					if (!isSerializedAsBinary)
					{
						string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetName(commonFieldTypeIDs[i]);
						string sourceCollectionAttributeTable = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(elementRecordTableName, alternativeName, fieldName);
						if (DaoDataBrokerBase.TableExists(DaoDataConnection.Database, sourceCollectionAttributeTable))
						{
							string destinationCollectionAttributeTable = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(parentRecordTableName, alternativeName, fieldName);
							using (DaoRecordset sourceAttributeTable = DaoDataConnection.Database.OpenTable(sourceCollectionAttributeTable))
							using (DaoRecordset destinationAttributeTable = DaoDataConnection.Database.OpenTable(destinationCollectionAttributeTable))
							{
								// Each source row is appended to the destination table. Fields 1
								// and up are copied by position, so both tables need the same
								// column order. Field 0 is not copied, and the source rows are
								// left in place.
								while (!sourceAttributeTable.EOF)
								{
									destinationAttributeTable.AddNew();
									// yes, one based.
									for (short j = 1; j < sourceAttributeTable.FieldCount; j++)
									{
										destinationAttributeTable.SetFieldValue(j, 
											 sourceAttributeTable.GetFieldValue(j));
									}
									destinationAttributeTable.Update();
									sourceAttributeTable.MoveNext();
								}
							}
						}
					}
				}
			}

			#region alternative tables
			// The moved fields' names, used below to copy just those columns from each source
			// record.
			string[] fieldNames = new string[commonFieldTypeIDs.Count];
			for (int j = 0; j < commonFieldTypeIDs.Count; j++)
			{
				fieldNames[j] = DataConnection.DomainElementFieldTypeDataBroker.GetName(commonFieldTypeIDs[j]);
			}

			// The first query yields the non-deleted elements of this type in the active data set
			// type. The second yields the non-deleted alternatives of the given alternative type
			// in the same data set type.
			using (DaoQueryDef domainElementQuery = this.DaoDataConnection.NewQuery(String.Format(CultureInfo.InvariantCulture,
				"SELECT DomainElementID FROM {1} INNER JOIN (HMIModelingElement INNER JOIN HMIDomainDataSet ON HMIModelingElement.DomainDataSetID = HMIDomainDataSet.DomainDataSetID) ON {1}.DomainElementID = HMIModelingElement.ElementID WHERE HMIModelingElement.IsDeleted = False AND HMIDomainDataSet.DomainDataSetTypeID = {0};",
				DataConnection.ActiveDataSetTypeID,
				this.GetName(elementTypeID))))
			using (DaoQueryDef alternativeQuery = this.DaoDataConnection.NewQuery(String.Format(CultureInfo.InvariantCulture,
				"SELECT AlternativeID FROM HMIAlternative INNER JOIN (HMIModelingElement INNER JOIN HMIDomainDataSet ON HMIModelingElement.DomainDataSetID = HMIDomainDataSet.DomainDataSetID) ON HMIAlternative.AlternativeID = HMIModelingElement.ElementID WHERE HMIModelingElement.IsDeleted = False AND HMIDomainDataSet.DomainDataSetTypeID = {0} AND HMIAlternative.AlternativeTypeID = {1};",
				DataConnection.ActiveDataSetTypeID,
				alternativeTypeID)))
			using (DaoRecordset recordTable = DaoDataConnection.Database.OpenTable(parentAltRecordTableName))
			using (DaoRecordset destinationAltRecordTable = DaoDataConnection.Database.OpenTable(destinationAltRecordTableName))
			using (DaoRecordset destinationAltDataTable = DaoDataConnection.Database.OpenTable(destinationAltDataTableName))
			using (DaoRecordset sourceAltRecordTable = DaoDataConnection.Database.OpenTable(sourceAltRecordTableName))
			using (DaoRecordset sourceAltDataTable = DaoDataConnection.Database.OpenTable(sourceAltDataTableName))
			using (DaoRecordset elementQuery = domainElementQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			using (DaoRecordset altQuery = alternativeQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				// The alternative ids are read into memory once, because the forward-only
				// recordset cannot be rewound for each element.
				HmIDCollection alternativeIds = new HmIDCollection();
				while (!altQuery.EOF)
				{
					alternativeIds.Add((int)altQuery.GetFieldValue(0));
					altQuery.MoveNext();
				}

				// Maps a source RecordID to the destination RecordID it was copied to. Local rows
				// fill the map and non-local rows are pointed through it. Example: source record
				// 17 copied as destination record 42 makes a later non-local row with RecordID 17
				// get RecordID 42. A non-local row whose id is not in the map yet is skipped.
				IDictionary localRecords = new Hashtable();
				while (!elementQuery.EOF)
				{
					object elementId = elementQuery.GetFieldValue(0);
					// The parent's base record table gets a row for each element, with column 0
					// set to the element id, when none exists yet.
					recordTable.Seek((int)elementId);
					if (recordTable.NoMatch)
					{
						recordTable.AddNew();
						recordTable.SetFieldValue(0, elementId);
						recordTable.Update();
					}

					for (int j = 0; j < alternativeIds.Count; j++)
					{
						int destinationRecordId = 0;
						// Data tables are sought on the pair (alternative id, element id); an
						// element with no source data row for an alternative is skipped.
						sourceAltDataTable.Seek(alternativeIds[j], elementId);
						if (sourceAltDataTable.NoMatch)
						{
							continue;
						}
						int sourceRecordId = (int)sourceAltDataTable.GetFieldValue("RecordID");
						bool isLocal = (bool)sourceAltDataTable.GetFieldValue("IsLocal");
						destinationAltDataTable.Seek(alternativeIds[j], elementId);
						if (isLocal)
						{
							sourceAltRecordTable.Seek(sourceRecordId);
							if (sourceAltRecordTable.NoMatch)
							{
								// was deleted
								continue;
							}
							// With no local destination row, a new record is started. With a local
							// one, its existing RecordID is reused: the record is edited, or
							// re-added under that id if it has gone missing.
							if (destinationAltDataTable.NoMatch ||
								!(bool)destinationAltDataTable.GetFieldValue("IsLocal"))
							{
								destinationAltRecordTable.AddNew();
							}
							else
							{
								int oldRecordID = (int)destinationAltDataTable.GetFieldValue("RecordID");
								destinationAltRecordTable.Seek(oldRecordID);
								if (destinationAltRecordTable.NoMatch)
								{
									destinationAltRecordTable.AddNew();
									destinationAltRecordTable.SetFieldValue("RecordID", oldRecordID);
								}
								else
								{
									destinationAltRecordTable.Edit();
								}
							}
							// The id of the record being written, whether new, re-added or edited,
							// is taken before Update. Both the map and the data row then point at
							// it.
							destinationRecordId = (int)destinationAltRecordTable.GetFieldValue("RecordID");
							localRecords[sourceRecordId] = destinationRecordId;
							// Only the moved fields are copied, by name, from the matched source
							// record.
							for (short j2 = 0; j2 < fieldNames.Length; j2++)
							{
								DaoField field = sourceAltRecordTable.get_Fields(fieldNames[j2]);
								destinationAltRecordTable.SetFieldValue(field.Name,	field.Value);
							}
							destinationAltRecordTable.Update();
						}
						else
						{
							object mappedIDObj = localRecords[sourceRecordId];
							if (mappedIDObj == null)
							{
								// was deleted 
								continue;
							}
							else
							{
								destinationRecordId = (int)mappedIDObj;
							}
						}
						// The destination data row is inserted with all four columns when none
						// matched, or has just RecordID and IsLocal updated when one did.
						if (destinationAltDataTable.NoMatch)
						{
							destinationAltDataTable.AddNew();
							destinationAltDataTable.SetFieldValue("AlternativeID", alternativeIds[j]);
							destinationAltDataTable.SetFieldValue("DomainElementID", elementId);
							destinationAltDataTable.SetFieldValue("RecordID", destinationRecordId);
							destinationAltDataTable.SetFieldValue("IsLocal", isLocal);
							destinationAltDataTable.Update();
						}
						else
						{
							destinationAltDataTable.Edit();
							destinationAltDataTable.SetFieldValue("RecordID", destinationRecordId);
							destinationAltDataTable.SetFieldValue("IsLocal", isLocal);
							destinationAltDataTable.Update();
						}
					}
					elementQuery.MoveNext();
				}
			}
			#endregion

			// Delete domain element field types
			foreach (int id in commonFieldTypeIDs)
			{
				// Once the data has been copied up, the child stops supporting each moved field
				// type.
				DataConnection.DomainElementFieldTypeDataBroker.DropSupportedDomainElementType(elementTypeID, id);
			}

			// The remaining steps run only when the parent's data table exists. The RecordID
			// column type and the child data tables' foreign keys are brought into line with the
			// copied RecordIDs.
			if (DaoDataBrokerBase.TableExists(this.DaoDataConnection.Database, destinationAltDataTableName))
			{
				// need to check for autonumber to avoid type mismatches.
				// getting totally ugly when code can't infer and has to use brute force.
				bool isAutoNumber = false;
				using (DaoRecordset altData = this.DaoDataConnection.Database.OpenTable(destinationAltDataTableName))
				{
					isAutoNumber = altData.get_Fields("RecordID").IsAutoIncrement;
				}

				if (isAutoNumber)
				{
					// Changing the type on recordID will void relationships
					// casting this to a field in a source table, leads to invalid relationships in the source table.
					// adding another level of casting
					string[][] relationNamesAndProperties = new string[DaoDataConnection.Database.Relations.Length][];
					int relationNameCounter = 0;
					// Collects the name, tables, fields and attributes of every relation that
					// starts from this data table on RecordID. Only each relation's first field is
					// checked.
					for (int i = DaoDataConnection.Database.Relations.Length - 1; i >= 0; i--)
					{
						DaoRelation relation = DaoDataConnection.Database.Relations[i];
						if (relation.PrimaryTableName == destinationAltDataTableName && relation.Fields[0].Name == "RecordID")
						{
							relationNamesAndProperties[relationNameCounter++] = new string[]
							    {
							        relation.Name,
							        relation.PrimaryTableName,
							        relation.Fields[0].Name,
							        relation.ForeignTableName,
							        relation.Fields[0].ForeignName,
							        relation.Attributes.ToString()
							    };
						}
					}

					for (int i = 0; i < relationNameCounter; i++)
					{
						// Relations on RecordID are dropped before the ALTER below, since a column
						// used in a relationship cannot be altered.
						this.DaoDataConnection.Database.DropForeignKey(relationNamesAndProperties[i][0]);
					}

					// Turns RecordID from an auto-increment column into a plain LONG, so it can
					// hold the remapped ids copied in above.
					this.DaoDataConnection.Database.Execute(String.Format(CultureInfo.InvariantCulture,
						"ALTER TABLE `{0}` ALTER COLUMN `RecordID` LONG;", destinationAltDataTableName));
				}

				((DaoDomainElementFieldTypeDataBroker)this.DataConnection.DomainElementFieldTypeDataBroker).UpdateChildDataTableForeignKeys(parentElementTypeID, alternativeTypeID);
			}

			// Kill the element type table if it's not the record table.
			// Some things will leave it, others have to drop, but not leave, records.
			if (sourceAltRecordTableName != destinationAltRecordTableName)
			{
				// The source record table is dropped only when it differs from the destination and
				// still exists. A drop failure is traced at Release level and not rethrown.
				if (DaoDataBrokerBase.TableExists(DaoDataConnection.Database, sourceAltRecordTableName))
				{
					try 
					{
						DaoDataBrokerBase.DropTable(this.DaoDataConnection.Database, sourceAltRecordTableName);
					}
					catch (Exception dropException)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Release, this, "RefactorFieldTypesUp", dropException);
					}
				}
			}
		}

		/// <summary>
		/// Reverses the refactor for one alternative type between elementTypeID and
		/// parentElementTypeID. The parent is ensured to support each field, and the fields are
		/// split into direct and collection ones. Local data rows found on the parent side have
		/// their direct fields copied between tables, element by element. Each collection attribute
		/// table is copied and then dropped.
		/// </summary>
		protected override void RefactorFieldTypesDown(HmIDCollection commonFieldTypeIDs, int elementTypeID, int parentElementTypeID, int alternativeTypeID)
		{
			int baseElementType = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(elementTypeID, alternativeTypeID);
			int baseParentElementType = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(parentElementTypeID, alternativeTypeID);

			string parentRecordTableName = GetName(parentElementTypeID); 
			string parentAltRecordTableName = GetName(baseParentElementType);

			string elementRecordTableName = this.GetName(elementTypeID);
			string elementAltRecordTableName = GetName(baseElementType);

			string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
			// The table opened below as sourceAltRecordTable is named with the data table naming
			// rule for the parent type. The table opened as destinationAltDataTable is the
			// element's data table.
			string sourceAltRecordTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(parentRecordTableName, alternativeName);
			string destinationAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(elementRecordTableName, alternativeName);
			// As in the upward refactor, the element's own record table is used when it exists,
			// and otherwise the one named after its base type.
			if (!DaoDataBrokerBase.TableExists(this.DaoDataConnection.Database, destinationAltRecordTableName))
			{
				destinationAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(elementAltRecordTableName, alternativeName);
			}
			string sourceAltDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(elementRecordTableName, alternativeName);

			// adjust supported types for the range of child element types of elementTypeID
			for (int i = 0; i < commonFieldTypeIDs.Count; i++)
			{
				// The parent gains support for any common field type it lacks; nothing is removed
				// from the element type here.
				if (!DataConnection.DomainElementFieldTypeDataBroker.SupportsFieldType(commonFieldTypeIDs[i], parentElementTypeID))
				{
					DataConnection.DomainElementFieldTypeDataBroker.AddSupportedDomainElementType(parentElementTypeID, commonFieldTypeIDs[i]);
				}
			}

			// Collection attribtues are simple, live in HMIC1_... and off of HMIFieldType.TableName
			StringCollection directAttributes = new StringCollection();
			// Non-collection fields are copied per record below. Collection fields are handled
			// afterwards through their attribute tables.
			StringCollection collectionAttributeTables = new StringCollection();
			for (int j = 0; j < commonFieldTypeIDs.Count; j++)
			{
				string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetName(commonFieldTypeIDs[j]);
				if (DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(commonFieldTypeIDs[j]) != FieldDataType.Collection)
				{
					directAttributes.Add(fieldName);
				}
				else
				{
					collectionAttributeTables.Add(fieldName);
				}
			}

			using (DaoQueryDef domainElementQuery = DaoDataConnection.NewQuery(String.Format(CultureInfo.InvariantCulture,
				"SELECT DomainElementID FROM {1} INNER JOIN (HMIModelingElement INNER JOIN HMIDomainDataSet ON HMIModelingElement.DomainDataSetID = HMIDomainDataSet.DomainDataSetID) ON {1}.DomainElementID = HMIModelingElement.ElementID WHERE HMIModelingElement.IsDeleted = False AND HMIDomainDataSet.DomainDataSetTypeID = {0};",
				DataConnection.ActiveDataSetTypeID,
				GetName(elementTypeID))))
			using (DaoQueryDef alternativeQuery = DaoDataConnection.NewQuery(String.Format(CultureInfo.InvariantCulture,
				"SELECT AlternativeID FROM HMIAlternative INNER JOIN (HMIModelingElement INNER JOIN HMIDomainDataSet ON HMIModelingElement.DomainDataSetID = HMIDomainDataSet.DomainDataSetID) ON HMIAlternative.AlternativeID = HMIModelingElement.ElementID WHERE HMIModelingElement.IsDeleted = False AND HMIDomainDataSet.DomainDataSetTypeID = {0} AND HMIAlternative.AlternativeTypeID = {1};",
				DataConnection.ActiveDataSetTypeID,
				alternativeTypeID)))
			using (DaoRecordset recordTable = DaoDataConnection.Database.OpenTable(parentAltRecordTableName))
			using (DaoRecordset destinationAltRecordTable = DaoDataConnection.Database.OpenTable(destinationAltRecordTableName))
			using (DaoRecordset destinationAltDataTable = DaoDataConnection.Database.OpenTable(sourceAltDataTableName))
			using (DaoRecordset sourceAltRecordTable = DaoDataConnection.Database.OpenTable(sourceAltRecordTableName))
			using (DaoRecordset elementQuery = domainElementQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			using (DaoRecordset altQuery = alternativeQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				// The alternative ids are buffered, since the forward-only query cannot be reread
				// per element.
				HmIDCollection alternativeIds = new HmIDCollection();
				while (!altQuery.EOF)
				{
					alternativeIds.Add((int)altQuery.GetFieldValue(0));
					altQuery.MoveNext();
				}

				while (!elementQuery.EOF)
				{
					object elementId = elementQuery.GetFieldValue(0);
					recordTable.Seek((int)elementId);
					// The parent's base record table gets a row for each element if none is there,
					// with column 0 set to the element id.
					if (recordTable.NoMatch)
					{
						recordTable.AddNew();
						recordTable.SetFieldValue(0, elementId);
						recordTable.Update();
					}

					for (int j = 0; j < alternativeIds.Count; j++)
					{
						// Looks up the row for this alternative and element; only matched, local
						// rows lead to a copy.
						sourceAltRecordTable.Seek(alternativeIds[j], elementId);
						if (!sourceAltRecordTable.NoMatch)
						{
							int destinationRecordId = (int)sourceAltRecordTable.GetFieldValue("RecordID");
							bool isLocal = (bool)sourceAltRecordTable.GetFieldValue("IsLocal");
							if (isLocal)
							{
								// The record named by the row's RecordID must exist in the
								// element's record table; otherwise nothing is written for this
								// pair.
								destinationAltRecordTable.Seek(destinationRecordId);
								if (!destinationAltRecordTable.NoMatch)
								{
									if (sourceAltRecordTable.NoMatch ||
										!(bool)sourceAltRecordTable.GetFieldValue("IsLocal"))
									{
										destinationAltDataTable.AddNew();
									}
									else
									{
										// The RecordID is reused to find or recreate the target
										// row, which is edited when found.
										int recordID = (int)sourceAltRecordTable.GetFieldValue("RecordID");
										destinationAltDataTable.Seek(recordID);
										if (destinationAltDataTable.NoMatch)
										{
											destinationAltDataTable.AddNew();
											destinationAltDataTable.SetFieldValue("RecordID", recordID);
										}
										else
										{
											destinationAltDataTable.Edit();
										}
									}
									for (short j2 = 0; j2 < directAttributes.Count; j2++)
									{
										// Null names are skipped; each direct field's value is
										// read from the matched record and written under the same
										// name.
										if (directAttributes[j2] != null)
										{
											DaoField field = destinationAltRecordTable.get_Fields(directAttributes[j2]);
											destinationAltDataTable.SetFieldValue(field.Name, field.Value);
										}
									}
									destinationAltDataTable.Update();
								}
							}
						}
					}
					elementQuery.MoveNext();
				}
			}

			#region collection attribute tables
			// If we have collection attributes, we need to move the data down to the new location.
			foreach (string collectionAttributeName in collectionAttributeTables)
			{
				// Source attribute tables are named after the element type, destinations after the
				// parent type.
				string sourceCollectionAttributeTable = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(
					elementRecordTableName,
					alternativeName,
					collectionAttributeName);
				string destinationCollectionAttributeTable = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(
					parentRecordTableName, 
					alternativeName,
					collectionAttributeName);

				using (DaoRecordset sourceAttributeTable = DaoDataConnection.Database.OpenTable(sourceCollectionAttributeTable))
				using (DaoRecordset destinationAttributeTable = DaoDataConnection.Database.OpenTable(destinationCollectionAttributeTable))
				{
					while (!sourceAttributeTable.EOF)
					{
						// Rows are appended with fields 1 and up copied by position, so the two
						// tables' columns must line up.
						destinationAttributeTable.AddNew();
						// yes, one based.
						for (short j = 1; j < sourceAttributeTable.FieldCount; j++)
						{
							destinationAttributeTable.SetFieldValue(j,
								 sourceAttributeTable.GetFieldValue(j));
						}
						destinationAttributeTable.Update();
						sourceAttributeTable.MoveNext();
					}
				}

				try 
				{
					// The source table is dropped once copied; a failure is traced at Release
					// level and not rethrown.
					DaoFieldTypeDataBrokerBase.DropCollectionAttributeTable(DaoDataConnection.Database, sourceCollectionAttributeTable);
				}
				catch (Exception dropException)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "RefactorFieldTypesDown", dropException);
				}
			}
			#endregion
		}
		#endregion

		#region private methods
		/// <summary>
		/// Sends one UPDATE per domain data set of the active data set type. Each flags both the
		/// modeling element and domain element rows of this type as deleted. Rows are kept, only
		/// flagged, and with no data sets nothing runs.
		/// </summary>
		private void DeleteElementIDs(int typeId)
		{
			// Perform this sql instead of the old looping code
			// because it's significantly faster for massive calls than going through the generic broker.
			HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(this.DataConnection.ActiveDataSetTypeID);
			for(int i = 0; i < domainDataSetIDs.Count; i++)
			{
				DaoDataConnection.Database.Execute(String.Format(CultureInfo.InvariantCulture,
					"UPDATE HMIModelingElement INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID SET HMIModelingElement.IsDeleted = True, HMIDomainElement.IsDeleted = True WHERE HMIModelingElement.DomainDataSetID = {0} AND DomainElementTypeID = {1}",
					domainDataSetIDs[i],
					typeId));
			}
		}

		private void UpdateDataElementTypeID(int oldId, int newId)
		{
			// A single UPDATE joined through the data set table, so elements under other data set
			// types keep the old type id.
			DaoDataConnection.Database.Execute(String.Format(CultureInfo.InvariantCulture,
				"UPDATE (HMIDomainDataSet INNER JOIN HMIModelingElement ON HMIDomainDataSet.DomainDataSetID = HMIModelingElement.DomainDataSetID) INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID SET HMIDomainElement.DomainElementTypeID = {1} WHERE (((HMIDomainElement.DomainElementTypeID)={0}) AND ((HMIDomainDataSet.DomainDataSetTypeID)={2}));",
				oldId,
				newId,
				this.DataConnection.ActiveDataSetTypeID));
		}

		/// <summary>
		/// For each data set, counts non-deleted elements in the parent table and in the child
		/// type's table. Only when the parent count is lower does it add parent rows for child ids
		/// that lack one. Example: parent count 3 and child count 5 makes it scan all 5 child ids
		/// and add the missing rows; equal or higher parent counts skip the scan.
		/// </summary>
		private void VerifyManagerTableRows(string parentDomainElementTypeName, string elementTypeName)
		{
			HmIDCollection domainDataSetIDs = 
				DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(this.DataConnection.ActiveDataSetTypeID);
			for (int i = 0; i < domainDataSetIDs.Count; i++)
			{
				int domainDataSetId = domainDataSetIDs[i];

				int elementCount = 0;
				int elementTypeTableCount = 0;
				using (DaoQueryDef getParentCount = DaoDataConnection.Database.CreateQueryDef(
					string.Format("SELECT COUNT(*) FROM HMIDomainElement INNER JOIN {0} ON HMIDomainElement.DomainElementID = {0}.DomainElementID WHERE IsDeleted = False AND DomainDataSetID = {1};",
						parentDomainElementTypeName,
						domainDataSetId)))
				using (DaoQueryDef getElementCount = DaoDataConnection.Database.CreateQueryDef(
					string.Format("SELECT COUNT(*) FROM HMIDomainElement INNER JOIN {0} ON HMIDomainElement.DomainElementID = {0}.DomainElementID WHERE IsDeleted = False AND DomainDataSetID = {1};",
						elementTypeName,
						domainDataSetId)))
				using (DaoRecordset parentRecordset = getParentCount.OpenRecordset(RecordsetType.OpenForwardOnly))
				using (DaoRecordset elementRecordset = getElementCount.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					// An empty result counts as zero.
					elementCount = parentRecordset.EOF ? 0 : parentRecordset.GetInt32FieldValue(0);
					elementTypeTableCount = elementRecordset.EOF ? 0 : elementRecordset.GetInt32FieldValue(0);
				}
					
				if (elementCount < elementTypeTableCount)
				{
					// The ids come from the child type's table; each is sought in the parent table
					// and added there when absent.
					using (DaoQueryDef getParentIds = DaoDataConnection.Database.CreateQueryDef(
						string.Format("SELECT HMIDomainElement.DomainElementID FROM HMIDomainElement INNER JOIN {0} ON HMIDomainElement.DomainElementID = {0}.DomainElementID WHERE IsDeleted = False AND DomainDataSetID = {1};",
							elementTypeName,
							domainDataSetId)))
					using (DaoRecordset getParentIdsRecordSet = getParentIds.OpenRecordset(RecordsetType.OpenForwardOnly))
					using (DaoRecordset parentDestinationRecordSet = DaoDataConnection.Database.OpenTable(parentDomainElementTypeName))
					{
						while (!getParentIdsRecordSet.EOF)
						{
							int currentDomainElementId = getParentIdsRecordSet.GetInt32FieldValue(0);
							parentDestinationRecordSet.Seek(currentDomainElementId);
							if (parentDestinationRecordSet.NoMatch)
							{
								parentDestinationRecordSet.AddNew();
								parentDestinationRecordSet.SetFieldValue("DomainElementID", currentDomainElementId);
								parentDestinationRecordSet.Update();
							}

							getParentIdsRecordSet.MoveNext();
						}
					}
				}
			}
		}
		#endregion
	}
	#endregion
}
