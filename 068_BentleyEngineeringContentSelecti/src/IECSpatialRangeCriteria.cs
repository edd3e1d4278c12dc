using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes a spatial EC property bounding box criteria
    /// </summary>
    public interface IECSpatialRangeCriteria : IECSpatialPropertyValueCriteria
    {
        /// <summary>
        /// With UpperRight, defines the corners of the bounding box the property is tested against.
        /// </summary>
        IOgcPoint LowerLeft { get; set; }
        IOgcPoint UpperRight { get; set; }
        /// <summary>
        /// Returns a copy typed as range criteria, hiding the base Clone.
        /// </summary>
        new IECSpatialRangeCriteria Clone ();
    }
}
