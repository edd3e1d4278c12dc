/*
 * Builds rainfall curves for the hydrology solver from storm event records held in the domain data
 * set. LoadRainfall(catchmentID, scenarioID) activates the scenario, tries the catchment's own
 * storm event through LoadLocalRainfall, and falls back to the storm event named in the system
 * record. Every path ends in the seven-argument LoadRainfall. It finds the storm event group that
 * owns a guid through a list spanning all groups, reads that group's type, and hands off to a
 * private loader for that type. Each loader selects the event again inside its group and reads its
 * times, depths, intensities, IDF table or equation coefficients into a fixed-step or IDF curve.
 * Problems are reported by adding error notifications to UserNotifications, and those paths return
 * null.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall
{
    /// <summary>
    /// Turns storm events into rainfall curve objects. Detected problems are reported through the
    /// inherited UserNotifications collection.
    /// </summary>
    public class RainfallDataLoader : SupportDataLoaderBase
    {
        #region Constructors (1) 

        /// <summary>
        /// Both arguments go to the base class. The loaders read storm data through its
        /// DomainDataSet, and scenario and system values through its EngineInput.
        /// </summary>
        public RainfallDataLoader(IDomainDataSet domainDataSet, INumericalEngineInput engineInput)
            : base(domainDataSet, engineInput)
        { }

        #endregion Constructors 

        #region Methods (12) 

        // Public Methods (4) 

        public IRainfallCurve LoadLocalRainfall(int catchmentID, int scenarioID)
        {
            // Returns the catchment's own storm as a curve, or null in three cases: the catchment
            // uses the system storm, its reference is empty, or the referenced guid matches no
            // event. An unknown guid gives null without a notification, because validation is off
            // in the call below.
            IRainfallCurve rainfallCurve = null;

            // Both fields are looked up by name on the catchment's rainfall-runoff data and read
            // with the catchment ID as the key.
            IField useLocalRainfallField = DomainDataSet.FieldManager.DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff", "Catchment");
            IField stormEventReferenceField = DomainDataSet.FieldManager.DomainElementField("RainfallRunoff_StormEventID", "RainfallRunoff", "Catchment");
            // The flag is cast straight to bool, so the field must hold a boolean for every
            // catchment read here.
            if ((bool)useLocalRainfallField.GetValue(catchmentID))
            {
                // The reference is turned into its string form, which is the form the full
                // LoadRainfall filters on.
                string activeStormEventGuid = stormEventReferenceField.GetValue(catchmentID).ToString();
                // On an empty reference, an error with key CatchmentLocalRainfallUnavailable is
                // added for the catchment, under the element type 6 passed here. Null is then
                // returned, so the caller falls back to the system storm.
                if (IsStormEventValid(6, activeStormEventGuid, scenarioID, catchmentID, "CatchmentLocalRainfallUnavailable"))
                {
                    // The guid is not checked again here, and IDF equations stay as equations
                    // rather than being expanded into their stored tables.
                    rainfallCurve = LoadRainfall(activeStormEventGuid, false);
                }                
            }

            // LoadRainfall(catchmentID, scenarioID) takes null here as the signal to switch to the
            // system storm.
            return rainfallCurve;
        }
        
        public IRainfallCurve LoadRainfall(int catchmentID, int scenarioID)
        {
            // The scenario is activated first, ahead of every field read in this method and in
            // LoadLocalRainfall. The second argument is passed as null.
            EngineInput.SetActiveScenario(scenarioID, null);
                        
            //Check if the catchment is referencing a local storm
            IRainfallCurve rainfallCurve = LoadLocalRainfall(catchmentID, scenarioID);
            
            //Get the system storm if the catchment is referencing the system storm or if the local storm is unavailable or invalid
            if (rainfallCurve == null)
            {
                // The system storm guid is read from the RainfallRunoff system record and cast to
                // string. This path does no validation, so a guid that matches no event yields
                // null with no notification from the lookup itself.
                string stormEventGuid = (string)EngineInput.GetSystemRecordValue("RainfallRunoff", "SystemStormEventID");
                rainfallCurve = LoadRainfall(stormEventGuid); 
            }

            // The result is the local curve, the system curve, or null when neither could be
            // loaded.
            return rainfallCurve;
        }
        
        public IRainfallCurve LoadRainfall(Guid stormEventGuid)
        {
            // Converts to the string form, which the full overload's filter compares with EqualTo
            // against stored identifiers.
            return LoadRainfall(stormEventGuid.ToString());
        }

        public IRainfallCurve LoadRainfall(string stormEventGuid)
        {
            // Shortest form: no validation, and equations are kept as equations. The element,
            // scenario and key arguments are zero and empty because they only label notifications.
            return LoadRainfall(stormEventGuid, false, false, 0, 0, 0, String.Empty);
        }
        public IRainfallCurve LoadRainfall(string stormEventGuid, bool loadIDFequationAsTable)
        {
            // Same as the single-argument form, but lets the caller ask for table-backed IDF
            // equations.
            return LoadRainfall(stormEventGuid, loadIDFequationAsTable, false, 0, 0, 0, String.Empty);
        }

        /// <summary>
        /// Resolves a storm event guid to a curve in three steps: an optional check of the guid, a
        /// lookup of the owning group across all groups, and a dispatch on the group's type. The
        /// element, scenario and key arguments only label notifications. loadIDFequationAsTable
        /// only affects the log-polynomial and table-equation loaders.
        /// </summary>
        public IRainfallCurve LoadRainfall(string stormEventGuid, bool loadIDFequationAsTable, bool validate, int elementTypeID, int elementID, int scenarioID, string key)
        {
            IRainfallCurve timeSeries = null;
            // With validate set, a null, empty or Guid.Empty guid stops here with null.
            // IsStormEventValid has already added the error under key.
            if (validate && !IsStormEventValid(elementTypeID, stormEventGuid, scenarioID, elementID, key))
            {
                return timeSeries;
            }

            #region Storm Events
            // This group manager is passed to every loader, which reads group-level fields from it
            // by group ID.
            ISupportElementManager stormEventGroupManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IField typeField = stormEventGroupManager.SupportElementField("StormEventGroupType");

            // A list over the StormEventsCollection of every storm event group, so one filter can
            // find an event without knowing its group first.
            ICrossElementFieldListManager stormEventList
            = stormEventGroupManager.CrossElementFieldListManager(
                "StormEventsCollection",
                new SortContextCollection(),
                new FilterContextCollection());

            // ElementID on this list is read below as stormEventGroupID and used as the key for
            // the group's type field.
            IField idField = stormEventList.Field("ElementID");
            IField stormGuidField = stormEventList.Field("StormEventsCollection_StormIdentifier");
            IField depthTypeField = stormEventList.Field("StormEventDepthType");
            IField labelField = stormEventList.Field("StormEventsCollection_Label");

            ((IUnitizedField)stormEventList.Field("StormEventsCollection_ReturnEvent")).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            //To get a particular ID element
            FilterContextCollection filterCollection = new FilterContextCollection();
            // Restricts the list to rows whose identifier equals the guid. The Reload applies the
            // filter, so row 0 afterwards is the first match.
            filterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);
            stormEventList.Reload(new SortContextCollection(), filterCollection);
            #endregion

            // A DBNull ID in row 0 is taken to mean that no event carries this guid.
            if (idField.GetValue(0) != DBNull.Value)
            {
                int stormEventGroupID = (int)idField.GetValue(0);

                // The group type decides which loader builds the curve, and so which concrete
                // curve class is returned.
                StormEventGroupTypeEnum stormEventGroupType = (StormEventGroupTypeEnum)typeField.GetValue(stormEventGroupID);

                switch (stormEventGroupType)
                {
                    // Intensity groups become fixed-step curves of inches per hour over hours.
                    case StormEventGroupTypeEnum.Intensity:
                        timeSeries = LoadTimeIntensityCurve(stormEventGroupManager, stormEventGroupID, stormEventGuid);
                        break;
                    // Rainfall groups become fixed-step curves of depth in inches, with the depth
                    // type taken from the event.
                    case StormEventGroupTypeEnum.Rainfall:
                        timeSeries = LoadTimeDepthCurve(stormEventGroupManager, stormEventGroupID, stormEventGuid);
                        break;
                    case StormEventGroupTypeEnum.TableType: // It is being treated as IDF. This seems to be the original behavior.
                    // These types share LoadIDFCurve, which always builds an hours and
                    // inches-per-hour table from the event's IDFCurve collection.
                    case StormEventGroupTypeEnum.IdfTimeSeriesType:
                    case StormEventGroupTypeEnum.IdfFloodEstimationHandbookType:
                        timeSeries = LoadIDFCurve(stormEventGroupManager, stormEventGroupID, stormEventGuid);
                        break;
                    // The flag decides between two results. One is an equation curve in its stored
                    // units. The other is an hours and inches-per-hour table filled from the
                    // stored IDFCurve rows.
                    case StormEventGroupTypeEnum.IdfPolynomialLogType:
                        timeSeries = LoadIDFLogPolynomial(stormEventGroupManager, stormEventGroupID, stormEventGuid, loadIDFequationAsTable);
                        break;
                    case StormEventGroupTypeEnum.TableEquation:
                        timeSeries = LoadIDFTableEquation(stormEventGroupManager, stormEventGroupID, stormEventGuid, loadIDFequationAsTable);
                        break;
                    case StormEventGroupTypeEnum.IdfCurveEquationType:
                        // This loader returns coefficients only, with no points.
                        timeSeries = LoadIDFCurveEquation(stormEventGroupManager, stormEventGroupID, stormEventGuid);
                        // ComputeDefaultDurations clears the curve and adds one computed intensity
                        // per fixed duration. The as-cast succeeds because LoadIDFCurveEquation
                        // builds an IDFRainfallTimeSeries, the same class LoadIDFCurve assigns to
                        // an IIDFRainfallTimeSeries.
                        ComputeDefaultDurations(timeSeries as IIDFRainfallTimeSeries);
                        break;
                    case StormEventGroupTypeEnum.FloodEstimationHandbookUKType:
                        // Yields an IDF series that holds only coefficients and the return period;
                        // no points are added.
                        timeSeries = LoadFloodEstimationUK(stormEventGroupManager, stormEventGroupID, stormEventGuid);
                        break;
                    case StormEventGroupTypeEnum.NetworkRainfallType:
                        // This group type is answered with the NetworkRainFileForEpaOnly error for
                        // the caller's element and scenario, and no curve is built.
                        UserNotifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error, "NetworkRainFileForEpaOnly", "PreCalculationSource", elementID, string.Empty, scenarioID));
                        timeSeries = null;
                        break;
                    case StormEventGroupTypeEnum.ForecastedRainfallDepthType:
                        // The type name is passed as the message argument, with no unit and one
                        // empty string slot, the same argument shape as the default case.
                        UserNotifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error, "ForecastedRainfallNotSupported", "PreCalculationSource", elementID, string.Empty, scenarioID, new object[]{ stormEventGroupType.ToString()}, new Unit[]{Unit.None}, new string[1], -1));
                        timeSeries = null;
                        break;
                    default:
                        // Any other group type gets the same error shape under
                        // NetworkRainfallNotIdentifier and a null result.
                        UserNotifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error, "NetworkRainfallNotIdentifier", "PreCalculationSource", elementID, string.Empty, scenarioID, new object[] { stormEventGroupType.ToString() }, new Unit[] { Unit.None }, new string[1], -1));
                        timeSeries = null;
                        break;
                }
            }
            else
            {
                // Without validate, a guid that matches no event returns null silently. With
                // validate, the caller's key is reported for its element.
                if (validate)
                {
                    UserNotifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error, key, "PreCalculationSource", elementID, string.Empty, scenarioID));
                }
            }

            // Null whenever validation failed, the guid was not found, or the group type is not
            // loaded here.
            return timeSeries;
        }

        // Private Methods (8) 

        private bool IsStormEventValid(int elementTypeID, string stormEventGuid, int scenarioID, int elementID, string key)
        {
            // Treats null, empty and Guid.Empty's string form as no storm selected. Each of these
            // adds one error notification under key and returns false, so callers only need to
            // return.
            if (string.IsNullOrEmpty(stormEventGuid) || stormEventGuid == Guid.Empty.ToString())
            {                
                UserNotifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error, key, "PreCalculationSource", elementID, string.Empty, scenarioID));
                return false;
            }

            // Only the form of the guid is checked here; whether an event with it exists is
            // decided later by the filtered lookup.
            return true;
        }

        /// <summary>
        /// Builds an intensity curve for one event of the group. Times are read in seconds and
        /// converted to hours. One point is added per stored intensity, starting at the start time
        /// and stepping by the increment.
        /// </summary>
        private IFixedStepRainfallCurve LoadTimeIntensityCurve(ISupportElementManager stormEventGroupManager, int stormEventGroupID, string stormEventGuid)
        {
            IFixedStepRainfallCurve timeSeries = null;
            #region Storm Events
            // The group's own event collection, taken as the value of its StormEventsCollection
            // field for this group ID.
            ICollectionFieldListManager stormEventGroupList
                = (ICollectionFieldListManager)stormEventGroupManager.SupportElementField("StormEventsCollection").GetValue(stormEventGroupID);

            IField stormGuidField = stormEventGroupList.Field("StormEventsCollection_StormIdentifier");

            //To get a particular ID element
            FilterContextCollection selectionFilterCollection = new FilterContextCollection();
            selectionFilterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);

            // Takes the first event ID in this group that matches the guid. LoadRainfall reaches
            // this only after the cross-group list found the guid with this group as its
            // ElementID.
            int stormEventID = ((HmIDCollection)((ISelectableManager)stormEventGroupList).SelectElementIDs(new SortContextCollection(), selectionFilterCollection))[0];

            // The intensities are a nested collection owned by the selected event.
            ICollectionFieldListManager stormEventIntensity
                = (ICollectionFieldListManager)stormEventGroupList.Field("StormEventIntensities").GetValue(stormEventID);

            ((IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent")).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            // The time fields are read in seconds (each field object the list hands out keeps its
            // own working unit) until they are converted to hours.
            string eventName = (string)stormEventGroupList.Field("StormEventsCollection_Label").GetValue(stormEventID);
            IUnitizedField startTimeField = (IUnitizedField)stormEventGroupList.Field("StormEvent_StartTime");
            startTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double startTime = startTimeField.GetDoubleValue(stormEventID);
            IUnitizedField dtField = (IUnitizedField)stormEventGroupList.Field("StormEvent_Increment");
            dtField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double dt = dtField.GetDoubleValue(stormEventID);
            IUnitizedField endTimeField = (IUnitizedField)stormEventGroupList.Field("StormEvent_EndTime");
            endTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            // The end time is only passed to the curve header. The number of points comes from the
            // intensity count, not from (end - start) / increment.
            double endTime = endTimeField.GetDoubleValue(stormEventID);
            IUnitizedField returnPeriodField = (IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent");
            double returnPeriod = returnPeriodField.GetDoubleValue(stormEventID);
            IUnitizedField intensityFieldField = (IUnitizedField)stormEventIntensity.Field("StormEventIntensities_StormEventIntensity");
            // Intensities are read in inches per hour, the same Y unit the curve is created with,
            // so values are stored without conversion.
            intensityFieldField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
          
            // Start, increment and end are converted from seconds to hours for the curve header,
            // and the depth type is fixed to Incremental. For example, a 300 s increment becomes
            // 300 / 3600 ≈ 0.0833 h.
            timeSeries = new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.InchesPerHour, stormEventGroupID, eventName, new Guid(stormEventGuid), StormEventGroupTypeEnum.Intensity, 
                StormEventDepthTypeEnum.Incremental, returnPeriod, Unit.Hours.ConvertFrom(startTime, Unit.Seconds), Unit.Hours.ConvertFrom(dt, Unit.Seconds), Unit.Hours.ConvertFrom(endTime, Unit.Seconds));

            // Time is accumulated in seconds and converted for each point. With start 0 and
            // increment 300 s, the point at i = 2 sits at 600 s and is added at 0.1667 h.
            double timeValue = startTime;
            for (int i = 0; i < stormEventIntensity.Count; ++i)
            {
                // Each intensity is read with its loop position i as the key into the nested
                // collection.
                double intensityDoubleValue = intensityFieldField.GetDoubleValue(i);

                //Convert part of the data range to unit of seconds 
                timeSeries.Add(Unit.Hours.ConvertFrom(timeValue, Unit.Seconds), intensityDoubleValue);
                timeValue += dt;
            }
            #endregion
            return timeSeries;
        }

        /// <summary>
        /// Same steps as LoadTimeIntensityCurve, but for depths in inches. The depth type comes
        /// from the event record instead of being fixed to Incremental.
        /// </summary>
        private IFixedStepRainfallCurve LoadTimeDepthCurve(ISupportElementManager stormEventGroupManager, int stormEventGroupID, string stormEventGuid)
        {
            IFixedStepRainfallCurve timeSeries = null;

            #region Storm Events
            ICollectionFieldListManager stormEventGroupList
                = (ICollectionFieldListManager)stormEventGroupManager.SupportElementField("StormEventsCollection").GetValue(stormEventGroupID);

            IField stormGuidField = stormEventGroupList.Field("StormEventsCollection_StormIdentifier");

            //To get a particular ID element
            FilterContextCollection selectionFilterCollection = new FilterContextCollection();
            selectionFilterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);

            int stormEventID = ((HmIDCollection)((ISelectableManager)stormEventGroupList).SelectElementIDs(new SortContextCollection(), selectionFilterCollection))[0];

            ICollectionFieldListManager stormEventDepth
                = (ICollectionFieldListManager)stormEventGroupList.Field("StormEventDepths").GetValue(stormEventID);
                    
            ((IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent")).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            string eventName = (string)stormEventGroupList.Field("StormEventsCollection_Label").GetValue(stormEventID);
            // The stored value is cast to StormEventDepthTypeEnum and passed unchanged to the
            // curve.
            StormEventDepthTypeEnum stormEventDepthType = (StormEventDepthTypeEnum)stormEventGroupList.Field("StormEventDepthType").GetValue(stormEventID);

            IUnitizedField startTimeField = (IUnitizedField)stormEventGroupList.Field("StormEvent_StartTime");
            startTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double startTime = startTimeField.GetDoubleValue(stormEventID);
            IUnitizedField dtField = (IUnitizedField)stormEventGroupList.Field("StormEvent_Increment");
            dtField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double dt = dtField.GetDoubleValue(stormEventID);
            IUnitizedField endTimeField = (IUnitizedField)stormEventGroupList.Field("StormEvent_EndTime");
            endTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            double endTime = endTimeField.GetDoubleValue(stormEventID);
            IUnitizedField returnPeriodField = (IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent");
            double returnPeriod = returnPeriodField.GetDoubleValue(stormEventID);
            IUnitizedField depthFieldField = (IUnitizedField)stormEventDepth.Field("StormEventDepths_StormEventDepth");
            // Depths are read in inches, matching the curve's Y unit.
            depthFieldField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            
            timeSeries = new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.Inches, stormEventGroupID, eventName, new Guid(stormEventGuid), StormEventGroupTypeEnum.Rainfall,
                stormEventDepthType, returnPeriod, Unit.Hours.ConvertFrom(startTime, Unit.Seconds), Unit.Hours.ConvertFrom(dt, Unit.Seconds), Unit.Hours.ConvertFrom(endTime, Unit.Seconds));
            // As in the intensity loader, point times run from the start time in steps of the
            // increment. The point count follows the depth collection, not the end time.
            double timeValue = startTime;
            for (int i = 0; i < stormEventDepth.Count; ++i)
            {
                double depthDoubleValue = depthFieldField.GetDoubleValue(i);

                // Convert part of the data range to unit of seconds 
                timeSeries.Add(Unit.Hours.ConvertFrom(timeValue, Unit.Seconds), depthDoubleValue);

                timeValue += dt;
            }
            #endregion
            return timeSeries;
        }

        /// <summary>
        /// Produces an IDF series in hours and inches per hour that carries six coefficients and
        /// the event's return period, but no points. No ID or owner is set on it.
        /// </summary>
        private IRainfallCurve LoadFloodEstimationUK(ISupportElementManager stormEventGroupManager, int stormEventGroupID, string stormEventGuid)
        {
            #region Storm Events
            ICollectionFieldListManager stormEventGroupList
                = (ICollectionFieldListManager)stormEventGroupManager.SupportElementField("StormEventsCollection").GetValue(stormEventGroupID);

            IField stormGuidField = stormEventGroupList.Field("StormEventsCollection_StormIdentifier");

            //To get a particular ID element
            FilterContextCollection selectionFilterCollection = new FilterContextCollection();
            selectionFilterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);

            int stormEventID = ((HmIDCollection)((ISelectableManager)stormEventGroupList).SelectElementIDs(new SortContextCollection(), selectionFilterCollection))[0];

            // The coefficients are group-level fields read with the group ID, so every event of a
            // group gets the same values. No working unit is set on them here.
            IUnitizedField CoeffC = (IUnitizedField)stormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_C");
            IUnitizedField CoeffD1 = (IUnitizedField)stormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_d1");
            IUnitizedField CoeffD2 = (IUnitizedField)stormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_d2");
            IUnitizedField CoeffD3 = (IUnitizedField)stormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_d3");
            IUnitizedField CoeffE = (IUnitizedField)stormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_e");
            IUnitizedField CoeffF = (IUnitizedField)stormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_f");

            IUnitizedField returnPeriodField = (IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent");
            // The return period is per event, read in years with the event ID.
            returnPeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            double returnPeriod = returnPeriodField.GetDoubleValue(stormEventID);

            IDFRainfallTimeSeries idfTimeSeries = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.InchesPerHour);
            idfTimeSeries.StormEventGroupType = StormEventGroupTypeEnum.FloodEstimationHandbookUKType;

            idfTimeSeries.Coefficients.C = CoeffC.GetDoubleValue(stormEventGroupID);
            idfTimeSeries.Coefficients.d1 = CoeffD1.GetDoubleValue(stormEventGroupID);
            idfTimeSeries.Coefficients.d2 = CoeffD2.GetDoubleValue(stormEventGroupID);
            idfTimeSeries.Coefficients.d3 = CoeffD3.GetDoubleValue(stormEventGroupID);
            idfTimeSeries.Coefficients.e = CoeffE.GetDoubleValue(stormEventGroupID);
            idfTimeSeries.Coefficients.f = CoeffF.GetDoubleValue(stormEventGroupID);

            idfTimeSeries.ReturnPeriod = returnPeriod;
                        
            #endregion
            return idfTimeSeries;
        }

        /// <summary>
        /// Builds an IDF series from the group's a, b, n and m coefficients. As an equation it
        /// keeps the group's duration and intensity units. As a table it is tagged
        /// IdfTimeSeriesType, uses hours and inches per hour, and also receives the event's stored
        /// IDFCurve rows.
        /// </summary>
        private IIDFRainfallTimeSeries LoadIDFTableEquation(ISupportElementManager stormEventGroupManager, int stormEventGroupID, string stormEventGuid, bool loadIDFEquationAsTable)
        {
            IIDFRainfallTimeSeries timeSeries = null;

            #region Storm Events
            ICollectionFieldListManager stormEventGroupList
                = (ICollectionFieldListManager)stormEventGroupManager.SupportElementField("StormEventsCollection").GetValue(stormEventGroupID);

            IField stormGuidField = stormEventGroupList.Field("StormEventsCollection_StormIdentifier");

            //To get a particular ID element
            FilterContextCollection selectionFilterCollection = new FilterContextCollection();
            selectionFilterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);

            int stormEventID = ((HmIDCollection)((ISelectableManager)stormEventGroupList).SelectElementIDs(new SortContextCollection(), selectionFilterCollection))[0];

            // These four are group-level fields read with the group ID, while the return period is
            // read per event.
            IUnitizedField coeffA = (IUnitizedField)stormEventGroupManager.SupportElementField("TableEquationType_CoeffA");
            IUnitizedField coeffB = (IUnitizedField)stormEventGroupManager.SupportElementField("TableEquationType_CoeffB");
            IUnitizedField exponN = (IUnitizedField)stormEventGroupManager.SupportElementField("TableEquationType_ExponN");
            IUnitizedField exponM = (IUnitizedField)stormEventGroupManager.SupportElementField("TableEquationType_ExponM");
            
            IUnitizedField returnPeriodField = (IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent");
            returnPeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            IField durationUnitField = stormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            IField intensityUnitField = stormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
            // The stored units are cast to UnitIndex. A value equal to the enum's default is taken
            // as unset and replaced just below.
            UnitConversionManager.UnitIndex durationUnitIndex = (UnitConversionManager.UnitIndex)durationUnitField.GetValue(stormEventGroupID);
            UnitConversionManager.UnitIndex intensityUnitIndex = (UnitConversionManager.UnitIndex)intensityUnitField.GetValue(stormEventGroupID);

            if (durationUnitIndex == default(UnitConversionManager.UnitIndex))
            {
                // old Support.Units UnitIndex.hours equivalent.
                durationUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;
            }            
            if (intensityUnitIndex == default(UnitConversionManager.UnitIndex))
            {
                // old Support.Units UnitIndex.inch_m equivalent
                intensityUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.InchesPerHour;
            }
            // The flag picks the curve's units and type tag. The coefficients are set the same way
            // in both branches.
            if (!loadIDFEquationAsTable)
            {
                timeSeries = new IDFRainfallTimeSeries(durationUnitIndex, intensityUnitIndex);
                timeSeries.StormEventGroupType = StormEventGroupTypeEnum.TableEquation;
            }
            else
            {
                timeSeries = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.InchesPerHour);
                timeSeries.StormEventGroupType = StormEventGroupTypeEnum.IdfTimeSeriesType;
            }

            timeSeries.Coefficients.a = coeffA.GetDoubleValue(stormEventGroupID);
            timeSeries.Coefficients.b = coeffB.GetDoubleValue(stormEventGroupID);
            timeSeries.Coefficients.n = exponN.GetDoubleValue(stormEventGroupID);            
            timeSeries.Coefficients.m = exponM.GetDoubleValue(stormEventGroupID);
            // Return period in years for the selected event.
            timeSeries.ReturnPeriod = returnPeriodField.GetDoubleValue(stormEventID);

            if (loadIDFEquationAsTable)
            {
                // Table rows come from the event's IDFCurve collection and are read in hours and
                // inches per hour to match the table-mode curve. Each row becomes one point, in
                // stored order.
                ICollectionFieldListManager idfTable = (ICollectionFieldListManager)stormEventGroupList.Field("IDFCurve").GetValue(stormEventID);
                IUnitizedField durationField = (IUnitizedField)idfTable.Field("IDFCurve_IDFTime");
                durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField intensityField = (IUnitizedField)idfTable.Field("IDFCurve_IDFIntensity");
                intensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                for (int i = 0; i < idfTable.Count; i++)
                {
                    double durationDoubleValue = durationField.GetDoubleValue(i);
                    double intensityDoubleValue = intensityField.GetDoubleValue(i);
                    timeSeries.Add(durationDoubleValue, intensityDoubleValue);
                }
            }

            #endregion
            return timeSeries;
        }

        /// <summary>
        /// Fills an equation curve with intensities at fixed durations from 5 to 1440 minutes,
        /// which is 24 hours, by way of ComputeIDFTable.
        /// </summary>
        private void ComputeDefaultDurations(IIDFRainfallTimeSeries rainfallCurve)
        {
            // Durations are in minutes: finer steps at the short end, then mostly 10 minutes apart
            // from 120 onward.
            double[] durations = { 5, 10, 15, 20, 30, 40, 50, 60, 80, 100, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280, 290, 300, 310, 320, 330, 340, 350, 360, 370, 380, 390, 400, 410, 420, 430, 440, 450, 460, 470, 480, 490, 500, 510, 520, 530, 540, 550, 560, 570, 580, 590, 600, 610, 620, 630, 640, 650, 660, 670, 680, 690, 700, 710, 720, 730, 740, 750, 760, 770, 780, 790, 800, 810, 820, 830, 840, 850, 860, 870, 880, 890, 900, 910, 920, 930, 940, 950, 960, 970, 980, 990, 1000, 1010, 1020, 1030, 1040, 1050, 1060, 1070, 1080, 1090, 1100, 1110, 1120, 1130, 1140, 1150, 1160, 1170, 1180, 1190, 1200, 1210, 1220, 1230, 1240, 1250, 1260, 1270, 1280, 1290, 1300, 1310, 1320, 1330, 1340, 1350, 1360, 1370, 1380, 1390, 1400, 1420, 1430, 1440 };
            
            ComputeIDFTable(rainfallCurve, durations);
        }

        /// <summary>
        /// Any points already in the curve are removed first, so the result holds exactly one row
        /// per duration. Each duration is given in minutes, as ComputeIntensity takes it, and the
        /// row keeps it converted to the curve's X unit. For an hour-based curve, 30 minutes gives
        /// ComputeIntensity(30), stored at x = 0.5.
        /// </summary>
        private static void ComputeIDFTable(IIDFRainfallTimeSeries rainfallCurve, double[] durations)
        {
            // The conversion target is the curve's own X unit, so a curve created in a non-hour
            // duration unit gets its rows in that unit.
            Unit timeUnit = UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex);
            
            // Clear values
            rainfallCurve.Clear();
            for (int i = 0; i < durations.Length; i++)
            {
                // Compute in original time units.
                double timeInHours = timeUnit.ConvertFrom(durations[i], Unit.Minutes);
                // Intensity is computed from the raw minutes value, while the stored x is the
                // converted value. For an hour-based curve, 1440 minutes is stored at x = 24.
                double intensity = rainfallCurve.ComputeIntensity(durations[i]);
                rainfallCurve.Add(timeInHours, intensity);
            }
        }

        /// <summary>
        /// Builds an IDF series from the event's a, b, c and d coefficients. Unlike the table
        /// equation, these are event-level fields read with the event ID. The unit settings still
        /// come from the group's TableEquationType unit fields.
        /// </summary>
        private IIDFRainfallTimeSeries LoadIDFLogPolynomial(ISupportElementManager stormEventGroupManager, int stormEventGroupID, string stormEventGuid, bool loadIDFEquationAsTable)
        {
            IIDFRainfallTimeSeries timeSeries = null;

            #region Storm Events
            ICollectionFieldListManager stormEventGroupList
                = (ICollectionFieldListManager)stormEventGroupManager.SupportElementField("StormEventsCollection").GetValue(stormEventGroupID);

            IField stormGuidField = stormEventGroupList.Field("StormEventsCollection_StormIdentifier");

            //To get a particular ID element
            FilterContextCollection selectionFilterCollection = new FilterContextCollection();
            selectionFilterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);

            int stormEventID = ((HmIDCollection)((ISelectableManager)stormEventGroupList).SelectElementIDs(new SortContextCollection(), selectionFilterCollection))[0];

            IUnitizedField coeffA = (IUnitizedField)stormEventGroupList.Field("IdfPolynomialLogType_CoeffA");
            IUnitizedField coeffB = (IUnitizedField)stormEventGroupList.Field("IdfPolynomialLogType_CoeffB");
            IUnitizedField coeffC = (IUnitizedField)stormEventGroupList.Field("IdfPolynomialLogType_CoeffC");
            IUnitizedField coeffD = (IUnitizedField)stormEventGroupList.Field("IdfPolynomialLogType_CoeffD");
            
            IUnitizedField returnPeriodField = (IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent");
            returnPeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            // These are the same TableEquationType unit fields that LoadIDFTableEquation and
            // LoadIDFCurveEquation read from the group.
            IField durationUnitField = stormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            IField intensityUnitField = stormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
            UnitConversionManager.UnitIndex durationUnitIndex = (UnitConversionManager.UnitIndex)durationUnitField.GetValue(stormEventGroupID);
            UnitConversionManager.UnitIndex intensityUnitIndex = (UnitConversionManager.UnitIndex)intensityUnitField.GetValue(stormEventGroupID);

            if (durationUnitIndex == default(UnitConversionManager.UnitIndex))
            {
                // old Support.Units UnitIndex.hours equivalent.
                durationUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;
            }
            if (intensityUnitIndex == default(UnitConversionManager.UnitIndex))
            {
                // old Support.Units UnitIndex.inch_m equivalent
                intensityUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.InchesPerHour;
            }
            // As in LoadIDFTableEquation, table mode uses hours and inches per hour with the
            // IdfTimeSeriesType tag, while equation mode keeps the stored units.
            if (!loadIDFEquationAsTable)
            {
                timeSeries = new IDFRainfallTimeSeries(durationUnitIndex, intensityUnitIndex);
                timeSeries.StormEventGroupType = StormEventGroupTypeEnum.IdfPolynomialLogType;
            }
            else
            {
                timeSeries = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.InchesPerHour);
                timeSeries.StormEventGroupType = StormEventGroupTypeEnum.IdfTimeSeriesType;
            }

            timeSeries.ReturnPeriod = returnPeriodField.GetDoubleValue(stormEventID);
            timeSeries.Coefficients.a = coeffA.GetDoubleValue(stormEventID);
            timeSeries.Coefficients.b = coeffB.GetDoubleValue(stormEventID);
            timeSeries.Coefficients.c = coeffC.GetDoubleValue(stormEventID);
            timeSeries.Coefficients.d = coeffD.GetDoubleValue(stormEventID);

            // Table rows come from the event's IDFCurve collection; the coefficients stay set in
            // either mode.
            if (loadIDFEquationAsTable)
            {
                ICollectionFieldListManager idfTable = (ICollectionFieldListManager)stormEventGroupList.Field("IDFCurve").GetValue(stormEventID);
                IUnitizedField durationField = (IUnitizedField)idfTable.Field("IDFCurve_IDFTime");
                durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField intensityField = (IUnitizedField)idfTable.Field("IDFCurve_IDFIntensity");
                intensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                for (int i = 0; i < idfTable.Count; i++)
                {
                    double durationDoubleValue = durationField.GetDoubleValue(i);
                    double intensityDoubleValue = intensityField.GetDoubleValue(i);
                    timeSeries.Add(durationDoubleValue, intensityDoubleValue);
                }
            }
            #endregion
            return timeSeries;
        }

        /// <summary>
        /// Builds a coefficients-only a, b, n series in the group's stored units. LoadRainfall
        /// fills its points afterwards through ComputeDefaultDurations.
        /// </summary>
        private IRainfallCurve LoadIDFCurveEquation(ISupportElementManager stormEventGroupManager, int stormEventGroupID, string stormEventGuid)
        {
            #region Storm Events
            ICollectionFieldListManager stormEventGroupList
                = (ICollectionFieldListManager)stormEventGroupManager.SupportElementField("StormEventsCollection").GetValue(stormEventGroupID);

            IField stormGuidField = stormEventGroupList.Field("StormEventsCollection_StormIdentifier");

            //To get a particular ID element
            FilterContextCollection selectionFilterCollection = new FilterContextCollection();
            selectionFilterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);

            int stormEventID = ((HmIDCollection)((ISelectableManager)stormEventGroupList).SelectElementIDs(new SortContextCollection(), selectionFilterCollection))[0];

            // a, b and n are event-level fields read with the event ID; the unit fields below are
            // group-level.
            IUnitizedField coeffA = (IUnitizedField)stormEventGroupList.Field("IdfCurveEquationType_CoeffA");
            IUnitizedField coeffB = (IUnitizedField)stormEventGroupList.Field("IdfCurveEquationType_CoeffB");
            IUnitizedField exponN = (IUnitizedField)stormEventGroupList.Field("IdfCurveEquationType_ExponN");

            IUnitizedField returnPeriodField = (IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent");
            returnPeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            IField durationUnitField = stormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            IField intensityUnitField = stormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
            UnitConversionManager.UnitIndex durationUnitIndex = (UnitConversionManager.UnitIndex)durationUnitField.GetValue(stormEventGroupID);
            UnitConversionManager.UnitIndex intensityUnitIndex = (UnitConversionManager.UnitIndex)intensityUnitField.GetValue(stormEventGroupID);

            if (durationUnitIndex == default(UnitConversionManager.UnitIndex))
            {
                // old Support.Units UnitIndex.hours equivalent.
                durationUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;
            }
            if (intensityUnitIndex == default(UnitConversionManager.UnitIndex))
            {
                // old Support.Units UnitIndex.inch_m equivalent
                intensityUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.InchesPerHour;
            }
            // The ID and owner ID are both set to the group ID. The label is the fixed text "a, b,
            // n" rather than the event's label.
            IDFRainfallTimeSeries idfTimeSeries = new IDFRainfallTimeSeries(durationUnitIndex, intensityUnitIndex);                          
            idfTimeSeries.SetID(stormEventGroupID);
            idfTimeSeries.SetOwnerID(stormEventGroupID);
            idfTimeSeries.StormEventGroupType = StormEventGroupTypeEnum.IdfCurveEquationType;
            idfTimeSeries.ReturnPeriod = returnPeriodField.GetDoubleValue(stormEventID);
            idfTimeSeries.Coefficients.a = coeffA.GetDoubleValue(stormEventID);
            idfTimeSeries.Coefficients.b = coeffB.GetDoubleValue(stormEventID);
            idfTimeSeries.Coefficients.n = exponN.GetDoubleValue(stormEventID);
            idfTimeSeries.Label = "a, b, n";           
            #endregion
            return idfTimeSeries;
        }

        /// <summary>
        /// Reads an event's stored IDF table into an hours and inches-per-hour series. It then
        /// checks the column order and reports an error if the check fails, but still returns the
        /// series.
        /// </summary>
        private IIDFRainfallTimeSeries LoadIDFCurve(ISupportElementManager stormEventGroupManager, int stormEventGroupID, string stormEventGuid)
        {
            IIDFRainfallTimeSeries timeSeries = null;

            #region Storm Events
            ICollectionFieldListManager stormEventGroupList
                = (ICollectionFieldListManager)stormEventGroupManager.SupportElementField("StormEventsCollection").GetValue(stormEventGroupID);

            IField stormGuidField = stormEventGroupList.Field("StormEventsCollection_StormIdentifier");
            // The label is read per event and stored on the series.
            IField labelField = stormEventGroupList.Field("StormEventsCollection_Label");

            //To get a particular ID element
            FilterContextCollection selectionFilterCollection = new FilterContextCollection();
            selectionFilterCollection.Add(stormGuidField, ComparisonOperator.EqualTo, stormEventGuid);

            int stormEventID = ((HmIDCollection)((ISelectableManager)stormEventGroupList).SelectElementIDs(new SortContextCollection(), selectionFilterCollection))[0];

            IUnitizedField returnPeriodField = (IUnitizedField)stormEventGroupList.Field("StormEventsCollection_ReturnEvent");
            returnPeriodField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            UnitConversionManager.UnitIndex durationUnitIndex = UnitConversionManager.UnitIndex.Hours;
            UnitConversionManager.UnitIndex intensityUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

            timeSeries = new IDFRainfallTimeSeries(durationUnitIndex, intensityUnitIndex);
            // Owner and ID are both the group ID. The notification below uses that ID as its
            // element ID.
            timeSeries.SetOwnerID(stormEventGroupID);
            timeSeries.SetID(stormEventGroupID);
            timeSeries.StormEventGroupType = StormEventGroupTypeEnum.IdfTimeSeriesType;
            timeSeries.ReturnPeriod = returnPeriodField.GetDoubleValue(stormEventID);
            timeSeries.Label = (string)labelField.GetValue(stormEventID);

            ICollectionFieldListManager idfTable = (ICollectionFieldListManager)stormEventGroupList.Field("IDFCurve").GetValue(stormEventID);
            IUnitizedField durationField = (IUnitizedField)idfTable.Field("IDFCurve_IDFTime");
            // Both columns are read in the units the series was created with, so stored values go
            // in without further conversion.
            durationField.WorkingUnitIndex = durationUnitIndex;
            IUnitizedField intensityField = (IUnitizedField)idfTable.Field("IDFCurve_IDFIntensity");
            intensityField.WorkingUnitIndex = intensityUnitIndex;
            
            // Rows are added in the collection's order, with no sorting.
            for (int i = 0; i < idfTable.Count; i++)
            {
                timeSeries.Add(durationField.GetDoubleValue(i), intensityField.GetDoubleValue(i));
            }

            #endregion

            // CollectionValidationLibrary checks the order of the duration and intensity columns
            // in idfTable. A false result marks the table as invalid.
            bool areValuesNotValid = !CollectionValidationLibrary.ValidateSortedFieldDescendingCounterFieldCollectionOrder(idfTable, durationField, intensityField);

            if (areValuesNotValid)
            {
                // The error is raised under element type 10 for the group, in the active scenario,
                // with the two field labels lower-cased as message arguments. Only a notification
                // is added.
                UserNotifications.Add(new CalculationUserNotification(
                    10,
                    NotificationLevel.Error,
                    "StormEventIDFCurveInvalid", 
                    "PreCalculationSource",
                    timeSeries.ID,
                    string.Empty,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { durationField.Label.ToLower(), intensityField.Label.ToLower() },
                    new Unit[] { Unit.None, Unit.None },
                    new string[2],
                    -1));
            }
            
            // Callers get the filled series even when the order check failed.
            return timeSeries;
        }
        #endregion Methods 
    }
}
