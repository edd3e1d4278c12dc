/*
 * Drives the storm-sewer product's LandXML importer and exporter against a real model in a
 * temporary SQLite file. A Moq project stands in, and its options hold a title and notes. Each
 * test writes a LandXML file, mostly the shared network from LandXmlTests, sometimes edited by
 * string replacement. It imports the file with StormSewerProductLandXMLImport, sometimes adds
 * elements through the model's editable fields, exports with StormSewerProductLandXMLExporter and
 * reads the result with the plain LandXmlImporter. Labels lists the sorted labels of one element
 * type, and Rows flattens LandXML table rows into sorted strings. NewModel runs before any import,
 * and Dispose closes that model before deleting the folder.
 */
using System;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewerProduct.Support.File.Export.LandXML;
using Syrofen.StormSewerProduct.Support.File.Import.LandXML;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.LandXML.Import;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Support.LandXML.Tests
{
	/// <summary>
	/// The LandXML job into and out of a storm-sewer model (139's data source on SQLite), through the
	/// product's importer and exporter (204's StormSewerProductLandXMLImport, as the import action's
	/// adapter runs it, and StormSewerProductLandXMLExporter, as the parent form's export runs it).
	/// The project the two read their title and notes from is a made one.
	/// </summary>
	public class StormSewerModelLandXmlTests : IDisposable
	{
		/// <summary>
		/// One folder per test instance, holding model.sqlite and the XML files the test writes and
		/// exports.
		/// </summary>
		private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "lx206m_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Set by NewModel and closed by Dispose; it stays null if a test never builds a model.
		/// </summary>
		private StormSewerDataSource m_Source;

		public StormSewerModelLandXmlTests()
		{
			Directory.CreateDirectory(m_Folder);
		}

		public void Dispose()
		{
			// The model file sits in the folder, so it is closed before the recursive delete; the
			// null check covers a test that failed before NewModel.
			if (m_Source != null && m_Source.IsOpen())
				m_Source.Close();
			Directory.Delete(m_Folder, true);
		}

		/// <summary>
		/// Creates and opens a new SQLite model file in the test folder, adds the storm sewer data
		/// set type inside a schema edit, and returns the domain data set the importer fills.
		/// </summary>
		private IDomainDataSet NewModel()
		{
			m_Source = new StormSewerDataSource();
			m_Source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_Folder, "model.sqlite"));
			m_Source.Create();
			m_Source.Open();
			m_Source.BeginSchemaEdit();
			m_Source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
			m_Source.EndSchemaEdit();
			return m_Source.StormSewerDomainDataSet;
		}

		/// <summary>
		/// SetupProperty turns Title and Notes into stored read/write properties that start empty,
		/// so a title written by the import can be read back. Options returns the same options
		/// object on every call, so what the importer sets is what the exporter and the assertions
		/// see.
		/// </summary>
		private static IStormSewerProject Project()
		{
			Mock<IProjectOptions> options = new Mock<IProjectOptions>();
			options.SetupProperty(o => o.Title, "");
			options.SetupProperty(o => o.Notes, "");
			Mock<IStormSewerProject> project = new Mock<IStormSewerProject>();
			project.Setup(p => p.Options).Returns(options.Object);
			return project.Object;
		}

		/// <summary>
		/// Reads the Label field for every element id in the manager, converts each to a string and
		/// sorts them, so comparisons do not depend on id order.
		/// </summary>
		private static string[] Labels(IDomainDataSet dataSet, DomainElementType type)
		{
			IDomainElementManager manager = dataSet.DomainElementManager((int)type);
			IField label = manager.DomainElementField("Label");
			return manager.ElementIDs().Cast<int>().Select(id => Convert.ToString(label.GetValue(id))).OrderBy(l => l).ToArray();
		}

		// The import runs through (structures, pipes, the watershed) and the export writes them back under
		// the network name the import kept (the LandXML_PipeNetwork field).
		[Fact]
		public void APipeNetworkImportedIntoAModelIsExportedBackWithItsStructuresPipesAndWatershed()
		{
			string file = Path.Combine(m_Folder, "network.xml");
			File.WriteAllText(file, LandXmlTests.Network);
			IDomainDataSet dataSet = NewModel();
			IStormSewerProject project = Project();

			// The import fills the model and copies the LandXML project name into the project's
			// title; problems are read from Notifications afterwards.
			StormSewerProductLandXMLImport import = new StormSewerProductLandXMLImport();
			import.Import(dataSet, project, file);

			Assert.Empty(import.Notifications);
			Assert.Equal("Made", project.Options.Title);
			// The circular and rectangular structures become manholes, the outlet structure
			// becomes an outfall, the pipes become conduits and the watershed becomes a catchment.
			Assert.Equal(new[] { "MH-1", "MH-2" }, Labels(dataSet, DomainElementType.ManholeElementManager));
			Assert.Equal(new[] { "O-1" }, Labels(dataSet, DomainElementType.OutfallElementManager));
			Assert.Equal(new[] { "P-1", "P-2" }, Labels(dataSet, DomainElementType.ConduitElementManager));
			Assert.Equal(new[] { "CA-1" }, Labels(dataSet, DomainElementType.CatchmentElementManager));

			string exported = Path.Combine(m_Folder, "exported.xml");
			StormSewerProductLandXMLExporter exporter = new StormSewerProductLandXMLExporter();
			// The exporter is given the project, whose title comes back below as the LandXML
			// project name.
			exporter.Export(dataSet, exported, UnitConversionManager.UnitSystemIndex.UsCustomary, project, "IxsalioProductEngine");

			LandXmlDataSet again = new LandXmlImporter().Import(exported);
			Assert.Equal("Made", again.GetElement("Project").GetValue("name"));
			Assert.Equal(1, again.PipeNetworkCount);
			PipeNetworkElement network = again.GetPipeNetwork(0);
			string[] structs = Rows(network.StructLandXmlElement, "name", "X", "Y", "elevRim", "StructType");
			// Coordinates, rims and structure type codes match those of the source file, so
			// positions and kinds survive the trip through the model.
			Assert.Equal(new[] { "MH-1|2000|1000|105.5|0", "MH-2|2050|1000|104|1", "O-1|2100|1000|102|3" }, structs);
			// P-1's 18-inch diameter comes back as 18 / 12 = 1.5 feet, and the rise and span pipe
			// has no diameter, so 0.
			string[] pipes = Rows(network.PipeLandXmlElement, "name", "refStart", "refEnd", "startInvert", "stopInvert", "pipeShape", "diameter");
			// The export writes diameters in feet (its units' diameterUnit), and the egg pipe comes back as the
			// importer stored it, an arch, which the export writes as a rise and span pipe (pipeShape 1).
			Assert.Equal(new[] { "P-1|MH-1|MH-2|100.25|99.75|0|1.5", "P-2|MH-2|O-1|99.5|99|1|0" }, pipes);
			Assert.Equal(UnitConversionManager.UnitIndex.Feet, ((UnitsLandXmlElement)again.GetElement("Units")).DiameterUnit);
			// The catchment's outflow node survives as the watershed's outflownode.
			Assert.Equal(new[] { "CA-1|MH-1" }, Rows((WatershedLandXmlElement)again.GetElement("Watershed"), "name", "outflownode"));
		}

		// A pipe, a structure and a watershed whose labels hold an apostrophe keep the pipe's inverts, the
		// structure's pipe connections and the outline.
		[Fact]
		public void LabelsWithAnApostropheAreExportedWithTheirInvertsAndOutline()
		{
			string file = Path.Combine(m_Folder, "network.xml");
			// Replace works on every occurrence, so the names also change in refPipe, refStart,
			// refEnd and the watershed name, and the references inside the file stay consistent.
			File.WriteAllText(file, LandXmlTests.Network.Replace("P-1", "Al's P-1").Replace("MH-2", "Al's MH-2").Replace("CA-1", "Al's CA-1"));
			IDomainDataSet dataSet = NewModel();
			IStormSewerProject project = Project();
			new StormSewerProductLandXMLImport().Import(dataSet, project, file);

			string exported = Path.Combine(m_Folder, "exported.xml");
			new StormSewerProductLandXMLExporter().Export(dataSet, exported, UnitConversionManager.UnitSystemIndex.UsCustomary, project, "IxsalioProductEngine");

			LandXmlDataSet again = new LandXmlImporter().Import(exported);
			PipeLandXmlElement pipes = again.GetPipeNetwork(0).PipeLandXmlElement;
			pipes.SetCurrentRow("Al's P-1");
			// The pipe is found by its quoted label and keeps its 100.25 and 99.75 inverts.
			Assert.Equal(new[] { 100.25, 99.75 }, new[] { (double)pipes.GetValue("startInvert"), (double)pipes.GetValue("stopInvert") });
			// The structure's Invert elements are written, so its sump is the lowest of them.
			StructLandXmlElement structs = again.GetPipeNetwork(0).StructLandXmlElement;
			structs.SetCurrentRow("Al's MH-2");
			// 99.5 is the lower of the two inverts, 99.75 and 99.5, that the renamed MH-2 lists.
			Assert.Equal(99.5, (double)structs.GetValue("elevSump"));
			WatershedLandXmlElement watershed = (WatershedLandXmlElement)again.GetElement("Watershed");
			watershed.SetCurrentRow(0);
			Assert.Equal("Al's CA-1", watershed.Label);
			// Four points, the same count as the source outline.
			Assert.Equal(4, watershed.GetAdjacentCoordinants().Length);
		}

		// The import half of the job: each structure's sump elevation is stored as its invert (on the gravity
		// node, where 139's schema holds it) and each pipe's network name on the base link, where the export
		// reads every link's network from.
		[Fact]
		public void APipeNetworkImportedIntoAModelKeepsItsStructureInvertsAndThePipesNetwork()
		{
			string file = Path.Combine(m_Folder, "network.xml");
			File.WriteAllText(file, LandXmlTests.Network);
			IDomainDataSet dataSet = NewModel();

			StormSewerProductLandXMLImport import = new StormSewerProductLandXMLImport();
			import.Import(dataSet, Project(), file);

			Assert.Empty(import.Notifications);
			// The invert is read through the field manager for the physical alternative on the
			// gravity node manager. MH-1's single invert 100.25 and MH-2's lowest 99.5 are
			// expected, and the outfall O-1 is listed among the gravity nodes too.
			IField invert = dataSet.FieldManager.DomainElementField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GravityNodeElementManager);
			IField nodeLabel = dataSet.DomainElementManager((int)DomainElementType.GravityNodeElementManager).DomainElementField("Label");
			string[] inverts = dataSet.DomainElementManager((int)DomainElementType.GravityNodeElementManager).ElementIDs().Cast<int>()
				.Select(id => nodeLabel.GetValue(id) + "|" + Convert.ToDouble(invert.GetValue(id)).ToString(System.Globalization.CultureInfo.InvariantCulture)).OrderBy(r => r).ToArray();
			Assert.Equal(new[] { "MH-1|100.25", "MH-2|99.5", "O-1|99" }, inverts);
			IField network = dataSet.FieldManager.DomainElementField("LandXML_PipeNetwork", (int)AlternativeType.HMIUserDefinedExtensionsAlternative, (int)DomainElementType.BaseLinkElementManager);
			// Conduit ids are used to read a field defined on the base link manager, and every
			// conduit must carry the network name Storm.
			Assert.All(dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs().Cast<int>(), id => Assert.Equal("Storm", network.GetValue(id)));
		}

		// A pipe marked to be treated as a lateral is imported as a lateral link with its network name (the
		// network field's base link, which the lateral type is a child of) and written back as a lateral pipe
		// of the same network.
		[Fact]
		public void ALateralKeepsItsNetworkThroughTheRoundTrip()
		{
			string file = Path.Combine(m_Folder, "lateral.xml");
			// The extra pipe runs from MH-2 to O-1 beside P-2 and carries the lateral flag as a
			// Feature property; the test expects the import to put it under the lateral manager
			// rather than the conduits.
			File.WriteAllText(file, LandXmlTests.Network.Replace("</Pipes>",
				@"<Pipe name=""L-1"" refStart=""MH-2"" refEnd=""O-1"" length=""20"" slope=""0.02""><CircPipe diameter=""6"" mannings=""0.011""/>
				  <Feature code=""Bentley Drainage""><Property label=""treatlinkaslateral"" value=""true""/></Feature></Pipe></Pipes>"));
			IDomainDataSet dataSet = NewModel();
			IStormSewerProject project = Project();
			new StormSewerProductLandXMLImport().Import(dataSet, project, file);

			Assert.Equal(new[] { "L-1" }, Labels(dataSet, DomainElementType.LateralLinkElementManager));
			Assert.Equal(new[] { "P-1", "P-2" }, Labels(dataSet, DomainElementType.ConduitElementManager));

			string exported = Path.Combine(m_Folder, "exported.xml");
			new StormSewerProductLandXMLExporter().Export(dataSet, exported, UnitConversionManager.UnitSystemIndex.UsCustomary, project, "IxsalioProductEngine");

			LandXmlDataSet again = new LandXmlImporter().Import(exported);
			Assert.Equal(1, again.PipeNetworkCount);
			Assert.Equal("Storm", again.GetPipeNetwork(0).GetValue("name"));
			// Rows is sorted, so Contains is used; the lateral's row must show the flag as True.
			Assert.Contains("L-1|True", Rows(again.GetPipeNetwork(0).PipeLandXmlElement, "name", "treatlinkaslateral"));
		}

		// A pump (a point node of 139's model, which holds no downstream link field) is written into the
		// network of the link it starts.
		[Fact]
		public void APumpIsExportedIntoTheNetworkOfTheLinkItStarts()
		{
			string file = Path.Combine(m_Folder, "network.xml");
			File.WriteAllText(file, LandXmlTests.Network);
			IDomainDataSet dataSet = NewModel();
			IStormSewerProject project = Project();
			new StormSewerProductLandXMLImport().Import(dataSet, project, file);

			// The pump is added after the import, with a label, a point at 1950,1000 and active
			// topology, through the same editable fields the conduit below uses.
			int pump = dataSet.DomainElementManager((int)DomainElementType.PumpElementManager).Add();
			Edit(dataSet, DomainElementType.PumpElementManager, "Label", null).SetValue(pump, "PMP-1");
			Edit(dataSet, DomainElementType.PumpElementManager, "HMIGeometry", "HmiDataSetGeometry").SetValue(pump, new GeometryPoint(1950, 1000));
			Edit(dataSet, DomainElementType.PumpElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(pump, true);
			// Single throws unless exactly one manhole is labelled MH-1; that manhole becomes the
			// new pipe's stop node.
			int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs().Cast<int>()
				.Single(id => "MH-1".Equals(Edit(dataSet, DomainElementType.ManholeElementManager, "Label", null).GetValue(id)));
			int pipe = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
			Edit(dataSet, DomainElementType.ConduitElementManager, "Label", null).SetValue(pipe, "P-0");
			// P-0 runs from the pump's point to 2000,1000, where the import placed MH-1.
			Edit(dataSet, DomainElementType.ConduitElementManager, "HMIGeometry", "HmiDataSetGeometry").SetValue(pipe, new[] { new GeometryPoint(1950, 1000), new GeometryPoint(2000, 1000) });
			Edit(dataSet, DomainElementType.ConduitElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(pipe, true);
			Edit(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology").SetValue(pipe, pump);
			Edit(dataSet, DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology").SetValue(pipe, manhole);
			// The network name is set on the new pipe by hand because it was not imported; the
			// export is expected to put the pump into that network.
			Edit(dataSet, DomainElementType.ConduitElementManager, "LandXML_PipeNetwork", "HMIUserDefinedExtensions").SetValue(pipe, "Storm");

			string exported = Path.Combine(m_Folder, "exported.xml");
			new StormSewerProductLandXMLExporter().Export(dataSet, exported, UnitConversionManager.UnitSystemIndex.UsCustomary, project, "IxsalioProductEngine");

			LandXmlDataSet again = new LandXmlImporter().Import(exported);
			Assert.Equal(1, again.PipeNetworkCount);
			// There is still one network only, so the pump joined Storm rather than a network of
			// its own.
			Assert.Contains("PMP-1", Rows(again.GetPipeNetwork(0).StructLandXmlElement, "name"));
		}

		// A pipe bent at more than one vertex is written with its vertices (pntlist2d, northing then easting),
		// which the import reads with invariant rules, so they keep their points on a decimal-comma machine.
		[Fact]
		public void ABentPipesVerticesAreWrittenWithPointsOnADecimalCommaMachine()
		{
			string file = Path.Combine(m_Folder, "network.xml");
			File.WriteAllText(file, LandXmlTests.Network);
			IDomainDataSet dataSet = NewModel();
			IStormSewerProject project = Project();
			new StormSewerProductLandXMLImport().Import(dataSet, project, file);

			IField nodeLabel = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("Label");
			// Ordering by label makes manholes[0] MH-1 and manholes[1] MH-2.
			int[] manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs().Cast<int>().OrderBy(id => nodeLabel.GetValue(id)).ToArray();
			int pipe = dataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).Add();
			Edit(dataSet, DomainElementType.PressurePipeElementManager, "Label", null).SetValue(pipe, "PP-1");
			// Four vertices: the end points at MH-1 (2000,1000) and MH-2 (2050,1000), and two
			// bends with fractional coordinates that would take a decimal comma under de-DE.
			Edit(dataSet, DomainElementType.PressurePipeElementManager, "HMIGeometry", "HmiDataSetGeometry").SetValue(pipe, new[] { new GeometryPoint(2000, 1000), new GeometryPoint(2010.5, 1005.25), new GeometryPoint(2040.5, 1005.25), new GeometryPoint(2050, 1000) });
			Edit(dataSet, DomainElementType.PressurePipeElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(pipe, true);
			Edit(dataSet, DomainElementType.PressurePipeElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology").SetValue(pipe, manholes[0]);
			Edit(dataSet, DomainElementType.PressurePipeElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology").SetValue(pipe, manholes[1]);
			Edit(dataSet, DomainElementType.PressurePipeElementManager, "LandXML_PipeNetwork", "HMIUserDefinedExtensions").SetValue(pipe, "Storm");

			string exported = Path.Combine(m_Folder, "exported.xml");
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// The export runs under de-DE, and the previous culture is restored in finally.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				new StormSewerProductLandXMLExporter().Export(dataSet, exported, UnitConversionManager.UnitSystemIndex.UsCustomary, project, "IxsalioProductEngine");
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			LandXmlDataSet again = new LandXmlImporter().Import(exported);
			// Each vertex is written Y then X, all four including the ends, so 2000,1000 becomes
			// 1000 2000, with decimal points throughout.
			Assert.Contains("PP-1|1000 2000 1005.25 2010.5 1005.25 2040.5 1000 2050", Rows(again.GetPipeNetwork(0).PipeLandXmlElement, "name", "pntlist2d"));
		}

		/// <summary>
		/// Returns a field cast to IEditField. Without an alternative name the field is looked up
		/// by name alone, otherwise by name and alternative. The cast fails if the field is not
		/// editable.
		/// </summary>
		private static IEditField Edit(IDomainDataSet dataSet, DomainElementType type, string name, string alternativeTypeName)
		{
			IDomainElementManager manager = dataSet.DomainElementManager((int)type);
			return (IEditField)(alternativeTypeName == null ? manager.DomainElementField(name) : manager.DomainElementField(name, alternativeTypeName));
		}

		[Fact]
		public void AFileWithoutAPipeNetworkIsReportedAndLeavesTheModelAndProjectAsTheyWere()
		{
			string file = Path.Combine(m_Folder, "project.xml");
			// Metric units and a project with a description, but no PipeNetworks element.
			File.WriteAllText(file, @"<LandXML version=""1.2""><Units><Metric linearUnit=""meter""/></Units><Project name=""Empty"" desc=""No network""/></LandXML>");
			IDomainDataSet dataSet = NewModel();
			IStormSewerProject project = Project();

			StormSewerProductLandXMLImport import = new StormSewerProductLandXMLImport();
			import.Import(dataSet, project, file);

			// The reader's error is handed on; nothing is read into the model or the project.
			IUserNotification note = Assert.Single(import.Notifications);
			Assert.Equal(NotificationLevel.Error, note.Level);
			Assert.Equal(Syrofen.Support.User.MessageKeys.LANDXMLNoPipeNetwork.ToString(), note.MessageKey);
			Assert.Equal("", project.Options.Title);
			// No element reached the model, and the title kept the empty string set up by Project.
			Assert.Empty(dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs());
			Assert.Empty(dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs());
			// The LandXML_PipeNetwork field type is absent from the user-defined extensions
			// alternative as well, so the failed import left the schema as it was.
			Assert.False(dataSet.DomainDataSetType().AlternativeType((int)AlternativeType.HMIUserDefinedExtensionsAlternative).FieldTypeExists("LandXML_PipeNetwork"));
		}

		/// <summary>
		/// Same flattening as LandXmlTests.Rows but sorted, so assertions do not depend on the
		/// order in which the exporter writes elements.
		/// </summary>
		private static string[] Rows(LandXmlDataTableElement element, params string[] fields)
		{
			string[] rows = new string[element.ElementCount];
			for (int i = 0; i < rows.Length; i++)
			{
				element.SetCurrentRow(i);
				rows[i] = string.Join("|", Array.ConvertAll(fields, f => Convert.ToString(element.GetValue(f), System.Globalization.CultureInfo.InvariantCulture)));
			}
			return rows.OrderBy(r => r).ToArray();
		}
	}
}
