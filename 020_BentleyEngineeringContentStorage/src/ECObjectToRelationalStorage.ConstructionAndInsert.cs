/*
 * Builds relational queries from AND-combined criteria, caches a relational mapping for each
 * class, exposes synchronized event accessors and logical-group pass-throughs, and inserts
 * instances by splitting them into table rows. On insert, InsertObject raises the inserting event
 * and sends texture images to DoUpdateTextureObject. Other instances are made writable in the
 * storage schema and handed to DoInsertObject. DoInsertObject applies temporal control, resolves
 * the mapped class, assigns the object id, decomposes the instance into rows, sorts them by table
 * priority and inserts them inside a logical group. Shared state is the m_mappedClasses table
 * keyed by class name, which threads read without a lock and fill under a lock, and the relational
 * session given at construction.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Data;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Schema;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    public partial class ECObjectToRelationalStorage : ECStorage, IECObjectToRelationalStorage
    {
        /// <summary>
        /// Appends the terms of an AND criteria group to the query. The first class criterion
        /// starts the query and picks the mapped class. The first instance-id-list or
        /// instance-reference criterion then narrows it. Each remaining compound or primitive
        /// criterion is joined with AND and wrapped in parentheses. Spatial criteria become spatial
        /// filters on the query and add no SQL text. The returned query may be a different object
        /// from the one passed in, because the helper calls reassign it.
        /// </summary>
        private static IECQueryDefinition CreateQueryForCompoundAndCriteria(IECQueryDefinition query, ECDbMappedClass dbClass,
                                                                   IECCompoundCriteria compoundAndCriteria,
                                                                   Bentley.ECObjects.Schema.IECSchema schema, IDictionary mappedClasses,
                                                                   IECRelationalStorageSession relationalStorageSession,
                                                                   ECCursorModifiers modifiers)
        {
            // Without a relational session no bind variables are used: paramPrefix, params_ and
            // paramName stay null, and both the comparison-support check and the geometric
            // signatures are skipped.
            bool relationalSession = null != relationalStorageSession;
            string paramPrefix = relationalSession ? relationalStorageSession.SQLBindVariablePrefix : null;

            // Tells whether the where clause already holds a term, so that each new term gets a
            // leading " AND ". For example, after an instance reference, two property criteria p1
            // and p2 add " AND (p1) AND (p2)". The class criterion does not set this flag.
            bool havePriorCriteria = false;
            // lets make sure we get the first class correct.  The reason is that different storages store the column
            // names differently in the query def, and we have to match that here to get it right.
            IECClassCriteria classCriteria = null;
            // Only the first class criterion is used, because the loop breaks on it. Each pass
            // overwrites classCriteria, so it ends null when the group holds none, and then the
            // filter loop below excludes nothing on its account.
            foreach (IECCriteria criteria in compoundAndCriteria.CriteriaList)
            {
                classCriteria = criteria as IECClassCriteria;
                if (null != classCriteria)
                {
                    // dbClass is passed by ref so the helper can replace it with the class it
                    // maps, and the property lookups further down resolve against that class.
                    query = CreateQueryForClassCriteria(query, ref dbClass, 
                                                        classCriteria, mappedClasses, relationalStorageSession, modifiers);
                    break;
                }
            }
            ECInstanceIdInListCriteria instanceIdsCriteria;
            IECInstanceReferenceCriteria instanceRefCriteria;

            IECCriteria secondaryClassCriteria = null;
            // Consumes at most one instance-id-list or instance-reference criterion, the first one
            // found. For each item the id-list test runs before the reference test.
            foreach (IECCriteria criteria in compoundAndCriteria.CriteriaList)
            {
                instanceIdsCriteria = criteria as ECInstanceIdInListCriteria;
                if (null != instanceIdsCriteria)
                {
                    // Uses the class definition carried by the id-list criterion, together with
                    // its ids.
                    query = CreateQueryForInstanceReferenceCriteriaWithSameClass(query, ref dbClass,
                                                                                 instanceIdsCriteria.InstanceIds, mappedClasses,
                                                                                 relationalStorageSession, instanceIdsCriteria.ClassDefinition,
                                                                                 modifiers);
                    havePriorCriteria = true;
                    // Remembered so that the filter loop below skips this criterion instead of
                    // adding it a second time.
                    secondaryClassCriteria = instanceIdsCriteria;
                    break;
                }
                instanceRefCriteria = criteria as IECInstanceReferenceCriteria;
                if (null != instanceRefCriteria)
                {
                    query = CreateQueryForInstanceReferenceCriteria(query, ref dbClass, instanceRefCriteria.InstanceReference.InstanceId,
                                                                    mappedClasses, relationalStorageSession,
                                                                    instanceRefCriteria.InstanceReference.ClassDefinition, modifiers);
                    havePriorCriteria = true;
                    secondaryClassCriteria = instanceRefCriteria;
                    break;
                }
            }
            // annoyingly, before we do that, we have to make sure we found the class criteria.  If not we can't find the 
            // class mapping unless we wildcard the whole query and join across tables.
            // note this is applicable only for Query and Selection
            if (null == query)
            {
                // The message includes the whole criteria group, dumped with two-space
                // indentation, so the input that lacked class context can be seen. The exception
                // goes through ThrowingPolicy.Apply before it is thrown.
                StringWriter writer = new StringWriter();
                writer.WriteLine("Criteria not properly simplified.  No class context in:");
                compoundAndCriteria.Dump(writer, "  ");
                throw ThrowingPolicy.Apply(new ProgrammerException(writer.ToString()));
            }

            // nope, now we just add the other filter criteria
            foreach (IECCriteria criteria2 in compoundAndCriteria.CriteriaList)
            {
                // the last two exclusions keep us from duplicating the class or instance ref criteria that
                // were already addressed above
                if (classCriteria != criteria2 && secondaryClassCriteria != criteria2)
                {
                    // A nested compound criterion becomes one parenthesized group, so its own
                    // operators stay inside it. For example, A with (B OR C) yields "A AND (B OR
                    // C)", not "A AND B OR C". The parentheses written before and after the call
                    // enclose whatever the call adds to the clause, and its return value is not
                    // used.
                    IECCompoundCriteria andCriteria = criteria2 as IECCompoundCriteria;
                    if (null != andCriteria)
                    {
                        // TFS #43046: Precedence of boolean operations needs to be respected
                        if (havePriorCriteria)
                        {
                            query.RowSelectionData.WhereClause += " AND ";
                        }
                        else
                        {
                            havePriorCriteria = true;
                        }
                        query.RowSelectionData.WhereClause += "(";
                        CreateQueriesForCompoundOrCriteria(query, dbClass, andCriteria, schema, mappedClasses, relationalStorageSession, modifiers);
                        query.RowSelectionData.WhereClause += ")";
                    }
                    else
                    {
                        IECPropertyValueCriteria valueCriteria = criteria2 as IECPropertyValueCriteria;
                        if (null != valueCriteria)
                        {
                            ECDbTableInfo tableInfo = null;
                            ECDbPrimitivePropertyWithInstructions dbProperty = null;
                            // Finds the table that holds the named property, taking
                            // PropertyContext into account. A null table means the property could
                            // not be placed, which is treated as a programmer error.
                            dbClass.FindTableAndProperty(out tableInfo, out dbProperty, valueCriteria.PropertyName, valueCriteria.PropertyContext );
                            if (null == tableInfo)
                            {
                                StringWriter writer = new StringWriter();
                                writer.WriteLine("Insufficient context to apply property value criteria:");
                                valueCriteria.Dump(writer, "  ");
                                throw ThrowingPolicy.Apply(new ProgrammerException(writer.ToString()));
                            }

                            // Bind values are collected in the query's own WhereClauseBindValues
                            // list. paramName is only the shared prefix, the session's bind prefix
                            // followed by WHERE_CLAUSE_BIND_NAME_PREFIX; the names for each value
                            // come from ECDbSupport.
                            IList params_ = relationalSession ? query.RowSelectionData.WhereClauseBindValues : null;
                            string paramName = relationalSession ? paramPrefix + WHERE_CLAUSE_BIND_NAME_PREFIX : null;
                            
                            // Length and area signatures are computed only when the compared
                            // property has a length or area geometric data type and the session
                            // supports geometric properties. In every other case both are passed
                            // as empty strings. The signatures are built from the class's
                            // GeometryProperty column, not from the compared property's column.
                            bool supportsGeometricProperty = ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty == dbProperty.RelationalDataType ||
                                                             ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty == dbProperty.RelationalDataType;
                            string lengthSignature = string.Empty;
                            string areaSignature = string.Empty;
                            
                            // TFS #43046: Boolean operation (AND) precedences need to be respected
                            if (criteria2 is IECPrimitivePropertyValueCriteria)
                            {
                                if (havePriorCriteria)
                                {
                                    query.RowSelectionData.WhereClause += " AND ";
                                }
                                else
                                {
                                    havePriorCriteria = true;
                                }

                                IECPrimitivePropertyValueCriteria propertyValueCriteria = criteria2 as IECPrimitivePropertyValueCriteria;
                                
                                if (relationalSession)
                                {
                                    // Only single-value comparisons are checked against the
                                    // session's supported operators. The NotSupportedException
                                    // message is the enum member name of the operator.
                                    if (!relationalStorageSession.SupportsComparisonType(propertyValueCriteria.ComparisonOperator))
                                    {
                                        throw new NotSupportedException(Enum.GetName(typeof(ECPropertyComparisonOperations),
                                                                                    propertyValueCriteria.ComparisonOperator));
                                    }
                                    if (relationalStorageSession.SupportsGeometricProperties)
                                    {
                                        if (supportsGeometricProperty == true)
                                        {
                                            lengthSignature = relationalStorageSession.GetLengthGeometricPropertySignature(
                                                                tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                                            areaSignature = relationalStorageSession.GetAreaGeometricPropertySignature(
                                                                tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                                        }
                                    }
                                }

                                // The generated expression is wrapped in parentheses so that any
                                // OR inside it stays grouped under the surrounding AND.
                                string whereClause = ECDbSupport.WhereClauseForPropertyComparison(propertyValueCriteria, dbProperty,
                                                                                                  paramName, params_, lengthSignature, areaSignature);
                                query.RowSelectionData.WhereClause += "(" + whereClause + ")";
                            }
                            else if (criteria2 is IECPrimitivePropertyValueInListCriteria)
                            {
                                // TFS #43046: Boolean operation (AND) precedences need to be respected
                                if (havePriorCriteria)
                                {
                                    query.RowSelectionData.WhereClause += " AND ";
                                }
                                else
                                {
                                    havePriorCriteria = true;
                                }
                                if (relationalSession)
                                {
                                    if (relationalStorageSession.SupportsGeometricProperties)
                                    {
                                        if (supportsGeometricProperty == true)
                                        {
                                            lengthSignature = relationalStorageSession.GetLengthGeometricPropertySignature(
                                                                tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                                            areaSignature = relationalStorageSession.GetAreaGeometricPropertySignature(
                                                                tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                                        }
                                    }
                                }

                                // This is the in-list counterpart of the comparison branch. It has
                                // no comparison-operator check, but it computes geometric
                                // signatures the same way.
                                string whereClause = ECDbSupport.WhereClauseForPropertyValueInList(
                                    (IECPrimitivePropertyValueInListCriteria) criteria2, dbProperty, paramName, params_, lengthSignature, areaSignature);
                                query.RowSelectionData.WhereClause += "(" + whereClause + ")";
                            }
                            else if (criteria2 is IECSpatialPropertyValueCriteria)
                            {
                                // second simplification pass converts all list criteria to lots of equals criteria.  So, 
                                // that leaves property value and spatial criteria, which are different because they
                                // have to move into a secondary context for further querying.
                                IECSpatialPropertyValueCriteria spatialPropertyCriteria = (IECSpatialPropertyValueCriteria) criteria2;
                                // Curve-ring geometry gets an ECSpatialFilter and any other
                                // geometry gets an EC3dSpatialFilter, both keyed by the mapped
                                // property name. This branch does not touch the where clause or
                                // havePriorCriteria.
                                IECSpatialFilter filter = null;
                                if (spatialPropertyCriteria.Geometry is IOgcCurveRing)
                                {
                                    IOgcCurveRing curveRing = spatialPropertyCriteria.Geometry as IOgcCurveRing;
                                    filter = new ECSpatialFilter(dbProperty.PropertyName, spatialPropertyCriteria.SpatialOperator, curveRing);
                                }
                                else
                                {
                                    filter = new EC3dSpatialFilter(dbProperty.PropertyName, spatialPropertyCriteria.SpatialOperator, spatialPropertyCriteria.Geometry);
                                }
                                
                                // Spatial filters are kept in a separate list on the query instead
                                // of the where-clause text.
                                query.RowSelectionData.SpatialFilters.Add(filter);
                            }
                            else
                            {
                                // Any other kind of property-value criterion is rejected.
                                throw new ArgumentOutOfRangeException();
                            }
                        }
                    }
                }
            }

            return query;
        }

        /// <summary>
        /// Uses this storage's own class cache and session.
        /// </summary>
        protected internal ECDbMappedClass GetDbMappedClass(IECClass classDefinition)
        {
            return GetDbMappedClass(classDefinition, m_mappedClasses, m_relationalStorageSession);
        }

        /// <summary>
        /// Returns the cached mapping for the class, creating and storing it on first use. The
        /// cache key is only the class Name, so two class definitions with the same name share one
        /// mapping.
        /// </summary>
        private static ECDbMappedClass GetDbMappedClass(IECClass classDefinition, IDictionary mappedClasses, IECRelationalStorageSession relationalStorageSession)
        {
            // avoid synchronization when possible by first checking without synchronization
            ECDbMappedClass dbClass = (ECDbMappedClass)mappedClasses[classDefinition.Name];
            if (null != dbClass)
            {
                return dbClass;
            }
            // if it is null we are going to need to add; be sure to synchronize the add.  Add recheck the condition
            // as ANOTHER thread may have raced this thread in adding.
            lock (mappedClasses)
            {
                // Reads the table again under the lock, because another thread may have added the
                // mapping between the unlocked check and taking the lock.
                dbClass = (ECDbMappedClass)mappedClasses[classDefinition.Name];
                if (null != dbClass)
                {
                    return dbClass;
                }
    
                // The mapping is built while the lock is held, so only one mapping is ever stored
                // per name. Other threads that need a new mapping wait until this one is built.
                dbClass = new ECDbMappedClass(classDefinition, relationalStorageSession);
                mappedClasses[classDefinition.Name] = dbClass;
            }
            
            return dbClass;
        }

        #region Public Events

        /// <summary>
        /// MethodImplOptions.Synchronized locks on the storage instance for each add and remove, so
        /// concurrent subscribe and unsubscribe calls are serialized. All ten events in this region
        /// follow the same pattern.
        /// </summary>
        public event ECDeletingObjectEventHandler DeletingObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { u += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { u -= value; }
        }
        public event ECDeletedObjectEventHandler DeletedObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { v += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { v -= value; }
        }
        public event ECInsertingObjectEventHandler InsertingObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { w += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { w -= value; }
        }
        public event ECInsertedObjectEventHandler InsertedObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { z += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { z -= value; }
        }
        public event ECUpdatingObjectEventHandler UpdatingObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { aa += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { aa -= value; }
        }
        public event ECUpdatedObjectEventHandler UpdatedObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ab += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ab -= value; }
        }
        public event ECRetrievingObjectEventHandler RetrievingObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ac += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ac -= value; }
        }
        public event ECRetrievedObjectEventHandler RetrievedObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ad += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ad -= value; }
        }
        public event ECExecutingQueryEventHandler ExecutingQuery
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ae += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ae -= value; }
        }
        public event ECExecutedQueryEventHandler ExecutedQuery
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { af += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { af -= value; }
        }

        #endregion Public Events

        /// <summary>
        /// Null when the storage was built without a session, as the parameterless constructor
        /// does.
        /// </summary>
        public IECRelationalStorageSession RelationalStorageSession
        {
            get { return m_relationalStorageSession; }
        }

        #region ECObjectToRelationalStorage Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public ECObjectToRelationalStorage()
            : this( (IECSchema)null, null )
        {
        }

        bool m_includeRelatedObjects = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="schema">ECSchema for the objects that will be accessed either
        /// via inserts or queries.</param>
        /// <param name="relationalSession">ECRelationalSession used by this storage
        /// for access to the ECDataStore.</param>
        public ECObjectToRelationalStorage( IECSchema schema, IECRelationalStorageSession relationalSession )
        {
            // The schema may be null. The constructor chain with null arguments leads here, and
            // then the custom-attribute upgrade is skipped.
            m_schema = schema;
            m_relationalStorageSession = relationalSession;

            // Hashtable allows many readers alongside one writer, which is what GetDbMappedClass
            // relies on when it reads without locking and writes under a lock on this table.
            m_mappedClasses = new Hashtable();

			// register ECChangeableGeometry
			if (ECObjects.ECObjects.GetInstalledType(EC_CHANGEABLE_GEOMETRY_TYPE_NAME) == null)
			{
				// A failed registration is wrapped in an ApplicationException with a localized
				// message, the original exception is kept as the inner exception, and the error
				// goes through ThrowingPolicy.
				try
				{
					ECObjects.ECObjects.AddInstalledType( EC_CHANGEABLE_GEOMETRY_TYPE_NAME, new ECChangeableGeometry() );
				}
				catch (Exception exception)
				{
					string exceptionText = StringResourceManager.GetString("Unable to register ECChangeableGeometry type.");
                    throw ThrowingPolicy.Apply(new ApplicationException(exceptionText, exception));
				}
			}

            if ( null != schema )
            {
                // The supplied schema is passed to ECSchemaUpdater.UpgradeCustomAttributes before
                // the storage uses it.
                ECSchemaUpdater.UpgradeCustomAttributes( schema );
            }
            // Runs last, after the schema, session and class cache are set.
            InitializeSupportedGeometryTypes();
        }

        #endregion ECObjectToRelationalStorage Constructors

        #region ILogicalGroupStorage Members

        /// <summary>
        /// True only when the session implements IECLogicalGroupHandler. The three methods below
        /// forward to the session in that case and do nothing otherwise, so callers can bracket
        /// their work in a group without checking support first.
        /// </summary>
        public bool SupportsLogicalGroups
        {
            get { return RelationalStorageSession is IECLogicalGroupHandler; }
        }

        public void StartLogicalGroup()
        {
            IECLogicalGroupHandler storageSession = RelationalStorageSession as IECLogicalGroupHandler;
            if (null != storageSession)
            {
                storageSession.StartLogicalGroup();
            }
        }

        public void EndLogicalGroup()
        {
            IECLogicalGroupHandler storageSession = RelationalStorageSession as IECLogicalGroupHandler;
            if (null != storageSession)
            {
                storageSession.EndLogicalGroup();
            }
        }

        public void AbortLogicalGroup()
        {
            IECLogicalGroupHandler storageSession = RelationalStorageSession as IECLogicalGroupHandler;
            if (null != storageSession)
            {
                storageSession.AbortLogicalGroup();
            }
        }
        #endregion

        #region IECUpdateableStorage Members

        #region Temporal stuff
        /// <summary>
        /// Reads control data from the instance's extended data before an insert. It first rethrows
        /// an exception stored under "Exception". It then copies the date and sequencing settings
        /// from an ECTemporalControl onto this storage, but only the settings whose Set flag is
        /// true. Finally it copies the instance's top-level valid-time-period string into every
        /// period value nested in struct arrays. It returns early on a null instance, on missing
        /// extended data, or when no control is present.
        /// </summary>
        private void ApplyTemporalControl(IECInstance instance)
        {
            if (null == instance || null == instance.ExtendedData)
                return;

            // Since it is so hard to catch exceptions thrown
            // from within the ECUpdatingObject/Inserting
            // handlers (because various sql clients
            // may try to interrupt the call stack)
            // ECMetaDataProvider stashes an exception into
            // extended data instead of throwing with a
            // handler installed.  It uses the below to
            // rethrow the exception in a safe manner.

            if (instance.ExtendedData.ContainsKey("Exception"))
            {
                // A value under "Exception" that is not an Exception is ignored. A real one is
                // rethrown wrapped, with the same message and the original as inner exception.
                Exception e = instance.ExtendedData["Exception"] as Exception;
                if (null != e)
                    throw new Exception(e.Message, e);
            }

            if (!instance.ExtendedData.ContainsKey("ECTemporalControl"))
                return;

            ECTemporalControl control = instance.ExtendedData["ECTemporalControl"] as ECTemporalControl;

            if (null == control)
                return;

            if (control.SetStorageDate)
                StorageDate = control.StorageDate;

            if (control.SetStartDate)
                StartDate = control.StartDate;

            if (control.SetEndDate)
                EndDate = control.EndDate;

            if (control.SetMakeSequencedChanges)
                MakeSequencedChanges = control.MakeSequencedChanges;

            // This test reads MakeSequencedChanges after the control may have changed it, so the
            // old start and end dates are captured only for non-sequenced changes.
            if (!MakeSequencedChanges)
            {
                m_oldEndDate = control.OldEndDate;
                m_oldStartDate = control.OldStartDate;
            }

            // Now apply the control over the existing time period values

            string tp = string.Empty;
            // If more than one top-level time-period value exists, the last one enumerated gives
            // the string that is spread.
            bool foundTp = false;
            IList valuesToConsider = new ArrayList();

            // Intialize with the "top-level" values
            foreach (IECPropertyValue pv in instance)
            {
                if (pv is ECValidTimePeriodValue)
                {
                    tp = pv.StringValue;
                    foundTp = true;
                }
                else if (pv is IECArrayValue)
                    valuesToConsider.Add(pv);
            }
            
            // Without a top-level period nothing is spread, and nested period values keep their
            // own strings.
            if (!foundTp)
                return;

			// Now do a breadth-first search for IECArrayValue's (because we want to apply
			// the period to all ECValidTimePeriodValue's down the tree.
			while (valuesToConsider.Count > 0)
			{
				// The list works as a queue: items are taken from the front and appended at the
				// back, which makes the walk breadth-first. For example, struct array A whose
				// struct holds struct array B is handled A first, then B. Array values that are
				// not struct arrays are dequeued and dropped.
				IECStructArrayValue array = valuesToConsider[0] as IECStructArrayValue;
				valuesToConsider.RemoveAt(0);
				if (null != array)
				{
					foreach (IECStructValue structValue in array)
					{
						foreach (IECPropertyValue pv in structValue)
						{
							if (pv is ECValidTimePeriodValue)
							{
								pv.StringValue = tp;
							}
							else if (pv is IECArrayValue)
							{
								valuesToConsider.Add(pv);
							}
						}
					}
				}
            }
        }
        #endregion Temporal stuff

        /// <summary>
        /// Lets handlers of the inserting event cancel the insert through the event args. A
        /// cancelled insert stores nothing and raises no inserted event. Otherwise the object is
        /// stored and handlers of the inserted event get the instance that was actually stored.
        /// </summary>
        public void InsertObject(IECInstance newObject)
        {
            try
            {
                bool cancel = false;
                if (null != w)
                {
                    ECInsertingObjectEventArgs eventArgs = new ECInsertingObjectEventArgs(newObject);
                    w(this, eventArgs);
                    cancel = eventArgs.Cancel;
                }
                if (!cancel)
                {
                    // Instances of the texture-image class, or of a class derived from it, are
                    // saved through DoUpdateTextureObject. That path skips the writable-clone step
                    // and row decomposition.
                    if (newObject.ClassDefinition.Is(AppearanceSchemaHelper.TextureImageECClass))
                    {
                        DoUpdateTextureObject(newObject);
                    }
                    else
                    {
                        if (null != newObject)
                        {
                            // Replaces newObject with the writable instance, so the inserted event
                            // gets the clone whenever a clone was made.
                            newObject = CreateWritableCloneIfNecessary(newObject);
                        }
                        DoInsertObject(newObject);
                    }
                    if (null != z)
                    {
                        ECInsertedObjectEventArgs eventArgs = new ECInsertedObjectEventArgs(newObject);
                        z(this, eventArgs);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including one raised by an event handler, is rethrown as an
                // ApplicationException. Its message is the serialized instance, or a note that
                // serialization failed together with that error's message, and the original
                // exception is kept as the inner exception.
                StringWriter writer = new StringWriter();
                try
                {
                    writer.WriteLine(SerializeInstance(newObject));
                }
                catch (Exception serEx)
                {
                    // The localized format string is filled with the instance id and the class
                    // name.
                    string exceptionMessage = StringResourceManager.GetString("Unable to serialize instance");
                    string exceptionText = string.Format(exceptionMessage, newObject.InstanceId, newObject.ClassDefinition.Name);
                    writer.Write(exceptionText + ": ");
                    writer.WriteLine(serEx.Message);
                }

                throw new ApplicationException(writer.ToString(), e);
            }
        }

        /// <summary>
        /// Returns an instance that belongs to the storage schema and can be modified. A foreign
        /// schema is rebuilt in the storage schema; the schemas are matched by Name only. A
        /// read-only instance of the same schema is cloned and made writable. A writable instance
        /// of the same schema is returned as is, so later steps change the caller's own object.
        /// </summary>
        private IECInstance CreateWritableCloneIfNecessary(IECInstance instance)
        {
            IECClass classDefinition = instance.ClassDefinition;
            IECSchema schema = classDefinition.Schema;

            bool sameSchema = schema.Name == ECSchema.Name;
            if (!sameSchema)
            {
                IECInstance schemaInstance = GetCloneInStorageSchema(instance);
                if (null == schemaInstance)
                {
                    throw new ApplicationException("Class " + classDefinition.Name + " does not exist in target schema.");
                }
                instance = schemaInstance;
                instance.IsReadOnly = false;
            }
            else if (instance.IsReadOnly)
            {
                instance = instance.Clone() as IECInstance;
                instance.IsReadOnly = false;
            }

            return instance;
        }

        /// <summary>
        /// Looks up the class of the same name in the storage schema and returns null when there is
        /// none. Property values are then copied across and the instance id is carried over.
        /// </summary>
        private IECInstance GetCloneInStorageSchema(IECInstance newObject)
        {
            IECClass classDefinition = newObject.ClassDefinition;
            IECSchema schema = classDefinition.Schema;

            IECSchema storageSchema = ECSchema;
            IECClass storageClass = storageSchema[classDefinition.Name];
            if (null == storageClass)
                return null;

            IECInstance instance = storageClass.CreateInstance();
            TransformProperties(instance, newObject);
            instance.InstanceId = newObject.InstanceId;
            return instance;
        }

        /// <summary>
        /// Copies values by property name from source to target, recursing into structs and struct
        /// arrays. Source values with no matching target are skipped. The cases are tried in order:
        /// both geometries, changeable-geometry combinations, primitive structs, struct arrays,
        /// plain structs, then scalars. A null scalar leaves the target untouched. Scalars of the
        /// same type copy the native value. Scalars of different types go through the string form,
        /// and an ECObjectsException during that sets the target to null.
        /// </summary>
        private static void TransformProperties(IECNamedValueContainer targetContainer, IECNamedValueContainer sourceContainer)
        {
            IECClass classDefinition = sourceContainer.ClassDefinition;
            foreach (IECPropertyValue sourceValue in sourceContainer)
            {
                IECProperty property = sourceValue.Property;
                IECPropertyValue targetValue = targetContainer.FindPropertyValue(property.Name, true, true, true);
                if (null != targetValue)
                {
                    IOgcGeometry sourceGeometry = sourceValue as IOgcGeometry;
                    IOgcGeometry targetGeometry = targetValue as IOgcGeometry;
                    if (sourceGeometry != null && targetGeometry != null)
                    {
                        ECGeometryValue.Assign(targetGeometry, sourceGeometry);
                    }
                    else
                    {
                        bool sourceIsChangable = (sourceValue.Type is ECChangeableGeometry);
                        bool targetIsChangable = (targetValue.Type is ECChangeableGeometry);
                        if (sourceIsChangable && targetIsChangable)
                        {
                            targetValue.NativeValue = sourceValue.NativeValue;
                        }
                        else if (sourceIsChangable && targetGeometry != null)
                        {
                            ECGeometryValue.Assign(targetGeometry, (IOgcGeometry)sourceValue.NativeValue);
                        }
                        else if (targetIsChangable && sourceGeometry != null)
                        {
                            targetValue.NativeValue = sourceGeometry;
                        }
                        else if (sourceValue is IECPrimitiveStructValue)
                        {
                            targetValue.NativeValue = sourceValue.NativeValue;
                        }
                        else if (sourceValue is IECStructArrayValue)
                        {
                            IECStructArrayValue sourceArray = sourceValue as IECStructArrayValue;
                            IECStructArrayValue targetArray = targetValue as IECStructArrayValue;
                            IOgcGeometry ogcGeometry = targetValue as IOgcGeometry;
                            foreach (IECStructValue sourceStruct in sourceArray)
                            {
                                // Each source element gets a newly appended target element, filled
                                // by a recursive call.
                                IECStructValue targetStruct = targetArray.Add() as IECStructValue;
                                TransformProperties(targetStruct, sourceStruct);
                                // If the target array is itself a geometry without a spatial
                                // reference, the reference comes from the first source element
                                // that yields one. Once it is set, later elements do not replace
                                // it.
                                if (null != ogcGeometry && null == ogcGeometry.SpatialReference)
                                {
                                    ogcGeometry.SpatialReference = GetSpatialReference(sourceStruct);
                                }
                            }
                        }
                        else 
                        {
                            IECStructValue structValue = sourceValue as IECStructValue;
                            if (structValue != null)
                            {
                                IECStructValue targetStruct = targetValue as IECStructValue;
                                TransformProperties(targetStruct, structValue);
                            }
                            else if (!sourceValue.IsNull)
                            {
                                if (targetValue.Type == sourceValue.Type)
                                {
                                    targetValue.NativeValue = sourceValue.NativeValue;
                                }
                                else
                                {
                                    try
                                    {
                                        targetValue.StringValue = sourceValue.StringValue;
                                    }
                                    catch (ECObjectsException)
                                    {
                                        targetValue.SetToNull();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the struct's own spatial reference if it has one. Otherwise it descends into the
        /// first element of the first array member whose first element is a struct. It returns that
        /// result even when it is null, without trying later members.
        /// </summary>
        private static IOgcSpatialReference GetSpatialReference(IECStructValue structValue)
        {
            IOgcGeometry result = structValue as IOgcGeometry;
            if (result != null && result.SpatialReference != null)
            {
                return result.SpatialReference;
            }
            foreach (IECPropertyValue member in structValue.ContainedValues)
            {
                IECArrayValue array = member as IECArrayValue;
                if (array != null && array.Count >= 1)
                {
                    IECStructValue structMember = array[ 0 ] as IECStructValue;
                    if (structMember != null)
                    {
                        return GetSpatialReference(structMember);
                    }
                }
            }
            return null;
        }

        private void DoInsertObject(IECInstance newObject)
        {
            // Runs before decomposition, so the period strings it spreads and the rethrow of any
            // stashed exception happen before rows are built.
            ApplyTemporalControl(newObject);

            IECClass classDefinition = newObject.ClassDefinition;
            ECDbMappedClass dbClass = this.GetDbMappedClass(classDefinition);

            // Called before decomposition, so whatever it sets on the instance is seen by
            // DecomposeInstanceToRelationalRows.
            ApplyObjectId(dbClass, newObject);

            IDictionary<string, IDictionary> relationalRows;
            dbClass.DecomposeInstanceToRelationalRows(out relationalRows, newObject);

            // The rows come back ordered by table priority, and they are inserted in that order.
            Array valuesInArray = GetDecomposedRowsAsArray(relationalRows);

            StartLogicalGroup();       // nop if not supported by underlying provider
            try
            {
                foreach (ECDbDecomposedDataRows rows in valuesInArray)
                {
                    // A singleton table contributes one row; any other table contributes each of
                    // its rows. The table's UseCompositeSurface flag is passed with each insert.
                    if (rows.Table.IsSingleton)
                    {
                        RelationalStorageSession.InsertRow(rows.SingletonRow, rows.Table.UseCompositeSurface);
                    }
                    else
                    {
                        foreach (IECDataRow row in rows.NonSingletonRows)
                        {
                            RelationalStorageSession.InsertRow(row, rows.Table.UseCompositeSurface);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the group is aborted and the error is rethrown with an empty message
                // and the original as inner exception. EndLogicalGroup is reached only when every
                // insert succeeds.
                AbortLogicalGroup();   // nop if not supported by underlying provider
                throw new Exception(string.Empty, e);
            }
            EndLogicalGroup();         // nop if not supported by underlying provider
        }

        /// <summary>
        /// Flattens a dictionary of dictionaries whose inner values are ECDbDecomposedDataRows. For
        /// example, inner dictionaries holding 2 and 3 entries give an array of length 5, filled in
        /// enumeration order and then sorted. Array.Sort is not stable, so entries the comparer
        /// ranks equal may change relative order.
        /// </summary>
        private static Array GetDecomposedRowsAsArray(IDictionary<string, IDictionary> relationalRows)
        {
            int rowCount = 0;
            foreach (IDictionary rowDict in relationalRows.Values)
            {
                rowCount += rowDict.Count;
            }
            Array valuesInArray = Array.CreateInstance(typeof(ECDbDecomposedDataRows), rowCount);
            int rowIndex = 0;
            foreach (IDictionary decomposedRow in relationalRows.Values)
            {
                foreach (ECDbDecomposedDataRows dataRows in decomposedRow.Values)
                {
                    valuesInArray.SetValue(dataRows, rowIndex++);
                }
            }
            Array.Sort(valuesInArray, ECDbDecomposedDataRows.TablePriorityComparer);
            return valuesInArray;
        }

        #endregion IECUpdateableStorage Members
    }
}
