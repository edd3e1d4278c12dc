/*
 * Bundles the publishing settings and the geospatial schema for one job; the parameterless
 * constructor leaves both null until they are assigned.
 */
using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;
using Syrofen.Domain.DataExchange.IModel.MapMobile.Shared;

namespace Syrofen.Domain.DataExchange.IModel.MapMobile
{
    public class JobInfo
    {
        public JobInfo()
        {
        }


        public JobInfo(PublishingInfo publishingInfo, GeospatialSchema geoSpatialSchema)
        {
            PublishingInfo = publishingInfo;
            GeoSpatialSchema = geoSpatialSchema;
        }


        public PublishingInfo PublishingInfo { get; set; }

        public GeospatialSchema GeoSpatialSchema { get; set; }
    }
}
