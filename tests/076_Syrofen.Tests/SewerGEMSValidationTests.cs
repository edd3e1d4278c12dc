/*
 * Checks three SewerGEMS pre-run validators by passing each one a value and a shared notification
 * list, then reading back what it appended. A value is either accepted with no notification,
 * reported without a throw, or reported before an exception stops the call. Because each test
 * reuses one list, a later notification is read at the next index after the earlier ones.
 */
using System;
using System.Collections;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The SewerGEMS validation before a run: the sanitary pattern-load base flow rule of a node,
    /// a conduit's infiltration unit count and a pressure pipe's Darcy-Weisbach roughness height.
    /// </summary>
    public class SewerGEMSValidationTests
    {
        [Fact]
        public void PatternLoadBaseFlowRuleToleratesRoundingNoiseAndStopsTheRunOnANegativeFlow()
        {
            IList notifications = new ArrayList();
            // A value a little below zero (-0.00005) adds nothing, just as zero does, so only
            // clearly negative flows are reported.
            SanitaryLoadValidation.ValidatePatternLoadBaseFlow(1, 12, -0.00005, notifications, new Hashtable(), true);
            SanitaryLoadValidation.ValidatePatternLoadBaseFlow(1, 12, 0.0, notifications, new Hashtable(), true);
            Assert.Empty(notifications);

            // The exception comes only after the Error notification is added, so the test can
            // still read it at index 0.
            Assert.ThrowsAny<Exception>(() => SanitaryLoadValidation.ValidatePatternLoadBaseFlow(1, 12, -0.5, notifications, new Hashtable(), true));
            IUserNotification notification = (IUserNotification)notifications[0];
            Assert.Equal(NotificationLevel.Error, notification.Level);
            Assert.Equal(MessageKeys.SWGSanitaryPatternBaseFlowNegative.ToString(), notification.MessageKey);
        }
        [Fact]
        public void ConduitInfiltrationUnitCountWarnsNearZeroAndStopsTheRunWhenNegative()
        {
            IList notifications = new ArrayList();
            ConduitInfiltrationValidation validation = new ConduitInfiltrationValidation(null);
            validation.ValidateInfiltrationUnitCount(1, 7, 0.5, notifications, new Hashtable(), true);
            Assert.Empty(notifications);

            // 0.5 passed silently, but 0.0005 counts as effectively zero and gives a Warning
            // without throwing.
            validation.ValidateInfiltrationUnitCount(1, 7, 0.0005, notifications, new Hashtable(), true);
            IUserNotification zero = (IUserNotification)Assert.Single(notifications);
            Assert.Equal(NotificationLevel.Warning, zero.Level);
            Assert.Equal(MessageKeys.SWGInfiltrationUnitCountZero.ToString(), zero.MessageKey);
            Assert.Equal("HydraulicsValidationSource", zero.SourceKey);

            // -0.002 is added as the second entry, after the earlier warning, and then the call
            // throws.
            Assert.ThrowsAny<Exception>(() => validation.ValidateInfiltrationUnitCount(1, 7, -0.002, notifications, new Hashtable(), true));
            IUserNotification negative = (IUserNotification)notifications[1];
            Assert.Equal(NotificationLevel.FatalError, negative.Level);
            Assert.Equal(MessageKeys.SWGInfiltrationUnitCountLessThanZero.ToString(), negative.MessageKey);
            Assert.Equal(7, negative.ElementId);
        }

        [Fact]
        public void PressurePipeDarcyRoughnessHeightIsAnErrorAtZeroAndOutsideTheRecommendedRangeOnlyNoted()
        {
            IList notifications = new ArrayList();
            // 0.001 is accepted here with the last argument false; the later calls pass true.
            PressurePipeValidation.ValidateDarcyWeisbachRoughnessHeight(1, 9, 0.001, notifications, new Hashtable(), false);
            Assert.Empty(notifications);

            // The note's parameters hold the value and then 0.000002 and 0.15. Since 0.2 is above
            // 0.15, this is a Normal-level note and the call does not throw.
            PressurePipeValidation.ValidateDarcyWeisbachRoughnessHeight(1, 9, 0.2, notifications, new Hashtable(), true);
            IUserNotification range = (IUserNotification)Assert.Single(notifications);
            Assert.Equal(NotificationLevel.Normal, range.Level);
            Assert.Equal(MessageKeys.SWGPressurePipeDarcyWeisRoughHeightNotInRange.ToString(), range.MessageKey);
            Assert.Equal(new object[] { 0.2, 0.000002, 0.15 }, range.Parameters);

            // Zero gives an Error and then an exception, and it sits at index 1 after the range
            // note.
            Assert.ThrowsAny<Exception>(() => PressurePipeValidation.ValidateDarcyWeisbachRoughnessHeight(1, 9, 0.0, notifications, new Hashtable(), true));
            IUserNotification zero = (IUserNotification)notifications[1];
            Assert.Equal(NotificationLevel.Error, zero.Level);
            Assert.Equal(MessageKeys.SWGPressurePipeDarcyWeisRoughHeightZero.ToString(), zero.MessageKey);
        }
    }
}
