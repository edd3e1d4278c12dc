/*
 * Writes a small IDF text file, imports it into a new storm-sewer model's "InRoads" IDF table, and
 * checks its durations, frequency labels and depths. It then exports the table to a file and
 * imports that file back, expecting the same values. Dispose removes the model and the input file,
 * and the exported file is deleted in a finally block.
 */
using System;
using System.IO;
using Syrofen.Calculations.GravityDerived.GravitySewerDeskItems;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.InRoads.Import;
using Syrofen.StormSewer.Support.InRoads;
using Xunit;

namespace Syrofen.InRoads.Tests
{
    /// <summary>
    /// The rainfall import of the drainage program's IDF file (InRoadsImporter.ImportIdf): its
    /// frequencies, durations (hours) and depths become the storm-sewer model's "InRoads" IDF table,
    /// with the durations in minutes.
    /// </summary>
    public class IdfImportTests : IDisposable
    {
        private readonly string idfFile = Path.Combine(Path.GetTempPath(), "idf163-" + Guid.NewGuid().ToString("N") + ".idf");
        private readonly string model = Path.Combine(Path.GetTempPath(), "idf163-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            foreach (string f in new[] { idfFile, model })
                if (File.Exists(f))
                    File.Delete(f);
        }

        [Fact]
        public void TheIdfFileBecomesTheModelsInRoadsIdfTable()
        {
            // After the frequency labels "2 10", each row is a duration in hours followed by one
            // depth per frequency. So 0.25 h gives 15 min, with 0.5 for "2" and 0.75 for "10", and
            // 1.0 h gives 60 min, with 1.2 and 1.8.
            File.WriteAllLines(idfFile, new[] { "; Imperial", "2", "2 10", "0.25 0.5 0.75", "1.0 1.2 1.8" });
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, model);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;

            new InRoadsImporter(dataSet).ImportIdf(idfFile, null);

            IntensityDurationFrequency idf = dataSet.IdfMgr().IDF("InRoads");
            Assert.NotNull(idf);
            Assert.Equal(new[] { 15, 60 }, idf.Durations);
            Assert.Equal("2", idf.Frequencies[0].Label);
            Assert.Equal("10", idf.Frequencies[1].Label);
            // Depths are looked up by the duration in minutes and the frequency's DatabaseKey, not
            // by its label.
            Assert.Equal(0.5, idf.Depth(15, idf.Frequencies[0].DatabaseKey), 6);
            Assert.Equal(1.8, idf.Depth(60, idf.Frequencies[1].DatabaseKey), 6);

            // The IDF export writes the table back as a file the import reads again.
            string exported = idfFile + ".out";
            // The exported path is not among the Dispose files, so finally removes it even when an
            // assertion fails.
            try
            {
                // ExportFile must return 0. Its output is then read again under the "InRoads" name
                // and rechecked below.
                Assert.Equal(0, new Syrofen.StormSewer.Support.InRoads.Export.InRoadsIDFExporter(dataSet).ExportFile(exported));
                new InRoadsImporter(dataSet).ImportIdf(exported, null);
            }
            finally
            {
                File.Delete(exported);
            }
            IntensityDurationFrequency back = dataSet.IdfMgr().IDF("InRoads");
            Assert.Equal(new[] { 15, 60 }, back.Durations);
            Assert.Equal(0.5, back.Depth(15, back.Frequencies[0].DatabaseKey), 6);
            Assert.Equal(1.8, back.Depth(60, back.Frequencies[1].DatabaseKey), 6);
        }
    }
}
