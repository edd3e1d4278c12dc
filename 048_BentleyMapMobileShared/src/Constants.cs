/*
 * String constants shared across publishing: setting keys, the zipped and unzipped database
 * extensions, the default config file name and a property group name.
 */
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class Constants
    {
        public const string COORDINATE_SYSTEM_NAME = "CoordinateSystemName";
        public const string COORDINATE_SYSTEM_UOR_SCALE = "CoordinateSystemUorScale";
        /// <summary>
        /// PublishParams.OutIModelFilePath replaces this extension with DATABASE_EXTENSION, so
        /// out/a.imodel yields out/a.idgndb.
        /// </summary>
        public const string ZIPPED_DATABASE_EXTENSION = ".imodel";
        public const string DATABASE_EXTENSION = ".idgndb";
        public const string MODEL_DISPLAY_MODE = "ModelDisplayMode";
        public const string DISPLAY_PATTERNS = "DisplayPatterns";
        public const string CONFIG_FILE = "mapsPropertiesConfig.xml";
        public const string MAP_MOBILE_PROPERTY_GROUP_NAME = "map_mobile";
        public const string NO_DEFAULT_VIEW_FILTER = "NoDefaultViewFilter";
    }
}
