using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class WorkspacePropertyGridCustomizationManagerTests
    {
        // After a customization is deleted, Elements lists only the ones left, with no empty entry.
        [Fact]
        public void DeletedCustomizationLeavesNoEntryInElements()
        {
            WorkspacePropertyGridCustomizationManager manager = new WorkspacePropertyGridCustomizationManager(() => null);
            manager.AddPropertyGridCustomization(30, false);
            manager.AddPropertyGridCustomization(31, false);

            manager.Delete(30);

            Assert.Equal(new int[] { 31 }, manager.ElementIDs().ToArray());
            Assert.NotNull(Assert.Single(manager.Elements()));
        }
    }
}
