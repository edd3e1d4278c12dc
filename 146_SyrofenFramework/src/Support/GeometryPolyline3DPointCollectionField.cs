/*
 * Presents a polyline geometry field as a text-typed field whose value for each id is a point
 * collection. GetValue builds a new GeometryPolyline3DPointCollection from the stored points on
 * every call, carrying over the storage and working units. SetValue writes a collection's points
 * back through SetPoints. An empty collection is replaced by the default value, which starts as
 * two origin points.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
   public class GeometryPolyline3DPointCollectionField : IField, IEditField
   {
      public GeometryPolyline3DPointCollectionField(IGeometryPolyline3DField afieldGeometryPolyline)
      {
         Polyline3DField = afieldGeometryPolyline;
      }

      public object GetValue(int id)
      {
         GeometryPoint3D[] points3D = (GeometryPoint3D[])Polyline3DField.GetValue(id);
         // A new wrapper is created on each call, so edits made to it reach storage only when it
         // is passed back to SetValue.
         return new GeometryPolyline3DPointCollection(points3D, Polyline3DField.StorageUnitIndex, Polyline3DField.WorkingUnitIndex);
      }

      public int Id
      {
         get
         {
            return Polyline3DField.Id;
         }
      }

      public string Notes
      {
         get
         {
            return Polyline3DField.Notes;
         }

         set
         {
            Polyline3DField.Notes = value;
         }
      }

      public IDictionary GetValues()
      {
         return null;
      }

      public IDictionary GetValues(HmIDCollection ids)
      {
         return null;
      }

      public string Name
      {
         get
         {
            return Polyline3DField.Name;
         }
      }

      public FieldDataType FieldDataType
      {
         get
         {
            return FieldDataType.Text;
         }
      }

      public string Label
      {
         get
         {
            return TextManager.Current["domainGeometryFieldLabel"];
         }

         set
         {
         }
      }

      public string Category
      {
         get
         {
            return Polyline3DField.Category;
         }

         set
         {
         }
      }

      public void SetValues(SetValuesOperation operation, object value)
      {
         throw new InvalidOperationException("SetValues not supported.");
      }

      public void SetValue(int id, object value)
      {
         if (value is GeometryPolyline3DPointCollection)
         {
            if (((GeometryPolyline3DPointCollection)value).Count > 0)
            {
               // Before writing, the currently stored points are captured as the collection
               // DefaultValue returns from then on. A later empty write therefore restores the
               // previous geometry rather than two origin points.
               DefaultGeometryCollection = (GeometryPolyline3DPointCollection)this.GetValue(id);
               Polyline3DField.SetPoints(id, ((GeometryPolyline3DPointCollection)value).GeometryPoints3D());
            }
            else
            {
               // We need a lat + long for each + possible vertical.
               Polyline3DField.SetPoints(id, ((GeometryPolyline3DPointCollection)this.DefaultValue).GeometryPoints3D());
            }
            return;
         }

         // Any other value type, including a bare point array, throws here. A null value throws
         // NullReferenceException from GetType instead.
         throw new InvalidOperationException("Unexpected value in SetValue: " + value.GetType().ToString());
      }

      public object DefaultValue
      {
         get
         {
            // Built only once, and only if no earlier SetValue has captured a collection. The
            // two-point default carries no units, and the same instance is returned on every read.
            if (DefaultPoints3D == null && DefaultGeometryCollection == null)
            {
               // We need a lat + long for each + possible vertical.
               DefaultPoints3D = new GeometryPoint3D[] { new GeometryPoint3D(0, 0, 0), new GeometryPoint3D(0, 0, 0) };
               DefaultGeometryCollection = new GeometryPolyline3DPointCollection(DefaultPoints3D, UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);
            }

            return DefaultGeometryCollection;
         }
      }

      private IGeometryPolyline3DField Polyline3DField { get; set; }
      private GeometryPoint3D[] DefaultPoints3D { get; set; }
      private GeometryPolyline3DPointCollection DefaultGeometryCollection { get; set; }
   }
}
