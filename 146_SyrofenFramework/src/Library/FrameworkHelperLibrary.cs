/*
 * Static helpers shared across the framework. They build a cached map from feature-tracking GUIDs
 * to tracking keys using reflection, filter the hidden sub-schema list, pick the numeric formatter
 * editor model by formatter name, and derive and shift arrays of time-step increments measured in
 * seconds. The helpers keep no shared state except the lazily created feature-tracking map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Library
{
   public class FrameworkHelperLibrary
   {
      #region Class and Instance Fields

      private static IDictionary<Guid, string> m_featureTrackingMap;

      private const string DateTimeFormatterName = "datetime";

      private const string FeatureTrackingKeyPrefix = "FeatureTracking_";

      #endregion

      #region Public Methods

      public static IDictionary<Guid, string> CreateFeatureTrackingMap()
      {
         // Reads the public fields of FeatureTrackingGUIDs, both static and instance. Only
         // Guid-typed fields are used, and each one maps to "FeatureTracking_" followed by the
         // field's name.
         FieldInfo[] fieldInfos = typeof(FeatureTrackingGUIDs).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

         IDictionary<Guid, string> featureTrackingMap = DictionaryLibrary.NewDictionary<Guid, string>(fieldInfos.Length);

         // An instance is needed so that instance fields can be read; for static fields the
         // instance is ignored.
         FeatureTrackingGUIDs featureTrackingGUIDs = new FeatureTrackingGUIDs();

         foreach (FieldInfo fi in fieldInfos)
         {
            if (fi.FieldType == typeof(Guid))
            {
               featureTrackingMap.Add((Guid)fi.GetValue(featureTrackingGUIDs), FeatureTrackingKeyPrefix + fi.Name);
            }
         }

         return featureTrackingMap;
      }

      public static IDictionary<Guid, string> FeatureTrackingMap
      {
         get
         {
            // The map is built on the first read and then reused for every later call.
            if (m_featureTrackingMap == null)
            {
               m_featureTrackingMap = CreateFeatureTrackingMap();
            }

            return m_featureTrackingMap;
         }
      }

      /// <summary>
      /// Subschemas that should not be exposed through the UI to user modification.
      /// Should be done in a more data oriented approach 
      /// to favor data descriptors vs code changes.
      /// </summary>
      public static DomainDataSetTypeCollection GetHiddenSubSchemasForUserAwareness(IDataSource dataSource)
      {
         DomainDataSetTypeCollection hiddenSubSchemas = dataSource.GetCurrentlyHiddenDomainDataSetTypes();

         // Only the first sub-schema named "CapitalCost" is removed, which leaves it exposed for
         // user modification. The collection returned by the data source is changed in place and
         // then returned.
         int capitalCostSchemaIndex = -1;

         for (int i = 0; i < hiddenSubSchemas.Count; i++)
         {
            if (hiddenSubSchemas[i].Name == "CapitalCost")
            {
               capitalCostSchemaIndex = i;
               break;
            }
         }

         if (capitalCostSchemaIndex > -1)
         {
            hiddenSubSchemas.RemoveAt(capitalCostSchemaIndex);
         }

         return hiddenSubSchemas;
      }

      #region Number Formatting

      public static NumericFormatterEditorModel NewNumericFormatterEditorModel(string numericFormatterName, NumericPresentationManager npm, double previewValue)
      {
         // The formatter named "datetime" gets the date-time editor model; every other name gets
         // the plain numeric one.
         if (numericFormatterName == DateTimeFormatterName)
         {
            return new DateTimeNumericFormatterEditorModel(numericFormatterName, npm, previewValue);
         }

         return new NumericFormatterEditorModel(numericFormatterName, npm, previewValue);
      }

      public static NumericFormatterEditorModel NewNumericFormatterEditorModel(string numericFormatterName, NumericPresentationManager npm)
      {
         if (numericFormatterName == DateTimeFormatterName)
         {
            return new DateTimeNumericFormatterEditorModel(numericFormatterName, npm);
         }

         return new NumericFormatterEditorModel(numericFormatterName, npm);
      }

      #endregion

      #region Multiple Periods

      /// <summary>
      /// Factors below one day are kept as they are. From the first factor of at least one day on,
      /// standard steps replace the raw values: one day is added once, one week once the factor
      /// reaches 7 days, and 30 days once it reaches 30. The first factor of at least 365 days adds
      /// 365 days and stops the loop. For example, factors in seconds [3600, 86400, 864000] give
      /// [3600, 86400, 604800].
      /// </summary>
      public static double[] GetTimeIncrementFactors(double[] timeStepsInSeconds)
      {
         double[] factors = MathLibrary.GetFactors(timeStepsInSeconds);

         List<double> filteredFactors = new List<double>(factors.Length);

         bool hasMinuteFactor = false;
         bool hasWeekFactor = false;
         bool hasMonthFactor = false;

         for (int i = 0; i < factors.Length; i++)
         {
            double factorInDays = Unit.Days.ConvertFrom(factors[i], Unit.Seconds);

            // HG-4338:
            // Retain factors smaller than a day.
            if (factorInDays < 1)
            {
               filteredFactors.Add(factors[i]);
               continue;
            }

            // HG-4286: Retain 1 day and greater since AF-1465 and AF-1501 now enforce a
            // minimum timestep of 1 minute.
            if (!hasMinuteFactor)
            {
               // 1 day
               filteredFactors.Add(Unit.Seconds.ConvertFrom(1, Unit.Days));
               hasMinuteFactor = true;
            }

            // 1 week
            if (!hasWeekFactor && factorInDays >= 7)
            {
               filteredFactors.Add(Unit.Seconds.ConvertFrom(7, Unit.Days));
               hasWeekFactor = true;
            }

            // 1 month
            if (!hasMonthFactor && factorInDays >= 30)
            {
               filteredFactors.Add(Unit.Seconds.ConvertFrom(30, Unit.Days));
               hasMonthFactor = true;
            }

            // 1 year
            if (factorInDays >= 365)
            {
               filteredFactors.Add(Unit.Seconds.ConvertFrom(365, Unit.Days));
               break;
            }
         }

         return filteredFactors.ToArray();
      }

      /// <summary>
      /// Normalize a timestep array so that its first element is always 0.
      /// </summary>
      public static double[] NormalizeTimestepArray(double[] timeStepsInSeconds)
      {
         double[] normalized = timeStepsInSeconds;

         // Empty arrays and arrays that already start at 0 are returned as the same instance.
         // Otherwise a new array is built relative to the first element, so [100, 160, 220]
         // becomes [0, 60, 120].
         if (normalized.Length != 0 && normalized[0] != 0)
         {
            // Current timestep value doesn't start at 0: normalize to 0.
            normalized = new double[timeStepsInSeconds.Length];

            for (int i = 0; i < timeStepsInSeconds.Length; i++)
            {
               normalized[i] = timeStepsInSeconds[i] - timeStepsInSeconds[0];
            }
         }

         return normalized;
      }

      /// <summary>
      /// Transforms a normalized timestep array so that it begins at
      /// the specified amount of seconds.
      /// </summary>
      public static double[] DenormalizeTimestepArray(double[] timeStepsInSeconds, double shiftedTimeAmount)
      {
         double[] denormalized = timeStepsInSeconds;

         // A zero shift returns the input instance unchanged. Otherwise every element is offset in
         // a new array, so [0, 60] shifted by 100 becomes [100, 160].
         if (shiftedTimeAmount != 0)
         {
            denormalized = new double[timeStepsInSeconds.Length];

            for (int i = 0; i < timeStepsInSeconds.Length; i++)
            {
               denormalized[i] = timeStepsInSeconds[i] + shiftedTimeAmount;
            }
         }

         return denormalized;
      }
      #endregion

      #endregion

      #region Private and Protected Methods

      #endregion

      #region Event Handlers

      #endregion

      #region Nested Types

      #endregion

      #region Testing Code

      #endregion

		public static bool IsMatchingRealDWGEnvironment(LicensePlatformType licensePlatformType)
		{
			// Returns true for exactly one license platform value and false for all others.
			if (licensePlatformType == LicensePlatformType.AutoCAD) // AutoCAD RealDWG environment
			{
				return true;
			}

			return false;
		}
   }
}
