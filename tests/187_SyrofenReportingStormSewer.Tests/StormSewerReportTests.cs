/*
 * Build a fresh SQLite storm-sewer model in a temporary folder and fake the project and the
 * query-report state. Then write a report definition whose scenario element names the active
 * scenario, and read it back through ReportProvider with the storm-sewer section factory.
 * Fake.Returns binds a member name to a value, with get_ for property getters, and On binds a name
 * to a callback. The test checks each section's type and the values it draws from the model and
 * the fakes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Reporting.StormSewer.Tests
{
    /// <summary>
    /// A custom report definition read for a storm-sewer model (139) through the report provider
    /// with the storm-sewer section factory, as the product's custom report action hands it on.
    /// </summary>
    public class StormSewerReportTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "187-reports-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();
        private readonly IDomainDataSet m_dataSet;
        private readonly Fake<IDomainProject> m_project = new Fake<IDomainProject>();
        private readonly Fake<IQueryReportApplicationState> m_state = new Fake<IQueryReportApplicationState>();

        public StormSewerReportTests()
        {
            Directory.CreateDirectory(m_folder);
            // The file name is set before Create. The storm-sewer dataset type is added inside a
            // schema edit, and the dataset is read only after that.
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_folder, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            m_dataSet = m_source.StormSewerDomainDataSet;
            // The project fake hands out the model's dataset and options that use label-only
            // element identifiers.
            m_project.Returns("get_DomainDataSet", m_dataSet);
            m_project.Returns("get_Options", new Fake<IProjectOptions>().Returns("get_ElementIdentifierFormat", ElementIdentifierFormat.LabelOnly).Object);
        }

        public void Dispose()
        {
            // Only an open source is closed, and that happens before the folder holding its file
            // is deleted.
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_folder, true);
        }

        private IList<IReportDefinitionSection> Sections(string scenarioContent)
        {
            string file = Path.Combine(m_folder, "report.xml");
            // Each child of the scenario element becomes one section, in order, so three elements
            // give three sections. The file is rewritten on every call.
            File.WriteAllText(file, "<report><scenario scenarioid=\"" + m_dataSet.ScenarioManager.ActiveScenarioID + "\">" + scenarioContent + "</scenario></report>");
            IReportDefinitionSectionFactory factory = new StormSewerReportDefinitionSectionFactory(m_project.Object, m_state.Object);
            return new ReportProvider(m_project.Object, factory, false).GetReport(file).ReportSections;
        }

        private void SetConduit(int id, bool active, int shape)
        {
            // The topology flag decides whether the conduit is counted, and the shape decides
            // which shape row counts it.
            IDomainElementManager conduits = m_dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            ((IEditField)conduits.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(id, active);
            ((IEditField)conduits.DomainElementField("ConduitShape", "Physical")).SetValue(id, shape);
        }

        private static string Item(IReportDefinitionSection section, string label)
        {
            // First throws if no item has the label, which fails the test.
            return ((IReportDetailsSection)section).SectionItems.First(item => item.DisplayLabel == label).Value;
        }

        [Fact]
        public void StormSewerDefinitionGivesItsScenarioSummaryNetworkInventoryAndPressurePipeInventory()
        {
            IDomainElementManager conduits = m_dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // This adds two active conduits, one circular and one box, and one inactive circular
            // conduit.
            SetConduit(conduits.Add(), true, (int)ConduitShapeEnum.CircularConduitType);
            SetConduit(conduits.Add(), true, (int)ConduitShapeEnum.BoxConduitType);
            SetConduit(conduits.Add(), false, (int)ConduitShapeEnum.CircularConduitType);
            // The product's pressure pipe table, with two rows.
            m_state.On("QueryPressurePipeInventory", args => new Fake<ITableEditorModel>().Returns("get_Count", 2).Object);

            IList<IReportDefinitionSection> sections = Sections("<scenariosummary/><networkinventory/><pressurepipeinventory/>");

            // The sections come back in the order of the definition's elements.
            Assert.Equal(3, sections.Count);
            Assert.IsType<StormSewerScenarioSummarySection>(sections[0]);
            IScenario activeScenario = (IScenario)m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID);
            // The summary shows the labels of the active scenario's Physical and SCADA
            // alternatives.
            Assert.Equal(m_dataSet.AlternativeManager("Physical").Element(activeScenario.AlternativeID("Physical")).Label, Item(sections[0], "Physical"));
            Assert.Equal(m_dataSet.AlternativeManager("Scada").Element(activeScenario.AlternativeID("Scada")).Label, Item(sections[0], "SCADA"));

            // Inactive conduits are not counted; the shapes are counted under the conduits.
            Assert.Equal(SectionType.StormSewerNetworkProperties, sections[1].SectionType);
            IList<IReportField> inventory = ((IReportDetailsSection)sections[1]).SectionItems;
            // The conduit row is found by its label and counts the 2 active conduits. The next two
            // rows hold one each, because the inactive circular conduit is left out.
            int conduitRow = inventory.ToList().FindIndex(item => item.DisplayLabel == "Conduit");
            Assert.Equal("2", inventory[conduitRow].Value);
            Assert.Equal("1", inventory[conduitRow + 1].Value);
            Assert.Equal("1", inventory[conduitRow + 2].Value);

            // The pressure pipe section is built from the state fake's two-row table and takes its
            // title from the text resources.
            Assert.IsType<GenericCollectionReportSection>(sections[2]);
            Assert.Equal(TextManager.Current["hr_PressurePipeInventoryTitle"], sections[2].SectionTitle);
        }
    }
}
