/*
 * Stores selection sets and profiles: the base class keeps the shared HMIModelingElement row, and
 * this broker keeps a matching HMISelectionSet row under the same ID with the set type, element
 * count, serialized member IDs and a deleted flag. The SelectionSetType given to the constructor
 * fixes which rows the queries return and whether elements count as SelectionSet or Profile. The
 * SelectionSetElementIDs field is held as a byte buffer, turned into an HmIDCollection on read,
 * and serialized back on write. Each write also refreshes SelectionSetCount. The HMISelectionSet
 * recordset is opened on first use and closed in Dispose.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region DaoSelectionSetManagerDataBroker

	/// <summary>
	/// Represents the relationship between a <see cref="DomainDataSet"/> and an <see cref="ModelingElementManager"/>.
	/// </summary>
	public class DaoSelectionSetManagerDataBroker : DaoModelingElementManagerDataBrokerBase, ISelectionSetManagerDataBroker
	{
		/// <summary>
		/// Fallback query for reading selection set values, used by SelectValuesQueryForFieldType
		/// when the base class has no query for the field; it limits rows to one data set, one
		/// deleted state and this broker's set type.
		/// </summary>
		const string SelectValuesQueryForSelectionSetElementIDsQueryText = "PARAMETERS [@DomainDataSetID] Long, " +
			"[@ElementType] Long, [@IsDeleted] Bit, [@SelectionSetType] Long; " +
			"SELECT SelectionSetElementIDs FROM HMISelectionSet WHERE " +
			"DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND SelectionSetType = [@SelectionSetType]";

		/// <summary>
		/// Backing field for the lazily opened SelectionSetTable property; it is null until first
		/// use and again after Dispose.
		/// </summary>
		private DaoRecordset selectionSetTable;

		private SelectionSetType selectionSetType;
		public SelectionSetType SelectionSetType
		{
			get { return selectionSetType; }
		}

		/// <summary>
		/// Reads the type stored on the row, which can differ from this broker's own
		/// SelectionSetType.
		/// </summary>
		public SelectionSetType GetSelectionSetType(int selectionSetID)
		{
			SelectionSetTable.Seek(selectionSetID);
			return (SelectionSetType)SelectionSetTable.GetFieldValue("SelectionSetType");
		}
		
		#region SelectionSetManagerDataBroker members
		/// <summary>
		/// The base call creates the modeling element row and supplies the ID; the new
		/// HMISelectionSet row reuses that ID, takes this broker's type, and starts with a count of
		/// 0 and no member IDs.
		/// </summary>
		public override int Add(string label, int domainDataSetID, int classID)
		{
			// Fill the HMIModelingElement table
			int selectionSetID = base.Add(label, domainDataSetID, classID);

			// Fill the HMISelectionSet table
			SelectionSetTable.AddNew();

			SelectionSetTable.SetFieldValue("SelectionSetID", selectionSetID);
			SelectionSetTable.SetFieldValue("SelectionSetType", SelectionSetType);
			SelectionSetTable.SetFieldValue("SelectionSetCount", 0);
			SelectionSetTable.SetFieldValue("DomainDataSetID", domainDataSetID);
		
			SelectionSetTable.Update();

			return selectionSetID;		
		}
		
		/// <summary>
		/// The source row's values are read into locals first and then written to a new row. The
		/// copy therefore keeps the source's type and DomainDataSetID, not this broker's.
		/// </summary>
		public override int Copy(int id, int elementTypeID)
		{	
			// Copy the HMIModelingElement table
			int copyID = base.Copy(id, elementTypeID);
			
			// Find the info to copy
			SelectionSetTable.Seek(id);
			object selectionSetCount = SelectionSetTable.GetFieldValue("SelectionSetCount");
			object domainDataSetID = SelectionSetTable.GetFieldValue("DomainDataSetID");
			object selectionSetType = SelectionSetTable.GetFieldValue("SelectionSetType");
			object selectionSetElementIDs = SelectionSetTable.GetFieldValue("SelectionSetElementIDs");

			// Create a new row in the table
			SelectionSetTable.AddNew();

			// populate it with existing info
			SelectionSetTable.SetFieldValue("SelectionSetID", copyID);
			SelectionSetTable.SetFieldValue("SelectionSetCount", selectionSetCount);
			SelectionSetTable.SetFieldValue("SelectionSetType", selectionSetType);
			SelectionSetTable.SetFieldValue("SelectionSetElementIDs", selectionSetElementIDs);
			SelectionSetTable.SetFieldValue("DomainDataSetID", domainDataSetID);

			// Update and return the new entry
			SelectionSetTable.Update();

			return copyID;
		}

		/// <summary>
		/// For SelectionSetElementIDs the caller gets an HmIDCollection instead of the raw byte
		/// buffer; every other field is returned as the base class reads it.
		/// </summary>
		public override object GetValue(int elementID, int fieldTypeID)
		{
			object dbVal = base.GetValue(elementID, fieldTypeID);

			String fieldTypeName = DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.SelectionSet).GetName(fieldTypeID);

			if (fieldTypeName == "SelectionSetElementIDs")
			{
				// Deserializes the stored buffer into the ID list.
				HmIDCollection elementIDCollection = GetElementIDs(elementID, (byte[])dbVal);
				HmIDCollection orphanArchiveValues = elementIDCollection;

				if ( elementIDCollection.Count > orphanArchiveValues.Count )
				{
					SetElementIDs(elementID, fieldTypeID, orphanArchiveValues);
				}

				dbVal = orphanArchiveValues;
			}

			return dbVal;
		}
		/// <summary>
		/// Member IDs go through SetElementIDs, so the buffer is serialized and SelectionSetCount
		/// stays in step; other fields go straight to the base class.
		/// </summary>
		public override void SetValue(int elementID, int fieldTypeID, object newVal)
		{
			string fieldTypeName = DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.SelectionSet).GetName(fieldTypeID);
			
			if (fieldTypeName == "SelectionSetElementIDs")
			{
				SetElementIDs(elementID, fieldTypeID, (HmIDCollection)newVal);
			}
			else
			{
				base.SetValue(elementID, fieldTypeID, newVal);
			}
		}

		/// <summary>
		/// The HMISelectionSet row is flagged deleted only if the base delete succeeded; otherwise
		/// nothing here is touched and false is returned.
		/// </summary>
		public override bool Delete(int id, int typeID)
		{
			bool deleted = base.Delete(id, typeID);

			if (deleted)
			{
				SelectionSetTable.Seek(id);

				// Mark the HMISelectionSet table as deleted.
				SelectionSetTable.Edit();
				SelectionSetTable.SetFieldValue("IsDeleted", true);
				SelectionSetTable.Update();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Mirror of Delete: the IsDeleted flag is cleared only after the base restore succeeds.
		/// </summary>
		public override bool Restore(int id, int typeID)
		{
			bool restored = base.Restore(id, typeID);

			if (restored)
			{
				SelectionSetTable.Seek(id);

				// Mark the HMISelectionSet table as not deleted.
				SelectionSetTable.Edit();
				SelectionSetTable.SetFieldValue("IsDeleted", false);
				SelectionSetTable.Update();

				return true;
			}

			return false;
		}
		#endregion SelectionSetManagerDataBroker members

		public DaoSelectionSetManagerDataBroker(IDaoDataConnection dataConnection, SelectionSetType selectionSetType)
			: base (dataConnection)
		{
			this.selectionSetType = selectionSetType;
		}

		/// <summary>
		/// For member ID fields a new Hashtable is built, replacing each element's byte buffer with
		/// its deserialized collection. Other field types pass through unchanged.
		/// </summary>
		public override IDictionary GetValues(int domainDataSetID, int attributeTypeID)
		{
			IDictionary elementIDValues = base.GetValues(domainDataSetID, attributeTypeID);

			if (FieldTypeName(attributeTypeID) == "SelectionSetElementIDs")
			{
				IDictionaryEnumerator enumerator = elementIDValues.GetEnumerator();
				elementIDValues = new Hashtable(elementIDValues.Count);
				while (enumerator.MoveNext())
				{
					int elementID = (int)enumerator.Key;
					elementIDValues[elementID] = GetElementIDs(elementID, (byte[])enumerator.Value);
				}
			}

			return elementIDValues;
		}
        	/// <summary>
		/// Remove all object ids that are no longer valid in this domain for the specified attribute element/attribute.
		/// </summary>
		public void CheckAndFixElementIDs(int elementID, int fieldTypeId, HmIDCollection deletedDomainElementIDs)
		{
			// Disallow setting the element type != selection set type.
			SelectionSetType selectionSetType = GetSelectionSetType(elementID);
			// If the stored set type and the element's modeling type disagree (a Standard set
			// marked Profile, or a Profile set marked SelectionSet), the element type is rewritten
			// to match the set type.
			ModelingElementType elementType = DataConnection.DomainDataSetDataBroker.GetModelingElementType(elementID);
			if (selectionSetType == SelectionSetType.Standard && elementType == Syrofen.Domain.ModelingElementType.Profile)
			{
				DataConnection.DomainDataSetDataBroker.SetModelingElementType(elementID, Syrofen.Domain.ModelingElementType.SelectionSet);
			}
			else if (selectionSetType == SelectionSetType.Profile && elementType == Syrofen.Domain.ModelingElementType.SelectionSet)
			{
				DataConnection.DomainDataSetDataBroker.SetModelingElementType(elementID, Syrofen.Domain.ModelingElementType.Profile);
			}

			// Maps each ID to the index of its first occurrence, so deleted IDs can be found
			// without scanning the list again.
			HmIDCollection elementIDsRef = (HmIDCollection)GetValue(elementID, fieldTypeId);

			IDictionary valueTracker = new Hashtable(elementIDsRef.Count);
			for (int i = 0; i < elementIDsRef.Count; i++)
			{
				if (!valueTracker.Contains(elementIDsRef[i]))
				{
					valueTracker.Add(elementIDsRef[i], i);
				}
			}

			// Deleted IDs are blanked to 0 in place and then left out when the list is rebuilt.
			// Example: stored [5,7,9] with deleted [7] gives tracker {5:0,7:1,9:2}, index 1
			// becomes 0, and [5,9] is saved.
			bool removed = false;
			for (int i = 0; i < deletedDomainElementIDs.Count; i++)
			{
				if (valueTracker.Contains(deletedDomainElementIDs[i]))
				{
					removed = true;
					elementIDsRef[(int)valueTracker[deletedDomainElementIDs[i]]] = 0;
					valueTracker.Remove(deletedDomainElementIDs[i]);
				}
			}

			// Writes only when something was removed; then SetElementIDs also updates
			// SelectionSetCount.
			if (removed)
			{
				HmIDCollection newCollection = new HmIDCollection(valueTracker.Count);
				for (int i = 0; i < elementIDsRef.Count; i++)
				{
					if (elementIDsRef[i] != 0)
					{
						newCollection.Add(elementIDsRef[i]);
					}
				}

				SetElementIDs(elementID, fieldTypeId, newCollection);
			}
		}

		/// <summary>
		/// Closes the recordset after the base disposal and nulls the field, so a second Dispose
		/// skips the Close.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);

			if (selectionSetTable != null)
			{
				selectionSetTable.Close();
				selectionSetTable = null;
			}
		}

		/// <summary>
		/// Uses the base query when there is one; only a null result falls back to the selection
		/// set query.
		/// </summary>
		protected override DaoQueryDef SelectValuesQueryForFieldType(string fieldTypeName)
		{
			DaoQueryDef query =  base.SelectValuesQueryForFieldType(fieldTypeName);

			if (query == null)
			{
				query = NewQuery(SelectValuesQueryForSelectionSetElementIDsQueryText);
			}

			return query;
		}

		/// <summary>
		/// Prefers the field type broker for this broker's modeling element type and falls back to
		/// the base lookup for IDs that broker does not know.
		/// </summary>
		protected override string FieldTypeName(int attributeTypeID)
		{
			IModelingElementFieldTypeDataBroker fieldTypeDatabroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);

			if (!fieldTypeDatabroker.Exists(attributeTypeID, ModelingElementTypeImpl, 0))
			{
				return base.FieldTypeName (attributeTypeID);
			}

			return fieldTypeDatabroker.GetName(attributeTypeID);
		}

		/// <summary>
		/// Member IDs, and any field type linked to exactly one modeling element type that is
		/// Profile or SelectionSet, are stored in HMISelectionSet; every other field goes to the
		/// base class's table.
		/// </summary>
		protected override DaoRecordset TableForFieldType(int fieldTypeID, string fieldTypeName)
		{
			if(fieldTypeName == "SelectionSetElementIDs")
			{
				return SelectionSetTable;
			}
			// Special case for SelectionSetElementIDs

			MetaDataCache.FieldTypeRow fieldTypeRow = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeID);

			MetaDataCache.ModelingElementFieldTypeRow[] modelRow = fieldTypeRow.GetModelingElementFieldTypeRows();
			if (modelRow.Length == 1)
			{
				if (modelRow[0].ModelingElementType == Syrofen.Domain.ModelingElementType.Profile.ToString() ||
					modelRow[0].ModelingElementType == Syrofen.Domain.ModelingElementType.SelectionSet.ToString())
				{
					return SelectionSetTable;
				}
			}

			return base.TableForFieldType (fieldTypeID, fieldTypeName);
		}

		/// <summary>
		/// Limits GetValues to this broker's set type and to rows that are not deleted.
		/// </summary>
		protected override void AssignGetValuesQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignGetValuesQueryParameters (domainDataSetID, command);
			command.SetParameterValue("[@SelectionSetType]", (int)SelectionSetType);
			command.SetParameterValue("[@IsDeleted]", false);
		}
		protected override void AssignSelectElementCountQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignSelectElementCountQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@SelectionSetType]", (int)SelectionSetType);
		}
		protected override void AssignSelectElementIDsQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignSelectElementIDsQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@SelectionSetType]", (int)SelectionSetType);
		}
		
		/// <summary>
		/// Standard maps to SelectionSet; every other set type maps to Profile.
		/// </summary>
		protected override ModelingElementType ModelingElementTypeImpl
		{
			get
			{
				return SelectionSetType == SelectionSetType.Standard ? Syrofen.Domain.ModelingElementType.SelectionSet : Syrofen.Domain.ModelingElementType.Profile; 
			}
		}

		private HmIDCollection GetElementIDs(int elementID, byte[] dbValues)
		{
			return FieldLibrary.DeserializeSelectionSetIDsBuffer(dbValues);
		}
		/// <summary>
		/// Serializes the IDs, stores the buffer through the base SetValue, then seeks the same row
		/// to keep SelectionSetCount equal to the list size. For example, three IDs give a count of
		/// 3.
		/// </summary>
		private void SetElementIDs(int elementID, int fieldTypeID, HmIDCollection ids)
		{
			byte[] buffer = FieldLibrary.SerializeSelectionSetIDs(ids);
			base.SetValue(elementID, fieldTypeID, buffer);
			SelectionSetTable.Seek(elementID);
			SelectionSetTable.Edit();
			SelectionSetTable.SetFieldValue("SelectionSetCount", ids.Count);
			SelectionSetTable.Update();
		}

		/// <summary>
		/// Opens HMISelectionSet on first access; later calls reuse the same recordset and its
		/// current position.
		/// </summary>
		private DaoRecordset SelectionSetTable
		{
			get
			{
				if (selectionSetTable == null)
				{
					selectionSetTable = OpenTable("HMISelectionSet");
				}

				return selectionSetTable;
			}
		}

		/// <summary>
		/// Joins on the shared ID so labels come from HMIModelingElement, while the type, data set
		/// and deleted filters come from HMISelectionSet.
		/// </summary>
		protected override string SelectAllLabelsQueryText
		{
			get {
				return "PARAMETERS [@SelectionSetType] Long, [@DomainDataSetID] Long, "
				+ "[@ElementType] Long, [@IsDeleted] Bit; "
              + "SELECT SelectionSetID AS ElementID, Label AS AttributeValue FROM "
              + "HMIModelingElement INNER JOIN HMISelectionSet ON HMIModelingElement.ElementID = "
              + "HMISelectionSet.SelectionSetID WHERE SelectionSetType=[@SelectionSetType] "
              + "AND HMISelectionSet.DomainDataSetID=[@DomainDataSetID] AND HMISelectionSet.IsDeleted = [@IsDeleted];";
			}
		}
		/// <summary>
		/// Same join and filters as the labels query, but reads the notes table.
		/// </summary>
		protected override string SelectAllNotesQueryText
		{
			get 
            {
				return "PARAMETERS [@SelectionSetType] Long, [@DomainDataSetID] Long, [@ElementType] Long, "
				 + "[@IsDeleted] Bit; "
                 + "SELECT HMIModelingElementNotes.ElementID, Notes AS AttributeValue FROM "
                 + "HMIModelingElementNotes INNER JOIN HMISelectionSet ON "
                 + "HMIModelingElementNotes.ElementID = HMISelectionSet.SelectionSetID WHERE "
                 + "HMISelectionSet.SelectionSetType=[@SelectionSetType] AND "
                 + "HMISelectionSet.DomainDataSetID=[@DomainDataSetID] AND "
				+ "IsDeleted = [@IsDeleted];";
			}
		}
		/// <summary>
		/// Returns SelectionSetID as both the key and the value.
		/// </summary>
		protected override string SelectAllElementIDsQueryText
		{
			get 
            {
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, "
                + "[@SelectionSetType] Long; "
				+ "SELECT SelectionSetID AS ElementID, SelectionSetID AS AttributeValue FROM "
                + "HMISelectionSet WHERE "
				+ "DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] "
                + "AND SelectionSetType = [@SelectionSetType]";
			}
		}
		/// <summary>
		/// Counts the HMISelectionSet rows that match the data set, the deleted state and this
		/// broker's set type.
		/// </summary>
		protected override string SelectElementCountQueryText
		{
			get 
            {
				return "PARAMETERS [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit, "
                + "[@SelectionSetType] Long; "
                + "SELECT COUNT(*) FROM HMISelectionSet WHERE DomainDataSetID=[@DomainDataSetID] "
                + "AND IsDeleted = [@IsDeleted] AND SelectionSetType = [@SelectionSetType]";
			}
		}
	}
	#endregion
}
