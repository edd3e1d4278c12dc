/*
 * Tests reading a hydrograph text file and importing it against a model. HydrographFile parses
 * lines of label, time and flow in the given time and flow units and groups the points by label. A
 * blank line is skipped, while one unparsable line fails the whole load.
 * BulkHydrographFileImporter adds a converter that matches labels to model elements and reports
 * labels it can't use. Each instance gets its own temp directory, created in the constructor and
 * deleted with its contents by Dispose, which first closes the model source if a test opened one.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.HydrographImporter;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The bulk hydrograph import: the file is read into one hydrograph per element label, a file
    /// with a bad line is refused with a message naming the line, and labels are matched to the
    /// elements of a storm-sewer model (139) by the sanitary load converter.
    /// </summary>
    public class HydrographImportTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202_" + Guid.NewGuid().ToString("N"));

        public HydrographImportTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        /// <summary>
        /// Stays null unless a test builds a model, which is why Dispose checks it before closing.
        /// </summary>
        private StormSewerDataSource m_source;

        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Adds an element of the given type and sets its label. Labels are not required to be
        /// unique, and the duplicate-label test relies on this.
        /// </summary>
        private int AddElement(IDomainDataSet dataSet, DomainElementType type, string label)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            return id;
        }

        private HydrographFile Read(string text)
        {
            string path = Path.Combine(m_directory, "hydrographs.csv");
            File.WriteAllText(path, text);
            // Times are read in hours and flows in cubic meters per second.
            return new HydrographFile(path, UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.CubicMetersPerSecond);
        }

        [Fact]
        public void AFileIsReadIntoOneHydrographPerLabelInFileOrder()
        {
            // MH-1's points at times 0, 1 and 2 are split by an MH-2 line and a blank line, yet
            // they come back as one hydrograph of three points in file order. MH-2 brings the
            // count to two.
            HydrographFile file = Read("MH-1,0,0\nMH-2,0,0.5\n\nMH-1,1,2.5\nMH-1,2,1\n");

            Assert.True(file.Load());
            Assert.Equal(2, file.HydrographCount);
            IImporterHydrograph first = file.GetHydrographForElement("MH-1");
            Assert.Equal(new[] { 0.0, 1.0, 2.0 }, first.Select(point => point.Time).ToArray());
            // Index 1 is the point at time 1, whose flow is 2.5.
            Assert.Equal(2.5, first[1].Flow);
        }

        [Fact]
        public void AFileWithABadLineIsRefusedWithTheLineInTheMessage()
        {
            // The second line has "one" in the time column, which fails parsing and so fails the
            // load.
            HydrographFile file = Read("MH-1,0,0\nMH-1,one,2\n");

            Assert.False(file.Load());
            string message = file.GetOutputMessage();
            Assert.Contains("formatting issues", message);
            // Lines are counted from 1, and the message quotes the bad line as written.
            Assert.Contains("Line 2: \"MH-1,one,2\"", message);
            Assert.Contains("No hydrographs were imported.", message);
        }
    
        [Fact]
        public void LabelsThatNameNoElementSeveralOrOneTakingNoLoadAreReported()
        {
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;
            AddElement(dataSet, DomainElementType.ManholeElementManager, "MH-1");
            // Two manholes share the label MH-1, so that label names more than one element.
            AddElement(dataSet, DomainElementType.ManholeElementManager, "MH-1");
            // A conduit labeled CO-1 exists, yet the converter lists CO-1 among the missing labels
            // together with X-9, which names nothing.
            AddElement(dataSet, DomainElementType.ConduitElementManager, "CO-1");
            string path = Path.Combine(m_directory, "loads.csv");
            File.WriteAllText(path, "MH-1,0,0\nCO-1,0,1\nX-9,0,2\n");

            BulkHydrographFileImporter importer = new BulkHydrographFileImporter(path, UnitConversionManager.UnitIndex.Hours,
                UnitConversionManager.UnitIndex.CubicMetersPerSecond, new SanitaryLoadHydrographConverter(dataSet));

            // With missing and duplicate labels present, Load returns false.
            Assert.False(importer.Load(new NullProgressIndicator()));
            // The labels are sorted before comparing, so the order of MissingElements doesn't
            // matter.
            Assert.Equal(new[] { "CO-1", "X-9" }, importer.Converter.MissingElements.OrderBy(label => label).ToArray());
            Assert.Equal(new[] { "MH-1" }, importer.Converter.DuplicateElements.ToArray());
            string message = importer.GetOutputMessage();
            // Carriage returns are stripped so the check passes with either newline style.
            Assert.Contains("name more than one element:\nMH-1", message.Replace("\r", ""));
        }
    }
}
