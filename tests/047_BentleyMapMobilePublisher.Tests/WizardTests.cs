/*
 * Opens the publishing wizard on a job with two features and follows the finish button's Enabled
 * state as the feature page's output path changes. The button is a private field of the WizardForm
 * base and is read by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Bentley.Map.Mobile.Publisher.UI;
using Bentley.Map.Mobile.Shared;
using Xunit;

namespace Bentley.Map.Mobile.Publisher.Tests
{
    /// <summary>The publishing wizard: its feature page offers Publish only for an output file in an existing folder.</summary>
    public class WizardTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "047w-" + Path.GetRandomFileName());

        public WizardTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Depth-first walk over all nested controls, yielding each parent before its children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control inner in All(control))
                    yield return inner;
            }
        }

        [Fact]
        public void FeaturePageEnablesPublishOnlyForAnOutputInAnExistingFolder()
        {
            var info = new PublishingInfo { JobId = "1", OutputFile = Path.Combine(m_directory, "map.imodel") };
            info.SetAllFeatures(new List<Feature> { new Feature("Pipe") { DisplayName = "Pipe" }, new Feature("Valve") { DisplayName = "Valve" } });

            using (var wizard = new PublishingWizardForm(info))
            {
                // DoEvents processes queued window messages after Show so the pages are set up
                // before the button is read.
                wizard.Show();
                Application.DoEvents();
                var finish = (Button)typeof(Bentley.Map.Mobile.Publisher.UI.Wizard.WizardForm)
                    .GetField("m_finishButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
                Assert.True(finish.Enabled);

                FeatureSelectionControl selection = All(wizard).OfType<FeatureSelectionControl>().Single();
                // A folder that does not exist disables Publish, yet the path is still copied into
                // the wizard's PublishingInfo.
                selection.PublishOutputFile = Path.Combine(m_directory, "missing", "map.imodel");
                Assert.False(finish.Enabled);
                Assert.Equal(Path.Combine(m_directory, "missing", "map.imodel"), wizard.PublishingInfo.OutputFile);

                selection.PublishOutputFile = Path.Combine(m_directory, "other.imodel");
                Assert.True(finish.Enabled);
            }
        }
    }
}
