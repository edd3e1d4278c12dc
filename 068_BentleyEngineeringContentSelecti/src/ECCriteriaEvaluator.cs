/*
 * Evaluates selection criteria against in-memory instances by turning a criteria tree into a
 * matching tree of evaluators. CreateFromECCriteria inspects the runtime interface of a criteria
 * and builds the evaluator for it. The compound evaluator calls it again for every child, so the
 * whole tree is built once, up front, and an unrecognized criteria fails at that point rather than
 * during matching. Each evaluator keeps its criteria and answers Match for one instance at a time,
 * reading property values from the instance by name. Work that depends only on the criteria, such
 * as translating LIKE patterns and sorting IN lists, is done in constructors and reused across
 * calls.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections.Generic;
using Bentley.Geospatial.Support;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Utility;
using Bentley.ECObjects;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.SelectionCriteria
    {
    /// <summary>
    /// Checks whether an in-memory <see cref="IECInstance"/> satisfies a specific criteria.
    /// </summary>
    public abstract class ECCriteriaEvaluator
        {
        /// <summary>
        /// Checks whether an in-memory IECInstance satisfies a criteria.
        /// </summary>
        /// <param name="ecInstance">The in-memory IECInstance to check against the criteria.</param>
        /// <returns>True if <paramref name="ecInstance"/> satisfies the criteria; false otherwise.</returns>
        public abstract bool Match (IECInstance ecInstance);

        /// <summary>
        /// Creates an ECCriteriaEvaluator for the given criteria.
        /// </summary>
        /// <param name="criteria">The criteria for which to create an ECCriteriaEvaluator. Can't be null.</param>
        /// <returns>An ECCriteriaEvaluator that can be used against in-memory instances to evaluate if the in-memory iECInstance satisfies the specified criteria.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="criteria"/> is <c>null</c>.</exception>
        public static ECCriteriaEvaluator CreateFromECCriteria (IECCriteria criteria)
            {
            // Null is rejected before any type test, so the NotSupportedException at the end is
            // reserved for non-null criteria of an unrecognized kind.
            ArgumentChecker.ThrowIfNull (criteria, "criteria");

            // The tests run in a fixed order and the first interface that matches decides the
            // evaluator, so a criteria object implementing several of these interfaces is handled
            // as the earliest one listed here.
            IECCompoundCriteria compoundCriteria = criteria as IECCompoundCriteria;
            if (null != compoundCriteria)
                {
                return new ECCompoundCriteriaEvaluator (compoundCriteria);
                }

            IECClassCriteria classCriteria = criteria as IECClassCriteria;
            if (null != classCriteria)
                {
                return new ECClassCriteriaEvaluator (classCriteria);
                }

            IECInstanceReferenceCriteria instanceReferenceCriteria = criteria as IECInstanceReferenceCriteria;
            if (null != instanceReferenceCriteria)
                {
                return new ECInstanceReferenceCriteriaEvaluator (instanceReferenceCriteria);
                }

            // Property-value criteria are split further by kind, with spatial tested before the
            // two primitive forms; a property-value criteria that is none of the three falls out
            // of this block to the exception below.
            if (criteria is IECPropertyValueCriteria)
                {
                IECSpatialPropertyValueCriteria spatialPropertyValueCriteria = criteria as IECSpatialPropertyValueCriteria;
                if (null != spatialPropertyValueCriteria)
                    {
                    return new ECSpatialPropertyValueCriteriaEvaluator (spatialPropertyValueCriteria);
                    }

                IECPrimitivePropertyValueCriteria primitivePropertyValueCriteria = criteria as IECPrimitivePropertyValueCriteria;
                if (null != primitivePropertyValueCriteria)
                    {
                    return new ECPrimitivePropertyValueCriteriaEvaluator (primitivePropertyValueCriteria);
                    }

                IECPrimitivePropertyValueInListCriteria primitivePropertyValueInListCriteria = criteria as IECPrimitivePropertyValueInListCriteria;
                if (null != primitivePropertyValueInListCriteria)
                    {
                    return new ECPrimitivePropertyValueInListCriteriaEvaluator (primitivePropertyValueInListCriteria);
                    }
                }


            throw new NotSupportedException ("Criteria not recognized, can't create filter tree");
            }
        }

    /// <summary>
    /// Matches on class name alone: the instance's class name must equal the criteria's class name,
    /// so an instance of a differently named class, derived or not, does not match.
    /// </summary>
    internal sealed class ECClassCriteriaEvaluator : ECCriteriaEvaluator
        {
        internal ECClassCriteriaEvaluator (IECClassCriteria classCriteria)
            {
            ArgumentChecker.ThrowIfNull (classCriteria, "classCriteria");
            m_classCriteria = classCriteria;
            }

        public override bool Match (IECInstance ecInstance)
            {
            ArgumentChecker.ThrowIfNull (ecInstance, "ecInstance");
            // Both ClassDefinition values are read without a null check, so the criteria and the
            // instance must each have one set.
            return m_classCriteria.ClassDefinition.Name == ecInstance.ClassDefinition.Name;
            }

        private readonly IECClassCriteria m_classCriteria;
        }


    /// <summary>
    /// Matches one specific instance: the class name and the instance id held in the criteria's
    /// InstanceReference must both equal those of the instance.
    /// </summary>
    internal sealed class ECInstanceReferenceCriteriaEvaluator : ECCriteriaEvaluator
        {
        internal ECInstanceReferenceCriteriaEvaluator (IECInstanceReferenceCriteria instanceReferenceCriteria)
            {
            ArgumentChecker.ThrowIfNull (instanceReferenceCriteria, "instanceReferenceCriteria");
            m_instanceReferenceCriteria = instanceReferenceCriteria;
            }

        public override bool Match (IECInstance ecInstance)
            {
            ArgumentChecker.ThrowIfNull (ecInstance, "ecInstance");

            string criteriaClassName = m_instanceReferenceCriteria.InstanceReference.ClassDefinition.Name;
            bool matchingClassNames = criteriaClassName == ecInstance.ClassDefinition.Name;
            // The class name is checked first, so ids are compared only between instances of
            // same-named classes; equal ids under different class names do not match.
            if (!matchingClassNames)
                {
                return false;
                }

            return ecInstance.InstanceId == m_instanceReferenceCriteria.InstanceReference.InstanceId;
            }

        private readonly IECInstanceReferenceCriteria m_instanceReferenceCriteria;
        }

    /// <summary>
    /// Combines child evaluators with AND or OR. The children are built in the constructor from the
    /// criteria list as it stands then, so later edits to that list are not seen, while the
    /// combination operator is read from the criteria on each Match.
    /// </summary>
    internal sealed class ECCompoundCriteriaEvaluator : ECCriteriaEvaluator
        {
        internal ECCompoundCriteriaEvaluator (IECCompoundCriteria compoundCriteria)
            {
            ArgumentChecker.ThrowIfNull (compoundCriteria, "compoundCriteria");
            m_compoundCriteria = compoundCriteria;

            // Capacity is preset from the source count; each child goes through the factory, so
            // nested compound criteria produce nested evaluators recursively.
            m_criteriaList = new List<ECCriteriaEvaluator> (compoundCriteria.CriteriaList.Count);
            foreach (IECCriteria subCriteria in compoundCriteria.CriteriaList)
                {
                m_criteriaList.Add (ECCriteriaEvaluator.CreateFromECCriteria (subCriteria));
                }
            }

        public override bool Match (IECInstance ecInstance)
            {
            ArgumentChecker.ThrowIfNull (ecInstance, "ecInstance");

            // This returns true for COMBO_Or as well, where the loop below would otherwise have
            // returned false for an empty list.
            if (0 == m_criteriaList.Count)
                {
                //degenerate case, no child criteria to test against
                //so anything matches
                return true;
                }

            ECCombinationOperations comboOperator = m_compoundCriteria.CombinationOperator;
            switch (comboOperator)
                {
                // Both branches short-circuit: AND stops at the first child that fails and OR at
                // the first that matches, so with children A and B under AND, B is never evaluated
                // when A fails.
                case ECCombinationOperations.COMBO_And:
                    {
                    // If the ecInstance doesn't match all of the children criteria, then fail
                    foreach (ECCriteriaEvaluator subCriteria in m_criteriaList)
                        {
                        if (!subCriteria.Match (ecInstance))
                            {
                            return false;
                            }
                        }
                    return true;
                    }
                case ECCombinationOperations.COMBO_Or:
                    {
                    // If the ecInstance matches any of the children criteria, then match
                    foreach (ECCriteriaEvaluator subCriteria in m_criteriaList)
                        {
                        if (subCriteria.Match (ecInstance))
                            {
                            return true;
                            }
                        }
                    return false;
                    }
            }

            // Reached for any operator value other than the two handled above.
            throw new NotImplementedException (String.Format ("Unexpected ECCombinationOperations operator {0}", comboOperator));
            }

        private IECCompoundCriteria m_compoundCriteria;
        private IList<ECCriteriaEvaluator> m_criteriaList;
        }


    /// <summary>
    /// Compares one named primitive property of the instance with the criteria's comparison value
    /// using a null, relational, LIKE or regex operator; geometry properties take a separate path
    /// that answers only null tests.
    /// </summary>
    internal sealed class ECPrimitivePropertyValueCriteriaEvaluator : ECCriteriaEvaluator
        {
        internal ECPrimitivePropertyValueCriteriaEvaluator (IECPrimitivePropertyValueCriteria primitivePropertyValueCriteria)
            {
            ArgumentChecker.ThrowIfNull (primitivePropertyValueCriteria, "primitivePropertyValueCriteria");
            m_primitivePropertyValueCriteria = primitivePropertyValueCriteria;
            // System.Collections.Comparer with the invariant culture: strings compare under
            // invariant culture rules, null sorts before any non-null value, two nulls compare
            // equal, and values of types that cannot be compared with each other raise
            // ArgumentException.
            m_comparer = new Comparer (CultureInfo.InvariantCulture);

            // Check for wildcard patterns, and convert to regex if we've got a LIKE or NOT LIKE operator
            if (primitivePropertyValueCriteria.ComparisonOperator == ECPropertyComparisonOperations.PROPCOMP_Like
                || primitivePropertyValueCriteria.ComparisonOperator == ECPropertyComparisonOperations.PROPCOMP_NotLike)
                {
                // The LIKE pattern is translated once and stored; for every other operator
                // m_criteriaRegex stays null and is not read.
                m_criteriaRegex = BuildRegexForCriteriaValue (primitivePropertyValueCriteria.ComparisonValue.StringValue);
                }
            }

        public override bool Match (IECInstance ecInstance)
            {
            ArgumentChecker.ThrowIfNull (ecInstance, "ecInstance");

            string criteriaPropertyStringValue = m_primitivePropertyValueCriteria.PropertyName;
            IECPropertyValue propertyValue = ecInstance.GetPropertyValue (criteriaPropertyStringValue);
            // A property the instance lacks yields true only for PROPCOMP_IsNull; every other
            // operator, including IsNotNull and NotEqual, returns false.
            if (null == propertyValue)
                {
                // Only surface instances without the property if it's a Is Null operation
                return m_primitivePropertyValueCriteria.ComparisonOperator == ECPropertyComparisonOperations.PROPCOMP_IsNull;
                }

            // Geometry properties are diverted before any value is extracted, so a geometry value
            // never reaches the comparer or a regex.
            if (GeometryHelper.IsGeometryProperty (propertyValue.Property))
                {
                return MatchGeometryProperty (propertyValue);
                }

            IECPropertyValue comparisonValue = m_primitivePropertyValueCriteria.ComparisonValue;
            object comparisonObject = null;

            // A missing or null comparison value leaves comparisonObject null; with the comparer
            // above, PROPCOMP_Equal then matches only a null property value, and GreaterThan
            // matches any non-null one.
            if (null != comparisonValue && !comparisonValue.IsNull)
                {
                comparisonObject = m_primitivePropertyValueCriteria.ComparisonValue.NativeValue;
                }

            object propertyObject = null;
            // A null property value likewise becomes a null object and sorts below every non-null
            // comparison value, so LessThan against 5 is true for a null property.
            if (!propertyValue.IsNull)
                {
                propertyObject = propertyValue.NativeValue;
                }

            switch (m_primitivePropertyValueCriteria.ComparisonOperator)
                {
                case ECPropertyComparisonOperations.PROPCOMP_IsNull:
                    // IsNull
                    return propertyValue.IsNull;
                case ECPropertyComparisonOperations.PROPCOMP_IsNotNull:
                    return !propertyValue.IsNull;
                // Every relational case goes through the same comparer, so comparing, for example,
                // an integer property with a string comparison value throws ArgumentException
                // rather than returning false.
                case ECPropertyComparisonOperations.PROPCOMP_Equal:
                    return m_comparer.Compare (propertyObject, comparisonObject) == 0;
                case ECPropertyComparisonOperations.PROPCOMP_NotEqual:
                    return !(m_comparer.Compare (propertyObject, comparisonObject) == 0);
                case ECPropertyComparisonOperations.PROPCOMP_LessThan:
                    return m_comparer.Compare (propertyObject, comparisonObject) < 0;
                case ECPropertyComparisonOperations.PROPCOMP_LessThanEqual:
                    return m_comparer.Compare (propertyObject, comparisonObject) <= 0;
                case ECPropertyComparisonOperations.PROPCOMP_GreaterThan:
                    return m_comparer.Compare (propertyObject, comparisonObject) > 0;
                case ECPropertyComparisonOperations.PROPCOMP_GreaterThanEqual:
                    return m_comparer.Compare (propertyObject, comparisonObject) >= 0;
                // A null property value is matched as the empty string, so the LIKE pattern '%'
                // matches it and NOT LIKE '%' does not.
                case ECPropertyComparisonOperations.PROPCOMP_Like:
                    return IsRegexMatching (propertyObject, m_criteriaRegex);
                case ECPropertyComparisonOperations.PROPCOMP_NotLike:
                    return !IsRegexMatching (propertyObject, m_criteriaRegex);
                // Unlike LIKE, this pattern is used as given, without anchors, so it matches if it
                // occurs anywhere in the value text; it is compiled anew on every Match call.
                case ECPropertyComparisonOperations.PROPCOMP_Regex:
                    {
                    // Checked only here, because the null tests and relational operators all
                    // accept a null comparison value.
                    if (null == comparisonObject)
                        {
                        throw new InvalidOperationException ("ComparisonValue must be set on IECPrimitivePropertyValueCriteria.");
                        }
                    Regex criteriaRegex = new Regex (comparisonObject.ToString ());
                    return IsRegexMatching (propertyObject, criteriaRegex);
                    }
                default:
                    throw new NotSupportedException (String.Format (CultureInfo.InvariantCulture, "Operator {0} is not supported.", m_primitivePropertyValueCriteria.ComparisonOperator));
                }
            }

        /// <summary>
        /// The value is converted with ToString, so non-string types are matched through their
        /// default text form, which for types such as double follows the current culture.
        /// </summary>
        private bool IsRegexMatching (object value, Regex regex)
            {
            string valueString = String.Empty;
            if (null != value)
                {
                valueString = value.ToString ();
                }

            return regex.IsMatch (valueString);
            }

        /// <summary>
        /// Translates a SQL LIKE pattern into an anchored regex in three passes. For 'a%b.c', pass
        /// one escapes the '.' giving 'a%b\.c', pass two turns the bare '%' into '.*' giving
        /// 'a.*b\.c', and pass three keeps '\.' because '.' is not a word, '%', backslash or space
        /// character, so the result is '^a.*b\.c$'. For '50\%', pass one changes nothing, pass two
        /// keeps the escaped '\%', and pass three drops its backslash, giving '^50%$', which
        /// matches only the literal text '50%'.
        /// </summary>
        private static Regex BuildRegexForCriteriaValue (string likePattern)
            {
            // invalid chars are chars that are not part of legal SQL LIKE pattern or will wreak havoc with the regex
            // this regex .Replace takes the invalid char and surrounds them with \ so they can be used in a regex pattern
            likePattern = Regex.Replace (likePattern, @"([^a-zA-Z0-9_%\\ ])", @"\$1");

            // this regex .Replace searched for wildcard chars (%_) and uses the evaluator function below to determine how to replace them
            // sterilizes and converts the value string into a valid regex pattern
            string regexPattern = Regex.Replace (likePattern, @"(?<escaped>[\\]?)(?<wildcard>_|\%)", new MatchEvaluator (ReplaceECCriteriaWildcards));

            // strip out the LIKE escape chars (\); the ones added above before regex metacharacters stay so those match literally
            regexPattern = Regex.Replace (regexPattern, @"\\(?=[\w%\\ ]|$)", String.Empty);
            // The ^ and $ anchors make the pattern cover the whole value, as LIKE does, so 'ab%'
            // matches 'abc' but not 'xabc'.
            return new Regex (String.Format (CultureInfo.InvariantCulture, "^{0}$", regexPattern));
            }

        /// <summary>
        /// Called by Regex.Replace once per wildcard match; the matched text is a bare '%' or '_',
        /// or one of them preceded by a single backslash.
        /// </summary>
        private static string ReplaceECCriteriaWildcards(Match match)
            {
            // test whether this % or _ is escaped - const chars in the value string it cannot be part of the match string
            // this Value is the original string including the escaping chars
            bool noEscapes = String.IsNullOrEmpty(match.Groups["escaped"].Value);
            string value = match.Value;

            // if not escaped, replace mysql wildcards with regex equivalents
            if (noEscapes)
                {
                // '%' becomes '.*', which matches any run of characters including none, so 'a%'
                // also matches 'a'.
                value = value.Replace("%", ".*");
                // "_" becomes ".", so it matches exactly one character, as in SQL;
                // e.g. "a_c" matches "abc" but not "ac".
                value = value.Replace("_", ".");
                }
            // An escaped wildcard comes back unchanged with its backslash; the last pass in
            // BuildRegexForCriteriaValue removes that backslash, leaving the character to match
            // literally.
            return value;
            }

        /// <summary>
        /// Only the two null tests are answered for geometry properties; any other operator raises
        /// NotSupportedException with a message loaded from the string resources.
        /// </summary>
        private bool MatchGeometryProperty (IECPropertyValue ecGeometryProperty)
            {
            ECPropertyComparisonOperations comparisonOperator = m_primitivePropertyValueCriteria.ComparisonOperator;
            switch (comparisonOperator)
                {
                case ECPropertyComparisonOperations.PROPCOMP_IsNull:
                    return ecGeometryProperty.IsNull;
                case ECPropertyComparisonOperations.PROPCOMP_IsNotNull:
                    return !ecGeometryProperty.IsNull;
                default:
                    String errorMsg = SelectionCriteria.StringResourceManager.GetString ("PrimitiveComparison_InvalidGeometryOperator");
                    throw new NotSupportedException (errorMsg);
                }
            }

        private readonly IECPrimitivePropertyValueCriteria m_primitivePropertyValueCriteria;
        private readonly IComparer m_comparer;
        private readonly Regex m_criteriaRegex;
        }

    /// <summary>
    /// Tests whether a named primitive property's value is, or is not, in a fixed list of values.
    /// The native values of the list are collected and sorted once, so each Match is a binary
    /// search rather than a scan.
    /// </summary>
    internal sealed class ECPrimitivePropertyValueInListCriteriaEvaluator : ECCriteriaEvaluator
        {
        internal ECPrimitivePropertyValueInListCriteriaEvaluator (IECPrimitivePropertyValueInListCriteria primitivePropertyValueInListCriteria)
            {
            ArgumentChecker.ThrowIfNull (primitivePropertyValueInListCriteria, "primitivePropertyValueInListCriteria");
            m_primitivePropertyValueInListCriteria = primitivePropertyValueInListCriteria;

            m_comparer = new ComparerWrapper ();
            m_lookupList = new List<IComparable> (m_primitivePropertyValueInListCriteria.ValueList.Count);
            // A native value that is not IComparable is stored as null, and nulls sort first under
            // the comparer.
            foreach (IECPropertyValue comparionValue in m_primitivePropertyValueInListCriteria.ValueList)
                {
                // BinarySearch requires comparable items
                // Comparing data of different primitive types will throw an exception. 
                m_lookupList.Add (comparionValue.NativeValue as IComparable);
                }

            // The sort must use the same comparer as the BinarySearch in Match; a list ordered any
            // other way would let the search miss values that are present.
            m_lookupList.Sort (m_comparer);
            }

        public override bool Match (IECInstance ecInstance)
            {
            ArgumentChecker.ThrowIfNull (ecInstance, "ecInstance");

            string criteriaPropertyStringValue = m_primitivePropertyValueInListCriteria.PropertyName;
            IECPropertyValue propertyValue = ecInstance.GetPropertyValue (criteriaPropertyStringValue);
            // Both In and NotIn return false here, so NotIn never matches an instance that lacks
            // the property or holds a non-primitive value under that name.
            if (null == propertyValue || !propertyValue.IsPrimitive)
                {
                // We only want to match primitive property values, and this instance doesn't have any
                // as defined by the criteria
                return false;
                }

            IComparable propertyObject = propertyValue.NativeValue as IComparable;

            // BinarySearch returns the index when found and the bitwise complement of the
            // insertion point when not. For the list {3, 1, 2}, sorted to {1, 2, 3}, a value of 2
            // gives index 1 and a match, while 4 gives ~3, which is -4, and no match.
            bool matchFound = m_lookupList.BinarySearch (propertyObject, m_comparer) >= 0;
            switch (m_primitivePropertyValueInListCriteria.InOperator)
                {
                case ECPropertyValueInListOperations.PROPVALUEINLIST_In:
                    return matchFound;
                case ECPropertyValueInListOperations.PROPVALUEINLIST_NotIn:
                    return !matchFound;
                default:
                    throw new NotSupportedException (String.Format ("Operator {0} is not supported and can't be validated.", m_primitivePropertyValueInListCriteria.InOperator));
                }
            }

        /// <summary>
        /// Adapts the non-generic invariant-culture Comparer to IComparer&lt;IComparable&gt; so
        /// List.Sort and List.BinarySearch can use it; the one static comparer is shared by every
        /// wrapper instance.
        /// </summary>
        private class ComparerWrapper : IComparer<IComparable>
            {
            public int Compare (IComparable x, IComparable y)
                {
                return s_localComparer.Compare (x, y);
                }

            static private IComparer s_localComparer = new Comparer (CultureInfo.InvariantCulture);
            }

        private readonly IECPrimitivePropertyValueInListCriteria m_primitivePropertyValueInListCriteria;
        private readonly List<IComparable> m_lookupList;
        private readonly IComparer<IComparable> m_comparer;
        }


    /// <summary>
    /// Compares the bounding envelope of a spatial property with the envelope of the criteria's
    /// geometry; only the LowerLeft and UpperRight corners of each are read.
    /// </summary>
    internal sealed class ECSpatialPropertyValueCriteriaEvaluator : ECCriteriaEvaluator
        {
        internal ECSpatialPropertyValueCriteriaEvaluator (IECSpatialPropertyValueCriteria spatialPropertyValueCriteria)
            {
            ArgumentChecker.ThrowIfNull (spatialPropertyValueCriteria, "spatialPropertyValueCriteria");
            m_spatialPropertyValueCriteria = spatialPropertyValueCriteria;
            }

        public override bool Match (IECInstance ecInstance)
            {
            string criteriaPropertyStringValue = m_spatialPropertyValueCriteria.PropertyName;
            IECPropertyValue propertyValue = ecInstance.GetPropertyValue (criteriaPropertyStringValue);
            if (null == propertyValue)
                {
                return false;
                }

            // The value may itself be a geometry, an array of geometries, or a value whose
            // NativeValue holds the geometry; NativeValue is read only when the value is neither
            // of the first two and is not null.
            IOgcGeometry instanceGeometry = propertyValue as IOgcGeometry;
            IECArrayValue arrayValue = propertyValue as IECArrayValue;
            if (null == instanceGeometry && null == arrayValue && !propertyValue.IsNull)
                {
                instanceGeometry = propertyValue.NativeValue as IOgcGeometry;
                }

            IOgcPoint instanceLowerLeft = null;
            IOgcPoint instanceUpperRight = null;
            double instanceMinX = 0, instanceMinY = 0, instanceMaxX = 0, instanceMaxY = 0;
            // A single geometry supplies its envelope directly from its two corner points.
            if (null != instanceGeometry)
                {
                instanceLowerLeft = instanceGeometry.LowerLeft;
                instanceUpperRight = instanceGeometry.UpperRight;
                instanceMinX = instanceLowerLeft.X;
                instanceMinY = instanceLowerLeft.Y;
                instanceMaxX = instanceUpperRight.X;
                instanceMaxY = instanceUpperRight.Y;
                }
            else if (null != arrayValue)
                {
                // Only the first element is tested for being a geometry, and later elements that
                // are not geometries are skipped; an empty array, or one whose first element is
                // not a geometry, returns false for every operator.
                if (arrayValue.Count > 0 && arrayValue[0] is IOgcGeometry)
                    {
                    // The first geometry seeds the bounds and each later one widens them:
                    // envelopes (0,0)-(2,2) and (5,1)-(6,3) combine to (0,0)-(6,3), which also
                    // spans the empty area between them.
                    foreach (IECPropertyValue anInstance in arrayValue)
                        {
                        IOgcGeometry anInstanceGeometry = anInstance as IOgcGeometry;
                        if (null != anInstanceGeometry)
                            {
                            if (null == instanceLowerLeft)
                                {
                                // The first geometry's corner points seed the bounds; the
                                // Min/Max below update copies of their coordinates.
                                instanceLowerLeft = anInstanceGeometry.LowerLeft;
                                instanceUpperRight = anInstanceGeometry.UpperRight;
                                instanceMinX = instanceLowerLeft.X;
                                instanceMinY = instanceLowerLeft.Y;
                                instanceMaxX = instanceUpperRight.X;
                                instanceMaxY = instanceUpperRight.Y;
                                }
                            else
                                {
                                // Calculate a bounding envelope around them
                                // Note - this is not a correct union 
                                //        - it generates a new envelope around both geometries, rather than a union containing both geometries
                                instanceMinX = Math.Min (instanceMinX, anInstanceGeometry.LowerLeft.X);
                                instanceMinY = Math.Min (instanceMinY, anInstanceGeometry.LowerLeft.Y);
                                instanceMaxX = Math.Max (instanceMaxX, anInstanceGeometry.UpperRight.X);
                                instanceMaxY = Math.Max (instanceMaxY, anInstanceGeometry.UpperRight.Y);
                                }
                            }
                        }
                    }
                else
                    {
                    return false;
                    }
                }
            else
                {
                // Reached when the value is null or is neither a geometry nor an array, so such
                // instances match no spatial operator, not even SPATIALCOMP_Void.
                return false;
                }

            // The criteria's Geometry must be set; it is reduced to its two corner points here.
            IOgcPoint searchLowerLeft = m_spatialPropertyValueCriteria.Geometry.LowerLeft;
            IOgcPoint searchUpperRight = m_spatialPropertyValueCriteria.Geometry.UpperRight;

            switch (m_spatialPropertyValueCriteria.SpatialOperator)
                {
                // The worked cases below use a search box (0,0)-(10,10) and an instance box
                // (2,2)-(12,5). Contains requires the instance box to lie inside the search box,
                // edges included, and fails here because 12 > 10.
                case ECSpatialComparisonOperations.SPATIALCOMP_Contains:
                    {                   
                    return (instanceMinX >= searchLowerLeft.X) &&
                        (instanceMaxX <= searchUpperRight.X) &&
                        (instanceMinY >= searchLowerLeft.Y) &&
                        (instanceMaxY <= searchUpperRight.Y);
                    }
                // Overlap is true when the boxes share any point, edges included; the example
                // overlaps because 2 <= 10 and 12 >= 0 on X, and 2 <= 10 and 5 >= 0 on Y.
                case ECSpatialComparisonOperations.SPATIALCOMP_Overlap:
                    {
                    return (instanceMinX <= searchUpperRight.X) &&
                        (instanceMaxX >= searchLowerLeft.X) &&
                        (instanceMinY <= searchUpperRight.Y) &&
                        (instanceMaxY >= searchLowerLeft.Y);
                    }
                // Void is the exact negation of Overlap, so boxes that only touch along an edge
                // count as overlapping rather than void, and the example box is not void.
                case ECSpatialComparisonOperations.SPATIALCOMP_Void:
                    {
                    return (instanceMaxX < searchLowerLeft.X) ||
                        (instanceMinX > searchUpperRight.X) ||
                        (instanceMaxY < searchLowerLeft.Y) ||
                        (instanceMinY > searchUpperRight.Y);
                    }
                default:
                    {
                    throw new NotSupportedException (String.Format ("Operation {0} is not supported and can't be validated.", m_spatialPropertyValueCriteria.SpatialOperator));
                    }
                }
            }

        private IECSpatialPropertyValueCriteria m_spatialPropertyValueCriteria;
        }
    }
