/*
 * Binds the shared storm sewer user-notification broker base to a MelrevikResultDataConnection,
 * adding no behaviour of its own.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class MelrevikNotificationDataBroker : StormSewerUserNotificationDataBrokerBase
    {
        public MelrevikNotificationDataBroker(MelrevikResultDataConnection dataConnection)
            : base(dataConnection)
        {
        }
    }
}
