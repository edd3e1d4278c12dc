using System;
using System.IO;
using Syrofen.Domain.DaoInterop.Tests;
using Syrofen.SQLiteConverter.Core.Tests;
using Xunit;

namespace Syrofen.StormSewer.SQLiteConverter.Tests
{
    /// <summary>
    /// The converter program (195) with a storm product, which loads this part's converter from
    /// beside itself.
    /// </summary>
    public class StormSewerConverterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "203_SyrofenStormSewerSQLiteConverter.Tests-" + Guid.NewGuid().ToString("N"));

        public StormSewerConverterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StormProductRunOpensTheLegacyModelThroughTheStormSewerConverter()
        {
            string source = Path.Combine(folder, "Legacy.mdb");
            JetTestFile.Write(source,
                new JetTestFile.Table("HMISchemaVersionInfo").Column("SchemaVersionInfoID", JetTestFile.Long)
                    .Column("MajorVersion", JetTestFile.Long).Column("MinorVersion", JetTestFile.Long).Row(1, 8, 11),
                new JetTestFile.Table("HMIDomainDataSetType").Column("DomainDataSetTypeID", JetTestFile.Long)
                    .Column("Name", JetTestFile.Text).Column("ParentDomainDataSetTypeID", JetTestFile.Long).Row(1, "Storm", 0));
            string target = Path.Combine(folder, "Legacy.sqlite");
            string log = Path.Combine(folder, "convert.log");

            Assert.Equal(0, ConverterProgram.Run(ConverterProgram.Folder, null, "/p:StormCAD", "/s:true", "/t:" + target, "/l:" + log, source));

            // The storm converter copied its prototype store and opened the legacy model through
            // the storm-sewer data source on the Jet connection, whose engine finds no key on the
            // model's smallest tables (the generic converter stops earlier, without a prototype).
            string line = Assert.Single(File.ReadAllLines(log));
            Assert.StartsWith(source + ",", line);
            Assert.Contains(",hsc_error_ConversionError,", line);
            Assert.EndsWith(",'PrimaryKey' isn't an index in this table.", line);
            Assert.True(File.Exists(source));
        }
    }
}
