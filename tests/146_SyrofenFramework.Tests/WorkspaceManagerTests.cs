using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class WorkspaceManagerTests
    {
        // Clear walks the live ID list that Delete shrinks; every workspace must go, not every other one.
        [Fact]
        public void ClearRemovesEveryWorkspace()
        {
            WorkspaceManager manager = new WorkspaceManager(WorkspaceManagerType.Project, () => null, true);
            manager.Add(WorkspaceType.Workspace, "One");
            manager.Add(WorkspaceType.Workspace, "Two");
            manager.Add(WorkspaceType.Workspace, "Three");

            manager.Clear();

            Assert.Equal(0, manager.Count);
        }
    }
}
