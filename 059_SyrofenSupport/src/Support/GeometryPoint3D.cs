/*
 * A 3D point of three doubles, reachable both as public fields and as properties, with exact
 * coordinate equality.
 */
using System.Diagnostics;

namespace Syrofen.Support.Support
{
    [DebuggerDisplay("({X}, {Y}, {Z})")]
    public struct GeometryPoint3D
    {
        #region Fields (Public)

        public double x;

        public double y;

        public double z;

        #endregion


        #region Constructors (Public)

        public GeometryPoint3D( double x, double y, double z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        #endregion


        #region Properties (Public)

        public double X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public double Z
        {
            get { return this.z; }
            set { this.z = value; }
        }

        public static GeometryPoint3D Empty
        {
            // Returns the same value as default(GeometryPoint3D).
            get { return new GeometryPoint3D( 0, 0, 0 ); }
        }

        #endregion

        public static bool operator ==( GeometryPoint3D point1, GeometryPoint3D point2 )
        {
            // This is exact double comparison: 0.1 + 0.2 does not equal 0.3, -0.0 equals 0.0, and
            // a point with a NaN coordinate is not equal to itself.
            return point1.X == point2.X && point1.Y == point2.Y && point1.Z == point2.Z;
        }

        public static bool operator !=( GeometryPoint3D point1, GeometryPoint3D point2 )
        {
            return !(point1 == point2);
        }
    }
}
