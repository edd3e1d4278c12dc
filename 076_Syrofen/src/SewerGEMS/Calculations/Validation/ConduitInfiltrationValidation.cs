/*
 * Checks the infiltration inputs of one conduit in one scenario and adds a user notification for
 * each value that is out of range. Validate reads the conduit's additional flow and infiltration
 * load type through the SWGInputData view of the stored input data. It passes the values that load
 * type uses to the matching range check, then compares the loading unit's dimension with the
 * dimension that load type expects. Every finding goes into the caller's list. A check throws
 * ValidationException after adding a fatal error only when its inCalculation argument is true, and
 * Validate passes false each time.
 */
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Garvivik.Validation;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.SewerGEMS.Calculations.Validation {
    public class ConduitInfiltrationValidation {
        /// <summary>
        /// Held as the base InputData type and read only through the SWGInputData property below,
        /// which casts it on each access.
        /// </summary>
        private InputData inputData;
        /// <summary>
        /// Tolerance for the per-loading-unit rate: -0.00005 passes, while -0.0002 is reported as
        /// negative.
        /// </summary>
        private const double SmallInfiltrationRate = 0.0001;
        /// <summary>
        /// Tolerance for the additional flow, unit count and pattern base flow. Values between
        /// -0.001 and 0 count as not negative.
        /// </summary>
        private const double SmallValue = 0.001;

        public ConduitInfiltrationValidation(InputData inputData) {
            this.inputData = inputData;
        }

        /// <summary>
        /// The additional-flow check runs before the switch, so it applies to every load type,
        /// including InfNoneType.
        /// </summary>
        public void Validate(int scenarioId, int conduitId, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation) {
            double infAdditionalFlow = SWGInputData.ConduitInfiltrationData.GetInfAdditionalFlow(conduitId);
            ValidateInfiltrationAdditionalFlow(scenarioId, conduitId, infAdditionalFlow, userNotificationList, numericFormatterMap);

            // Starts at None, so the count-based type, the pattern type and any unlisted type all
            // require a dimensionless loading unit.
            Dimension targetDimension = Dimension.None;

            switch (SWGInputData.ConduitInfiltrationData.GetInfiltrationLoadType(conduitId)) {
                case InfiltrationLoadTypeEnum.InfNoneType:
                    // With no infiltration load, only the additional flow is checked and the
                    // loading-unit check is skipped.
                    return;

                case InfiltrationLoadTypeEnum.LinkLengthType:
                    double basicInfiltrationRate = SWGInputData.ConduitInfiltrationData.GetInfiltrationRatePerLoadingUnit(conduitId);
                    ValidateInfiltrationRate(scenarioId, conduitId, basicInfiltrationRate, userNotificationList, numericFormatterMap, false);
                    targetDimension = Dimension.Length;
                    break;

                case InfiltrationLoadTypeEnum.ConduitRiseLengthType:
                    double circularInfiltrationRate = SWGInputData.ConduitInfiltrationData.GetInfiltrationRatePerLoadingUnit(conduitId);
                    ValidateInfiltrationRate(scenarioId, conduitId, circularInfiltrationRate, userNotificationList, numericFormatterMap, false);
                    targetDimension = Dimension.DiameterLength;
                    break;

                case InfiltrationLoadTypeEnum.ConduitSurfaceAreaType:
                    double planimetricInfiltrationRate = SWGInputData.ConduitInfiltrationData.GetInfiltrationRatePerLoadingUnit(conduitId);
                    ValidateInfiltrationRate(scenarioId, conduitId, planimetricInfiltrationRate, userNotificationList, numericFormatterMap, false);
                    targetDimension = Dimension.Area;
                    break;

                case InfiltrationLoadTypeEnum.InfCountBasedType:
                    double infiltrationCountRate = SWGInputData.ConduitInfiltrationData.GetInfiltrationRatePerLoadingUnit(conduitId);
                    ValidateInfiltrationRate(scenarioId, conduitId, infiltrationCountRate, userNotificationList, numericFormatterMap, false);

                    double infiltrationLoadingUnitCount = SWGInputData.ConduitInfiltrationData.GetInfCountBasedType_InfiltrationUnitNumber(conduitId);
                    ValidateInfiltrationUnitCount(scenarioId, conduitId, infiltrationLoadingUnitCount, userNotificationList, numericFormatterMap, false);
                    // A count-based rate is per unit of count, so the loading unit must carry no
                    // dimension.
                    targetDimension = Dimension.None;
                    break;

                case InfiltrationLoadTypeEnum.InfHydrographType:
                    double[] flowValues, timeValues;
                    SWGInputData.ConduitInfiltrationData.GetInfiltrationHydrographCurve(conduitId, out flowValues, out timeValues);
                    InflowValidation.ValidateHydrograph(scenarioId, HydrographLoadTypeEnum.Infiltration, conduitId,
                                                        flowValues, timeValues, userNotificationList, numericFormatterMap, false);
                    // The hydrograph case returns here, so its loading unit is never compared
                    // against a dimension.
                    return;

                case InfiltrationLoadTypeEnum.InfPatternLoadType:
                    double baseFlow = SWGInputData.ConduitInfiltrationData.GetInfPatternLoadTypeBaseFlow(conduitId);
                    ValidateInfiltrationPatternBaseFlow(scenarioId, conduitId, baseFlow, userNotificationList, numericFormatterMap, false);
                    targetDimension = Dimension.None;
                    break;

                // An unlisted load type leaves targetDimension at None, so the unit check below
                // still runs.
                default:
                    break;
            }

            // The stored loading unit is an integer index into UnitConversionManager's unit table.
            // For example, LinkLengthType with an area unit selected gives Area against Length,
            // which adds the fatal loading-unit notification.
            UnitConversionManager.UnitIndex loadingUnitIndex = (UnitConversionManager.UnitIndex)SWGInputData.ConduitInfiltrationData.GetInfiltrationLoadingUnit(conduitId);
            Unit loadingUnit = UnitConversionManager.Current.UnitAt(loadingUnitIndex);
            if (loadingUnit.Dimension != targetDimension) { CreateInfiltrationLoadingUnitNotSetNotification(scenarioId, conduitId, userNotificationList, false); }
        }

        /// <summary>
        /// Negative additional flow is only a warning and never throws: -0.002 is reported and
        /// -0.0005 passes. The value is reported in CFS with the infiltration-flow formatter taken
        /// from numericFormatterMap.
        /// </summary>
        public void ValidateInfiltrationAdditionalFlow(int scenarioId, int conduitId, double infAdditionalFlow, IList userNotificationList, IDictionary numericFormatterMap) {
            if (infAdditionalFlow < -SmallValue) {
                IUserNotification badInfiltrationAdditionalFlowNotification = new CalculationUserNotification
                    (0, NotificationLevel.Warning, MessageKeys.SWGInfilAdditionalFlowLessThanZero.ToString(),
                    SWGValidationMessages.HydraulicsValidationSource, conduitId, "",
                    scenarioId, new object[] { infAdditionalFlow }, new Unit[] { Unit.CFS }, new string[] { DataValidation.FormatterNamed("InfiltrationAndInflow_InfiltrationFlow", numericFormatterMap) });
                userNotificationList.Add(badInfiltrationAdditionalFlowNotification);
            }
        }

        /// <summary>
        /// Used for the length, rise-length, surface-area and count-based rates alike, and the
        /// value is always tagged Unit.CFS. A rate below -0.0001 is a fatal error and throws only
        /// when inCalculation is true.
        /// </summary>
        public void ValidateInfiltrationRate(int scenarioId, int conduitId, double infiltrationRate, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation) {
            if (infiltrationRate < -SmallInfiltrationRate) {
                IUserNotification badInfiltrationRateNotification = new CalculationUserNotification
                    (0, NotificationLevel.FatalError, MessageKeys.SWGInfiltrationRateLessThanZero.ToString(),
                    SWGValidationMessages.HydraulicsValidationSource, conduitId, "",
                    scenarioId, new object[] { infiltrationRate }, new Unit[] { Unit.CFS }, new string[] { DataValidation.FormatterNamed("InfiltrationRatePerLoadingUnit", numericFormatterMap) });
                userNotificationList.Add(badInfiltrationRateNotification);
                if (inCalculation) { throw new ValidationException(); }
            }
        }

        /// <summary>
        /// Uses two bands. A count below -0.001 is a fatal error and can throw. A count from -0.001
        /// up to 0.001 gives a zero-count warning: 0.0005 and -0.0005 both warn, and 0.002 passes.
        /// </summary>
        public void ValidateInfiltrationUnitCount(int scenarioId, int conduitId, double infiltrationUnitCount, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation) {
            if (infiltrationUnitCount < -SmallValue) {
                IUserNotification badInfiltrationUnitCountNotification = new CalculationUserNotification
                    (0, NotificationLevel.FatalError, MessageKeys.SWGInfiltrationUnitCountLessThanZero.ToString(),
                    SWGValidationMessages.HydraulicsValidationSource, conduitId, "",
                    scenarioId, new object[] { infiltrationUnitCount }, new Unit[] { Unit.None }, new string[] { DataValidation.FormatterNamed("InfCountBasedType_InfiltrationUnitNumber", numericFormatterMap) });
                userNotificationList.Add(badInfiltrationUnitCountNotification);
                if (inCalculation) { throw new ValidationException(); }
            } else if (infiltrationUnitCount < SmallValue) {
                IUserNotification zeroInfiltrationUnitCountNotification = new CalculationUserNotification
                    (0, NotificationLevel.Warning, MessageKeys.SWGInfiltrationUnitCountZero.ToString(),
                    SWGValidationMessages.HydraulicsValidationSource, conduitId, "",
                    scenarioId);
                userNotificationList.Add(zeroInfiltrationUnitCountNotification);
            }
        }

        /// <summary>
        /// Same bands as the unit count: below -0.001 is fatal, and from -0.001 up to under 0.001
        /// is a zero warning. For example, a base flow of 0.0 only warns.
        /// </summary>
        public void ValidateInfiltrationPatternBaseFlow(int scenarioId, int conduitId, double baseFlow, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation) {
            if (baseFlow < -SmallValue) {
                IUserNotification negativeBaseFlowNotification = new CalculationUserNotification
                    (0, NotificationLevel.FatalError, MessageKeys.SWGInfiltrationPatternBaseFlowNegative.ToString(),
                    SWGValidationMessages.HydraulicsValidationSource, conduitId, "",
                    scenarioId, new object[] { baseFlow }, new Unit[] { Unit.CFS }, new string[] { DataValidation.FormatterNamed("InfPatternLoadType_infBaseFlow", numericFormatterMap) });
                userNotificationList.Add(negativeBaseFlowNotification);
                if (inCalculation) { throw new ValidationException(); }
            } else if (baseFlow < SmallValue) {
                IUserNotification zeroBaseFlowNotification = new CalculationUserNotification
                    (0, NotificationLevel.Warning, MessageKeys.SWGInfiltrationPatternBaseFlowZero.ToString(),
                    SWGValidationMessages.HydraulicsValidationSource, conduitId, "",
                    scenarioId);
                userNotificationList.Add(zeroBaseFlowNotification);
            }
        }

        /// <summary>
        /// Always adds a fatal error with empty value, unit and formatter arrays. Unlike the other
        /// notifications, its first constructor argument is 3 and it passes the source through
        /// ToString. Validate calls it with inCalculation false, so from there it never throws.
        /// </summary>
        public void CreateInfiltrationLoadingUnitNotSetNotification(int scenarioId, int conduitId, IList userNotificationList, bool inCalculation) {
            userNotificationList.Add(new CalculationUserNotification(3,
                NotificationLevel.FatalError, MessageKeys.SWGInfiltrationLoadingUnitNotSpecified.ToString(),
                SWGValidationMessages.HydraulicsValidationSource.ToString(), conduitId, "",
                scenarioId, new object[] { }, new Unit[] { }, new string[] {}));

            if (inCalculation) { throw new ValidationException(); }
        }

        /// <summary>
        /// An explicit cast, so an InputData instance of another type raises InvalidCastException
        /// on first use.
        /// </summary>
        private SWGInputData SWGInputData {
            get { return (SWGInputData)inputData; } 
        }
    }
}
