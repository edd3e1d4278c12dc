/*
 * Runs static checks before a hydrology and hydraulics calculation. ValidateTimes and the CheckIf
 * methods turn a failed rule into CalculationUserNotification errors tagged
 * "PreCalculationSource". The Validate methods that work on dictionary data only return true or
 * false and leave reporting to the caller. Those dictionary checks read entries keyed 0 to Count-1
 * as boxed doubles, and each of them compares through the SMALLVALUE tolerance rather than
 * exactly. The class holds only constants, so no state carries over between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library
{
  /// <summary>
  /// Validation library.
  /// </summary>
  public static class ValidationLibrary
  {
    /// <summary>
    /// Minimum value.
    /// </summary>
    private const double MINIMUM = 0.0;

    /// <summary>
    /// Tolerance shared by the dictionary checks. It is the minimum rise between ascending values,
    /// the floor for positive data, the allowed dip below zero for non-negative data and the
    /// half-width of the match window in ValidateColumnDataIncludesValue.
    /// </summary>
    public const double SMALLVALUE = 0.0001;

    #region Time Validation
    /// <summary>
    /// Validates the specified time data.
    /// </summary>
    public static IList<IUserNotification> ValidateTimes(int elementTypeId, int id, int scenarioId, double startTime,
      double step, double endTime)
    {
      // Each rule below is tested on its own, so one call can return several errors, and an empty
      // list means the times passed. Every notification carries its values in seconds with the
      // "time_extended" formatter.
      IList<IUserNotification> notifications = new List<IUserNotification>();

      if (step <= 0.0)
      {
        notifications.Add(
            new CalculationUserNotification(
              elementTypeId, 
              NotificationLevel.Error, "IncrementLessZero",
              "PreCalculationSource",
              id, string.Empty, scenarioId, new object[2] { step, 0.0 }, new Unit[2] { Unit.Seconds, Unit.Seconds },
              new string[2] { "time_extended", "time_extended" }));
      }

      if (startTime > endTime)
      {
        notifications.Add(
            new CalculationUserNotification(
              elementTypeId, 
              NotificationLevel.Error, "StartGreaterThanEnd",
              "PreCalculationSource",
              id, string.Empty, scenarioId, new object[2] { startTime, endTime }, new Unit[2] { Unit.Seconds, Unit.Seconds },
              new string[2] { "time_extended", "time_extended" }));
      }

      // Example: with startTime 0, endTime 0 and step 1, this rule and the endTime rule both fire,
      // giving two notifications. A start equal to the end passes the rule above, but any positive
      // step then fails here.
      if (step > (endTime - startTime))
      {
        notifications.Add(
           new CalculationUserNotification(
              elementTypeId, 
              NotificationLevel.Error, "IncrementGreaterDifferenceEndStartTimes",
              "PreCalculationSource",
              id, string.Empty, scenarioId, new object[2] { step, endTime - startTime }, new Unit[2] { Unit.Seconds, Unit.Seconds },
              new string[2] { "time_extended", "time_extended" }));
      }

      // Zero is rejected as well as negative end times. This notification also carries startTime
      // as a third argument.
      if (endTime <= 0.0)
      {
        notifications.Add(
            new CalculationUserNotification(
              elementTypeId, 
              NotificationLevel.Error, "EndTimeLessZero",
              "PreCalculationSource",
               id, string.Empty, scenarioId, new object[3] { endTime, 0.0, startTime },
              new Unit[3] { Unit.Seconds, Unit.Seconds, Unit.Seconds },
              new string[3] { "time_extended", "time_extended", "time_extended" }));
      }

      if (startTime < 0.0)
      {
        notifications.Add(
            new CalculationUserNotification(
              elementTypeId, 
              NotificationLevel.Error, "StartLessZero",
              "PreCalculationSource",
               id, string.Empty, scenarioId, new object[2] { startTime, 0.0 }, new Unit[2] { Unit.Seconds, Unit.Seconds },
              new string[2] { "time_extended", "time_extended" }));
      }

      return notifications;
    }

    #endregion

    /// <summary>
    /// Equal values fail: only a val strictly above checkValue returns null, so val 2 with
    /// checkValue 2 gives an error. The message key is built from fieldName and a fixed suffix, and
    /// the only message argument is the localized field name. Callers must test for null before
    /// adding the result to a list.
    /// </summary>
    public static IUserNotification CheckIfGreaterThanEqual
      (double val, string fieldName, int elementType, int elementID, double checkValue, INumericalEngineInput engineInput)
    {
      if (val <= checkValue)
      {
        return new CalculationUserNotification(
              elementType,
              NotificationLevel.Error,
              fieldName + "_" + "AttributeMustBeGreaterThanZero",
              "PreCalculationSource",
              elementID,
              string.Empty,
              engineInput.ActiveScenario,
              new object[1] { TextManager.Current[fieldName] },
              new Unit[1] { Unit.None }, new string[1]);

      }

      return null;
    }

    public static IUserNotification CheckIfGreaterThanZero(double val, string fieldName, int elementType, int elementID, INumericalEngineInput engineInput)
    {
      // Zero itself fails, since the shared check rejects any val <= 0.
      return CheckIfGreaterThanEqual(val, fieldName, elementType, elementID, 0, engineInput);
    }

    /// <summary>
    /// Here a val equal to checkValue passes and only a val below it fails. The bound goes into the
    /// message with valueUnit and valueFormatter so it can be shown in display units, while the
    /// field-name entry gets no formatter.
    /// </summary>
    public static IUserNotification CheckIfGreaterThan
      (double val, string fieldName, int elementType, int elementID, double checkValue, Unit valueUnit, string valueFormatter, INumericalEngineInput engineInput)
    {
      if (val < checkValue)
      {
        return new CalculationUserNotification(
              elementType,
              NotificationLevel.Error,
              fieldName + "_" + "AttributeMustBeGreaterThanValue",
              "PreCalculationSource",
              elementID,
              string.Empty,
              engineInput.ActiveScenario,
              new object[2] { TextManager.Current[fieldName], checkValue },
              new Unit[2] { Unit.None, valueUnit },
              new string[2] { null, valueFormatter });

      }

      return null;
    }

    /// <summary>
    /// Fixes the element type to Conduit and delegates to CheckIfGreaterThanEqual. As a result, a
    /// val equal to checkValue fails here, unlike in the eight-argument overload.
    /// </summary>
    public static IUserNotification CheckIfGreaterThan
      (double val, string fieldName, int elementID, double checkValue, INumericalEngineInput engineInput)
    {
      return CheckIfGreaterThanEqual(val, fieldName, DomainEnum.Conduit, elementID, checkValue, engineInput);
    }

    /// <summary>
    /// Conduit is used as the element type.
    /// </summary>
    public static IUserNotification CheckIfNegative(double val, string fieldName, int elementID, INumericalEngineInput engineInput)
    {
      return CheckIfNegative(val, fieldName, DomainEnum.Conduit, elementID, engineInput);
    }

    public static IUserNotification CheckIfNegative(double val, string fieldName, int elementType, int elementID, INumericalEngineInput engineInput)
    {
      // Exact comparison with no tolerance: zero passes and -0.00001 fails.
      if (val < 0)
      {
        return new CalculationUserNotification(
              elementType,
              NotificationLevel.Error,
              fieldName + "_" + "AttributeCannnotBeNegative",
              "PreCalculationSource",
              elementID,
              string.Empty,
              engineInput.ActiveScenario,
              new object[1] { TextManager.Current[fieldName] },
              new Unit[1] { Unit.None }, new string[1]);

      }

      return null;
    }

    /// <summary>
    /// Pairs each key with its value by shared index 0 to Count-1 and sorts the pairs by key. It
    /// then requires each value to exceed the previous one by at least SMALLVALUE. Empty or
    /// single-row data returns true.
    /// </summary>
    public static bool ValidateValuesInAscendingOrderAfterSortedByKeyColumn(NotificationLevel level, IUnitizedField keysColumnField, IUnitizedField valuesColumnField, bool shouldAllowDupeValues)
    {
      IDictionary keysDict = keysColumnField.GetValues();
      IDictionary valuesDict = valuesColumnField.GetValues();

      int valuesCount = valuesDict.Count;
      double[] keysArray = new double[valuesCount];
      double[] valuesArray = new double[valuesCount];

      for (int i = 0; i < valuesCount; ++i)
      {
        keysArray[i] = (double)keysDict[i];
        valuesArray[i] = (double)valuesDict[i];
      }

      // Array.Sort with two arrays reorders valuesArray along with keysArray, so each value stays
      // with its key.
      System.Array.Sort(keysArray, valuesArray);
      keysDict = null;
      valuesDict = null;

      double prevVal = MINIMUM;
      double currentVal = MINIMUM;

      for (int i = 0; i < valuesCount; ++i)
      {
        currentVal = valuesArray[i];
        if (i != 0)
        {
          // With duplicates allowed, only exactly equal values are skipped. A value that differs
          // by less than SMALLVALUE still fails below.
          if (shouldAllowDupeValues)
          {
            if (currentVal == prevVal)
            {
              continue;
            }
          }

          // It can not equal due to machine precision floating point issues
          if (currentVal - SMALLVALUE < prevVal)
          {
            // Example: a previous value of 1.0 and a current value of 1.00005 give 0.99995 < 1.0,
            // so the pair counts as out of order.
            return false;
          }
        }

        prevVal = currentVal;
      }

      return true;
    }

    /// <summary>
    /// Validates that the values of the specified field are in ascending order
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="keysColumnField">The keys column field.</param>
    /// <param name="valuesColumnField">The values column field.</param>
    /// <returns>True if in ascending order - false otherwise.</returns>
    public static bool ValidateValuesInAscendingOrderAfterSortedByKeyColumn(NotificationLevel level, IUnitizedField keysColumnField, IUnitizedField valuesColumnField)
    {
      return ValidateValuesInAscendingOrderAfterSortedByKeyColumn(level, keysColumnField, valuesColumnField, false);
    }

    /// <summary>
    /// Validates the data positive.
    /// </summary>
    /// <param name="level">The NotificationLevel.</param>
    /// <param name="dataList">A list of doubles.</param>
    /// <returns>True if all the data is positive - false otherwise.</returns>
    public static bool ValidateDataPositive(NotificationLevel level, IDictionary dataList)
    {
      // Values below SMALLVALUE count as not positive, so 0 and 0.00005 both fail. An empty
      // dictionary returns true.
      int count = dataList.Count;
      for (int i = 0; i < count; ++i)
      {
        if ((double)dataList[i] < SMALLVALUE)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Validates that the column data includes the target value.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <param name="targetValue">The target value.</param>
    /// <param name="columnDataList">The column data list.</param>
    /// <returns>True if a value matches the target value - false otherwise.</returns>
    public static bool ValidateColumnDataIncludesValue(NotificationLevel level, double targetValue, IDictionary columnDataList)
    {
      int count = columnDataList.Count;
      for (int i = 0; i < count; ++i)
      {
        double val = (double)columnDataList[i];
        // Open window of width 2 * SMALLVALUE around the target: for a target of 2.0, 2.00009
        // matches and 2.0002 does not. The first match ends the scan, and empty data returns
        // false.
        if (val > targetValue - SMALLVALUE && val < targetValue + SMALLVALUE)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Validates the data non negative.
    /// </summary>
    /// <param name="level">The NotificationLevel.</param>
    /// <param name="dataList">A list of doubles.</param>
    /// <returns>True if all the data is nonnegative - false otherwise.</returns>
    public static bool ValidateDataNonNegative(NotificationLevel level, IDictionary dataList)
    {
      int count = dataList.Count;
      for (int i = 0; i < count; ++i)
      {
        // Small negatives within SMALLVALUE are tolerated: -0.00005 passes and -0.0002 fails. An
        // empty dictionary returns true.
        if ((double)dataList[i] < -SMALLVALUE)
        {
          return false;
        }
      }

      return true;
    }
  }
}
