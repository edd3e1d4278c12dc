/*
 * Exposes a derived integer column that reports how many items the wrapped collection field holds
 * for a given id. It borrows id, notes, label and category from that field and appends "Count" to
 * its name. Writes to notes, label and category are ignored.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
   public class GeometryPolyline3DPointCollectionCountField : IField
   {
      public GeometryPolyline3DPointCollectionCountField(IField collectionField)
      {
         CollectionField = collectionField;
      }

      public object GetValue(int id)
      {
         // The wrapped field's value must implement ICollectionFieldListManager or this cast
         // throws. For a polyline field, this builds a fresh point collection just to read its
         // Count.
         return ((ICollectionFieldListManager)CollectionField.GetValue(id)).Count;
      }

      public int Id
      {
         get
         {
            return CollectionField.Id;
         }
      }

      public string Notes
      {
         get
         {
            return CollectionField.Notes;
         }

         set
         {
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
            return CollectionField.Name + "Count";
         }
      }

      public FieldDataType FieldDataType
      {
         get
         {
            return FieldDataType.Integer;
         }
      }

      public string Label
      {
         get
         {
            return CollectionField.Label;
         }

         set
         {
         }
      }

      public string Category
      {
         get
         {
            return CollectionField.Category;
         }

         set
         {
         }
      }

      private IField CollectionField { get; set; }
   }
}
