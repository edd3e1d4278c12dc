using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;               // DbType
using System.Data.SqlTypes;      // SqlInt32

using Microsoft.SqlServer.Types; // SqlGeometry, OpenGisGeometryType

using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.EngineeringContent.Geometry;
using Bentley.Geospatial.GeometryConvert;

namespace Bentley.EngineeringContent.Storage.SqlServer
{
  internal class SqlGeometryConverter : SqlSpatialTypeConverter
  {
    private SqlGeometryConverter ()
    {
    }

    // ***********************************************
    // C O N V E R T . . .   C L R   ->   "S Q L O V E R C L R"
    // ***********************************************
    internal static SqlGeometry Convert (IOgcGeometry geom, bool supportsCurves)
    {
      var builder  = new SqlGeometryBuilder();

      var spatialRefId = 0;
      if (null != geom.SpatialReference)
        {
        // Only an EPSG authority with a numeric code is used directly. Any other authority, or a
        // code that does not parse, falls back to a catalog lookup. With no spatial reference at
        // all, the SRID stays 0.
        if ("EPSG" != geom.SpatialReference.AuthorityName ||
            !int.TryParse (geom.SpatialReference.AuthorityCode, out spatialRefId))
          {
          // could not get an EPSG based reference. Lookup the SRID in the db spatial ref system catalog.
          spatialRefId = new SpatialReferenceHelper().GetSRID (geom.SpatialReference as IOgcCoordinateReferenceSystem);
          }
        }
      builder.SetSrid (spatialRefId);


      // The multi types are tested before the single types in the same family. Curves and polygons
      // are also tested before points. Changing this order would send a shape to the wrong
      // overload if an object implements several of these interfaces.
      if (geom is IOgcMultiPolygon)
        {
        // Curve output is used only when the database accepts curves and the shape actually
        // contains a segment that is not a line string. Otherwise plain line types are written.
        Build ((IOgcMultiPolygon)geom, builder, supportsCurves && SqlSpatialTypeConverter.HasNonLineStringSegments ((IOgcMultiPolygon)geom));
        return builder.ConstructedGeometry;
        }

      if (geom is IOgcMultiCurve)
        {
        Build ((IOgcMultiCurve)geom, builder, supportsCurves && SqlSpatialTypeConverter.HasNonLineStringSegments ((IOgcMultiCurve)geom));
        return builder.ConstructedGeometry;
        }

      if (geom is IOgcMultiPoint)
        {
        Build ((IOgcMultiPoint)geom, builder);
        return builder.ConstructedGeometry;
        }

      if (geom is IOgcPolygon)
        {
        Build ((IOgcPolygon)geom, builder, supportsCurves && SqlSpatialTypeConverter.HasNonLineStringSegments ((IOgcPolygon)geom));
        return builder.ConstructedGeometry;
        }

      if (geom is IOgcCurve)
        {
        Build ((IOgcCurve)geom, builder, supportsCurves && SqlSpatialTypeConverter.HasNonLineStringSegments ((IOgcCurve)geom));
        return builder.ConstructedGeometry;
        }

      if (geom is IOgcPoint)
        {
        Build ((IOgcPoint)geom, builder);
        return builder.ConstructedGeometry;
        }

      // Shapes of any other type give null, with nothing written to the builder.
      return null;
    }

    private static void Build (IOgcMultiPolygon geom, SqlGeometryBuilder builder,bool supportsCurves)
    {
       // When curves are written, the container becomes a GeometryCollection, because the member
       // type changes to CurvePolygon and a MultiPolygon cannot hold those.
       if (supportsCurves)
                builder.BeginGeometry (OpenGisGeometryType.GeometryCollection);
      else
        builder.BeginGeometry (OpenGisGeometryType.MultiPolygon);

      foreach (IOgcPolygon patch in geom.Polygons)
      Build (patch, builder,supportsCurves);
      builder.EndGeometry();
    }

