using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Types;
using Bentley.EngineeringContent.Geometry;
using Bentley.Geospatial.GeometryConvert;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Storage.SqlServer
   {
   /// <summary>
   ///  Converts ECGeometry to SqlGeography.
   /// </summary>
   internal class SqlGeographyConverter : SqlSpatialTypeConverter
       {
       /// <summary>
       /// Constructor
       /// </summary>
       private SqlGeographyConverter() { }

       /// <summary>
       /// Converts geom from ECGeometry to SqlGeography.
       /// </summary>
       /// <param name="geom">Geometry to convert.</param>
       /// <param name="supportsCurves">A boolean that determines whether the SqlGeography to be built will support curves or not.</param>
       /// <returns>Converted SqlGeography.</returns>
       internal static SqlGeography Convert( IOgcGeometry geom, bool supportsCurves )
           {
           SqlGeographyBuilder builder = new SqlGeographyBuilder();

           int srid = 0;

           // The SRID is chosen before any figure is added, because SetSrid must come first on the
           // builder. An EPSG authority with a numeric code is used directly. Any other reference
           // system is looked up through SpatialReferenceHelper.
           if(null != geom.SpatialReference)
               {
               if(("EPSG" == geom.SpatialReference.AuthorityName) &&
                   (Int32.TryParse(geom.SpatialReference.AuthorityCode, out srid)))
                  {
                  // Nothing to do... the srid is already in the appropriate variable.
                  }
               else
                  {
                  // If this isn't an EPSG SRS then try to discover a matching EPSG SRS.
                  SpatialReferenceHelper spatialReferenceHelper = new SpatialReferenceHelper();
                  srid = spatialReferenceHelper.GetSRID(geom.SpatialReference as IOgcCoordinateReferenceSystem);
                  }
               }
           else
               {
               // If the SRS is null then assume we are in WGS84
               srid = 4326;
               }

           builder.SetSrid(srid);

           // The multi-part interfaces are tested before the single ones. This order keeps a
           // geometry that implements both from being built as a single part.
           IOgcMultiPolygon multiPolygon = geom as IOgcMultiPolygon;
           if (null != multiPolygon)
               {
               // Curved types are used only when curves are allowed and the geometry really holds
               // non-linestring segments. Otherwise the plain types are used.
               Build(multiPolygon, builder, supportsCurves && HasNonLineStringSegments(multiPolygon));
               return builder.ConstructedGeography;
               }

           IOgcMultiCurve multiCurve = geom as IOgcMultiCurve;
           if (null != multiCurve)
               {
               Build(multiCurve, builder, supportsCurves && HasNonLineStringSegments(multiCurve));
               return builder.ConstructedGeography;
               }

           IOgcMultiPoint multiPoint = geom as IOgcMultiPoint;
           if (null != multiPoint)
               {
               Build(multiPoint, builder);
               return builder.ConstructedGeography;
               }

           IOgcPolygon polygon = geom as IOgcPolygon;
           if (null != polygon)
               {
               Build(polygon, builder, supportsCurves && HasNonLineStringSegments(polygon));
               return builder.ConstructedGeography;
               }

           IOgcCurve curve = geom as IOgcCurve;
           if (null != curve)
               {
               Build(curve, builder, supportsCurves && HasNonLineStringSegments(curve));
               return builder.ConstructedGeography;
               }

           IOgcPoint point = geom as IOgcPoint;
           if (null != point)
               {
               Build(point, builder);
               return builder.ConstructedGeography;
               }

            // For any other geometry type, null is returned and the SRID is left set on an unused
            // builder.
            return  null;
            }

        /// <summary>
        /// Converts multi polygon from ECGeometry to SqlGeography.
        /// </summary>
        /// <param name="geom">Multi polygon to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        /// <param name="supportsCurves">Indicates whether this Geography will need to contain curves.</param>
        private static void Build(IOgcMultiPolygon geom, SqlGeographyBuilder builder, bool supportsCurves)
            {
            // With curves, the collection is written as a GeometryCollection, because the members
            // are CurvePolygon or CompoundCurve values, which the Multi types cannot hold.
            if (supportsCurves)
                {
                builder.BeginGeography(OpenGisGeographyType.GeometryCollection);
                }
            else
                {
                builder.BeginGeography(OpenGisGeographyType.MultiPolygon);
                }

            foreach (IOgcPolygon polygon in geom.Polygons)
                {
                Build(polygon, builder, supportsCurves);
                }

            builder.EndGeography();
            }

        /// <summary>
        /// Converts multi line string from ECGeometry to SqlGeography.
        /// </summary>
        /// <param name="geom">Multi line string to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        /// <param name="supportsCurves">Indicates whether this Geography will need to contain curves.</param>
        private static void Build(IOgcMultiCurve geom, SqlGeographyBuilder builder, bool supportsCurves)
            {
            if (supportsCurves)
                {
                builder.BeginGeography(OpenGisGeographyType.GeometryCollection);
                }
            else 
                {
                builder.BeginGeography(OpenGisGeographyType.MultiLineString);
                }
            foreach (IOgcCurve curve in geom.Curves)
                {
                Build(curve, builder, supportsCurves);
                }
            builder.EndGeography();
            }

        /// <summary>
        /// Converts multi point from ECGeometry to SqlGeography.
        /// </summary>
        /// <param name="geom">Multi point to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        private static void Build(IOgcMultiPoint geom, SqlGeographyBuilder builder)
            {
            builder.BeginGeography(OpenGisGeographyType.MultiPoint);
            foreach (IOgcPoint point in geom.Points)
                {
                Build(point, builder);
                }

            builder.EndGeography();
            }

        /// <summary>
        /// Converts curve from ECGeometry to SqlGeography.
        /// </summary>
        /// <param name="geom">Curve to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        /// <param name="supportsCurves">Indicates whether this Geography will need to contain curves.</param>
        private static void Build(IOgcCurve geom, SqlGeographyBuilder builder, bool supportsCurves)
            {
            // CompoundCurve can mix line and arc pieces. LineString is used only when no arcs
            // exist, because BuildFigure throws on an arc without curve support.
            if (supportsCurves)
                {
                // If we support curves, then we have to build things with CompoundCurve-s for the 
                // entire thing and for the holes.
                builder.BeginGeography(OpenGisGeographyType.CompoundCurve);
                }
            else
                {
                builder.BeginGeography(OpenGisGeographyType.LineString);
                }
            BuildFigure(geom, builder, supportsCurves);
            builder.EndGeography();
            }

        /// <summary>
        /// Converts curve from ECGeometry to SqlGeography figure.
        /// </summary>
        /// <param name="geom">Curve to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        /// <param name="supportsCurves">Indicates whether this Geography will need to contain curves.</param>
        private static void BuildFigure(IOgcCurve geom, SqlGeographyBuilder builder, bool supportsCurves)
            {
            // The first point met opens the figure. Each line string's points all go in, so a
            // point shared with the previous segment is added twice.
            bool figureStarted = false;
            foreach (IOgcCurveSegment segment in geom.Segments)
                {
                IOgcArc arc = segment as IOgcArc;
                if (arc != null)
                    {
                    if (!figureStarted)
                        {
                        // SqlGeographyBuilder takes latitude first, so Y goes before X throughout.
                        builder.BeginFigure(arc.StartPoint.Y,
                                            arc.StartPoint.X,
                                            arc.StartPoint.Z,
                                            null);
                        figureStarted = true;
                        }
                    if (supportsCurves)
                        {
                        IOgcPoint midpoint = GetMidpoint(arc);
                        // The interior point takes the end point's Z, not its own Z.
                        builder.AddCircularArc(midpoint.Y,
                                               midpoint.X,
                                               arc.EndPoint.Z,
                                               null,
                                               arc.EndPoint.Y,
                                               arc.EndPoint.X,
                                               arc.EndPoint.Z,
                                               null);
                        }
                    else
                        {
                        // An arc reached when curves are not wanted aborts the whole conversion.
                        // It is not linearized.
                        throw ExceptionHelper.NotSupportedException(ExceptionHelper.GetLocalizedString("CurvesNotSupported"));
                        }
                    }
                else
                    {
                    IOgcLineString lineString = segment as IOgcLineString;
                    foreach (IOgcPoint point in lineString.Points)
                        {
                        if (!figureStarted)
                            {
                            builder.BeginFigure(point.Y,
                                                point.X,
                                                point.Z,
                                                null);
                            figureStarted = true;
                            }
                        else
                            {
                            builder.AddLine(point.Y,
                                            point.X,
                                            point.Z,
                                            null);
                            }
                        }
                    }
                }
            // A curve with no points produces no figure, and the builder may then reject the
            // geography.
            if (figureStarted)
                {
                builder.EndFigure();
                }
            }

        /// <summary>
        /// Retrieves the point on the Arc halfway between start and end.
        /// </summary>
        /// <param name="arc">The Arc</param>
        /// <returns>A point on the arc exactly halfway between the start and end</returns>
        private static IOgcPoint GetMidpoint(IOgcArc arc)
            {
            // The point at half the sweep, measured from Rotation + StartAngle, with radius half
            // of PrimaryAxisLength. This treats the arc as circular, so SecondaryAxisLength is
            // ignored.
            double midpointAngle = arc.Rotation
                                 + arc.StartAngle
                                 + (0.5 * arc.SweepAngle);

            IOgcPoint midpoint = PolarPoint(arc.Center,
                                            0.5 * arc.PrimaryAxisLength,
                                            midpointAngle);
            return midpoint;
            }

        /// <summary>
        /// Converts curve ring from ECGeometry to SqlGeography figure.
        /// </summary>
        /// <param name="geom">Curve ring to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        /// <param name="clockwise">Type of orientation.</param>
        /// <param name="supportsCurves">Indicates whether this Geography will need to contain curves.</param>
        private static void BuildFigure(IOgcCurveRing geom, SqlGeographyBuilder builder, bool clockwise, bool supportsCurves)
            {
            // The ring is closed by forcing the end point's X and Y onto the start point. This
            // changes the source geometry's end point in place. Z is left as it is.
            IOgcPoint startPt = geom.BaseCurve.StartPoint;
            IOgcPoint endPt = geom.BaseCurve.EndPoint;

            if (startPt.X != endPt.X)
                {
                endPt.X = startPt.X;
                }

            if (startPt.Y != endPt.Y)
                {
                endPt.Y = startPt.Y;
                }

            // First we need to determine if this thing has any arcs in it.
            bool containsCurves = ContainsCurves(geom);
            // Rings made only of line strings are written as plain point rings even when curves
            // are supported.
            if (!containsCurves)
                {
                BuildFigureWithoutCurves(geom, builder, clockwise);
                }
            else if (supportsCurves)
                {
                IList segments = geom.BaseCurve.Segments;
                int segmentCount = segments.Count;

                // With a single segment the ring is taken to be one arc, such as a full circle.
                // The figure starts at the start point when clockwise and at the end point
                // otherwise. BuildArc is then called with reverse = clockwise, so that both
                // choices match.
                if (1 == segmentCount)
                    {
                    IOgcPoint loneArcStart = clockwise ? startPt : endPt;

                    builder.BeginFigure(
                        loneArcStart.Y, loneArcStart.X, loneArcStart.Z, null);
                    BuildArc(segments[0] as IOgcArc, builder, clockwise);
                    builder.EndFigure();
                    }
                else
                    {
                    // We use a list because we need to be able to reverse walk it.
                    IList<IOgcPoint> allPoints = new List<IOgcPoint>();

                    foreach (IOgcCurveSegment segment in geom.BaseCurve.Segments)
                        {
                        allPoints.Add(segment.StartPoint);
                        IOgcArc maybeArc = segment as IOgcArc;
                        if (null != maybeArc)
                            {
                            allPoints.Add(GetMidpoint(maybeArc));
                            }
                        allPoints.Add(segment.EndPoint);
                        }

                    bool isClockwise = IsClockwise(allPoints);
                    // Segments are walked backwards, and so are the points inside each line
                    // string, when the measured winding differs from the requested one.
                    bool isReverse = clockwise != isClockwise;

                    bool figureStarted = false;

                    int i, endPos, increment;
                    if (isReverse)
                        {
                        i = segmentCount - 1;
                        endPos = -1;
                        increment = -1;
                        }
                    else
                        {
                        i = 0;
                        endPos = segmentCount;
                        increment = 1;
                        }

                    IOgcPoint last = null;

                    for (; i != endPos; i += increment)
                        {
                        IOgcCurveSegment seg = segments[i] as IOgcCurveSegment;
                        IOgcLineString maybeLineString = seg as IOgcLineString;
                        if (null != maybeLineString)
                            {
                            IList points = maybeLineString.Points;
                            int pointListCount = points.Count;

                            int j;
                            int innerEndPos;

                            if (isReverse)
                                {
                                j = pointListCount - 1;
                                innerEndPos = -1;
                                }
                            else
                                {
                                j = 0;
                                innerEndPos = pointListCount;
                                }

                            bool isFirstPoint = true;

                            for (; j != innerEndPos; j += increment)
                                {
                                IOgcPoint newPoint = points[j] as IOgcPoint;
                                if (!figureStarted)
                                    {
                                    builder.BeginFigure(
                                        newPoint.Y,
                                        newPoint.X,
                                        newPoint.Z,
                                        null);
                                    figureStarted = true;
                                    }
                                else if (!isFirstPoint
                                      && ((null == last) ||
                                          (newPoint.X != last.X) ||
                                          (newPoint.Y != last.Y)))
                                    {
                                    builder.AddLine(
                                        newPoint.Y,
                                        newPoint.X,
                                        newPoint.Z,
                                        null);
                                    }

                                last = newPoint;
                                isFirstPoint = false;
                                }
                            }
                        else
                            {
                            IOgcArc maybeArc = seg as IOgcArc;
                            if (null != maybeArc)
                                {
                                if (!figureStarted)
                                    {
                                    // When walking in reverse, an arc that opens the figure starts
                                    // from its own end point.
                                    IOgcPoint startPoint = isReverse ? maybeArc.EndPoint : maybeArc.StartPoint;

                                    builder.BeginFigure(
                                        startPoint.Y,
                                        startPoint.X,
                                        startPoint.Z,
                                        null);
                                    figureStarted = true;
                                    last = startPoint;
                                    }

                                BuildArc(maybeArc, builder, isReverse);
                                // last tracks the point the builder now stands on: the arc's start
                                // when reversed, and its end otherwise.
                                if (isReverse)
                                    {
                                    last = maybeArc.StartPoint;
                                    }
                                else
                                    {
                                    last = maybeArc.EndPoint;
                                    }
                                }
                            else
                                {
                                throw ExceptionHelper.ProgrammerException("Unexpected segment type, neither line string nor arc.");
                                }
                            } 
                        } // for loop
                    if (figureStarted)
                        {
                        builder.EndFigure();
                        }
                    } // if/else on segmentCount
                } // if/else on containsCurves
            else
                {
                throw ExceptionHelper.NotSupportedException(ExceptionHelper.GetLocalizedString("CurvesNotSupported"));
                }
            }

        /// <summary>
        /// Takes an IOgcArc and puts it in SqlGeographyBuilder
        /// </summary>
        /// <param name="arc">the IOgcArc</param>
        /// <param name="builder">the SqlGeographyBuilder</param>
        /// <param name="reverse">True if the arc is to be written from its end to its start.</param>
        private static void BuildArc(IOgcArc arc, SqlGeographyBuilder builder, bool reverse)
            {
            // A sweep of a full turn or more in either direction counts as a circle. Its start and
            // end coincide, so a single three-point arc could not define it, and it is written as
            // two half-circle arcs.
            bool isCircle = arc.SweepAngle > 0
                            ? arc.SweepAngle >= 2 * Math.PI
                            : arc.SweepAngle <= -2 * Math.PI;

            if (isCircle)
                {
                // If it's a circle, compute the eval points and of course always use
                // the EndPoint for the actual endpoint of the resultant primitive.
                double quarterSweep = arc.SweepAngle / 4;
                double baseAngle = arc.Rotation + arc.StartAngle;

                double midpointAngle = baseAngle + quarterSweep;
                double threeQuarterMidpointAngle = baseAngle + 2 * quarterSweep;
                double oneQuarterMidpointAngle = baseAngle + 3 * quarterSweep;

                IOgcPoint midpoint = PolarPoint(arc.Center, 0.5 * arc.PrimaryAxisLength, midpointAngle);
                IOgcPoint threeQuarterPoint = PolarPoint(arc.Center,
                                                         0.5 * arc.PrimaryAxisLength,
                                                         threeQuarterMidpointAngle);
                IOgcPoint oneQuarterPoint = PolarPoint(arc.Center,
                                                       0.5 * arc.PrimaryAxisLength,
                                                       oneQuarterMidpointAngle);
                IOgcPoint endPoint = arc.EndPoint;

                // When reversed, the 1/4 and 3/4 points swap and the end becomes the start point.
                // The 1/2 point stays where it is.
                if (reverse)
                    {
                    IOgcPoint temp = midpoint;
                    midpoint = oneQuarterPoint;
                    oneQuarterPoint = temp;
                    endPoint = arc.StartPoint;
                    }

                // First half of the circle.
                builder.AddCircularArc(
                    midpoint.Y,
                    midpoint.X,
                    endPoint.Z,
                    null,
                    threeQuarterPoint.Y,
                    threeQuarterPoint.X,
                    endPoint.Z,
                    null);
                // Second half of the circle.
                builder.AddCircularArc(
                    oneQuarterPoint.Y,
                    oneQuarterPoint.X,
                    endPoint.Z,
                    null,
                    endPoint.Y,
                    endPoint.X,
                    endPoint.Z,
                    null);
                return;
                }

            // Otherwise, this is a regular arc, and the mid point is calculated...
            double halfSweep = arc.SweepAngle / 2;
            double theta = arc.Rotation + arc.StartAngle + halfSweep;

            IOgcPoint a = PolarPoint(arc.Center, 0.5 * arc.PrimaryAxisLength, theta);
            IOgcPoint ePoint = arc.EndPoint;
            if (reverse)
                {
                ePoint = arc.StartPoint;
                }

            // Only the intermediate and end points are added. The figure's current point must
            // already sit at the arc's start, or at its end when reversed, because the builder
            // continues from the last point.
            builder.AddCircularArc(
                a.Y,
                a.X,
                ePoint.Z,
                null,
                ePoint.Y,
                ePoint.X,
                ePoint.Z,
                null);
            }

        /// <summary>
        /// Takes an IOgcCurveRing with no arcs in it and puts it in a SqlGeographyBuilder
        /// </summary>
        /// <param name="geom">the IOgcCurveRing</param>
        /// <param name="builder">the SqlGeographyBuilder</param>
        /// <param name="clockwise">whether it should be outer ring or inner ring</param>
        private static void BuildFigureWithoutCurves(IOgcCurveRing geom, SqlGeographyBuilder builder, bool clockwise)
            {
            // We need to check the geometry to see if it is going in the right direction.
            IList<IOgcPoint> points = ExtractPointsList(geom);

            bool isClockwise = IsClockwise(points);

            // To check if the geometry is going in the wrong direction, we compare our result above
            // to the result of the clockwise bit we're testing for in this method.
            bool isReverse = isClockwise == clockwise;

            int i, endPos, increment;
            if (isReverse)
                {
                i = 0;
                endPos = points.Count;
                increment = 1;
                }
            else
                {
                i = points.Count - 1;
                endPos = -1;
                increment = -1;
                }

            int startPos = i;
            bool hasPoints = false;
            IOgcPoint last = null;

            // Consecutive points with equal X and Y are collapsed into one, so duplicated vertices
            // produce no zero-length edges.
            for (; i != endPos; i += increment)
                {
                IOgcPoint thisOne = points[i];
                if (!hasPoints)
                    {
                    builder.BeginFigure(thisOne.Y,
                                        thisOne.X,
                                        thisOne.Z,
                                        null);
                    hasPoints = true;
                    }
                else if ((null == last) ||
                         (thisOne.X != last.X) ||
                         (thisOne.Y != last.Y))
                    {
                    builder.AddLine(
                        thisOne.Y,
                        thisOne.X,
                        thisOne.Z,
                        null);
                    }

                last = thisOne;
                }

            if (hasPoints)
                {
                // We have to add the same start point to the end to make a valid closed geometry.
                IOgcPoint zeroeth = points[startPos];
                builder.AddLine(zeroeth.Y, zeroeth.X, zeroeth.Z, null);
                builder.EndFigure();
                }
            }

        /// <summary>
        /// Converts polygon from ECGeometry to SqlGeography.
        /// </summary>
        /// <param name="geom">Polygon to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        /// <param name="supportsCurves">Indicates whether this Geography will need to contain curves.</param>
        private static void Build(IOgcPolygon geom, SqlGeographyBuilder builder, bool supportsCurves)
            {
            if (supportsCurves)
                {
                builder.BeginGeography(OpenGisGeographyType.CurvePolygon);
                }
            else
                {
                builder.BeginGeography(OpenGisGeographyType.Polygon);
                }

            // The exterior and each hole are written as figures of the same Polygon or
            // CurvePolygon geography.
            BuildFigure(geom.Exterior, builder, false, supportsCurves);
            foreach (IOgcCurveRing interior in geom.Interiors)
                {
                BuildFigure(interior, builder, true, supportsCurves);
                }
            builder.EndGeography();
            }

        /// <summary>
        /// Converts point from ECGeometry to SqlGeography.
        /// </summary>
        /// <param name="geom">Point to convert.</param>
        /// <param name="builder">SqlGeography builder.</param>
        private static void Build(IOgcPoint geom, SqlGeographyBuilder builder)
            {
            builder.BeginGeography(OpenGisGeographyType.Point);
            builder.BeginFigure(geom.Y, geom.X, geom.Z, null);
            builder.EndFigure();
            builder.EndGeography();
            }

        /// <summary>
        /// Converts geom from SqlGeography to ECGeometry.
        /// </summary>
        /// <param name="geom">Geometry to convert</param>
        /// <returns> Converted geometry from SqlGeography to ECGeometry.</returns>
        internal static IOgcGeometry Convert(Microsoft.SqlServer.Types.SqlGeography geom)
            {
            // A null or empty input, or one with zero parts, returns null rather than an empty
            // geometry.
            if (null == geom || geom.IsNull)
                {
                return null;
                }
            SqlInt32 numFigures = geom.STNumGeometries();
            if (numFigures.IsNull)
                {
                return null;
                }

            int numTotalFigures = numFigures.Value;
            if (0 == numTotalFigures)
                {
                return null;
                }

            IList<IOgcGeometry> resultList = new List<IOgcGeometry>();

            // STGeometryN is 1-based.
            for (int i = 1; i <= numTotalFigures; i++)
                {
                SqlGeography subFigure = geom.STGeometryN(i);
                if (null != subFigure && !subFigure.IsNull)
                    {
                    SqlString geomType = subFigure.STGeometryType();
                    if (geomType.IsNull)
                        {
                        continue;
                        }

                    string typeString = geomType.Value;
                    IOgcGeometry primitive = null;

                    switch (typeString)
                        {
                        case "CurvePolygon":
                            primitive = ConvertCurvePolygon(subFigure);
                            break;
                        case "Polygon":
                            primitive = ConvertPolygon(subFigure);
                            break;
                        case "Point":
                            primitive = ConvertPoint(subFigure);
                            break;
                        case "LineString":
                            primitive = ConvertLineString(subFigure);
                            break;
                        case "MultiPolygon":
                            primitive = ConvertMultiPolygon(subFigure);
                            break;
                        case "MultiPoint":
                            primitive = ConvertMultiPoint(subFigure);
                            break;
                        case "MultiLineString":
                            primitive = ConvertMultiLineString(subFigure);
                            break;
                        case "CompoundCurve":
                            primitive = ConvertCompoundCurve(subFigure);
                            break;
                        case "CircularString":
                            primitive = ConvertArcString(subFigure);
                            break;
                        case "GeometryCollection":
                            primitive = ConvertGeometryCollection(subFigure);
                            break;
                        default:
                            // Unknown type names throw. Skipping them would silently lose
                            // geometry.
                            throw ExceptionHelper.NotSupportedException("STGeometryType = ", subFigure.STGeometryType());
                        }
                    resultList.Add(primitive);
                    }
                }

            // If every part was skipped, the list is empty and indexing element 0 throws.
            numTotalFigures = resultList.Count;
            IOgcGeometry result = null;
            result = resultList[0];
            for (int i = 1; i < numTotalFigures; i++)
                {
                // The parts are folded together pairwise, in their stored order.
                result = SqlSpatialTypeConverter.Combine(result, resultList[i]);
                }

            SqlInt32 srid = geom.STSrid;
            if (!srid.IsNull)
                {
                int sridInt = geom.STSrid.Value;
                // An SRID of 0 is treated as having no reference system.
                if (sridInt != 0)
                    {
                    result.SpatialReference = new SpatialReferenceHelper().GetSRS(sridInt.ToString());
                    }
                }

            return result;
            }

        /// <summary>
        /// Converts a SqlGeography curve polygon to ECGeometry.
        /// </summary>
        /// <param name="geom">Curve polygon to convert.</param>
        /// <returns> Converted curve polygon form SqlGeography to ECGeometry.</returns>
        private static IOgcGeometry ConvertCurvePolygon(SqlGeography geom)
            {
            ECPolygonValue polygon = new ECPolygonValue(null, null, -1);
            IOgcCurveRing ecRing = new ECCurveRingValue();
            // The first ring is the exterior. The remaining rings are the interiors.
            ecRing.BaseCurve = ConvertCompoundCurve(geom.RingN(1));
            polygon.Exterior = ecRing;
            for (int i = 2; i <= geom.NumRings().Value; i++)
                {
                IOgcCurveRing interior = new ECCurveRingValue();
                interior.BaseCurve = ConvertCompoundCurve(geom.RingN(i));
                polygon.Interiors.Add(interior);
                }

            return polygon;
            }

        /// <summary>
        /// Converts a SqlGeography geometry collection to ECGeometry.
        /// </summary>
        /// <param name="geom">Geometry collection to convert.</param>
        /// <returns> Converted geometry collection form SqlGeography to ECGeometry.</returns>
        private static IOgcGeometry ConvertGeometryCollection(SqlGeography geom)
            {
            throw new NotSupportedException("Nested geometry collections.");
            }

        /// <summary>
        /// Converts a SqlGeography compound curve to ECGeometry.
        /// </summary>
        /// <param name="geom">Compound curve to convert.</param>
        /// <returns> Converted compound curve form SqlGeography to ECGeometry.</returns>
        private static IOgcCurve ConvertCompoundCurve(SqlGeography geom)
            {
            SqlInt32 numCurves = geom.STNumCurves();
            if (numCurves.IsNull)
                {
                return null;
                }

            int numTotalCurves = numCurves.Value;
            if (0 == numTotalCurves)
                {
                return null;
                }

            // The pieces are joined into one curve. Line strings add their single segment, and
            // circular strings add each arc they contain.
            IOgcCurve newCurve = new ECCurveValue(null, null, -1);

            for (int i = 1; i <= numTotalCurves; i++)
                {
                SqlGeography subCurve = geom.STCurveN(i);
                if (null != subCurve && !subCurve.IsNull)
                    {
                    SqlString geomType = subCurve.STGeometryType();
                    if (geomType.IsNull)
                        {
                        continue;
                        }

                    string typeString = geomType.Value;
                    switch (typeString)
                        {
                        case "LineString":
                            IOgcCurve lineStringPrimitive = ConvertLineString(subCurve);
                            if (null != lineStringPrimitive
                             && 0 < lineStringPrimitive.Segments.Count)
                                {
                                newCurve.Segments.Add(lineStringPrimitive.Segments[0]);
                                }
                            break;
                        case "CircularString":
                            IOgcCurve arcStringPrimitive = ConvertArcString(subCurve);
                            if (null != arcStringPrimitive
                             && 0 < arcStringPrimitive.Segments.Count)
                                {
                                foreach (object segment in arcStringPrimitive.Segments)
                                    {
                                    newCurve.Segments.Add(segment);
                                    }
                                }
                            break;
                        default:
                            throw ExceptionHelper.NotSupportedException("STGeometryType = ", subCurve.STGeometryType());
                        }
                    }
                }
            return newCurve;
            }

        /// <summary>
        /// Converts a SqlGeography arc to ECGeometry.
        /// </summary>
        /// <param name="geom">Arc to convert.</param>
        /// <returns> Converted arc form SqlGeography to ECGeometry.</returns>
        private static IOgcCurve ConvertArcString(SqlGeography geom)
            {
            // CircularStrings are composed of more than one arc, so we have to deal
            // with each pair.
            IOgcCurve newCurve = new ECCurveValue(null, null, -1);

            SqlInt32 numPointsSql = geom.STNumPoints();

            if (numPointsSql.IsNull)
                {
                return null;
                }

            // Arcs share endpoints, so each step moves 2 points. Example: 7 points give i = 0, 2,
            // 4, which is three arcs through points 1-3, 3-5 and 5-7. An even count leaves the
            // last point unused, and fewer than 3 points yield an empty curve.
            int subtractedPointCount = numPointsSql.Value - 2;
            // We stop 2 points short of the end because we need preceding and trailing
            // evaluation points to define our actual arcs.
            //
            // For example, in an arc with total set of evaluation points P0, P1, P2, P3, P4, P5, P6,
            // the first three points (P0, P1, P2) would serve as an Arc and it beginning point,
            // with the second point (P1) serving as an evaluation point only to define the Arc,
            // and the next sequence being P2, P3, P4, and the next P4, P5, P6, etc.
            for (int i = 0; i < subtractedPointCount; i += 2)
                {
                SqlGeography leftPoint = geom.STPointN(i + 1);
                SqlGeography centerPoint = geom.STPointN(i + 2);
                SqlGeography rightPoint = geom.STPointN(i + 3);

                IOgcArc newArc = ArcThrough3Points(leftPoint, centerPoint, rightPoint);
                if (null != newArc)
                    {
                    newCurve.Segments.Add(newArc);
                    }
                else
                    {
                    // if a valid arc could not be found, we just add a line string through the three points
                    IOgcLineString newLineString = new ECLineStringValue();
                    // All three fallback points take rightPoint's Z.
                    newLineString.Points.Add(new ECPointValue(leftPoint.Long.Value, leftPoint.Lat.Value, rightPoint.Z.IsNull ? 0.0 : rightPoint.Z.Value));
                    newLineString.Points.Add(new ECPointValue(centerPoint.Long.Value, centerPoint.Lat.Value, rightPoint.Z.IsNull ? 0.0 : rightPoint.Z.Value));
                    newLineString.Points.Add(new ECPointValue(rightPoint.Long.Value, rightPoint.Lat.Value, rightPoint.Z.IsNull ? 0.0 : rightPoint.Z.Value));
                    newCurve.Segments.Add(newLineString);
                    }
                }

            return newCurve;
            }

        /// <summary>
        /// Returns the dot product of (ux, uy) and (vx, vy).
        /// </summary>
        /// <param name="ux">x-coordinate of u-vector.</param>
        /// <param name="uy">y-coordinate of u-vector.</param>
        /// <param name="vx">x-coordinate of v-vector.</param>
        /// <param name="vy">y-coordinate of v-vector.</param>
        /// <returns>The dot product of (ux, uy) and (vx, vy).</returns>
        private static double DotProduct(double ux, double uy, double vx, double vy)
            {
            return ux * vx + uy * vy;
            }

        /// <summary>
        /// Returns the cross product of (ux, uy) and (vx, vy).
        /// </summary>
        /// <param name="ux">x-coordinate of u-vector.</param>
        /// <param name="uy">y-coordinate of u-vector.</param>
        /// <param name="vx">x-coordinate of v-vector.</param>
        /// <param name="vy">y-coordinate of v-vector.</param>
        /// <returns>The cross product of (ux, uy) and (vx, vy).</returns>
        /// <remarks>
        /// Note that the result of this method is a scalar quantity which is
        /// better thought of as the k-coordinate of the result of the true cross
        /// product.
        /// </remarks>
        private static double CrossProduct(double ux, double uy, double vx, double vy)
            {
            return ux * vy - uy * vx;
            }

        /// <summary>
        /// Returns the Euclidean distance between point0 and point1 considering only their X and Y
        /// coordinates.
        /// </summary>
        /// <param name="point0">The first point</param>
        /// <param name="point1">The second point</param>
        /// <returns>The euclidean distance between the X and Y coordinates of point0 and point1</returns>
        private static double DistanceBetweenPoints(IOgcPoint point0, IOgcPoint point1)
            {
            double deltaX = point1.X - point0.X;
            double deltaY = point1.Y - point0.Y;

            return Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            }

        /// <summary>
        /// Creates an ECArc from three points, the starting point, a point along the arc, and an ending point.
        /// </summary>
        /// <param name="startPoint">The point on the arc where the arc begins.</param>
        /// <param name="pointOnArc">A point in the arc between the start and ending point</param>
        /// <param name="endPoint">The point sweeping around the arc where the arc ends.</param>
        /// <returns>An ECArc with the given properties, or null if the points are collinear.</returns>
        /// <remarks>
        /// This method uses the cross product to find the intersection of two
        /// lines. Since we know the direction of the tangent lines at the two
        /// given points, we can then compute the intersection of the normal
        /// lines to those tangent lines, which is the center of the arc.
        /// </remarks>
        private static IOgcArc ArcThrough3Points(SqlGeography startPoint, SqlGeography pointOnArc, SqlGeography endPoint)
            {
            double startX = startPoint.Long.Value;
            double startY = startPoint.Lat.Value;
            double startZ = startPoint.Z.IsNull ? 0.0 : startPoint.Z.Value;

            double middleX = pointOnArc.Long.Value;
            double middleY = pointOnArc.Lat.Value;
            double middleZ = pointOnArc.Z.IsNull ? 0.0 : pointOnArc.Z.Value;

            double endX = endPoint.Long.Value;
            double endY = endPoint.Lat.Value;
            double endZ = endPoint.Z.IsNull ? 0.0 : endPoint.Z.Value;

            double a1 = 0.5 * (middleX - startX);
            double b1 = 0.5 * (middleY - startY);

            double a2 = 0.5 * (endX - startX);
            double b2 = 0.5 * (endY - startY);

            // Get U1 and U2 via dot products
            double U1 = DotProduct(a1, b1, a1, b1);
            double U2 = DotProduct(a2, b2, a2, b2);

            // Get q via cross product
            double q = CrossProduct(a1, b1, a2, b2);

            // Use Cramer's Rule to solve for t1 and t2 to find the intersection point...
            // However, if q is zero relative to the other terms, the points lie on a line.
            if (Math.Abs(q) < 1e-14 * Math.Abs(CrossProduct(U1, U2, b1, b2))
             || Math.Abs(q) < 1e-14 * Math.Abs(CrossProduct(a1, a2, U1, U2)))
                {
                return null;
                }

            double t1 = CrossProduct(U1, U2, b1, b2) / q;
            double t2 = CrossProduct(a1, a2, U1, U2) / q;

            IOgcPoint center = new ECPointValue(startX + t1, startY + t2, startZ);

            // To determine start and end angles, we convert each in terms of a unit circle
            // and then compute the angle determined by arctan(sin/cos).
            // Atan2 returns angles as -PI to PI, so we just adjust the sign to be 0 to 2PI
            //
            // We also calculate theta1 and theta2 and the average terms...
            double r1x = startX - center.X;
            double r1y = startY - center.Y;
            double r2x = middleX - center.X;
            double r2y = middleY - center.Y;
            double r3x = endX - center.X;
            double r3y = endY - center.Y;

            // theta1 is the angle from the start radius to the middle radius, and theta2 the angle
            // from the start radius to the end radius, both measured counter-clockwise.
            double theta1 = Math.Atan2(
                CrossProduct(r1x, r1y, r2x, r2y),
                DotProduct(r1x, r1y, r2x, r2y));

            double theta2 = Math.Atan2(
                CrossProduct(r1x, r1y, r3x, r3y),
                DotProduct(r1x, r1y, r3x, r3y));

            if (theta1 < 0)
                {
                theta1 = theta1 + 2 * Math.PI;
                }

            if (theta2 < 0)
                {
                theta2 = theta2 + 2 * Math.PI;
                }

            // Sometimes theta 1 is bigger than theta 2 ... which really shouldn't be the case.
            // So, we adjust the angles to be negative.
            if (theta2 < theta1)
                {
                theta1 -= 2 * Math.PI;
                theta2 -= 2 * Math.PI;
                }

            // Last but not least...
            double startAngle = theta2;
            double rotation = Math.Atan2(r1y, r1x);

            ECArcValue newArc = new ECArcValue(null, null, -1);
            newArc.StartPoint = new ECPointValue(startX, startY, startZ);
            newArc.EndPoint = new ECPointValue(endX, endY, endZ);
            newArc.Center = center;
            newArc.Rotation = rotation;
            newArc.SweepAngle = startAngle;
            // PrimaryAxisLength holds the diameter, matching the 0.5 * PrimaryAxisLength radius
            // used by GetMidpoint and BuildArc.
            newArc.PrimaryAxisLength = DistanceBetweenPoints(newArc.Center, newArc.StartPoint) * 2;
            newArc.SecondaryAxisLength = newArc.PrimaryAxisLength;

            return newArc;
            }

        /// <summary>
        /// Converts a SqlGeography multi polygon to ECGeometry.
        /// </summary>
        /// <param name="geom">Multi polygon to convert.</param>
        /// <returns> Converted multi polygon form SqlGeography to ECGeometry.</returns>
        private static IOgcMultiPolygon ConvertMultiPolygon(SqlGeography geom)
            {
            // The loop runs over the polygons of the multipolygon, and each one is converted with
            // its exterior and interior rings.
            SqlInt32 numRings = geom.STNumGeometries();
            if (numRings.IsNull)
                {
                return null;
                }
            int numTotalRings = numRings.Value;
            if (0 == numTotalRings)
                {
                return null;
                }

            IOgcMultiPolygon multiPolygon = new ECMultiPolygonValue(null, null, -1);

            for (int i = 1; i <= numTotalRings; i++)
                {
                SqlGeography ring = geom.STGeometryN(i);
                IOgcPolygon polygon = ConvertPolygon(ring);
                multiPolygon.Polygons.Add(polygon);
                }
            return multiPolygon;
            }

        /// <summary>
        /// Converts a SqlGeography multi line string to ECGeometry.
        /// </summary>
        /// <param name="geom">Multi line string to convert</param>
        /// <returns>Converted multi line string from SqlGeography to ECGeometry.</returns>
        private static IOgcMultiCurve ConvertMultiLineString(SqlGeography geom)
            {
            SqlInt32 numFigures = geom.STNumGeometries();
            if (numFigures.IsNull)
                {
                return null;
                }

            int numTotalFigures = numFigures.Value;
            if (0 == numTotalFigures)
                {
                return null;
                }

            IOgcMultiCurve multiCurve = new ECMultiCurveValue(null, null, -1);

            for (int i = 1; i <= numTotalFigures; i++)
                {
                SqlGeography subFigure = geom.STGeometryN(i);
                if (null != subFigure && !subFigure.IsNull)
                    {
                    multiCurve.Curves.Add(ConvertLineString(subFigure));
                    }
                }
            return multiCurve;
            }

        /// <summary>
        /// Converts a SqlGeography multi point to ECGeometry.
        /// </summary>
        /// <param name="geom">Multi point to convert</param>
        /// <returns>Converted multi point from SqlGeography to ECGeometry.</returns>
        private static IOgcMultiPoint ConvertMultiPoint(SqlGeography geom)
            {
            SqlInt32 numFigures = geom.STNumGeometries();
            if (numFigures.IsNull)
                {
                return null;
                }
            int numTotalFigures = numFigures.Value;
            if (0 == numTotalFigures)
                {
                return null;
                }

            IOgcMultiPoint multiPoint = new ECMultiPointValue(null, null, -1);

            for (int i = 1; i <= numTotalFigures; i++)
                {
                SqlGeography subFigure = geom.STGeometryN(i);

                if (null != subFigure && !subFigure.IsNull)
                    {
                    multiPoint.Points.Add(ConvertPoint(subFigure));
                    }
                }
            return multiPoint;
            }

        /// <summary>
        /// Converts a SqlGeography polygon to ECGeometry.
        /// </summary>
        /// <param name="geom">Polygon to convert.</param>
        /// <returns>Converted polygon from SqlGeography to ECGeometry.</returns>
        private static IOgcPolygon ConvertPolygon(SqlGeography geom)
            {
            ECPolygonValue polygon = new ECPolygonValue(null, null, -1);
            polygon.Exterior = ConvertRing(geom.RingN(1));
            for (int i = 2; i <= geom.NumRings().Value; i++)
                {
                polygon.Interiors.Add(ConvertRing(geom.RingN(i)));
                }
            return polygon;
            }

        /// <summary>
        /// Converts a SqlGeography ring to ECGeometry.
        /// </summary>
        /// <param name="geom">Ring to convert.</param>
        /// <returns>Converted ring from SqlGeography to ECGeometry.</returns>
        private static IOgcCurveRing ConvertRing(SqlGeography geom)
            {
            ECCurveRingValue ecRing = new ECCurveRingValue(null, null, -1);
            ecRing.BaseCurve.Segments.Add(ConvertLineStringToSegment(geom));
            return ecRing;
            }

        /// <summary>
        /// Converts a SqlGeography line string to ECGeometry.
        /// </summary>
        /// <param name="geom">Line string to convert.</param>
        /// <returns>Converted line string from SqlGeography to ECGeometry.</returns>
        private static IOgcCurve ConvertLineString(SqlGeography geom)
            {
            ECCurveValue ecCurve = new ECCurveValue(null, null, -1);
            ecCurve.Segments.Add(ConvertLineStringToSegment(geom));
            return ecCurve;
            }

        /// <summary>
        /// Converts a SqlGeography line string to ECGeometry.
        /// </summary>
        /// <param name="geom">Line string to convert.</param>
        /// <returns>Converted line string from SqlGeography to ECGeometry.</returns>
        private static IOgcCurveSegment ConvertLineStringToSegment(SqlGeography geom)
            {
            // STNumPoints is expected to be non-null here. Value throws on a null SqlInt32.
            int numPoints = geom.STNumPoints().Value;

            ECLineStringValue lineString = new ECLineStringValue(null, null, -1);

            for (int i = 1; i <= numPoints; i++)
                {
                SqlGeography pt = geom.STPointN(i);
                IOgcPoint ecPt = ConvertPoint(pt);

                lineString.Points.Add(ecPt);
                }
            return lineString;
            }

        /// <summary>
        /// Converts a SqlGeography point to ECGeometry.
        /// </summary>
        /// <param name="pt">Point to convert.</param>
        /// <returns>Converted point from SqlGeography to ECGeometry.</returns>
        private static IOgcPoint ConvertPoint(SqlGeography pt)
            {
            SqlDouble lat = pt.Lat;
            SqlDouble lon = pt.Long;
            SqlDouble z = pt.Z;
            // A null coordinate becomes 0.0. Longitude maps to X and latitude to Y, the reverse of
            // the order used when writing.
            double longitude = (lon.IsNull ? 0.0 : lon.Value);
            double latitude = (lat.IsNull ? 0.0 : lat.Value);
            double zeta = (z.IsNull ? 0.0 : z.Value);
            IOgcPoint ecPt = new ECPointValue(longitude, latitude, zeta);
            return ecPt;
            }
        }
    }
