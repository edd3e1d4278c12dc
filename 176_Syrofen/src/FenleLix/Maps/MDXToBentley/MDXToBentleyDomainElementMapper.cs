using Syrofen.Support.Support;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    /// <summary>
    /// Mapper that's target data is a Domain Element and makes activates topology
    /// </summary>
    public abstract class MDXToBentleyDomainElementMapper : MDXToBentleyMapperBase
    {
        /// <summary>
        /// Subclasses call this base method first, so every element they map is marked active in
        /// topology.
        /// </summary>
        protected override void InitializeFieldMaps()
        {
            //Set active topology to YES
            AddSetter("HMIActiveTopologyIsActive", true);
        }
    }
}
