/*
 * Converts an MDX Area into a Bentley Catchment. The base field maps run first, then the label, a
 * fixed flag that turns on scaled area, and percent impervious converted from integer to double.
 * Last comes the outline polygon built from the area's coordinates.
 */
using System.Linq;

using Syrofen.Support.Support;

using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.Bentley;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public class MDXAreaToCatchmentMap : MDXToBentleyDomainElementMapper
    {
        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            AddFieldMap(MapLabel);
            AddSetter("Hydrologic_UseScaledArea", true);

            AddFieldMap("PIMP", "EpaSwmmRunoffMethodType_PercentImpervious", Syrofen.FenleLix.Domain.MapperHelperFunctions.IntToDouble);
            AddFieldMap(MapGeometryData);
        }

        /// <summary>
        /// Reads each Coordinates child as an Easting/Northing point and passes it through
        /// MDXDataHelpers.ToFeet. ToArray forces the lazy query, and the points are stored as the
        /// single ring of a jagged array.
        /// </summary>
        private void MapGeometryData(ISchemaElement source, ISchemaElement target)
        {
            var geometryPoints = from point in (source as Domain.MDX.Area).GetChild("Coordinates").GetChildren()
                                 select MDXDataHelpers.ToFeet(new GeometryPoint { X = (double)point.GetValue("Easting"), Y = (double)point.GetValue("Northing") });

            target.SetElementValue("HMIGeometry", new[] { geometryPoints.ToArray() });
        }

        protected override ISchemaElement GetNewTarget()
        {
            return new Syrofen.FenleLix.Domain.Bentley.Catchment();
        }
    }
}
