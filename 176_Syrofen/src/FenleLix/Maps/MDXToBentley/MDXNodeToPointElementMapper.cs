/*
 * Serves as the base for mappers whose Bentley target is a point element. After the base field
 * maps it maps the label and places the element at the node's Easting and Northing as one
 * GeometryPoint.
 */
using Syrofen.Support.Support;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.Bentley;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public abstract class MDXNodeToPointElementMapper : MDXToBentleyDomainElementMapper
    {
        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            AddFieldMap(MapLabel);
            AddFieldMap(MapGeometry);
        }

        private void MapGeometry(ISchemaElement source, ISchemaElement target)
        {
            // The coordinates are written as read, without the ToFeet step that the area outline
            // mapper applies.
            double northing = (double)source.GetValue("Northing");
            double easting = (double)source.GetValue("Easting");

            target.SetElementValue("HMIGeometry", new GeometryPoint(easting, northing));
        }
    }
}
