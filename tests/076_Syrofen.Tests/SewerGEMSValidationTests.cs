using System;
using System.Collections;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The SewerGEMS validation before a run: the sanitary pattern-load base flow rule of a node.
    /// </summary>
    public class SewerGEMSValidationTests
    {
        [Fact]
        public void PatternLoadBaseFlowRuleToleratesRoundingNoiseAndStopsTheRunOnANegativeFlow()
        {
            IList notifications = new ArrayList();
            SanitaryLoadValidation.ValidatePatternLoadBaseFlow(1, 12, -0.00005, notifications, new Hashtable(), true);
            SanitaryLoadValidation.ValidatePatternLoadBaseFlow(1, 12, 0.0, notifications, new Hashtable(), true);
            Assert.Empty(notifications);

            Assert.ThrowsAny<Exception>(() => SanitaryLoadValidation.ValidatePatternLoadBaseFlow(1, 12, -0.5, notifications, new Hashtable(), true));
            IUserNotification notification = (IUserNotification)notifications[0];
            Assert.Equal(NotificationLevel.Error, notification.Level);
            Assert.Equal(MessageKeys.SWGSanitaryPatternBaseFlowNegative.ToString(), notification.MessageKey);
        }
    }
}
