/*
 * Exposes the Y coordinate of each point in a polygon point collection, with unit conversion on
 * every access. Id 2 pairs it with the X field, which uses Id 1, over the same collection.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Framework.Support
{
    public class PolygonYPointField : PolygonPointFieldBase
    {
        public PolygonYPointField(GeometryPolygonPointCollection apointcollection, 
                                    UnitConversionManager.UnitIndex aunitindexStorage): base(apointcollection, aunitindexStorage)
        {
        }

        public override string Label
        {
            get { return TextManager.Current["hfs.PolygonYPointFieldYLabel"]; }
            set {  }
        }

        public override int Id
        {
            get { return 2; }
        }

        public override object GetValue(int aintId)
        {
            // Valid ids run from 0 to Count - 1. Any other id, such as -1 or Count, gives 0.0 and
            // no exception.
            if (aintId > -1 && aintId < PointCollection.Count)
            {
                GeometryPoint point = PointCollection.Point(aintId);
                // The stored Y is in the storage unit. ConvertFrom turns it into the current
                // working unit.
                return UnitConversionManager.Current.UnitAt(WorkingUnitIndex).ConvertFrom(point.Y, UnitConversionManager.Current.UnitAt(StorageUnitIndex));
            }
            else
            {
                return 0.0;
            }

        }
        
        public override double GetDoubleValue(int aintId)
        {
            // Unboxing works only because both branches of GetValue produce a double. The fallback
            // is the literal 0.0.
            return (double)GetValue(aintId);
        }

        public override string Name
        {
            get { return "PolygonYPointField"; }
        }

        public override void SetValue(int aintId, object avalue)
        {
            // Ids outside the collection are ignored, with no write and no error.
            if (aintId > -1 && aintId < PointCollection.Count)
            {
                GeometryPoint point = PointCollection.Point(aintId);
                // The incoming value must be a boxed double. It is converted from the working unit
                // back to the storage unit before it is stored.
                point.Y = UnitConversionManager.Current.UnitAt(StorageUnitIndex).ConvertFrom((double)avalue, UnitConversionManager.Current.UnitAt(WorkingUnitIndex));
                    
                // The point with its new Y is written back at the same index.
                PointCollection.SetPoint(aintId, point);
            }
        }

    }
}
