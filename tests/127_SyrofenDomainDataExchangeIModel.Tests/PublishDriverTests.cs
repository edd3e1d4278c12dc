using System;
using System.Collections.Generic;
using System.IO;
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
    /// stand-in, found in the registry as the program finds it; the licence client refuses.
    /// </summary>
    public class PublishDriverTests : IDisposable
    {
        private const string InstalledProducts = @"Software\Bentley\Installed_Products";
        private readonly string productKey = "IModelEngineStandIn-" + Guid.NewGuid().ToString("N");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "publish127-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public PublishDriverTests()
        {
            Directory.CreateDirectory(folder);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstalledProducts + "\\" + productKey))
            {
                key.SetValue("ProductName", "IModelEngineForHAndH");
                key.SetValue("Version", "081107");
                key.SetValue("DisplayProductName", "i-model engine (stand-in)");
                key.SetValue("DisplayVersion", "08.11.07");
                key.SetValue("ProgramPath", Path.GetDirectoryName(typeof(PublishDriverTests).Assembly.Location));
            }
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
        public void PublishingAStormSewerModelFindsTheEngineAndReportsTheLicenceRefusalWithNothingPublished()
        {
            IDomainDataSet dataSet = NewStormSewerModel();
            string target = Path.Combine(folder, "model.i.dgn");
            var productContext = new IProductContext { Name = "StormCAD", Label = "StormCAD", PlatformName = "Standalone", Version = new Version(10, 2, 3, 5) };
            var plugInContext = new IModelPlugInContext { AssemblyResolutionPath = folder, DataSetTypeName = StormSewerDataSource.DataSetTypeName };
            IList<string> extra = new List<string>();

            var error = Assert.Throws<ApplicationException>(() => new PublishDriver().Publish(
                target, productContext, IModelEngineContext.NewSyrofenEngineContext(), plugInContext, dataSet, false,
                new NullProgressIndicator(), ref extra));

            Assert.Equal("Error communicating with or locating Licensing Server.", error.Message);
            Assert.False(File.Exists(target));
            Assert.Empty(extra);
        }
    }
}
