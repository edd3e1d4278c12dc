/*
 * Gives the PolicyReader base fixed answers about what this storage and class support: the cursor
 * modifiers, the property comparison operations and a spatial queries assertion. Each answer is
 * built from constants, not read from the storage or class.
 */
using System;

using Bentley.ECObjects.Schema;

using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage
    {
    internal sealed class GMLPolicyReader : PolicyReader
        {
        /// <summary>
        /// Hands storage and class straight to the base and keeps no state of its own.
        /// </summary>
        internal GMLPolicyReader(IECStorage storage,
                                 IECClass ecClass
                                 )
            : base(storage, ecClass)
            {
            }

        #region implementations of abstract methods of PolicyReader
        /// <summary>
        /// Joins three flags with bitwise OR into one value, so a caller tests each modifier by
        /// masking.
        /// </summary>
        protected override ECCursorModifiers ReadSupportedCursorModifiers()
            {
            return (ECCursorModifiers.ReturnCount |
                    ECCursorModifiers.ReturnNoData |
                    ECCursorModifiers.ReturnInstanceReferencesOnly
                    );
            }

        /// <summary>
        /// Builds a new array on every call, so a caller that changes it alters no later result;
        /// each positive operation is paired with its negation.
        /// </summary>
        protected override ECPropertyComparisonOperations[] ReadSupportedPropertyComparisonOperations()
            {
            return new ECPropertyComparisonOperations[]
                   {
                   ECPropertyComparisonOperations.PROPCOMP_Equal,
                   ECPropertyComparisonOperations.PROPCOMP_NotEqual,
                   ECPropertyComparisonOperations.StartsWith,
                   ECPropertyComparisonOperations.NotStartsWith,
                   ECPropertyComparisonOperations.Contains,
                   ECPropertyComparisonOperations.NotContains,
                   ECPropertyComparisonOperations.PROPCOMP_Like,
                   ECPropertyComparisonOperations.PROPCOMP_NotLike,
                   ECPropertyComparisonOperations.In,
                   ECPropertyComparisonOperations.NotIn,
                   };
            }

        /// <summary>
        /// Creates a fresh assertion on each call, with its flag set to false.
        /// </summary>
        protected override SpatialQueriesPolicyAssertion ReadSpatialQueriesPolicyAssertion()
            {
            return (new SpatialQueriesPolicyAssertion(false));
            }
        #endregion implementations of abstract methods of PolicyReader
        }
    }
