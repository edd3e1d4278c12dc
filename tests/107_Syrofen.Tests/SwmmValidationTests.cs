using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using Xunit;

namespace Syrofen.SwmmInputBuilder.Tests
{
    /// <summary>
    /// The checks run on a model's values before the export: a failing value gives one notice per
    /// element, field and check; a passing one none.
    /// </summary>
    public class SwmmValidationTests
    {
        [Fact]
        public void NegativeValueGivesOneErrorNoticeForTheElement()
        {
            SwmmValidatorLibrary.InitializeLibrary(1, null, new SwmmInputFile());
            try
            {
                Validator check = SwmmValidatorLibrary.Instance[MessageKeys.CannotBeNegativeValueAtElement];
                int conduit = (int)DomainElementType.ConduitElementManager;

                Assert.False(check.Validate(5, conduit, -0.5, "Physical_ManningsN"));
                Assert.False(check.Validate(5, conduit, -0.7, "Physical_ManningsN"));
                Assert.True(check.Validate(6, conduit, 0.013, "Physical_ManningsN"));

                IUserNotification notice = Assert.Single(SwmmValidatorLibrary.Instance.GetAllUserNotificationsGenerated());
                Assert.Equal(5, notice.ElementId);
                Assert.Equal(NotificationLevel.Error, notice.Level);
            }
            finally
            {
                SwmmValidatorLibrary.PurgeLibrary();
            }
        }
    }
}
