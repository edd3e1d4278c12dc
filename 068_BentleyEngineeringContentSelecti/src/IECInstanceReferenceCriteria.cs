/*
 * Criteria that selects by one instance reference, held in a settable property.
 */
using Bentley.EngineeringContent.Geometry;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    public interface IECInstanceReferenceCriteria : IECCriteria
    {
        IECInstanceReference InstanceReference { get; set; }
        new IECInstanceReferenceCriteria Clone ();
    }
}
