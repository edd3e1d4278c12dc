/*
 * Exposes the Z coordinate of each point in a 3D polyline point collection as an editable field
 * and supports bulk edits over all points. Single-point reads and writes convert between storage
 * and working units. They ignore indices outside the collection, which read as 0.0. SetValues
 * converts the given value to a double and returns without changes if that fails or the operation
 * would divide by zero. Otherwise it applies the operation to each point's stored z and writes
 * each point back.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Support
{
    public class Polyline3DZPointField : Polyline3DPointFieldBase, ISelectableField
		{
        #region ' Constructors '

        public Polyline3DZPointField(GeometryPolyline3DPointCollection apointcollection, UnitConversionManager.UnitIndex aunitindexStorage) :
		  base(apointcollection, aunitindexStorage)
		  {
		  } // constructor
        #endregion

        #region ' IField (Model) '

        public override string Label
        {
            get { return TextManager.Current["hfs.PolylineZPointFieldZLabel"]; }
            // The label is fixed; setting it asserts in debug builds and otherwise does nothing.
            set { System.Diagnostics.Debug.Assert(false); }
        }

        public override int Id 
        {
          get { return _intId; }
        }


        public override double  GetDoubleValue(int aintId)
        {
            return (double)GetValue(aintId);
        }

        public override object GetValue(int aintId)
        {
          if (((aintId > -1)) && (aintId < PointCollection.Count))
          {
            GeometryPoint3D temppoint3d = PointCollection.Point(aintId);

            return UnitConversionManager.Current.UnitAt(WorkingUnitIndex).ConvertFrom(temppoint3d.Z, UnitConversionManager.Current.UnitAt(StorageUnitIndex));
          }
          else
          {
            return 0.0;
          }
        }

        public override string Name 
        {
          get { return "PolylineZPointField"; }
        }

        public override void  SetValue(int aintId, object avalue)
        {
          if (((aintId > -1)) && (aintId < PointCollection.Count))
          {
            GeometryPoint3D temppoint3d = PointCollection.Point(aintId);
            // avalue must be a boxed double. The working-unit value is converted to the storage
            // unit before it is stored.
            temppoint3d.Z = UnitConversionManager.Current.UnitAt(StorageUnitIndex).ConvertFrom((double)avalue, UnitConversionManager.Current.UnitAt(WorkingUnitIndex));

            PointCollection.SetPoint(aintId, temppoint3d);
          }
        }

        #endregion

        #region ' ISelectable Methods '
	     
        public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
          // The filter context is not used, so the operation reaches every point rather than a
          // filtered subset.
          SetValues(operation, value);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
          double currentValue = double.NaN;

          try
          {
            currentValue = Convert.ToDouble(value);
          }
          catch (FormatException)
          { }
          catch (InvalidCastException)
          { }
          catch (OverflowException)
          { }

          if (double.IsNaN(currentValue)) return;

          if (operation == SetValuesOperation.Divide && currentValue == 0.0)
          {
            return;
          }

          // The value is applied to the stored z as it is, without the unit conversion that
          // SetValue performs. For example, Add 2.5 turns z values 1 and 4 into 3.5 and 6.5.
          for (int i = 0; i < PointCollection.Count; ++i)
          {
            GeometryPoint3D point = PointCollection.Point(i);
                        
            switch (operation)
            {
                case SetValuesOperation.Add:
                    point.z += currentValue;
                    break;
                case SetValuesOperation.Divide:
                    point.z /= currentValue;
                    break;
                case SetValuesOperation.Multiply:
                    point.z *= currentValue;
                    break;
                case SetValuesOperation.Set:
                    point.z = currentValue;
                    break;
                case SetValuesOperation.Subtract:
                    point.z -= currentValue;
                    break;
            }

            // Every point is written back, even for an operation the switch does not handle, in
            // which case z is unchanged.
            PointCollection.SetPoint(i, point);
          }
        }
        #endregion

        #region ' Fields '
        private const int _intId = 3;

        #endregion
    }
}
