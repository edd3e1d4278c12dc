using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes a primitive EC property value in list criteria
    /// </summary>
    public interface IECPrimitivePropertyValueInListCriteria : IECPropertyValueCriteria
    {
        /// <summary>
        /// The comparison operator e.g. <see cref="ECPropertyValueInListOperations"/> 
        /// </summary>
        ECPropertyValueInListOperations InOperator { get; set; }
        /// <summary>
        /// The collection of <see cref="IECPropertyValue"/> to compare against.
        /// </summary>
        IECArrayValue ValueList { get; }
        /// <summary>
        /// Method which clones this EC criteria and returns it as a <see cref="IECPrimitivePropertyValueInListCriteria"/>
        /// </summary>
        new IECPrimitivePropertyValueInListCriteria Clone ();
    }
}
