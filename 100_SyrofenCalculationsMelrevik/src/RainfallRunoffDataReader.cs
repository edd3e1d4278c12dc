/*
 * Builds the intensity-duration-frequency rainfall curve the engine uses for the system-wide storm
 * event, and reads that event's return period. CreateIDFRainfall takes the GUID from the
 * RainfallRunoff system record. It finds the storm event group whose StormEventsCollection holds
 * exactly one row with that identifier, and reads that row's return event and the group's
 * coefficients or duration-intensity rows. It then applies the climate multiplier. The finished
 * series is cached in m_idfRainfall; the NeedToValidateTc getter fills it on demand and
 * IDFRainfall exposes it. The storm group manager, the validation helper, the climate loader and
 * several field handles are created on first use and kept, and problems are reported through
 * RainfallRunoffValidation.
 */
using System;
using System.Collections;

using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HandH.Loading.Rainfall;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.Melrevik.Validation;

namespace Syrofen.Calculations.Melrevik
{
    public class RainfallRunoffDataReader : MelrevikElementDataReaderBase {
        #region Fields

        /// <summary>
        /// Created on first read of ClimateMultiplierLoader and reused both for the multiplier and
        /// for the adjustment type passed to validation.
        /// </summary>
        StormSewerClimateAdjustmentMultiplierLoader _ClimateAdjustmentLoader;

        /// <summary>
        /// Cache for the parsed system storm event GUID; while it stays Guid.Empty the getter
        /// re-reads the system record on each access.
        /// </summary>
        Guid m_systemStormEventId = Guid.Empty;
        IField m_localStormEventIdField;
        IField m_useLocalRainfallField;
        IField m_stormEventGroupTypeField;
        IField m_stormEventReturnEventField;

        RainfallRunoffValidation m_rainfallRunoffValidation;
        ISupportElementManager m_stormEvenGrouptManager;

        bool m_needToValidateTc;
        double m_maximumDuration;
        /// <summary>
        /// NaN marks the return event as not loaded; ReturnEvent reloads whenever this is NaN, zero
        /// or negative.
        /// </summary>
        double m_returnEvent = double.NaN;
        /// <summary>
        /// The cached curve; once set, CreateIDFRainfall returns it unchanged and IDFRainfall reads
        /// it.
        /// </summary>
        IIDFRainfallTimeSeries m_idfRainfall;
        bool m_isValidating;
        #endregion

        #region Constructors

        public RainfallRunoffDataReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput)
            :
            base(engineDataReader, engineInput)
        {}

        #endregion

        #region Methods

        #region Creating the IDF Rainfall

