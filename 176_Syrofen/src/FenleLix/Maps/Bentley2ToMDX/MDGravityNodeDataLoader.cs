/*
 * Abstract base for gravity node loaders that produce FenleLixManhole elements: the node data step
 * calls SetStructureShapeData with the current element ID, and each subclass supplies its own
 * structure shape handling.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
    public abstract class MDGravityNodeDataLoader : MDNodeDataLoader<FenleLixManhole>
    {
        public MDGravityNodeDataLoader(DomainElementType domType, MDDataLoaderFactory factory)
            : base(domType, factory)
        {
        }

        protected override void ApplyNodeData()
        {
            SetStructureShapeData(CurrentID);
        }
        protected override FenleLixManhole InitializeNewNode()
        {
            return new FenleLixManhole();
        }

        protected abstract void SetStructureShapeData(int nodeID);
    }

}
