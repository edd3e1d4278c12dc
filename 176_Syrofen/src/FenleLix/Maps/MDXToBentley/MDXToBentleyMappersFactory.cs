using Syrofen.Domain;
using Syrofen.FenleLix.Domain;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{

    /// <summary>
    /// Factory See CSD Framework for more information
    /// </summary>
    public class MDXToBentleyMappersFactory : Syrofen.FenleLix.Domain.MappersFactory
    {
        // Mapping
        /// <summary>
        /// Initialize Maps with the datasource and the maps
        /// </summary>
        protected override void InitializeMaps()
        {
            this.AddMap("Manhole", new MDXNodeToManholeMapper());
            this.AddMap("Outfall", new MDXNodeToOutfallMapper());
            // Mappers that create nested elements get this factory, so those elements are
            // registered here too.
            this.AddMap("Conduit", new MDXPipeToConduitMapper(this));
            this.AddMap("Catchment", new MDXCatchmentMap());
            this.AddMap("Pond", new MDXNodeToPondMapper(this));
            this.AddMap("PondOutletStructure", new MDXNodeToPondOutletStructureMapper(this));
            this.AddMap("CompositeOutletStructure", new MDXNodeToCompositeOutletStructureMapper(this));
            this.AddMap("StormEventGroup", new MDXFsrToStormEventGroupMap());
        }

        /// <summary>
        /// Get notification generators for each element in the factory
        /// </summary>
        /// <returns></returns>
        public IList<Support.NotificationGenerator> GetAllNotificationGenerators()
        {
            // Cast throws InvalidCastException if any registered mapper does not derive from
            // MDXToBentleyMapperBase.
            return GetMappers().Cast<MDXToBentleyMapperBase>().SelectMany(mapper => mapper.GetNotificationGenerators()).ToList();
        }
    }
}
