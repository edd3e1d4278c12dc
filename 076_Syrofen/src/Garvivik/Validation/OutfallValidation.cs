/*
 * Validates one outfall node per call and appends error, warning or information notifications to a
 * list the caller supplies. Validate(id, list) stores the id, clears the cached element and then
 * runs three checks in turn: one chosen by the outfall's boundary condition type, one on the links
 * connected to the node, and one on the route-to-catchment reference. The id and the lazily loaded
 * element are instance state shared by Validate and the boundary-type checks. The static helpers
 * take the scenario, node id, inputs and list as arguments. When inCalculation is true, most of
 * them add their notification first and then throw ValidationException, so they can either report
 * a problem or stop a run.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Dynamic;
using Syrofen.Hydraulics;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Manager;

namespace Syrofen.Garvivik.Validation
{
    public class OutfallValidation : HydraulicValidationBase
    {
        /// <summary>
        /// Id of the outfall being validated. Validate sets it before any check reads it through
        /// OutfallElement or the NetworkInput accessors.
        /// </summary>
        private int id;
        /// <summary>
        /// Element cached for the current id, where null means not yet loaded. Validate resets it
        /// to null so a new id never reuses the element of the previous call.
        /// </summary>
        private OutfallElement outfallEle = null;

        public OutfallValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput,
            InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap,
            License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
            InitializeNotifications(32);
        }

        #region Properties

        string Label
        {
            get
            {
                return OutfallElement.Label;
            }
        }

        OutfallElement OutfallElement
        {
            get
            {
                // Lazy load: on first access the element is fetched from the outfall manager by
                // the current id, and that instance is reused until Validate clears the field
                // again. The cast expects the manager to return an OutfallElement for that id.
                if (outfallEle == null)
                {
                    outfallEle = (OutfallElement)networkinput.DomainDataSet.OutfallElementManager.Element(id);
                }
                return outfallEle;
            }
        }
        #endregion Properties

        #region Validate
        public override void Validate() { }
        public void Validate(int id, IList userNotificationList)
        {
            // The caller's list replaces the stored one on each call, so every check in this run
            // appends to the list passed in.
            UserNotifications = userNotificationList;
            // The cache is cleared before the id changes so that OutfallElement reloads. Without
            // this, the boundary-condition checks would read the data of the previously validated
            // outfall.
            outfallEle = null;
            this.id = id;
            // All three checks pass inCalculation as false, so none of them throws; every check
            // runs, and problems from different checks accumulate in the same list.
            ValidateBoundaryCondition();
            ValidateOutfallConnectedPipes(scenarioId, id, inputData, UserNotifications, false);
            ValidateRouteToCatchment(scenarioId, id, NetworkInput, userNotificationList);
        }

        #endregion

        #region Boundary Condition Controllers
        private void ValidateBoundaryCondition()
        {
            // Each boundary type goes to its own check. FreeOutfallType needs no data. Crown only
            // adds a warning. UserDefinedTwType calls a method that makes no checks. The switch
            // has no default, so a type not listed here gets no boundary check.
            switch (NetworkInput.OutfallElementInput().BoundaryConditionType(id))
            {
                case BoundaryConditionTypeEnum.BoundaryPond:
                    ValidateBoundaryPondType();
                    break;
                case BoundaryConditionTypeEnum.ElevationFlow:
                    ValidateElevationFlowCurveType();
                    break;
                case BoundaryConditionTypeEnum.TimeElevationType:
                    ValidateTimeElevationType();
                    break;
                case BoundaryConditionTypeEnum.Tidal:
                    ValidateTidalType();
                    break;
                case BoundaryConditionTypeEnum.UserDefinedTwType:
                    ValidateUserDefinedTwType();
                    break;
                case BoundaryConditionTypeEnum.FreeOutfallType:
                    break;
                case BoundaryConditionTypeEnum.Crown:
                    CrownTypeNotification(scenarioId, id, inputData, UserNotifications, false);
                    break;

            }

        }

        private void ValidateBoundaryPondType()
        {
            int boundaryPondID = NetworkInput.OutfallElementInput().BoundaryElementType_ElementID(id);
            // An element id of 0 is taken to mean that no boundary pond is assigned, so an error
            // is added directly and no lookup is attempted.
            if (boundaryPondID == 0)
            {
                IUserNotification newNotification =
                    new CalculationUserNotification(
                       5, NotificationLevel.Error,
                       MessageKeys.msgModelingOutfallNodeNoAssociatedBoundaryPond.ToString(),
                       "HydraulicsValidationSource", id,
                        ((int)MessageKeys.msgModelingOutfallNodeNoAssociatedBoundaryPond).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        scenarioId);

                UserNotifications.Add(newNotification);
            }
            else
            {
                // A non-zero id can still point to an element that is missing or inactive, so the
                // static helper checks both and reports either case.
                ValidateBoundaryElementExistAndActive(scenarioId, id, boundaryPondID, networkinput, inputData, UserNotifications, false);
            }
        }

        private void ValidateElevationFlowCurveType()
        {
            // The cast relies on the boundary object matching the ElevationFlow type chosen in the
            // switch; any other object type would make it throw InvalidCastException.
            BoundaryConditionTypeObject_ElevationFlowCurveType outfall = (BoundaryConditionTypeObject_ElevationFlowCurveType)OutfallElement.BoundaryConditionTypeObject();
            // A curve with fewer than two rows (zero or one) is reported as having no
            // elevation-flow data, and its order is then not checked. For example, a single row
            // produces only the "no data" error.
            if (outfall.ElevationFlowCurveListCount < 2)
                CreateNoElevationFlowCurveNotification(scenarioId, id, inputData, UserNotifications, NumericFormatterMap, false);
            else
            {
                ICollectionFieldListManager colList = outfall.ElevationFlowCurveList;
                int num = colList.Count;
                // Only the outlet elevation column is pulled from the curve and tested for
                // ascending order; the flow column is not examined here.
                IField outletElevField = colList.Field("ElevationFlowCurveList_OutletElevation");
                IDictionary dictOutletElev = outletElevField.GetValues();
                double[] vals = ValidationUtility.GetValuesFromHashtable(dictOutletElev);
                ValidateElevationFlowCurveElevationOrder(scenarioId, id, vals, inputData, UserNotifications, NumericFormatterMap, false);
            }
        }
        private void ValidateTimeElevationType()
        {
            BoundaryConditionTypeObject_TimeElevationType outfall = (BoundaryConditionTypeObject_TimeElevationType)OutfallElement.BoundaryConditionTypeObject();
            // The time-elevation curve follows the same rule of at least two rows, and a short
            // curve is reported with the same no-tidal-curve notification used for the tidal type.
            if (outfall.TimeElevationCurveCount < 2)
                CreateNoTidalCurveNotification(scenarioId, id, inputData, UserNotifications, false);
            else
            {
                ICollectionFieldListManager colList = outfall.TimeElevationCurve;
                int num = colList.Count;
                // Only the tide time column is checked, and its values are passed as an array to
                // the shared time-order check.
                IField field = colList.Field("TimeElevationCurve_TideTime");
                IDictionary dict = field.GetValues();
                double[] times = ValidationUtility.GetValuesFromHashtable(dict);
                ValidateTidalCurveTimeOrder(scenarioId, id, times, inputData, UserNotifications, NumericFormatterMap, false);
            }
        }
        private void ValidateTidalType()
        {
            BoundaryConditionTypeObject_BoundaryTidalType outfall = (BoundaryConditionTypeObject_BoundaryTidalType)OutfallElement.BoundaryConditionTypeObject();
            // The tidal type uses its cyclic time-elevation curve, with the same two-row minimum
            // and the same time-order check on the cyclic time column.
            if (outfall.CyclicTimeElevationCurveCount < 2)
                CreateNoTidalCurveNotification(scenarioId, id, inputData, UserNotifications, false);
            else
            {
                ICollectionFieldListManager colList = outfall.CyclicTimeElevationCurve;
                int num = colList.Count;
                IField field = colList.Field("CyclicTimeElevationCurve_CyclicTime");
                IDictionary dict = field.GetValues();
                double[] times = ValidationUtility.GetValuesFromHashtable(dict);
                ValidateTidalCurveTimeOrder(scenarioId, id, times, inputData, UserNotifications, NumericFormatterMap, false);
            }

        }

        /// <summary>
        /// No checks are made for this boundary type; the method returns at once.
        /// </summary>
        private void ValidateUserDefinedTwType()
        {
        }
        #endregion

        #region BoundaryCondition Support Element Validation
        /// <summary>
        /// Checks that the referenced boundary element exists and, for the element types listed in
        /// the switch, that it is active in the topology. An error is added for whichever step
        /// fails. With inCalculation true, the notification is added before the throw, so the list
        /// still holds it when the exception propagates.
        /// </summary>
        public static void ValidateBoundaryElementExistAndActive(int scenarioId,
            int outfallNodeId,
            int boundaryElementId,
            DomainNetworkElementInput networkinput,
            InputData inputData,
            IList userNotificationList,
            bool inCalculation)
        {
            // A missing element is reported with the same message key as an outfall that has no
            // boundary pond assigned.
            if (!inputData.CheckIfElementExists(boundaryElementId))
            {
                IUserNotification newNotification =
                    new CalculationUserNotification(
                        0, NotificationLevel.Error,
                       MessageKeys.msgModelingOutfallNodeNoAssociatedBoundaryPond.ToString(),
                       "HydraulicsValidationSource", outfallNodeId,
                        ((int)MessageKeys.msgModelingOutfallNodeNoAssociatedBoundaryPond).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        scenarioId);
                userNotificationList.Add(newNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
            }
            else
            {
                DomainElementType type = inputData.GetDomainElementType(boundaryElementId);
                bool pass = true;
                // A pond is checked through the pond input. Junctions, subcatchments, chutes and
                // headwalls are checked through the base node input. Any other element type leaves
                // pass true and is accepted without an activity check.
                switch (type)
                {
                    case DomainElementType.PondElementManager:
                        if (!networkinput.PondElementInput().HMIActiveTopologyIsActive(boundaryElementId))
                            pass = false;
                        break;
                    case DomainElementType.JUNCTION:
                        if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(boundaryElementId))
                            pass = false;
                        break;
                    case DomainElementType.Subcatchment:
                        if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(boundaryElementId))
                            pass = false;
                        break;
                    case DomainElementType.USBR_CHUTE:
                    case DomainElementType.Headwall:
                        if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(boundaryElementId))
                            pass = false;
                        break;
                }
                if (!pass)
                {
                    // The label put into the message is that of the outfall node, not that of the
                    // boundary element.
                    string strLabel = inputData.GetNodeOrLinkLabel(outfallNodeId);
                    IUserNotification newNotification =
                        new CalculationUserNotification(
                            0, NotificationLevel.Error,
                           MessageKeys.msgModelingOutfallBoundaryElementIsNotActive.ToString(),
                           "HydraulicsValidationSource", outfallNodeId,
                            "36164",
                            scenarioId, new object[] { strLabel });
                    userNotificationList.Add(newNotification);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[newNotification.MessageKey, new string[] { strLabel }]);
                }

            }

        }
        #endregion

        #region BoundaryCondition Validation
        /// <summary>
        /// CheckDataInAscendingOrder decides the outcome, and a failure adds one error for the
        /// node. For example, outlet elevations 10, 12, 11 are not in ascending order.
        /// </summary>
        public static void ValidateElevationFlowCurveElevationOrder(int scenarioId, int outfallNodeId, double[] elevations,
            InputData inputData,
            IList userNotificationList,
            IDictionary numericFormatterMap,
            bool inCalculation)
        {
            if (!ValidationUtility.CheckDataInAscendingOrder(elevations))
            {
                IUserNotification newNotification =
                    new CalculationUserNotification(
                        0, NotificationLevel.Error,
                       MessageKeys.msgModelingOutfallNodeElevationFlowCurveNotInAscendingOrder.ToString(),
                       "HydraulicsValidationSource", outfallNodeId,
                        "36160",
                        scenarioId);
                userNotificationList.Add(newNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
            }

        }
        /// <summary>
        /// Same pattern as the elevation check, applied to curve times. For example, times 0, 6, 3
        /// fail and add a single error for the outfall.
        /// </summary>
        public static void ValidateTidalCurveTimeOrder(int scenarioId, int outfallNodeId, double[] times,
            InputData inputData,
            IList userNotificationList,
            IDictionary numericFormatterMap,
            bool inCalculation)
        {
            if (!ValidationUtility.CheckDataInAscendingOrder(times))
            {
                IUserNotification newNotification =
                    new CalculationUserNotification(
                        0, NotificationLevel.Error,
                       MessageKeys.msgModelingOutfallNodeTidalCurveNotInAscendingOrder.ToString(),
                       "HydraulicsValidationSource", outfallNodeId,
                        "36163",
                        scenarioId);
                userNotificationList.Add(newNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
            }

        }

        /// <summary>
        /// Adds the notification unconditionally, because the caller has already decided that the
        /// curve is too short; it throws afterwards only when inCalculation is true.
        /// </summary>
        public static void CreateNoElevationFlowCurveNotification(int scenarioId, int outfallNodeId,
            InputData inputData,
            IList userNotificationList,
            IDictionary numericFormatterMap,
            bool inCalculation)
        {
            IUserNotification newNotification =
                new CalculationUserNotification(
                    0, NotificationLevel.Error,
                   MessageKeys.msgModelingOutfallNodeNoElevationFlowCurveData.ToString(),
                   "HydraulicsValidationSource", outfallNodeId,
                    "36161",
                    scenarioId);
            userNotificationList.Add(newNotification);
            if (inCalculation)
                throw new ValidationException(TextManager.Current[newNotification.MessageKey]);

        }
        /// <summary>
        /// Shared by the time-elevation and tidal boundary types. Unlike the elevation-flow
        /// variant, it takes no numeric formatter map.
        /// </summary>
        public static void CreateNoTidalCurveNotification(int scenarioId, int outfallNodeId,
            InputData inputData,
            IList userNotificationList,
            bool inCalculation)
        {
            IUserNotification newNotification =
                new CalculationUserNotification(
                    0, NotificationLevel.Error,
                   MessageKeys.msgModelingOutfallNodeNoTidalCurveData.ToString(),
                   "HydraulicsValidationSource", outfallNodeId,
                    "36162",
                    scenarioId);
            userNotificationList.Add(newNotification);
            if (inCalculation)
                throw new ValidationException(TextManager.Current[newNotification.MessageKey]);

        }

        /// <summary>
        /// The notification is only a warning, yet with inCalculation true it still throws a
        /// ValidationException after being added.
        /// </summary>
        public static void CrownTypeNotification(int scenarioId, int outfallNodeId, InputData inputData, IList userNotificationList, bool inCalculation)
        {
            IUserNotification newNotification = new CalculationUserNotification(0, NotificationLevel.Warning,
                MessageKeys.msgModelingCrownBoundaryConditionRendatia.ToString(),
                "HydraulicsValidationSource", outfallNodeId,
                "36296", scenarioId);

            userNotificationList.Add(newNotification);
            if (inCalculation)
                throw new ValidationException(TextManager.Current[newNotification.MessageKey]);

        }
        #endregion

        #region Outfall Validation
        /// <summary>
        /// Merges incoming and outgoing links and inspects only the active ones. The method returns
        /// with no notification as soon as it meets an active link of type id 4, a conduit pipe
        /// that is not a culvert, or a non-virtual link of type id 14. An error is added only if at
        /// least one culvert pipe or virtual link was seen and no such link was found. For example,
        /// an active culvert plus an active type-4 link gives no error in either order, while a
        /// lone active culvert gives one.
        /// </summary>
        public static void ValidateOutfallConnectedPipes(int scenarioId, int outfallNodeId, InputData inputData, IList userNotificationList, bool inCalculation)
        {
            IDomainDataSetSearch search = (Syrofen.Domain.IDomainDataSetSearch)inputData.DomainDataSet;
            HmIDCollection incomingLinkIDs = search.GetIncomingLinkIDsToNode(outfallNodeId);
            HmIDCollection outcomingLinkIDs = search.GetOutcomingLinkIDsFromNode(outfallNodeId);
            // Links are merged so that direction does not matter: a culvert leaving the outfall
            // counts the same as one entering it.
            incomingLinkIDs.AddRange(outcomingLinkIDs);

            // The activity field is looked up once, before the loop, and then read per link id.
            IField activeTopoField = inputData.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, 21);

            bool hasCulvert = false;
            foreach (int linkID in incomingLinkIDs)
            {
                // Inactive links neither set the flag nor end the scan.
                if ((bool)activeTopoField.GetValue(linkID))
                {
                    int type = inputData.DomainDataSet.DomainElementTypeID(linkID);
                    if (type == 4)
                        return;

                    else if (type == 3)//Conduit
                    {
                        IField conduitTypeField = inputData.DomainDataSet.FieldManager.DomainElementField("ConduitType",
                            4,
                            3);
                        // A conduit whose conduit type is not ConduitPipe neither sets the flag
                        // nor ends the scan.
                        if ((int)conduitTypeField.GetValue(linkID) == (int)ConduitTypeEnum.ConduitPipe)
                        {
                            IField shapeField = inputData.DomainDataSet.FieldManager.DomainElementField("ConduitShape",
                            4,
                            3);
                            if ((int)(ConduitShapeEnum)shapeField.GetValue(linkID) == (int)ConduitShapeEnum.Culvert)
                                hasCulvert = true;
                            else
                                return;
                        }
                    }
                    else if (type == 14)
                    {
                        IField virtualField = inputData.DomainDataSet.FieldManager.DomainElementField("Physical_IsVirtual",
                            4,
                            14);
                        // A virtual link of type id 14 is treated like a culvert pipe, and a
                        // non-virtual one ends the check with no notification.
                        bool isVirtual = (bool)virtualField.GetValue(linkID);
                        if (isVirtual)
                            hasCulvert = true;
                        else
                            return;

                    }
                }
            }
            // Reached only when the scan finished without an early return, so every active link
            // was a culvert pipe, a virtual link or a link that is ignored.
            if (hasCulvert)
            {
                IUserNotification newNotification =
                    new CalculationUserNotification(
                        5, NotificationLevel.Error,
                       MessageKeys.msgModelingValidationCulvertWithOutfallStructureType.ToString(),
                       "HydraulicsValidationSource", outfallNodeId,
                        string.Empty,
                        scenarioId);
                userNotificationList.Add(newNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
            }
        }

        public static void ValidateRouteToCatchment(int scenarioId, int outfallNodeId, DomainNetworkElementInput networkInput, IList userNotificationList)
        {
            //User can't set a route to catchment for outfalls with other BC type
            BoundaryConditionTypeEnum bcType = networkInput.OutfallElementInput().BoundaryConditionType(outfallNodeId);

            // Only these four boundary types go on to the reference check; every other type, such
            // as BoundaryPond, ElevationFlow or Crown, returns without any notification.
            switch (bcType)
            {
                case BoundaryConditionTypeEnum.FreeOutfallType:
                case BoundaryConditionTypeEnum.TimeElevationType:
                case BoundaryConditionTypeEnum.UserDefinedTwType:
                case BoundaryConditionTypeEnum.Tidal:
                    break;
                default:
                    return;
            }

            IFieldManager fieldManager = networkInput.DomainDataSet.FieldManager;
            IField field = fieldManager.DomainElementField("BoundaryCondition_RouteToCatchmentID", 5, 5);
            // The value is read through a ReferenceField wrapper, so it may come back null or as a
            // non-int, and the next test guards against both.
            ReferenceField skipField = new ReferenceField(field);

            object oValue = skipField.GetValue(outfallNodeId);
            // Only a non-null int that refers to an element still in the data set gives the
            // information notice; an id for an element that no longer exists is passed over
            // silently.
            if (oValue != null && oValue is int && networkInput.DomainDataSet.Exists((int)oValue))
            {
                //We neglect the "RouteToCatchmentID" if the boundary condition is not supported for conveyance calculation.
                CreateUserNotification(scenarioId, outfallNodeId, NotificationLevel.Information,
                     MessageKeys.msgModelingOutfallIgnoreRouteToCatchmentID, userNotificationList, true);
            }
        }
        #endregion
    }
}
