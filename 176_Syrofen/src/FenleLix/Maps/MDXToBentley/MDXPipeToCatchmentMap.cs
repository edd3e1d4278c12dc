/*
 * Turns an MDX pipe into a Bentley Catchment. Area and time of entry are copied and scaled area is
 * turned off. The geometry is a square of the same area anchored at the upstream manhole, and the
 * runoff coefficient is taken from the pipe's IF value.
 */
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using System;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    /// <summary>
    /// MDX Pipe to Bentley Catchment
    /// </summary>
    public class MDXPipeToCatchmentMap : MDXToBentleyDomainElementMapper
    {
        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            AddFieldMap(MapLabel);
            AddFieldMap("Area", "Hydrologic_Area");
            AddSetter("Hydrologic_UseScaledArea", false);
            AddFieldMap("TimeOfEntry", "Hydrologic_TimeOfConcentration");
            AddFieldMap(MapGeometry);
        }
        protected override void MapLabel(ISchemaElement source, ISchemaElement target)
        {
            // A pipe labelled "1.002" gives "CM-1.002-1".
            target.Label = string.Format("CM-{0}-1", source.Label);
        }

        private void MapGeometry(ISchemaElement source, ISchemaElement target)
        {
            double areaInSquareMeters = (double)source["Area"];
            // Area is read as hectares. The square root of its square-metre value is the side of
            // an equal-area square; for example, 0.25 ha gives 2500 m² and a 50 m side.
            double meters = Math.Sqrt(Unit.SquareMeters.ConvertFrom(areaInSquareMeters, Unit.Hectares));
            // The source must be a Pipe whose USManhole child carries Easting and Northing.
            Pipe sourcePipe = source as Pipe;
            Element usManhole = sourcePipe.GetChild("USManhole");
            GeometryPoint pipeStart = new GeometryPoint()
            {
                X = (double)usManhole["Easting"],
                Y = (double)usManhole["Northing"]
            };

            target["HMIGeometry"] = BuildPolygonFromPoint(pipeStart, meters);
            target["Hydrologic_Cv"] = sourcePipe["IF"];
            target["Hydrologic_TimeOfConcentration"] = sourcePipe["TimeOfEntry"];
        }

        private GeometryPoint[][] BuildPolygonFromPoint(GeometryPoint sourcePoint, double sideLengthInMeters)
        {
            double sideLengthInFeet = Unit.Feet.ConvertFrom(sideLengthInMeters, Unit.Meters);
            GeometryPoint start = sourcePoint.ToFeet();
            // Corners run from the start point west by the side length, then north, then back
            // east, so the square lies west and north of the manhole; a 50 m side is about 164 ft.
            GeometryPoint point2 = new GeometryPoint(start.X - sideLengthInFeet, start.Y);
            GeometryPoint point3 = new GeometryPoint(start.X - sideLengthInFeet, start.Y + sideLengthInFeet);
            GeometryPoint point4 = new GeometryPoint(start.X, start.Y + sideLengthInFeet);

            return new GeometryPoint[][] { new GeometryPoint[] { start, point2, point3, point4 } };
        }

        protected override ISchemaElement GetNewTarget()
        {
            return new Catchment();

        }
    }
}
