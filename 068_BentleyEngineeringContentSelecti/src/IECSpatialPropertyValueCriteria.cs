using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes a spatial EC property value criteria
    /// </summary>
    public interface IECSpatialPropertyValueCriteria : IECPropertyValueCriteria
    {
        /// <summary>
        /// Gets/Sets the <see cref="ECSpatialComparisonOperations"/> for the criteria
        /// </summary>
        ECSpatialComparisonOperations SpatialOperator { get; set; }
        /// <summary>
        /// The geometry that SpatialOperator compares the property against.
        /// </summary>
        IOgcGeometry Geometry { get; set; }
        /// <summary>
        /// Returns a copy typed as this interface, hiding the base Clone.
        /// </summary>
        new IECSpatialPropertyValueCriteria Clone ();
    }
}
