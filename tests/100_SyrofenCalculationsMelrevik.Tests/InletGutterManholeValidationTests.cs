/*
 * Calls the gutter, inlet and manhole validators directly, each with an ArrayList that collects
 * notifications, and checks the message key, level and element id of what is added. In these tests
 * the last bool argument chooses between validating and a run. When validating, a fatal
 * notification is only appended to the list. In a run it is appended and an
 * EngineFatalErrorException is thrown. Warnings and errors are appended in either mode without
 * throwing.
 */
using System.Collections;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Melrevik.Tests
{
    public class InletGutterManholeValidationTests
    {
        [Fact]
        public void SeveralGuttersOutOfOneCatchBasinEndARunButAreOnlyListedWhileValidating()
        {
            ArrayList notifications = new ArrayList();
            GutterValidation validation = new GutterValidation(4, null, notifications);

            // Element 21, with validating mode on, so the fatal notification is listed and nothing
            // is thrown.
            validation.CreateMultipleGutterComingOutOfCatchbasinUserNotification(21, true);
            IUserNotification listed = (IUserNotification)Assert.Single(notifications);
            Assert.Equal(NotificationLevel.FatalError, listed.Level);
            Assert.Equal(MessageKeys.STMMultipleGutterComingOutOfCatchbasin.ToString(), listed.MessageKey);
            Assert.Equal(21, listed.ElementId);

            // The same call in a run throws, after appending a second fatal notification.
            Assert.Throws<EngineFatalErrorException>(() => validation.CreateMultipleGutterComingOutOfCatchbasinUserNotification(21, false));

            // A gutter running uphill is only a warning, in a run too.
            validation.CreateGutterFromLowToHighGroundElevationUserNotification(30, false);
            // Index 2, because the fatal notification from the run was appended at index 1 before
            // the exception.
            Assert.Equal(NotificationLevel.Warning, ((IUserNotification)notifications[2]).Level);
            Assert.Equal(MessageKeys.STMGutterDirectionFromLowToHigh.ToString(), ((IUserNotification)notifications[2]).MessageKey);
        }

        [Fact]
        public void KerbThroatAngleOutOfRangeIsFatalOffPavementAndAWarningElsewhere()
        {
            ArrayList notifications = new ArrayList();
            InletValidation validation = new InletValidation(2, null, notifications);

            // Both ends of 0 to 90 pass, one off pavement and one on grade.
            validation.ValidateCurbInletThroatAngle(8, InletLoc.OffPavement, 90.0, false);
            validation.ValidateCurbInletThroatAngle(8, InletLoc.OnGrade, 0.0, false);
            Assert.Empty(notifications);

            // 95 degrees on grade only warns.
            validation.ValidateCurbInletThroatAngle(8, InletLoc.OnGrade, 95.0, false);
            Assert.Equal(NotificationLevel.Warning, ((IUserNotification)Assert.Single(notifications)).Level);

            // A negative angle off pavement is fatal and throws in a run; its notification still
            // lands second in the list.
            Assert.Throws<EngineFatalErrorException>(() => validation.ValidateCurbInletThroatAngle(8, InletLoc.OffPavement, -5.0, false));
            Assert.Equal(MessageKeys.ThroatAngleMustBeValid.ToString(), ((IUserNotification)notifications[1]).MessageKey);
        }

        [Fact]
        public void KerbInletAnglesMustBeBothZeroOrBothPositiveAndSumToNinetyAtMost()
        {
            ArrayList notifications = new ArrayList();
            ManholeValidation validation = new ManholeValidation(1, null, notifications);

            // Arguments after the id are the maintenance factor, the opening length and the two
            // angles; both angles zero, or 45 and 45 with a sum of exactly 90, pass.
            validation.ValidateKerbInlet(3, 0.5, 1.2, 0.0, 0.0, true);
            validation.ValidateKerbInlet(3, 1.0, 1.2, 45.0, 45.0, true);
            Assert.Empty(notifications);

            // One angle zero and the other not.
            validation.ValidateKerbInlet(3, 0.5, 1.2, 0.0, 10.0, true);
            IUserNotification oneZero = (IUserNotification)Assert.Single(notifications);
            Assert.Equal(MessageKeys.SWGKerbSumAngleAlphaAndBetaTooLarge.ToString(), oneZero.MessageKey);
            Assert.Equal(NotificationLevel.Error, oneZero.Level);

            // A sum over 90, a maintenance factor over 1 and no opening length: three errors.
            notifications.Clear();
            // The factor 1.5, the length 0 and the angles 50 + 45 = 95 give three errors, listed
            // in the order factor, length, angles; errors do not throw even in a run.
            validation.ValidateKerbInlet(3, 1.5, 0.0, 50.0, 45.0, false);
            Assert.Equal(3, notifications.Count);
            Assert.Equal(MessageKeys.SWGGratingMaintenanceFactorIsInvalid.ToString(), ((IUserNotification)notifications[0]).MessageKey);
            Assert.Equal(MessageKeys.SWGKerbOpeningLengthIsInvalid.ToString(), ((IUserNotification)notifications[1]).MessageKey);
            Assert.Equal(MessageKeys.SWGKerbSumAngleAlphaAndBetaTooLarge.ToString(), ((IUserNotification)notifications[2]).MessageKey);
        }

        [Fact]
        public void DitchInletOnAnotherGutterShapeEndsTheRun()
        {
            ArrayList notifications = new ArrayList();
            ManholeValidation validation = new ManholeValidation(1, null, notifications);

            // A ditch inlet on a trapezoidal gutter passes, and a grate inlet is not checked
            // against a conventional gutter.
            validation.ValidateDitchGutterType(6, InletType.Ditch, GutterShapeTypeEnum.TrapezoidalGutter, false);
            validation.ValidateDitchGutterType(6, InletType.Grate, GutterShapeTypeEnum.ConventionalGutter, false);
            Assert.Empty(notifications);

            Assert.Throws<EngineFatalErrorException>(() =>
                validation.ValidateDitchGutterType(6, InletType.Ditch, GutterShapeTypeEnum.ConventionalGutter, false));
            // This key is compared as a literal string rather than through MessageKeys.
            Assert.Equal("DitchInletRequiresDitchShapedGutter", ((IUserNotification)Assert.Single(notifications)).MessageKey);
        }
    }
}
