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

            Assert.Equal("select TEXTURE from PARCEL_STYLE where PARCEL_ID = :1 and ZONE = :2", identifier.GetSelectStatement());
            Assert.Equal("update PARCEL_STYLE set TEXTURE = EMPTY_BLOB() where PARCEL_ID = :1 and ZONE = :2 returning TEXTURE into :0",
                identifier.GetUpdateStatement(false));
        }

        // A key value with a quote, such as an owner named O'Brien, is passed as a parameter and
        // not written into the statement.
        [Fact]
        public void KeyValueWithQuoteIsAParameter()
        {
            ThematicValueIdentifier identifier = new ThematicValueIdentifier(
                "<V T=\"PARCEL_STYLE\" C=\"TEXTURE\"><K N=\"OWNER\" V=\"'O'Brien'\" /></V>");

            Assert.Equal("select TEXTURE from PARCEL_STYLE where OWNER = :1", identifier.GetSelectStatement());
            Assert.Equal("O'Brien", identifier.KeyValues["OWNER"]);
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
