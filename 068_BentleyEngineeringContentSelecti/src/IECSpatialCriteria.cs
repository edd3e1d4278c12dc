/*
 * Property criteria that tests a geometry property against a supplied OGC geometry for overlap,
 * containment or no intersection.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    public interface IECSpatialCriteria : IECPropertyValueCriteria
    {
        ECSpatialComparisonOperations SpatialOperator { get; set; }
        IOgcGeometry Geometry { get; set; }
        new IECSpatialCriteria Clone ();
    }
}
