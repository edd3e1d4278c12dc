/*
 * Checks that a field definition built with a null argument answers false for its per-row
 * read-only and null-when-read-only questions once the delegate that would answer them is set to
 * null.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class FieldDefinitionBaseTests
    {
        [Fact]
        public void AFieldWhoseReadOnlyDelegateIsClearedIsEditable()
        {
            FieldDefinition field = new FieldDefinition(null);
            field.ReadOnlyDelegate = null;

            Assert.False(field.GetReadOnlyAt(0));
        }

        [Fact]
        public void AFieldWhoseNullValueWhenReadOnlyDelegateIsClearedKeepsItsValue()
        {
            FieldDefinition field = new FieldDefinition(null);
            field.ReturnNullValueWhenReadOnlyDelegate = null;

            Assert.False(field.GetNullValueWhenReadOnlyAt(0));
        }
    }
}
