/*
 * Gives modeling element manager brokers their DAO data access. It creates, copies, soft-deletes
 * and restores rows in the modeling element table and keeps the per-type element counts in step
 * with each change. It also builds SQL text for filtered and sorted ID lookups, bulk value updates
 * and statistics. The query text is built in layers: SelectFilteredElementIDsQueryText groups sort
 * and filter contexts by parent enumerated member, and each group is rendered by
 * SelectFilteredElementIDsQueryTextBasic through the select, from and where helpers. Derived
 * brokers shape the SQL by overriding virtual members such as ElementTypeID, ElementTypeName and
 * MainModelingElementTypeTableName. The parameters declared in each PARAMETERS clause must match
 * those set by the paired Assign...Parameters method before a query is opened.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	/// <summary>
	/// Summary description for DaoModelingElementManagerDataBrokerBase.
	/// </summary>
	public abstract class DaoModelingElementManagerDataBrokerBase : DaoModelingElementDataBrokerBase, IModelingElementManagerDataBroker
	{
		/// <summary>
		/// Upper limit on enumerated mappings for a sort. An enumerated sort with more mappings
		/// than this falls back to ordering by the raw column instead of a Switch expression in
		/// AddSortQueryTextBasic.
		/// </summary>
		public static readonly int DAO_MAX_MAPPING_COUNT = 14;

		public virtual int Add(string label, int domainDataSetID, int typeID)
		{
			// The type count is raised before the row is written, so the count already includes
			// the new element by the time the row exists.
			IncrementElementTypeCount(domainDataSetID, (int)ModelingElementTypeImpl, typeID);

			ModelingElementTable.AddNew();
			ModelingElementTable.SetFieldValue("Label", label);
			ModelingElementTable.SetFieldValue("ElementType", (int)ModelingElementTypeImpl);
			ModelingElementTable.SetFieldValue("DomainDataSetID", domainDataSetID);
			// A new element starts with zero GIS IDs, so its collection count field agrees with an
			// empty collection.
			ModelingElementTable.SetFieldValue("HMIModelingElementGISIDsCount", 0);

			// ElementID is read while the new record is still pending, before Update commits it,
			// and this value is what the method returns.
			int newID = (int)ModelingElementTable.GetFieldValue("ElementID");

			ModelingElementTable.Update();

			return newID;
		}

		public virtual int Copy(int id, int typeID)
		{
			// The source row is located first because its label, type and data set become the
			// values of the copy.
			ModelingElementTable.Seek(id);

			object oldLabel = ModelingElementTable.GetFieldValue("Label");
			object oldElementType = ModelingElementTable.GetFieldValue("ElementType" );
			object oldDomainDataSetID = ModelingElementTable.GetFieldValue("DomainDatasetID" );

			// The count is bumped using the source's data set and element type, not
			// ModelingElementTypeImpl, so the copy is counted under the same type as the original.
			IncrementElementTypeCount((int)oldDomainDataSetID, (int)oldElementType, typeID);

			ModelingElementTable.AddNew();
			ModelingElementTable.SetFieldValue("Label", oldLabel);
			ModelingElementTable.SetFieldValue("ElementType", oldElementType);
			ModelingElementTable.SetFieldValue("DomainDatasetID", oldDomainDataSetID);
			// Only the base row and its notes are duplicated here; attribute values are copied by
			// CopyModelingElementFields when a caller needs them.
			ModelingElementTable.SetFieldValue("HMIModelingElementGISIDsCount", 0);

			int newID = (int)ModelingElementTable.GetFieldValue("ElementID");

			ModelingElementTable.Update();

			// Notes live in a separate table keyed by ElementID, so a notes row is copied only
			// when the source has one.
			ModelingElementNotesTable.Seek(id);

			if (!ModelingElementNotesTable.NoMatch)
			{
				object notes = ModelingElementNotesTable.GetFieldValue("Notes");
				ModelingElementNotesTable.AddNew();
				// The copied notes row is tied to the new ID captured above, not to the source ID.
				ModelingElementNotesTable.SetFieldValue("ElementID", newID);
				ModelingElementNotesTable.SetFieldValue("Notes", notes);
				ModelingElementNotesTable.Update();
			}

			return newID;
		}

		/// <summary>
		/// Deletion is a soft delete: the row stays and only IsDeleted is set. Returns false when
		/// the ID is missing or the row is already deleted, and the count is lowered only on a real
		/// change from live to deleted.
		/// </summary>
		public virtual bool Delete(int id, int typeID)
		{
			ModelingElementTable.Seek(id);

			if (ModelingElementTable.NoMatch)
				return false;

			if (!(bool)ModelingElementTable.GetFieldValue("IsDeleted"))
			{
				// Edit puts the current record into edit mode so the IsDeleted change below can be
				// committed by Update.
				ModelingElementTable.Edit();

				int domainDataSetID = (int)ModelingElementTable.GetFieldValue("DomainDataSetID");
                
				DecrementElementTypeCount(domainDataSetID,
					(int)ModelingElementTypeImpl,
					typeID);

				ModelingElementTable.SetFieldValue("IsDeleted", true);
				ModelingElementTable.Update();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Mirrors Delete. Returns true only when an existing deleted row is cleared, and the type
		/// count is raised only in that case, so repeated restores do not inflate it.
		/// </summary>
		public virtual bool Restore(int id, int typeID)
		{
			ModelingElementTable.Seek(id);

			if (ModelingElementTable.NoMatch)
				return false;

			if ((bool)ModelingElementTable.GetFieldValue("IsDeleted"))
			{
				ModelingElementTable.Edit();

				int domainDataSetID = (int)ModelingElementTable.GetFieldValue("DomainDataSetID");
                
				IncrementElementTypeCount(domainDataSetID,
					(int)ModelingElementTypeImpl,
					typeID);

				ModelingElementTable.SetFieldValue("IsDeleted", false);
				ModelingElementTable.Update();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Bulk restore runs direct UPDATE statements instead of seeking each row. An empty
		/// collection returns true at once and touches neither rows nor counts.
		/// </summary>
		public virtual bool Restore(HmIDCollection ids, int typeID)
		{
			if( ids.Count == 0 )
				return true;

			string query = "UPDATE HMIModelingElement SET IsDeleted = False WHERE ElementID IN (";
			// The builder keeps the fixed UPDATE prefix, and each batch truncates back to the
			// prefix length, so one buffer is reused for every statement.
			StringBuilder arguments = new StringBuilder( ids.Count * 3);
			arguments.Append(query);
            
			for (int i = 0; i < ids.Count; i += DaoAlternativeRecordDataBrokerBase.MAX_IDS_IN_QUERY)
			{
				// Before each batch, everything after the prefix is cut away. On the first pass
				// nothing is removed because the buffer holds only the prefix.
				arguments.Remove( query.Length, arguments.Length - query.Length );

				int endIndex = Math.Min(ids.Count, i + DaoAlternativeRecordDataBrokerBase.MAX_IDS_IN_QUERY + 1);

				for(int j = i; j < endIndex; j++)
				{
					arguments.Append(ids[j].ToString());
					arguments.Append(",");
				}

				// Drops the trailing comma left by the loop. For IDs 4 and 7 the text ends "IN
				// (4,7);".
				arguments.Remove(arguments.Length - 1, 1);
				arguments.Append(");");

				Database.Execute(arguments.ToString());
			}

			// The data set used for the count update is looked up from the first ID only, so every
			// ID in the batch is expected to belong to that same data set.
			int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(ids[0]);
			// The count is raised by ids.Count, the number of IDs passed in, whatever each row's
			// previous IsDeleted state was.
			IncrementElementTypeCount(domainDataSetID, (int)ModelingElementTypeImpl, typeID, ids.Count);
			return true;
		}

		public override int Count(int domainDataSetID)
		{
			// Parameters are reassigned on every call because the count query is created once and
			// reused.
			AssignSelectElementCountQueryParameters(domainDataSetID, SelectElementCountQuery);

			using (DaoRecordset recordset = SelectElementCountQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				// The count query returns a single row with one COUNT(*) column, so field 0 holds
				// the answer.
				return (int)recordset.GetFieldValue(0);
			}
		}

		public override bool Exists(int id)
		{
			// Thanks to short-circuit evaluation, the element type and IsDeleted fields are read
			// only when base.Exists succeeds. An ID of another modeling element type, or a
			// soft-deleted one, reports false.
			return base.Exists(id) &&
				(ModelingElementType)ModelingElementTable.GetFieldValue("ElementType") == ModelingElementTypeImpl &&
				!(bool)ModelingElementTable.GetFieldValue("IsDeleted");
		}

		public override HmIDCollection ElementIDs(int domainDataSetID)
		{
			DaoQueryDef getAllElementIDs = SelectValuesQueryForFieldType("ElementID");
			AssignSelectElementIDsQueryParameters(domainDataSetID, getAllElementIDs);

			// The cached count only presizes the result. A negative cached value gives an initial
			// capacity of 0.
			int cacheCount = CachedCount(domainDataSetID, ElementTypeID);
			HmIDCollection ids = new HmIDCollection((cacheCount > -1 ? cacheCount : 0));

			using (DaoRecordset recordset = getAllElementIDs.OpenRecordset(RecordsetType.OpenForwardOnly))
			{
				recordset.BulkLoadData(ids);
			}

			return ids;
		}

		/// <summary>
		/// Returns element IDs in the order produced by the sorted and filtered query. When the
		/// filter carries an explicit ID list, rows are kept only if their ID is in that list.
		/// </summary>
		public HmIDCollection ElementIDs(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			int cacheCount = CachedCount(domainDataSetID, ElementTypeID);
			HmIDCollection ids = new HmIDCollection((cacheCount > -1 ? cacheCount : 0));

			using (DaoRecordset recordset = ElementIDsBasic(domainDataSetID, sortContextCollection, filterContextCollection, RecordsetType.OpenForwardOnly))
			{
			    if (filterContextCollection != null && filterContextCollection.IdsToFilter != null)
			    {
			        // The allowed IDs go into a hashtable so that each row is checked with a
			        // lookup rather than a scan of the list.
			        IDictionary hashtable = new HmIDToObjectHashtable(filterContextCollection.IdsToFilter.Count);
                    for (int i = 0; i < filterContextCollection.IdsToFilter.Count; i++)
                    {
                        hashtable[filterContextCollection.IdsToFilter[i]] = true;
                    }

                    while (!recordset.EOF)
                    {
                        int id = recordset.GetInt32FieldValue(0);
                        // A missing key gives null, so only IDs placed in the table with the value
                        // true pass. The recordset's sort order is preserved.
                        if (hashtable[id] != null)
                        {
                            ids.Add(id);
                        }

                        recordset.MoveNext();
                    }
			    }
			    else
			    {
			        // Without an ID list, every row of the recordset is bulk loaded.
			        recordset.BulkLoadData( ids );
			    }
			}

			return ids;
		}

		/// <summary>
		/// Checks that the filter produces executable SQL without fetching data. Appending "False"
		/// makes the WHERE clause match no rows, so success simply means no exception is thrown. It
		/// changes the caller's AdditionalFilterSQL: "Length &gt; 0" becomes "Length &gt; 0 AND
		/// False", and null or blank text becomes "False".
		/// </summary>
		public void Validate(int domainDataSetID, FilterContextCollection filterContextCollection)
		{
			if (filterContextCollection.AdditionalFilterSQL != null
                && filterContextCollection.AdditionalFilterSQL.Trim().Length > 0)
			{
			    filterContextCollection.AdditionalFilterSQL += " AND ";

			}
			else
			{
				filterContextCollection.AdditionalFilterSQL = String.Empty;
			}

			filterContextCollection.AdditionalFilterSQL += "False";

			SortContextCollection sortContextCollection = new SortContextCollection();
			// The throwaway sort collection copies the filter's smart label setting so that the
			// select and sort parts agree on the label column.
			sortContextCollection.UseSmartLabels = filterContextCollection.UseSmartLabels;

			// The query is built with its PARAMETERS clause because it runs standalone here.
			using (DaoQueryDef selectFilteredElementIDs = NewQuery(SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection, true)))
			{
				AssignSelectFilteredElementIDsQueryParameters(domainDataSetID, selectFilteredElementIDs);

				using (selectFilteredElementIDs.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					// Success is determined by not generating an exception
				}
			}
		}
        
		/// <summary>
		/// Returns one double per requested statistic, in the same order as statTypes.
		/// </summary>
		public double[] GetStatisticValues(int fieldTypeId,
			string fieldTypeName,
			[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "This is a DAO method, which is why it is in the dao namespace.")]
            StatisticType[] statTypes,
			FilterContextCollection filterContexts)
		{
			using (DaoQueryDef sqlQuery = NewQuery(SelectStatisticValuesQueryText(statTypes,
				fieldTypeId,
				fieldTypeName,
				filterContexts)))
			{
				using (DaoRecordset recordset = sqlQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					// The array length follows statTypes, and each index i reads recordset column
					// i, which matches the select clause built in that order.
					double[] ret = new double[statTypes.Length];

					for (short i = 0; i < ret.Length; i++)
					{
						// An empty result treats every statistic as null.
						object value = (recordset.EOF) ? null : recordset.GetFieldValue(i);

						// Integer results are widened to double. Null, DBNull or any other type
						// becomes NaN, so an aggregate over no rows yields NaN instead of
						// throwing.
						if (value is int)
						{
							value = Convert.ToDouble((int)value);
						}
						else if (!(value is double))
						{
							value = Double.NaN;
						}

						ret[i] = (double)value;
                    }

					return ret;
				}
			}
		}

		public DataTable GetEmptyCollectionTable(int fieldTypeID)
		{
			return GetCollectionTemplate(ElementTypeID, fieldTypeID);
		}

		public DataTable GetCollectionValue(int elementID, int attributeTypeID)
		{
			return GetCollectionValueImpl(elementID, ElementTypeID, attributeTypeID);
		}

		public void SetCollectionValue(int elementID, int attributeTypeID, DataTable value)
		{
			// A collection attribute has a companion count attribute named after it with "Count"
			// added, for example "PipesCount" for "Pipes".
			int countMemberID = FieldTypeId(FieldTypeName(attributeTypeID) + "Count");
			// The old count is read before the new count is stored, because the collection writer
			// below receives both the old count and the new table.
			object oldValueObj = GetValue(elementID, countMemberID);
			SetValue(elementID, countMemberID, value.Rows.Count);

			SetCollectionValueImpl(elementID, ElementTypeID, attributeTypeID,
				(oldValueObj is int ? (int)oldValueObj : 0),
				value );
		}

		public override void SetValues(int domainDataSetID, int fieldTypeID, SetValuesOperation operation, object value,
			FilterContextCollection filterContexts)
		{
			// Null inputs are replaced with empty collections because the WHERE builder used by
			// UpdateValuesQueryText reads IdsToFilter without checking it for null.
			if (filterContexts == null)
			{
				filterContexts = new FilterContextCollection();
			}

			if (filterContexts.IdsToFilter == null)
			{
				filterContexts.IdsToFilter = new HmIDCollection();
			}

			using (DaoQueryDef getSetValuesQuery = Database.CreateQueryDef(UpdateValuesQueryText(fieldTypeID, operation, filterContexts)))
			{
				getSetValuesQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
				getSetValuesQuery.SetParameterValue("[@FieldValue]", value);
				// These parameter names must match the PARAMETERS clause written by
				// AddSetValuesParametersClause.
				getSetValuesQuery.SetParameterValue("[@ElementType]", (ModelingElementTypeImpl));

				// Domain elements declare two extra parameters. Prototype rows are left out by
				// setting IsPrototype to false, and rows are limited to this broker's domain
				// element type.
				if (ModelingElementTypeImpl == Syrofen.Domain.ModelingElementType.DomainElement)
				{
					getSetValuesQuery.SetParameterValue("[@IsPrototype]", false);
					getSetValuesQuery.SetParameterValue("[@DomainElementTypeID]", ElementTypeID);
				}

				getSetValuesQuery.Execute();
			}
		}

		/// <summary>
		/// Adds a PARAMETERS declaration when the query is run on its own. Callers that embed the
		/// text as a subquery pass false, since a nested query cannot carry its own declaration.
		/// </summary>
		public virtual string SelectFilteredElementIDsQueryText(SortContextCollection sortContextCollection,
			FilterContextCollection filterContextCollection,
			bool addParametersClause)
		{
			StringBuilder sb = new StringBuilder();

			if (addParametersClause)
			{
				sb.Append("PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long;");
			}

			sb.Append(SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection));

			return sb.ToString();
		}

		public DaoModelingElementManagerDataBrokerBase (IDaoDataConnection dataConnection)
			: base(dataConnection)
		{}

		protected override string UpdateValuesQueryText(int fieldTypeID, SetValuesOperation operation, FilterContextCollection filterContextCollection)
		{
			// With no filtering, the base implementation is tried first, and its text is used
			// whenever it is not null.
			if (filterContextCollection == null || filterContextCollection.IsEmpty)
			{
				string baseQueryText = base.UpdateValuesQueryText(fieldTypeID, operation, filterContextCollection);

				if (baseQueryText != null)
				{
					return baseQueryText;
				}
			}

		    IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
            // A field type that does not belong to this modeling element type and element type
            // yields null instead of query text.
            if (!fieldTypeDataBroker.Exists(fieldTypeID, ModelingElementTypeImpl, ElementTypeID))
            {
                return null;
            }
            
			string fieldName = fieldTypeDataBroker.GetName(fieldTypeID);
		    FieldDataType fieldType = fieldTypeDataBroker.GetFieldDataType(fieldTypeID);
            StringBuilder sb = new StringBuilder();

            // The resulting statement reads: PARAMETERS ...; UPDATE <tables> SET <field op value>
            // WHERE <conditions>. The parameter type for [@FieldValue] comes from the field's data
            // type.
            AddSetValuesParametersClause(sb, fieldType);

			sb.Append("UPDATE ");
            AddUpdateClause(fieldTypeID, filterContextCollection, sb);

            // For domain elements the SET target is the table named after the domain element type.
            // Any other type updates HMIModelingElement directly.
            string tableToUpdateName = ModelingElementTypeImpl == Syrofen.Domain.ModelingElementType.DomainElement
                                        ? DataConnection.DomainElementTypeDataBroker.GetName(ElementTypeID)
                                        : @"HMIModelingElement";

            sb.Append("SET "); 
            sb.Append(DaoDataLibrary.SetClause(tableToUpdateName, fieldName, operation, "[@FieldValue]"));

            sb.Append("WHERE ");
		    AddWhereClause(sb, filterContextCollection);

			return sb.ToString();
		}

		/// <summary>
		/// Sets the three parameters declared in SelectElementCountQueryText. Only rows that are
		/// not deleted are counted.
		/// </summary>
		protected virtual void AssignSelectElementCountQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			command.SetParameterValue("[@ElementType]", (int)ModelingElementTypeImpl);
			command.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			command.SetParameterValue("[@IsDeleted]", false);
		}

		/// <summary>
		/// Its parameters match SelectAllElementIDsQueryText, so only live rows of this modeling
		/// element type in the data set are returned.
		/// </summary>
		protected virtual void AssignSelectElementIDsQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			command.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			command.SetParameterValue("[@ElementType]", (int)ModelingElementTypeImpl);
			command.SetParameterValue("[@IsDeleted]", false);
		}

		/// <summary>
		/// The count query is created lazily, so it exists only if Count was called. It is closed
		/// and cleared once, after the base class has been disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (selectElementCountQuery != null)
			{
				selectElementCountQuery.Close();
				selectElementCountQuery = null;
			}
		}

		/// <summary>
		/// Adds the deleted-row and element-type restrictions on top of whatever parameters the
		/// base class sets.
		/// </summary>
		protected override void AssignGetValuesQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
            base.AssignGetValuesQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@IsDeleted]", false);
			command.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
		}

		protected override void AssignSetValuesQueryParameters(int domainDataSetID, DaoQueryDef command, object value)
		{
			base.AssignSetValuesQueryParameters(domainDataSetID, command, value);
			command.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
		}

		/// <summary>
		/// Copies every attribute of this element type from one element to another. Collection
		/// attributes go through the collection get and set path so their companion count fields
		/// are updated too.
		/// </summary>
		protected void CopyModelingElementFields(int id, int newId)
		{
            IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
		    HmIDCollection fieldTypeIDs = fieldTypeDataBroker.FieldTypeIDs(ModelingElementTypeImpl, ElementTypeID);
            int[] fieldTypeArray = new int[fieldTypeIDs.Count];
			fieldTypeIDs.CopyTo(fieldTypeArray);
		    // Field type IDs are copied in ascending order, so the copy runs in a stable sequence
		    // whatever order the broker returns them in.
		    Array.Sort(fieldTypeArray);

            for (int i = 0; i < fieldTypeArray.Length; i++)
			{
			    if (fieldTypeDataBroker.GetFieldDataType(fieldTypeArray[i]) == FieldDataType.Collection)
			    {
			        SetCollectionValue(newId, fieldTypeArray[i], GetCollectionValue(id, fieldTypeArray[i]));
			    }
			    else
			    {
			        SetValue(newId, fieldTypeArray[i], GetValue(id, fieldTypeArray[i]));
			    }
			}
		}

		protected virtual string SelectStatisticValuesQueryText(StatisticType[] statTypes,
			[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "2", Justification = "This is a DAO method, which is why it is in the dao namespace.")]
			int attributeTypeID,
			string attributeName,
			FilterContextCollection filterContexts)
		{
			// The table is looked up from the field type, and only its name is used as the FROM
			// target.
			DaoRecordset table = TableForFieldType(attributeTypeID, attributeName);

			// For two statistics the result looks like "SELECT <stat1>, <stat2> FROM <table> WHERE
			// True;" with the default where clause.
			return string.Format(CultureInfo.InvariantCulture,
				"SELECT {0} FROM {1} WHERE {2};",
				SelectStatisticValuesQueryTextSelectClauseBasic(statTypes, attributeName), 
				table.Name,
				SelectStatisticValuesQueryTextWhereClauseBasic(filterContexts));
		}

		protected string SelectStatisticValuesQueryTextSelectClauseBasic(StatisticType[] statTypes,
			string attributeName)
		{
			StringBuilder selectSB = new StringBuilder();

			for(int i = 0; i < statTypes.Length; i++)
			{
				selectSB.Append( DaoDataLibrary.StatisticClause(statTypes[i], attributeName) );
				selectSB.Append(", ");
			}

			// Removes the last ", ". With stat types A and B the text "A, B, " becomes "A, B". An
			// empty array leaves an empty string and nothing is removed.
			if (statTypes.Length != 0)
			{
				selectSB.Remove(selectSB.Length - 2, 2);
			}

			return selectSB.ToString();
		}

		/// <summary>
		/// The default condition is "True", so statistics cover the whole table unless a derived
		/// broker overrides this.
		/// </summary>
		protected virtual string SelectStatisticValuesQueryTextWhereClauseBasic(FilterContextCollection filterContexts)
		{
			return "True";
		}

		protected override DataTable NewDataTable( int elementTypeId, int parentFieldTypeId )
		{
            IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
            string fieldType = fieldTypeDataBroker.GetName(parentFieldTypeId);
			// The GIS IDs collection is keyed by ElementID. Every other collection uses this
			// broker's foreign key column, which depends on the modeling element type.
			string tableId = ( fieldType == "HMIModelingElementGISIDs" ) ? "ElementID" : CollectionAttributeForeignKeyFieldName;

            MetaDataCache.FieldTypeRow fieldTypeRow = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID(parentFieldTypeId);

			return DataLibrary.NewCollectionFieldDataTable(fieldTypeRow,
				elementTypeId,
				tableId,
				new FieldTypeNameHandler( fieldTypeDataBroker.GetName ),
				new FieldTypeDataTableNameHandler( CollectionDataTableNameProvider ),
				new EnumeratedMemberDataTableNameHandler( EnumeratedMemberDataTableNameProvider )
			);
		}

		protected override string GetCollectionTableName(int elementTypeID, int attributeTypeID)
		{
            IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
			string fieldName = fieldTypeDataBroker.GetName(attributeTypeID);
			// Collection table names are derived from the modeling element type and the field's
			// name, not from elementTypeID.
			return DaoModelingElementFieldTypeDataBroker.GetCollectionAttributeTableName(ModelingElementTypeImpl, fieldName);
		}

		protected override string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID )
		{
			// The enumerated member table name is the member's own name.
			return DataConnection.SupportElementEnumeratedTypeMemberDataBroker.GetName(enumeratedTypeMemberID);
		}

		private void AddSetValuesParametersClause(StringBuilder sb, FieldDataType type)
		{
			if(ModelingElementTypeImpl == Syrofen.Domain.ModelingElementType.DomainElement)
			{
				// The domain element form declares two more parameters, IsPrototype and
				// DomainElementTypeID, which SetValues assigns and AddWhereClause refers to.
				sb.Append(string.Format(CultureInfo.InvariantCulture, "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsPrototype] Bit, [@DomainElementTypeID] Long, [@FieldValue] {0};",
					DaoDataLibrary.ParameterTypeFromFieldDataType(type)));
			}
			else
			{
				sb.Append(string.Format(CultureInfo.InvariantCulture, "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@FieldValue] {0};",
					DaoDataLibrary.ParameterTypeFromFieldDataType(type)));
			}
		}

		private void AddUpdateClause(int fieldTypeID, FilterContextCollection filterContextCollection, StringBuilder sb)
		{
			// For domain elements the UPDATE target is a nested join of HMIModelingElement,
			// HMIDomainElement and the domain element type's table, so that columns of all three
			// can be filtered and set in one statement.
			if (ModelingElementTypeImpl == Syrofen.Domain.ModelingElementType.DomainElement)
			{
                sb.Append(@"HMIModelingElement INNER JOIN (HMIDomainElement INNER JOIN (");

				int startLen = sb.Length;

				string domainElementTypeTableName = DataConnection.DomainElementTypeDataBroker.GetName(ElementTypeID);
				// fieldTableName is set equal to the type table name, so the first branch below
				// runs and the type table is named directly in the join.
				string fieldTableName = domainElementTypeTableName; // with domain element field types, always base it off the controlling domain element type

				IDictionary tablesCrawled = new Hashtable();

				if (fieldTableName == domainElementTypeTableName)
				{
					sb.Append(domainElementTypeTableName);
					sb.Append(" ");

					tablesCrawled[domainElementTypeTableName] = true;
				}
				else
				{
					AddFromClauseDataTableText(tablesCrawled, fieldTableName, domainElementTypeTableName, sb, startLen, CollectionAttributeForeignKeyFieldName);
					tablesCrawled[fieldTableName] = true;
					sb.Remove(sb.Length - 11, 11);
				}
				
				// Closes both nested joins, linking the type table to HMIDomainElement by
				// DomainElementID, and HMIDomainElement to HMIModelingElement by ElementID.
				sb.Append(string.Format(CultureInfo.InvariantCulture,
					") ON HMIDomainElement.DomainElementID = [{0}].DomainElementID) ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID ",
                    domainElementTypeTableName));
			}
			else
			{
				sb.Append("HMIModelingElement ");
			}
		}

		private void AddWhereClause(StringBuilder sb, FilterContextCollection filterContextCollection)
		{
		    // Soft-deleted rows are never updated. Later conditions are appended with AND.
		    sb.Append(@"HMIModelingElement.IsDeleted = False ");

            if (ModelingElementTypeImpl == Syrofen.Domain.ModelingElementType.DomainElement)
            {
                sb.Append(@"AND IsPrototype=[@IsPrototype] AND DomainElementTypeID = [@DomainElementTypeID] ");
            }

			// A non-empty filter adds an IN subquery built without a PARAMETERS clause, since it
			// is nested inside the UPDATE.
			if (filterContextCollection != null && filterContextCollection.Count > 0)
			{
				sb.Append("AND ElementID IN (");

				SortContextCollection sortContextCollection = new SortContextCollection();
				sortContextCollection.UseSmartLabels = filterContextCollection.UseSmartLabels;
				sb.Append(SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection, false));

				sb.Append(")");
			}

            // Explicit IDs become a literal list. For IDs 5 and 9 the text is "AND ElementID IN
            // (5,9)" once the trailing comma is removed.
            if (filterContextCollection.IdsToFilter != null && filterContextCollection.IdsToFilter.Count > 0)
            {
                sb.Append(@"AND ElementID IN (");

                for(int i = 0; i < filterContextCollection.IdsToFilter.Count; i++)
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},", filterContextCollection.IdsToFilter[i]));
                }

                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
            }
		}

		/// <summary>
		/// Collects the enumerated member fields used by sorts and filters and hands them to
		/// CheckForLazyInitializedRowsImpl, so derived brokers can bring lazily updated rows up to
		/// date before querying.
		/// </summary>
		private void CheckForLazyInitializedRows(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			IDictionary elementMemberSet = new Hashtable();

			if (sortContextCollection != null)
			{
				for (int i = 0; i < sortContextCollection.Count; i++)
				{
					ISortContext sortContext = sortContextCollection[i];
					IDomainField dataField = sortContext.Field as IDomainField;

					if (dataField != null && dataField.FieldType.IsEnumeratedMemberField)
					{
						// The key is the field ID and the value is the sort's alternative ID. A
						// later entry for the same field overwrites an earlier one.
						elementMemberSet[dataField.Id] = sortContextCollection[i].AlternativeID;
					}
				}
			}

			if (filterContextCollection != null)
			{
				for (int i = 0; i < filterContextCollection.Count; i++)
				{
					IFilterContext filterContext = filterContextCollection[i];
					IDomainField dataField = filterContext.Field as IDomainField;

					if (dataField != null && dataField.FieldType.IsEnumeratedMemberField)
					{
						// For filters, the parent field type of the enumerated member is recorded
						// too, with the same alternative ID, so its rows are also checked.
						elementMemberSet[dataField.FieldType.ParentEnumeratedTypeMember.ParentFieldType.Id] =
							elementMemberSet[dataField.Id] = filterContextCollection[i].AlternativeID;
					}
				}
			}

			if (elementMemberSet.Count > 0)
			{
				int[] enumeratedAttributeIds = new int[elementMemberSet.Count];
				int[] enumeratedTypeIds = new int[enumeratedAttributeIds.Length];
        
				int index = 0;
				IDictionaryEnumerator enumerator = elementMemberSet.GetEnumerator();
				while (enumerator.MoveNext())
				{
					enumeratedTypeIds[index] = (int)enumerator.Value;
					enumeratedAttributeIds[index++] = (int)enumerator.Key;
				}

				// Sorts the attribute IDs and applies the same reordering to the paired
				// alternative IDs, so each index still pairs a field with its alternative.
				Array.Sort(enumeratedAttributeIds, enumeratedTypeIds);

				HmIDCollection attributeIds = new HmIDCollection(enumeratedAttributeIds);
				HmIDCollection enumeratedTypeCollectionIds = new HmIDCollection(enumeratedTypeIds);

				CheckForLazyInitializedRowsImpl(domainDataSetID, attributeIds, enumeratedTypeCollectionIds);
			}
		}

		private DaoQueryDef selectElementCountQuery = null;

		/// <summary>
		/// Created on first use and kept for the broker's lifetime. Dispose closes it.
		/// </summary>
		private DaoQueryDef SelectElementCountQuery
		{
			get
			{
				if (selectElementCountQuery == null)
				{
					selectElementCountQuery = NewQuery(SelectElementCountQueryText);
				}

				return selectElementCountQuery;
			}
		}

		/// <summary>
		/// This method is specific to the DomainElements for which modifications made to the domain element type
		/// are lazily updated. When a dependent element is marked dirty and that domain element type is part of a
		/// selection criteria or a filter criteria the lazy initialization needs to take place. In instances
		/// where this method has been overridden the selection and filter criteria are to be passed in so the
		/// domain element may be checked for prototype status.
		/// </summary>
		/// <param name="domainDataSetID"></param>
		/// <param name="fieldIds"></param>
		/// <param name="alternativeIDs"></param>
		protected virtual void CheckForLazyInitializedRowsImpl(int domainDataSetID, HmIDCollection fieldIds, HmIDCollection alternativeIDs)
		{
		}

		/// <summary>
		/// Builds the ID selection query. Without sorts or filters it is one basic select.
		/// Otherwise each group of contexts, keyed by parent enumerated member (0 for top-level
		/// fields), becomes a subquery aliased RHMIModelingElement or
		/// RHMIModelingElement&lt;memberID&gt;, and the groups are joined on ElementID.
		/// </summary>
		protected virtual string SelectFilteredElementIDsQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			StringBuilder sb = new StringBuilder();

			// Null collections are replaced with empty ones, and the smart label setting is copied
			// from whichever collection was supplied so that both agree.
			bool sortContextCollectionNull = false;
			if (sortContextCollection == null)
			{
				sortContextCollectionNull = true;
				sortContextCollection = new SortContextCollection();

				if (filterContextCollection != null)
				{
					sortContextCollection.UseSmartLabels = filterContextCollection.UseSmartLabels;
				}
			}

			if (filterContextCollection == null)
			{
				filterContextCollection = new FilterContextCollection();

				if (!sortContextCollectionNull)
				{
					filterContextCollection.UseSmartLabels = sortContextCollection.UseSmartLabels;
				}
			}

			if (sortContextCollection.Count == 0 && filterContextCollection.Count == 0)
			{
				sb.Append(SelectFilteredElementIDsQueryTextBasic(sortContextCollection, filterContextCollection));
				AddGlobalWhereQueryText(filterContextCollection, sb, true);
			}
			else
			{
				// group the sorts and filters by level

				IDictionary groupedFilterContexts = new Hashtable();
				// Every sort group also gets a filter group, possibly empty. That matters because
				// only the filter groups are enumerated below to emit subqueries.
				IDictionary groupedSortContexts = new Hashtable();

				for (int i = 0; i < sortContextCollection.Count; i++)
				{
					ISortContext sortContext = sortContextCollection[i];
					int memberID = GetFieldParentMemberID(sortContext.Field);

					if (!groupedFilterContexts.Contains(memberID))
					{
						FilterContextCollection fcc = new FilterContextCollection();
						fcc.UseSmartLabels = filterContextCollection.UseSmartLabels;
						groupedFilterContexts.Add(memberID, fcc);
					}

					if (!groupedSortContexts.Contains(memberID))
					{
						SortContextCollection scc = new SortContextCollection();
						scc.UseSmartLabels = sortContextCollection.UseSmartLabels;
						groupedSortContexts.Add(memberID, scc);
					}

					((SortContextCollection)groupedSortContexts[memberID]).Add(sortContext);
				}

				for (int i = 0; i < filterContextCollection.Count; i++)
				{
					IFilterContext filterContext = filterContextCollection[i];
					int memberID = GetFieldParentMemberID(filterContext.Field);

					if (!groupedFilterContexts.Contains(memberID))
					{
						FilterContextCollection fcc = new FilterContextCollection();
						fcc.UseSmartLabels = filterContextCollection.UseSmartLabels;
						groupedFilterContexts.Add(memberID, fcc);
					}

					((FilterContextCollection)groupedFilterContexts[memberID]).Add(filterContext);
				}


				// "{0}" is a placeholder for the first subquery's alias, filled in by the Replace
				// at the end once that alias is known.
				sb.Append("SELECT {0}.ElementID FROM ");

				string firstTableName = null;
				IDictionaryEnumerator enumerator = groupedFilterContexts.GetEnumerator();
                StringBuilder joinSQLsb = new StringBuilder();
				while (enumerator.MoveNext())
				{
					string tableName = "RHMIModelingElement";
					int enumeratedTypeId = (int)enumerator.Key;

					if (enumeratedTypeId != 0)
					{
						// Member ID 12, for example, gives the alias RHMIModelingElement12.
						// Top-level fields keep the plain alias.
						tableName += enumeratedTypeId.ToString(CultureInfo.InvariantCulture);
					}

					if (firstTableName == null)
					{
						firstTableName = tableName;
					}
					else
					{
                        // Every group after the first is tied to the first by ElementID. Each
                        // condition ends with "AND " so the last one can be trimmed.
                        joinSQLsb.Append(string.Format(CultureInfo.InvariantCulture,
							"{0}.ElementID = {1}.ElementID AND ",
							firstTableName, tableName));
					}

					SortContextCollection scc = (SortContextCollection)groupedSortContexts[enumerator.Key];

					// Groups that only filter have no sort collection, so an empty one with the
					// same smart label setting is used.
					if (scc == null)
					{
						scc = new SortContextCollection();
						scc.UseSmartLabels = sortContextCollection.UseSmartLabels;
					}

					sb.Append(string.Format(CultureInfo.InvariantCulture,
						"({0}) AS {1}, ",
                        SelectFilteredElementIDsQueryTextBasic(scc, (FilterContextCollection)enumerator.Value), tableName ));
				}

				if (groupedFilterContexts.Count > 0)
				{
					// Removes the ", " after the last aliased subquery in the FROM list.
					sb.Remove(sb.Length - 2, 2);
				}

				sb.Append( " " );
                
                if (joinSQLsb.Length > 0)
                {
                    // Drops the final "AND ", for example "A.ElementID = B.ElementID AND " becomes
                    // "A.ElementID = B.ElementID ".
                    joinSQLsb.Remove(joinSQLsb.Length - 4, 4);

                    sb.Append(string.Format(CultureInfo.InvariantCulture, 
                        "WHERE {0} ", joinSQLsb.ToString()));
                }

				// The additional filter SQL starts with AND when a WHERE clause was already
				// written, and with WHERE otherwise.
				AddGlobalWhereQueryText(filterContextCollection, sb, joinSQLsb.Length > 0);
				AddSortQueryText(sortContextCollection, sb);

				// Every "{0}" in the text, including the one in the SELECT, is replaced with the
				// first alias.
				sb.Replace( "{0}", firstTableName );
			}

			return sb.ToString();
		}

		/// <summary>
		/// A single select built from the select, from and where helpers, which must be called in
		/// this order to give valid SQL.
		/// </summary>
		protected virtual string SelectFilteredElementIDsQueryTextBasic(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			StringBuilder sb = new StringBuilder();

			AddSelectClauseQueryText(filterContextCollection, sortContextCollection, sb);
			AddFromClauseQueryText(ElementTypeName, sortContextCollection, filterContextCollection, sb);
			AddWhereClauseQueryText(filterContextCollection, sb);

			return sb.ToString();
		}

		private void AddSelectClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb)
		{
			// The key column is always aliased as ElementID, so callers can read IDs the same way
			// whatever the underlying column is called.
			sb.Append(string.Format(CultureInfo.InvariantCulture, "SELECT {0}.{1} AS ElementID, ", MainModelingElementTypeTableName, CollectionAttributeForeignKeyFieldName));
			AddSelectClauseQueryTextBasic(filterContextCollection, sortContextCollection, sb);
		}

		/// <summary>
		/// Builds nested INNER JOINs. HMIModelingElement and the notes table are joined only when
		/// Label or Notes is sorted or filtered on. Each other data table is joined once, tracked
		/// by the tablesCrawled set.
		/// </summary>
		private void AddFromClauseQueryText(string elementTypeName, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, StringBuilder sb)
		{
			sb.Append("FROM (");

			bool notesReferenced = false;
			bool labelReferenced = false;

			for (int i = 0; i < sortContextCollection.Count; i++)
			{
				IField field = sortContextCollection[i].Field;
				switch (field.Name)
				{
					case "Label":
						labelReferenced = true;
						break;

					case "Notes":
						notesReferenced = true;
						break;
				}
			}

			// The filters are scanned only if the sorts have not already referenced both Label and
			// Notes.
			if (!notesReferenced || !labelReferenced)
			{
				for (int i = 0; i < filterContextCollection.Count; i++)
				{
					IField field = filterContextCollection[i].Field;
					switch (field.Name)
					{
						case "Label":
							labelReferenced = true;
							break;

						case "Notes":
							notesReferenced = true;
							break;
					}
				}
			}

			if (!labelReferenced && !notesReferenced)
			{
				sb.Append(MainModelingElementTypeTableName);
			}
			else
			{
                // The extra opening bracket when notes are referenced balances the closing bracket
                // added by the LEFT JOIN clause below.
                sb.Append(string.Format(CultureInfo.InvariantCulture, 
                    @"{1}HMIModelingElement INNER JOIN ({0}", MainModelingElementTypeTableName, notesReferenced ? "(" : string.Empty));
			}

			sb.Append(" ");
			sb.Append(string.Format(CultureInfo.InvariantCulture, "INNER JOIN [{0}] ON [{0}].{1} = {2}.{1}) ", elementTypeName, CollectionAttributeForeignKeyFieldName, MainModelingElementTypeTableName));

			if (labelReferenced || notesReferenced)
			{
                sb.Append(string.Format(CultureInfo.InvariantCulture,
                    @"ON HMIModelingElement.ElementID = {0}.{1}) ",
                    MainModelingElementTypeTableName, CollectionAttributeForeignKeyFieldName));
			}

			// Tables already in the FROM clause are recorded here so that
			// AddFromClauseDataTableText does not join them again.
			IDictionary tablesCrawled = new Hashtable();
			if (MainModelingElementTypeTableName != "HMIModelingElement")
			{
				tablesCrawled.Add("HMIModelingElement", true);
			}

			tablesCrawled.Add(MainModelingElementTypeTableName, true);
			tablesCrawled.Add(elementTypeName, true);

			if (notesReferenced)
			{
                sb.Append(string.Format(CultureInfo.InvariantCulture, 
                    @"LEFT JOIN HMIModelingElementNotes ON {0}.{1} = HMIModelingElementNotes.ElementID) ", 
                    MainModelingElementTypeTableName, CollectionAttributeForeignKeyFieldName));

				tablesCrawled.Add("HMIModelingElementNotes", true);
			}
			else
			{
				// Leaves a pending "INNER JOIN " for the first extra data table. Each added table
				// ends with another one, and the check at the end removes the dangling one.
				sb.Append("INNER JOIN ");
			}

			int startLen = sb.Length;
			if (sortContextCollection != null)
			{
				for (int i = 0; i < sortContextCollection.Count; i++)
				{
					IDataField dataField = sortContextCollection[i].Field as IDataField;
                    AddFromClauseDataTableText(tablesCrawled, dataField, elementTypeName, sb, startLen, CollectionAttributeForeignKeyFieldName);
				}
			}

			if (filterContextCollection != null)
			{
                for (int i = 0; i < filterContextCollection.Count; i++)
				{
					IDataField dataField = filterContextCollection[i].Field as IDataField;
                    AddFromClauseDataTableText(tablesCrawled, dataField, elementTypeName, sb, startLen, CollectionAttributeForeignKeyFieldName);
				}
			}

			// "INNER JOIN " is 11 characters long. If the text still ends with it, no more tables
			// followed, so it is removed.
			if (sb.ToString(sb.Length - 11, 11) == "INNER JOIN ")
			{
				sb.Remove(sb.Length - 11, 11);
			}
		}
        
		public static void AddFromClauseDataTableText(IDictionary tableSet, IDataField field, string elementTypeName, StringBuilder sb, int mainInnerJoinPos, string idFieldName)
		{
			if (field != null)
			{
				AddFromClauseDataTableText(tableSet, field.TableName, elementTypeName, sb, mainInnerJoinPos, idFieldName);
			}
		}

        /// <summary>
        /// Appends a join for a table not yet in tableSet and marks it as added. Duplicate table
        /// names are skipped, so each table is joined at most once.
        /// </summary>
        public static void AddFromClauseDataTableText(IDictionary tableSet,
			string fieldTableName,
			string elementTypeName,
			StringBuilder sb,
			int mainInnerJoinPos,
			string idFieldName)
		{
			string tableName = fieldTableName;

			if (tableSet[tableName] == null)
			{
				// Joins on the shared ID column, for example "[Pipe] ON [Pipe].[ElementID] =
				// [Node].[ElementID] INNER JOIN ", leaving a trailing join for the next table.
				sb.Append(string.Format(CultureInfo.InvariantCulture,
					"[{0}] ON [{0}].[{2}] = [{1}].[{2}] INNER JOIN ", 
                    tableName, elementTypeName, idFieldName));

				tableSet[tableName] = true;
			}
		}

		protected virtual void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, StringBuilder sb)
		{
			sb.Append(DaoDataLibrary.GetFilteredWhereClause(filterContextCollection, "ElementID"));
		}

		/// <summary>
		/// Lists the columns needed by filters on null values and by sorts after the ElementID
		/// alias. A hashtable keeps each column name only once.
		/// </summary>
		protected static void AddSelectClauseQueryTextBasic(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb)
		{
			bool useSmartLabel = filterContextCollection.UseSmartLabels || sortContextCollection.UseSmartLabels;
			bool smartLabelDiffers = filterContextCollection.UseSmartLabels != sortContextCollection.UseSmartLabels;

			IDictionary fieldNames = new Hashtable();

			for (int i = 0; i < filterContextCollection.Count; i++)
			{
				IFilterContext filterContext = filterContextCollection[i];

				// Only filters that compare against DBNull add their field to the select list.
				if ((filterContext.Value) == DBNull.Value)
				{
					fieldNames[filterContext.Field.Name] = true;
				}
			}

			for (int i = 0; i < sortContextCollection.Count; i++)
			{
				string fieldName = sortContextCollection[i].Field.Name;

				if (fieldName != "ElementID")
				{
					fieldNames[fieldName] = true;
				}
			}

			IDictionaryEnumerator fieldNamesEnumerator = fieldNames.GetEnumerator();

			while (fieldNamesEnumerator.MoveNext())
			{
				string fieldName = (string)fieldNamesEnumerator.Key;

				// With smart labels on, Label is selected as SmartLabel. When only one of the two
				// collections uses smart labels, plain Label is selected as well.
				if (useSmartLabel && fieldName == "Label")
				{
					if (smartLabelDiffers)
					{
						sb.Append(string.Format(CultureInfo.InvariantCulture, "{0}, ", fieldName));
					}
                    
					fieldName = "SmartLabel";
				}

				if (fieldName != "ElementID")
				{
					sb.Append(string.Format(CultureInfo.InvariantCulture, "{0}, ", fieldName));
				}
			}

			// Removes the last ", ". If no columns were added, this removes the one left by the
			// "AS ElementID, " prefix instead.
			sb.Remove(sb.Length - 2, 2);
			sb.Append(" ");
		}

		protected void AddGlobalWhereQueryText (FilterContextCollection filterContextCollection, StringBuilder sb, bool globalWhereAdded)
		{
			if (filterContextCollection != null && filterContextCollection.AdditionalFilterSQL != null && filterContextCollection.AdditionalFilterSQL.Trim() != string.Empty)
			{
                // For example, the filter "x > 1" becomes "WHERE (x > 1) " or "AND (x > 1) ".
                // Blank or null text adds nothing.
                sb.Append(string.Format(CultureInfo.InvariantCulture, 
                    @"{0} ({1}) ", 
                    globalWhereAdded ? @"AND" : @"WHERE", filterContextCollection.AdditionalFilterSQL));
			}
		}

        protected void AddSortQueryTextBasic(StringBuilder sb, ISortContext sc, string relationName, IField field, bool useSmartLabel)
        {
            // Enumerated fields with at most DAO_MAX_MAPPING_COUNT mappings are ordered by their
            // mapped text through a Switch expression. Anything else is ordered by the column
            // itself.
            if (sc.Field.FieldDataType != FieldDataType.Enumerated
                || ((IEnumSortContext)sc).EnumMapping.Count > DAO_MAX_MAPPING_COUNT)
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, "[{0}].[{1}] ", relationName, useSmartLabel && field.Name == "Label" ? @"SmartLabel" : field.Name));
            }
            else
            {
                sb.Append(@"Switch(");

                IEnumSortContext tempSC = (IEnumSortContext)sc;

                IDictionaryEnumerator enumerator = tempSC.EnumMapping.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // For the mapping {1: Pipe, 2: Pump} this produces Switch([R].[F] = 1,
                    // "Pipe",[R].[F] = 2, "Pump"). Double quotes in the mapped text are doubled to
                    // escape them.
                    sb.Append(string.Format(CultureInfo.InvariantCulture,
                        @"[{0}].[{1}] = {2}, ""{3}"",",
                        relationName, field.Name, enumerator.Key.ToString(), enumerator.Value.ToString().Replace("\"", "\"\"")));
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(@") ");
            }

            // Each sort term ends with ", ". AddSortQueryText removes the final one.
            sb.Append(sc.SortOrder == SortOrder.Ascending ? "ASC, " : "DESC, ");
        }
            
        protected virtual void AddSortQueryText(SortContextCollection sortContextCollection, StringBuilder sb)
		{
			if (sortContextCollection != null && sortContextCollection.Count > 0)
			{
				sb.Append("ORDER BY ");

				for (int i = 0; i < sortContextCollection.Count; i++)
				{
					ISortContext sortContext = sortContextCollection[i];
					IField field = sortContext.Field;
					// The relation name must match the subquery alias given to this field's member
					// group in SelectFilteredElementIDsQueryText.
					int memberID = GetFieldParentMemberID(field);
					string relationName = "RHMIModelingElement";
					if (memberID != 0)
					{
						relationName += memberID.ToString(CultureInfo.InvariantCulture);
					}


					AddSortQueryTextBasic(sb, sortContext, relationName, field, sortContextCollection.UseSmartLabels);
				}

				sb.Remove(sb.Length - 2, 2);
			}
		}

		/// <summary>
		/// Returns the parent enumerated member's ID for enumerated member fields of a domain
		/// field. Any other field gives 0, which stands for the top-level group.
		/// </summary>
		protected static int GetFieldParentMemberID(IField field)
		{
			int memberID = 0;

			if (field is IDomainField)
			{
				IFieldType dataField = ((IDomainField)field).FieldType;

				if (dataField.IsEnumeratedMemberField)
				{
					memberID = dataField.ParentEnumeratedTypeMember.Id;
				}
			}

			return memberID;
		}

		protected DaoRecordset ElementIDsBasic(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, RecordsetType recordsetType)
		{
			// Lazily updated rows are brought up to date before the query is built, so sorts and
			// filters see current values.
			CheckForLazyInitializedRows(domainDataSetID, sortContextCollection, filterContextCollection);

			using (DaoQueryDef getFilteredNameValues = NewQuery(SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection, true)))
			{
				AssignSelectFilteredElementIDsQueryParameters(domainDataSetID, getFilteredNameValues);

                return getFilteredNameValues.OpenRecordset(recordsetType);
			}
		}

		/// <summary>
		/// Sets the two parameters declared by the PARAMETERS clause that
		/// SelectFilteredElementIDsQueryText adds.
		/// </summary>
		protected virtual void AssignSelectFilteredElementIDsQueryParameters(int domainDataSetID, DaoQueryDef selectFilteredElementIDsQuery)
		{
			selectFilteredElementIDsQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
			selectFilteredElementIDsQuery.SetParameterValue("[@ElementType]", ModelingElementTypeImpl);
		}

		protected override string CollectionAttributeForeignKeyFieldName
		{
			get
			{
				// Picks the key column that the collection and per-type tables use to refer back
				// to an element. Any type not listed uses ElementID.
				switch (ModelingElementTypeImpl)
				{
					case Syrofen.Domain.ModelingElementType.SelectionSet:
						return "SelectionSetID";

					case Syrofen.Domain.ModelingElementType.CalculationOptions:
						return "CalculationOptionsID";

					case Syrofen.Domain.ModelingElementType.Scenario:
						return "ScenarioID";

					case Syrofen.Domain.ModelingElementType.EmbeddedStickyObject:
						return ("EmbeddedStickyObjectID");

					default:
						return "ElementID";
				}
			}
		}

		/// <summary>
		/// 0 is the default. Derived brokers that override this change the cache lookups, field
		/// type checks and domain element table names.
		/// </summary>
		protected virtual int ElementTypeID { get { return 0; } }

		protected virtual string ElementTypeName { get { return string.Empty; } }

		/// <summary>
		/// The main table used in the FROM and SELECT clauses of the filtered ID queries.
		/// </summary>
		protected virtual string MainModelingElementTypeTableName { get { return @"HMIModelingElement"; } }

		protected override string SelectAllElementIDsQueryText
		{
			// ElementID is returned twice, the second copy aliased AttributeValue.
			get { return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit; SELECT ElementID, ElementID AS AttributeValue FROM HMIModelingElement WHERE DomainDataSetID=[@DomainDataSetID] AND ElementType=[@ElementType] AND IsDeleted = [@IsDeleted]"; }
		}

		protected virtual string SelectElementCountQueryText
		{
			// Its parameters are assigned by AssignSelectElementCountQueryParameters. The query
			// counts only rows that are not deleted.
			get { return "PARAMETERS [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit; SELECT COUNT(*) FROM HMIModelingElement WHERE HMIModelingElement.ElementType=[@ElementType] AND HMIModelingElement.DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted]"; }
		}
	}
}
