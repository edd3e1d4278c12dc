/*
 * Loads the results of one stored query into per-column dictionaries when constructed and again on
 * Refresh. Each result column after the first becomes a typed dictionary, Text for memo columns
 * and Real for all others, filled by BulkLoadData and stored under the column's name. A one-column
 * result is stored as a set of IDs with null values. Callers read a column through GetValues or
 * drop one with Dispose(string), and both throw IndexOutOfRangeException for a name that is not
 * cached.
 */
using System;
using System.Collections;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataObjects.Dao
{
    public abstract class DaoFieldCollectionDataReaderBrokerBase : DaoDataBrokerBase, IFieldCollectionDataReaderBroker
    {
        #region Methods (5)


        // Public Methods (3) 

        public virtual IDictionary GetValues(string fieldName)
        {
            // Returns the cached dictionary object itself, so any change the caller makes shows up
            // in later calls.
            if (CachedFields.Contains(fieldName))
            {
                return (IDictionary)CachedFields[fieldName];
            }
            else
            {
                throw new IndexOutOfRangeException();
            }
        }
        public virtual void Dispose(string fieldName)
        {
            if (CachedFields.Contains(fieldName))
            {
                // Only the named column is dropped. The others stay until Refresh or dispose.
                CachedFields[fieldName] = null;
                CachedFields.Remove(fieldName);
            }
            else
            {
                throw new IndexOutOfRangeException();
            }
        }
        /// <summary>
        /// Clears every cached column and reruns the query with the same parameters. If the load
        /// throws, the cache is left empty or partly filled.
        /// </summary>
        public void Refresh()
        {
            CachedFields.Clear();
            BulkLoadFieldValues();
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            CachedFields.Clear();
        }
        #endregion
        /// <summary>
        /// Sets each parameter from parametersMap and opens a snapshot. It then sizes the
        /// dictionaries by the element manager's cached count for this element type and data set,
        /// and fills CachedFields. In the one-column case, column 0 holds the element IDs.
        /// </summary>
        protected virtual void BulkLoadFieldValues()
        {
            using (DaoQueryDef queryDef = Database.OpenQueryDef(queryName))
            {
                if (parametersMap != null)
                {
                    IDictionaryEnumerator parameterEnumerator = parametersMap.GetEnumerator();
                    while (parameterEnumerator.MoveNext())
                    {
                        try
                        {
                            queryDef.SetParameterValue((string)parameterEnumerator.Key, parameterEnumerator.Value);
                        }
                        catch (Exception e)
                        {
                            // A failure to set a parameter is ignored only when the parameter's
                            // value is DBNull. Any other failure is rethrown.
                            if (parameterEnumerator.Value == DBNull.Value)
                            {
                                // if the parameter value is DBNull, different execptions may be thrown by the specific 
                                //  domain object driver implementation
                                continue;
                            }
                            else
                            {
                                throw e;
                            }
                        }
                    }
                }


                using (DaoRecordset rs = queryDef.OpenRecordset(RecordsetType.OpenSnapshot))
                {
                    // Initialize data structures for Collections.
                    int capacity = DataConnection.DomainElementManagerDataBroker(domainElementTypeID).CachedCount(domainDataSetID, domainElementTypeID);
                    int fieldCount = rs.FieldCount;

                    // Example: columns ID, A and B, where B is a memo, give two dictionaries: "A"
                    // of Real and "B" of Text, each created with the cached count as its capacity.
                    // A column name already present in CachedFields makes Add throw.
                    if (fieldCount > 1)
                    {
                        IDictionary[] fieldValuesCollections = new IDictionary[fieldCount - 1];
                        for (short fieldIndex = 0; fieldIndex < fieldValuesCollections.Length; fieldIndex++)
                        {
                            DaoField field = rs.get_Fields((short)(fieldIndex + 1));
                            string fieldName = field.Name;
                            if (field.Type == DaoType.dbMemo)
                            {
                                fieldValuesCollections[fieldIndex] = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Text, capacity);
                            }
                            else
                            {
                                fieldValuesCollections[fieldIndex] = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, capacity);
                            }
                            CachedFields.Add(fieldName, fieldValuesCollections[fieldIndex]);
                        }

                        // Load data into Collections.
                        rs.BulkLoadData(fieldValuesCollections);
                    }
                    else
                    {
                        IHmIDToObjectDictionary idDictionary = new HmIDToObjectHashtable(capacity);
                        while (!rs.EOF)
                        {
                            // Only the keys matter here. Each ID from column 0 maps to null.
                            idDictionary[rs.GetInt32FieldValue(0)] = null;
                            rs.MoveNext();
                        }
                        CachedFields.Add(rs.get_Fields(0).Name, idDictionary);
                    }
                }
            }
        }


        #region Constructors (1)


        public DaoFieldCollectionDataReaderBrokerBase
            (IDaoDataConnection dataConnection, int domainElementTypeID, int domainDataSetID, string queryName,
            FieldTypeCollection expectedFieldTypes, IDictionary parametersMap)
            : base(dataConnection)
        {
            this.queryName = queryName;
            this.domainElementTypeID = domainElementTypeID;
            this.domainDataSetID = domainDataSetID;
            this.parametersMap = parametersMap;
            this.expectedFieldTypes = expectedFieldTypes;

            // The fields are assigned before this call because BulkLoadFieldValues reads them. A
            // subclass override runs here, before the subclass constructor body.
            BulkLoadFieldValues();
        }
        #endregion

        #region Properties (1)

        /// <summary>
        /// Created on first access, so the load that the constructor starts can already use it.
        /// </summary>
        protected IDictionary CachedFields
        {
            get
            {
                if (cachedFields == null)
                {
                    cachedFields = new Hashtable();
                }
                return cachedFields;
            }
        }

        #endregion


        #region Fields (5)


        private int domainElementTypeID;
        private int domainDataSetID;

        private IDictionary cachedFields;

        private string queryName;
        private IDictionary parametersMap;
        private FieldTypeCollection expectedFieldTypes;
        #endregion
    }
}
