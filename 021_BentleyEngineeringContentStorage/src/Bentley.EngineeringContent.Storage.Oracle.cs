/*
 * Converts geometry between OGC geometry objects and Oracle SDO_GEOMETRY objects reached through
 * OCI pointers, and supplies the arc and ellipse math the conversion needs. The OCI environment
 * and error handles are shared state: the number conversions and the free call read status codes
 * from them and raise SQLException from the error handle. Arc helpers turn three-point circular
 * arcs, weighted quadratic Beziers and elliptical arcs into one another, normalise ellipses so
 * Vector0 is the major axis, and compare them against LayerTolerance. Extrusion helpers build a
 * closed surface from a ring as a top face, vertical side faces and a reversed bottom face.
 * ConstructIOgcGeometry with offsets sets m_offsets only for the length of the inner conversion
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Bentley.EngineeringContent.Utility;
using Bentley.Exceptions;
using Bentley.Geospatial.GeometryConvert;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Storage.ConnectorLicensingFactory;
using Bentley.EngineeringContent.Storage;
using Bentley.Geospatial.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.Geometry;

namespace Bentley.EngineeringContent.Storage.Oracle
{
    [ComVisible(false)]
    public partial class GeometryConverter
    {
        #region Private Members

        private SRSCachedDictionary m_oracleDictionary;
        private IOgcSpatialReference m_lastOgcSpatialReference = null;
        private int m_lastSRID = 0;
        private unsafe Connection* m_conn;
        private bool m_supportsOrientedPoints = true;
        private bool m_supportsNURBSCurve = true;
        /// <summary>
        /// Non-null only while ConstructIOgcGeometry(sdoGeom, offsets) runs; its finally block
        /// resets it to null.
        /// </summary>
        private IList<uint> m_offsets;
        private IList<double> m_textureOrdinates;
        private bool m_supportsNURBSCurveInCompoundLinestring = true;
        private bool m_supportsNURBSCurveForGeometryType = true;
        /// <summary>
        /// Absolute tolerance for IsWithinTol in CompareEllipseVals and IsCircularArc; at the
        /// default 0 only exactly equal values pass.
        /// </summary>
        private double m_layerTolerance = 0;
        unsafe private OCIEnv* env = null;
        /// <summary>
        /// Error handle passed to every OCI call here; SQLException is built from it when a call
        /// fails.
        /// </summary>
        unsafe private OCIError* err = null;
        unsafe private OCISvcCtx* svc = null;
        unsafe private OCIType* tdo = null;

        /// <summary>
        /// Writes the converted value through asInt and returns the raw OCI status; a status of -1
        /// is turned into a SQLException instead.
        /// </summary>
        public unsafe int OCINumberAsInt(int* asInt, OCINumber* number)
        {
            int status = NativeMethods.OCINumberToInt(err, number, sizeof(int), 2, asInt);

            if (-1 == status)
            {
                throw new SQLException(err);
            }

            return status;
        }

        /// <summary>
        /// Same contract as OCINumberAsInt but converts to a double through OCINumberToReal.
        /// </summary>
        unsafe private int OCINumberAsDouble(double* asDouble, OCINumber* number)
        {
            int status = NativeMethods.OCINumberToReal(err, number, sizeof(double), asDouble);

            if (-1 == status)
            {
                throw new SQLException(err);
            }

            return status;
        }

        #endregion

        #region General Helper Functions

        private unsafe void AddExterior(
        OCIColl* elemInfo, OCIColl* ordinates, IOgcCurveRing curveRing, int numDimensions)
        {
            // The final true marks the ring as the exterior; AddInterior passes false for holes.
            AddCurveRing(elemInfo, ordinates, curveRing, numDimensions, true);
        }

        private unsafe void AddInterior(
            OCIColl* elemInfo, OCIColl* ordinates, IOgcCurveRing curveRing, int numDimensions)
        {
            AddCurveRing(elemInfo, ordinates, curveRing, numDimensions, false);
        }

        private unsafe void AddSegmentRun(
            OCIColl* elemInfo, OCIColl* ordinates, IList segments,
            Int32 runStart, Int32 runEnd, Int32 isCompound, int numDimensions)
        {
            // Forwards with false as the extra final argument of the fuller overload.
            AddSegmentRun(elemInfo, ordinates, segments,
                          runStart, runEnd, isCompound, numDimensions, false);
        }

        /// <summary>
        /// Counts maximal runs of consecutive segments sharing one curve type mask, e.g. masks A,
        /// A, B, A give three runs. A single segment returns 1 without its mask being read.
        /// </summary>
        private Int32 CountSegmentRuns(IList segments)
        {
            if (1 == segments.Count)
            {
                return 1;
            }

            Int32 runCount = 1;

            Int32 type0 = GetCurveTypeMask(segments[0]);

            for (Int32 nSegment = 1; nSegment < segments.Count; ++nSegment)
            {
                Int32 type1 = GetCurveTypeMask(segments[nSegment]);

                if (type0 != type1)
                {
                    ++runCount;
                    type0 = type1;
                }
            }

            return runCount;
        }

        #endregion

        #region IOgcArc and IOgcLine Helper Functions

        /// <summary>
        /// Inclusive test: a difference exactly equal to tol counts as within, e.g. 2 and 3 with
        /// tol 1 return true.
        /// </summary>
        private bool IsWithinTol(double d1, double d2, double tol)
        {
            if (Math.Abs(d1 - d2) > tol)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Normalises ellipse2 so its radii are major then minor, requires both ellipses to have
        /// perpendicular axes, matches centres in X and Y within the layer tolerance, and compares
        /// ellipse1's axis lengths to ellipse2's radii. Z is ignored throughout.
        /// </summary>
        private bool CompareEllipseVals(ref DEllipse3d ellipse1, ref DEllipse3d ellipse2)
        {
            double layerTol = this.m_layerTolerance;

            //MajorAxis and MinorAxis
            DEllipse3d shiftEllipse2 = TrueMajorAxisShift(ref ellipse2);

            DPoint3d e2Center;
            DMatrix3d e2Axes;

            double e2Radius90;
            double e2Radius0;

            Angle e2Sweep;
            Angle e2Start;

            shiftEllipse2.GetMajorMinorData(out e2Center, out e2Axes, out e2Radius0, out e2Radius90, out e2Sweep, out e2Start);

            // Verify that the two major axis directions are close
            DVector3d vector0 = ellipse1.Vector0;
            DVector3d tempNormal = ellipse1.Vector0;
            // XY projection of ellipse1's Vector0, paired with v90in2d for the perpendicularity
            // check below.
            DVector3d v0in2d = new DVector3d(tempNormal.X, vector0.Y);
            DVector3d vector0_e0 = ellipse2.Vector0;
            DVector3d vector90_e0 = ellipse1.Vector90;

            DVector3d v90in2d = new DVector3d(vector90_e0.X, ellipse1.Vector90.Y);
            DVector3d vector90_e1 = ellipse2.Vector90;

            double angle = vector0_e0.AngleTo(ref vector90_e1);

            DVector3d uVector = e2Axes.ColumnX;
            DVector3d vVector = e2Axes.ColumnY;

            // The principal axes of the shifted ellipse2 must be perpendicular.
            if (!uVector.IsPerpendicularTo(ref vVector))
                return false;

            if (!v0in2d.IsPerpendicularTo(ref v90in2d))
                return false;

            DPoint3d eCenter = ellipse2.Center;
            DPoint3d eCenter2 = ellipse1.Center; //Center

            if (!IsWithinTol(eCenter2.X, eCenter.X, layerTol))
                return false;

            if (!IsWithinTol(eCenter2.Y, eCenter.Y, layerTol))
                return false;

            // Verify the magnitude of the rX and rY vectors
            DVector3d vector90_e0_1 = ellipse1.Vector0;

            DVector3d vector90_e0_2 = ellipse1.Vector0;

            DVector3d vector0_e0_1 = ellipse1.Vector0;

            DVector3d vector90_e0_3 = ellipse1.Vector0;

            // mag1 and mag2 are the XY lengths of ellipse1's Vector0 and Vector90.
            double dotRat = vector90_e0_3.Y * vector0_e0_1.Y;

            double mag1 = Math.Sqrt(vector90_e0_2.X * vector90_e0_1.X + dotRat);

            DVector3d vector0_e0_2 = ellipse1.Vector90;
            DVector3d vector90_e2 = ellipse1.Vector90;
            DVector3d vector90_e2_1 = ellipse1.Vector90;
            DVector3d vector90_e2_2 = ellipse1.Vector90;

            dotRat = vector90_e2_2.Y * vector90_e2_1.Y;
            double mag2 = Math.Sqrt(vector0_e0_2.X * vector90_e2.X + dotRat);

            bool rVal = false;

            // Radii may match in either order, so an ellipse whose 0 and 90 vectors are swapped
            // still compares equal.
            if (IsWithinTol(mag1, e2Radius0, layerTol) && IsWithinTol(mag2, e2Radius90, layerTol))
            {
                rVal = true;
            }
            else
            {
                if (IsWithinTol(mag1, e2Radius90, layerTol))
                {
                    if (IsWithinTol(mag2, e2Radius0, layerTol))
                    {
                        rVal = true;
                    }
                }
            }
            return rVal;
        }

        // utility - test if weights are the same
        private bool IsSameWeight(double a, double b)
        {
            return Math.Abs(a - b) < 1.0E-14;
        }

        /// <summary>
        /// Rotates the conjugate axes of an ellipse onto its principal axes. It uses half of
        /// atan2(2·v0·v90, |v0|²−|v90|²), then adds a quarter turn when Vector90 was the longer
        /// vector so Vector0 ends up as the major axis.
        /// </summary>
        private DEllipse3d TrueMajorAxisShift(ref DEllipse3d ellipse0)
        {
            double ax2minus;
            double axx = ellipse0.Vector0.MagnitudeSquared;
            double ayy = ellipse0.Vector90.MagnitudeSquared;
            double cosPlusCos = axx + ayy;
            DVector3d vector90 = ellipse0.Vector90;
            double axy = ellipse0.Vector0.DotProduct(ref vector90) * 2.0;
            ax2minus = axx - ayy;
            // Keeping the atan2 x argument non-negative confines the half angle to a quarter turn
            // either way.
            if (ax2minus < 0.0)
            {
                ax2minus = -ax2minus;
                axy = -axy;
            }

            // Tolerance scales with |v0|²+|v90|², so the circle test is relative to the ellipse
            // size.
            double tolerance = Bentley.Geometry.Geometry.SmallAngle * cosPlusCos;

            if (Math.Abs(ax2minus) <= tolerance && Math.Abs(axy) <= tolerance)
            {
                // a 0-degree shift on a circle does nothing ... return a copy ...
                return ellipse0;
            }

            double tangentialAngle = Math.Atan2(axy, ax2minus) * 0.5;

            DPoint3d center = ellipse0.Center;
            DVector3d vector0 = ellipse0.Vector0;
            DEllipse3d shiftedEllipse = new DEllipse3d(ref center, ref vector0, ref vector90, ellipse0.StartAngle, ellipse0.SweepAngle);

            Angle theta = Angle.FromRadians(tangentialAngle);
            shiftedEllipse.ShiftAxesInPlace(theta);

            double v0 = ellipse0.Vector0.MagnitudeSquared;
            double v90 = ellipse0.Vector90.MagnitudeSquared;

            // Example: v0=(1,0), v90=(0,2) gives axy=0 and a zero first shift. Because 1 < 4, a
            // signed quarter-turn shift follows, making the length-2 vector the 0-degree axis.
            if (v0 < v90)
            {
                Angle pi = ellipse0.StartAngle;
                Angle shift90;

                if (0.0 < pi.Radians)
                {
                    shift90 = Angle.FromRadians(1.5707963267948966);
                }
                else
                {
                    shift90 = Angle.FromRadians(-1.5707963267948966);
                }

                shiftedEllipse.ShiftAxesInPlace(shift90);
            }
            return shiftedEllipse;
        }

        /// <summary>
        /// Treats the arc as circular when its two axis lengths differ by at most the layer
        /// tolerance.
        /// </summary>
        private bool IsCircularArc(IOgcArc arc)
        {
            double layerTol = this.m_layerTolerance;

            if (!IsWithinTol(arc.PrimaryAxisLength, arc.SecondaryAxisLength, layerTol))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Recovers the ellipse of a rational quadratic Bezier whose middle weight is cos of half
        /// the sweep. Each column of the matrix holds (cos φ, sin φ, weight) at φ = 0, θ and 2θ.
        /// Multiplying the control points by the inverse gives Vector0, Vector90 and the centre.
        /// </summary>
        private DEllipse3d BezierCurveToEllipticalArc(
           double pt1x, double pt1y, double wt1,
           double pt2x, double pt2y, double wt2,
           double pt3x, double pt3y, double wt3)
        {
            DPoint4d[] points = new DPoint4d[3];
            DPoint4d[] bezPoints = new DPoint4d[3];

            // wt2 must lie in [-1, 1] or Math.Acos yields NaN. For example, wt2 = 0.7071 gives θ =
            // π/4 and a quarter-turn sweep.
            double theta = Math.Acos(wt2);
            double endTheta = theta * 2;

            DMatrix3d matrix = new DMatrix3d();
            matrix.Init(
                Math.Cos(0.0), Math.Cos(theta), Math.Cos(endTheta),
                Math.Sin(0.0), Math.Sin(theta), Math.Sin(endTheta),
                1.0, wt2, 1.0);

            DMatrix3d inverse = new DMatrix3d();

            inverse.InverseOf(ref matrix);

            points[0].x = pt1x; points[0].y = pt1y; points[0].z = 0.0; points[0].w = wt1;
            points[1].x = pt2x; points[1].y = pt2y; points[1].z = 0.0; points[1].w = wt2;
            points[2].x = pt3x; points[2].y = pt3y; points[2].z = 0.0; points[2].w = wt3;

            DMatrix3d bezMatrix = new DMatrix3d();
            bezMatrix.ProductOf(ref matrix, ref inverse);
            for (int i = 0; i < 3; i++)
            {
                double coff = inverse.GetEntry(0, i);
                double coff2 = inverse.GetEntry(1, i);
                double coff3 = inverse.GetEntry(2, i);
                // bezPoints[i] combines the three control points with column i of the inverse:
                // index 0 becomes Vector0, 1 becomes Vector90 and 2 the centre.
                bezPoints[i].SumOf(
                    ref points[0], coff,
                    ref points[1], coff2,
                    ref points[2], coff3);
            }

            Angle startAngle = new Angle();
            startAngle.Radians = 0.0;

            Angle sweepAngle = new Angle();
            sweepAngle.Radians = endTheta;

            DEllipse3d tempEllipse = new DEllipse3d(bezPoints[2].x, bezPoints[2].y, bezPoints[2].z,
                                   bezPoints[0].x, bezPoints[0].y, bezPoints[0].z,
                                   bezPoints[1].x, bezPoints[1].y, bezPoints[1].z,
                                   startAngle, sweepAngle);

            DEllipse3d returnEllipse = tempEllipse;

            return TrueMajorAxisShift(ref returnEllipse);
        }

        /// <summary>
        /// Builds an order-3 rational B-spline from one to three Bezier pieces that follow a 2D
        /// elliptical arc. Control points alternate between on-curve points with weight 1 and
        /// weighted middle points with weight cos of half a piece's sweep. All Z values are 0.
        /// </summary>
        private IOgcBsplineCurve EllipticalArcToBsplineCurve(IOgcArc ellipticalArc)
        {
            IOgcBsplineCurve newCurve = new ECBsplineCurveValue(null, null, -1);

            ((IOgcGeometry)newCurve).SpatialReference = ((IOgcGeometry)ellipticalArc).SpatialReference;

            // Axis lengths are halved here, so they are treated as full diameters.
            double dA = ellipticalArc.PrimaryAxisLength * 0.5;
            double dB = ellipticalArc.SecondaryAxisLength * 0.5;

            double xPrimaryAxis;
            double yPrimaryAxis;
            double xSecondaryAxis;
            double ySecondaryAxis;

            Angle startAngle = new Angle();
            startAngle.Radians = ellipticalArc.StartAngle;

            // When the secondary axis is longer, the axes are swapped and the start angle is
            // reduced by a quarter turn to keep the same start point.
            if (dA > dB)
            {
                xPrimaryAxis = Math.Cos(ellipticalArc.Rotation) * dA;
                yPrimaryAxis = Math.Sin(ellipticalArc.Rotation) * dA;

                xSecondaryAxis = Math.Cos(ellipticalArc.Rotation + Math.PI / 2.0) * dB;
                ySecondaryAxis = Math.Sin(ellipticalArc.Rotation + Math.PI / 2.0) * dB;
            }
            else
            {
                xPrimaryAxis = Math.Cos(ellipticalArc.Rotation + Math.PI / 2.0) * dB;
                yPrimaryAxis = Math.Sin(ellipticalArc.Rotation + Math.PI / 2.0) * dB;

                xSecondaryAxis = Math.Cos(ellipticalArc.Rotation + Angle.PI.Radians) * dA;
                ySecondaryAxis = Math.Sin(ellipticalArc.Rotation + Angle.PI.Radians) * dA;

                startAngle.Radians = startAngle.Radians - Math.PI / 2.0;
            }

            Angle start = new Angle();

            start.Radians = 0.0;

            Angle sweep = new Angle();

            sweep = Angle.TWOPI;

            DEllipse3d ellipSO = new DEllipse3d(
                    ((IOgc2DCoordinate)ellipticalArc.Center).X, ((IOgc2DCoordinate)ellipticalArc.Center).Y,
                    xPrimaryAxis, yPrimaryAxis,
                    xSecondaryAxis, ySecondaryAxis,
                    start, sweep);

            // Each Bezier arc can cover a maximum of 2pi/3 radians.
            // Compute the number of arcs ...
            double endAngle = Math.Abs(ellipticalArc.SweepAngle);
            int numArcs;

            // Pieces are limited to 2π/3 each: sweeps up to 2π/3 use one piece, up to 4π/3 use
            // two, and anything else uses three, including a zero sweep.
            if (endAngle > 0.0 && endAngle <= 2.0943951023931953)
            {
                numArcs = 1;
            }
            else if (endAngle > 2.0943951023931953 && endAngle <= 4.1887902047863905)
            {
                numArcs = 2;
            }
            else
            {
                numArcs = 3;
            }

            // Compute the parameters for each of the Bezier arcs ...
            double bezierIncrement = Math.Abs(ellipticalArc.SweepAngle / numArcs * 0.5);
            double wt1 = Math.Cos(bezierIncrement);

            // A negative sweep is drawn forward from its far end, so the start angle moves back by
            // the sweep.
            if (0.0 > ellipticalArc.SweepAngle)
            {
                startAngle.Radians = ellipticalArc.SweepAngle + startAngle.Radians;
            }

            int numParts = numArcs * 2 + 1;

            for (int j = 0; j < numParts; j++)
            {
                double weight = wt1;
                // Even steps are on-curve points. An angle of exactly −π is evaluated at +π
                // instead.
                if (0 == (j + 2) % 2)
                {
                    DPoint3d point = new DPoint3d();
                    weight = 1.0;
                    Angle checkAngle = Angle.NEGATIVE_PI;
                    if (checkAngle.Radians == startAngle.Radians)
                    {
                        Angle checkAngle2 = Angle.PI;
                        point = ellipSO.PointAtAngle(checkAngle2);
                    }
                    else
                    {
                        point = ellipSO.PointAtAngle(startAngle);
                    }

                    ECPointValue pPointValue = new ECPointValue(point.X, point.Y, 0.0);

                    newCurve.ControlPoints.Add(pPointValue);
                }
                else
                {
                    DPoint3d center = ellipSO.Center;
                    DVector3d ellipseCenter = new DVector3d(ref center);
                    DVector3d testAxisVector = ellipSO.Vector90;
                    DVector3d testAxisVector2 = ellipSO.Vector0;

                    double sin = startAngle.Sin;
                    double cos = startAngle.Cos;
                    // Middle point is stored pre-multiplied by its weight: centre × weight plus
                    // the unscaled axis combination at the midpoint angle.
                    DVector3d sumOf = DVector3d.FromSumOf(ref testAxisVector2, cos, ref testAxisVector, sin, ref ellipseCenter, weight);
                    ECPointValue value = new ECPointValue(sumOf.X, sumOf.Y, 0);

                    newCurve.ControlPoints.Add(value);
                }

                startAngle.Radians = startAngle.Radians + bezierIncrement;
                newCurve.Weights.Add(weight);
            }

            int order = 3;
            newCurve.Order = order;

            // Example: sweep π gives 2 pieces, increment π/4, weight 0.7071 and 5 control points.
            // numKnots is 8: three zeros, a doubled 0.5 and three ones, which is points + order.
            int numKnots = numArcs * 2 + 3 + 1;
            for (int i = order; i-- > 0; )
            {
                newCurve.Knots.Add(0.0);
            }

            // The interior knots are doubled at the joins of the pieces, which are spaced evenly
            // in (0,1). With 4 interior knots they fall at 1/3, 1/3, 2/3 and 2/3.
            int internalPoints = (numKnots - order - order) / 2;
            double increment = 1.0 / (internalPoints + 1);
            double knot = 0.0;
            while (--internalPoints > -1)
            {
                knot += increment;
                newCurve.Knots.Add(knot);
                newCurve.Knots.Add(knot);
            }

            for (int i = order; i-- > 0; )
            {
                newCurve.Knots.Add(1.0);
            }

            return newCurve;
        }

        /// <summary>
        /// 2D dot product.
        /// </summary>
        private double DotProduct(double ux, double uy, double vx, double vy)
        {
            return ux * vx + uy * vy;
        }

        /// <summary>
        /// Z component of the 2D cross product; its sign gives the turning direction from u to v.
        /// </summary>
        private double CrossProduct(double ux, double uy, double vx, double vy)
        {
            return ux * vy - uy * vx;
        }

        /// <summary>
        /// Finds the circle through three points, writes its centre into pCenter and returns 1.
        /// theta0 is the angle of point 0, and the sweeps are the angles from point 0 to points 1
        /// and 2. It returns 0 when the points are too close to collinear, leaving the outputs
        /// untouched.
        /// </summary>
        private unsafe int ArcThrough3Points(
            IOgcPoint pPoint0, IOgcPoint pPoint1, IOgcPoint pPoint2,
            IOgcPoint pCenter,
            double* pTheta0, double* pSweep01, double* pSweep02)
        {
            double dx2 = (((IOgc2DCoordinate)pPoint1).X - ((IOgc2DCoordinate)pPoint0).X) * 0.5;
            double dy2 = (((IOgc2DCoordinate)pPoint1).Y - ((IOgc2DCoordinate)pPoint0).Y) * 0.5;
            double dx3 = (((IOgc2DCoordinate)pPoint2).X - ((IOgc2DCoordinate)pPoint0).X) * 0.5;
            double dy3 = (((IOgc2DCoordinate)pPoint2).Y - ((IOgc2DCoordinate)pPoint0).Y) * 0.5;

            // Dot products
            double v2v2 = dy2 * dy2 + dx2 * dx2;
            double v3v3 = dy3 * dy3 + dx3 * dx3;
            // Despite sitting under the dot products, this is the cross product of the two
            // half-chords; its sign and size set the centre offset below.
            double v2v3 = dy3 * dx2 - dx3 * dy2;

            double cx = dy3 * v2v2 - dy2 * v3v3;
            double cy = dx2 * v3v3 - dx3 * v2v2;

            // Holds 2π, not π.
            double pi = Math.Atan(1.0) * 8.0;
            double det = Math.Abs(v2v3);

            // Rejects nearly collinear points, where the cross product is small against the centre
            // offset numerators.
            if (det < Math.Abs(cy) * NativeMethods.tg)
                return 0;

            if (det < Math.Abs(cx) * NativeMethods.tg)
                return 0;

            // Example: (1,0), (0,1), (−1,0) give v2v3 = 0.5, cx = −0.5, cy = 0 and a centre of
            // (0,0).
            double denom = 1.0 / v2v3;
            ((IOgc2DCoordinate)pCenter).X = ((IOgc2DCoordinate)pPoint0).X + denom * cx;
            ((IOgc2DCoordinate)pCenter).Y = ((IOgc2DCoordinate)pPoint0).Y + denom * cy;

            // Vectors
            double ux = ((IOgc2DCoordinate)pPoint0).X - ((IOgc2DCoordinate)pCenter).X;
            double uy = ((IOgc2DCoordinate)pPoint0).Y - ((IOgc2DCoordinate)pCenter).Y;
            double vx = ((IOgc2DCoordinate)pPoint1).X - ((IOgc2DCoordinate)pCenter).X;
            double vy = ((IOgc2DCoordinate)pPoint1).Y - ((IOgc2DCoordinate)pCenter).Y;
            double wx = ((IOgc2DCoordinate)pPoint2).X - ((IOgc2DCoordinate)pCenter).X;
            double wy = ((IOgc2DCoordinate)pPoint2).Y - ((IOgc2DCoordinate)pCenter).Y;

            // Calculate theta0
            *pTheta0 = Math.Atan2(uy, ux);

            // Solve for other parameters. (use theta0-normalized coordinates)
            double du1 = CrossProduct(ux, uy, vx, vy);
            double dv1 = DotProduct(ux, uy, vx, vy);
            double dw1 = CrossProduct(ux, uy, wx, wy);
            double dv2 = DotProduct(ux, uy, wx, wy);
            // Angles from point 0 are mapped into [0, 2π) counterclockwise; for the example above
            // they are π/2 and π.
            double theta1 = Math.Atan2(du1, dv1); //0-2pi
            double theta2 = Math.Atan2(dw1, dv2);

            if (theta1 < 0.0)
                theta1 = theta1 + pi;
            if (theta2 < 0.0)
                theta2 = theta2 + pi;

            // If point 2 comes before point 1 counterclockwise, both angles drop by 2π so the
            // sweeps run clockwise as negatives. For example, (1,0), (0,−1), (−1,0) give −π/2 and
            // −π.
            if (theta2 < theta1)
            {
                theta1 = theta1 - pi;
                theta2 = theta2 - pi;
            }

            // calculate sweep angle
            *pSweep01 = theta1;
            *pSweep02 = theta2;
            return 1;
        }

        /// <summary>
        /// Planar distance; Z is ignored.
        /// </summary>
        private double DistanceBetweenPoints(IOgcPoint pPoint0, IOgcPoint pPoint1)
        {
            double dy;
            double dx = ((IOgc2DCoordinate)pPoint1).X -
                         ((IOgc2DCoordinate)pPoint0).X;
            dy = ((IOgc2DCoordinate)pPoint1).Y -
                ((IOgc2DCoordinate)pPoint0).Y;
            return Math.Sqrt(dy * dy + dx * dx);
        }

        /// <summary>
        /// Overwrites pPoint's X and Y with the point at radius r and angle theta from pCenter.
        /// </summary>
        private void PolarPoint(IOgcPoint pPoint, IOgcPoint pCenter, double r, double theta)
        {
            ((IOgc2DCoordinate)pPoint).X = ((IOgc2DCoordinate)pCenter).X + Math.Cos(theta) * r;
            ((IOgc2DCoordinate)pPoint).Y = ((IOgc2DCoordinate)pCenter).Y + Math.Sin(theta) * r;
        }

        #endregion

        #region Exposed Functions and Properties

        /// <summary>
        /// Frees the OCI object only when the pointer is non-null, then nulls it so a repeated call
        /// does nothing. Any failure, including the SQLException, reaches the caller rewrapped as a
        /// plain Exception with the same message and the original as inner exception.
        /// </summary>
        public unsafe void FreeGeometry(SDO_GEOMETRY_TYPE** geometry)
        {
            if (IntPtr.Zero != new IntPtr((void*)*geometry))
            {
                try
                {
                    int status = NativeMethods.OCIObjectFree(env, err, *geometry, 0);

                    if (0 != status)
                    {
                        throw new SQLException(err);
                    }

                    *geometry = null;
                }
                catch (Exception exp)
                {
                    throw new Exception(exp.Message, exp);
                }
            }
        }

        /// <summary>
        /// Sets the tolerance used by the ellipse and circular-arc comparisons; it should be set
        /// before those run.
        /// </summary>
        public double LayerTolerance
        {
            get
            {
                return m_layerTolerance;
            }
            set
            {
                m_layerTolerance = value;
            }
        }

        #endregion

        #region Constructing Functions

        /// <summary>
        /// Skips the spatial reference conversion and never uses composite surfaces for
        /// multipolygons.
        /// </summary>
        unsafe private SDO_GEOMETRY_TYPE* ConstructSDOGeometryNoTransform(IOgcGeometry ogcGeom, OCINumber srid, int numDimensions)
        {
            return ConstructSDOGeometryFromIOgcGeometry(ogcGeom, srid, numDimensions, false);
        }

        /// <summary>
        /// Reprojects the geometry into the spatial reference matching srid before building the SDO
        /// object.
        /// </summary>
        unsafe private SDO_GEOMETRY_TYPE* ConstructSDOGeometry(IOgcGeometry ogcGeom, OCINumber srid, int numDimensions, bool useCompositeSurfaceForMultipolygons)
        {
            IOgcSpatialReference srs = ConvertSRIDSpatialReferenceToOgc(srid);
            IOgcGeometry convertedOgcGeom = Bentley.Geospatial.GeometryConvert.GeometryConverter.GetOgcGeometryInSpatialReference(ogcGeom, srs, 1.0);

            return ConstructSDOGeometryFromIOgcGeometry(convertedOgcGeom, srid, numDimensions, useCompositeSurfaceForMultipolygons);
        }

        unsafe private SDO_GEOMETRY_TYPE* ConstructSDOGeometry(IOgcGeometry ogcGeom, OCINumber srid, int numDimensions)
        {
            return ConstructSDOGeometry(ogcGeom, srid, numDimensions, false);
        }

        /// <summary>
        /// Reads only the first segment of the ring, which must be a linestring. It copies X and Y
        /// into a new polygon at height zVal, keeping the vertex order.
        /// </summary>
        IOgcPolygon ConstructTopPatch(IOgcCurveRing curRing, double zVal)
        {
            ECPolygonValue ECvalueGArray = new ECPolygonValue(null, null, -1);

            ECLineStringValue pECValueSegment = new ECLineStringValue(null, null, -1);
            IOgcLineString curve = (curRing.BaseCurve.Segments[0] as IOgcLineString);
            uint count = (uint)curve.Points.Count;

            for (int i = 0; i < count; i++)
            {
                IOgcPoint ogcpoint = (curve.Points[i] as IOgcPoint) ;
                pECValueSegment.Points.Add(new ECPointValue(((IOgc2DCoordinate)ogcpoint).X, ((IOgc2DCoordinate)ogcpoint).Y, zVal));
            }

            ((ECSurfacePatchValue)ECvalueGArray).Exterior.BaseCurve.Segments.Add(pECValueSegment);

            return ECvalueGArray as IOgcPolygon;
        }

        /// <summary>
        /// Same as the top patch but with the vertex order reversed, so the bottom face runs
        /// opposite to the top.
        /// </summary>
        IOgcPolygon ConstructBottomPatch(IOgcCurveRing curRing, double zVal)
        {
            ECPolygonValue ECvalueGArray = new ECPolygonValue(null, null, -1);

            IOgcPoint[] pECPointValueGArray;
            ECLineStringValue pECValueSegment = new ECLineStringValue(null, null, -1);

            //allocate size of array
            IOgcLineString curve = (curRing.BaseCurve.Segments[0] as IOgcLineString);
            pECPointValueGArray = new IOgcPoint[curve.Points.Count];

            uint count = (uint)curve.Points.Count;

            for (int i = 0; i < count; i++)
            {
                IOgcPoint ogcpoint = (curve.Points[i] as IOgcPoint);
                pECPointValueGArray[i] = new ECPointValue(((IOgc2DCoordinate)ogcpoint).X, ((IOgc2DCoordinate)ogcpoint).Y, zVal);
            }

            //first, reverse order of point array
            Array.Reverse(pECPointValueGArray);
            IList points = new ArrayList(pECPointValueGArray);

            //Convert back to segment
            pECValueSegment = new ECLineStringValue(null, null, -1);
            uint numPts = (uint)points.Count;
            for (int j = 0; j < numPts; j++)
            {
                IOgcPoint pt = points[j] as IOgcPoint;
                pECValueSegment.Points.Add(pt);
            }
            ((ECSurfacePatchValue)ECvalueGArray).Exterior.BaseCurve.Segments.Add(pECValueSegment);

            return ECvalueGArray as IOgcPolygon;
        }

        /// <summary>
        /// Builds a closed five-point vertical rectangle: p1 top, p1 bottom, p2 bottom, p2 top and
        /// back to p1 top.
        /// </summary>
        IOgcPolygon ConstructSidePatch(IOgcPoint p1, IOgcPoint p2, double zMin, double ZMax)
        {
            ECPolygonValue pECSurfacePatchValue = new ECPolygonValue(null, null, -1);

            ECLineStringValue pECValueSegment = new ECLineStringValue(null, null, -1);

            pECValueSegment.Points.Add(new ECPointValue(((IOgc2DCoordinate)p1).X, ((IOgc2DCoordinate)p1).Y, ZMax));
            pECValueSegment.Points.Add(new ECPointValue(((IOgc2DCoordinate)p1).X, ((IOgc2DCoordinate)p1).Y, zMin));
            pECValueSegment.Points.Add(new ECPointValue(((IOgc2DCoordinate)p2).X, ((IOgc2DCoordinate)p2).Y, zMin));
            pECValueSegment.Points.Add(new ECPointValue(((IOgc2DCoordinate)p2).X, ((IOgc2DCoordinate)p2).Y, ZMax));
            pECValueSegment.Points.Add(new ECPointValue(((IOgc2DCoordinate)p1).X, ((IOgc2DCoordinate)p1).Y, ZMax));

            ((ECSurfacePatchValue)pECSurfacePatchValue).Exterior.BaseCurve.Segments.Add(pECValueSegment);

            return pECSurfacePatchValue;
        }

        /// <summary>
        /// Adds one side face per consecutive point pair in every linestring segment, e.g. a closed
        /// square of 5 points gives 4 faces. p1 restarts at null for each segment, so no face spans
        /// two segments.
        /// </summary>
        IList<IOgcPolygon> ConstructSidePatches(IOgcCurveRing cr,
                                            double zMin, double ZMax)
        {
            IList<IOgcPolygon> srList = new List<IOgcPolygon>();

            IOgcLineString pLineString;

            int segmentCount = cr.BaseCurve.Segments.Count;
            for (int j = 0; j < segmentCount; j++)
            {
                IOgcPoint p1 = null;
                pLineString = (cr.BaseCurve.Segments[j] as IOgcLineString);
                int pointCount = pLineString.Points.Count;

                for (int i = 0; i < pointCount; i++)
                {
                    IOgcPoint p2 = p1;
                    p1 = pLineString.Points[i] as IOgcPoint;

                    // Vertical side facet from the previous point p2 to p1
                    if (null != p2)
                    {
                        IOgcPolygon surf1 = ConstructSidePatch(p2, p1, zMin, ZMax);
                        srList.Add(surf1);
                    }
                }
            }

            return srList;
        }


        /// <summary>
        /// Patches are added top, then sides, then bottom. The top and bottom use only the ring's
        /// first segment, while the sides use every segment.
        /// </summary>
        IOgcSurface ExtrudeSurfaceFromCurveRing(
                IOgcCurveRing curRing,
                double zMin,
                double zMax)
        {
            ECSurfaceValue theSurface = new ECSurfaceValue(null, null, -1);

            IOgcPolygon topPatch = ConstructTopPatch(curRing, zMax);
            theSurface.Patches.Add(topPatch);

            IList<IOgcPolygon> srList = ConstructSidePatches(curRing, zMin, zMax);
            var patchCount = srList.Count;
            for (int jj = 0; jj < patchCount; jj++)
            {
                var cp = srList[jj];
                theSurface.Patches.Add(cp);
            }

            IOgcPolygon bottomSurface = ConstructBottomPatch(curRing, zMin);
            theSurface.Patches.Add(bottomSurface);

            return theSurface;
        }

        /// <summary>
        /// m_offsets is visible to the single-argument overload only during this call; the finally
        /// block clears it even if conversion throws.
        /// </summary>
        unsafe public IOgcGeometry ConstructIOgcGeometry(SDO_GEOMETRY_TYPE* sdoGeom, IList<uint> offsets)
        {
            m_offsets = offsets;
            IOgcGeometry ogcGeom;
            try
            {
                ogcGeom = ConstructIOgcGeometry(sdoGeom);
            }
            finally
            {
                m_offsets = null;
            }
            return ogcGeom;
        }

        /// <summary>
        /// Fills a new empty polygon from the SDO object and returns it.
        /// </summary>
        unsafe public IOgcPolygon ConstructIOgcPolygon(SDO_GEOMETRY_TYPE* sdoGeom)
        {
            ECPolygonValue ogcGeom = new ECPolygonValue(null, null, -1);
            PopulateIOgcPolygon(ogcGeom, sdoGeom);
            return ogcGeom;
        }

        #endregion

    }
}
