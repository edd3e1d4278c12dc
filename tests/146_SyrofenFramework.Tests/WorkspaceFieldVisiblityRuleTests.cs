using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class WorkspaceFieldVisiblityRuleTests
    {
        // A rule read from storage has only its stored names until Initialize sets its field; a copy must keep them.
        [Fact]
        public void CloneBeforeInitializeKeepsTheStoredNames()
        {
            WorkspaceFieldVisiblityRule rule = new WorkspaceFieldVisiblityRule(7);
            rule.Name = "Diameter";
            rule.DomainElementTypeName = "Pipe";
            rule.AlternativeTypeName = "Physical";
            rule.ResultRecordTypeName = string.Empty;
            rule.NumericalEngineTypeName = string.Empty;
            rule.FieldDataType = FieldDataType.Real;

            WorkspaceFieldVisiblityRule copy = (WorkspaceFieldVisiblityRule)rule.Clone();

            Assert.Equal("Diameter", copy.Name);
            Assert.Equal("Pipe", copy.DomainElementTypeName);
            Assert.Equal("Physical", copy.AlternativeTypeName);
            Assert.Equal(FieldDataType.Real, copy.FieldDataType);
        }
    }
}
