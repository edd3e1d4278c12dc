using Bentley.EC.SchemaMapping;
using System.Collections.Generic;

namespace Bentley.EC.SQLAdapter
    {
    /// <summary>
    /// Base class for class reclasification evaluators, creates evaluators and evaluates them
    /// </summary>
    internal class InstanceReclassifier
        {
        /// <summary>
        /// Protects external instantiation
        /// </summary>
        private InstanceReclassifier()
            {}

        /// <summary>
        /// Chooses class map to return instance in case of <see cref="ECPolymorphicClassMap"/>
        /// </summary>
        /// <param name="sqlPersistenceProvider">The provider whose conflict resolution delegate is used when several class maps match</param>
        /// <param name="polymorphicClassMap">A polymorpohic class map to choose class map in</param>
        /// <param name="classSpecificationColumnValues">Values for class specification columns in the current row</param>
        /// <returns>The chosen class, or null if row may nt be read as the class (conditions not matching)</returns>
        public static ECClassMap GetBestSuitableClassMap(SQLPersistenceProvider sqlPersistenceProvider, ECPolymorphicClassMap polymorphicClassMap, IDictionary<string, object> classSpecificationColumnValues)
            {
            List<ECClassMap> properClassMaps = new List<ECClassMap>();
            foreach (ECClassMap classMap in polymorphicClassMap.ClassMaps)
                {
                // A class map matches only when all its constant columns are present and
                // satisfied; a map with no constant columns matches every row.
                if (IsClassMapSuitable(classSpecificationColumnValues, classMap))
                    properClassMaps.Add(classMap);
                }

            if (properClassMaps.Count > 1)
                {
                // With several matches, the provider's delegate decides first; without one, the
                // config either raises an error listing each map or takes the first match in
                // ClassMaps order.
                if (sqlPersistenceProvider.MappingConflictResolutionDelegate != null)
                    {
                    return sqlPersistenceProvider.MappingConflictResolutionDelegate(properClassMaps);
                    }
                else if (SQLConfig.FailOnMappingConflict)
                    {
                    string exceptionMsg = LocalizedStrings.SeveralMappingsAreApplicableForRetrievedInstanceItLooksLikeFollowingMappingsArePracticallyIdenticalAndShouldBeCorrected;
                    foreach (var classMap in properClassMaps)
                        exceptionMsg += " - " + classMap.FullName + "\n";
                    exceptionMsg += LocalizedStrings.ThereIsAnotherWayToResolveThisConflictInTheUpperLayerPluginSetSqlPersistenceProviderMappingConflictResolutionDelegateDelegate;
                    throw new System.Exception(exceptionMsg);
                    }
                else
                    return properClassMaps[0];
                }
            else if (properClassMaps.Count == 0)
                return null;
            else
                return properClassMaps[0];
            }

        private static bool IsClassMapSuitable(IDictionary<string, object> classSpecificationColumnValues, ECClassMap classMap)
            {
            foreach (KeyValuePair<string, ClassSpecificationColumn> pair in classMap.ConstantColumns)
                {
                string columnName = pair.Key;

                // A constant column whose value was not read for this row fails the match rather
                // than raising.
                if (!classSpecificationColumnValues.ContainsKey(columnName))
                    {
                    return false;
                    }

                ClassSpecificationColumn constColumn = pair.Value;
                object value = classSpecificationColumnValues[columnName];
                if (!OperationEvaluator.EvalColumn(value, constColumn))
                    {
                    return false;
                    }
                }
            return true;
            }
        }
    }
