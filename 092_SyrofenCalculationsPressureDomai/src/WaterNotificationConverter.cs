namespace Syrofen.Calculations.Pressure.Domain
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	using Syrofen.Calculations.Pressure.NumericalEngine;
	using Syrofen.Calculations.Pressure.ResultsReader;
	using Syrofen.Domain;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	using Syrofen.Support.Units;

	public partial class WaterNotificationConverter : IPressureNotificationConverter
	{
		/// <summary>
		/// Domain data used to look up element type IDs, the Label field of elements and a
		/// scenario's calculation options ID.
		/// </summary>
		private IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Supplies every flag mask, input error code and status record this class converts; all
		/// per-step queries to it are keyed by the time in seconds, not by the step index.
		/// </summary>
		private PressureResultsReader m_Reader;
		/// <summary>
		/// Translates the engine's fake element IDs into real domain element IDs, both for flag
		/// notifications and before label lookups.
		/// </summary>
		private IPressureResultDataConnection m_dataConnection;
		/// <summary>
		/// Shared output of the status builders: GetStatusNotificationsForTimeStep replaces it and
		/// GetStatusChangeNotificationsForTimeStep appends to it, and both return this same
		/// instance.
		/// </summary>
		private ArrayList m_StatusMessageList;
		/// <summary>
		/// Keyed from one by node position in the results; every lookup adds one to a zero-based
		/// array position or reader index, and the value is a fake element ID.
		/// </summary>
		private IDictionary m_nodeIdsCache;
		/// <summary>
		/// Same scheme as the node cache but for links: one-based link position to fake element ID.
		/// </summary>
		private IDictionary m_linkIdsCache;
		/// <summary>
		/// Created on first use in GetElementLabel and never cleared, so a label read once is
		/// reused for the rest of the converter's life.
		/// </summary>
		private IHmIDToObjectDictionary m_elementLabelsCache;
		/// <summary>
		/// Created on first use in GetElementTypeString and kept, like the label cache, for the
		/// converter's lifetime.
		/// </summary>
		private IHmIDToObjectDictionary m_elementTypeLabelsCache;
		/// <summary>
		/// Chooses between the two minimum-possible-pressure message keys that code 395 can produce
		/// in GetNotificationData.
		/// </summary>
		private bool m_supportsAlerts;

		/// <summary>
		/// Keeps the reader, data connection, data set and both ID caches as passed and starts an
		/// empty status list; the two label caches stay null until first use.
		/// </summary>
		public WaterNotificationConverter( IPressureResultDataConnection dataConnection, IDomainDataSet dataSet, PressureResultsReader reader, IDictionary nodeIdsCache, IDictionary linkIdsCache, bool supportAlerts)
		{
			m_dataConnection = dataConnection;
			m_domainDataSet = dataSet;
			m_Reader = reader;
			m_StatusMessageList = new ArrayList();
			m_supportsAlerts = supportAlerts;

			// Dictionaries are reference types, so entries the caller adds to these later are seen
			// by this converter too.
			m_nodeIdsCache = nodeIdsCache; 
			m_linkIdsCache = linkIdsCache; 
		}

		/// <summary>
		/// Leaves every field at its default; the public conversion methods dereference the reader,
		/// data connection and caches, so they need the state the other constructor stores.
		/// </summary>
		public WaterNotificationConverter()
		{}
		/// <summary>
		/// This function accepts the flagID from the GetFlagIdsFromFlag function
		/// </summary>
		/// <param name="flagID"></param>
		/// <param name="elementType"></param>
		/// <param name="elementID"></param>
		/// <param name="scenarioID"></param>
		/// <param name="timeStep"></param>
		/// <returns></returns>
		public virtual IUserNotification GetNotificationData(int flagID, int elementType, int elementID, int scenarioID, int timeStep)
		{
			// Maps one flag index or code to a notification. Codes 0 to 30 and 350 are handled by
			// the first switch; any code it breaks on is retried as flagID-351 against the second
			// switch, which covers 351 to 409. For example 394 becomes 43, the below-zero pressure
			// summary, while 6 becomes -345, matches no case and returns null. Element-level cases
			// need a real element ID, so with -1 they return null as well.
			object[] formatObjects = new object[0];
			Unit[] units = new Unit[0];
			string[] formatter = new string[0];


			// Element codes take their level from the case; codes 6, 7 and 19 to 23 break out, and
			// because flagID-351 is then negative they end as null.
			switch(flagID)
			{
				// Code 350 is not an element flag: it yields a post-calculation message with no
				// element, built the same way as the codes from 351 up.
				case 350:
                    return NewPostCalculationUserNotification(MessageKeys.GenericEngineNotificationMasterControlModel, 41350, NotificationLevel.Information, scenarioID, timeStep);
				case 0:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedMassBalanceCalculationUserNotification, 40003, NotificationLevel.Information);
				case 1:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedClosedLoopCalculationUserNotification, 40004, NotificationLevel.Information);
				case 2:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedTankPathCalculationUserNotification, 40016, NotificationLevel.Information);
				case 3:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedBadInitialLandaVioionCalculationUserNotification, 40020, NotificationLevel.Information);
				case 4:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedIllogicalPathCalculationUserNotification, 40021, NotificationLevel.Information);
				case 5:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedDoubleCloseCalculationUserNotification, 40022, NotificationLevel.Information);
				case 6:
					break;
				case 7:
					break;
				case 8:
                    // A system-wide warning with no element, -1 in both the type and element
                    // slots, whose help ID is the message key's own integer value.
                    return new CalculationUserNotification(-1, NotificationLevel.Warning, MessageKeys.PressureGeneratedTooManyWarningsCalculationUserNotification.ToString(), "IdahoCalcWarnings", -1, ((int)MessageKeys.PressureGeneratedTooManyWarningsCalculationUserNotification).ToString(), scenarioID, formatObjects, units, formatter, timeStep) { HasSubUserNotifications = false };
				case 9:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedValveActiveTooLongCalculationUserNotification, 40007, NotificationLevel.Warning);
				case 10:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedPumpDepleteReservoirCalculationUserNotification, 40008, NotificationLevel.Warning);
				case 11:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedPumpSuctionNotDeterminedCalculationUserNotification, 40009, NotificationLevel.Warning);
				case 12:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedTankFilledCalculationUserNotification, 40013, NotificationLevel.Warning);
				case 13:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedFailsPumpCurveCalculationUserNotification, 40015, NotificationLevel.Warning);
				case 14:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedPrvCutOffForZeroFlowCalculationUserNotification, 40019, NotificationLevel.Warning);
				case 15:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedPrvCutOffForReversedFlowCalculationUserNotification, 40023, NotificationLevel.Warning);
				case 16:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedPrvOutsideFlowLimitsCalculationUserNotification, 40024, NotificationLevel.Warning);
				case 17:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedFclvOutsideFlowLimitsCalculationUserNotification, 40026, NotificationLevel.Warning);
				case 18:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedGpvBottomsUpCalculationUserNotification, 40027, NotificationLevel.Warning);
				case 19:
					break;
				case 20:
					break;
				case 21:
					break;
				case 22:
					break;
				case 23:
					break;
				case 24:
                    // Same shape as code 8 but raised at Error level.
                    return new CalculationUserNotification(-1, NotificationLevel.Error, MessageKeys.PressureGeneratedIdahoCalcLoopDefinitionCalculationUserNotification.ToString(), "IdahoCalcWarnings", -1, ((int)MessageKeys.PressureGeneratedIdahoCalcLoopDefinitionCalculationUserNotification).ToString(), scenarioID, formatObjects, units, formatter, timeStep) { HasSubUserNotifications = false };
				case 25:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedHeadLossLowerExceededCalculationUserNotification, 40010, NotificationLevel.Error);
				case 26:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedHeadLossHigherExceededCalculationUserNotification, 40011, NotificationLevel.Error);
				case 27:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedIllegalValveUsageCalculationUserNotification, 40012, NotificationLevel.Error);
				case 28:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedNoPowerToPumpCalculationUserNotification, 40017, NotificationLevel.Error);
				case 29:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedPumpHasMinimumFlowSetCalculationUserNotification, 40018, NotificationLevel.Error);
				case 30:
					return CreateElementUserNotification(elementID, elementType, scenarioID, timeStep, MessageKeys.PressureGeneratedPumpExhibitsNoPumpingActionCalculationUserNotification, 40025, NotificationLevel.Error);
				default:
					break;
			}
			// Rebases the code so that 351 lands on case 0; any code below 351 becomes negative
			// and finds no case.
			switch(flagID-351)
			{
				case 0:
					return NewPostCalculationUserNotification(MessageKeys.GenericEngineNegativeNodalOutflowWithinPipeNetworkCalculationUserNotification, 41351, NotificationLevel.Information, scenarioID, timeStep);
				case 1:
					return NewPostCalculationUserNotification(MessageKeys.GenericEngineIllegalTwoHeadPumpPatternCalculationUserNotification, 41352, NotificationLevel.Information, scenarioID, timeStep);
				case 2:
					return NewPostCalculationUserNotification(MessageKeys.GenericEngineTankHeadBelowMinimumCalculationUserNotification, 41353, NotificationLevel.Warning, scenarioID, timeStep);
				case 3:
					return NewPostCalculationUserNotification(MessageKeys.GenericEngineTankHeadAboveMaximumCalculationUserNotification, 41354, NotificationLevel.Information, scenarioID, timeStep);
				case 4:
					return NewPostCalculationUserNotification(MessageKeys.GenericEngineSystemIsDisconnectedCalculationUserNotification, 41355, NotificationLevel.Error, scenarioID, timeStep);
				case 5:
					return NewPostCalculationUserNotification(MessageKeys.GenericEngineAddedFixedflowTankCalculationUserNotification, 41356, NotificationLevel.Information, scenarioID, timeStep);
				case 6:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoConvergedButOutOfToleranceCalculationUserNotification, 41767, NotificationLevel.Information, scenarioID, timeStep);
				case 7:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoNegativeHeadCalculationUserNotification, 41791, NotificationLevel.Information, scenarioID, timeStep);
				case 8:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPumpTooLowCalculationUserNotification, 41797, NotificationLevel.Warning, scenarioID, timeStep);
				case 9:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTankElevationOutOfRangeCalculationUserNotification, 41798, NotificationLevel.Warning, scenarioID, timeStep);
				case 10:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoValveWillClosePrematurelyCalculationUserNotification, 41799, NotificationLevel.Warning, scenarioID, timeStep);
				case 11:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoSlopeCheckFailCalculationUserNotification, 41800, NotificationLevel.Warning, scenarioID, timeStep);
				case 12:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoFregNegativeCalculationUserNotification, 41801, NotificationLevel.Warning, scenarioID, timeStep);
				case 13:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPrvFlowOutOfBoundsCalculationUserNotification, 41802, NotificationLevel.Warning, scenarioID, timeStep);
				case 14:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPrvNotResolvingCalculationUserNotification, 41803, NotificationLevel.Warning, scenarioID, timeStep);
				case 15:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvDisconnectedUpstreamCalculationUserNotification, 41804, NotificationLevel.Warning, scenarioID, timeStep);
				case 16:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvDisconnectedDownstreamCalculationUserNotification, 41805, NotificationLevel.Warning, scenarioID, timeStep);
				case 17:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvNonResolvableCalculationUserNotification, 41806, NotificationLevel.Warning, scenarioID, timeStep);
				case 18:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoFcvFlowOutOfBoundsCalculationUserNotification, 41807, NotificationLevel.Warning, scenarioID, timeStep);
				case 19:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoFcvNotResolvingCalculationUserNotification, 41808, NotificationLevel.Warning, scenarioID, timeStep);
				case 20:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTcvFlowOutOfBoundsCalculationUserNotification, 41809, NotificationLevel.Warning, scenarioID, timeStep);
				case 21:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTcvNotResolvingCalculationUserNotification, 41810, NotificationLevel.Warning, scenarioID, timeStep);
				case 22:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoGpvGreaterThanMaxFlowCalculationUserNotification, 41811, NotificationLevel.Warning, scenarioID, timeStep);
				case 23:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoGpvBackflowCloseCalculationUserNotification, 41814, NotificationLevel.Warning, scenarioID, timeStep);
				case 24:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoFregOpenFlowGreaterThanMaxFlowCalculationUserNotification, 41819, NotificationLevel.Warning, scenarioID, timeStep);
				case 25:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoRuleOutOfRangeCalculationUserNotification, 41828, NotificationLevel.Warning, scenarioID, timeStep);
				case 26:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoClosedFlowCloseRuleInvokedCalculationUserNotification, 41829, NotificationLevel.Error, scenarioID, timeStep);
				case 27:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTankFillingCalculationUserNotification, 41839, NotificationLevel.Warning, scenarioID, timeStep);
				case 28:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTankEmptyingCalculationUserNotification, 41841, NotificationLevel.Information, scenarioID, timeStep);
				case 29:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvDisconnectedDueToPumpCalculationUserNotification, 41844, NotificationLevel.Warning, scenarioID, timeStep);
				case 30:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvNonResolvingDueToPumpCalculationUserNotification, 41846, NotificationLevel.Warning, scenarioID, timeStep);
				case 31:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoFcvDisconnectedDueToPumpCalculationUserNotification, 41848, NotificationLevel.Warning, scenarioID, timeStep);
				case 32:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoFcvNonResolvingDueToPumpCalculationUserNotification, 41849, NotificationLevel.Warning, scenarioID, timeStep);
				case 33:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTcvDisconnectedDueToPumpCalculationUserNotification, 41850, NotificationLevel.Warning, scenarioID, timeStep);
				case 34:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTcvNonResolvingDueToPumpCalculationUserNotification, 41854, NotificationLevel.Warning, scenarioID, timeStep);
				case 35:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPumpFlowHitUpperQLimitCalculationUserNotification, 41855, NotificationLevel.Warning, scenarioID, timeStep);
				case 36:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPumpHasMaxFlowCalculationUserNotification, 41858, NotificationLevel.Warning, scenarioID, timeStep);
				case 37:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPrvFlowOutOfBoundsDueToPumpCalculationUserNotification, 41866, NotificationLevel.Warning, scenarioID, timeStep);
				case 38:
					// Code 389 produces no notification and falls through to the final null.
					break;
				case 39:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvFlowOutOfBoundsDueToPumpCalculationUserNotification, 41874, NotificationLevel.Warning, scenarioID, timeStep);
				case 40:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoFcvFlowOutOfBoundsDueToPumpCalculationUserNotification, 41876, NotificationLevel.Warning, scenarioID, timeStep);
				case 41:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTankResetCalculationUserNotification, 41877, NotificationLevel.Information, scenarioID, timeStep);
				case 42:
					// Code 393: the scenario's calculation options ID, looked up under the name
					// from GetCalcOptionEngineName, goes into both the element-type and element
					// slots of the notification.
					int calcOptionsID = ((IScenario)m_domainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(GetCalcOptionEngineName());
					return NewPostCalculationUserNotification(calcOptionsID, MessageKeys.HcpInfoShortPipeMayBeCausingInvalidVelocitiesCalculationUserNotification, 41889, NotificationLevel.Warning, scenarioID, timeStep);
				case 43:
					// Code 394: the below-zero pressure summary. It is the only notification here
					// marked as having sub-notifications; GetSubNotificationsForMessageKey
					// supplies them from the node flags matching GetCalcFlagForSummaryMessageKey.
					System.Enum pressureKey = this.GetPressureBelowZeroMessageKey();
					IUserNotification aUserNote = new CalculationUserNotification( -1, NotificationLevel.Information, pressureKey.ToString(), "GenericEngineSource", -1, GetPressureBelowZeroMessageHelpID(), scenarioID, formatObjects, units, formatter, timeStep);
					aUserNote.HasSubUserNotifications = true;
					return aUserNote;
				case 44:
					// Code 395: the options ID is found the same way as for code 393 and placed in
					// both the type and element slots.
					int calcSettingsId = ((IScenario)m_domainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(GetCalcOptionEngineName());
					
					// DT 6694156: There are two messages that can be displayed depending on whether the alerts functionality should be displayed
					System.Enum messageKey = this.GetMinPossiblePressureWithoutAlertsMessageKey();
					// With m_supportsAlerts true the min-possible-pressure key replaces the
					// without-alerts key chosen just above.
					if (m_supportsAlerts)
						messageKey = this.GetMinPossiblePressureMessageKey();

					IUserNotification warningUserNote = new CalculationUserNotification(calcSettingsId, NotificationLevel.Warning, messageKey.ToString(), "GenericEngineSource", calcSettingsId, GetPressureBelowZeroMessageHelpID(), scenarioID, formatObjects, units, formatter, timeStep);
					warningUserNote.HasSubUserNotifications = false;
					return warningUserNote;
				case 45:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvFlowOutOfBoundsCalculationUserNotification, 41905, NotificationLevel.Information, scenarioID, timeStep);
				case 46:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvNotResolvingCalculationUserNotification, 41909, NotificationLevel.Information, scenarioID, timeStep);
				case 47:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTankHeadGreaterThanPlevCalculationUserNotification, 41911, NotificationLevel.Warning, scenarioID, timeStep);
				case 48:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPrvBelowMinHgrdCalculationUserNotification, 41920, NotificationLevel.Warning, scenarioID, timeStep);
				case 49:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPrvLowerCalculationHgrdCalculationUserNotification, 41918, NotificationLevel.Warning, scenarioID, timeStep);
				case 50:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPrvHigherCalculationHgrdCalculationUserNotification, 41915, NotificationLevel.Warning, scenarioID, timeStep);
				case 51:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvBelowMinHgrdCalculationUserNotification, 41922, NotificationLevel.Warning, scenarioID, timeStep);
				case 52:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPbvLowerCalculationHgrdCalculationUserNotification, 41923, NotificationLevel.Warning, scenarioID, timeStep);
				case 53:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTcvBelowMinimumCalculationUserNotification, 41926, NotificationLevel.Warning, scenarioID, timeStep);
				case 54:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoTcvHigherCalculationHgrdCalculationUserNotification, 41928, NotificationLevel.Information, scenarioID, timeStep);
				case 55:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoUsvBelowMinHgrdCalculationUserNotification, 41936, NotificationLevel.Warning, scenarioID, timeStep);
				case 56:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoUsvLowerCalculationHgrdCalculationUserNotification, 41937, NotificationLevel.Warning, scenarioID, timeStep);
				case 57:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPumpHasBadPumpingOperationCrashedLoadCalculationUserNotification, 41956, NotificationLevel.Error, scenarioID, timeStep);
				case 58:
					return NewPostCalculationUserNotification(MessageKeys.HcpInfoPumpHasBadPumpingOperationCalculationUserNotification, 41937, NotificationLevel.Error, scenarioID, timeStep);
			}

			// Reached by codes no case returned for: those the first switch breaks on, code 389,
			// and anything outside 351 to 409.
			return null;
		}

		/// <summary>
		/// Returns the positions of the set bits, lowest first, as boxed ints. BitConverter gives
		/// the int's four bytes in machine order and BitArray numbers bits from the low bit of byte
		/// 0, so on a little-endian machine index i is bit i; a mask of 5 gives [0, 2]. Every
		/// result lies in 0 to 31, and a zero mask gives an empty list.
		/// </summary>
		public virtual ArrayList GetFlagIdsFromFlag(CalculationFlags flags)
		{
			BitArray ba = new BitArray(BitConverter.GetBytes((int)flags));
			// Capacity 32 because a 32-bit mask has at most 32 set bits.
			ArrayList indexesSet = new ArrayList(32);

			for	(int i=0; i < ba.Length; i++)
			{
				if (ba[i])
					indexesSet.Add(i);
			}
			return indexesSet;
		}

		/// <summary>
		/// Builds one notification per input error code the reader reports, with no element and
		/// time step 0. Element-level codes yield null here, and the null is added as is, so
		/// callers can see null entries in the list.
		/// </summary>
		public virtual ArrayList GetRunNotifications(int scenarioID)
		{
			ArrayList list = new ArrayList();

			int[] flagIDArray = m_Reader.AllInputErrorCodes;
			// The count sets how many array entries are read, so it must not exceed the array's
			// length.
			int nInputErrorCodes = m_Reader.NumberOfInputErrorCodes;
			for(int i=0; i<nInputErrorCodes; i++)
			{
				IUserNotification note = GetNotificationData(flagIDArray[i], -1, -1, scenarioID, 0);
				list.Add(note);
			}
			return list;
		}

		/// <summary>
		/// Gets a list of IUserNotification objects for the given time step
		/// </summary>
		/// <returns></returns>
		public ArrayList GetNotificationsForTimeStep(int timeStep, int timeStepInSeconds, int scenarioID, bool suppressMinPressureFlag)
		{
			// Collects one step's notifications in three passes: the system-wide mask, then each
			// link's mask, then each node's mask. Each element bit becomes at most one
			// notification per real element, flag and step, so positions that resolve to the same
			// real element are merged. With suppressMinPressureFlag true, bit 1 is skipped for
			// every node.
			ArrayList userNotificationList = new ArrayList();

			// The system-wide mask for the step; the reader is queried by seconds while the
			// notifications record the step index.
			CalculationFlags curFlag = m_Reader.GetStatusForTimeStep(timeStepInSeconds);
			// A zero mask has no bits set, so splitting and lookups are skipped. These calls pass
			// -1 as the element, so element-level codes return null and are dropped by the null
			// check.
			if (curFlag != 0)
			{
				ArrayList indexes = GetFlagIdsFromFlag(curFlag);
				for (int j=0; j < indexes.Count; j++)
				{
					int flagID = Convert.ToInt32(indexes[j]);
					IUserNotification noteData = GetNotificationData(flagID, -1, -1, scenarioID, timeStep);
					if (noteData != null)
						userNotificationList.Add(noteData); 
				}
			}

			//Gather notifications for all links with flags
			CalculationFlags[] linkFlags = m_Reader.GetCalculationFlagsForAllLinks(timeStepInSeconds);
			// Dedup keys have the form step_element_flag; flag 9 on element 3050 at step 12 gives
			// the key 12_3050_9. The table stores keys only, with null values.
			Hashtable addedNoteHash = new Hashtable(linkFlags.Length);
			for (int i=0; i<linkFlags.Length; i++)
			{
				if (linkFlags[i] != 0)
				{
					// Array position i is zero-based while the cache is keyed from one.
					int fakeElemId = Convert.ToInt32(m_linkIdsCache[ i+1 ]);
					// The real ID feeds both the element type lookup and the dedup key.
					int realElemId = m_dataConnection.GetRealElementIDForFakeIDUniversal(fakeElemId);
					int elementType = m_domainDataSet.DomainElementTypeID(realElemId);
					ArrayList indexes = GetFlagIdsFromFlag(linkFlags[i]);
					for (int j=0; j < indexes.Count; j++)
					{
						int flagID = Convert.ToInt32(indexes[j]);

						string key = timeStep.ToString() + "_" + realElemId.ToString() + "_"+flagID.ToString();
						if (!addedNoteHash.Contains(key))
						{
							IUserNotification noteData = GetNotificationData(flagID, elementType, realElemId, scenarioID, timeStep);
							if (noteData != null)
								userNotificationList.Add(noteData); 		

							// The key is recorded even when the lookup returned null, so a code
							// with no notification is not looked up again for the same element.
							addedNoteHash.Add(key,null);
						}
					}
				}
			}

			//Gather notifications for all nodes with flags
			CalculationFlags[] nodeFlags = m_Reader.GetCalculationFlagsForAllNodes(timeStepInSeconds);
			// A separate table from the link pass, so a node and a link that share a real ID and
			// flag each get their own notification.
			Hashtable addedFlagsHash = new Hashtable(nodeFlags.Length);
			for(int i=0; i<nodeFlags.Length; i++)
			{
				if (nodeFlags[i] != 0)
				{
					// Same position-to-ID mapping as the link pass, but through the node cache.
					int fakeElemId = Convert.ToInt32(m_nodeIdsCache[ i+1 ]);
					int realElemId = m_dataConnection.GetRealElementIDForFakeIDUniversal(fakeElemId);
					int elementType = m_domainDataSet.DomainElementTypeID(realElemId);
					ArrayList indexes = GetFlagIdsFromFlag(nodeFlags[i]);
					for (int j=0; j < indexes.Count; j++)
					{
						int flagID = Convert.ToInt32(indexes[j]);
						string key = timeStep.ToString() + "_" + realElemId.ToString() + "_"+flagID.ToString();
						if (!addedFlagsHash.Contains(key))
						{
							// Bit 1 passes only when suppressMinPressureFlag is false; every other
							// bit always passes.
							if (flagID != 1 || !suppressMinPressureFlag)
							{
								IUserNotification noteData = GetNotificationData(flagID, elementType, realElemId, scenarioID, timeStep);
								if (noteData != null)
									userNotificationList.Add(noteData);

								addedFlagsHash.Add(key, null);
							}
						}
					}
				}
			}
			return userNotificationList;
		}

		/// <summary>
		/// Overload that always suppresses node bit 1.
		/// </summary>
		public virtual ArrayList GetNotificationsForTimeStep(int timeStep, int timeStepInSeconds, int scenarioID)
		{
			return GetNotificationsForTimeStep(timeStep, timeStepInSeconds, scenarioID, true);
		}

		
		/// <summary>
		/// Rebuilds the status message list for one step. The builders run in a fixed order (tanks,
		/// link states, link status changes, node controls, then time and rule controls), and that
		/// order is the order of the messages in the returned list; the reservoir builder adds
		/// nothing.
		/// </summary>
		public virtual ArrayList GetStatusNotificationsForTimeStep(int timeStep, int timeStepInSeconds, int scenarioID)
		{
			// A new instance rather than a cleared one, so a list returned by an earlier call
			// keeps its contents.
			m_StatusMessageList = new ArrayList();

			// Without a status section none of the builders run and the fresh empty list is
			// returned.
			if(m_Reader.IsStatusMessagesSectionPresent)
			{
				BuildReservoirStatusMessages(timeStep, timeStepInSeconds, scenarioID);
				BuildTankStatusMessages(timeStep, timeStepInSeconds, scenarioID);
				BuildLinkStatusMessages(timeStep, timeStepInSeconds, scenarioID);
				BuildLinkStatusChangeStatus(timeStep, timeStepInSeconds, scenarioID);	
				BuildControlNodeStatuses(timeStep, timeStepInSeconds, scenarioID);
				BuildTimeStatuses(timeStep, timeStepInSeconds, scenarioID);
			}

			return m_StatusMessageList;
		}

		/// <summary>
		/// Appends the reader's intra-step link status changes to the list built by the last
		/// GetStatusNotificationsForTimeStep call and returns that same list. Call that method
		/// first for the same step, or these messages join the previous step's list. Without a
		/// status section nothing is added.
		/// </summary>
		public ArrayList GetStatusChangeNotificationsForTimeStep(int timeStep, int timeStepInSeconds, int scenarioID)
		{
			if(m_Reader.IsStatusMessagesSectionPresent)
			{
				BuildLinkIntraStatusChangeStatus(timeStep, timeStepInSeconds, scenarioID);
			}
			return m_StatusMessageList;
		}

		/// <summary>
		/// This gets all the user notifications for the calc subnodes
		/// </summary>
		/// <param name="timeStep"></param>
		/// <param name="timeStepInSeconds"></param>
		/// <param name="scenarioID"></param>
		/// <param name="messageKey"></param>
		/// <returns></returns>
		public ArrayList GetSubNotificationsForMessageKey(int timeStep, int timeStepInSeconds, int scenarioID, int messageKey)
		{
			// Lists the node notifications behind a summary message: the summary key becomes one
			// flag index, and each node whose mask has that bit yields one notification,
			// deduplicated by step, real element and flag as in GetNotificationsForTimeStep. Links
			// and the system-wide mask are not searched.
			ArrayList userSubNotifications = new ArrayList();

			// For the below-zero pressure key this is 1; any other key gives -1, which no bit
			// index matches, so the result is empty.
			int calcFlag = GetCalcFlagForSummaryMessageKey(messageKey);

			//Gather notifications for all nodes with flags
			CalculationFlags[] nodeFlags = m_Reader.GetCalculationFlagsForAllNodes(timeStepInSeconds);
			Hashtable addedFlagsHash = new Hashtable(nodeFlags.Length);
			for(int i=0; i<nodeFlags.Length; i++)
			{
				if (nodeFlags[i] != 0)
				{
					int fakeElemId = Convert.ToInt32(m_nodeIdsCache[ i+1 ]);
					int realElemId = m_dataConnection.GetRealElementIDForFakeIDUniversal(fakeElemId);
					int elementType = m_domainDataSet.DomainElementTypeID(realElemId);
					ArrayList indexes = GetFlagIdsFromFlag(nodeFlags[i]);
					for (int j=0; j < indexes.Count; j++)
					{
						int flagID = Convert.ToInt32(indexes[j]);
						// Only the one flag is kept; other bits set on the same node are ignored
						// here.
						if (flagID == calcFlag)
						{
							string key = timeStep.ToString() + "_" + realElemId.ToString() + "_"+flagID.ToString();
							if (!addedFlagsHash.Contains(key))
							{
								IUserNotification noteData = GetNotificationData(flagID, elementType, realElemId, scenarioID, timeStep);
								if (noteData != null)
									userSubNotifications.Add(noteData);

								addedFlagsHash.Add(key, null);
							}					
						}
					}
				}
			}

			return userSubNotifications;
		}

		/// <summary>
		/// Builds a notification with no message arguments, the given source key and -1 as element
		/// type; the help ID is the map ID written as a string.
		/// </summary>
		private IUserNotification CreateUserNotification(int elementId, int scenarioId, int timeStep, string sourceKey, MessageKeys messageKey, int messageKeyMapId, NotificationLevel notificationLevel)
		{
			object[] formatObjects = new object[0];
			Unit[] units = new Unit[0];
			string[] formatter = new string[0];

			System.Enum tempEnum = messageKey;
			IUserNotification userNote = new CalculationUserNotification( -1, notificationLevel, tempEnum.ToString(), sourceKey, elementId, messageKeyMapId.ToString(), scenarioId, formatObjects, units, formatter, timeStep); 
			userNote.HasSubUserNotifications = false;

			return userNote;
		}

		/// <summary>
		/// Element notification whose message is filled with the element's type name and label,
		/// both unformatted text with no unit. An element ID of -1 returns null instead, which is
		/// how system-level calls end up with no entry for element-only codes.
		/// </summary>
		private IUserNotification CreateElementUserNotification(int elementId, int elementType, int scenarioId, int timeStep, MessageKeys messageKey, int messageKeyMapId, NotificationLevel notificationLevel)
		{
			object[] formatObjects;
			Unit[] units = new Unit[2]{Unit.None,Unit.None};
			string[] formatter = new string[2]{"none","none"};

			IUserNotification userNote = null;
			System.Enum tempEnum = messageKey;

			if (elementId != -1)
			{
				formatObjects = new object[2];
				// Both lookups go through the label caches, so repeated flags on one element read
				// the domain data once.
				formatObjects[0] = GetElementTypeString(elementId);
				formatObjects[1] = GetElementLabel(elementId);

				userNote = new CalculationUserNotification( elementType, notificationLevel, tempEnum.ToString(), "IdahoCalcWarnings", elementId, messageKeyMapId.ToString(), scenarioId, formatObjects, units, formatter, timeStep); 
				userNote.HasSubUserNotifications = false;
			}

			return userNote;
		}

		// The results keep no statuses of reservoirs of their own: the engine reports a reservoir among
		// its tank statuses, which BuildTankStatusMessages turns into messages.
		private void BuildReservoirStatusMessages(int timeStep, int timeStepInSeconds, int scenarioID)
		{
		}

		/// <summary>
		/// Adds a status message for each tank status record at this step whose state is Closed,
		/// Filling or Emptying; other states, and records whose ID resolves to 0, add nothing.
		/// </summary>
		private void BuildTankStatusMessages(int timeStep, int timeStepInSeconds, int scenarioID)
				{
			int numberOfTanks = m_Reader.GetNumberOfTankStatuses( timeStepInSeconds);
			//Status Messages
			object[] formatObjects;
			// The third argument, the tank elevation, is shown in feet through the elevation
			// formatter; the first two are plain text.
			Unit[] units = new Unit[3]{Unit.None,Unit.None,Unit.Feet};
			string[] formatter = new string[3]{"none","none","elevation"};
			for(int i = 0; i < numberOfTanks; i++)
			{
				int tankIndex = m_Reader.GetTankIndexForTankStatus(timeStepInSeconds, i);
				// The tank index is a zero-based node position, hence the +1 into the node cache.
				int tankID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal( Convert.ToInt32(m_nodeIdsCache[ tankIndex+1 ]));
				// Records whose ID resolves to 0 are skipped.
				if(tankID != 0)
				{
					ElementStates state = m_Reader.GetTankStateForTankStatus(timeStepInSeconds,i);
					double elevation = m_Reader.GetTankElevationForTankStatus(timeStepInSeconds, i);
					// The type name comes from GetTankType, so every record is labelled with that
					// one type whatever the element's own domain type is.
					string tankLabel = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.GetTankType())];
					formatObjects = new object[3]{tankLabel,this.GetElementLabel(tankID),elevation};
					// Each message uses GetTankType as its element type and the key's integer
					// value as its help ID.
					switch(state)
					{
						case ElementStates.Closed:
							m_StatusMessageList.Add(new CalculationUserNotification(this.GetTankType(), NotificationLevel.Status, MessageKeys.PressureTankIsClosed.ToString(), "PressureEngineStatusMessages", tankID, ((int)MessageKeys.PressureTankIsClosed).ToString(), scenarioID, formatObjects, units, formatter, timeStep));
							break;
						case ElementStates.Filling:
							m_StatusMessageList.Add(new CalculationUserNotification(this.GetTankType(), NotificationLevel.Status, MessageKeys.PressureTankIsFilling.ToString(), "PressureEngineStatusMessages", tankID, ((int)MessageKeys.PressureTankIsFilling).ToString(), scenarioID, formatObjects, units, formatter, timeStep));
							break;
						case ElementStates.Emptying:
							m_StatusMessageList.Add(new CalculationUserNotification(this.GetTankType(), NotificationLevel.Status, MessageKeys.PressureTankIsEmptying.ToString(), "PressureEngineStatusMessages", tankID, ((int)MessageKeys.PressureTankIsEmptying).ToString(), scenarioID, formatObjects, units, formatter,timeStep));
							break;
					}
				}
			}
		}

		/// <summary>
		/// Adds a status message for each link status record whose state is TemporarilyClosed,
		/// Closed or Active, with the link's type name and label as arguments; the notification's
		/// element type is passed as 0.
		/// </summary>
		private void BuildLinkStatusMessages(int timeStep, int timeStepInSeconds, int scenarioID)
				{
			object[] formatObjects;
			Unit[] units = new Unit[2]{Unit.None, Unit.None};
			string[] formatter = new string[2]{"none","none"};
			int numberOfLinks = m_Reader.GetNumberOfLinkStatuses(timeStepInSeconds);
			for(int i = 0; i < numberOfLinks; i++)
			{
				int linkIndex = m_Reader.GetLinkIndexForLinkStatus(timeStepInSeconds, i);
				// Zero-based link index, hence +1 into the link cache; IDs that resolve to 0 are
				// skipped below.
				int linkID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(Convert.ToInt32(this.m_linkIdsCache[ linkIndex+1 ]));
				if(linkID != 0)
				{
					ElementStates state = m_Reader.GetLinkStateForLinkStatus(timeStepInSeconds,i);
					formatObjects = new object[2]{this.GetElementTypeString(linkID),this.GetElementLabel(linkID)};
					switch(state)
					{
						case ElementStates.TemporarilyClosed:
							m_StatusMessageList.Add(new CalculationUserNotification(0, NotificationLevel.Status, MessageKeys.PressureElementIsTemporarilyClosed.ToString(), "PressureEngineStatusMessages", linkID, ((int)MessageKeys.PressureElementIsTemporarilyClosed).ToString(), scenarioID, formatObjects, units, formatter, timeStep));
							break;
						case ElementStates.Closed:
							m_StatusMessageList.Add(new CalculationUserNotification(0, NotificationLevel.Status, MessageKeys.PressureElementIsClosed.ToString(), "PressureEngineStatusMessages", linkID, ((int)MessageKeys.PressureElementIsClosed).ToString(), scenarioID, formatObjects, units, formatter, timeStep));
							break;
						case ElementStates.Active:
							m_StatusMessageList.Add(new CalculationUserNotification(0, NotificationLevel.Status, MessageKeys.PressureElementIsActive.ToString(), "PressureEngineStatusMessages", linkID, ((int)MessageKeys.PressureElementIsActive).ToString(), scenarioID, formatObjects, units, formatter, timeStep));
							break;
					}
				}
			}
		}

		/// <summary>
		/// Maps the engine's link kind to the domain element type placed on control and
		/// status-change notifications; a kind with no case gives 0. Subclasses can override it to
		/// map to other element types.
		/// </summary>
		protected virtual int GetGemsTypeFromEpaType(LinkTypes linktype)
		{
			switch(linktype)
			{
				case LinkTypes.Pipe:
					return ( int )DomainElementType.IdahoPipeElementManager;
				case LinkTypes.Pump:
					return ( int )DomainElementType.StandardPumpElementManager;
				case LinkTypes.PRV:
					return ( int )DomainElementType.PRVElementManager;
				case LinkTypes.PSV:
					return ( int )DomainElementType.PSVElementManager;
				case LinkTypes.PBV:
					return ( int )DomainElementType.PBVElementManager;
				case LinkTypes.FCV:
					return ( int )DomainElementType.FCVElementManager;
				case LinkTypes.TCV:
					return ( int )DomainElementType.TCVElementManager;
				case LinkTypes.GPV:
					return ( int )DomainElementType.GPVElementManager;
				default:
					return 0;
			}
		}

		/// <summary>
		/// This and the getters below are virtual so a subclass can supply its own element types,
		/// message keys and help IDs; each help ID is its key's integer value as a string.
		/// </summary>
		protected virtual int GetReservoirType()
		{
			return ( int )DomainElementType.IdahoReservoirElementManager;
		}

		protected virtual int GetTankType()
		{
			return ( int )DomainElementType.IdahoTankElementManager;
		}

		protected virtual System.Enum GetReservoirClosedMessageKey()
		{
			return MessageKeys.PressureReservoirIsClosed;
		}

		protected virtual System.Enum GetReservoirEmptyingMessageKey()
		{
			return MessageKeys.PressureReservoirIsEmptying;
		}

		protected virtual System.Enum GetReservoirFillingMessageKey()
		{
			return MessageKeys.PressureReservoirIsFilling;
		}

		protected virtual string GetReservoirClosedMessageHelpID()
		{
			return ((int)MessageKeys.PressureReservoirIsClosed).ToString();
		}

		protected virtual string GetReservoirEmptyingMessageHelpID()
		{
			return ((int)MessageKeys.PressureReservoirIsEmptying).ToString();
		}

		protected virtual string GetReservoirFillingMessageHelpID()
		{
			return ((int)MessageKeys.PressureReservoirIsFilling).ToString();
		}

		protected virtual System.Enum GetMinPossiblePressureMessageKey()
		{
			return MessageKeys.PressureEnginePressuresBelowMinPossiblePressure;
		}

		protected virtual System.Enum GetMinPossiblePressureWithoutAlertsMessageKey()
		{
			return MessageKeys.HcpInfoMinPossiblePressureWithoutAlerts;
		}

		protected virtual System.Enum GetPressureBelowZeroMessageKey()
		{
			return MessageKeys.PressureEnginePressuresBelowZero;
		}

		/// <summary>
		/// Maps a summary message key to the node flag index whose notifications sit under it: the
		/// below-zero pressure key gives 1, anything else -1.
		/// </summary>
		protected virtual int GetCalcFlagForSummaryMessageKey(int messageKey)
		{
			int flagId = 1;

			// 0 - 1 is -1, a value no index from GetFlagIdsFromFlag can equal.
			if (messageKey != (int)MessageKeys.PressureEnginePressuresBelowZero)
				flagId = 0 - flagId;

			return flagId;
		}

		protected virtual string GetMinPossiblePressureMessageHelpID()
		{
			return ((int)MessageKeys.PressureEnginePressuresBelowMinPossiblePressure).ToString();
		}

		protected virtual string GetPressureBelowZeroMessageHelpID()
		{
			return ((int)MessageKeys.PressureEnginePressuresBelowZero).ToString();
		}

		/// <summary>
		/// The name handed to CalculationOptionsID when codes 393 and 395 look up the scenario's
		/// options.
		/// </summary>
		protected virtual string GetCalcOptionEngineName()
		{
			return "EpaNetEngine"; // NOT PressureEngine for backward-compatibility with 9.0 and 2005i and earlier
		}


		/// <summary>
		/// Appends a Status-level notification with no message arguments and no sub-notifications
		/// to the given list.
		/// </summary>
		private void AddCalcNotificationTo(IList list, int domainElementType, NotificationLevel level, MessageKeys messageKey, string sourceKey, int elementID, string keyMapID, int scenarioID, int timeStep)
		{
			object[] formatObjects = new object[0];
			Unit[] units = new Unit[0];
			string[] formatter = new string[0];

			IUserNotification userNote;
			System.Enum tempEnum = messageKey;			
			userNote = new CalculationUserNotification( domainElementType, NotificationLevel.Status, tempEnum.ToString(), sourceKey, elementID, keyMapID, scenarioID, formatObjects, units, formatter, timeStep);
			userNote.HasSubUserNotifications = false;
			list.Add(userNote);
		}
		/// <summary>
		/// Same as the overload above but with caller-supplied arguments, units and formatters;
		/// every caller here passes three arrays of equal length.
		/// </summary>
		private void AddCalcNotificationTo(IList list, int domainElementType, NotificationLevel level, MessageKeys messageKey, string sourceKey, int elementID, string keyMapID, int scenarioID, object[] objects, Unit[] units, string[] formatters, int timeStep)
		{
			IUserNotification userNote;
			System.Enum tempEnum = messageKey;
			userNote = new CalculationUserNotification( domainElementType, NotificationLevel.Status, tempEnum.ToString(), sourceKey, elementID, keyMapID, scenarioID, objects, units, formatters, timeStep);
				userNote.HasSubUserNotifications = false;
			list.Add(userNote);
		}

		/// <summary>
		/// Adds a message for each node control action at this step naming the changed link and the
		/// controlling node; a record is skipped unless both IDs resolve to nonzero. The four
		/// arguments are link type name, link label, node type name and node label.
		/// </summary>
		private void BuildControlNodeStatuses(int timeStep, int timeStepInSeconds, int scenarioID)
		{
			object[] formatObjects;
			Unit[] units = new Unit[4]{Unit.None,Unit.None,Unit.None,Unit.None};
			string[] formatter = new string[4]{"none","none","none","none"};
			int numberOfControlNodes = m_Reader.GetNumberOfNodeControlActionStatuses(timeStepInSeconds);
			for(int i = 0; i < numberOfControlNodes; i++)
			{
				int linkIndex = m_Reader.GetLinkIndexForNodeControlActionStatus(timeStepInSeconds, i);
				int linkID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(Convert.ToInt32(m_linkIdsCache[ linkIndex+1 ]));
				int nodeIndex = m_Reader.GetNodeIndexForNodeControlActionStatus(timeStepInSeconds, i);
				int nodeID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(Convert.ToInt32(m_nodeIdsCache[ nodeIndex+1 ]));
				
				if(linkID != 0 && nodeID != 0)
				{
					formatObjects = new object[4]{GetElementTypeString(linkID),GetElementLabel(linkID),GetElementTypeString(nodeID),GetElementLabel(nodeID)};
					// The notification's element type comes from the record's link kind through
					// GetGemsTypeFromEpaType, not from the domain data.
					AddCalcNotificationTo(m_StatusMessageList, this.GetGemsTypeFromEpaType(m_Reader.GetLinkTypeForNodeControlActionStatus(timeStepInSeconds, i)), NotificationLevel.Status, MessageKeys.PressureLinkChangedByNodeControl, "PressureEngineStatusMessages", linkID, ((int)MessageKeys.PressureLinkChangedByNodeControl).ToString(), scenarioID, formatObjects, units, formatter, timeStep);				
				}
			}
		}

		/// <summary>
		/// Reads the reader's intra-step status-change records; each message carries the link's
		/// type name, its label, and the old and new state words.
		/// </summary>
		private void BuildLinkIntraStatusChangeStatus(int timeStep, int timeStepInSeconds, int scenarioID)
		{
			object[] formatObjects;
			Unit[] units = new Unit[4]{Unit.None,Unit.None,Unit.None,Unit.None};
			string[] formatter = new string[4]{"none","none","none","none"};
			int numberOfStatusChanges = m_Reader.GetNumberOfStatusChanges(timeStepInSeconds);
			for(int i = 0; i < numberOfStatusChanges; i++)
			{
				int linkIndex = m_Reader.GetLinkIndexForStatusChange(timeStepInSeconds, i);
				int linkID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(Convert.ToInt32(m_linkIdsCache[ linkIndex+1 ]));
				if(linkID != 0)
				{
					ElementStates oldState = m_Reader.GetOldLinkStatusForStatusChange(timeStepInSeconds,i);
					ElementStates newState = m_Reader.GetNewLinkStatusForStatusChange(timeStepInSeconds,i);

					// GetStatusString folds several engine states into one word, so a change from
					// Closed to TemporarilyClosed reads as Closed to Closed.
					formatObjects = new object[4]{GetElementTypeString(linkID),GetElementLabel(linkID),GetStatusString(oldState),GetStatusString(newState)};
					AddCalcNotificationTo(m_StatusMessageList, GetGemsTypeFromEpaType(m_Reader.GetLinkTypeForLinkStatusChange(timeStepInSeconds, i)), NotificationLevel.Status, MessageKeys.PressureLinkStatusChange, "PressureEngineStatusMessages", linkID, ((int)MessageKeys.PressureLinkStatusChange).ToString(), scenarioID, formatObjects, units, formatter, timeStep);
				}
			}
		}

		/// <summary>
		/// Adds one status-change message per link status change record at this step, run after the
		/// plain link states in GetStatusNotificationsForTimeStep.
		/// </summary>
		private void BuildLinkStatusChangeStatus(int timeStep, int timeStepInSeconds, int scenarioID)
		{
			object[] formatObjects;
			Unit[] units = new Unit[4]{Unit.None,Unit.None,Unit.None,Unit.None};
			string[] formatter = new string[4]{"none","none","none","none"};
			int numberOfStatusChanges = m_Reader.GetNumberOfLinkStatusChanges(timeStepInSeconds);
			for(int i = 0; i < numberOfStatusChanges; i++)
			{
				int linkIndex = m_Reader.GetLinkIndexForLinkStatusChange(timeStepInSeconds, i);
				int linkID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(Convert.ToInt32(m_linkIdsCache[ linkIndex+1 ]));
				if(linkID != 0)
				{
					ElementStates oldState = m_Reader.GetOldLinkStatusForLinkStatusChange(timeStepInSeconds,i);
					ElementStates newState = m_Reader.GetNewLinkStatusForLinkStatusChange(timeStepInSeconds,i);

					formatObjects = new object[4]{GetElementTypeString(linkID),GetElementLabel(linkID),GetStatusString(oldState),GetStatusString(newState)};
					AddCalcNotificationTo(m_StatusMessageList, GetGemsTypeFromEpaType(m_Reader.GetLinkTypeForLinkStatusChange(timeStepInSeconds, i)), NotificationLevel.Status, MessageKeys.PressureLinkStatusChange, "PressureEngineStatusMessages", linkID, ((int)MessageKeys.PressureLinkStatusChange).ToString(), scenarioID, formatObjects, units, formatter, timeStep);
				}
			}
		}

		/// <summary>
		/// Adds messages for links changed by time controls, then for links changed by rules, each
		/// with the link's type name and label; the two loops share the index and ID variables.
		/// </summary>
		private void BuildTimeStatuses(int timeStep, int timeStepInSeconds, int scenarioID)
		{
			int linkID=0;
			int linkIndex;
			object[] formatObjects;
			int i;
			Unit[] units = new Unit[2]{Unit.None,Unit.None};
			string[] formatter = new string[2]{"none","none"};

			//Time Control from the Time Control ("TimeControls") "section"
			int numberOfTimeStatuses = m_Reader.GetNumberOfTimeControlActionStatuses(timeStepInSeconds);
			for(i = 0; i < numberOfTimeStatuses; i++)
			{
				linkIndex = m_Reader.GetLinkIndexForTimeControlActionStatus(timeStepInSeconds, i);
				linkID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(Convert.ToInt32(m_linkIdsCache[ linkIndex+1 ]));
				if(linkID != 0)
				{
					formatObjects = new object[2]{GetElementTypeString(linkID),GetElementLabel(linkID)};
					AddCalcNotificationTo(m_StatusMessageList, GetGemsTypeFromEpaType(m_Reader.GetLinkTypeForTimeControlActionStatus(timeStepInSeconds, i)), NotificationLevel.Status, MessageKeys.PressureLinkChangedByTimeControl, "PressureEngineStatusMessages", linkID,  ((int)MessageKeys.PressureLinkChangedByTimeControl).ToString(), scenarioID, formatObjects, units, formatter, timeStep);
				}
			}
		
			//Time Controls generated from the Rule ("RuleTriggeredActions") "section"
			int numberOfRuleGenStatuses = m_Reader.GetNumberOfChangedByRules(timeStepInSeconds);
			// Rule-triggered changes use the same two-argument format but their own message key
			// and link-kind query.
			for (i = 0; i < numberOfRuleGenStatuses; i++)
			{
				linkIndex = m_Reader.GetLinkIndexForChangedByRule(timeStepInSeconds, i);
				linkID = ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(Convert.ToInt32(m_linkIdsCache[ linkIndex+1 ]));
				if(linkID != 0)
				{
					// Changed By Rule
					formatObjects = new object[2]{GetElementTypeString(linkID),GetElementLabel(linkID)};
					AddCalcNotificationTo(m_StatusMessageList, GetGemsTypeFromEpaType(m_Reader.GetLinkTypeForChangedByRule(timeStepInSeconds, i)), NotificationLevel.Status, MessageKeys.PressureLinkChangedByRule, "PressureEngineStatusMessages", linkID,  ((int)MessageKeys.PressureLinkChangedByRule).ToString(), scenarioID, formatObjects, units, formatter, timeStep);
				}
			}
		}
		/// <summary>
		/// Turns an engine state into its display word from TextManager: closed-like states read as
		/// Closed and open-like ones as Open; any state not listed gives an empty string.
		/// </summary>
		private string GetStatusString(ElementStates states)
		{
			switch(states)
			{
				case ElementStates.ClosedBecauseOfPartialDepth:
				case ElementStates.TemporarilyClosed:
				case ElementStates.Closed:
					return TextManager.Current["hcp.info.Closed"];
				case ElementStates.Open:
				case ElementStates.PartiallyOpen:
				case ElementStates.OpenActiveControl:
				case ElementStates.OpenPartialDepth:
					return TextManager.Current["hcp.info.Open"];
				case ElementStates.Active:
					return TextManager.Current["hcp.info.Active"];
				case ElementStates.Filling:
					return TextManager.Current["hcp.info.Filling"];
				case ElementStates.Emptying:
					return TextManager.Current["hcp.info.Emptying"];
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Returns a string representing the label for an object with the given elementID.
		/// </summary>
		/// <param name="elementID">The fake ID of the Element whose Element Label to retrieve</param>
		/// <returns>The elementLabel</returns>
		private string GetElementLabel(int elementID)
		{
			// The ID passes through the fake-to-real mapping before the cache lookup, so the cache
			// is keyed by the mapped ID.
			elementID = m_dataConnection.GetRealElementIDForFakeIDUniversal(elementID);

			// The cache is created lazily, so the parameterless constructor and the full one both
			// start without it.
			if (m_elementLabelsCache == null)
				m_elementLabelsCache = new HmIDToObjectHashtable();

			if (m_elementLabelsCache.Contains(elementID))
				return m_elementLabelsCache[elementID] as string;
			else
			{
				string elementLabel;

				int elementType = m_domainDataSet.DomainElementTypeID(elementID);
				// Reads the Label field for the element's own domain type; the as-cast yields null
				// if the stored value is not a string.
				elementLabel = m_domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, elementType).GetValue(elementID) as string;
				m_elementLabelsCache.Add(elementID, elementLabel);

				return elementLabel;
			}
		}

		/// <summary>
		///  Returns a string representing the type of object with the given elementID.
		/// </summary>
		/// <param name="elementID">The fake ID of the Element whose type label to retrieve</param>
		/// <returns>The type of the element</returns>
		private string GetElementTypeString(int elementID)
		{
			// Same caching scheme as GetElementLabel, but the text is the localized standard name
			// of the element's domain type.
			if (m_elementTypeLabelsCache == null)
				m_elementTypeLabelsCache = new HmIDToObjectHashtable();
			
			elementID = m_dataConnection.GetRealElementIDForFakeIDUniversal(elementID);
			if (m_elementTypeLabelsCache.Contains(elementID))
				return m_elementTypeLabelsCache[elementID] as string;
			else
			{
				string elementTypeLabel;

				int elementType = m_domainDataSet.DomainElementTypeID(elementID);
				// Looks the type's standard name up in TextManager, so the cached text follows the
				// language active at first lookup.
				elementTypeLabel = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementType)];
				m_elementTypeLabelsCache.Add(elementID, elementTypeLabel);
				return elementTypeLabel;
			}
		}

		/// <summary>
		/// Post-calculation notification tied to an ID: the ID fills both the element-type and
		/// element slots, with no message arguments and GenericEngineSource as the source.
		/// </summary>
		private IUserNotification NewPostCalculationUserNotification(int elementID, MessageKeys messageKey, int messageKeyMapId, NotificationLevel notificationLevel, int scenarioID, int timeStep)
		{
			object[] formatObjects = new object[0];
			Unit[] units = new Unit[0];
			string[] formatter = new string[0];

			IUserNotification userNote;
			System.Enum tempEnum = messageKey;
			userNote = new CalculationUserNotification( elementID, notificationLevel, tempEnum.ToString(), "GenericEngineSource", elementID, messageKeyMapId.ToString(), scenarioID, formatObjects, units, formatter, timeStep); 
			userNote.HasSubUserNotifications = false;

			return userNote;
		}
		/// <summary>
		/// Post-calculation notification with no element: -1 fills both the type and element slots.
		/// </summary>
		private IUserNotification NewPostCalculationUserNotification(MessageKeys messageKey, int messageKeyMapId, NotificationLevel notificationLevel, int scenarioID, int timeStep)
		{
			object[] formatObjects = new object[0];
			Unit[] units = new Unit[0];
			string[] formatter = new string[0];

			System.Enum tempEnum = messageKey;
			IUserNotification userNote = new CalculationUserNotification( -1, notificationLevel, tempEnum.ToString(),"GenericEngineSource", -1, messageKeyMapId.ToString(), scenarioID, formatObjects, units, formatter, timeStep); 
			userNote.HasSubUserNotifications = false;

			return userNote;
		}		
	}
}