    private static void Build (IOgcMultiCurve geom, SqlGeometryBuilder builder,bool supportsCurves)
    {
        if (supportsCurves)
        builder.BeginGeometry (OpenGisGeometryType.GeometryCollection);
        else
        builder.BeginGeometry (OpenGisGeometryType.MultiLineString);
      foreach (IOgcCurve curve in geom.Curves)
      Build (curve, builder,supportsCurves);
      builder.EndGeometry();
    }

    private static void Build (IOgcMultiPoint geom, SqlGeometryBuilder builder)
    {
      builder.BeginGeometry (OpenGisGeometryType.MultiPoint);
      foreach (IOgcPoint point in geom.Points)
      Build (point, builder);
      builder.EndGeometry();
    }

    private static void Build (IOgcCurve geom, SqlGeometryBuilder builder, bool supportsCurves)
    {
      if (supportsCurves)
        builder.BeginGeometry (OpenGisGeometryType.CompoundCurve);
      else
        builder.BeginGeometry (OpenGisGeometryType.LineString);

      BuildFigure (geom, builder,supportsCurves);
      builder.EndGeometry();
    }

    /// <summary>
    /// The end point is moved onto the start point in x and y before the figure is written. This
    /// changes the point object returned by BaseCurve.EndPoint, so it only closes the ring if that
    /// property returns a point shared with the last segment.
    /// </summary>
    private static void BuildFigure (IOgcCurveRing geom, SqlGeometryBuilder builder,bool supportsCurves)
    {
      // SQL2008 requires closed curves for the ring, while geospatial curves can be open.
      // So for a Ring (and only for a ring - sadly C# has no way to let the compiler prevent raw casting) we'll assure the
      // ring is closed before constructing. Even this isn't a complete solution - we assume the segments are continuous.
      var startPt = geom.BaseCurve.StartPoint;
      var endPt   = geom.BaseCurve.EndPoint;

      if (startPt.X != endPt.X)
        {
        endPt.X = startPt.X;
        }
      if (startPt.Y != endPt.Y)
        {
        endPt.Y = startPt.Y;
        }

      BuildFigure (geom.BaseCurve, builder,supportsCurves);
    }

    private static void BuildFigure (IOgcCurve geom, SqlGeometryBuilder builder,bool supportsCurves)
    {
      // BeginFigure is called once, at the first point of the first segment. Every later point is
      // added as a line or an arc. A curve with no segments writes no figure at all.
      bool isBeginFigureDone = false; // reset this for each curve since each curve is a new 'figure'
      IOgcPoint previousPoint = null;
      foreach (var segment in geom.Segments)
        {
        var arc = segment as IOgcArc;
        if (arc != null)
          {
          if (!isBeginFigureDone)
            {
                var startPoint = arc.StartPoint;

              builder.BeginFigure (startPoint.X, startPoint.Y, startPoint.Z, null);
              previousPoint = startPoint;
              isBeginFigureDone = true;
            }
            // An arc segment without curve support is rejected rather than approximated. The
            // caller passes supportsCurves as false only when no arcs are present, so this throw
            // is reached only from a direct call.
            if (supportsCurves)
            {
                BuildArc (arc, builder);
                previousPoint = arc.EndPoint;
                
            }

            else
            throw ExceptionHelper.NotSupportedException(ExceptionHelper.GetLocalizedString("CurvesNotSupported"));
          }
        else
          {
          var line = segment as IOgcLineString;
          bool isFirstPoint = true;
          foreach (IOgcPoint curvePoint in line.Points)
            {
            if (!isBeginFigureDone)
              {
              builder.BeginFigure (curvePoint.X, curvePoint.Y, curvePoint.Z, null);
              isBeginFigureDone = true;
              }
            else if (!isFirstPoint)
              {
                //when two segments connect, the output on the sql may end up with a repeated pt as we process the 
                //beginning of each segment explicitly. The old sql2008 provider has error checking that verifies 
                //that we do not generate such a curve (which it does during the CAC bulk import for global sites ). 
                  if (null == previousPoint || 
                      curvePoint.X != previousPoint.X || 
                      curvePoint.Y != previousPoint.Y)
                      {
                      builder.AddLine (curvePoint.X, curvePoint.Y, curvePoint.Z, null);
                      }
              }
            previousPoint = curvePoint;
            isFirstPoint = false;
            }
          }
        }
      if (isBeginFigureDone)
        builder.EndFigure();
    }

