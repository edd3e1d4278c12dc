/*
 * Checks one pressure pipe at a time for a steady-state run and hands any problems to the user
 * notification manager. The constructor reads the pressure friction method once. It also loads the
 * IsVirtual flag for every pressure pipe up front. Validate stores the pipe id in a field, then
 * runs the length, diameter, end-node, friction and minor-loss checks in turn, all writing to the
 * shared UserNotifications list. The public static helpers can also run during a calculation: when
 * inCalculation is true, an error-level finding throws ValidationException after it is recorded,
 * while out-of-range findings are only recorded at Normal level.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Garvivik.Validation;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// This validation class validates a pipe element in a steady state calculation and 
    /// throws ValidationException if any validation fails.
    /// </summary>
    public class PressurePipeValidation : HydraulicValidationBase
    {
        #region Private Members

        /// <summary>
        /// Tolerance for treating a value as zero. Minor loss only errors below -SmallValue, so a
        /// rounding value such as -0.00000005 passes, while roughness values below +SmallValue
        /// count as zero or negative.
        /// </summary>
        private const double SmallValue = .0000001; // .0000001 ft = 3.048e-6 cm
        private const double MaxDarcyRoughnessHeight = .15; //.15 ft = 4.6 cm
        private const double MinDarcyRoughnessHeight = .000002; // .000002 ft = 6.10e-5 cm
        /// <summary>
        /// Kutter and Hazen-Williams bounds only produce a Normal-level recommendation when
        /// crossed, never an error.
        /// </summary>
        private const double MaxKuttersRoughness = 0.05;
        private const double MinKuttersRoughness = 0.004;
        private const double MaxHazenWilliamRoughnessCoefficient = 300;
        private const double MinHazenWilliamRoughnessCoefficient = 50;  
        /// <summary>
        /// Current pipe id, set by Validate and read by every private check, so those checks are
        /// only meaningful after Validate has assigned it.
        /// </summary>
        private int id;
        private ICalculationOptions calcOptions;

        /// <summary>
        /// Read once in the constructor, so a change to the calculation options afterwards is not
        /// seen by this instance.
        /// </summary>
        private PressureFrictionMethodEnum frictionMethod;
        /// <summary>
        /// Created lazily by the DarcyWeisbachRoughnessHeightField property and then reused for
        /// every pipe.
        /// </summary>
        private IField darcyWeisbachRoughnessHeightField;
        private IField kuttersRoughnessField;
        /// <summary>
        /// IsVirtual values for all pressure pipes keyed by element id. Every id passed to Validate
        /// needs an entry here, because the lookup is unboxed straight to bool.
        /// </summary>
        private IDictionary isVirtualMap;
        #endregion

        /// <summary>
        /// This is the constructor of the class.
        /// </summary>
        /// <param name="calcOptions"></param>
        /// <param name="networkinput"></param>
        /// <param name="supportinput"></param>
        /// <param name="inputData"></param>
        /// <param name="userNotificationMan"></param>
        /// <param name="numericFormatterMap"></param>
        /// <param name="license"></param>
        public PressurePipeValidation(
            ICalculationOptions calcOptions,
            DomainNetworkElementInput networkinput,
            SupportElementElementInput supportinput,
            InputData inputData,
            IUserNotificationManager userNotificationMan,
            IDictionary numericFormatterMap,
            License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
            this.calcOptions = calcOptions;
            // The option value is stored under the options record's own Id and is cast directly to
            // the enum.
            frictionMethod = (PressureFrictionMethodEnum)calcOptions.CalculationOptionsField("PressureFrictionMethod").GetValue(calcOptions.Id);

            // Takes the physical-alternative IsVirtual field of the pressure pipe manager, then
            // pulls all its values in one GetValues call so per-pipe checks need no further field
            // lookups.
            IField field = networkinput.DomainDataSet.FieldManager.DomainElementField("Physical_IsVirtual", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
            isVirtualMap = field.GetValues();

            // Sets up notifications for the steady-state calculation type, matching the type used
            // by every notification this class builds.
            InitializeNotifications((int)CalculationType.SteadyState);
        }

        #region IHydraulicsValidation Members

        /// <summary>
        /// Validates the pressure pipe with the given id and passes the collected
        /// notifications to the user notification manager.
        /// The same checks apply to regular and virtual pressure pipes.
        /// </summary>
        /// <param name="id"></param>  
        public void Validate(int id)
        {
            // The id must be stored before the checks run, since they take it from the field
            // rather than as a parameter.
            this.id = id;
            // Drops anything left from a previous pipe so findings are not reported against the
            // wrong element.
            UserNotifications.Clear();

            // Every check is called with inCalculation false, so none throws and all findings for
            // the pipe are collected in one pass.
            ValidateLength();
            ValidateSize();
            ValidateActiveUpAndDownStreamNodes();
            ValidatePressurePipeFrictionLoss();
            ValidatePressurePipeMinorLoss();

            // The manager only gets the list when there is something to report, and the list is
            // cleared afterwards so the next call starts empty.
            if (UserNotifications.Count > 0)
            {
                UserNotificationManager.AddRange(UserNotifications);
                UserNotifications.Clear();
            }
        }
        #endregion

        private void ValidateLength()
        {
            // The user-defined flag chooses the source of the length. For example, a flag of true
            // with a user length of 100 validates 100 whatever the drawn geometry measures;
            // otherwise the scaled geometry length is used.
            bool isUserDefined = NetworkInput.BaseLinkInput().Physical_IsUserDefinedLength(id);
            double length;

            if (isUserDefined)
            {
                length = NetworkInput.BaseLinkInput().Physical_UserDefinedLength(id);
            }
            else
            {
                length = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().HMIGeometryScaledLength(id);
            }
            LinkValidation.ValidateLength(ScenarioId, id, length, DomainElementType.PressurePipeElementManager, InputData, UserNotifications, NumericFormatterMap, false);
        }

        private void ValidateSize()
        {
            // The pipe is validated as a local circular conduit using only its diameter.
            double diameter = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_PipeDiameter(id);
            ConduitValidation.ValidateLocalCircularDiameter(ScenarioId, id, diameter, UserNotifications, NumericFormatterMap, false);
        }

        private void ValidateActiveUpAndDownStreamNodes()
        {
            // Check if the up and down stream nodes are active.
            int upstreamnodeID = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().HMITopologyStartNodeID(id);
            // Short-circuit evaluation means activity is only queried for ids that exist; a
            // missing or inactive start node gives the same notification.
            if (!InputData.CheckIfElementExists(upstreamnodeID) || !InputData.IsNodeLinkActive(upstreamnodeID))
            {
                LinkValidation.CreateLinkStartNodeInActiveNotification(ScenarioId, id, this.UserNotifications, false);
            }

            int downstreamnodeID = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().HMITopologyStopNodeID(id);
            if (!InputData.CheckIfElementExists(downstreamnodeID) || !InputData.IsNodeLinkActive(downstreamnodeID))
            {
                LinkValidation.CreateLinkEndNodeInActiveNotification(this.scenarioId, id, this.UserNotifications, false);
            }

            // A virtual pipe is an error only when neither end is a pump station. For example, a
            // pump station at the start and a manhole at the stop gives no notification.
            if ((bool)isVirtualMap[id])
            {
                if (NetworkInput.DomainDataSet.DomainElementTypeID(upstreamnodeID) != (int)DomainElementType.PumpStationElementManager && NetworkInput.DomainDataSet.DomainElementTypeID(downstreamnodeID) != (int)DomainElementType.PumpStationElementManager)
                    CreateVirtualPressurePipeNotConnectedToPumpUserNotification(ScenarioId, id, UserNotifications, false);
            }
        }

        private void ValidatePressurePipeMinorLoss()
        {
            // The local-loss flag chooses between the composite minor loss entered on the pipe and
            // the calculated coefficient; either way the same non-negative check follows.
            bool specifyLocalLoss = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_SpecifyLocalMinorLoss(id);
            double minorLoss;

            if (specifyLocalLoss)
                minorLoss = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_CompositeMinorLoss(id);
            else
                minorLoss = ((IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_CalculatedMinorLossCoefficient(id);

            ValidateMinorLoss(ScenarioId, id, minorLoss, UserNotifications, NumericFormatterMap, false);
        }

        private void ValidatePressurePipeFrictionLoss()
        {
            double roughnessCoeff;

            // Only these four methods are checked; any other enum value leaves the pipe's
            // roughness unvalidated.
            switch (frictionMethod)
            {
                case PressureFrictionMethodEnum.Mannings:
                    // Manning's n is looked up through the element manager on every call, unlike
                    // the Darcy-Weisbach and Kutter fields, which are cached.
                    roughnessCoeff = (double)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).DomainElementField("Physical_ManningsN", "Physical").GetValue(id);
                    LinkValidation.ValidateManningN(ScenarioId, id, roughnessCoeff, UserNotifications, false);
                    break;

                case PressureFrictionMethodEnum.HazenWilliams:
                    roughnessCoeff = (double)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).DomainElementField("Physical_HazenWilliamsC", "Physical").GetValue(id);
                    ValidateHazenWilliamsRoughnessCoefficient(ScenarioId, id, roughnessCoeff, UserNotifications, NumericFormatterMap, false);
                    break;

                case PressureFrictionMethodEnum.DarcyWeisbach:
                    // Read through the cached field whose working unit is feet, so the value is
                    // compared against bounds that are also in feet.
                    double darcyRoughnesHeight = (double)DarcyWeisbachRoughnessHeightField.GetValue(id);
                    ValidateDarcyWeisbachRoughnessHeight(ScenarioId, id, darcyRoughnesHeight, UserNotifications, NumericFormatterMap, false);
                    break;

                case PressureFrictionMethodEnum.Kutters:
                    double roughness = (double)KuttersRoughnessField.GetValue(id);
                    ValidateKuttersRoughness(ScenarioId, id, roughness, UserNotifications, NumericFormatterMap, false);
                    break;
            }
        }

        #region Helper methods for validation

        /// <summary>
        /// Only negatives beyond the tolerance fail. For example, -0.5 adds an error carrying the
        /// value with no unit, and zero passes.
        /// </summary>
        public static void ValidateMinorLoss(int scenarioId, int pressurePipeId, double minorLoss, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (minorLoss < -SmallValue)
            {
                IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error, MessageKeys.SWGPressurePipeMinorLossNegative.ToString(), "HydraulicsValidationSource", pressurePipeId, string.Empty, scenarioId, new object[] { minorLoss }, new Unit[] { Unit.None }, new string[1]);
                userNotificationList.Add(userNotification);

                if (inCalculation)
                    throw new ValidationException();
            }
        }

        /// <summary>
        /// The first branch catches zero and negatives as an error; otherwise values outside 50 to
        /// 300 get a Normal-level notice. For example, 0 is an error, 40 is a notice, and exactly
        /// 300 passes.
        /// </summary>
        public static void ValidateHazenWilliamsRoughnessCoefficient(int scenarioId, int pressurePipeId, double hazenWilliamsCoefficient, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (hazenWilliamsCoefficient < SmallValue)
            {
                IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error,
                    MessageKeys.SWGPressurePipeRoughnessZero.ToString(), "HydraulicsValidationSource",
                    pressurePipeId, string.Empty, scenarioId,
                    new object[] { Syrofen.Support.Support.TextManager.Current["HazenWilliamsRoughnessCoeff"], hazenWilliamsCoefficient});

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException();
            }
            else if (hazenWilliamsCoefficient > MaxHazenWilliamRoughnessCoefficient || hazenWilliamsCoefficient < MinHazenWilliamRoughnessCoefficient)
            {
                // The notice carries the localized coefficient label, the value and both bounds so
                // the message can show the recommended range; it never throws.
                IUserNotification recommendedNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Normal,
                    MessageKeys.SWGPressurePipeRoughnessNotInRange.ToString(),
                    "HydraulicsValidationSource", pressurePipeId, string.Empty, scenarioId,
                    new object[] { Syrofen.Support.Support.TextManager.Current["HazenWilliamsRoughnessCoeff"], hazenWilliamsCoefficient, MinHazenWilliamRoughnessCoefficient, MaxHazenWilliamRoughnessCoefficient });
                userNotificationList.Add(recommendedNotification);
            }
        }

        /// <summary>
        /// The value must already be in feet, as supplied by the cached field. For example, 0.2 ft
        /// exceeds 0.15 and gets a Normal-level notice, while 0 gets an error.
        /// </summary>
        public static void ValidateDarcyWeisbachRoughnessHeight(int scenarioId, int pressurePipeId, double darcyRoughnessHeight, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (darcyRoughnessHeight < SmallValue)
            {
                IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error, MessageKeys.SWGPressurePipeDarcyWeisRoughHeightZero.ToString(), "HydraulicsValidationSource", pressurePipeId, string.Empty, scenarioId, new object[] { darcyRoughnessHeight });
                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException();
            }
            else if (darcyRoughnessHeight > MaxDarcyRoughnessHeight || darcyRoughnessHeight < MinDarcyRoughnessHeight)
            {
                // The same field formatter is used for the value and both bounds, and all three
                // are tagged as feet for display.
                string formatter = DataValidation.FormatterNamed("Physical_DarcyWeisbachE", numericFormatterMap);
                IUserNotification recommendedNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Normal, MessageKeys.SWGPressurePipeDarcyWeisRoughHeightNotInRange.ToString(), "HydraulicsValidationSource", pressurePipeId, string.Empty, scenarioId, new object[] { darcyRoughnessHeight, MinDarcyRoughnessHeight, MaxDarcyRoughnessHeight }, new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet }, new string[] { formatter, formatter, formatter });
                userNotificationList.Add(recommendedNotification);
            }
        }

        /// <summary>
        /// It follows the same pattern as the Hazen-Williams check with the Kutter bounds. For
        /// example, 0.06 gets a notice, 0.013 passes, and 0 is an error.
        /// </summary>
        public static void ValidateKuttersRoughness(int scenarioId, int pressurePipeId, double kuttersRoughness, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (kuttersRoughness < SmallValue)
            {
                IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error,
                    MessageKeys.SWGPressurePipeRoughnessZero.ToString(), "HydraulicsValidationSource",
                    pressurePipeId, string.Empty, scenarioId,
                    new object[] { Syrofen.Support.Support.TextManager.Current["SWGKuttersRoughness"], kuttersRoughness });
                userNotificationList.Add(userNotification);

                if (inCalculation)
                    throw new ValidationException();
            }
            else if (kuttersRoughness < MinKuttersRoughness || kuttersRoughness > MaxKuttersRoughness)
            {
                IUserNotification recommendedNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Normal,
                    MessageKeys.SWGPressurePipeRoughnessNotInRange.ToString(),
                    "HydraulicsValidationSource", pressurePipeId, string.Empty, scenarioId,
                    new object[] { Syrofen.Support.Support.TextManager.Current["SWGKuttersRoughness"], kuttersRoughness, MinKuttersRoughness, MaxKuttersRoughness });
                userNotificationList.Add(recommendedNotification);
            }
        }

        /// <summary>
        /// This helper always records the error, because the caller has already decided that the
        /// pipe is virtual and not connected to a pump. When it throws, the exception carries the
        /// message key.
        /// </summary>
        public static void CreateVirtualPressurePipeNotConnectedToPumpUserNotification(int scenarioId, int pressurePipeId, IList userNotificationList, bool inCalculation)
        {
            // Virtual pipe not connected to a pump station.
            IUserNotification userNotification = new CalculationUserNotification((int)CalculationType.SteadyState, NotificationLevel.Error,
                MessageKeys.SWGVirtualPressurePipeNotConnectedToPump.ToString(), "HydraulicsValidationSource", pressurePipeId, string.Empty, scenarioId);
            userNotificationList.Add(userNotification);
            if (inCalculation)
                throw new ValidationException(userNotification.MessageKey);
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// The field is resolved on first use and its working unit is set to feet once, so every
        /// later GetValue returns feet.
        /// </summary>
        private IField DarcyWeisbachRoughnessHeightField
        {
            get
            {
                if (darcyWeisbachRoughnessHeightField == null)
                {
                    darcyWeisbachRoughnessHeightField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField("Physical_DarcyWeisbachE", "Physical");
                    ((IUnitizedField)darcyWeisbachRoughnessHeightField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                }
                return darcyWeisbachRoughnessHeightField;
            }
        }

        /// <summary>
        /// Resolved on first use and cached. No working unit is set, so values are read as stored.
        /// </summary>
        private IField KuttersRoughnessField
        {
            get
            {
                if (kuttersRoughnessField == null)
                {
                    kuttersRoughnessField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField("Physical_KuttersN", "Physical");
                }
                return kuttersRoughnessField;
            }
        }
        #endregion
    }
}
