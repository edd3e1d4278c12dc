using Bentley.EngineeringContent.Utility;
using Xunit;

namespace Bentley.EngineeringContent.Storage.Oracle.Tests
{
    public class XmlUtilityTests
    {
        // A read-only XmlUtility still gives back an element's XML, as a writable one does.
        [Fact]
        public void ReadOnlyGetElementGivesTheElement()
        {
            XmlUtility xml = new XmlUtility("<config><server name=\"db1\">on</server></config>", true);
            Assert.Equal("<server name=\"db1\">on</server>", xml.GetElement("server"));
        }
    }
}
