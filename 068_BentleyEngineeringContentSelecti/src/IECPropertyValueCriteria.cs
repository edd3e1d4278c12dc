using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes an EC property comparison criteria
    /// </summary>
    public interface IECPropertyValueCriteria   : IECCriteria
    {
        /// <summary>
        /// The name of the property being compared
        /// </summary>
        string PropertyName { get; set; }
        /// <summary>
        /// The type of the property being compared as a <see cref="IECType"/>
        /// </summary>
        IECType PropertyType { get; set; }
        /// <summary>
        /// The context of the property being compared as a <see cref="IECPropertyContext"/>
        /// </summary>
        IECPropertyContext PropertyContext { get; set; }
    }
}
