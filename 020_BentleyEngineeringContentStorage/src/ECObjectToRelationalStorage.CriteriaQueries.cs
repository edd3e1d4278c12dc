/*
 * Translates EC selection criteria into relational query definitions for the object-to-relational
 * storage. The main entry point first prunes criteria that cannot match, such as instance ids that
 * do not fit the class's primary key. It then dispatches: a top-level OR yields one query per
 * child, and anything else yields one query built from its children. Each leaf builder adds
 * columns, joins, WHERE text, bind values or spatial filters to a shared IECQueryDefinition. The
 * instance-id builders create the all-columns query on demand when handed a null query, and
 * otherwise append to the existing WHERE clause, numbering bind variables after those already
 * present.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.TopologyPosting;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>This class defines how to map an EC class to a relational table. Classes must be configured with table information, property information and id information.</summary>
    public partial class ECObjectToRelationalStorage : ECStorage, IECObjectToRelationalStorage
    {
        /// <summary>
        /// Wraps the single id in a one-element list and delegates, so a lone instance reference
        /// produces the same SQL shape as an id list of length one; dbClass is passed through by
        /// ref so a class resolved there reaches the caller.
        /// </summary>
        private static IECQueryDefinition CreateQueryForInstanceReferenceCriteria
        (
            IECQueryDefinition                                  query,
            ref ECDbMappedClass                                 dbClass,
            string                                              id,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         relationalStorageSession,
            IECClass                                            ecClass,
            ECCursorModifiers                                   modifiers
        )
        {
            return CreateQueryForInstanceReferenceCriteriaWithSameClass
            (
                query,
                ref dbClass,
                new string [] { id },
                mappedClasses,
                relationalStorageSession,
                ecClass,
                modifiers
            );
        }
        /// <summary>
        /// Adds a WHERE condition matching the given instance ids against the primary table's
        /// object key columns, creating the all-columns query first when query is null. When query
        /// is supplied, dbClass must already be set because only its primary table is read. The new
        /// condition is written directly after any existing WHERE text, so callers that combine
        /// conditions write their own separators around it. A null or empty id list leaves the
        /// query untouched, which means a null query stays null.
        /// </summary>
        private static IECQueryDefinition CreateQueryForInstanceReferenceCriteriaWithSameClass
        (
            IECQueryDefinition                                  query,
            ref ECDbMappedClass                                 dbClass,
            IList<string>                                       idList,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         relationalStorageSession,
            IECClass                                            ecClass,
            ECCursorModifiers                                   modifiers
        )
        {
            if (null == idList || 1 > idList.Count)
            {
                return query;
            }

            ECDbTableInfo       primaryTable        = null;
            StringWriter        where               = new StringWriter();

            // Only this branch resolves dbClass, writing it back through the ref parameter; it
            // also registers the mapped class's joins and their right-hand tables on the new
            // query.
            if (null == query)  /// Optimization - Specialized case to only build ID queries if we don't already have a SQL statement that selects all columns
            {
                dbClass      = GetDbMappedClass(ecClass, mappedClasses, relationalStorageSession);

                primaryTable = dbClass.PrimaryTable;
                query        = ConstructAllColumnsQuery (dbClass, primaryTable, modifiers);
                AddJoinsToQuery (query, dbClass);
            }
            else
            {
                primaryTable = dbClass.PrimaryTable;
            }

            /// Create a Where clause that restricts the CLASSID column to the specified class, and restricts matching on the InstanceId
            if (null==query.RowSelectionData)
            {
                // A fresh row selection starts with no WHERE text; an existing one is copied into
                // the writer so the new condition extends it.
                query.RowSelectionData = new ECRowSelectionData();
            }
            else
            {
                where.Write (query.RowSelectionData.WhereClause);
            }

            IECRowSelectionData rsd                  = query.RowSelectionData;
            int                 minNumIDs            = idList.Count;
            // Bind names are numbered from the count of bind values already on the query, so names
            // added by earlier criteria are never reused. For example, with two existing values
            // and three ids the names end in 2, 3 and 4.
            int                 minFirstBndIdx       = rsd.WhereClauseBindValues.Count;
            // Without a session there is no bind prefix, and ids are written into the SQL as
            // quoted literals further down.
            bool                useBindVars          = (null!=relationalStorageSession);
            bool                useInClause          = false;
            string              tableName            = primaryTable.TableName;
            string              bindPrefix           = string.Empty;
            IList<IECColumnDefinition> keyColumnDefs = primaryTable.ObjectKeyColumnDefinition;
            int                 numKeyColumns        = keyColumnDefs.Count;
            bool                isSingleColumnKey    = (1 == numKeyColumns);

            if (useBindVars)
            {
                bindPrefix              = relationalStorageSession.SQLBindVariablePrefix + INSTANCE_ID_BIND_NAME;

                string inClauseFormatString  = relationalStorageSession.SQLInClauseFormatString;
                // A non-empty IN-clause format from the session means the whole id list is bound
                // as one array value instead of one variable per id.
                useInClause = !string.IsNullOrEmpty (inClauseFormatString);

                if (isSingleColumnKey)
                {
                    if (useInClause)
                    {
                        // The single list variable is named with the starting index plus one, and
                        // the bind value added below uses the same expression, so the two must
                        // change together. For example, with no prior bind values the name is the
                        // prefix followed by List1, substituted into the session's format string.
                        string inClauseSqlVar = string.Format (inClauseFormatString, bindPrefix + @"List" + (minFirstBndIdx + 1));
                        where.Write (tableName + @"." + keyColumnDefs[0].ColumnName + @" in (" + inClauseSqlVar + @")");
                    }
                    else
                    {
                        where.Write (tableName + @"." + primaryTable.ObjectKeyColumnDefinition[0].ColumnName + @" in (" + bindPrefix + minFirstBndIdx);
                        // Writes one placeholder per id; for example, three ids starting at index
                        // 0 give 'T.K in (P0, P1, P2)', where P stands for the bind prefix.
                        for (int i = 1; i < minNumIDs; i++)
                        {
                            where.Write (@", " + bindPrefix + (i + minFirstBndIdx));
                        }
                        where.Write (@")");
                    }
                }
                else
                {
                    // Multi-column keys become an OR of per-instance AND groups. For example, two
                    // ids over key columns A and B give '((T.A = P0 and T.B = P1) or (T.A = P2 and
                    // T.B = P3))'. The flag is false only for the first instance, so only later
                    // groups get the ' or ' separator.
                    bool thirdOrBeyondCriterion = false;
                    where.Write (@"(");
                    int currBndIdx = minFirstBndIdx;
                    for (int i = 0; i < minNumIDs; i++)
                    {
                        if (thirdOrBeyondCriterion)
                        {
                            where.Write (@" or (");
                        }
                        else
                        {
                            where.Write (@"(");
                            thirdOrBeyondCriterion = true;
                        }

                        bool thirdOrBeyondColCriterion = false;
                        // Placeholder indexes advance across all ids and columns, and the
                        // bind-value loop below must consume them in the same id-then-column
                        // order.
                        for (int j = 0; j < numKeyColumns; j++)
                        {
                            if (thirdOrBeyondColCriterion)
                            {
                                where.Write (@" and ");
                            }
                            else
                            {
                                thirdOrBeyondColCriterion = true;
                            }

                            IECColumnDefinition columnDef = primaryTable.ObjectKeyColumnDefinition[j];

                            where.Write (tableName + @"." + columnDef.ColumnName + @" = " + bindPrefix);
                            where.Write (currBndIdx++);
                        }
                        where.Write (@")");
                    }
                    where.Write (@")");
                }
            }
            else
            {
                // Only the opening of the IN list is written here; the quoted ids and the closing
                // parenthesis are appended after the WHERE text is stored.
                if (isSingleColumnKey)
                {
                    where.Write (tableName + @"." + primaryTable.ObjectKeyColumnDefinition[0].ColumnName + @" in (");
                }
                else
                {
                    throw new NotImplementedException ("Multi-column key instance ref criteria without bind variables.");
                }
            }
            // Stored now so the literal branch below can extend it; in the bind-variable branches
            // this text is final.
            rsd.WhereClause = where.ToString();

            if (useBindVars)
            {
                if (isSingleColumnKey)
                {
                    if (useInClause)
                    {
                        // Copies the ids into an array that becomes the single bind value for the
                        // list variable.
                        string [] list = new string [idList.Count];
                        int j = 0;
                        foreach (string id in idList)
                        {
                            list[j++] = id;
                        }

                        rsd.WhereClauseBindValues.Add (new DictionaryEntry (bindPrefix + @"List" + (minFirstBndIdx + 1), list));
                    }
                    else
                    {
                        IList whereClauseBindValues = rsd.WhereClauseBindValues;
                        int   j = 0;

                        foreach (string id in idList)
                        {
                            // The name matches the placeholder written for the id at the same
                            // position.
                            string   bindName  = bindPrefix + (minFirstBndIdx + j);
                            whereClauseBindValues.Add (new DictionaryEntry (bindName, id));
                            j++;
                        }
                    }
                }
                else
                {
                    IList whereClauseBindValues = rsd.WhereClauseBindValues;
                    int   currBndIdx            = minFirstBndIdx;

                    foreach (string id in idList)
                    {
                        // Each id is split into its key parts, which are assigned to consecutive
                        // placeholders, so part k of each id binds to key column k.
                        string[] keyValues = InstanceIdConverter.Default.ParseInstanceId (id);

                        foreach (string keyValue in keyValues)
                        {
                            string key = bindPrefix + currBndIdx;
                            whereClauseBindValues.Add (new DictionaryEntry (key, keyValue));
                            ++currBndIdx;
                        }
                    }
                }
            }
            else
            {
                if (isSingleColumnKey)
                {
                    StringWriter sw = new StringWriter();
                    sw.Write (rsd.WhereClause);
                    // Literal ids are single-quoted, with embedded quotes doubled and null written
                    // as an empty string. For example, O'Hara becomes 'O''Hara', and ids a and b
                    // complete the text as "in ('a','b')".
                    sw.Write (@"'" + (idList[0] ?? string.Empty).Replace (@"'", @"''") + @"'");
                    for (int i = 1; i < minNumIDs; i++)
                    {
                        sw.Write (@",'" + (idList[i] ?? string.Empty).Replace (@"'", @"''") + @"'");
                    }
                    sw.Write (@")");
                    rsd.WhereClause = sw.ToString();
                }
                else
                {
                    throw new NotImplementedException ("Multi-column instance ref criteria without bind variables.");
                }
            }

            return query;
        }

        /// <summary>
        /// Builds a fresh query that selects the key and class columns from the primary table,
        /// followed by every mapped column of the class as chosen by the modifiers; joins are not
        /// added here.
        /// </summary>
        private static IECQueryDefinition ConstructAllColumnsQuery
        (
            ECDbMappedClass                                     dbClass,
            ECDbTableInfo                                       primaryTable,
            ECCursorModifiers                                   modifiers
        )
        {
            IECQueryDefinition queryDef = new ECQueryDefinition();
            queryDef = new ECQueryDefinition();

            // Key and class-identifying columns come first in the column list, ahead of the mapped
            // property columns.
            AddPrecursorColumnsToQuery (dbClass.ClassDefinition.Name, primaryTable, queryDef);
            queryDef.Tables.Add (primaryTable.TableName);
            
            AddAllColumnsToQuery (queryDef, dbClass, modifiers);

            return queryDef;
        }

        /// <summary>
        /// Adds the object key columns, then a class identifier: the class key column as a
        /// table-qualified name when the table has one, otherwise a constant string column holding
        /// the class name quoted as an SQL literal. Returns whether key column definitions were
        /// present.
        /// </summary>
        private static bool AddPrecursorColumnsToQuery
        (
            string                                              dbClassName,
            ECDbTableInfo                                       primaryTable,
            IECQueryDefinition                                  queryDef
        )
        {
            IList<IECColumnDefinition> keyColumnDefinitions = primaryTable.ObjectKeyColumnDefinition;
            IList   columns           = queryDef.Columns;
            bool    gotKeyInstance    = (null != keyColumnDefinitions);

            if (gotKeyInstance)
            {
                foreach (IECColumnDefinition def in keyColumnDefinitions)
                {
                    columns.Add (def);
                }
            }
            if (primaryTable.ClassKeyColumnDefinition != null)
            {
                columns.Add (primaryTable.TableName + @"." + primaryTable.ClassKeyColumnDefinition.ColumnName);
            }
            else if (dbClassName != null)
            {
                // Each row then carries the class name as a literal; for example, class Pipe
                // yields the expression 'Pipe'.
                columns.Add (new ECColumnInfo (@"", @"'" + dbClassName + @"'", ECRelationalDataTypes.RELDATATYPE_String));
            }

            return gotKeyInstance;
        }
        /// <summary>
        /// An instance reference is valid only when its class declares primary key properties and
        /// its id splits into values that fit them.
        /// </summary>
        private static bool IsInstanceReferenceCriteriaValid(IECInstanceReferenceCriteria instanceRefCriteria)
        {
            IECProperty [] pkProperties = GetPKProperties(instanceRefCriteria.InstanceReference.ClassDefinition);
            if (null == pkProperties)
            {
                return false;
            }

            return IsInstanceIdValid(instanceRefCriteria.InstanceReference.InstanceId, pkProperties);
        }
        /// <summary>
        /// Resolves the primary key property names to property objects in the same order, so index
        /// i matches part i of a parsed instance id. Returns null when no primary key names are
        /// found for the class.
        /// </summary>
        private static IECProperty [] GetPKProperties(IECClass classDefinition)
        {
            IList<string> pkPropertyNames;
            if (! KeyConstraintHelper.TryGetPrimaryKeyPropertyNames (classDefinition, out pkPropertyNames))
            {
                return null;
            }
            int count = pkPropertyNames.Count;
            IECProperty [] properties = new IECProperty [count];
            for (int i = 0; i < count; ++i)
            {
                properties[i] = classDefinition [pkPropertyNames[i]];
            }
            return properties;
        }
        /// <summary>
        /// Checks an instance id against the key. The parsed part count must equal the property
        /// count, integer keys must parse as int and double keys as double (using the current
        /// culture), and parts for any other type pass unchecked. For example, with keys (integer,
        /// string) the parts 12 and A pass, while x and A fail.
        /// </summary>
        private static bool IsInstanceIdValid (string instanceId, IECProperty [] pkProperties)
        {
            string [] instIdParts = InstanceIdConverter.Default.ParseInstanceId (instanceId);

            int numProps = pkProperties.Length;
            if (instIdParts.Length != numProps)
            {
                return false;
            }

            for (int i = 0; i < numProps; ++i)
            {
                IECProperty pkProperty = pkProperties[i];
                string      idPart     = instIdParts[i];

                int intVal;
                if (Bentley.ECObjects.ECObjects.IntegerType == pkProperty.Type)
                {
                    if (! int.TryParse (idPart, out intVal))
                    {
                        return false;
                    }
                }

                double dblVal;
                if (Bentley.ECObjects.ECObjects.DoubleType == pkProperty.Type)
                {
                    if (! double.TryParse (idPart, out dblVal))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Removes ids that fail the key check, working in place on the caller's list; a class
        /// without primary key names empties the list. The index only advances when an entry is
        /// kept, so a removal never skips the following entry.
        /// </summary>
        private static void RemoveInvalidEntriesFromInstanceIdList (IList<string> instanceIds, IECClass inputClass)
        {
            IECProperty [] pkProperties = GetPKProperties (inputClass);
            if (null == pkProperties)
            {
                instanceIds.Clear();
                return;
            }

            int i = 0;
            while (i < instanceIds.Count)
            {
                string instanceId = instanceIds[i];
                if (IsInstanceIdValid (instanceId, pkProperties))
                {
                    ++i;
                }
                else
                {
                    instanceIds.RemoveAt (i);
                }
            }
        }

        /// <summary>Translates a 'simplified criteria' into a collection of enumerables of objects describing queries into relational storage matching the specified criteria.</summary>
        /// <param name="simplifiedCriteria">Specifies the criteria to be applied to limit the results of the query.</param>
        /// <param name="schema">Specifies the EC schema to be used to perform class lookups. This enables queries containing subqueries and referencing classes by the content of a member of a class instead of just the class itself.</param>
        /// <returns>Returns a list of enumerable queries where each query in a regular priority list of criteria will be returned by applying the query.</returns>
        public static IList CreateQueriesForSimplifiedCriteria (IECCriteria simplifiedCriteria, IECSchema schema)
        {
            // Uses a new empty mapping table and no session, so instance ids are written as
            // literals and multi-column keys are not supported.
            return CreateQueriesForSimplifiedCriteria (simplifiedCriteria, schema, new Hashtable(), null);
        }
        public static IList CreateQueriesForSimplifiedCriteria
        (
            IECCriteria                                         simplifiedCriteria,
            IECSchema                                           schema,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         relationalStorageSession
        )
        {
            // Passes zero as the cursor modifiers.
            return CreateQueriesForSimplifiedCriteria (simplifiedCriteria, schema, mappedClasses, relationalStorageSession, 0);
        }

        /// <summary>
        /// Returns null for criteria that cannot match: an instance reference that fails the key
        /// check, or an id list left empty after pruning. Id lists are pruned in place, so the
        /// criterion object itself changes. Other criteria kinds pass through unchanged.
        /// </summary>
        private static IECCriteria RemoveInvalidFromNonCompoundCriteria (IECCriteria inputCriteria)
        {
            IECCriteria updatedCriteria = inputCriteria;

            IECInstanceReferenceCriteria instRefCrit = inputCriteria as IECInstanceReferenceCriteria;
            if (null != instRefCrit)
            {
                bool valid = IsInstanceReferenceCriteriaValid (inputCriteria as IECInstanceReferenceCriteria);
                if (! valid)
                {
                    updatedCriteria = null;
                }
            }
            else
            {
                ECInstanceIdInListCriteria idInListCrit = inputCriteria as ECInstanceIdInListCriteria;
                if (null != idInListCrit)
                {
                    RemoveInvalidEntriesFromInstanceIdList (idInListCrit.InstanceIds, idInListCrit.ClassDefinition);
                    if (0 >= idInListCrit.InstanceIds.Count)
                    {
                        updatedCriteria = null;
                    }
                }
            }

            return updatedCriteria;
        }
        /// <summary>
        /// Recursively validates criteria, returning null when the whole criterion cannot produce a
        /// meaningful query. In a compound, invalid children of an OR are removed in place, while a
        /// single invalid child under any other operator discards the whole compound. A compound
        /// left with no children is null as well. A non-null compound result is the same object as
        /// the input.
        /// </summary>
        private static IECCriteria RemoveInvalidFromSimplifiedCriteria
        (
            IECCriteria                                         inputCriteria,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         session
        )
        {
            IECCriteria                                updatedCriteria = null;
            IECCompoundCriteria                        compoundCrit    = inputCriteria as IECCompoundCriteria;
            if (null != compoundCrit)
            {
                // Using AND combination operator without providing one of the criteria would match all instances.
                // Using OR combination operator wthout one of the criteria would match all but those instanes
                //    that otherwise would have matched the removed criterion, eg. "A OR B" == everything but "NOT(A) AND NOT(B)",
                //    so "(A OR B) OR (everything_else_that_could_be_in_class)" would still match "everything_else_that_could_be_in_class".
                // Using AND_NOT combination operator  without one of the criteria and the first one being valid (no invalid following criteria checked yet):
                //    would effectively match all instances, however, without the first one being valid:
                //    With if either of the NOTs are removed, the invalid NOT would be removed and/or the valid NOT would not be applied, and/or
                //    if the initial valid AND is removed, then we end up with an AND_NOT which again matches basically all instances.
                //
                //  AND      - Intersection                    - (ANY \ (ANY \ A)) AND ... = anything_else_that_could_be_in_class
                //  OR       - Union                           - anything_else_that_could_be_in_class OR (A OR B) = anything_else_that_could_be_in_class
                //  AND_NOT  - Difference (Subset Complement)  - (A \ A) AND ... = ANY
                updatedCriteria = inputCriteria;
                int i = 0;
                while (i < compoundCrit.CriteriaList.Count)
                {
                    IECCriteria currCriterion     = compoundCrit.CriteriaList [i] as IECCriteria;
                    IECCriteria updatedSubCriteria = RemoveInvalidFromSimplifiedCriteria
                    (
                        currCriterion,
                        mappedClasses,
                        session
                    );
                    if (null == updatedSubCriteria)
                    {
                        if (ECCombinationOperations.COMBO_Or == compoundCrit.CombinationOperator)
                        {
                            // Removing a child shifts the later children down, so the index is not
                            // advanced.
                            compoundCrit.CriteriaList.RemoveAt (i);
                            continue;
                        }
                        else
                        {
                            // For AND, AND_NOT or any other non-OR operator, one invalid child
                            // invalidates the compound, and the loop stops without checking the
                            // rest.
                            updatedCriteria = null;
                            break;
                        }
                    }
                    ++i;
                }
                // For example, an OR whose children were all invalid ends up empty and is reported
                // as null.
                if (null != updatedCriteria && 0 >= compoundCrit.CriteriaList.Count)
                {
                    updatedCriteria = null;
                }
            }
            else
            {
                updatedCriteria = RemoveInvalidFromNonCompoundCriteria(inputCriteria);
            }
            return updatedCriteria;
        }
  
        /// <summary>
        /// Main entry point: prunes invalid criteria, then chooses the query shape. The branches
        /// below inspect simplifiedCriteria rather than the validated result; this is the same
        /// object because pruning works in place. An entirely invalid criterion yields an empty
        /// list.
        /// </summary>
        public static IList CreateQueriesForSimplifiedCriteria
        (
            IECCriteria                                         simplifiedCriteria,
            IECSchema                                           schema,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         relationalStorageSession,
            ECCursorModifiers                                   modifiers
        )
        {
            IList queries = null;

            IECCriteria                                validCompoundCriteria   = RemoveInvalidFromSimplifiedCriteria(simplifiedCriteria, mappedClasses, relationalStorageSession);

            if (null != validCompoundCriteria)
            {
                if (simplifiedCriteria is IECCompoundCriteria)
                {
                    IECCompoundCriteria compoundCriteria = (IECCompoundCriteria)simplifiedCriteria;
                    if (ECCombinationOperations.COMBO_Or == compoundCriteria.CombinationOperator)
                    {
                        // A top-level OR becomes a list with one independent query per remaining
                        // child.
                        queries = CreateQueriesForCompoundOrCriteria (null,
                            null,
                            compoundCriteria,
                            schema,
                            mappedClasses,
                            relationalStorageSession,
                            modifiers);
                    }
                    else
                    {
                        // Any other operator folds all children into a single query.
                        IECQueryDefinition query  = CreateQueryForCompoundAndCriteria(null,
                            null,
                            compoundCriteria,
                            schema,
                            mappedClasses,
                            relationalStorageSession,
                            modifiers);

                        queries = new ArrayList();
                        queries.Add (query);
                    }
                }
                else
                {
                    // A leaf criterion gets a single query built from scratch, because both the
                    // query and the class are passed as null.
                    IECQueryDefinition criterion = CreateQueryForNonCompoundCriteria
                    (null,
                     null,
                     simplifiedCriteria,
                     schema,
                     mappedClasses,
                     relationalStorageSession,
                     modifiers);
                    queries = new ArrayList();
                    queries.Add (criterion);
                }
            }
            else
            {
                queries = new ArrayList();
            }

            return queries;
        }

        /// <summary>
        /// Dispatches one leaf criterion to its builder. With a null query, the id-based builders
        /// create a new query, while property criteria are applied only to an existing query
        /// because they need the class's table context. dbClass is a plain parameter here, so a
        /// class resolved by the ref calls stays within this method.
        /// </summary>
        private static IECQueryDefinition CreateQueryForNonCompoundCriteria
        (
            IECQueryDefinition                                  query,
            ECDbMappedClass                                     dbClass,
            IECCriteria                                         nonCompoundCriteria,
            IECSchema                                           schema,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         relationalStorageSession,
            ECCursorModifiers                                   modifiers
        )
        {
            ECInstanceIdInListCriteria idInListCrit = nonCompoundCriteria as ECInstanceIdInListCriteria;
            if (null != idInListCrit)
            {
                query = CreateQueryForInstanceReferenceCriteriaWithSameClass
                (
                    query,
                    ref dbClass,
                    idInListCrit.InstanceIds,
                    mappedClasses,
                    relationalStorageSession,
                    idInListCrit.ClassDefinition,
                    modifiers
                );
            }
            else if (nonCompoundCriteria is IECClassCriteria)
            {
                query = CreateQueryForClassCriteria
                (
                    query,
                    ref dbClass,
                    (IECClassCriteria)nonCompoundCriteria,
                    mappedClasses,
                    relationalStorageSession,
                    modifiers
                );
            }
            else if (nonCompoundCriteria is IECPropertyValueCriteria && null != query)
            {
                // Reached only with an existing query. A property criterion with a null query
                // falls through to the checks below and is reported as unsupported unless it is
                // also an instance reference.
                query = CreateQueryForPropertyCriteria
                (
                    query,
                    dbClass,
                    (IECPropertyValueCriteria)nonCompoundCriteria,
                    schema,
                    mappedClasses,
                    relationalStorageSession
                );
            }
            else
            {
                IECInstanceReferenceCriteria instRefCrit = nonCompoundCriteria as IECInstanceReferenceCriteria;
                if (null != instRefCrit)
                {
                    query = CreateQueryForInstanceReferenceCriteria
                    (
                        query,
                        ref dbClass,
                        instRefCrit.InstanceReference.InstanceId,
                        mappedClasses,
                        relationalStorageSession,
                        instRefCrit.InstanceReference.ClassDefinition,
                        modifiers
                    );
                }
                else
                {
                    // Any other kind is dumped into the exception text, which is passed through
                    // ThrowingPolicy.Apply before being thrown.
                    StringWriter strWriter = new StringWriter();
                    strWriter.WriteLine ("Unsupported criteria:");

                    ((IECDump)nonCompoundCriteria).Dump (strWriter, "  ");

                    throw ThrowingPolicy.Apply (new ProgrammerException (strWriter.ToString()));
                }
            }

            return query;
        }

        /// <summary>
        /// Copies the mapped class's join definitions into the query and adds each join's
        /// right-hand table name to the query's table list, creating the row selection and join
        /// list on demand. A class without joins leaves the query unchanged.
        /// </summary>
        private static void AddJoinsToQuery (IECQueryDefinition query, ECDbMappedClass mappedClass)
        {
            if (null == mappedClass.Joins)
            {
                return;
            }

            if (null==query.RowSelectionData)
            {
                query.RowSelectionData = new ECRowSelectionData();
            }

            if (null==query.RowSelectionData.TableJoins)
            {
                query.RowSelectionData.TableJoins = new List<ECTableJoinDefinition>();
            }

            foreach (ECTableJoinDefinition jd in mappedClass.Joins)
            {
                query.RowSelectionData.TableJoins.Add (jd);

                query.Tables.Add (jd.Right.TableName);
            }
        }

        /// <summary>
        /// Appends the condition for one property criterion to an existing query. The table and
        /// column come from the mapped class by property name and context, so dbClass must be set.
        /// Primitive comparisons and in-list tests add WHERE text and, with a session, bind values
        /// named with the where-clause prefix; spatial tests add a spatial filter instead of text.
        /// Any other property criteria type raises ArgumentOutOfRangeException.
        /// </summary>
        private static IECQueryDefinition CreateQueryForPropertyCriteria
        (
            IECQueryDefinition                                  query,
            ECDbMappedClass                                     dbClass,
            IECPropertyValueCriteria                            propertyValueCriteria,
            IECSchema                                           schema,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         relationalStorageSession
        )
        {
            // This initial value is replaced by the out parameter of the next call.
            ECDbTableInfo                          tableInfo            = query.Tables[0] as ECDbTableInfo;
            ECDbPrimitivePropertyWithInstructions  propertyInstructions = null;

            dbClass.FindTableAndProperty (out tableInfo, out propertyInstructions, propertyValueCriteria.PropertyName, propertyValueCriteria.PropertyContext);

            // No table means the property could not be located for this class and context.
            if (null==tableInfo)
            {
                StringWriter strWriter = new StringWriter();
                strWriter.WriteLine ("Insufficient context to apply property value criteria:");

                ((IECDump)propertyValueCriteria).Dump (strWriter, "  ");

                throw ThrowingPolicy.Apply (new ProgrammerException (strWriter.ToString()));
            }

            // Without a session, the bind prefix and value list stay null when they are handed to
            // ECDbSupport.
            bool           useBindVars           = (null != relationalStorageSession);

            if (null == query.RowSelectionData)
            {
                query.RowSelectionData = new ECRowSelectionData();
            }

            string         bindPrefix            = null;
            IList          whereClauseBindValues = null;
            string         whereBindNamePrefix   = null;
            if (useBindVars)
            {
                bindPrefix            = relationalStorageSession.SQLBindVariablePrefix;
                whereClauseBindValues = query.RowSelectionData.WhereClauseBindValues;
                whereBindNamePrefix   = bindPrefix + WHERE_CLAUSE_BIND_NAME_PREFIX;
            }

            string     lengthSignature = string.Empty;
            string     areaSignature   = string.Empty;
            if (propertyValueCriteria is IECPrimitivePropertyValueCriteria)
            {
                IECPrimitivePropertyValueCriteria primitiveCriteria = (IECPrimitivePropertyValueCriteria) propertyValueCriteria;
                // The operator is checked only when a session exists; an unsupported one throws
                // with the operator's enum name as the message.
                if (useBindVars && ! relationalStorageSession.SupportsComparisonType (primitiveCriteria.ComparisonOperator))
                {
                    throw new NotSupportedException (ECPropertyComparisonOperations.GetName(typeof(ECPropertyComparisonOperations), primitiveCriteria.ComparisonOperator));
                }

                // When the session handles geometry, length and area signatures for the class's
                // geometry column are passed along; otherwise both stay empty.
                if (useBindVars && relationalStorageSession.SupportsGeometricProperties)
                {
                    lengthSignature = relationalStorageSession.GetLengthGeometricPropertySignature (tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                    areaSignature   = relationalStorageSession.GetAreaGeometricPropertySignature   (tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                }

                                string filter = ECDbSupport.WhereClauseForPropertyComparison(primitiveCriteria, propertyInstructions, whereBindNamePrefix, whereClauseBindValues, lengthSignature, areaSignature);
                     // The filter is appended directly after the existing WHERE text, so any
                     // separator must already be present.
                     query.RowSelectionData.WhereClause += filter;
            }
            else if (propertyValueCriteria is IECPrimitivePropertyValueInListCriteria)
                   {
               if (useBindVars && relationalStorageSession.SupportsGeometricProperties)
                   {
                       lengthSignature = relationalStorageSession.GetLengthGeometricPropertySignature (tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                       areaSignature   = relationalStorageSession.GetAreaGeometricPropertySignature   (tableInfo.TableName, dbClass.GeometryProperty.ColumnName, dbClass.GeometryProperty.RelationalDataType);
                   }
                // In-list criteria skip the comparison-operator check but otherwise follow the
                // same signature and bind-value handling.
                query.RowSelectionData.WhereClause += ECDbSupport.WhereClauseForPropertyValueInList (
                    ((IECPrimitivePropertyValueInListCriteria)propertyValueCriteria),
                    propertyInstructions,
                    whereBindNamePrefix,
                    whereClauseBindValues,
                    lengthSignature,
                    areaSignature);
                   }
                   else if (propertyValueCriteria is IECSpatialPropertyValueCriteria)
                   {
                       IECSpatialPropertyValueCriteria spatialCriteria = (IECSpatialPropertyValueCriteria)propertyValueCriteria;

                       IECSpatialFilter filter = null;

                       // A curve-ring geometry yields an ECSpatialFilter on the property; any
                       // other geometry yields an EC3dSpatialFilter.
                       if (spatialCriteria.Geometry is IOgcCurveRing)
                       {
                           IOgcCurveRing polygon = spatialCriteria.Geometry as IOgcCurveRing;

                           filter = new ECSpatialFilter(propertyInstructions.PropertyName, spatialCriteria.SpatialOperator, polygon);
                       }
                       else
                       {
                    filter = new EC3dSpatialFilter(propertyInstructions.PropertyName, spatialCriteria.SpatialOperator, spatialCriteria.Geometry);
                   }

                   // Spatial tests are collected on the row selection rather than written into the
                   // WHERE text.
                   query.RowSelectionData.SpatialFilters.Add(filter);
               }
               else
           {
               throw new ArgumentOutOfRangeException();
           }

            return query;
        }

        /// <summary>
        /// Builds OR criteria in one of two ways. With no query, each child becomes its own query
        /// (compound children through the AND builder, leaves through the leaf builder), and the
        /// list is returned. With an existing query, the children are written into its WHERE text
        /// as '(A) or (B) or (C)', each child appending its own condition, and null is returned
        /// because the result lives in the modified query.
        /// </summary>
        private static IList CreateQueriesForCompoundOrCriteria
        (
            IECQueryDefinition                                  query,
            ECDbMappedClass                                     dbClass,
            IECCompoundCriteria                                 compoundOrCriteria,
            IECSchema                                           schema,
            IDictionary                                         mappedClasses,
            IECRelationalStorageSession                         relationalStorageSession,
            ECCursorModifiers                                   modifiers
        )
        {
            if (null == query)
            {
                IList queries               = new ArrayList();

                foreach (IECCriteria criterion in compoundOrCriteria.CriteriaList)
                {
                    IECCompoundCriteria subCompositeCriteria = criterion as IECCompoundCriteria;
                    if (null != subCompositeCriteria)
                    {
                        queries.Add (CreateQueryForCompoundAndCriteria (null, null, subCompositeCriteria, schema, mappedClasses, relationalStorageSession, modifiers));
                    }
                    else
                    {
                        queries.Add (CreateQueryForNonCompoundCriteria (null, null, criterion, schema, mappedClasses, relationalStorageSession, modifiers));
                    }
                }

                return queries;
            }
            else
            {
                // This path reads RowSelectionData directly, so the supplied query must already
                // have one.
                query.RowSelectionData.WhereClause += @"(";
                               bool  thirdOrBeyondCriterion = false;
                foreach (IECCriteria criterion in compoundOrCriteria.CriteriaList)
                {
                    IECCompoundCriteria subCompositeCriteria = criterion as IECCompoundCriteria;
                    // The flag is false only for the first child, so each later child is preceded
                    // by ') or ('.
                    if (thirdOrBeyondCriterion)
                    {
                        query.RowSelectionData.WhereClause += @") or (";
                    }
                    else
                    {
                        thirdOrBeyondCriterion = true;
                    }

                    if (null != subCompositeCriteria)
                    {
                        query = CreateQueryForCompoundAndCriteria (
                            query,
                            dbClass,
                            subCompositeCriteria,
                            schema,
                            mappedClasses,
                            relationalStorageSession,
                            modifiers
                        );
                    }
                    else
                    {
                        query = CreateQueryForNonCompoundCriteria
                        (
                            query,
                            dbClass,
                            criterion,
                            schema,
                            mappedClasses,
                            relationalStorageSession,
                            modifiers
                        );
                    }
                }

                // Closes the last child's group, completing the parenthesized OR expression.
                query.RowSelectionData.WhereClause += @")";

                return null;
            }
        }
    }
}
