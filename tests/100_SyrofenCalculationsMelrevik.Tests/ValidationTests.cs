using System.Collections;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Melrevik.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void OutfallTailwaterAboveGroundWarns()
        {
            ArrayList notifications = new ArrayList();
            OutfallValidation validation = new OutfallValidation(7, null, notifications);

            validation.ValidateTailWaterGroundElevation(12, 100.0, 100.0, false);
            Assert.Empty(notifications);

            validation.ValidateTailWaterGroundElevation(12, 100.5, 100.0, false);
            IUserNotification notification = (IUserNotification)Assert.Single(notifications);
            Assert.Equal(NotificationLevel.Warning, notification.Level);
            Assert.Equal(MessageKeys.STMOutfallTailWaterHigherThanGround.ToString(), notification.MessageKey);
            Assert.Equal(12, notification.ElementId);
            Assert.Equal(7, notification.ScenarioId);
        }

        [Fact]
        public void FatalTableErrorStopsARunButNotAValidation()
        {
            ArrayList notifications = new ArrayList();
            CatchmentValidation validation = new CatchmentValidation(1, null, notifications);
            Hashtable descending = new Hashtable { { 0, 3.0 }, { 1, 2.0 } };

            // While validating, the fatal error is only listed.
            validation.ValidateDataInAscendingOrder(NotificationLevel.FatalError, 5, "Depth", "Table", descending, true);
            Assert.Equal(MessageKeys.STMFieldInTableMustBeInAscendingOrder.ToString(), ((IUserNotification)Assert.Single(notifications)).MessageKey);

            // In a run it ends the run, carrying every notification gathered so far.
            EngineFatalErrorException error = Assert.Throws<EngineFatalErrorException>(() =>
                validation.ValidateDataInAscendingOrder(NotificationLevel.FatalError, 5, "Depth", "Table", descending, false));
            Assert.Equal(2, error.UserNotifications.Length);

            // An ascending table passes.
            validation.ValidateDataInAscendingOrder(NotificationLevel.FatalError, 5, "Depth", "Table", new Hashtable { { 0, 1.0 }, { 1, 2.0 } }, false);
            Assert.Equal(2, notifications.Count);
        }
    }
}
