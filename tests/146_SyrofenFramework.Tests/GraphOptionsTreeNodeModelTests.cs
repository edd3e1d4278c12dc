using System.Collections;
using Syrofen.Framework.EditorModel;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class GraphOptionsTreeNodeModelTests
    {
        // The graph options trees find a node again by comparing it with the nodes they rebuild.
        [Fact]
        public void NodesWithElementListsOfDifferentLengthDoNotMatch()
        {
            var empty = new GraphOptionsTreeNodeModel(1, new ArrayList(), "Elements", null);
            var oneElement = new GraphOptionsTreeNodeModel(1, new ArrayList { new object() }, "Elements", null);

            Assert.NotEqual(0, empty.CompareTo(oneElement));
        }
    }
}
