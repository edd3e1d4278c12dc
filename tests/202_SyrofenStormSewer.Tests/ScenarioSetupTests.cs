/*
 * Tests scenario setup on a fresh storm-sewer model. The first test drives ScenarioSetupCreator
 * directly with two renamed return events and checks the four scenarios' labels, parents and
 * rainfall and physical alternatives. The second test goes through ScenarioSetupFormModel in
 * post-development-only mode and checks that the pre-development prefix is read only and that only
 * post-development scenarios are made. Each test opens its own model in its own temporary
 * directory; the directory is created in the constructor and deleted, with everything in it, in
 * Dispose.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Moq;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.ScenarioSetup;
using Syrofen.StormSewer.EditorModel.ScenarioSetup;
using Syrofen.StormSewer.Support.ScenarioSetup;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The scenario setup of a new storm-sewer model (ScenarioSetupCreator, which the scenario setup
    /// dialog runs): one pre-development and one post-development scenario family, each with a
    /// scenario per return event under the first one, the return events' rainfall alternatives
    /// shared by both families, and the post-development alternatives copies of the pre-development
    /// ones.
    /// </summary>
    public class ScenarioSetupTests : IDisposable
    {
        /// <summary>
        /// The directory name is unique for each test instance, so the fixed model file name inside
        /// it never collides.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202ss_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Not readonly: NewModel assigns it, and until then it is null, which is why Dispose
        /// checks for null before closing.
        /// </summary>
        private StormSewerDataSource m_source;

        public ScenarioSetupTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            // A recursive delete removes the model file along with the directory.
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void PreAndPostDevelopmentScenariosAreMadeForEachReturnEvent()
        {
            IDomainDataSet dataSet = NewModel();
            // The base scenario and its physical alternative are recorded before creation, so the
            // test can tell afterwards which scenario was reused and which alternative was copied.
            int baseScenario = dataSet.ScenarioManager.ActiveScenarioID;
            int basePhysical = ((IScenario)dataSet.ScenarioManager.Element(baseScenario)).AlternativeID((int)AlternativeType.PhysicalAlternative);
            ScenarioSetupElement setup = new ScenarioSetupElement();
            setup.PreDevPrefix = "Pre";
            setup.PostDevPrefix = "Post";
            // Two return events are added before any are renamed. The default label of the second
            // (index 1) is Return Event 2, so default names count from 1.
            setup.ReturnEventManager.Add();
            setup.ReturnEventManager.Add();
            Assert.Equal("Return Event 2", setup.ReturnEventManager.SupportedFields()[0].GetValue(1));
            IEditField returnEvent = (IEditField)setup.ReturnEventManager.SupportedFields()[0];
            returnEvent.SetValue(0, "2 Year");
            returnEvent.SetValue(1, "10 Year");

            // The test expects Create to return false for this setup.
            Assert.False(new ScenarioSetupCreator(dataSet, setup).Create(true, null));

            HmIDCollection scenarios = dataSet.ScenarioManager.ElementIDs();
            // Four scenarios: two families times two return events. The checks below take the
            // pre-development scenarios as the first two ids and the post-development ones as the
            // last two.
            Assert.Equal(4, scenarios.Count);
            IField label = dataSet.ScenarioManager.ModelingElementField("Label");
            Assert.Equal(new object[] { "Pre 2 Year", "Pre 10 Year", "Post 2 Year", "Post 10 Year" },
                new[] { label.GetValue(scenarios[0]), label.GetValue(scenarios[1]), label.GetValue(scenarios[2]), label.GetValue(scenarios[3]) });
            IScenario pre2 = (IScenario)dataSet.ScenarioManager.Element(scenarios[0]);
            IScenario pre10 = (IScenario)dataSet.ScenarioManager.Element(scenarios[1]);
            IScenario post2 = (IScenario)dataSet.ScenarioManager.Element(scenarios[2]);
            IScenario post10 = (IScenario)dataSet.ScenarioManager.Element(scenarios[3]);
            // The first pre-development scenario is the model's existing base scenario, not a new
            // one.
            Assert.Equal(baseScenario, pre2.Id);
            // Later return events are children of their family's first scenario. The parent of the
            // first post-development scenario is not checked.
            Assert.Equal(pre2.Id, pre10.ParentID);
            Assert.Equal(post2.Id, post10.ParentID);

            // Each return event has its own rainfall alternative, which both families use.
            IField rainfallLabel = dataSet.AlternativeManager("RainfallRunoff").ModelingElementField("Label");
            // Each rainfall alternative is labelled with its return event's name, without the
            // family prefix.
            Assert.Equal("2 Year", rainfallLabel.GetValue(pre2.AlternativeID("RainfallRunoff")));
            Assert.Equal("10 Year", rainfallLabel.GetValue(pre10.AlternativeID("RainfallRunoff")));
            Assert.Equal(pre2.AlternativeID("RainfallRunoff"), post2.AlternativeID("RainfallRunoff"));
            Assert.Equal(pre10.AlternativeID("RainfallRunoff"), post10.AlternativeID("RainfallRunoff"));

            // The pre-development family keeps the model's physical alternative; the post-development
            // one gets a copy of it, and the later return events inherit their family's.
            int physical = (int)AlternativeType.PhysicalAlternative;
            // Reads labels through the physical alternative manager, so the Pre prefix check below
            // applies to the base model's own physical alternative.
            IField physicalLabel = dataSet.AlternativeManager(physical).ModelingElementField("Label");
            Assert.Equal(basePhysical, pre2.AlternativeID(physical));
            Assert.Equal(basePhysical, pre10.AlternativeID(physical));
            Assert.NotEqual(basePhysical, post2.AlternativeID(physical));
            Assert.Equal(post2.AlternativeID(physical), post10.AlternativeID(physical));
            Assert.StartsWith("Post ", (string)physicalLabel.GetValue(post2.AlternativeID(physical)));
            // The existing physical alternative is relabelled with the pre-development prefix, not
            // left as it was.
            Assert.StartsWith("Pre ", (string)physicalLabel.GetValue(basePhysical));
        }

        [Fact]
        public void TheDialogsFormModelRunsTheCreatorForPostDevelopmentOnly()
        {
            IDomainDataSet dataSet = NewModel();
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.NumericPresentationManager).Returns(NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters()));
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            // Each property the form model reads is given a real channel or a mock, because unset
            // properties of a loose mock return null.
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            application.Setup(a => a.UserInterface).Returns(new Mock<IUserInterface>().Object);

            ScenarioSetupFormModel model = new ScenarioSetupFormModel(application.Object);
            ScenarioSetupElementEditorModel setup = model.ScenarioSetupEditorModel;
            // Commit is needed to push the bound values into the setup element before the
            // read-only state is checked.
            setup.BindingFieldDefinitionNamed("ScenarioCreationType").Value = (int)ScenarioCreationTypeEnum.PostOnly;
            setup.BindingFieldDefinitionNamed("PostDevPrefix").Value = "Post";
            setup.Commit();
            // With no pre-development scenarios the pre-development prefix is read only.
            Assert.True(setup.BindingFieldDefinitionNamed("PreDevPrefix").ReadOnly);
            // The post-development prefix stays editable in post-only mode.
            Assert.False(setup.BindingFieldDefinitionNamed("PostDevPrefix").ReadOnly);
            // Two return events are added with their default names and committed before scenarios
            // are made.
            model.ReturnEventTableModel.AddNew();
            model.ReturnEventTableModel.AddNew();
            model.ReturnEventTableModel.Commit();

            // As with the creator, the test expects false from CreateScenarios.
            Assert.False(model.CreateScenarios(true));

            HmIDCollection scenarios = dataSet.ScenarioManager.ElementIDs();
            IField label = dataSet.ScenarioManager.ModelingElementField("Label");
            // Labels are the post-development prefix, a space, and the default return event name.
            // No Pre labels appear because the mode is post only.
            Assert.Equal(new object[] { "Post Return Event 1", "Post Return Event 2" },
                new[] { label.GetValue(scenarios[0]), label.GetValue(scenarios[1]) });
        }

        /// <summary>
        /// Each call makes a new data source for a file named model.sqlite in the test's directory,
        /// and stores it in m_source for Dispose.
        /// </summary>
        private IDomainDataSet NewModel()
        {
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }
    }
}
