/*
 * These tests drive the plug-in the way the job processor does. Each test loads it afresh through
 * the extension directory and builds an i-model job. The checks cover the keyins and environment
 * variables the plug-in writes into a message, its refusals at validation and job start, and the
 * failure when no DgnDb file results. They also cover the settings dialog's OK and Cancel, used
 * directly and through OnSetProperties. Settings pass in both directions as the XML element that
 * BmmpPluginData writes and reads back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Bentley.Applications.iModel;
using Bentley.Automation;
using Bentley.Automation.iCS;
using Bentley.Automation.JobConfiguration;
using Bentley.Automation.Messaging;
using Bentley.Map.Mobile.ICS.Plugin;
using Bentley.Orchestration.Extensibility;
using Xunit;

namespace Bentley.Map.Mobile.ICS.Plugin.Tests
{
    /// <summary>
    /// The composition-server plug-in as the job processor (played here over the SDK stand-in)
    /// loads it and runs an i-model job through it.
    /// </summary>
    public class ICSPluginTests
    {
        private static DocumentProcessorPlugin LoadPlugin()
        {
            // Initialize runs before the lookup so that the extension directory can hand back the
            // plug-in by its id.
            new MyPluginLoader().Initialize();
            return (DocumentProcessorPlugin)ExtensionsDirectory.GetExtensionObject(new Guid("BEB59C1C-3197-452A-B2C3-0AE99185BEA9"));
        }

        private static JobDefinition IModelJob()
        {
            var job = new JobDefinition { Name = "Map job" };
            // Participation is decided by this job type: the bare JobDefinition checked in the
            // first test is declined.
            job.JobType.JobTypeGuid = ASConstants.IModelJobTypeGuid;
            return job;
        }

        [Fact]
        public void IModelJobGetsTheKeyinsThatPublishTheSource()
        {
            DocumentProcessorPlugin plugin = LoadPlugin();
            JobDefinition job = IModelJob();
            // Debug is false here, which is why no MAPMOBILEPUBLISHER_DEBUG variable is expected.
            XmlElement settings = new BmmpPluginData(@"C:\maps\config.xml", false).ToXmlElement();
            var message = new PowerPlatformMessage();

            Assert.True(plugin.WouldLikeToParticipate(job));
            Assert.False(plugin.WouldLikeToParticipate(new JobDefinition()));
            // This is not a container job and passes no package name, so no "publisher package"
            // keyin should appear.
            plugin.CreateiModelPowerPlatformInstruction(ref message, job, new ICSJobConfig { IntermediateFileAction = IntermediateFileAction.Delete },
                settings, @"C:\maps\city.dgn", false, null, new PackageProtection(), @"C:\maps\city.idgndb", new DocumentInfo[0], null);

            // Steps mixes keyin strings with KeyinInject objects; OfType keeps the strings in
            // order, so their indices show the order of steps.
            var keyins = message.Steps.OfType<string>().ToList();
            Assert.Equal("mdl load \"[PASInstallDir]AutomationService.ma\"", keyins.First());
            Assert.Contains("automationservice resolverefs on", keyins);
            Assert.Contains("automationservice monitoredfileopen \"C:\\maps\\city.dgn\"", keyins);
            Assert.DoesNotContain(keyins, k => k.StartsWith("publisher package"));
            int publish = keyins.IndexOf("publisher publish \"C:\\maps\\config.xml\"");
            // The i-model target must be set before publishing, so the publish keyin has to come
            // later in the list.
            Assert.True(publish > keyins.IndexOf("publisher imodel \"C:\\maps\\city.idgndb\""));
            // The step straight after the publish keyin reports that keyin's status.
            Assert.Equal("automationservice publishdgn handlestatus publisher publish \"C:\\maps\\config.xml\"", keyins[publish + 1]);
            Assert.Equal("iCS", message.EnvironmentVariables["MAPMOBILEPUBLISHER_MODE"]);
            Assert.False(message.EnvironmentVariables.ContainsKey("MAPMOBILEPUBLISHER_DEBUG"));
            Assert.Equal(@"[PASInstallDir]iModelKeyins\OnAfterPublish.keyins", message.Steps.OfType<KeyinInject>().Last().KeyinFile);
        }

        [Fact]
        public void ContainerJobPublishesOncePackageNamedWithTheExtension()
        {
            var message = new PowerPlatformMessage();
            // Debug is again false, but this container job with Keep and a package name is still
            // expected to set MAPMOBILEPUBLISHER_DEBUG to 1. The name "city" is expected to come
            // back as "city.imodel".
            LoadPlugin().CreateiModelPowerPlatformInstruction(ref message, IModelJob(), new ICSJobConfig { ContainerJob = true, IntermediateFileAction = IntermediateFileAction.Keep },
                new BmmpPluginData("config.xml", false).ToXmlElement(), "city.dgn", false, "city", new PackageProtection(), "city.idgndb", null, null);

            var keyins = message.Steps.OfType<string>().ToList();
            Assert.Single(keyins, "publisher publish \"config.xml\"");
            Assert.Contains("publisher package \"city.imodel\"", keyins);
            Assert.Equal("1", message.EnvironmentVariables["MAPMOBILEPUBLISHER_DEBUG"]);
        }

        [Fact]
        public void JobWithoutConfigFileIsRefused()
        {
            string error = null;
            var xml = new XmlDocument();
            // The ConfigFile element is present but empty, which validation treats the same as
            // undefined.
            xml.LoadXml("<BmmpPluginData><ConfigFile></ConfigFile><Debug>false</Debug></BmmpPluginData>");

            Assert.False(LoadPlugin().OnValidate(IModelJob(), xml.DocumentElement, ref error));
            Assert.Equal("The configuration file is not defined.", error);
            // The same error variable is passed by ref again and overwritten; a null configuration
            // fails with its own message.
            Assert.False(LoadPlugin().OnJobStart(new ASContext(), null, ref error));
            Assert.Equal("The plug-in configuration is not defined.", error);
        }

        [Fact]
        public void JobFailsWhenNoDgnDbWasMade()
        {
            // A random temporary name ensures that no DgnDb exists at this path, and the failure
            // message must name it.
            string dgnDb = Path.Combine(Path.GetTempPath(), "045-" + Path.GetRandomFileName() + ".idgndb");

            // Assert.Throws matches only the exact type Exception, so a derived exception would
            // fail the test.
            var failure = Assert.Throws<Exception>(() => LoadPlugin().CreateDgnDBiModel(IModelJob(), new ICSJobConfig(),
                new BmmpPluginData("config.xml", false).ToXmlElement(), "city.dgn", null, dgnDb, null));
            Assert.Contains(dgnDb, failure.Message);
        }

        [Fact]
        public void SettingsDialogKeepsTheConfirmedConfigFile()
        {
            using (var dialog = new PluginDialog(new BmmpPluginData("old.xml", true).ToXmlElement()))
            {
                // Show is non-modal, so the test can edit the controls and click buttons without
                // blocking.
                dialog.Show();
                TextBox box = dialog.Controls.OfType<TextBox>().Single();
                Assert.Equal("old.xml", box.Text);

                box.Text = "typed.xml";
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                // Cancel puts the box back to the last confirmed value.
                Assert.Equal("old.xml", box.Text);

                box.Text = "new.xml";
                dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                var saved = new BmmpPluginData(dialog.ToXmlElement());
                Assert.Equal("new.xml", saved.ConfigFile);
                // The dialog never touched Debug, so its output keeps the true it was given.
                Assert.True(saved.Debug);
            }
        }

        [Fact]
        public void CancelledSettingsDialogGivesBackTheSettingsItWasGiven()
        {
            // OnSetProperties returns only after the dialog closes, so the press is queued on
            // Application.Idle, which fires inside the dialog's message loop.
            XmlElement ShowAndPress(XmlElement config, string typed, string button)
            {
                EventHandler press = null;
                press = (s, e) =>
                {
                    PluginDialog open = Application.OpenForms.OfType<PluginDialog>().FirstOrDefault();
                    // Idle also fires before the dialog is visible; those calls are ignored.
                    if (open == null || !open.Visible)
                        return;
                    // The handler unsubscribes itself before acting, so it presses only once and
                    // leaves the dialogs of later calls alone.
                    Application.Idle -= press;
                    open.Controls.OfType<TextBox>().Single().Text = typed;
                    open.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                };
                Application.Idle += press;
                return LoadPlugin().OnSetProperties(IModelJob(), config, null);
            }

            XmlElement old = new BmmpPluginData("old.xml", false).ToXmlElement();
            Assert.Equal("old.xml", new BmmpPluginData(ShowAndPress(old, "typed.xml", "Cancel")).ConfigFile);
            // When there were no settings to begin with, Cancel gives back null.
            Assert.Null(ShowAndPress(null, "typed.xml", "Cancel"));
            Assert.Equal("new.xml", new BmmpPluginData(ShowAndPress(old, "new.xml", "OK")).ConfigFile);
        }
    }
}
