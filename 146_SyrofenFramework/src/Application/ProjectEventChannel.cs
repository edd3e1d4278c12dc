using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Handler for project events; the args describe the project.
    /// </summary>
    public delegate void ProjectEventHandler(object aobject, ProjectEventArgs apea);

    /// <summary>
    /// Also passes the changed items next to the project args.
    /// </summary>
    public delegate void UserNotificationEventHandler(object aobject, ProjectEventArgs apea, Syrofen.Framework.Adapting.ItemsChangedEventArgs aicea);

    /// <summary>
    /// A delegate that processes user notifications for a project.
    /// </summary>
    /// <param name="aintElementId">The element id.</param>
    /// <param name="aintScenarioId">The scenario id.</param>
    /// <param name="aintTimeStepIndex">The time step index.</param>
    /// <param name="aengine">The engine.</param>
    /// <param name="messageKey">The message key.</param>
    /// <returns></returns>
    public delegate System.Collections.IList ProcessUserNotificationsDelegate(int aintElementId, int aintScenarioId, int aintTimeStepIndex, Syrofen.Domain.INumericalEngine aengine, String messageKey);

    /// <summary>
    /// Events of the project lifecycle; Closing and Opening are separate from Closed and Opened, so
    /// handlers can act before or after each step.
    /// </summary>
    public interface IProjectEventChannel : IEventChannel
    {
        /// <summary>
        /// Occurs when [project added].
        /// </summary>
        event ProjectEventHandler ProjectAdded;
        /// <summary>
        /// Occurs when [project changed].
        /// </summary>
        event ProjectEventHandler ProjectChanged;
        /// <summary>
        /// Occurs when [project closed].
        /// </summary>
        event ProjectEventHandler ProjectClosed;
        /// <summary>
        /// Occurs when [project closing].
        /// </summary>
        event ProjectEventHandler ProjectClosing;
        /// <summary>
        /// Occurs when [project dirty changed].
        /// </summary>
        event ProjectEventHandler ProjectDirtyChanged;
        /// <summary>
        /// Occurs when [project opening].
        /// </summary>
        event ProjectEventHandler ProjectOpening;
        /// <summary>
        /// Occurs when [project opened].
        /// </summary>
        event ProjectEventHandler ProjectOpened;
        /// <summary>
        /// Occurs when [project removed].
        /// </summary>
        event ProjectEventHandler ProjectRemoved;
        /// <summary>
        /// Occurs when [project renamed].
        /// </summary>
        event ProjectEventHandler ProjectRenamed;

        /// <summary>
        /// Raised when the user notifications of a project change.
        /// </summary>
        event UserNotificationEventHandler UserNotificationsChanged;
    }
}
