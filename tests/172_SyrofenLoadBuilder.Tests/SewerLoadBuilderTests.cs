/*
 * xUnit makes a new instance for each test, so the constructor builds a fresh sewer model, monitor
 * shapefile and input context every time. Dispose releases the layers and model and deletes the
 * folder. One test drives the real wizard form page by page, clicking Next and searching its
 * controls. The other runs the flow-monitoring method directly and exports its loads to a text
 * file. Both use product 11, whose manager creates the SWRC class, and both expect the 9 L/s
 * monitor flow to become 3 L/s at each of the three manholes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.DWNetworkParserBuilder.Tests;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.Sewer.Support;
using Syrofen.LoadBuilder.StormSewer.Application;
using Syrofen.LoadBuilder.StormSewer.Domain;
using Syrofen.LoadBuilder.StormSewer.Forms;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.LoadBuilder.StormSewer.Tests
{
    /// <summary>
    /// The sewer load builder as the storm-sewer product's load-builder action (204) opens it: on a
    /// sewer model of three manholes on a line to an outfall, with a flow monitor by the third.
    /// </summary>
    public class SewerLoadBuilderTests : IMessageHandler, IDisposable
    {
        /// <summary>
        /// Collects every warning shown through ShowWarning. The wizard test requires it to stay
        /// empty after the run and at the last page.
        /// </summary>
        private readonly List<string> m_warnings = new List<string>();
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "lb172_" + Guid.NewGuid().ToString("N"));
        private readonly SewerModel m_model = new SewerModel();
        private readonly StandardDataSet m_layers = new StandardDataSet();
        private readonly int[] m_manholes;
        private readonly string m_monitors;
        private readonly InputDataContext m_context;
        private readonly Mock<IProjectApplicationModel> m_app = new Mock<IProjectApplicationModel> { DefaultValue = DefaultValue.Mock };

        public void ShowWarning(string message) { m_warnings.Add(message); }

        public SewerLoadBuilderTests()
        {
            Directory.CreateDirectory(m_folder);
            // Manholes sit at x = 0, 100 and 200 and the outfall at 300, chained by conduits in
            // that order.
            m_manholes = new[] { m_model.AddNode(DomainElementType.ManholeElementManager, 0), m_model.AddNode(DomainElementType.ManholeElementManager, 100), m_model.AddNode(DomainElementType.ManholeElementManager, 200) };
            int outfall = m_model.AddNode(DomainElementType.OutfallElementManager, 300);
            m_model.AddConduit(m_manholes[0], m_manholes[1]);
            m_model.AddConduit(m_manholes[1], m_manholes[2]);
            m_model.AddConduit(m_manholes[2], outfall);

            // The manholes' type label, which the layer dialog names their layer by (the made
            // schema leaves it empty).
            DataSourceBase source = (DataSourceBase)m_model.DataSet.DomainDataSetManager.DataSource;
            // A type's label can only be changed inside a schema edit.
            source.BeginSchemaEdit();
            m_model.DataSet.DomainDataSetType().DomainElementType((int)DomainElementType.ManholeElementManager).Label = "Manhole";
            source.EndSchemaEdit();

            m_monitors = Path.Combine(m_folder, "monitors.shp");
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(m_monitors, new DBFFieldInfo[] { new DBFFieldInfo("FLOW", DBFFieldType.Float) }, true, ShapeType.Point);
            writer.AddRecordBegin();
            writer.WriteFieldData(9.0, "FLOW");
            writer.WritePointGeometry(new GeometryPoint(205, 5));
            writer.AddRecordEnd();
            writer.Close();

            // As the product's open-load-builder action does (204).
            LoadBuilderLibrary.SetDataToolsType(typeof(StandardDataTools));
            LoadBuilderLibrary.SetActiveDomainDataSet(m_model.DataSet);
            LoadBuilderLibrary.SetDisplayLengthUnit(LengthUnit.Meters);
            // The context is built only after the library's active data set and length unit are
            // set.
            m_context = new InputDataContext(m_model.DataSet, m_layers, false, m_app.Object, null);
            m_context.SetDemandDomainElementTypeIDs(new HmIDCollection(new[] { (int)DomainElementType.ManholeElementManager }),
                new HmIDCollection(new[] { (int)DomainElementType.ConduitElementManager }));
        }

        public void Dispose()
        {
            m_layers.Dispose();
            m_model.Dispose();
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Depends on the Manhole label set in the constructor.
        /// </summary>
        private string ManholeLayer
        {
            get { return "Manhole\\" + TextManager.Current["hlcdd.info.AllElements"]; }
        }

        /// <summary>
        /// Casts to a demand result, so it throws if the run produced another result type. It then
        /// totals each node's entries in the given order.
        /// </summary>
        private static double[] Loads(LoadBuildResult result, int[] nodes)
        {
            LoadBuildDemandResult demands = (LoadBuildDemandResult)result;
            return nodes.Select(n => demands.NodeDemandResults.Where(p => p.NodeID == n).Sum(p => p.Demand)).ToArray();
        }

        /// <summary>
        /// Gives access to the form's Next button. DoEvents after the click lets queued window
        /// messages run, so the next page is shown before it is read.
        /// </summary>
        private sealed class Wizard : SyrofenWizardForm
        {
            public Wizard(SyrofenWizardFormModel model) : base(model, 16) { }
            public void Next() { m_buttonNext.PerformClick(); System.Windows.Forms.Application.DoEvents(); }
        }

        /// <summary>
        /// Walks the control tree depth first, each parent before its children, so controls nested
        /// in pages and group boxes are found.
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
        public void TheSewerWizardsFlowMonitoringChoiceSpreadsTheMonitoredFlowOverTheManholes()
        {
            // Registers formatters for flow, coefficient and plain numbers, each fixed-point with
            // two decimals, for the list model and every page model.
            NumericPresentationManager npm = new NumericPresentationManager();
            npm.AddFormatter(new NumericFormatter(1, "flow", Unit.LitersPerSecond, "f", 2));
            npm.AddFormatter(new NumericFormatter(2, "coefficient", Unit.UnitlessUnit, "f", 2));
            npm.AddFormatter(new NumericFormatter(3, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number), Unit.UnitlessUnit, "f", 2));
            // Product 11 runs its flow monitoring through the SWRC engine (062).
            LoadBuilderSewerManager manager = new LoadBuilderSewerManager(16, 11);
            LoadBuilderManagerListViewModel list = new LoadBuilderManagerListViewModel(manager, npm);
            list.ActiveLoadBuilderMethodForNewRuns = LoadBuilderMethods.FlowMonitoringDistribution;

            // Kept in a variable so the control model that the input page creates for the chosen
            // method can be read later.
            LoadBuilderSewerMethodInputDataWizardPageModel inputPage = new LoadBuilderSewerMethodInputDataWizardPageModel(this, list, m_context, manager, npm);
            Wizard wizard = new Wizard(new SyrofenWizardFormModel("LoadBuilderWizardFormModel", m_app.Object));
            // Page indexes: 0 methods, 1 input data, 2 calculation summary, 3 results preview, 4
            // completion.
            wizard.AddPages(new WizardPage[] {
                new LoadBuilderSewerMethodsWizardPage(new LoadBuilderMethodsPageModel(this, list, m_context, manager, npm)),
                new LoadBuilderSewerMethodInputDataWizardPage(inputPage),
                new CalculationSummaryWizardPage(new CalculationSummaryPageModel(this, list, m_context, manager, npm)),
                new CalculationResultsPreviewWizardPage(new StormSewerCalculationResultsPreviewPageModel(this, list, m_context, manager, npm)),
                new LoadBuilderSewerCompleteWizardPage(new LoadBuilderSewerCompletePageModel(this, list, m_context, manager, npm, new HtmlHelp("LoadBuilder.chm"), "SewerModel")),
            });
            // Showing the form and pumping messages creates the first page's controls before they
            // are searched.
            wizard.Show();
            System.Windows.Forms.Application.DoEvents();
            // The sewer methods page adds flow monitoring distribution after the allocation methods.
            ListView methods = Controls(wizard).OfType<ListView>().First(v => v.Visible);
            methods.Items[methods.Items.Count - 1].Selected = true;
            wizard.Next();
            Assert.Equal(1, wizard.ActivePageIndex);
            // IsType confirms the input page built the flow-monitoring control model and returns
            // it typed.
            FlowMonitoringDistributionPageControlModel page = Assert.IsType<FlowMonitoringDistributionPageControlModel>(inputPage.WizardPageControlModel);
            // The page shows its manhole layer above its monitor layer, each with its label.
            Assert.Contains(Controls(wizard).OfType<Label>(), l => l.Visible && l.Text == "Manhole Layer:");
            Assert.Contains(Controls(wizard).OfType<Label>(), l => l.Visible && l.Text == "Flow Monitor Layer:");
            GroupBox manholes = Controls(wizard).OfType<GroupBox>().Single(g => g.Name == "groupBoxManholeArea");
            GroupBox monitors = Controls(wizard).OfType<GroupBox>().Single(g => g.Name == "groupBoxBillingMeterData");
            Assert.Equal(new[] { "Manholes", "Flow Monitors" }, new[] { manholes.Text, monitors.Text });
            Assert.True(manholes.Bottom <= monitors.Top);
            // Inputs are set on the page's model rather than typed into its controls. The proxy
            // wraps the same local shapefile path.
            page.FlowMonitoringModel.NodesLayer = ManholeLayer;
            page.FlowMonitoringModel.NodeIDField = "ElementID";
            page.FlowMonitoringModel.FlowMonitoringLayer = m_monitors;
            page.FlowMonitoringModel.FlowMonitoringLayerProxy = new LocalFileProxy(m_monitors, false);
            page.FlowMonitoringModel.UsageField = "FLOW";
            page.FlowMonitoringModel.UsageFieldFlowUnit = Unit.LitersPerSecond;
            // Leaving the input page runs the method, so its results are checked on the summary
            // page.
            wizard.Next();
            Assert.Empty(m_warnings);
            Assert.Equal(2, wizard.ActivePageIndex);
            // The manager's first element is the method this run created.
            Assert.IsType<SWRCFlowMonitoringDistribution>(manager.ElementAt(0));
            Assert.Equal(new[] { 3.0, 3, 3 }, Loads(list.LoadBuildResults, m_manholes));
            // Two more Next clicks pass the preview and reach the completion page.
            wizard.Next();
            wizard.Next();
            Assert.Equal(4, wizard.ActivePageIndex);
            Assert.Empty(m_warnings);
            wizard.Close();
        }

        [Fact]
        public void TheManholeLoadsAreExportedInTheSewerLoadingFormat()
        {
            // The model's patterns, which the format writes before the loads.
            DataSourceBase source = (DataSourceBase)m_model.DataSet.DomainDataSetManager.DataSource;
            // The pattern types from PatternSchema.txt in this assembly are added inside a schema
            // edit before any pattern is created.
            source.BeginSchemaEdit();
            DomainDataSetTypeSchema.AddTypes(m_model.DataSet.DomainDataSetType(), GetType().Assembly, "PatternSchema.txt", null);
            source.EndSchemaEdit();
            ISupportElementManager patterns = m_model.DataSet.SupportElementManager(50);
            // One pattern, Diurnal, with multiplier 1.0 at time 0 and 1.5 at time 6, which the
            // export writes as the pattern line below.
            int pattern = patterns.Add();
            ((IEditField)patterns.ModelingElementField("Label")).SetValue(pattern, "Diurnal");
            IEditField curveField = (IEditField)patterns.SupportElementField("PatternCurve");
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(pattern);
            foreach (double[] point in new[] { new[] { 0, 1.0 }, new[] { 6, 1.5 } })
            {
                int row = curve.Add();
                ((IEditField)curve.Field("PatternCurve_TimeFromStart")).SetValue(row, point[0]);
                ((IEditField)curve.Field("PatternCurve_Multiplier")).SetValue(row, point[1]);
            }
            // The edited curve list is written back to the pattern's field once its rows are
            // added.
            curveField.SetValue(pattern, curve);
            // Labels MH-1 to MH-3 go to the manholes at x = 0, 100 and 200 and name them in the
            // export.
            for (int i = 0; i < m_manholes.Length; i++)
                ((IEditField)patterns.ModelingElementField("Label")).SetValue(m_manholes[i], "MH-" + (i + 1));

            LoadBuilderSewerManager manager = new LoadBuilderSewerManager(16, 11);
            manager.ActiveLoadBuilderMethodForNewRuns = LoadBuilderMethods.FlowMonitoringDistribution;
            SWRCFlowMonitoringDistribution method = (SWRCFlowMonitoringDistribution)manager.Elements()[manager.Add()];
            method.NodesLayer = ManholeLayer;
            method.NodeIDField = "ElementID";
            method.FlowMeterLayer = m_monitors;
            method.UsageField = "FLOW";
            method.UsageFieldFlowUnit = UnitConversionManager.UnitIndex.LitersPerSecond;
                        // Runs with no progress display and this class as message handler.
                        LoadBuildResult result = manager.Run(method, m_context, this, new NullProgressIndicator());

            string file = Path.Combine(m_folder, "loads.txt");
            new SewerCADLoadingFormatExporter(m_model.DataSet, result).Export(file);
            // The loads (3 L/s each) are written in gpm, the units the options section names.
            string[] lines = File.ReadAllLines(file);
            // The regex drops the load value before each quoted load type. This compares section
            // layout and order, MH-3 first, without the numbers.
            Assert.Equal(new[] {
                "[Variable Increment Patterns]",
                "\"Diurnal\"   0 1   6 1.5",
                "[Sanitary Pattern Loads]",
                "\"MH-3\" \"Fixed\"",
                "\"MH-2\" \"Fixed\"",
                "\"MH-1\" \"Fixed\"",
                "[Options]",
                "Flow Units = gpm" }, lines.Select(l => System.Text.RegularExpressions.Regex.Replace(l, " [0-9.]+ \"", " \"")));
            // The three load lines are checked separately: 3 L/s at about 15.850 gpm per L/s is
            // 47.551. Invariant parsing keeps the check independent of the thread's culture.
            Assert.All(lines.Skip(3).Take(3), l => Assert.Equal(47.551, Math.Round(double.Parse(l.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture), 3)));
            // An export never overwrites a file already there.
            Assert.Throws<IOException>(() => new SewerCADLoadingFormatExporter(m_model.DataSet, result).Export(file));
        }
    }
}
