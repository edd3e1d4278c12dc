/*
 * Drives the load builder wizard in a real WinForms form. Its pages are built over a shared
 * list-view model, input-data context, manager and formatters. The main test picks nearest node on
 * the methods page, fills the input model, steps through with the Next button, and checks the
 * active page, the demand per junction and the warnings collected through IMessageHandler. Other
 * tests check that a missing load field keeps the wizard on the input page, that an equal-flow
 * page with the "None" flow field fails validation, and that saving with no runs leaves an
 * unreadable runs file untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Calculations.Tests;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.LoadBuilder.Tests
{
    /// <summary>
    /// The load builder's wizard as the product's list view (204, 172) builds it: methods, input data,
    /// summary, preview and complete pages over a load-build manager and a water model's context.
    /// </summary>
    public class LoadBuilderWizardTests : IMessageHandler
    {
        /// <summary>
        /// The test class itself is the message handler passed to every page model, so warnings
        /// land here and the tests can assert that none were raised.
        /// </summary>
        private readonly List<string> m_warnings = new List<string>();

        public void ShowWarning(string message) { m_warnings.Add(message); }

        /// <summary>
        /// Subclass that lets the test press the form's protected Next button.
        /// </summary>
        private sealed class Wizard : SyrofenWizardForm
        {
            public Wizard(SyrofenWizardFormModel model) : base(model, 16) { }
            /// <summary>
            /// DoEvents lets the click's handlers and the page switch run before the test reads
            /// ActivePageIndex.
            /// </summary>
            public void Next() { m_buttonNext.PerformClick(); System.Windows.Forms.Application.DoEvents(); }
        }

        /// <summary>
        /// Depth-first walk that yields every descendant control, including those of inactive
        /// pages; callers filter by Visible or by text.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Controls(c))
                    yield return d;
            }
        }

        [Fact]
        public void TheWizardsNearestNodeChoicesRunTheEngineAndItsResultsReachTheSummary()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                // As the product's open-load-builder action does (204).
                LoadBuilderLibrary.SetDataToolsType(typeof(Syrofen.LoadBuilder.Calculations.Data.StandardDataTools));
                // The meters are given as number triples whose third values, 2, 3, 4 and 1, are
                // the per-junction demands asserted below; the returned string is used as the
                // meter layer's path.
                string meters = lb.Meters(10, 5, 2, 90, -5, 3, 160, 5, 4, 290, 0, 1);
                // DefaultValue.Mock makes every unset member of the application return a further
                // mock instead of null.
                Mock<IProjectApplicationModel> app = new Mock<IProjectApplicationModel> { DefaultValue = DefaultValue.Mock };
                InputDataContext context = new InputDataContext(lb.DataSet, lb.Layers, true, app.Object, null);
                // Junctions are the demand nodes and pipes the demand links for the allocation.
                context.SetDemandDomainElementTypeIDs(new HmIDCollection(new[] { (int)DomainElementType.IdahoJunctionElementManager }),
                    new HmIDCollection(new[] { (int)DomainElementType.IdahoPipeElementManager }));
                // The project's formatters that the pages' fields show their values in.
                NumericPresentationManager npm = new NumericPresentationManager();
                npm.AddFormatter(new Syrofen.Support.Units.NumericFormatter(1, "flow", Syrofen.Support.Units.Unit.LitersPerSecond, "f", 2));
                npm.AddFormatter(new Syrofen.Support.Units.NumericFormatter(2, "coefficient", Syrofen.Support.Units.Unit.UnitlessUnit, "f", 2));
                npm.AddFormatter(new Syrofen.Support.Units.NumericFormatter(3, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number), Syrofen.Support.Units.Unit.UnitlessUnit, "f", 2));
                LoadBuilderManager manager = new LoadBuilderManager(32, 0);
                LoadBuilderManagerListViewModel list = new LoadBuilderManagerListViewModel(manager, npm);
                // The list's method for new runs matches the nearest-node item chosen on the
                // methods page.
                list.ActiveLoadBuilderMethodForNewRuns = LoadBuilderMethods.NearestNode;

                // The input page model is kept in a variable so that its control model can be read
                // after the page turns.
                LoadBuilderMethodInputDataWizardPageModel inputPage = new LoadBuilderMethodInputDataWizardPageModel(this, list, context, manager, npm);
                Wizard wizard = new Wizard(new SyrofenWizardFormModel("LoadBuilderWizardFormModel", app.Object));
                wizard.AddPages(new WizardPage[] {
                    new LoadBuilderMethodsWizardPage(new LoadBuilderMethodsPageModel(this, list, context, manager, npm)),
                    new LoadBuilderMethodInputDataWizardPage(inputPage),
                    new CalculationSummaryWizardPage(new CalculationSummaryPageModel(this, list, context, manager, npm)),
                    new CalculationResultsPreviewWizardPage(new CalculationResultsPreviewPageModel(this, list, context, manager, npm)),
                    new LoadBuilderCompleteWizardPage(new LoadBuilderCompletePageModel(this, list, context, manager, npm, new HtmlHelp("LoadBuilder.chm"), "WaterModel")),
                });
                wizard.Show();
                System.Windows.Forms.Application.DoEvents();
                // The user picks the second allocation method, nearest node, on the methods page.
                ListView methods = Controls(wizard).OfType<ListView>().First(v => v.Visible);
                methods.Items[1].Selected = true;
                wizard.Next();
                Assert.Equal(1, wizard.ActivePageIndex);
                // Turning to the input page builds a control model for the chosen method, and the
                // cast below depends on it being nearest node.
                Assert.IsType<NearestNodeWizardPageControlModel>(inputPage.WizardPageControlModel);
                NearestNodeModel input = ((NearestNodeWizardPageControlModel)inputPage.WizardPageControlModel).NearestNodeModel;
                // The inputs are set on the model directly rather than through the page's
                // controls.
                input.NodesLayer = lb.AllElements(DomainElementType.IdahoJunctionElementManager);
                input.NodeIDField = "ElementID";
                input.BillingMeterLayer = meters;
                // The proxy refers to the same file as the layer path.
                input.BillingMeterLayerProxy = new LocalFileProxy(meters, false);
                input.UsageField = "DEMAND";
                // Leaving the input page runs the allocation; its results are then read from the
                // list model.
                wizard.Next();
                Assert.Empty(m_warnings);
                Assert.Equal(2, wizard.ActivePageIndex);
                LoadBuildDemandResult result = (LoadBuildDemandResult)list.LoadBuildResults;
                // Demands are summed per junction because a node may have several result entries;
                // following the order of lb.Junctions, this gives 2, 3, 4 and 1.
                Assert.Equal(new[] { 2.0, 3, 4, 1 }, lb.Junctions.Select(j => result.NodeDemandResults.Where(p => p.NodeID == j).Sum(p => p.Demand)));
                // The preview page lists the nodes given demands, and the complete page follows.
                wizard.Next();
                // The preview page is index 3 and the complete page index 4.
                Assert.Equal(3, wizard.ActivePageIndex);
                wizard.Next();
                Assert.Equal(4, wizard.ActivePageIndex);
                Assert.Empty(m_warnings);
                wizard.Close();
            }
        }

        [Fact]
        public void AMeterLayerWithNoLoadFieldChosenKeepsTheWizardOnTheInputPageWithItsMessage()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                LoadBuilderLibrary.SetDataToolsType(typeof(Syrofen.LoadBuilder.Calculations.Data.StandardDataTools));
                // A single meter, so the empty load field set below is the only missing input.
                string meters = lb.Meters(10, 5, 2, 290, 0, 1);
                Mock<IProjectApplicationModel> app = new Mock<IProjectApplicationModel> { DefaultValue = DefaultValue.Mock };
                InputDataContext context = new InputDataContext(lb.DataSet, lb.Layers, true, app.Object, null);
                context.SetDemandDomainElementTypeIDs(new HmIDCollection(new[] { (int)DomainElementType.IdahoJunctionElementManager }),
                    new HmIDCollection(new[] { (int)DomainElementType.IdahoPipeElementManager }));
                NumericPresentationManager npm = new NumericPresentationManager();
                npm.AddFormatter(new Syrofen.Support.Units.NumericFormatter(1, "flow", Syrofen.Support.Units.Unit.LitersPerSecond, "f", 2));
                npm.AddFormatter(new Syrofen.Support.Units.NumericFormatter(3, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number), Syrofen.Support.Units.Unit.UnitlessUnit, "f", 2));
                LoadBuilderManager manager = new LoadBuilderManager(32, 0);
                LoadBuilderManagerListViewModel list = new LoadBuilderManagerListViewModel(manager, npm);
                list.ActiveLoadBuilderMethodForNewRuns = LoadBuilderMethods.NearestNode;
                LoadBuilderMethodInputDataWizardPageModel inputPage = new LoadBuilderMethodInputDataWizardPageModel(this, list, context, manager, npm);
                Wizard wizard = new Wizard(new SyrofenWizardFormModel("LoadBuilderWizardFormModel", app.Object));
                wizard.AddPages(new WizardPage[] {
                    new LoadBuilderMethodsWizardPage(new LoadBuilderMethodsPageModel(this, list, context, manager, npm)),
                    new LoadBuilderMethodInputDataWizardPage(inputPage),
                    new CalculationSummaryWizardPage(new CalculationSummaryPageModel(this, list, context, manager, npm)),
                });
                wizard.Show();
                System.Windows.Forms.Application.DoEvents();
                Controls(wizard).OfType<ListView>().First(v => v.Visible).Items[1].Selected = true;
                wizard.Next();
                NearestNodeModel input = ((NearestNodeWizardPageControlModel)inputPage.WizardPageControlModel).NearestNodeModel;
                input.NodesLayer = lb.AllElements(DomainElementType.IdahoJunctionElementManager);
                input.NodeIDField = "ElementID";
                // A new meter layer clears the load field, as the page's layer browser does.
                input.BillingMeterLayer = meters;
                input.BillingMeterLayerProxy = new LocalFileProxy(meters, false);
                // An empty usage field is the missing input that must stop Next.
                input.UsageField = string.Empty;
                wizard.Next();
                // Still on index 1: validation failed, and the page shows the message in one of
                // its labels.
                Assert.Equal(1, wizard.ActivePageIndex);
                Assert.Contains(Controls(wizard).OfType<Label>(), l => l.Text == "Select a load field of the billing meter layer.");
                wizard.Close();
            }
        }

        [Fact]
        public void AnEqualFlowPageWithTheNoneFlowFieldChosenDoesNotValidate()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                LoadBuilderLibrary.SetDataToolsType(typeof(Syrofen.LoadBuilder.Calculations.Data.StandardDataTools));
                // A boundary layer whose float FLOW field holds 10.
                string boundary = lb.Square("boundary", "FLOW", Syrofen.Shapefile.DBFFieldType.Float, 10.0, -50, -50, 350, 50);
                Mock<IProjectApplicationModel> app = new Mock<IProjectApplicationModel> { DefaultValue = DefaultValue.Mock };
                InputDataContext context = new InputDataContext(lb.DataSet, lb.Layers, true, app.Object, null);
                NumericPresentationManager npm = new NumericPresentationManager();
                LoadBuilderManager manager = new LoadBuilderManager(32, 0);
                // The page control model is built directly, without a wizard, and validated on its
                // own.
                EqualFlowDistributionWizardPageControlModel page = new EqualFlowDistributionWizardPageControlModel(this, new LoadBuilderManagerListViewModel(manager, npm), context, manager, npm);
                page.EqualFlowDistribution.FlowBoundaryLayer = boundary;
                page.EqualFlowDistribution.ManholesLayer = lb.AllElements(DomainElementType.IdahoJunctionElementManager);
                page.EqualFlowDistribution.ManholeField = "ElementID";
                // The field list offers "None" when the user has no flow field to choose.
                page.EqualFlowDistribution.FlowField = TextManager.Current["None"];
                // The "None" entry counts as no flow field, so validation fails with the
                // not-provided message.
                Assert.False(page.Validate());
                Assert.Equal(TextManager.Current["FlowField_NotProvided"], page.ValidationMessage);
            }
        }

        [Fact]
        public void AnUnreadableRunsFileIsKeptWhenTheProjectIsSavedWithNoRuns()
        {
            // A temporary folder serves as both the project folder and the user temporary folder;
            // the finally block deletes it with all its contents.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lb167_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
                project.SetupGet(p => p.FullPath).Returns(System.IO.Path.Combine(folder, "net.prj"));
                // The project path and data set id 7 give the runs file name net.prj_7.lbf used
                // below.
                project.SetupGet(p => p.DomainDataSet.Id).Returns(7);
                project.SetupGet(p => p.NumericPresentationManager).Returns(new NumericPresentationManager());
                Mock<IDomainApplicationModel> app = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
                app.SetupGet(a => a.ProjectManager.CurrentProject).Returns(project.Object);
                app.SetupGet(a => a.Description.LocalUserTemporaryDirectory).Returns(folder);
                // The project's runs file, damaged so that it cannot be read.
                string runs = System.IO.Path.Combine(folder, "net.prj_7.lbf");
                System.IO.File.WriteAllText(runs, "<LoadBuilder");
                LoadBuilderParentFormModel model = new LoadBuilderParentFormModel(app.Object);
                // The warning that the file could not be read is closed as a user would close it.
                using (Timer close = new Timer { Interval = 200 })
                {
                    // Every open form is closed; ToArray copies the collection first because
                    // closing a form changes OpenForms.
                    close.Tick += (sender, e) => { foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
                    close.Start();
                    // The count is read while the timer runs, so a modal warning raised during
                    // this access is closed by the timer; the damaged file yields no runs.
                    Assert.Equal(0, model.LoadBuilderManager.Count);
                }
                // Saving with no runs must leave the damaged file's content as it was.
                model.Save();
                Assert.Equal("<LoadBuilder", System.IO.File.ReadAllText(runs));
            }
            finally
            {
                System.IO.Directory.Delete(folder, true);
            }
        }
    }
}
