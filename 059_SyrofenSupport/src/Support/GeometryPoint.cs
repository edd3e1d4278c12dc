/*
 * A mutable two-dimensional point of doubles with value equality, arithmetic operators and an
 * Empty origin. The public fields x and y are the storage behind the properties X and Y, which
 * most members read through. Equals defers to ==, which compares both coordinates exactly.
 */
using System.Diagnostics;
using System.Globalization;

namespace Syrofen.Support.Support
{
    [DebuggerDisplay("({X}, {Y})")]
    public struct GeometryPoint
    {
        #region Fields (Public)

        public double x;

        public double y;

        #endregion


        #region Constructors (Public)

        /// <summary>
        /// Initializes a new instance of the <see cref="GeometryPoint"/> structure with the
        /// specified x and y coordinates.
        /// </summary>
        /// <param name="x">
        /// The x coordinate of the point.
        /// </param>
        /// <param name="y">
        /// The y coordinate of the point.
        /// </param>
        public GeometryPoint( double x, double y )
        {
            this.x = x;
            this.y = y;
        }

        #endregion


        #region Methods (Public)

        public override string ToString()
        {
            return string.Format( CultureInfo.CurrentCulture,  "({0}, {1})", X, Y );
        }

        /// <summary>
        /// Adds the offsets in place: (1, 2) moved by (3, -1) becomes (4, 1). Being a struct,
        /// calling it on a copy, such as a value returned from a property, leaves the original
        /// unchanged.
        /// </summary>
        public void MoveBy( double x, double y )
        {
            this.X = this.X + x;
            this.Y = this.Y + y;

        }

        public override bool Equals( object obj )
        {
            if( !(obj is GeometryPoint) ) 
            {
                return false; 
            }

            GeometryPoint p = (GeometryPoint)obj;
            // Exact double comparison: a coordinate holding NaN makes a point unequal even to
            // itself.
            return p == this;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode ();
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

        public bool IsEmpty
        {
            get
            {
                // True only at the origin; -0.0 also counts as 0 under double comparison.
                return this.x == 0 && this.y == 0;
            }
        }


        /// <summary>
        /// A fresh value on each read, so changing the returned point does not affect later reads.
        /// </summary>
        public static GeometryPoint Empty
        {
            get { return new GeometryPoint( 0, 0 ); }
        }
        #endregion

        #region Operators


        public static bool operator ==( GeometryPoint point1, GeometryPoint point2 )
        {
            return ((point1.X == point2.X) && (point1.Y == point2.Y));
        }


        public static bool operator !=( GeometryPoint point1, GeometryPoint point2 )
        {
            return !(point1 == point2);
        }



        /// <summary>
        /// Component-wise: (1, 2) + (3, 4) gives (4, 6), and (1, 2) - (3, 4) gives (-2, -2).
        /// </summary>
        public static GeometryPoint operator +( GeometryPoint left, GeometryPoint right )
        {
            return new GeometryPoint( left.X + right.X, left.Y + right.Y );
        }


        public static GeometryPoint operator -( GeometryPoint left, GeometryPoint right )
        {
            return new GeometryPoint( left.X - right.X, left.Y - right.Y );
        }


        /// <summary>
        /// Unary plus returns the point as it is; unary minus negates both coordinates.
        /// </summary>
        public static GeometryPoint operator +( GeometryPoint point )
        {
            return point;
        }


        public static GeometryPoint operator -( GeometryPoint point )
        {
            return new GeometryPoint( -point.X, -point.Y );
        }
        #endregion
    }









}
