using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.Geospatial.Support;

using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Enumeration defining the comparison operations that are supported by ECSQL.
    /// </summary>
    public enum ECPropertyComparisonOperations
    {
        /// <summary>
        /// Equality with supplied value
        /// </summary>
        PROPCOMP_Equal = 1,
        /// <summary>
        /// Inequality with supplied value
        /// </summary>
		PROPCOMP_NotEqual,
        /// <summary>
        /// Less than supplied value
        /// </summary>
		PROPCOMP_LessThan,
        /// <summary>
        /// Less than or equal to supplied value
        /// </summary>
		PROPCOMP_LessThanEqual,
        /// <summary>
        /// Greater than supplied value
        /// </summary>
		PROPCOMP_GreaterThan,
        /// <summary>
        /// Greater than or equal to supplied value
        /// </summary>
		PROPCOMP_GreaterThanEqual,
        /// <summary>
        /// Selects instances where this property is undefined (ie) instances where this property does not exist
        /// </summary>
		PROPCOMP_IsNull,
        /// <summary>
        /// Selects instances where this property is defined.
        /// </summary>
		PROPCOMP_IsNotNull,
        /// <summary>
        /// Uses SQL 'LIKE' comparison operator for the criteria
        /// </summary>
        PROPCOMP_Like,
        /// <summary>
        /// Uses the negation of the SQL 'LIKE' comparison operator for the criteria
        /// </summary>
        PROPCOMP_NotLike,
        /// <summary>
        /// Uses the SQL 'RegExp' comparison operator for the criteria to enable regular expressions. Learn more at http://www.regular-expressions.info/rbdb.html
        /// </summary>
        PROPCOMP_Regex,
        StartsWith,
        NotStartsWith,
        Contains,
        NotContains,
        In,
        NotIn,
        /// <summary>
        /// Selects instances where this property lies between two values (named by the SQL Server session, 023)
        /// </summary>
        PROPCOMP_Between,
        /// <summary>
        /// Selects instances where this property lies outside two values (named by the SQL Server session, 023)
        /// </summary>
        PROPCOMP_NotBetween,
        /// <summary>
        /// Selects instances whose list property holds the same values as the given list (named by the Oracle session, 021)
        /// </summary>
        SameValuesAsListValues,
    }
}
