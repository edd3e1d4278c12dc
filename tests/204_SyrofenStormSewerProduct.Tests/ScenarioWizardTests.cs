/*
 * Drives the scenario wizard to completion from a WinForms Idle handler that inspects the open
 * forms and presses their buttons, because Execute does not return until the wizard's dialogs
 * close. Before the run, the engineering library registry is switched to the data source's
 * connection type and the shipped libraries are installed. A small network is then laid out and an
 * IDF-table storm group is imported. Afterwards the test requires that a status report appeared
 * and that the data set holds at least two scenarios.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.LibraryObjects.Install;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Actions;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The job: run the scenario wizard to make a second scenario. The storm product started in Main's order
    // (StormProductStartTests.StartInMainsOrder) with 141's window creates a new storm project holding an IDF-table storm
    // group (two return periods, two durations); the product's scenario wizard command (the factory's
    // GetRunScenarioWizardAction) is walked page by page with Next and ended with Finish, and its status report closed.
    [Collection("Application descriptions")]
    public class ScenarioWizardTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-wizard-" + Guid.NewGuid().ToString("N"));

        public ScenarioWizardTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheWizardWalkedToFinishMakesScenariosForTheStormGroupsEvents()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StormSewerProductParentFormUIModel uiModel = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            GraphicalDrawingParentForm window = new GraphicalDrawingParentForm(uiModel);
            ((GraphicalApplicationModel)applicationModel).SetCOMUserInterface(window);
            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
            IDomainProject project = (IDomainProject)manager.CurrentProject;
            // At its start the program registers the libraries its installer file names (135's, beside it), the
            // dimensionless rainfall curves among them; under the test permission the start skips it, so it is done here,
            // in the registry of the data source's kind that the start opens (the kind is set here after the start).
            ConnectionType registryType = EngineeringLibraryService.ConnectionType;
            EngineeringLibraryService.Close();
            EngineeringLibraryService.ConnectionType = DomainApplicationModel.GetDataSourceConnectionType();
            EngineeringLibraryService.Open();
            string programFolder = AppDomain.CurrentDomain.BaseDirectory;
            string installerFile = Path.Combine(programFolder, "Syrofen.Domain.LibraryObjects.Install.StormCAD.xml");
            EngineeringLibraryRegistrar registrar = new EngineeringLibraryRegistrar();
            // Install registers the libraries named in the installer file from the program folder;
            // the finally block calls Uninstall with the same two paths.
            registrar.Install(installerFile, programFolder);
            try
            {
                IDomainDataSet dataSet = project.DomainDataSet;
                StormProductStartTests.LayOutSmallStormNetwork(dataSet);
                ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                int group = groups.Add();
                ((IEditField)groups.ModelingElementField("Label")).SetValue(group, "Gauge");
                // A group of one of the IDF kinds the wizard lists (its kinds below 5), as 139's schema defaults it.
                ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, 0);
                IDFCollectionFieldListManager idf = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "IDFCurve",
                    dataSet, project.NumericPresentationManager, group, null, null);
                string idfFile = Path.Combine(m_folder, "Gauge.idf");
                // The table has two durations and two return events; Commit stores the imported
                // rows in the data set before the wizard reads the group.
                File.WriteAllText(idfFile, "Rainfall - Metric Units\n; durations in minutes\n2\n2 10\n5 127 177.8\n60 25.4 50.8\n");
                Assert.True(idf.ImportInRoadsIDFFile(idfFile));
                idf.Commit();
                int scenariosBefore = dataSet.ScenarioManager.Count;

                // The page titles and message box texts seen during the run are joined into the
                // failure message of the final assert.
                List<string> pages = new List<string>();
                List<string> messages = new List<string>();
                // These flags carry progress across Idle calls: picked and profiled make the group
                // page and the profile page each get handled once, and reported records that the
                // status report appeared.
                bool reported = false;
                bool picked = false;
                bool profiled = false;
                EventHandler idle = (sender, e) =>
                {
                    // The forms are copied with ToArray because closing or answering a form
                    // changes OpenForms; each branch returns, so one Idle call handles at most one
                    // recognised form.
                    foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
                    {
                        if (form is ScenarioWizardForm)
                        {
                            Control title = GVFCalculationSummaryTests.Controls(form).Single(c => c.Name == "m_wizardTitle");
                            Button next = (Button)GVFCalculationSummaryTests.Controls(form).Single(c => c.Name == "m_buttonNext");
                            Button finish = (Button)GVFCalculationSummaryTests.Controls(form).Single(c => c.Name == "m_buttonFinish");
                            // After more than ten recorded pages the wizard is cancelled, so a
                            // page that never allows Finish cannot loop forever; reported then
                            // stays false and the final assert fails, showing the page list.
                            if (pages.Count > 10)
                            {
                                form.DialogResult = DialogResult.Cancel;
                                return;
                            }
                            if (!picked)
                            {
                                // The storm event group page: the made group is picked, and all its return periods and
                                // durations checked with the lists' check-all buttons.
                                picked = true;
                                // Index 0 is taken as the new group. Setting SelectedIndex in code
                                // does not raise SelectionChangeCommitted, so the protected raiser
                                // is invoked by reflection to make the page react as it would to a
                                // user's choice.
                                ComboBox groupChoice = GVFCalculationSummaryTests.Controls(GVFCalculationSummaryTests.Controls(form).Single(c => c.Name == "fieldDefinitionControlStormEventGroups")).OfType<ComboBox>().Single();
                                groupChoice.SelectedIndex = 0;
                                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(groupChoice, new object[] { EventArgs.Empty });
                                foreach (ToolStrip checkAll in GVFCalculationSummaryTests.Controls(form).OfType<ToolStrip>().Where(t => t.Name == "toolStripReturnPeriods" || t.Name == "toolStripDurations"))
                                    checkAll.Items[0].PerformClick();
                                // Returning here leaves Next to a later Idle call, after the group
                                // choice and the check-all clicks have taken effect.
                                return;
                            }
                            if (!profiled && title.Text == "Profile Setup")
                            {
                                // The profile setup page: a new row takes the shipped library and its first curve, as the
                                // row's library and profile lists offer them.
                                profiled = true;
                                ((ToolStrip)GVFCalculationSummaryTests.Controls(form).Single(c => c.Name == "toolStripProfileSetup")).Items["toolStripButtonNewStormEventProfile"].PerformClick();
                                // The clicked new row is row 0 of the grid's table model;
                                // ProfileLibrary is set before Profile because the profile GUID
                                // comes from that same library's elements.
                                FlexGridControl profiles = (FlexGridControl)GVFCalculationSummaryTests.Controls(form).Single(c => c.Name == "flexGridControlStormEventProfiles");
                                StormEventProfileTableModel table = (StormEventProfileTableModel)profiles.TableModel;
                                // Index 0 fails if no dimensionless rainfall curve library is
                                // registered for the product, which is why the installer file is
                                // installed before the run.
                                IEngineeringLibrary library = EngineeringLibraryService.EngineeringLibraries("DimensionlessRainfallCurve", (HmiProductBeta)description.HmiProduct)[0];
                                ((IPositioningFieldDefinition)table.FieldDefinitionNamed("ProfileLibrary")).SetValueAt(0, library.Guid.ToString());
                                ((IPositioningFieldDefinition)table.FieldDefinitionNamed("Profile")).SetValueAt(0, library.Elements().Cast<object>().OfType<IEngineeringReference>().First().Guid.ToString());
                                return;
                            }
                            // The group page and the first visit to the profile page return before
                            // this point, so they are not recorded; Next is preferred, Finish is
                            // used once Next is disabled, and Cancel if neither is enabled.
                            pages.Add(title.Text);
                            if (next.Enabled)
                                next.PerformClick();
                            else if (finish.Enabled)
                                finish.PerformClick();
                            else
                                form.DialogResult = DialogResult.Cancel;
                            return;
                        }
                        // The status report is matched by its type name and answered OK, which
                        // sets the flag the final assert requires.
                        if (form.GetType().Name == "StatusManagerForm")
                        {
                            reported = true;
                            form.DialogResult = DialogResult.OK;
                            return;
                        }
                        // Each message box's text is kept for the failure message, and the box is
                        // answered OK so the run goes on.
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            messages.Add(FileDialogAnswers.MessageText(form));
                            form.DialogResult = DialogResult.OK;
                            return;
                        }
                    }
                };
                System.Windows.Forms.Application.Idle += idle;
                try
                {
                    // Execute blocks until the wizard ends, so every page is handled by the Idle
                    // handler; the finally block removes the handler even if Execute throws.
                    Assert.True(((IDomainApplicationModel)applicationModel).GetActionFactory<StormSewerProductActionFactory>().GetRunScenarioWizardAction().Execute());
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= idle;
                }
                // The report is checked first, so a failed run shows the pages and messages that
                // were seen.
                Assert.True(reported, string.Join(" / ", pages) + " | " + string.Join(" / ", messages));
                Assert.True(dataSet.ScenarioManager.Count >= 2);
            }
            finally
            {
                // Cleanup runs in reverse order of setup. The project and window go first. The
                // libraries are uninstalled while the registry is still on the data source's type,
                // and only then is the former connection type restored.
                manager.CloseCurrentProject(ProjectProperties.Default);
                window.Dispose();
                registrar.Uninstall(installerFile, programFolder);
                EngineeringLibraryService.Close();
                EngineeringLibraryService.ConnectionType = registryType;
                EngineeringLibraryService.Open();
            }
        }
    }
}
