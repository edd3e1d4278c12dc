using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class QueryRootTreeNodeModelTests
    {
        // The query tree builds its roots with whatever manager it has, which may be none.
        [Fact]
        public void ARootWithoutAManagerReportsCollapsed()
        {
            var root = new QueryRootTreeNodeModel(null, QueryNodeType.Root, -1, null, "Project");

            root.Expanded = true;

            Assert.False(root.Expanded);
        }
    }
}
