/*
 * Exercises three validation classes, each constructed with an id that the tests read back as the
 * notifications' scenario id, a null second argument, and an ArrayList that every check appends
 * its notifications to. Each test first makes calls that should pass and asserts the list is still
 * empty. It then makes failing calls and reads the new entries back by position, so the order of
 * the calls fixes which index holds which notification.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;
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

            // Tailwater equal to ground elevation (100.0 against 100.0) adds nothing; the next
            // call, 0.5 above, is expected to add exactly one warning for element 12.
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
            // Keys 0 and 1 map to 3.0 then 2.0, so the values fall as the key rises and the
            // ascending check fails.
            Hashtable descending = new Hashtable { { 0, 3.0 }, { 1, 2.0 } };

            // While validating, the fatal error is only listed.
            validation.ValidateDataInAscendingOrder(NotificationLevel.FatalError, 5, "Depth", "Table", descending, true);
            Assert.Equal(MessageKeys.STMFieldInTableMustBeInAscendingOrder.ToString(), ((IUserNotification)Assert.Single(notifications)).MessageKey);

            // In a run it ends the run, carrying every notification gathered so far.
            EngineFatalErrorException error = Assert.Throws<EngineFatalErrorException>(() =>
                validation.ValidateDataInAscendingOrder(NotificationLevel.FatalError, 5, "Depth", "Table", descending, false));
            // The count is two because the notification listed by the first call is still in the
            // shared list alongside the one from this call.
            Assert.Equal(2, error.UserNotifications.Length);

            // An ascending table passes.
            validation.ValidateDataInAscendingOrder(NotificationLevel.FatalError, 5, "Depth", "Table", new Hashtable { { 0, 1.0 }, { 1, 2.0 } }, false);
            // The ascending table adds nothing, so the count stays at the two from the earlier
            // calls.
            Assert.Equal(2, notifications.Count);
        }

        [Fact]
        public void RainfallChecksWarnOnFaaAndNoStormEventAndOutOfRangeM560()
        {
            ArrayList notifications = new ArrayList();
            RainfallRunoffValidation validation = new RainfallRunoffValidation(3, null, notifications);

            // These inputs pass: no climate adjustment, a non-empty storm event id, and an M5-60
            // of 20 mm, which lies inside the 8 to 24 range.
            validation.ValidateClimateAdjustmentMethod(ClimateAdjustmentType.None, false);
            validation.ValidateGlobalStormEvent(Guid.NewGuid(), false);
            validation.ValidateM560(20.0, 9, false);
            Assert.Empty(notifications);

            // FAA is only warned about, and the notification belongs to no element.
            validation.ValidateClimateAdjustmentMethod(ClimateAdjustmentType.FAA, false);
            IUserNotification faa = (IUserNotification)Assert.Single(notifications);
            Assert.Equal(NotificationLevel.Warning, faa.Level);
            Assert.Equal(MessageKeys.IDFSClimateAdjustmentMethodSetToFAA.ToString(), faa.MessageKey);
            Assert.Equal(-1, faa.ElementId);

            // No global storm event is an error (not fatal, so a run goes on).
            validation.ValidateGlobalStormEvent(Guid.Empty, false);
            IUserNotification storm = (IUserNotification)notifications[1];
            Assert.Equal(NotificationLevel.Error, storm.Level);
            Assert.Equal(MessageKeys.STMGlobalStormEventNotSet.ToString(), storm.MessageKey);

            // M5-60 outside 8..24 mm warns; zero or below is an error, both on the storm event group.
            validation.ValidateM560(30.0, 9, false);
            validation.ValidateM560(0.0, 9, false);
            Assert.Equal(NotificationLevel.Warning, ((IUserNotification)notifications[2]).Level);
            Assert.Equal(NotificationLevel.Error, ((IUserNotification)notifications[3]).Level);
            Assert.Equal(9, ((IUserNotification)notifications[3]).ElementId);
        }
    }
}
