using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Makes the transformation between two coordinate reference systems on the same geographic system (the
    /// same object or an equivalent one): back through the source's projection to longitude and latitude, and on
    /// through the target's projection; the projections compute through ProjNET. Systems on different datums
    /// get no transformation (null): datum shifts are not computed.
    /// </summary>
    public class SRSCoordinateTransformationFactory : ISRSCoordinateTransformationFactory
    {
        public IOgcCoordinateTransformation CreateCoordinateTransformation(IOgcSpatialReference source, IOgcSpatialReference target, double tolerance)
        {
            IOgcGeographicCoordinateReferenceSystem sourceGeographic = GeographicOf(source);
            IOgcGeographicCoordinateReferenceSystem targetGeographic = GeographicOf(target);
            if (sourceGeographic == null || targetGeographic == null)
                return null;
            if (sourceGeographic != targetGeographic && !sourceGeographic.IsEquivalentTo(targetGeographic))
                return null;
            SRSCoordinateTransformation transformation = new SRSCoordinateTransformation();
            transformation.SetSource(source);
            transformation.SetTarget(target);
            return transformation;
        }

        internal static IOgcGeographicCoordinateReferenceSystem GeographicOf(IOgcSpatialReference reference)
        {
            IOgcProjectedCoordinateReferenceSystem projected = reference as IOgcProjectedCoordinateReferenceSystem;
            return projected != null ? projected.GetGeographicCoordinateReferenceSystem() : reference as IOgcGeographicCoordinateReferenceSystem;
        }
    }

    /// <summary>
    /// A transformation between two systems on one geographic system: the source projection's inverse, then the
    /// target projection (either left out where that side is geographic).
    /// </summary>
    public class SRSCoordinateTransformation : CDescribedObject, IOgcCoordinateTransformation
    {
        private IOgcSpatialReference m_source;
        private IOgcSpatialReference m_target;

        public IOgcSpatialReference Target { get { return m_target; } set { m_target = value; } }
        public virtual IOgcSpatialReference GetTarget() { return m_target; }
        public virtual bool SetTarget(IOgcSpatialReference target) { m_target = target; return true; }

        public IOgcSpatialReference Source { get { return m_source; } set { m_source = value; } }
        public virtual IOgcSpatialReference GetSource() { return m_source; }
        public virtual bool SetSource(IOgcSpatialReference source) { m_source = source; return true; }

        public virtual bool CanConvert() { return Convert(new SRSCoordinate(), m_source, m_target, true); }
        public virtual bool CanConvertInverse() { return Convert(new SRSCoordinate(), m_target, m_source, true); }

        public virtual bool Convert(IOgcCoordinate point) { return Convert(point, m_source, m_target, false); }
        public virtual bool ConvertInverse(IOgcCoordinate point) { return Convert(point, m_target, m_source, false); }

        public virtual unsafe bool ConvertDirection(double* direction, IOgcCoordinate point) { return false; }

        public virtual bool IsCoordinateTransformationEquivalentTo(IOgcCoordinateTransformation transformation)
        {
            return transformation != null && transformation.GetSource() == m_source && transformation.GetTarget() == m_target;
        }

        // A trial (probe) only asks whether each projection can convert; the point is left alone.
        private static bool Convert(IOgcCoordinate point, IOgcSpatialReference from, IOgcSpatialReference to, bool probe)
        {
            if (point == null || SRSCoordinateTransformationFactory.GeographicOf(from) == null || SRSCoordinateTransformationFactory.GeographicOf(to) == null)
                return false;
            IOgcProjectedCoordinateReferenceSystem fromProjected = from as IOgcProjectedCoordinateReferenceSystem;
            IOgcProjectedCoordinateReferenceSystem toProjected = to as IOgcProjectedCoordinateReferenceSystem;
            if (fromProjected != null && (fromProjected.GetProjection() == null || !(probe ? fromProjected.GetProjection().CanConvertInverse() : fromProjected.GetProjection().ConvertInverse(point))))
                return false;
            if (toProjected != null && (toProjected.GetProjection() == null || !(probe ? toProjected.GetProjection().CanConvert() : toProjected.GetProjection().Convert(point))))
                return false;
            return true;
        }
    }
}
