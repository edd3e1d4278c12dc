using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.Geospatial.SpatialReferenceSystems;
using Bentley.EngineeringContent.Geometry;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;

namespace Bentley.Geospatial.GeometryConvert
    {
    /// <summary>
    /// The other half of GeometryConverter: the public entry that gives a geometry in another spatial reference,
    /// the transformation cache, and the helpers the transform routines call.
    /// </summary>
    public partial class GeometryConverter
        {
        /// <summary>
        /// Gives the geometry in the target spatial reference. Its parts are first brought into the geometry's own
        /// reference (in place). A geometry without a reference, or already in the target, comes back as it is;
        /// an equivalent reference only relabels a copy; otherwise a transformed copy is made.
        /// </summary>
        static public IOgcGeometry GetOgcGeometryInSpatialReference (IOgcGeometry inputGeometry, IOgcSpatialReference targetSpatialReference, double tolerance)
            {
            if (null == inputGeometry)
                return null;
            HomogenizeOgcGeometrySpatialReference (inputGeometry, tolerance);
            IOgcSpatialReference sourceSpatialReference = inputGeometry.SpatialReference;
            if (null == sourceSpatialReference || null == targetSpatialReference || sourceSpatialReference == targetSpatialReference)
                return inputGeometry;

            TransformationInfo info = GetTransformationInfo (sourceSpatialReference, targetSpatialReference, tolerance);
            if (g_recalculateRatio && !g_bypassUnitsRatio)
                g_unitsRatio = info.UnitsRatio;
            if (info.AreEquivalent)
                {
                IOgcGeometry copy = (IOgcGeometry) inputGeometry.Clone ();
                copy.SpatialReference = targetSpatialReference;
                return copy;
                }
            if (null == info.Transform)
                throw new InvalidOperationException ("No transformation from " + sourceSpatialReference.GetName () + " to " + targetSpatialReference.GetName () + ".");
            return GetTransformedOgcGeometry (inputGeometry, info.Transform, targetSpatialReference);
            }

        /// <summary>
        /// Without a dictionary set, the shared cached dictionary is taken; without a factory set, the default one
        /// registered with SRSMasterRepository, else the projection-based factory.
        /// </summary>
        static private void InitializeTransformationFactory ()
            {
            if (null == s_Dictionary)
                s_Dictionary = SRSCachedDictionary.Instance ();
            if (null == s_transfoFactory)
                s_transfoFactory = SRSMasterRepository.GetDefaultTransformFactory ();
            if (null == s_transfoFactory)
                s_transfoFactory = new SRSCoordinateTransformationFactory ();
            }

        // The transformation between two named references is kept by the source's then the target's name;
        // unnamed references are compared each time.
        static private TransformationInfo GetTransformationInfo (IOgcSpatialReference source, IOgcSpatialReference target, double tolerance)
            {
            string sourceName = source.GetName ();
            string targetName = target.GetName ();
            bool named = !string.IsNullOrEmpty (sourceName) && !string.IsNullOrEmpty (targetName);
            OptimizedDictionary<TransformationInfo> byTarget = null;
            TransformationInfo info = null;
            if (named && ReadableCache.TryGetValueAs (sourceName, out byTarget) && byTarget.TryGetValueAs (targetName, out info))
                return info;

            bool equivalent = AreEquivalent (source, target);
            IOgcCoordinateTransformation transform = equivalent ? null : ComputeTransformationBetween (source, target, tolerance);
            info = new TransformationInfo (equivalent, GetUnitsRatio (source, target), transform);
            if (named && (equivalent || null != transform))
                {
                if (null == byTarget)
                    {
                    byTarget = new OptimizedDictionary<TransformationInfo> ();
                    WritableCache.Set (sourceName, byTarget);
                    }
                byTarget.Set (targetName, info);
                }
            return info;
            }

        static private bool AreEquivalent (IOgcSpatialReference source, IOgcSpatialReference target)
            {
            IOgcCoordinateReferenceSystem sourceSystem = source as IOgcCoordinateReferenceSystem;
            IOgcCoordinateReferenceSystem targetSystem = target as IOgcCoordinateReferenceSystem;
            return null != sourceSystem && null != targetSystem && sourceSystem.IsEqualTo (targetSystem);
            }

        // Target units per source unit, for two projected systems whose units are known; 1 otherwise.
        static private double GetUnitsRatio (IOgcSpatialReference source, IOgcSpatialReference target)
            {
            IOgcProjectedCoordinateReferenceSystem sourceProjected = source as IOgcProjectedCoordinateReferenceSystem;
            IOgcProjectedCoordinateReferenceSystem targetProjected = target as IOgcProjectedCoordinateReferenceSystem;
            if (null == sourceProjected || null == targetProjected || null == sourceProjected.GetUnit () || null == targetProjected.GetUnit ())
                return 1.0;
            double targetRatio = targetProjected.GetUnit ().GetRatioToMasterBase ();
            return 0.0 == targetRatio ? 1.0 : sourceProjected.GetUnit ().GetRatioToMasterBase () / targetRatio;
            }

        // Brings the parts of a composed geometry into its own reference.
        static private void HomogenizeOgcGeometrySpatialReference (IOgcGeometry geometry, double tolerance)
            {
            if (geometry is IOgcPoint)
                return;
            if (geometry is IOgcCurveSegment)
                HomogenizeOgcCurveSegmentSpatialReference ((IOgcCurveSegment) geometry, tolerance);
            else if (geometry is IOgcCurve)
                HomogenizeOgcCurveSpatialReference ((IOgcCurve) geometry, tolerance);
            else if (geometry is IOgcCurveRing)
                HomogenizeOgcCurveRingSpatialReference ((IOgcCurveRing) geometry, tolerance);
            else if (geometry is IOgcPolygon)
                HomogenizeOgcPolygonSpatialReference ((IOgcPolygon) geometry, tolerance);
            else if (geometry is IOgcMultiPoint)
                HomogenizeOgcMultiPointSpatialReference ((IOgcMultiPoint) geometry, tolerance);
            else if (geometry is IOgcMultiCurve)
                HomogenizeOgcMultiCurveSpatialReference ((IOgcMultiCurve) geometry, tolerance);
            else if (geometry is IOgcMultiPolygon)
                HomogenizeOgcMultiPolygonSpatialReference ((IOgcMultiPolygon) geometry, tolerance);
            else if (geometry is IOgcSurface)
                HomogenizeOgcSurfaceSpatialReference ((IOgcSurface) geometry, tolerance);
            }

        /// <summary>
        /// An elliptic arc does not stay an arc under a projection: it becomes a line string through its points
        /// at every 1/32 of its sweep, transformed. The axis lengths are diameters, as for the circular arc.
        /// </summary>
        static private IOgcCurveSegment GetTransformedEllipticOgcArc (IOgcArc ogcArc, IOgcCoordinateTransformation transform, IOgcSpatialReference targetSpatialReference)
            {
            const int steps = 32;
            IOgcLineString lineString = new ECLineStringValue (null, null, -1);
            lineString.SpatialReference = targetSpatialReference;
            CopyOgcGeometryProperties (ogcArc, lineString);
            double a = ogcArc.PrimaryAxisLength * 0.5;
            double b = ogcArc.SecondaryAxisLength * 0.5;
            double cosRotation = Math.Cos (ogcArc.Rotation);
            double sinRotation = Math.Sin (ogcArc.Rotation);
            for ( int index = 0; index <= steps; ++index )
                {
                double angle = ogcArc.StartAngle + ogcArc.SweepAngle * index / steps;
                double x = a * Math.Cos (angle);
                double y = b * Math.Sin (angle);
                IOgcPoint point = new ECPointValue (null, null, -1);
                point.SpatialReference = ogcArc.SpatialReference;
                point.X = ogcArc.Center.X + x * cosRotation - y * sinRotation;
                point.Y = ogcArc.Center.Y + x * sinRotation + y * cosRotation;
                point.Z = ogcArc.Center.Z;
                lineString.Points.Add (GetTransformedOgcPoint (point, transform, targetSpatialReference));
                }
            return lineString;
            }

        /// <summary>Where the line through a1 and a2 crosses the line through b1 and b2; null when they are parallel.</summary>
        static private IOgcPoint FindIntersection (IOgcPoint a1, IOgcPoint a2, IOgcPoint b1, IOgcPoint b2)
            {
            double dax = a2.X - a1.X, day = a2.Y - a1.Y;
            double dbx = b2.X - b1.X, dby = b2.Y - b1.Y;
            double denominator = dax * dby - day * dbx;
            if (Math.Abs (denominator) <= 1.0e-12 * (Math.Abs (dax) + Math.Abs (day)) * (Math.Abs (dbx) + Math.Abs (dby)))
                return null;
            double t = ((b1.X - a1.X) * dby - (b1.Y - a1.Y) * dbx) / denominator;
            IOgcPoint intersection = new ECPointValue (null, null, -1);
            intersection.SpatialReference = a1.SpatialReference;
            intersection.X = a1.X + t * dax;
            intersection.Y = a1.Y + t * day;
            return intersection;
            }

        /// <summary>Copies the extended data (values that are not geometry) of one geometry to another.</summary>
        static private void CopyOgcGeometryProperties (IOgcGeometry source, IOgcGeometry target)
            {
            IExtendable sourceExtendable = source as IExtendable;
            IExtendable targetExtendable = target as IExtendable;
            IEnumerable<KeyValuePair<string, object>> values = null == sourceExtendable ? null : sourceExtendable.ExtendedData as IEnumerable<KeyValuePair<string, object>>;
            if (null == targetExtendable || null == values)
                return;
            foreach (KeyValuePair<string, object> value in values)
                targetExtendable.ExtendedDataValueSetter.Set (value.Key, value.Value);
            }
        }
    }