    // Arcs in ClrObjects are defined with a center, start, end, rotation, and sweep angle.
    // This is a little redundant since the end is really defined mathematically by the
    // center, start, angle and rotation. Also we don't *really* need the rotation angle,
    // it is just the direction to point from the center to get to the start point.
    // Both the Rotation angle and SweepAngle are measured in radian and SweepAngle allows
    // for the full range of angles over two PI.
    //
    // Sql2008 only supports elliptic curves, which include ellipses, circles and thus
    // also arcs. Again Sql2008 constructs are slightly redundant. Given the start point
    // and the end point, and any other point along the arc, one can determine all
    // parameters of the arc - the center, axis lengths, rotation angle and SweepAngle.
    // This approach would also provide more flexibility to handle more general cases
    // of arcs in our model after I add them.  If I specify what the SQL2008 provider
    // does and force myself to include a third point on the arc, then both directly
    // specifying arcs (with axis lengths and rotation angle), and specifying the
    // start,end and center of the arc will be specified as an end, start
    // and any other point and will allow rotated elliptic and circular arcs.
    //
    // Given end, start, and any other Point P, we need to find out the center C,
    // radius R, and the start and stop angles C-S and C-E. Also, the desired
    // arc might have sweep angle from -2PI to 2PI, while the letters S E P C only
    // allows -PI to PI.  As a result, we triangulate the arc with two or more other poin.
    //
    // In principle this arc is measured counter-clockwise along the arc from S to E, but since
    // our angles are all non-negative, we adjust S and E so that start is before stop,
    // and the difference is in (-2PI,2PI).  In practice, our spec limits S and E to
    // \[-pi, pi/ ].
    //
    // To find center, we solve
    //
    // 1. |C-S| = |C-P|
    // 2. |C-E| = |C-P|
    //
    // 1 gives 2C*(S-P) = |S|^2 - |E|^2, 2 gives 2C*(E-P) = = |E|^2 - |P|^2.
    //     Geometric meaning: bisecting lines to SP and EP intersect at C
    //
    //        C = S + x(S-P), C = E + Y(E-P)  where x and y can be solved
    //
    // |C-S|^2 = x^2 |S-P|^2 = R^2 = (Cx-Sx)^2+(Cy-Sy)^2
    //     =  (x |S-P|)(dot)(S-P) = xdotSP
    // |C-E|^2 = y^2 |E-P|^2 = R^2 (Cx-Ex)^2 (Cy-Ey)^2
    //     = (y |E-P|)(dot)(P-E) = ydotEP
    // ==>
    // x |S-P|^2 - (Sx-Px)/2 = y |E-P|^2 - (Ex-Px)/2
    // y |E-P|^2 - (Py-Ey) = x |S-P|^2 - (Py-Sy)
    // x = ==> (x CrossProduct(S-P,E-P) = ydotEP *(Sx-Px) - xdotSP*(Ex-Px)
    //         (y CrossProduct(S-P,E-P) = xdotSP *(Ey-Py) - ydotEP*(Px-Py)
    //
    // Once C is solved, R is |S-C|

