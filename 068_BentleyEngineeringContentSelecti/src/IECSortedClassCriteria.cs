using System.Collections.Generic;
using System.Collections;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes a sorted EC class criteria
    /// </summary>
    public interface IECSortedClassCriteria : IECClassCriteria
    {
        /// <summary>
        /// The collection of <see cref="IECPropertySortInfo"/> which describes the collection of 
        /// properties being used to sort results.
        /// </summary>
        IList SortInfo { get; }
    }
}
