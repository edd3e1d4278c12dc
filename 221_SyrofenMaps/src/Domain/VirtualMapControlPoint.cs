/*
 * Pairs a geographic coordinate (longitude and latitude) with a point in drawing space. All of its
 * values start at zero.
 */
using Syrofen.Support.Support;

namespace Syrofen.Maps.Domain
{
    public class VirtualMapControlPoint : IVirtualMapControlPoint
    {
        private double m_longitude;
        private double m_latitude;
        private GeometryPoint m_geometryPoint;

        public VirtualMapControlPoint()
        {
            m_longitude = 0.0;
            m_longitude = 0.0;
            // The point starts at the origin rather than null, so it can be read before any update
            // sets it.
            m_geometryPoint = new GeometryPoint(0.0, 0.0);
        }

        public double Longitude
        {
            get { return m_longitude; }
            set { m_longitude = value; }
        }

        public double Latitude
        {
            get { return m_latitude; }
            set { m_latitude = value; }
        }

        public GeometryPoint GeometryPoint
        {
            get { return m_geometryPoint; }
            set { m_geometryPoint = value; }
        }
    }
}
