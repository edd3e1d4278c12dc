/*
 * Supplies the values for one graph series over time. GetValuesImpl asks the result field for the
 * series' values using the series Id and its scenario. GetValues then converts every entry from
 * storage units to view units in place and returns that same array.
 */
using System;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;

using Syrofen.Domain.ModelingObjects.Water;


namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
   public class EnergyCostsTimeDetailsGraphFieldDefinition : UnitizedGraphFieldDefinitionBase
   {
      public EnergyCostsTimeDetailsGraphFieldDefinition(AxisType axisType, IGraphModel graphModel, IUnitizedField unitizedField, NumericFormatter formatter)
         : base(axisType, graphModel, unitizedField, formatter) { }

      public override System.Array GetValues(IGraphSeriesModel graphSeriesModel)
      {
         #region Convert from storage units to view units.

         Array valueArray = GetValuesImpl(graphSeriesModel);

         // The result is handled either as double[] or as object[]; any other array type makes the
         // cast in the else branch throw.
         if (valueArray is double[])
         {
            double[] valueDoubleArray = (double[])valueArray;
            for (int i = 0; i < valueDoubleArray.Length; i++)
            {
               valueDoubleArray[i] = NumericConversionHandler.ViewDoubleFromStorageDouble(valueDoubleArray[i]);
            }
         }
         else
         {
            object[] valueObjectArray = (object[])valueArray;
            for (int i = 0; i < valueObjectArray.Length; i++)
            {
               // Each entry is unboxed as a double, so a null or non-double element throws
               // InvalidCastException or NullReferenceException instead of being skipped.
               valueObjectArray[i] = NumericConversionHandler.ViewDoubleFromStorageDouble((double)valueObjectArray[i]);
            }
         }
         #endregion

         return valueArray;
      }


      protected override Array GetValuesImpl(IGraphSeriesModel graphSeriesModel)
      {
         // Requires Field to be a ResultTimeVariantFieldBase and the series to be a
         // ScenarioGraphSeriesModel, since both casts throw otherwise.
         return ((ResultTimeVariantFieldBase)Field).GetValuesOverTime(graphSeriesModel.Id,
                                                           ((ScenarioGraphSeriesModel)graphSeriesModel).ScenarioID);
      }
   }
}
