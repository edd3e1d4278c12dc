/*
 * Common calculator contract. Validate and Calculate share one signature: a
 * ModelingElementCollection, a notification manager and free-form params, returning a bool.
 * OutputReader, ProcessCancelled and UserNotifications expose the outcome.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer
{
    public interface IStormSewerCalculator : IDisposable
    {
        /// <summary>
        /// params object[] leaves the meaning of the extra arguments to each implementation, and
        /// the compiler checks none of them.
        /// </summary>
        bool Calculate(ModelingElementCollection elements, IUserNotificationManager userNotificationManager, params object[] parameters);
        bool Validate(ModelingElementCollection elements, IUserNotificationManager userNotificationManager, params object[] parameters);
        IPpkStormSewerOutputReader OutputReader
        {
            get;
        }

        bool ProcessCancelled
        {
            get;
        }

        IList<IUserNotification> UserNotifications
        {
            get;
        }
    }
}
