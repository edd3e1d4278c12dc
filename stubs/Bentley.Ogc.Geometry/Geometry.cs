// Stand-in for the maker's OGC geometry interfaces: a geometry has a spatial reference and a
// bounding box; points are coordinates; curves are made of segments (line strings, arcs,
// B-splines); rings close a curve; polygons are bounded by rings; surfaces are made of patches;
// the multi-geometries hold lists of their members.
using System.Collections;
using System.Collections.Generic;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Ogc.Geometry
{
    public interface IOgcGeometry
    {
        IOgcSpatialReference SpatialReference { get; set; }

        /// <summary>The lower-left corner of the bounding box.</summary>
        IOgcPoint LowerLeft { get; }

        /// <summary>The upper-right corner of the bounding box.</summary>
        IOgcPoint UpperRight { get; }

        object Clone();
    }

    public interface IOgcPoint : IOgcGeometry, IOgcCoordinate
    {
        new object Clone();

        int CompareTo(IOgcPoint otherPoint);
    }

    public interface IOgcCurveSegment : IOgcGeometry
    {
        IOgcPoint StartPoint { get; }
        IOgcPoint EndPoint { get; }
        bool IsClosed { get; }
    }

    /// <summary>A segment through its points, in order.</summary>
    public interface IOgcLineString : IOgcCurveSegment
    {
        IList Points { get; }
    }

    public interface IOgcArc : IOgcCurveSegment
    {
        new IOgcPoint StartPoint { get; set; }
        new IOgcPoint EndPoint { get; set; }
        IOgcPoint Center { get; set; }
        double Rotation { get; set; }
        double PrimaryAxisLength { get; set; }
        double SecondaryAxisLength { get; set; }
        double StartAngle { get; set; }
        double SweepAngle { get; set; }
    }

    public interface IOgcBsplineCurve : IOgcCurveSegment
    {
        ICollection<IOgcPoint> ControlPoints { get; }
        ICollection<double> Weights { get; }
        ICollection<double> Knots { get; }
        int Order { get; set; }
    }

    /// <summary>A curve: its segments, end to end.</summary>
    public interface IOgcCurve : IOgcGeometry
    {
        IOgcPoint StartPoint { get; }
        IOgcPoint EndPoint { get; }
        bool IsClosed { get; }
        IList Segments { get; }
    }

    /// <summary>A closed curve.</summary>
    public interface IOgcCurveRing : IOgcGeometry
    {
        IOgcPoint StartPoint { get; }
        IOgcPoint EndPoint { get; }
        bool IsClosed { get; }
        IOgcCurve BaseCurve { get; set; }
    }

    /// <summary>A patch of surface bounded by an exterior ring, less its interior rings.</summary>
    public interface IOgcSurfacePatch : IOgcGeometry
    {
        IOgcCurveRing Exterior { get; set; }
        IList Interiors { get; }
    }

    public interface IOgcPolygon : IOgcSurfacePatch
    {
    }

    public interface IOgcSurface : IOgcGeometry
    {
        IList Patches { get; }
    }

    public interface IOgcOrientableSurface : IOgcSurface
    {
        int Orientation { get; set; }
    }

    public interface IOgcCompositeSurface : IOgcGeometry
    {
        IList Surfaces { get; }
    }

    public interface IOgcSolid : IOgcGeometry
    {
        IList Surfaces { get; }
    }

    public interface IOgcMultiPoint : IOgcGeometry
    {
        IList Points { get; }
    }

    public interface IOgcMultiCurve : IOgcGeometry
    {
        IList Curves { get; }
    }

    public interface IOgcMultiPolygon : IOgcGeometry
    {
        IList Polygons { get; }
    }

    public interface IOgcMultiSurface : IOgcGeometry
    {
        IList Surfaces { get; }
    }
}
