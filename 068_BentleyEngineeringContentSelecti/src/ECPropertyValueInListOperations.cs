using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.Geospatial.Support;

using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Enumeration defining the value in list criteria operations that are supported by ECSQL
    /// </summary>
    public enum ECPropertyValueInListOperations
    {
        /// <summary>
        /// Returns true/selects where the property value is in specified list
        /// </summary>
        PROPVALUEINLIST_In = 1,
        /// <summary>
        /// Returns true/selects where the property value is not in specified list
        /// </summary>
		PROPVALUEINLIST_NotIn

    }
}
