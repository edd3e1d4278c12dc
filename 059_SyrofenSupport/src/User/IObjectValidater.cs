/*
 * Lets an object check itself, report whether it is valid, and list its user notifications.
 */
using System.Collections;


namespace Syrofen.Support.User
{
    public interface IObjectValidater
    {
        void Validate();

        bool IsValid { get; }

        IList UserNotifications { get; }
    }
}
