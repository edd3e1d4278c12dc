using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bentley.ECObjects.Schema;
using Microsoft.Win32;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Domain.DataExchange.IModel.Tests
{
    /// <summary>
    /// Publishing a storm-sewer model through the publish driver: the installed engine is the
    /// stand-in, found in the registry as the program finds it, and started by the toolkit. Under
    /// Mono the toolkit reaches it on a loopback TCP binding and knows it is ready when it answers
    /// there; it answers that it published nothing, and the publish reports that.
    /// </summary>
    public class PublishDriverTests : IDisposable
    {
        // Where the engine lookup reads: the 32-bit view when it is there, as on a 64-bit system.
        private static readonly string InstalledProducts = ReadView();
        private readonly string productKey = "IModelEngineStandIn-" + Guid.NewGuid().ToString("N");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "publish127-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        private static string ReadView()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Bentley\Installed_Products"))
                return key != null ? @"Software\Wow6432Node\Bentley\Installed_Products" : @"Software\Bentley\Installed_Products";
        }

        public PublishDriverTests()
        {
            Directory.CreateDirectory(folder);
            // The toolkit folder the plug-in context names holds the engine's configuration file.
            File.WriteAllText(Path.Combine(folder, "imodel.cfg"), "# i-model engine configuration\n");
            string engineFolder = InstallEngine();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstalledProducts + "\\" + productKey))
            {
                key.SetValue("ProductName", "IModelEngineForHAndH");
                key.SetValue("Version", "081107");
                key.SetValue("DisplayProductName", "i-model engine (stand-in)");
                key.SetValue("DisplayVersion", "08.11.07");
                key.SetValue("ProgramPath", engineFolder);
            }
        }

        /// <summary>
        /// The engine's folder: the lookup lower-cases the registered path (as Windows paths are
        /// case-blind), so the engine is installed in a lower-case folder.
        /// </summary>
        private string InstallEngine()
        {
            string engineFolder = Path.Combine(folder, "engine");
            Directory.CreateDirectory(engineFolder);
            string built = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in new[] { "IModelEngineForHAndH.exe", "Bentley.IModelToolkit.Api.dll", "Bentley.IModelToolkit.IpcServiceContract.dll", "Bentley.Collections.dll", "Bentley.Serialization.dll" })
                File.Copy(Path.Combine(built, file), Path.Combine(engineFolder, file));
            return engineFolder;
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(InstalledProducts + "\\" + productKey, false);
            if (source != null && source.IsOpen())
                source.Close();
            Directory.Delete(folder, true);
        }

        private IDomainDataSet NewStormSewerModel()
        {
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            return dataSet;
        }

        [Fact]
        public void PublishingAStormSewerModelStartsTheEngineAndReportsThatNothingWasPublished()
        {
            IDomainDataSet dataSet = NewStormSewerModel();
            string target = Path.Combine(folder, "model.i.dgn");
            var productContext = new IProductContext { Name = "StormCAD", Label = "StormCAD", PlatformName = "Standalone", Version = new Version(10, 2, 3, 5) };
            var plugInContext = new IModelPlugInContext { AssemblyResolutionPath = folder, DataSetTypeName = StormSewerDataSource.DataSetTypeName };
            IList<string> extra = new List<string>();

            var error = Assert.Throws<ApplicationException>(() => new PublishDriver().Publish(
                target, productContext, IModelEngineContext.NewSyrofenEngineContext(), plugInContext, dataSet, false,
                new NullProgressIndicator(), ref extra));

            Assert.Equal("The i-model publishing engine is a stand-in (no CAD host): no i-model was published.", error.Message);
            Assert.False(File.Exists(target));
            Assert.Empty(extra);
        }

        /// <summary>
        /// A second publish in the same session (the dialog publishes again) opens the progress
        /// channel again and reaches the engine again.
        /// </summary>
        [Fact]
        public void PublishingTwiceInASessionReportsTheEnginesAnswerBothTimes()
        {
            IDomainDataSet dataSet = NewStormSewerModel();
            var productContext = new IProductContext { Name = "StormCAD", Label = "StormCAD", PlatformName = "Standalone", Version = new Version(10, 2, 3, 5) };
            IList<string> extra = new List<string>();

            foreach (string name in new[] { "first.i.dgn", "second.i.dgn" })
            {
                var plugInContext = new IModelPlugInContext { AssemblyResolutionPath = folder, DataSetTypeName = StormSewerDataSource.DataSetTypeName };
                var error = Assert.Throws<ApplicationException>(() => new PublishDriver().Publish(
                    Path.Combine(folder, name), productContext, IModelEngineContext.NewSyrofenEngineContext(), plugInContext, dataSet, false,
                    new NullProgressIndicator(), ref extra));
                Assert.Equal("The i-model publishing engine is a stand-in (no CAD host): no i-model was published.", error.Message);
            }
        }

        [Fact]
        public void SchemaOfAStormSewerModelHasAClassPerPublishedElementTypeWithItsFields()
        {
            IDomainDataSet dataSet = NewStormSewerModel();
            string manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementType().Name;
            var context = new IModelPlugInContext();
            context.AddModelingElementType(ModelingElementType.DomainElement, manhole,
                new List<FieldDescriptor> { new FieldDescriptor(DomainFieldType.DomainElementField, "Physical_GroundElevation", "Physical", manhole) },
                new HmIDCollection());

            IECSchema schema = ECSchemaLibrary.Generate(dataSet, context);

            IECClass ecClass = schema.GetClass(manhole);
            Assert.NotNull(ecClass);
            Assert.Same(Bentley.ECObjects.ECObjects.DoubleType, ecClass["Physical_GroundElevation"].Type);
            var stream = new MemoryStream();
            ECSchemaLibrary.Serialize(schema, stream);
            string xml = Encoding.Unicode.GetString(stream.ToArray());
            Assert.Contains(manhole, xml);
            Assert.Contains("Physical_GroundElevation", xml);
        }

        /// <summary>
        /// With synchronization IDs, every element class carries the sync-ID attribute, whose class
        /// is in the schema once however many element types are published.
        /// </summary>
        [Fact]
        public void SchemaWithSyncIdsOfTwoElementTypesHoldsTheSyncIdAttributeClassOnce()
        {
            IDomainDataSet dataSet = NewStormSewerModel();
            var context = new IModelPlugInContext();
            foreach (DomainElementType type in new[] { DomainElementType.ManholeElementManager, DomainElementType.ConduitElementManager })
                context.AddModelingElementType(ModelingElementType.DomainElement, dataSet.DomainElementManager((int)type).DomainElementType().Name,
                    new List<FieldDescriptor>(), new HmIDCollection());

            IECSchema schema = ECSchemaLibrary.Generate(dataSet, context, true, false);

            Assert.Single(schema.GetClasses(), c => c.Name == ECSchemaLibrary.SYNC_ID_SPECIFICATION_ATTRIBUTE_NAME);
        }
    }
}
