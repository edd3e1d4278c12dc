/*
 * Defines a string point that carries a bearing and an offset on top of the base StringPoint
 * coordinates and disposition.
 */
using System.Security.Permissions;
using Bentley.Geometry;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// Each constructor forwards the point data to the matching StringPoint constructor.
    /// </summary>
    public class InterfaceStringPoint : StringPoint 
    {

        double _bearing ;
        double _offset ;
        public InterfaceStringPoint(StringPoint pt, double bearing, double offset)
            : base(pt)
        {
            _bearing =  bearing ;
            _offset = offset;
        }

        public InterfaceStringPoint(DPoint3d pt, DiscoType disco, double bearing, double offset)
            : base(pt,disco)
        {
            _bearing =  bearing ;
            _offset = offset;
        }

        public InterfaceStringPoint(DPoint3d pt, double bearing, double offset)
            : base(pt)
        {
            _bearing =  bearing ;
            _offset = offset;
        }

        public InterfaceStringPoint(double x, double y, double z, DiscoType disco, double bearing, double offset)
            : base(x, y, z, disco)
        {
            _bearing =  bearing ;
            _offset = offset;
        }

        /// <summary>
        /// The constructors that take no bearing or offset leave both at 0, the default for double.
        /// </summary>
        public InterfaceStringPoint(double x, double y, double z, DiscoType disco)
            : base(x, y, z, disco)
        {
        }

        public InterfaceStringPoint(double x, double y, double z)
            : base(x, y, z)
        {
        }



        public InterfaceStringPoint()
            : base()
        {
        }
        /// <summary>
        /// Fills in the base coordinates and disposition through the four-argument overload, then
        /// adds the bearing and offset, all through ref so the caller gets every value in one call.
        /// </summary>
        internal void GetValues(ref double x, ref double y, ref double z, ref DiscoType disco, ref double bearing, ref double offset)
        {
            GetValues(ref x, ref y, ref z, ref disco);
            bearing = this._bearing;
            offset = this._offset;
        }
        #region Properties
        public double Bearing
        {
            get { return this._bearing; }
            set { this._bearing = value; }
        }
        public double Offset
        {
            get { return this._offset; }
            set { this._offset = value; }
        }
        #endregion
    }
}
