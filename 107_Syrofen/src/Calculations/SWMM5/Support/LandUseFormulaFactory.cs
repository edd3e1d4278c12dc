/*
 * Builds washoff and build-up formula objects from the rows of a field-list collection, one object
 * per row index. GetValue, an extension on ICollectionFieldListManager, reads a named field at a
 * row, optionally in a requested unit. Each public method maps every index to a private per-row
 * builder, which reads the row's function-type enum and switches to the matching formula class.
 * Time-series build-up rows also walk a nested collection to add their points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
   public static class LandUseFormulaFactory
   {
      public static object GetValue(this ICollectionFieldListManager collection, string fieldName, int index, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
      {
         // Passing None reads the value in whatever unit the field is currently working in.
         if (unit == UnitConversionManager.UnitIndex.None)
         {
            return collection.Field(fieldName).GetValue(index);
         }
         // If the field does not implement IUnitizedField, this cast gives null and the next line
         // throws a NullReferenceException. Setting WorkingUnitIndex changes the field object
         // before the read.
         var unitField = collection.Field(fieldName) as IUnitizedField;
         unitField.WorkingUnitIndex = unit;
         return unitField.GetValue(index);
      }

      public static IEnumerable<Washoff> GetWashoffFormulasFromCollection(ICollectionFieldListManager collection, UnitConversionManager.UnitIndex flowUnit)
      {
         int count = collection.Count;
         // Select is deferred: Count is captured now, but the rows are read, and unknown types
         // throw, only when the result is enumerated, and again on each enumeration.
         return Enumerable.Range(0, count).Select(index => GetWashoffFormuala(collection, index, flowUnit));
      }

      private static Washoff GetWashoffFormuala(ICollectionFieldListManager collection, int index, UnitConversionManager.UnitIndex flowUnit)
      {
         // All six values are read for every row, whatever the function type. The casts unbox, so
         // a value stored as another boxed type throws InvalidCastException.
         var funcType = (WashoffFunctEnum)collection.GetValue("WashoffFunct", index);
         var pollut = (int?)collection.GetValue("WashoffCollection_WashoffPollutant", index);
         // Both efficiencies are read in PercentPercent, while the coefficient and exponent come
         // in the field's current unit.
         var cleanEff = (double)collection.GetValue("WashoffCollection_WashoffCleaningEff", index, UnitConversionManager.UnitIndex.PercentPercent);
         var removalEff = (double)collection.GetValue("WashoffCollection_WashoffRemovalEff", index, UnitConversionManager.UnitIndex.PercentPercent);
         var washoffCoeff = (double)collection.GetValue("WashoffCollection_WashoffCoeff", index);
         var washoffExp = (double)collection.GetValue("WashoffCollection_WashoffExp", index);
         switch (funcType)
         {
            case WashoffFunctEnum.EmcFunctType:
               // The EMC form takes no exponent, while the exponential and rating-curve forms take
               // identical argument lists.
               return new WashoffEMC(removalEff, cleanEff, washoffCoeff, pollut, flowUnit);
            case WashoffFunctEnum.ExponentialFunctType:
               return new WashoffExponential(removalEff, cleanEff, washoffCoeff, washoffExp, pollut, flowUnit);
            case WashoffFunctEnum.RatingCurveFunctType:
               return new WashoffRatingCurve(removalEff, cleanEff, washoffCoeff, washoffExp, pollut, flowUnit);
            // Through the deferred Select, this exception surfaces only when the offending row is
            // enumerated.
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      public static IEnumerable<BuildUp> GetBuildUpFormulasFromCollection(ICollectionFieldListManager collection, UnitConversionManager.UnitSystemIndex unitSystem)
      {
         var count = collection.Count;
         // Follows the same deferred pattern as the washoff path, so each enumeration rebuilds the
         // objects from the collection.
         return Enumerable.Range(0, count).Select(index => GetBuildUpFormula(collection, index, unitSystem));
      }

      private static BuildUp GetBuildUpFormula(ICollectionFieldListManager collection, int index, UnitConversionManager.UnitSystemIndex unitSystem)
      {
        var funcType = (BuildupFunctEnum)collection.GetValue("BuildupFunct", index);
         // Exponential and power rows read the rate constant, and power rows also read the power
         // constant. Saturation rows read the half-saturation constant instead of a rate, and
         // no-build-up rows read only the pollutant.
         switch (funcType)
         {
            case BuildupFunctEnum.ExponentialBuildupFunctType:
               return new ExponentialBuildUpFunction((double) collection.GetValue("BuildupCollection_MaximumBuildup", index),
                  (double) collection.GetValue("BuildupCollection_BuildupRateConst", index),
                  (BldupNormalizerEnum) collection.GetValue("BldupNormalizer", index), unitSystem, 
                  (int?)collection.GetValue("BuildupCollection_BuildupPollutant", index));
            case BuildupFunctEnum.PowerBuildupFunctType:
               return new PowerBuildUpFunction((double) collection.GetValue("BuildupCollection_MaximumBuildup", index),
                  (double) collection.GetValue("BuildupCollection_BuildupRateConst", index), (double) collection.GetValue("PowerBuildupFunctType_PowerConst", index),
                  (BldupNormalizerEnum) collection.GetValue("BldupNormalizer", index),
                  unitSystem, (int?) collection.GetValue("BuildupCollection_BuildupPollutant", index));
            case BuildupFunctEnum.SaturationBuildupFunctType:
               return new SaturationBuildUpFunction((double) collection.GetValue("BuildupCollection_MaximumBuildup", index),
                  (double) collection.GetValue("SaturationBuildupFunctType_HalfSaturationConst", index),
                  (BldupNormalizerEnum) collection.GetValue("BldupNormalizer", index), unitSystem,
                  (int?) collection.GetValue("BuildupCollection_BuildupPollutant", index));
            case BuildupFunctEnum.TimeSeriesBuildup:
               return CreateTimeSeriesBuildUp(collection, index, unitSystem);
            case BuildupFunctEnum.NoBuildupFunctType:
               return new NoBuildUp((int?) collection.GetValue("BuildupCollection_BuildupPollutant", index));
            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      /// <summary>
      /// Creates the object from the row's maximum, normalizer, scaling factor and pollutant. It
      /// then adds one point per row of the nested BuildupTimeSeries collection, in row order.
      /// </summary>
      private static BuildUpTimeSeries CreateTimeSeriesBuildUp(ICollectionFieldListManager collection, int index, UnitConversionManager.UnitSystemIndex unitSystem)
      {
         var highestMaxBuildup = new BuildUpTimeSeries((double)collection.GetValue("BuildupCollection_MaximumBuildup", index),
            (BldupNormalizerEnum)collection.GetValue("BldupNormalizer", index), (double)collection.GetValue("TimeSeriesBuildupType_BuildUpScalingFactor", index),
            unitSystem, (int?)collection.GetValue("BuildupCollection_BuildupPollutant", index));
         // If the value is not an ICollectionFieldListManager it becomes null here, and Count then
         // throws a NullReferenceException.
         var manager = collection.GetValue("BuildupTimeSeries", index) as ICollectionFieldListManager;
         var count = manager.Count;
         for (int j = 0; j < count; j++)
         {
            var time = (double)manager.GetValue("BuildupTimeSeries_Time", j);
            // AreaNormalizerType reads mass per area per time, and any other normalizer reads mass
            // per length per time.
            var buildupMass = (double)manager.GetValue(
               highestMaxBuildup.Normalizer == BldupNormalizerEnum.AreaNormalizerType
                  ? "BuildupTimeSeries_BuildUpMassPerAreaPerTime"
                  : "BuildupTimeSeries_BuildUpMassPerLengthPerTime", j);
            // Each time passes through Unit.Hours.ConvertFrom with Unit.Seconds before it is
            // stored alongside its mass.
            highestMaxBuildup.AddPoint(Unit.Hours.ConvertFrom(time, Unit.Seconds), buildupMass);
         }
         return highestMaxBuildup;
      }
   }
}
