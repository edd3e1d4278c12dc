using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes a primitive EC property comparison criteria
    /// </summary>
    public interface IECPrimitivePropertyValueCriteria : IECPropertyValueCriteria
    {
        /// <summary>
        /// The comparison operator e.g. <see cref="ECPropertyComparisonOperations"/> 
        /// </summary>
        ECPropertyComparisonOperations ComparisonOperator { get; set; }
        /// <summary>
        /// The <see cref="IECPropertyValue"/> to compare against.
        /// </summary>
        IECPropertyValue ComparisonValue { get; set; }
        /// <summary>
        /// Method which clones this EC criteria and returns it as a <see cref="IECPrimitivePropertyValueCriteria"/>
        /// </summary>
        new IECPrimitivePropertyValueCriteria Clone ();
    }
}