    private static void BuildArc (IOgcArc arc, SqlGeometryBuilder builder)
    {
      const double oneRev = 2.0 * Math.PI;
      // An arc counts as a full revolution or more when its sweep is at least 2*PI in magnitude,
      // taking either direction, for example 7.0 or -6.3. Such an arc cannot be written as one
      // circular arc because its start and end points coincide or overlap.
      bool moreThan360 = arc.SweepAngle > 0.0 ?
                    arc.SweepAngle >= oneRev
                  : arc.SweepAngle <= -oneRev;

      // SQL2008 geometry doesn't directly store the sweep angle, but does
      // directly store a third point (in addition to start and end points)
      // on the curve.
      // SQL2008 doesn't support arcs with a sweep angle > 360 deg.
      // SQL2008 needs another point besides the start to determine the circle.
      // But, we also want to determine the radius of curvature and center at
      // this time so we know which of the two possible arcs to use.

      if (moreThan360)
        {
        // Render arcs with sweep angles > 360 deg as 4 quadrant sub arcs.
        double sweepAngle = arc.SweepAngle;
        double startAngle = arc.Rotation + arc.StartAngle;
        double sweepAngleOver4 = sweepAngle / 4.0;
        double middleAngle = startAngle + sweepAngle / 2.0;
        double q1Angle = startAngle + sweepAngleOver4;
        double q3Angle = startAngle + 3.0 * sweepAngleOver4;
        // The radius is taken as half the primary axis length, which assumes a circular arc.
        // Elliptic arcs are written as circles of that radius.
        double radius  = 0.5 * arc.PrimaryAxisLength;
        IOgcPoint center = arc.Center;

        // Point at 90 deg (should be a circle)
        IOgcPoint newStart = SqlSpatialTypeConverter.PolarPoint (center, radius, q1Angle);
        // Point at 180 deg
        IOgcPoint point180 = SqlSpatialTypeConverter.PolarPoint (center, radius, middleAngle);
        // Point at 270
        IOgcPoint point270 = SqlSpatialTypeConverter.PolarPoint (center, radius, q3Angle);

        IOgcPoint newEnd = arc.EndPoint;

        // The full-turn case is written as two circular arcs through the points at 1/4, 1/2 and
        // 3/4 of the sweep, ending at the arc end point. For a sweep of 2*PI starting at angle 0,
        // those points lie at PI/2, PI and 3*PI/2. Every point is given the end point's Z.
        builder.AddCircularArc (newStart.X, newStart.Y, newEnd.Z, null, point180.X, point180.Y, newEnd.Z, null);
        builder.AddCircularArc (point270.X, point270.Y, newEnd.Z, null, newEnd.X, newEnd.Y, newEnd.Z, null);
        }
      else
        {

        // SQL2008 needs another point besides the start to determine the circle.
        // We use a point halfway along the cirle.  (Any point on the circle (circular or elliptical)
        // other than the start and where we stop, works.)
        double middleAngle = arc.Rotation + arc.StartAngle + arc.SweepAngle / 2.0;
        IOgcPoint newStart = SqlSpatialTypeConverter.PolarPoint(arc.Center, 0.5 * arc.PrimaryAxisLength, middleAngle);
        IOgcPoint newEnd = arc.EndPoint;
        builder.AddCircularArc (newStart.X, newStart.Y, newEnd.Z, null, newEnd.X, newEnd.Y, newEnd.Z, null);
        }
    }

    private static void Build (IOgcPolygon geom, SqlGeometryBuilder builder, bool supportsCurves)
      {
      if (supportsCurves)
       builder.BeginGeometry (OpenGisGeometryType.CurvePolygon);
      else
        builder.BeginGeometry (OpenGisGeometryType.Polygon);

      BuildFigure (geom.Exterior, builder,supportsCurves);
      foreach (IOgcCurveRing ring in geom.Interiors)
        BuildFigure (ring, builder,supportsCurves);
      builder.EndGeometry();
      }

    private static void Build (IOgcPoint geom, SqlGeometryBuilder builder)
    {
      builder.BeginGeometry (OpenGisGeometryType.Point);
      builder.BeginFigure (geom.X, geom.Y, geom.Z, null);
      builder.EndFigure();
      builder.EndGeometry();
    }

