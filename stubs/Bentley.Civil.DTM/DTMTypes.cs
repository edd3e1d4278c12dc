// Stand-in for the types of the maker's terrain engine Bentley.Civil.DTM (not rebuilt) that the
// terrain extractor names: draping results, feature kinds and ids, and the criteria, results and
// callbacks of the engine's analyses, which only carry what their callers set and read.
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Geometry;

namespace Bentley.Civil.DTM
{
    public enum DtmState { Data, Tin, Preview }

    public enum DTMFeatureType { BreakLine, DrapeRegion, DrapeHull, CartesianOrGeographicVoidAreaBoundary }

    public enum DTMDynamicFeatureType { Triangle, CartesianOrGeographicContourLine }

    // OutsideTin and OutsideDtm (the names the extractor's LandXML draping reads) stand for the
    // same codes as AreaCannotBeTriangulated (outside the TIN) and NoTrianglesExist.
    public enum DTMDrapedPointCode { InTriangle, NoTrianglesExist, AreaCannotBeTriangulated, Outside, Null_Code, NotCoveredByDTM, NotAvailable, OutsideTin = AreaCannotBeTriangulated, OutsideDtm = NoTrianglesExist }

    public enum DTMDrapedLinearElementPointCode { Ok, End, OutOfBoundary, NotEnoughTriangulationHoles }

    public enum DTMContourSmoothingMethod { None }

    public enum DTMClippingMethod { Internal, External }

    public enum DTMPurgeFlags { None }

    public struct DTMFeatureId
    {
        public DTMFeatureId(long id)
        {
            Id = id;
        }

        public long Id;
    }

    public class TriangulationReport
    {
        public bool Success { get; set; }
    }

    public class DTMDrapedPoint
    {
        public DTMDrapedPointCode Code { get; set; }
        public DPoint3d Coordinates { get; set; }
        public DPoint3d[] Triangle { get; set; }
        public double Slope { get; set; }
        public double Aspect { get; set; }
    }

    public class DTMDrapedLinearElementPoint
    {
        public DTMDrapedLinearElementPointCode Code { get; set; }
        public DPoint3d Coordinates { get; set; }
        public double DistanceAlong { get; set; }
    }

    public class DTMDrapedLinearElement : IEnumerable<DTMDrapedLinearElementPoint>
    {
        /// <summary>
        /// Nothing in this stub ever adds to m_points, so enumerating a draped element yields no
        /// points, unlike the terrain engine, whose draped element yields the points it draped.
        /// </summary>
        readonly List<DTMDrapedLinearElementPoint> m_points = new List<DTMDrapedLinearElementPoint>();

        public IEnumerator<DTMDrapedLinearElementPoint> GetEnumerator()
        {
            return m_points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Edges
    {
        public int Count { get; set; }

        /// <summary>
        /// In this stub every index throws, even one below Count, whereas the engine's Edges
        /// returns the points of the edge at an index within range.
        /// </summary>
        public DPoint3d[] GetEdge(int index)
        {
            throw new ArgumentOutOfRangeException("index");
        }
    }

    public class DTMFeatureInfo { }
    public class DTMDynamicFeatureInfo
    {
        public DPoint3d[] FeaturePoints { get; set; }
    }
    public class DTMFeature { }
    public class DTMFeatureStatisticsInfo { }
    public class DTMHandles { }
    public class DTMTinEditor { }
    public class Mesh { }
    public class InterpolationResult { }
    public class VisibilityResult { }
    public class FilterResult { }
    public class CutFillResult { }
    public class SlopeAreaResult { }
    public class PondCalculation
    {
        public double Depth { get; set; }
        public double Elevation { get; set; }
    }

    public class VolumeRange
    {
        public VolumeRange(double low, double high)
        {
            Low = low;
            High = high;
        }

        public double Low { get; set; }
        public double High { get; set; }
    }

    public class VolumeCriteria
    {
        public DPoint3d[] VolumePolygon { get; set; }
        public VolumeRange[] RangeTable { get; set; }
    }

    public class VolumeResult
    {
        public double FillVolume { get; set; }
        public double CutVolume { get; set; }
        public double CellArea { get; set; }
    }

    public class ContoursBrowsingCriteria
    {
        public ContoursBrowsingCriteria(double interval)
        {
            Interval = interval;
        }

        public double Interval { get; set; }
        public DTMContourSmoothingMethod SmoothingOption { get; set; }
    }

    public class DynamicFeaturesBrowsingCriteria { }
    public class LinearFeaturesBrowsingCriteria { }
    public class PointFeaturesBrowsingCriteria { }
    public class PointsBrowsingCriteria { }
    public class CatchmentsBrowsingCriteria { }
    public class CatchmentsCalculationCriteria { }
    public class CrossingFeaturesBrowsingCriteria { }
    public class HighPointsBrowsingCriteria { }
    public class LowPointsBrowsingCriteria { }
    public class RadialViewShedsBrowsingCriteria { }
    public class RidgeLinesBrowsingCriteria { }
    public class SumpLinesBrowsingCriteria { }
    public class SlopeIndicatorsBrowsingCriteria { }
    public class TriangleEdgesBrowsingCriteria { }
    public class TriangleMeshBrowsingCriteria { }
    public class TrianglesBrowsingCriteria { }
    public class AspectAnalyzingBrowsingCriteria { }
    public class ElevationAnalyzingBrowsingCriteria { }
    public class SlopeAnalyzingBrowsingCriteria { }
    public class LineTracingCriteria { }
    public class PathTracingCriteria { }
    public class TileFilterCriteria { }
    public class TinFilterCriteria { }

    public interface IDTMImportProvider { }
    public interface IDTMExportProvider { }

    public class DTMException : Exception
    {
        public DTMException(string message) : base(message)
        {
        }
    }

    public delegate bool DynamicFeaturesBrowsingDelegate(DTMDynamicFeatureType featureType, DPoint3d[] points, object oArg);
    public delegate bool LinearFeaturesBrowsingDelegate(DTMFeatureInfo featureInfo, DPoint3d[] points, object oArg);
    public delegate bool ContoursBrowsingDelegate(DPoint3d[] points, DPoint3d contourDirection, object oArg);
    public delegate bool SinglePointFeaturesBrowsingDelegate(DPoint3d point, object oArg);
    public delegate bool PointFeaturesBrowsingDelegate(DPoint3d[] points, object oArg);
    public delegate bool PointsBrowsingDelegate(DPoint3d[] points, object oArg);
    public delegate bool CrossingFeaturesBrowsingDelegate(DPoint3d[] points, object oArg);
    public delegate bool DuplicatePointsBrowsingDelegate(DPoint3d[] points, object oArg);
    public delegate bool SlopeIndicatorsBrowsingDelegate(DPoint3d[] points, object oArg);
    public delegate bool TriangleMeshBrowsingDelegate(DPoint3d[] points, object oArg);
    public delegate bool DTMTransformCallbackDelegate(DPoint3d[] points, object oArg);
}
