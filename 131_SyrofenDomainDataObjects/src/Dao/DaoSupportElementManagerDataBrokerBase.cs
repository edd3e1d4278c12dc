/*
 * Stores and queries one type of support element in DAO tables. Each element has a row in
 * HMISupportElement, a row in the table named after its type, a row in every
 * HMISupportElement<number> table, and sometimes a row in a subschema table. Every read, count and
 * bulk update is filtered by SupportElementTypeID and by IsPrototype equal to PrototypeValue, so
 * brokers that differ only in PrototypeValue see separate sets of rows. Each override calls the
 * modeling-element base first and then writes the support-element rows for the same id. Add and
 * Copy must create the HMISupportElement row before the other rows, which use its id. Recordsets
 * open lazily on first use and close in Dispose.
 */
using System;
using System.Text;
using Syrofen.Domain.DaoInterop;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Syrofen.Support.Support;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Domain.DataObjects.Dao
{
	/// <summary>
	/// A subclass supplies only PrototypeValue. Together with the type ID given to the constructor,
	/// it decides which HMISupportElement rows this broker reads and writes.
	/// </summary>
	public abstract class DaoSupportElementManagerDataBrokerBase : DaoModelingElementManagerDataBrokerBase, ISupportElementManagerDataBroker
	{
		#region Constructor

		/// <summary>
		/// The type ID is readonly and fixed for the broker's lifetime. Table names, query
		/// parameters and field-type lookups all come from it.
		/// </summary>
		public DaoSupportElementManagerDataBrokerBase(IDaoDataConnection dataConnection, int supportElementTypeID)
			: base(dataConnection)
		{
			this.supportElementTypeID = supportElementTypeID;
		}

		#endregion

		#region ISupportElementManagerDataBroker Members

		/// <summary>
		/// ElementTypeID and every parameter binding read the type ID through this property. An
		/// override therefore changes which rows each query reaches.
		/// </summary>
		public virtual int SupportElementTypeID
		{
			get { return supportElementTypeID; }
		}

		protected abstract bool PrototypeValue { get; }

		#endregion

        #region ISupportElementDataBroker Members

		/// <summary>
		/// The id returned by base.Add becomes SupportElementID, the key that ties together every
		/// row written below. The element gets a new GUID, stored in the form returned by
		/// DaoLibrary.GetPersistableGuid. DateModified is the local time from DateTime.Now.
		/// </summary>
		public override int Add(string label, int domainDataSetID, int typeID)
		{
			int id = base.Add(label, domainDataSetID, typeID);

			// AddNew starts a record buffer on the shared cursor, and only Update writes it. The
			// HMISupportElement row exists once this block finishes.
			SupportElementTable.AddNew();
			SupportElementTable.SetFieldValue("SupportElementID", id);
			SupportElementTable.SetFieldValue("SupportElementTypeID", SupportElementTypeID);
			SupportElementTable.SetFieldValue("IsPrototype", PrototypeValue);
			SupportElementTable.SetFieldValue("EngineeringReferenceGuid", DaoLibrary.GetPersistableGuid(Guid.NewGuid()));
			SupportElementTable.SetFieldValue("DateModified", DateTime.Now);
			SupportElementTable.SetFieldValue("DomainDataSetID", domainDataSetID);
			SupportElementTable.Update();

			// The clone tables and the type table each get a row keyed by the same id. Later value
			// reads and writes can then find a record for the element.
			InsertClonedSupportElementRecord(id);
			InsertBaseRecord(id);

			return id;
		}

		/// <summary>
		/// The copy takes the source's domain data set, EngineeringReferenceGuid and DateModified.
		/// The type and IsPrototype come from this broker, not from the source row.
		/// </summary>
		public override int Copy(int id, int elementTypeID)
		{
			int newId = base.Copy(id, elementTypeID);

			// The source values are read into locals before AddNew. After AddNew, the cursor's
			// field accessors address the new record buffer instead of the source row.
			SupportElementTable.Seek(id);
			object domainDataSetID = SupportElementTable.GetFieldValue("DomainDataSetID");
			object engineeringReferenceGuid = SupportElementTable.GetFieldValue("EngineeringReferenceGuid");
			object dateModified = SupportElementTable.GetFieldValue("DateModified");

			SupportElementTable.AddNew();
			SupportElementTable.SetFieldValue("SupportElementID", newId);
			SupportElementTable.SetFieldValue("SupportElementTypeID", SupportElementTypeID);
			SupportElementTable.SetFieldValue("IsPrototype", PrototypeValue);
			SupportElementTable.SetFieldValue("DomainDataSetID", domainDataSetID);			
			SupportElementTable.SetFieldValue("EngineeringReferenceGuid", engineeringReferenceGuid);
			SupportElementTable.SetFieldValue("DateModified", dateModified);
			SupportElementTable.Update();

			InsertClonedSupportElementRecord(newId);
			InsertBaseRecord(newId);
			// Field values are copied last. By then the new element's type-table row exists, so
			// SetValue finds a record to write into.
			CopySupportElementFields(id, newId);

			return newId;
		}

		/// <summary>
		/// Counts live elements of this type and prototype flag in one domain data set. The query
		/// is built once and reused, with its parameters bound again on each call. The single
		/// COUNT(*) column is read as an int.
		/// </summary>
		public override int Count(int domainDataSetID)
		{
			SelectSupportElementCountQuery.SetParameterValue("[@SupportElementTypeID]", SupportElementTypeID);
			SelectSupportElementCountQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			SelectSupportElementCountQuery.SetParameterValue("[@IsDeleted]", false);
			SelectSupportElementCountQuery.SetParameterValue("[@IsPrototype]", PrototypeValue);

			using (DaoRecordset supportElementRecordset = SelectSupportElementCountQuery.OpenRecordset(RecordsetType.OpenSnapshot))
			{
				return (int) supportElementRecordset.GetFieldValue(0);
			}	
		}

		/// <summary>
		/// The IsPrototype check runs only after the base confirms the id. For example, on a broker
		/// whose PrototypeValue is true, a non-prototype element that the base reports as existing
		/// still returns false.
		/// </summary>
		public override bool Exists(int id)
		{
			if (base.Exists(id))
			{
				SupportElementTable.Seek(id);
				return (bool)SupportElementTable.GetFieldValue("IsPrototype") == PrototypeValue;
			}

			return false;
		}

        /// <summary>
        /// The cached count serves only to size the collection. A cached 250 pre-sizes it to 250,
        /// and any negative value, such as -1, gives 0. BulkLoadData then fills the collection from
        /// the snapshot.
        /// </summary>
        public override HmIDCollection ElementIDs(int domainDataSetID)
		{
			DaoQueryDef command = SelectValuesQueryForFieldType("ElementID");
			AssignSelectElementIDsQueryParameters(domainDataSetID, command);

			int cacheCount = CachedCount(domainDataSetID, SupportElementTypeID);
			HmIDCollection idCollection = new HmIDCollection((cacheCount > -1 ? cacheCount : 0));

			using (DaoRecordset elementIDsRecordset = command.OpenRecordset(RecordsetType.OpenSnapshot))
			{
				elementIDsRecordset.BulkLoadData(idCollection);
			}

			return idCollection;
		}

		/// <summary>
		/// Deletion is soft. The HMISupportElement row stays, and IsDeleted is set to true only
		/// when the base delete succeeds. Every query here filters on IsDeleted = False, so the
		/// element disappears from counts and ID lists. Restore reverses the flag.
		/// </summary>
		public override bool Delete(int id, int typeID)
		{
			if (base.Delete(id, typeID))
			{
				SupportElementTable.Seek(id);
				SupportElementTable.Edit();
				SupportElementTable.SetFieldValue("IsDeleted", true);
				SupportElementTable.Update();

				return true;
			}

			return false;
		}

		public override bool Restore(int id, int typeID)
		{
			if (base.Restore(id, typeID))
			{
				SupportElementTable.Seek(id);
				SupportElementTable.Edit();
				SupportElementTable.SetFieldValue("IsDeleted", false);
				SupportElementTable.Update();			

				return true;
			}

			return false;
		}

		/// <summary>
		/// Goes through InternalSetValue, which calls the base implementation directly. When no
		/// record holds the value, HandleSetValueNotFound below can supply one.
		/// </summary>
		public override void SetValue(int elementID, int attributeTypeID, object newVal)
		{
			InternalSetValue(elementID, attributeTypeID, newVal);
		}

		#endregion

		#region Public members

		/// <summary>
		/// The field is cast straight to String and turned back into a Guid. Add always writes this
		/// field.
		/// </summary>
		public Guid GetEngineeringReferenceGuid(int elementID)
		{
			SupportElementTable.Seek(elementID);
			return DaoLibrary.GetGuid((String)SupportElementTable.GetFieldValue("EngineeringReferenceGuid"));
		}

		/// <summary>
		/// Changing an existing DAO record takes Seek, Edit, SetFieldValue and Update, in that
		/// order. The other setters in this class follow the same pattern.
		/// </summary>
		public void SetEngineeringReferenceGuid(int elementID, Guid guid)
		{
			SupportElementTable.Seek(elementID);
			SupportElementTable.Edit();
			SupportElementTable.SetFieldValue("EngineeringReferenceGuid", DaoLibrary.GetPersistableGuid(guid));
			SupportElementTable.Update();
		}

		/// <summary>
		/// Returns the Engineering Library Guid of the given element.
		/// </summary>
		/// <param name="elementID">Element ID for which to retrieve Engineering Library Guid.</param>
		/// <returns>Engineering Library Guid for the element.</returns>
		public Guid GetEngineeringLibraryGuid(int elementID)
		{
			SupportElementTable.Seek(elementID);
			object engineeringLibraryGuidObj = SupportElementTable.GetFieldValue("EngineeringLibraryGuid");
			// Add never writes this field. An element therefore keeps whatever the table holds
			// until SetEngineeringLibraryGuid runs, and any non-string value yields Guid.Empty.
			if (engineeringLibraryGuidObj is string)
			{
				engineeringLibraryGuidObj = DaoLibrary.GetGuid((string)engineeringLibraryGuidObj);
			}
			else
			{
				engineeringLibraryGuidObj = Guid.Empty;
			}
			return (Guid)engineeringLibraryGuidObj;
		}

		public void SetEngineeringLibraryGuid(int elementID, Guid guid)
		{
			SupportElementTable.Seek(elementID);
			SupportElementTable.Edit();
			SupportElementTable.SetFieldValue("EngineeringLibraryGuid", DaoLibrary.GetPersistableGuid(guid));
			SupportElementTable.Update();
		}

        /// <summary>
        /// Add and Copy both write DateModified, and the value is cast directly to DateTime.
        /// </summary>
        public DateTime GetDateModified(int elementID)
        {
			SupportElementTable.Seek(elementID);
			return (DateTime)SupportElementTable.GetFieldValue("DateModified"); 
        }

		public void SetDateModified(int elementID, DateTime dateTime)
		{
			SupportElementTable.Seek(elementID);
			SupportElementTable.Edit();
			SupportElementTable.SetFieldValue("DateModified", dateTime); 
			SupportElementTable.Update();	
		}

        /// <summary>
        /// Missing filter objects are replaced with empty ones. UpdateValuesQueryText and
        /// AddWhereClause can then read the filters and IdsToFilter without further checks.
        /// </summary>
        public override void SetValues(int domainDataSetID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            #region Validation

            if (filterContextCollection == null)
            {
                filterContextCollection = new FilterContextCollection();
            }

            if (filterContextCollection.IdsToFilter == null)
            {
                filterContextCollection.IdsToFilter = new HmIDCollection();
            }

            #endregion

            // A new query definition is built on each call, because its text depends on the field,
            // the operation and the filters. The using block disposes it after Execute.
            using (DaoQueryDef command = Database.CreateQueryDef(UpdateValuesQueryText(fieldTypeID, operation, filterContextCollection)))
            {
                command.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
                command.SetParameterValue("[@FieldValue]", value);
                // [@ElementType] receives the same SupportElement value that
                // ModelingElementTypeImpl returns.
                command.SetParameterValue("[@ElementType]", Syrofen.Domain.ModelingElementType.SupportElement);
                // Bulk updates match only records whose IsPrototype flag equals
                // PrototypeValue.
                command.SetParameterValue("[@IsPrototype]", PrototypeValue);
                command.SetParameterValue("[@SupportElementTypeID]", SupportElementTypeID);

                command.Execute();
            }
        }

        /// <summary>
        /// The base text is always requested with false. When addParametersClause is true, the
        /// result starts with the declaration of the four parameters that this class's filters use.
        /// </summary>
        public override string SelectFilteredElementIDsQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, bool addParametersClause)
        {
            StringBuilder sb = new StringBuilder();
            if (addParametersClause)
            {
                sb.Append("PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsPrototype] Bit, [@SupportElementTypeID] Long;");
            }

            sb.Append(base.SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection, false));

            return sb.ToString();
        }

		#endregion

		#region DaoModelingElementManagerDataBrokerBase

		protected override ModelingElementType ModelingElementTypeImpl
		{
			get { return Syrofen.Domain.ModelingElementType.SupportElement; }
		}

		protected virtual string ReferenceFieldsPrimaryTableName
		{
			get { return DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID); }
		}

		/// <summary>
		/// AddUpdateClause passes this column to the base from-clause helper to join field tables
		/// to the type table.
		/// </summary>
		protected override string CollectionAttributeForeignKeyFieldName
		{
			get { return @"SupportElementID"; }
		}

		/// <summary>
		/// This is the table that holds the type ID, prototype flag, deletion flag, GUIDs and
		/// DateModified for each element.
		/// </summary>
		protected override string MainModelingElementTypeTableName
		{
			get { return "HMISupportElement"; }
		}

		protected override int ElementTypeID
		{
			get { return SupportElementTypeID; }
		}

		protected override string ElementTypeName
		{
			get { return DataConnection.SupportElementTypeDataBroker.GetName(ElementTypeID); }
		}

		/// <summary>
		/// A field type registered under this support element type is looked up here first. Only
		/// IDs not registered for the type fall through to the base lookup.
		/// </summary>
		protected override string FieldTypeName(int attributeTypeID)
		{
			ISupportElementFieldTypeDataBroker sefdb = DataConnection.SupportElementFieldTypeDataBroker;
			if (sefdb.Exists(attributeTypeID, SupportElementTypeID))
			{
				return sefdb.GetName(attributeTypeID);
			}
			else
			{
				// Check to see if the attribute may be a modeling element attribute instead
				return base.FieldTypeName(attributeTypeID);
			}
		}

        /// <summary>
        /// With no filter, the base text is used whenever it is not null. Filtered updates, and
        /// fields the base does not handle, get text built here in this form: PARAMETERS ...;
        /// UPDATE HMISupportElement INNER JOIN (...) ON ... SET ... WHERE ....
        /// </summary>
        protected override string UpdateValuesQueryText(int fieldTypeID, SetValuesOperation operation, FilterContextCollection filterContextCollection)
        {
            if (filterContextCollection == null || filterContextCollection.IsEmpty)
            {
                string attributeText = base.UpdateValuesQueryText(fieldTypeID, operation, filterContextCollection);
                if (attributeText != null)
                {
                    return attributeText;
                }
            }

            ISupportElementFieldTypeDataBroker supportElementFieldTypeDataBroker = DataConnection.SupportElementFieldTypeDataBroker;
            // The column name comes from the support field-type broker if the ID is registered for
            // this type. Otherwise it comes from the modeling-element field-type broker for all
            // types. The data type and table name are always taken from the support broker.
            string fieldTypeName = supportElementFieldTypeDataBroker.Exists(fieldTypeID, ElementTypeID) ? supportElementFieldTypeDataBroker.GetName(fieldTypeID) : DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).GetName(fieldTypeID);
            FieldDataType type = supportElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID);
            StringBuilder sb = new StringBuilder();

            // Declares [@FieldValue] with the parameter type mapped from the field's data type,
            // together with the fixed parameters that SetValues binds.
            AddSetValuesParametersClause(sb, type);

            sb.Append("UPDATE ");
            AddUpdateClause(fieldTypeID, filterContextCollection, sb);
            string tableName = supportElementFieldTypeDataBroker.GetTableName(fieldTypeID);

            sb.Append("SET ");

            // DaoDataLibrary.SetClause builds the assignment for the chosen operation, using
            // [@FieldValue] as the operand.
            sb.Append(DaoDataLibrary.SetClause(tableName, fieldTypeName, operation, "[@FieldValue]"));

            sb.Append("WHERE ");
            AddWhereClause(sb, filterContextCollection);

            return sb.ToString();
        }

        /// <summary>
        /// A result of 0 from the support broker counts as not found. For example, a name that is
        /// not a support field, such as a base attribute, goes on to the base resolver.
        /// </summary>
        protected override int FieldTypeId(string attributeName)
        {
            int fieldTypeID = DataConnection.SupportElementFieldTypeDataBroker.GetId(attributeName, ElementTypeID);

            if (fieldTypeID == 0)
            {
                fieldTypeID = base.FieldTypeId(attributeName);
            }

            return fieldTypeID;
        }

		/// <summary>
		/// Always returns true. When the base does not handle the missing record, the table is left
		/// holding a pending new record keyed by SupportElementID = elementID.
		/// </summary>
		protected override bool HandleSetValueNotFound(DaoRecordset table, string accessorName, int elementID)
		{
			if (!base.HandleSetValueNotFound(table, accessorName, elementID))
			{
				table.AddNew();
				table.SetFieldValue("SupportElementID", elementID);
			}

			return true;
		}

		/// <summary>
		/// The collection table's foreign key is ElementID only when the parent field type is named
		/// HMIModelingElementGISIDs, and SupportElementID otherwise. The name-provider delegates
		/// let the library name the field, the collection table and the enumerated-member tables.
		/// </summary>
		protected override System.Data.DataTable NewDataTable(int elementTypeId, int parentFieldTypeId)
		{
			ISupportElementFieldTypeDataBroker seftdb = DataConnection.SupportElementFieldTypeDataBroker;
			string supportElementFieldTypeParentName = seftdb.GetName(parentFieldTypeId);
			string supportElementFieldTypeParentForeignKey = (supportElementFieldTypeParentName == "HMIModelingElementGISIDs") ? @"ElementID" : @"SupportElementID";

			MetaDataCache.FieldTypeRow fieldTypeRow = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID(parentFieldTypeId);
			return DataLibrary.NewCollectionFieldDataTable(fieldTypeRow, elementTypeId, supportElementFieldTypeParentForeignKey, new FieldTypeNameHandler(DataConnection.SupportElementFieldTypeDataBroker.GetName), new FieldTypeDataTableNameHandler(CollectionDataTableNameProvider), new EnumeratedMemberDataTableNameHandler(EnumeratedMemberDataTableNameProvider));
		}

        /// <summary>
        /// For a known support element type, the table name comes from
        /// DaoSupportElementFieldTypeDataBrokerBase, combining the type's name and the field's
        /// name. Other element types go to the base.
        /// </summary>
        protected override string GetCollectionTableName(int elementTypeID, int attributeTypeID)
        {
            if (DataConnection.SupportElementTypeDataBroker.Exists(elementTypeID))
            {
                string elementTypeTableName = DataConnection.SupportElementTypeDataBroker.GetName(elementTypeID);
                string fieldTypeName = DataConnection.SupportElementFieldTypeDataBroker.GetName(attributeTypeID);
                return DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(elementTypeTableName, fieldTypeName);
            }

            return base.GetCollectionTableName(elementTypeID, attributeTypeID);
        }

		/// <summary>
		/// The table name depends only on the enumerated member; elementTypeID is not used.
		/// </summary>
		protected override string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID)
		{
			return DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetName(enumeratedTypeMemberID);
		}

		/// <summary>
		/// The base query is used whenever the base returns one. Otherwise the attribute is read
		/// from the type table when its enumerated parent ID is 0, or from the enumerated member's
		/// table. For example, attribute X on type T with parent 0 gives SELECT
		/// HMISupportElement.SupportElementID, [T].[X] AS AttributeValue ... INNER JOIN [T] ....
		/// </summary>
		protected override DaoQueryDef SelectValuesQueryForFieldType(string attributeTypeName)
		{
			DaoQueryDef command = base.SelectValuesQueryForFieldType(attributeTypeName);

			if (command == null)
			{
				int supportElementFieldTypeID = DataConnection.SupportElementFieldTypeDataBroker.GetId(attributeTypeName, SupportElementTypeID);
				int parentEnumeratedID = DataConnection.SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(supportElementFieldTypeID);
				string table = parentEnumeratedID == 0 ? TableName() : DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetName(parentEnumeratedID);
				string selectString = string.Format(CultureInfo.InvariantCulture, "PARAMETERS [@SupportElementTypeID] Long, [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; SELECT HMISupportElement.SupportElementID, [{1}].[{0}] AS AttributeValue FROM HMISupportElement INNER JOIN [{1}] ON [{1}].SupportElementID=HMISupportElement.SupportElementID WHERE HMISupportElement.SupportElementTypeID=[@SupportElementTypeID] AND HMISupportElement.DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND HMISupportElement.IsPrototype = [@IsPrototype];", attributeTypeName, table);
				command = Database.CreateQueryDef(selectString);
			}

			return command;
		}

		/// <summary>
		/// Binds the three parameters that the support queries declare beyond the base's. IsDeleted
		/// is false, so only live elements are returned.
		/// </summary>
		protected override void AssignGetValuesQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignGetValuesQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@SupportElementTypeID]", SupportElementTypeID);
			command.SetParameterValue("[@IsDeleted]", false);
			command.SetParameterValue("[@IsPrototype]", PrototypeValue);
		}

		/// <summary>
		/// The base is disposed first. Each recordset is then closed only if it was opened, and it
		/// is set to null so a repeated call does not close it again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (supportElementTable != null)
			{
				supportElementTable.Close();
				supportElementTable = null;
			}

			if (selectSupportElementCountQuery != null)
			{
				selectSupportElementCountQuery.Close();
				selectSupportElementCountQuery = null;
			}

			if (supportElementRecordTable != null)
			{
				supportElementRecordTable.Close();
				supportElementRecordTable = null;
			}

			if (clonedSupportElementTables != null)
			{
				foreach (DaoRecordset clonedSupportElementTable in clonedSupportElementTables)
				{
					clonedSupportElementTable.Close();
				}
				clonedSupportElementTables = null;
			}

			if (subSchemaTable != null)
			{
				subSchemaTable.Close();
				subSchemaTable = null;
			}
		}

		/// <summary>
		/// The list of clone tables is built on the first call and kept for the broker's lifetime.
		/// Tables created later are not seen by this instance.
		/// </summary>
		protected virtual void InsertClonedSupportElementRecord(int id)
		{
			if (clonedSupportElementTables == null)
			{
				clonedSupportElementTables = new List<DaoRecordset>(0);
				foreach (string tableName in Database.GetTableNames())
				{
					// The prefix is 17 characters long. For example,
					// "HMISupportElement12".Substring(17) gives "12", which parses, so that table
					// qualifies. "HMISupportElementX" does not qualify, and the exact name
					// HMISupportElement is excluded.
					int tableNamePrefixLength = "HMISupportElement".Length;
					if (tableName.StartsWith(@"HMISupportElement") && tableName != @"HMISupportElement" && int.TryParse(tableName.Substring(tableNamePrefixLength), out tableNamePrefixLength))
					{
						clonedSupportElementTables.Add(Database.OpenTable(tableName));
					}
				}
			}

			foreach (DaoRecordset clonedSupportElementTable in clonedSupportElementTables)
			{
				clonedSupportElementTable.AddNew();
				// The id is written by field index 0, so each clone table needs its first column
				// to be the element key.
				clonedSupportElementTable.SetFieldValue(0, id);
				clonedSupportElementTable.Update();
			}
		}

		protected virtual void InsertBaseRecord(int id)
		{
			// store the domain data set type on which this support element is dependent to limit records
			// accessed in subschema table functions (i.e. IsDeleted)
			
			if(owningDomainDataSetTypeID == 0)
			{
				// A value of 0 means the owning data set type has not been resolved. If no data
				// set type declares this support element type, the value stays 0 and the search
				// runs again on the next insert.
				InitializeOwningDomainDataSetTypeID();
			}

			// A subschema row is added only when the owning data set type differs from the active
			// one. The type-table row below is added in every case.
			if (owningDomainDataSetTypeID != DataConnection.ActiveDataSetTypeID)
			{
				SubSchemaTable.AddNew();
				SubSchemaTable.SetFieldValue("SupportElementID", id);
				SubSchemaTable.Update();
			}

			SupportElementRecordTable.AddNew();
			SupportElementRecordTable.SetFieldValue("SupportElementID", id);
			SupportElementRecordTable.Update();
		}

		/// <summary>
		/// The type table is named after the support element type itself.
		/// </summary>
		protected virtual string TableName()
		{
			return DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID);
		}

		#region Data broker helpers

		/// <summary>
		/// The base gets the first chance. Otherwise, a field with no enumerated parent, detected
		/// by comparing against NullEnumeratedTypeMemberID, lives in the type table. Any other
		/// field lives in its parent enumerated member's table, opened by name.
		/// </summary>
		protected override DaoRecordset TableForFieldType(int attributeTypeID, string attributeTypeName)
		{
			DaoRecordset table = base.TableForFieldType(attributeTypeID, attributeTypeName);

			if (table == null)
			{
				if (DataConnection.SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(attributeTypeID) == DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
				{
					table = SupportElementRecordTable;
				}
				else
				{
					string tableName = DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetName(DataConnection.SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(attributeTypeID));
					table = OpenTable(tableName);
				}
			}

			return table;
		}

		/// <summary>
		/// ElementID, Label and Notes live in the modeling-element tables, so the base handles
		/// them. For any other field, a row keyed by the element id is inserted, and the field is
		/// read from the new buffer before Update. The table's column default is therefore returned
		/// and the row persists.
		/// </summary>
		protected override object GetValueForNoRecord(DaoRecordset table, int elementId, string fieldName)
		{
			if (fieldName == "ElementID" || fieldName == "Label" || fieldName == "Notes")
			{
				return base.GetValueForNoRecord(table, elementId, fieldName);
			}

			table.AddNew();
			table.SetFieldValue("SupportElementID", elementId);
			object value = table.GetFieldValue(fieldName);
			table.Update();

			return value;
		}

		/// <summary>
		/// Binds the type and prototype parameters on top of the base bindings, matching the
		/// declarations in SelectAllElementIDsQueryText.
		/// </summary>
		protected override void AssignSelectElementIDsQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignSelectElementIDsQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@SupportElementTypeID]", SupportElementTypeID);
			command.SetParameterValue("[@IsPrototype]", PrototypeValue);
		}

		/// <summary>
		/// Adds the same two bindings as the ID query, matching SelectElementCountQueryText.
		/// </summary>
		protected override void AssignSelectElementCountQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignSelectElementCountQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@SupportElementTypeID]", SupportElementTypeID);
			command.SetParameterValue("[@IsPrototype]", PrototypeValue);
		}

		/// <summary>
		/// Field type IDs are sorted ascending, so fields are always copied in the same order.
		/// Collection fields go through Get/SetCollectionValue and all others through
		/// GetValue/SetValue. The values are copied one field at a time from id to newId.
		/// </summary>
		protected void CopySupportElementFields(int id, int newId)
		{
			ISupportElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.SupportElementFieldTypeDataBroker;
			HmIDCollection fieldTypeIDs = fieldTypeDataBroker.FieldTypeIDs(SupportElementTypeID);

			int[] fieldTypeIDArray = new int[fieldTypeIDs.Count];
			fieldTypeIDs.CopyTo(fieldTypeIDArray);
			Array.Sort(fieldTypeIDArray);

			for (int loop = 0; loop < fieldTypeIDArray.Length; loop++)
			{
				if (fieldTypeDataBroker.GetFieldDataType(fieldTypeIDArray[loop]) == FieldDataType.Collection)
				{
					SetCollectionValue(newId, fieldTypeIDArray[loop], GetCollectionValue(id, fieldTypeIDArray[loop]));
				}
				else
				{
					SetValue(newId, fieldTypeIDArray[loop], GetValue(id, fieldTypeIDArray[loop]));
				}
			}
		}

        /// <summary>
        /// Binds the two parameters that SelectFilteredElementIDsQueryText declares and that
        /// AddWhereClauseQueryText references.
        /// </summary>
        protected override void AssignSelectFilteredElementIDsQueryParameters(int domainDataSetID, DaoQueryDef selectFilteredElementIDsQuery)
        {
            base.AssignSelectFilteredElementIDsQueryParameters(domainDataSetID, selectFilteredElementIDsQuery);

            selectFilteredElementIDsQuery.SetParameterValue("[@IsPrototype]", PrototypeValue);
			selectFilteredElementIDsQuery.SetParameterValue("[@SupportElementTypeID]", SupportElementTypeID);
        }

        /// <summary>
        /// The fixed conditions come first, ending with the type condition. The base then appends
        /// its filter text after them.
        /// </summary>
        protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, StringBuilder sb)
		{
			sb.Append("WHERE HMISupportElement.DomainDataSetID=[@DomainDataSetID] AND HMISupportElement.IsDeleted = False AND IsPrototype=[@IsPrototype] AND ");
			sb.Append("HMISupportElement.SupportElementTypeID = [@SupportElementTypeID] ");
			base.AddWhereClauseQueryText(filterContextCollection, sb);
		}

        /// <summary>
        /// Handles each field stored outside the type table. It finds live elements in the data set
        /// that have a type-table row but no row in the field's table, then reads each one's value
        /// through GetValue.
        /// </summary>
        protected override void CheckForLazyInitializedRowsImpl(int domainDataSetID, HmIDCollection fieldIds, HmIDCollection alternativeIDs)
		{
			string supportElementTableName = DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID);

			for (int i = 0; i < fieldIds.Count; i++)
			{
				int fieldId = fieldIds[i];
				string fieldTableName = DataConnection.SupportElementFieldTypeDataBroker.GetTableName(fieldId);

				if (fieldTableName != supportElementTableName)
				{
					using (DaoQueryDef lazyInitializedElements = NewQuery(LazyInitializedRowsQueryText(domainDataSetID, supportElementTableName, fieldTableName)))
					{
						using (DaoRecordset lazyInitializedElementsRecordSet = lazyInitializedElements.OpenRecordset(RecordsetType.OpenSnapshot))
						{
							while (!lazyInitializedElementsRecordSet.EOF)
							{
								int elementId = lazyInitializedElementsRecordSet.GetInt32FieldValue(0);
								GetValue(elementId, fieldId);

								lazyInitializedElementsRecordSet.MoveNext();
							}
						}
					}
				}
			}
		}

		#endregion 

		#endregion

		#region Private Implementation

		/// <summary>
		/// Only the default connection mode is supported; any other mode throws
		/// NotSupportedException. Each data set type's schema is searched for a support element
		/// type with this name, then each of its secondary data set types, and the first match is
		/// kept. The name is placed inside single quotes in the DataTable filter expression.
		/// </summary>
		private void InitializeOwningDomainDataSetTypeID()
		{
			if(DataConnection.ConnectionMode != ConnectionMode.Default)
				{throw new System.NotSupportedException();}

			string supportElementTypeName = DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID);

			HmIDCollection dataSetTypeIDs = DataConnection.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
			for (int i = 0; i < dataSetTypeIDs.Count; i++)
			{
				int dataSetTypeID = dataSetTypeIDs[i];
				SchemaVersion schemaVersion = DataConnection.DomainDataSetTypeDataBroker.GetDataSetTypeSchema(dataSetTypeID);

				MetaDataCache.SupportElementTypeRow[] supportElementTypeRows = (MetaDataCache.SupportElementTypeRow[])schemaVersion.MetaDataCache.SupportElementType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", supportElementTypeName));
				if (supportElementTypeRows.Length > 0)
				{
					owningDomainDataSetTypeID = dataSetTypeID;
					return;
				}

				HmIDCollection supportWaterDataSetTypeIDs = DataConnection.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs(dataSetTypeID);
				for (int j = 0; j < supportWaterDataSetTypeIDs.Count; j++)
				{
					int secondaryDataSetTypeID = supportWaterDataSetTypeIDs[j];
					schemaVersion = DataConnection.DomainDataSetTypeDataBroker.GetDataSetTypeSchema(secondaryDataSetTypeID);

					supportElementTypeRows = (MetaDataCache.SupportElementTypeRow[])schemaVersion.MetaDataCache.SupportElementType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", supportElementTypeName));
					if (supportElementTypeRows.Length > 0)
					{
						owningDomainDataSetTypeID = secondaryDataSetTypeID;
						return;
					}
				}
			}
		}

		/// <summary>
		/// The parameter types here match the values that SetValues binds.
		/// </summary>
		private void AddSetValuesParametersClause(StringBuilder sb, FieldDataType type)
		{
			sb.Append(string.Format(CultureInfo.InvariantCulture, "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsPrototype] Bit, [@SupportElementTypeID] Long, [@FieldValue] {0};", DaoDataLibrary.ParameterTypeFromFieldDataType(type)));
		}

		/// <summary>
		/// Produces HMISupportElement INNER JOIN (&lt;tables&gt;) ON
		/// HMISupportElement.SupportElementID = [&lt;type table&gt;].SupportElementID. When the
		/// field lives in the type table, that table is the only one joined. Otherwise the base
		/// helper joins the field table to the type table, inserting text from position len. The
		/// tables dictionary records which table names are already in the join.
		/// </summary>
		private void AddUpdateClause(int fieldTypeID, FilterContextCollection filterContextCollection, StringBuilder sb)
		{
			sb.Append("HMISupportElement INNER JOIN (");
			int len = sb.Length;
			string tableName = DataConnection.SupportElementFieldTypeDataBroker.GetTableName(fieldTypeID);
			string supportElementTableName = DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID);
			IDictionary tables = new Hashtable();

			if (tableName == supportElementTableName)
			{
				sb.Append(supportElementTableName);
				sb.Append(" ");
				tables[supportElementTableName] = true;
			}
			else
			{
				AddFromClauseDataTableText(tables, tableName, supportElementTableName, sb, len, CollectionAttributeForeignKeyFieldName);
				tables[tableName] = true;
				sb.Remove(sb.Length - 11, 11);
			}
			sb.Append(string.Format(CultureInfo.InvariantCulture, ") ON HMISupportElement.SupportElementID =  [{0}].SupportElementID ", supportElementTableName));
		}

		/// <summary>
		/// The fixed conditions restrict the update to live rows of this type and prototype flag. A
		/// non-empty filter adds an IN subquery over the filtered element IDs, built with a new
		/// sort collection that keeps the filter's smart-label setting.
		/// </summary>
		private void AddWhereClause(StringBuilder sb, FilterContextCollection filterContextCollection)
		{
			sb.Append("IsDeleted = False AND IsPrototype=[@IsPrototype] ");
			sb.Append("AND HMISupportElement.SupportElementTypeID = [@SupportElementTypeID] ");

            if (filterContextCollection != null && filterContextCollection.Count > 0)
			{
				sb.Append("AND HMISupportElement.SupportElementID IN (");
                SortContextCollection sortContextCollection = new SortContextCollection();
                sortContextCollection.UseSmartLabels = filterContextCollection.UseSmartLabels;
				sb.Append(SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection, false));
				sb.Append(")");
			}

            // Explicit IDs become a literal list. For example, IDs 4 and 7 append "4," and "7,",
            // and the trailing comma is removed to give IN (4,7).
            if (filterContextCollection.IdsToFilter != null && filterContextCollection.IdsToFilter.Count > 0)
            {
                sb.Append("AND HMISupportElement.SupportElementID IN (");

                for (int i = 0; i < filterContextCollection.IdsToFilter.Count; i++)
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},", filterContextCollection.IdsToFilter[i]));
                }

                // Remove the last comma
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
            }
		}

		/// <summary>
		/// Calls the base SetValue directly, skipping this class's virtual SetValue.
		/// </summary>
		private void InternalSetValue(int elementID, int attributeTypeID, object newValue)
		{
			base.SetValue(elementID, attributeTypeID, newValue);
		}

		private string InsertBaseRecordQueryText()
		{
			return string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (SupportElementID) VALUES (@SupportElementID);", DataConnection.SupportElementTypeDataBroker.GetName( SupportElementTypeID ));
		}

		#region Data broker helper properties

		/// <summary>
		/// The count query is built from SelectSupportElementCountQueryText on first access and
		/// kept until Dispose.
		/// </summary>
		DaoQueryDef SelectSupportElementCountQuery
		{
			get
			{
				if (selectSupportElementCountQuery == null)
				{
					selectSupportElementCountQuery = NewQuery(SelectSupportElementCountQueryText);
				}
				return selectSupportElementCountQuery;
			}
		}

		/// <summary>
		/// One HMISupportElement cursor is shared by every method. Each method therefore seeks or
		/// calls AddNew before touching fields, rather than relying on where another call left it.
		/// </summary>
		protected DaoRecordset SupportElementTable
		{
			get
			{
				if (supportElementTable == null)
				{
                    supportElementTable = OpenTable("HMISupportElement");
				}
				return supportElementTable;
			}
		}

		/// <summary>
		/// Opens the type table, named through the type broker, once per broker.
		/// </summary>
		protected DaoRecordset SupportElementRecordTable
		{
			get
			{
				if (supportElementRecordTable == null)
				{
					string tableName = DataConnection.SupportElementTypeDataBroker.GetName(SupportElementTypeID);
					supportElementRecordTable = OpenTable(tableName);
				}
				return supportElementRecordTable;
			}
		}

		/// <summary>
		/// The table name is derived from owningDomainDataSetTypeID. InsertBaseRecord resolves that
		/// ID before using this property.
		/// </summary>
		protected DaoRecordset SubSchemaTable
		{
			get 
			{
				if (subSchemaTable == null)
				{
					string tableName= DaoGenericSupportElementManagerDataBroker.GetSubSchemaTableName(DataConnection.DomainDataSetTypeDataBroker.GetName(owningDomainDataSetTypeID));
					subSchemaTable = OpenTable(tableName);
				}
				return subSchemaTable;
			}
		}

		#endregion

		#region Data broker helper methods

		/// <summary>
		/// The placeholders are filled with StringBuilder.Replace, and the data set ID is embedded
		/// as an invariant-culture literal. For example, (5, "T", "E") yields a query that returns
		/// the SupportElementID of each live element in T, within data set 5, that has no row in E,
		/// using LEFT JOIN [E] and IsNull([E].SupportElementID)=True.
		/// </summary>
		public static string LazyInitializedRowsQueryText(int domainDataSetID, string supportElementTableName, string enumeratedTable)
		{
			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT [{0}].SupportElementID FROM (HMISupportElement ");
			sql.Append("INNER JOIN [{0}] ON HMISupportElement.SupportElementID = [{0}].SupportElementID) ");
			sql.Append("LEFT JOIN [{1}] ON [{0}].SupportElementID = [{1}].SupportElementID WHERE ");
			sql.Append("((IsNull([{1}].SupportElementID)=True) AND ((HMISupportElement.IsDeleted)=False) AND ((HMISupportElement.DomainDataSetID)={2}));");

			sql.Replace("{0}", supportElementTableName);
			sql.Replace("{1}", enumeratedTable);
			sql.Replace("{2}", domainDataSetID.ToString(CultureInfo.InvariantCulture));

			return sql.ToString();
		}

		#endregion

		#region Instance queries

		/// <summary>
		/// Labels come from HMIModelingElement, joined to HMISupportElement on the element id and
		/// filtered by type, data set, deletion and prototype flag.
		/// </summary>
		protected override string SelectAllLabelsQueryText
		{
			get { return @"PARAMETERS [@SupportElementTypeID] Long, [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; " +
					@"SELECT SupportElementID AS ElementID, Label AS AttributeValue FROM HMIModelingElement INNER JOIN HMISupportElement ON HMIModelingElement.ElementID = HMISupportElement.SupportElementID " +
					@"WHERE HMISupportElement.SupportElementTypeID=[@SupportElementTypeID] AND HMISupportElement.DomainDataSetID=[@DomainDataSetID] AND HMISupportElement.IsDeleted = [@IsDeleted] AND HMISupportElement.IsPrototype = [@IsPrototype];"; }
		}

		/// <summary>
		/// The inner join means only elements that have a row in HMIModelingElementNotes appear in
		/// the results.
		/// </summary>
		protected override string SelectAllNotesQueryText
		{
			get
			{
				return @"PARAMETERS [@SupportElementTypeID] Long, [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; " +
					   @"SELECT HMIModelingElementNotes.ElementID, Notes AS AttributeValue FROM HMIModelingElementNotes INNER JOIN HMISupportElement ON HMIModelingElementNotes.ElementID = HMISupportElement.SupportElementID " +
					   @"WHERE HMISupportElement.SupportElementTypeID=[@SupportElementTypeID] AND DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND HMISupportElement.IsPrototype = [@IsPrototype];";
			}
		}

		/// <summary>
		/// The element id fills both output columns, giving the same ElementID/AttributeValue shape
		/// as the other value queries.
		/// </summary>
		protected override string SelectAllElementIDsQueryText
		{
			get{ return @"PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@SupportElementTypeID] Long, [@IsPrototype] Bit; " +
					@"SELECT SupportElementID AS ElementID, SupportElementID AS AttributeValue FROM HMISupportElement WHERE HMISupportElement.SupportElementTypeID=[@SupportElementTypeID] AND DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND HMISupportElement.IsPrototype = [@IsPrototype];"; }
		}

		/// <summary>
		/// Counts with the same filters as the ID query. AssignSelectElementCountQueryParameters
		/// adds the type and prototype bindings.
		/// </summary>
		protected override string SelectElementCountQueryText
		{
			get { return @"PARAMETERS [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit, [@SupportElementTypeID] Long, [@IsPrototype] Bit; " +
					@"SELECT COUNT(*) FROM HMISupportElement WHERE HMISupportElement.SupportElementTypeID=[@SupportElementTypeID] AND DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND HMISupportElement.IsPrototype = [@IsPrototype];"; }
		}

		protected override string UpdateAllLabelsQueryText
		{
			get { return @"PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@FieldValue] Text, [@SupportElementTypeID] Long, [@IsPrototype] Bit; " +
					@"UPDATE HMIModelingElement INNER JOIN HMISupportElement ON HMIModelingElement.ElementID = HMISupportElement.SupportElementID SET Label = [@FieldValue] WHERE HMISupportElement.DomainDataSetID=[@DomainDataSetID] AND HMISupportElement.IsDeleted = False AND IsPrototype = [@IsPrototype] AND SupportElementTypeID = [@SupportElementTypeID];"; }
		}

		/// <summary>
		/// The inner join to HMIModelingElementNotes means only elements that already have a notes
		/// row are updated. This query also filters on ElementType.
		/// </summary>
		protected override string UpdateAllNotesQueryText
		{
			get { return @"PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@FieldValue] Text, [@SupportElementTypeID] Long, [@IsPrototype] Bit; " +
					@"UPDATE (HMIModelingElement INNER JOIN HMIModelingElementNotes ON HMIModelingElement.ElementID = HMIModelingElementNotes.ElementID) INNER JOIN HMISupportElement ON HMIModelingElement.ElementID = HMISupportElement.SupportElementID SET Notes = [@FieldValue] WHERE HMISupportElement.DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND HMISupportElement.IsDeleted = False AND HMISupportElement.SupportElementTypeID = [@SupportElementTypeID] AND HMISupportElement.IsPrototype = [@IsPrototype];"; }
		}

		#endregion

		#endregion

		#region Fields

		#region Instances of data brokers
		/// <summary>
		/// The shared HMISupportElement cursor, opened by SupportElementTable and closed in
		/// Dispose.
		/// </summary>
		private DaoRecordset supportElementTable = null;

		private DaoQueryDef selectSupportElementCountQuery;

		private DaoRecordset supportElementRecordTable;
        private DaoRecordset subSchemaTable;
        /// <summary>
        /// Stays null until the first insert, when InsertClonedSupportElementRecord fills it with
        /// the numbered clone tables.
        /// </summary>
        private List<DaoRecordset> clonedSupportElementTables;

		/// <summary>
		/// Holds the data set type that declares this support element type; 0 until
		/// InitializeOwningDomainDataSetTypeID finds one.
		/// </summary>
		private int owningDomainDataSetTypeID = 0;

		#endregion

		/// <summary>
		/// The text for the count query used by Count, which binds the type, data set, deletion and
		/// prototype parameters.
		/// </summary>
		private const string SelectSupportElementCountQueryText = "PARAMETERS [@DomainDataSetID] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; SELECT COUNT(*) FROM HMISupportElement WHERE HMISupportElement.SupportElementTypeID=[@SupportElementTypeID] AND DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND HMISupportElement.IsPrototype = [@IsPrototype]";

		/// <summary>
		/// Set once in the constructor and read through SupportElementTypeID.
		/// </summary>
		private readonly int supportElementTypeID;

		#endregion
	}
}
