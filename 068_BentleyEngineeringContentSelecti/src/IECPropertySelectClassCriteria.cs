using System.Collections.Generic;
using System.Collections;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes a property criteria (Select)
    /// </summary>
    public interface IECPropertySelectClassCriteria : IECClassCriteria
    {

        /// <summary>
        /// The collection of property names which describes the properties being selected.
        /// </summary>
        IList PropertiesToInclude { get; }
        /// <summary>
        /// Gets or sets a <see cref="bool"/> which is true when this property selection selects distinct values, otherwise false.
        /// </summary>
        bool Distinct { get; set; }

    }
}
