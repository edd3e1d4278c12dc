/*
 * Shared base for the X, Y and Z columns of a point collection. Each column is a real-valued,
 * Geometry-category field that reads coordinates from the collection it was built with. The
 * storage unit is fixed at construction and the working unit can be set later, so subclasses
 * convert between the two on each get and set. Bulk reads and SetValues throw, so callers must go
 * row by row.
 */
using System;
using System.Collections;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
   public abstract class Polyline3DPointFieldBase : IField, IEditField, IUnitizedField
   {
      private GeometryPolyline3DPointCollection m_collectionGeometryPoints;

      public abstract object GetValue(int aintId);
      public abstract double GetDoubleValue(int aintId);
      public abstract int Id { get; }
      public abstract string Label { get; set; }
      public abstract void SetValue(int aintId, object avalue);

      /// <summary>
      /// Both units start as None, and the working unit stays None until the owning collection
      /// assigns it after construction.
      /// </summary>
      private UnitConversionManager.UnitIndex m_unitindexWorking = UnitConversionManager.UnitIndex.None;
      private UnitConversionManager.UnitIndex m_unitindexStorage = UnitConversionManager.UnitIndex.None;

      public Polyline3DPointFieldBase(GeometryPolyline3DPointCollection apointcollection, UnitConversionManager.UnitIndex aunitindexStorage)
      {
         m_collectionGeometryPoints = apointcollection;
         m_unitindexStorage = aunitindexStorage;
      }

      /// <summary>
      /// Notes always read as empty and writes are dropped, as are writes to Category.
      /// </summary>
      public string Notes { get { return string.Empty; } set { } }
      
      public IDictionary GetValues()
      {
         throw new InvalidOperationException("GetValues not supported.");
      }

      public IDictionary GetValues(HmIDCollection ids)
      {
         throw new NotImplementedException();
      }
      
      public virtual string Name { get { return "PolylinePointFieldBase"; } }
      
      public FieldDataType FieldDataType { get { return FieldDataType.Real; } }
      
      public string Category { get { return "Geometry"; } set { } }

      public virtual void SetValues(SetValuesOperation operation, object value)
      {
         throw new InvalidOperationException("SetValues not supported.");
      }
      
      /// <summary>
      /// Boxed 0.0 matches the Real data type and the value subclasses return for out-of-range
      /// rows.
      /// </summary>
      public object DefaultValue { get { return 0.0; } }

      #region IUnitizedField Members
      
      public UnitConversionManager.UnitIndex WorkingUnitIndex
      {
         get
         {
            return m_unitindexWorking;
         }
         set
         {
            m_unitindexWorking = value;
         }
      }
      
      public UnitConversionManager.UnitIndex StorageUnitIndex
      {
         get
         {
            return m_unitindexStorage;
         }
      }

      #endregion
      
      protected GeometryPolyline3DPointCollection PointCollection
      {
         get
         {
            return m_collectionGeometryPoints;
         }
      }
   }
}
