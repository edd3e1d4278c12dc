/*
 * Defines master-string points that carry bearing, radius and chainage, and a sealed MasterString
 * that wraps a native master-string record. Points are read and written through the MXString base,
 * with typed helpers that cast to MasterStringPoint. New native records are built by CreateNew,
 * and typed point arrays come from getArray.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Bentley.Geometry;

namespace Bentley.Civil.MX.ModelFile
{
    public class MasterStringPoint : StringPoint 
    {

        /// <summary>
        /// All three values start at 0, so the constructors without them leave a point with zero
        /// bearing, radius and chainage.
        /// </summary>
        double _bearing = 0;
        double _chainage = 0;
        double _radius = 0;

        /// <summary>
        /// Copies the coordinates and disposition from an existing point, then sets the alignment
        /// values.
        /// </summary>
        public MasterStringPoint(StringPoint pt, double bearing, double radius, double chainage)
            : base(pt)
        {
            _bearing = bearing;
            _radius = radius;
            _chainage = chainage;
        }
        public MasterStringPoint(DPoint3d pt, DiscoType disco, double bearing, double radius, double chainage)
            : base(pt, disco)
        {
            _bearing = bearing;
            _radius = radius;
            _chainage = chainage;
        }

        public MasterStringPoint(DPoint3d pt, double bearing, double radius, double chainage)
            : base(pt)
        {
            _bearing = bearing;
            _radius = radius;
            _chainage = chainage;
        }

        public MasterStringPoint(double x, double y, double z, DiscoType disco, double bearing, double radius, double chainage)
            : base(x, y, z, disco)
        {
            _bearing = bearing;
            _radius = radius;
            _chainage = chainage;
        }

        public MasterStringPoint(double x, double y, double z, DiscoType disco)
            : base(x, y, z, disco)
        {
        }

        public MasterStringPoint(double x, double y, double z)
            : base(x, y,z )
        {
        }

        public MasterStringPoint()
            : base()
        {
        }
        /// <summary>
        /// Calls the base four-argument GetValues for the coordinates and disposition, then writes
        /// bearing, radius and chainage through ref, so the caller gets all seven values in one
        /// call.
        /// </summary>
        internal void GetValues(ref double x, ref double y, ref double z, ref DiscoType disco,ref double bearing, ref double radius, ref double chainage)
        {
            GetValues(ref x, ref y, ref z,ref disco);
            bearing = this._bearing;
            radius = this._radius;
            chainage = this._chainage;
        }
        #region Properties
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
        #endregion
    }

    /// <summary>
    /// Can only be built from an existing native MXMasterString record, through deserialization, or
    /// through CreateNew.
    /// </summary>
    [Serializable()]
    public sealed class MasterString :MXString
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        unsafe internal MasterString(MXMasterString* stringTableRecord) :
            base((StringTableRecord*)stringTableRecord)
        {
        }
        /// <summary>
        /// If Deserialize throws, the finally calls Dispose(true) before the exception moves on, so
        /// a half-built string gives up what it holds.
        /// </summary>
        private MasterString(SerializationInfo info, StreamingContext context)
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

        /// <summary>
        /// Accepts only MasterStringPoint, so callers cannot store another point kind through this
        /// class.
        /// </summary>
        public void SetPoint(int index, MasterStringPoint value)
        {
            base.SetPoint(index, value);
        }

        public MasterStringPoint GetPoint(int index)
        {
            // The as cast returns null when the stored point is not a MasterStringPoint, instead
            // of throwing an exception.
            return base.GetPoint(index) as MasterStringPoint;
        }

        #region Indexer
        public MasterStringPoint this[Int32 index]
        {
            get
            {
                // Works like GetPoint: read-only, returning null for a point of another type.
                return base.GetPoint(index) as MasterStringPoint;
            }
        }
        #endregion

        #region creates
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        unsafe override internal StringTableRecord* CreateNew()
        {

            unsafe
            {
                MXMasterString* cStr;
                // Allocates 124 bytes of raw native memory and runs the native constructor in
                // place. If that constructor throws, the finally deletes the block so nothing
                // leaks; a null allocation is returned without construction.
                cStr = (MXMasterString*)MXMasterString.operatornew(124); 
                bool constructed = false;
                try
                {
                    if (cStr != null)
                        cStr = mdlMXMasterString_constructor(cStr);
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
        /// Because the array is typed for master points, storing another StringPoint in it through
        /// a StringPoint[] reference throws ArrayTypeMismatchException.
        /// </summary>
        override internal StringPoint[] getArray(Int32 numPoints)
        {
            return new MasterStringPoint[numPoints];
        }
        #endregion
    }
}
