/*
 * Checks the time patterns used by the network: start time, start multiplier, table size, times
 * from start, and multipliers. GetUsedPatternIDs gathers unique, nonzero pattern ids from the
 * inflow and sanitary load lists of active PressureJunction, IdahoJunction, Manhole and CatchBasin
 * elements and from the infiltration of active conduits. Each id is then loaded through
 * PatternData and checked by ValidateOnePattern. Findings pile up in the shared UserNotifications
 * list, which each entry point hands on to a caller list or the notification manager when it ends.
 * In calculation mode the first error throws ValidationException; in validation mode every error
 * is recorded and checking goes on.
 */
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
	public class PatternValidation : HydraulicValidationBase
	{
		private IdahoPatternElementManager idahoPatternMan;
		private PatternData patternData;
		/// <summary>
		/// Tolerance for the start-time and start-multiplier checks, where a value must fall below
		/// -0.001 to be reported. For example, -0.0005 passes and -0.002 is an error. The
		/// last-multiplier comparison in ValidateMultipliers does not use it.
		/// </summary>
		private const double SmallValue = 0.001;

		#region Constructor
		public PatternValidation(DomainNetworkElementInput networkinput,
                                 SupportElementElementInput supportinput,
                                 InputData inputData,
                                 IUserNotificationManager userNotificationMan,
                                 IDictionary numericFormatterMap,
                                 License license)
			: base (networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
		{
            InitializeNotifications(32);
		}
		#endregion

		#region Validate only the pattern发生变化时调用
        /// <summary>
        /// Runs the checks in calculation mode over every pattern the active network uses, so the
        /// first error throws ValidationException out of this method. The finally block still
        /// copies every notification gathered so far, including the one behind the exception, into
        /// userNotificationList and then empties the shared list.
        /// </summary>
        public void ValidateInCalculation( IList userNotificationList )
        {
            try
            {
                // Cleared first so notifications left from an earlier run are not handed on a
                // second time.
                UserNotifications.Clear();

                ValidatePatterns(true);
            }
            finally
            {
                if (UserNotifications.Count > 0)
                {
                    for (int i = 0 ; i < UserNotifications.Count; i++)
                        userNotificationList.Add(UserNotifications[i]);

                    UserNotifications.Clear();
                }
            }
        }


        /// <summary>
        /// Gives the same calculation-mode checks and hand-off as ValidateInCalculation, but only
        /// for the given ids, without asking which patterns the network uses. Each item must be a
        /// boxed int, or the cast throws.
        /// </summary>
        public void ValidatePatternList(IList patternIds, IList userNotificationList)
        {
            try
            {
                UserNotifications.Clear();

                // An empty list returns at once; the finally block then has nothing to copy, since
                // the list was just cleared.
                if (patternIds.Count == 0) 
                    return;

                for (int i = 0; i < patternIds.Count; i++)
                {
                    Pattern pattern = PatternData.GetPatternFromDatabaseByPatternId((int)patternIds[i]);
                    ValidateOnePattern(pattern, true);
                }

            }
            finally
            {
                if (UserNotifications.Count > 0)
                {
                    for (int i = 0; i < UserNotifications.Count; i++)
                        userNotificationList.Add(UserNotifications[i]);

                    UserNotifications.Clear();
                }
            }
            
        }

        // This method checks the multipliers of Daily Monthly Pattern.
        public bool ValidateDailyMonthlyPattern(Pattern pattern, IList userNotificationList)
        {
            // Checks each daily multiplier and then each monthly multiplier against the range 1 ±
            // DailyMonthlyConstant.Constant. The first one outside it adds a single warning
            // straight to userNotificationList, not to UserNotifications, and returns true, so a
            // call adds at most one warning. False means every multiplier was in range.
            for (int i = 0; i < DailyMonthlyConstant.DaysPerWeek; i++) 
            {
                // Both bounds are inclusive: a multiplier exactly equal to 1 + Constant or 1 -
                // Constant passes.
                if (pattern.DailyMultipliers[i] > (1 + DailyMonthlyConstant.Constant)  ||  pattern.DailyMultipliers[i] < (1 - DailyMonthlyConstant.Constant) )
                {
                    IUserNotification f = NewUserNotification((int)MessageKeys.SWGDWEngineNotSupportDailyMonthlyPattern,
                                                               NotificationLevel.Warning,
                                                               MessageKeys.SWGDWEngineNotSupportDailyMonthlyPattern.ToString(),
                                                               "HydraulicsValidationSource",
                                                               pattern.PatternId);

                    userNotificationList.Add(f);
                    return true;
                }
            }

            for (int i = 0; i < DailyMonthlyConstant.MonthsPerYear; i++)
            {
                if (pattern.MonthlyMultipliers[i] > (1 + DailyMonthlyConstant.Constant) || pattern.MonthlyMultipliers[i] < (1 - DailyMonthlyConstant.Constant))
                {
                    IUserNotification f = NewUserNotification((int)MessageKeys.SWGDWEngineNotSupportDailyMonthlyPattern,
                                                               NotificationLevel.Warning,
                                                               MessageKeys.SWGDWEngineNotSupportDailyMonthlyPattern.ToString(),
                                                               "HydraulicsValidationSource",
                                                               pattern.PatternId);
                    userNotificationList.Add(f);
                    return true;
                }
            }

            return false;
        }
		#endregion

		#region 完整校验
        /// <summary>
        /// Validation-mode counterpart of ValidateInCalculation. No error throws, so every used
        /// pattern is checked, and the results go to the notification manager rather than to a
        /// caller list. UserNotifications is not cleared first, so anything already in it is
        /// forwarded as well.
        /// </summary>
        public void ValidateInValidation()
        {
            //Only validate the patterns so far.
            ValidatePatterns(false);

            if (UserNotifications.Count > 0)
            {
                UserNotificationManager.AddRange(UserNotifications);
                UserNotifications.Clear();
            }
        }

        private void ValidatePatterns(bool inCalculation)
        {
			// With no pattern elements the id gathering and all checks are skipped.
			if (IdahoPatternElementManager.Count == 0)
				return;

			HmIDCollection patternIDs = GetUsedPatternIDs();

			foreach(int patternId in patternIDs)
			{
                // Each gathered id is loaded and checked in turn; in calculation mode an error
                // ends the loop through the exception.
                Pattern pattern = PatternData.GetPatternFromDatabaseByPatternId(patternId);
				ValidateOnePattern(pattern,inCalculation);
			}
        }

        /// <summary>
        /// Node types are scanned first through their inflow and sanitary load collection fields.
        /// Conduits come last, because their pattern comes from ConduitInfiltrationData rather than
        /// from a collection field.
        /// </summary>
        private HmIDCollection GetUsedPatternIDs()
        {
            HmIDCollection patternIDs = new HmIDCollection(IdahoPatternElementManager.Count);

            //get the pattern ids from all the places where pattern multipliers are used.
            AddPatternIDsFromElementType(DomainElementType.PressureJunctionElementManager, patternIDs);
            AddPatternIDsFromElementType(DomainElementType.IdahoJunctionElementManager, patternIDs);
            AddPatternIDsFromElementType(DomainElementType.ManholeElementManager, patternIDs);
            AddPatternIDsFromElementType(DomainElementType.CatchBasinElementManager, patternIDs);

            HmIDCollection values = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();

            foreach (int conduitId in values)
            {
                // Only conduits active in the active topology contribute a pattern.
                if (NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(conduitId))
                {
                    AddPatternFromConduitInfiltration(conduitId, patternIDs);
                }
            }

            return patternIDs;
        }

        /// <summary>
        /// The element ids and the two collection fields are looked up once per element type, and
        /// then each element's lists are read through them.
        /// </summary>
        private void AddPatternIDsFromElementType(DomainElementType elementType, HmIDCollection patternIDs)
        {
            HmIDCollection elementIds = NetworkInput.DomainDataSet.DomainElementManager((int)elementType).ElementIDs();
            IField inflowField = NetworkInput.DomainDataSet.DomainElementManager((int)elementType).DomainElementField("InflowList", "InfiltrationAndInflow");
            IField sanitaryFLowField = NetworkInput.DomainDataSet.DomainElementManager((int)elementType).DomainElementField("SanitaryLoads", "SanitaryLoading");

            for(int i=0; i< elementIds.Count; i++)
            {
                int elementId = elementIds[i];

                // Inactive elements are skipped, so a pattern used only by inactive elements is
                // not validated.
                if (CheckIfElementActiveForCheckingPatternIds(elementId, elementType))
                {
                    ICollectionFieldListManager inflowMan = (ICollectionFieldListManager)inflowField.GetValue(elementId);
                    AddPatternIDsFromInflowLoad(inflowMan, patternIDs);

                    ICollectionFieldListManager inflowSanMan = (ICollectionFieldListManager)sanitaryFLowField.GetValue(elementId);
                    AddPatternIDsFromNodeSanitaryLoads(inflowSanMan, patternIDs);
                }
            }
            
        }

        /// <summary>
        /// Node types are tested against the node active topology and conduits against the link
        /// topology. Any other element type counts as active.
        /// </summary>
        private bool CheckIfElementActiveForCheckingPatternIds(int elementId, DomainElementType elementType)
        {
            switch (elementType)
            {
                case DomainElementType.PressureJunctionElementManager:
                    return NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);
                case DomainElementType.IdahoJunctionElementManager:
                    return NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);
                case DomainElementType.ManholeElementManager:
                    return NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);
                case DomainElementType.CatchBasinElementManager:
                    return NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);
                case DomainElementType.ConduitElementManager:
                    return NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(elementId);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only rows whose InflowType is the pattern type carry a pattern id. The other rows are
        /// passed over.
        /// </summary>
        private void AddPatternIDsFromInflowLoad(ICollectionFieldListManager inflowMan, HmIDCollection patternIDs)
        {
            IField inflowTypeField = inflowMan.Field("InflowType");

            for (int i = 0; i < inflowMan.Count; i++)
            {
                InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(i);

                if (inflowType == InflowTypeEnum.InflowPatternType)
                {
                    IField patternIdField = inflowMan.Field("InflowPatternType_InflowPattern");
                    object temp = patternIdField.GetValue(i);
                    int id = 0;

                    // A null or non-int value leaves id at 0, and so does an id that PatternData
                    // does not know; a 0 is never added.
                    if (temp is int)
                    {
                        id = (int)temp;
                        if (!((SWGInputData)InputData).PatternData.CheckIfPatternExist(id))
                        {
                            id = 0;
                        }
                    }
                    if (id != 0 && !patternIDs.Contains(id)) //check to only add unique ids
                        patternIDs.Add(id);
                }
            }
        }

        private void AddPatternFromConduitInfiltration(int conduitId, HmIDCollection patternIDs)
        {
            // Unlike the node lists, the conduit's id is added without an existence check. A 0
            // from the lookup means no pattern and is skipped.
            InfiltrationLoadTypeEnum loadType = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfiltrationLoadType(conduitId);

            int id = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfPatternLoadTypePatternId(conduitId);
            if (id != 0 && !patternIDs.Contains(id))
            {
                patternIDs.Add(id);
            }
        }

        /// <summary>
        /// Sanitary rows name a pattern in two ways: directly for the pattern load type, or through
        /// a unit load for the unit load type. Other load types add nothing.
        /// </summary>
        private void AddPatternIDsFromNodeSanitaryLoads(ICollectionFieldListManager sanitaryFlowListMan, HmIDCollection patternIDs)
        {
            IField loadTypeField = sanitaryFlowListMan.Field("LoadDefinition");

            for (int i = 0; i < sanitaryFlowListMan.Count; i++)
            {
                LoadDefinitionEnum loadType = (LoadDefinitionEnum)loadTypeField.GetValue(i);

                if (loadType == LoadDefinitionEnum.SanitaryPatternLoadType)
                {
                    IField patternIdField = sanitaryFlowListMan.Field("SanitaryPatternLoadType_PatternID");
                    object temp = patternIdField.GetValue(i);
                    int id = 0;

                    if (temp is int)
                    {
                        id = (int)temp;
                        if (!((SWGInputData)InputData).PatternData.CheckIfPatternExist(id))
                        {
                            id = 0;
                        }
                    }
                    // Same rule as the inflow rows: only a known, nonzero, not-yet-listed id is
                    // added.
                    if (id != 0 && !patternIDs.Contains(id)) //check to only add unique ids
                            patternIDs.Add(id);
                }
                else if (loadType == LoadDefinitionEnum.SanitaryUnitLoadType)
                {
                    // The unit load id must be a boxed int that UnitSanitaryLoadData knows;
                    // otherwise it becomes 0. PatternSetupData then maps it to a pattern id.
                    IField unitIDField = sanitaryFlowListMan.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
                    int unitLoadId = 0;
                    object temp = unitIDField.GetValue(i);
                    if (temp is int)
                    {
                        unitLoadId = (int)temp;
                        if (!((SWGInputData)InputData).UnitSanitaryLoadData.CheckIfUnitLoadExist(unitLoadId))
                        {
                            unitLoadId = 0;
                        }
                    }

                    // The lookup is made even when unitLoadId is 0, and its result is added only
                    // when nonzero and new.
                    int id = ((SWGInputData)InputData).PatternSetupData.GetPatternId(unitLoadId);
                    if (id != 0 && !patternIDs.Contains(id)) //check to only add unique ids
                        patternIDs.Add(id);
                }
            }
        }

        private void ValidateOnePattern(Pattern pattern, bool inCalculation)
        {
            // The label is looked up once and passed to every check, since each message names the
            // pattern by it.
            string patternLabel = PatternData.GetPatternLabel(pattern.PatternId);

            // The start time and start multiplier checks always run, whatever the table holds.
            ValidateStartTime(pattern, patternLabel, inCalculation);
            ValidateStartMultiplier(pattern, patternLabel, inCalculation);
            
            // The count check gates the two table checks, because they read the first and last
            // entries of the arrays. In calculation mode any earlier error has already thrown by
            // this point.
            bool valid = ValidateNumberOfPointsInPatternTable(pattern, patternLabel, inCalculation);
            if (valid)
            {
                ValidateTimeFromStartValues(pattern, patternLabel, inCalculation);
                ValidateMultipliers(pattern, patternLabel, inCalculation);
            }
        }

        /// <summary>
        /// If the start time is smaller than 0, show an error and stop calculation.
        /// If the start time is 0, continue.
        /// </summary>
        private void ValidateStartTime(Pattern pattern, string patternLabel, bool inCalculation)
        {
            // The message takes the label and the start time; only the time gets a numeric
            // formatter, so the label's formatter slot is null.
            if (pattern.StartTime < -1*SmallValue)
            {
                IUserNotification notifyUser = new CalculationUserNotification(0,
                                                                             NotificationLevel.Error,
                                                                             MessageKeys.SWGPatternStartTimeLessThanZero.ToString(),
                                                                             "HydraulicsValidationSource",
                                                                             0,
                                                                             "",
                                                                             scenarioId,
                                                                             new object[] { patternLabel, pattern.StartTime },
                                                                             new Unit[] { Unit.None, Unit.None },
                                                                             new string[] { null, DataValidation.FormatterNamed("IdahoPattern_PatternStartTime", NumericFormatterMap) }
                                                                             );

                UserNotifications.Add(notifyUser);
                // The notification is stored before the throw, so the caller's finally block still
                // reports it.
                if (inCalculation)
                    throw new ValidationException();
            }
        }

        /// <summary>
        /// If the start multiplier is smaller than 0, show an error and stop calculation.
        /// If the start multiplier is 0, continue.
        /// </summary>
        private void ValidateStartMultiplier(Pattern pattern, string patternLabel, bool inCalculation)
        {
            // Uses the same -0.001 tolerance and formatter layout as the start-time check, with
            // the multiplier's own formatter.
            if (pattern.StartMultiplier < -1 * SmallValue)
            {
                IUserNotification notifyUser = new CalculationUserNotification(0,
                                                                     NotificationLevel.Error,
                                                                     MessageKeys.SWGPatternStartMultiplierLessThanZero.ToString(),
                                                                     "HydraulicsValidationSource",
                                                                     0,
                                                                     "",
                                                                     scenarioId,
                                                                     new object[] { patternLabel, pattern.StartMultiplier },
                                                                     new Unit[] { Unit.None, Unit.None },
                                                                     new string[] { null, DataValidation.FormatterNamed("IdahoPattern_PatternStartingMultiplier", NumericFormatterMap) }
                                                                     );

                UserNotifications.Add(notifyUser);
                // In calculation mode this error stops the run before the table is looked at.
                if (inCalculation)
                    throw new ValidationException();
            }
        }

        /// <summary>
        /// Each pattern must have at least two time values; otherwise, show an error message.
        /// </summary>
        private bool ValidateNumberOfPointsInPatternTable(Pattern pattern, string patternLabel, bool inCalculation)
        {
            // A count below two is reported, so the later checks never read index 0 or the last
            // index of an empty array.
            if (pattern.Times.Length < 2)
            {
                IUserNotification notifyUser = new CalculationUserNotification(0,
                                                                         NotificationLevel.Error,
                                                                         MessageKeys.SWGPatternNoInputInPattrnTable.ToString(),
                                                                         "HydraulicsValidationSource",
                                                                         0,
                                                                         "",
                                                                         scenarioId,
                                                                         new object[] { patternLabel },
                                                                         new Unit[] { Unit.None },
                                                                         new string[1]
                                                                         );

                UserNotifications.Add(notifyUser);
                if (inCalculation)
                    throw new ValidationException();

                // Returning false keeps ValidateOnePattern from running the table checks in
                // validation mode, where nothing is thrown.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Time values must be positive and strictly increasing;
        /// </summary>
        private void ValidateTimeFromStartValues(Pattern pattern, string patternLabel, bool inCalculation)
        {
            double[] timeValues = pattern.Times;
            double tempValue = timeValues[0];
            // The first time is set to 1 before the positivity check, so only later entries can
            // fail it and a first time of 0 is allowed. For example, {0, 2, 4} is checked as {1,
            // 2, 4} and passes, while {0, 0, 4} becomes {1, 0, 4} and reports
            // SWGPatternTimeFromStartZero.
            timeValues[0] = 1;

            if (!ValidationUtility.CheckAllPositiveData(timeValues))
            {
                IUserNotification notifyUser = new CalculationUserNotification(0,
                                                                     NotificationLevel.Error,
                                                                     MessageKeys.SWGPatternTimeFromStartZero.ToString(),
                                                                     "HydraulicsValidationSource",
                                                                     0,
                                                                     "",
                                                                     scenarioId,
                                                                     new object[] { patternLabel },
                                                                     new Unit[] { Unit.None },
                                                                     new string[1]
                                                                     );

                UserNotifications.Add(notifyUser);
                if (inCalculation)
                    throw new ValidationException();
            }
            else
            {
                //restore first value as the original value.
                timeValues[0] = tempValue;

                // The ascending check sees the restored values, so the real first time takes part.
                // It is reached only after the positivity check passes, so one call reports at
                // most one of the two time messages.
                if (!ValidationUtility.CheckDataInAscendingOrder(timeValues))
                {
                    IUserNotification notifyUser = new CalculationUserNotification(0,
                                                                         NotificationLevel.Error,
                                                                         MessageKeys.SWGPatternTimeFromStartNotIncreasing.ToString(),
                                                                         "HydraulicsValidationSource",
                                                                         0,
                                                                         "",
                                                                         scenarioId,
                                                                         new object[] { patternLabel },
                                                                         new Unit[] { Unit.None },
                                                                         new string[1]
                                                                         );

                    UserNotifications.Add(notifyUser);
                    if (inCalculation)
                        throw new ValidationException();
                }
            }
        }

        /// <summary>
        /// Multipliers must be non-negative and the last multiplier must equal to the start multiplier.
        /// </summary>
        private void ValidateMultipliers(Pattern pattern, string patternLabel, bool inCalculation)
        {
            // In validation mode the negative-multiplier and start/last messages can both be added
            // for the same pattern.
            if (!ValidationUtility.CheckAllNonNegtiveData(pattern.Multipliers))
            {
                IUserNotification notifyUser = new CalculationUserNotification(0,
                                                                     NotificationLevel.Error,
                                                                     MessageKeys.SWGPatternMultiplierNegative.ToString(),
                                                                     "HydraulicsValidationSource",
                                                                     0,
                                                                     "",
                                                                     scenarioId,
                                                                     new object[] { patternLabel },
                                                                     new Unit[] { Unit.None },
                                                                     new string[1]
                                                                     );

                UserNotifications.Add(notifyUser);
                if (inCalculation)
                    throw new ValidationException();
            }

            double lastValue = pattern.Multipliers[pattern.Multipliers.Length - 1];
            // This is an exact comparison with no SmallValue tolerance. A start of 1.0 and a last
            // of 1.0 pass, while 1.0 against 0.9995 is reported.
            if (pattern.StartMultiplier != lastValue)
            {
                IUserNotification notifyUser = new CalculationUserNotification(0,
                                                                     NotificationLevel.Error,
                                                                     MessageKeys.SWGPatternStartLastMultiplierDifferent.ToString(),
                                                                     "HydraulicsValidationSource",
                                                                     0,
                                                                     "",
                                                                     scenarioId,
                                                                     new object[] { patternLabel },
                                                                     new Unit[] { Unit.None },
                                                                     new string[1]
                                                                     );

                UserNotifications.Add(notifyUser);
                if (inCalculation)
                    throw new ValidationException();
            }
        }
        #endregion

        private IdahoPatternElementManager IdahoPatternElementManager
        {
            get
            {
                // Fetched from the data set on first use and then cached. The cast requires the
                // data set to be an IxsalioDomainDataSet.
                if (idahoPatternMan == null)
                    idahoPatternMan = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).IdahoPatternElementManager;
                return idahoPatternMan;
            }

        }

        private PatternData PatternData
        {
            get
            {
                // Created once and reused for every pattern. It receives this object's
                // UserNotifications list and whatever ScenarioId holds at the moment of creation.
                if (patternData == null)
                    patternData = new PatternData(ScenarioId, NetworkInput, SupportInput, InputData, UserNotifications,NumericFormatterMap,false);
                return patternData;
            }
        }
	}
}
