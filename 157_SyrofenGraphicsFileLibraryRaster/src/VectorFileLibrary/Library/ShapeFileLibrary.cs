/*
 * Turns a shapefile into drawable records: NetTopologySuite reads every geometry and the header's
 * shape type, the header type is mapped onto the library's ShapeType values, and each geometry
 * becomes point, multipoint, polyline or polygon data by its own runtime type. ShapeFileDataSet
 * holds the converted records with a forward cursor and an extent over all the geometries. Any
 * exception while reading gives an empty data set whose NullShape type makes it invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using ShapeType = Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile.ShapeType;

namespace Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library
{
    /// <summary>
    /// Loads the shapes of a shapefile (.shp) for drawing: points, multipoints, polylines or
    /// polygons, read through NetTopologySuite's shapefile reader.
    /// </summary>
    public static class ShapeFileLibrary
    {
        /// <summary>
        /// The file's shapes, or a data set that is not valid when the file cannot be read.
        /// </summary>
        public static IShapeFileDataSet LoadShapeFile(string fileName)
        {
            try
            {
                Geometry[] geometries = Shapefile.ReadAllGeometries(fileName);
                // The shape type comes from the header and each record's data from its geometry,
                // so the two are decided separately.
                return new ShapeFileDataSet(ToShapeType(Shapefile.GetShapeType(fileName)), geometries.Select(ToShapeData).ToArray(), geometries);
            }
            catch (Exception)
            {
                // Every exception is caught, so a missing file and a corrupt one look the same to
                // the caller: Count 0 and IsValid false.
                return new ShapeFileDataSet(ShapeType.NullShape, new object[0], new Geometry[0]);
            }
        }

        private static ShapeType ToShapeType(NetTopologySuite.IO.Esri.ShapeType shapeType)
        {
            // The Z and M variants keep only their base kind; any other header type maps to
            // NullShape, which makes the data set invalid even when geometries were read.
            switch (shapeType)
            {
                case NetTopologySuite.IO.Esri.ShapeType.Point: return ShapeType.Point;
                case NetTopologySuite.IO.Esri.ShapeType.PointZM: return ShapeType.Point;
                case NetTopologySuite.IO.Esri.ShapeType.PointM: return ShapeType.Point;
                case NetTopologySuite.IO.Esri.ShapeType.MultiPoint: return ShapeType.Multipoint;
                case NetTopologySuite.IO.Esri.ShapeType.MultiPointZM: return ShapeType.Multipoint;
                case NetTopologySuite.IO.Esri.ShapeType.MultiPointM: return ShapeType.Multipoint;
                case NetTopologySuite.IO.Esri.ShapeType.PolyLine: return ShapeType.Polyline;
                case NetTopologySuite.IO.Esri.ShapeType.PolyLineZM: return ShapeType.Polyline;
                case NetTopologySuite.IO.Esri.ShapeType.PolyLineM: return ShapeType.Polyline;
                case NetTopologySuite.IO.Esri.ShapeType.Polygon: return ShapeType.Polygon;
                case NetTopologySuite.IO.Esri.ShapeType.PolygonZM: return ShapeType.Polygon;
                case NetTopologySuite.IO.Esri.ShapeType.PolygonM: return ShapeType.Polygon;
                default: return ShapeType.NullShape;
            }
        }

        private static object ToShapeData(Geometry geometry)
        {
            switch (geometry)
            {
                case Point point:
                    return new PointData { Location = ToPoint(point.Coordinate) };
                case MultiPoint multiPoint:
                    return new MultipointData { Points = multiPoint.Coordinates.Select(ToPoint).ToArray() };
                // Single polygons and multipolygons share one path because Parts walks the member
                // geometries of either.
                case MultiPolygon _:
                case Polygon _:
                    return new PolygonData { Parts = Parts(geometry).ToArray() };
                // Line strings, multi line strings and any other geometry become polylines.
                default:
                    return new PolylineData { Parts = Parts(geometry).ToArray() };
            }
        }

        private static IEnumerable<GeometryPoint[]> Parts(Geometry geometry)
        {
            // A single polygon or line string counts as one member geometry of itself, so one loop
            // covers simple and multi geometries.
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                Geometry part = geometry.GetGeometryN(i);
                // A polygon gives its exterior ring as one part and then each hole as its own
                // part: a polygon with two holes yields three parts, with nothing marking which
                // ring is outer.
                if (part is Polygon polygon)
                {
                    yield return polygon.ExteriorRing.Coordinates.Select(ToPoint).ToArray();
                    foreach (LineString hole in polygon.InteriorRings)
                        yield return hole.Coordinates.Select(ToPoint).ToArray();
                }
                else
                    yield return part.Coordinates.Select(ToPoint).ToArray();
            }
        }

        private static GeometryPoint ToPoint(Coordinate coordinate)
        {
            // Only X and Y are kept; Z and M values are dropped.
            return new GeometryPoint(coordinate.X, coordinate.Y);
        }

        private sealed class PointData : IPointData { public GeometryPoint Location { get; set; } }
        private sealed class MultipointData : IMultipointData { public GeometryPoint[] Points { get; set; } }
        private sealed class PolylineData : IPolylineData { public GeometryPoint[][] Parts { get; set; } }
        private sealed class PolygonData : IPolygonData { public GeometryPoint[][] Parts { get; set; } }

        /// <summary>The shapes of one file, with a cursor over them.</summary>
        private sealed class ShapeFileDataSet : IShapeFileDataSet
        {
            private readonly object[] m_shapes;
            private readonly GeometryRectangle m_extent;

            public ShapeFileDataSet(ShapeType shapeType, object[] shapes, Geometry[] geometries)
            {
                ShapeType = shapeType;
                m_shapes = shapes;
                Envelope envelope = new Envelope();
                foreach (Geometry geometry in geometries)
                    envelope.ExpandToInclude(geometry.EnvelopeInternal);
                // The extent is the union of all geometry envelopes as minimum corner plus width
                // and height; with no geometries, or only empty ones, the envelope stays null and
                // the extent is all zeros.
                m_extent = envelope.IsNull ? new GeometryRectangle(0, 0, 0, 0) : new GeometryRectangle(envelope.MinX, envelope.MinY, envelope.Width, envelope.Height);
            }

            public ShapeType ShapeType { get; private set; }
            /// <summary>
            /// Reading at or past the end gives null rather than throwing.
            /// </summary>
            public object ShapeData { get { return IsEOF ? null : m_shapes[Position]; } }
            public int Position { get; private set; }
            public bool IsEOF { get { return Position >= m_shapes.Length; } }
            public int Count { get { return m_shapes.Length; } }
            public bool IsValid { get { return ShapeType != ShapeType.NullShape; } }
            public GeometryRectangle Extent { get { return m_extent; } }
            /// <summary>
            /// Feet is returned for every file; nothing in the file is read to choose the unit.
            /// </summary>
            public Unit UnitOfLength { get { return Unit.FromIndex(UnitConversionManager.UnitIndex.Feet); } }
            public void MoveFirst() { Position = 0; }
            /// <summary>
            /// MoveNext stops at Count, so Position never passes the end and IsEOF stays true once
            /// reached.
            /// </summary>
            public void MoveNext() { if (!IsEOF) Position++; }
        }
    }
}
