/*
 * Bundles publishing settings with the geospatial schema into one XML-serializable object; the
 * parameterless constructor leaves both null for deserialization.
 */
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class JobInfo
    {
        public PublishingInfo PublishingInfo { get; set; }
        public GeospatialSchema GeoSpatialSchema { get; set; }
        public JobInfo(){}

        public JobInfo(PublishingInfo publishingInfo, GeospatialSchema geoSpatialSchema)
        {
            this.PublishingInfo = publishingInfo;
            this.GeoSpatialSchema = geoSpatialSchema;
        }
    }
}
