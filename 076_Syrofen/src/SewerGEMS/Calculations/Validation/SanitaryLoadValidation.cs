/*
 * Validates every sanitary load row attached to a node, branching on each row's load definition.
 * Hydrograph rows have their time and flow curve checked in seconds and cubic feet per second.
 * Unit-load rows need a non-negative unit count and a unit load that is set and exists. Every
 * other row is treated as a pattern load whose base flow must not be negative. The element
 * managers used for existence checks are fetched lazily from the network input's data set and
 * cached. Validate passes false for inCalculation to the helpers it calls, so it records findings
 * without throwing.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Support;
using Syrofen.Garvivik.Validation;
using System.Collections;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// This validation class validates the sanitary load of a manhole.
    /// </summary>
    public class SanitaryLoadValidation
    {
        private const double SmallNegativeValue = -.001;
        /// <summary>
        /// Source of the data set that the unit-load and pattern element managers are taken from.
        /// </summary>
        private IxsalioDomainNetworkElementInput networkInput;
        private UnitSanitaryLoadElementManager unitLoadMan;
        private IdahoPatternElementManager idahoPatternMan;

        public SanitaryLoadValidation(IxsalioDomainNetworkElementInput networkInput)
        {
            this.networkInput = networkInput;
        }

        public void Validate(
            int scenarioId,
            ISanitaryLoadsCollectionField sanitaryLoadsCollectionField,
            ICollectionFieldListManager sanitaryFlowListMan,
            int nodeId,
            System.Collections.IList userNotificationList,
                System.Collections.IDictionary numericFormatterMap,
            bool inCalculation)
        {
            // An empty load list returns before any field is fetched.
            if (sanitaryFlowListMan.Count == 0)
                return;

            // Fetched once outside the loop and then read per row index.
            IField hydrographTypeField = sanitaryFlowListMan.Field("SanitaryHydrographType_HydrographIndex");

            for (int i = 0; i < sanitaryFlowListMan.Count; i++)
            {
                IField loadDefinitionField = sanitaryFlowListMan.Field("LoadDefinition");
                // Rows are addressed by position, 0 to Count - 1, in every field of the list
                // manager.
                LoadDefinitionEnum sanitaryLoadDefinitionType = (LoadDefinitionEnum)loadDefinitionField.GetValue(i);

                // The hydrograph type is read for every row but only used in the hydrograph branch
                // to choose which hydrograph field belongs to this node.
                int hydrographtype = (int)hydrographTypeField.GetValue(i);
                if (sanitaryLoadDefinitionType == LoadDefinitionEnum.SanitaryHydrographType)
                {
                    // The hydrograph field for this node and type holds a list manager of curve
                    // points whose time and flow fields are read next.
                    IField sanitaryHydrogrpahField = sanitaryLoadsCollectionField.GetHydrographFieldFor(nodeId, hydrographtype);
                    ICollectionFieldListManager sanitaryFlowMan = (ICollectionFieldListManager)sanitaryHydrogrpahField.GetValue(nodeId);
                    // times
                    IField timeField = sanitaryFlowMan.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
                    ((IUnitizedField)(timeField)).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
                    // flows
                    IField flowField = sanitaryFlowMan.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");
                    ((IUnitizedField)(flowField)).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                    // Working units are set before GetValues, so the times come back in seconds
                    // and the flows in cubic feet per second.
                    IDictionary times = timeField.GetValues();
                    IDictionary flows = flowField.GetValues();
                    // Both dictionaries are turned into arrays and handed together to the shared
                    // hydrograph check under the Sanitary load type.
                    double[] timeArray = ValidationUtility.GetValuesFromHashtable(times);
                    double[] flowArray = ValidationUtility.GetValuesFromHashtable(flows);

                    InflowValidation.ValidateHydrograph(scenarioId, HydrographLoadTypeEnum.Sanitary, nodeId, timeArray, flowArray, userNotificationList, numericFormatterMap, false);
                }
                else if (sanitaryLoadDefinitionType == LoadDefinitionEnum.SanitaryUnitLoadType)
                {
                    IField loadingUnitNumberField = sanitaryFlowListMan.Field("SanitaryUnitLoadType_LoadingUnitNumber");
                    // The unit count is read as a double; only negative values are an error, so
                    // zero passes.
                    double unitCount = (double)loadingUnitNumberField.GetValue(i);
                    ValidateSanitaryUnitLoadUnitCount(scenarioId, nodeId, unitCount, userNotificationList, numericFormatterMap, false);

                    IField unitLoadIdField = sanitaryFlowListMan.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
                    // The id is checked as an object first. A non-int value, an id of 0, or an id
                    // the unit load manager does not know all count as not set. For example, 17
                    // with no such unit load gives the same error as 0.
                    object unitLoadId = unitLoadIdField.GetValue(i);
                    bool unitLoadNoExistOrNoSet = false;
                    if (unitLoadId is int)
                    {
                        int unitLoadIndex = (int)unitLoadId;
                        if (unitLoadIndex == 0 || !CheckIfUnitLoadExist(unitLoadIndex))
                            unitLoadNoExistOrNoSet = true;
                    }
                    else
                        unitLoadNoExistOrNoSet = true;

                    if (unitLoadNoExistOrNoSet)
                        CreateUnitLoadNotSetNotification(scenarioId, nodeId, userNotificationList, numericFormatterMap, false);
                }
                else
                {
                    // Any definition other than hydrograph or unit load falls to this branch and
                    // is checked as a pattern load's base flow.
                    IField baseFlowField = sanitaryFlowListMan.Field("SanitaryPatternLoadType_SanitaryBaseFlow");
                    double flow = (double)baseFlowField.GetValue(i);
                    ValidatePatternLoadBaseFlow(scenarioId, nodeId, flow, userNotificationList, numericFormatterMap, false);
                }
            }
        }

        /// <summary>
        /// Existence is answered by the lazily fetched unit sanitary load manager.
        /// </summary>
        private bool CheckIfUnitLoadExist(int unitLoadId)
        {
            if (UnitSanitaryLoadElementManager.Exists(unitLoadId))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Existence is answered by the lazily fetched pattern manager.
        /// </summary>
        private bool CheckIfPatternExist(int patternId)
        {
            if (IdahoPatternElementManager.Exists(patternId))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Taken from the data set on first use, which requires it to be the Ixsalio data set type.
        /// </summary>
        private UnitSanitaryLoadElementManager UnitSanitaryLoadElementManager
        {
            get
            {
                if (unitLoadMan == null)
                    unitLoadMan = ((IxsalioDomainDataSet)networkInput.DomainDataSet).UnitSanitaryLoadElementManager;
                return unitLoadMan;
            }
        }

        private IdahoPatternElementManager IdahoPatternElementManager
        {
            get
            {
                if (idahoPatternMan == null)
                    idahoPatternMan = ((IxsalioDomainDataSet)networkInput.DomainDataSet).IdahoPatternElementManager;
                return idahoPatternMan;
            }
        }

        #region Helper methods for validation
        /// <summary>
        /// Only a count below zero is reported, formatted with the LoadingUnitNumber field's
        /// formatter. When inCalculation is true, the error also throws.
        /// </summary>
        public static void ValidateSanitaryUnitLoadUnitCount(int scenarioId, int nodeId, double unitCount,
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (unitCount < 0)
            {
                IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error,
                    MessageKeys.SWGSanitaryUnitLoadCountNegative.ToString(), "HydraulicsValidationSource",
                    nodeId, string.Empty, scenarioId, new object[] { unitCount }, new Unit[] { Unit.None }, new string[] { DataValidation.FormatterNamed("SanitaryUnitLoadType_LoadingUnitNumber", numericFormatterMap) });
                userNotificationList.Add(userNotification);

                if (inCalculation)
                    throw new ValidationException();
            }
        }

        /// <summary>
        /// This helper always records the error, because the caller has already decided that the
        /// unit load is missing. It throws only when inCalculation is true.
        /// </summary>
        public static void CreateUnitLoadNotSetNotification(int scenarioId, int nodeId, IList userNotificationList,
            IDictionary numericFormatterMap, bool inCalculation)
        {
            IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error,
                MessageKeys.SWGSanitaryUnitLoadNotSet.ToString(), "HydraulicsValidationSource",
                nodeId, string.Empty, scenarioId);
            userNotificationList.Add(userNotification);

            if (inCalculation)
                throw new ValidationException();
        }

        /// <summary>
        /// This helper always records a pattern-not-set error for the node, and it throws only when
        /// inCalculation is true.
        /// </summary>
        public static void CreatePatternNotSetNotification(int scenarioId, int nodeId, IList userNotificationList,
            IDictionary numericFormatterMap, bool inCalculation)
        {
            IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error,
                MessageKeys.SWGSanitaryPatternNotSet.ToString(), "HydraulicsValidationSource",
                nodeId, string.Empty, scenarioId);
            userNotificationList.Add(userNotification);

            if (inCalculation)
                throw new ValidationException();
        }

        public static void ValidatePatternLoadBaseFlow(int scenarioId, int nodeId, double baseFlow, 
             IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Uses a small tolerance: a base flow of -0.00005 passes, while -0.01 is an error
            // shown in cubic feet per second with the base flow formatter.
            if (baseFlow < -0.0001)
            {
                IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error,
                    MessageKeys.SWGSanitaryPatternBaseFlowNegative.ToString(), "HydraulicsValidationSource", nodeId, string.Empty, scenarioId,
                    new object[] { baseFlow }, new Unit[] { Unit.CFS }, new string[] { DataValidation.FormatterNamed("SanitaryPatternLoadType_SanitaryBaseFlow", numericFormatterMap) });
                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException();
            }
        }
        #endregion
    }
}
