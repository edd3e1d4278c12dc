using System;
using Syrofen.Support.User;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Manager interface for user notifications.
    /// </summary>
    public interface IUserNotificationManager : IObjectListManager, ICollectionFieldListManager, IOrderedListManager, IStorageElement, INamable, IDisposable
    {
        /// <summary>
        /// Helper method to encapsulated a collection of commonly coupled
        /// methods.  This should be better encapsulated in a structure similar
        /// to a to-do list whereby messages are posted and removed on-the-fly
        /// and figure out the appropriate list of UserNotifications they need
        /// to be encapulated within and are sent to the manager as they are needed.
        /// </summary>
        /// <param name="exception">The Exception that was triggered</param>
        /// <param name="source">String that defined the source area of the message</param>
        void AddException(Exception exception, string source);

        /// <summary>
        /// Intermediate messages are queued. They are expected to reach the list through
        /// PostMessages.
        /// </summary>
        void AddIntermediateMessage(IUserNotification amessage);
        void AddIntermediateMessages(IList alistMessages);

        /// <summary>
        /// Returns a bool reporting the outcome of posting the queued messages.
        /// </summary>
        bool PostMessages();
        /// <summary>
        /// Returns the indices assigned to the added notifications, one for each item.
        /// </summary>
        int[] AddRange(IList alistUserNotifications);

        /// <summary>
        /// Same as the plain overload, reporting progress as items are added.
        /// </summary>
        int[] AddRange(IList alistUserNotifications, IProgressIndicator progressIndicator);

        bool Contains(IUserNotification ausernotification);

        /// <summary>
        /// Removes by index. Indices from AddRange can be passed back here.
        /// </summary>
        void RemoveRange(Int32[] aintIndices);

        /// <summary>
        /// Removes the notifications that match both the source key and the scenario.
        /// </summary>
        void RemoveRange(String astringSourceKey, Int32 aintScenarioId);
        /// <summary>
        /// Removes every notification for the scenario, whatever its source.
        /// </summary>
        void RemoveRange(Int32 aintScenarioId);

        void Refresh();

        /// <summary>
        /// Looks up by index. The overload below looks up by notification instead.
        /// </summary>
        string GetMessageFor(int aintIndex);

        string GetMessageFor(IUserNotification ausernotification);
    }
}
