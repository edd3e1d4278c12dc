/*
 * Loads the result of a named stored query into dictionaries, one per value column, each keyed by
 * element id, and serves them by column name. The constructor stores the query name, parameters
 * and expected field types, then runs BulkLoadFieldValues, which expands the query text, reads
 * every row and fills CachedFields. GetValues and Dispose(string) read or drop a single column,
 * and Refresh empties the cache and reloads it. The first result column always supplies the id and
 * the other columns supply the values.
 */
namespace Syrofen.Domain.DataObjects.Sqlite
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using System.Data;
    using System.Linq.Expressions;
    using Syrofen.Domain;
    using Syrofen.SQLite;

    public abstract class SqliteFieldCollectionDataReaderBrokerBase : SqliteDataBrokerBase, IFieldCollectionDataReaderBroker
    {
        private int domainElementTypeID;
        private int domainDataSetID;
        /// <summary>
        /// Maps a column name to its id-keyed value dictionary. CachedFields creates it on first
        /// use, and Refresh and Dispose empty it.
        /// </summary>
        private Dictionary<string, IDictionary> cachedFields;
        private string queryName;
        private IDictionary parametersMap;
        private FieldTypeCollection expectedFieldTypes;

        /// <summary>
        /// A name that was never loaded, or that Dispose(string) has already dropped, throws
        /// IndexOutOfRangeException instead of returning null.
        /// </summary>
        public virtual IDictionary GetValues(string fieldName)
        {
            IDictionary results;
            if (this.CachedFields.TryGetValue(fieldName, out results)) return results;
            throw new IndexOutOfRangeException();
        }

        public virtual void Dispose(string fieldName)
        {
            if (!this.CachedFields.Remove(fieldName))
                throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// The cache must be cleared first, because BulkLoadFieldValues adds each column name with
        /// Dictionary.Add and would throw on a name that is already present.
        /// </summary>
        public void Refresh()
        {
            this.CachedFields.Clear();
            BulkLoadFieldValues();
        }

        public SqliteFieldCollectionDataReaderBrokerBase(ISqliteDataConnection dataConnection, int domainElementTypeID, int domainDataSetID, string queryName, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap)
            : base(dataConnection)
        {
            this.queryName = queryName;
            this.domainElementTypeID = domainElementTypeID;
            this.domainDataSetID = domainDataSetID;
            this.parametersMap = parametersMap;
            this.expectedFieldTypes = expectedFieldTypes;
            // This virtual call runs before any derived constructor body, so an override cannot
            // rely on fields that a subclass sets there.
            BulkLoadFieldValues();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            this.CachedFields.Clear();
        }

        protected virtual void BulkLoadFieldValues()
        {
            // The stored query text is looked up by name, and its parameters are filled in from
            // parametersMap before the command runs.
            string sql = SqliteLibrary.ParseStoredQuerySQL(DataConnection.StoredQueryDataBroker.GetQueryText(this.queryName), parametersMap, DataConnection);

            using (var command = NewCommand(sql))
            using (var reader = command.ExecuteReader())
            {

                // Each dictionary is presized with the cached count of elements of this type in
                // this data set.
                int capacity = DataConnection.DomainElementManagerDataBroker(domainElementTypeID).CachedCount(domainDataSetID, domainElementTypeID);
                // Column 0 holds the id. When it is the only column there are no value columns, so
                // the else branch records only the ids, each with a null value.
                if (reader.FieldCount > 1)
                {
                    IDictionary[] fields = new IDictionary[reader.FieldCount - 1];
                    Type[] expectedTypes = new Type[fields.Length];

                    for (int fieldIndex = 0; fieldIndex < fields.Length; fieldIndex++)
                    {
                        // fields[i] maps to reader column i+1. For a result "ID, Depth, Status",
                        // Depth goes into fields[0] from column 1 and Status into fields[1] from
                        // column 2.
                        string name = reader.GetName(fieldIndex + 1);

                        expectedTypes[fieldIndex] = GetExpectedType(fieldIndex, reader.GetFieldType(fieldIndex + 1));

                        // Only double-typed columns get a Real dictionary. Every other type gets
                        // an Integer-kind dictionary, which the read loop addresses through
                        // IHmIDToObjectDictionary.
                        if (expectedTypes[fieldIndex] == typeof(double))
                        {
                            fields[fieldIndex] = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, capacity);
                        }
                        else
                        {
                            fields[fieldIndex] = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Integer, capacity);
                        }

                        this.CachedFields.Add(name, fields[fieldIndex]);
                    }

                    while (reader.Read())
                    {
                        for (int addIndex = 0; addIndex < fields.Length; addIndex++)
                        {
                            var id = reader.GetInt32(0);
                            var fieldType = expectedTypes[addIndex];
                            if (fieldType == typeof(double))
                            {
                                ((IHmIDToDoubleDictionary)fields[addIndex]).Add(id, reader.GetDouble(addIndex + 1));
                            }
                            else if (fieldType == typeof(Int32))
                            {
                                ((IHmIDToObjectDictionary)fields[addIndex]).Add(id, reader.GetInt32(addIndex + 1));
                            }
                            else if (fieldType == typeof(bool))
                            {
                                ((IHmIDToObjectDictionary)fields[addIndex]).Add(id, reader.GetBoolean(addIndex + 1));
                            }
                            else if (fieldType == typeof(DateTime))
                            {
                                ((IHmIDToObjectDictionary)fields[addIndex]).Add(id, reader.GetDateTime(addIndex + 1));
                            }
                            else
                            {
                                ((IHmIDToObjectDictionary)fields[addIndex]).Add(id, reader.GetValue(addIndex + 1));
                            }
                        }
                    }
                }
                else
                {
                    IHmIDToObjectDictionary field = DictionaryLibrary.NewHmIDToObjectDictionary(capacity);
                    while (reader.Read())
                    {
                        field.Add(reader.GetInt32(0), null);
                    }

                    // The single id-only dictionary is stored under the name of the id column
                    // itself.
                    this.CachedFields.Add(reader.GetName(0), field);
                }
            }
        }

        protected Type GetExpectedType(int index, Type hintType)
        {
            // Expected types are matched by position. When none were given, or the index lies past
            // the end of the list, the reader's own column type is used. With two expected types,
            // index 2 falls back to the hint.
            if (this.ExpectedFieldTypes == null || this.ExpectedFieldTypes.Count - 1 < index) return hintType;

            return TypeLibrary.TypeFromFieldDataType(this.ExpectedFieldTypes[index].FieldDataType());
           
        }

        protected IDictionary<string, IDictionary> CachedFields
        {
            get
            {
                if (this.cachedFields == null) this.cachedFields = new Dictionary<string, IDictionary>();
                return this.cachedFields;
            }
        }

        protected FieldTypeCollection ExpectedFieldTypes
        {
            get { return expectedFieldTypes; }
        }
    }
}
