/*
 * Shared base for MDX-node-to-Bentley-node mappers: after the parent's point-element maps, it maps
 * CoverLevel to ground elevation.
 */
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Support;
using Syrofen.Support.User;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public abstract class MDXNodeToNodeMapper : MDXNodeToPointElementMapper
    {
        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            AddFieldMap("CoverLevel", "Physical_GroundElevation");
        }
    }
}
