/*
 * Fills an embedded model manager with two models, each with a DGN model name and a label, and
 * opens the chooser's form model over them with only an event channel mocked. The list view shows
 * labels by row. SelectedModel follows the list view's Position and starts at the first row.
 */
using Moq;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application.Import.DGN;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // Choosing one of a drawing file's embedded models: the chooser lists the models by label and
    // hands back the model of the row the user last selected.
    public class DGNEmbeddedModelChooserTests
    {
        [Fact]
        public void TheChooserListsTheModelsByLabelAndReturnsTheSelectedRowsModel()
        {
            DGNEmbeddedModelElementManager models = new DGNEmbeddedModelElementManager();
            string[,] data = { { "Model1", "Existing network" }, { "Model2", "Proposed network" } };
            for (int i = 0; i < 2; i++)
            {
                // Each model is added with an empty argument array and then given its name and
                // label.
                DGNEmbeddedModelElement model = (DGNEmbeddedModelElement)models.Add(new object[0]);
                model.DGNModelName = data[i, 0];
                model.Label = data[i, 1];
            }

            Mock<IApplicationModel> application = new Mock<IApplicationModel>();
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());

            using (DGNEmbeddedModelFormModel chooser = new DGNEmbeddedModelFormModel(application.Object, models))
            {
                Assert.Equal("Proposed network", chooser.ListViewModel.GetRowLabelAt(1));
                // With no position set yet, the first row's model is the selected one.
                Assert.Equal("Model1", chooser.SelectedModel.DGNModelName);

                // Moving Position alone, with no other call, must change SelectedModel.
                chooser.ListViewModel.Position = 1;

                Assert.Equal("Model2", chooser.SelectedModel.DGNModelName);
            }
        }
    }
}
