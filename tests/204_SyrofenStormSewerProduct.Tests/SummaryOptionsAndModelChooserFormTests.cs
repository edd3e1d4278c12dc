/*
 * Drives two WinForms dialogs without a user. Each test builds a form model over domain objects
 * and a mocked application, then shows the form and pumps messages. It then clicks buttons found
 * by name and checks the DialogResult and the values left in the domain objects. The model chooser
 * test checks which row is returned. The summary options tests check how OK, Cancel, restore and
 * save-as-default move colours between the summary's options and the user defaults returned by
 * NewApplication.
 */
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Import.DGN;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms.Import.DGN;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // Two dialogs as their actions build them: the DGN embedded model chooser
    // (SelectDGNEmbeddedModelAction) and the critical storm summary options
    // (EditCriticalStormSummaryOptionsAction).
    public class SummaryOptionsAndModelChooserFormTests
    {
        [Fact]
        public void TheModelChooserReturnsTheModelOfTheRowPickedWhenOkCloses()
        {
            // Each element comes from the manager's Add with an empty argument array and is then
            // named, so row 0 is Model1 and row 1 is Model2.
            DGNEmbeddedModelElementManager models = new DGNEmbeddedModelElementManager();
            string[,] data = { { "Model1", "Existing network" }, { "Model2", "Proposed network" } };
            for (int i = 0; i < 2; i++)
            {
                DGNEmbeddedModelElement model = (DGNEmbeddedModelElement)models.Add(new object[0]);
                model.DGNModelName = data[i, 0];
                model.Label = data[i, 1];
            }
            // DefaultValue.Mock makes any member left unset return a further mock instead of null,
            // so only the event channel needs a real instance.
            Mock<IApplicationModel> application = new Mock<IApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());

            using (DGNEmbeddedModelFormModel formModel = new DGNEmbeddedModelFormModel(application.Object, models))
            using (DGNEmbeddedModelSelectionForm form = new DGNEmbeddedModelSelectionForm(formModel))
            {
                form.Show();
                // Processing pending messages after Show lets the form finish loading before its
                // controls are inspected.
                System.Windows.Forms.Application.DoEvents();
                // Single throws unless the form holds exactly one such list among its top-level
                // controls.
                Syrofen.Framework.Windows.Forms.Components.ListViewControl list = form.Controls.OfType<Syrofen.Framework.Windows.Forms.Components.ListViewControl>().Single();
                Assert.Equal(0, list.Position);
                list.Position = 1;
                form.Controls.OfType<Button>().Single(b => b.Name == "buttonOK").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Model2", formModel.SelectedModel.DGNModelName);
            }
        }

        [Fact]
        public void RestoringTheFactoryColoursAndOkGivesTheSummaryTheFactoryColoursAndSavesThemAsDefaults()
        {
            // The summary and the user defaults start with different OK colours, so each assertion
            // shows which source a colour came from.
            GlobalUserOptionsBase summaryColours = new GlobalUserOptionsBase();
            GlobalUserOptionsBase userDefaults = new GlobalUserOptionsBase();
            summaryColours.CriticalStormStatusOKColor = new DrawingColor(128, 0, 128, 255);
            userDefaults.CriticalStormStatusOKColor = new DrawingColor(255, 165, 0, 255);
            CriticalStormSummaryOptionsElement options = new CriticalStormSummaryOptionsElement(summaryColours);

            Mock<IDomainApplicationModel> application = NewApplication(userDefaults);
            using (CriticalStormSummaryOptionsFormModel formModel = new CriticalStormSummaryOptionsFormModel(application.Object, options))
            using (CriticalStormSummaryOptionsForm form = new CriticalStormSummaryOptionsForm(formModel))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                // Restoring factory defaults before OK means both checks after disposal must see
                // the factory colour and not either starting colour.
                form.Controls.OfType<Button>().Single(b => b.Name == "buttonRestoreFactoryDefaults").PerformClick();
                form.Controls.OfType<Button>().Single(b => b.Name == "buttonOK").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // These checks follow the using block, so the values must still hold after the form
            // and form model are disposed.
            Assert.Equal(GlobalUserOptionsBase.DefaultCriticalStormStatusOKColor, options.CriticalStormStatusOKColor);
            Assert.Equal(GlobalUserOptionsBase.DefaultCriticalStormStatusOKColor, userDefaults.CriticalStormStatusOKColor);
        }

        [Fact]
        public void SaveAsDefaultGivesTheUserDefaultsTheSummaryColoursEvenWhenTheDialogIsCancelled()
        {
            GlobalUserOptionsBase summaryColours = new GlobalUserOptionsBase();
            GlobalUserOptionsBase userDefaults = new GlobalUserOptionsBase();
            summaryColours.CriticalStormStatusOKColor = new DrawingColor(128, 0, 128, 255);
            userDefaults.CriticalStormStatusOKColor = new DrawingColor(255, 165, 0, 255);
            CriticalStormSummaryOptionsElement options = new CriticalStormSummaryOptionsElement(summaryColours);

            Mock<IDomainApplicationModel> application = NewApplication(userDefaults);
            using (CriticalStormSummaryOptionsFormModel formModel = new CriticalStormSummaryOptionsFormModel(application.Object, options))
            using (CriticalStormSummaryOptionsForm form = new CriticalStormSummaryOptionsForm(formModel))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                // Save as default comes before Cancel, so the copy to the user defaults has to
                // happen on that click and not on OK.
                form.Controls.OfType<Button>().Single(b => b.Name == "buttonSaveAsDefault").PerformClick();
                form.Controls.OfType<Button>().Single(b => b.Name == "buttonCancel").PerformClick();

                Assert.Equal(DialogResult.Cancel, form.DialogResult);
            }
            // The user defaults began with the other colour, so this equality shows the summary
            // colour was copied into them.
            Assert.Equal(new DrawingColor(128, 0, 128, 255), userDefaults.CriticalStormStatusOKColor);
            // Cancel leaves the summary with its own starting colour.
            Assert.Equal(new DrawingColor(128, 0, 128, 255), options.CriticalStormStatusOKColor);
        }

        /// <summary>
        /// Builds an application whose current project has a real numeric presentation manager and
        /// whose user options are the given object, so the tests can read the colours written to
        /// it.
        /// </summary>
        private static Mock<IDomainApplicationModel> NewApplication(IGlobalUserOptions userDefaults)
        {
            Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.NumericPresentationManager).Returns(new NumericPresentationManager());
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            application.Setup(a => a.UserOptions).Returns(userDefaults);
            return application;
        }
    }
}