    // ***********************************************
    // C O N V E R T . . .   "S Q L O V E R C L R"  ->   CLR
    // ***********************************************
    internal static IOgcGeometry Convert (SqlGeometry geom)
    {
      if (geom == null || geom.IsNull)
        return null;

      if (!geom.STIsValid())
      {
        geom = geom.MakeValid();
      }
        

      SqlInt32 geometryCount = geom.STNumGeometries ();
      if (geometryCount.IsNull)
        return null;

      int countElements = geometryCount.Value;
      if (countElements == 0)
        return null;

      IList<IOgcGeometry> geometries = new List<IOgcGeometry>();
      // STGeometryN is 1-based. Null elements and elements without a type are skipped rather than
      // failing the whole conversion.
      for (int ii = 1; ii <= countElements; ii++)
        {
        SqlGeometry element = geom.STGeometryN (ii);
        if (element == null || element.IsNull)
          {
          continue;
          }

        SqlString type   = element.STGeometryType ();
        if (null == type || type.IsNull)
          continue;

        string dim    = type.Value;
        IOgcGeometry geometry = null;
        switch (dim)
          {
          case "CurvePolygon":
            geometry = ConvertCurvePolygon (element);
            break;
          case "Polygon":
            geometry = ConvertPolygon (element);
            break;
          case "Point":
            geometry = ConvertPoint (element);
            break;
          case "LineString":
            geometry = ConvertLineString (element);
            break;
          case "MultiPolygon":
            geometry = ConvertMultiPolygon (element);
            break;
          case "MultiPoint":
            geometry = ConvertMultiPoint (element);
            break;
          case "MultiLineString":
            geometry = ConvertMultiLineString (element);
            break;
          case "CompoundCurve":
            geometry = ConvertCompoundCurve (element);
            break;
          case "CircularString":
            geometry = ConvertArcString (element);
            break;
          case "GeometryCollection":
            geometry = ConvertGeometryCollection (element);
            break;
          default :
            throw ExceptionHelper.NotSupportedException ("STGeometryType = ", element.STGeometryType ());
          }

        geometries.Add (geometry);
        }

        var geomCount = geometries.Count;
        IOgcGeometry geo = null;
        // The first converted element is the base that the others are combined into. If every
        // element was skipped as null or untyped, the list is empty and this indexing throws.
        geo = geometries[0];
        for (int ii = 1; ii < geomCount; ii++)
          geo = Combine (geo, geometries[ii]);

         // set the spatial reference for the compound geometry.
        SqlInt32 sqlSrid = geom.STSrid;
        // An SRID of 0 or null leaves the result without a spatial reference. This mirrors the
        // write path, which stores 0 when the shape has none.
        if(!sqlSrid.IsNull)
        {
            int srid = geom.STSrid.Value;
            if (0 != srid)
                geo.SpatialReference = new SpatialReferenceHelper().GetSRS(srid.ToString());
        }

        return geo;
      }

    private static IOgcGeometry ConvertCurvePolygon (SqlGeometry geom)
      {
      ECPolygonValue patch = new ECPolygonValue();

      SqlGeometry ring = geom.STExteriorRing();
      patch.Exterior = new ECCurveRingValue();
      patch.Exterior.BaseCurve = ConvertCompoundCurve (ring);

      SqlInt32 countInteriorRings = geom.STNumInteriorRing ();
      // A null interior ring count is treated as zero rings.
      int countInt = countInteriorRings.IsNull ? 0 : countInteriorRings.Value;

      for (int ii = 0; ii < countInt; ii++)
        {
        IOgcCurveRing interior = new ECCurveRingValue();
        SqlGeometry innerRing = geom.STInteriorRingN (ii + 1);
        interior.BaseCurve = ConvertCompoundCurve (innerRing);
        patch.Interiors.Add (interior);
        }

      return patch;
      }

     private static IOgcGeometry ConvertGeometryCollection (SqlGeometry geom)
      {
      throw new NotSupportedException ("Nested geometry collections.");
      }

