using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop.Tests;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.SQLiteConverter.Core.Tests
{
    /// <summary>
    /// The converter program (195) on legacy models, with /s:true as its callers start it, and the
    /// messages it shows when it is given no source or a product whose converter isn't there.
    /// </summary>
    [Collection("LocalApplicationData")]
    public class ConverterProgramTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "conv195-" + Guid.NewGuid().ToString("N"));

        public ConverterProgramTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The smallest model of an older release that the Jet data connection (131) takes for a
        /// model: one without the core schema property, known by its schema and type tables.
        /// </summary>
        private string WriteLegacyModel(string name)
        {
            string file = Path.Combine(folder, name);
            JetTestFile.Write(file,
                new JetTestFile.Table("HMISchemaVersionInfo").Column("SchemaVersionInfoID", JetTestFile.Long)
                    .Column("MajorVersion", JetTestFile.Long).Column("MinorVersion", JetTestFile.Long).Row(1, 8, 11),
                new JetTestFile.Table("HMIDomainDataSetType").Column("DomainDataSetTypeID", JetTestFile.Long)
                    .Column("Name", JetTestFile.Text).Column("ParentDomainDataSetTypeID", JetTestFile.Long).Row(1, "Storm", 0));
            return file;
        }

        /// <summary>
        /// A FlowMaster project of an older release: a Jet file made by the product's own data
        /// source on the Jet connection (131), with one worksheet.
        /// </summary>
        private string WriteJetProject(string name)
        {
            string file = Path.Combine(folder, name);
            FlowMasterDataSource source = new FlowMasterDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            source.SetConnectionProperty(ConnectionProperty.FileName, file);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType("VegasDataSet");
            source.EndSchemaEdit();
            CircularWorksheetElementManager manager = source.FlowMasterDomainDataSet.CircularWorksheetElementManager;
            CircularWorksheetElement pipe = (CircularWorksheetElement)manager.Element(manager.Add());
            pipe.Label = "Storm drain 1";
            pipe.Diameter = 2.0;
            pipe.WorksheetSolveFor = WorksheetSolveFor.Discharge;
            source.Close();
            return file;
        }

        [Fact]
        public void SilentRunConvertsAFlowMasterProjectThatOpensOnSqlite()
        {
            string source = WriteJetProject("Worksheets.mdb");
            string target = Path.Combine(folder, "Worksheets.sqlite");
            string log = Path.Combine(folder, "convert.log");
            // A target left from an earlier run is replaced.
            File.WriteAllText(target, string.Empty);

            // In the program's folder, as the framework starts it (its /p: is the product's
            // HmiProductBeta name, Vegas for FlowMaster): the FlowMaster converter copies its
            // prototype store from there.
            Assert.Equal(0, ConverterProgram.Run(ConverterProgram.Folder, null, "/p:Vegas", "/s:true", "/t:" + target, "/l:" + log, source));

            string line = Assert.Single(File.ReadAllLines(log));
            Assert.Contains("," + NotificationLevel.Information + ",hsc_info_TimeElapsed,", line);
            Assert.True(File.Exists(source));
            // The product's data source opens the result on the SQLite connection (131).
            FlowMasterDataSource converted = new FlowMasterDataSource();
            converted.SetConnectionProperty(ConnectionProperty.FileName, target);
            converted.Open();
            try
            {
                CircularWorksheetElement pipe = (CircularWorksheetElement)Assert.Single(converted.FlowMasterDomainDataSet.CircularWorksheetElementManager.Elements());
                Assert.Equal("Storm drain 1", pipe.Label);
                Assert.Equal(2.0, pipe.Diameter);
                Assert.Equal(WorksheetSolveFor.Discharge, pipe.WorksheetSolveFor);
            }
            finally
            {
                converted.Close();
            }
        }

        [Fact]
        public void SilentRunOnALegacyModelLogsTheConversionError()
        {
            string source = WriteLegacyModel("Legacy.mdb");
            string target = Path.Combine(folder, "Legacy.sqlite");
            string log = Path.Combine(folder, "convert.log");

            // A product without a converter of its own takes the generic one, which has no
            // prototype database to build the SQLite file from.
            Assert.Equal(0, ConverterProgram.Run(folder, null, "/p:Hammer", "/s:true", "/t:" + target, "/l:" + log, source));

            string line = Assert.Single(File.ReadAllLines(log));
            Assert.StartsWith(source + ",", line);
            Assert.Contains("," + Syrofen.Support.User.NotificationLevel.Error + ",hsc_error_ConversionError,", line);
            Assert.False(File.Exists(target));
            Assert.True(File.Exists(source));
        }

        [Fact]
        public void WithoutSourceTheFilePickerOpensAndCancellingShowsTheUsage()
        {
            List<string> shown = ConverterProgram.RunShowing("/p:Melrevik");

            Assert.Equal(2, shown.Count);
            Assert.Equal("Databases to convert", shown[0]);
            Assert.StartsWith("No database to convert was given.", shown[1]);
            Assert.Contains("Usage: Syrofen.SQLiteConverter.exe /p:product", shown[1]);
        }

        [Fact]
        public void ProductWhoseConverterIsNotInTheTreeShowsTheLoadError()
        {
            string source = WriteLegacyModel("Water.mdb");

            List<string> shown = ConverterProgram.RunShowing("/p:WaterCAD", "/g:false", source);

            // The error of loading the water converter from beside the program, with the usage.
            string converter = Path.Combine(Path.GetDirectoryName(typeof(Syrofen.SQLiteConverter.ConversionDriver).Assembly.Location), "Syrofen.Water.SQLiteConverter.dll");
            Exception loadError = Record.Exception(() => Assembly.LoadFile(converter));
            Assert.NotNull(loadError);
            string message = Assert.Single(shown);
            Assert.StartsWith(loadError.Message, message);
            Assert.Contains("Usage: Syrofen.SQLiteConverter.exe /p:product", message);
        }
    }
}
