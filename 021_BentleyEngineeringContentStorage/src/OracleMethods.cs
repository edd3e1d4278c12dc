/*
 * Provides helper routines for the Oracle storage layer. GetPrimaryKeyValues reads an instance's
 * primary-key property values as strings, in key order. When the instance is also an IECInstance,
 * it rebuilds the instance's InstanceId from those keys. CollectDependentTables walks a two-level
 * owner-to-table relationship map depth-first, appending dependent tables to a caller-supplied
 * list. It removes map entries as it goes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage.Oracle
    {
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    class OracleMethods
        {

        static internal IList<string> GetPrimaryKeyValues
            (
            IECNamedValueContainer instance
            )
            {
            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();

            // A null instance or a topology posting operation yields an empty list, and no
            // InstanceId is touched.
            if (null == instance)
                {
                return result;
                }


            if (instance is ECTopoPostingOperation)
                {
                return result;
                }

            IList<string> primaryKeyNames;
            // If the class defines no primary key, an empty list is returned and the InstanceId is
            // left unchanged.
            if ( false == KeyConstraintHelper.TryGetPrimaryKeyPropertyNames ( instance.ClassDefinition, out primaryKeyNames)
                )
                {
                return result;
                }

      
	        int count = primaryKeyNames.Count;
	        int index = 0;
	        // The count check keeps the do-while from indexing an empty list. Even with zero keys,
	        // the InstanceId is still rebuilt below.
	        if (0 < count)
                {
		        do
			        {
                    IECPropertyValue primaryKeyProperty = instance.FindPropertyValue(primaryKeyNames[index], false, false, false);

			        // A missing or null property adds an empty string, so positions stay aligned
			        // with primaryKeyNames. For example, keys [A, B] with A = 42 and B null give
			        // ["42", ""].
			        if (null != primaryKeyProperty
			            && ( false == primaryKeyProperty.IsNull)
			           )
				        {
				        result.Add(primaryKeyProperty.StringValue);
                        }
        		    else
				        {
				        result.Add(string.Empty);
                        }
			        ++index;
			        }
		        while (index < count);
                }
            IECInstance asInstance = instance as IECInstance;
            if (null != asInstance)
                {
                // This is a side effect on the caller's instance: its InstanceId is replaced,
                // using the same key names that produced the returned values.
                asInstance.InstanceId = InstanceIdConverter.Default.BuildInstanceId (asInstance, primaryKeyNames);
                }

            return result;
            }

        static internal void CollectDependentTables
            (
            string owner
            , string tableName
            , IDictionary relationships
            , IList tablesToAdd
            )
            {
            IDictionary ownerTables = relationships[owner] as IDictionary;
            if (ownerTables.Contains(tableName))
                {
                IList dependents = ownerTables[tableName] as IList;
                // The entry is removed before recursing, so a table reached again, including
                // through a cycle, is not expanded a second time and the recursion ends.
                ownerTables.Remove(tableName);
                if (0 != dependents.Count)
                    {
                    // The loop walks backwards, so tablesToAdd receives dependents in reverse list
                    // order, and each one is followed by its own dependents.
                    for (int index = dependents.Count - 1; index >= 0; --index)
                        {
                        DBTableName dependent = dependents[index] as DBTableName;
                        tablesToAdd.Add(dependent);
                        CollectDependentTables(dependent.Owner, dependent.TableName, relationships, tablesToAdd);
                        }
                    }
                }
            }
        }
    }
