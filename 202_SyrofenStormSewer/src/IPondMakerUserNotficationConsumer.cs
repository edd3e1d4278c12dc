/*
 * Receives user notifications from pond maker work and shows them.
 */
using Syrofen.Support.User;

namespace Syrofen.StormSewer
{
    public interface IPondMakerUserNotficationConsumer
    {
        void ShowUserNotifications(IUserNotification[] notifications);
    }
}
