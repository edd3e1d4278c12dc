using Bentley.Geospatial.SpatialReferenceSystems;
using Bentley.Geospatial.SpatialReferenceSystems.MicroStationGCS;
using Bentley.Ogc.SpatialReferenceSystems;
using Xunit;

namespace Bentley.Geospatial.SpatialReferenceSystems.MicroStationGCS.Tests
{
    public class NameConverterTests
    {
        /// <summary>
        /// The GCS library's datum key names map to the authority-independent datum identifiers and back; a datum it
        /// does not name is "other", and projection methods have no independent names in the GCS library.
        /// </summary>
        [Fact]
        public void DatumNamesMapToIndependentIdentifiers()
        {
            ISRSAuthorityIndependentObjectNameConverter converter = new GCSSRSAuthorityIndependentObjectNameConverter();
            Assert.Equal(IOgcHorizontalDatum.OgcHorizontalDatumID.NAD27, converter.GetHorizontalDatumID("nad27"));
            Assert.Equal(IOgcHorizontalDatum.OgcHorizontalDatumID.OTHER_HORIZONTAL_DATUM, converter.GetHorizontalDatumID("OSGB"));
            Assert.Equal(IOgcHorizontalDatum.OgcHorizontalDatumID.OTHER_HORIZONTAL_DATUM, converter.GetHorizontalDatumID("42"));
            Assert.Equal("WGS84", converter.GetHorizontalDatumName(IOgcHorizontalDatum.OgcHorizontalDatumID.WGS84));
            Assert.Equal("LL84", converter.GetWGS84GeographicCRSName());
            Assert.Equal(IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UNDEFINED_PROJECTION, converter.GetProjectionMethodID("TM"));
        }
    }
}
