/*
 * Builds the request URLs for the map REST service. GetImageryMetaDataURL fills the key and an
 * imagery-set name into a metadata path template and prefixes it with the service address.
 * GetTileURL fills a subdomain, culture and quadkey into a tile URL template taken from the
 * metadata reply. All substitution is plain String.Replace on brace-delimited placeholders.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.Maps.BingMaps
{
    /// <summary>
    /// Utility functions for interacting with Bing Maps REST Services.
    /// </summary>
    internal static class BingMapsRESTServicesLibrary
    {
        private static class BingMapsRESTServicesConstants
        {
            /// <summary>
            /// Both placeholders in this template are filled in by GetImageryMetaDataURL: the key
            /// first, then the imagery-set name.
            /// </summary>
            public static readonly string IMAGERY_METADATA_URI =
                @"REST/V1/Imagery/Metadata/"
                + MetadataURLPlaceholders.PARAMETER_IMAGERYSET
                + "?incl=ImageryProviders&key=" + MetadataURLPlaceholders.PARAMETER_KEY;

            /// <summary>
            /// The map service's address, before IMAGERY_METADATA_URI; the environment variable
            /// SERVICE_ADDRESS_SETTING replaces it (the tests and the README point it at a local
            /// server).
            /// </summary>
            public static readonly string SERVICE_ADDRESS = @"http://dev.virtualearth.net/";
            public static readonly string SERVICE_ADDRESS_SETTING = @"SYROFEN_MAPS_SERVICE";

            // These are the placeholders we use inside of the metadata web request
            public static class MetadataURLPlaceholders
            {
                public static readonly string PARAMETER_KEY = @"{PARAM_KEY}";
                public static readonly string PARAMETER_IMAGERYSET = @"{IMAGERYSET}";
                public static readonly string IMAGERYSET_AERIAL = @"Aerial";
                public static readonly string IMAGERYSET_AERIALWITHLABELS = @"AerialWithLabels";
                public static readonly string IMAGERYSET_BIRDSEYE = @"Birdseye";
                public static readonly string IMAGERYSET_BIRDSEYEWITHLABELS = @"BirdseyeWithLabels";
                public static readonly string IMAGERYSET_ROAD = @"Road";
                public static readonly string IMAGERYSET_ORDNANCESURVEY = @"OrdnanceSurvey";
            }

            // These are the placeholders in the ImageUrl which is returned in the ImageryMetadata
            public static class ImageryMetadataPlaceholders
            {
                public static readonly string CULTURE = @"{culture}";
                public static readonly string QUADKEY = @"{quadkey}";
                public static readonly string SUBDOMAIN = @"{subdomain}";
                public static readonly string TILEID = @"{tileId}";
                public static readonly string ZOOM = @"{zoom}";
            }
        }

        public static string GetImageryMetaDataURL(string key, EnumBingMapsImagerySet imagerySet)
        {
            string imagerySetString = GetImagerySetStringFromEnumeration(imagerySet);

            // The environment variable is read on every call. When it is unset or empty, the
            // built-in address is used.
            string serviceAddress = Environment.GetEnvironmentVariable(BingMapsRESTServicesConstants.SERVICE_ADDRESS_SETTING);
            if (string.IsNullOrEmpty(serviceAddress))
            {
                serviceAddress = BingMapsRESTServicesConstants.SERVICE_ADDRESS;
            }

            // Trimming trailing slashes and then adding exactly one means an address with no
            // trailing slash and one ending in "//" both join to the path with a single "/".
            return serviceAddress.TrimEnd('/') + "/" + BingMapsRESTServicesConstants.IMAGERY_METADATA_URI
                .Replace(BingMapsRESTServicesConstants.MetadataURLPlaceholders.PARAMETER_KEY, key)
                .Replace(BingMapsRESTServicesConstants.MetadataURLPlaceholders.PARAMETER_IMAGERYSET, imagerySetString);
        }

        /// <summary>
        /// Placeholders missing from imageURL are simply not replaced. A null argument removes its
        /// placeholder, since String.Replace treats a null replacement as empty.
        /// </summary>
        public static string GetTileURL(string imageURL, string subdomain, string culture, string quadKey)
        {
            return imageURL
                .Replace(BingMapsRESTServicesConstants.ImageryMetadataPlaceholders.SUBDOMAIN, subdomain)
                .Replace(BingMapsRESTServicesConstants.ImageryMetadataPlaceholders.CULTURE, culture)
                .Replace(BingMapsRESTServicesConstants.ImageryMetadataPlaceholders.QUADKEY, quadKey);
        }

        /// <summary>
        /// Maps each of the six handled enum values to the name the service expects in the path.
        /// Any other value, such as an out-of-range integer cast to the enum, throws
        /// NotImplementedException. GetImageryMetaData catches that exception and turns it into a
        /// false result.
        /// </summary>
        private static string GetImagerySetStringFromEnumeration(EnumBingMapsImagerySet imagerySet)
        {
            string imagerySetValue = string.Empty;

            switch (imagerySet)
            {
                case EnumBingMapsImagerySet.Aerial:
                    imagerySetValue = BingMapsRESTServicesConstants.MetadataURLPlaceholders.IMAGERYSET_AERIAL;
                    break;
                case EnumBingMapsImagerySet.AerialWithLabels:
                    imagerySetValue = BingMapsRESTServicesConstants.MetadataURLPlaceholders.IMAGERYSET_AERIALWITHLABELS;
                    break;
                case EnumBingMapsImagerySet.Birdseye:
                    imagerySetValue = BingMapsRESTServicesConstants.MetadataURLPlaceholders.IMAGERYSET_BIRDSEYE;
                    break;
                case EnumBingMapsImagerySet.BirdseyeWithLabels:
                    imagerySetValue = BingMapsRESTServicesConstants.MetadataURLPlaceholders.IMAGERYSET_BIRDSEYEWITHLABELS;
                    break;
                case EnumBingMapsImagerySet.Road:
                    imagerySetValue = BingMapsRESTServicesConstants.MetadataURLPlaceholders.IMAGERYSET_ROAD;
                    break;
                case EnumBingMapsImagerySet.OrdnanceSurvey:
                    imagerySetValue = BingMapsRESTServicesConstants.MetadataURLPlaceholders.IMAGERYSET_ORDNANCESURVEY;
                    break;
                default:
                    throw new NotImplementedException("EnumBingMapsImagerySet is not handled");
            }

            return imagerySetValue;
        }
    }
}
