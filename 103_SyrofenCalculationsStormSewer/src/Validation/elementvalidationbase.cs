/*
 * Builds calculation notifications for element validation and runs shared checks on table data:
 * ascending or descending order, minimum row count, and positive or non-negative values. Every
 * check passes its result to AddUserNotification, which appends to the list given to the
 * constructor, so whoever holds that list sees each notification the subclasses raise. Outside
 * validation, an Error level notification makes AddUserNotification throw
 * EngineFatalErrorException with a snapshot of all notifications so far. The IDictionary overloads
 * read entries by integer key, so those tables must be keyed 0 to Count - 1 with boxed double
 * values.
 */
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Validation
{
        /// <summary>
        /// Common notification and table checks for element validations.
        /// </summary>
        public abstract class ElementValidationBase : IElementValidation
        {
                #region Fields

                private int							m_intScenarioId;
                private IModelingElementManager		m_manager;
                /// <summary>
                /// Stored by reference from the constructor, so notifications land in the caller's
                /// list; it is not cleared here.
                /// </summary>
                private IList						m_listUserNotifications;
                /// <summary>
                /// Tolerance for the order and sign checks, exposed through the SMALLVALUE property
                /// so subclasses use the same threshold.
                /// </summary>
                private const double				m_SMALLVALUE = 1e-13;

                #endregion

                #region Initialization

                /// <summary>
                /// Every notification path calls Add on the list, so a null list fails at the first
                /// notification rather than here.
                /// </summary>
                public ElementValidationBase(int scenarioId, IList userNotifications, IModelingElementManager manager)
                {
                        m_intScenarioId = scenarioId;
                        m_manager = manager;
                        m_listUserNotifications = userNotifications;
                }
                #endregion

                #region Methods

                /// <summary>
                /// Sets ExcludeFromDuplicateProcessing, as do the other two field sign
                /// notifications below and ValidateDataPositive; the CreateUserNotification
                /// overloads and the other table checks leave it unset.
                /// </summary>
                public virtual void CreateValueZeroOrNegativeNotification( NotificationLevel level, int elementId, string fieldName, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, MessageKeys.FieldValueZeroOrNegative.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, new object[] { fieldName } );
                        notification.ExcludeFromDuplicateProcessing = true;
                        AddUserNotification( notification, level, isValidating );
                }

                public virtual void CreateValueShouldBeZeroOrNegativeNotification( NotificationLevel level, int elementId, string fieldName, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, MessageKeys.FieldValueShouldBeZeroOrNegative.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, new object[] { fieldName } );
                        notification.ExcludeFromDuplicateProcessing = true;
                        AddUserNotification( notification, level, isValidating );
                }

                public virtual void CreateValueNegativeNotification( NotificationLevel level, int elementId, string fieldName, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, MessageKeys.FieldValueNegative.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, new object[] { fieldName } );
                        notification.ExcludeFromDuplicateProcessing = true;
                        AddUserNotification( notification, level, isValidating );
                }

                /// <summary>
                /// The CreateUserNotification overloads differ only in what they forward: no value,
                /// one value or several, optionally with units and formatters. All of them pass the
                /// scenario id and the HydraulicResults source, and the ones with units pass -1 as
                /// the last argument.
                /// </summary>
                public virtual void CreateUserNotification( NotificationLevel level, int elementId, string messageKey, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, messageKey, "HydraulicResults", elementId, string.Empty, ScenarioId );
                        AddUserNotification( notification, level, isValidating );
                }

                public virtual void CreateUserNotification( NotificationLevel level, int elementId, string messageKey, string helpId, object valueObj, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, messageKey, "HydraulicResults", elementId, helpId, ScenarioId, new object[] { valueObj } );
                        AddUserNotification( notification, level, isValidating );
                }

                public virtual void CreateUserNotification( NotificationLevel level, int elementId, string messageKey, string helpId, object valueObj, bool isValidating, Unit unit, string formatter )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, messageKey, "HydraulicResults", elementId, helpId, ScenarioId, new object[] { valueObj }, new Unit[] { unit }, new string[] { formatter }, -1 );
                        AddUserNotification( notification, level, isValidating );
                }

                public virtual void CreateUserNotification( NotificationLevel level, int elementId, string messageKey, string helpId, object[] valueObjs, bool isValidating, Unit[] units, string[] formatters )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, messageKey, "HydraulicResults", elementId, helpId, ScenarioId, valueObjs, units, formatters, -1 );
                        AddUserNotification( notification, level, isValidating );
                }

                public virtual void CreateUserNotification( NotificationLevel level, int elementId, string messageKey, string helpId, object[] valueObjs, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, messageKey, "HydraulicResults", elementId, helpId, ScenarioId, valueObjs );
                        AddUserNotification( notification, level, isValidating );
                }

                /// <summary>
                /// Requires each value to exceed the one before it by at least SMALLVALUE. Each
                /// failing pair adds its own notification, so three inversions give three
                /// notifications, unless the first one throws (Error level, not validating). Empty
                /// and single-entry tables never notify. Example: [1.0, 2.0, 2.0] flags the third
                /// entry, because 2.0 - 1e-13 &lt; 2.0.
                /// </summary>
                public virtual void ValidateDataInAscendingOrder( NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating )
                {
                        int count = dataList.Count;
                        double previousValue = 0d;
                        for( int index = 0; index < count; index++ )
                        {
                                // Unboxes by integer key, so a missing key or a value that is not
                                // a double throws here instead of producing a notification.
                                double currentValue = (double)dataList[index];
                                // index != 0 skips the first entry, which has no predecessor, so
                                // the starting previousValue of 0 is never compared.
                                if( index != 0 && currentValue - SMALLVALUE < previousValue )
                                        CreateOrderNotification( MessageKeys.DataNotInAscendingOrder, level, elementId, fieldName, tableName, isValidating );

                                previousValue = currentValue;
                        }
                }

                /// <summary>
                /// Same as the strict check, but neighbours equal within 1e-08 pass. previousValue
                /// still moves past a duplicate. Example: [1.0, 1.0 - 5e-9] passes here but fails
                /// ValidateDataInAscendingOrder, while [1.0, 1.0, 0.5] flags only the 0.5 entry.
                /// </summary>
                public virtual void ValidateDataInAscendingOrderWithDupes( NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating )
                {
                        int count = dataList.Count;
                        double previousValue = 0d;
                        for( int index = 0; index < count; index++ )
                        {
                                double currentValue = (double)dataList[index];
                                if( index != 0 && !MathLibrary.EqualsWithinAbsoluteTolerance( currentValue, previousValue, 1e-08 ) && currentValue - SMALLVALUE < previousValue )
                                        CreateOrderNotification( MessageKeys.DataNotInAscendingOrder, level, elementId, fieldName, tableName, isValidating );

                                previousValue = currentValue;
                        }
                }

                /// <summary>
                /// Array form of the duplicate-tolerant check, with the same logic as the
                /// IDictionary overload but read directly, so no unboxing takes place.
                /// </summary>
                public virtual void ValidateDataInAscendingOrderWithDupes( NotificationLevel level, int elementId, string fieldName, string tableName, double[] dataList, bool isValidating )
                {
                        int count = dataList.Length;
                        double previousValue = 0d;
                        for( int index = 0; index < count; index++ )
                        {
                                double currentValue = dataList[index];
                                if( index != 0 && !MathLibrary.EqualsWithinAbsoluteTolerance( currentValue, previousValue, 1e-08 ) && currentValue - SMALLVALUE < previousValue )
                                        CreateOrderNotification( MessageKeys.DataNotInAscendingOrder, level, elementId, fieldName, tableName, isValidating );

                                previousValue = currentValue;
                        }
                }

                /// <summary>
                /// Array form of the strict ascending check. Each failing pair is reported, as in
                /// the IDictionary overload.
                /// </summary>
                public virtual void ValidateDataInAscendingOrder( NotificationLevel level, int elementId, string fieldName, string tableName, double[] dataList, bool isValidating )
                {
                        int count = dataList.Length;
                        double previousValue = 0d;
                        for( int index = 0; index < count; index++ )
                        {
                                double currentValue = dataList[index];
                                if( index != 0 && currentValue - SMALLVALUE < previousValue )
                                        CreateOrderNotification( MessageKeys.DataNotInAscendingOrder, level, elementId, fieldName, tableName, isValidating );

                                previousValue = currentValue;
                        }
                }

                /// <summary>
                /// Requires each value to be smaller than the one before it by at least SMALLVALUE,
                /// so equal neighbours fail. Example: [5.0, 3.0, 3.0] flags the last entry, because
                /// 3.0 &gt; 3.0 - 1e-13. As in the ascending checks, every failing pair is
                /// reported.
                /// </summary>
                public virtual void ValidateDataInDescendingOrder( NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating )
                {
                        int count = dataList.Count;
                        double previousValue = 0d;
                        for( int index = 0; index < count; index++ )
                        {
                                double currentValue = (double)dataList[index];
                                if( index != 0 && currentValue > previousValue - SMALLVALUE )
                                        CreateOrderNotification( MessageKeys.DataNotInDescendingOrder, level, elementId, fieldName, tableName, isValidating );

                                previousValue = currentValue;
                        }
                }

                public virtual void ValidateDataInDescendingOrder( NotificationLevel level, int elementId, string fieldName, string tableName, double[] dataList, bool isValidating )
                {
                        int count = dataList.Length;
                        double previousValue = 0d;
                        for( int index = 0; index < count; index++ )
                        {
                                double currentValue = dataList[index];
                                if( index != 0 && currentValue > previousValue - SMALLVALUE )
                                        CreateOrderNotification( MessageKeys.DataNotInDescendingOrder, level, elementId, fieldName, tableName, isValidating );

                                previousValue = currentValue;
                        }
                }

                /// <summary>
                /// Only the row count is compared. A table with exactly minimumCount rows passes,
                /// and a minimumCount of zero or less never notifies.
                /// </summary>
                public virtual void ValidateNumberOfItemsInTable( NotificationLevel level, int elementId, string tableName, int minimumCount, IDictionary dataList, bool isValidating )
                {
                        if( dataList.Count < minimumCount )
                                CreateItemCountNotification( level, elementId, tableName, minimumCount, isValidating );
                }

                public virtual void ValidateNumberOfItemsInTable( NotificationLevel level, int elementId, string tableName, int minimumCount, double[] dataList, bool isValidating )
                {
                        if( dataList.Length < minimumCount )
                                CreateItemCountNotification( level, elementId, tableName, minimumCount, isValidating );
                }

                /// <summary>
                /// Stops at the first value below SMALLVALUE, so each table adds at most one
                /// notification however many rows are bad. Zero fails and so does 1e-14, while
                /// 1e-12 passes.
                /// </summary>
                public virtual void ValidateDataPositive( NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating )
                {
                        int count = dataList.Count;
                        for( int index = 0; index < count; index++ )
                        {
                                double value = (double)dataList[index];
                                if( value < SMALLVALUE )
                                {
                                        IUserNotification notification = new CalculationUserNotification( 0, level, MessageKeys.TableDataNotPositive.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, new object[] { fieldName, tableName } );
                                        notification.ExcludeFromDuplicateProcessing = true;
                                        AddUserNotification( notification, level, isValidating );
                                        return;
                                }
                        }
                }

                /// <summary>
                /// Mirrors ValidateDataPositive with the threshold at -SMALLVALUE, so zero and tiny
                /// negatives such as -1e-14 pass while -1e-12 fails. Only the first offending row
                /// is reported.
                /// </summary>
                public virtual void ValidateDataNonNegative( NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating )
                {
                        int count = dataList.Count;
                        for( int index = 0; index < count; index++ )
                        {
                                double value = (double)dataList[index];
                                if( value < -SMALLVALUE )
                                {
                                        IUserNotification notification = new CalculationUserNotification( 0, level, MessageKeys.TableDataNegative.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, new object[] { fieldName, tableName } );
                                        AddUserNotification( notification, level, isValidating );
                                        return;
                                }
                        }
                }

                /// <summary>
                /// Adds the not-set notification unconditionally; the caller has already decided
                /// that the field is unset.
                /// </summary>
                public virtual void ValidateValueNotSet( NotificationLevel level, int elementId, string fieldName, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, MessageKeys.FieldValueNotSet.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, new object[] { fieldName } );
                        AddUserNotification( notification, level, isValidating );
                }

                #region Private Members

                /// <summary>
                /// The message values are fieldName then tableName, the same order the table sign
                /// notifications use.
                /// </summary>
                private void CreateOrderNotification( MessageKeys messageKey, NotificationLevel level, int elementId, string fieldName, string tableName, bool isValidating )
                {
                        IUserNotification notification = new CalculationUserNotification( 0, level, messageKey.ToString(), "HydraulicResults", elementId, string.Empty, ScenarioId, new object[] { fieldName, tableName } );
                        AddUserNotification( notification, level, isValidating );
                }

                private void CreateItemCountNotification( NotificationLevel level, int elementId, string tableName, int minimumCount, bool isValidating )
                {
                        // Uses HydraulicsValidationSource as the source, where every other
                        // notification here uses HydraulicResults, and passes minimumCount before
                        // tableName as message values.
                        IUserNotification notification = new CalculationUserNotification( 0, level, MessageKeys.NotEnoughItemsInTable.ToString(), "HydraulicsValidationSource", elementId, string.Empty, ScenarioId, new object[] { minimumCount, tableName } );
                        AddUserNotification( notification, level, isValidating );
                }

                /// <summary>
                /// Adds the notification and stops the calculation on an error outside of validation.
                /// </summary>
                private void AddUserNotification( IUserNotification notification, NotificationLevel level, bool isValidating )
                {
                        // The notification is added before the check below, so the exception's
                        // array includes the notification that caused it.
                        UserNotifications.Add( notification );
                        // Warnings and other non-error levels never throw, and nothing throws
                        // while isValidating is true, so a validation pass can collect every
                        // problem.
                        if( !isValidating && level == NotificationLevel.Error )
                        {
                                // Copies the list into a new array, so the exception holds the
                                // list's contents as they are at this point.
                                IUserNotification[] notifications = new IUserNotification[UserNotifications.Count];
                                UserNotifications.CopyTo( notifications, 0 );
                                throw new EngineFatalErrorException( notifications );
                        }
                }
                #endregion

                #endregion

                #region Properties

                /// <summary>
                /// Returns the list passed to the constructor, so subclasses and callers add to and
                /// read the same list.
                /// </summary>
                public IList UserNotifications
                {
                        get
                        {
                                return m_listUserNotifications;
                        }
                }

                protected int ScenarioId
                {
                        get
                        {
                                return m_intScenarioId;
                        }
                }

                protected IModelingElementManager ModelingElementManager
                {
                        get
                        {
                                return m_manager;
                        }
                }

                /// <summary>
                /// An instance property over the constant, so derived validations can read the
                /// tolerance without the private field.
                /// </summary>
                protected double SMALLVALUE
                {
                        get
                        {
                                return m_SMALLVALUE;
                        }
                }

                #endregion
        }
}
