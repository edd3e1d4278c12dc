/*
 * Checks the input data of one manhole at a time and adds any warnings or errors to a notification
 * list that the caller supplies. A caller passes an element id and a list to Validate(int, IList).
 * That method stores both in shared fields, clears the cached element, and then runs the size,
 * elevation, surface storage, inflow, sanitary flow and head loss checks in that order. Most
 * checks read values for that id from the network input and hand them to shared static validators.
 * Three static methods work without an instance: one covers known flow at catch basins, and two
 * scan a whole data set for unit hydrograph and head loss method settings.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager; //IManager
using Syrofen.Support.User; //IUserNotification
using Syrofen.Support.Units; //NumericFormatter
using Syrofen.Domain.ModelingObjects.Dynamic;

using StormSewerDomainData=Syrofen.Domain.StormSewer;
using SupportData=Syrofen.Support.Support;
using HydraulicsDomainData=Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using InputCreator = Syrofen.Calculations.Dynamic.InputCreator;

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// The fields id and manEle hold the current manhole between calls. One instance can therefore
    /// be reused for many manholes one after another, but two overlapping Validate calls on the
    /// same instance would overwrite each other's id and cached element.
    /// </summary>
    public class ManholeValidation : HydraulicValidationBase
    {
        private int id;
        /// <summary>
        /// Holds the element loaded for the current id. Validate resets it to null so that it is
        /// loaded again for each new id.
        /// </summary>
        private ManholeElement manEle = null;
        /// <summary>
        /// Created on first use through the InflowValidation property, then kept for the life of
        /// this instance.
        /// </summary>
        protected InflowValidation inflowValidate;
        private IField inflowCountField;

        public ManholeValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputCreator.InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
        }

        /// <summary>
        /// Resolves the display label of the current node through inputData, using the id set by
        /// the last Validate call.
        /// </summary>
        string Label
        {
            get { return inputData.GetNodeOrLinkLabel(ID); }
        }

        ManholeElement ManholeElement
        {
            get
            {
                // Loads the element only once per Validate call. Because Validate nulls manEle
                // first, this never returns the element of a previously validated id.
                if (manEle == null)
                    manEle = (ManholeElement)networkinput.DomainDataSet.ManholeElementManager.Element(id);
                return manEle;
            }
        }
        #region Validate methods

        /// <summary>
        /// Does nothing. All checking runs through the overload that takes an id and a notification
        /// list.
        /// </summary>
        public override void Validate()
        {
        }

        public void Validate(int id, IList userNotificationList)
        {
            // The checks below append their findings to this list, so the caller's list collects
            // the results of every check.
            UserNotifications = userNotificationList;

            // The cache is cleared before the id changes, so that the ManholeElement property
            // reads the element for the new id.
            this.manEle = null;
            this.id = id;

            // Each check reads its own inputs from the network input for the same id. They share
            // no results, and each one adds its own notifications.
            ValidateSizes();
            ValidateElevations();
            ValidateSurfaceStorage();
            ValidateInflow();
            ValidateSanitaryFlow();
            ValidateHeadLoss();
        }
        #endregion


        private void ValidateSizes()
        {
            double dia;
            double width;
            // For a circular structure both outputs hold the diameter. For any other type except
            // Box, both outputs are zero.
            GetMaholeCatchBasinNodeLength(out dia, out width);

            // A structure type that is neither Circular nor Box gets no size check at all, even
            // though its size values were read above as zero.
            if (networkinput.GravityStructureInput().GravityStructureType(id ) == GravityStructureType.Circular )
            {
                ManholeCatchbasinPhysicalValidation.ValidateCircularDiameter(
                    scenarioId, id, dia, ManholeCatchbasinTypeEnum.Manhole,
                    inputData, UserNotifications, NumericFormatterMap, false);
            }
            else if (networkinput.GravityStructureInput().GravityStructureType( id) == GravityStructureType.Box)
            {
                // For a box, dia holds the length returned by the helper, and width holds the box
                // width.
                ManholeCatchbasinPhysicalValidation.ValidateBoxLengthAndWidth(
                    scenarioId, id, dia, width, ManholeCatchbasinTypeEnum.Manhole,
                    inputData, UserNotifications, NumericFormatterMap, false);
            }

        }

        private void GetMaholeCatchBasinNodeLength( out double lengthOrDiameter,out double width )
        {
            // ID returns the same id field that Validate sets. The type is read once here and then
            // used to choose which dimension getters to call.
            GravityStructureType physicalType = NetworkInput.GravityStructureInput().GravityStructureType( ID );
            if ( physicalType == GravityStructureType.Circular )
            {
                lengthOrDiameter = NetworkInput.GravityStructureInput().CircularStructureType_Diameter( ID );
                width = lengthOrDiameter;
            }
            else if ( physicalType == GravityStructureType.Box )
            {
                lengthOrDiameter = NetworkInput.GravityStructureInput().BoxStructureType_Length( ID );
                width = NetworkInput.GravityStructureInput().BoxStructureType_Width(ID );
            }
            else
            {
                // Any type other than Circular or Box yields zero for both values.
                lengthOrDiameter = 0.0;
                width = 0.0;
            }
        }

        private void ValidateElevations()
        {
            double invertElev = networkinput.GravityNodeInput().Physical_InvertElevation( id);
            double groundElev = networkinput.BaseNodeInput().Physical_GroundElevation( id);

            // Rim elevation calculated if SetRimToGround.
            double rimElev;
            // Example: with the flag set and a ground elevation of 100, the rim checked below is
            // 100, whatever rim value is stored.
            if (networkinput.GravitySurfaceStructureInput().Physical_SetRimToGroundElevation(id))
                rimElev = groundElev;
            else
                rimElev = networkinput.GravitySurfaceStructureInput().Physical_RimElevation(id);

            // The ground elevation is passed as well as the rim, because the rim may come from the
            // ground value or from a separate stored value.
            ManholeCatchbasinPhysicalValidation.ValidateElevations(
                scenarioId, id, invertElev, rimElev,
                groundElev, ManholeCatchbasinTypeEnum.Manhole,
                inputData, UserNotifications, NumericFormatterMap, false);
        }

        private void ValidateSurfaceStorage()
        {
            //data not valid unless the manhole has depth-area surface storage.
            if ( networkinput.GravityStructureInput().SurfaceStorageType( id ) == SurfaceStorageTypeEnum.SurfaceDepthAreaType)
            {
                // Reading ManholeElement loads the element lazily here, the first time during this
                // Validate call that it is needed.
                ICollectionFieldListManager surfStorageList =ManholeElement.SurfaceDepthAreaList;
                SurfaceStorageValidation.Validate(scenarioId, surfStorageList,
                    id, inputData, UserNotifications, NumericFormatterMap, false);
            }
        }

        private void ValidateInflow()
        {
            // Only manholes with at least one inflow entry are checked; a count of 0 skips this
            // step. The cast expects the field value to be a boxed int.
            if ((int)InflowCountField.GetValue(ID) > 0)
            {
                ICollectionFieldListManager inflowList = ManholeElement.InflowList;
                // Passes the manager's inflow list field together with this manhole's inflow
                // entries, so that the shared validator can interpret the list.
                InflowValidation.Validate(scenarioId,
                    (IInflowListCollectionField)
                    networkinput.DomainDataSet.ManholeElementManager.InflowListField,
                    inflowList, DomainElementType.ManholeElementManager, id, inputData,
                    UserNotifications, NumericFormatterMap, false);
            }
        }

        private void  ValidateHeadLoss()
        {
            // Only the three listed methods lead to a check. Any other head loss method falls to
            // the default case and adds nothing.
            switch ( NetworkInput.GravityStructureInput().HeadlossMethod( ID) )
            {
                case HeadlossMethodTypeEnum.AbsoluteHeadlossTypeType:
                    double absoluteHeadloss =  NetworkInput.GravityStructureInput().AbsoluteType_AbsoluteHeadloss( ID);
                    ManholeCatchbasinPhysicalValidation.ValidateAbsoluteHeadLoss(
                        ScenarioId, ID, absoluteHeadloss,
                        UserNotifications, NumericFormatterMap, false);
                    break;
                case HeadlossMethodTypeEnum.StandardHeadlossType:
                    double standardheadLossCoeff =  NetworkInput.GravityStructureInput().StandardType_StandardHeadlossCoefficient( ID);
                    // Unlike the absolute case, coefficient checks receive no formatter map.
                    ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(
                        ScenarioId, ID, standardheadLossCoeff,
                        UserNotifications, false);
                    break;
                case HeadlossMethodTypeEnum.GenericHeadlossTypeType:
                    double upstreamHLCoeff =  NetworkInput.GravityStructureInput().GenericType_UpstreamHeadlossCoefficient( ID);
                    double downstreamHLCoeff =  NetworkInput.GravityStructureInput().GenericType_DownstreamHeadlossCoefficient( ID);
                    // Each coefficient is checked on its own, so a generic method can produce two
                    // notifications, one for upstream and one for downstream.
                    ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(
                        ScenarioId, ID, upstreamHLCoeff,
                        UserNotifications, false);
                    ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(
                        ScenarioId, ID, downstreamHLCoeff,
                        UserNotifications, false);
                        break;
                default:
                        break;
            }
        }

        #region validation helper methods

        /// <summary>
        /// This property is virtual, so a subclass can supply a different inflow validator in place
        /// of the default one.
        /// </summary>
        protected virtual InflowValidation InflowValidation
        {
            get
            {
                if (inflowValidate == null)
                    inflowValidate = new InflowValidation();

                return inflowValidate;
            }
        }

        /// <summary>
        /// This does nothing here. Validate calls it between the inflow and head loss checks, so an
        /// override runs at that point.
        /// </summary>
        protected virtual void ValidateSanitaryFlow()
        {}

        #endregion

        protected int ID{ get { return id; } }

        protected IField InflowCountField
        {
            get
            {
                if (inflowCountField == null)
                {
                    // Looks up the count field by name once per instance and reuses it for every
                    // manhole validated afterwards.
                    inflowCountField = NetworkInput.DomainDataSet.ManholeElementManager.DomainElementField(
                        "InflowListCount",
                        "InfiltrationAndInflow");
                }
                return inflowCountField;
            }
        }

        /// <summary>Method to notify user of KnownFlow occurance in catchbasins. Calculation will ignore the KnownFlow.</summary>
        /// <param name="knownFlow">Double value of KnownFlow.</param>
        /// <param name="scenarioId">Scenario</param>
        /// <param name="catchBasinId">Catchbasin ID</param>
        /// <param name="userNotificationList">List of notifications.</param>
        /// <param name="inCalculation">In calculation, or during data check.</param>
        public static void ValidateKnownFlow(double knownFlow, int scenarioId, int catchBasinId, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // A known flow of zero or below adds no notification.
            if (knownFlow > 0.0)
            {
                // The flow formatter is looked up so that its display unit can be attached to the
                // value shown in the message.
                NumericFormatter formatter = (NumericFormatter)numericFormatterMap[DataValidation.FormatterNamed("SystemFlows_KnownFlow", numericFormatterMap)];

                IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Warning,
                    MessageKeys.Calc_Holland_CatchBasinKnownFlowUsed.ToString(), "HydraulicsValidationSource",
                    catchBasinId, 36293.ToString(CultureInfo.InvariantCulture), scenarioId,
                    new object[] { knownFlow }, new Unit[] { formatter.DisplayUnit },
                    new string[] { DataValidation.FormatterNamed("Hydrologic_CarryoverFlow", numericFormatterMap) }, -1);

                // The notification is appended to the caller's list. Nothing is returned, and this
                // method keeps no state.
                userNotificationList.Add(notification);
            }
        }
        /// <summary>
        /// Works on the whole data set rather than on one instance's id, so it can run without a
        /// ManholeValidation object.
        /// </summary>
        public static void ValidateRTKUnitHydrographInManholes( Syrofen.Domain.IDomainDataSet domainDataSet, int scenarioId, IList userNotificationList )
        {
            // Nothing to do if there aren't any unit hydrographs
            if ( domainDataSet.SupportElementManager( 251/*UnitHydrograph*/ ).Count < 1 )
                return;

            IField applyRTKUnitHydrographSetField = domainDataSet.FieldManager.DomainElementField(
                "InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet",
                13/*Inflow*/, 1/*ManholeElm*/ );

            // Fetches the flag for every element at once, keyed by element id, so the loop below
            // can avoid one field read per manhole.
            IDictionary applyRTKValues = applyRTKUnitHydrographSetField.GetValues();

            HmIDCollection manholeIds = domainDataSet.DomainElementManager( 1/*DomainElementType*/).ElementIDs();
            // Each manhole whose flag is true gets its own error notification. Manholes whose flag
            // is false are skipped.
            for ( int i = 0; i < manholeIds.Count; i++)
            {
                int manholeID = manholeIds[i];
                if ( (bool)applyRTKValues[manholeID] )
                {
                    IUserNotification notification = new CalculationUserNotification( 0,
                            NotificationLevel.Error,
                            MessageKeys.ValidationSWMMRTKInManholes.ToString(),
                            "HydraulicsValidationSource", manholeID,
                            string.Empty, scenarioId);

                    userNotificationList.Add( notification );
                }
            }

        }

        /// <summary>
        /// Walks every entry of the head loss method field and adds one high warning for each node
        /// that uses one of three specific methods.
        /// </summary>
        public static void ValidateGravityNodeHeadlossMethod( Syrofen.Domain.IDomainDataSet domainDataSet, int scenarioId, IList userNotificationList )
        {
            IField headlossMethodField = domainDataSet.FieldManager.DomainElementField( "HeadlossMethod", 40/*GravityStructure_GL*/, 203/*HeadlossMethod*/ );
            IHmIDToObjectDictionary headlossMethodIDToHeadlossMethodVals = (IHmIDToObjectDictionary)headlossMethodField.GetValues();
            IHmIDToObjectDictionaryEnumerator headlossIDToHeadlossMethodEnumerator = headlossMethodIDToHeadlossMethodVals.GetEnumerator();
            while ( headlossIDToHeadlossMethodEnumerator.MoveNext() )
            {
                // The three branches differ only in the text key that names the method. Any other
                // method produces no notification.
                if ( (HeadlossMethodType)headlossIDToHeadlossMethodEnumerator.Value == HeadlossMethodType.AASHTO )
                {
                    // The dictionary key is the node id, which the notification uses as its
                    // element reference.
                    int nodeId = (int)headlossIDToHeadlossMethodEnumerator.Key;

                    // The two text arguments fill the message with the method name and with the
                    // word for the dynamic calculation.
                    IUserNotification notification = new CalculationUserNotification( 0,
                            NotificationLevel.HighWarning,
                            MessageKeys.ValidationHeadlossUsedNotAvalable.ToString(),
                            "HydraulicsValidationSource", nodeId,
                            string.Empty, scenarioId,
                            TextManager.Current["AashtoHeadloss"],
                            TextManager.Current["Dynamic"]);
                    userNotificationList.Add( notification );
                }
                else if ( (HeadlossMethodType)headlossIDToHeadlossMethodEnumerator.Value == HeadlossMethodType.HECEnergyThirdEdition )
                {
                    int nodeId = (int)headlossIDToHeadlossMethodEnumerator.Key;

                    IUserNotification notification = new CalculationUserNotification( 0,
                            NotificationLevel.HighWarning,
                            MessageKeys.ValidationHeadlossUsedNotAvalable.ToString(),
                            "HydraulicsValidationSource", nodeId,
                            string.Empty, scenarioId,
                            TextManager.Current["headlossmethod_hec22energy3rdeditiontype"],
                            TextManager.Current["Dynamic"]);
                    userNotificationList.Add( notification );
                }
                else if ( (HeadlossMethodType)headlossIDToHeadlossMethodEnumerator.Value == HeadlossMethodType.HEC22MomentumBased )
                {
                    int nodeId = (int)headlossIDToHeadlossMethodEnumerator.Key;

                    IUserNotification notification = new CalculationUserNotification( 0,
                            NotificationLevel.HighWarning,
                            MessageKeys.ValidationHeadlossUsedNotAvalable.ToString(),
                            "HydraulicsValidationSource", nodeId,
                            string.Empty, scenarioId,
                            TextManager.Current["headlossmethod_hec22momentumbasedtype"],
                            TextManager.Current["Dynamic"]);
                    userNotificationList.Add( notification );
                }
            }
        }
    }
}
