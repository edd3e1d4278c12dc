using System.Collections;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Storage.Oracle.Support;
using Xunit;

namespace Bentley.EngineeringContent.Storage.Oracle.Support.Tests
{
    public class ThemeCacheTests
    {
        // A theme's colour column is found among a table's hidden columns, whatever the case of the
        // table name, and is then added to a query over the theme's geometry column.
        [Fact]
        public void ThemeColourColumnIsAddedToQuery()
        {
            ThemeCache cache = new ThemeCache();
            cache.Add(new Theme("gis", "PARCEL_THEME", "", "Parcels", "GEOM", "SDO_GEOMETRY",
                "<theme xmlns=\"urn:vis3d\" themeType=\"SDO_GEOMETRY\"><defaultStyle><color><valueColumn>COLOR</valueColumn></color></defaultStyle></theme>"));

            ECColumnInfo color = new ECColumnInfo("gis.Parcels", "COLOR", ECRelationalDataTypes.RELDATATYPE_String);
            color.IsHidden = true;
            cache.Associate("gis.Parcels", new ArrayList { color });

            IList query = new ArrayList { new ECColumnInfo("gis.Parcels", "GEOM", ECRelationalDataTypes.RELDATATYPE_Geometry) };
            Assert.Equal(1, cache.AddThemeColumns(query, "gis.Parcels", true, false, false, false));
            Assert.Equal("COLOR", ((IECColumnDefinition)query[1]).ColumnName);
        }
    }
}
