/*
 * Shared validation contract that the conduit, gravity-structure and network validators extend.
 * Every method here returns nothing and takes a NotificationLevel first, an element id second and
 * an isValidating flag. The raised notifications are exposed through UserNotifications as an
 * IList.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer
{
    public interface IElementValidation
    {
        void CreateValueZeroOrNegativeNotification(NotificationLevel level, int id, string fieldName, bool isValidating);
        void CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel level, int id, string fieldName, bool isValidating);
        void CreateValueNegativeNotification(NotificationLevel level, int id, string fieldName, bool isValidating);
        /// <summary>
        /// The CreateUserNotification overloads add parameters in steps: first a help id and one
        /// value, then a unit and formatter for that value, then arrays of values with arrays of
        /// units and formatters.
        /// </summary>
        void CreateUserNotification(NotificationLevel level, int id, string messageKey, bool isValidating);
        void CreateUserNotification(NotificationLevel level, int id, string messageKey, string helpID, object value, bool isValidating);
        void CreateUserNotification(NotificationLevel level, int id, string messageKey, string helpID, object value, bool isValidating, Unit unit, string formatter);
        void CreateUserNotification(NotificationLevel level, int id, string messageKey, string helpID, object[] values, bool isValidating, Unit[] units, string[] formatters);
        void CreateUserNotification(NotificationLevel level, int id, string messageKey, string helpID, object[] values, bool isValidating);

        IList UserNotifications { get; }
        /// <summary>
        /// The ascending, ascending-with-dupes and descending checks each come in an IDictionary
        /// form and a double[] form.
        /// </summary>
        void ValidateDataInAscendingOrder(NotificationLevel level, int id, string fieldName, string tableName, IDictionary data, bool isValidating);
        void ValidateDataInAscendingOrder(NotificationLevel level, int id, string fieldName, string tableName, double[] data, bool isValidating);
        /// <summary>
        /// By name, the WithDupes variants accept equal neighbours; for example, {1, 2, 2, 3}
        /// passes here but not in the plain ascending check.
        /// </summary>
        void ValidateDataInAscendingOrderWithDupes(NotificationLevel level, int id, string fieldName, string tableName, double[] data, bool isValidating);
        void ValidateDataInAscendingOrderWithDupes(NotificationLevel level, int id, string fieldName, string tableName, IDictionary data, bool isValidating);
        void ValidateDataInDescendingOrder(NotificationLevel level, int id, string fieldName, string tableName, IDictionary data, bool isValidating);
        void ValidateDataInDescendingOrder(NotificationLevel level, int id, string fieldName, string tableName, double[] data, bool isValidating);
        /// <summary>
        /// minimumCount is the lower bound on the number of table items; this check also comes in
        /// IDictionary and double[] forms.
        /// </summary>
        void ValidateNumberOfItemsInTable(NotificationLevel level, int id, string tableName, int minimumCount, IDictionary data, bool isValidating);
        void ValidateNumberOfItemsInTable(NotificationLevel level, int id, string tableName, int minimumCount, double[] data, bool isValidating);
        /// <summary>
        /// The Positive and NonNegative checks differ only at zero, and each is declared for
        /// IDictionary data only.
        /// </summary>
        void ValidateDataPositive(NotificationLevel level, int id, string fieldName, string tableName, IDictionary data, bool isValidating);
        void ValidateDataNonNegative(NotificationLevel level, int id, string fieldName, string tableName, IDictionary data, bool isValidating);
    }
}
