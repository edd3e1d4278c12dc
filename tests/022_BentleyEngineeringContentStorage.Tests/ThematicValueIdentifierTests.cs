using System;
using Bentley.EngineeringContent.Storage.Oracle.Support;
using Xunit;

namespace Bentley.EngineeringContent.Storage.Oracle.Support.Tests
{
    public class ThematicValueIdentifierTests
    {
        // A stored thematic value identifier names the table, the column and the keys of one value;
        // the statements that read and write that value select it by all of its keys.
        [Fact]
        public void IdentifierGivesStatementsForItsValue()
        {
            ThematicValueIdentifier identifier = new ThematicValueIdentifier(
                "<V T=\"PARCEL_STYLE\" C=\"TEXTURE\"><K N=\"PARCEL_ID\" V=\"42\" /><K N=\"ZONE\" V=\"'R1'\" /></V>");

            Assert.Equal("select TEXTURE from PARCEL_STYLE where PARCEL_ID = 42 and ZONE = 'R1'", identifier.GetSelectStatement());
            Assert.Equal("update PARCEL_STYLE set TEXTURE = EMPTY_BLOB() where PARCEL_ID = 42 and ZONE = 'R1' returning TEXTURE into :0",
                identifier.GetUpdateStatement(false));
        }

        // An identifier with other attributes than the table and the column is refused.
        [Fact]
        public void IdentifierWithExtraAttributeIsRefused()
        {
            Assert.Throws<ArgumentException>(
                () => new ThematicValueIdentifier("<V T=\"PARCEL_STYLE\" C=\"TEXTURE\" X=\"1\"><K N=\"PARCEL_ID\" V=\"42\" /></V>"));
        }
    }
}
