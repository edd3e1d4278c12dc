/*
 * Loads the rainfall curve a storm calculation uses from the domain data set, and checks that
 * curve before the calculation runs. The public readers first pick a storm event identifier. That
 * is either a catchment's local storm or the system storm event stored for the rainfall-runoff
 * alternative. The identifier is then looked up in the storm events collection to find its storm
 * event group, and the group type decides which loader builds the curve: a fixed-step time series
 * or an IDF series. Missing identifiers and failed checks are added to one shared notification
 * list, which ValidateRainfall empties before it checks anything.
 */
#region Using Directives

using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Collections.Generic;

#endregion Using directives

namespace Syrofen.Calculations.StormDerivedEngine
{
    /// <summary>
    /// Each instance wraps one domain data set and owns one engine input, which must be released
    /// through Dispose. The notification list lives as long as the instance, so successive reads
    /// keep appending messages until ValidateRainfall clears them.
    /// </summary>
    public sealed class RainfallReader : IRainfallReader, IDisposable
    {
        /// <summary>
        /// Backing store for UserNotifications, created on first access. Read methods only append
        /// to it; ValidateRainfall is the only member that clears it.
        /// </summary>
        IList<IUserNotification> m_userNotifications;
        /// <summary>
        /// Lower bound for the curve-equation coefficients in ValidateRainfall. Coefficients.a or
        /// Coefficients.b at or below it, so zero or negative, adds an error notification, and the
        /// bound is also passed as a message argument.
        /// </summary>
        private const double MINIMUM = 0.0;
        /// <summary>
        /// Element type IDs serve two purposes. They are passed as the first argument of every
        /// CalculationUserNotification, and the catchment and storm event group IDs also select
        /// which element manager the data set returns. Network messages concern the system storm
        /// event, catchment messages concern local rainfall, and coefficient messages are the
        /// coefficient checks in ValidateRainfall.
        /// </summary>
        private const int NetworkElementTypeID = 1;
        private const int CatchmentElementTypeID = 6;
        private const int CoefficientNotificationElementTypeID = 10;
        /// <summary>
        /// Used both to fetch the support element manager that holds storm event groups and as the
        /// message type for table and IDF order errors, which carry the curve's ID rather than the
        /// calculated element's ID.
        /// </summary>
        private const int StormEventGroupElementTypeID = 105;
        /// <summary>
        /// Stores the data set for every lookup and builds an engine input over the same data set.
        /// The engine input is used only by ReadRainfall(int, int), to set the active scenario and
        /// read the system storm event, and Dispose releases its caches.
        /// </summary>
        public RainfallReader(IDomainDataSet domainDataSet)
        {
            DomainDataSet = domainDataSet;
            EngineInput = new GenericNumericalEngineInput(domainDataSet, false);
        }
        /// <summary>
        /// The finalizer passes false, so it only drops the engine input reference and never calls
        /// into that object, which may already have been finalized itself.
        /// </summary>
        ~RainfallReader()
        {
            Dispose(false);
        }
        /// <summary>
        /// Releases the engine input caches, then suppresses finalization because nothing is left
        /// for the finalizer to do. A second call finds EngineInput null and skips DisposeCaches.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Returns the catchment's own storm only when that catchment has local rainfall switched
        /// on and names a storm. It returns null when the flag is off, without any notification,
        /// and also when the storm identifier is missing, in which case a
        /// CatchmentLocalRainfallUnavailable error is added. Callers treat null as the signal to
        /// fall back to the global storm.
        /// </summary>
        public IRainfallCurve ReadLocalRainfall(int catchmentID, int scenarioID)
        {
            IRainfallCurve rainfall = null;
            IField useLocalRainfall = DomainDataSet.FieldManager.DomainElementField
                                          ("RainfallRunoff_UseLocalRainfall", "RainfallRunoff", "Catchment");
            IField designStorm = DomainDataSet.FieldManager.DomainElementField
                                     ("RainfallRunoff_StormEventID", "RainfallRunoff", "Catchment");
            // The use-local flag is read by catchment ID. When it is false, the storm identifier
            // field is never consulted.
            if ((bool)useLocalRainfall.GetValue(catchmentID))
            {
                string designStormGuid = designStorm.GetValue(catchmentID).ToString();
                // A null, empty or empty-Guid identifier is reported against the catchment element
                // type with this key and stops the read; otherwise the storm is loaded without
                // further validation.
                if (IsStormEventValid(CatchmentElementTypeID, designStormGuid, scenarioID,
                                      catchmentID, "CatchmentLocalRainfallUnavailable"))
                {
                    rainfall = ReadRainfall(designStormGuid);
                }
            }
            return rainfall;
        }
        /// <summary>
        /// Tries the catchment's local storm first and falls back to the system storm event
        /// recorded for the scenario. The scenario is made active on the engine input before either
        /// lookup, so the fallback's system record read happens after the switch.
        /// </summary>
        public IRainfallCurve ReadRainfall(int catchmentID, int scenarioID)
        {
            EngineInput.SetActiveScenario(scenarioID, null);
            IRainfallCurve rainfall = ReadLocalRainfall(catchmentID, scenarioID);
            if (rainfall == null)
            {
                // The fallback goes through ReadRainfall(string), which does no validation. A
                // missing system storm therefore adds no notification here, whereas
                // ReadGlobalRainfall reports NetworkStormEventNotSpecified for the same case.
                string designStormGuid = (string)EngineInput.GetSystemRecordValue
                                           ("RainfallRunoff", "SystemStormEventID");
                rainfall = ReadRainfall(designStormGuid);
            }
            return rainfall;
        }
        /// <summary>
        /// Chooses between local and global rainfall by the catchment's runoff method. The element
        /// manager for the catchment element type supplies the RunoffMethodType field, which is
        /// read by elementID.
        /// </summary>
        public IRainfallCurve ReadRainfall(int elementID, int scenarioID, bool loadIDFEquationAsTable)
        {
            IRainfallCurve rainfall = null;
            IDomainElementManager elementManager = DomainDataSet.DomainElementManager(CatchmentElementTypeID);
            IField hydraulicMethod = elementManager.DomainElementField("RunoffMethodType", "Hydrologic");
            // Only the three SCS TR return-frequency methods and Rational consult local rainfall.
            // For any other runoff method the local flag is ignored: a catchment with another
            // method and local rainfall switched on still gets the global storm.
            switch ((RunoffMethodTypeEnum)hydraulicMethod.GetValue(elementID))
            {
                case RunoffMethodTypeEnum.SCSTrReturnFrequency2Yr_2H:
                case RunoffMethodTypeEnum.SCSTrReturnFrequency10Yr_10H:
                case RunoffMethodTypeEnum.SCSTrReturnFrequency100Yr_100H:
                case RunoffMethodTypeEnum.Rational:
                    rainfall = ReadLocalRainfall(elementID, scenarioID);
                    break;
            }
            // A null here means the method does not use local rainfall, or the local read returned
            // nothing. The loadIDFEquationAsTable flag takes effect only on this global path,
            // because the local path reads through ReadRainfall(string), which passes false.
            if (null == rainfall)
            {
                rainfall = ReadGlobalRainfall(scenarioID, loadIDFEquationAsTable);
            }
            return rainfall;
        }
        /// <summary>
        /// Converts the Guid to its string form because the collection filter compares against the
        /// string identifier.
        /// </summary>
        public IRainfallCurve ReadRainfall(Guid stormEventGuid)
        {
            return ReadRainfall(stormEventGuid.ToString());
        }
        /// <summary>
        /// No IDF expansion and no validation. The zero IDs and empty key are never used, because
        /// validate is false.
        /// </summary>
        public IRainfallCurve ReadRainfall(string stormEventGuid)
        {
            return ReadRainfall(stormEventGuid, false, false, 0, 0, 0, string.Empty);
        }
        /// <summary>
        /// Same as the string overload, but lets equation-based IDF storms be expanded into their
        /// stored tables.
        /// </summary>
        public IRainfallCurve ReadRainfall(string stormEventGuid, bool loadIDFequationAsTable)
        {
            return ReadRainfall(stormEventGuid, loadIDFequationAsTable, false, 0, 0, 0, string.Empty);
        }
        /// <summary>
        /// Full lookup. It optionally rejects a missing identifier, finds the storm event row whose
        /// identifier matches, reads the type of its group and hands off to the matching loader.
        /// When validate is true, elementTypeID, elementID, scenarioID and key only shape the error
        /// notifications; the lookup itself uses the identifier alone.
        /// </summary>
        public IRainfallCurve ReadRainfall(string stormEventGuid, bool loadIDFequationAsTable, bool validate
                                         , int elementTypeID, int elementID, int scenarioID, string key)
        {
            IRainfallCurve returnValue = null;
            // With validation on, a null, empty or empty-Guid identifier adds a notification under
            // the caller's key and returns null before any query runs.
            if (validate
                && !IsStormEventValid(elementTypeID, stormEventGuid, scenarioID, elementID, key))
            {
                return returnValue;
            }
            ISupportElementManager stormEventGroupManager
                = DomainDataSet.SupportElementManager(StormEventGroupElementTypeID);
            IField stormEventGroupType = stormEventGroupManager.SupportElementField("StormEventGroupType");
            // The cross-element list covers storm events across every group, so one identifier
            // filter can locate an event without first knowing which group owns it.
            ICrossElementFieldListManager stormEventCollection
                = stormEventGroupManager.CrossElementFieldListManager("StormEventsCollection"
                                                                    , new SortContextCollection(), new FilterContextCollection());
            IField sEGID = stormEventCollection.Field("ElementID");
            IField stormEventGuidField = stormEventCollection.Field("StormEventsCollection_StormIdentifier");
            IField stormEventDepthField = stormEventCollection.Field("StormEventDepthType");
            IField stormEventLabel = stormEventCollection.Field("StormEventsCollection_Label");
            IUnitizedField returnEventField = stormEventCollection.Field("StormEventsCollection_ReturnEvent")
                                                  as IUnitizedField;
            // The return period is read as a plain number, with no unit conversion applied.
            returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            FilterContextCollection filterCollection = new FilterContextCollection();
            // Reloading with an equality filter on the storm identifier leaves only matching rows
            // in the list, so row 0 below is the first match.
            filterCollection.Add(stormEventGuidField, ComparisonOperator.EqualTo, stormEventGuid);
            stormEventCollection.Reload(new SortContextCollection(), filterCollection);
            // A DBNull ElementID at row 0 is taken to mean no storm event carries this identifier,
            // and the else branch reports it when validating.
            if (sEGID.GetValue(0) != DBNull.Value)
            {
                // sEGID at row 0 holds the owning storm event group's element ID. It reads the
                // group type and is passed on to every loader as stormEventGroupID.
                int stormEventIndex = (int)sEGID.GetValue(0);
                switch ((StormEventGroupTypeEnum)stormEventGroupType.GetValue(stormEventIndex))
                {
                    case StormEventGroupTypeEnum.Intensity:
                        {
                            returnValue = LoadTimeIntensityCurve(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            break;
                        }
                    case StormEventGroupTypeEnum.Rainfall:
                        {
                            returnValue = LoadTimeDepthCurve(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            break;
                        }
                    // Both table-based types are read from the stored IDF table in hours and
                    // centimeters per hour.
                    case StormEventGroupTypeEnum.IdfTable:
                    case StormEventGroupTypeEnum.IdfTimeSeriesType:
                        {
                            returnValue = LoadIDFCurve(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            break;
                        }
                    // Equation types honour loadIDFequationAsTable: with true they become time
                    // series filled from the stored IDFCurve rows, and with false they carry
                    // coefficients only.
                    case StormEventGroupTypeEnum.IdfPolynomialLogType:
                        {
                            returnValue = LoadIDFLogPolynomial(stormEventGroupManager, stormEventIndex, stormEventGuid, loadIDFequationAsTable);
                            break;
                        }
                    case StormEventGroupTypeEnum.TableEquation:
                        {
                            returnValue = LoadIDFTableEquation(stormEventGroupManager, stormEventIndex, stormEventGuid, loadIDFequationAsTable);
                            break;
                        }
                    // The loader returns coefficients only. ComputeDefaultDurations then evaluates
                    // the equation at the fixed duration list and replaces the curve's points, so
                    // this type always comes back with a table.
                    case StormEventGroupTypeEnum.IdfCurveEquationType:
                        {
                            returnValue = LoadIDFCurveEquation(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            ComputeDefaultDurations(returnValue as IIDFRainfallTimeSeries);
                            break;
                        }
                    // Unlisted group types produce null. ShowTableEquation lands here, whereas
                    // ReadStormEventData loads it as a stored IDF table.
                    default:
                        {
                            returnValue = null;
                            break;
                        }
                }
            }
            else
            {
                // Reached when no storm event matches the identifier. The error uses the caller's
                // key, so a missing row and a missing identifier produce the same message.
                if (validate)
                {
                    UserNotifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error
                                        , key, "PreCalculationSource", elementID, string.Empty, scenarioID));
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same as passing false, so equation-based IDF storms keep their coefficients instead of
        /// stored table points.
        /// </summary>
        public IRainfallCurve ReadGlobalRainfall(int scenarioID)
        {
            return ReadGlobalRainfall(scenarioID, false);
        }
        /// <summary>
        /// Reads the system storm event chosen for the scenario's rainfall-runoff alternative. The
        /// identifier is validated, and a NetworkStormEventNotSpecified error is added if it is
        /// missing, before ReadStormEventData loads it. Returns null when the identifier is missing
        /// or no loader applies.
        /// </summary>
        public IRainfallCurve ReadGlobalRainfall(int scenarioID, bool loadIDFEquationAsTable)
        {
            IRainfallCurve rainfall = null;

            string engineTypeString = DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
            IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            int calculationOption = scenario.CalculationOptionsID(engineTypeString);
            // The system record is indexed by alternative ID, not scenario ID. Scenarios that
            // share a rainfall-runoff alternative therefore share one system storm event.
            int alternativeID = scenario.AlternativeID("RainfallRunoff");
            IField stormEventIDField = DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID"
                                                                                  , "RainfallRunoff");
            string stormEventGuid = stormEventIDField.GetValue(alternativeID).ToString();

            // A null or empty value is replaced by the empty Guid's text. IsStormEventValid then
            // rejects it through the same check as an explicit empty Guid.
            if (string.IsNullOrEmpty(stormEventGuid))
            {
                stormEventGuid = Guid.Empty.ToString();
            }
            // The alternative ID, not an element ID, fills the element slot of the notification,
            // under the network element type.
            if (IsStormEventValid(NetworkElementTypeID, stormEventGuid, scenarioID, alternativeID
                                 , "NetworkStormEventNotSpecified"))
            {
                rainfall = ReadStormEventData(stormEventGuid, loadIDFEquationAsTable);
            }
            return rainfall;
        }

        /// <summary>
        /// Returns the single intensity value of the system storm for an alternative, or NaN. The
        /// storm is loaded with equation IDF types expanded to tables, but every IDF result is an
        /// IDF series rather than a fixed-step curve, so only time-intensity and time-depth storms
        /// can produce a number.
        /// </summary>
        public double GetAverageIntensityFor(int alternativeID)
        {
            IRainfallCurve rainfall = null;
            IField stormEventIDField = DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID"
                                                                                  , "RainfallRunoff");
            string stormEventGuid = stormEventIDField.GetValue(alternativeID).ToString();
            if (string.IsNullOrEmpty(stormEventGuid))
            {
                stormEventGuid = Guid.Empty.ToString();
            }
            // alternativeID fills both the scenario and element slots of any notification raised
            // here.
            if (IsStormEventValid(NetworkElementTypeID, stormEventGuid, alternativeID, alternativeID
                                 , "NetworkStormEventNotSpecified"))
            {
                rainfall = ReadStormEventData(stormEventGuid, true);
            }
            if (rainfall is IFixedStepRainfallCurve)
            {
                // ComputeIntensity is called with NaN instead of a time. Whatever the curve
                // returns for that argument is passed straight back.
                return ((IIntensityRainfallCurve)rainfall).ComputeIntensity(double.NaN);
            }
            return double.NaN;
        }

        /// <summary>
        /// Checks a loaded curve against the rainfall type the caller expects. It clears
        /// UserNotifications first, so messages from earlier reads are lost; read them before
        /// calling this if they matter. A null curve stops at once. Otherwise the checks run in
        /// sequence and can add several errors in one call, for example both a type mismatch and an
        /// empty table.
        /// </summary>
        public bool ValidateRainfall(int elementID, IRainfallCurve rainfall, RainfallCurveType expectedRainfallType)
        {
            UserNotifications.Clear();
            bool returnValue = true;
            IUserNotification notification = null;
            // Messages about the calculated element use the catchment type when elementID is a
            // domain element and the network type otherwise.
            int typeForMessages = NetworkElementTypeID;
            ModelingElementType modelingType = DomainDataSet.ModelingElementType(elementID);
            if (modelingType == ModelingElementType.DomainElement)
            {
                typeForMessages = CatchmentElementTypeID;
            }
            if (rainfall == null)
            {
                // Called with an empty identifier purely to raise its
                // NetworkStormEventNotSpecified notification under the chosen message type; its
                // return value is not needed.
                IsStormEventValid(typeForMessages, string.Empty
                                , DomainDataSet.ScenarioManager.ActiveScenarioID
                                , elementID, "NetworkStormEventNotSpecified");
                returnValue = false;
            }
            if (!returnValue)
            {
                return returnValue;
            }
            // Checks the curve's interface against the expected kind. An IDF series under NonIDF,
            // or a fixed-step curve under IDF, is reported as the wrong storm event. Other
            // combinations, such as a null expected type, pass this step.
            if (expectedRainfallType == RainfallCurveType.NonIDF && rainfall is IIDFRainfallTimeSeries)
            {
                // error: user selected type of rainfall rain fall but selected storm event is IDF series.
                notification = new CalculationUserNotification(typeForMessages, NotificationLevel.Error
                                                                       , "NetworkWrongStormEventSpecified"
                                                                       , "PreCalculationSource"
                                                                       , elementID
                                                                       , string.Empty
                                                                       , DomainDataSet.ScenarioManager.ActiveScenarioID);
                UserNotifications.Add(notification);
                returnValue = false;
            }
            else if (expectedRainfallType == RainfallCurveType.IDF && rainfall is IFixedStepRainfallCurve)
            {
                // error: user has selected IDF rainfall type but storm event type is Time series.
                notification = new CalculationUserNotification(typeForMessages, NotificationLevel.Error
                                                                       , "NetworkWrongStormEventSpecified"
                                                                       , "PreCalculationSource"
                                                                       , elementID
                                                                       , string.Empty
                                                                       , DomainDataSet.ScenarioManager.ActiveScenarioID);
                UserNotifications.Add(notification);
                returnValue = false;
            }
            //no else condition since this is explicit error checking 
            if (rainfall.Count == 0)
            {
                notification = new CalculationUserNotification(StormEventGroupElementTypeID, NotificationLevel.Error
                                                                       , "TableNoItems"
                                                                       , "PreCalculationSource"
                                                                       , rainfall.ID
                                                                       , string.Empty
                                                                       , DomainDataSet.ScenarioManager.ActiveScenarioID
                                                                       , new object[] { 3
                                                                                      , TextManager.Current["IDFCurve"].ToLowerInvariant() }
                                                                       , new Unit[] { Unit.None, Unit.None }
                                                                       , new string[2]);
                UserNotifications.Add(notification);
                returnValue = false;
            }
            // IDF series must have strictly increasing durations and non-increasing intensities.
            // The coefficient checks run only when that order holds.
            if (rainfall is IIDFRainfallTimeSeries)
            {
                if (!ValidateIDFRainfallOrder(rainfall as IIDFRainfallTimeSeries))
                {
                    notification = new CalculationUserNotification(StormEventGroupElementTypeID, NotificationLevel.Error
                                                                       , "StormEventIDFCurveInvalid"
                                                                       , "PreCalculationSource"
                                                                       , rainfall.ID
                                                                       , string.Empty
                                                                       , DomainDataSet.ScenarioManager.ActiveScenarioID
                                                                       , new object[] {TextManager.Current["IDFCurve_IDFTime"].ToLowerInvariant() 
                                                                                      , TextManager.Current["IDFCurve_IDFIntensity"].ToLower()}
                                                                       , new Unit[] { Unit.None, Unit.None }
                                                                       , new string[2]);
                    UserNotifications.Add(notification);
                    returnValue = false;
                }
                else if (rainfall is IIDFRainfallTimeSeries)
                {
                    IIDFRainfallTimeSeries idfCurve = rainfall as IIDFRainfallTimeSeries;
                    // Only curve-equation storms are checked for coefficients here. Each of
                    // Coefficients.a and Coefficients.b at or below MINIMUM adds its own
                    // notification, carrying the value and the bound.
                    if (rainfall.StormEventGroupType == StormEventGroupTypeEnum.IdfCurveEquationType)
                    {
                        if (idfCurve.Coefficients.a <= MINIMUM)
                        {
                            UserNotifications.Add(new CalculationUserNotification
                                                       (CoefficientNotificationElementTypeID, NotificationLevel.Error
                                                       , "StormEventECoefficientInvalid"
                                                       , "HydrologyValidationSource"
                                                       , rainfall.ID
                                                       , string.Empty
                                                       , DomainDataSet.ScenarioManager.ActiveScenarioID
                                                       , new object[] { idfCurve.Coefficients.a, MINIMUM }
                                                       , new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }
                                                       , new[] { "coefficient", "coefficient" }));
                        }
                        if (idfCurve.Coefficients.b <= MINIMUM)
                        {
                            UserNotifications.Add(new CalculationUserNotification
                                                       (CoefficientNotificationElementTypeID, NotificationLevel.Error
                                                       , "StormEventBCoefficientInvalid"
                                                       , "HydrologyValidationSource"
                                                       , rainfall.ID
                                                       , string.Empty
                                                       , DomainDataSet.ScenarioManager.ActiveScenarioID
                                                       , new object[] { idfCurve.Coefficients.b, MINIMUM }
                                                       , new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit }
                                                       , new[] { "coefficient", "coefficient" }));
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Shared sink for every notification this reader raises. The list is created on first
        /// access, so it is never null to callers.
        /// </summary>
        public IList<IUserNotification> UserNotifications
        {
            get
            {
                if (m_userNotifications == null)
                {
                    m_userNotifications = new List<IUserNotification>();
                }
                return m_userNotifications;
            }
        }

        /// <summary>
        /// Performs the same lookup as the full ReadRainfall overload, without validation and
        /// without any notification when no row matches. It differs in that ShowTableEquation is
        /// loaded as a stored IDF table. Unknown group types and missing rows both return null.
        /// </summary>
        private IRainfallCurve ReadStormEventData(string stormEventGuid, bool loadIDFEquationAsTable)
        {
            IRainfallCurve returnValue = null;
            ISupportElementManager stormEventGroupManager
                = DomainDataSet.SupportElementManager(StormEventGroupElementTypeID);
            IField stormEventGroupType = stormEventGroupManager.SupportElementField("StormEventGroupType");
            ICrossElementFieldListManager stormEventCollection
                               = stormEventGroupManager.CrossElementFieldListManager("StormEventsCollection"
                                 , new SortContextCollection(), new FilterContextCollection());
            IField sEGID = stormEventCollection.Field("ElementID");
            IField stormEventGuidField = stormEventCollection.Field("StormEventsCollection_StormIdentifier");
            IField stormEventDepthField = stormEventCollection.Field("StormEventDepthType");
            IField stormEventLabel = stormEventCollection.Field("StormEventsCollection_Label");
            IUnitizedField returnEventField = stormEventCollection.Field("StormEventsCollection_ReturnEvent")
                                                  as IUnitizedField;
            returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            FilterContextCollection filterCollection = new FilterContextCollection();
            filterCollection.Add(stormEventGuidField, ComparisonOperator.EqualTo, stormEventGuid);
            stormEventCollection.Reload(new SortContextCollection(), filterCollection);
            if (sEGID.GetValue(0) != DBNull.Value)
            {
                int stormEventIndex = (int)sEGID.GetValue(0);
                switch ((StormEventGroupTypeEnum)stormEventGroupType.GetValue(stormEventIndex))
                {
                    case StormEventGroupTypeEnum.Intensity:
                        {
                            returnValue = LoadTimeIntensityCurve(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            break;
                        }
                    case StormEventGroupTypeEnum.Rainfall:
                        {
                            returnValue = LoadTimeDepthCurve(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            break;
                        }
                    case StormEventGroupTypeEnum.IdfTable:
                    case StormEventGroupTypeEnum.IdfTimeSeriesType:
                    // Here ShowTableEquation shares the stored-table loader with the two IDF table
                    // types.
                    case StormEventGroupTypeEnum.ShowTableEquation:
                        {
                            returnValue = LoadIDFCurve(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            break;
                        }
                    case StormEventGroupTypeEnum.IdfPolynomialLogType:
                        {
                            returnValue = LoadIDFLogPolynomial(stormEventGroupManager, stormEventIndex, stormEventGuid, loadIDFEquationAsTable);
                            break;
                        }
                    case StormEventGroupTypeEnum.TableEquation:
                        {
                            returnValue = LoadIDFTableEquation(stormEventGroupManager, stormEventIndex, stormEventGuid, loadIDFEquationAsTable);
                            break;
                        }
                    case StormEventGroupTypeEnum.IdfCurveEquationType:
                        {
                            returnValue = LoadIDFCurveEquation(stormEventGroupManager, stormEventIndex, stormEventGuid);
                            ComputeDefaultDurations(returnValue as IIDFRainfallTimeSeries);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Walks consecutive point pairs and returns false at the first pair that breaks the order;
        /// left is the later point and right the earlier. Durations must rise strictly and
        /// intensities must not rise. For example, (0.5, 10) then (1, 8) passes, (1, 8) then (1, 7)
        /// fails on a repeated duration, and (0.5, 8) then (1, 9) fails on a rising intensity. A
        /// curve with zero or one point returns true.
        /// </summary>
        private bool ValidateIDFRainfallOrder(IIDFRainfallTimeSeries idfRainfall)
        {
            for (int pointIndex = 1; pointIndex < idfRainfall.Count; pointIndex++)
            {
                Point left = idfRainfall[pointIndex];
                double leftX = left.X;
                double leftY = left.Y;
                Point right = idfRainfall[pointIndex - 1];
                double rightX = right.X;
                double rightY = right.Y;
                if (leftX <= rightX)
                {
                    return false;
                }
                else if (leftY > rightY)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Treats null, empty and the empty Guid's text as no storm. In those cases it records an
        /// error under the given element type, element ID, scenario and key and returns false. Any
        /// other string passes, even when no storm event carries it.
        /// </summary>
        private bool IsStormEventValid(int elementTypeID, string stormEventGuid, int scenarioID, int elementID, string key)
        {
            if (string.IsNullOrEmpty(stormEventGuid) || stormEventGuid == Guid.Empty.ToString())
            {
                //error event guid not specified. 
                UserNotifications.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Error
                                                                    , key, "PreCalculationSource", elementID, string.Empty, scenarioID));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a fixed-step intensity curve from the event's stored intensities. Times are read
        /// in seconds and stored in hours, and intensities are read in centimeters per hour. The
        /// depth type is fixed to cumulative rather than read from the record.
        /// </summary>
        private IFixedStepRainfallCurve LoadTimeIntensityCurve(ISupportElementManager stormEventGroupManager
                                                             , int stormEventGroupID, string stormEventGuid)
        {
            IFixedStepRainfallCurve rainfallCurve = null;
            IField stormEventsField = stormEventGroupManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager stormEvents = (ICollectionFieldListManager)stormEventsField.GetValue(stormEventGroupID);
            IField guidField = stormEvents.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(guidField, ComparisonOperator.EqualTo, stormEventGuid);
            // The event is located again inside its group's own collection. The first ID in the
            // filtered selection is used, so duplicate identifiers resolve to whichever is
            // selected first.
            HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)stormEvents).SelectElementIDs(new SortContextCollection(), filter);
            int stormEventID = idCollection[0];
            IField stormEventIntensityField = stormEvents.Field("StormEventIntensities");
            ICollectionFieldListManager stormEventIntensityValues = (ICollectionFieldListManager)
                                                                          stormEventIntensityField.GetValue(stormEventID);
            IUnitizedField startTimeField = stormEvents.Field("StormEvent_StartTime") as IUnitizedField;
            // Setting working units on the fields before reading fixes the units of the returned
            // numbers: seconds for the times and no unit for the return period.
            startTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField incrementField = stormEvents.Field("StormEvent_Increment") as IUnitizedField;
            incrementField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField endTimeField = stormEvents.Field("StormEvent_EndTime") as IUnitizedField;
            endTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField returnEventField = stormEvents.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IField labelField = stormEvents.Field("StormEventsCollection_Label");
            string label = (string)labelField.GetValue(stormEventID);
            double startTime = (double)startTimeField.GetDoubleValue(stormEventID);
            double increment = (double)incrementField.GetDoubleValue(stormEventID);
            double endTime = (double)endTimeField.GetDoubleValue(stormEventID);
            double returnPeriod = (double)returnEventField.GetDoubleValue(stormEventID);
            IUnitizedField intensityField = stormEventIntensityValues.Field("StormEventIntensities_StormEventIntensity")
                                                as IUnitizedField;
            intensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CentimetersPerHour;
            // The curve's X unit is hours and its Y unit centimeters per hour. Start, increment
            // and end are converted from seconds before being passed in.
            rainfallCurve = new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours
                                                     , UnitConversionManager.UnitIndex.CentimetersPerHour
                                                     , stormEventGroupID, label, new Guid(stormEventGuid)
                                                     , StormEventGroupTypeEnum.Intensity
                                                     , StormEventDepthTypeEnum.Cumulative
                                                     , returnPeriod
                                                     , Unit.Hours.ConvertFrom(startTime, Unit.Seconds)
                                                     , Unit.Hours.ConvertFrom(increment, Unit.Seconds)
                                                     , Unit.Hours.ConvertFrom(endTime, Unit.Seconds));
            // Point times are accumulated in seconds and converted one at a time. The number of
            // stored rows sets the point count, not the end time. With a start of 0 and an
            // increment of 300 s, rows 0, 1 and 2 land at 0, about 0.0833 and about 0.1667 hours.
            double currentValue = startTime;
            for (int i = 0; i < stormEventIntensityValues.Count; i++)
            {
                double depth = (double)intensityField.GetDoubleValue(i);
                rainfallCurve.Add(Unit.Hours.ConvertFrom(currentValue, Unit.Seconds), depth);
                currentValue = currentValue + increment;
            }
            return rainfallCurve;
        }
        /// <summary>
        /// Same construction as LoadTimeIntensityCurve, but values come from the depth table in
        /// centimeters and the depth type is taken from the event record instead of being fixed.
        /// </summary>
        private IFixedStepRainfallCurve LoadTimeDepthCurve(ISupportElementManager stormEventGroupManager
                                                         , int stormEventGroupID, string stormEventGuid)
        {
            IFixedStepRainfallCurve rainfallCurve = null;
            IField stormEventsField = stormEventGroupManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager stormEvents = (ICollectionFieldListManager)stormEventsField.GetValue(stormEventGroupID);
            IField guidField = stormEvents.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(guidField, ComparisonOperator.EqualTo, stormEventGuid);
            HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)stormEvents).SelectElementIDs(new SortContextCollection(), filter);
            int stormEventID = idCollection[0];
            IField stormEventDepthsField = stormEvents.Field("StormEventDepths");
            ICollectionFieldListManager stormEventDepthValues = (ICollectionFieldListManager)
                                                                          stormEventDepthsField.GetValue(stormEventID);
            IUnitizedField startTimeField = stormEvents.Field("StormEvent_StartTime") as IUnitizedField;
            startTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField incrementField = stormEvents.Field("StormEvent_Increment") as IUnitizedField;
            incrementField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField endTimeField = stormEvents.Field("StormEvent_EndTime") as IUnitizedField;
            endTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField returnEventField = stormEvents.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IField labelField = stormEvents.Field("StormEventsCollection_Label");
            string label = (string)labelField.GetValue(stormEventID);
            IField depthTypeField = stormEvents.Field("StormEventDepthType");
            // The stored depth type is passed to the curve.
            StormEventDepthTypeEnum depthType = (StormEventDepthTypeEnum)depthTypeField.GetValue(stormEventID);
            double startTime = (double)startTimeField.GetDoubleValue(stormEventID);
            double increment = (double)incrementField.GetDoubleValue(stormEventID);
            double endTime = (double)endTimeField.GetDoubleValue(stormEventID);
            double returnPeriod = (double)returnEventField.GetDoubleValue(stormEventID);
            IUnitizedField depthField = stormEventDepthValues.Field("StormEventDepths_StormEventDepth")
                                                as IUnitizedField;
            depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Centimeters;
            rainfallCurve = new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours
                                                     , UnitConversionManager.UnitIndex.Centimeters
                                                     , stormEventGroupID, label, new Guid(stormEventGuid)
                                                     , StormEventGroupTypeEnum.Rainfall, depthType
                                                     , returnPeriod
                                                     , Unit.Hours.ConvertFrom(startTime, Unit.Seconds)
                                                     , Unit.Hours.ConvertFrom(increment, Unit.Seconds)
                                                     , Unit.Hours.ConvertFrom(endTime, Unit.Seconds));
            // Same time stepping as the intensity loader. For example, a start of 600 s and an
            // increment of 600 s put rows 0 and 1 at about 0.1667 and 0.3333 hours.
            double currentValue = startTime;
            for (int i = 0; i < stormEventDepthValues.Count; i++)
            {
                double depth = (double)depthField.GetDoubleValue(i);
                rainfallCurve.Add(Unit.Hours.ConvertFrom(currentValue, Unit.Seconds), depth);
                currentValue = currentValue + increment;
            }
            return rainfallCurve;
        }
        /// <summary>
        /// Loads a table-equation storm. Coefficients a, b, n and m and the unit choices are stored
        /// on the group, while the return period and the optional point table belong to the event.
        /// With loadIDFEquationAsTable false, the curve keeps the group's units and the
        /// TableEquation type and has no points.
        /// </summary>
        private IIDFRainfallTimeSeries LoadIDFTableEquation(ISupportElementManager stormEventGroupManager
                                                         , int stormEventGroupID, string stormEventGuid, bool loadIDFEquationAsTable)
        {
            IIDFRainfallTimeSeries rainfallCurve = null;
            IField stormEventsField = stormEventGroupManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager stormEvents = (ICollectionFieldListManager)stormEventsField.GetValue(stormEventGroupID);
            IField guidField = stormEvents.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(guidField, ComparisonOperator.EqualTo, stormEventGuid);
            HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)stormEvents).SelectElementIDs(new SortContextCollection(), filter);
            int stormEventID = idCollection[0];
            // These coefficient fields are read by the group ID, unlike the log-polynomial and
            // curve-equation loaders, which read theirs per storm event.
            IUnitizedField coeffA = stormEventGroupManager.SupportElementField("TableEquationType_CoeffA") as IUnitizedField;
            IUnitizedField coeffB = stormEventGroupManager.SupportElementField("TableEquationType_CoeffB") as IUnitizedField;
            IUnitizedField exp1 = stormEventGroupManager.SupportElementField("TableEquationType_ExponN") as IUnitizedField;
            IUnitizedField exp2 = stormEventGroupManager.SupportElementField("TableEquationType_ExponM") as IUnitizedField;
            IUnitizedField returnFrequency = stormEvents.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            returnFrequency.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IField durationUnit = stormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            IField intensityUnit = stormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");


            UnitConversionManager.UnitIndex xUnit = (UnitConversionManager.UnitIndex)durationUnit.GetValue(stormEventGroupID);
            UnitConversionManager.UnitIndex yUnit = (UnitConversionManager.UnitIndex)intensityUnit.GetValue(stormEventGroupID);

            // A unit of None on the group falls back to minutes for duration and centimeters per
            // hour for intensity.
            if (xUnit == UnitConversionManager.UnitIndex.None)
            {
                xUnit = UnitConversionManager.UnitIndex.Minutes;
            }
            if (yUnit == UnitConversionManager.UnitIndex.None)
            {
                yUnit = UnitConversionManager.UnitIndex.CentimetersPerHour;
            }
            if (!loadIDFEquationAsTable)
            {
                rainfallCurve = new IDFRainfallTimeSeries(xUnit, yUnit);
                rainfallCurve.StormEventGroupType = StormEventGroupTypeEnum.TableEquation;
            }
            else
            {
                // In table mode the group's units are ignored. The curve uses hours and
                // centimeters per hour to match the stored IDFCurve rows and is retyped as a plain
                // IDF time series.
                rainfallCurve = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Hours
                                                        , UnitConversionManager.UnitIndex.CentimetersPerHour);
                rainfallCurve.StormEventGroupType = StormEventGroupTypeEnum.IdfTimeSeriesType;
            }
            // Coefficients are set in both modes, so a curve loaded as a table still carries its
            // equation parameters.
            rainfallCurve.Coefficients.a = (double)coeffA.GetDoubleValue(stormEventGroupID);
            rainfallCurve.Coefficients.b = (double)coeffB.GetDoubleValue(stormEventGroupID);
            rainfallCurve.Coefficients.n = (double)exp1.GetDoubleValue(stormEventGroupID);
            rainfallCurve.Coefficients.m = (double)exp2.GetDoubleValue(stormEventGroupID);
            rainfallCurve.ReturnPeriod = (double)returnFrequency.GetDoubleValue(stormEventID);
            if (loadIDFEquationAsTable)
            {
                IField idfTableField = stormEvents.Field("IDFCurve");
                ICollectionFieldListManager idfCurve = (ICollectionFieldListManager)idfTableField.GetValue(stormEventID);
                IUnitizedField idfTimeField = idfCurve.Field("IDFCurve_IDFTime") as IUnitizedField;
                idfTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField idfIntensityField = idfCurve.Field("IDFCurve_IDFIntensity") as IUnitizedField;
                idfIntensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CentimetersPerHour;

                // Rows are added in stored order without sorting. ValidateRainfall is what rejects
                // rows out of order.
                for (int position = 0; position < idfCurve.Count; position++)
                {
                    rainfallCurve.Add((double)idfTimeField.GetDoubleValue(position), (double)idfIntensityField.GetDoubleValue(position));
                }
            }
            return rainfallCurve;
        }
        /// <summary>
        /// Fills a curve-equation series with one point per entry of the fixed duration list, which
        /// ComputeIDFTable treats as minutes. Any points already in the curve are discarded. A null
        /// argument reaches ComputeIDFTable unchanged.
        /// </summary>
        void ComputeDefaultDurations(IIDFRainfallTimeSeries rainfallCurve)
        {
            // Passed unchanged to ComputeIDFTable. The order of the entries becomes the point
            // order, which ValidateIDFRainfallOrder later checks.
            double[] durations = new double[] { 00005, 00010, 00015, 00020, 00030, 00040, 00050, 00060, 80,100, 120, 130, 140, 150, 160, 170, 180, 190,   
                    200, 210, 220, 230, 240, 250, 260, 270, 280, 290, 300, 310, 320, 330, 340,
                    350, 360, 370, 380, 390, 400, 410, 420, 430, 440,
                    450, 460, 470, 480, 490, 500, 510, 520, 530, 540,
                    550, 560, 570, 580, 590, 600, 610, 620, 630, 640,
                    650, 660, 670, 680, 690, 700, 710, 720, 730, 740,
                    750, 760, 770, 780, 790, 800, 810, 820, 830, 840,
                    850, 860, 870, 880, 890, 900, 910, 920, 930, 940,
                    950, 960, 970, 980, 990, 1000, 1010, 1020, 1030, 1040,
                    1050, 1060, 1070, 1080, 1090, 1100, 1110, 1120, 1130, 1140,
                    1150, 1160, 1170, 1180, 1190, 1200, 1210, 1220, 1230, 1240,
                    1250, 1260, 1270, 1280, 1290, 1300, 1310, 1320, 1330, 1340,
                    1350, 1360, 1370, 1380, 1390, 1400, 1420, 1430, 1440 };
            ComputeIDFTable(rainfallCurve, durations);
        }

        /// <summary>
        /// Replaces the curve's points with one point per duration, each evaluated from the curve's
        /// equation. Durations are given in minutes, evaluated in minutes and stored in the curve's
        /// X unit: with an X unit of hours, 30 becomes 0.5.
        /// </summary>
        private static void ComputeIDFTable(IIDFRainfallTimeSeries rainfallCurve, double[] durations)
        {
            // The unit object for the curve's X axis is fetched once, then every minute duration
            // is converted into it.
            Unit unit = UnitConversionManager.Current.UnitAt(rainfallCurve.XUnitIndex);
            rainfallCurve.Clear();
            for (int i = 0; i < durations.Length; i++)
            {
                double durationInUnitX = unit.ConvertFrom(durations[i], Unit.Minutes);
                double intensity = rainfallCurve.ComputeIntensity(durations[i]);
                rainfallCurve.Add(durationInUnitX, intensity);
            }
        }
        /// <summary>
        /// Loads a log-polynomial IDF storm. Coefficients a to d come from the storm event, while
        /// the duration and intensity units come from the group's table-equation unit fields. As
        /// with the table equation, table mode switches to hours and centimeters per hour, retypes
        /// the curve as an IDF time series and adds the stored IDFCurve rows.
        /// </summary>
        private IIDFRainfallTimeSeries LoadIDFLogPolynomial(ISupportElementManager stormEventGroupManager
                                                         , int stormEventGroupID, string stormEventGuid, bool loadIDFEquationAsTable)
        {
            IIDFRainfallTimeSeries rainfallCurve = null;
            IField stormEventsField = stormEventGroupManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager stormEvents = (ICollectionFieldListManager)stormEventsField.GetValue(stormEventGroupID);
            IField guidField = stormEvents.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(guidField, ComparisonOperator.EqualTo, stormEventGuid);
            HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)stormEvents).SelectElementIDs(new SortContextCollection(), filter);
            int stormEventID = idCollection[0];
            // These coefficient fields belong to the storm event rows and are read by stormEventID
            // below, not by the group ID.
            IUnitizedField logTypeCoeffA = stormEvents.Field("IdfPolynomialLogType_CoeffA") as IUnitizedField;
            IUnitizedField logTypeCoeffB = stormEvents.Field("IdfPolynomialLogType_CoeffB") as IUnitizedField;
            IUnitizedField logTypeCoeffC = stormEvents.Field("IdfPolynomialLogType_CoeffC") as IUnitizedField;
            IUnitizedField logTypeCoeffD = stormEvents.Field("IdfPolynomialLogType_CoeffD") as IUnitizedField;
            IUnitizedField returnFrequency = stormEvents.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            returnFrequency.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IField durationUnit = stormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            IField intensityUnit = stormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
            UnitConversionManager.UnitIndex xUnit = (UnitConversionManager.UnitIndex)durationUnit.GetValue(stormEventGroupID);
            UnitConversionManager.UnitIndex yUnit = (UnitConversionManager.UnitIndex)intensityUnit.GetValue(stormEventGroupID);

            // A unit of None falls back to minutes and centimeters per hour, the same defaults as
            // the other equation loaders.
            if (xUnit == UnitConversionManager.UnitIndex.None)
            {
                xUnit = UnitConversionManager.UnitIndex.Minutes;
            }
            if (yUnit == UnitConversionManager.UnitIndex.None)
            {
                yUnit = UnitConversionManager.UnitIndex.CentimetersPerHour;
            }
            if (!loadIDFEquationAsTable)
            {
                rainfallCurve = new IDFRainfallTimeSeries(xUnit, yUnit);
                rainfallCurve.StormEventGroupType = StormEventGroupTypeEnum.IdfPolynomialLogType;
            }
            else
            {
                rainfallCurve = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.CentimetersPerHour);
                rainfallCurve.StormEventGroupType = StormEventGroupTypeEnum.IdfTimeSeriesType;
            }

            // The return period and all four coefficients are set whichever mode was chosen.
            rainfallCurve.ReturnPeriod = (double)returnFrequency.GetDoubleValue(stormEventID);
            rainfallCurve.Coefficients.a = (double)logTypeCoeffA.GetDoubleValue(stormEventID);
            rainfallCurve.Coefficients.b = (double)logTypeCoeffB.GetDoubleValue(stormEventID);
            rainfallCurve.Coefficients.c = (double)logTypeCoeffC.GetDoubleValue(stormEventID);
            rainfallCurve.Coefficients.d = (double)logTypeCoeffD.GetDoubleValue(stormEventID);
            if (loadIDFEquationAsTable)
            {
                IField idfTableField = stormEvents.Field("IDFCurve");
                ICollectionFieldListManager idfCurve
                                   = (ICollectionFieldListManager)idfTableField.GetValue(stormEventID);
                IUnitizedField idfTimeField = idfCurve.Field("IDFCurve_IDFTime") as IUnitizedField;
                idfTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField idfIntensityField = idfCurve.Field("IDFCurve_IDFIntensity") as IUnitizedField;
                idfIntensityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CentimetersPerHour;
                // Stored rows are read in hours and centimeters per hour, matching the curve
                // created in table mode.
                for (int position = 0; position < idfCurve.Count; position++)
                {
                    rainfallCurve.Add((double)idfTimeField.GetDoubleValue(position), (double)idfIntensityField.GetDoubleValue(position));
                }
            }
            return rainfallCurve;
        }
        /// <summary>
        /// Loads a curve-equation storm as coefficients a, b and n with no points. Both callers
        /// then run ComputeDefaultDurations to produce the table. Both the curve's ID and its owner
        /// ID are set to the group's element ID, and the label is fixed rather than read from the
        /// event.
        /// </summary>
        private IRainfallCurve LoadIDFCurveEquation(ISupportElementManager stormEventGroupManager
                                                 , int stormEventGroupID, string stormEventGuid)
        {
            IIDFRainfallTimeSeries rainfallCurve = null;
            IField stormEventsField = stormEventGroupManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager stormEvents = (ICollectionFieldListManager)stormEventsField.GetValue(stormEventGroupID);
            IField guidField = stormEvents.Field("StormEventsCollection_StormIdentifier");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(guidField, ComparisonOperator.EqualTo, stormEventGuid);
            HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)stormEvents).SelectElementIDs(new SortContextCollection(), filter);
            int stormEventID = idCollection[0];
            IUnitizedField idfCurveEqTypeCoeffA
                               = stormEvents.Field("IdfCurveEquationType_CoeffA") as IUnitizedField;
            IUnitizedField idfCurveEqTypeCoeffB
                               = stormEvents.Field("IdfCurveEquationType_CoeffB") as IUnitizedField;
            IUnitizedField idfCurveEqTypeExponN
                               = stormEvents.Field("IdfCurveEquationType_ExponN") as IUnitizedField;
            IUnitizedField returnFrequency = stormEvents.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            returnFrequency.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IField durationUnit = stormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            IField intensityUnit = stormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
            UnitConversionManager.UnitIndex xUnit = (UnitConversionManager.UnitIndex)durationUnit.GetValue(stormEventGroupID);
            UnitConversionManager.UnitIndex yUnit = (UnitConversionManager.UnitIndex)intensityUnit.GetValue(stormEventGroupID);

            // A unit of None falls back to minutes and centimeters per hour. Because the curve
            // keeps these units, ComputeIDFTable later converts minute durations into this X unit.
            if (xUnit == UnitConversionManager.UnitIndex.None)
            {
                xUnit = UnitConversionManager.UnitIndex.Minutes;
            }
            if (yUnit == UnitConversionManager.UnitIndex.None)
            {
                yUnit = UnitConversionManager.UnitIndex.CentimetersPerHour;
            }
            // The concrete type is needed to call SetID and SetOwnerID, which the interface does
            // not expose.
            rainfallCurve = new IDFRainfallTimeSeries(xUnit, yUnit);
            ((IDFRainfallTimeSeries)rainfallCurve).SetID(stormEventGroupID);
            ((IDFRainfallTimeSeries)rainfallCurve).SetOwnerID(stormEventGroupID);
            rainfallCurve.StormEventGroupType = StormEventGroupTypeEnum.IdfCurveEquationType;
            rainfallCurve.ReturnPeriod = (double)returnFrequency.GetDoubleValue(stormEventID);
            rainfallCurve.Coefficients.a = (double)idfCurveEqTypeCoeffA.GetDoubleValue(stormEventID);
            rainfallCurve.Coefficients.b = (double)idfCurveEqTypeCoeffB.GetDoubleValue(stormEventID);
            rainfallCurve.Coefficients.n = (double)idfCurveEqTypeExponN.GetDoubleValue(stormEventID);
            rainfallCurve.Label = "a, b, n";
            return rainfallCurve;
        }
        /// <summary>
        /// Loads an IDF storm stored as a table of durations and intensities, always in hours and
        /// centimeters per hour whatever unit fields the group holds. Both the curve's ID and its
        /// owner ID are set to the group's element ID, and its label is the event's label.
        /// </summary>
        private IIDFRainfallTimeSeries LoadIDFCurve(ISupportElementManager stormEventGroupManager
                                                , int stormEventGroupID, string stormEventGuid)
        {
            IIDFRainfallTimeSeries rainfallCurve = null;
            IField stormEventsField = stormEventGroupManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager stormEvents = (ICollectionFieldListManager)stormEventsField.GetValue(stormEventGroupID);
            IField guidField = stormEvents.Field("StormEventsCollection_StormIdentifier");
            IField labelField = stormEvents.Field("StormEventsCollection_Label");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(guidField, ComparisonOperator.EqualTo, stormEventGuid);
            HmIDCollection idCollection = (HmIDCollection)((ISelectableManager)stormEvents).SelectElementIDs(new SortContextCollection(), filter);
            int stormEventID = idCollection[0];
            IUnitizedField returnFrequency = stormEvents.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
            returnFrequency.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            UnitConversionManager.UnitIndex xUnit = UnitConversionManager.UnitIndex.Hours;
            UnitConversionManager.UnitIndex yUnit = UnitConversionManager.UnitIndex.CentimetersPerHour;
            rainfallCurve = new IDFRainfallTimeSeries(xUnit, yUnit);
            ((IDFRainfallTimeSeries)rainfallCurve).SetOwnerID(stormEventGroupID);
            ((IDFRainfallTimeSeries)rainfallCurve).SetID(stormEventGroupID);
            rainfallCurve.StormEventGroupType = StormEventGroupTypeEnum.IdfTimeSeriesType;
            rainfallCurve.ReturnPeriod = (double)returnFrequency.GetDoubleValue(stormEventID);
            rainfallCurve.Label = (string)labelField.GetValue(stormEventID);
            IField idfTableField = stormEvents.Field("IDFCurve");
            ICollectionFieldListManager idfCurve = (ICollectionFieldListManager)idfTableField.GetValue(stormEventID);
            IUnitizedField idfTimeField = idfCurve.Field("IDFCurve_IDFTime") as IUnitizedField;
            // The working units are set to the same units the curve was built with, so stored
            // values are converted on read and added without further scaling.
            idfTimeField.WorkingUnitIndex = xUnit;
            IUnitizedField idfIntensityField = idfCurve.Field("IDFCurve_IDFIntensity") as IUnitizedField;
            idfIntensityField.WorkingUnitIndex = yUnit;
            // One point is added per stored row, in stored order. An empty table yields a curve
            // with no points, which ValidateRainfall reports as TableNoItems.
            for (int position = 0; position < idfCurve.Count; position++)
            {
                rainfallCurve.Add((double)idfTimeField.GetDoubleValue(position), (double)idfIntensityField.GetDoubleValue(position));
            }
            return rainfallCurve;
        }
        /// <summary>
        /// Source of every manager, field and scenario lookup; set once by the constructor.
        /// </summary>
        private IDomainDataSet DomainDataSet { get; set; }


        /// <summary>
        /// Created by the constructor and set to null by Dispose. Only ReadRainfall(int, int) uses
        /// it, so that overload cannot be used after disposal.
        /// </summary>
        private INumericalEngineInput EngineInput { get; set; }

        /// <summary>
        /// disposing is true only from Dispose(). In that case the engine input's caches are
        /// released if it still exists. Both paths then drop the reference.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (EngineInput is object)
                {
                    EngineInput.DisposeCaches();
                }
            }
            EngineInput = null;
        }
    }
}
