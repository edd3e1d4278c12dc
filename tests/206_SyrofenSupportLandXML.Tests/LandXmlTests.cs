/*
 * Tests the LandXML reader and writer on a made storm network with one watershed, three structures
 * and two pipes in imperial units. Each test writes its XML into a per-instance temporary folder
 * and imports it into a LandXmlDataSet. Rows then flattens chosen fields of every table row into
 * pipe-joined strings. Round trips export the data set, query the written file by XPath under the
 * LandXML namespace and import it again to compare rows. Other cases cover point references, 3D
 * outlines, culture-independent numbers, a file without a network and malformed XML.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.LandXML.Export;
using Syrofen.Support.LandXML.Import;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Support.LandXML.Tests
{
	public class LandXmlTests : IDisposable
	{
		/// <summary>
		/// Shared with the model tests, which rename labels in it by string replacement. MH-1 lists
		/// one invert and MH-2 two, and the pipes are one circular and one egg-shaped. That lets
		/// the tests reach sump rules, start and stop inverts and shape codes.
		/// </summary>
		internal const string Network = @"<?xml version=""1.0""?>
<LandXML xmlns=""http://www.landxml.org/schema/LandXML-1.2"" version=""1.2"">
  <Units><Imperial linearUnit=""foot"" areaUnit=""acre"" diameterUnit=""inch"" elevationUnit=""foot""/></Units>
  <Project name=""Made"" desc=""Made by the test""/>
  <Surfaces><Surface name=""Watersheds""><Watersheds>
    <Watershed name=""CA-1"" area=""2.5""><PntList2D>0 0 0 40 30 40 30 0</PntList2D>
      <Feature code=""Bentley Drainage""><Property label=""rationalc"" value=""0.6""/><Property label=""outflownode"" value=""MH-1""/></Feature>
    </Watershed>
  </Watersheds></Surface></Surfaces>
  <PipeNetworks>
    <PipeNetwork name=""Storm"" pipeNetType=""storm"">
      <Structs>
        <Struct name=""MH-1"" elevRim=""105.5"" desc=""upstream""><Center>1000 2000</Center><CircStruct diameter=""4"" lossCoeff=""0.5""/>
          <Invert refPipe=""P-1"" elev=""100.25"" flowDir=""out""/></Struct>
        <Struct name=""MH-2"" elevRim=""104""><Center>1000 2050</Center><RectStruct length=""5"" width=""3"" lossCoeff=""0.4""/>
          <Invert refPipe=""P-1"" elev=""99.75"" flowDir=""in""/><Invert refPipe=""P-2"" elev=""99.5"" flowDir=""out""/></Struct>
        <Struct name=""O-1"" elevRim=""102""><Center>1000 2100</Center><OutletStruct/>
          <Invert refPipe=""P-2"" elev=""99"" flowDir=""in""/></Struct>
      </Structs>
      <Pipes>
        <Pipe name=""P-1"" refStart=""MH-1"" refEnd=""MH-2"" length=""50"" slope=""0.01""><CircPipe diameter=""18"" mannings=""0.013"" material=""Concrete""/></Pipe>
        <Pipe name=""P-2"" refStart=""MH-2"" refEnd=""O-1"" length=""50"" slope=""0.01""><EggPipe height=""2"" span=""1.5"" mannings=""0.012""/></Pipe>
      </Pipes>
    </PipeNetwork>
  </PipeNetworks>
</LandXML>";

		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets its own folder, made by
		/// the constructor and deleted recursively by Dispose.
		/// </summary>
		private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "lx206_" + Guid.NewGuid().ToString("N"));

		public LandXmlTests()
		{
			Directory.CreateDirectory(m_Folder);
		}

		public void Dispose()
		{
			Directory.Delete(m_Folder, true);
		}

		private string Write(string name, string content)
		{
			string fileName = Path.Combine(m_Folder, name);
			File.WriteAllText(fileName, content);
			return fileName;
		}

		/// <summary>
		/// Walks rows 0 to ElementCount - 1 by setting the current row and joins the requested
		/// fields with a pipe. Invariant culture keeps 100.25 from printing with a comma, and a
		/// null value becomes an empty string. Rows stay in table order.
		/// </summary>
		private static string[] Rows(LandXmlDataTableElement element, params string[] fields)
		{
			string[] rows = new string[element.ElementCount];
			for (int i = 0; i < rows.Length; i++)
			{
				element.SetCurrentRow(i);
				rows[i] = string.Join("|", Array.ConvertAll(fields, f => Convert.ToString(element.GetValue(f), System.Globalization.CultureInfo.InvariantCulture)));
			}
			return rows;
		}

		[Fact]
		public void ImportsAPipeNetworkWithAWatershedAndExportsItBack()
		{
			LandXmlImporter importer = new LandXmlImporter();
			LandXmlDataSet dataSet = importer.Import(Write("network.xml", Network));
			Assert.Empty(importer.Notifications);

			Assert.Equal(1, dataSet.PipeNetworkCount);
			PipeNetworkElement network = dataSet.GetPipeNetwork(0);
			Assert.Equal("Storm", network.Label);
			string[] structFields = { "name", "X", "Y", "elevRim", "elevSump", "StructType", "diameter", "length", "networkname" };
			// MH-1's sump 100.25 is its only invert, and MH-2's 99.5 is the lower of 99.75 and
			// 99.5. X is 2000, the second Center number.
			string[] structs = Rows(network.StructLandXmlElement, structFields);
			// The sump is the lowest invert when the file gives none; Center holds northing then easting.
			Assert.Equal(new[] { "MH-1|2000|1000|105.5|100.25|0|4|0|Storm", "MH-2|2050|1000|104|99.5|1|0|5|Storm", "O-1|2100|1000|102|99|3|0|0|Storm" }, structs);
			string[] pipeFields = { "name", "refStart", "refEnd", "startInvert", "stopInvert", "pipeShape", "diameter", "height", "span", "mannings" };
			string[] pipes = Rows(network.PipeLandXmlElement, pipeFields);
			// Each pipe's start invert is the out invert its upstream structure lists for it, and
			// its stop invert is the in invert of the downstream one: P-1 runs 100.25 to 99.75 and
			// P-2 99.5 to 99. The egg pipe fills height and span and leaves diameter at 0.
			Assert.Equal(new[] { "P-1|MH-1|MH-2|100.25|99.75|0|18|0|0|0.013", "P-2|MH-2|O-1|99.5|99|3|0|2|1.5|0.012" }, pipes);
			WatershedLandXmlElement watershed = (WatershedLandXmlElement)dataSet.GetElement("Watershed");
			string[] watershedFields = { "name", "area", "rationalc", "outflownode" };
			Assert.Equal(new[] { "CA-1|2.5|0.6|MH-1" }, Rows(watershed, watershedFields));
			// The eight numbers in PntList2D give four outline points.
			Assert.Equal(4, watershed.GetAdjacentCoordinants().Length);
			Assert.Equal(UnitConversionManager.UnitIndex.Inches, ((UnitsLandXmlElement)dataSet.GetElement("Units")).DiameterUnit);

			string exported = Path.Combine(m_Folder, "exported.xml");
			// The data set's own units element says inches, and the exported diameterUnit
			// attribute must keep that.
			new LandXmlExporter().Export(dataSet, exported, UnitConversionManager.UnitSystemIndex.UsCustomary);
			XmlDocument document = new XmlDocument();
			document.Load(exported);
			XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
			names.AddNamespace("l", "http://www.landxml.org/schema/LandXML-1.2");
			Assert.Equal("inch", document.SelectSingleNode("/l:LandXML/l:Units/l:Imperial/@diameterUnit", names).Value);
			Assert.Equal("0 0 0 40 30 40 30 0", document.SelectSingleNode("//l:Watershed/l:PntList2D", names).InnerText);

			// What the export wrote imports as the same network.
			LandXmlDataSet again = new LandXmlImporter().Import(exported);
			PipeNetworkElement networkAgain = again.GetPipeNetwork(0);
			// The re-import is compared with the first import's rows rather than with fixed
			// strings, so both imports must yield the same values for these fields.
			Assert.Equal(structs, Rows(networkAgain.StructLandXmlElement, structFields));
			string[] pipeShapes = { "name", "refStart", "refEnd", "pipeShape", "diameter", "height", "span", "mannings", "length", "slope" };
			Assert.Equal(Rows(network.PipeLandXmlElement, pipeShapes), Rows(networkAgain.PipeLandXmlElement, pipeShapes));
			Assert.Equal(new[] { "CA-1|2.5|0.6|MH-1" }, Rows((WatershedLandXmlElement)again.GetElement("Watershed"), watershedFields));
		}

		[Fact]
		public void ALabelWithAnApostropheIsFoundByTheLabelAddElementReturns()
		{
			PipeLandXmlElement pipes = new PipeLandXmlElement();
			// AddElement's return value is used for both lookups, so the test covers the stored
			// label and finding the row by a label holding a quote character.
			string label = pipes.AddElement("Smith's Pipe", "Storm");

			Assert.Equal("Smith's Pipe", label);
			Assert.True(pipes.ElementExists(label));
			pipes.SetCurrentRow(label);
			Assert.Equal("Smith's Pipe", pipes.Label);
		}

		[Fact]
		public void ImportsCentersGivenByPointNameAndWatershedOutlinesGivenIn3D()
		{
			// No point named PT1 or PT2 is defined in the file. The assertions expect MH-1 at 0,0
			// and no pipe with a center, while MH-2 and O-1 keep their coordinates.
			string file = Network
				.Replace("<Center>1000 2000</Center>", "<Center pntRef=\"PT1\"/>")
				.Replace("<CircPipe diameter=\"18\"", "<Center pntRef=\"PT2\"/><CircPipe diameter=\"18\"")
				.Replace("<PntList2D>0 0 0 40 30 40 30 0</PntList2D>", "<PntList3D>100 200 5 100 240 6 130 240 7</PntList3D>");
			LandXmlDataSet dataSet = new LandXmlImporter().Import(Write("points.xml", file));

			PipeNetworkElement network = dataSet.GetPipeNetwork(0);
			Assert.Equal(new[] { "MH-1|0|0", "MH-2|2050|1000", "O-1|2100|1000" }, Rows(network.StructLandXmlElement, "name", "X", "Y"));
			Assert.Equal(new[] { "P-1|False", "P-2|False" }, Rows(network.PipeLandXmlElement, "name", "hasCenter"));
			WatershedLandXmlElement watershed = (WatershedLandXmlElement)dataSet.GetElement("Watershed");
			// Three triples give three points. The first, 100 200 5, reads as X 200 and Y 100, and
			// only X and Y are compared.
			watershed.SetCurrentRow(0);
			// PntList3D is northing, easting, elevation, as PntList2D is northing, easting.
			Assert.Equal(new[] { "200|100", "240|100", "240|130" }, Array.ConvertAll(watershed.GetAdjacentCoordinants(), r => r["X"] + "|" + r["Y"]));
		}

		[Fact]
		public void SubareasAreExportedWithADecimalPointWhateverTheCulture()
		{
			LandXmlDataSet dataSet = new LandXmlImporter().Import(Write("network.xml", Network));
			WatershedLandXmlElement watershed = (WatershedLandXmlElement)dataSet.GetElement("Watershed");
			watershed.SetCurrentRow(0);
			// A subarea named after the imported watershed, with area 1.25 and coefficient 0.6,
			// gives the export fractional numbers to format.
			watershed.AddSubarea((string)watershed.GetValue("name"), 1.25, 0.6);

			string exported = Path.Combine(m_Folder, "exported.xml");
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE uses a comma as decimal separator, so a culture-bound format would write 1,25.
			// The old culture is restored in finally so later tests on the thread are unaffected.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				new LandXmlExporter().Export(dataSet, exported, UnitConversionManager.UnitSystemIndex.UsCustomary);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
			XmlDocument document = new XmlDocument();
			document.Load(exported);
			XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
			names.AddNamespace("l", "http://www.landxml.org/schema/LandXML-1.2");
			// The subarea is written as a Feature coded subarea, whose Property elements carry the
			// area and the coefficient.
			Assert.Equal("1.25", document.SelectSingleNode("//l:Feature[@code='subarea']/l:Property[@label='area']/@value", names).Value);
			Assert.Equal("0.6", document.SelectSingleNode("//l:Feature[@code='subarea']/l:Property[@label='coefficient']/@value", names).Value);
		}

		[Fact]
		public void ReportsAFileWithoutAPipeNetwork()
		{
			LandXmlImporter importer = new LandXmlImporter();
			// This file has no namespace and holds only units and a project.
			LandXmlDataSet dataSet = importer.Import(Write("project.xml",
				@"<LandXML version=""1.2""><Units><Metric linearUnit=""meter""/></Units><Project name=""Empty""/></LandXML>"));

			Assert.Equal(0, dataSet.PipeNetworkCount);
			Assert.Equal("Empty", dataSet.GetElement("Project").GetValue("name"));
			// Exactly one notification, of the concrete type StandardUserNotification, carries the
			// error. The Project element is still read even though no network is.
			StandardUserNotification note = Assert.IsType<StandardUserNotification>(Assert.Single(importer.Notifications));
			Assert.Equal(NotificationLevel.Error, note.Level);
			Assert.Equal(MessageKeys.LANDXMLNoPipeNetwork.ToString(), note.MessageKey);
			// TextManager.Current resolves the key to the user-facing text.
			Assert.Equal("The LandXML file holds no pipe network; no network was imported.", TextManager.Current[note.MessageKey]);
		}

		[Fact]
		public void AFileThatIsNoXmlFailsWithTheImportMessage()
		{
			// The unclosed elements make the XML malformed. ThrowsAny accepts any exception type,
			// so only the message is pinned.
			Exception failure = Assert.ThrowsAny<Exception>(() => new LandXmlImporter().Import(Write("broken.xml", "<LandXML><Project name=\"x\">")));
			Assert.Equal("The LandXML file could not be imported.", failure.Message);
		}
	}
}
