/*
 * Static helpers that combine, inspect and normalize OGC geometry values. Combine folds two
 * geometries into one. A single curve, polygon or point is wrapped into the matching
 * multi-geometry and same-kind pieces are appended to it. Mixed kinds fall through to a geometry
 * collection, with multi-geometry members flattened. The remaining helpers detect arc or other
 * non-line-string segments, extract a ring's vertices without repeats or the closing point, find
 * orientation from a cross product at the extreme vertex, and rebuild a ring in the opposite
 * direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Geometry;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Storage.SqlServer
{
    internal class SqlSpatialTypeConverter
    {
        /// <summary>
        /// The constructor is protected, so the class is not created directly; its members are
        /// static and reachable from derived classes.
        /// </summary>
        protected SqlSpatialTypeConverter ()
        {
        }

        /// <summary>
        /// Combine mutates and returns left when left is already a multi-geometry or collection. A
        /// single left is first placed into a new multi of its kind, built with no property or
        /// container. Two line strings give one multi-curve of two curves, while a point and a
        /// polygon end in a collection holding both.
        /// </summary>
        protected static IOgcGeometry Combine (IOgcGeometry left, IOgcGeometry right)
        {
            if (left is IOgcCurve)
            {
                IOgcMultiCurve multiCurve = new ECMultiCurveValue ((IECProperty)null, (IECValueContainer)null, -1);
                multiCurve.Curves.Add (left);
                return Merge (multiCurve, right);
            }
            if (left is IOgcPolygon)
            {
                IOgcMultiPolygon multiPolygon = new ECMultiPolygonValue ((IECProperty)null, (IECValueContainer)null, -1);
                multiPolygon.Polygons.Add (left);
                return Merge (multiPolygon, right);
            }
            if (left is IOgcPoint)
            {
                IOgcMultiPoint multiPoint = new ECMultiPointValue ((IECProperty)null, (IECValueContainer)null, -1);
                multiPoint.Points.Add (left);
                return Merge (multiPoint, right);
            }
            IOgcMultiCurve leftCurves = left as IOgcMultiCurve;
            if (null != leftCurves)
            {
                return Merge (leftCurves, right);
            }
            IOgcMultiPoint leftPoints = left as IOgcMultiPoint;
            if (null != leftPoints)
            {
                return Merge (leftPoints, right);
            }
            IOgcMultiPolygon leftPolygons = left as IOgcMultiPolygon;
            if (null != leftPolygons)
            {
                return Merge (leftPolygons, right);
            }
            return Merge (left, right);
        }

        /// <summary>
        /// A curve is appended, and another multi-curve's curves are appended one by one. Any other
        /// kind goes to the general Merge with the arguments swapped, so the collection lists geom
        /// before this multi's members.
        /// </summary>
        protected static IOgcGeometry Merge (IOgcMultiCurve curve, IOgcGeometry geom)
        {
            if (geom is IOgcCurve)
            {
                curve.Curves.Add (geom);
                return curve;
            }
            IOgcMultiCurve otherCurves = geom as IOgcMultiCurve;
            if (null == otherCurves)
            {
                // Casting to IOgcGeometry selects the general overload instead of recursing into
                // this one; the same holds in the polygon and point overloads.
                return Merge (geom, (IOgcGeometry)curve);
            }
            foreach (IOgcCurve otherCurve in otherCurves.Curves)
            {
                curve.Curves.Add (otherCurve);
            }
            return curve;
        }

        protected static IOgcGeometry Merge (IOgcMultiPolygon polygon, IOgcGeometry geom)
        {
            if (geom is IOgcPolygon)
            {
                polygon.Polygons.Add (geom);
                return polygon;
            }
            IOgcMultiPolygon otherPolygons = geom as IOgcMultiPolygon;
            if (null == otherPolygons)
            {
                return Merge (geom, (IOgcGeometry)polygon);
            }
            foreach (IOgcPolygon otherPolygon in otherPolygons.Polygons)
            {
                polygon.Polygons.Add (otherPolygon);
            }
            return polygon;
        }

        protected static IOgcGeometry Merge (IOgcMultiPoint point, IOgcGeometry geom)
        {
            if (geom is IOgcPoint)
            {
                point.Points.Add (geom);
                return point;
            }
            IOgcMultiPoint otherPoints = geom as IOgcMultiPoint;
            if (null == otherPoints)
            {
                return Merge (geom, (IOgcGeometry)point);
            }
            foreach (IOgcPoint otherPoint in otherPoints.Points)
            {
                point.Points.Add (otherPoint);
            }
            return point;
        }

        /// <summary>
        /// An ECCollectionGeometryValue on the left is reused and appended to in place; anything
        /// else starts a new collection containing left. Because of the swapped calls above, an
        /// existing collection on the right side of Combine receives the multi's members.
        /// </summary>
        protected static IOgcGeometry Merge (IOgcGeometry left, IOgcGeometry right)
        {
            ECCollectionGeometryValue collection = left as ECCollectionGeometryValue;
            if (null == collection)
            {
                collection = new ECCollectionGeometryValue ((IECProperty)null, (IECValueContainer)null, -1);
                AddGeomToCollection (collection, left);
            }
            AddGeomToCollection (collection, right);
            return collection;
        }

        /// <summary>
        /// Flattens one level: each member of an ECMultiGeometryValue is added separately, so a
        /// multi-point of three points adds three entries, not one.
        /// </summary>
        private static void AddGeomToCollection (ECCollectionGeometryValue multiGeom, IOgcGeometry geom)
        {
            ECMultiGeometryValue multiValue = geom as ECMultiGeometryValue;
            if (null != multiValue)
            {
                foreach (IECPropertyValue member in multiValue)
                {
                    IOgcGeometry memberGeom = (IOgcGeometry)member;
                    multiGeom.Add (memberGeom);
                }
            }
            else
            {
                multiGeom.Add (geom);
            }
        }

        /// <summary>
        /// Returns true only when some curve segment is an arc. Rings, curves, polygons with their
        /// interiors, and the members of multi-curves and multi-polygons are searched; any other
        /// geometry type gives false.
        /// </summary>
        internal static bool ContainsCurves (IOgcGeometry geom)
        {
            IOgcCurveRing ring = geom as IOgcCurveRing;
            if (null != ring)
            {
                return ContainsCurve (ring.BaseCurve);
            }
            IOgcCurve curve = geom as IOgcCurve;
            if (null != curve)
            {
                return ContainsCurve (curve);
            }
            IOgcMultiCurve multiCurve = geom as IOgcMultiCurve;
            if (null != multiCurve)
            {
                foreach (IOgcCurve member in multiCurve.Curves)
                {
                    if (ContainsCurve (member))
                    {
                        return true;
                    }
                }
                return false;
            }
            IOgcPolygon polygon = geom as IOgcPolygon;
            if (null != polygon)
            {
                return ContainsCurve (polygon);
            }
            IOgcMultiPolygon multiPolygon = geom as IOgcMultiPolygon;
            if (null != multiPolygon)
            {
                foreach (IOgcPolygon member in multiPolygon.Polygons)
                {
                    if (ContainsCurve (member))
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        private static bool ContainsCurve (IOgcPolygon polygon)
        {
            if (ContainsCurve (polygon.Exterior.BaseCurve))
            {
                return true;
            }
            foreach (IOgcCurveRing interior in polygon.Interiors)
            {
                if (ContainsCurve (interior.BaseCurve))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool ContainsCurve (IOgcCurve curve)
        {
            foreach (IOgcCurveSegment segment in curve.Segments)
            {
                if (segment is IOgcArc)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps each vertex of the ring once. The first point of every later segment is skipped,
        /// since it repeats the previous segment's end, and consecutive points with equal X and Y
        /// are dropped. A last point comparing equal to the first is removed, so segments [A,B,C]
        /// and [C,D,A] give A,B,C,D. An arc segment throws NotSupportedException, and at least one
        /// point is required.
        /// </summary>
        internal static IList<IOgcPoint> ExtractPointsList (IOgcCurveRing geom)
        {
            IList<IOgcPoint> points = new List<IOgcPoint> ();
            IOgcPoint previous = null;
            bool anyAdded = false;
            foreach (IOgcCurveSegment segment in geom.BaseCurve.Segments)
            {
                if (segment is IOgcArc)
                {
                    throw ExceptionHelper.NotSupportedException ("Arc Segments");
                }
                IOgcLineString lineString = segment as IOgcLineString;
                bool firstOfSegment = true;
                foreach (IOgcPoint point in lineString.Points)
                {
                    if (!anyAdded)
                    {
                        points.Add (point);
                        firstOfSegment = false;
                        anyAdded = true;
                    }
                    else if (!firstOfSegment)
                    {
                        if (null == previous || previous.X != point.X || previous.Y != point.Y)
                        {
                            points.Add (point);
                        }
                    }
                    previous = point;
                    firstOfSegment = false;
                }
            }
            int count = points.Count;
            IOgcPoint first = points[0];
            IOgcPoint last = points[count - 1];
            if (0 == ((IComparable)first).CompareTo (last))
            {
                points.RemoveAt (count - 1);
            }
            return points;
        }

        /// <summary>
        /// Copies every point and drops the last when it compares equal to the first, so A,B,C,A
        /// gives A,B,C. The line string needs at least one point.
        /// </summary>
        internal static IList<IOgcPoint> ExtractPointsList (IOgcLineString lineString)
        {
            IList<IOgcPoint> points = new List<IOgcPoint> ();
            foreach (IOgcPoint point in lineString.Points)
            {
                points.Add (point);
            }
            int count = points.Count;
            IOgcPoint first = points[0];
            IOgcPoint last = points[count - 1];
            if (0 == ((IComparable)first).CompareTo (last))
            {
                points.RemoveAt (count - 1);
            }
            return points;
        }

        /// <summary>
        /// Uses the vertex with the smallest X (ties go to the smallest Y) and the sign of the
        /// cross product with its neighbours. For (0,0),(1,0),(1,1),(0,1), that vertex is (0,0),
        /// before is (0,1) and after is (1,0), so the cross is 1 and the result is false. The same
        /// square in reverse order gives -1 and true.
        /// </summary>
        internal static bool IsClockwise (IList<IOgcPoint> pointList)
        {
            int count = pointList.Count;
            int lowestIndex = 0;
            IOgcPoint lowest = pointList[0];
            for (int index = 1; index < count; index++)
            {
                IOgcPoint candidate = pointList[index];
                if (candidate.X < lowest.X || (candidate.X == lowest.X && candidate.Y < lowest.Y))
                {
                    lowest = candidate;
                    lowestIndex = index;
                }
            }
            IOgcPoint before = pointList[(lowestIndex + count - 1) % count];
            IOgcPoint after = pointList[(lowestIndex + 1) % count];
            double cross = (lowest.X - before.X) * (after.Y - before.Y) - (after.X - before.X) * (lowest.Y - before.Y);
            // A near-zero cross means the three points are collinear. The middle point is removed
            // from the caller's list and the test is repeated, so the list comes back shorter.
            if (cross < 1e-13 && cross > -1e-13)
            {
                pointList.Remove (lowest);
                return IsClockwise (pointList);
            }
            return cross < 0.0;
        }

        /// <summary>
        /// The ring is rebuilt as a single line string only when its orientation differs: the first
        /// vertex, then the vertices from last to first, which closes the ring. Vertices A,B,C,D
        /// become A,D,C,B,A. Points that IsClockwise removed from the list are absent from the
        /// rebuilt ring.
        /// </summary>
        internal static void ForceOrientation (IOgcCurveRing ring, bool clockwise)
        {
            IList<IOgcPoint> points = ExtractPointsList (ring);
            if (IsClockwise (points) == clockwise)
            {
                return;
            }
            ring.BaseCurve.Segments.Clear ();
            ECLineStringValue lineString = new ECLineStringValue ();
            lineString.Points.Add (points[0]);
            for (int index = points.Count - 1; index >= 0; index--)
            {
                lineString.Points.Add (points[index]);
            }
            ring.BaseCurve.Segments.Add (lineString);
        }

        /// <summary>
        /// The angle is in radians from the positive X axis, and Z is always 0. Center (1,2),
        /// radius 2 and angle π/2 give about (1,4,0).
        /// </summary>
        internal static IOgcPoint PolarPoint (IOgcPoint center, double radius, double angle)
        {
            return new ECPointValue (center.X + radius * Math.Cos (angle), center.Y + radius * Math.Sin (angle), 0.0);
        }

        internal static bool HasNonLineStringSegments (IOgcCurve curve)
        {
            // A null curve or null segment list counts as having no such segments. Any segment
            // other than a line string, such as an arc, makes the result true.
            if (null == curve || null == curve.Segments)
            {
                return false;
            }
            foreach (IOgcCurveSegment segment in curve.Segments)
            {
                if (!(segment is IOgcLineString))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool HasNonLineStringSegments (IOgcMultiCurve multiCurve)
        {
            if (null == multiCurve || null == multiCurve.Curves)
            {
                return false;
            }
            foreach (IOgcCurve curve in multiCurve.Curves)
            {
                if (HasNonLineStringSegments (curve))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool HasNonLineStringSegments (IOgcSurfacePatch surfacePatch)
        {
            // A missing exterior or exterior base curve gives false without looking at the
            // interiors; otherwise the exterior is checked first, then each interior.
            if (null == surfacePatch || null == surfacePatch.Exterior || null == surfacePatch.Exterior.BaseCurve)
            {
                return false;
            }
            if (HasNonLineStringSegments (surfacePatch.Exterior.BaseCurve))
            {
                return true;
            }
            if (null != surfacePatch.Interiors)
            {
                foreach (IOgcCurveRing interior in surfacePatch.Interiors)
                {
                    if (HasNonLineStringSegments (interior.BaseCurve))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal static bool HasNonLineStringSegments (IOgcMultiPolygon multiPolygon)
        {
            if (null == multiPolygon || null == multiPolygon.Polygons)
            {
                return false;
            }
            foreach (IOgcPolygon polygon in multiPolygon.Polygons)
            {
                // The explicit cast selects the surface-patch overload, so both exterior and
                // interior rings of each polygon are checked.
                if (HasNonLineStringSegments ((IOgcSurfacePatch)polygon))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
