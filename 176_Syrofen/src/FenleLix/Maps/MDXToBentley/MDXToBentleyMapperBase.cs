/*
 * Base for the MDX-to-Bentley mappers, holding each mapper's own list of alert notifications;
 * MDXToBentleyMappersFactory casts every registered mapper to this type to collect them.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.FenleLix.Support;
using Syrofen.FenleLix.Domain.Bentley;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    /// <summary>
    ///Base mapper for MDX to Bentley MapperBase class
    /// </summary>
    public abstract class MDXToBentleyMapperBase : Syrofen.FenleLix.Domain.Mapper
    {
        private IList<NotificationGenerator> _NotificationGenerators = new List<NotificationGenerator>();

        /// <summary>
        /// Gets the notification generators.
        /// </summary>
        /// <returns></returns>
        public IList<NotificationGenerator> GetNotificationGenerators()
        {
            // Returns the live list, not a copy.
            return _NotificationGenerators;
        }

        protected void ApplyUserNotification(int elementType, MessageKeys messageKey, DomainElement target, params string[] notificationArgs)
        {
            _NotificationGenerators.Add(new NotificationGenerator(messageKey, NotificationLevel.Alert,
                () => { return target.ID; }, elementType, notificationArgs
                ));
        }
    }
}
