/*
 * Reads and writes modeling-element data kept in DAO tables and parameter queries, for the one
 * element type that each subclass fixes through ModelingElementTypeImpl. Single-element reads and
 * writes seek a table recordset by element ID. The table and column are picked from the attribute
 * type's name. Bulk reads run cached parameter queries filtered by data set, element type and a
 * false IsDeleted flag. A per-data-set, per-type count cache in HMIElementTypeCount is filled on
 * demand from a live COUNT query and then adjusted by increment and decrement helpers. Recordsets
 * and queries are opened on first use and closed in Dispose.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Syrofen.Domain.DataObjects.Dao
{
	public abstract class DaoModelingElementDataBrokerBase : DaoElementDataBrokerBase, IModelingElementDataBroker
	{
		/// <summary>
		/// Counts every row of this element type in the data set. Unlike the ID and value queries
		/// it has no IsDeleted filter, so rows flagged as deleted are counted too.
		/// </summary>
		private const string SelectElementCountQueryText =
			"PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long; " +
			"SELECT COUNT(*) " +
			"FROM HMIModelingElement " +
			"WHERE HMIModelingElement.ElementType=[@ElementType] AND HMIModelingElement.DomainDataSetID=[@DomainDataSetID];";

		#region Constructor 
		public DaoModelingElementDataBrokerBase(IDaoDataConnection dataConnection) : base(dataConnection) {}
		#endregion

		#region ModelingElement Interface 

		/// <summary>
		/// The row is edited straight after Seek, so it must already exist. Label and its derived
		/// SmartLabel are written in one edit so the two columns stay matched.
		/// </summary>
		public virtual void Label(int id, string val)
		{
			ModelingElementTable.Seek(id);
			ModelingElementTable.Edit();
			ModelingElementTable.SetFieldValue("Label", val);
			ModelingElementTable.SetFieldValue("SmartLabel", StringLibrary.GetSmartLabel(val));
			ModelingElementTable.Update();
		}
		public virtual string Label(int id)
		{
			ModelingElementTable.Seek(id);
			return (string)ModelingElementTable.GetFieldValue("Label");
		}
		public virtual ModelingElementType ModelingElementType(int id)
		{
			ModelingElementTable.Seek(id);
			return (ModelingElementType)ModelingElementTable.GetFieldValue("ElementType");
		}
		/// <summary>
		/// Notes live in a separate table keyed by ElementID where a row may be absent. A missing
		/// row is created with the ID, an existing one is edited, and either way Update saves the
		/// new text.
		/// </summary>
		public virtual void Notes(int id, string val)
		{
			ModelingElementNotesTable.Seek(id);
			if (ModelingElementNotesTable.NoMatch) 
			{
				ModelingElementNotesTable.AddNew();
				ModelingElementNotesTable.SetFieldValue("ElementID", id);
			}
			else
				ModelingElementNotesTable.Edit();
			ModelingElementNotesTable.SetFieldValue("Notes", val);
			ModelingElementNotesTable.Update();
		}
		public virtual string Notes(int id)
		{
			ModelingElementNotesTable.Seek(id);
			object val = null;
			if (!ModelingElementNotesTable.NoMatch)
				val = ModelingElementNotesTable.GetFieldValue("Notes");
			// A missing notes row and a non-string value such as DBNull both come back as an empty
			// string, so this never returns null.
			return val is string ? (string)val : String.Empty;		
		}

		/// <summary>
		/// Count runs the parameter query; the data set and element type parameters are set here.
		/// </summary>
		public virtual int Count(int domainDataSetID)
		{
			SelectElementCountQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			SelectElementCountQuery.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
			// A forward-only recordset is enough because COUNT(*) yields a single row, and its
			// first field is cast straight to int.
			using (DaoRecordset recordset = SelectElementCountQuery.OpenRecordset(RecordsetType.OpenForwardOnly)) 
				return (int)recordset.GetFieldValue(0);
		}
		/// <summary>
		/// Returns the stored count for this element type and the given type ID. If no cache row
		/// exists yet, RefreshCachedCount inserts one, and the second Seek positions on it before
		/// the read.
		/// </summary>
		public virtual int CachedCount(int domainDataSetID, int elementTypeID)
		{
			ElementTypeCountTable.Seek(domainDataSetID, (int)ModelingElementTypeImpl, elementTypeID);
			if (ElementTypeCountTable.NoMatch)
			{
				RefreshCachedCount(domainDataSetID, (int)ModelingElementTypeImpl, elementTypeID);
				ElementTypeCountTable.Seek(domainDataSetID, (int)ModelingElementTypeImpl, elementTypeID);
			}
			return (int)ElementTypeCountTable.GetFieldValue("Count");
	}
		public virtual bool Exists(int id) { ModelingElementTable.Seek(id); return !(ModelingElementTable.NoMatch);}
		/// <summary>
		/// Runs the ID query for non-deleted elements of this type and bulk loads its rows into a
		/// new collection. The recordset is closed by the using block before the collection is
		/// returned.
		/// </summary>
		public virtual HmIDCollection ElementIDs(int domainDataSetID)
		{
			SelectAllElementIDsQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			SelectAllElementIDsQuery.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
			SelectAllElementIDsQuery.SetParameterValue("[@IsDeleted]", false);
			HmIDCollection idIndex = new HmIDCollection();
			using (DaoRecordset table = SelectAllElementIDsQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
				table.BulkLoadData(idIndex);
			return idIndex;
		}
		/// <summary>
		/// Resolves the table and column from the attribute type, seeks the element and falls back
		/// to GetValueForNoRecord when no row exists. DBNull from either path is returned as null;
		/// for example, an element with no embedded sticky data yields null.
		/// </summary>
		public virtual object GetValue(int elementID, int attributeTypeID)
		{
			string accessorName;
			DaoRecordset table = GetTableForFieldType(attributeTypeID, out accessorName);
			table.Seek(elementID);
			object result;
			if (table.NoMatch)
				result = GetValueForNoRecord(table, elementID, accessorName);
			else
				result = table.GetFieldValue(accessorName);
			return result is DBNull ? null : result;
		}
		/// <summary>
		/// Uses the same lookup as GetValue but returns a double. When no row exists, the fallback
		/// adds and saves a new row, so this read can write to the table.
		/// </summary>
		public virtual double GetDoubleValue(int elementID, int attributeTypeID)
		{
			string accessorName;
			DaoRecordset table = GetTableForFieldType(attributeTypeID, out accessorName);
			table.Seek(elementID);
			double result;
			if (table.NoMatch)
				result = GetDoubleValueForNoRecord(table, elementID, accessorName);
			else
				result = table.GetDoubleFieldValue(accessorName);
			return result;
		}
		/// <summary>
		/// Query objects are cached per field type ID in SelectValuesQueries, and an ID with no
		/// query throws ArgumentOutOfRangeException. The result dictionary is typed for the field's
		/// data type and sized from Count, which runs its own query before the bulk load.
		/// </summary>
		public virtual IDictionary GetValues(int domainDataSetID, int fieldTypeID)
		{
			DaoQueryDef query = (DaoQueryDef)SelectValuesQueries[fieldTypeID];
			if (query == null)
			{
				query = SelectValuesQueryForFieldType(fieldTypeID);
				if (query == null)
					throw new ArgumentOutOfRangeException("fieldTypeID");
				SelectValuesQueries.Add(fieldTypeID, query);
			}
			AssignGetValuesQueryParameters(domainDataSetID, query);
			IDictionary values = new Hashtable();
			FieldDataType fieldDataType = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).GetFieldDataType(fieldTypeID);
			using (DaoRecordset table = query.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				values = TypeLibrary.NewTypedDictionaryFor(fieldDataType, this.Count(domainDataSetID));
				table.BulkLoadData(new IDictionary[] { values });
			}
			return values;
		}
		/// <summary>
		/// The name-based variant takes its query straight from SelectValuesQueryForFieldType
		/// without caching it. Its dictionary is always typed as Text; for example, "SmartLabel"
		/// reads through the SmartLabel query.
		/// </summary>
		public virtual IDictionary GetValues(int domainDataSetID, string fieldName)
		{
			IDictionary values = new Hashtable();
			DaoQueryDef query = SelectValuesQueryForFieldType(fieldName);
			query.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			query.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
			query.SetParameterValue("[@IsDeleted]", false);
			using (DaoRecordset table = query.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				values = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Text, this.Count(domainDataSetID));
				table.BulkLoadData(new IDictionary[] { values });
			}
			return values;
		}
		public virtual System.Array GetUniqueValues(int domainDataSetID, int fieldTypeID)
		{
			DaoQueryDef query = (DaoQueryDef)SelectUniqueValuesQueries[fieldTypeID];
			if (query == null)
			{
				query = SelectUniqueValuesQueryForFieldType(fieldTypeID);
				if (query == null)
					throw new ArgumentOutOfRangeException("fieldTypeID");
				SelectUniqueValuesQueries.Add(fieldTypeID, query);
			}
			AssignGetValuesQueryParameters(domainDataSetID, query);
			System.Array values = null;
			FieldDataType fieldDataType = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).GetFieldDataType(fieldTypeID);
			// A snapshot is opened because a DAO RecordCount only reflects the rows visited so
			// far. MoveLast followed by MoveFirst makes it cover every row before the array is
			// sized, and the BOF/EOF check avoids moving inside an empty result.
			using (DaoRecordset table = query.OpenRecordset(RecordsetType.OpenSnapshot))
			{
				if (!table.BOF && !table.EOF)
				{
					table.MoveLast();
					table.MoveFirst();
				}
				int i = 0;
				values = ArrayLibrary.NewFor(fieldDataType, table.RecordCount);
				while (!table.EOF)
				{
					object fieldValue = table.GetFieldValue(0);
					// DBNull values are skipped and i only advances on stored values. With nulls
					// present, the last slots therefore keep the array's default value.
					if (!(fieldValue is DBNull))
						values.SetValue(fieldValue, i++);
					table.MoveNext();
				}
			}
			return values;
		}
		/// <summary>
		/// Only a Notes column gets a row created when none exists (see HandleSetValueNotFound);
		/// any other missing element throws. A null value is stored as DBNull, and writing Label
		/// also rewrites SmartLabel, passing a non-string value through unchanged.
		/// </summary>
		public virtual void SetValue(int elementID, int attributeTypeID, object newVal)
		{
			string accessorName;
			DaoRecordset table = GetTableForFieldType(attributeTypeID, out accessorName);
			table.Seek(elementID);
			if (table.NoMatch)
			{
				if (!HandleSetValueNotFound(table, accessorName, elementID))
					throw new System.NullReferenceException();
				// handled
			}
			else
				table.Edit();
			object valueToPut = newVal == null ? DBNull.Value : newVal;
			table.SetFieldValue(accessorName, valueToPut);
			if (accessorName == "Label")
				table.SetFieldValue("SmartLabel", valueToPut is string ? StringLibrary.GetSmartLabel((string)valueToPut) : valueToPut);
			table.Update();
		}
		/// <summary>
		/// Builds a one-off query from the field's update text, binds the data set, element type
		/// and value, executes it, and disposes it. The UPDATE texts themselves restrict the change
		/// to non-deleted rows.
		/// </summary>
		public virtual void SetValues(int domainDataSetID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContexts)
		{
			string sql = this.UpdateValuesQueryText(fieldTypeID, operation, filterContexts);
			using (DaoQueryDef updateValuesQuery = this.Database.CreateQueryDef(sql)) 
			{
				AssignSetValuesQueryParameters(domainDataSetID, updateValuesQuery, value);
				updateValuesQuery.Execute();
			}
		}
		/// <summary>
		/// Stores a fresh count in the cache row for the key, inserting the row with all three key
		/// fields when it is missing. The count always comes from this broker's Count for the data
		/// set, whatever elementType and typeID are passed.
		/// </summary>
		public int RefreshCachedCount(int domainDataSetID, int elementType, int typeID)
		{
			int count = this.Count(domainDataSetID);
			ElementTypeCountTable.Seek(domainDataSetID, elementType, typeID);
			if (ElementTypeCountTable.NoMatch)
			{
				ElementTypeCountTable.AddNew();
				ElementTypeCountTable.SetFieldValue("DomainDataSetID", domainDataSetID);
				ElementTypeCountTable.SetFieldValue("ElementType", elementType);
				ElementTypeCountTable.SetFieldValue("ElementTypeID", typeID);
				ElementTypeCountTable.SetFieldValue("Count", count);
				ElementTypeCountTable.Update();
			}
			else 
			{
				ElementTypeCountTable.Edit();
				ElementTypeCountTable.SetFieldValue("Count", count);
				ElementTypeCountTable.Update();
			}
			return count;
		}
		#endregion

		#region Properties : Tables, Queries

		/// <summary>
		/// SetValue calls this hook when Seek finds no row. For Notes it adds a row with ElementID
		/// set, and the caller then writes the value and updates; returning false makes SetValue
		/// throw. Subclasses can extend it for their own columns.
		/// </summary>
		protected virtual bool HandleSetValueNotFound(DaoRecordset table, string accessorName, int elementID)
		{
			if (accessorName == "Notes")
			{
				table.AddNew();
				table.SetFieldValue("ElementID", elementID);
				return true;
			}
			else 
				return false;
		}
		/// <summary>
		/// Base resources are released first. Then each table and query opened on demand is closed
		/// and its field nulled, and the cached query dictionaries are disposed entry by entry and
		/// cleared.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (modelingElementTable != null) { modelingElementTable.Close(); modelingElementTable = null;}
			if (modelingElementNotesTable != null) { modelingElementNotesTable.Close(); modelingElementNotesTable = null;}
			if (elementTypeCountTable != null) { elementTypeCountTable.Close(); elementTypeCountTable = null;}
			if (selectElementCountQuery != null) { selectElementCountQuery.Close(); selectElementCountQuery = null;}
			if (selectAllElementIDsQuery != null) { selectAllElementIDsQuery.Close(); selectAllElementIDsQuery = null;}
			if (selectAllLabelsQuery != null) { selectAllLabelsQuery.Close(); selectAllLabelsQuery = null;}
			if (selectAllSmartLabelsQuery != null) { selectAllSmartLabelsQuery.Close(); selectAllSmartLabelsQuery = null;}
			if (selectAllNotesQuery != null) { selectAllNotesQuery.Close(); selectAllNotesQuery = null;}
			if (attributeTables != null) { DisposeDictionary(attributeTables);}
			if (selectValuesQueries != null)
			{
				IDictionaryEnumerator ie = selectValuesQueries.GetEnumerator();
				while (ie.MoveNext())
					((DaoQueryDef)ie.Value).Dispose();
				selectValuesQueries.Clear();
			}
			if (selectUniqueValuesQueries != null) 
			{
				IDictionaryEnumerator ie = selectUniqueValuesQueries.GetEnumerator();
				while (ie.MoveNext())
					((DaoQueryDef)ie.Value).Dispose();
				selectUniqueValuesQueries.Clear();
			}
		}
		protected virtual DaoQueryDef SelectValuesQueryForFieldType(int attributeTypeID)
		{
			return SelectValuesQueryForFieldType(FieldTypeName(attributeTypeID));
		}
		/// <summary>
		/// Derives a distinct, sorted query from the plain value query by editing its text, and
		/// caches that value query as well. For SelectAllLabelsQueryText, the prefix before SELECT
		/// keeps the PARAMETERS clause, the part after the first comma drops ElementID, and
		/// semicolons are stripped. The ORDER BY key is the text before " AS ", giving "...; SELECT
		/// DISTINCT  Label AS AttributeValue FROM ... WHERE ... ORDER BY  Label". Without an alias,
		/// the key runs up to " FROM".
		/// </summary>
		protected virtual DaoQueryDef SelectUniqueValuesQueryForFieldType(int fieldTypeID)
		{
			DaoQueryDef query = (DaoQueryDef)SelectValuesQueries[fieldTypeID];
			if (query == null)
			{
				query = SelectValuesQueryForFieldType(fieldTypeID);
				if (query == null)
					throw new ArgumentOutOfRangeException("fieldTypeID");
				SelectValuesQueries.Add(fieldTypeID, query);
			}
			string queryText = query.QueryText;
			int selStart = queryText.IndexOf("SELECT");
			int selEnd = queryText.IndexOf(",", selStart);
			int asKw = queryText.IndexOf(" AS ", selEnd);
			int frmStart = queryText.IndexOf(" FROM", selEnd);
			string sql = string.Format("{0}SELECT DISTINCT {1} ORDER BY {2}", queryText.Substring(0, selStart),
				queryText.Substring(selEnd + 1).Replace(";", ""), asKw > -1 ? queryText.Substring(selEnd + 1, asKw - selEnd-1) : queryText.Substring(selEnd + 1, frmStart - selEnd-1));
			return NewQuery(sql);
		}
		/// <summary>
		/// This is the GetValue fallback when the resolved table has no row. Label and Notes go
		/// through their own readers, so Notes gives an empty string. The embedded sticky object
		/// fields read as DBNull, and any other field throws a localized ApplicationException.
		/// </summary>
		protected virtual object GetValueForNoRecord(DaoRecordset table, int elementId, string fieldName)
		{
			switch (fieldName) 
			{
				case "Label": return Label(elementId);
				case "Notes": return Notes(elementId);
				case "HMIEmbeddedStickyObjectFileData":
				case "HMIEmbeddedStickyObjectFileDateTime":
				case "HMIEmbeddedStickyObjectFileName":
				case "HMIEmbeddedStickyObjectFileSize":
				case "HMIEmbeddedStickyObjectFullPath":
				case "HMIEmbeddedStickyObjectRelativePath":
				case "HMIEmbeddedStickyDomainElementID":
				case "HMIEmbeddedStickyObjectConnectionString":
					return DBNull.Value;
				default: throw new System.ApplicationException(TextManager.Current["ex_ElementIdNotFound"]);
			}
		}
		/// <summary>
		/// Adds a row whose first field is the element ID, reads the requested field from that new
		/// row, and then saves it. The value returned is whatever the new row holds for that field.
		/// </summary>
		protected virtual double GetDoubleValueForNoRecord(DaoRecordset table, int elementId, string fieldName)
		{
			table.AddNew();
			table.SetFieldValue(0, elementId);
			double result = table.GetDoubleFieldValue(fieldName);
			table.Update();
			return result;
		}
		/// <summary>
		/// Maps the four built-in names to their lazily built queries and returns null for any
		/// other name; the int-keyed callers turn that null into ArgumentOutOfRangeException.
		/// </summary>
		protected virtual DaoQueryDef SelectValuesQueryForFieldType(string fieldTypeName)
		{
			switch (fieldTypeName)
			{
				case "ElementID": return this.SelectAllElementIDsQuery;
				case "Label": return this.SelectAllLabelsQuery;
				case "Notes": return this.SelectAllNotesQuery;
				case "SmartLabel": return this.SelectAllSmartLabelsQuery;
				default: return null;
			}
		}
		/// <summary>
		/// Only Label and Notes have bulk update text here, so any other field yields null.
		/// </summary>
		protected virtual string UpdateValuesQueryText(int fieldTypeID, SetValuesOperation operation, FilterContextCollection filterContexts)
		{
			switch (FieldTypeName(fieldTypeID))
			{
				case "Label": return this.UpdateAllLabelsQueryText;
				case "Notes": return this.UpdateAllNotesQueryText;
				default: return null;
			}
		}
		/// <summary>
		/// Looks the name up for this element type first. An ID of 0 means not found, so the lookup
		/// is retried against the All type, and 0 comes back if both miss.
		/// </summary>
		protected virtual int FieldTypeId(string attributeName)
		{
			int id = DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).GetId(attributeName, 0, ModelingElementTypeImpl);
			if (id == 0) // try base "Universal" attribute name.
				id = DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).GetId(attributeName, 0, Syrofen.Domain.ModelingElementType.All);
			return id;
		}
		protected virtual string FieldTypeName(int attributeTypeID)
		{
			return DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).GetName(attributeTypeID);
		}
		/// <summary>
		/// Every name, built-in or not, maps to itself, so the column read or written always
		/// carries the attribute type's name.
		/// </summary>
		protected virtual string AccessorNameForFieldType(string attributeTypeName)
		{
			switch (attributeTypeName)			
			{
				case "ElementID": return "ElementID";
				case "Label": return "Label";
				case "Notes": return "Notes";
				default: return attributeTypeName;
			}
		}
		/// <summary>
		/// ElementID and Label live in the main element table and Notes in the notes table. Any
		/// other attribute defined for All with dependency 0 is a column of the main table, and
		/// null means no table is known.
		/// </summary>
		protected virtual DaoRecordset TableForFieldType(int attributeTypeID, string attributeTypeName)
		{
			switch (attributeTypeName)			
			{
				case "ElementID": return ModelingElementTable;
				case "Label": return ModelingElementTable;
				case "Notes": return ModelingElementNotesTable;
			}
			if (DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).Exists(attributeTypeID, Syrofen.Domain.ModelingElementType.All, 0 /*dependencyID*/))
				return ModelingElementTable;
			return null;
		}
		/// <summary>
		/// IsDeleted is bound to false so that bulk reads skip rows flagged as deleted.
		/// </summary>
		protected virtual void AssignGetValuesQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			command.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			command.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
			command.SetParameterValue("[@IsDeleted]", false);
		}
		protected virtual void AssignSetValuesQueryParameters(int domainDataSetID, DaoQueryDef command, object value)
		{
			command.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			command.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
			command.SetParameterValue("[@FieldValue]", value);

		}

		//------------------------------------ cached element/member counts	
		protected void IncrementElementTypeCount(int domainDataSetID, int elementType, int typeID) { IncrementElementTypeCount(domainDataSetID, elementType, typeID, 1); }
		/// <summary>
		/// Reads the cached count, seeding it from RefreshCachedCount when the row is absent, and
		/// writes count plus incCount; for example, a cached 5 with incCount 2 becomes 7.
		/// </summary>
		protected void IncrementElementTypeCount(int domainDataSetID, int elementType, int typeID, int incCount)
		{
			ElementTypeCountTable.Seek(domainDataSetID, elementType, typeID);
			if (ElementTypeCountTable.NoMatch)
			{
				RefreshCachedCount(domainDataSetID, elementType, typeID);
				ElementTypeCountTable.Seek(domainDataSetID, elementType, typeID);
			}
			int count = (int)ElementTypeCountTable.GetFieldValue("Count");
			ElementTypeCountTable.Edit();
			ElementTypeCountTable.SetFieldValue("Count", count + incCount);
			ElementTypeCountTable.Update();

		}
		/// <summary>
		/// Seeds the row the same way as the increment. A count at or below zero is only traced at
		/// debug level and count - 1 is still written, so 0 becomes -1.
		/// </summary>
		protected void DecrementElementTypeCount(int domainDataSetID, int elementType, int typeID)
		{
			ElementTypeCountTable.Seek(domainDataSetID, elementType, typeID);
			if (ElementTypeCountTable.NoMatch)
			{
				RefreshCachedCount(domainDataSetID, elementType, typeID);
				ElementTypeCountTable.Seek(domainDataSetID, elementType, typeID);
			}
			int count = (int)ElementTypeCountTable.GetFieldValue("Count");
			if (count <= 0)
			{
				string message = "Cached-count about to be decremented below zero. " + $"DomainDataSetID: {domainDataSetID}, ElementType: {elementType}, TypeID: {typeID}";
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "DecrementElementTypeCount", message);
			}
			ElementTypeCountTable.Edit();
			ElementTypeCountTable.SetFieldValue("Count", count - 1);
			ElementTypeCountTable.Update();
		}

		#endregion

		#region Properties : Tables ad-hoc

		/// <summary>
		/// Each table recordset opens on first access and stays open until Dispose closes it.
		/// </summary>
		protected DaoRecordset ElementTypeCountTable { get { if (elementTypeCountTable == null) elementTypeCountTable = OpenTable("HMIElementTypeCount"); return elementTypeCountTable; } }
		protected DaoRecordset ModelingElementTable { get { if (modelingElementTable == null) modelingElementTable = OpenTable("HMIModelingElement"); return modelingElementTable; } }
		protected DaoRecordset ModelingElementNotesTable { get { if (modelingElementNotesTable == null) modelingElementNotesTable = OpenTable("HMIModelingElementNotes"); return modelingElementNotesTable; } }
		
		#endregion

		#region Privates 

		/// <summary>
		/// Caches the recordset per attribute type ID in AttributeTables, while the name lookup and
		/// accessor mapping run on every call. A null from TableForFieldType is stored as null, so
		/// it is looked up again on the next call.
		/// </summary>
		private DaoRecordset GetTableForFieldType(int attributeTypeID, out string accessorName)
		{
			string attributeTypeName = FieldTypeName(attributeTypeID);
			if (AttributeTables[attributeTypeID] == null)
				AttributeTables[attributeTypeID] = TableForFieldType(attributeTypeID, attributeTypeName);
			accessorName = AccessorNameForFieldType(attributeTypeName);
			return (DaoRecordset)AttributeTables[attributeTypeID]; 
		}

		/// <summary>
		/// Each query is prepared from its text on first access and reused until Dispose.
		/// </summary>
		private DaoQueryDef SelectAllLabelsQuery
		{ 
			get { return this.selectAllLabelsQuery == null ? (this.selectAllLabelsQuery = this.NewQuery(SelectAllLabelsQueryText)) : this.selectAllLabelsQuery; }
		}
		private DaoQueryDef SelectAllSmartLabelsQuery
		{ 
			get { return this.selectAllSmartLabelsQuery == null ? (this.selectAllSmartLabelsQuery = this.NewQuery(SelectAllSmartLabelsQueryText)) : this.selectAllSmartLabelsQuery; }
		}
		private DaoQueryDef SelectAllNotesQuery
		{ 
			get { return this.selectAllNotesQuery == null ? (this.selectAllNotesQuery = this.NewQuery(SelectAllNotesQueryText)) : this.selectAllNotesQuery; }
		}
		private DaoQueryDef SelectElementCountQuery
		{
			get { return this.selectElementCountQuery == null ? (this.selectElementCountQuery = this.NewQuery(SelectElementCountQueryText)) : this.selectElementCountQuery; }
		}
		private DaoQueryDef SelectAllElementIDsQuery
		{
			get { return this.selectAllElementIDsQuery == null ? (this.selectAllElementIDsQuery = this.NewQuery(SelectAllElementIDsQueryText)) : this.selectAllElementIDsQuery; }
		}
		private IDictionary SelectValuesQueries { get { if (selectValuesQueries == null) selectValuesQueries = new HybridDictionary(); return selectValuesQueries; } }
		private IDictionary SelectUniqueValuesQueries { get { if (selectUniqueValuesQueries == null) selectUniqueValuesQueries = new HybridDictionary(); return selectUniqueValuesQueries; } }
		private IDictionary AttributeTables { get { if (attributeTables == null) attributeTables = new HybridDictionary(); return attributeTables; } }

		#endregion

		#region Properties : Abstract

		protected abstract ModelingElementType ModelingElementTypeImpl {get;}

		#endregion

		#region Properties : ReadOnly

		/// <summary>
		/// Each select text returns ElementID first and the value as AttributeValue second.
		/// SelectUniqueValuesQueryForFieldType relies on this layout when it drops the first
		/// column.
		/// </summary>
		protected virtual string SelectAllElementIDsQueryText
		{
			get
			{
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit; " +
						"SELECT ElementID, ElementID AS AttributeValue " +
						"FROM HMIModelingElement " +
						"WHERE DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND IsDeleted = [@IsDeleted];";
			}
		}
		protected virtual string SelectAllLabelsQueryText
		{
			get
			{
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit; " +
						"SELECT ElementID, Label AS AttributeValue " +
						"FROM HMIModelingElement " +
						"WHERE DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND IsDeleted = [@IsDeleted];";
			}
		}
		protected virtual string SelectAllSmartLabelsQueryText
		{
			get
			{
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit; " +
						"SELECT ElementID, SmartLabel AS AttributeValue " +
						"FROM HMIModelingElement " +
						"WHERE DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND IsDeleted = [@IsDeleted];";
			}
		}
		/// <summary>
		/// The inner join returns only elements that have a notes row.
		/// </summary>
		protected virtual string SelectAllNotesQueryText
		{
			get
			{
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit; " +
						"SELECT HMIModelingElementNotes.ElementID, Notes AS AttributeValue " +
						"FROM HMIModelingElement INNER JOIN HMIModelingElementNotes ON HMIModelingElement.ElementID = HMIModelingElementNotes.ElementID " +
						"WHERE DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND IsDeleted = [@IsDeleted];";
			}
		}
		/// <summary>
		/// IsDeleted is fixed to False in the text, which is why AssignSetValuesQueryParameters
		/// binds no IsDeleted parameter.
		/// </summary>
		protected virtual string UpdateAllLabelsQueryText
		{
			get
			{
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@FieldValue] Text; " +
						"UPDATE HMIModelingElement SET Label = [@FieldValue] WHERE DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND IsDeleted = False;";
			}
		}
		/// <summary>
		/// The join means only elements that already have a notes row get their Notes changed.
		/// </summary>
		protected virtual string UpdateAllNotesQueryText
		{
			get
			{
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@FieldValue] Text; " +
						"UPDATE HMIModelingElement INNER JOIN HMIModelingElementNotes ON HMIModelingElement.ElementID = HMIModelingElementNotes.ElementID " +
						"SET Notes = [@FieldValue] WHERE DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND IsDeleted = False;";
			}
		}
		#endregion

		#region State

		private DaoRecordset modelingElementTable;
		private DaoRecordset modelingElementNotesTable;
		private DaoRecordset elementTypeCountTable;

		private DaoQueryDef selectElementCountQuery;
		private DaoQueryDef selectAllElementIDsQuery;
		private DaoQueryDef selectAllLabelsQuery;
		private DaoQueryDef selectAllSmartLabelsQuery;
		private DaoQueryDef selectAllNotesQuery;
		/// <summary>
		/// Keyed by attribute type ID, holding the recordset used for that attribute.
		/// </summary>
		private IDictionary attributeTables;
		/// <summary>
		/// Keyed by field type ID; this one and selectUniqueValuesQueries hold the value and
		/// distinct-value queries built on demand.
		/// </summary>
		private IDictionary selectValuesQueries;
		private IDictionary selectUniqueValuesQueries;
		#endregion

	}
}
