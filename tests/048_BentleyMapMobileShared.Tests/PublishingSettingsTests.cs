/*
 * Round-trips a JobInfo through XmlSerializer to check what survives on disk. Other tests check
 * how output paths are derived, the licence refusal outside the host, and the per-name counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Bentley.Map.Mobile.Shared;
using log4net;
using Xunit;

namespace Bentley.Map.Mobile.Shared.Tests
{
    /// <summary>The shared publishing data model as the publisher writes a job's settings and the console reads them back.</summary>
    public class PublishingSettingsTests
    {
        [Fact]
        public void JobInfoWrittenToAFileIsReadBackWithFeaturesAttributesAndSchema()
        {
            var info = new PublishingInfo { InputFile = "design.dgn", OutputFile = "design.imodel", JobId = "42", PublishToConnect = true };
            var feature = new Feature("Hydrant") { DisplayName = "Fire hydrant", Properties = new List<FeatureProperty> { new FeatureProperty("Diameter") } };
            var attribute = new CustomAttribute("MapMobileFeature", CustomAttribute.SchemaType.Editor);
            attribute.AttributeProperties.Add("Priority", new PropertyValue(3, PropertyValue.PropertyType.INT));
            attribute.AttributeProperties.Add("Label", new PropertyValue("Main", PropertyValue.PropertyType.STRING));
            feature.CustomAttributes.Add(attribute);
            info.SelectedFeatures.Add(feature);
            // AllFeatures is filled here but read back empty, so it is not carried in the written
            // settings.
            info.SetAllFeatures(new List<Feature> { feature, new Feature("Valve") });
            var schema = new GeospatialSchema { PropertyGroups = new List<PropertyGroup> { new PropertyGroup { Name = Constants.MAP_MOBILE_PROPERTY_GROUP_NAME,
                Properties = new List<Property> { new Property { Name = Constants.DISPLAY_PATTERNS, Value = "True", Setting = true } } } } };

            string file = Path.Combine(Path.GetTempPath(), "048-" + Path.GetRandomFileName() + ".xml");
            JobInfo read;
            try
            {
                // The same serializer writes the file and reads it back, so the test checks the
                // round trip, not a fixed format.
                var serializer = new XmlSerializer(typeof(JobInfo));
                using (var writer = new StreamWriter(file))
                    serializer.Serialize(writer, new JobInfo(info, schema));
                using (var reader = new StreamReader(file))
                    read = (JobInfo)serializer.Deserialize(reader);
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal("design.dgn", read.PublishingInfo.InputFile);
            Assert.True(read.PublishingInfo.PublishToConnect);
            // ConfigFile is derived from JobId even though the test never sets it: JobId "42"
            // gives "Job_42.xml".
            Assert.Equal("Job_42.xml", read.PublishingInfo.ConfigFile);
            Assert.Empty(read.PublishingInfo.AllFeatures);
            Feature readFeature = Assert.Single(read.PublishingInfo.SelectedFeatures);
            Assert.Equal("Fire hydrant", readFeature.DisplayName);
            Assert.Equal("Diameter", Assert.Single(readFeature.Properties).Name);
            CustomAttribute readAttribute = Assert.Single(readFeature.CustomAttributes);
            Assert.Equal(CustomAttribute.SchemaType.Editor, readAttribute.Schema);
            // The typed value comes back as the int 3, not as text.
            Assert.Equal(3, readAttribute.AttributeProperties["Priority"].Value);
            Assert.Equal("Main", readAttribute.AttributeProperties["Label"].Value);
            Property readProperty = Assert.Single(Assert.Single(read.GeoSpatialSchema.PropertyGroups).Properties);
            Assert.Equal(Constants.DISPLAY_PATTERNS, readProperty.Name);
            Assert.True(readProperty.Setting);
        }

        [Fact]
        public void AJobWhoseFeatureHasNoPropertyListIsWritten()
        {
            var info = new PublishingInfo { JobId = "5" };
            // This feature has no property list, and serializing must still succeed.
            info.SelectedFeatures.Add(new Feature("Valve"));

            var text = new StringWriter();
            new XmlSerializer(typeof(JobInfo)).Serialize(text, new JobInfo(info, new GeospatialSchema()));

            Assert.Contains("<Name>Valve</Name>", text.ToString());
        }

        [Fact]
        public void OutputIModelPathGivesTheDatabaseBesideIt()
        {
            string directory = Path.Combine(Path.GetTempPath(), "048-" + Path.GetRandomFileName());
            // Only paths are computed, so the directory is never created. From <dir>/map.imodel
            // come <dir> and <dir>/map.idgndb.
            var parameters = new PublishParams { OutIModelFilePath = Path.Combine(directory, "map.imodel") };

            Assert.Equal(directory, parameters.OutDirectory);
            Assert.Equal(Path.Combine(directory, "map.idgndb"), parameters.OutDgnDbFilePath);
        }

        [Fact]
        public void LicenceCheckRefusesWithoutTheHost()
        {
            ILog log = LogManager.GetLogger(typeof(PublishingSettingsTests));

            Assert.Throws<UnauthorizedAccessException>(() => Licensing.CheckLicense(log));
        }

        [Fact]
        public void CountersCountUpAndDownPerName()
        {
            // Counters are shared by name, so a Guid suffix keeps this test apart from any other
            // count.
            string name = "Warnings-" + Guid.NewGuid();
            Counters.Increment(name);
            Counters.Increment(name);
            // Two increments and one decrement leave 1; Reset brings the count back to 0.
            Counters.Decrement(name);

            Assert.Equal(1, Counters.GetCount(name));
            Counters.Reset(name);
            Assert.Equal(0, Counters.GetCount(name));
        }
    }
}
