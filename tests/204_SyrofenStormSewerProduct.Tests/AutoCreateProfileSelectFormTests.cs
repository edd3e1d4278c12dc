/*
 * Opens the automatic profile chooser over a mocked application model and checks its starting
 * state and its OK button. DefaultValue.Mock makes every member that is not set up return a
 * further mock. The event channel is real, and As adds the mapping interface so that the feature
 * manager is a mock too.
 */
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application.Components;
using Syrofen.StormSewerProduct.Forms.Components;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The element and direction chooser that automatic profile creation opens
    // (AutoCreateProfileAction builds it over the application model and the project's formats).
    public class AutoCreateProfileSelectFormTests
    {
        [Fact]
        public void TheChooserStartsWithNoElementAndTheFirstDirectionAndClosesWithOk()
        {
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            application.As<IMappingApplicationModel>().Setup(a => a.FeatureManager).Returns(new Mock<IFeatureManager> { DefaultValue = DefaultValue.Mock }.Object);

            using (AutoCreateProfileSelectFormModel formModel = new AutoCreateProfileSelectFormModel(application.Object, new NumericPresentationManager()))
            using (AutoCreateProfileSelectForm form = new AutoCreateProfileSelectForm(formModel))
            {
                form.Show();
                // DoEvents processes the queued window messages from Show before the state is
                // read.
                System.Windows.Forms.Application.DoEvents();
                Assert.False(form.IsDisposed);
                Assert.Equal(-1, form.NetworkElementID);
                Assert.Equal(0, form.ProfileDirection);

                // PerformClick on the button found by name must set the form's DialogResult to OK.
                form.Controls.OfType<Button>().Single(b => b.Name == "buttonOK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