        /// <summary>
        /// Returns null when no system storm event is set, or when no storm event group holds
        /// exactly one row with that GUID. isValidating is passed on to every validation call made
        /// while building.
        /// </summary>
        public IIDFRainfallTimeSeries CreateIDFRainfall(bool isValidating) {

            // A curve cached by an earlier call or by the NeedToValidateTc getter is returned as
            // is, so the climate multiplier is not applied twice.
            if ( IDFRainfall != null )
                return IDFRainfall;

            m_idfRainfall = new IDFRainfallTimeSeries(
                    UnitConversionManager.UnitIndex.Hours,
                    UnitConversionManager.UnitIndex.InchesPerHour
            );
            
            // When rainfall is not needed a fixed two-point table is returned so callers still get
            // a non-null curve; its return period is NaN, so do not use it for design values.
            // Its durations are hours: the solver asks a curve without a return period for the
            // intensity at 720 minutes, the table's 12 hour point. Its kind is the duration-intensity
            // table that 086's IDFRainfallTimeSeries interpolates (TableEquation).
            if ( !EngineDataReader.NeedRainfall ) {

                m_idfRainfall.StormEventGroupType = StormEventGroupTypeEnum.TableEquation;
                IDFRainfall.Add( 6, 10 );
                IDFRainfall.Add( 12, 8 );

                IDFRainfall.ReturnPeriod = double.NaN;

                // Uses the setter; reading NeedToValidateTc here would set
                // EngineDataReader.NeedRainfall to true.
                NeedToValidateTc = false;
                return IDFRainfall;
            }

            // now check for other valied rainfall options.

            RainfallRunoffValidation.ValidateGlobalStormEvent(SystemStormEventGuid, isValidating);
            // Validation is asked to report on the global storm event first, and an empty GUID
            // then ends the build with null.
            if ( SystemStormEventGuid == Guid.Empty )
                return null;

            DoubleCollection coefficients;

            int elementID = -2;
            int stormEventGroupID = 0;
            // On a match, elementID is the row index inside the group's StormEventsCollection and
            // coefficients holds the type-specific values; with no match both IDs come back as -1
            // and the field is null.
            IField idfCurveField = GetIDFCurveField( out elementID, out stormEventGroupID, out coefficients );

            StormEventGroupTypeEnum stormEventGroupType = StormEventGroupTypeEnum.Unknown;
            // A null field also comes back for a matched row whose group type has no case in
            // GetIDFCurveField, so this else covers both that and the no-match case.
            if ( ( idfCurveField != null ) && ( elementID > -1 ) ) {
                stormEventGroupType = GetStormEventType( stormEventGroupID );
            }
            else {
                // The GUID that no group holds is reported through the same check as an unset one,
                // by passing Guid.Empty.
                RainfallRunoffValidation.ValidateGlobalStormEvent(Guid.Empty, isValidating);
                return null;
            }

            // Get unit indexes for Duration & Intensity units
            // Used to set StormEvent units for IDF Rainfall.
            IField durationUnitField = StormEventGroupManager.SupportElementField("TableEquationType_DurationUnit");
            // Both units are stored per storm event group and read by group ID, not by storm event
            // row.
            IField intensityUnitField = StormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
            UnitConversionManager.UnitIndex durationUnitIndex = (UnitConversionManager.UnitIndex)durationUnitField.GetValue( stormEventGroupID );
            UnitConversionManager.UnitIndex intensityUnitIndex = (UnitConversionManager.UnitIndex)intensityUnitField.GetValue( stormEventGroupID );
            
            // A stored index of 0 means no unit was chosen; for example, a group saved without
            // units yields a series in minutes and inches per hour.
            if ( durationUnitIndex == 0 )
                durationUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            if ( intensityUnitIndex == 0 )
                intensityUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

            // Replaces the series created at the start of the method, so the curve built below
            // carries the group's own units.
            m_idfRainfall = new IDFRainfallTimeSeries( durationUnitIndex, intensityUnitIndex );

            #region Get the return event from the Storm event field
            ISupportElementManager stormEventManager = EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField stormEventCollection = stormEventManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager fieldList = (ICollectionFieldListManager)stormEventCollection.GetValue(stormEventGroupID);
            IField returnEventField = fieldList.Field( "StormEventsCollection_ReturnEvent" );
            // The return period comes from the matched row (elementID); the TableEquation case
            // below overwrites it with the same field, read in GetIDFCurveField.
            m_idfRainfall.ReturnPeriod = (double)returnEventField.GetValue( elementID );
            #endregion

            m_idfRainfall.StormEventGroupType = stormEventGroupType;
            // Each case copies coefficients by position, so the indexes here must match the order
            // in which GetIDFCurveField added values for the same type.
            switch ( stormEventGroupType ) {
                case StormEventGroupTypeEnum.TableEquation:
                    // Trace: GetIDFCurveField adds A, B, the ExponN value, the ExponM value, then
                    // the return event, so n receives ExponN and m receives ExponM even though the
                    // local names there suggest the opposite.
                    IDFRainfall.Coefficients.a = coefficients[0];
                    IDFRainfall.Coefficients.b = coefficients[1];
                    IDFRainfall.Coefficients.n = coefficients[2];
                    IDFRainfall.Coefficients.m = coefficients[3];
                    IDFRainfall.ReturnPeriod = coefficients[4]; // always the last
                    m_idfRainfall.StormEventGroupType = StormEventGroupTypeEnum.IDFHydrologicTableEquation; // the a, b, m, n equation 086 computes (its TableEquation is a table)

                    NeedToValidateTc = false;
                    break;
                case StormEventGroupTypeEnum.IdfCurveEquationType:
                    IDFRainfall.Coefficients.a = coefficients[0];
                    IDFRainfall.Coefficients.b = coefficients[1];
                    IDFRainfall.Coefficients.n = coefficients[2];
                    NeedToValidateTc = false;
                    break;
                case StormEventGroupTypeEnum.IdfPolynomialLogType:
                    IDFRainfall.Coefficients.a = coefficients[0];
                    IDFRainfall.Coefficients.b = coefficients[1];
                    IDFRainfall.Coefficients.c = coefficients[2];
                    IDFRainfall.Coefficients.d = coefficients[3];
                    NeedToValidateTc = false;
                    break;
                case StormEventGroupTypeEnum.FloodEstimationHandbookUKType:
                    IDFRainfall.Coefficients.C = coefficients[0];
                    IDFRainfall.Coefficients.d1 = coefficients[1];
                    IDFRainfall.Coefficients.d2 = coefficients[2];
                    IDFRainfall.Coefficients.d3 = coefficients[3];
                    IDFRainfall.Coefficients.e = coefficients[4];
                    IDFRainfall.Coefficients.f = coefficients[5];
                    NeedToValidateTc = false;
                    break;
                // Wallingford keeps its location, R and M560 values and also loads the row's
                // duration-intensity points into the series.
                case StormEventGroupTypeEnum.WallingfordMethod:
                    IDFRainfall.Coefficients.UKStandardLocation = (int) coefficients[0];
                    IDFRainfall.Coefficients.R = coefficients[1];
                    IDFRainfall.Coefficients.M560 = coefficients[2];
                    CreateIDFRainfallTable( idfCurveField, elementID, (int)stormEventGroupType, stormEventGroupID, isValidating );
                    NeedToValidateTc = false;
                    break;
                // Reached by IdfTable, UKTable, Unknown and UKDesignStormValue; their curves come
                // only from the duration-intensity rows, and UKDesignStormValue's three
                // coefficients are not copied.
                default:
                    CreateIDFRainfallTable( idfCurveField, elementID, (int)stormEventGroupType, stormEventGroupID, isValidating );
                    NeedToValidateTc = false;
                    break;
            }

            // Only curves built from a storm event get the climate multiplier; the fixed two-point
            // curve returned earlier does not.
            IDFRainfall.ClimateMultiplier = ClimateMultiplierLoader.GetMultiplier();
            RainfallRunoffValidation.ValidateClimateAdjustmentMethod( ClimateMultiplierLoader.ClimateAdjustmentType, isValidating );
            return IDFRainfall;
        }