     // note that the output curve may not be connected. 
      private static IOgcCurve ConvertCompoundCurve (SqlGeometry geom)
      {
      SqlInt32 geometryCount = geom.STNumCurves();
      if (geometryCount.IsNull)
        return null;

      int countElements = geometryCount.Value;
      if (countElements == 0)
        return null;

      IOgcCurve comp = new ECCurveValue ();
      for (int ii = 1; ii <= countElements; ii++)
        {
        SqlGeometry innerCurve = geom.STCurveN (ii);
        if (innerCurve == null || innerCurve.IsNull)
          continue;

        SqlString type = innerCurve.STGeometryType();
        if (null == type || type.IsNull)
          continue;

        string dim = type.Value;
        switch (dim)
          {
          case "LineString":
            {
                var line = ConvertLineString (innerCurve);
                
                // Only the first segment of a converted line string is taken. ConvertLineString
                // always builds exactly one segment.
                if (null != line && 0 < line.Segments.Count)
                {
                    comp.Segments.Add (line.Segments[0]);
                }
            }
            break;
          case "CircularString":
            {
                var arc = ConvertArcString(innerCurve);
                if (null != arc && 0 < arc.Segments.Count)
                {
                  foreach (var curve in arc.Segments)
                  {
                    comp.Segments.Add(curve);
                  }
                }
            }
            break;
          default :
            throw ExceptionHelper.NotSupportedException ("STGeometryType = ", innerCurve.STGeometryType ());
          }
      }

      return comp;
      }

    private static IOgcCurve ConvertArcString (SqlGeometry geom)
      {
      ECCurveValue arc = new ECCurveValue ();

      SqlInt32 numPoints = geom.STNumPoints();
      if (numPoints.IsNull)
        return null;

      // A circular string with n points holds (n-1)/2 arcs, each sharing its end point with the
      // next arc's start. For 5 points, the loop runs with ii = 0 and ii = 2, using points 1,2,3
      // and then 3,4,5.
      int cntPts = numPoints.Value-2;
      for (int ii = 0; ii < cntPts; ii+=2)
        {
        SqlGeometry pt1 = geom.STPointN (ii+1);
        SqlGeometry pt2 = geom.STPointN (ii+2);
        SqlGeometry pt3 = geom.STPointN (ii+3);
        IOgcArc a1 = ArcThrough3Points (pt1, pt2, pt3);
        if (null == a1)
          {
          ECLineStringValue line = new ECLineStringValue ();
          // The collinear fallback keeps all three points as a line string, giving every point the
          // third point's Z, or 0 when it has none.
          line.Points.Add (new ECPointValue (pt1.STX.Value, pt1.STY.Value, pt3.Z.IsNull ? 0.0 : pt3.Z.Value));
          line.Points.Add (new ECPointValue (pt2.STX.Value, pt2.STY.Value, pt3.Z.IsNull ? 0.0 : pt3.Z.Value));
          line.Points.Add (new ECPointValue (pt3.STX.Value, pt3.STY.Value, pt3.Z.IsNull ? 0.0 : pt3.Z.Value));
          arc.Segments.Add (line);
          }
        else
          arc.Segments.Add (a1);
        }

      return arc;
      }

    private static double DotProduct (double ux, double uy, double vx, double vy)
      {
      return  ux *  vx
              +
              uy *  vy;
      }

    private static double CrossProduct (double ux, double uy, double vx, double vy)
      {
      return  ux *  vy
              -
              uy *  vx;
      }

    private static double DistanceBetweenPoints (IOgcPoint point0, IOgcPoint point1)
    {
      double dX = point1.X - point0.X;
      double dY = point1.Y - point0.Y;
      return Math.Sqrt (dX * dX + dY * dY);
    }

