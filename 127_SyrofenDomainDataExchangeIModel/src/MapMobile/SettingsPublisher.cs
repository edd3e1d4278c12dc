/*
 * Writes a fixed set of map-mobile settings as XML into "mapsPropertiesConfig.xml", in the same
 * directory as the publish output file. PublishSettings asks BuildGeospacialSchema for a schema
 * holding one "map_mobile" property group. Each Add* helper appends a name/value Property through
 * AddProperty, and XmlSerializer writes the finished schema. Callers reach the single shared
 * instance through Instance, since the constructor is private.
 */
using Syrofen.Domain.DataExchange.IModel.MapMobile.Library;
using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;
using Syrofen.Domain.DataExchange.IModel.MapMobile.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Syrofen.Domain.DataExchange.IModel.MapMobile
{
    /// <summary>
    /// Has no fields beyond the shared instance and constant property names, so every call builds
    /// its schema from scratch using only the PublishingInfo it is given.
    /// </summary>
    public class SettingsPublisher
    {
        private static readonly string MAP_MOBILE_PROPERTY_GROUP_NAME = "map_mobile";
        private static readonly string MAP_MOBILE_SCHEMA_PROPERTY_NAME = "ecSchemaName";
        private static readonly string NO_DEFAULT_VIEW_FILTER = "NoDefaultViewFilter";
        private static readonly string MODEL_DISPLAY_MODE = "ModelDisplayMode";
        private static readonly string COORDINATE_SYSTEM_NAME = "CoordinateSystemName";
        private static readonly string COORDINATE_SYSTEM_UOR_SCALE = "CoordinateSystemUorScale";

        private static SettingsPublisher s_instance;

        private SettingsPublisher() { }

        //publish the settings to the map mobile properties file beside the output file
        public void PublishSettings(PublishingInfo publishingInfo)
        {
            GeospatialSchema schema = BuildGeospacialSchema(publishingInfo);
            JobInfo info = new JobInfo(publishingInfo, schema);
            XmlSerializer serializer = new XmlSerializer(typeof(GeospatialSchema));
            // StreamWriter with a path creates the file, or overwrites an existing one, so each
            // publish replaces the previous settings file instead of merging with it. The using
            // block flushes and closes it after serializing.
            using (TextWriter writer = new StreamWriter(PathLibrary.CombinePaths(Path.GetDirectoryName(publishingInfo.OutputFile), "mapsPropertiesConfig.xml")))
            {
                serializer.Serialize(writer, schema);
            }
        }

        public static SettingsPublisher Instance
        {
            get
            {
                // The instance is created lazily on first access and then reused.
                if (s_instance == null)
                {
                    s_instance = new SettingsPublisher();
                }
                return s_instance;
            }
        }

        private GeospatialSchema BuildGeospacialSchema(PublishingInfo publishingInfo)
        {
            GeospatialSchema schema = new GeospatialSchema();
            List<PropertyGroup> properties = new List<PropertyGroup>();
            BuildMapMobilePropertiesGroup(properties, publishingInfo);
            // BuildMapMobilePropertiesGroup always adds at least the display mode and view filter
            // properties, so the group is always present here. The Count check only guards the
            // empty case.
            if (properties.Count > 0)
            {
                schema.PropertyGroups = properties;
            }
            return schema;
        }

        private void BuildMapMobilePropertiesGroup(List<PropertyGroup> propertyGroups, PublishingInfo publishingInfo)
        {
            PropertyGroup pg = new PropertyGroup();
            pg.Name = MAP_MOBILE_PROPERTY_GROUP_NAME;
            List<Property> props = new List<Property>();
            // The UOR scale is written only alongside a coordinate system name. With an empty or
            // null name, neither property appears.
            if (AddCoordinateName(props, publishingInfo))
            {
                AddCoordinateUorScale(props, publishingInfo);
            }
            // The list order here decides the element order in the XML: name, scale, display mode,
            // view filter, schema name.
            AddModelDisplayMode(props);
            AddNoDefaultViewFilter(props);
            AddECSchemaName(props, publishingInfo);
            pg.Properties = props;
            if (pg.Properties.Count > 0)
            {
                propertyGroups.Add(pg);
            }
        }

        private void AddCoordinateUorScale(List<Property> propertyList, PublishingInfo info)
        {
            // Invariant culture keeps the text independent of the machine's locale, so a
            // fractional scale is written with a period rather than a comma.
            AddProperty(propertyList, COORDINATE_SYSTEM_UOR_SCALE, info.CoordinateUorScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private void AddModelDisplayMode(List<Property> propertyList)
        {
            AddProperty(propertyList, MODEL_DISPLAY_MODE, "FILENAME");
        }

        private void AddNoDefaultViewFilter(List<Property> propertyList)
        {
            // TrueString is "True", so the written value is the capitalized string.
            string value = Boolean.TrueString;
            AddProperty(propertyList, NO_DEFAULT_VIEW_FILTER, value);
        }

        private void AddProperty(List<Property> propertyList, string name, string value)
        {
            Property prop = new Property();
            prop.Name = name;
            prop.Value = value;
            prop.Setting = false;
            prop.SaveIfNull = false;
            propertyList.Add(prop);
        }

        private void AddECSchemaName(List<Property> propertyList, PublishingInfo info)
        {
            // Added without a null or empty check, unlike the coordinate name.
            AddProperty(propertyList, MAP_MOBILE_SCHEMA_PROPERTY_NAME, info.DatabasePropertyName);
        }

        /// <summary>
        /// Returns whether the name was added, which tells the caller whether to add the scale too.
        /// </summary>
        private bool AddCoordinateName(List<Property> propertyList, PublishingInfo info)
        {            
            if(!String.IsNullOrEmpty(info.CoordinateSystemName))
            {
                AddProperty(propertyList, COORDINATE_SYSTEM_NAME, info.CoordinateSystemName);
                return true;
            }
            return false;
        }
    }
}
