/*
 * Loader for cross-section nodes that relies on the shared node-with-cross-section base and only
 * supplies its element type.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class CrossSectionDataLoader : NodeWithCxDataLoaderBase
    {
        public CrossSectionDataLoader(LoaderReadMethod method, DataLoaderFactory factory)
            : base(DomainElementType.CrossSectionNodeElementManager, method, factory)
        {
        }
    }
}
