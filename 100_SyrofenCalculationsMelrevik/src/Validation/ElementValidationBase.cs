/*
 * Records validation problems for one scenario's hydraulic elements as user notifications in a
 * shared list. When a calculation is running rather than only validating, it turns fatal problems
 * into an abort. Every Create and Validate method builds a CalculationUserNotification tied to an
 * element id and the stored scenario id, and appends it to the list passed to the constructor. If
 * isValidating is false and the level is FatalError, the method then throws an
 * EngineFatalErrorException. The list is shared state that grows across calls: in validating mode
 * every problem is collected, while in a run the first fatal one stops it.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Support;



namespace Syrofen.Calculations.Melrevik.Validation
{
	public class ElementValidationBase
	{
		/// <summary>
		/// Passed into every notification through the ScenarioId property.
		/// </summary>
		private int m_scenarioId;
		/// <summary>
		/// Stored once and exposed through two casting properties, so the object must implement
		/// whichever interface a derived class reads it as.
		/// </summary>
		IModelingElementManager m_elementManager;
		/// <summary>
		/// Must be an ArrayList at run time, because the fatal-error paths cast it to ArrayList to
		/// copy it into an array; any other IList implementation makes that cast throw
		/// InvalidCastException.
		/// </summary>
		IList m_userNotificationList;
		/// <summary>
		/// Tolerance used by the two ordering checks, so adjacent table values closer than this
		/// count as out of order. It is a protected field rather than a constant, so a derived
		/// class can change it.
		/// </summary>
		protected double SMALLVALUE = 1e-4;

		public ElementValidationBase(int scenarioId, IModelingElementManager elementManager, IList userNotificationList)
		{
			m_scenarioId = scenarioId;
			m_userNotificationList = userNotificationList;
			m_elementManager = elementManager;
		}

		/// <summary>
		/// Reports that a single field must be greater than zero, with fieldName as the only format
		/// value; this helper and the two after it also set ExcludeFromDuplicateProcessing on the
		/// notification.
		/// </summary>
		public void CreateValueZeroOrNegativeNotification(NotificationLevel level, int elementId, string fieldName, bool isValidating)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMValueMustBeGreaterThanZero.ToString(),
				"HydraulicResults", elementId, string.Empty, ScenarioId, fieldName);
			userNotification.ExcludeFromDuplicateProcessing = true;
			UserNotificationList.Add(userNotification);
			// The exception carries a copy of the whole list, so notifications recorded earlier,
			// warnings included, travel with the fatal one.
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}

		public void CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel level, int elementId, string fieldName, bool isValidating)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMValueShouldBeZeroOrNegativeWhenSolving.ToString(),
				"HydraulicResults", elementId, string.Empty, ScenarioId, fieldName);
			userNotification.ExcludeFromDuplicateProcessing = true;
			UserNotificationList.Add(userNotification);
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}

		public void CreateValueNegativeNotification(NotificationLevel level, int elementId, string fieldName, bool isValidating)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMValueMustBeNonNegative.ToString(),
				"HydraulicResults", elementId, string.Empty, ScenarioId, fieldName);
			userNotification.ExcludeFromDuplicateProcessing = true;
			UserNotificationList.Add(userNotification);
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}

		/// <summary>
		/// For the three listed keys, the first notification is discarded and rebuilt with empty
		/// value, unit and formatter arrays and HasSubUserNotifications set; every other key keeps
		/// the simple form built first.
		/// </summary>
		public void CreateUserNotification(NotificationLevel level, int elementId, string messageKey, bool isValidating)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, messageKey, "HydraulicResults",
				elementId, string.Empty, ScenarioId);
			// Set this calculation usernotification to have subusernotifications if we are in the "special" cases below.
			switch (messageKey)
			{
				case "STMDWFNotSupported":
				case "STMPressureJucDWFNotSupported":
				case "STMWetWellDWFNotSupported":
					userNotification = new CalculationUserNotification(0, level, messageKey, "HydraulicResults",
						elementId, string.Empty, ScenarioId, new object[0], new Unit[0], new string[0], 0);
					userNotification.HasSubUserNotifications = true;
					break;
			}
			UserNotificationList.Add(userNotification);
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}
		public void CreateUserNotification(NotificationLevel level, int elementId, string messageKey, string helpId, object valueObj, bool isValidating)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, messageKey, "HydraulicResults",
				elementId, helpId, ScenarioId, valueObj);
			UserNotificationList.Add(userNotification);
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}
		/// <summary>
		/// Adds a prebuilt batch. Only the first element's level decides whether to throw, so a
		/// fatal entry later in the array does not abort a run, and an empty array adds nothing.
		/// Unlike the other overloads, the exception carries only this batch, not the whole list.
		/// </summary>
		public void CreateUserNotification(IUserNotification[] uns, bool isValidating)
		{
			if (uns.Length == 0) return;
			((ArrayList)UserNotificationList).AddRange(uns);
			if (!isValidating && uns[0].Level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException(uns);
		}
		/// <summary>
		/// Wraps the single value, unit and formatter in one-element arrays so the notification has
		/// the same shape as one built by the array overload below.
		/// </summary>
		public void CreateUserNotification(NotificationLevel level, int elementId, string messageKey, string helpId, object valueObj, bool isValidating, Unit unit, string formatter)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, messageKey, "HydraulicResults",
				elementId, helpId, ScenarioId, new object[] { valueObj }, new Unit[] { unit }, new string[] { formatter }, -1);
			UserNotificationList.Add(userNotification);
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}
		public void CreateUserNotification(NotificationLevel level, int elementId, string messageKey, string helpId, object[] valueObjs, bool isValidating, Unit[] units, string[] formatters)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, messageKey, "HydraulicResults",
				elementId, helpId, ScenarioId, valueObjs, units, formatters, -1);
			UserNotificationList.Add(userNotification);
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}
		/// <summary>
		/// Same as the overload above but without units or formatters; valueObjs supplies the
		/// message's format values.
		/// </summary>
		public void CreateUserNotification(NotificationLevel level, int elementId, string messageKey, string helpId, object[] valueObjs, bool isValidating)
		{
			IUserNotification userNotification = new CalculationUserNotification(0, level, messageKey, "HydraulicResults",
				elementId, helpId, ScenarioId, valueObjs);
			UserNotificationList.Add(userNotification);
			if (!isValidating && level == NotificationLevel.FatalError)
				throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
		}

		/// <summary>
		/// dataList is read by position, so its keys must be the boxed ints 0 to Count-1 and its
		/// values boxed doubles, or the unboxing cast throws. Each adjacent pair must rise by at
		/// least SMALLVALUE. One notification is added per failing pair, so a single table can
		/// produce several in validating mode.
		/// </summary>
		public void ValidateDataInAscendingOrder(NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating)
		{
			int count = dataList.Count;
			double dataPoint = 0.0;
			double currDataPoint = 0.0;
			for (int i = 0; i < count; ++i)
			{
				currDataPoint = (double)dataList[i];
				if (i != 0)
				{
					// Example: previous 2.0 and current 2.00005 give 2.00005 - 0.0001 = 1.99995 <
					// 2.0, so the pair is flagged; equal values are always flagged.
					if (currDataPoint - SMALLVALUE < dataPoint)
					{
						IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMFieldInTableMustBeInAscendingOrder.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, fieldName, tableName);
						UserNotificationList.Add(userNotification);
						if (!isValidating && level == NotificationLevel.FatalError)
							throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
					}
				}
				dataPoint = currDataPoint;
			}
		}

		/// <summary>
		/// The ordering rule itself lives in StandardValidationLibrary; this wrapper only reports
		/// the failure, naming both column labels and the table.
		/// </summary>
		public void ValidateValuesInAscendingOrderAfterSortedByKeyColumn(NotificationLevel level, int elementId, IUnitizedField keysColumnField, IUnitizedField valuesColumnField, string tableDisplayLabel, bool isValidating)
		{
			if (!StandardValidationLibrary.ValidateValuesInAscendingOrderAfterSortedByKeyColumn(level, keysColumnField, valuesColumnField))
			{
				IUserNotification userNotification = new CalculationUserNotification(0, level,
					MessageKeys.STMValuesInAscendingOrderAfterSortedByKeyColumn.ToString(), "HydraulicResults", elementId,
					string.Empty, ScenarioId, keysColumnField.Label, valuesColumnField.Label, tableDisplayLabel);
				UserNotificationList.Add(userNotification);
				if (!isValidating && level == NotificationLevel.FatalError)
					throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
			}
		}

		/// <summary>
		/// Mirror of the ascending check with the same key and value requirements on dataList: each
		/// value must fall below its predecessor by more than SMALLVALUE.
		/// </summary>
		public void ValidateDataInDescendingOrder(NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating)
		{
			int count = dataList.Count;
			double dataPoint = 0.0;
			double currDataPoint = 0.0;
			for (int i = 0; i < count; ++i)
			{
				currDataPoint = (double)dataList[i];
				if (i != 0)
				{
					// Example: previous 5.0 and current 4.99995 give 4.99995 > 4.9999, so the pair
					// is flagged; a current value of 4.9 would pass.
					if (currDataPoint > dataPoint - SMALLVALUE)
					{
						IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMFieldInTableMustBeInDescendingOrder.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, fieldName, tableName);
						UserNotificationList.Add(userNotification);
						if (!isValidating && level == NotificationLevel.FatalError)
							throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
					}
					dataPoint = currDataPoint;
				}
				dataPoint = currDataPoint;
			}
		}
		
		/// <summary>
		/// A minimumCount of zero or less never reports. Unlike the other helpers, this one uses
		/// the source HydraulicsValidationSource and passes minimumCount and tableName as format
		/// values.
		/// </summary>
		public void ValidateNumberOfItemsInTable(NotificationLevel level, int elementId, string tableName, int minimumCount, IDictionary dataList, bool isValidating)
		{
			if (dataList.Count < minimumCount)
			{
				IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMNumItemsInTable.ToString(), "HydraulicsValidationSource", elementId, string.Empty, ScenarioId, minimumCount, tableName);
				UserNotificationList.Add(userNotification);
				if (!isValidating && level == NotificationLevel.FatalError)
					throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
			}
		}

		/// <summary>
		/// Delegates the per-value test to StandardValidationLibrary and reports at most once per
		/// table, however many values fail.
		/// </summary>
		public void ValidateDataPositive(NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating)
		{
			if (!StandardValidationLibrary.ValidateDataPositive(level, dataList))
			{
				IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMFieldInTableMustBeGreaterThanZero.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, fieldName, tableName);
				UserNotificationList.Add(userNotification);
				if (!isValidating && level == NotificationLevel.FatalError)
					throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
			}
		}

		/// <summary>
		/// Same pattern as ValidateDataPositive, but zero values are allowed.
		/// </summary>
		public void ValidateDataNonNegative(NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating)
		{
			if (!StandardValidationLibrary.ValidateDataNonNegative(level, dataList))
			{
				IUserNotification userNotification = new CalculationUserNotification(0, level, MessageKeys.STMFieldInTableMustBeNonNegative.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, fieldName, tableName);
				UserNotificationList.Add(userNotification);
				if (!isValidating && level == NotificationLevel.FatalError)
					throw new EngineFatalErrorException((IUserNotification[])((ArrayList)UserNotificationList).ToArray(typeof(IUserNotification)));
			}
		}

		// Protected Properties 
		protected int ScenarioId
		{
			get { return m_scenarioId; }
		}
		/// <summary>
		/// ElementManager and SupportElementManager cast the same stored object. A derived class
		/// should use only the interface its manager actually implements, or the cast throws
		/// InvalidCastException.
		/// </summary>
		protected IDomainElementManager ElementManager
		{
			get { return (IDomainElementManager)m_elementManager; }
		}
		protected ISupportElementManager SupportElementManager
		{
			get { return (ISupportElementManager)m_elementManager; }
		}
		protected IList UserNotificationList
		{
			get { return m_userNotificationList; }
		}
	}
}