        /// <summary>
        /// Fills the cached series from the matched row's IDFCurve collection. Times are read in
        /// minutes and intensities in inches per hour, and the rows are validated for the group
        /// type. They are then added in row order, and the last time becomes MaximumDuration.
        /// </summary>
        private void CreateIDFRainfallTable( IField idfCurveField, int index, int stormEventType, int stormEventGroupID, bool isValidating ) {
            ICollectionFieldListManager idfFields = (ICollectionFieldListManager)idfCurveField.GetValue( index );
            int idfCount = idfFields.Count;
            IField timeField = idfFields.Field( "IDFCurve_IDFTime" );
            ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

            IField intensityField = idfFields.Field("IDFCurve_IDFIntensity");
            ((IUnitizedField)intensityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

            // Both dictionaries are read below by integer keys 0 to idfCount-1, matching row
            // positions.
            IDictionary timeDic = timeField.GetValues();
            IDictionary intensityDic = intensityField.GetValues();

            // Validation sees the raw rows before any point is added, so if it throws, the series
            // is left without points.
            ValidateGlobalStormEventAttributes(stormEventType, stormEventGroupID, isValidating, timeDic, intensityDic);

            for ( int i = 0; i < idfCount; i++ ) {
                Point pt = new Point();
                pt.X = (double)timeDic[i]; ;
                pt.Y = (double)intensityDic[i]; ;

                IDFRainfall.Add(pt);

                // MaximumDuration is the last row's time, not the largest: rows at 5, 10 and 60
                // minutes give 60, which is the maximum only when times ascend, as the table
                // validation checks; with no rows it keeps its previous value.
                if(i == idfCount -1)
                    MaximumDuration = pt.X;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Parses the GUID on the first non-empty read and caches it. A null or empty string gives
        /// Guid.Empty without caching, and a string that is not a GUID makes the Guid constructor
        /// throw FormatException.
        /// </summary>
        public Guid SystemStormEventGuid {
            get {
                if ( m_systemStormEventId == Guid.Empty ) {
                    string stormEventGuid = (string)EngineInput.GetSystemRecordValue( "RainfallRunoff", "SystemStormEventID" );
                    if ( ( stormEventGuid == null ) || ( stormEventGuid == String.Empty ) )
                        return Guid.Empty;

                    m_systemStormEventId = new Guid( stormEventGuid );
                }

                return m_systemStormEventId;
            }
        }

        /// <summary>
        /// Casts the stored type code straight to the enum, so a value outside the enum still casts
        /// and lands in the default branches of the callers' switches.
        /// </summary>
        private Syrofen.Domain.StormSewer.StormEventGroupTypeEnum GetStormEventType( int stormEventGroupID ) {
            return (StormEventGroupTypeEnum)StormEventGroupTypeField.GetValue( stormEventGroupID );
        }

        /// <summary>
        /// Looks up the row holding the system GUID and returns its return event, defaulting to 1
        /// when none is found.
        /// </summary>
        double GetReturnEvent() {
            IScenario activeScenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element( EngineInput.DomainDataSet.ScenarioManager.ActiveScenarioID );

            IAlternative stormSewerAlternative = (IAlternative)EngineInput.DomainDataSet.AlternativeManager( (int)AlternativeType.RainfallRunoffAlternative ).Element( activeScenario.AlternativeID( (int)AlternativeType.RainfallRunoffAlternative ) );
            ISupportElementManager stormEventElementManager = EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            ICrossElementFieldListManager selectedStormEvents = stormEventElementManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());

            ICollectionField collectionField = stormEventElementManager.SupportElementField("StormEventsCollection") as ICollectionField;

            IField collectionField2 = stormEventElementManager.SupportElementField("StormEventsCollection");

            HmIDCollection stormEventGroupIDs = StormEventGroupManager.ElementIDs();
            // Global Storm Event is not part of the StormEventGroup
            // so change if necessary when dealing with non-1:1 ratio
            // of StormEvent to StormEventGroup.
            int stormEventGroupIndex = -1;
            int stormEventIndex = -1;
            // The loop does not stop at a match, so if several groups each hold one matching row
            // the last group wins, whereas GetIDFCurveField takes the first.
            for ( int i = 0; i < stormEventGroupIDs.Count; i++ ) {
                int stormEventGroupID = stormEventGroupIDs[i];

                ICollectionFieldListManager fieldList = (ICollectionFieldListManager)collectionField2.GetValue( stormEventGroupID );

                IField guidField = fieldList.Field( "StormEventsCollection_StormIdentifier" );

                FilterContextCollection selectOptions = new FilterContextCollection();
                selectOptions.Add( guidField, ComparisonOperator.EqualTo, SystemStormEventGuid.ToString() );

                HmIDCollection ids = (HmIDCollection)((ISelectableManager)fieldList).SelectElementIDs( new SortContextCollection(), selectOptions );

                if ( ids.Count == 1 ) {
                    stormEventIndex = ids[0];
                    stormEventGroupIndex = stormEventGroupID;
                }
            }

            // Storm Event for IDF Rainfall not selected.
            // Default to return period of 1.            
            if ( ( stormEventGroupIndex <= 0 ) || ( stormEventIndex < 0 ) )
                return 1;

            ICollectionFieldListManager feildList2 = (ICollectionFieldListManager)collectionField2.GetValue( stormEventGroupIndex );
            IField returnEventField = feildList2.Field( "StormEventsCollection_ReturnEvent" );
            double returnEvent = (double)returnEventField.GetValue( stormEventIndex );
            // A NaN, zero or negative return event is reported as an error but still returned;
            // ReturnEvent treats such a value as unloaded and tries again on the next read.
            if ( double.IsNaN( returnEvent ) || returnEvent <= 0d ) {
                RainfallRunoffValidation.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, stormEventGroupIndex, TextManager.Current["StormEventsCollection_ReturnEvent", new string[0]], IsValidating );
            }
            return returnEvent;
        }

        /// <summary>
        /// Reading forces EngineDataReader.NeedRainfall to true and builds the curve if none is
        /// cached, so a first read builds from the storm event rather than the fixed two-point
        /// curve; every switch branch in CreateIDFRainfall sets the flag to false.
        /// </summary>
        public bool NeedToValidateTc {
            get {
                EngineDataReader.NeedRainfall = true;
                if ( m_idfRainfall == null )
                    m_idfRainfall = CreateIDFRainfall( IsValidating );
                return m_needToValidateTc;
            }
            set {
                m_needToValidateTc = value;
            }
        }

        public double MaximumDuration {
            get {
                return m_maximumDuration;
            }
            set {
                m_maximumDuration = value;
            }
        }

        /// <summary>
        /// Loads through GetReturnEvent; any exception is swallowed and stored as 0, which the
        /// NaN-or-not-positive test treats as unloaded, so the next read tries again.
        /// </summary>
        public double ReturnEvent {
            get {
                if ( double.IsNaN( m_returnEvent ) || m_returnEvent <= 0d ) {
                    try {
                        m_returnEvent = GetReturnEvent();
                    }
                    catch {
                        m_returnEvent = 0d;
                    }
                }
                return m_returnEvent;
            }
        }

        /// <summary>
        /// Passed to CreateIDFRainfall by the NeedToValidateTc getter and to the return event
        /// notification in GetReturnEvent.
        /// </summary>
        public bool IsValidating {
            get {
                return m_isValidating;
            }
            set {
                m_isValidating = value;
            }
        }

        #endregion
        #region Virtual methods
        /// <summary>
        /// Derived readers can replace these checks. Unknown and IdfTable need at least one row,
        /// ascending positive times and positive intensities, all as FatalError against element 0.
        /// Wallingford checks the group's M560 and R values, and other types are not checked here.
        /// </summary>
        protected virtual void ValidateGlobalStormEventAttributes( 
            int stormEventType, 
            int stormEventGroupID, 
            bool isValidating, 
            IDictionary timeDic, 
            IDictionary intensityDic ) {

            switch ( stormEventType ) {
                case (int)StormEventGroupTypeEnum.Unknown:
                case (int)StormEventGroupTypeEnum.IdfTable:
                    string elementLabel = GetElementLabel( stormEventGroupID );
                    string timeUnitLable = TextManager.Current["RainfallTime", new string[0]];
                    string tableName = TextManager.Current["StormData", new string[0]] + " " + elementLabel + " " + TextManager.Current["Duration-Intensity", new string[0]];
                    string intensityUnitLable = TextManager.Current["RainfallIntensity", new string[0]];

                    RainfallRunoffValidation.ValidateNumberOfItemsInTable( NotificationLevel.FatalError, 0, tableName, 1, timeDic, isValidating );
                    RainfallRunoffValidation.ValidateDataInAscendingOrder( NotificationLevel.FatalError, 0, timeUnitLable, tableName, timeDic, isValidating );
                    RainfallRunoffValidation.ValidateNumberOfItemsInTable( NotificationLevel.FatalError, 0, tableName, 1, timeDic, isValidating );
                    RainfallRunoffValidation.ValidateDataPositive(NotificationLevel.FatalError, 0, timeUnitLable, tableName, timeDic, isValidating);

                    RainfallRunoffValidation.ValidateDataPositive( NotificationLevel.FatalError, 0, intensityUnitLable, tableName, intensityDic, isValidating );
                    break;
                case (int)StormEventGroupTypeEnum.WallingfordMethod:
                    // M560 is read per group and passed through the unit converter into minutes
                    // before ValidateM560 receives it.
                    double stepDuration = M560Field.GetDoubleValue( stormEventGroupID );
                    double stepDurationInMinutes = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.UnitlessUnit).ConvertFrom(stepDuration, UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Minutes));

                    double temporalRatio = RField.GetDoubleValue( stormEventGroupID );

                    RainfallRunoffValidation.ValidateM560(stepDurationInMinutes, stormEventGroupID, isValidating);
                    RainfallRunoffValidation.ValidateR(temporalRatio, stormEventGroupID, isValidating);

                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// The helper shares the engine reader's ValidationUserNotifications list, so notifications
        /// raised through it are collected there.
        /// </summary>
        protected virtual RainfallRunoffValidation NewRainfallRunoffValidation() {
            return new RainfallRunoffValidation( EngineInput.ActiveScenario, StormEventGroupManager, EngineDataReader.ValidationUserNotifications );
        } 
        #endregion

        #region Protected properties

        /// <summary>
        /// Cached on first read; GetIDFCurveField and GetReturnEvent also fetch the same manager
        /// directly from the data set.
        /// </summary>
        protected ISupportElementManager StormEventGroupManager {
            get {
                if ( m_stormEvenGrouptManager == null )
                    m_stormEvenGrouptManager = EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );

                return m_stormEvenGrouptManager;
            }
        }

