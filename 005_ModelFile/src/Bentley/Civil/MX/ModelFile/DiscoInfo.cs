using Bentley.Geometry;
using System;
using System.Runtime.InteropServices;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// Type of Disconinuity
    /// </summary>
    public enum DiscoType
    {
        /// <summary>
        /// No Disco
        /// </summary>
        None = 0,
        /// <summary>
        /// Start of a segment
        /// </summary>
        Start = 1,
        /// <summary>
        /// End of a segment
        /// </summary>
        End = 2,
        /// <summary>
        /// Bearing type
        /// </summary>
        Bearing = 3
    }

    /// <summary>
    /// Structure that holds disconinuity and point info
    /// </summary>
    public struct DiscoInfo
    {
        private int _PointNumber;

        private DiscoType _Disco;

        /// <summary>
        /// Point numbers are indexes into the string's points, as built by MXString.GetDiscoInfo.
        /// </summary>
        public DiscoInfo(int pointNumber, DiscoType disco)
        {
            this._PointNumber = pointNumber;
            this._Disco = disco;
        }
        /// <summary>
        /// Index of the disco point
        /// </summary>
        public int PointNumber
        {
            get
            {
                return _PointNumber;
            }
        }

        /// <summary>
        /// Type of Disco
        /// </summary>
        public DiscoType Disco
        {
            get
            {
                return _Disco;
            }
        }

        /// <summary>
        /// Determines whether two DiscoInfo objects have the same disco type
        /// </summary>
        /// <returns>true if the disco types are the same, otherwise false</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(DiscoInfo x, DiscoInfo y)
        {
            // Equality compares only the disco type and ignores the point number, so two markers
            // at different points compare equal.
            return x._Disco == y._Disco;
        }

        /// <summary>
        /// determines whether two DiscoInfo objects are different
        /// </summary>
        /// <returns>true if the objects are different, otherwise false</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(DiscoInfo x, DiscoInfo y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Retrieves the hash code for the object
        /// </summary>
        /// <returns>An int representing the hash code for the object</returns>
        public override int GetHashCode()
        {
            // The hash mixes in the point number, so values equal under == can give different
            // hashes; for example point 3 with End gives 3 * 10 + 2 = 32.
            return _PointNumber * 10 + (int)_Disco;
        }

    } // class DiscoInfo

    /// <summary>
    /// Structure that holds x,y and z values for the points and the discoulation type
    /// </summary>
    public class StringPoint
    {
        // Disco type

        private DiscoType _disco;

        private double _x;

        private double _y;

        private double _z;

        ///<summary>
        /// This method will not normally be called by clients.
        ///</summary>
        ///<param name="pt"> This is the point.</param>
        ///<param name="disco"> This indicates the disco type for the point.</param>
        public StringPoint(DPoint3d pt, DiscoType disco)
        {
            _x = pt.X;
            _y = pt.Y;
            _z = pt.Z;
            _disco = disco;
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        /// <param name="pt"> This is the point. </param>
        public StringPoint(DPoint3d pt)
        {
            _x = pt.X;
            _y = pt.Y;
            _z = pt.Z;
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        /// <param name="x"> This is the X-coordinate </param>
        /// <param name="y"> This is the Y-coordinate </param>
        /// <param name="z"> This is the Z-coordinate </param>
        /// <param name="disco"> This indicates the disco type for the point. </param>
        public StringPoint(double x, double y, double z, DiscoType disco)
        {
            _x = x;
            _y = y;
            _z = z;
            _disco = disco;
        }

        /// <summary>
        /// This method will not normally be called by clients.
        /// </summary>
        /// <param name="x">This is the X-coordinate</param>
        /// <param name="y">This is the Y-coordinate</param>
        /// <param name="z">This is the Z-coordinate</param>
        public StringPoint(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// Leaves all coordinates at zero and the disco at None.
        /// </summary>
        public StringPoint()
        {
        }

        /// <summary>
        /// Copies every field, the disco type included, through GetValues.
        /// </summary>
        internal StringPoint(StringPoint pt)
        {
            pt.GetValues(ref _x, ref _y, ref _z, ref _disco);
        }

        internal void GetValues(ref double x, ref double y, ref double z, ref DiscoType disco)
        {
            x = _x;
            y = _y;
            z = _z;
            disco = _disco;
        }

        /// <summary>
        /// Indicates the state of disco
        /// </summary>
        public DiscoType Disco
        {
            get
            {
                return _disco;
            }
            set
            {
                _disco = value;
            }
        }

        /// <summary>
        /// X-coordinate for the point
        /// </summary>
        public double X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        /// <summary>
        /// Y-coordinate for the point
        /// </summary>
        public double Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        /// <summary>
        /// Z-coordinate for the point
        /// </summary>
        public double Z
        {
            get
            {
                return _z;
            }
            set
            {
                _z = value;
            }
        }

        /// <summary>
        /// String representation of the object
        /// </summary>
        public override string ToString()
        {
            // Always returns an empty string, whatever the coordinates.
            return "";
        }
    }
}
