using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Maps.MDXToBentley;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The MDX import as the FenleLix import action runs it for an ".mdx" file: the file mapped to the
    /// storm-sewer-side element model (MDXToBentleyFileMapper) and written (BentleyDataWriter) into a new
    /// storm-sewer model (139), whose conduits are read back.
    /// </summary>
    public class MdxImportIntoModelTests : IDisposable
    {
        private readonly string mdxFile = Path.Combine(Path.GetTempPath(), "net176-" + Guid.NewGuid().ToString("N") + ".mdx");
        private readonly string modelFile = Path.Combine(Path.GetTempPath(), "net176-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            foreach (string f in new[] { mdxFile, modelFile })
                if (File.Exists(f))
                    File.Delete(f);
        }

        private IDomainDataSet NewModel()
        {
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, modelFile);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.StormSewerDomainDataSet;
        }

        private static XElement Manhole(string element, string name, double easting, double cover)
        {
            return new XElement(element, new XAttribute("Name", name), new XAttribute("Easting", easting),
                new XAttribute("Northing", "50"), new XAttribute("CoverLevel", cover), new XAttribute("Diameter", "1200"));
        }

        private static double Physical(IDomainDataSet dataSet, DomainElementType type, string field, int id, UnitConversionManager.UnitIndex unit)
        {
            IField f = dataSet.DomainElementManager((int)type).DomainElementField(field, "Physical");
            ((IUnitizedField)f).WorkingUnitIndex = unit;
            return Convert.ToDouble(f.GetValue(id));
        }

        [Fact]
        public void AnMdxFileImportedIntoANewModelGivesItsConduitsSizesInvertsAndLengths()
        {
            new XElement("FenleLix",
                new XElement("Site",
                    new XElement("Networks",
                        new XElement("Network", new XAttribute("Name", "N1"),
                            new XElement("Pipes",
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.000"), new XAttribute("Length", "40"),
                                    new XAttribute("Diameter", "300"), new XAttribute("USIL", "10.5"), new XAttribute("Fall", "0.4"),
                                    new XAttribute("DSPipeIndex", "2"),
                                    Manhole("USManhole", "MH-1", 100, 12), Manhole("DSManhole", "MH-2", 140, 11.8)),
                                new XElement("Pipe", new XAttribute("PipeNumber", "1.001"), new XAttribute("Length", "30"),
                                    new XAttribute("Diameter", "375"), new XAttribute("USIL", "10.0"), new XAttribute("Fall", "0.3"),
                                    new XAttribute("DSPipeIndex", "0"),
                                    Manhole("USManhole", "MH-2", 140, 11.8), Manhole("DSManhole", "OUT-1", 170, 11))))))).Save(mdxFile);

            IDomainDataSet dataSet = NewModel();
            BentleyData data = new MDXToBentleyFileMapper().ConvertFile(mdxFile);
            new BentleyDataWriter().WriteData(data, dataSet);

            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            Assert.Equal(2, conduits.Count);
            int second = data.Conduits.Single(c => c.Label == "Pipe 1.001").ID;
            Assert.Equal("Pipe 1.001", conduits.ModelingElementField("Label").GetValue(second));
            Assert.Equal(375.0, Physical(dataSet, DomainElementType.ConduitElementManager, "ConduitDiameter", second, UnitConversionManager.UnitIndex.Millimeters), 6);
            Assert.Equal(10.0, Physical(dataSet, DomainElementType.ConduitElementManager, "Physical_UpstreamInvert", second, UnitConversionManager.UnitIndex.Meters), 6);
            Assert.Equal(9.7, Physical(dataSet, DomainElementType.ConduitElementManager, "Physical_DownstreamInvert", second, UnitConversionManager.UnitIndex.Meters), 6);
            Assert.Equal(30.0, Physical(dataSet, DomainElementType.ConduitElementManager, "Physical_UserDefinedLength", second, UnitConversionManager.UnitIndex.Meters), 6);
        }
    }
}