    // Given three points, we try to find the center of the circle through these points.
    // If the points are collinear, we return null to indicate we have a straight line.
    private static IOgcArc ArcThrough3Points (SqlGeometry startPoint, SqlGeometry pointOnArc, SqlGeometry endPoint)
      {
      double startX = startPoint.STX.Value;
      double startY = startPoint.STY.Value;
      double startZ = startPoint.Z.IsNull ? 0.0 : startPoint.Z.Value;

      double endX = endPoint.STX.Value;
      double endY = endPoint.STY.Value;
      double endZ = endPoint.Z.IsNull ? 0.0 : endPoint.Z.Value;

      // Despite their names, these hold half the offsets of the middle point and of the end point
      // from the start point, in x and y. The center is solved relative to the start point, so the
      // result below is added to startX and startY.
      double Sx_Px = 0.5 * (pointOnArc.STX.Value - startPoint.STX.Value);
      double Py_Sy = 0.5 * (pointOnArc.STY.Value - startPoint.STY.Value);
      double Ex_Px = 0.5 * (endPoint.STX.Value - startPoint.STX.Value);
      double Py_Ey = 0.5 * (endPoint.STY.Value - startPoint.STY.Value);
      double dotSP = DotProduct  (Sx_Px, Py_Sy, Sx_Px, Py_Sy);
      double dotEP = DotProduct  (Ex_Px, Py_Ey, Ex_Px, Py_Ey);
      double k_P   = CrossProduct(Sx_Px, Py_Sy, Ex_Px, Py_Ey);

      var    p3k   = CrossProduct(dotSP, dotEP, Py_Sy, Py_Ey );
      var    k3    = CrossProduct(Sx_Px, Ex_Px,dotSP, dotEP);

      const  double tol = 1.0e-14;
      // The points count as collinear when the cross product of the two half offsets is tiny
      // relative to either numerator, using a ratio of 1e-14. In that case null is returned and
      // the caller writes a straight polyline instead of an arc.
      if (Math.Abs (k_P) < tol * Math.Abs (p3k) ||
          Math.Abs (k_P) < tol * Math.Abs (k3))
        {
        return null;
        }

      // These are the center's offsets from the start point. For start (0,0), middle (1,1) and end
      // (2,0), the half offsets are (0.5,0.5) and (1,0), and the center comes out at (1,0).
      var pz = p3k /  k_P;
      var kz = k3  /  k_P;

      IOgcPoint center = new ECPointValue (startX + pz, startY + kz, startZ);

      // We now know the center of our circle, next need to calculate the start and end angles
      double SCx = startX - center.X;
      double SCy = startY - center.Y;
      double PCx = pointOnArc.STX.Value - center.X;
      double PCy = pointOnArc.STY.Value - center.Y;
      double ECx = endPoint.STX.Value - center.X;
      double ECy = endPoint.STY.Value - center.Y;
      // Both angles are measured from the start direction, around the center, as signed values in
      // (-PI, PI]. The first gives the side on which the middle point lies.
      var startAngle =
          Math.Atan2 (
                      CrossProduct (SCx, SCy, PCx, PCy),
                      DotProduct (SCx, SCy, PCx, PCy)
                    );

      var endAngle   =
          Math.Atan2 (
                      CrossProduct (SCx, SCy, ECx, ECy),
                      DotProduct (SCx, SCy, ECx, ECy)
                    );

      // ClrObjects allows arcs with sweep angles on [-2PI, 2PI].  SQL2008 allows arcs with angles
      // arcs on [-pi, pi].
      // After obtaining our angles on [-pi, pi], we normalize our angles to be in [0, 2PI).
      if (startAngle < 0.0)
        startAngle += 2.0 * Math.PI;
      if (endAngle < 0.0)
        endAngle += 2.0 * Math.PI;
      if (endAngle < startAngle)
        {
        startAngle -= 2.0 * Math.PI;
        endAngle   -= 2.0 * Math.PI;
        }

      // The sweep is the end angle measured from the start direction. The rotation records the
      // start direction itself, so the arc's start angle is implicitly zero.
      double newSweepAngle = endAngle;
      double newRotation   = Math.Atan2 (SCy, SCx);

      var arc = new ECArcValue();
      arc.StartPoint = new ECPointValue (startX, startY, startZ);
      arc.EndPoint = new ECPointValue (endPoint.STX.Value, endPoint.STY.Value, endZ);
      arc.Center   = center;
      arc.Rotation = newRotation;
      arc.SweepAngle = newSweepAngle;
      // The axis length is a diameter, twice the distance from center to start, matching the
      // halving done in BuildArc. Both axes are equal because the result is always a circle.
      arc.PrimaryAxisLength = 2.0 * DistanceBetweenPoints (arc.Center, arc.StartPoint);
      arc.SecondaryAxisLength = arc.PrimaryAxisLength;

      return arc;
      }

