/*
 * Loads one alternative's record values for a domain element type in a single query per load and
 * keeps them per field type for fast reads. The constructor sorts the given field types into
 * real-valued fields and other fields. BulkLoadFieldValues then builds a SELECT over the
 * alternative data table, fills one dictionary per field keyed by DomainElementID, and stores each
 * dictionary in a cache keyed by field type ID. GetValues answers from that cache and sends any
 * other field type to the alternative record data broker. Refresh empties the cache and reloads
 * it, and Dispose(int) drops one field, so later reads of that field go to the broker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	#region Class SqliteAlternativeRecordDataReaderBrokerBase
	/// <summary>
	/// Sqlite-based implementation of IAlternativeRecordDataReaderBroker.
	/// </summary>
	public class SqliteAlternativeRecordDataReaderBrokerBase :
		SqliteDataBrokerBase,
		IAlternativeRecordDataReaderBroker
	{
		#region Fields

		/// <summary>
		/// Source for field types that are not in the cache. BulkLoadFieldValues also compares its
		/// DomainElementTypeID with this instance's to choose the data table name.
		/// </summary>
		private IAlternativeRecordDataBroker alternativeRecordDataBroker;
		private int alternativeID;
		private int alternativeTypeID;
		private int domainElementTypeID;
	 
	    /// <summary>
	    /// Real-typed field IDs. Their columns come first in the query and are read as doubles into
	    /// Real dictionaries.
	    /// </summary>
	    private HmIDCollection unitizedFieldTypeIDs = new HmIDCollection();
	    /// <summary>
	    /// All other bulk-loaded field IDs. Their columns follow the real ones and are read as
	    /// objects into Text dictionaries, with database nulls stored as null.
	    /// </summary>
	    private HmIDCollection regularFieldTypeIDs = new HmIDCollection();

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Constructs a new instance of the SqliteAlternativeRecordDataReaderBrokerBase class.
		/// </summary>
		public SqliteAlternativeRecordDataReaderBrokerBase(
			ISqliteDataConnection dataConnection,
			IAlternativeRecordDataBroker alternativeRecordDataBroker,
			int alternativeID,
			int domainElementTypeID,
			int alternativeTypeID,
            HmIDCollection fieldTypeIDs)
			: base(dataConnection)
		{
			this.alternativeRecordDataBroker = alternativeRecordDataBroker;
			this.alternativeID = alternativeID;
			this.alternativeTypeID = alternativeTypeID;
			this.domainElementTypeID = domainElementTypeID;
            // Each field type that passes the filter goes into exactly one list. A field type
            // given twice would be added twice and make the cache's Dictionary.Add in
            // BulkLoadFieldValues throw.
            for (int i = 0; i < fieldTypeIDs.Count; i++)
            {
                int fieldTypeID = fieldTypeIDs[i];
                // Only top-level fields are bulk-loaded; enumerated-member and collection fields
                // (a collection itself has no column) and the fields that another type of the
                // element's chain holds (their columns are in that type's table) are left out of
                // both lists and are read on demand through GetValues.
                if (DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID) == 0 &&
                    DataConnection.DomainElementFieldTypeDataBroker.GetCollectionFieldTypeParentID(fieldTypeID) == 0 &&
                    DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID) != FieldDataType.Collection &&
                    DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID, fieldTypeID) == domainElementTypeID)
                {
                    if (FieldDataType.Real == DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID))
                    {
                        unitizedFieldTypeIDs.Add(fieldTypeID);
                    }
                    else
                    {
                        regularFieldTypeIDs.Add(fieldTypeID);
                    }
                }
            }

            // The load runs inside the constructor, so cached values can be served as soon as the
            // instance exists, and a failing query makes construction throw.
            BulkLoadFieldValues();
		}
		#endregion //Constructors

		#region Attributes

        /// <summary>
        /// Returns the cached dictionary itself, not a copy, so a caller's changes to it show in
        /// later calls until Refresh rebuilds it. Field types that are not cached are read through
        /// the alternative record data broker on every call.
        /// </summary>
        public IDictionary GetValues(int fieldTypeID)
        {
            IDictionary fields;
            if (CachedFields.TryGetValue(fieldTypeID, out fields))
            {
                return fields;
            }
            return AlternativeRecordDataBroker.GetValues(AlternativeID, fieldTypeID, DomainElementTypeID);
        }

        IDictionary<int, IDictionary> cachedFields = null;

        /// <summary>
        /// Created on first use, so GetValues, Dispose, Refresh and the loader can all rely on a
        /// non-null dictionary.
        /// </summary>
        private IDictionary<int, IDictionary> CachedFields
        {
            get
            {
                if (cachedFields == null)
                {
                    cachedFields = new Dictionary<int, IDictionary>();
                }
                return cachedFields;
            }
        }

        /// <summary>
        /// Drops one field type's cached values, after which GetValues for it goes to the
        /// alternative record data broker. Removing a field type that is not cached, or removing
        /// one twice, throws IndexOutOfRangeException.
        /// </summary>
        public void Dispose(int fieldTypeID)
        {
            if (!CachedFields.Remove(fieldTypeID))
            {
                throw new IndexOutOfRangeException();
            }
        }

        #endregion //Attributes

		#region Operations

        public void Refresh()
        {
            // The clear must come first: the loader adds every field type with Dictionary.Add,
            // which would throw on keys left from the previous load.
            CachedFields.Clear();
            BulkLoadFieldValues();
        }

		#endregion //Operations

		#region IAlternativeRecordDataReaderBroker Members

		/// <summary>
		/// Gets the alternative ID used to filter the data source.
		/// </summary>
		public int AlternativeID
		{
			get 
			{
				return alternativeID;
			}
		}

		/// <summary>
		/// Gets the domain element type ID used to filter the data source.
		/// </summary>
		public int DomainElementTypeID
		{
			get 
			{
				return domainElementTypeID;
			}
		}

		/// <summary>
		/// Gets the ID of the alternative type that the data is coming from.
		/// </summary>
		public int AlternativeTypeID
		{
			get 
			{
				return alternativeTypeID;
			}
		}

		#endregion //IAlternativeRecordDataReaderBroker Members


        #region SqliteDataBrokerBase Overides

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Empties the cache after base disposal. The cache getter would hand out a new empty
            // dictionary if used afterwards.
            CachedFields.Clear();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the alternative record data broker.
        /// </summary>
        /// <value>The alternative record data broker.</value>
        protected IAlternativeRecordDataBroker AlternativeRecordDataBroker
        {
            get 
            {
                return alternativeRecordDataBroker;
            }
        }

        #endregion Properties

        #region Operations

        /// <summary>
        /// Keeps one order, unitized fields then regular fields, in the name array, the SELECT
        /// columns and the fields array. As a result, dictionary k reads reader column k+1, and
        /// column 0 holds the DomainElementID.
        /// </summary>
        private void BulkLoadFieldValues()
        {
            string[] fieldTypeNames = new string[unitizedFieldTypeIDs.Count + regularFieldTypeIDs.Count];
            int fieldTypeNamesIndex = 0;
            for (int i = 0; i < unitizedFieldTypeIDs.Count; ++i)
            {
                fieldTypeNames[fieldTypeNamesIndex] = DataConnection.DomainElementFieldTypeDataBroker.GetName(unitizedFieldTypeIDs[i]);
                ++fieldTypeNamesIndex;
            }
            for (int i = 0; i < regularFieldTypeIDs.Count; ++i)
            {
                fieldTypeNames[fieldTypeNamesIndex] = DataConnection.DomainElementFieldTypeDataBroker.GetName(regularFieldTypeIDs[i]);
                ++fieldTypeNamesIndex;
            }
            // The table name joins the alternative type name with either this element type's name
            // or the name of the base parent type that supports this alternative type.
            string te = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);
            int bpid = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, AlternativeTypeID);
            string bpn = DataConnection.DomainElementTypeDataBroker.GetName(bpid);
            string ate = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);

            string cv = string.Empty;
            // When the alternative record data broker serves a different domain element type, the
            // supporting base parent's table is used; otherwise the table named after this element
            // type is used.
            if (AlternativeRecordDataBroker.DomainElementTypeID != DomainElementTypeID)
            {
                cv = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(ate, bpn);
            }
            else
            {
                cv = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(ate, te);
            }
            // The query covers this type and the IDs ChildIDs returns. The list always holds this
            // type, so SelectValuesQueryText never receives an empty type list.
            HmIDCollection domainElementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(this.DomainElementTypeID, true);
            domainElementTypeIDs.Add(this.DomainElementTypeID);
            string cT = SelectValuesQueryText(fieldTypeNames, cv, domainElementTypeIDs);
            using (SQLiteCommand cmd = NewCommand(cT))
            {
                using (SQLiteDataReader reader = (SQLiteDataReader)cmd.ExecuteReader())
                {
                    int size = 0;

                    // The capacity of the dictionaries.
                    HmIDCollection caIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
                    caIDs.Add(domainElementTypeID);
                    int did = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(AlternativeID);
                    // The dictionary capacity is the sum of cached element counts for the same
                    // types in the alternative's domain data set. For example, counts of 40 and 10
                    // reserve room for 50 entries in each dictionary.
                    for (int i = 0; i < caIDs.Count; i++)
                    {
                        size += DataConnection.DomainElementManagerDataBroker(domainElementTypeID).CachedCount(did, caIDs[i]);
                    }

                    IDictionary[] fields = new IDictionary[fieldTypeNames.Length];

                    // Initialize dictionaries
                    fieldTypeNamesIndex = 0;
                    for (int i = 0; i < unitizedFieldTypeIDs.Count; i++)
                    {
                        fields[fieldTypeNamesIndex] = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, size);
                        // Each dictionary goes into the cache before any row is read, so if
                        // reading fails, the dictionaries filled so far stay cached.
                        CachedFields.Add(unitizedFieldTypeIDs[i], fields[fieldTypeNamesIndex]);
                        fieldTypeNamesIndex++;
                    }
                    for (int i = 0; i < regularFieldTypeIDs.Count; i++)
                    {
                        fields[fieldTypeNamesIndex] = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Text, size);
                        CachedFields.Add(regularFieldTypeIDs[i], fields[fieldTypeNamesIndex]);
                        fieldTypeNamesIndex++;
                    }

                    while (reader.Read())
                    {
                        // The element ID in column 0 is the key in every dictionary for this row.
                        int did2 = reader.GetInt32(0);

                        fieldTypeNamesIndex = 0;
                        // Real columns are read with GetDouble, without a null check, into
                        // dictionaries 0 through unitized count minus one.
                        for (int i = 0; i < unitizedFieldTypeIDs.Count; i++)
                        {
                            ((IHmIDToDoubleDictionary)fields[fieldTypeNamesIndex]).Add(did2, reader.GetDouble(fieldTypeNamesIndex+1));
                            fieldTypeNamesIndex++;
                        }

                        for (int i = 0; i < regularFieldTypeIDs.Count; i++)
                        {
                            // The column is one past the dictionary index because column 0 holds
                            // the element ID. For example, with two real fields, the first regular
                            // field is dictionary 2 and reader column 3.
                            int j = fieldTypeNamesIndex + 1;
                            if (reader.IsDBNull(j))
                            {
                                ((IHmIDToObjectDictionary)fields[fieldTypeNamesIndex]).Add(did2, null);
                            }
                            else
                            {
                                ((IHmIDToObjectDictionary)fields[fieldTypeNamesIndex]).Add(did2, reader.GetValue(j));
                            }
                            fieldTypeNamesIndex++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Select the values query text.
        /// </summary>
        /// <param name="fieldTypeNames">The field type names.</param>
        /// <param name="dataTableName">Name of the data table.</param>
        /// <param name="typeIds">The domain element type IDs to filter by.</param>
        private string SelectValuesQueryText(string[] fieldTypeNames, string dataTableName, HmIDCollection typeIds)
        {
            StringBuilder commandText = new StringBuilder();
            commandText.Append("SELECT @DataRecordTableName.DomainElementID, ");
            for (int i = 0; i < fieldTypeNames.Length; i++)
            {
                commandText.Append(string.Format(CultureInfo.InvariantCulture, "@DataRecordTableName.{0}, ", fieldTypeNames[i]));
            }
            // Removes only the comma of the last ", " and keeps its space before FROM. For
            // example, "SELECT T.DomainElementID, T.A, " becomes "SELECT T.DomainElementID, T.A
            // FROM". With no field names, the comma after DomainElementID is removed.
            commandText.Remove(commandText.Length - 2, 1);
            // @DataRecordTableName is not a SQL parameter; the final Replace swaps it textually
            // for the table name.
            commandText.Append("FROM HMIDomainElement, HMIAlternative, @DataRecordTableName ");
            commandText.Append("WHERE HMIDomainElement.DomainElementID = @DataRecordTableName.DomainElementID ");
            commandText.Append("AND HMIAlternative.AlternativeID = @DataRecordTableName.AlternativeID ");
            // Rows are kept only for alternatives and elements that are not deleted, and only for
            // elements that are not prototypes.
            commandText.Append("AND HMIAlternative.IsDeleted = ");
            commandText.Append(SqliteLibrary.FalseKeyword);
            commandText.Append(' ');
            commandText.Append("AND HMIDomainElement.IsDeleted = ");
            commandText.Append(SqliteLibrary.FalseKeyword);
            commandText.Append(' ');
            commandText.Append("AND HMIDomainElement.IsPrototype = ");
            commandText.Append(SqliteLibrary.FalseKeyword);
            commandText.Append(' ');
            // A single type uses an equality test, and several types use an IN list.
            if (typeIds.Count == 1)
            {
                commandText.Append("AND HMIDomainElement.DomainElementTypeID = ");
                commandText.Append(typeIds[0]);
                commandText.Append(' ');
            }
            else
            {
                commandText.Append("AND HMIDomainElement.DomainElementTypeID IN (");
                commandText.Append(Syrofen.Support.Library.StringLibrary.ToCsv(typeIds));
                commandText.Append(") ");
            }

            SqliteAlternativeManagerDataBroker alternativeManagerDataBroker =
                (SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(this.AlternativeTypeID);
            // These alternative parent IDs decide whose records are read. The cast requires the
            // Sqlite manager broker and throws for any other implementation.
            HmIDCollection alternativeParentIDs = alternativeManagerDataBroker.GetAlternativeParentIDs(AlternativeID);
            if (alternativeParentIDs.Count == 1)
            {
                commandText.Append("AND HMIAlternative.AlternativeID = ");
                commandText.Append(alternativeParentIDs[0]);
            }
            else
            {
                commandText.Append("AND HMIAlternative.AlternativeID IN (");
                commandText.Append(Syrofen.Support.Library.StringLibrary.ToCsv(alternativeParentIDs));
                // With several alternatives, an element can have a row in each. Grouping by
                // element and keeping the row whose Level equals the group maximum leaves one row
                // per element, taken from the highest-level alternative that holds a record for
                // it.
                commandText.Append(") GROUP BY @DataRecordTableName.DomainElementID HAVING Max(HMIAlternative.Level) = HMIAlternative.Level;");
            }

            // Replaces every occurrence of the placeholder, in the columns, FROM, WHERE and GROUP
            // BY, with the chosen table name.
            commandText.Replace("@DataRecordTableName", dataTableName);
            return commandText.ToString();
        }

        #endregion //Operations
	}
	#endregion //Class SqliteAlternativeRecordDataReaderBrokerBase
}
