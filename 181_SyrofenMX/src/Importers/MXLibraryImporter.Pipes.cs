using System.Collections;
using System.Collections.Generic;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.MX.Data;

namespace Syrofen.MX.Importers
{
    // The pipe step of the library import (ImportAll).
    public partial class MXLibraryImporter
    {
        /// <summary>
        /// Adds a catalog size for each pipe read from the scheme (by material, diameter and
        /// thickness, with its friction values and library item), then loads the sizes into the
        /// conduit catalog.
        /// </summary>
        public bool AddAllPipeItems(SchemeItem MXSchemeData)
        {
            IDictionary<CatalogConduitShapeEnum, IDictionary<string, IList<SizeData>>> catalogClassMap =
                new Dictionary<CatalogConduitShapeEnum, IDictionary<string, IList<SizeData>>>();

            int pipeId = 0;
            foreach (DictionaryEntry entry in ProjectData.LinkMap)
            {
                MXNetworkPipe pipe = entry.Value as MXNetworkPipe;
                if (pipe != null && pipe.Diameter > 0)
                {
                    AddConduitItem(pipe.MaterialId, ++pipeId, pipe.Diameter, pipe.Thickness, pipe.DarcyWeisbachE, pipe.Mannings, pipe.LibraryItem, catalogClassMap);
                }
            }

            loadConduitCatalog(catalogClassMap);
            return true;
        }
    }
}