    private static IOgcMultiPolygon ConvertMultiPolygon (SqlGeometry geom)
      {
      SqlInt32 geometryCount = geom.STNumGeometries();
      if (geometryCount.IsNull)
        return null;

      int countElements = geometryCount.Value;
      if (countElements == 0)
        return null;

      IOgcMultiPolygon multi = new ECMultiPolygonValue ();
      for (int ii = 1; ii <= countElements; ii++)
        {
        SqlGeometry element = geom.STGeometryN (ii);
        if (element == null || element.IsNull)
          continue;
        IOgcPolygon poly = ConvertPolygon (element);
        multi.Polygons.Add (poly);
        }

      return multi;
      }

    private static IOgcMultiCurve ConvertMultiLineString (SqlGeometry geom)
      {
      SqlInt32 geometryCount = geom.STNumGeometries();
      if (geometryCount.IsNull)
        return null;

      int countElements = geometryCount.Value;
      if (countElements == 0)
        return null;

      IOgcMultiCurve multi = new ECMultiCurveValue();
      for (int ii = 1; ii <= countElements; ii++)
        {
        SqlGeometry element = geom.STGeometryN (ii);
        if (element == null || element.IsNull)
          continue;
        multi.Curves.Add (ConvertLineString (element));
        }

      return multi;
      }

    private static IOgcMultiPoint ConvertMultiPoint (SqlGeometry geom)
      {
      SqlInt32 geometryCount = geom.STNumGeometries();
      if (geometryCount.IsNull)
        return null;

      int countElements = geometryCount.Value;
      if (countElements == 0)
        return null;

      IOgcMultiPoint multi = new ECMultiPointValue ();
      for (int ii = 1; ii <= countElements; ii++)
        {
        SqlGeometry element = geom.STGeometryN (ii);
        if (element == null || element.IsNull)
          continue;

        multi.Points.Add (ConvertPoint (element));
        }

      return multi;
      }

    private static IOgcPolygon ConvertPolygon (SqlGeometry geom)
      {
      IOgcPolygon poly = new ECPolygonValue();
      // create outter ring
      poly.Exterior = ConvertRing(geom.STExteriorRing ());

      // check for interior rings
      SqlInt32 ringCount = geom.STNumInteriorRing ();
      if (ringCount.IsNull || ringCount.Value == 0)
        return poly;

      int ringCnt = ringCount.Value;

      // loop through interior rings and create
      for (int ii = 0; ii < ringCnt; ii++)
        poly.Interiors.Add (ConvertRing(geom.STInteriorRingN (ii + 1)));

      return poly;
      }

    private static IOgcCurveRing ConvertRing (SqlGeometry geom)
    {
        // The ring is built around a single line-string segment. Its closure relies on the
        // database ring already being closed.
        var ring = new ECCurveRingValue(null, null, -1);
        ring.BaseCurve.Segments.Add(ConvertLineStringToSegment (geom));
        return ring;
    }

    private static IOgcCurve ConvertLineString (SqlGeometry geom)
      {
      var line = new ECCurveValue();
      line.Segments.Add(ConvertLineStringToSegment(geom));
      return line;
      }

    private static IOgcCurveSegment ConvertLineStringToSegment (SqlGeometry geom)
      {
      // Points are read with 1-based indexes, from 1 to STNumPoints inclusive.
      int ptCount = geom.STNumPoints().Value;
      var line = new ECLineStringValue(null, null, -1);
      for (int ii = 1; ii <= ptCount; ii++)
        {
        SqlGeometry pt = geom.STPointN (ii);
        IOgcPoint point = ConvertPoint (pt);
        line.Points.Add (point);
        }

      return line;
      }

    private static IOgcPoint ConvertPoint (SqlGeometry pt)
      {
      var x = pt.STX;
      var y = pt.STY;
      var z = pt.Z;

      // A missing coordinate becomes 0.0. A point with no Z therefore reads back as Z = 0.
      double xx = x.IsNull ? 0.0 : x.Value;
      double yy = y.IsNull ? 0.0 : y.Value;
      double zz = z.IsNull ? 0.0 : z.Value;

      IOgcPoint point = new ECPointValue (xx, yy, zz);
      return point;
      }
  }
}