        /// <summary>
        /// Fetched from the data set on every read, unlike the cached field properties below.
        /// </summary>
        private IUnitizedField M560Field {
            get {
                return EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup ).SupportElementField( "UKStandardType_M560" ) as IUnitizedField;
            }
        } 

        private IUnitizedField RField {
            get {
                return EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup ).SupportElementField( "UKStandardType_R" ) as IUnitizedField;
            }
        } 

        #endregion

        #region Private properties

        /// <summary>
        /// Filled together with UseLOcalRainfallField by GetFields, so reading either one loads
        /// both.
        /// </summary>
        private IField LocalStormEventIdField {
            get {
                if ( m_localStormEventIdField == null )
                    GetFields();

                return m_localStormEventIdField;
            }
        }

        private IField UseLOcalRainfallField {
            get {
                if ( m_useLocalRainfallField == null )
                    GetFields();

                return m_useLocalRainfallField;
            }
        }

        /// <summary>
        /// Created through the virtual NewRainfallRunoffValidation on first use, so a derived
        /// reader's helper is the one used everywhere.
        /// </summary>
        protected RainfallRunoffValidation RainfallRunoffValidation {
            get {
                if ( m_rainfallRunoffValidation == null )
                    m_rainfallRunoffValidation = NewRainfallRunoffValidation();

                return m_rainfallRunoffValidation;
            }
        }

        private IField StormEventGroupTypeField {
            get {
                if ( m_stormEventGroupTypeField == null )
                    m_stormEventGroupTypeField = StormEventGroupManager.SupportElementField( "StormEventGroupType" );

                return m_stormEventGroupTypeField;
            }
        }

        private IField StormEventReturnEventField {
            get {
                if ( m_stormEventReturnEventField == null )
                    m_stormEventReturnEventField = StormEventGroupManager.SupportElementField( "StormEvent_ReturnEvent" );

                return m_stormEventReturnEventField;
            }
        }

        /// <summary>
        /// Built from the active scenario and data set on first use.
        /// </summary>
        IClimateMultiplierLoader ClimateMultiplierLoader {
            get {
                if ( _ClimateAdjustmentLoader == null )
                    _ClimateAdjustmentLoader = new StormSewerClimateAdjustmentMultiplierLoader( EngineInput.ActiveScenario, EngineInput.DomainDataSet );
                return _ClimateAdjustmentLoader;
            }
        }
        #endregion

        /// <summary>
        /// Read-only view of m_idfRainfall; null until CreateIDFRainfall or the NeedToValidateTc
        /// getter has run.
        /// </summary>
        private IIDFRainfallTimeSeries IDFRainfall {
            get { return m_idfRainfall; }
        }

        #region Private methods
        /// <summary>
        /// Both fields come from the catchment element manager's RainfallRunoff group.
        /// </summary>
        private void GetFields() {
            IDomainElementManager rainfallManager = EngineInput.DomainDataSet.DomainElementManager( (int)DomainElementType.CatchmentElementManager );
            m_localStormEventIdField = rainfallManager.DomainElementField( "RainfallRunoff_StormEventID", "RainfallRunoff" );
            m_useLocalRainfallField = rainfallManager.DomainElementField( "RainfallRunoff_UseLocalRainfall", "RainfallRunoff" );
        }

        /// <summary>
        /// Returns the IDFCurve field of the first group whose StormEventsCollection has exactly
        /// one row with the system GUID, setting index to that row and stormEventGroupID to that
        /// group. coefficientList is filled per group type, and CreateIDFRainfall reads it back by
        /// position.
        /// </summary>
        private IField GetIDFCurveField( out int index, out int stormEventGroupID, out DoubleCollection coefficientList ) {
            coefficientList = null;

            ISupportElementManager stormEventManager = EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            HmIDCollection stormEventGroupIDs = StormEventGroupManager.ElementIDs();

            IField stormEventCollection = stormEventManager.SupportElementField("StormEventsCollection");

            for ( int i = 0; i < stormEventGroupIDs.Count; i++ ) {
                int stormEventGoupID = stormEventGroupIDs[i];

                ICollectionFieldListManager fieldList = (ICollectionFieldListManager)stormEventCollection.GetValue( stormEventGoupID );

                IField guidField = fieldList.Field( "StormEventsCollection_StormIdentifier" );

                FilterContextCollection selectOptions = new FilterContextCollection();
                selectOptions.Add( guidField, ComparisonOperator.EqualTo, SystemStormEventGuid.ToString() );

                HmIDCollection ids = (HmIDCollection)((ISelectableManager)fieldList).SelectElementIDs( new SortContextCollection(), selectOptions );

                // A count of 0 or more than 1 skips the group, so a GUID repeated within one group
                // is never matched.
                if ( ids.Count == 1 ) {
                    index = ids[0];
                    stormEventGroupID = stormEventGoupID;
                    IField idfCurveField = fieldList.Field("IDFCurve");

                    coefficientList = new DoubleCollection();

                    StormEventGroupTypeEnum stormEventType = GetStormEventType( stormEventGroupID );

                    switch ( stormEventType ) {
                        // Five values: A, B and the two exponents from the group, then the row's
                        // return event last.
                        case StormEventGroupTypeEnum.TableEquation:
                            // grab it's parameters
                            IField orgAField = StormEventGroupManager.SupportElementField( "TableEquationType_CoeffA" );
                            IField orgBField = StormEventGroupManager.SupportElementField( "TableEquationType_CoeffB" );
                            IField orgNField = StormEventGroupManager.SupportElementField( "TableEquationType_ExponM" );
                            IField orgMField = StormEventGroupManager.SupportElementField( "TableEquationType_ExponN" );

                            coefficientList.Add( (double)orgAField.GetValue(stormEventGroupID) );
                            coefficientList.Add( (double)orgBField.GetValue(stormEventGroupID) );
                            coefficientList.Add( (double)orgMField.GetValue(stormEventGroupID) );
                            coefficientList.Add( (double)orgNField.GetValue(stormEventGroupID) );

                            IField returenEventField = fieldList.Field( "StormEventsCollection_ReturnEvent" );
                            coefficientList.Add( (double)returenEventField.GetValue( index ) );

                            break;
                        case StormEventGroupTypeEnum.IdfCurveEquationType:
                            IField aField = fieldList.Field( "IdfCurveEquationType_CoeffA" );
                            IField bField = fieldList.Field( "IdfCurveEquationType_CoeffB" );
                            IField nField = fieldList.Field( "IdfCurveEquationType_ExponN" );

                            // Equation and polynomial coefficients are stored per storm event row
                            // (read by index), while the other types read per group (by
                            // stormEventGroupID).
                            coefficientList.Add( (double)aField.GetValue(index) );
                            coefficientList.Add( (double)bField.GetValue(index) );
                            coefficientList.Add( (double)nField.GetValue(index) );

                            break;
                        case StormEventGroupTypeEnum.IdfPolynomialLogType:
                            IField aField2 = fieldList.Field( "IdfPolynomialLogType_CoeffA" );
                            IField bField2 = fieldList.Field( "IdfPolynomialLogType_CoeffB" );
                            IField cField2 = fieldList.Field( "IdfPolynomialLogType_CoeffC" );
                            IField dField2 = fieldList.Field( "IdfPolynomialLogType_CoeffD" );

                            coefficientList.Add( (double)aField2.GetValue(index) );
                            coefficientList.Add( (double)bField2.GetValue(index) );
                            coefficientList.Add( (double)cField2.GetValue(index) );
                            coefficientList.Add( (double)dField2.GetValue(index) );

                            break;
                        // Table types leave the list empty; their data is the IDFCurve collection
                        // returned below.
                        case StormEventGroupTypeEnum.Unknown:
                        case StormEventGroupTypeEnum.IdfTable:
                        case StormEventGroupTypeEnum.UKTable:
                            break;
                        case StormEventGroupTypeEnum.WallingfordMethod:
                        case StormEventGroupTypeEnum.UKDesignStormValue:

                            IField locationField = StormEventGroupManager.SupportElementField("UKStandardLocation");
                            IField temporalField = StormEventGroupManager.SupportElementField("UKStandardType_R");
                            IField stepDurationField = StormEventGroupManager.SupportElementField("UKStandardType_M560");
                            
                            // Location is stored as a double here and cast back to int in
                            // CreateIDFRainfall.
                            coefficientList.Add( (int)locationField.GetValue(stormEventGroupID));
                            coefficientList.Add( (double)temporalField.GetValue(stormEventGroupID));
                            coefficientList.Add( (double)stepDurationField.GetValue(stormEventGroupID));
                            break;
                        case StormEventGroupTypeEnum.FloodEstimationHandbookUKType:
                            IUnitizedField cField = StormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_C") as IUnitizedField;
                            IUnitizedField d1Field = StormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_d1") as IUnitizedField;
                            IUnitizedField d2Field = StormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_d2") as IUnitizedField;
                            IUnitizedField d3Field = StormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_d3") as IUnitizedField;
                            IUnitizedField eField = StormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_e") as IUnitizedField;
                            IUnitizedField fField = StormEventGroupManager.SupportElementField("FloodEstimationHandbookUKType_f") as IUnitizedField;

                            coefficientList.Add( cField.GetDoubleValue(stormEventGroupID) );
                            coefficientList.Add( d1Field.GetDoubleValue(stormEventGroupID) );
                            coefficientList.Add( d2Field.GetDoubleValue(stormEventGroupID) );
                            coefficientList.Add( d3Field.GetDoubleValue(stormEventGroupID) );
                            coefficientList.Add( eField.GetDoubleValue(stormEventGroupID) );
                            coefficientList.Add( fField.GetDoubleValue(stormEventGroupID) );

                            break;
                        default:
                            // Other types return null with index and group already set, so in
                            // CreateIDFRainfall the elementID test passes and only the null field
                            // stops the build.
                            return null;
                    }

                    return idfCurveField;
                }
                // Only non-matching groups' id collections are disposed; the matching group
                // returns before this line.
                DisposeLibrary.SafeDispose( ref ids );
            }

            // -1 for both tells CreateIDFRainfall that no group matched.
            index = -1;
            stormEventGroupID = -1;
            return null;
        }

        /// <summary>
        /// Searches all groups at once through a cross-element list filtered by the GUID and
        /// returns the owning group's ElementID when exactly one row matches, otherwise 0.
        /// </summary>
        private int GetStormEventGroupIDForGuid( Guid guid ) {
            ISupportElementManager stormEventGroupManager = EngineInput.DomainDataSet.SupportElementManager( (int)SupportElementType.StormEventGroup );
            IField stormEventCollection = stormEventGroupManager.SupportElementField("StormEventsCollection");

            ICollectionFieldListManager fieldList = ((ICollectionField)stormEventCollection).GetEmptyCollectionFieldListManager();

            IField guidField = fieldList.Field( "StormEventsCollection_StormIdentifier" );

            FilterContextCollection selectOptions = new FilterContextCollection();
            selectOptions.Add( guidField, ComparisonOperator.EqualTo, guid.ToString() );

            ICrossElementFieldListManager ids = stormEventGroupManager.CrossElementFieldListManager( "StormEventsCollection", new SortContextCollection(), selectOptions );

            IField elementIDField = ids.Field( "ElementID" );

            if ( ids.Count == 1 )
                return (int)elementIDField.GetValue( 0 );

            return 0;
        }
        #endregion
        #endregion
    }
}
