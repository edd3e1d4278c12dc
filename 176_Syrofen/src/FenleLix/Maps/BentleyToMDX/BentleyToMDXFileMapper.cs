/*
 * Mapper whose target is a new empty MDXFile; it defines no field maps, so nothing is copied from
 * the source.
 */
using Syrofen.Domain;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public class BentleyToMDXFileMapper : Syrofen.FenleLix.Domain.Mapper
    {
        protected override ISchemaElement GetNewTarget()
        {
            return new MDXFile();
        }

        protected override void InitializeFieldMaps()
        {

        }
    }
}
