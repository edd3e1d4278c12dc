/*
 * Base for mapping Bentley nodes to MDX nodes: it copies the label, splits the HMIGeometry point
 * into Easting and Northing, and maps ground elevation to CoverLevel. ManholeToMdxNodeMapper
 * extends these maps with its own.
 */
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.Support.Support;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.BentleyToMDX
{
    public abstract class NodeToMdxNodeMapper : BentleyToMDXElementMapper
    {
        public NodeToMdxNodeMapper(FenleLixExportValidationManager validator)
            : base(validator)
        {
        }

        protected override void InitializeFieldMaps()
        {
            AddFieldMap(MapLabel);
            AddFieldMap(MapGeometry);
            //Element Specific Field Maps should be mapped here
            AddFieldMap("Physical_GroundElevation", "CoverLevel");
        }

        private void MapGeometry(ISchemaElement source, ISchemaElement target)
        {
            GeometryPoint manholeGeomtry = (GeometryPoint)source.GetValue("HMIGeometry");
            target.SetElementValue("Easting", manholeGeomtry.X);
            target.SetElementValue("Northing", manholeGeomtry.Y);
        }


        protected override ISchemaElement GetNewTarget()
        {
            // Every subclass inherits this target, so outfalls are also written as nodes typed
            // "Manhole".
            return new MDXNode("Manhole");
        }
    }
}
