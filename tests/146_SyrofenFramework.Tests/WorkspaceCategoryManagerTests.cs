/*
 * Checks that Clear on WorkspaceCategoryManager empties a manager holding three categories: its ID
 * list ends empty and one of the removed names is no longer found.
 */
using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class WorkspaceCategoryManagerTests
    {
        // Clear deletes from the live ID list; no category may stay behind.
        [Fact]
        public void ClearRemovesEveryCategory()
        {
            WorkspaceCategoryManager manager = new WorkspaceCategoryManager(() => null);
            manager.AddCategory("General");
            manager.AddCategory("Geometry");
            manager.AddCategory("Results");

            manager.Clear();

            Assert.Empty(manager.ElementIDs());
            Assert.False(manager.CategoryExists("Geometry"));
        }
    }
}
