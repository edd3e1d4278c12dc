/*
 * Gives SewerGEMS its own check of pattern-based inflow. The overridden ValidatePatternLoad reads
 * a node's base inflow in CFS and passes it to a public static check that reports negative values.
 * Both static helpers add an error notification to the supplied list and throw ValidationException
 * only when called during a calculation. Validation runs therefore collect every problem, while
 * calculations stop at the first one.
 */
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Collections;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
  public class SWGInflowValidation : InflowValidation
  {
    private DomainNetworkElementInput networkInput;
    private IdahoPatternElementManager idahoPatternMan;
    /// <summary>
    /// Tolerance for the negative check: a base inflow of -0.00005 passes, while -0.001 is
    /// reported.
    /// </summary>
    static private double SmallValue = .0001;
    public SWGInflowValidation(DomainNetworkElementInput networkInput)
    {
      this.networkInput = networkInput;
    }
    protected override void ValidatePatternLoad(int scenarioId, ICollectionFieldListManager inflowMan, int index,
                                                int nodeId, IList userNotificationList, IDictionary numericFormatterMap,
                                                bool inCalculation)
    {
      IField baseInflowField = inflowMan.Field("InflowPatternType_BaseInflow");
      ((IUnitizedField)baseInflowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
      double baseInflow = (double)baseInflowField.GetValue(index);
      // inCalculation is passed as false here, so this path only adds a notification and never
      // throws.
      ValidatePatternBaseInflow(scenarioId, nodeId, baseInflow, userNotificationList, numericFormatterMap, false);
    }

    /// <summary>
    /// Resolved on first use and cached; the cast requires the domain data set to be a
    /// IxsalioDomainDataSet.
    /// </summary>
    private IdahoPatternElementManager IdahoPatternElementManager
    {
      get
      {
        if (idahoPatternMan == null)
          idahoPatternMan = ((IxsalioDomainDataSet)networkInput.DomainDataSet).IdahoPatternElementManager;
        return idahoPatternMan;
      }
    }

    public static void ValidatePatternBaseInflow(
      int scenarioId,
      int nodeId,
      double baseInflow,
      IList userNotificationList,
      IDictionary numericFormatterMap,
      bool inCalculation)
    {
      // tests for less than -SmallValue but WILL allow zero
      if (baseInflow < -SmallValue)
      {
        IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.SWGPatternBaseInflowNegative.ToString(), "HydraulicsValidationSource",
          nodeId, string.Empty, scenarioId, new object[1] { baseInflow }, new Unit[1] { Unit.CFS },
          new string[1] { DataValidation.FormatterNamed("InflowPatternType_BaseInflow", numericFormatterMap) },
          -1);
        // The notification is added before any throw, so it is recorded even when the calculation
        // aborts.
        userNotificationList.Add(notification);
        if (inCalculation)
          throw new ValidationException();
      }
    }

    public static void CreatePatternNotSetNotification(int scenarioId, int nodeId, IList userNotificationList, bool inCalculation)
    {
      // Follows the same reporting pattern as ValidatePatternBaseInflow, but with no value, unit
      // or formatter attached.
      IUserNotification notification =
        new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.SWGPatternInflowPatternNotSet.ToString(), "HydraulicsValidationSource",
                                        nodeId, string.Empty, scenarioId);
      userNotificationList.Add(notification);
      if (inCalculation)
        throw new ValidationException();
    }

  }
}
