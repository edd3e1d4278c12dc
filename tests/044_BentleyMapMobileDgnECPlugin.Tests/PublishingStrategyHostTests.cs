using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.DgnECPlugin;
using Bentley.DGNECPlugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.EngineeringContent.Storage.Xfm;
using Bentley.Map.Mobile.DgnECPlugin;
using Bentley.Map.Mobile.Publisher;
using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.Shared;
using Xunit;

namespace Bentley.Map.Mobile.DgnECPlugin.Tests
{
    /// <summary>
    /// Plays the CAD host: its XFM working storage holds a Manhole feature class, the publishing job
    /// selects that feature with a class attribute (from the standard custom-attribute schema found in
    /// ECSchemas beside the plug-in) and a property attribute, and the host asks the [ECExtension]
    /// classes of the plug-in for the persistence strategies of a DGN connection.
    /// </summary>
    public class PublishingStrategyHostTests
    {
        [Fact]
        public void HostGetsPublisherStrategyWhoseXfmSchemaCarriesTheSelectedFeaturesAttributes()
        {
            string pluginDir = Path.GetDirectoryName(typeof(PublisherDgnECPluginExtension).Assembly.Location);
            string schemaDir = Path.Combine(pluginDir, "ECSchemas", Path.GetRandomFileName());
            string dgnFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dgn");
            string outputFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".imodel");
            Directory.CreateDirectory(schemaDir);
            File.WriteAllText(Path.Combine(schemaDir, "Bentley_Standard_CustomAttributes.01.07.ecschema.xml"),
                "<ECSchema schemaName=\"Bentley_Standard_CustomAttributes\" version=\"01.07\" nameSpacePrefix=\"bsca\">" +
                "<ECClass typeName=\"ClassPriority\" isCustomAttributeClass=\"True\" isDomainClass=\"False\">" +
                "<ECProperty propertyName=\"Priority\" typeName=\"int\" /><ECProperty propertyName=\"Description\" typeName=\"string\" />" +
                "</ECClass></ECSchema>");
            File.WriteAllText(dgnFile, string.Empty);
            try
            {
                ECSchema xfmSchema = new ECSchema("XfmWorkingStorage", 1, 0, "xfm");
                ECClass manhole = new ECClass("Manhole");
                manhole.Add(new ECProperty("Depth", Bentley.ECObjects.ECObjects.DoubleType));
                xfmSchema.AddClass(manhole);
                new ECObjectToXfmWorkingStorage(xfmSchema);

                Feature feature = new Feature("Manhole");
                CustomAttribute classPriority = new CustomAttribute(CustomAttributeNames.CLASS_PRIORITY, CustomAttribute.SchemaType.Standard);
                classPriority.AttributeProperties["Priority"] = new PropertyValue(300, PropertyValue.PropertyType.INT);
                feature.CustomAttributes.Add(classPriority);
                FeatureProperty depth = new FeatureProperty("Depth");
                CustomAttribute searchable = new CustomAttribute(CustomAttributeNames.SEARCHABLE);
                searchable.AttributeProperties["IsSearchable"] = new PropertyValue(true, PropertyValue.PropertyType.BOOL);
                depth.CustomAttributes.Add(searchable);
                feature.Properties = new List<FeatureProperty> { depth };
                PublishingInfo publishing = new PublishingInfo();
                publishing.OutputFile = outputFile;
                publishing.ConfigFile = Path.GetRandomFileName() + ".xml";
                publishing.SelectedFeatures.Add(feature);
                SettingsPublisher.Instance.PublishSettings(publishing);   // the publishing job becomes the active one

                DgnRepositoryConnection connection;
                Assert.True(DgnRepositoryConnectionAccessor.TryGetFrom(
                    new Dictionary<string, object> { { "PluginId", "Bentley.DgnECPlugin" }, { "FileName", dgnFile } }, out connection));

                ExtensionDirectory.AddAssembly(typeof(PublisherDgnECPluginExtension).Assembly);
                List<PersistenceStrategy> strategies = new List<PersistenceStrategy>();
                foreach (Type extensionType in ExtensionDirectory.GetInterfaceImplementations(typeof(DgnECPluginExtension)))
                    strategies.AddRange(((DgnECPluginExtension)Activator.CreateInstance(extensionType)).GetPersistenceStrategies(connection));

                PersistenceStrategy strategy = Assert.Single(strategies);
                Assert.IsType<PublisherPersistenceStrategy>(strategy);
                IECSchema schema = Assert.Single(strategy.SchemasBeingHandled);
                Assert.Equal("XfmPersistenceStrategySchema.01.00", schema.FullName);

                IECClass published = schema.GetClass("Manhole");
                IECInstance priority = published.GetCustomAttributes("ClassPriority");
                Assert.Equal(300, priority["Priority"].NativeValue);
                Assert.True(schema.GetClass("ClassPriority").Contains("Description"));   // the standard schema's class
                Assert.Equal(true, published["Depth"].GetCustomAttributes("Searchable")["IsSearchable"].NativeValue);
                Assert.Null(xfmSchema.GetClass("Manhole").GetCustomAttributes("ClassPriority"));   // the host's schema is left alone

                // Once the host has loaded its own XFM plug-in, the publisher offers no strategy beside it.
                ExtensionDirectory.AddAssembly(typeof(Bentley.Geospatial.XfmDgnECPlugin.XfmDgnECPluginExtension).Assembly);
                Assert.Empty(new PublisherDgnECPluginExtension().GetPersistenceStrategies(connection));
            }
            finally
            {
                Directory.Delete(schemaDir, true);
                File.Delete(dgnFile);
                if (ActivePublishingInfo.Instance.Info != null)
                    File.Delete(Path.Combine(Path.GetTempPath(), ActivePublishingInfo.Instance.Info.PublishingInfo.ConfigFile));
            }
        }
    }
}
