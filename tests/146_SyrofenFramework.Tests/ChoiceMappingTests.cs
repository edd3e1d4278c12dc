/*
 * Checks that two choice mappings built from different arrays with equal contents find the same
 * dictionary entry. This means equality and hash code go by the choices, not by array identity.
 */
using System.Collections.Generic;
using Syrofen.Framework.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class ChoiceMappingTests
    {
        [Fact]
        public void AMappingBuiltFromOtherArraysWithEqualChoicesFindsTheSameDictionaryEntry()
        {
            Dictionary<ChoiceMapping, string> names = new Dictionary<ChoiceMapping, string>();
            names[new ChoiceMapping(new object[] { "Yes", "No" }, new object[] { true, false })] = "boolean";

            // New arrays, equal to the key's arrays only by content.
            ChoiceMapping equal = new ChoiceMapping(new object[] { "Yes", "No" }, new object[] { true, false });

            Assert.True(names.ContainsKey(equal));
        }
    }
}
