/*
 * Gives catchments their own validation type, which adds nothing to ElementValidationBase and only
 * passes the scenario, catchment manager and notification list through.
 */
using System.Collections;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.Melrevik.Validation {
    public  class CatchmentValidation : ElementValidationBase {
        public CatchmentValidation(int scenarioId, IDomainElementManager catchmentElementManager, IList userNotificationList)
            :
            base(scenarioId, catchmentElementManager, userNotificationList) {
        }
    }
}
