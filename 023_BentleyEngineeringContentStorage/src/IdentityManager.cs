/*
 * Finds the identity property of an EC class and the foreign-key properties that tie it to a
 * parent, and hands out identity values for the table that property maps to. GetIdentityProperty
 * chooses the property from custom attributes. GetTablename reads its table and column from
 * ECRelationalDbMapping. GetIdentityValue asks the session for a value once per property and then
 * counts up in memory. Results are memoized in dictionaries keyed by class or property. Clear
 * resets only the counters, and the per-table identity flags are shared by GetIdentityValue and
 * IsIdentity.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.Geometry;


namespace Bentley.EngineeringContent.Storage.SqlServer
{
    /// <summary>
    /// A class for managing identities.
    /// </summary>
    /// <remarks>
    /// This code probably isn't the most robust that could be written.
    /// For one thing, it is not multi-thread safe.
    /// For another, it doesn't know when the database it is connected to changes.
    /// </remarks>
    internal class IdentityManager
    {
        /// <summary>
        /// The session is used for two queries: the next identity value of a column, and whether a
        /// table has an identity specification.
        /// </summary>
        RelationalStorageSession    m_session = null;

        /// <summary>
        /// Null results are stored too, so a class without an identity property is not searched
        /// again.
        /// </summary>
        IDictionary<IECClass,IECProperty> m_idPropertyCache = null;
        IDictionary<IECClass, IList<string>> m_containerIdPropertyCache = null;
        IDictionary<IECProperty,string> m_tableNameCache = null;
        IDictionary<IECProperty,string> m_columnNameCache = null;
        /// <summary>
        /// Holds the last value handed out per property; GetIdentityValue increments it instead of
        /// querying the database again.
        /// </summary>
        IDictionary<IECProperty,decimal> m_integerIdCache = null;
        /// <summary>
        /// Maps each table name to whether the session reported an identity column; it is written
        /// by GetIdentityValue and filled lazily by IsIdentity.
        /// </summary>
        IDictionary<string,bool> m_tableToIdentityMap  = null;

        public IdentityManager (RelationalStorageSession session)
        {
            m_session = session;
            m_idPropertyCache = new Dictionary<IECClass, IECProperty>();
            m_containerIdPropertyCache = new Dictionary<IECClass, IList<string>>();
            m_tableNameCache = new Dictionary<IECProperty, string>();
            m_columnNameCache = new Dictionary<IECProperty, string>();
            m_tableToIdentityMap = new Dictionary<string, bool>();
            m_integerIdCache = new Dictionary<IECProperty,decimal>();
        }

        /// <summary>
        /// Only the counters are dropped, so the next GetIdentityValue for each property queries
        /// the session again; property, table and column lookups stay cached.
        /// </summary>
        public void Clear()
        {
            m_integerIdCache.Clear();
        }
        /// <summary>
        /// Order of preference: a property whose ECRelationalDbMapping attribute has a Generator
        /// value, then one with UseGuid, then the single key of a PrimaryKeySpecification, which
        /// must yield an identity value. Otherwise the result is null. A composite or empty key
        /// gives null.
        /// </summary>
        internal IECProperty GetIdentityProperty(IECClass ecClass)
        {
            IECProperty idProp = null;
            if (m_idPropertyCache.TryGetValue(ecClass, out idProp))
            {
                return idProp;
            }

            idProp = FindTaggedProperty(ecClass, "ECRelationalDbMapping", "Generator");
            if (null != idProp)
            {
                m_idPropertyCache.Add(ecClass, idProp);
                return idProp;
            }
            idProp = FindTaggedProperty(ecClass, "ECRelationalDbMapping", "UseGuid");
            if (null != idProp)
            {
                m_idPropertyCache.Add(ecClass, idProp);
                return idProp;
            }
            if (EncapsulatedECCustomAttribute<IECClass,PrimaryKeySpecification>.ExistsOn(ecClass))
            {
                PrimaryKeySpecification primaryKey = EncapsulatedECCustomAttribute<IECClass,PrimaryKeySpecification>.Get(ecClass);
                if (1 == primaryKey.KeyPropertyNames.Count)
                {
                    idProp = ecClass[primaryKey.KeyPropertyNames[0]];
                    // A value of -1 means the key is neither integer nor double, or its class has
                    // no mapped table. The probe also stores the fetched value, so the next
                    // GetIdentityValue for this property returns one more than it.
                    if (new Decimal(-1) == GetIdentityValue(idProp))
                    {
                        idProp = null;
                    }
                }
            }
            m_idPropertyCache.Add(ecClass, idProp);
            return idProp;
        }


        /// <summary>
        /// The cache is keyed by class alone, so only results that do not depend on parentClassName
        /// are cached.
        /// </summary>
        internal IList<string> GetContainerIdProperties(IECClass ecClass,string parentClassName)
        {
            IList<string> foreignKeyPropertyNames = null;
            bool cacheable = true;
            if (m_containerIdPropertyCache.TryGetValue(ecClass, out foreignKeyPropertyNames))
            {
                return foreignKeyPropertyNames;
            }

            // A single foreign-key list is used directly. With several lists, the
            // ForeignKeySpecification entry whose ParentClassName equals parentClassName wins; for
            // example, keys to Pipe and Valve with parentClassName "Valve" give the Valve key's
            // names.
            IList<ForeignKeyPropertyNameList> list;
            if (KeyConstraintHelper.TryGetForeignKeyPropertyNames(ecClass, out list))
            {
                if (list != null && 0 < list.Count)
                {
                    if (1 == list.Count)
                    {
                        foreignKeyPropertyNames = list[0];
                    }
                    else if (EncapsulatedECCustomAttribute<IECClass,ForeignKeySpecification>.ExistsOn(ecClass))
                    {
                        // The choice depends on parentClassName, so it must stay out of the
                        // class-keyed cache.
                        cacheable = false;
                        ForeignKeySpecification fkSpec = EncapsulatedECCustomAttribute<IECClass,ForeignKeySpecification>.Get(ecClass, true,true);
                        foreach (ForeignKey fk in fkSpec.ForeignKeys)
                        {
                            if (fk.ParentClassName == parentClassName)
                            {
                                foreignKeyPropertyNames = fk.ForeignKeyPropertyNames;
                                break;
                            }
                        }
                    }
                }
            }
            // No lists, no matching parent, or several lists without a ForeignKeySpecification all
            // end as an empty list, never null.
            if (null == foreignKeyPropertyNames)
            {
                foreignKeyPropertyNames = new List<string>();
            }
            if (cacheable)
            {
                m_containerIdPropertyCache.Add(ecClass, foreignKeyPropertyNames);
            }

            return foreignKeyPropertyNames;
        }

        /// <summary>
        /// Returns -1 when idProp is null, when its type is neither integer nor double, or when its
        /// class has no TableName. Otherwise the first call per property takes the session's next
        /// value, for example 100, and later calls return 101, 102 and so on from memory until
        /// Clear.
        /// </summary>
        internal  decimal GetIdentityValue(IECProperty idProp)
        {
            bool identityExists = false;
            Decimal theValue = new Decimal(-1);
            if (null == idProp || (! ECTypeHelper.IsInteger (idProp.Type) && ! ECTypeHelper.IsDouble(idProp.Type))) 
            {
            	return theValue;
            }
            string columnName;
            string tablename = GetTablename(idProp, out columnName);
            if (null == tablename)
            {
                return  theValue;
            }
            if (m_integerIdCache.TryGetValue(idProp, out theValue))
            {
                theValue++;
                m_integerIdCache[idProp] = theValue;
                identityExists = m_tableToIdentityMap[tablename];
                return theValue;
            }
            theValue = m_session.GetNextIdentityValue(tablename, columnName, out identityExists);
            m_integerIdCache.Add(idProp, theValue);
           	// The session's identityExists flag for the table replaces any earlier entry, so
           	// IsIdentity can answer without another query.
           	if (! m_tableToIdentityMap.ContainsKey(tablename))
                {
                    m_tableToIdentityMap.Add(tablename, identityExists);
                }
                else
                {
                    m_tableToIdentityMap[tablename] = identityExists;
                }
            return theValue;
        }

        /// <summary>
        /// The table name comes from ECRelationalDbMapping on the property's class, and the column
        /// name from the same attribute on the property. Both are cached together, nulls included,
        /// so a table cache hit always finds the column entry.
        /// </summary>
        internal string GetTablename(IECProperty idProp, out string columnName)
        {
            string tableName;
            if (m_tableNameCache.TryGetValue(idProp, out tableName))
            {
                columnName = m_columnNameCache[idProp];
                return tableName;
            }
            tableName = GetCustomAttributePropertyValueAsString(idProp.ClassDefinition, "ECRelationalDbMapping", "TableName");
            m_tableNameCache.Add (idProp, tableName);
            columnName = GetCustomAttributePropertyValueAsString(idProp, "ECRelationalDbMapping", "ColumnName");
            m_columnNameCache.Add(idProp, columnName);

            return tableName;
        }

        /// <summary>
        /// Returns the first property, in class iteration order, whose primary
        /// ECRelationalDbMapping attribute has a value for the tag; only the value's presence
        /// counts.
        /// </summary>
        private static IECProperty FindTaggedProperty(IECClass ecClass, string customAttribute, string tag)
        {
            foreach (IECProperty prop in ecClass)
            {
                if (prop.IsDefined(customAttribute))
                {
                    IECInstance attribute = prop.GetPrimaryCustomAttributes(customAttribute);
                    if ( null != attribute.FindPropertyValue(tag))
                    {
                        return prop;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the container lacks the attribute; otherwise it returns whatever
        /// GetAsString gives for the named property.
        /// </summary>
        private static string GetCustomAttributePropertyValueAsString(IECCustomAttributeContainer container, string customAttributeName, string propertyName)
        {
            IECInstance customAttribute = container.GetCustomAttributes(customAttributeName);
            if (null == customAttribute)
            {
                return null;
            }
            return customAttribute.GetAsString(propertyName);
        }

        /// <summary>
        /// An unseen table is checked through its identity specification, where -1 means none, and
        /// the answer is cached in the map that GetIdentityValue also writes.
        /// </summary>
        internal bool IsIdentity (string tableName)
        {
            bool identityExists;
            if (! m_tableToIdentityMap.TryGetValue (tableName, out identityExists))
            {
                identityExists = (new Decimal (-1) != m_session.GetNextIdentitySpecificationValue (tableName));
                m_tableToIdentityMap[tableName] = identityExists;
            }

            return identityExists;
        }
	}
}
