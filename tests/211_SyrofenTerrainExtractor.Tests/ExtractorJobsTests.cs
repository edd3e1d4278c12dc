/*
 * Runs the terrain extractor end to end on a storm-sewer model stored in a temporary SQLite file.
 * Terrain files are written on a known plane, HDemProcessor samples them at the manholes, and
 * TRexResultsEditorModel writes the elevations into each manhole's ground elevation, which is then
 * compared with the plane. The constructor builds the model and a faked project that hands out the
 * real data set and real event channels. AnswerMessage runs a job while a timer closes any message
 * box it shows, so the text can be checked instead of the run blocking. Dispose closes the data
 * source before deleting the folder that holds its file.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Tests;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Adapting;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Xunit;

namespace Syrofen.TerrainExtractor.Tests
{
	/// <summary>
	/// The jobs: the extractor (HDemProcessor, as the wizard's first page runs it) on a
	/// storm-sewer model (139, on SQLite) with three manholes, from terrain sources the tests make on
	/// the plane z = 100 + 0.1 x + 0.05 y, and the elevations found written into the manholes'
	/// ground elevation (as the results page does).
	/// </summary>
	public class ExtractorJobsTests : IDisposable
	{
		/// <summary>
		/// A GUID keeps each test instance's model and terrain files apart.
		/// </summary>
		private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "trex211_" + Guid.NewGuid().ToString("N"));
		private StormSewerDataSource m_Source;
		private IDomainDataSet m_DataSet;
		private IDomainProject m_Project;
		/// <summary>
		/// The ids of the three manholes, in the order of s_ManholeXY.
		/// </summary>
		private readonly int[] m_Manholes = new int[3];
		/// <summary>
		/// On the plane, (25, 70) gives 100 + 2.5 + 3.5 = 106, (90, 10) gives 109.5 and (50, 50)
		/// gives 107.5.
		/// </summary>
		private static readonly double[][] s_ManholeXY = { new double[] { 25, 70 }, new double[] { 90, 10 }, new double[] { 50, 50 } };
		/// <summary>
		/// The corners of a 100 x 100 square plus one inner point, so every manhole lies inside the
		/// terrain's extent.
		/// </summary>
		private static readonly double[][] s_GroundXY = { new double[] { 0, 0 }, new double[] { 100, 0 }, new double[] { 100, 100 }, new double[] { 0, 100 }, new double[] { 40, 60 } };
		private const int ManholeType = (int)DomainElementType.ManholeElementManager;

		public ExtractorJobsTests()
		{
			Directory.CreateDirectory(m_Folder);
			m_Source = new StormSewerDataSource();
			m_Source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_Folder, "model.sqlite"));
			// The file is created and opened, and the storm-sewer data set type is added inside a
			// schema edit, before the data set is read below.
			m_Source.Create();
			m_Source.Open();
			m_Source.BeginSchemaEdit();
			m_Source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
			m_Source.EndSchemaEdit();
			m_DataSet = m_Source.StormSewerDomainDataSet;
			IDomainElementManager manholes = m_DataSet.DomainElementManager(ManholeType);
			for (int i = 0; i < m_Manholes.Length; i++)
			{
				// Add returns the new element's id, which is kept for later reads and writes of
				// its fields.
				m_Manholes[i] = manholes.Add();
				((IEditField)manholes.ModelingElementField("Label")).SetValue(m_Manholes[i], "MH-" + (i + 1));
				// The model's coordinates in feet, the terrain's X-Y unit.
				IGeometryPointField geometry = (IGeometryPointField)manholes.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				geometry.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				((IEditField)geometry).SetValue(m_Manholes[i], new GeometryPoint(s_ManholeXY[i][0], s_ManholeXY[i][1]));
				// Active, as the drawing makes the elements that the user lays out.
				((IEditField)manholes.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(m_Manholes[i], true);
			}

			// Only the getters that are used here are given answers; the channels are real
			// objects.
			Fake<IDomainApplicationModel> application = new Fake<IDomainApplicationModel>();
			application.Returns("get_DomainElementEventChannel", new DomainElementEventChannel())
				.Returns("get_ScenarioEventChannel", new ScenarioEventChannel());
			Fake<IProjectManager> projects = new Fake<IProjectManager>();
			projects.Returns("get_ApplicationModel", application.Object);
			Fake<IDomainProject> project = new Fake<IDomainProject>();
			// The fake project hands out the real data set, so writes made through it land in the
			// SQLite model.
			project.Returns("get_DomainDataSet", m_DataSet).Returns("get_ProjectManager", projects.Object);
			m_Project = project.Object;
		}

		public void Dispose()
		{
			// Closed first so that the folder holding the model file can be deleted.
			if (m_Source.IsOpen())
				m_Source.Close();
			Directory.Delete(m_Folder, true);
		}

		private static double OnPlane(double x, double y)
		{
			// The plane that every terrain source is built on and every result is checked against.
			return 100 + 0.1 * x + 0.05 * y;
		}

		private LayerSelectionData Layer(string name, DemTypes type, string fileName)
		{
			LayerSelectionData layer = new LayerSelectionData();
			layer.DataSourceType = new DataSourceInfo(name, type);
			layer.ElevationFilename = fileName;
			layer.XYUnit = Unit.Feet;
			layer.ZUnit = Unit.Feet;
			// A null field name makes the point sources use each point's own Z.
			layer.ElevationFieldName = null;
			return layer;
		}

		/// <summary>
		/// Runs the extractor as the first page does and writes its results into the manholes'
		/// ground elevation as the results page does; returns the manholes' ground elevations.
		/// </summary>
		private double[] Extract(LayerSelectionData layer)
		{
			TRexCoreClient client = new TRexCoreClient(new DemFactory(new Fake<IApplicationDescription>().Object));
			IList results = null;
			// The load runs inside AnswerMessage so a message box cannot stall the run; no message
			// is expected when the load succeeds.
			string message = AnswerMessage(() => results = new HDemProcessor(m_Project, client).LoadDEM(layer, m_Project, null, null, false));
			Assert.Null(message);
			Assert.NotNull(results);
			// One result for each of the three manholes.
			Assert.Equal(3, results.Count);

			// The ground elevations are written into the active scenario's physical alternative.
			int physicalAlternative = ((IScenario)m_DataSet.ScenarioManager.Element(m_DataSet.ScenarioManager.ActiveScenarioID)).AlternativeID((int)AlternativeType.PhysicalAlternative);
			TRexResultsData data = new TRexResultsData();
			data.WriteAlternativeType = WriteAlternativeType.Existing;
			data.PhysicalAlternative = physicalAlternative;
			TRexResultsEditorModel model = new TRexResultsEditorModel(data, m_Project, "Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative);
			// The results are handed over first and then written into the manholes by
			// UpdateModelElevations.
			model.SetElevationResults(new ArrayList(results));
			model.UpdateModelElevations(new NullProgressIndicator());
			return GroundElevations();
		}

		internal IDomainProject Project
		{
			get { return m_Project; }
		}

		private double[] GroundElevations()
		{
			IUnitizedField groundElevation = (IUnitizedField)m_DataSet.DomainElementManager(ManholeType).DomainElementField("Physical_GroundElevation", "Physical");
			// Values are read in feet, the terrain's unit, so they compare directly with the
			// plane.
			groundElevation.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			double[] elevations = new double[m_Manholes.Length];
			for (int i = 0; i < m_Manholes.Length; i++)
				elevations[i] = (double)groundElevation.GetValue(m_Manholes[i]);
			return elevations;
		}

		internal void AssertManholesOnThePlane()
		{
			AssertOnThePlane(GroundElevations());
		}

		private void AssertOnThePlane(double[] elevations)
		{
			for (int i = 0; i < m_Manholes.Length; i++)
				Assert.Equal(OnPlane(s_ManholeXY[i][0], s_ManholeXY[i][1]), elevations[i], 2);
		}

		internal string WriteDxfPoints(double offset)
		{
			StringBuilder dxf = new StringBuilder("0\nSECTION\n2\nENTITIES\n");
			foreach (double[] xy in s_GroundXY)
				dxf.AppendFormat(CultureInfo.InvariantCulture, "0\nPOINT\n8\nGROUND\n10\n{0}\n20\n{1}\n30\n{2}\n", xy[0] + offset, xy[1] + offset, OnPlane(xy[0], xy[1]));
			dxf.Append("0\nENDSEC\n0\nEOF\n");
			string fileName = Path.Combine(m_Folder, "ground.dxf");
			File.WriteAllText(fileName, dxf.ToString());
			return fileName;
		}

		[Fact]
		public void GivesTheManholesTheirGroundElevationsFromADxfOfPoints()
		{
			// A zero offset keeps the ground points around the manholes.
			AssertOnThePlane(Extract(Layer("DXF points", DemTypes.DXFPoint, WriteDxfPoints(0))));
		}

		/// <summary>
		/// A LandXML surface (points written northing, easting, elevation), read through 004's
		/// LandXML library and draped once for every node.
		/// </summary>
		[Fact]
		public void GivesTheManholesTheirGroundElevationsFromALandXmlSurface()
		{
			StringBuilder xml = new StringBuilder("<?xml version=\"1.0\"?>\n<LandXML version=\"1.2\">\n  <Units><Imperial linearUnit=\"foot\" /></Units>\n  <Surfaces>\n    <Surface name=\"Ground\">\n      <Definition surfType=\"TIN\">\n        <Pnts>\n");
			for (int i = 0; i < s_GroundXY.Length; i++)
				xml.AppendFormat(CultureInfo.InvariantCulture, "          <P id=\"{0}\">{1} {2} {3}</P>\n", i + 1, s_GroundXY[i][1], s_GroundXY[i][0], OnPlane(s_GroundXY[i][0], s_GroundXY[i][1]));
			xml.Append("        </Pnts>\n      </Definition>\n    </Surface>\n  </Surfaces>\n</LandXML>\n");
			string fileName = Path.Combine(m_Folder, "ground.xml");
			File.WriteAllText(fileName, xml.ToString());

			AssertOnThePlane(Extract(Layer("LandXML", DemTypes.LandXml, fileName)));
		}

		[Fact]
		public void GivesTheManholesTheirGroundElevationsFromAShapefileOfSpotElevations()
		{
			DBFFieldInfo id = new DBFFieldInfo("ID", DBFFieldType.Numeric);
			ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
			string fileName = Path.Combine(m_Folder, "spots.shp");
			// A PointZ file stores each spot's height in its geometry, with a numeric ID field in
			// its table.
			Assert.True(writer.CreateDataFile(fileName, new DBFFieldInfo[] { id }, true, ShapeType.PointZ));
			for (int i = 0; i < s_GroundXY.Length; i++)
			{
				// Each record is framed by AddRecordBegin and AddRecordEnd, with its field and
				// geometry written in between.
				Assert.True(writer.AddRecordBegin());
				writer.WriteFieldData(i + 1, "ID");
				writer.WritePointGeometry(new GeometryPoint3D(s_GroundXY[i][0], s_GroundXY[i][1], OnPlane(s_GroundXY[i][0], s_GroundXY[i][1])));
				Assert.True(writer.AddRecordEnd());
			}
			// Closed before the extractor reads the file.
			writer.Close();

			AssertOnThePlane(Extract(Layer("Shapefile", DemTypes.ShapeFile, fileName)));
		}

		/// <summary>
		/// A DXF whose points all lie far from the manholes: no manhole gets an elevation, the user
		/// is told so, and the extractor gives no results.
		/// </summary>
		[Fact]
		public void SaysSoWhenNoNodeLiesInsideTheTerrain()
		{
			LayerSelectionData layer = Layer("DXF points", DemTypes.DXFPoint, WriteDxfPoints(10000));
			TRexCoreClient client = new TRexCoreClient(new DemFactory(new Fake<IApplicationDescription>().Object));
			// Starts non-null so the null check below shows that the processor itself returned
			// null.
			IList results = new ArrayList();
			string message = AnswerMessage(() => results = new HDemProcessor(m_Project, client).LoadDEM(layer, m_Project, null, null, false));

			Assert.Null(results);
			Assert.Equal("None of the nodes lies inside the terrain data.\n\nCheck that the terrain data and the model use the same coordinates and units.", message);
		}

		/// <summary>
		/// Runs the action and answers the message box it shows; returns the box's message.
		/// </summary>
		internal static string AnswerMessage(Action action)
		{
			string message = null;
			// A Windows Forms timer ticks through the message loop that a modal message box runs
			// while the action is blocked in it, so the handler can find and close the box.
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					foreach (Form form in System.Windows.Forms.Application.OpenForms)
					{
						// The box is found by its form type's name, and its text is read from a
						// private field by reflection.
						if (form.GetType().Name == "MessageBoxForm" && form.Visible)
						{
							message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
							// Setting DialogResult closes the modal box, and returning ends the
							// search after the first box found.
							form.DialogResult = DialogResult.OK;
							return;
						}
					}
				};
				// Started before the action so it is already ticking when a box opens; the using
				// block disposes it once the action returns.
				timer.Start();
				action();
			}
			// Null when no message box appeared.
			return message;
		}
	}
}
