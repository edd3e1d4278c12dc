/*
 * Holds an X, Y, Z coordinate triple with a flag recording whether it was built as a 2D or a 3D
 * point, and converts between the geometry, OGC and EC point types. Two-argument and GeometryPoint
 * constructors yield a 2D point whose Z is stored as 0. All other constructors yield 3D. Equality,
 * hashing and emptiness look only at the three numbers, never at the flag.
 */
namespace Syrofen.ModelBuilder.Support
{
    #region Using Directives

    using System;

    using Bentley.EngineeringContent.Geometry;
    using Bentley.Ogc.Geometry;
    using Syrofen.Support.Support;

    #endregion

    public class ModelBuilderCoordinates : IModelBuilderCoordinates
    {

        #region Fields (4) 

        private bool _Is3D;

        private double _X;

        private double _Y;

        private double _Z;

        #endregion Fields 

        #region Constructors (5) 

        public ModelBuilderCoordinates(double x, double y, double z)
        {
            _Is3D = true;
            _X = x;
            _Y = y;
            _Z = z;
        }

        public ModelBuilderCoordinates(double x, double y)
        {
            _Is3D = false;

            _X = x;
            _Y = y;
            _Z = 0;
        }

        public ModelBuilderCoordinates(GeometryPoint point)
            : this(point.X, point.Y)
        {
        }

        public ModelBuilderCoordinates(GeometryPoint3D point)
            : this(point.X, point.Y, point.Z)
        {
        }

        /// <summary>
        /// Unlike the GeometryPoint overload, this one always marks the result as 3D and takes Z
        /// from the point.
        /// </summary>
        public ModelBuilderCoordinates(IOgcPoint point)
            : this(point.X, point.Y, point.Z)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Each read builds a new 3D instance, so internal setters on one caller's copy never
        /// change another's.
        /// </summary>
        public static ModelBuilderCoordinates Empty
        {
            get { return new ModelBuilderCoordinates(0, 0, 0); }
        }

        /// <summary>
        /// Because the flag is ignored, a 2D point at (0, 0) also counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return _X == 0 && _Y == 0 && _Z == 0; }
        }

        #endregion Properties 

        #region Operators (2) 

        public static bool operator ==(ModelBuilderCoordinates val1, ModelBuilderCoordinates val2)
        {
            // Object.Equals returns true when both sides are null and false when only one is;
            // otherwise it calls the Equals override.
            return Object.Equals(val1, val2);
        }

        public static bool operator !=(ModelBuilderCoordinates val1, ModelBuilderCoordinates val2)
        {
            return !Object.Equals(val1, val2);
        }

        #endregion Operators 

        #region Properties (4) 

        public bool Is3D
        {
            get { return _Is3D; }
        }

        public Double X
        {
            get { return _X; }
            internal set { _X = value; }
        }

        public Double Y
        {
            get { return _Y; }
            internal set { _Y = value; }
        }

        public Double Z
        {
            get { return _Z; }
            internal set { _Z = value; }
        }

        #endregion Properties 

        #region Methods (6) 

        // Public Methods (6) 

        public override int GetHashCode()
        {
            // Unchecked lets the multiply by 397 wrap on overflow instead of throwing.
            unchecked
            {
                int hash = _X.GetHashCode();
                hash = (hash * 397) ^ _Y.GetHashCode();
                hash = (hash * 397) ^ _Z.GetHashCode();
                return hash;
            }
        }

        public override bool Equals(Object obj)
        {
            // Any IModelBuilderCoordinates implementation can match. Doubles are compared exactly,
            // so 2D (1, 2) equals 3D (1, 2, 0).
            IModelBuilderCoordinates compareCoordinates = obj as IModelBuilderCoordinates;
            return compareCoordinates != null && this._X == compareCoordinates.X && this._Y == compareCoordinates.Y &&
               this._Z == compareCoordinates.Z;
        }

        public GeometryPoint ToPoint2D()
        {
            // Z is dropped here.
            return new GeometryPoint(_X, _Y);
        }

        public GeometryPoint3D ToPoint3D()
        {
            return new GeometryPoint3D(_X, _Y, _Z);
        }

        public ECPointValue ToECPoint()
        {
            return new ECPointValue(_X, _Y, _Z);
        }

        public override string ToString()
        {
            // Doubled braces print as literal braces: (1, 2, 3) gives "{1, 2, 3}".
            return String.Format("{{{0}, {1}, {2}}}", _X, _Y, _Z);
        }

        #endregion Methods 

    }

}
