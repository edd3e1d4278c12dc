/*
 * Checks that an IModelPlugInContext survives writing with Serialize and reading with the stream
 * constructor, and that Clone keeps the scenario and time step. Each round trip writes to a
 * MemoryStream, sets its position back to 0 and builds a new context from it; without the rewind,
 * reading would start at the end of the data. The first test covers scalar settings, credentials,
 * cell sizes, one element type and the colour map. The second covers element types of two kinds,
 * and the third uses no stream.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.DataExchange.IModel.Support.Tests
{
    /// <summary>
    /// The publish settings handed to the publishing process: written to the '|' stream and read
    /// back there.
    /// </summary>
    public class IModelPlugInContextTests
    {
        [Fact]
        public void ContextWrittenToItsStreamIsReadBackWithItsSettings()
        {
            var context = new IModelPlugInContext();
            context.DataSetTypeName = "StormSewer";
            context.DataSourceFileName = Path.Combine(Path.GetTempPath(), "model.sqlite");
            context.DataSourceScenarioIDToPublish = 7;
            context.DataSourceTimeStepToPublish = 3;
            context.AssemblyResolutionPath = Path.GetTempPath();
            context.ExcludeInactiveElements = true;
            // Credentials are keyed by standard name and read back with GetCredential under the
            // same key.
            context.AddCredential(StandardCredentials.ECSchemaVersion, "1.2");
            context.SetCellSizeMultiplier("Manhole", 1.5);
            // One domain-element type with one field and IDs 11 and 12; after reading, the same
            // IDs must come back in the same order.
            context.AddModelingElementType(ModelingElementType.DomainElement, "Manhole",
                new List<FieldDescriptor> { new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_GroundElevation", "Physical", "") },
                new HmIDCollection(new[] { 11, 12 }));
            // Maps element id 11 to the value 255, which must survive the round trip.
            context.ElementIdColorMap[11] = 255;

            var stream = new MemoryStream();
            context.Serialize(stream);
            // Rewinding is needed because Serialize leaves the position at the end of the written
            // data.
            stream.Position = 0;
            var read = new IModelPlugInContext(stream);

            Assert.Equal("StormSewer", read.DataSetTypeName);
            Assert.Equal(context.DataSourceFileName, read.DataSourceFileName);
            Assert.Equal(7, read.DataSourceScenarioIDToPublish);
            Assert.Equal(3, read.DataSourceTimeStepToPublish);
            // The path must come back unchanged, including its trailing separator.
            Assert.Equal(Path.GetTempPath(), read.AssemblyResolutionPath);
            Assert.True(read.ExcludeInactiveElements);
            Assert.Equal("1.2", read.GetCredential(StandardCredentials.ECSchemaVersion));
            Assert.Equal(1.5, read.GetCellSizeMultiplier("Manhole"));
            Assert.Equal(new[] { "Manhole" }, read.GetTypeNames(ModelingElementType.DomainElement));
            // Takes the first, and only, descriptor of the type.
            FieldDescriptor field = read.GetFieldDescriptors(ModelingElementType.DomainElement, "Manhole")[0];
            Assert.Equal("Physical_GroundElevation", field.FieldName);
            Assert.Equal("Physical", field.Descriptor1);
            Assert.Equal(new[] { 11, 12 }, read.GetElementIds(ModelingElementType.DomainElement, "Manhole").ToArray());
            Assert.Equal(255, read.ElementIdColorMap[11]);
        }

        /// <summary>
        /// Element types of two kinds (domain and support elements) all come back with their
        /// fields and element ids.
        /// </summary>
        [Fact]
        public void ContextWithTwoKindsOfElementTypesIsReadBackWithBoth()
        {
            var context = new IModelPlugInContext();
            context.AddModelingElementType(ModelingElementType.DomainElement, "Manhole",
                new List<FieldDescriptor> { new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_GroundElevation", "Physical", "") },
                new HmIDCollection(new[] { 11, 12 }));
            // A second type of another kind; each is later looked up under its own kind, so
            // reading must keep the kinds apart.
            context.AddModelingElementType(ModelingElementType.SupportElement, "Pattern",
                new List<FieldDescriptor> { new FieldDescriptor(DomainFieldType.DomainElementField, "Label", "", "") },
                new HmIDCollection(new[] { 40 }));

            var stream = new MemoryStream();
            context.Serialize(stream);
            stream.Position = 0;
            var read = new IModelPlugInContext(stream);

            Assert.Equal(new[] { 11, 12 }, read.GetElementIds(ModelingElementType.DomainElement, "Manhole").ToArray());
            Assert.Equal(new[] { 40 }, read.GetElementIds(ModelingElementType.SupportElement, "Pattern").ToArray());
            Assert.Equal("Label", read.GetFieldDescriptors(ModelingElementType.SupportElement, "Pattern")[0].FieldName);
        }

        [Fact]
        public void CloneKeepsTheScenarioAndTimeStepToPublish()
        {
            var context = new IModelPlugInContext();
            context.DataSourceScenarioIDToPublish = 7;
            context.DataSourceTimeStepToPublish = 3;

            // Only the scenario and time step are checked on the clone.
            IModelPlugInContext clone = context.Clone();

            Assert.Equal(7, clone.DataSourceScenarioIDToPublish);
            Assert.Equal(3, clone.DataSourceTimeStepToPublish);
        }
    }
}
