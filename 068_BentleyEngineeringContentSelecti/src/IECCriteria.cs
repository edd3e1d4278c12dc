using System;

using Bentley.ECObjects;
using Bentley.EngineeringContent.Geometry;
namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Interface class definition which describes criteria that can be applied to an EC Class or Instance
    /// </summary>
    public interface IECCriteria : ICloneable, IECDump
    {
        /// <summary>
        /// Method which clones this criteria and returns it as a <see cref="IECCriteria"/>
        /// </summary>
        new IECCriteria Clone ();
    }
}
