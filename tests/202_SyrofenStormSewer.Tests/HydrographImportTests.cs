using System;
using System.IO;
using System.Linq;
using Syrofen.StormSewer.Support.HydrographImporter;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The bulk hydrograph import's file half: the file is read into one hydrograph per element
    /// label, and a file with a bad line is refused with a message naming the line.
    /// </summary>
    public class HydrographImportTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202_" + Guid.NewGuid().ToString("N"));

        public HydrographImportTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        private HydrographFile Read(string text)
        {
            string path = Path.Combine(m_directory, "hydrographs.csv");
            File.WriteAllText(path, text);
            return new HydrographFile(path, UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.CubicMetersPerSecond);
        }

        [Fact]
        public void AFileIsReadIntoOneHydrographPerLabelInFileOrder()
        {
            HydrographFile file = Read("MH-1,0,0\nMH-2,0,0.5\n\nMH-1,1,2.5\nMH-1,2,1\n");

            Assert.True(file.Load());
            Assert.Equal(2, file.HydrographCount);
            IImporterHydrograph first = file.GetHydrographForElement("MH-1");
            Assert.Equal(new[] { 0.0, 1.0, 2.0 }, first.Select(point => point.Time).ToArray());
            Assert.Equal(2.5, first[1].Flow);
        }

        [Fact]
        public void AFileWithABadLineIsRefusedWithTheLineInTheMessage()
        {
            HydrographFile file = Read("MH-1,0,0\nMH-1,one,2\n");

            Assert.False(file.Load());
            string message = file.GetOutputMessage();
            Assert.Contains("formatting issues", message);
            Assert.Contains("Line 2: \"MH-1,one,2\"", message);
            Assert.Contains("No hydrographs were imported.", message);
        }
    }
}
