using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class WorkspaceManagerTreeTests
    {
        // The workspace panel's tree (opened with each project) shows its manager's label at the root: the root
        // reads it through ILabeled, which the manager declares.
        [Fact]
        public void TheRootNodeShowsItsManagersLabel()
        {
            WorkspaceManager manager = new WorkspaceManager(WorkspaceManagerType.Shared, () => null, true);
            WorkspaceManagerRootTreeNodeModel root = new WorkspaceManagerRootTreeNodeModel(0, manager);

            Assert.Equal(manager.Label, root.Label);
        }
    }
}
