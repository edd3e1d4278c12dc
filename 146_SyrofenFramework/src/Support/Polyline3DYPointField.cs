/*
 * Exposes the Y coordinate of each point in a 3D polyline point collection as an editable field,
 * indexed by point position. Values are held in the storage unit. They are converted to the
 * working unit on read and back to storage on write. Indices outside the collection read as 0.0,
 * and writes to them are ignored.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Support
{
    public class Polyline3DYPointField : Polyline3DPointFieldBase
		{
        #region ' Constructors '

        public Polyline3DYPointField(GeometryPolyline3DPointCollection apointcollection, UnitConversionManager.UnitIndex aunitindexStorage) :
		  base(apointcollection, aunitindexStorage)
		  {
		  } // constructor
        #endregion

        #region ' IField (Model) '


        public override string Label
        {
            get { return TextManager.Current["hfs.PolylineYPointFieldYLabel"]; }
            // The label comes from the text manager and cannot be changed. Setting it asserts in
            // debug builds and otherwise does nothing.
            set { System.Diagnostics.Debug.Assert(false); }
        }

        public override int Id 
        {
          get { return _intId; }
        }


        public override double  GetDoubleValue(int aintId)
        {
            // The unboxing cast works only if GetValue returns a boxed double.
            return (double)GetValue(aintId);
        }

        public override object GetValue(int aintId)
        {
          if (((aintId > -1)) && (aintId < PointCollection.Count))
          {
            GeometryPoint3D temppoint3d = PointCollection.Point(aintId);

            return UnitConversionManager.Current.UnitAt(WorkingUnitIndex).ConvertFrom(temppoint3d.Y, UnitConversionManager.Current.UnitAt(StorageUnitIndex));
          }
          else
          {
            return 0.0;
          }
        }

        public override string Name 
        {
          get { return "PolylineYPointField"; }
        }

        public override void  SetValue(int aintId, object avalue)
        {
          if (((aintId > -1)) && (aintId < PointCollection.Count))
          {
            GeometryPoint3D temppoint3d = PointCollection.Point(aintId);
            // avalue must be a boxed double; unboxing any other type, such as an int, throws
            // InvalidCastException. The working-unit value is converted to the storage unit before
            // it is stored.
            temppoint3d.Y = UnitConversionManager.Current.UnitAt(StorageUnitIndex).ConvertFrom((double)avalue, UnitConversionManager.Current.UnitAt(WorkingUnitIndex));

            // The changed point is written back through SetPoint so the collection receives the
            // new Y.
            PointCollection.SetPoint(aintId, temppoint3d);
          }
        }
        #endregion

        #region ' Fields '
        private const int _intId = 2;
        #endregion
    }


}
