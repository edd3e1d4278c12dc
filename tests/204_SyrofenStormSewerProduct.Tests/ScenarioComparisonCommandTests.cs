/*
 * Checks that the Scenario Comparison command, run on a freshly started product with a new storm
 * project, returns true and leaves exactly one comparison parent form open, and that this form's
 * model is the storm product's own comparison form model. The product is started inside the test
 * through the shared start helper. The project is created in a temp folder that Dispose deletes,
 * ignoring an IOException. The project is closed in a finally block, so a failed assertion does
 * not leave it open for later tests in the same collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Forms;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.ScenarioComparison;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The ribbon's Scenario Comparison button sends CommandType.ScenarioComparison to the product's parent-form UI
    // model (143's command factory); on a new storm project it opens 191's comparison window on the product's
    // comparison form model, started in Main's order by StormProductStartTests.StartInMainsOrder.
    [Collection("Application descriptions")]
    public class ScenarioComparisonCommandTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives each test instance its own folder, so a folder left behind by an
        /// earlier run is never reused.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-comparison-" + Guid.NewGuid().ToString("N"));

        public ScenarioComparisonCommandTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheScenarioComparisonCommandOpensTheProductsComparisonWindow()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StormSewerProductParentFormUIModel uiModel = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);

            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
            try
            {
                Assert.Equal(true, uiModel.ExecuteCommand(CommandType.ScenarioComparison, null));

                // Single fails if the command opened no comparison window or more than one; the
                // form is closed afterwards so it is not left in OpenForms for later tests.
                ScenarioComparisonParentForm form = System.Windows.Forms.Application.OpenForms.OfType<ScenarioComparisonParentForm>().Single();
                Assert.IsType<StormSewerProductScenarioComparisonParentFormModel>(form.FormModel);
                form.Close();
            }
            finally
            {
                manager.CloseCurrentProject(ProjectProperties.Default);
            }
        }
    }
}
