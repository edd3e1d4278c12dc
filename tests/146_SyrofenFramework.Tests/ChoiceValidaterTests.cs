/*
 * Checks that null fails validation when the second constructor argument is true.
 */
using Syrofen.Framework.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class ChoiceValidaterTests
    {
        [Fact]
        public void ANullValueIsNotAValidChoiceWhenOnlyChoicesAreAllowed()
        {
            ChoiceValidater validater = new ChoiceValidater(new object[] { "Circular", "Box" }, true);

            Assert.False(validater.IsValid(null));
        }
    }
}
