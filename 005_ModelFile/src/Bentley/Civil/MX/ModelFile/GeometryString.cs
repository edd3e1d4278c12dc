using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Bentley.Geometry;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// A geometry string point carries horizontal and vertical alignment data. Codes and element
    /// names default to four spaces instead of null or empty, and gradient and M value default to 0
    /// when they are not supplied.
    /// </summary>
    public class GeometryStringPoint : StringPoint 
    {

        double _chainage ;
        double _bearing ;
        double _radius ;
        double _verticalGradient ;
        double _verticalMValue ;
        string _horizontalTangentPointCode;
        string _verticalTangentPointCode;
        string _horizontalElementName;
        string _verticalElementName;

        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="pt">StringPoint specifying easting and northing.</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        /// <param name="verticalGradient">the vertical gradient at the point</param>
        /// <param name="verticalMValue">the vertical M value at the point</param>
        /// <param name="horizontalTangentPointCode">Code of this tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="verticalTangentPointCode">Code of this vertical tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="horizontalElementName">Name of the element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        /// <param name="verticalElementName">Name of the vertical element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        public GeometryStringPoint(StringPoint pt, double bearing, double radius, double chainage, double verticalGradient, double verticalMValue, string horizontalTangentPointCode, string verticalTangentPointCode, string horizontalElementName, string verticalElementName)
            : base(pt)
        {
            _horizontalTangentPointCode = horizontalTangentPointCode;
            _verticalTangentPointCode = verticalTangentPointCode;
            _horizontalElementName = horizontalElementName;
            _verticalElementName = verticalElementName;
            _verticalGradient = verticalGradient;
            _verticalMValue = verticalMValue;
            _bearing = bearing;
            _radius = radius;
            _chainage = chainage;
        }


        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="pt">DPoint3d specifying easting and northing.</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        /// <param name="verticalGradient">the vertical gradient at the point</param>
        /// <param name="verticalMValue">the vertical M value at the point</param>
        /// <param name="horizontalTangentPointCode">Code of this tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="verticalTangentPointCode">Code of this vertical tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="horizontalElementName">Name of the element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        /// <param name="verticalElementName">Name of the vertical element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        public GeometryStringPoint(DPoint3d pt, DiscoType disco, double bearing, double radius, double chainage, double verticalGradient, double verticalMValue, string horizontalTangentPointCode, string verticalTangentPointCode, string horizontalElementName, string verticalElementName)
            : base(pt,disco)
        {
            _horizontalTangentPointCode = horizontalTangentPointCode;
            _verticalTangentPointCode = verticalTangentPointCode;
            _horizontalElementName = horizontalElementName;
            _verticalElementName = verticalElementName;
            _verticalGradient = verticalGradient;
            _verticalMValue = verticalMValue;
            _bearing = bearing;
            _radius = radius;
            _chainage = chainage;
        }

        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="pt">DPoint3d specifying easting and northing.</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        /// <param name="verticalGradient">the vertical gradient at the point</param>
        /// <param name="verticalMValue">the vertical M value at the point</param>
        /// <param name="horizontalTangentPointCode">Code of this tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="verticalTangentPointCode">Code of this vertical tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="horizontalElementName">Name of the element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        /// <param name="verticalElementName">Name of the vertical element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        public GeometryStringPoint(DPoint3d pt, double bearing, double radius, double chainage, double verticalGradient, double verticalMValue, string horizontalTangentPointCode, string verticalTangentPointCode, string horizontalElementName, string verticalElementName)
            : base(pt)
        {
            _horizontalTangentPointCode = horizontalTangentPointCode;
            _verticalTangentPointCode = verticalTangentPointCode;
            _horizontalElementName = horizontalElementName;
            _verticalElementName = verticalElementName;
            _verticalGradient = verticalGradient;
            _verticalMValue = verticalMValue;
            _bearing =  bearing ;
            _radius = radius;
            _chainage = chainage;
        }
        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="x">X coordinate of the point</param>
        /// <param name="y">Y coordinate of the point</param>
        /// <param name="z">Z coordinate of the point</param>
        /// <param name="disco">The disposition of the point in the string</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        /// <param name="verticalGradient">the vertical gradient at the point</param>
        /// <param name="verticalMValue">the vertical M value at the point</param>
        /// <param name="horizontalTangentPointCode">Code of this tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="verticalTangentPointCode">Code of this vertical tangent point in the geometry definition,
        /// if the point represents the start or end of a geometry element. Leave blank if not</param>
        /// <param name="horizontalElementName">Name of the element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        /// <param name="verticalElementName">Name of the vertical element starting or ending at this point. 
        /// Leave blank if not at an element boundary.</param>
        public GeometryStringPoint(double x, double y, double z, DiscoType disco, double bearing, double radius, double chainage, double verticalGradient, double verticalMValue, string horizontalTangentPointCode, string verticalTangentPointCode, string horizontalElementName, string verticalElementName)
            : base(x, y, z, disco)
        {
            _horizontalTangentPointCode = horizontalTangentPointCode;
            _verticalTangentPointCode = verticalTangentPointCode;
            _horizontalElementName = horizontalElementName;
            _verticalElementName = verticalElementName;
            _verticalGradient = verticalGradient;
            _verticalMValue = verticalMValue;
            _bearing = bearing ;
            _radius = radius;
            _chainage = chainage;
        }

        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="pt">StringPoint specifying easting and northing.</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        public GeometryStringPoint(StringPoint pt, double bearing, double radius, double chainage)
            : base(pt)
        {
            // These four-space blanks stand for a point that is not on an element boundary, and
            // the other convenience constructors follow the same convention.
            _horizontalTangentPointCode = "    ";
            _verticalTangentPointCode = "    ";
            _horizontalElementName = "    ";
            _verticalElementName = "    ";
            // Vertical gradient and M value are not assigned by this constructor and stay 0.
            _bearing = bearing ;
            _radius = radius;
            _chainage = chainage;
        }

        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="pt">DPoint3d specifying easting and northing.</param>
        /// <param name="disco">The disposition of the point in the string</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        public GeometryStringPoint(DPoint3d pt,DiscoType disco, double bearing, double radius, double chainage)
            : base(pt, disco)
        {
            _horizontalTangentPointCode = "    ";
            _verticalTangentPointCode = "    ";
            _horizontalElementName = "    ";
            _verticalElementName = "    ";
            _bearing =  bearing ;
            _radius = radius;
            _chainage = chainage;
        }
        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="pt">DPoint3d specifying easting and northing.</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        public GeometryStringPoint(DPoint3d pt, double bearing, double radius, double chainage)
            : base(pt)
        {
            _horizontalTangentPointCode = "    ";
            _verticalTangentPointCode = "    ";
            _horizontalElementName = "    ";
            _verticalElementName = "    ";
            _bearing =  bearing ;
            _radius = radius;
            _chainage = chainage;
        }

        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="x">X co-ordinate of the point</param>
        /// <param name="y">Y co-ordinate of the point</param>
        /// <param name="z">Z co-ordinate of the point</param>
        /// <param name="disco">The disposition of the point in the string</param>
        /// <param name="bearing">The tangent bearing at the point.</param>
        /// <param name="radius">The curve radius at the point.</param>
        /// <param name="chainage">the chainage at which this point lies.</param>
        public GeometryStringPoint(double x, double y, double z, DiscoType disco, double bearing, double radius, double chainage)
            : base(x, y, z, disco)
        {
            _horizontalTangentPointCode = "    ";
            _verticalTangentPointCode = "    ";
            _horizontalElementName = "    ";
            _verticalElementName = "    ";
            _bearing =  bearing ;
            _radius = radius;
            _chainage = chainage;
        }

        /// <summary>
        /// Constructs a new GeometryStringPoint from a 2D point.
        /// </summary>
        /// <param name="x">X co-ordinate of the point</param>
        /// <param name="y">Y co-ordinate of the point</param>
        /// <param name="z">Z co-ordinate of the point</param>
        /// <param name="disco">The disposition of the point in the string</param>
        public GeometryStringPoint(double x, double y, double z, DiscoType disco)
            : base(x, y, z, disco)
        {
            _horizontalTangentPointCode = "    ";
            _verticalTangentPointCode = "    ";
            _horizontalElementName = "    ";
            _verticalElementName = "    ";
        }

        /// <summary>
        /// Constructs a new GeometryStringPoint 
        /// </summary>
        /// <param name="x">X co-ordinate of the point</param>
        /// <param name="y">Y co-ordinate of the point</param>
        /// <param name="z">Z co-ordinate of the point</param>
        public GeometryStringPoint(double x, double y, double z)
            : base(x, y, z)
        {
            _horizontalTangentPointCode = "    ";
            _verticalTangentPointCode = "    ";
            _horizontalElementName = "    ";
            _verticalElementName = "    ";
        }

        /// <summary>
        /// Constructs a new GeometryStringPoint 
        /// </summary>
        public GeometryStringPoint()
            : base()
        {
            _horizontalTangentPointCode = "    ";
            _verticalTangentPointCode = "    ";
            _horizontalElementName = "    ";
            _verticalElementName = "    ";
        }

        /// <summary>
        /// Reports only position, disco, bearing, radius and chainage. The vertical values, codes
        /// and names must be read through their properties.
        /// </summary>
        internal virtual void GetValues(ref double x,ref double y,ref double z, ref DiscoType disco, ref double bearing, ref double radius, ref  double chainage)
        {
            GetValues(ref x, ref y, ref z, ref disco);
            bearing = this._bearing;
            radius = this._radius;
            chainage = this._chainage;
        }
        #region Public properies
        public double Bearing
        {
            get { return this._bearing; }
            set { this._bearing = value; }
        }
        public double Radius
        {
            get { return this._radius; }
            set { this._radius = value; }
        }
        public double Chainage
        {
            get { return this._chainage; }
            set { this._chainage = value; }
        }

        public double VerticalGradient
        {
            get { return this._verticalGradient; }
            set { this._verticalGradient = value; }
        }
        public double VerticalMValue
        {
            get { return this._verticalMValue; }
            set { this._verticalMValue = value; }
        }
        /// <summary>
        /// The setter accepts any string, including null, without restoring the four-space default.
        /// </summary>
        public string HorizontalTangentPointCode
        {
            get { return this._horizontalTangentPointCode; }
            set { this._horizontalTangentPointCode = value; }
        }
        public string VerticalTangentPointCode
        {
            get { return this._verticalTangentPointCode; }
            set { this._verticalTangentPointCode = value; }
        }
        public string HorizontalElementName
        {
            get { return this._horizontalElementName; }
            set { this._horizontalElementName = value; }
        }
        public string VerticalElementName
        {
            get { return this._verticalElementName; }
            set { this._verticalElementName = value; }
        }
        #endregion
    }


    [Serializable()]
    public sealed class GeometryString : MXString
    {
        #region constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal unsafe GeometryString(MXGeometryString* stringTableRecord) :
            base((StringTableRecord*)stringTableRecord)
        {
        }
        #endregion
        /// <summary>
        /// If deserialisation throws, the string is disposed before the exception leaves the
        /// constructor.
        /// </summary>
        private GeometryString(SerializationInfo info, StreamingContext context)
        {
            bool deserialized = false;
            try
            {
                Deserialize(info, context);
                deserialized = true;
            }
            finally
            {
                if (!deserialized)
                    Dispose(true);
            }
        }
        public void SetPoint(int index, GeometryStringPoint value)
        {
            base.SetPoint(index, value);
        }
        /// <summary>
        /// Yields null when the stored point is not a GeometryStringPoint.
        /// </summary>
        public GeometryStringPoint GetPoint(int index)
        {
            return base.GetPoint(index) as GeometryStringPoint;
        }
        #region Indexers
        public GeometryStringPoint this[Int32 index]
        {
            get
            {
                return base.GetPoint(index) as GeometryStringPoint;
            }
        } 
        #endregion

        #region creates

        /// <summary>
        /// Reserves 124 bytes for the native geometry string and constructs it in place. If
        /// construction throws, the memory is released, and a null allocation is returned
        /// unchanged.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [Browsable(false)]
        unsafe override internal StringTableRecord* CreateNew()
        {

            unsafe
            {
                MXGeometryString* cStr;
                cStr = (MXGeometryString*)MXGeometryString.operatornew(124);
                bool constructed = false;
                try
                {
                    if (cStr != null)
                        cStr = mdlMXGeometryString_constructor(cStr);
                    constructed = true;
                    return (StringTableRecord*)cStr;
                }
                finally
                {
                    if (!constructed && cStr != null)
                        delete(cStr);
                }
            }
        }

        /// <summary>
        /// Points are materialised as GeometryStringPoint so that the typed accessors can cast
        /// them.
        /// </summary>
        override internal StringPoint[] getArray(Int32 numPoints)
        {
            return new GeometryStringPoint[numPoints];
        }
        #endregion
    }
}
