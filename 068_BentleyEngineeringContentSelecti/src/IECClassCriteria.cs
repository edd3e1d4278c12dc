using Bentley.EngineeringContent.Geometry;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes an EC Class criteria
    /// </summary>
    public interface IECClassCriteria : IECCriteria
    {
        /// <summary>
        /// The underlying <see cref="IECClass"/> which describes the class of the search.
        /// </summary>
        IECClass ClassDefinition { get; set; }

        /// <summary>
        /// Method which clones this ECClassCriteria and returns it as a <see cref="IECClassCriteria"/>
        /// </summary>
        new IECClassCriteria Clone ();
    }
}
