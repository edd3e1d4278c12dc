/*
 * Represents points and plane offsets between them. Subtracting one coordinate from another gives
 * an SRS2DVector, and adding a vector to a coordinate gives a new coordinate that keeps the z of
 * the original. A vector can be read or set either as deltas or as a bearing and length. Every
 * setter stores its value and returns true, and Clone makes an independent copy.
 */
using System;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>A coordinate: x (easting or longitude), y (northing or latitude) and z.</summary>
    public class SRSCoordinate : IOgcCoordinate
    {
        /// <summary>
        /// A coordinate built with the default constructor is (0, 0, 0).
        /// </summary>
        private double m_x, m_y, m_z;

        public SRSCoordinate()
        {
        }

        public SRSCoordinate(double x, double y, double z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        public double X { get { return m_x; } set { m_x = value; } }
        public double GetX() { return m_x; }
        public bool SetX(double x) { m_x = x; return true; }

        public double Y { get { return m_y; } set { m_y = value; } }
        public double GetY() { return m_y; }
        public bool SetY(double y) { m_y = y; return true; }

        public double Z { get { return m_z; } set { m_z = value; } }
        public double GetZ() { return m_z; }
        public bool SetZ(double z) { m_z = z; return true; }

        public IOgc2DCoordinate AddCoordinateVector(IOgc2DVector vector)
        {
            // Returns a new coordinate and leaves this one unchanged; the vector moves x and y
            // only, and z is copied.
            return new SRSCoordinate(m_x + vector.GetDeltaX(), m_y + vector.GetDeltaY(), m_z);
        }

        public IOgc2DVector CalculateCoordinateVectorTo(IOgc2DCoordinate point)
        {
            // The vector runs from this point to the given one. Example: from (1, 2) to (4, 6)
            // gives (3, 4), whose length is 5.
            return new SRS2DVector(point.GetX() - m_x, point.GetY() - m_y);
        }

        public object Clone() { return new SRSCoordinate(m_x, m_y, m_z); }
    }

    /// <summary>A plane vector; its bearing is measured clockwise from north (+y), in radians.</summary>
    public class SRS2DVector : IOgc2DVector
    {
        private double m_dx, m_dy;

        public SRS2DVector()
        {
        }

        public SRS2DVector(double deltaX, double deltaY)
        {
            m_dx = deltaX;
            m_dy = deltaY;
        }

        public double DeltaX { get { return m_dx; } set { m_dx = value; } }
        public double GetDeltaX() { return m_dx; }
        public bool SetDeltaX(double x) { m_dx = x; return true; }

        public double DeltaY { get { return m_dy; } set { m_dy = value; } }
        public double GetDeltaY() { return m_dy; }
        public bool SetDeltaY(double y) { m_dy = y; return true; }

        public double Bearing { get { return GetBearing(); } }
        /// <summary>
        /// Atan2 takes dx first, which measures the angle from +y towards +x, and its result lies
        /// in (-π, π]. Example: (1, 1) gives π/4, and (-1, 0) gives -π/2 rather than 3π/2.
        /// </summary>
        public double GetBearing() { return Math.Atan2(m_dx, m_dy); }

        public double Length { get { return GetLength(); } }
        public double GetLength() { return Math.Sqrt(m_dx * m_dx + m_dy * m_dy); }

        public bool SetByBearing(double bearing, double length)
        {
            // This is the inverse of GetBearing. Example: bearing π/2 with length 2 gives dx = 2
            // and a dy that is about zero but not exactly zero, because cos(π/2) is not exactly 0
            // in floating point.
            m_dx = length * Math.Sin(bearing);
            m_dy = length * Math.Cos(bearing);
            return true;
        }

        public bool Set(double deltaX, double deltaY)
        {
            m_dx = deltaX;
            m_dy = deltaY;
            return true;
        }

        /// <summary>
        /// Returns a new vector; the bearing is kept for positive factors and reversed for negative
        /// ones.
        /// </summary>
        public IOgc2DVector Multiply(double scaleFactor) { return new SRS2DVector(m_dx * scaleFactor, m_dy * scaleFactor); }

        public object Clone() { return new SRS2DVector(m_dx, m_dy); }
    }
}
