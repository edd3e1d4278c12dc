/*
 * Checks each inflow row of one node, choosing by the row's inflow type between a fixed-load
 * check, a hydrograph check and an overridable pattern check that is empty here. Every problem
 * becomes a CalculationUserNotification appended to the caller's list; when inCalculation is set,
 * the first error throws a ValidationException after being added, so later rows are not checked.
 * Outside a calculation all rows are checked and all problems collected, and only then is a
 * hydrograph also compared with the simulation period. The hydrograph and fixed-load checks are
 * static and take all their inputs as arguments, so they can be called without an instance.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Calculations.Dynamic.InputCreator;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// Validates the inflows of a node.
    /// </summary>
    public class InflowValidation
    {
        /// <summary>
        /// Tolerance for rounding: a flow or fixed load down to -0.001 counts as non-negative, and
        /// a start time up to 0.001 counts as zero.
        /// </summary>
        private const double SmallValue = 0.001;

        /// <summary>
        /// Constructor
        /// </summary>
        public InflowValidation()
        {
        }

        /// <summary>
        /// Validates all the allInputs such as inflows(FixedLoad, InflowHydrograph, InflowPattern) for a particular nodeId.
        /// </summary>
        public void Validate(int scenarioId, IInflowListCollectionField inflowListField, ICollectionFieldListManager inflowMan, DomainElementType nodeType, int nodeId, Syrofen.Calculations.Dynamic.InputCreator.InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Looked up once before the loop; each row i of inflowMan is read through it by index.
            IField fieldHydgraphIndex = inflowMan.Field("HydrographLoadType_HydrographIndex");
            for (int i = 0; i < inflowMan.Count; ++i)
            {
                // Read for every row but used only by hydrograph rows, where together with nodeId
                // it selects which hydrograph list belongs to this inflow.
                int hydrographIndex = (int)fieldHydgraphIndex.GetValue(i);
                IField fieldInflowType = inflowMan.Field("InflowType");
                InflowTypeEnum inflowType = (InflowTypeEnum)fieldInflowType.GetValue(i);

                if (inflowType == InflowTypeEnum.FixedLoadType)
                {
                    IField fieldFixedLoad = inflowMan.Field("FixedLoadType_FixedLoad");
                    double fixedLoad = (double)fieldFixedLoad.GetValue(i);

                    ValidateFixedLoad(scenarioId, nodeType, nodeId, inputData, fixedLoad, userNotificationList, numericFormatterMap, inCalculation);
                }
                else if (inflowType == InflowTypeEnum.HydrographLoadType)
                {
                    IField fieldFlowHydrographList = inflowListField.GetHydrographFieldFor(nodeId, hydrographIndex);
                    // The hydrograph field is read with the node id, yielding the list of time and
                    // flow rows for this node's hydrograph.
                    ICollectionFieldListManager flowHydrographList = (ICollectionFieldListManager)fieldFlowHydrographList.GetValue(nodeId);

                    // Working units are set before the values are read, so times come back in
                    // seconds and flows in cubic feet per second, the units the tolerance and flow
                    // messages below assume.
                    IField fieldHydrographTime = flowHydrographList.Field("InflowHydrographList_HydrographTime");
                    ((IUnitizedField)fieldHydrographTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                    IField fieldHydrographFlow = flowHydrographList.Field("InflowHydrographList_HydrographFlow");
                    ((IUnitizedField)fieldHydrographFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                    IDictionary hashTimes = fieldHydrographTime.GetValues();
                    IDictionary hashFlows = fieldHydrographFlow.GetValues();

                    // Times and flows are converted separately; the checks pair them by position,
                    // so times[i] is taken to belong with flows[i].
                    double[] times = ValidationUtility.GetValuesFromHashtable(hashTimes);
                    double[] flows = ValidationUtility.GetValuesFromHashtable(hashFlows);

                    // Problems in a hydrograph stop the calculation when inCalculation is set. The
                    // simulation period warning is only checked outside a calculation.
                    ValidateHydrograph(scenarioId, HydrographLoadTypeEnum.Inflow, nodeId, times, flows, userNotificationList, numericFormatterMap, inCalculation);
                }
                else
                {
                    // Any inflow type other than fixed load or hydrograph falls through to the
                    // pattern hook, which reports nothing unless a derived class overrides it.
                    ValidatePatternLoad(scenarioId, inflowMan, i, nodeId, userNotificationList, numericFormatterMap, inCalculation);
                }
            }
        }

        /// <summary>
        /// Does the validation for pattern load type.
        /// </summary>
        protected virtual void ValidatePatternLoad(int scenarioId, ICollectionFieldListManager inflowMan, int index, int nodeId, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
        }

        /// <summary>
        /// Validates the Hydrograph data.
        /// </summary>
        /// <param name="hydrographLoadType">Hydrograph Load Type.</param>
        /// <param name="nodeId">Node Id.</param>
        /// <param name="times">Times.</param>
        /// <param name="flows">Flows (CFS).</param>
        /// <param name="userNotificationList">Container for User Notification Messages.</param>
        public static void ValidateHydrograph(int scenarioId, HydrographLoadTypeEnum hydrographLoadType, int nodeId, double[] times, double[] flows, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // With fewer than two points only this error is raised; the order, negative-flow and
            // period checks are skipped. For example, a single point at time 0 yields just the
            // missing-data error.
            if (times.Length < 2)
            {
                string hydrographLoadTypeName = GetHydrographLoadTypeName(hydrographLoadType);
                IUserNotification userNotification = new CalculationUserNotification(
                    0, NotificationLevel.Error, MessageKeys.HydraulicsHydrographDataAreNull.ToString(),
                    "HydraulicsValidationSource",
                    nodeId, ((int)MessageKeys.HydraulicsInvalidHydrographDataHeaderKey).ToString(CultureInfo.InvariantCulture),
                    scenarioId, hydrographLoadTypeName);

                userNotificationList.Add(userNotification);

                if (inCalculation)
                {
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                }
            }
            else
            {
                // Outside a calculation an unordered hydrograph does not return early, so negative
                // flows in the same hydrograph are reported as well.
                if (!ValidationUtility.CheckDataInAscendingOrder(times))
                {
                    string hydrographLoadTypeName = GetHydrographLoadTypeName(hydrographLoadType);
                    IUserNotification userNotification = new CalculationUserNotification(
                        0, NotificationLevel.Error, MessageKeys.HydraulicsTimesNotInAscendingOrder.ToString(),
                        "HydraulicsValidationSource",
                        nodeId, ((int)MessageKeys.HydraulicsTimesNotInAscendingOrderHeaderKey).ToString(CultureInfo.InvariantCulture),
                        scenarioId, hydrographLoadTypeName);

                    userNotificationList.Add(userNotification);

                    if (inCalculation)
                    {
                        throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                    }
                }

                // The loop is bounded by the number of times and indexes flows with the same i,
                // and each negative flow adds its own error. For flows {0, -0.5, -0.0005} only
                // -0.5 is reported, because -0.0005 lies within the tolerance.
                for (int i = 0; i < times.Length; i++)
                {
                    if (flows[i] < -SmallValue)
                    {
                        string hydrographLoadTypeName = GetHydrographLoadTypeName(hydrographLoadType);
                        IUserNotification userNotification = new CalculationUserNotification(
                            0, NotificationLevel.Error, MessageKeys.HydraulicsFlowIsNegative.ToString(),
                            "HydraulicsValidationSource",
                            nodeId, ((int)MessageKeys.HydraulicsFlowIsNegativeHeaderKey).ToString(CultureInfo.InvariantCulture),
                            scenarioId,
                            new object[] { hydrographLoadTypeName, flows[i] },
                            new Unit[] { Unit.None, Unit.CFS },
                            new string[] { null, DataValidation.FormatterNamed("InflowHydrographList_HydrographFlow", numericFormatterMap) },
                            -1);

                        userNotificationList.Add(userNotification);

                        if (inCalculation)
                        {
                            throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                        }
                    }
                }

                // Warns when the first time is later than 0.001 or the last time falls more than
                // 0.001 short of the calculation terminate time. With a terminate time of 3600,
                // times {0, 1800, 3599.9995} pass, while {10, 1800, 3600} or {0, 1800, 3000} warn.
                if (!inCalculation && (times[0] > SmallValue || times[times.Length - 1] < CalculationOptionValidation.CalculationTerminateTime - SmallValue))
                {
                    string hydrographLoadTypeName = GetHydrographLoadTypeName(hydrographLoadType);
                    IUserNotification userNotification = new CalculationUserNotification(
                        0, NotificationLevel.Warning, MessageKeys.HydrographTimeInconsistentWithSimulationPeriod.ToString(),
                        "HydraulicsValidationSource",
                        nodeId, string.Empty, scenarioId, new string[] { hydrographLoadTypeName });

                    userNotificationList.Add(userNotification);
                }
            }
        }

        /// <summary>
        /// Only Inflow and Sanitary have their own text; any other load type value is named
        /// Infiltration.
        /// </summary>
        private static string GetHydrographLoadTypeName(HydrographLoadTypeEnum hydrographLoadType)
        {
            if (hydrographLoadType == HydrographLoadTypeEnum.Inflow)
                return TextManager.Current["Inflow"];
            else if (hydrographLoadType == HydrographLoadTypeEnum.Sanitary)
                return TextManager.Current["Sanitary"];
            else
                return TextManager.Current["Infiltration"];
        }

        public static void ValidateFixedLoad(int scenarioId, DomainElementType nodeType, int nodeId, InputData inputData, double fixedLoad, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // For example, a fixed load of -0.002 is reported as an error, while -0.0005 passes as
            // rounding noise.
            if (fixedLoad < -SmallValue)
            {
                string nodeLinkName = DataValidation.GetNodeLinkName(nodeType);
                IUserNotification userNotification = new CalculationUserNotification(
                    0, NotificationLevel.Error, MessageKeys.HydraulicsFixedLoadIsNegative.ToString(),
                    "HydraulicsValidationSource",
                    nodeId, ((int)MessageKeys.HydraulicsInvalidFixedLoadHeaderKey).ToString(CultureInfo.InvariantCulture),
                    scenarioId,
                    new object[] { fixedLoad },
                    new Unit[] { Unit.CFS },
                    new string[] { DataValidation.FormatterNamed("FixedLoadType_FixedLoad", numericFormatterMap) },
                    -1);

                userNotificationList.Add(userNotification);

                if (inCalculation)
                {
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                }
            }
        }
    }
}
