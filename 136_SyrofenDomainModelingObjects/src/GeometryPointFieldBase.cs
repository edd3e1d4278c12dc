using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects
{
   #region GeometryPointFieldBase abstract class

   /// <summary>
   /// Field that stores one point per element as encoded bytes in the storage unit. Every read
   /// converts X and Y to the working unit, and every write converts them back first.
   /// </summary>
   public abstract class GeometryPointFieldBase: GeometryFieldBase, IGeometryPointField
   {
      /// <summary>
      /// Gets the value of a field, returned as an <see cref="object"/>
      /// </summary>
      /// <param name="elementID">The ID of the Model Element from which to retrieve the field value</param>
      /// <returns>The Value of the field</returns>
      public override Object GetValue(int elementID)
      {
         return GetPoint(elementID);
      }

      /// <summary>
      /// Sets the value for a field
      /// </summary>
      /// <param name="elementID">The ID of the Model Element for which to set the field's value</param>
      /// <param name="value">The Value to set</param>
      public override void SetValue(int elementID, Object value)
      {
         SetPoint(elementID, (GeometryPoint)value);
      }

      /// <summary>
      /// Get a dictionary of Model Element IDs and their values;
      /// Only applies to fields that have one value per Model Element.
      /// </summary>
      public override System.Collections.IDictionary GetValues()
      {
         IHmIDToObjectDictionary rawDic = (IHmIDToObjectDictionary)base.GetValues();
         IHmIDToObjectDictionary pointDic = new HmIDToObjectHashtable(rawDic.Count);

         IHmIDToObjectDictionaryEnumerator dicEnum = rawDic.GetEnumerator();

         // When both units are the same, the points are decoded without any conversion.
         if (StorageUnitIndex == WorkingUnitIndex)
         {
            while (dicEnum.MoveNext())
            {
               pointDic.Add(dicEnum.Int32Key, GeometryLibraryEx.ReadPoint((byte[])dicEnum.Value));
            }
         }
         else   // data storage in different unit than working
         {
            Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            while (dicEnum.MoveNext())
            {
               GeometryPoint point = GeometryLibraryEx.ReadPoint((byte[])dicEnum.Value);
               // Storage to working is the reverse of the write path. A value written and then
               // read returns in the working unit it was given in.
               point.X = workingUnit.ConvertFrom(point.X, storageUnit);
               point.Y = workingUnit.ConvertFrom(point.Y, storageUnit);

               pointDic.Add(dicEnum.Int32Key, point);
            }
         }

         return pointDic;
      }

      /// <summary>
      /// Writes one point, encoded once, through the base operation. The point is converted to the
      /// storage unit before it is encoded.
      /// </summary>
      public override void SetValues(SetValuesOperation operation, Object value)
      {
         GeometryPoint point = (GeometryPoint)value;
         byte[] byteData;

         if( StorageUnitIndex != WorkingUnitIndex )
         {
            Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            // Working to storage, so the bytes always hold storage-unit coordinates.
            point.X = storageUnit.ConvertFrom(point.X, workingUnit);
            point.Y = storageUnit.ConvertFrom(point.Y, workingUnit);
         }

         byteData = GeometryLibraryEx.WritePoint(point);

         base.SetValues(operation, byteData);
      }

      /// <summary>
      /// Get a point value for the field
      /// </summary>
      /// <param name="id">The ID of the Model Element from which to retrieve the point</param>
      /// <returns>The Field's GeometryPoint</returns>
      public GeometryPoint GetPoint(int id)
      {
         // The read goes to the record of AlternativeID(). Subclasses that override it redirect
         // every read and write here.
         byte[] dataBytes = ((byte[])AlternativeRecordDataBroker.GetValue(id,
                                                                          AlternativeID(),
                                                                          Id));
         // An element with no stored bytes reads as (0,0). Callers get the origin, not null.
         if(dataBytes == null)
         {
            return new GeometryPoint(0,0);
         }

         GeometryPoint point = GeometryLibraryEx.ReadPoint(dataBytes);

         if( StorageUnitIndex != WorkingUnitIndex )   // data is stored in different unit than working
         {
            Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            point.X = workingUnit.ConvertFrom(point.X, storageUnit);
            point.Y = workingUnit.ConvertFrom(point.Y, storageUnit);
         }

         return point;
      } // GetPoint

      /// <summary>
      /// Set a point value for the field
      /// </summary>
      /// <param name="id">The ID of the Model Element for which to set the point</param>
      /// <param name="point">The GeometryPoint to set</param>
      public virtual void SetPoint(int id, GeometryPoint point)
      {
         // Logged before conversion or storage, using only the element ID.
         LogSetValueContext(id);

         if( StorageUnitIndex != WorkingUnitIndex )   // data is shown in different unit than storage
         {
            Unit currentUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            // From here on, point holds storage-unit coordinates.
            point.X = storageUnit.ConvertFrom(point.X, currentUnit);
            point.Y = storageUnit.ConvertFrom(point.Y, currentUnit);
         }

         byte[] dataBytes = GeometryLibraryEx.WritePoint(point);

         AlternativeRecordDataBroker.SetValue(id,
           AlternativeID(),
           Id,
           false,
           dataBytes);

         // Receives the point after it was converted to the storage unit.
         UpdateBoundingBox(new GeometryPoint[] { point });
      } // SetPoint

      /// <summary>
      /// Initializes a new instance of the GeometryPointFieldBase class
      /// </summary>
      /// <param name="domainDataSet">The DomainDataSet to which the Field belongs</param>
      /// <param name="fieldType">The FieldType to which the field manager corresponds</param>
      /// <param name="domainElementType">The DomainElementType of the Model Element the field belongs to</param>
      /// <param name="alternativeRecordDataBroker">The AlternativeRecordDataBroker for retreiving/storing data.</param>
      public GeometryPointFieldBase(IDomainDataSet domainDataSet,
                                    IFieldType fieldType,
                                    IDomainElementType domainElementType,
                                    IAlternativeRecordDataBroker alternativeRecordDataBroker)
         :base(domainDataSet,
               fieldType,
               domainElementType,
               alternativeRecordDataBroker)
      { }

      #region Abstract, implementation defined

      /// <summary>
      /// Tells the base class that this field holds point geometry.
      /// </summary>
      protected override wkbGeometryType GeometryType
      {
         get { return wkbGeometryType.wkbPoint; }
      }

      #endregion
   }
   #endregion GeometryPointFieldBase abstract class
}
