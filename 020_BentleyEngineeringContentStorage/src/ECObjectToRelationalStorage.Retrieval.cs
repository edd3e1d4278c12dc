/*
 * Turns rows and references from a relational store back into EC instances, and locks, unlocks or
 * reports lock state on stored objects. A reference either becomes a texture instance filled from
 * the session's texture store or is found by a single query that skips topology rows. Seed rows
 * first give the instance class and instance ID, then their simple properties. After that,
 * array-of-struct properties are filled table by table in rising priority order, recursing into
 * nested arrays. The retrieving handler `ac` can cancel a retrieval and supply its own result. The
 * retrieved handler `ad` is then raised for each instance returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.SelectionCriteria;

using Bentley.Exceptions;
using Bentley.Geospatial;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Implements ECObjectToRelationalStorage.
    /// </summary>
    public partial class ECObjectToRelationalStorage : ECStorage, IECObjectToRelationalStorage
    {

        #region IECObjectToRelationalStorage implementation

            /// <summary/>
            public IList<IECLockInfo> LockObjects(IList<IECInstanceReference> instancesToLock, bool makeExclusive)
            {
                // Read-only locking is the default; an exclusive request switches to the
                // read/write lock modifier, and both go through the same ObjectsOperation path as
                // unlocking and lock-info queries.
                ECCursorModifiers modifier = ECCursorModifiers.MULTIUSER_READONLYLOCK;
                if (makeExclusive)
                {
                    modifier = ECCursorModifiers.MULTIUSER_READWRITELOCK;
                }
                // The returned list comes straight from ObjectsOperation; this method only chooses
                // the modifier.
                IList<IECLockInfo> retVal = ObjectsOperation(instancesToLock, modifier);
                return retVal;
            }

            /// <summary/>
            public void UnlockObjects(IList<IECInstanceReference> instancesToUnlock)
            {
                // Unlocking reuses the locking path with the no-lock modifier, and the lock infos
                // that ObjectsOperation returns are discarded.
                ECCursorModifiers modifier = ECCursorModifiers.MULTIUSER_NOLOCK;

                ObjectsOperation(instancesToUnlock, modifier);
            }

            /// <summary/>
            public IECLockInfo GetObjectLockInfo(IECInstanceReference instanceRef)
            {
                // The single-reference form goes through ObjectOperation, while GetObjectsLockInfo
                // passes the same modifier to the list-based ObjectsOperation.
                ECCursorModifiers modifier = ECCursorModifiers.MULTIUSER_GETLOCKINFO;
                IECLockInfo retVal = ObjectOperation(instanceRef, modifier);
                return retVal;
            }

            /// <summary/>
            public IList<IECLockInfo> GetObjectsLockInfo(IList<IECInstanceReference> instancesToGetInfo)
            {
                ECCursorModifiers modifier = ECCursorModifiers.MULTIUSER_GETLOCKINFO;
                return ObjectsOperation(instancesToGetInfo, modifier);
            }

            /// <summary/>
            public IECInstance RetrieveObject(IECInstanceReference instanceToRetrieve)
            {
                // Stays null unless the retrieving handler supplies a result or one of the
                // retrieval paths below produces one.
                IECInstance instance = null;

                bool cancel = false;
                if (null != ac)
                {
                    ECRetrievingObjectEventArgs retrievingArgs = new ECRetrievingObjectEventArgs(instanceToRetrieve);
                    // The handler may set Cancel and a Result; on cancel, that Result is returned
                    // unchanged, otherwise it is replaced by the stored instance.
                    ac(this,retrievingArgs);
                    cancel = retrievingArgs.Cancel;
                    instance = retrievingArgs.Result;
                }

                // Textures are matched with Is, so classes derived from the texture image class
                // also take the texture path.
                if (!cancel) 
                {
                    // Note: the texture class is overriden to return the instance that would otherwise live on TextureFile
                    if( instanceToRetrieve.ClassDefinition.Is(Geospatial.Support.AppearanceSchemaHelper.TextureImageECClass) )
                    {
                        instance = DoRetrieveTextureInstance(instanceToRetrieve);
                    }
                    else
                    {
                        instance = DoRetrieveInstance(instanceToRetrieve);
                    }
                }

                // The retrieved event fires even when the retrieval was cancelled, and it carries
                // whatever instance will be returned, possibly null.
                if ( null != ad )
                {
                    ECRetrievedObjectEventArgs retrievedArgs = new ECRetrievedObjectEventArgs();
                    retrievedArgs.Result = instance;
                    ad(this,retrievedArgs);
                }

                return instance;
            }

            private IECInstance DoRetrieveTextureInstance(IECInstanceReference instanceToRetrieve)
            {
                // Texture bytes come from a session-level store, so the session must implement the
                // texture interface; otherwise the throwing policy is applied with a programmer
                // exception.
                IECTextureStorageSession textureStorageSession = m_relationalStorageSession as IECTextureStorageSession;
                if (null == textureStorageSession)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Storage does not implement IECTextureStorageSession."));
                }

                string id = instanceToRetrieve.InstanceId;
                IECClass cls = instanceToRetrieve.ClassDefinition;
                // The class definition itself is changed to a domain class before CreateInstance
                // is called, so the change stays on the shared class object after this call.
                if( !cls.IsDomainClass )
                    cls.IsDomainClass = true;
                IECInstance retVal = cls.CreateInstance();
                retVal.InstanceId = id;
                // The instance is built locally, not queried: only its ID and its "Data" property,
                // which is filled with the texture fetched by that same ID, are set.
                IECPropertyValue val = retVal.FindPropertyValue( "Data", true, false, false );
                val.NativeValue = textureStorageSession.GetTextureById( id );

                return retVal;
            }

                private IECInstance DoRetrieveInstance(IECInstanceReference instanceToRetrieve)
                {
                    // execute query
                    ECInstanceReferenceCriteria criteria = new ECInstanceReferenceCriteria(instanceToRetrieve);
                    // The query covers only the referenced class's own level and adds qualified
                    // class properties; result-set caching is turned off because only this one
                    // lookup reads the cursor.
                    IECInstanceCursor cursor = this.ExecuteQuery(criteria,
                        ECCursorModifiers.QUERY_ONLY_CURRENT_LEVEL |
                        ECCursorModifiers.ADD_CLASS_PROPERTIES |
                        ECCursorModifiers.QUALIFY_CLASS_PROPERTIES |
                        ECCursorModifiers.NO_RESULTSET_CACHING);

                    // if there is no data, return null.
                    if (null == cursor)
                    {
                        return null;
                    }

                    IECInstance retVal = null;
                    try
                    {
                        // Rows whose class is one of the four topology classes are skipped; the
                        // first other row ends the loop, and if none exists Read returns null, so
                        // null is returned.
                        while( null != (retVal=cursor.Read()) )
                        {
                            if((retVal.ClassDefinition.Name.CompareTo("ECTopoRelation") != 0 && retVal.ClassDefinition.Name.CompareTo("ECTopoRelationalNode")!= 0 && retVal.ClassDefinition.Name.CompareTo("ECTopoRelationalEdge")!= 0 && retVal.ClassDefinition.Name.CompareTo("ECTopoRelationalFace")!= 0)) break;
                        }  
                    }
                    finally
                    {
                        // Closing in finally releases the cursor even if Read or the class-name
                        // checks throw.
                        cursor.Close();
                    }
                   
                    return retVal;
                }

                /// <summary>
                /// Retrieves one row through the general list path with no lock info, only the
                /// current level and full property population (including arrays), then returns the
                /// first result or null.
                /// </summary>
                internal IECInstance RetrieveObject(IECDataRow seedRow)
                {
                    IList seedRows = new ArrayList();
                    seedRows.Add(seedRow);

                    IList retList = RetrieveObjects(seedRows, null, ECCursorModifiers.QUERY_ONLY_CURRENT_LEVEL, false, null);

                    if (null == retList || 0 == retList.Count)
                    {
                        return null;
                    }

                    // When the retrieving handler cancels, its result is placed ahead of the
                    // created instances, so index 0 is the handler's result in that case.
                    IECInstance retVal = retList[0] as IECInstance;
                    return retVal;
                }

                /// <summary>
                /// Builds one instance per seed row, all of the class read from the first row, and
                /// applies lock infos by position. Unless onlyPopulateSimpleProperties is set, it
                /// then fills array properties from secondary tables. Handler-supplied results from
                /// cancelled retrievals come first in the returned list, followed by the created
                /// instances in row order.
                /// </summary>
                internal IList RetrieveObjects(IList seedRows, IList seedRowLockInfo, ECCursorModifiers modifiers, bool onlyPopulateSimpleProperties, IList propertiesToInclude)
                {
                    IList retIList = new ArrayList();
                    IList retList = new ArrayList();

                    // Empty or null input, or a first element that is not a data row, gives an
                    // empty list and raises no events.
                    if (null == seedRows || 0 == seedRows.Count)
                    {
                        return retIList;
                    }

                    IECDataRow sampleRow = seedRows[0] as IECDataRow;
                    if (null == sampleRow)
                    {
                        return retIList;
                    }

                    // Only the first row is inspected for the class, so every seed row is assumed
                    // to belong to that same class.
                    IECClass cls = ExtractClass(sampleRow);
                    string className = cls.Name;
                    // For the three topology node, edge and face classes, the class is made a
                    // domain class so CreateInstance below can build them.
                    if (string.Compare(className,"ECTopoRelationalNode")==0 || string.Compare(className,"ECTopoRelationalEdge")==0 || string.Compare(className,"ECTopoRelationalFace") ==0)
                    {
                        cls.IsDomainClass = true;
                    }

                    ECDbMappedClass clsStorage = GetDbMappedClass(cls);

                    // After sorting, index 0 is taken as the table the seed rows came from, and
                    // the remaining tables hold array data in rising priority order.
                    ECDbTableInfo[] tablesInOrder = new ECDbTableInfo[clsStorage.Tables.Count];
                    clsStorage.Tables.Values.CopyTo(tablesInOrder, 0);
                    Array.Sort(tablesInOrder, ECDbTableInfo.TablePriorityComparer);


                    // Lock infos are matched to rows by position; once that list runs out, the
                    // remaining rows get no lock info.
                    IEnumerator seedRowLockInfoEnumerator = null == seedRowLockInfo ? null : seedRowLockInfo.GetEnumerator();

                    foreach (IECDataRow row in seedRows)
                    {
                        IECLockInfo lockInfo = null;
                        if (null != seedRowLockInfoEnumerator)
                        {
                            if (seedRowLockInfoEnumerator.MoveNext())
                            {
                                lockInfo = seedRowLockInfoEnumerator.Current as IECLockInfo;
                            }
                        }

                        // Create instance.
                        IECInstanceReference instanceRef = ExtractInstanceReference(cls, row);
                        IECInstance parentInstance = null;

                        bool cancel = false;
                        if (null != ac)
                        {
                            ECRetrievingObjectEventArgs retrievingArgs = new ECRetrievingObjectEventArgs(instanceRef);
                            ac(this, retrievingArgs);
                            cancel = retrievingArgs.Cancel;
                            parentInstance = retrievingArgs.Result;
                        }

                        if (!cancel)
                        {
                            // A non-cancelled retrieval always builds a new instance, so any
                            // Result the handler set without cancelling is ignored.
                            parentInstance = instanceRef.ClassDefinition.CreateInstance();

                            try
                            {
                                // A NotSupportedException means the row could not be applied to
                                // this class; the instance is then dropped from the result rather
                                // than the whole call failing.
                                ECDbSupport.ApplyDataRowToPropertyValueCollection(parentInstance, row, 
                                    clsStorage.Properties, clsStorage.HasSingletonStructureProperties);
                            }
                            catch (NotSupportedException)
                            {
                                parentInstance = null;
                            }

                            if (null != parentInstance)
                            {
                                parentInstance.InstanceId = instanceRef.InstanceId;
                                retList.Add(parentInstance);
                            }
                        }
                        else
                        {
                            if (null != parentInstance)
                            {
                                retIList.Add(parentInstance);
                            }
                        }

                        // Attaching lock info under the key "IECLockInfo" applies to both created
                        // instances and handler-supplied ones.
                        if ((null != parentInstance) && (null != lockInfo))
                        {
                            parentInstance.ExtendedDataValueSetter.Add("IECLockInfo", lockInfo);
                        }
                    }

                    // Arrays are only fetched when a secondary table exists and at least one
                    // instance was created; handler-supplied instances never get their arrays
                    // filled.
                    if (!onlyPopulateSimpleProperties && 1 < tablesInOrder.Length && retList.Count > 0)
                    {
                        // Maps each instance ID to that instance's array tables; Dictionary.Add
                        // throws if two seed rows produce the same instance ID.
                        IDictionary<string, IDictionary<string, ArrayMappingPair>> containerIDToArrayDB = new Dictionary<string, IDictionary<string, ArrayMappingPair>>();
                        foreach (IECInstance instance in retList)
                        {
                            containerIDToArrayDB.Add(instance.InstanceId, GetTableMappings(instance));
                        }


                        // The walk starts at the priority of the first secondary table and ends at
                        // the highest priority present, with the seed-row table as parent. For
                        // example, with sorted priorities 0, 1, 1 and 2, it runs from 1 to 2.
                        double topRank = tablesInOrder[1].PriorityLevel;
                        double leafRank = tablesInOrder[tablesInOrder.Length-1].PriorityLevel;
                        RetrieveArrays(containerIDToArrayDB, tablesInOrder, topRank, leafRank, tablesInOrder[0], modifiers, propertiesToInclude);
                    }

                    foreach (IECInstance instance in retList)
                    {
                        retIList.Add(instance);
                    }

                    if (null != ad)
                    {
                        foreach (IECInstance instance in retIList)
                        {
                            ECRetrievedObjectEventArgs retrievedArgs = new ECRetrievedObjectEventArgs();
                            retrievedArgs.Result = instance;
                            ad(this, retrievedArgs);
                        }
                    }

                    return retIList;
                }

                /// <summary>
                /// Returns true when any of the four decoders (relation, node, edge, face)
                /// recognises the string, checked in that order; null or empty strings are never
                /// topology data.
                /// </summary>
                private static bool IsTopologyDataString(string data)
                {
                    if (string.IsNullOrEmpty(data))
                    {
                        return false;
                    }

                    string dataName;
                    string sourceClsId, targetClsId;
                    ECTopoRelation.RelationType rType = ECTopoRelation.DecodeID(data, out dataName, out sourceClsId, out targetClsId);
                    if (rType != ECTopoRelation.RelationType.Unknown)
                    {
                        return true;
                    }

                    string nodeName = ECTopoNode.DecodeID(data, out dataName);
                    if (!string.IsNullOrEmpty(nodeName))
                    {
                        return true;
                    }

                    string edgeName = ECTopoEdge.DecodeID(data, out dataName);
                    if (!string.IsNullOrEmpty(edgeName))
                    {
                        return true;
                    }

                    string faceName = ECTopoFace.DecodeID(data, out dataName);
                    if (!string.IsNullOrEmpty(faceName))
                    {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Scans the string-typed columns in order and stops at the first one holding
                /// topology data. On return, colIndex is that column's position, -1 if no column
                /// matched, or 0 when the row is null.
                /// </summary>
                private static bool HasTopologyDataInRow(IECDataRow row, out int colIndex)
                {
                    if (null == row)
                    {
                        colIndex = 0;
                        return false;
                    }

                    IEnumerator colEnumerator = row.RowDefinition.Columns.GetEnumerator();
                    // colIndex is the position of the current column among all columns, and it
                    // is -1 if none match.
                    for (colIndex = 0; colEnumerator.MoveNext(); colIndex++)
                    {
                        IECColumnDefinition iecCol = colEnumerator.Current as IECColumnDefinition;
                        if (null != iecCol && ECRelationalDataTypes.RELDATATYPE_String == iecCol.DataType)
                        {
                            // Only string-typed columns are read, so topology data in columns of
                            // any other type is not detected.
                            string data = row.GetString(colIndex);
                            if (IsTopologyDataString(data))
                            {
                                return true;
                            }
                        }
                    }
                    colIndex = -1;
                    return false;
                }

                /// <summary>
                /// Takes the first column-info column that is not part of the primary key as
                /// holding the encoded class name. A row with no primary key columns instead uses
                /// the column just after the first topology data column.
                /// </summary>
                private IECClass ExtractClass(IECDataRow sampleRow)
                {
                    IList columnDefitions = sampleRow.RowDefinition.Columns;
                    int numColumns = columnDefitions.Count;
                    string encodedInstanceClassName = string.Empty;

                    bool pkFound = false;
                    for (int i = 0; i < numColumns; i++)
                    {
                        // Columns that are not IECColumnInfo are skipped entirely: they count as
                        // neither key nor class-name columns.
                        IECColumnInfo columnInfo = columnDefitions[i] as IECColumnInfo;
                        if (null != columnInfo)
                        {
                            if (columnInfo.IsPartOfPrimaryKey)
                            {
                                pkFound = true;
                                continue;
                            }

                            // find the encoded class name
                            encodedInstanceClassName = sampleRow.GetString(i);
                            break;
                        }
                    }

                    // for tables with no PKs, what locates the instance must be a topology reference
                    if (!pkFound)
                    {
                        int colIndex = 0;
                        if (HasTopologyDataInRow(sampleRow, out colIndex))
                        {
                            // The pre-increment reads the column right after the topology data;
                            // for example, topology data in column 2 means the class name is read
                            // from column 3.
                            encodedInstanceClassName = sampleRow.GetString(++colIndex);
                        }
                    }

                    IECClass cls = GetClassByEncodedName(encodedInstanceClassName);
                    return cls;
                }

                /// <summary>
                /// Joins the leading primary key column values into an instance ID in the same
                /// delimited form that BuildKey produces. For example, key values "12" and "A"
                /// become "12", the delimiter, then "A". Rows without key columns use the topology
                /// data string as the ID instead.
                /// </summary>
                private static IECInstanceReference ExtractInstanceReference(IECClass classDefinition, IECDataRow seedRow)
                {
                    IList columnDefitions = seedRow.RowDefinition.Columns;
                    int numColumns = columnDefitions.Count;
                
                    StringWriter instanceIdBuilder = new StringWriter();
                    for (int i = 0; i < numColumns; i++)
                    {
                        IECColumnInfo columnInfo = columnDefitions[i] as IECColumnInfo;

                        if (null == columnInfo)
                        {
                            // Stops at the first column that is not column info, or that is not a
                            // key column, so only an unbroken run of key columns starting at
                            // column 0 forms the ID.
                            break;
                        }

                        // once non-pk column is found, treat that as the end of the instance ID.
                        if (!columnInfo.IsPartOfPrimaryKey)
                        {
                            break;
                        }

                        string colVal = seedRow.GetString(i);

                        if (i > 0)
                        {
                            instanceIdBuilder.Write(InstanceIdConverter.Default.Delimiter);
                        }
                        instanceIdBuilder.Write(colVal);
                    }

                    // An empty ID here means no leading key columns held data, so the topology
                    // string, if any, becomes the whole ID; if neither exists the reference gets
                    // an empty ID.
                    if (string.IsNullOrEmpty(instanceIdBuilder.ToString()))
                    {
                        int colIndex = 0;
                        if (HasTopologyDataInRow(seedRow, out colIndex))
                        {
                            instanceIdBuilder.Write(seedRow.GetString(colIndex));
                        }
                    }

                    IECInstanceReference retVal = new ECInstanceReference(instanceIdBuilder.ToString(), classDefinition);

                    return retVal;
                }

                /// <summary>
                /// An unprefixed name is looked up in the storage schema under the full name. A
                /// prefixed name is looked up by its short name in the first referenced schema
                /// whose namespace prefix matches. If no class is found, the throwing policy is
                /// applied instead of returning null.
                /// </summary>
                internal IECClass GetClassByEncodedName(string className)
                {
                    string shortName, namespacePrefix;
                    ECObjects.ECObjects.ParseClassName(out shortName, out namespacePrefix, className);
                    IECClass retVal = null;
                    if (null == namespacePrefix || String.Empty == namespacePrefix)
                    {
                        retVal = m_schema.GetClass(className);
                    }
                    else
                    {
                        foreach (IECSchema schema in m_schema.GetReferencedSchemas())
                        {
                            if (namespacePrefix == schema.NamespacePrefix)
                            {
                                retVal = schema.GetClass(shortName);
                                break;
                            }
                        }
                    }

                    if (null == retVal)
                    {
                        throw ThrowingPolicy.Apply(new ProgrammerException("Class " + className + " not found in storage schema."));
                    }

                    return retVal;
                }

                /// <summary/>
                private IDictionary<string, ArrayMappingPair> GetTableMappings(IECNamedValueContainer container)
                {
                    // Keys are primary table names of struct element classes, and each value pairs
                    // the container's array value with that element class's mapping.
                    // RetrieveArrays matches these keys against table names.
                    IDictionary<string, ArrayMappingPair> tableMappings = new Dictionary<string, ArrayMappingPair>();
                    foreach (IECProperty property in container.ClassDefinition)
                    {
                        IECArrayType arrayType = property.Type as IECArrayType;
                        if (null != arrayType)
                        {
                            IECClass elementClass = arrayType.ElementType as IECClass;
                            if (null != elementClass)
                            {
                                ECDbMappedClass classMappings = GetDbMappedClass(elementClass);

                                if (null != classMappings && null != classMappings.PrimaryTable)
                                {
                                    string tableName = classMappings.PrimaryTable.TableName;
                                    // Array properties whose element class has no mapped primary
                                    // table, or whose table name is null or empty, are left out
                                    // and never filled.
                                    if (null != tableName && String.Empty != tableName)
                                    {
                                        IECArrayValue val = container.FindPropertyValue(property.Name, true, true, true) as IECArrayValue;
                                        // Dictionary.Add throws if two array properties of one
                                        // class map to the same primary table.
                                        tableMappings.Add(tableName, new ArrayMappingPair(val, classMappings));
                                    }
                                }
                            }
                        }
                    }

                    return tableMappings;
                }

                /// <summary>
                /// Handles the tables whose priority equals rank, given in ascending priority
                /// order. For each table that is a child of parentTable, it fills the arrays stored
                /// there, then recurses into the next higher priority level with that table as
                /// parent. The recursion goes on until leafRank is reached.
                /// </summary>
                private void RetrieveArrays(IDictionary<string, IDictionary<string, ArrayMappingPair>> arrayValues, ECDbTableInfo[] tables, double rank,
                    double leafRank, ECDbTableInfo parentTable, ECCursorModifiers modifiers, IList propertiesToInclude)
                {
                    // visit tables in order of ascending rank; quit after tree of type to be retrieved is exhausted
                    IDictionary<string, IDictionary<string, ArrayMappingPair>> locatedArrayValues = null;
                    // Nested arrays are only collected below the leaf rank; at the leaf,
                    // locatedArrayValues stays null, so RetrieveArray does no nested lookup and
                    // the recursion stops.
                    if (rank < leafRank)
                    {
                        locatedArrayValues = new Dictionary<string, IDictionary<string, ArrayMappingPair>>();
                    }
                    foreach (ECDbTableInfo currTable in tables)
                    {
                        // Because the tables are sorted, lower ranks are skipped and the first
                        // higher rank ends this level; the recursion handles higher ranks.
                        if (currTable.PriorityLevel < rank)
                        {
                            continue;
                        }
                        if (currTable.PriorityLevel > rank)
                        {
                            return;
                        }

                        if (null != parentTable)
                        {
                            if (!IsChildTable(currTable, parentTable))
                            {
                                continue;
                            }
                        }

                        // build an array dictionary with arrays in the current table only
                        IDictionary<string, ArrayMappingPair> filteredArrayValues = new Dictionary<string, ArrayMappingPair>();
                        // Reduces each container's table map to its entry for this table, so
                        // RetrieveArray sees container ID to array pairs for this table only.
                        foreach (KeyValuePair<string, IDictionary<string, ArrayMappingPair>> parentValueSet in arrayValues)
                        {
                            string id = parentValueSet.Key;
                            IDictionary<string, ArrayMappingPair> value = parentValueSet.Value;

                            if (value.ContainsKey(currTable.TableName) && !filteredArrayValues.ContainsKey(id))
                            {
                                filteredArrayValues.Add(id, value[currTable.TableName]);
                            }
                        }

                        if (0 < filteredArrayValues.Count)
                        {
                            // The property filter is only passed on when there is no parent table;
                            // for nested arrays every column is fetched.
                            RetrieveArray(filteredArrayValues, currTable, locatedArrayValues, modifiers, null == parentTable ? propertiesToInclude : null);  
                        }

                        // if there are child arrays, retrieve their rows, but don't populate property values into the structs
                        // the next call examines ony arrays
                        if (null != locatedArrayValues && 0 < locatedArrayValues.Count)
                        {
                            // Recursion goes to the first priority above the current rank.
                            // locatedArrayValues is shared across the tables of this rank, so
                            // later calls see earlier entries again; RetrieveArray's object-ID
                            // check keeps those rows from being added twice.
                            foreach (ECDbTableInfo table in tables)
                            {
                                if (table.PriorityLevel > rank)
                                {
                                    RetrieveArrays(locatedArrayValues, tables, table.PriorityLevel, leafRank, currTable, modifiers, null);
                                    break;
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Treats a table as a child when the parent context of its first property belongs
                /// to a property of parentTable. A table with no properties, no context or no
                /// parent context is always accepted.
                /// </summary>
                private bool IsChildTable(ECDbTableInfo table, ECDbTableInfo parentTable)
                {
                    // if there are no other properties in the table containing a 
                    // property with arrays, then there can be only one array property
                    if (null == table.Properties || 0 == table.Properties.Count)
                    {
                        return true;
                    }

                    IECPropertyContext child = null;
                    // Only the first property is examined, so all properties in one table are
                    // expected to share one parent context.
                    foreach (ECDbPrimitivePropertyWithInstructions val in table.Properties.Values)
                    {
                        child = val.Context;
                        break;
                    }

                    if (null == child)
                    {
                        return true;
                    }

                    IECPropertyContext parent = child.ParentContext;
                    if (null == parent)
                    {
                        return true;
                    }

                    foreach (ECDbPrimitivePropertyWithInstructions val in parentTable.Properties.Values )
                    {
                        if( parent == val.Context )
                        {
                            return true;
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Queries currTable for the rows belonging to the given container IDs, in one
                /// query or in chunks. It adds each row as a new struct element to the matching
                /// container's arrays. When locatedArrayValues is given, it also records each new
                /// element's own array tables, keyed by the element's object ID.
                /// </summary>
                private void RetrieveArray(IDictionary<string, ArrayMappingPair> filteredArrayValues, ECDbTableInfo currTable,
                    IDictionary<string, IDictionary<string, ArrayMappingPair>> locatedArrayValues, ECCursorModifiers modifiers,
                    IList propertiesToInclude)
                {
                    string bindPrefix = RelationalStorageSession.SQLBindVariablePrefix;

                    // The container key columns are required: the where clause is built from them
                    // and each result row is matched to its container by them.
                    if (null == currTable.ContainerKeyColumnDefinition)
                    {
                        throw new ArgumentNullException("currTable.ContainerKeyColumnDefinition");
                    }

                    // construct the query; columns, selected tables, row selection criteria
                    IECQueryDefinition queryDef = new ECQueryDefinition();
                    queryDef.Tables.Add(currTable.TableName);
                    // With a property filter, only columns whose table and column names match a
                    // listed property's mapping are selected; otherwise every column of the table
                    // is selected.
                    if (null != propertiesToInclude && 0 < propertiesToInclude.Count)
                    {
                        foreach (IECColumnDefinition definition in currTable.DataRowDefinition.Columns)
                        {
                            foreach (string propName in propertiesToInclude)
                            {
                                ECDbPrimitivePropertyWithInstructions instructions = currTable.Properties[propName] as ECDbPrimitivePropertyWithInstructions;
                                if ((null != instructions) &&
                                    (0 == String.Compare(instructions.TableName, definition.TableName)) &&
                                    (0 == String.Compare(instructions.ColumnName, definition.ColumnName)))
                                {
                                    queryDef.Columns.Add(definition);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (IECColumnDefinition definition in currTable.DataRowDefinition.Columns)
                        {
                            queryDef.Columns.Add(definition);
                        }
                    }

                    bool hasGeometryProperties = false;
                    IECColumnDefinition geometryColumn = null;
                    // Looks for any area or length geometric-property column and for the geometry
                    // column, stopping once both have been seen.
                    foreach (IECColumnDefinition column in currTable.DataRowDefinition.Columns)
                    {
                        if (ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty == column.DataType ||
                            ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty == column.DataType)
                        {
                            hasGeometryProperties = true;
                            if (null != geometryColumn)
                            {
                                break;
                            }
                        }
                        if (ECRelationalDataTypes.RELDATATYPE_Geometry == column.DataType)
                        {
                            geometryColumn = column;
                            if (hasGeometryProperties)
                            {
                                break;
                            }
                        }
                    }

                    string geomPropLenSig = string.Empty;
                    string geomPropAreaSig = string.Empty;
                    // The signatures are only fetched when the session supports geometric
                    // properties, and they are built from the geometry column found above.
                    if (hasGeometryProperties && RelationalStorageSession.SupportsGeometricProperties)
                    {
                        geomPropLenSig = m_relationalStorageSession.GetLengthGeometricPropertySignature(currTable.TableName, geometryColumn.ColumnName, geometryColumn.DataType);
                        geomPropAreaSig = m_relationalStorageSession.GetAreaGeometricPropertySignature(currTable.TableName, geometryColumn.ColumnName, geometryColumn.DataType);
                    }

                    IECRelationalStorageSession session = this.RelationalStorageSession;
                    IEnumerator<string> enumerator = filteredArrayValues.Keys.GetEnumerator();
                    // hasItem tracks whether the enumerator's Current is an unconsumed key; each
                    // chunk built by GetRowSelectionDataForArray consumes keys and updates it, so
                    // this loop runs one query per chunk.
                    bool hasItem = enumerator.MoveNext();

                    while (hasItem)
                    {
                        // set row selection criteria for this query
                        string pseudoTable;
                        queryDef.RowSelectionData = GetRowSelectionDataForArray(currTable, enumerator, ref hasItem,
                            geomPropLenSig, geomPropAreaSig, out pseudoTable);
                        if (null != pseudoTable)
                        {
                            queryDef.Tables.Add(pseudoTable);
                        }

                        // execute query
                        IECDataRowCursor rows;
                        // Query execution is serialised on the session object so that concurrent
                        // retrievals do not run queries on it at the same time.
                        lock (session)
                        {
                            rows = session.ExecuteQuery(queryDef, modifiers);
                        }
                        
                        if (null == rows)
                        {
                            // A null cursor ends the whole method, so any key chunks not yet
                            // queried are left unfetched.
                            return;
                        }

                        // for each row returned, find the parent, and add the array
                        try
                        {
                            IECDataRow csrRow = rows.Read();
                            while (null != csrRow)
                            {
                                // The container key is built in the same delimited form as the
                                // instance IDs used as keys of filteredArrayValues; a row whose
                                // key is not among them makes the indexer throw.
                                string csrId = GetContainerId(csrRow, currTable);
                                ArrayMappingPair arrayRetValue = filteredArrayValues[csrId];
                                IList<IECArrayValue> updateArrays = arrayRetValue.ArrayValues;

                                if (null != updateArrays)
                                {
                                    ECDbMappedClass csrMappings = arrayRetValue.MappedClass;
                                    string objectID = GetObjectId(csrRow, currTable);

                                    foreach (IECArrayValue array in updateArrays )
                                    {
                                        foreach (IECStructValue elem in array.ContainedValues)
                                        {
                                            string eid = GetInstanceIdFromPropertyValues(elem);
                                            // If any array already holds an element with this
                                            // object ID, the row is skipped for all of this
                                            // container's arrays; this keeps the same row from
                                            // being added twice when a table is queried again.
                                            if (eid == objectID) // row already exists; avoid repeated rows
                                            {
                                                objectID = null;
                                                break;
                                            }
                                        }
                                        if (null == objectID)
                                        {
                                            break;
                                        }

                                        // Note: when doing a single array, propertiesToInclude doesn't applied
                                        IECStructValue newChild = (IECStructValue)array.Add();

                                        try
                                        {
                                            ECDbSupport.ApplyDataRowToPropertyValueCollection(newChild, csrRow,
                                                csrMappings.Properties, csrMappings.HasSingletonStructureProperties);
                                        }
                                        catch (NotSupportedException)
                                        {
                                            // poor man's way of indicating that the instance we've been handed to fill in doesn't match the incoming data.
                                            newChild = null;
                                        }
                                        // if the caller has asked for multi-level relationships, now find the nested array values in the struct.
                                        if (null != locatedArrayValues && null != newChild)
                                        {
                                            // The new element's own array tables are merged under
                                            // its object ID; when that ID already has an entry for
                                            // a table, only the first array value of the new pair
                                            // is appended to it.
                                            IDictionary<string, ArrayMappingPair> childTableMapping = GetTableMappings(newChild);
                                            if (locatedArrayValues.ContainsKey(objectID))
                                            {
                                                IDictionary<string, ArrayMappingPair> existingValues = locatedArrayValues[objectID];
                                                foreach( KeyValuePair<string,ArrayMappingPair> newValue in childTableMapping )
                                                {
                                                    if( !existingValues.ContainsKey(newValue.Key) )
                                                    {
                                                        existingValues.Add(newValue);
                                                    }
                                                    else
                                                    {
                                                        ArrayMappingPair existingValue = existingValues[newValue.Key];
                                                        existingValue.ArrayValues.Add(newValue.Value.ArrayValues[0]);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                locatedArrayValues.Add(objectID, childTableMapping);
                                            }
                                        }
                                    }
                                }

                                csrRow = rows.Read();
                            }
                        }
                        finally
                        {
                            rows.Close();
                        }
                    }

                    return;
                }

                /// <summary>
                /// Builds the where clause for the next set of keys and reports whether keys remain
                /// through hasItem. Without an IN-clause format, each key's parts are bound to
                /// separate variables in fixed-size chunks. With one, all remaining keys go into a
                /// single multi-key bind variable that may need an extra pseudo table.
                /// </summary>
                private ECRowSelectionData GetRowSelectionDataForArray(ECDbTableInfo currTable, IEnumerator<string> keyEnumerator, 
                    ref bool hasItem, string geomPropLenSig, string geomPropAreaSig, out string pseudoTable
                    )
                {
                    string bindPrefix = RelationalStorageSession.SQLBindVariablePrefix;

                    // row selection criteria; where clause columns and values
                    ECRowSelectionData queryRowSelectionData = new ECRowSelectionData();

                    IList subSet = queryRowSelectionData.WhereClauseBindValues;
                    string inClauseFormat = RelationalStorageSession.SQLInClauseFormatString;
                    IList<IECColumnDefinition> clsIDColumns = currTable.ContainerKeyColumnDefinition;
                    int columnCount = clsIDColumns.Count;

                    if (String.IsNullOrEmpty(inClauseFormat))
                    {
                        // Chunked variables are named with the session prefix, "fk" and the
                        // where-clause prefix, followed by a running counter that
                        // SetupChunkOfBindVariables appends.
                        string fullBind = bindPrefix + "fk" + WHERE_CLAUSE_BIND_NAME_PREFIX;
                        SetupChunkOfBindVariables(keyEnumerator, fullBind, subSet, columnCount, ref hasItem);
                        queryRowSelectionData.WhereClause = ECDbSupport.WhereClauseForColumnValueInList(subSet,
                            clsIDColumns, fullBind, geomPropLenSig, geomPropAreaSig);
                        pseudoTable = null;
                    }
                    else
                    {
                        string fullBind = bindPrefix + WHERE_CLAUSE_BIND_NAME_PREFIX;
                        SetupMultiKeyBindVariable(keyEnumerator, fullBind, subSet);
                        queryRowSelectionData.WhereClause = RelationalStorageSession.ConstructMultiKeyBindVariableWhereClause(fullBind,
                            clsIDColumns, out pseudoTable);
                        // The multi-key variable takes every remaining key at once, so no further
                        // query rounds are needed.
                        hasItem = false;
                    }

                    return queryRowSelectionData;
                }

                /// <summary>
                /// Gathers the current key and all later keys into one string array bound under a
                /// single name. It expects Current to be valid on entry, which the caller ensures
                /// by checking hasItem first.
                /// </summary>
                private static void SetupMultiKeyBindVariable(IEnumerator<string> keyEnumerator, string whereClauseBindPrefix, IList subSet)
                {
                    IList<string> ids = new List<string>();

                    bool hasMoreKeys = true;
                    while (hasMoreKeys)
                    {
                        string currentKey = keyEnumerator.Current;
                        hasMoreKeys = keyEnumerator.MoveNext();
                        ids.Add(currentKey);
                    }

                    string[] keySet = new string[ids.Count];
                    int index = 0;
                    foreach (string id in ids)
                    {
                        keySet[index] = id;
                        index++;
                    }

                    subSet.Add(new DictionaryEntry(whereClauseBindPrefix, keySet));
                }

                /// <summary>
                /// Fills m_structFetchCount key slots, splitting each key into columnCount values
                /// and padding missing parts with empty strings. For example, with two columns,
                /// keys ["7","X"] then ["8","Y"] bind as variables 0 to 3, holding "7", "X", "8"
                /// and "Y".
                /// </summary>
                private static void SetupChunkOfBindVariables(IEnumerator<string> keyEnumerator, 
                    string sessionBindPrefix, IList subSet, int columnCount,
                    ref bool hasItem)
                {

                    string[] tokenizedIdArray = null;
                    int bindVariableCount = 0;

                    for (int i = 0; i < m_structFetchCount; i++)
                    {
                        // Once the keys run out, the remaining slots reuse the last parsed key, so
                        // every chunk binds the same number of variables.
                        if (hasItem)
                        {
                            string currentKey = keyEnumerator.Current;
                            tokenizedIdArray = InstanceIdConverter.Default.ParseInstanceId(currentKey);
                            hasItem = keyEnumerator.MoveNext();
                        }

                        for (int j = 0; j < columnCount; j++)
                        {
                            string wcValue = (j < tokenizedIdArray.Length) ? tokenizedIdArray[j] : string.Empty;
                            string wcName = sessionBindPrefix + bindVariableCount;
                            subSet.Add(new DictionaryEntry(wcName, wcValue));
                            bindVariableCount++;
                        }
                    }
                }

                /// <summary>
                /// The object ID is what an array element's instance ID is compared with in
                /// RetrieveArray, and it keys the nested array map; a table without object key
                /// columns throws.
                /// </summary>
                private string GetObjectId(IECDataRow currRow, ECDbTableInfo currTable)
                {
                    if (null == currTable.ObjectKeyColumnDefinition)
                    {
                        throw new NotImplementedException("object id of tables without object key specification");
                    }

                    return BuildKey(currRow, currTable.ObjectKeyColumnDefinition);
                }

                private string GetContainerId(IECDataRow currRow, ECDbTableInfo currTable)
                {
                    if (null == currTable.ContainerKeyColumnDefinition)
                    {
                        throw new NotImplementedException("container id of tables without container key specification");
                    }
                    return BuildKey(currRow, currTable.ContainerKeyColumnDefinition);
                }

                /// <summary>
                /// Reads each key column by name and joins the values with the instance ID
                /// delimiter, with no delimiter before the first, so an empty column list gives an
                /// empty string.
                /// </summary>
                private static string BuildKey(IECDataRow currRow, IList<IECColumnDefinition> keyColumns)
                {
                    int numColumns = keyColumns.Count;

                    string delimiter = InstanceIdConverter.Default.Delimiter;

                    StringWriter keyBuilder = new StringWriter();
                    bool needDelimiter = false;

                    for (int i = 0; i < numColumns; i++)
                    {
                        if (needDelimiter)
                        {
                            keyBuilder.Write(delimiter);
                        }
                        else
                        {
                            needDelimiter = true;
                        }

                        keyBuilder.Write(currRow.GetString(keyColumns[i].ColumnName));
                    }

                    return keyBuilder.ToString();
                }

                /// <summary>
                /// Strips bracketed indices from an access string: "A[0].B[12].C" splits into "A",
                /// "0].B" and "12].C", and keeping the text after each last ']' gives "A.B.C". A
                /// piece with no ']' is kept whole.
                /// </summary>
                private string ComputePropertyQualifier(string accessString)
                {
                    string[] pieces = accessString.Split(new Char[] { '[' });

                    StringWriter qualifierBuilder = new StringWriter();
                    qualifierBuilder.Write(pieces[0]);
                    for (int i = 1; i < pieces.Length; i++)
                    {
                        string pcs = pieces[i];
                        int lastClosePos = pcs.LastIndexOf(']');
                        string subset = pcs.Substring(lastClosePos + 1);
                        qualifierBuilder.Write(subset);
                    }

                    string retVal = qualifierBuilder.ToString();

                    return retVal;
                }
            #endregion
    }
}
