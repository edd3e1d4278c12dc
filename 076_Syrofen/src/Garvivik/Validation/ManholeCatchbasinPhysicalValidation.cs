#region Using Directives

using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Framework;

using Syrofen.Garvivik;
#endregion

namespace Syrofen.Garvivik.Validation
{
  /// <summary>
  /// Stateless helpers. Every member is static, so the public constructor is not needed to call the
  /// checks. Each check adds its notes to userNotificationList, which must not be null.
  /// </summary>
  public class ManholeCatchbasinPhysicalValidation
  {
    public ManholeCatchbasinPhysicalValidation()
    {
    }

    /// <summary>
    /// Thresholds shared by all checks below. They are public static fields that are not readonly,
    /// so any caller can change them, and the new values then apply to every validation in the
    /// process.
    /// </summary>
    public static double ZeroSize = 0.001;
    public static double SmallValue = 0.0001;
    /// <summary>
    /// Head loss bands in feet. WarningHeadLoss must stay below ErrorHeadLoss, or the warning
    /// branches in the head loss checks can never be reached. The coefficient check reuses the same
    /// two values.
    /// </summary>
    public static double WarningHeadLoss = 20;
    public static double ErrorHeadLoss = 99;

    /// <summary>
    /// Used to validate whether a Circular Manhole or Catchbasin element's Diameter is negative.  Throws exception or notifies depending on whether or not in calculation
    /// </summary>
    /// <param name="scenarioID">Scenario of Manhole or Catchbasin</param>
    /// <param name="manholeOrCatchbasinID">ManholeOrCatchbasinID</param>
    /// <param name="diameter">Diameter of Manhole or Catchbasin</param>
    /// <param name="manholeOrCatchbasin">Enum representing Manhole or Catchbasin</param>
    /// <param name="inputData">inputData</param>
    /// <param name="userNotificationList">User notification messages</param>
    /// <param name="numericFormatterMap">numericFormatterMap</param>
    /// <param name="inCalculation">Validation method is called in the sections of CalculationEngine</param>
    public static void ValidateCircularDiameter(int scenarioId,
                                                int manholeOrCatchbasinId,
                                                double diameter,
                                                ManholeCatchbasinTypeEnum manholeOrCatchbasin,
                                                InputData inputData,
                                                IList userNotificationList,
                                                IDictionary numericFormatterMap,
                                                bool inCalculation)
    {
      // The test is below ZeroSize, not below zero, so a zero diameter or one under 0.001 ft is
      // reported as an error as well as a negative one. The message key still names negative
      // dimensions.
      if (diameter < ZeroSize)
      {
        string labelType = "Diameter";
        // The notification is added to the list before any throw, so the caller keeps the message
        // even when the calculation is stopped. The dimension label is a fixed string, while the
        // box check looks its labels up through TextManager.
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.CircularHydraulicStructure_NegativeDimensions.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, ((int)DataValidation.ValidationMessageKey.Manhole_InvalidDimension).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { labelType, diameter },
                                                                                 new Unit[] { Unit.None, Unit.Feet }, new string[] { null, DataValidation.FormatterNamed("CircularStructureType_Diameter", numericFormatterMap) });
        userNotificationList.Add(userNote);
        if (inCalculation)
        {
          // Only errors throw, and only when inCalculation is true. Outside a calculation,
          // validation runs to the end and collects every message.
          throw new ValidationException(TextManager.Current[userNote.MessageKey]);
        }
      }
    }

    /// <summary>
    /// Used to validate whether a Box Manhole or Catchbasin element's Length or Width is negative.  Throws exception or notifies depending on whether or not in calculation
    /// </summary>
    /// <param name="scenarioID">Scenario of Manhole or Catchbasin</param>
    /// <param name="manholeOrCatchbasinID">ManholeOrCatchbasinID</param>
    /// <param name="length">Length of Manhole or Catchbasin</param>
    /// <param name="width">Width of Manhole or Catchbasin</param>
    /// <param name="manholeOrCatchbasin">ManholeOrCatchbasin</param>
    /// <param name="inputData">inputData</param>
    /// <param name="userNotificationList">User notification messages</param>
    /// <param name="numericFormatterMap">numericFormatterMap</param>
    /// <param name="inCalculation">Validation method is called in the sections of CalculationEngine</param>
    public static void ValidateBoxLengthAndWidth(int scenarioId,
                                                 int manholeOrCatchbasinId,
                                                 double length,
                                                 double width,
                                                 ManholeCatchbasinTypeEnum manholeOrCatchbasin,
                                                 InputData inputData,
                                                 IList userNotificationList,
                                                 IDictionary numericFormatterMap,
                                                 bool inCalculation)
    {
      // Length is checked before width, so when both are bad and inCalculation is true, the throw
      // here stops the method and only the length notification is added.
      if (length < ZeroSize)
      {
        // Unlike the diameter check, no validation message key is passed (String.Empty), so this
        // note is not tied to a Manhole_InvalidDimension entry.
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.CircularHydraulicStructure_NegativeDimensions.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId, new object[] { TextManager.Current["BoxLength"], length },
                                                                      new Unit[] { Unit.None,  Unit.Feet }, new string[] { null, DataValidation.FormatterNamed("BoxStructureType_Length", numericFormatterMap) });
        userNotificationList.Add(userNote);
        if (inCalculation)
        {
          throw new ValidationException(TextManager.Current[userNote.MessageKey]);
        }
      }

