/*
 * Reprojects OGC geometry values from one spatial reference to another, and makes the parts of a
 * geometry agree with the spatial reference of their parent. Transformation works top-down.
 * GetTransformedOgcGeometry dispatches on the geometry's interface to a per-kind method. That
 * method builds a new value, stamps it with the target spatial reference and recurses into
 * members, rings, segments and points, so only GetTransformedOgcPoint calls the coordinate
 * transformation itself. The Homogenize methods instead edit a geometry in place: each child whose
 * spatial reference differs from its parent's is replaced by the result of
 * GetOgcGeometryInSpatialReference, and each child without one gets the parent's. The dictionary,
 * the transformation factory, the units ratio and the tolerances are static, so every caller in
 * the process shares them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.Geospatial.SpatialReferenceSystems;
using Bentley.EngineeringContent.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;

namespace Bentley.Geospatial.GeometryConvert
    {
    public partial class GeometryConverter
        {
        //static fields
        static private bool g_recalculateRatio = true;
        /// <summary>
        /// Multiplier shared by two consumers: GetTransformedOgcPoint scales XScale and YScale of
        /// each transformed ECPointValue by it, and TargetTolerance multiplies SourceTolerance by
        /// it. Starting at 1.0 leaves scales and tolerance unchanged until UnitsRatio is set.
        /// </summary>
        static private double g_unitsRatio = 1.0;
        /// <summary>
        /// Tolerance expressed in source units; TargetTolerance derives the target-unit value from
        /// it on every read instead of storing a second field.
        /// </summary>
        static private double g_sourceTolerance = 1.0;
        static private bool   g_bypassUnitsRatio = false;
        /// <summary>
        /// Set through SetDictionary; ComputeTransformationBetween treats a null value here as the
        /// signal to run InitializeTransformationFactory before building a transformation.
        /// </summary>
        static private ISRSDictionary s_Dictionary = null;
        /// <summary>
        /// Factory that ComputeTransformationBetween asks for every coordinate transformation; it
        /// must be non-null by the time that call is reached, either from SetTransformationFactory
        /// or from the initialization step.
        /// </summary>
        static private ISRSCoordinateTransformationFactory s_transfoFactory = null;
        /// <summary>
        /// Two-level map of TransformationInfo entries: the outer dictionary holds inner
        /// dictionaries, each inner one holding TransformationInfo values, reached through the
        /// WritableCache and ReadableCache accessors below.
        /// </summary>
        static private OptimizedDictionary<OptimizedDictionary<TransformationInfo>> g_cache = null;
        static private IAddAndSetNamedValues<OptimizedDictionary<TransformationInfo>> WritableCache
            {
            // g_cache is passed by ref, so this accessor is able to assign the field itself; the
            // readable accessor below receives it by value and cannot.
            get { return OptimizedDictionary<OptimizedDictionary<TransformationInfo>>.GetToAddAndSetNamedValues (ref g_cache); }
            }
        static private IReadAndRemoveNamedValues<OptimizedDictionary<TransformationInfo>> ReadableCache
            {
            get { return OptimizedDictionary<OptimizedDictionary<TransformationInfo>>.GetToReadAndRemoveNamedValues (g_cache); }
            }
        /// <summary>
        /// No validation on set: a ratio of 0 makes every transformed ECPointValue get XScale and
        /// YScale of 0 and makes TargetTolerance 0.
        /// </summary>
        static public double UnitsRatio {
            get { return g_unitsRatio; }
            set { g_unitsRatio = value; }
            }
        static public bool BypassUnitsRatio {
             get { return g_bypassUnitsRatio; }
             set { g_bypassUnitsRatio = value; }
            } 
        static public double SourceTolerance {
            get { return g_sourceTolerance; }
            set { g_sourceTolerance = value; }
            } 
        /// <summary>
        /// Computed on each read, e.g. SourceTolerance 0.5 with UnitsRatio 1000 gives 500; changing
        /// either property changes the result immediately.
        /// </summary>
        static public double TargetTolerance {
            get { return g_unitsRatio * g_sourceTolerance; }
            }
        /// <summary>
        /// Immutable bundle of an equivalence flag, a units ratio and a transformation, whose
        /// values are fixed at construction and exposed read-only; it is the element type of the
        /// two-level cache.
        /// </summary>
        private class TransformationInfo
            {
            private bool m_areEquivalent;
            private double m_unitsRatio;
            private IOgcCoordinateTransformation m_transform;

            /// <summary>
            /// The flag is marshalled as a single byte (UnmanagedType.U1) when this constructor is
            /// reached through interop.
            /// </summary>
            public TransformationInfo ([MarshalAs (UnmanagedType.U1)] bool areEquivalent, double unitsRatio, IOgcCoordinateTransformation transform)
                {
                m_areEquivalent = areEquivalent;
                m_unitsRatio = unitsRatio;
                m_transform = transform;
                }

            public double UnitsRatio    { get { return m_unitsRatio;    } }
            public bool   AreEquivalent { get { return m_areEquivalent; } }
            public IOgcCoordinateTransformation Transform { get { return m_transform; } }
            }
        //private constructor: only static methods
        private GeometryConverter ()
            {
            }
        /// <summary>
        /// Replaces the shared dictionary for all callers; passing null makes the next
        /// ComputeTransformationBetween run the initialization step again.
        /// </summary>
        static public void SetDictionary (ISRSDictionary dictionary)
            {
            s_Dictionary = dictionary;
            }
        /// <summary>
        /// Replaces the shared factory for all callers; ComputeTransformationBetween uses whatever
        /// value is stored here at call time.
        /// </summary>
        static public void SetTransformationFactory (ISRSCoordinateTransformationFactory factory)
            {
            s_transfoFactory = factory;
            }

        static public ISRSDictionary GetDictionary ()
            {
            return s_Dictionary;
            }
        static public ISRSCoordinateTransformationFactory GetTransformationFactory ()
            {
            return s_transfoFactory;
            }
        //Transformation calculation

        static private IOgcCoordinateTransformation ComputeTransformationBetween
            (
            IOgcSpatialReference    sourceSpatialReference, 
            IOgcSpatialReference    targetSpatialReference,
            double                  tolerance
            )
            {
            // Initialization is keyed on the dictionary, not on the factory, so once a dictionary
            // has been set this step is skipped and s_transfoFactory must already hold a factory.
            if ( null == s_Dictionary )
                InitializeTransformationFactory ();
            
            // The tolerance is forwarded unchanged; the factory decides how it is used.
            return s_transfoFactory.CreateCoordinateTransformation (sourceSpatialReference, targetSpatialReference, tolerance);
            }

        //Arc
        static private IOgcCurveSegment GetTransformedOgcArc (IOgcArc ogcArc, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            // Axis lengths count as equal within one millionth of the primary length. Example:
            // primary 100 and secondary 100.00005 differ by 0.00005, below 0.0001, so the arc
            // takes the circular path.
            double deltaRadius = ogcArc.PrimaryAxisLength * 1.0e-6;
            IOgcCurveSegment returnArc = null;
            if ( Math.Abs (ogcArc.PrimaryAxisLength - ogcArc.SecondaryAxisLength) < deltaRadius)
                returnArc = GetTransformedCircularOgcArc (ogcArc, transform, targetSpatialReference);
            else
                returnArc = GetTransformedEllipticOgcArc (ogcArc, transform, targetSpatialReference);
            return returnArc;
            }

        //Circular arc
        static private IOgcCurveSegment GetTransformedCircularOgcArc (IOgcArc ogcArc, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            // The new arc is created from the source value's own EC type, property and container
            // when the source is an EC property value, so the copy belongs where the original did;
            // otherwise a detached ECArcValue is built.
            IOgcArc ogc = null;
            IECPropertyValue ogcArc1=ogcArc as IECPropertyValue;
            if (ogcArc1 == null)
                {
                ogc = new ECArcValue (null, null, -1);
                }
            else
                {
                ogc = ogcArc1.Type.CreateValue (ogcArc1.Property, ogcArc1.Container) as IOgcArc;
                }
            // Only the start and end points are transformed directly; the center, radius and
            // angles are rebuilt afterwards from transformed points, because a transformation can
            // move the center differently from the points on the circle.
            ogc.SpatialReference = targetSpatialReference;
            ogc.StartPoint = GetTransformedOgcPoint (ogcArc.StartPoint, transform, targetSpatialReference);
            ogc.EndPoint = GetTransformedOgcPoint (ogcArc.EndPoint, transform, targetSpatialReference);
            // Angle of the point halfway along the sweep, in the source frame: StartAngle plus
            // half the sweep plus Rotation. Example: start 0, sweep pi/2, rotation 0 gives pi/4.
            double midAngle = ogcArc.SweepAngle * 0.5;
            double startAngle = ogcArc.StartAngle + midAngle;
            double midAngleWithRotation = ogcArc.Rotation + startAngle;
            IOgcPoint midPointOriginal = new ECPointValue (null, null, -1);
            midPointOriginal.SpatialReference = ((IOgcGeometry) ogcArc).SpatialReference;
            // PrimaryAxisLength is a diameter, hence the factor 0.5 to get the radius; the point
            // keeps the source arc's spatial reference so it is converted like the end points.
            midPointOriginal.X = ogcArc.Center.X + Math.Cos (midAngleWithRotation) * ((double) (ogcArc.PrimaryAxisLength * 0.5));
            midPointOriginal.Y = ogcArc.Center.Y + Math.Sin (midAngleWithRotation) * ((double) (ogcArc.PrimaryAxisLength * 0.5));
            // Start, mid and end points in target coordinates are three points on the new circle,
            // which fixes its center and radius.
            IOgcPoint midPoint = GetTransformedOgcPoint (midPointOriginal, transform, targetSpatialReference);
            IOgcPoint center = null;
            IOgcPoint middleStartToMiddleMiddle = new ECPointValue (null, null, -1);
            IOgcPoint middleEndToMiddleMiddle = new ECPointValue (null, null, -1);
            middleStartToMiddleMiddle.SpatialReference = targetSpatialReference;
            middleEndToMiddleMiddle.SpatialReference = targetSpatialReference;
            // Midpoints of the two chords start-to-mid and end-to-mid; each perpendicular bisector
            // passes through one of them.
            middleStartToMiddleMiddle.X = (ogc.StartPoint.X + midPoint.X) * 0.5;
            middleStartToMiddleMiddle.Y = (ogc.StartPoint.Y + midPoint.Y) * 0.5;
            middleEndToMiddleMiddle.X = (ogc.EndPoint.X + midPoint.X) * 0.5;
            middleEndToMiddleMiddle.Y = (ogc.EndPoint.Y + midPoint.Y) * 0.5;
            // Adding pi/2 to each chord's direction gives the direction of its perpendicular
            // bisector.
            double middleStartLineAngle = Math.Atan2 (ogc.StartPoint.Y - midPoint.Y, ogc.StartPoint.X - midPoint.X) + Math.PI * 0.5;
            double middleEndLineAngle = Math.Atan2 (ogc.EndPoint.Y - midPoint.Y, ogc.EndPoint.X - midPoint.X) + Math.PI * 0.5;
            double dy = ogc.StartPoint.Y - midPoint.Y;
            double dysq = dy * (ogc.StartPoint.Y - midPoint.Y);
            double dx = ogc.StartPoint.X - midPoint.X;
            // Length of the start-to-mid chord, used only to place a second point on each bisector
            // (center1, center2) so each bisector is defined by two points; the exact distance
            // does not change where the lines cross.
            double StartToMiddle = Math.Sqrt ((ogc.StartPoint.X - midPoint.X) * dx + dysq);
            IOgcPoint center1 = new ECPointValue (null, null, -1);
            IOgcPoint center2 = new ECPointValue (null, null, -1);
            center1.SpatialReference = targetSpatialReference;
            center2.SpatialReference = targetSpatialReference;
            center1.X = middleStartToMiddleMiddle.X + Math.Cos (middleStartLineAngle) * StartToMiddle;
            center1.Y = middleStartToMiddleMiddle.Y + Math.Sin (middleStartLineAngle) * StartToMiddle;
            center2.X = middleEndToMiddleMiddle.X + Math.Cos (middleEndLineAngle) * StartToMiddle;
            center2.Y = middleEndToMiddleMiddle.Y + Math.Sin (middleEndLineAngle) * StartToMiddle;
            // The circle's center is where the two bisectors meet.
            center = FindIntersection (middleStartToMiddleMiddle, center1, middleEndToMiddleMiddle, center2);
            //these are the two perpendicular bisector intersecting to find the center.

            // if there is a degenerate arc (straight line);
            if ( null == center )
                {
                // With no intersection, the midpoint of the start-to-mid chord stands in as
                // center, so the arc is still built instead of failing.
                center = middleStartToMiddleMiddle;
                }

            double dy2 = ogc.StartPoint.Y - center.Y;
            double dy2sq = dy2 * (ogc.StartPoint.Y - center.Y);
            double dx2 = ogc.StartPoint.X - center.X;
            // Doubled so the stored axis lengths are a diameter, matching how the midpoint radius
            // was derived from PrimaryAxisLength above.
            double StartToCenter = Math.Sqrt ((ogc.StartPoint.X - center.X) * dx2 + dy2sq) * 2.0;
            ogc.PrimaryAxisLength = StartToCenter;
            ogc.SecondaryAxisLength = StartToCenter;
            ogc.Center = center;
            ogc.Rotation = 0;// no rotation on circular arc
            //setting angle
            bool isSweepPositive = (ogcArc.SweepAngle >= 0.0) ? true : false;
            // The sign of the source sweep decides the direction of the rebuilt arc; only the
            // magnitude is recomputed from the transformed end points.
            bool isSweepEqualZero = (ogcArc.SweepAngle == 0.0) ? true : false;
            double dY = ogc.StartPoint.Y - ogc.Center.Y;
            double dX = ogc.StartPoint.X - ogc.Center.X;
            double value = Math.Atan2 (dY, dX);
            // Rotation was just set to 0, so subtracting it leaves the Atan2 result, which lies in
            // (-pi, pi].
            ogc.StartAngle = value - ogc.Rotation;
            dY = ogc.EndPoint.Y - ogc.Center.Y;
            dX = ogc.EndPoint.X - ogc.Center.X;
            double endAngle = Math.Atan2 (dY, dX) - ogc.Rotation;
            double newSweepAngle;
            // Atan2 differences fall in (-2pi, 2pi), so one wrap of 2pi puts the sweep on the side
            // given by the original sign.
            if (isSweepEqualZero)
                newSweepAngle = 0.0;
            else
            if (isSweepPositive)
                {
                // Example: start angle 170 degrees, end angle -170 degrees, positive sweep: -340
                // degrees is not positive, so 360 is added, giving 20. A full circle whose end
                // equals its start gives 0 and becomes 2pi.
                newSweepAngle = endAngle - ogc.StartAngle;
                if (newSweepAngle <= 0.0)
                    newSweepAngle += 2.0 * Math.PI;// to make sure we comput the correct positive or negative angle
                }
            else
                {
                // Mirror of the positive case: a difference of 0 or more is wrapped to a negative
                // sweep, so a clockwise full circle yields -2pi.
                newSweepAngle = endAngle - ogc.StartAngle;
                if (newSweepAngle >= 0.0)
                    newSweepAngle -= 2.0 * Math.PI;
                }
            ogc.SweepAngle = newSweepAngle;
            return ogc;
            }
        //LineString
        static private IOgcCurveSegment GetTransformedOgcLineString (IOgcLineString ogcLineString, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            // Same creation rule as the arc: reuse the source EC type, property and container when
            // available, otherwise a detached ECLineStringValue.
            IOgcLineString newOgcLineString = null;
            IECPropertyValue ogcLineString1 = ogcLineString as IECPropertyValue;
            if (ogcLineString1 == null)
                {
                newOgcLineString = new ECLineStringValue (null, null, -1);
                }
            else
                {
                newOgcLineString = ogcLineString1.Type.CreateValue (ogcLineString1.Property, ogcLineString1.Container) as IOgcLineString;
                }
            newOgcLineString.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcLineString, newOgcLineString);
            // Every vertex is transformed on its own and appended in the original order; an empty
            // line string yields an empty copy.
            for ( int index = 0; index < ogcLineString.Points.Count; ++index )
                {
                IOgcPoint ogcPoint = GetTransformedOgcPoint ((IOgcPoint) ogcLineString.Points[index], transform, targetSpatialReference);
                newOgcLineString.Points.Add (ogcPoint);
                }
            return newOgcLineString;
            }

        //Curve
        static private IOgcCurve GetTransformedOgcCurve (IOgcCurve ogcCurve, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            // Builds the new curve in the same way, then transforms each segment through the
            // segment dispatcher in order.
            IOgcCurve ogcCurveNew = null;
            IECPropertyValue ogcCurve1 = ogcCurve as IECPropertyValue;
            if (ogcCurve1 == null)
                {
                ogcCurveNew = new ECCurveValue (null, null, -1);
                }
            else
                {
                ogcCurveNew = ogcCurve1.Type.CreateValue (ogcCurve1.Property, ogcCurve1.Container) as IOgcCurve;
                }
            ogcCurveNew.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcCurve, ogcCurveNew);
            for ( int index = 0; index < ogcCurve.Segments.Count; ++index )
                {
                IOgcCurveSegment ogcCurveSegment = GetTransformedOgcCurveSegment ((IOgcCurveSegment) ogcCurve.Segments[index], transform, targetSpatialReference);
                ogcCurveNew.Segments.Add (ogcCurveSegment);
                }
            return ogcCurveNew;
            }

        /// <summary>
        /// Only line strings and arcs are accepted; any other segment kind, including a B-spline,
        /// raises NotSupportedException carrying the runtime type name.
        /// </summary>
        static private IOgcCurveSegment GetTransformedOgcCurveSegment (IOgcCurveSegment ogcCurveSegment, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            if (null != ogcCurveSegment as IOgcLineString)
                return GetTransformedOgcLineString ((IOgcLineString) ogcCurveSegment, transform, targetSpatialReference);
            if (null != ogcCurveSegment as IOgcArc)
                return GetTransformedOgcArc ((IOgcArc) ogcCurveSegment, transform, targetSpatialReference);
            throw new NotSupportedException (ogcCurveSegment.GetType ().ToString ());
            }

        //CurveRing
        static private IOgcCurveRing GetTransformedOgcCurveRing (IOgcCurveRing ogcCurveRing, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            // A ring only wraps a base curve, so transforming it means creating the ring value and
            // transforming that curve.
            IOgcCurveRing ogcCurveRingNew = null;
            IECPropertyValue ogcCurveRing1 = ogcCurveRing as IECPropertyValue;
            if (ogcCurveRing1 == null)
                {
                ogcCurveRingNew = new ECCurveRingValue (null, null, -1);
                }
            else
                {
                ogcCurveRingNew = ogcCurveRing1.Type.CreateValue (ogcCurveRing1.Property, ogcCurveRing1.Container) as IOgcCurveRing;
                }
            ogcCurveRingNew.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcCurveRing, ogcCurveRingNew);
            // A ring without a base curve is returned with none, rather than raising.
            if (null != ogcCurveRing.BaseCurve)
                ogcCurveRingNew.BaseCurve = GetTransformedOgcCurve (ogcCurveRing.BaseCurve, transform, targetSpatialReference);
            return ogcCurveRingNew;
            }

        //Polygon
        static private IOgcPolygon GetTransformedOgcPolygon (IOgcPolygon ogcPolygon, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            // Interiors are visited only inside this block, so a polygon with no exterior comes
            // back with neither exterior nor interiors.
            IOgcPolygon ogcPolygonNew = null;
            IECPropertyValue ogcPolygon1 = ogcPolygon as IECPropertyValue;
            if (ogcPolygon1 == null)
                {
                ogcPolygonNew = new ECPolygonValue (null, null, -1);
                }
            else
                {
                ogcPolygonNew = ogcPolygon1.Type.CreateValue (ogcPolygon1.Property, ogcPolygon1.Container) as IOgcPolygon;
                }
            ogcPolygonNew.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcPolygon, ogcPolygonNew);
            // The casts to IOgcSurfacePatch reach Exterior and Interiors through that interface on
            // both the source and the new polygon.
            if (null != ((IOgcSurfacePatch) ogcPolygon).Exterior)
                {
                ((IOgcSurfacePatch) ogcPolygonNew).Exterior = GetTransformedOgcCurveRing (((IOgcSurfacePatch) ogcPolygon).Exterior, transform, targetSpatialReference);
                for ( int index = 0; index < ((IOgcSurfacePatch) ogcPolygon).Interiors.Count; ++index )
                    {
                    IOgcCurveRing ogcCurveRing = GetTransformedOgcCurveRing ((IOgcCurveRing) ((IOgcSurfacePatch) ogcPolygon).Interiors[index], transform, targetSpatialReference);
                    ((IOgcSurfacePatch) ogcPolygonNew).Interiors.Add (ogcCurveRing);
                    }
                }
            return ogcPolygonNew;
            }

        //Point
        static private IOgcPoint GetTransformedOgcPoint (IOgcPoint ogcPoint, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            // Rotated points carry an orientation angle, which must be transformed together with
            // the position.
            ECRotatedPointValue rotatedPoint = ogcPoint as ECRotatedPointValue;
            IOgcPoint destination;
            if (null != rotatedPoint)
                {
                // Conversion works on clones, so the caller's point keeps its coordinates;
                // rotatedPoint still holds the source position for the direction probe below.
                ECRotatedPointValue originalPoint = (ECRotatedPointValue) rotatedPoint.Clone ();
                //transform point
                transform.Convert (originalPoint);
                // transform orientation; transfrom the unit horizontal vector in the direction of rotation and then recalculate the resulting angle.
                double distance = (double) (Math.Cos (rotatedPoint.Rotation)) * 0.001;
                // The probe is 0.001 units long along the rotation direction from the source
                // position. Example: rotation pi/2 gives offset (0, 0.001); a transform that flips
                // Y yields (0, -0.001) from the converted origin, so the new rotation is -pi/2.
                double distancey = (double) (Math.Sin (rotatedPoint.Rotation)) * 0.001;
                IOgcPoint ogcRotationPoint = new ECPointValue (null, null, -1);
                ogcRotationPoint.X = rotatedPoint.X + (double) distance;
                ogcRotationPoint.Y = rotatedPoint.Y + (double) distancey;
                transform.Convert (ogcRotationPoint);
                // Differences are taken against the converted origin, so the direction is measured
                // entirely in target coordinates.
                distance = ogcRotationPoint.X - originalPoint.X;
                distancey = ogcRotationPoint.Y - originalPoint.Y;
                originalPoint.Rotation = Math.Atan2 (distancey, distance);// new angle
                originalPoint.SpatialReference = targetSpatialReference;
                destination = (IOgcPoint) originalPoint;
                }
            else
                {
                IOgcPoint point = ((ICloneable) ogcPoint).Clone () as IOgcPoint;
                transform.Convert (point);
                point.SpatialReference = targetSpatialReference;
                destination = point;
                }
            // Any result that is an ECPointValue has its scale factors multiplied by the shared
            // units ratio. Example: ratio 0.3048 turns scale 1 into 0.3048.
            ECPointValue geometryPoint = destination as ECPointValue;
            if (null != geometryPoint)
                {
                geometryPoint.XScale = geometryPoint.XScale * g_unitsRatio;
                geometryPoint.YScale = geometryPoint.YScale * g_unitsRatio;
                }
            return destination;
            }

        /// <summary>
        /// Each member point goes through GetTransformedOgcPoint, so rotated members also get their
        /// orientation transformed and scales adjusted.
        /// </summary>
        static private IOgcMultiPoint GetTransformedOgcMultiPoint (IOgcMultiPoint ogcMultiPoint, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            IOgcMultiPoint ogcMultiPointNew = null;
            IECPropertyValue ogcMultiPoint1 = ogcMultiPoint as IECPropertyValue;
            if (ogcMultiPoint1 == null)
                {
                ogcMultiPointNew = new ECMultiPointValue (null, null, -1);
                }
            else
                {
                ogcMultiPointNew = ogcMultiPoint1.Type.CreateValue (ogcMultiPoint1.Property, ogcMultiPoint1.Container) as IOgcMultiPoint;
                }
            ogcMultiPointNew.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcMultiPoint, ogcMultiPointNew);
            for ( int index = 0; index < ogcMultiPoint.Points.Count; ++index )
                {
                IOgcPoint ogcPoint = (IOgcPoint) ogcMultiPoint.Points[index];
                ogcMultiPointNew.Points.Add (GetTransformedOgcPoint (ogcPoint, transform, targetSpatialReference));
                }
            return ogcMultiPointNew;
            }

        /// <summary>
        /// Members are transformed as whole curves, segment by segment, through
        /// GetTransformedOgcCurve.
        /// </summary>
        static private IOgcMultiCurve GetTransformedOgcMultiCurve (IOgcMultiCurve ogcMultiCurve, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            IOgcMultiCurve ogcMultiCurveNew = null;
            IECPropertyValue ogcMultiCurve1 = ogcMultiCurve as IECPropertyValue;
            if (ogcMultiCurve1 == null)
                {
                ogcMultiCurveNew = new ECMultiCurveValue (null, null, -1);
                }
            else
                {
                ogcMultiCurveNew = ogcMultiCurve1.Type.CreateValue (ogcMultiCurve1.Property, ogcMultiCurve1.Container) as IOgcMultiCurve;
                }
            ogcMultiCurveNew.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcMultiCurve, ogcMultiCurveNew);
            for ( int index = 0; index < ogcMultiCurve.Curves.Count; ++index )
                {
                IOgcCurve ogcCurve = (IOgcCurve) ogcMultiCurve.Curves[index];
                ogcMultiCurveNew.Curves.Add (GetTransformedOgcCurve (ogcCurve, transform, targetSpatialReference));
                }
            return ogcMultiCurveNew;
            }

        /// <summary>
        /// Members are transformed as whole polygons, exterior and interiors, through
        /// GetTransformedOgcPolygon.
        /// </summary>
        static private IOgcMultiPolygon GetTransformedOgcMultiPolygon (IOgcMultiPolygon ogcMultiPolygon, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            IOgcMultiPolygon ogcMultiPolygonNew = null;
            IECPropertyValue ogcMultiPolygon1 = ogcMultiPolygon as IECPropertyValue;
            if (ogcMultiPolygon1 == null)
                {
                ogcMultiPolygonNew = new ECMultiPolygonValue (null, null, -1);
                }
            else
                {
                ogcMultiPolygonNew = ogcMultiPolygon1.Type.CreateValue (ogcMultiPolygon1.Property, ogcMultiPolygon1.Container) as IOgcMultiPolygon;
                }
            ogcMultiPolygonNew.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcMultiPolygon, ogcMultiPolygonNew);
            for ( int index = 0; index < ogcMultiPolygon.Polygons.Count; ++index )
                {
                IOgcPolygon ogcPolygon = (IOgcPolygon) ogcMultiPolygon.Polygons[index];
                ogcMultiPolygonNew.Polygons.Add (GetTransformedOgcPolygon (ogcPolygon, transform, targetSpatialReference));
                }
            return ogcMultiPolygonNew;
            }

        /// <summary>
        /// Tests run in this order and the first interface that matches wins, so a value
        /// implementing several of them is handled as the earliest one listed.
        /// </summary>
        static private IOgcGeometry GetTransformedOgcGeometry (IOgcGeometry inputGeometry, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            IOgcGeometry transformedGeometry;
            if (null != inputGeometry as IOgcPoint)
                transformedGeometry = GetTransformedOgcPoint ((IOgcPoint) inputGeometry, transform, targetSpatialReference);
            else if (null != inputGeometry as IOgcCurveSegment)
                transformedGeometry = GetTransformedOgcCurveSegment ((IOgcCurveSegment) inputGeometry, transform, targetSpatialReference);
            else if (null != inputGeometry as IOgcCurve)
                transformedGeometry = GetTransformedOgcCurve ((IOgcCurve) inputGeometry, transform, targetSpatialReference);
            else if (null != inputGeometry as IOgcCurveRing)
                transformedGeometry = GetTransformedOgcCurveRing ((IOgcCurveRing) inputGeometry, transform, targetSpatialReference);
            else if (null != inputGeometry as IOgcPolygon)
                transformedGeometry = GetTransformedOgcPolygon ((IOgcPolygon) inputGeometry, transform, targetSpatialReference);
            else if (null != inputGeometry as IOgcMultiPoint)
                transformedGeometry = GetTransformedOgcMultiPoint ((IOgcMultiPoint) inputGeometry, transform, targetSpatialReference);
            else if (null != inputGeometry as IOgcMultiCurve)
                transformedGeometry = GetTransformedOgcMultiCurve ((IOgcMultiCurve) inputGeometry, transform, targetSpatialReference);
            else if (null != inputGeometry as IOgcMultiPolygon)
                transformedGeometry = GetTransformedOgcMultiPolygon ((IOgcMultiPolygon) inputGeometry, transform, targetSpatialReference);
            else
                throw new NotSupportedException (inputGeometry.GetType ().ToString ());
            // Stamping the target reference again covers every branch, including arc results built
            // by the elliptic path.
            transformedGeometry.SpatialReference = targetSpatialReference;
            return transformedGeometry;
            }
        // Spatial Reference Homogeneation
        static private void HomogenizeOgcBsplineCurveSpatialReference (IOgcBsplineCurve ogcBSpline, double tolerance)
            {
            // The spline's own reference is the one all control points are made to share.
            IOgcSpatialReference spatialReference = ((IOgcGeometry) ogcBSpline).SpatialReference;
            List<IOgcPoint> controlPoints = new List<IOgcPoint> (ogcBSpline.ControlPoints);
            for ( int index = 0; index < controlPoints.Count; ++index )
                {
                IOgcPoint controlPoint = controlPoints[index];
                // Spatial references are compared by reference, so two distinct but equivalent
                // reference objects still trigger a conversion.
                if (null != spatialReference && null != ((IOgcGeometry) controlPoint).SpatialReference)
                        {
                        if (spatialReference != ((IOgcGeometry) controlPoint).SpatialReference)
                            controlPoints[index] = (IOgcPoint) GetOgcGeometryInSpatialReference (controlPoint, spatialReference, tolerance);
                        }
                else
                    ((IOgcGeometry) controlPoint).SpatialReference = spatialReference;
                }
            // ControlPoints has no indexer: it is refilled in order with the converted points.
            ogcBSpline.ControlPoints.Clear ();
            foreach (IOgcPoint controlPoint in controlPoints)
                ogcBSpline.ControlPoints.Add (controlPoint);
            }

        //Arc
        static private void HomogenizeOgcArcSpatialReference (IOgcArc ogcArc, double tolerance)
            {
            // Center, start point and end point each follow the same rule: a differing reference
            // is converted, a missing one on either side is overwritten with the arc's own, which
            // may be null.
            if (null != ((IOgcGeometry) ogcArc).SpatialReference && null != ((IOgcGeometry) ogcArc.Center).SpatialReference)
                {
                if (((IOgcGeometry) ogcArc.Center).SpatialReference != ((IOgcGeometry) ogcArc).SpatialReference)
                    ogcArc.Center = (IOgcPoint) GetOgcGeometryInSpatialReference (ogcArc.Center, ((IOgcGeometry) ogcArc).SpatialReference, tolerance);
                }
            else
                ((IOgcGeometry) ogcArc.Center).SpatialReference = ((IOgcGeometry) ogcArc).SpatialReference;
            if (null != ((IOgcGeometry) ogcArc).SpatialReference && null != ((IOgcGeometry) ogcArc.StartPoint).SpatialReference)
                {
                if (((IOgcGeometry) ogcArc.StartPoint).SpatialReference != ((IOgcGeometry) ogcArc).SpatialReference)
                    ogcArc.StartPoint = (IOgcPoint) GetOgcGeometryInSpatialReference (ogcArc.StartPoint, ((IOgcGeometry) ogcArc).SpatialReference, tolerance);
                }
            else
                ((IOgcGeometry) ogcArc.StartPoint).SpatialReference = ((IOgcGeometry) ogcArc).SpatialReference;
            // After this assignment the end point either matches the arc and the method returns,
            // or both are set and differ, which is the only case that reaches the conversion.
            if (null == ((IOgcGeometry) ogcArc).SpatialReference || null == ((IOgcGeometry) ogcArc.EndPoint).SpatialReference)
                ((IOgcGeometry) ogcArc.EndPoint).SpatialReference = ((IOgcGeometry) ogcArc).SpatialReference;
            if (((IOgcGeometry) ogcArc.EndPoint).SpatialReference == ((IOgcGeometry) ogcArc).SpatialReference)
                return;
            ogcArc.EndPoint = (IOgcPoint) GetOgcGeometryInSpatialReference (ogcArc.EndPoint, ((IOgcGeometry) ogcArc).SpatialReference, tolerance);
            }
        //LineString
        static private void HomogenizeOgcLineStringSpatialReference (IOgcLineString ogcLineString, double tolerance)
            {
            // The list is changed in place through its indexer; the count is read once, which
            // holds because replacements do not change the length.
            IList points = ogcLineString.Points;
            int count = points.Count;
            for ( int index = 0; index < count; ++index )
                {
                IOgcPoint ogcPoint = (IOgcPoint) points[index];
                // A point whose reference matches the line string's is left untouched; when either
                // reference is null the line string's value is copied onto the point.
                if (null != ((IOgcGeometry) ogcLineString).SpatialReference && null != ((IOgcGeometry) ogcPoint).SpatialReference)
                        {
                        if (((IOgcGeometry) ogcPoint).SpatialReference != ((IOgcGeometry) ogcLineString).SpatialReference)
                        points[index] = GetOgcGeometryInSpatialReference (ogcPoint, ((IOgcGeometry) ogcLineString).SpatialReference, tolerance);
                        }
                else
                    ((IOgcGeometry) ogcPoint).SpatialReference = ((IOgcGeometry) ogcLineString).SpatialReference;
                }
            }

        //Curve Segment
        static private void HomogenizeOgcCurveSegmentSpatialReference (IOgcCurveSegment ogcCurveSegment, double tolerance)
            {
            // Unlike the transform dispatch, this one also accepts B-spline curves; anything else
            // raises NotSupportedException with the type name.
            if (null != ogcCurveSegment as IOgcLineString)
                HomogenizeOgcLineStringSpatialReference ((IOgcLineString) ogcCurveSegment, tolerance);
            else if (null != ogcCurveSegment as IOgcArc)
                HomogenizeOgcArcSpatialReference ((IOgcArc) ogcCurveSegment, tolerance);
            else if (null != ogcCurveSegment as IOgcBsplineCurve)
                HomogenizeOgcBsplineCurveSpatialReference ((IOgcBsplineCurve) ogcCurveSegment, tolerance);
            else
                throw new NotSupportedException (ogcCurveSegment.GetType ().ToString ());
            }

        //Curve
        static private void HomogenizeOgcCurveSpatialReference (IOgcCurve ogcCurve, double tolerance)
            {
            // Segments that already share the curve's reference are left as they are, without
            // descending into them.
            for ( int index = 0; index < ogcCurve.Segments.Count; ++index )
                {
                IOgcCurveSegment segment = (IOgcCurveSegment) ogcCurve.Segments[index];
                // A segment with a differing reference is replaced as a whole; only a segment that
                // just inherited the curve's reference is recursed into so its points match too.
                if (null != ((IOgcGeometry) ogcCurve).SpatialReference && null != ((IOgcGeometry) segment).SpatialReference)
                        {
                        if (((IOgcGeometry) segment).SpatialReference != ((IOgcGeometry) ogcCurve).SpatialReference)
                        ogcCurve.Segments[index] = GetOgcGeometryInSpatialReference (segment, ((IOgcGeometry) ogcCurve).SpatialReference, tolerance);
                        }
                else
                    {
                    ((IOgcGeometry) segment).SpatialReference = ((IOgcGeometry) ogcCurve).SpatialReference;
                    GeometryConverter.HomogenizeOgcCurveSegmentSpatialReference (segment, tolerance);
                    }
                }
            }

        //CurveRing
        static private void HomogenizeOgcCurveRingSpatialReference (IOgcCurveRing ogcCurveRing, double tolerance)
            {
            // A ring without a base curve has nothing to homogenize.
            if (null == ogcCurveRing.BaseCurve)
                return;
            // With no ring reference, the base curve is also set to null before the recursion, so
            // its segments end up with no reference as well.
            if (null == ((IOgcGeometry) ogcCurveRing).SpatialReference)
                {
                ((IOgcGeometry) ogcCurveRing.BaseCurve).SpatialReference = ((IOgcGeometry) ogcCurveRing).SpatialReference;
                GeometryConverter.HomogenizeOgcCurveSpatialReference (ogcCurveRing.BaseCurve, tolerance);
                }
            else if (null == ((IOgcGeometry) ogcCurveRing.BaseCurve).SpatialReference)
                {
                ((IOgcGeometry) ogcCurveRing.BaseCurve).SpatialReference = ((IOgcGeometry) ogcCurveRing).SpatialReference;
                GeometryConverter.HomogenizeOgcCurveSpatialReference (ogcCurveRing.BaseCurve, tolerance);
                }
            else
                {
                // Both references are set here: equal ones need no work, differing ones mean the
                // whole base curve is converted.
                if (((IOgcGeometry) ogcCurveRing.BaseCurve).SpatialReference == ((IOgcGeometry) ogcCurveRing).SpatialReference)
                    return;
                ogcCurveRing.BaseCurve = (IOgcCurve) GetOgcGeometryInSpatialReference (ogcCurveRing.BaseCurve, ((IOgcGeometry) ogcCurveRing).SpatialReference, tolerance);
                }
            }

        //Polygon
        static private void HomogenizeOgcPolygonSpatialReference (IOgcPolygon ogcPolygon, double tolerance)
            {
            // Returning early on a missing exterior also skips the interiors.
            if (null == ((IOgcSurfacePatch) ogcPolygon).Exterior)
                return;
            // The exterior follows the usual rule: converted when both references are set and
            // differ, otherwise given the polygon's reference and homogenized down to its curves.
            if (null != ((IOgcGeometry) ogcPolygon).SpatialReference && null != ((IOgcGeometry) ((IOgcSurfacePatch) ogcPolygon).Exterior).SpatialReference)
                {
                if (((IOgcGeometry) ((IOgcSurfacePatch) ogcPolygon).Exterior).SpatialReference != ((IOgcGeometry) ogcPolygon).SpatialReference)
                    ((IOgcSurfacePatch) ogcPolygon).Exterior = (IOgcCurveRing) GetOgcGeometryInSpatialReference (((IOgcSurfacePatch) ogcPolygon).Exterior, ((IOgcGeometry) ogcPolygon).SpatialReference, tolerance);
                }
            else
                {
                ((IOgcGeometry) ((IOgcSurfacePatch) ogcPolygon).Exterior).SpatialReference = ((IOgcGeometry) ogcPolygon).SpatialReference;
                GeometryConverter.HomogenizeOgcCurveRingSpatialReference (((IOgcSurfacePatch) ogcPolygon).Exterior, tolerance);
                }
            // Each interior ring gets the same treatment as the exterior, in place through the
            // Interiors indexer.
            for ( int index = 0; index < ((IOgcSurfacePatch) ogcPolygon).Interiors.Count; ++index )
                {
                IOgcCurveRing ogcCurveRing = (IOgcCurveRing) ((IOgcSurfacePatch) ogcPolygon).Interiors[index];
                if (null != ((IOgcGeometry) ogcPolygon).SpatialReference && null != ((IOgcGeometry) ogcCurveRing).SpatialReference)
                        {
                        if (((IOgcGeometry) ogcCurveRing).SpatialReference != ((IOgcGeometry) ogcPolygon).SpatialReference)
                        ((IOgcSurfacePatch) ogcPolygon).Interiors[index] = (IOgcCurveRing) GetOgcGeometryInSpatialReference (ogcCurveRing, ((IOgcGeometry) ogcPolygon).SpatialReference, tolerance);
                        }
                else
                    {
                    ((IOgcGeometry) ogcCurveRing).SpatialReference = ((IOgcGeometry) ogcPolygon).SpatialReference;
                    GeometryConverter.HomogenizeOgcCurveRingSpatialReference (ogcCurveRing, tolerance);
                    }
                }
            }

        //MultiPoint
        static private void HomogenizeOgcMultiPointSpatialReference (IOgcMultiPoint ogcMultiPoint, double tolerance)
            {
            // Members with a matching reference are left alone; differing ones are replaced by
            // converted points, and missing ones just take the multi-point's reference.
            for ( int index = 0; index < ogcMultiPoint.Points.Count; ++index )
                {
                IOgcPoint ogcPoint = (IOgcPoint) ogcMultiPoint.Points[index];
                if (null != ((IOgcGeometry) ogcMultiPoint).SpatialReference && null != ((IOgcGeometry) ogcPoint).SpatialReference)
                        {
                        if (((IOgcGeometry) ogcPoint).SpatialReference != ((IOgcGeometry) ogcMultiPoint).SpatialReference)
                        ogcMultiPoint.Points[index] = (IOgcPoint) GetOgcGeometryInSpatialReference (ogcPoint, ((IOgcGeometry) ogcMultiPoint).SpatialReference, tolerance);
                        }
                else
                    ((IOgcGeometry) ogcPoint).SpatialReference = ((IOgcGeometry) ogcMultiPoint).SpatialReference;
                }
            }

        //MultiCurve
        static private void HomogenizeOgcMultiCurveSpatialReference (IOgcMultiCurve ogcMultiCurve, double tolerance)
            {
            // A curve that only inherits the collection's reference is not recursed into, so its
            // segments keep whatever references they had.
            for ( int index = 0; index < ogcMultiCurve.Curves.Count; ++index )
                {
                IOgcCurve ogcCurve = (IOgcCurve) ogcMultiCurve.Curves[index];
                if (null != ((IOgcGeometry) ogcMultiCurve).SpatialReference && null != ((IOgcGeometry) ogcCurve).SpatialReference)
                        {
                        if (((IOgcGeometry) ogcCurve).SpatialReference != ((IOgcGeometry) ogcMultiCurve).SpatialReference)
                        ogcMultiCurve.Curves[index] = (IOgcCurve) GetOgcGeometryInSpatialReference (ogcCurve, ((IOgcGeometry) ogcMultiCurve).SpatialReference, tolerance);
                        }
                else
                    ((IOgcGeometry) ogcCurve).SpatialReference = ((IOgcGeometry) ogcMultiCurve).SpatialReference;
                }
            }

        //MultiPolygon
        static private void HomogenizeOgcMultiPolygonSpatialReference (IOgcMultiPolygon ogcMultiPolygon, double tolerance)
            {
            // As with curves, a polygon that just inherits the reference is not homogenized
            // further, so its rings are not visited.
            for ( int index = 0; index < ogcMultiPolygon.Polygons.Count; ++index )
                {
                IOgcPolygon ogcPolygon = (IOgcPolygon) ogcMultiPolygon.Polygons[index];
                if (null != ((IOgcGeometry) ogcMultiPolygon).SpatialReference && null != ((IOgcGeometry) ogcPolygon).SpatialReference)
                        {
                        if (((IOgcGeometry) ogcPolygon).SpatialReference != ((IOgcGeometry) ogcMultiPolygon).SpatialReference)
                        ogcMultiPolygon.Polygons[index] = (IOgcPolygon) GetOgcGeometryInSpatialReference (ogcPolygon, ((IOgcGeometry) ogcMultiPolygon).SpatialReference, tolerance);
                        }
                else
                    ((IOgcGeometry) ogcPolygon).SpatialReference = ((IOgcGeometry) ogcMultiPolygon).SpatialReference;
                }
            }

        /// <summary>
        /// Each patch is checked against the surface's reference; differing patches are replaced by
        /// their converted form, and patches or surfaces without one get the surface's value.
        /// </summary>
        static private void HomogenizeOgcSurfaceSpatialReference (IOgcSurface ogcSurface, double tolerance)
            {
            for ( int index = 0; index < ogcSurface.Patches.Count; ++index )
                {
                IOgcSurfacePatch patch = (IOgcSurfacePatch) ogcSurface.Patches[index];
                if (null != ((IOgcGeometry) ogcSurface).SpatialReference && null != ((IOgcGeometry) patch).SpatialReference)
                        {
                        if (((IOgcGeometry) patch).SpatialReference != ((IOgcGeometry) ogcSurface).SpatialReference)
                        ogcSurface.Patches[index] = GetOgcGeometryInSpatialReference (patch, ((IOgcGeometry) ogcSurface).SpatialReference, tolerance);
                        }
                else
                    ((IOgcGeometry) patch).SpatialReference = ((IOgcGeometry) ogcSurface).SpatialReference;
                }
            }
        } 
    }
