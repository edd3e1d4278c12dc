/*
 * Wraps a polyline's array of 3D points as an editable, grid-style list whose rows are points and
 * whose three columns are X, Y and Z fields. Those fields read and write through Point and
 * SetPoint. The constructor copies the incoming array into an internal list, so inserts, deletes
 * and edits change only that list until GeometryPoints3D returns a new array. SupportedFields
 * builds the column fields lazily, and Field also triggers it. Each field gets the storage unit at
 * construction and the working unit right after.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    public class GeometryPolyline3DPointCollection : ICollectionFieldListManager
    {
        public GeometryPolyline3DPointCollection(GeometryPoint3D[] points3D, UnitConversionManager.UnitIndex aunitindexStorage, UnitConversionManager.UnitIndex aunitindexWorking)
        {
            _UnitIndexWorking = aunitindexWorking;
            _UnitIndexStorage = aunitindexStorage;

            Points3D = points3D;
            LoadPoints3D();
        }

        public IField Field(String astringName)
        {
            // Only X and Y are checked, but SupportedFields creates all three together, so Z is
            // set whenever they are.
            if (XPointField == null || YPointField == null)
                SupportedFields();
            // A name that matches none of the three column names returns null rather than
            // throwing.
            switch (astringName)
            {
                case "PolylineXPointField":
                    return XPointField;
                case "PolylineYPointField":
                    return YPointField;
                case "PolylineZPointField":
                    return ZPointField;
                default:
                    return null;
            }
        }

        public int Count => Points3DList.Count;
        public void Clear() => Points3DList.Clear();

        public int Insert(int position)
        {
            // New rows start at the origin. The return value is the new row count, not the
            // inserted index, and position may equal Count to append.
            Points3DList.Insert(position, new GeometryPoint3D(0, 0, 0));
            return Count;
        }

        public void Delete(int id)
        {
            Points3DList.RemoveAt(id);
        }

        public FieldCollection SupportedFields()
        {
            if (_FieldCollectionInternal == null)
            {
                // Capacity 3 matches the X, Y and Z fields added below. The collection is created
                // once and reused.
                _FieldCollectionInternal = new FieldCollection(3);
                XPointField = new Polyline3DXPointField(this, _UnitIndexStorage);
                XPointField.WorkingUnitIndex = _UnitIndexWorking;
                _FieldCollectionInternal.Add(XPointField);

                YPointField = new Polyline3DYPointField(this, _UnitIndexStorage);
                YPointField.WorkingUnitIndex = _UnitIndexWorking;
                _FieldCollectionInternal.Add(YPointField);

                ZPointField = new Polyline3DZPointField(this, _UnitIndexStorage);
                ZPointField.WorkingUnitIndex = _UnitIndexWorking;
                _FieldCollectionInternal.Add(ZPointField);
            }

            return _FieldCollectionInternal;
        }

        public int Add()
        {
            Points3DList.Add(new GeometryPoint3D(0, 0, 0));
            return Count;
        }

        // Used by both the grid and the field editor, which has to do it's own unit conversions.
        public GeometryPoint3D Point(int aintId)
        {
            return Points3DList[aintId];
        }

        public GeometryPoint3D[] GeometryPoints3D()
        {
            return Points3DList.ToArray();
        }

        public void SetPoint(int aintId, GeometryPoint3D apoint3D)
        {
            Points3DList[aintId] = apoint3D;
        }

        public void SetPoints(GeometryPoint3D[] apoints3D)
        {
            // Replaces the list with a copy of the given array, while Points3D keeps the array
            // from construction.
            Points3DList = new List<GeometryPoint3D>(apoints3D);
        }

        private void LoadPoints3D()
        {
            // TestUnitLauncher needs access to this object to be able to delete points from the collection. 
            // Without this code seeded points would be lost.
            if (TestUnitPermission.IsTestUnitRunning() && Points3D == null)
            {
                // Outside a test run, a null array reaches the List constructor, which throws
                // ArgumentNullException.
                Points3D = new GeometryPoint3D[0];
            }
            Points3DList = new List<GeometryPoint3D>(Points3D);
        }

        private FieldCollection _FieldCollectionInternal;
        private UnitConversionManager.UnitIndex _UnitIndexWorking = UnitConversionManager.UnitIndex.None;
        private UnitConversionManager.UnitIndex _UnitIndexStorage = UnitConversionManager.UnitIndex.None;
        private GeometryPoint3D[] Points3D { get; set; }
        private List<GeometryPoint3D> Points3DList { get; set; }
        private Polyline3DXPointField XPointField { get; set; }
        private Polyline3DYPointField YPointField { get; set; }
        private Polyline3DZPointField ZPointField { get; set; }
    }
}
