/*
 * Stores polygon geometry as arrays of rings of points, encoded to bytes by GeometryLibraryEx.
 * Coordinates are converted between working and storage units on each read and write whenever the
 * two unit indexes differ. The object-typed IField members forward to GetRings and SetRings, while
 * the bulk GetValues and SetValues wrap the base byte-level versions. SetRings also recomputes a
 * companion scaled-area value from the first ring and widens the bounding box with that ring.
 * RefreshScaledAreas recomputes areas for rings that were already read.
 */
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
   #region GeometryPolygonFieldBase abstract class

   public abstract class GeometryPolygonFieldBase: GeometryFieldBase, IGeometryPolygonField
   {
      #region IField members

      public override Object GetValue(int elementID)
      {
         return GetRings(elementID);
      }

      public override void SetValue(int elementID, Object value)
      {
         // Throws InvalidCastException unless value is a GeometryPoint[][].
         SetRings(elementID, (GeometryPoint[][])value);
      }

      public override System.Collections.IDictionary GetValues()
      {
         // The base returns encoded byte arrays keyed by element ID; each is decoded into a new
         // table sized to match.
         IHmIDToObjectDictionary rawDic = (IHmIDToObjectDictionary)base.GetValues();
         IHmIDToObjectDictionary ringsDic = new HmIDToObjectHashtable(rawDic.Count);

         IHmIDToObjectDictionaryEnumerator dicEnum = rawDic.GetEnumerator();

         if (StorageUnitIndex == WorkingUnitIndex)
         {
            while (dicEnum.MoveNext())
            {
               ringsDic.Add(dicEnum.Int32Key, GeometryLibraryEx.ReadRings((byte[])dicEnum.Value));
            }
         }
         else   // data storage in different unit than working
         {
            // Both units are fetched once and reused for every element in the loop.
            Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            while (dicEnum.MoveNext())
            {
               GeometryPoint[][] rings = GeometryLibraryEx.ReadRings((byte[])dicEnum.Value);

               for (int i = 0; i < rings.Length; i++)
               {
                  for (int j = 0; j < rings[i].Length; j++)
                  {
                     // Converts each vertex in place, from storage to working units, inside the
                     // freshly decoded arrays.
                     rings[i][j].X = workingUnit.ConvertFrom(rings[i][j].X, storageUnit);
                     rings[i][j].Y = workingUnit.ConvertFrom(rings[i][j].Y, storageUnit);
                  }
               }

               ringsDic.Add(dicEnum.Int32Key, rings);
            }
         }

         return ringsDic;
      }

      public override void SetValues(SetValuesOperation operation, Object value)
      {
         // Conversion below writes into the caller's arrays, so after the call pointData holds
         // storage-unit coordinates.
         GeometryPoint[][] pointData = (GeometryPoint[][])value;
         byte[] byteData;

         if (StorageUnitIndex != WorkingUnitIndex)
         {
            Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            for (int i = 0; i < pointData.Length; i++)
            {
               for (int j = 0; j < pointData[i].Length; j++)
               {
                  pointData[i][j].X = storageUnit.ConvertFrom(pointData[i][j].X,
                                                              workingUnit);
                  pointData[i][j].Y = storageUnit.ConvertFrom(pointData[i][j].Y,
                                                              workingUnit);
               }
            }
         }

         // A single encoded byte array is passed, together with operation, to the base.
         byteData = GeometryLibraryEx.WriteRings(pointData);

         base.SetValues(operation, byteData);
      }

      #endregion

      #region IGeometryPolygonField members

      public GeometryPoint[][] GetRings(int id)
      {
         // Reads this element's bytes for the current alternative, decodes them, then converts in
         // place if the units differ.
         byte[] dataBytes = ((byte[])AlternativeRecordDataBroker.GetValue(id,
                                                                          AlternativeID(),
                                                                          Id));
         GeometryPoint[][] rings = GeometryLibraryEx.ReadRings(dataBytes);

         if (StorageUnitIndex != WorkingUnitIndex)    // data is stored in a different unit than working
         {
            Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            for (int i = 0; i < rings.Length; i++)
            {
               for (int j = 0; j < rings[i].Length; j++)
               {
                  rings[i][j].X = workingUnit.ConvertFrom(rings[i][j].X, storageUnit);
                  rings[i][j].Y = workingUnit.ConvertFrom(rings[i][j].Y, storageUnit);
               }
            }
         }

         return rings;
      }

      public void SetRings(int id, GeometryPoint[][] rings)
      {
         LogSetValueContext(id);

         // With equal units the caller's array is encoded directly. Otherwise a new array of new
         // storage-unit points is built, which leaves the caller's rings unaltered.
         GeometryPoint[][] workingUnitRings = rings;
         if (StorageUnitIndex != WorkingUnitIndex)  // data is in a different unit than storage
         {
            workingUnitRings = new GeometryPoint[rings.Length][];

            Unit workingUnit = UnitConversionManager.Current.UnitAt(WorkingUnitIndex);
            Unit storageUnit = UnitConversionManager.Current.UnitAt(StorageUnitIndex);

            for (int i = 0; i < rings.Length; i++)
            {
               workingUnitRings[i] = new GeometryPoint[rings[i].Length];

               for (int j = 0; j < rings[i].Length; j++)
               {
                  workingUnitRings[i][j] = new GeometryPoint(
                           storageUnit.ConvertFrom(rings[i][j].X, workingUnit),
                           storageUnit.ConvertFrom(rings[i][j].Y, workingUnit));
               }
            }
         }

         byte[] dataBytes = GeometryLibraryEx.WriteRings(workingUnitRings);

         AlternativeRecordDataBroker.SetValue(id,
           AlternativeID(),
           Id,
           false,
           dataBytes);

         // The area follows the write. The bounding box is widened with the caller's first ring
         // only, and an empty ring array skips that step.
         RefreshScaledArea(id, workingUnitRings);
         if (rings.Length > 0)
         {
            UpdateBoundingBox(rings[0]);
         }
      }

      private void RefreshScaledArea(int id, GeometryPoint[][] rings)
      {
         // With no rings nothing is written, so any earlier area stays. Otherwise an area is
         // always written: 0 when the first ring has three or fewer points.
         if(rings.Length == 0)
         {
            return;
         }

         double area = 0;
         
         if (rings[0].Length > 3)  // need at least four points for a closed polygon
         {
            // The first ring is copied into an array one longer, with the first point repeated at
            // the end; a 4-point ring becomes 5 entries with entry 4 equal to entry 0. Later rings
            // do not affect the area.
            GeometryPoint[] closedPoints = new GeometryPoint[rings[0].Length + 1];
            for (int i = 0; i < rings[0].Length; i++)
            {
               closedPoints[i] = rings[0][i];
            }
            closedPoints[closedPoints.Length - 1] = closedPoints[0];      // close the polygon

            area = MathLibrary.CalculatePolygonArea(closedPoints);
         }
            
         // Stored through AlternativeRecord() with WorkingUnitIndex as the unit index, so in
         // alternative subclasses it lands in the active alternative's record.
         AlternativeRecord().SetValue(id,
                                       ScaledAreaFieldTypeID,
                                       WorkingUnitIndex,
                                       area);
      } // RefreshScaledArea

      public void RefreshScaledAreas(IHmIDToObjectDictionary valuesDic)
      {
         // Each value must be a GeometryPoint[][], such as those from GetValues; no unit
         // conversion is done here.
         IHmIDToObjectDictionaryEnumerator dicEnum = valuesDic.GetEnumerator();
         while (dicEnum.MoveNext())
         {
            RefreshScaledArea(dicEnum.Int32Key, (GeometryPoint[][])dicEnum.Value);
         }
      }
      #endregion IGeometryPolygonField members
      
      /// <summary>
      /// Initializes a new instance of the GeometryPolygonFieldBase class
      /// </summary>
      /// <param name="domainDataSet">The DomainDataSet to which the Field belongs</param>
      /// <param name="fieldType">The FieldType to which the field manager corresponds</param>
      /// <param name="domainElementType">The DomainElementType of the Model Element the field belongs to</param>
      /// <param name="alternativeRecordDataBroker">The AlternativeRecordDataBroker for retreiving/storing data.</param>
      public GeometryPolygonFieldBase(IDomainDataSet domainDataSet,
                                      IFieldType fieldType,
                                      IDomainElementType domainElementType,
                                      IAlternativeRecordDataBroker alternativeRecordDataBroker)
         :base(domainDataSet,
               fieldType,
               domainElementType,
               alternativeRecordDataBroker)
      { }

      #region Abstract, implementation defined

      protected override wkbGeometryType GeometryType
      {
         get { return wkbGeometryType.wkbPolygon; }
      }

      #endregion

      #region FieldType IDs

      /// <summary>
      /// Cached scaled-area field type ID. A value of 0 marks it as unresolved, so the ID is looked
      /// up by name on first access.
      /// </summary>
      int scaledAreaFieldTypeID;

      int ScaledAreaFieldTypeID
      {
         get
         {
            if (scaledAreaFieldTypeID == 0)
            {
               scaledAreaFieldTypeID = AlternativeType.FieldType("HMIGeometryScaledArea").Id;
            }
            return scaledAreaFieldTypeID;
         }
      }
      #endregion
   }
   #endregion GeometryPolygonFieldBase abstract class
}
