/*
 * Checks the manhole head-loss coefficient rule on three values (negative, ordinary and very
 * large), using the notifications it leaves in one shared list.
 */
using System;
using System.Collections;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The dynamic-wave solver's input side: a node rule its input creators and validation rest on.
    /// </summary>
    public class InputFileTests
    {
        [Fact]
        public void HeadlossCoefficientRuleWarnsOnNegativeAndStopsTheRunOnTooLarge()
        {
            IList notifications = new ArrayList();
            ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(1, 7, -0.5, notifications, true);
            ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(1, 7, 0.5, notifications, true);
            Assert.Single(notifications);
            Assert.Equal(NotificationLevel.Warning, ((IUserNotification)notifications[0]).Level);

            // The call throws, yet an error notification must already be in the list. It sits at
            // index 1 because the value 0.5 added nothing.
            Assert.ThrowsAny<Exception>(() => ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(1, 7, 1000.0, notifications, true));
            Assert.Equal(NotificationLevel.Error, ((IUserNotification)notifications[1]).Level);
        }
    }
}
