/*
 * Maps outfalls using only the inherited node fields and the same "Manhole" node target.
 */
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public class OutfallToMdxNodeMapper : NodeToMdxNodeMapper
    {
        public OutfallToMdxNodeMapper(FenleLixExportValidationManager validator) : base(validator) { }
    }
}
