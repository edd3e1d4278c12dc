using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Utility;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;



namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Implements an IECStorage that stores the ECObject in a database.
    /// Currently ObjectToRelationalStorage only supports having one database connection per mapping.
    /// This is a consequence of how ECORelObjectMaps are currently defined and stored.
    /// </summary>
    public partial class ECObjectToRelationalStorage : 
                    ECStorage, 
                    IECObjectToRelationalStorage,  
                    IECObjectToPermanentStorage, 
                    IECDump, 
                    IECUpdateableStorage,
                    IECInsertableStorage,
                    IECDeleteableStorage,
                    IECRetrieveableStorage,
                    IECLogicalGroupHandler,
                    IECQueryableStorage,
                    IECVersionedStorage,
                    IECFilterableSchemaStorage,
                    IECSchemaStorage,
                    IECSpatialStorage2,
                    IECSpatialStorage,
                    IECTemporalStorage,
                    IECSpatialDataAssociationProvider,
                    IECValidatingStorage,
                    IECGISPropertyStorage
    {
        protected IECRelationalStorageSession           m_relationalStorageSession;
        internal protected IECSchema                    m_schema;
        protected IDictionary                           m_mappedClasses;
        protected IDictionary                           m_topoLayerTables;
        private IECSchemaObjectId[]                     m_allowedSchemaObjects;
        private ICollection<string>                     m_supportedGeometryTypes;
        private DateTime                                m_oldStartDate;
        private DateTime                                m_oldEndDate;

        // The handlers of the storage's events (the events are declared with their accessors).
        private ECDeletingObjectEventHandler            u;
        private ECDeletedObjectEventHandler             v;
        private ECInsertingObjectEventHandler           w;
        private ECInsertedObjectEventHandler            z;
        private ECUpdatingObjectEventHandler            aa;
        private ECUpdatedObjectEventHandler             ab;
        private ECRetrievingObjectEventHandler          ac;
        private ECRetrievedObjectEventHandler           ad;
        private ECExecutingQueryEventHandler            ae;
        private ECExecutedQueryEventHandler             af;
        private ECValidatedObjectEventHandler           ag;
        private ECValidatingObjectEventHandler          ah;

        const string EC_CHANGEABLE_GEOMETRY_TYPE_NAME   = "ECChangeableGeometry";

        /// <summary>
        /// The name of the bind object for the instance ID, not otherwise identified.
        /// </summary>
        const string INSTANCE_ID_BIND_NAME              = "pk";

        /// <summary>
        /// The name of the bind object for the fully qualified classname ID, not otherwise identified.
        /// </summary>
        const string CONTAINER_ID_BIND_NAME             = "fk";

        /// <summary>
        /// Prefix of the name of a bind object for the value in a where clause. The actual name is this string prefix
        /// followed by an integer - e.g., "wcbv3".
        /// </summary>
        const string WHERE_CLAUSE_BIND_NAME_PREFIX      = "wcbv";

        /// <summary>
        /// Indicator of a select on which DISTINCT is to be applied, rather than a list of property names.
        /// </summary>
        internal const string   DISTINCT_VALUE_PREFIX   = "DistinctValue:";

        /// <summary>
        /// Use this Environment Variable (i.e., at the command prompt, "set ECSDK_STRUCT_FETCH_COUNT={value}") to
        /// define the number of primitive or enum struct properties to bulk retrieve from the database. If not
        /// set or set to an invalid value, the default value of 100 will be used.
        /// </summary>
        /// <returns>Integer Value</returns>
        static private int InitFetchCount()
        {
            // Attempt to read from the environment.
            string environmentValue = Environment.GetEnvironmentVariable("ECSDK_STRUCT_FETCH_COUNT");
            int executeScalarAsyncFetch;
            // If the value exists, and converts to an integer then use it.
            if ((null != environmentValue) && int.TryParse(environmentValue, out executeScalarAsyncFetch) && (0 < executeScalarAsyncFetch))
            {
                return executeScalarAsyncFetch;
            }
            // otherwise return the default fetch count.
            return 100;
        }

        /// <summary>
        /// Use this Environment Variable (i.e., at the command prompt, "set ECSDK_USE_MULTITHREADED_INSTANCE_CURSOR={value}") to
        /// define whether to use multithreaded instance cursor (a.k.a. secondary connection to DB). If not
        /// set or set to an invalid value, the default value of 0 (do not use multithreaded instance cursor) will be used.
        /// </summary>
        /// <returns>Bool Value</returns>
        static private bool InitMultiThreadedInstanceCursorFlag()
        {
            // Attempt to read from the environment.
            string environmentValue = Environment.GetEnvironmentVariable("ECSDK_USE_MULTITHREADED_INSTANCE_CURSOR");
            bool suggestMultithreadedInstanceCursor;
            // If the value exists, and converts to a boolean then use it.
            if ((null != environmentValue) && bool.TryParse(environmentValue, out suggestMultithreadedInstanceCursor))
            {
                return suggestMultithreadedInstanceCursor;
            }
            // otherwise do not use the multithreaded instance cursor.
            return false;
        }

        /// <summary>
        /// Gets the associated data path for the highest priority associated data.
        /// </summary>
        /// <value>The associated data path for the highest priority associated data if there 
        /// are any associated data; otherwise, <c>null</c> if there are no associated data.</value>
        public string AssociatedDataPath
        {
            get
            {
                // Data association is handled by the session. A session that does not provide it
                // causes NotImplementedException.
                IECSpatialDataAssociationProvider dataAssociationProvider = m_relationalStorageSession as IECSpatialDataAssociationProvider;
                if (dataAssociationProvider == null)
                {
                    throw new NotImplementedException();
                }

                return dataAssociationProvider.AssociatedDataPath;
            }

            set
            {
                IECSpatialDataAssociationProvider dataAssociationProvider = m_relationalStorageSession as IECSpatialDataAssociationProvider;
                if (dataAssociationProvider == null)
                {
                    throw new NotImplementedException();
                }

                dataAssociationProvider.AssociatedDataPath = value;
            }
        }


        /// <summary>
        /// Gets the associated data type for the highest priority associated data.
        /// </summary>
        /// <value>The associated data type for the highest priority associated data if there
        /// are any associated data; otherwise, <c>null</c> if there are no associated data.</value>
        public string AssociatedDataType
        {
            get
            {
                IECSpatialDataAssociationProvider dataAssociationProvider = m_relationalStorageSession as IECSpatialDataAssociationProvider;
                if (dataAssociationProvider == null)
                {
                    throw new NotImplementedException();
                }

                return dataAssociationProvider.AssociatedDataType;
            }
            set
            {
                IECSpatialDataAssociationProvider dataAssociationProvider = m_relationalStorageSession as IECSpatialDataAssociationProvider;
                if (dataAssociationProvider == null)
                {
                    throw new NotImplementedException();
                }

                dataAssociationProvider.AssociatedDataType = value;
            }
        }


        /// <summary>
        /// Gets supported data types for which this provider knows how to get data.
        /// </summary>
        /// <value>An array of supported data type; should never be <c>null</c>.</value>
        public string[] SupportedDataTypes
        {
            get
            {
                IECSpatialDataAssociationProvider dataAssociationProvider = m_relationalStorageSession as IECSpatialDataAssociationProvider;
                if (dataAssociationProvider == null)
                {
                    throw new NotImplementedException();
                }

                return dataAssociationProvider.SupportedDataTypes;
            }
        }

        /// <summary>
        /// The ECSchema corresponding to the persistence layer.
        /// </summary>
        public IECSchema ECSchema
        {
            get
            {
                // A RetrievingSchema handler can supply the schema itself. In that case no schema
                // is generated, but RetrievedSchema still fires in the finally block.
                bool genSchema = true;
                if (this.RetrievingSchema != null)
                {
                    ECRetrievingSchemaEventArgs args = new ECRetrievingSchemaEventArgs(null);
                    this.RetrievingSchema(this, args);

                    genSchema = !args.SchemaGeneratedByHandler;
                    if (!genSchema)
                        m_schema = args.GeneratedECSchema;
                }

                try
                {
                    if (genSchema)
                    {
                        if (m_relationalStorageSession == null)
                            return null;

                        // If the session has already generated the schema, return it.
                        if (m_schema != null)
                            return m_schema;

                        ECSchemaUpdater updater = new ECSchemaUpdater(m_relationalStorageSession);
                        updater.IncludeRelatedObjects = IncludeRelatedObjects;
                        updater.GeneratingClass += new ECGeneratingClassForSchemaEventHandler(PropagateGeneratingClass);
                        updater.GeneratedClass += new ECGeneratedClassForSchemaEventHandler(PropagateGeneratedClass);

                        m_schema = updater.Update(m_schema, AllowedSchemaObjects);
                    }
                }
                finally
                {
                    // If there are in fact registered RetrievedSchema handlers then process them
                    if (this.RetrievedSchema != null)
                    {
                        ECRetrievedSchemaEventArgs args = new ECRetrievedSchemaEventArgs(m_schema);
                        this.RetrievedSchema(this, args);
                        if (args.SchemaUpdatedByHandler)
                        {
                            m_schema = args.GeneratedECSchema;
                        }
                    }
                }

                return m_schema;
            }
        }


        /// <summary>
        /// Refreshes the storage - typically after the schema has been changed.
        /// </summary>
        public void Refresh(IECSchema schema, IExtendedParameters extendedParameters)
        {
            // The mapped-class cache is rebuilt so that mappings from the previous schema are not
            // reused.
            m_schema = schema;
            m_mappedClasses = new Hashtable();
        }


        /// <summary>
        /// Identifies whether the underlying storage supports geometric source properties
        /// </summary>
        public bool SupportsGeometricProperties
        {
            get { return m_relationalStorageSession.SupportsGeometricProperties; }
        }

        /// <summary>
        /// RetrievingSchema event that is fired when the schema is about to be retrieved.
        /// </summary>
        public event ECRetrievingSchemaEventHandler RetrievingSchema;

        /// <summary>
        /// RetrievedSchema event that is fired after the schema is retrieved.
        /// </summary>
        public event ECRetrievedSchemaEventHandler RetrievedSchema;


        /// <summary>
        /// GeneratingClass event that is fired when generation of a particular class is about to start.
        /// </summary>
        public event ECGeneratingClassForSchemaEventHandler GeneratingClass;


        /// <summary>
        /// GeneratedClass event that is fired when generation of a particular class is done.
        /// </summary>
        public event ECGeneratedClassForSchemaEventHandler GeneratedClass;

        private void PropagateGeneratingClass(IECSchemaStorage eventGenerator, ECGeneratingClassForSchemaEventArgs args)
        {
            if (this.GeneratingClass != null)
            {
                this.GeneratingClass(this, args);
            }
        }

        private void PropagateGeneratedClass(IECSchemaStorage eventGenerator, ECGeneratedClassForSchemaEventArgs args)
        {
            if (this.GeneratedClass != null)
            {
                this.GeneratedClass(this, args);
            }
        }


         /// <summary>
		/// Identifies whehter the underlying storage supports queries as defined in the IECQueryDefinition interface.
		/// </summary>
        public bool SupportsQueryType(Type criteriaType)
        {
            bool retVal = false;

            if (this.RelationalStorageSession != null)
            {
                retVal = this.RelationalStorageSession.SupportsQueryType(criteriaType);
            }

            return retVal;
        }

        /// <summary>
        /// Defines whether the class is updateable throug this persistant storage.
        /// </summary>
        /// <param name="classDef">The class to check if it is updatable.</param>
        /// <returns>true id the class can be updated.</returns>
        public virtual bool IsUpdateable(IECClass classDef)
        {
            // A class counts as updatable exactly when its table can be queried.
            return IsQueryable(classDef);
        }


        /// <summary>Checks to see if the database backing an ECClass has the table defined by the ECClass</summary>
        /// <param name="classDef">ECClass to check against the database</param>
        /// <remarks>If you pass in null you will get an exception thrown</remarks>
        /// <returns>Boolean indicating the table can be queried if true.</returns>
        public virtual bool IsQueryable(IECClass classDef)
        {
            // The session must be set before a class can be checked.
            if (m_relationalStorageSession == null)
                throw new ArgumentNullException("m_relationalStorageSession");

            ECDbMappedClass mappedClass = GetDbMappedClass(classDef, m_mappedClasses, m_relationalStorageSession);         
            if (mappedClass == null)
                return false;
            ECDbTableInfo primaryTable = mappedClass.PrimaryTable;
            if (primaryTable == null)
                return false;
            string tableName = primaryTable.TableName;
            // Each part of a possibly qualified name is quoted so the probe query works with
            // case-sensitive or reserved table names.
            tableName = QuoteIdentifierIfNecessary(tableName);
            // This query returns valid results if the table exists in the database.
            try
            {
                // MAX(0) returns exactly one row even from an empty table. So the statement
                // succeeds whenever the table exists and can be read, and any exception is treated
                // as "not queryable".
                string query = "select MAX(0) from " + tableName;
                // This will only fail if the query cannot be constructed
                m_relationalStorageSession.ExecuteNonQuery(query);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        static string QuoteIdentifierIfNecessary(string identifier)
        {
            // This splits an identifier of up to three parts at its last unquoted dot and quotes
            // each part separately. For example, s.t becomes "s"."t". A name with more than three
            // parts keeps its leading parts together in the first piece.
            int splitPoint = GetSplitPoint(identifier);
            if (0 <= splitPoint)
            {
                string tmp = identifier.Substring(0, splitPoint);
                string last = identifier.Substring(splitPoint+1);
                // This splits the leading part a second time so that a three-part name such as
                // db.schema.table quotes all three pieces.
                int sp2 = GetSplitPoint(tmp);
                if (0 <= sp2)
                {
                    string first = tmp.Substring(0, sp2);
                    string second = tmp.Substring(sp2+1);
                    return QuoteIfNecessary(first)+'.'+QuoteIfNecessary(second)+'.'+QuoteIfNecessary(last);
                }
                return QuoteIfNecessary(tmp)+'.'+QuoteIfNecessary(last);
            }
            return QuoteIfNecessary(identifier);
        }

        static int GetSplitPoint(string identifier)
        {
            int splitPoint = identifier.LastIndexOf(".");
            // LastIndexOf returns -1 when there is no dot and 0 when the dot is the first
            // character; both values are returned unchanged. So "name" gives -1, and ".name" gives
            // 0, which the caller treats as a split at position 0.
            if (1 > splitPoint)                         // 1 (not 0) is intentional - remember 'if'!
            {
                return splitPoint;                      // no split point (-1) or split point is part of an fqn (first char is a quote)
            }
            // When the last quote comes after the last dot, that dot is inside a quoted part. For
            // example, in schema."a.b" the dot between a and b must not be used as the split
            // point.
            int lastQuote = identifier.LastIndexOf('"');
            if (splitPoint < lastQuote)
            {
                // This finds the opening quote that matches the last closing quote. The search
                // starts one character before the closing quote so it does not find the same quote
                // again.
                int firstQuote = identifier.LastIndexOf('"', lastQuote - 1);
                if (firstQuote < 0)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Unbalanced quotes in identifier [" + identifier + "]"));
                }
                // This returns the dot just before the opening quote of the quoted part. For
                // schema."a.b" it gives the index of the dot after "schema". It returns -1 if
                // nothing comes before the quoted part.
                return identifier.LastIndexOf('.', firstQuote - 1);
            }
            return splitPoint;
        }

        static string QuoteIfNecessary(string identifier)
        {
            // The first character is checked after trimming. An empty or all-blank part has no
            // character at index 0, so the check throws IndexOutOfRangeException.
            string theIdentifier = identifier.Trim();           // Trim off leading & trailing noise...
            // A part that already starts with a quote is returned as it is, so quoting the same
            // part twice does not double its quotes.
            if ('"' == theIdentifier[0])
            {
                return theIdentifier;                         // It's quoted already...
            }
            else
            {
                return '"' + theIdentifier + '"';
            }
        }

        /// <summary>
        /// Gets a cursor for all instances in teh persistant storage..
        /// </summary>
        /// <returns>An instance cursor for all instances.
        /// </returns>
        public virtual IECInstanceCursor GetInstanceCursor()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Constructs a default spatial reference for the specified property.
        /// </summary>
        /// <param name="ecClass">The class that contains the desired property.</param>
        /// <param name="property">The property whose default spatial reference is desired.</param>
        /// <returns>An OGC's spatial reference object.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="ecClass"/> or <paramref name="property"/> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException">If the property does not contain geometric data.</exception>
        public IOgcSpatialReference ConstructDefaultSpatialReference(IECClass ecClass, IECProperty property)
        {
            ECDbMappedClass dbMappedClass = GetDbMappedClass(ecClass);
            if (dbMappedClass == null)
                throw new ArgumentNullException("dbMappedClass");
            ECDbTableInfo tableInfo;
            ECDbPrimitivePropertyWithInstructions propInstance;
            // If the property is not mapped to a table and column, this returns null instead of
            // throwing.
            dbMappedClass.FindTableAndProperty(out tableInfo, out propInstance, property.Name, null);
            if (tableInfo == null || propInstance == null)
                return null;
            return m_relationalStorageSession.GetDefaultSpatialReference(new ECColumnDefinition(tableInfo.TableName, propInstance.ColumnName, propInstance.RelationalDataType, propInstance.ElementType, propInstance.ColumnType));
        }

        /// <summary>
        /// Constructs the default spatial extents for the specified property.
        /// </summary>
        /// <param name="ecClass">The class that contains the desired property.</param>
        /// <param name="property">The property whose extent is desired.</param>
        /// <returns>An OGC geometry object that describes the extents of the property.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="ecClass"/> or <paramref name="property"/> is <b>null</b>.</exception>
        /// <exception cref="ArgumentException">If the property does not contain geometric data..</exception>
        public IOgcGeometry ConstructExtents(IECClass ecClass, IECProperty property)
        {
            ECDbMappedClass dbMappedClass = GetDbMappedClass(ecClass);
            if (dbMappedClass == null)
                throw new ArgumentNullException("dbMappedClass");
            
            ECDbTableInfo tableInfo;
            ECDbPrimitivePropertyWithInstructions propInstance;
            dbMappedClass.FindTableAndProperty(out tableInfo, out propInstance, property.Name, null);
            if (tableInfo == null || propInstance == null)
                return null;

            return m_relationalStorageSession.GetColumnExtents(new ECColumnDefinition(tableInfo.TableName, propInstance.ColumnName, propInstance.RelationalDataType, propInstance.ElementType, propInstance.ColumnType));
        }

        /// <summary>
        /// Constructs the spatial extents for the properties in the class using the provided criteria.
        /// </summary>
        /// <param name="ecClass">The class that contains the desired geometry.</param>
        /// <param name="geometryProperty">The property whose extents are desired.</param>
        /// <param name="criteria">Query criteria to generate the extents.</param>
        /// <returns>An OGC geometry object that describes the extents of the geometry.</returns>
        public IOgcGeometry ConstructExtents(IECClass ecClass, IECProperty geometryProperty, IECCriteria criteria)
        {
            ECDbMappedClass dbMappedClass = GetDbMappedClass(ecClass);
            if (dbMappedClass == null)
                throw new ArgumentNullException("dbMappedClass");

            ECDbTableInfo tableInfo;
            ECDbPrimitivePropertyWithInstructions propInstance;
            dbMappedClass.FindTableAndProperty(out tableInfo, out propInstance, geometryProperty.Name, null);
            if (tableInfo == null || propInstance == null)
                return null;

            // The class selection is combined with AND with a clone of the caller's criteria. A
            // clone is used because simplifying rewrites the compound criteria in place.
            ECCompoundCriteria workingCriteria = new ECCompoundCriteria(ECCombinationOperations.COMBO_And);
            IECPropertySelectClassCriteria classCriteria = new ECPropertySelectClassCriteria(ecClass);
            classCriteria.PropertiesToInclude.Add(geometryProperty.Name);
            workingCriteria.CriteriaList.Add(classCriteria);
            if (criteria != null)
            {
                workingCriteria.CriteriaList.Add(criteria.Clone());
            }
            ECDbSupport.CriteriaSimplifyForExecution(workingCriteria);
            IList queries = CreateQueriesForSimplifiedCriteria(workingCriteria, m_schema, m_mappedClasses, m_relationalStorageSession);
            // An extent is computed from a single query. Criteria that expand to several class
            // queries are rejected.
            if (queries.Count != 1)
                throw new NotSupportedException("Criteria may contain only one IECClassCriteria.");

            ECQueryDefinition queryDef = queries[0] as ECQueryDefinition;
            // If we're storing through a temporary storage engine commit, we need to always
            // execute this query at the storage date.
            IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
            // Sessions that keep history run the extent query at the storage date. It is run as a
            // valid-time query or a transaction-time query, depending on what the criteria ask
            // for.
            if (temporalStorageSession != null)
            {
                bool isTransactionQuery = false,
                     isValidQuery = false;
                IsTemporalQuery(workingCriteria, out isTransactionQuery, out isValidQuery);
                if (isValidQuery)
                    temporalStorageSession.QueryAtValidDate(temporalStorageSession.StorageDate);
                else if (isTransactionQuery)
                    temporalStorageSession.QueryAtTransactionDate(temporalStorageSession.StorageDate);

            }
            // The first two selected columns are removed. The comments mark them as the instance
            // id and the class-name column, so only the geometry column reaches the extent query.
            // Removing them in a different order, or removing a different number, would leave
            // non-geometry columns in place.
            queryDef.Columns.RemoveAt(0); //instance id
            queryDef.Columns.RemoveAt(0); //fqn

            return m_relationalStorageSession.ExecuteSpatialExtentQuery(queryDef);
            
        }

        /// <summary>
        /// Gets or sets the storage date.
        /// </summary>
        public DateTime StorageDate
        {
            get
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                // Without a session that keeps history, this returns the current local time. The
                // start date falls back to MinValue, the end date to MaxValue, and sequenced
                // changes to true. Setters have no effect in that case.
                if (temporalStorageSession == null)
                    return DateTime.Now;

                return temporalStorageSession.StorageDate;
            }
            set
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                if (temporalStorageSession != null)
                    temporalStorageSession.StorageDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the valid start date.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                if (temporalStorageSession == null)
                    return DateTime.MinValue;

                return temporalStorageSession.StartDate;
            }
            set
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                if (temporalStorageSession != null)
                    temporalStorageSession.StartDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the valid end date.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                if (temporalStorageSession == null)
                    return DateTime.MaxValue;

                return temporalStorageSession.EndDate;
            }
            set
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                if (temporalStorageSession != null)
                    temporalStorageSession.EndDate = value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not a sequenced change is going to be performed next.
        /// The sequenced start and end dates will have effect only when this property is set
        /// to true.
        /// </summary>
        public bool MakeSequencedChanges
        {
            get
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                if (temporalStorageSession == null)
                    return true;

                return temporalStorageSession.MakeSequencedChanges;
            }
            set
            {
                IECTemporalStorageSession temporalStorageSession = this.RelationalStorageSession as IECTemporalStorageSession;
                if (temporalStorageSession != null)
                    temporalStorageSession.MakeSequencedChanges = value;
            }
        }



        static IECQueryDefinition CreateQueryForClassCriteria(IECQueryDefinition queryDef, ref ECDbMappedClass dbClass, IECClassCriteria classCriteria, IDictionary mappedClasses, IECRelationalStorageSession relationalStorageSession, ECCursorModifiers modifiers)
        {
            // When a query definition is passed in, dbClass must already refer to its mapped
            // class. No mapping lookup, shallow-modifier check or ORDER BY building happens in
            // that case.
            bool usedParameter = queryDef != null;
            if (null == queryDef)
            {
                IECClass ecClass = classCriteria.ClassDefinition;
                dbClass = GetDbMappedClass(ecClass, mappedClasses, relationalStorageSession);
                IECPropertySelectClassCriteria psClassCriteria = classCriteria as IECPropertySelectClassCriteria;
                bool distinct = (null != psClassCriteria) && psClassCriteria.Distinct;
                queryDef = CreateQueryForMappedClass(ecClass, dbClass, mappedClasses, relationalStorageSession, distinct);
                // A shallow query selects the class name as a literal instead of the full
                // precursor columns. Update-style cursor modifiers are rejected here, before any
                // columns are added.
                if (queryDef.Shallow)
                {
                    ValidateShallowCursorModifiers(modifiers, dbClass.PrimaryTable.TableName);
                }
            }
            // Bit 0x100 of the modifiers is tested directly. When it is clear, the columns that
            // CreateQueryForMappedClass selected are replaced. When it is set, the columns it
            // built, or the query that was passed in, are kept as they are.
            if (0 == (0x100 & (int)modifiers))                       // request that we retrieve all columns...
            {
                RemoveSelection(queryDef);                          // Remove the columns that CreateQueryForMappedClass added...
                IECPropertySelectClassCriteria psClassCriteria = classCriteria as IECPropertySelectClassCriteria;
                if ((null != psClassCriteria) && (0 < psClassCriteria.PropertiesToInclude.Count))
                {
                    AddSelectedColumnsToQuery(queryDef, dbClass, modifiers, psClassCriteria);
                }
                else
                {
                    AddAllColumnsToQuery(queryDef, dbClass, modifiers);           // ...and add the columns we actually want.
                }
            }
            // Callers can rely on RowSelectionData never being null on the returned query.
            if (null == queryDef.RowSelectionData)
                queryDef.RowSelectionData = new ECRowSelectionData();
            if (!usedParameter)         // if used query parameter, dbClass has already been set and is to be left alone
            {
                IECSortedClassCriteria sortedClassCriteria = classCriteria as IECSortedClassCriteria;
                if ((null != sortedClassCriteria) && (0 < sortedClassCriteria.SortInfo.Count))
                {
                    IECSortableStorageSession sortableStorageSession = relationalStorageSession as IECSortableStorageSession;
                    // If the session cannot sort, the standard SQL " asc" and " desc" keywords are
                    // used. Otherwise the session's own expressions are used, with a leading space
                    // added.
                    bool defaults = null == sortableStorageSession;
                    string ascendingClause = defaults ? " asc" : " " + sortableStorageSession.AscendingExpression;
                    string descendingClause = defaults ? " desc" : " " + sortableStorageSession.DescendingExpression;
                    StringBuilder orderByClauseBuilder = new StringBuilder();
                    ECDbTableInfo dbTableInfo = dbClass.PrimaryTable;
                    bool needsComma = false;
                    bool isSpatialStorageSession = relationalStorageSession != null && relationalStorageSession.SupportsGeometricProperties;
                    string orderByClauseSegment;
                    bool hasJoins = dbClass.Joins != null && 0 < dbClass.Joins.Count;
                    foreach (IECPropertySortInfo propSortInfo in sortedClassCriteria.SortInfo)
                    {
                        ECDbPrimitivePropertyWithInstructions primitiveProperty = null;
                        // With joins present, a sort property is looked up in every mapped table
                        // in dictionary order, and the first table that maps the name wins.
                        // Without joins, only the primary table is searched.
                        if (hasJoins)
                        {
                            foreach (ECDbTableInfo tableInfo in dbClass.Tables.Values)
                            {
                                primitiveProperty = tableInfo.Properties[propSortInfo.PropertyName] as ECDbPrimitivePropertyWithInstructions;
                                if (null != primitiveProperty)
                                    break;
                            }
                        }
                        else
                        {
                            primitiveProperty = dbTableInfo.Properties[propSortInfo.PropertyName] as ECDbPrimitivePropertyWithInstructions;
                        }
                        // A sort property that does not map to a primitive column is skipped
                        // without an error. needsComma is set only after a segment has been
                        // written, so a skipped entry does not leave a stray comma.
                        if (null != primitiveProperty)
                        {
                            if (needsComma)
                                orderByClauseBuilder.Append(", ");
                            orderByClauseSegment = primitiveProperty.TableName + "." + primitiveProperty.ColumnName;
                            // Length and area pseudo-properties have no real column of their own.
                            // On spatial sessions the ORDER BY uses the session's length or area
                            // expression over the class geometry column instead.
                            if (isSpatialStorageSession)
                            {
                                if (ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty == primitiveProperty.RelationalDataType)
                                    orderByClauseSegment = relationalStorageSession.GetLengthGeometricPropertySignature(primitiveProperty.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                                else if (ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty == primitiveProperty.RelationalDataType)
                                    orderByClauseSegment = relationalStorageSession.GetAreaGeometricPropertySignature(primitiveProperty.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                            }
                            orderByClauseBuilder.Append(orderByClauseSegment);
                            if (propSortInfo.Ascending)
                                orderByClauseBuilder.Append(ascendingClause);
                            else
                                orderByClauseBuilder.Append(descendingClause);
                            needsComma = true;
                        }
                    }
                    // If every sort property is skipped, this sets an empty ORDER BY string rather
                    // than leaving the clause unset.
                    queryDef.OrderByClause = orderByClauseBuilder.ToString();
                }
            }
            return queryDef;
        }

        static void ValidateShallowCursorModifiers(ECCursorModifiers modifiers, string context)
        {
            // Shallow queries only select a class-name literal and the primary key. For that
            // reason any update-related cursor modifier is reported as a user error naming the
            // table.
            if (0 != ((long)modifiers & (long)(ECCursorModifiers.ForUpdate | ECCursorModifiers.PartialUpdate | ECCursorModifiers.UpdateNonPersisted | ECCursorModifiers.UpdateAll)))
            {
                string errorMessage = ObjectToRelationalStorage.StringResourceManager.GetString("QueryShallowForUpdate");
                string fullError = string.Format(errorMessage, context);
                throw ThrowingPolicy.Apply(new UserFriendlyException(fullError));
            }
        }

        static void RemoveSelection(IECQueryDefinition queryDef)
        {
            int index = 0;
            IList selection = queryDef.Columns;
            // The index only advances when a column is kept, because RemoveAt shifts the rest of
            // the list down. Primary key columns and literal columns, which have an empty table
            // name, are kept. Everything else is removed.
            while (index < selection.Count)
            {
                IECColumnInfo info = selection[index] as IECColumnInfo;
                // A column whose TableName is null would throw here, since only an empty string is
                // expected for literal columns.
                if (info.IsPartOfPrimaryKey || (0 == info.TableName.Length))
                {
                    ++index;                                            // Don't remove it
                }
                else
                {
                    selection.RemoveAt(index);                          // Remove it
                }
            }
            return;
        }

        static IECQueryDefinition CreateQueryForMappedClass(IECClass ecClass, ECDbMappedClass dbClass, IDictionary mappedClasses, IECRelationalStorageSession relationalStorageSession, bool distinct)
        {
            ECDbTableInfo dbTableInfo = dbClass.PrimaryTable;
            IECQueryDefinition queryDef = new ECQueryDefinition();
            // The precursor columns are the instance id and class-name columns. A DISTINCT query
            // never gets them, because a per-row key would make every row distinct. It is marked
            // shallow and gets only the class-name literal, in single quotes.
            if (!distinct && AddPrecursorColumnsToQuery(ecClass.Name, dbTableInfo, queryDef))
            {
                queryDef.Distinct = false;
            }
            else
            {
                queryDef.Distinct = distinct;
                // Bind class-name.
                queryDef.Shallow = true;
                // The table name is empty so that RemoveSelection keeps this literal column.
                queryDef.Columns.Add(new ECColumnInfo("", "'" + ecClass.Name + "'", ECRelationalDataTypes.RELDATATYPE_String));
            }
            queryDef.Tables.Add(dbTableInfo.TableName);
            AddJoinsToQuery(queryDef, dbClass);
            return queryDef;
        }

        static void AddSelectedColumnsToQuery(IECQueryDefinition queryDef, ECDbMappedClass dbClass, ECCursorModifiers modifiers, IECPropertySelectClassCriteria psClassCriteria)
        {
            bool distinct = psClassCriteria.Distinct;
            IECClass ecClass = psClassCriteria.ClassDefinition;
            ECJoinManager ecJm = new ECJoinManager(ecClass.Schema);

            foreach (string propName in psClassCriteria.PropertiesToInclude)
            {
                // Property names that are not on the class, are mapped to an unknown table, or are
                // not primitive mappings are skipped without an error.
                IECProperty prop = ecClass[propName];
                if (null == prop)
                {
                    continue;
                }
                ECDbTableInfo dbTableInfo = null;
                if (ECJoinManager.IsJoinedProperty(prop))
                {
                    IECProperty rightProp = ecJm.GetRightProperty(prop);
                    string tableName = GetTableName(rightProp);
                    dbTableInfo = dbClass.Tables[tableName] as ECDbTableInfo;
                }
                else
                {
                    dbTableInfo = dbClass.PrimaryTable;
                }
                if (null == dbTableInfo)
                {
                    continue;
                }
                ECDbPrimitivePropertyWithInstructions dbPropWI = dbTableInfo.Properties[propName] as ECDbPrimitivePropertyWithInstructions;
                if (null == dbPropWI)
                {
                    continue;
                }
                string columnName = dbPropWI.ColumnName;
                int pos = dbTableInfo.DataRowDefinition.GetColumnIndexByName(columnName);
                IECColumnDefinition colDef = dbTableInfo.DataRowDefinition.Columns[pos] as IECColumnDefinition;
                // DISTINCT cannot compare binary, geometry, large text or array values, so those
                // columns are left out of distinct selections.
                if (distinct && !IsPermittedInDistinctQuery(colDef))
                {
                    // Binaries not allowed: Postgres blows up ("Could not determine a suitable comparison operation for type bytea")
                    continue;
                }
                // This skips a property whose mapping no longer matches the column definition
                // found by name. That avoids selecting a column under the wrong property.
                if ((0 != String.Compare(dbPropWI.TableName, colDef.TableName)) || (0 != String.Compare(dbPropWI.ColumnName, colDef.ColumnName)))
                {
                    continue;
                }
                // When adjustments are deferred, only simple columns are selected, and the derived
                // geometry scale and rotation columns are not added.
                if (0 != ((int)modifiers & (int)ECCursorModifiers.DeferPropertyAdjustments))
                {
                    AddColumnDefIfSimple(queryDef, colDef);
                }
                else
                {
                    queryDef.Columns.Add(colDef);
                    // Here we are adding child columns for <XScale>, <YScale> and <Rotation> if the parent property is
                    // of type ECRelationalDataTypes.RELDATATYPE_Geometry or ECRelationalDataTypes.RELDATATYPE_Geography
                    if ((ECRelationalDataTypes.RELDATATYPE_Geometry == colDef.DataType) ||
                        (ECRelationalDataTypes.RELDATATYPE_Geography == colDef.DataType))
                    {
                        // Geometry and geography columns bring their derived scale and rotation
                        // columns with them, when those are mapped. They are looked up by
                        // appending the suffix to the property name.
                        string[] otherDerivedProperties = { "<XScale>", "<YScale>", "<Rotation>" };
                        foreach (string otherProp in otherDerivedProperties)
                        {
                            ECDbPrimitivePropertyWithInstructions otherPropWI = (ECDbPrimitivePropertyWithInstructions)dbClass.Properties[dbPropWI.PropertyName + otherProp];
                            if (otherPropWI != null)
                            {
                                int otherPos = dbTableInfo.DataRowDefinition.GetColumnIndexByName(otherPropWI.ColumnName);
                                IECColumnDefinition otherColDef = dbTableInfo.DataRowDefinition.Columns[otherPos] as IECColumnDefinition;
                                queryDef.Columns.Add(otherColDef);
                            }
                        }
                    }
                }
            }
            // The criteria are stored on the query so that later row processing can see which
            // properties were requested.
            queryDef.ExtendedDataValueSetter.Add("IECPropertySelectClassCriteria", psClassCriteria);
            return;
        }

        static string GetColumnName(IECProperty prop)
        {
            ECDbMappingInfo dbMapInfo = new ECDbMappingInfo();
            ECDbMappedClass.ExtractDbMappingInfoFromCustomAttributes(dbMapInfo, prop);
            return dbMapInfo.ColumnName;
        }
        static string GetTableName(IECProperty prop)
        {
            IECClass propClass = prop.ClassDefinition;
            ECDbMappingInfo dbMapInfo = new ECDbMappingInfo();
            ECDbMappedClass.ExtractDbMappingInfoFromCustomAttributes(dbMapInfo, propClass);
            return dbMapInfo.TableName;
        }

        static bool IsPermittedInDistinctQuery(IECColumnDefinition columnDef)
        {
            bool isPermitted;
            // The default case also allows any data type that is not listed, so a new relational
            // type is included in DISTINCT queries unless it is added to the excluded group.
            switch (columnDef.DataType)
            {
                case ECRelationalDataTypes.RELDATATYPE_Binary:
                case ECRelationalDataTypes.RELDATATYPE_Geometry:
                case ECRelationalDataTypes.RELDATATYPE_Unsupported:
                case ECRelationalDataTypes.RELDATATYPE_Unknown:
                case ECRelationalDataTypes.RELDATATYPE_TopoGeometry:
                case ECRelationalDataTypes.RELDATATYPE_NumberList:
                case ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod:
                case ECRelationalDataTypes.RELDATATYPE_RasterGeometry:
                case ECRelationalDataTypes.RELDATATYPE_LargeString:
                case ECRelationalDataTypes.RELDATATYPE_Geography:
                case ECRelationalDataTypes.RELDATATYPE_Array:
                    {
                        isPermitted = false;
                        break;
                    }
                case ECRelationalDataTypes.RELDATATYPE_String:
                case ECRelationalDataTypes.RELDATATYPE_Integer:
                case ECRelationalDataTypes.RELDATATYPE_Double:
                case ECRelationalDataTypes.RELDATATYPE_Date:
                    {
                        isPermitted = true;
                        break;
                    }
                default:
                    {
                        isPermitted = true;
                        break;
                    }
            }
            return isPermitted;
        }

        /// <summary>
        /// This adds the column only if its type is not one of the complex or large types. It uses
        /// the same excluded list as IsPermittedInDistinctQuery.
        /// </summary>
        static void AddColumnDefIfSimple(IECQueryDefinition queryDef, IECColumnDefinition columnDef)
        {
            switch (columnDef.DataType)
            {
                case ECRelationalDataTypes.RELDATATYPE_Binary:
                case ECRelationalDataTypes.RELDATATYPE_Geometry:
                case ECRelationalDataTypes.RELDATATYPE_Unsupported:
                case ECRelationalDataTypes.RELDATATYPE_Unknown:
                case ECRelationalDataTypes.RELDATATYPE_TopoGeometry:
                case ECRelationalDataTypes.RELDATATYPE_NumberList:
                case ECRelationalDataTypes.RELDATATYPE_ValidTimePeriod:
                case ECRelationalDataTypes.RELDATATYPE_RasterGeometry:
                case ECRelationalDataTypes.RELDATATYPE_LargeString:
                case ECRelationalDataTypes.RELDATATYPE_Geography:
                case ECRelationalDataTypes.RELDATATYPE_Array:
                    {
                        break;
                    }
                default:
                    {
                        queryDef.Columns.Add(columnDef);
                        break;
                    }
            }
            return;
        }

        static void AddAllColumnsToQuery(IECQueryDefinition queryDef, ECDbMappedClass dbClass, ECCursorModifiers modifiers)
        {
            ECDbTableInfo dbTableInfo = dbClass.PrimaryTable;
            // Bit 0x80 of the modifiers limits the selection to simple column types. This applies
            // to the primary table and to every joined table.
            bool simpleOnly = 0 != (0x80 & (int)modifiers);
            AddColumnsForTable(queryDef, dbTableInfo, simpleOnly);

            if (null == dbClass.Joins)
            {
                return;
            }

            // Joined tables are added in the order of the joins. Each join's right-hand table must
            // be present in dbClass.Tables, otherwise AddColumnsForTable throws on a null table.
            foreach (ECTableJoinDefinition tableJoin in dbClass.Joins)
            {
                ECDbTableInfo tableInfo = dbClass.Tables[tableJoin.Right.TableName] as ECDbTableInfo;
                AddColumnsForTable(queryDef, tableInfo, simpleOnly);
            }
        }

        static void AddColumnsForTable(IECQueryDefinition queryDef, ECDbTableInfo tableInfo, bool populateOnlySimpleProperties)
        {
            foreach (IECColumnDefinition column in tableInfo.DataRowDefinition.Columns)
            {
                if (populateOnlySimpleProperties)
                {
                    AddColumnDefIfSimple(queryDef, column);
                }
                else
                {
                    queryDef.Columns.Add(column);
                }
            }
        }

    }
}