      if (width < ZeroSize)
      {
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.CircularHydraulicStructure_NegativeDimensions.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId, new object[] { TextManager.Current["BoxWidth"], width },
                                                                     new Unit[] { Unit.None,  Unit.Feet }, new string[] { null, DataValidation.FormatterNamed("BoxStructureType_Width", numericFormatterMap) });
        userNotificationList.Add(userNote);
        if (inCalculation)
        {
          throw new ValidationException(TextManager.Current[userNote.MessageKey]);
        }
      }
    }

    /// <summary>
    /// Used to validate whether a Manhole or Catchbasin element's invert or ground elevations.  Throws exception or notifies depending on whether or not in calculation
    /// </summary>
    /// <param name="scenarioID">Scenario of Manhole or Catchbasin</param>
    /// <param name="manholeOrCatchbasinID">ManholeOrCatchbasinID</param>
    /// <param name="invert">Invert elevation of Manhole or Catchbasin</param>
    /// <param name="rim">Rim elevation of Manhole or Catchbasin</param>
    /// <param name="ground">Ground elevation of Manhole or Catchbasin</param>
    /// <param name="manholeOrCatchbasin">Enum representing Manhole or Catchbasin</param>
    /// <param name="inputData">inputData</param>
    /// <param name="userNotificationList">User notification messages</param>
    /// <param name="numericFormatterMap">numericFormatterMap</param>
    /// <param name="inCalculation">Validation method is called in the sections of CalculationEngine</param>
    public static void ValidateElevations(int scenarioId,
                                          int manholeOrCatchbasinId,
                                          double invert,
                                          double rim,
                                          double ground,
                                          ManholeCatchbasinTypeEnum manholeOrCatchbasin,
                                          InputData inputData,
                                          IList userNotificationList,
                                          IDictionary numericFormatterMap,
                                          bool inCalculation)
    {
      // Flags the invert when it is not at least SmallValue below the rim, so an invert equal to
      // the rim is an error too. For example, invert 100.0 and rim 100.00005 is flagged because
      // 100.0 > 99.99995. The ground elevation is taken in but never compared here.
      if (invert > rim - SmallValue)
      {
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.ValidateHydraulicStructureElevations.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, ((int)DataValidation.ValidationMessageKey.Manhole_InvalidElevations).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { invert, rim },
                                                                       new Unit[] { Unit.Feet, Unit.Feet }, new string[] { DataValidation.FormatterNamed("Physical_InvertElevation", numericFormatterMap), DataValidation.FormatterNamed("Physical_RimElevation", numericFormatterMap) });
        userNotificationList.Add(userNote);
        if (inCalculation)
        {
          throw new ValidationException(TextManager.Current[userNote.MessageKey]);
        }
      }
    }

    /// <summary>
    /// Get Manhole or Catchbasin safely for validation
    /// </summary>
    /// <param name="manholeOrCatchbasin">ManholeOrCatchbasin Enum</param>
    /// <returns>Localized Manhole or Catchbasin string</returns>
    public static string GetManholeOrCatchbasinName(ManholeCatchbasinTypeEnum manholeOrCatchbasin)
    {
      // Every value except Manhole, including any new enum member, falls through to the catch
      // basin name.
      if (manholeOrCatchbasin == ManholeCatchbasinTypeEnum.Manhole)
      {
        return TextManager.Current["Manhole"];
      }
      else
      {
        return TextManager.Current["Catchbasin"];
      }
    }

    /// <summary>
    ///  User notification for Manhole and Catchbasin Absolute Head Loss
    /// </summary>
    /// <param name="scenarioId">Scenario associated with element</param>
    /// <param name="manholeOrCatchbasinId">Manhole or Catchbasin elementId</param>
    /// <param name="absoluteHeadLoss">Absolute Head Loss value</param>
    /// <param name="userNotificationList">List containing notifications</param>
    /// <param name="numericFormatterMap">map containing NumericFormatters</param>
    /// <param name="inCalculation">Whether function is being called during calculation or not</param>
    public static void ValidateAbsoluteHeadLoss(int scenarioId, int manholeOrCatchbasinId, double absoluteHeadLoss, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
    {
      // negative head loss, throw warning
      if (absoluteHeadLoss < -1 * SmallValue)
      {
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Warning,
                                                                         MessageKeys.Manhole_Loss_Negative.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId,
                                                                         new object[] { absoluteHeadLoss }, new Unit[] { Unit.Feet }, new string[] { DataValidation.FormatterNamed("AbsoluteType_AbsoluteHeadloss", numericFormatterMap) });
        userNotificationList.Add(userNote);
      }
      else if (absoluteHeadLoss > ErrorHeadLoss)
      {
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Error,
                                                                         MessageKeys.Manhole_Loss_Error.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId,
                                                                         new object[] { absoluteHeadLoss }, new Unit[] { Unit.Feet }, new string[] { DataValidation.FormatterNamed("AbsoluteType_AbsoluteHeadloss", numericFormatterMap) });
        userNotificationList.Add(userNote);
        if (inCalculation)
        {
          throw new ValidationException(TextManager.Current[userNote.MessageKey]);
        }
      }
      else if (absoluteHeadLoss > WarningHeadLoss)
      {
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Warning,
                                                                         MessageKeys.Manhole_Loss_Error.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId,
                                                                         new object[] { absoluteHeadLoss }, new Unit[] { Unit.Feet }, new string[] { DataValidation.FormatterNamed("AbsoluteType_AbsoluteHeadloss", numericFormatterMap) });
        userNotificationList.Add(userNote);
      }
    }

    /// <summary>
    ///  User notification for Manhole and Catchbasin Head Loss Coefficient
    /// </summary>
    /// <param name="scenarioId">Scenario associated with element</param>
    /// <param name="manholeOrCatchbasinId">Manhole or Catchbasin elementId</param>
    /// <param name="headLossCoeff">Head Loss Coefficient value</param>
    /// <param name="userNotificationList">List containing notifications</param>
    /// <param name="inCalculation">Whether function is being called during calculation or not</param>
    public static void ValidateHeadLossCoefficient(int scenarioId, int manholeOrCatchbasinId, double headLossCoeff, IList userNotificationList, bool inCalculation)
    {
      // negative head loss, throw warning
      if (headLossCoeff < -1 * SmallValue)
      {
        // This overload passes no units or formatters, so the coefficient is shown without unit
        // conversion.
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Warning,
                                                                        MessageKeys.Manhole_CoeffLoss_Negative.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId,
                                                                        new object[] { headLossCoeff });
        userNotificationList.Add(userNote);
      }
      else if (headLossCoeff > ErrorHeadLoss)
      {
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Error,
                                                                        MessageKeys.Manhole_CoeffLoss_Error.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId,
                                                                        new object[] { headLossCoeff });
        userNotificationList.Add(userNote);
        if (inCalculation)
        {
          throw new ValidationException(TextManager.Current[userNote.MessageKey]);
        }
      }
      else if (headLossCoeff > WarningHeadLoss)
      {
        IUserNotification userNote = new CalculationUserNotification(0, NotificationLevel.Warning,
                                                                        MessageKeys.Manhole_CoeffLoss_Error.ToString(), "HydraulicsValidationSource", manholeOrCatchbasinId, String.Empty, scenarioId,
                                                                        new object[] { headLossCoeff });
        userNotificationList.Add(userNote);
      }
    }

    /// <summary>
    /// Adds one Info note for the whole scenario when domain element manager 301 has any elements.
    /// It never throws, and inCalculation is not used. The element id -1 means the note is not tied
    /// to a single element.
    /// </summary>
    public static void ValidateAirValve(int scenarioId, IDomainDataSet dataSet, IList userNotificationList, bool inCalculation)
    {
      int count = dataSet.DomainElementManager((int)DomainElementType.AirValveElementManager).Count;
      if ( count > 0 )
      {
        // The first argument is 301 here, where the other notes pass 0, matching the manager
        // queried above.
        IUserNotification userNote = new CalculationUserNotification(301, NotificationLevel.Information,
                                                                        MessageKeys.Mh_Cb_Air_Valve.ToString(), "HydraulicsValidationSource", -1, String.Empty, scenarioId);
        userNotificationList.Add(userNote);
      }
    }
  }
}
