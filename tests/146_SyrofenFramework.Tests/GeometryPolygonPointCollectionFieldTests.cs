/*
 * Checks that the field gives a new default collection on each read. An entry added to one
 * returned collection does not show in the next read, which still counts one.
 */
using Syrofen.Framework.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class GeometryPolygonPointCollectionFieldTests
    {
        [Fact]
        public void EditingOneDefaultPolygonLeavesTheNextDefaultUnchanged()
        {
            GeometryPolygonPointCollectionField field = new GeometryPolygonPointCollectionField(null);
            GeometryPolygonPointCollection first = (GeometryPolygonPointCollection)field.DefaultValue;
            first.Add();

            Assert.Equal(1, ((GeometryPolygonPointCollection)field.DefaultValue).Count);
        }
    }
}
