/*
 * Assembles the application-level map by registering one string map instance per element type: ten
 * domain element maps and two support element maps. Each registered map fills its own entries
 * through its own InitializeMap, and this class only decides which maps take part.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class NanjingGarvivikSchemaStringMap : ApplicationStringMap
    {
        protected override void InitializeMap()
        {
            //Domain Element String Maps.
            AddDomainElementSchemaStringMap(new CatchmentSchemaStringMap());
            // Each registration takes a fresh instance; an element type left out of this list gets
            // no entries from this application map.
            AddDomainElementSchemaStringMap(new ManholeSchemaStringMap());
            AddDomainElementSchemaStringMap(new CatchBasinSchemaStringMap());
            AddDomainElementSchemaStringMap(new OutfallSchemaStringMap());
            AddDomainElementSchemaStringMap(new WetWellSchemaStringMap());
            AddDomainElementSchemaStringMap(new ConduitSchemaStringMap());
            AddDomainElementSchemaStringMap(new ChannelSchemaStringMap());
            AddDomainElementSchemaStringMap(new PumpSchemaStringMap());
            AddDomainElementSchemaStringMap(new CrossSectionSchemaStringMap());
            AddDomainElementSchemaStringMap(new PondSchemaStringMap());
            
            //Support Element String Maps.
            AddSupportElementSchemaStringMap(new CatalogConduitSchemaStringMap());
            // Support element maps go through a separate registration call from the domain element
            // maps.
            AddSupportElementSchemaStringMap(new PumpDefinitionSchemaStringMap());                                    
        }
    }
}
