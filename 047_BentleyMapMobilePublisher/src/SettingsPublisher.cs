/*
 * Builds the map-mobile publishing settings from the active model's coordinate system,
 * configuration variables and display state, and writes them as XML beside the publish output.
 * PublishSettings calls BuildGeospatialSchema, which fills one "map_mobile" PropertyGroup through
 * a chain of Add helpers that each append name/value Property entries to a shared list. The schema
 * and the publishing info are wrapped in a JobInfo, stored as the active job, and then serialized.
 * The coordinate scale is written only when a coordinate system name was found. Each workspace
 * configuration variable becomes a property whose name is the variable name in upper camel case.
 */
using System;
using System.IO;
using Bentley.Map.Mobile.Shared;
using Bentley.Map.Mobile.Publisher.Util;
using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.NativeApiWrapper;

namespace Bentley.Map.Mobile.Publisher
{
    public class SettingsPublisher
    {
        /// <summary>
        /// Created on first read of Instance; the private constructor leaves Instance as the only
        /// way to get an object.
        /// </summary>
        private static SettingsPublisher s_instance = null;

        private SettingsPublisher()
        {
        }

        public static SettingsPublisher Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new SettingsPublisher();
                }

                return s_instance;
            }
        }

        public void PublishSettings(PublishingInfo publishingInfo)
        {
            GeospatialSchema geospatialSchema = BuildGeospatialSchema();
            JobInfo jobInfo = new JobInfo(publishingInfo, geospatialSchema);
            // The job becomes the active one before the file is written, so it stays set even if
            // writing the XML fails.
            ActivePublishingInfo.Instance.Info = jobInfo;

            var xs = new System.Xml.Serialization.XmlSerializer(typeof(JobInfo));
            // The config file name is resolved against the folder of OutputFile, not the current
            // directory; disposing the writer flushes the XML to disk.
            using(TextWriter writer = new StreamWriter(Utilities.CombinePaths(Path.GetDirectoryName(publishingInfo.OutputFile), publishingInfo.ConfigFile)))
            {
                xs.Serialize(writer, jobInfo);
            }
        }

        public static GeospatialSchema BuildGeospatialSchema()
        {
            GeospatialSchema geospatialSchema = new GeospatialSchema();
            System.Collections.Generic.List<PropertyGroup> propertyGroups = new System.Collections.Generic.List<PropertyGroup>();

            BuildMapMobilePropertiesGroup(propertyGroups);

            // When no properties were produced, PropertyGroups keeps whatever default
            // GeospatialSchema gives it.
            if (propertyGroups.Count > 0)
            {
                geospatialSchema.PropertyGroups = propertyGroups;
            }

            return geospatialSchema;
        }

        /// <summary>
        /// Properties appear in the group in the order of the calls below, and the group is added
        /// only if at least one property was produced.
        /// </summary>
        private static void BuildMapMobilePropertiesGroup(System.Collections.Generic.List<PropertyGroup> propertyGroups)
        {
            PropertyGroup currentGroup = new PropertyGroup();
            currentGroup.Name = "map_mobile";

            #region Define Property Lists
            System.Collections.Generic.List<Property> properties = new System.Collections.Generic.List<Property>();
            #endregion

            // The UOR scale is only written alongside a coordinate system name, so a model without
            // one yields neither property.
            if (AddCoordinateName(properties))
            {
                AddCoordinateUorScale(properties);
            }

            AddModelDisplayMode(properties);
            AddNoDefaultViewFilter(properties);
            AddDisplayPatterns(properties);
            AddWorkspaceDefinedProperties(properties);
            AddIs3DProperty(properties);

            currentGroup.Properties = properties;

            if (currentGroup.Properties.Count > 0)
            {
                propertyGroups.Add(currentGroup);
            }
        }

        /// <returns>true if valid name, false otherwise.</returns>
        private static bool AddCoordinateName(System.Collections.Generic.List<Property> propertyList)
        {
            string coordSystemName = CoordsHelper.GetCoordName();

            // Only null counts as missing here; an empty name passes and is written as is. A
            // missing system is logged and shown to the user, but publishing continues.
            if (null == coordSystemName)
            {
                s_log.Warn("Model does not have any coordinate system");
                MdlHelper.ShowWarningMessage(Res.Warning_Brief_Publishing_might_be_incorrect, Res.Warning_Detailed_Model_does_not_have_any_coordinate_system);
                return false;
            }

            AddProperty(propertyList, "CoordinateSystemName", coordSystemName);
            return true;
        }

        private static void AddDisplayPatterns(System.Collections.Generic.List<Property> propertyList)
        {
            bool displayPatterns = MdlHelper.GetDisplayPatterns();
            // Convert.ToString on a bool gives "True" or "False", the same spelling used by
            // NoDefaultViewFilter and Is3D.
            AddProperty(propertyList, "DisplayPatterns", Convert.ToString(displayPatterns));
        }

        private static void AddCoordinateUorScale(System.Collections.Generic.List<Property> propertyList)
        {
            double uorScale = CoordsHelper.GetCartesianToUorScale();
            // Convert.ToString uses the invariant culture, so the decimal separator is always a dot,
            // e.g. 1000.5 becomes "1000.5".
            AddProperty(propertyList, "CoordinateSystemUorScale", Convert.ToString(uorScale, System.Globalization.CultureInfo.InvariantCulture));
        }

        private static void AddModelDisplayMode(System.Collections.Generic.List<Property> propertyList)
        {
            string modelDisplayMode = ConfigVar.GetModelDisplayMode();
            // The property is left out entirely when the configuration variable yields null.
            if (null != modelDisplayMode)
            {
                AddProperty(propertyList, "ModelDisplayMode", modelDisplayMode);
            }
        }

        private static void AddNoDefaultViewFilter(System.Collections.Generic.List<Property> propertyList)
        {
            string noDefaultViewFilter = ConfigVar.GetViewFilterNoDefaultModel() ? "True" : "False";
            if (null != noDefaultViewFilter)
            {
                AddProperty(propertyList, "NoDefaultViewFilter", noDefaultViewFilter);
            }
        }

        /// <summary>
        /// Strips the prefix, lowercases, splits on underscores, drops empty pieces, capitalizes
        /// each piece's first letter and joins them; e.g. "MAPMOBILEPUBLISHER_PROP_LAYER__NAME_"
        /// gives "layer__name_", pieces "layer", "name", result "LayerName". The prefix match is
        /// case-sensitive, and the case changes use the current culture.
        /// </summary>
        private static string GetPropertyNameFromVarName(string varName)
        {
            if (string.IsNullOrEmpty(varName))
            {
                return null;
            }

            string normalizedVarName = varName;
            if (normalizedVarName.StartsWith("MAPMOBILEPUBLISHER_PROP_"))
            {
                normalizedVarName = normalizedVarName.Substring("MAPMOBILEPUBLISHER_PROP_".Length);
            }

            // Empty when the input was exactly the prefix.
            if (string.IsNullOrEmpty(normalizedVarName))
            {
                return null;
            }

            normalizedVarName = normalizedVarName.ToLower();

            System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
            foreach (string s in normalizedVarName.Split(new char[] {'_'}))
            {
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                string word = s.Substring(0, 1).ToUpper();
                if (s.Length > 1)
                {
                    word += s.Substring(1);
                }

                words.Add(word);
            }

            // Every piece was empty, as for an input made only of underscores.
            if (0 == words.Count)
            {
                return null;
            }

            normalizedVarName = string.Join(string.Empty, words.ToArray());
            return normalizedVarName;
        }

        /// <summary>
        /// Testing function to be called manually.
        /// </summary>
        private static void TestPropertyNameConversion(string varName, string expectedPropName)
        {
            string actualPropName = GetPropertyNameFromVarName(varName);
            if (actualPropName != expectedPropName)
            {
                throw new ApplicationException(string.Format("GetPropertyNameFromVarName failed, expected: {0}, got: {1}", expectedPropName, actualPropName));
            }
        }

        /// <summary>
        /// Testing function to be called manually.
        /// </summary>
        private static void TestPropertyNameConversions()
        {
            TestPropertyNameConversion("MAPMOBILEPUBLISHER_PROP_JANE", "Jane");
            TestPropertyNameConversion("MAPMOBILEPUBLISHER_PROP_JANE_ROE", "JaneRoe");
            TestPropertyNameConversion("MAPMOBILEPUBLISHER_PROP_JANE_ROE_", "JaneRoe");
            TestPropertyNameConversion("MAPMOBILEPUBLISHER_PROP_JANE___ROE___", "JaneRoe");
            TestPropertyNameConversion("MAPMOBILEPUBLISHER_PROP_", null);
            TestPropertyNameConversion("MAPMOBILEPUBLISHER_PROP__", null);
            TestPropertyNameConversion("JANE", "Jane");
            TestPropertyNameConversion("JANE_ROE", "JaneRoe");
            TestPropertyNameConversion("_JANE_ROE", "JaneRoe");
            TestPropertyNameConversion("__JANE_ROE", "JaneRoe");
            TestPropertyNameConversion(string.Empty, null);
            TestPropertyNameConversion(null, null);
        }

        private static void AddWorkspaceDefinedProperties(System.Collections.Generic.List<Property> propertyList)
        {
            // Each variable is expanded to its value; variables with an empty or null value, or
            // whose names normalize to nothing, are skipped.
            foreach (string workspaceDefinedVarName in ConfigVar.GetWorkspaceDefinedProps())
            {
                string workspaceDefinedValue = ConfigVar.ExpandConfigVar(workspaceDefinedVarName);
                if (false == string.IsNullOrEmpty(workspaceDefinedValue))
                {
                    string name = GetPropertyNameFromVarName(workspaceDefinedVarName);
                    if (false == string.IsNullOrEmpty(name))
                    {
                        AddProperty(propertyList, name, workspaceDefinedValue);
                    }
                }
            }
        }

        private static void AddIs3DProperty(System.Collections.Generic.List<Property> propertyList)
        {
            // A 2D model gets no Is3D entry at all rather than "False".
            if (MdlHelper.ActiveModelIs3D())
            {
                AddProperty(propertyList, "Is3D", "True");
            }
        }

        /// <summary>
        /// Every property built here has Setting and SaveIfNull set to false.
        /// </summary>
        private static void AddProperty(System.Collections.Generic.List<Property> propertyList, string name, string value)
        {
            Property property = new Property();
            property.Name = name;
            property.Value = value;
            property.Setting = false;
            property.SaveIfNull = false;
            propertyList.Add(property);
        }

        #region data
        /// <summary>
        /// A log4net logger named after this class, shared by the static helpers.
        /// </summary>
        static private log4net.ILog s_log = log4net.LogManager.GetLogger(typeof(SettingsPublisher));
        #endregion
    }
}
