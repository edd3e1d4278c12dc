using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class WorkspaceFieldTests
    {
        // A cloned field (a workspace copied or restored) must find its rules by id, so a rule can be removed there.
        [Fact]
        public void CloneKeepsItsRulesFindableById()
        {
            WorkspaceField field = new WorkspaceField(1, 2, "Diameter", "Diameter", "Pipe", "Physical", "Physical", string.Empty, string.Empty, "Physical", 0, null);
            int ruleId = field.AddRule();

            WorkspaceField clone = (WorkspaceField)field.Clone();
            clone.RemoveRule(ruleId);

            Assert.Empty(clone.FieldVisibilityRules);
            Assert.Single(field.FieldVisibilityRules);
        }
    }
}
