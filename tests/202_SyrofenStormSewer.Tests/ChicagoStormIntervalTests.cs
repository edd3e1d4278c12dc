/*
 * Tests the Chicago storm time-interval prompt in two ways. The first shows the real WinForms form
 * over mocked application services, types an interval in minutes and reads it back in seconds. The
 * second validates the editor model directly, with no form. Find walks the control tree to reach
 * the prompt's text box.
 */
using System.Windows.Forms;
using Moq;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Forms.StormEvents;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The Chicago storm generator's prompt for a new time interval (IDF times not equally spaced):
    /// GenerateChicagoStormEventFormModel shows IDFStormSelectorForm over a
    /// ChicagoStormTimeIntervalFormModel and reads the interval back after OK.
    /// </summary>
    public class ChicagoStormIntervalTests
    {
        [Fact]
        public void TheIntervalTypedInThePromptIsReadBackAfterOk()
        {
            // Moq returns defaults for anything not set up. These setups supply the storm sewer
            // formatters through the project manager's current project, an event channel, and an
            // empty help file path.
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.NumericPresentationManager).Returns(formats);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription>();
            description.Setup(d => d.HelpFile).Returns(string.Empty);
            application.Setup(a => a.Description).Returns(description.Object);
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            application.Setup(a => a.ProjectManager).Returns(projects.Object);

            // IDF times in seconds; the prompt opens on their first gap (300 s).
            ChicagoStormTimeIntervalFormModel prompt = new ChicagoStormTimeIntervalFormModel(application.Object, new double[] { 0, 300, 700, 1200 });
            // The editor model is kept before the form is created, so it can still be read after
            // the form is disposed.
            ChicagoStormTimeIntervalEditorModel interval = (ChicagoStormTimeIntervalEditorModel)prompt.ChicagoStormEditorModel;
            using (IDFStormSelectorForm form = new IDFStormSelectorForm(prompt))
            {
                // Show is non-modal, so the test keeps control and can edit and click. ShowDialog
                // would block until the form closed.
                form.Show();
                // 10 minutes, typed in the interval's field (shown in minutes).
                TextBox input = Find<TextBox>(form);
                input.Focus();
                input.Text = "10";
                // An OK result shows the typed value got past the form's checks rather than being
                // rejected.
                form.AcceptButton.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            // 10 minutes × 60 = 600 seconds, compared to six decimal places.
            Assert.Equal(600.0, interval.RainDataFileType_TimeInterval, 6);
        }

        [Fact]
        public void AnIntervalDividingEndMinusStartIsAcceptedForTimesStartingAfterZero()
        {
            // IDF times from 10 to 25 minutes (in seconds): 7.5 minutes divides the 15-minute span.
            ChicagoStormTimeIntervalEditorModel interval = new ChicagoStormTimeIntervalEditorModel(
                NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters()), new double[] { 600, 900, 1500 });
            // 450 s is 7.5 minutes. The span is 1500 − 600 = 900 s, and 900 / 450 = 2 steps
            // exactly. A null from Validate means no error message.
            interval.RainDataFileType_TimeInterval = 450;
            Assert.Null(interval.Validate());
        }

        /// <summary>
        /// Searches depth-first in Controls order. Each child is returned if it is a T; otherwise
        /// its own children are searched. Returns null when no control of type T exists anywhere
        /// below parent.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
