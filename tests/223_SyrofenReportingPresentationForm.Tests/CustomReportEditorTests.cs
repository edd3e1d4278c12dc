/*
 * Exercises the custom report editor and its library. The first test opens CustomReportEditorForm
 * on an empty definition and adds a scenario and a FlexTable section through the tree model. It
 * then runs the Label field's extra edit command, which opens FlexTablePickerForm, and a timer
 * finds that picker, picks the conduit table and accepts it. The test then checks what the section
 * stored. The second test checks the folder path built for a named view two folders deep, and the
 * third checks that duplicated TRV time history and extended node sections keep their additional
 * scenarios and path.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Tests;
using Syrofen.Reporting.Presentation.Forms.Application;
using Syrofen.Reporting.Presentation.Forms.EditorModel;
using Syrofen.Reporting.Presentation.Forms.Forms;
using Syrofen.Reporting.Presentation.Forms.Library;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Reporting.Tests;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Reporting.Presentation.Forms.Tests
{
    /// <summary>
    /// The custom report editor opened on a project's report definition, as the program's custom
    /// report action opens it, under X (Xvfb).
    /// </summary>
    public class CustomReportEditorTests
    {
        [Fact]
        public void FlexTableSectionAddedInTheEditorTakesTheTablePickedFromTheProjectsTables()
        {
            // The project gets a MappingApplicationModel so that the editor's property grid can
            // reach the project through a mapping model.
            using (ConduitProject conduits = new ConduitProject(folder => new MappingApplicationModel(folder)))
            {
                IQueryReportApplicationState state = new Fake<IQueryReportApplicationState>().Object;
                ReportDefinitionElement definition = new ReportDefinitionElement(conduits.Project);
                // The editor works on this definition element itself, so the sections checked at
                // the end are read from it and not from the form.
                CustomReportEditorFormModel formModel = new CustomReportEditorFormModel(conduits.Model, state,
                    new ModelSectionFactory(conduits.Project, state), new DrawingSectionFactory(conduits.Model), new HmIDCollection(), definition, null);
                using (CustomReportEditorForm editor = new CustomReportEditorForm(formModel))
                using (Timer timer = new Timer())
                {
                    // The form is shown and messages are pumped so its controls exist before the
                    // tree and grid are used.
                    editor.Show();
                    System.Windows.Forms.Application.DoEvents();

                    // A scenario section under the report, and a FlexTable section in it.
                    ReportTreeEditorModel tree = formModel.ReportTreeModel;
                    // AddSection puts a new section under the selected node. The assertions below
                    // find the FlexTable inside the scenario, so the second call lands under the
                    // section the first call added.
                    tree.SelectedNodeModel = tree.GetRootTreeNodeModels()[0];
                    tree.AddSection(SectionType.Scenario);
                    tree.AddSection(SectionType.FlexTable);
                    System.Windows.Forms.Application.DoEvents();

                    // The Label field's "select" command opens the FlexTable picker; the table is
                    // picked there.
                    PropertyGridControl grid = (PropertyGridControl)editor.Controls.Find("propertyGridControlCustomReport", true).Single();
                    // The field is looked up by its name on the grid's current element editor
                    // model.
                    IFieldDefinition label = ((IPropertyGridEditorModel)grid.ElementEditorModel).FieldDefinitionNamed("Label");
                    timer.Interval = 200;
                    // The picker is worked from this timer handler, which runs on the UI message
                    // loop while the command has the picker open. It checks every 200 ms for a
                    // visible picker and stops itself once one shows.
                    timer.Tick += delegate
                    {
                        FlexTablePickerForm picker = System.Windows.Forms.Application.OpenForms.OfType<FlexTablePickerForm>().FirstOrDefault(form => form.Visible);
                        if (picker == null)
                            return;
                        timer.Stop();
                        TreeView tables = picker.Controls.OfType<TreeViewControl>().Single().TreeView;
                        // The table sits under the first root node, which is expanded before its
                        // children are searched; Single fails unless exactly one child has the
                        // table's label.
                        tables.Nodes[0].Expand();
                        tables.SelectedNode = tables.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == ConduitProject.TableLabel);
                        ((Button)picker.AcceptButton).PerformClick();
                        // A pick the picker refuses keeps it open; it is closed so that the test ends.
                        if (picker.Visible)
                            picker.Close();
                    };
                    timer.Start();
                    // The Label field's first extra edit command is the one that opens the picker.
                    label.ExtraEditCommands[0].Execute();

                    // Single at both levels also proves that exactly one scenario section and one
                    // FlexTable section were added.
                    ScenarioSectionElement scenario = (ScenarioSectionElement)definition.Sections.Single();
                    FlexTableSectionElement flexTable = (FlexTableSectionElement)scenario.Sections.Single();
                    Assert.Equal(ConduitProject.TableLabel, flexTable.Label);
                    // A table picked from the project's own tables is stored with an empty path
                    // and the Project table type.
                    Assert.Equal(string.Empty, flexTable.Path);
                    Assert.Equal((int)FlexTableType.Project, flexTable.TableType);
                    editor.Close();
                }
            }
        }

        [Fact]
        public void MapViewInNestedFoldersGetsThePathOfItsFolders()
        {
            // The editor writes this path beside the view's label; the report finds the view by both.
            NamedViewElement plans = new NamedViewElement { Id = 1, ParentId = -1, Label = "Plans", NamedViewNodeType = NamedViewNodeType.Folder };
            NamedViewElement north = new NamedViewElement { Id = 2, ParentId = 1, Label = "North", NamedViewNodeType = NamedViewNodeType.Folder };
            NamedViewElement overview = new NamedViewElement { Id = 3, ParentId = 2, Label = "Overview", NamedViewNodeType = NamedViewNodeType.View };
            // The manager is built directly from the three elements, with no project involved.
            NamedViewsElementManager views = new NamedViewsElementManager(new ArrayList { plans, north, overview });

            Assert.Equal(Path.Combine("Plans", "North"), CustomReportLibrary.GetPathForNamedView(views, overview));
        }

        [Fact]
        public void DuplicatedTransientSectionsKeepTheirAdditionalScenariosAndPath()
        {
            // All four sections hang off a scenario that has no definition or project.
            ScenarioSectionElement scenario = new ScenarioSectionElement(null, null) { ScenarioID = 1 };
            TRVTimeHistoryGraphSectionElement historyGraph = new TRVTimeHistoryGraphSectionElement(scenario, null) { TRVTimeHistoryPipeID = 21, TRVTimeHistoryNodeID = 22 };
            TRVTimeHistoryTableSectionElement historyTable = new TRVTimeHistoryTableSectionElement(scenario, null) { TRVTimeHistoryPipeID = 21, TRVTimeHistoryNodeID = 22 };
            // The path is set after construction, as a Pair of the same pipe and node IDs.
            historyGraph.TRVTimeHistoryPath = new Pair(21, 22);
            historyTable.TRVTimeHistoryPath = new Pair(21, 22);
            TRVExtendedNodeGraphSectionElement nodeGraph = new TRVExtendedNodeGraphSectionElement(scenario, null) { ExtendedNodeDataNodeID = 22 };
            TRVExtendedNodeTableSectionElement nodeTable = new TRVExtendedNodeTableSectionElement(scenario, null) { ExtendedNodeDataNodeID = 22 };
            // The same two scenario IDs, 4 and 7, go into each of the four sections' own
            // collections.
            foreach (HmIDCollection scenarios in new[] { historyGraph.AdditionalScenarios, historyTable.AdditionalScenarios, nodeGraph.AdditionalScenarios, nodeTable.AdditionalScenarios })
                scenarios.AddRange(new[] { 4, 7 });

            // Duplicate returns the base type, hence the casts. Each copy must keep 4 and 7 in
            // that order, and the time history copies must also keep the pipe and node pair.
            TRVTimeHistoryGraphSectionElement historyGraphCopy = (TRVTimeHistoryGraphSectionElement)historyGraph.Duplicate();
            TRVTimeHistoryTableSectionElement historyTableCopy = (TRVTimeHistoryTableSectionElement)historyTable.Duplicate();
            Assert.Equal(new[] { 4, 7 }, historyGraphCopy.AdditionalScenarios.ToArray());
            Assert.Equal(new[] { 4, 7 }, historyTableCopy.AdditionalScenarios.ToArray());
            Assert.Equal(new Pair(21, 22), historyGraphCopy.TRVTimeHistoryPath);
            Assert.Equal(new Pair(21, 22), historyTableCopy.TRVTimeHistoryPath);
            Assert.Equal(new[] { 4, 7 }, ((TRVExtendedNodeGraphSectionElement)nodeGraph.Duplicate()).AdditionalScenarios.ToArray());
            Assert.Equal(new[] { 4, 7 }, ((TRVExtendedNodeTableSectionElement)nodeTable.Duplicate()).AdditionalScenarios.ToArray());
        }
    }
}
