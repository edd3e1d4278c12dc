/*
 * Reads EC instances, or references to them, from relational storage by running a queue of query
 * definitions one after another and turning their data rows into instances. ReadCurrentRow is the
 * shared row source: it opens a cursor on the head query, reads from it until it is exhausted,
 * then closes it and dequeues that query. Read chooses ReadShallow, which builds one read-only
 * instance per row, or ReadDeep, which drops duplicate rows, hands batches of rows to the storage
 * to build full instances and serves them from a cache. ReadReference uses the same duplicate
 * filter but builds only references. A cancel request from an ExecutionController sets a flag that
 * is checked between steps, and Close drains the remaining queries for unlock or delete cursors
 * before dropping the storage and the query list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.InstanceCursor;
using Bentley.EngineeringContent.Utility;
using Bentley.Geospatial.Support;
using Bentley.Collections;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    public class ECInstanceCursor : IECInstanceCursor, IDisposable
    {
        /// <summary>
        /// Resolves classes and builds instances. Close sets it to null, after which ReadCurrentRow
        /// returns null.
        /// </summary>
        ECObjectToRelationalStorage m_objectStorage;
        /// <summary>
        /// Queue of query definitions still to run, with the head at index 0; an entry is removed
        /// once its cursor is exhausted.
        /// </summary>
        IList m_queries;
        /// <summary>
        /// Queries run with m_noLockCursorModifiers. An entry that is also in m_queries is removed
        /// from both lists together; entries here are run on their own only after m_queries is
        /// empty.
        /// </summary>
        IList m_noLockQueries;
        /// <summary>
        /// Cursor open on the head query; null between queries.
        /// </summary>
        IECDataRowCursor m_currentCursor;
        // Keep track of any criteria for limiting properties in instances returned.
        IList m_currentPropertiesToInclude;
        ECCursorModifiers m_cursorModifiers;
        /// <summary>
        /// Copy of m_cursorModifiers with Unlock, OnlyUnlock and Delete cleared, built once in the
        /// constructor.
        /// </summary>
        ECCursorModifiers m_noLockCursorModifiers;
        /// <summary>
        /// Count passed to the constructor (-1 from the shorter overload); it is only reported
        /// through ResultCount.
        /// </summary>
        int m_resultCount;
        /// <summary>
        /// Lock info for the last instance or reference returned; reset at the start of each Read
        /// and ReadReference.
        /// </summary>
        IECLockInfo m_lastLockInfo;
        /// <summary>
        /// Class decoded from the first row of the current cursor by ReadShallow; cleared whenever
        /// a cursor opens or closes, so each query decodes its own class once.
        /// </summary>
        IECClass m_identifiedClassForCurrentCursor;
        ECDbMappedClass m_mappedClassForCurrentCursor;
        /// <summary>
        /// Fallback source of shallow instance ids when a row carries no checksum.
        /// </summary>
        uint m_idSequence;
        /// <summary>
        /// Set by HandleCancelRequested; ReadCurrentRow checks it before and after each row read.
        /// </summary>
        bool m_isCancelled;
        bool m_populateOnlySimpleProperties;
        /// <summary>
        /// Batch size for ReadDeep, fixed once for the process by the static initializer.
        /// </summary>
        static int m_fetchCount = InitFetchSize();

		/// <summary>
		/// ReadingObject handlers can supply a result and set Cancel to skip the storage read;
		/// ReadObject handlers then see whatever Read returns. Closing and Closed bracket Close.
		/// </summary>
		public event ECReadingObjectEventHandler ReadingObject;
        public event ECReadObjectEventHandler ReadObject;
        public event ECReadingObjectReferenceEventHandler ReadingObjectReference;
        public event ECReadObjectReferenceEventHandler ReadObjectReference;
        public event ECCursorClosingEventHandler Closing;
        public event ECCursorClosedEventHandler Closed;

        /// <summary>
        /// Crossing overload: when the current query runs out, the read continues with the next
        /// queued query.
        /// </summary>
        IECDataRow ReadCurrentRow (out IECLockInfo lockInfo, out IList propertiesToInclude)
            {
            return ReadCurrentRow(true, out lockInfo, out propertiesToInclude);
            }

        /// <summary>
        /// Returns the next row, or null when the storage is gone, the cursor is cancelled, both
        /// query lists are empty, or (with crossCursors false) the current cursor is exhausted. The
        /// out values are set only together with a row.
        /// </summary>
        IECDataRow ReadCurrentRow (bool crossCursors, out IECLockInfo lockInfo, out IList propertiesToInclude)
			{
			lockInfo = null;
			propertiesToInclude = null;

			if (null == m_objectStorage || null == m_objectStorage.RelationalStorageSession)
				return null;

			IECDataRow row = null;
			IECRelationalStorageSession storageSession = m_objectStorage.RelationalStorageSession;
			try
				{
				// Loops until a row is obtained; each empty cursor is closed and its query
				// dequeued before the next pass opens the following query.
				while (!m_isCancelled && null == row && (0 < m_queries.Count || 0 < m_noLockQueries.Count))
					{
					if (null == m_currentCursor)
						{
						if (0 < m_queries.Count)
							{ // it's just a simple query, so get everything
							// Locking on the session serialises ExecuteQuery with any other code
							// that locks the same session, including the drain in Close.
							lock (storageSession)
								{
								// A query present in both lists runs with the no-lock modifiers.
								if (m_noLockQueries.Contains(m_queries[0]))
									m_currentCursor = storageSession.ExecuteQuery (m_queries[0] as IECQueryDefinition, m_noLockCursorModifiers);
								else
									m_currentCursor = storageSession.ExecuteQuery (m_queries[0] as IECQueryDefinition, m_cursorModifiers);
								// A new cursor may return a different class, so ReadShallow must
								// identify it again.
								m_identifiedClassForCurrentCursor = null;
								}						// Note: reset here and when we reset cursor below.
							m_currentPropertiesToInclude = null;
							// The criteria belong to the query, so they are handed out with every
							// row that this cursor yields.
							IECQueryDefinition query = m_queries[0] as IECQueryDefinition; // If there is a criteria, store the set of properties to include in return.
							if (query.ExtendedData.ContainsKey("IECPropertySelectClassCriteria"))
								{
								IECPropertySelectClassCriteria psCrit = query.ExtendedData["IECPropertySelectClassCriteria"] as IECPropertySelectClassCriteria;
								m_currentPropertiesToInclude = psCrit.PropertiesToInclude;
								}
							}
						else
							{ // if we get here it is a no-lock query
							// Reached only after m_queries is empty.
							lock (storageSession)
								{
								m_currentCursor = storageSession.ExecuteQuery(m_noLockQueries[0] as IECQueryDefinition, m_noLockCursorModifiers);
								m_identifiedClassForCurrentCursor = null;
								}						// Note: reset here and when we reset cursor below.
							m_currentPropertiesToInclude = null;
							IECQueryDefinition query = m_noLockQueries[0] as IECQueryDefinition; // If there is a criteria, store the set of properties to include in return.
							if (query.ExtendedData.ContainsKey("IECPropertySelectClassCriteria"))
								{
								IECPropertySelectClassCriteria psCrit = query.ExtendedData["IECPropertySelectClassCriteria"] as IECPropertySelectClassCriteria;
								m_currentPropertiesToInclude = psCrit.PropertiesToInclude;
								}
							}
						}

					// A null cursor from ExecuteQuery ends the read instead of skipping that
					// query.
					if (null == m_currentCursor || m_isCancelled)
						return null;

					row = m_currentCursor.Read();
					if (m_isCancelled)
						return null;
					if (null != row)
						{
						lockInfo = m_currentCursor.LockInfo;
						propertiesToInclude = m_currentPropertiesToInclude;
						}
					else if (crossCursors && !m_isCancelled)
						{ // null from a cursor - we need to continue with the next one if there is one
						// Exhausted cursor: close it and dequeue its query so the next pass opens
						// the following one. With crossCursors false the exhausted cursor stays
						// open, so a later crossing call reads null from it again and then moves
						// on.
						m_currentCursor.Close();
						m_currentCursor = null;
						m_identifiedClassForCurrentCursor = null;
						if (0 < m_queries.Count)
							{
							Object obj = m_queries[0];
							m_queries.RemoveAt(0);
							// The same object is dropped from the no-lock list so it is not run a
							// second time from there.
							if (m_noLockQueries.Contains(obj))
							    m_noLockQueries.Remove(obj);
							}
						else
							m_noLockQueries.RemoveAt(0);
						}
					else
						return null;
					}
				}
			catch (Exception)
                {
                // Any failure marks the cursor cancelled before rethrowing, so later Read calls
                // return null.
                HandleCancelRequested (null, null);
				throw;
                }
			return row;
			}

        /// <summary>
        /// An unset, non-numeric or non-positive ECSDK_INSTANCE_FETCH_COUNT gives 100; for example
        /// "250" gives 250, while "0" or "abc" gives 100.
        /// </summary>
        static int InitFetchSize ()
            {
            int size = 100;

            string sizeString = Environment.GetEnvironmentVariable ("ECSDK_INSTANCE_FETCH_COUNT");
            if (null != sizeString && int.TryParse (sizeString, out size) && 0 < size)
                return size;

            return 100;
            }

        public IECInstance Read ()
            {
            IECInstance instance = null;

            // Locks on this to pair with the lock taken in HandleCancelRequested.
            lock (this)
                {
                if (m_isCancelled)
                    return null;
                }

            // A cursor opened for references only refuses instance reads; ReadReference has to be
            // used instead.
            if (0 != (ECCursorModifiers.OnlyReferences & m_cursorModifiers))
                {
                string errorString = ObjectToRelationalStorage.StringResourceManager.GetString ("Only references requested");
                throw new ApplicationException (errorString);
                }
    
            m_lastLockInfo = null;
            bool processed = false;
            if (null != this.ReadingObject)
                {
                ECReadingObjectEventArgs args = new ECReadingObjectEventArgs();
                this.ReadingObject (this, args);
                // Cancel set by a handler means its Result is returned instead of reading storage;
                // ReadObject handlers still see it.
                processed = args.Cancel;
                instance = args.Result;
                }

            if (!processed)
                {
                // A leftover batch is served before the queue is consulted. With no cached
                // instances and no entry in m_queries, nothing is read and null is returned.
                bool hasDeepCache = (null != m_resultCache && 0 < m_resultCache.Count);
                if (hasDeepCache)
                    {
                    instance = ReadDeep ();
                    }
                else if (m_queries.Count > 0)
                    {
                    IECQueryDefinition queryDef = m_queries[0] as IECQueryDefinition; 
                    // The Shallow flag of the head query decides the read mode for this call.
                    if (queryDef.Shallow)
                        {
                        instance = ReadShallow();
                        }
                    else
                        {
                        instance = ReadDeep ();
                        }
                    }
                }

            if (null != this.ReadObject)
                {
                ECReadObjectEventArgs args = new ECReadObjectEventArgs();
                args.Result = instance;
                this.ReadObject (this, args);
                }

            return instance;
            }

        /// <summary>
        /// Builds one instance per row, with no duplicate filtering and no batching. It leaves
        /// m_lastLockInfo null.
        /// </summary>
        IECInstance ReadShallow ()
            {
            IECLockInfo lockInfo = null;
            IList propertiesToInclude = null;   // No criteria for instance selection for shallow, only defined for non-lock cursors.
            IECDataRow row = ReadCurrentRow (out lockInfo, out propertiesToInclude);
            if (null == row)
                return null;

            // Column 0 of a shallow row holds the encoded class name, which is decoded only once
            // per cursor.
            if (null == m_identifiedClassForCurrentCursor)
                {
                string encodedClassName = row.GetString(0);
                m_identifiedClassForCurrentCursor = m_objectStorage.GetClassByEncodedName(encodedClassName);
                m_mappedClassForCurrentCursor = m_objectStorage.GetDbMappedClass(m_identifiedClassForCurrentCursor);
                }

            IECInstance shallowInstance = m_identifiedClassForCurrentCursor.CreateInstance();
            ECDbSupport.ApplyDataRowToPropertyValueCollection (shallowInstance, row, m_mappedClassForCurrentCursor.Properties, m_mappedClassForCurrentCursor.HasSingletonStructureProperties);
            // Rows without a checksum get ids from the running sequence, for example
            // DistinctValue:1, DistinctValue:2 and so on over the cursor's lifetime.
            shallowInstance.InstanceId = "DistinctValue:" + GetCheckSum(row);
            shallowInstance.IsReadOnly = true;

            return shallowInstance;
            }

		/// <summary>
		/// Uses a checksum attached to the row when one is present; the cast to uint keeps the bits
		/// of a negative value. Otherwise the next value of m_idSequence is used, starting at 1.
		/// </summary>
		uint GetCheckSum (IECDataRow container)
			{
			int checksum;
			if (NamedValueAccessor<ECCursorModifiersHashCodeHelper,int>.TryGetFrom(container, out checksum))
				return (uint) checksum;

			return ++m_idSequence;
			}

        /// <summary>
        /// Refills the cache when it is empty. The first row may move on to the next query, but the
        /// rows after it are read without crossing. At most m_fetchCount rows make a batch; for
        /// example, with a fetch size of 100 and 250 unique rows, the batches hold 100, 100 and 50
        /// rows.
        /// </summary>
        IECInstance ReadDeep ()
            {
            IECDataRow currRow = null;
            IECLockInfo currLockInfo = null;
            // Loops again if RetrieveObjects returns an empty list.
            while (null == m_resultCache || 0 == m_resultCache.Count)
                {
                IList rows = new ArrayList ();
                IList lockInfos = new ArrayList ();
                IList propertiesToInclude = null;   // Criteria for limiting properties, if the query carries one.
                currRow = ReadCurrentRow (out currLockInfo, out propertiesToInclude);
                while (null != currRow && IsDuplicate (currRow))
                    currRow = ReadCurrentRow (out currLockInfo, out propertiesToInclude);

                // No non-duplicate row is left in any query, so the results are exhausted.
                if (null == currRow)
                    return null;

                rows.Add (currRow);
                lockInfos.Add (currLockInfo);
                // The criteria of the batch's first row apply to the whole batch.
                IList batchPropertiesToInclude = propertiesToInclude;

                for (int rowIndex = 1; rowIndex < m_fetchCount; rowIndex++)
                    {
                    currRow = ReadCurrentRow (false, out currLockInfo, out propertiesToInclude);
                    while (null != currRow && IsDuplicate (currRow))
                        currRow = ReadCurrentRow (out currLockInfo, out propertiesToInclude);
                    if (null == currRow)
                        break;
                    rows.Add (currRow);
                    lockInfos.Add (currLockInfo);
                    }

                // Only the OnlyChildren bit of the modifiers is passed on, together with the
                // simple-properties flag and the batch criteria.
                if (0 < rows.Count)
                    // Pass along limit criteria info to construct partial populations.
                    m_resultCache = m_objectStorage.RetrieveObjects (rows, lockInfos, m_cursorModifiers & ECCursorModifiers.OnlyChildren, m_populateOnlySimpleProperties, batchPropertiesToInclude);
                }

            // Taking from the front keeps instances in row order.
            IECInstance result = m_resultCache[0] as IECInstance;
            m_resultCache.RemoveAt(0);

            // don't use the property accessor since we know LockInfo may not be there
            this.m_lastLockInfo = result.ExtendedData["IECLockInfo"] as IECLockInfo;

            // Lock info travels in the instance's ExtendedData; it is moved into m_lastLockInfo so
            // that LockInfo can report it and the caller does not see it on the instance.
            if (null != this.m_lastLockInfo)
                result.ExtendedData.Remove("IECLockInfo");

            return result;
            }

		bool IsDuplicate (IECDataRow currRow)
			{
			string idOnly, encodedClassName;
			return IsDuplicate(currRow, out idOnly, out encodedClassName);
			}

        /// <summary>
        /// Maps each id to the encoded classes already seen for it. It is created on the first row
        /// and kept for the cursor's lifetime, so the same id and class coming from two queries is
        /// returned only once.
        /// </summary>
        IDictionary<string, IList<string>> m_rowsRead;

        /// <summary>
        /// A row without a recognised class column never counts as a duplicate. Example: id 42 with
        /// class A gives false, then 42 with A gives true, and 42 with B gives false.
        /// </summary>
        bool IsDuplicate (IECDataRow currRow, out string id, out string encodedClass)
            {
            if (!TryExtractClassNameAndId(currRow, out id, out encodedClass))
                return false;

            IList<string> listOfClassesForId;

            if (null != m_rowsRead)
                {
                // We have read at least one row
                if (m_rowsRead.TryGetValue (id, out listOfClassesForId))
                    {
                    // An row with the same id has already been read
                    if (listOfClassesForId.Contains(encodedClass))
                        {
                        // An row of the same class that previously found
                        return true;
                        }
                    else
                        {
                        // An row of a different class
                        listOfClassesForId.Add(encodedClass);
                        return false;
                        }
                    }
                else
                    {
                    // This row id and class haven't been previously read
                    listOfClassesForId = new List<string>();
                    listOfClassesForId.Add(encodedClass);
                    m_rowsRead.Add (id, listOfClassesForId);
                    return false;
                    }
                }
            else
                {
                // The first row ever read
                m_rowsRead = new Dictionary<string, IList<string>>();
                listOfClassesForId = new List<string>();
                listOfClassesForId.Add(encodedClass);
                m_rowsRead.Add (id, listOfClassesForId);
                return false;
                }
            }

        /// <summary>
        /// The columns before the class column form the id, joined with the InstanceIdConverter
        /// delimiter. For example, with the class column at index 2, the id is column 0, the
        /// delimiter and column 1, and the class is column 2. A class index of 0 or less gives
        /// false.
        /// </summary>
        internal static bool TryExtractClassNameAndId (IECDataRow currRow, out string id, out string encodedClass)
            {
            encodedClass = string.Empty;
            id = string.Empty;
            int classIndex = GetClassNameColumnIndex (currRow.RowDefinition);
            if (0 >= classIndex)
                return false;
            encodedClass = currRow.GetString(classIndex);
            string delimiter = InstanceIdConverter.Default.Delimiter;
            System.Text.StringBuilder builder = new System.Text.StringBuilder (currRow.GetString(0));
            for (int index = 1; index < classIndex; index++)
                {
                builder.Append (delimiter);
				builder.Append(currRow.GetString(index));
                }
            id = builder.ToString();
            return true;
            }

        /// <summary>
        /// The class column is the first column with a null or empty table name. Columns before it
        /// have table names and make up the id.
        /// </summary>
        static int GetClassNameColumnIndex (IECDataRowDefinition rowDef)
            {
            IList cols = rowDef.Columns;
            int numCols = cols.Count;
            int index = 0;
            bool emptyNameFound = false;     // Only set if we can't find ECTopoRelation... as ambiguity solver.
            for (index = 0; index < numCols; index++)
                {
                IECColumnDefinition colDef = cols[index] as IECColumnDefinition;
                // An entry that is not a column definition stops the scan without marking a class
                // column.
                if (null == colDef)
                    break;
                string tName = colDef.TableName;
                if (null == tName || 0 == tName.Length)
                    {
                    emptyNameFound = true;
                    break;
                    }
                }
            // Index 0 arises when the first column has no table name, is not a column definition,
            // or there are no columns. In that case, a second column whose name, with quotes
            // trimmed, ends in one of the topology names is taken as the class column.
            if (0 == index)
                { // We only get here if previous search found nothing or only something with a table name.
                IECColumnDefinition colDef = cols[1] as IECColumnDefinition;
                string cName = colDef.ColumnName.Trim("'".ToCharArray());
                if (cName.EndsWith("ECTopoRelation") ||
                    cName.EndsWith("ECTopoRelationalNode") ||
                    cName.EndsWith("ECTopoRelationalEdge") ||
                    cName.EndsWith("ECTopoRelationalFace"))
                    {
                    return 1;
                    }
                }
            // For example, columns Id (table T) and ClassName (no table) give 1. A first column
            // without a table name gives 0, which TryExtractClassNameAndId rejects.
            if (emptyNameFound)
                return index;

            return -1;  // We don't recognize the colDef as the ClassName.
            }

        public static IECInstanceCursor Empty
            {
            get
                {
                // Returns a shared cursor instance rather than a new one.
                return EmptyInstanceCursor.Singleton;
                }
            }

		#region IECInstanceReferenceCursor Members

		/// <summary>
		/// Reads references without shallow or deep modes and without batching. Duplicate rows are
		/// skipped, and the class is resolved from the encoded name.
		/// </summary>
		public IECInstanceReference ReadReference()
			{
			IECInstanceReference instanceRef = null;
			m_lastLockInfo = null;
			bool processed = false;

			if (null != this.ReadingObjectReference)
				{
                ECReadingObjectReferenceEventArgs args = new ECReadingObjectReferenceEventArgs();
				this.ReadingObjectReference (this, args);
				processed = args.Cancel;
				instanceRef = args.Result;
                }

			if (!processed)
				{
				IList ignoredPropertiesToInclude;
				// Lock info is written straight into m_lastLockInfo.
				IECDataRow currRow = ReadCurrentRow(out m_lastLockInfo, out ignoredPropertiesToInclude);
				if (null == currRow)
					return instanceRef;

				string id;
				string fullClass;
				// Keep reading until you find a row that doesn't match any retrieved previously
				while (IsDuplicate(currRow, out id, out fullClass))
					{
					currRow = ReadCurrentRow(out m_lastLockInfo, out ignoredPropertiesToInclude);
					if (null == currRow)
						return instanceRef;
					}

				string className, schemaName;
				// A schema prefix selects the matching referenced schema, and no prefix selects
				// the storage's own schema. An unmatched prefix leaves the class null.
				ECObjects.ECObjects.ParseClassName (out className, out schemaName, fullClass);
				IECClass recordedClass = null;
				if (null == schemaName || String.Empty == schemaName)
					recordedClass = m_objectStorage.m_schema.GetClass (fullClass);
				else
					{
					foreach (IECSchema refSchema in m_objectStorage.m_schema.GetReferencedSchemas())
						{
						if (schemaName == refSchema.NamespacePrefix)
							{
							recordedClass = refSchema.GetClass(className);
							break;
							}
						}
					}

					instanceRef = new ECInstanceReference (id, recordedClass);
 
				}

			if (null != this.ReadObjectReference)
				{
                ECReadObjectReferenceEventArgs args = new ECReadObjectReferenceEventArgs ();
				args.Result = instanceRef;
				this.ReadObjectReference (this, args);
				}

			return instanceRef;
			}

		#endregion

		#region IECInstanceCursor Members

		/// <summary>
		/// Closing handlers run before any cursor is closed, and Closed handlers run after the
		/// storage and the queue are dropped.
		/// </summary>
		public void Close()
			{
			if (null != this.Closing)
				this.Closing (this, new EventArgs());

			if (null != m_currentCursor)
				{
				m_currentCursor.Close();
				m_currentCursor = null;
				// Cursors that unlock or delete execute each remaining query and close it at once,
				// so its effects happen even though its rows are never read. This drain happens
				// only while a cursor is open.
				if (0 != (int)(m_cursorModifiers & (ECCursorModifiers.Unlock | ECCursorModifiers.OnlyUnlock | ECCursorModifiers.Delete)))
					{
					// Drain completely to avoid concurrency issues. Call to clean old locks, etc. as necessary.
					while (0 < m_queries.Count)
						{
						lock (m_objectStorage.RelationalStorageSession)
							{
							m_currentCursor = m_objectStorage.RelationalStorageSession.ExecuteQuery (m_queries[0] as IECQueryDefinition, m_noLockQueries.Contains(m_queries[0]) ? m_noLockCursorModifiers : m_cursorModifiers);
							if (null != m_currentCursor)
								m_currentCursor.Close();
							}
						m_queries.RemoveAt(0);
						}
					}
				}

			// With the storage gone, ReadCurrentRow returns null at once.
			m_queries = null;
			m_objectStorage = null;

			if (null != this.Closed)
				this.Closed (this, new EventArgs());
			}

		#endregion

		/// <summary>
		/// Passes -1 as the result count.
		/// </summary>
		internal ECInstanceCursor(ECObjectToRelationalStorage objectStorage, IList queries, IList noLockQueries, ECCursorModifiers modifiers, ExecutionController controller)
            : this (objectStorage, queries, noLockQueries, modifiers, -1, controller)
            {
            }

        /// <summary>
        /// The finalizer only marks the object disposed, since Close would touch other managed
        /// objects during finalization.
        /// </summary>
        ~ECInstanceCursor ()
            {
            Dispose (false);
            }

        public void Dispose ()
            {
            Dispose(true);
            System.GC.SuppressFinalize (this);
            }

        private bool m_isDisposed;

        /// <summary>
        /// Calls after the first do nothing, and Close runs only from an explicit Dispose.
        /// </summary>
        private void Dispose (bool disposing)
            {
            if (m_isDisposed)
                return;

            if (disposing)
                Close();

            m_isDisposed = true;
            }

        internal ECInstanceCursor(ECObjectToRelationalStorage objectStorage, IList queries, IList noLockQueries, ECCursorModifiers modifiers, int resultCount, ExecutionController controller)
        {
            m_objectStorage = objectStorage;
            m_queries = queries;
            m_noLockQueries = noLockQueries;
            m_cursorModifiers = modifiers;
            // For example, modifiers Delete and OnlyChildren give OnlyChildren for no-lock
            // queries.
            m_noLockCursorModifiers = modifiers & (~(ECCursorModifiers.Unlock | ECCursorModifiers.OnlyUnlock | ECCursorModifiers.Delete));
            m_currentCursor = null;
            m_identifiedClassForCurrentCursor = null;
            m_idSequence = 0;

            m_resultCount = resultCount;

            // Identify at startup, since modifiers do not change.
            m_populateOnlySimpleProperties = 0 < ((int)modifiers & ((int)ECCursorModifiers.OnlySimpleProperties));

            if (null != controller)
                controller.CancelRequested += new EventHandler<CancelRequestedEventArgs> (this.HandleCancelRequested);

            m_isCancelled = false;
        }

        /// <summary>
        /// Also called from the catch in ReadCurrentRow with null arguments.
        /// </summary>
        void HandleCancelRequested (object sender, CancelRequestedEventArgs e)
            {
            lock (this)
                m_isCancelled = true;
            }

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        private ECInstanceCursor ()
            {
            }

        /// <summary>
        /// Instances built by ReadDeep and not yet returned. While it is non-empty, Read serves it
        /// regardless of the head query.
        /// </summary>
        IList m_resultCache;

		public int ResultCount
			{
			get { return m_resultCount; }
			}

		/// <summary>
		/// Null after ReadShallow, because Read resets it and only ReadDeep and ReadReference set
		/// it.
		/// </summary>
		public IECLockInfo LockInfo
			{
			get { return m_lastLockInfo; }
			}

    }
}
