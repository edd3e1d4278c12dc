using System;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The product's editor model factory on a storm-sewer model made through its data source: the
    // property grid it gives for a conduit is the element editor base's, and an edit made through
    // one of its field definitions is stored in the model.
    public class ConduitPropertyGridTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "204-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private IDomainDataSet NewModel()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model204.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.StormSewerDomainDataSet;
        }

        [Fact]
        public void TheConduitPropertyGridStoresAnEditOfManningsN()
        {
            IDomainDataSet dataSet = NewModel();
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            // The active scenario computes with the gravity (GVF rational) solver: its engine type's id, as the store
            // numbers it (139's SetActiveEngineForScenario writes the same).
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("HmiActiveSubNumericalEngine"))
                .SetValue(scenario.CalculationOptionsID("IxsalioProductEngine"), dataSet.DomainDataSetType().NumericalEngineType(StandardProductFilters.GVFRationalSolver).Id);

            // The storm product's application, as the program's start describes it.
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.Description).Returns(ProductizationLibrary.NewStormCADApplicationDescription(
                new Version(10, 0), LicensePlatformType.Standalone, ""));
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.SupportElementEventChannel).Returns(new SupportElementEventChannel());
            application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(m => m.ApplicationModel).Returns(application.Object);
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.ProjectManager).Returns(projects.Object);
            project.Setup(p => p.NumericPresentationManager).Returns(NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters()));
            project.Setup(p => p.UndoManager).Returns(new UndoManager(10));
            project.Setup(p => p.Options).Returns(new Mock<IProjectOptions>().Object);

            StormSewerProductEditorModelFactory factory = new StormSewerProductEditorModelFactory(application.Object);
            IElementEditorModel grid = (IElementEditorModel)factory.PropertyGridEditorModelFor(DomainElementType.ConduitElementManager, conduit, project.Object);

            IDomainFieldDefinition manningsN = (IDomainFieldDefinition)grid.FieldDefinitionNamed("Physical_ManningsN");
            manningsN.SetValue(conduit, 0.015);
            // Leaving the grid's row ends the edit: the model saves it as one undoable action.
            ((DomainElementEditorModelBase)grid).EndEdit();

            IField stored = dataSet.FieldManager.DomainElementField("Physical_ManningsN", "Physical", "Conduit");
            Assert.Equal(0.015, (double)stored.GetValue(conduit), 6);
        }
    }
}
