/*
 * Provides the X-coordinate column of a polyline point collection, converting each point's X
 * between its storage unit and the working unit.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    public class Polyline3DXPointField : Polyline3DPointFieldBase
    {
        public Polyline3DXPointField(GeometryPolyline3DPointCollection apointcollection, UnitConversionManager.UnitIndex aunitindexStorage)
            : base(apointcollection, aunitindexStorage)
        {
        }

        #region IField Members

        public override string Label
        {
            get
            {
                return TextManager.Current["hfs.PolylineXPointFieldXLabel"];
            }
            set
            {
            }
        }

        public override int Id
        {
            get
            {
                return 1;
            }
        }

        public override object GetValue(int aintId)
        {
            if (aintId > -1 && aintId < PointCollection.Count)
            {
                GeometryPoint3D point3D = PointCollection.Point(aintId);
                // Reads convert X from the storage unit into the working unit. Ids outside 0 to
                // Count-1 yield 0.0 instead of throwing.
                return UnitConversionManager.Current.UnitAt(WorkingUnitIndex).ConvertFrom(point3D.X, UnitConversionManager.Current.UnitAt(StorageUnitIndex));
            }
            return 0.0;
        }

        public override double GetDoubleValue(int aintId)
        {
            return (double)GetValue(aintId);
        }
        #endregion

        #region IEditField Members

        public override string Name
        {
            get
            {
                return "PolylineXPointField";
            }
        }

        public override void SetValue(int aintId, object avalue)
        {
            if (aintId > -1 && aintId < PointCollection.Count)
            {
                GeometryPoint3D point3D = PointCollection.Point(aintId);
                // Writes convert the other way, from the working unit into the storage unit. The
                // value must be a boxed double or the cast throws. Out-of-range ids are silently
                // ignored.
                point3D.X = UnitConversionManager.Current.UnitAt(StorageUnitIndex).ConvertFrom((double)avalue, UnitConversionManager.Current.UnitAt(WorkingUnitIndex));
                PointCollection.SetPoint(aintId, point3D);
            }
        }

        #endregion
    }
}
