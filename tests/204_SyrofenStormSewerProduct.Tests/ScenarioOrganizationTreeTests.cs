using System.Linq;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The scenario wizard's organization tree (ScenarioOrganizationTreeEditorModel's roots): a root asked for its
    // children again, as the tree view does on a refresh, gives the same children.
    public class ScenarioOrganizationTreeTests
    {
        [Fact]
        public void ARootGivesTheSameChildrenEachTimeItIsAsked()
        {
            ScenarioOrganizationTreeNodeModel root = new ScenarioOrganizationTreeNodeModel(
                (int)ScenarioOrganizationType.ProfileReturnPeriod, 1, null, "Return period 1 - Duration 1", 1, 1);

            string[] first = root.GetChildren().Select(c => ((ScenarioOrganizationTreeNodeModel)c).Label).ToArray();
            string[] again = root.GetChildren().Select(c => ((ScenarioOrganizationTreeNodeModel)c).Label).ToArray();

            Assert.Equal(new[] { "Return period 1 - Duration 2", "Return period 1 - Duration 3",
                "Return period 1 - Duration 4", "Return period 1 - Duration 5" }, first);
            Assert.Equal(first, again);
        }
    }
}
