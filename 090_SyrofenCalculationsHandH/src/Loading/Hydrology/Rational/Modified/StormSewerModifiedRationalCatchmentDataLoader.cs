/*
 * Builds a storm-sewer modified rational catchment for the HHSolver from the domain data set and
 * the engine's system and calculation-option records, and checks that the catchment's data can be
 * used. ReadDataImpl takes the catchment filled by the base loader, whose hooks for rainfall, time
 * of concentration and C-area data are overridden here. It then sets the C adjustment from a
 * frequency-factor table keyed by the storm's return period, the critical duration, the Tc
 * multiplier and any baseflow hydrograph. ValidateCriticalData reloads the storm event, validates
 * the C-area and Tc collections, computes the composite Tc and checks the critical duration
 * against it. It also validates the frequency-factor table. Problems become user notifications,
 * warnings or fatal errors. ReadDataImpl runs those checks only when the loader is not validating;
 * ValidateImpl runs them after its own base.ReadData call.
 */
namespace Syrofen.Calculations.HandH.Loading.Hydrology.Rational.Modified
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Hydrology;
    using Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational;
    using Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational.Modified;
    using Syrofen.Calculations.HandH.Loading.Hydrology.Rational;
    using Syrofen.Calculations.HandH.Support;
    using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
    using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.Rational;
    using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
    using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
    using Syrofen.Calculations.Support;
    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;

    using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

    #endregion


    /// <summary>
    /// Loads data into a <see cref="StormSewerModifiedRationalCatchment"/> instance.
    /// </summary>
    /// <remarks>
    /// Domain for this loader contains values from the following field collections used to configure the load.
    /// <list type="bullet">
    /// <item>
    /// <description>Catchments</description>
    /// </item>
    /// </list>
    /// </remarks>
    public class StormSewerModifiedRationalCatchmentDataLoader : RationalCatchmentDataLoaderBase
    {
        // The source key of the loader's validation messages, as the other catchment loaders give them.
        private const string ValidationSourceLogic = "HydrologyValidationSource";

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StormSewerModifiedRationalCatchmentDataLoader"/> class.
        /// </summary>
        /// <param name="ownerId">The element ID of the <see cref="IHydrologicNetwork"/> owning the catchment.</param>
        /// <param name="id">The element ID of the catchment.</param>
        /// <param name="dataReader">A data source containing the HydroDerived domain data.</param>
        /// <param name="domainDataSet">Domain data set containing the element data.</param>
        /// <param name="engineInput">System data repository for the HHSolver.</param>
        /// <param name="dataLoaderCache">
        /// Data cache containing previously loaded domain data and HHSolver data.
        /// </param>
        public StormSewerModifiedRationalCatchmentDataLoader(int ownerId, int id, IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache) :
            base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
        {
        }

        #endregion

        #region Public and Protected Methods

        /// <summary>
        /// Identify this class's HHSolver DataType.
        /// </summary>
        /// <returns>Return a <see cref="DataType"/>.</returns>
        protected override DataType GetCatchmentDataType()
        {
            return DataType.FRMRATNETMOD;
        }

        /// <summary>
        /// Creates new catchment of appropriate type.
        /// </summary>
        /// <returns>The new catchment.</returns>
        protected override ICatchment NewCatchment()
        {
            return new StormSewerModifiedRationalCatchment(OwnerID, ID);
        }

        /// <summary>
        /// Performs the actual steps to load data.
        /// </summary>
        /// <param name="args">Input arguments.</param>
        /// <returns>The loaded data.</returns>	
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // The `as` cast yields null if the base result is any other catchment type, and the
            // next line then throws.
            var catchment = base.ReadDataImpl() as StormSewerModifiedRationalCatchment;

            // Only IDF rainfall time series have extrapolation turned off; other rainfall kinds
            // are left as loaded.
            if (catchment.LocalStormEvent.Rainfall != null && catchment.LocalStormEvent.Rainfall is IIDFRainfallTimeSeries)
            {
                ((IIDFRainfallTimeSeries)catchment.LocalStormEvent.Rainfall).SupportsExtrapolation = false;
            }

            // With no rainfall the return period stays 0. In the lookup, 0 is at or below 1.001
            // times the first row's period whenever that period is non-negative, so the first
            // row's multiplier is used, or 1 if frequency factors are off or the table is empty.
            double returnEvent = 0;
            if (catchment.LocalStormEvent.Rainfall != null)
            {
                returnEvent = catchment.LocalStormEvent.Rainfall.ReturnPeriod;
            }
            bool shouldRestrictRunoffCoeffToOne = false;
            // In validation mode the lookup only checks the table and then returns 1, so the C
            // adjustment is never scaled while validating.
            double cFactor = GetFrequencyFactorGivenReturnEvent(returnEvent, ref shouldRestrictRunoffCoeffToOne, IsValidating);
            catchment.CAdjustment = cFactor;

            // A factor of 0 can still come back from the low-end branch, which does not test the
            // first row's multiplier. It is turned into 1 so C is not zeroed; for example, a
            // first-row multiplier of 0 with a 1-year event gives 1.
            if (catchment.CAdjustment == 0)
            {
                catchment.CAdjustment = 1;
            }

            // The critical storm duration is taken in hours from the system IDF duration.
            // ValidateCriticalData requires it to be positive and not shorter than the composite
            // Tc.
            catchment.UserDefinedCriticalTD = (double)EngineInput.GetSystemRecordValue(SystemRecordType.RainfallRunoff, SystemRecordFieldKeys.SystemIDFDuration, UnitIndex.Hours);

            // Read unitless from the calculation options and stored as is on the catchment.
            catchment.TcMultiplier = (double)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine", "CivilStormDynamicEngine_ReceedingLimbMultiplier", UnitIndex.None);

            // Runs after the rainfall and C values are set; it only assigns a baseflow hydrograph
            // when the catchment has an inflow list that loads.
            ReadBaseFlow(catchment);

            // While validating, the critical checks are skipped here because ValidateImpl runs
            // them itself after base.ReadData.
            if (!IsValidating)
            {
                ValidateCriticalData(catchment);
            }

            return catchment;
        }

        /// <summary>
        /// Validates the load data.
        /// </summary>
        protected override void ValidateImpl(bool isComputing)
        {
            // The `as` cast gives null when the loaded element lacks this interface, and
            // ValidateCriticalData would then throw on its first use.
            ICatchmentStormSewerModifiedRational catchment = base.ReadData() as ICatchmentStormSewerModifiedRational;

            ValidateCriticalData(catchment);
        }

        /// <summary>
        /// Loads <see cref="ITimeOfConcentrationCollection"/>.
        /// </summary>
        /// <param name="tOfC">The <see cref="ITimeOfConcentrationCollection"/> to be loaded.</param>
        /// <param name="fieldName">Name of field containing <see cref="ITimeOfConcentrationCollection"/> data.</param>
        /// <param name="rainfallCurve">Associated rainfall curve.</param>
        protected override void LoadTimeOfConcentration(ITimeOfConcentrationCollection tOfC, string fieldName,
            IIntensityRainfallCurve rainfallCurve)
        {
            // If no Tc method was loaded, use a user-defined Tc equal to the minimum Tc.

            double minTc = (double)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine",
                "PondPackNumericalEngine_MiniumumTc", UnitIndex.Hours);

            TCInputTypeEnum tcComputeType = (TCInputTypeEnum)GetDomainElementValue(DomainDataSets.Catchment,
                DomainDataSets.Hydrologic, DomainDataSets.TcComputeType, ID);

            // The base method loads the configured Tc methods first. When it loads none, a
            // user-defined method set to the minimum Tc (in hours) is added, so the collection is
            // never empty afterward.
            base.LoadTimeOfConcentration(tOfC, fieldName, rainfallCurve);
            if (tOfC.Count == 0)
            {
                IUserDefinedTcMethod userDefinedTcMethod = tOfC.AddTcMethod(TcMethodTypeEnum.UserDefined) as IUserDefinedTcMethod;
                userDefinedTcMethod.Tc = minTc;
            }
        }

        /// <summary>
        /// Loads a user-defined Tc from <see cref="PondedFlowCatchmentCols.Hydrologic_TimeOfConcentration"/>.
        /// </summary>
        /// <param name="catchment">The data object to be loaded.</param>
        /// <remarks>
        /// UDTc is the greater of the minimum Tc and 
        /// <see cref="PondedFlowCatchmentCols.Hydrologic_TimeOfConcentration"/>.
        /// </remarks>
        protected override void LoadUserDefinedTc(RationalCatchmentBase catchment)
        {
            // The user-defined Tc is raised to the minimum Tc when it is smaller: with a minimum
            // of 0.1 h, a field value of 0.05 h gives 0.1 h, while 0.5 h stays 0.5 h.
            double minTc = (double)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine",
                "PondPackNumericalEngine_MiniumumTc", UnitIndex.Hours);

            double userDefinedTc = GetDomainElementDoubleValue(DomainDataSets.Catchment, DomainDataSets.Hydrologic,
                PondedFlowCatchmentCols.Hydrologic_TimeOfConcentration, ID, UnitIndex.Hours);

            IUserDefinedTcMethod userDefinedTcMethod = catchment.TimeOfConcentration.AddTcMethod(
                TcMethodTypeEnum.UserDefined) as IUserDefinedTcMethod;
            userDefinedTcMethod.Tc = Math.Max(minTc, userDefinedTc);
        }

        /// <summary>
        /// Loads <see cref="ICAreaDataCollection"/>
        /// </summary>
        /// <param name="catchment">The catchment containing the loaded data.</param>
        /// <param name="cArea">The collection to be loaded.</param>
        /// <param name="fieldName">Field name containing collection data.</param>
        /// <param name="descFieldName">Field name containing description data.</param>
        /// <param name="areaFieldName">Field name containing area data.</param>
        /// <param name="cFieldName">Field name containing c data.</param>
        protected override bool LoadCAreaDataCollection(RationalCatchmentBase catchment, ICAreaDataCollection cArea,
            string fieldName, string descFieldName, string areaFieldName, string cFieldName)
        {
            bool isSubarea = false;

            // The total area comes from the unified-area polygon result for the active scenario.
            // Its working unit is set to acres before the read, so both branches below work in
            // acres.
            IResultNonTimeVariantField resultField = DomainDataSet.FieldManager.ResultField(
                ResultCols.Results_UnifiedArea, DomainDataSets.GDE, DomainDataSets.PolygonResult) as IResultNonTimeVariantField;

            ((IUnitizedField)resultField).WorkingUnitIndex = UnitIndex.Acres;
            double totalArea = (double)resultField.GetValue(ID, DomainDataSet.ScenarioManager.ActiveScenarioID);

            AreaDefinitionTypeEnum areaDefinitionType = (AreaDefinitionTypeEnum)GetDomainElementValue(
                DomainDataSets.Catchment, DomainDataSets.Hydrologic, DomainDataSets.AreaDefinitionType, ID);

            // Advanced definitions add one C-area pair per subarea and report true. Any other type
            // adds a single pair of the catchment's C over the total area and reports false.
            if (areaDefinitionType == AreaDefinitionTypeEnum.Advanced)
            {
                // Get the subareas.
                ICollectionFieldListManager subareaCollection = GetDomainElementValue(
                    DomainDataSets.Catchment, DomainDataSets.Hydrologic, DomainDataSets.SubareaCollection, ID) as
                    ICollectionFieldListManager;

                // Working units are set on the field objects before the loop, so every row's
                // percent is returned as a fraction.
                IUnitizedField fieldPercentOfTotalArea = subareaCollection.Field(
                    SubareaCollectionCols.Subarea_PercentOfTotalArea) as IUnitizedField;
                fieldPercentOfTotalArea.WorkingUnitIndex = UnitIndex.UnitlessPercent;

                IUnitizedField fieldRunoffCoefficient = subareaCollection.Field(
                    SubareaCollectionCols.Subarea_RunoffCoefficient) as IUnitizedField;

                for (int i = 0; i < subareaCollection.Count; i++)
                {
                    // The percent field is read as a fraction (UnitlessPercent): with 10 ac and 25%,
                    // this gives 2.5 acres.
                    // Subareas are taken in collection order, without checking that they add up to
                    // 100%.
                    double subareaArea = totalArea * fieldPercentOfTotalArea.GetDoubleValue(i);
                    double subareaRunoffCoefficient = fieldRunoffCoefficient.GetDoubleValue(i);

                    // The runoff coefficient is passed first and the area second.
                    cArea.Add(subareaRunoffCoefficient, subareaArea);
                }

                isSubarea = true;
            }
            else // areaDefinitionType == AreaDefinitionTypeEnum.UnifiedArea
            {
                double rationalCCoefficient = GetDomainElementDoubleValue(DomainDataSets.Catchment,
                    DomainDataSets.Hydrologic, DomainDataSets.RationalCCoefficient, ID,
                    UnitIndex.None);
                // A non-positive C raises an error notification, but the value is still added, so
                // loading goes on and the notification decides the outcome.
                if (rationalCCoefficient <= 0)
                {
                    AddUserNotification((int)DomainElementType.CatchmentElementManager, NotificationLevel.Error,
                        MessageKeys.CatchmentRCInvalid.ToString(), ValidationSourceLogic,
                        ID, EngineInput.ActiveScenario, TextManager.Current[DomainDataSets.RationalCCoefficient]);
                  }

                cArea.Add(rationalCCoefficient, totalArea);
            }

            return isSubarea;
        }

        /// <summary>
        /// Loads a <see cref="Rainfall"/> and validates it.
        /// </summary>
        /// <param name="catchment">The <see cref="CatchmentBase"/>that <see cref="Rainfall"/> is being loaded for.</param>
        protected override void LoadRainfall(CatchmentBase catchment)
        {
            RainfallDataLoader rainfallDataLoader = new RainfallDataLoader(DomainDataSet, EngineInput);

            // The system record holds the storm event ID as a string. An empty value, or one the
            // Guid constructor rejects, leaves Guid.Empty in the header.
            string phyaliaGuidAsString = (string)EngineInput.GetSystemRecordValue(SystemRecordType.RainfallRunoff,
                SystemRecordFieldKeys.SystemStormEventID);

            // The header asks the factory for a rainfall-table loader tagged for the storm-sewer
            // network; its numeric and text fields are left at zero and empty.
            IDataHeader header = new DataHeader(DataType.FRMRNFTBL3, 0, 0, String.Empty, String.Empty);
            header.Tag = RunoffNetworkType.StormSewer;
            Guid phyaliaGuid = Guid.Empty;
            try
            {
                if (!String.IsNullOrEmpty(phyaliaGuidAsString))
                    phyaliaGuid = new Guid(phyaliaGuidAsString);
                else
                    phyaliaGuid = Guid.Empty;
            }
            catch
            {
                phyaliaGuid = Guid.Empty;
            }
            header.StormEventGuid = phyaliaGuid;

            // The factory picks the loader from the header, and the storm event it reads becomes
            // the catchment's local rainfall. The `as` cast gives null if the result is not an
            // IStormEvent.
            IHHDataLoader dataLoader = DataReader.GetDataLoader(header);
            catchment.IsLocalRainfall = true;
            catchment.LocalStormEvent = dataLoader.ReadData(IsValidating) as IStormEvent;
        }

        /// <summary>
        /// Reads flow input or link or junction link all flowing into catchment.
        /// </summary>
        /// <param name="catchment">Catchment data will be read into.</param>
        private void ReadBaseFlow(StormSewerModifiedRationalCatchment catchment)
        {
            // When the inflow list does not load, BaseflowHydrograph is left untouched.
            IInflowListHydrograph inflowHydrograph = new InflowListHydrograph(ID, DomainDataSet);
            if (inflowHydrograph.Load())
            {
                ITimeSeries inflows = inflowHydrograph.ComputeInflowHydrograph();
                // The hydrograph's start is the first point's time, its step is the gap between
                // the first two points and its end is the last point's time. The series therefore
                // needs at least two points and evenly spaced times; for example, times 0, 0.1,
                // ..., 2 give start 0, step 0.1, end 2.
                IHydrograph hydrograph = new Syrofen.Calculations.HHSolver.Domain.Hydrology.Hydrograph(OwnerID, ID, 
                    inflows[0].Time, inflows[1].Time - inflows[0].Time, inflows[inflows.Count - 1].Time);
                double[] timeFlowX;
                double[] timeFlowY;
                // The full time and flow arrays are copied into the hydrograph's series after its
                // range is set.
                inflows.ToArray(out timeFlowX, out timeFlowY);
                hydrograph.Series.AddRange(timeFlowX, timeFlowY);

                catchment.BaseflowHydrograph = hydrograph;
            }
        }

        /// <summary>
        /// Validates the critical data of a catchment.
        /// </summary>
        /// <param name="catchment"><see cref="ICatchmentStormSewerModifiedRational"/> to be validated.</param>
        private void ValidateCriticalData(ICatchmentStormSewerModifiedRational catchment)
        {
            // The storm event is loaded again from the trimmed system ID only to collect the
            // rainfall loader's notifications, which are forwarded in order.
            RainfallDataLoader loader = new RainfallDataLoader(DomainDataSet, EngineInput);
            string eventGuid = ((string)EngineInput.GetSystemRecordValue(SystemRecordType.RainfallRunoff,
                SystemRecordFieldKeys.SystemStormEventID)).Trim();
            loader.LoadRainfall(eventGuid, false, true, (int)DomainElementType.CatchmentElementManager, ID,
                EngineInput.ActiveScenario, DomainDataSets.NELNStormEvent);
            AddMessages(loader.UserNotifications);

            // The C-area and Tc collections report their own problems as notifications, which are
            // added to this loader's.
            AddMessages(catchment.CArea.Validate(TextManager.Current[DomainDataSets.SubareaCollection], (int)DomainElementType.CatchmentElementManager,
                ID, EngineInput.ActiveScenario));
            AddMessages(catchment.TimeOfConcentration.Validate((int)DomainElementType.CatchmentElementManager, ID,
                EngineInput.ActiveScenario));


            // In hours, as the catchment's Tc methods and the critical duration are.
            double minTc = (double)EngineInput.GetCalculationOptionsValue(IxsalioProductEngineKeys.Catchment,
                IxsalioProductEngineKeys.MinimumTc, UnitIndex.Hours);
            // The composite Tc is computed here, with the minimum Tc in hours, before the
            // comparison against the critical duration reads CompositeTc.
            catchment.TimeOfConcentration.Compute(minTc);

            // A zero or negative critical duration is an error, reported with a 0.0 hour value.
            if (catchment.UserDefinedCriticalTD <= 0.0)
            {
                AddUserNotification((int)DomainElementType.CatchmentElementManager,
                    NotificationLevel.Error,
                    MessageKeys.ModifiedRationalUserDefinedNonPositiveTd.ToString(),
                    ValidationSourceLogic,
                    ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]
                {
                    0.0
                },
                    new Unit[] { Unit.Hours }, new string[] { "time_extended" });
            }

            double returnEvent = 0;
            if (catchment.LocalStormEvent.Rainfall != null)
            {
                returnEvent = catchment.LocalStormEvent.Rainfall.ReturnPeriod;
            }
            bool shouldRestrictRunoffCoeffToOne = false;
            // Called with validation on, only to check the frequency-factor table and record its
            // messages; the returned factor is discarded.
            GetFrequencyFactorGivenReturnEvent(returnEvent, ref shouldRestrictRunoffCoeffToOne, true);

            // A Tc longer than the critical duration by more than 1e-8 hours is fatal. For
            // example, Tc 0.5 h against a duration of 0.25 h fails, while equal values that differ
            // only by rounding pass.
            if (catchment.TimeOfConcentration.CompositeTc - catchment.UserDefinedCriticalTD > 0.00000001)
            {
                IUserNotification rationalTdLtTcMessage = new CalculationUserNotification((int)DomainElementType.CatchmentElementManager, NotificationLevel.Error,
                    "STSWModifiedRationalTdGreaterThanTc",
                    ValidationSourceLogic,
                    ID, String.Empty, EngineInput.ActiveScenario, new object[]
                {
                    catchment.UserDefinedCriticalTD, catchment.TimeOfConcentration.CompositeTc
                },
                        new Unit[] { Unit.Hours, Unit.Hours },
                        new string[] { "time_extended", "time_extended" });
                FatalErrorMessages.Add(rationalTdLtTcMessage);
            }
            
            // The runoff method is read from the catchment's hydrologic data. The dynamic-wave
            // modified rational choice only adds a warning, and loading is not stopped.
            RunoffMethodTypeEnum runoffMethodType = (RunoffMethodTypeEnum)GetDomainElementValue(
                DomainDataSets.Catchment, DomainDataSets.Hydrologic, DomainDataSets.RunoffMethodType, ID);
            
            if (runoffMethodType == RunoffMethodTypeEnum.DynamicWaveModifiedRational)
            {
                IUserNotification rationalTdLtTcMessage = new CalculationUserNotification((int)DomainElementType.CatchmentElementManager, NotificationLevel.Warning,
                    "DmwRunoffMethodSetToRationalNotModifiedRational",
                    ValidationSourceLogic,
                    ID, String.Empty, EngineInput.ActiveScenario);
                WarningMessages.Add(rationalTdLtTcMessage);
            }
        }

        /// <summary>
        /// Forwards each notification in list order to AddUserNotification.
        /// </summary>
        private void AddMessages(IList<IUserNotification> notifications)
        {
            for (int i = 0; i < notifications.Count; i++)
                AddUserNotification(notifications[i]);
        }

        /// <summary>
        /// Computes :"frequency factor (C multiplier)" for Modified Rational Method.
        /// </summary>
        /// <param name="returnEvent">Given return event.</param>
        /// <param name="shouldRestrictRunoffCoeffToOne">Should the Runoff coefficient be restricted to 1.0</param>
        /// <param name="isValidating">True to validate the frequency factor table instead of computing the factor.</param>
        /// <returns>Frequency factor.</returns>
        private double GetFrequencyFactorGivenReturnEvent(double returnEvent, ref bool shouldRestrictRunoffCoeffToOne, bool isValidating)
        {
            // All three options are read up front. The restrict flag is written back through the
            // ref parameter even when frequency factors are off. The row count comes from the
            // options rather than from the collection.
            bool useFrequencyFactors = (bool)this.EngineInput.GetCalculationOptionsValue(
                "IxsalioProductEngine", IxsalioProductEngineKeys.UseFrequencyFactor);

            shouldRestrictRunoffCoeffToOne = (bool)this.EngineInput.GetCalculationOptionsValue(
                "IxsalioProductEngine", IxsalioProductEngineKeys.RestrictFrequencyFactor);

            int count = (int)this.EngineInput.GetCalculationOptionsValue(
                "IxsalioProductEngine", "FrequencyFactorsCollectionCount"); 

            // With frequency factors off, control drops to the final return of 1.
            if (useFrequencyFactors)
            {
                ICollectionFieldListManager frequencyFactorCollection = (ICollectionFieldListManager)this.EngineInput.GetCalculationOptionsValue(
                    "IxsalioProductEngine", "FrequencyFactorsCollection");
                
                // Column T holds return periods and column Multiplier holds the factors, one row
                // per table entry.
                IUnitizedField t = (IUnitizedField)frequencyFactorCollection.Field("FrequencyFactorsCollection_T");
                IUnitizedField m = (IUnitizedField)frequencyFactorCollection.Field("FrequencyFactorsCollection_Multiplier"); 
                
                // The validation branch only records messages. Every path through it returns 1,
                // either early on an error or at the end of the method.
                if (isValidating)
                {
                    IDictionary ts = t.GetValues();
                    IDictionary ms = m.GetValues();

                    // The messages in this branch identify the calculation-options record by its
                    // ID rather than the catchment. The later ones use 0 as the element type.
                    int engineInputRecordID = this.EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");
                    string total_Label = TextManager.Current[DomainDataSets.FrequencyFactorsCollection];

                    // An empty table raises an Error-level message, which is placed in the warning
                    // list, and no further checks run.
                    if (count < 1)
                    {
                        CalculationUserNotification numOfRowsLtOneMessage = new CalculationUserNotification(
                            (int)DomainElementType.CatchmentElementManager, NotificationLevel.Error,
                            MessageKeys.FrequencyFactorCollectionCountLt1.ToString(),
                            "HydrologyValidationSource",
                            engineInputRecordID, String.Empty, this.DomainDataSet.ScenarioManager.ActiveScenarioID);
                        this.WarningMessages.Add(numOfRowsLtOneMessage);

                        // Return 100% -- no modification to C
                        return 1;
                    }
                    else if (!ValidationLibrary.ValidateColumnDataIncludesValue(NotificationLevel.Error, returnEvent, ts))
                    {
                        // When the T column does not include the return period, the message is
                        // fatal. The Contains guard skips adding it if an equal message is already
                        // in the list.
                        CalculationUserNotification valueNotInColumnMessage = new CalculationUserNotification(
                            (int)DomainElementType.CatchmentElementManager, NotificationLevel.Error,
                            MessageKeys.FreqFactorColumnDoesNotContainGivenValue.ToString(),
                            "HydrologyValidationSource",
                            engineInputRecordID, String.Empty, this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                            new object[] { returnEvent }, new Unit[] { Unit.Years },
                            new string[] { ((IDomainField)t).FieldType.NumericFormatterName });

                        if (!FatalErrorMessages.Contains(valueNotInColumnMessage))
                        {
                            FatalErrorMessages.Add(valueNotInColumnMessage);
                        }

                        // Return 100% -- no modification to C
                        return 1;
                    }
                    string tLabel = TextManager.Current[DomainDataSets.FrequencyFactorsCollection_T];
                    // The T and Multiplier columns are checked for positive values separately, so
                    // both can be reported; each goes to the warning list.
                    if (!ValidationLibrary.ValidateDataPositive(NotificationLevel.Error, ts))
                    {
                        CalculationUserNotification message = new CalculationUserNotification(
                            0, NotificationLevel.Error,
                            MessageKeys.NonPositiveCellTableValue.ToString(),
                            "HydrologyValidationSource",
                            engineInputRecordID, String.Empty, this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                            new object[]
                        {
                            tLabel, total_Label
                        });
                        this.WarningMessages.Add(message);
                    }

                    string mLabel = TextManager.Current[DomainDataSets.FrequencyFactorsCollection_Multiplier];
                    if (!ValidationLibrary.ValidateDataPositive(NotificationLevel.Error, ms))
                    {
                        CalculationUserNotification message = new CalculationUserNotification(
                            0, NotificationLevel.Error,
                            MessageKeys.NonPositiveCellTableValue.ToString(),
                            "HydrologyValidationSource",
                            engineInputRecordID, String.Empty, this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                            new object[]
                        {
                            mLabel, total_Label
                        });
                        this.WarningMessages.Add(message);
                    }
                    
                    // The multipliers are checked to rise once the rows are sorted by T; a failure
                    // is added as a warning.
                    if (!ValidationLibrary.ValidateValuesInAscendingOrderAfterSortedByKeyColumn(NotificationLevel.Error,
                        t, m, true))
                    {
                        CalculationUserNotification message = new CalculationUserNotification(
                            0, NotificationLevel.Error,
                            MessageKeys.FreqFactorColumnNotAscending.ToString(),
                            "HydrologyValidationSource",
                            engineInputRecordID, String.Empty, this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                            new object[]
                        {
                            t.Label, m.Label, total_Label
                        });
                        this.WarningMessages.Add(message);
                    }
                }
                else
                {
                    if (count < 1)
                    {
                        // Return 100% -- no modification to C
                        return 1;
                    }

                    // Rows are read by index, and the first row is treated as the smallest return
                    // period and the last as the largest. The table is therefore expected to be in
                    // ascending T order.
                    double[] timesSet = new double[count];
                    double[] frequencyFactors = new double[count];

                    for (int rowIndex = 0; rowIndex < count; rowIndex++ )
                    {
                        timesSet[rowIndex] = (double)t.GetValue(rowIndex);
                        frequencyFactors[rowIndex] = (double)m.GetValue(rowIndex);
                    }
                    
                    double maximumReturnEvent = timesSet[count - 1];
                    double minimumReturnEvent = timesSet[0];

                    // A largest period of 1 year or less leaves C unscaled.
                    if (maximumReturnEvent <= 1)
                    {
                        // Return 100% -- no modification to C
                        return 1;
                    }
                    double frequencyFactorAtMaximumReturnEvent = frequencyFactors[count - 1];
                    double frequencyFactorAtMinimumReturnEvent = frequencyFactors[0];

                    // A non-positive multiplier in the last row also leaves C unscaled.
                    if (frequencyFactorAtMaximumReturnEvent <= 0)
                    {
                        // Return 100% -- no modification to C
                        return 1;
                    }

                    // Events within 0.1% of the largest period or above it take the last row's
                    // multiplier: with a largest period of 100, an event of 99.95 qualifies.
                    // Events at or below 1.001 times the smallest period take the first row's
                    // multiplier.
                    if (returnEvent > maximumReturnEvent * 0.999)
                    {
                        // Give it as much influence as possible
                        return frequencyFactorAtMaximumReturnEvent;
                    }
                    else if (returnEvent <= minimumReturnEvent * 1.001)
                    {
                        // Give it as little influence as possible
                        return frequencyFactorAtMinimumReturnEvent;
                    }
                    else
                    {
                        // Walks the rows downward, keeping as upper bound the row just above. It
                        // returns that row's multiplier once the event exceeds the current row's
                        // period, so the result is the factor of the smallest period at or above
                        // the event, without interpolation. With T = 2, 5, 10, 25 and multipliers
                        // 0.9, 1.0, 1.1, 1.25, an event of 7 or of 10 gives 1.1.
                        for (int rowIndex = count - 1; rowIndex >= 0; rowIndex--)
                        {
                            // Any row visited with a period below 1 year, or with a non-positive
                            // multiplier, stops the walk and leaves C unscaled.
                            if (timesSet[rowIndex] < 1)
                            {
                                // Return 100% -- no modification to C
                                return 1;
                            }

                            if (frequencyFactors[rowIndex] <= 0)
                            {
                                // Return 100% -- no modification to C
                                return 1;
                            }

                            if (returnEvent > timesSet[rowIndex] && returnEvent <= maximumReturnEvent)
                            {
                                return frequencyFactorAtMaximumReturnEvent;
                            }

                            // The current row becomes the upper bound for the next, lower row.
                            maximumReturnEvent = timesSet[rowIndex];
                            frequencyFactorAtMaximumReturnEvent = frequencyFactors[rowIndex];
                        }
                    }
                }
            }

            // Reached when frequency factors are off, or after a validation pass that found no
            // error needing an early return.
            return 1;
        }

        #endregion
    }
}
