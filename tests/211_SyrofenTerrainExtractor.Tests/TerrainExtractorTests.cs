/*
 * Exercises the terrain extractor's elevation sources and helpers against files written into a
 * temporary folder that belongs to one test instance. One test builds a point shapefile on a known
 * plane and checks that interpolation reproduces the plane inside the points' hull and reports
 * invalid outside it. Another reads an ASCII grid through the raster reader and checks two cells,
 * a no-data cell and a point off the grid. The remaining tests check the comma-delimited export of
 * results, and that a failing inlet merge throws while leaving the caller's triangulated terrain
 * model in its Tin state.
 */
using System;
using System.IO;
using Syrofen.Framework.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Application;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Data.Store.ArcGIS;
using Syrofen.TerrainExtractor.Support;
using Xunit;

namespace Syrofen.TerrainExtractor.Tests
{
	public class TerrainExtractorTests : IDisposable
	{
		/// <summary>
		/// The folder is created in the constructor and deleted recursively in Dispose, so each
		/// test starts with an empty folder.
		/// </summary>
		private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "trex211_" + Guid.NewGuid().ToString("N"));

		public TerrainExtractorTests()
		{
			Directory.CreateDirectory(m_Folder);
		}

		public void Dispose()
		{
			Directory.Delete(m_Folder, true);
		}

		/// <summary>
		/// A shapefile of spot elevations on a tilted plane z = 100 + 0.1 x + 0.05 y.
		/// </summary>
		private void WriteSpotElevations(string fileName, GeometryPoint3D[] points)
		{
			DBFFieldInfo id = new DBFFieldInfo("ID", DBFFieldType.Numeric);
			ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
			// One numeric ID field and the PointZ shape type make each record a single 3-D point
			// whose Z is the spot elevation.
			Assert.True(writer.CreateDataFile(Path.Combine(m_Folder, fileName), new DBFFieldInfo[] { id }, true, ShapeType.PointZ));
			for (int i = 0; i < points.Length; i++)
			{
				Assert.True(writer.AddRecordBegin());
				// IDs start at 1, one more than the zero-based loop index.
				writer.WriteFieldData(i + 1, "ID");
				writer.WritePointGeometry(points[i]);
				Assert.True(writer.AddRecordEnd());
			}
			writer.Close();
		}

		private static GeometryPoint3D OnPlane(double x, double y)
		{
			// Linear interpolation over any triangle of a plane is exact, so the expected values
			// can be computed straight from the formula.
			return new GeometryPoint3D(x, y, 100 + 0.1 * x + 0.05 * y);
		}

		[Fact]
		public void InterpolatesNodeElevationsOnTheTinOfAShapefileOfSpotElevations()
		{
			// The four corners bound a 100 by 100 square and the fifth point adds an inner vertex.
			// The point (150, 50) used later lies outside this hull.
			WriteSpotElevations("spots.shp", new GeometryPoint3D[] { OnPlane(0, 0), OnPlane(100, 0), OnPlane(100, 100), OnPlane(0, 100), OnPlane(40, 60) });

			DemShapeFile dem = new DemShapeFile();
			Assert.True(dem.Load(null, m_Folder, "spots.shp", null, new NullProgressIndicator(), Unit.Feet, Unit.Feet, 0));

			bool isValid;
			// At (25, 70) the expected value is 100 + 2.5 + 3.5 = 106.
			Assert.Equal(100 + 0.1 * 25 + 0.05 * 70, dem.GetValue(25, 70, out isValid), 3);
			Assert.True(isValid);
			// At (90, 10) the expected value is 100 + 9 + 0.5 = 109.5.
			Assert.Equal(100 + 0.1 * 90 + 0.05 * 10, dem.GetValue(90, 10, out isValid), 3);
			Assert.True(isValid);

			// A node outside the surface gets no elevation.
			dem.GetValue(150, 50, out isValid);
			Assert.False(isValid);
		}

		/// <summary>
		/// A raster of the GIS host, read through its raster layer (the host's stand-in reads ASCII grids):
		/// 3 by 2 cells of 10 ft from (1000, 2000), the northern row first, one cell without data.
		/// </summary>
		[Fact]
		public void ReadsNodeElevationsFromTheCellsOfARasterInTheGISHost()
		{
			File.WriteAllText(Path.Combine(m_Folder, "ground.asc"),
				"ncols 3\nnrows 2\nxllcorner 1000\nyllcorner 2000\ncellsize 10\nNODATA_value -9999\n101.5 102 103\n104 -9999 106.25\n");

			DemRasterData dem = new DemRasterData();
			Assert.True(dem.Load(null, m_Folder, "ground.asc", null, new NullProgressIndicator(), Unit.Feet, Unit.Feet, 0));

			bool isValid;
			// The grid spans x 1000 to 1030 and y 2000 to 2020. The point (1005, 2015) falls in
			// the first column of the upper row (y 2010 to 2020), which holds 101.5.
			Assert.Equal(101.5f, dem.GetValue(1005, 2015, out isValid));
			Assert.True(isValid);
			// The point (1029, 2001) falls in the third column of the lower row, which holds
			// 106.25.
			Assert.Equal(106.25f, dem.GetValue(1029, 2001, out isValid));
			Assert.True(isValid);

			// A cell without data and a point off the raster give no elevation.
			dem.GetValue(1015, 2005, out isValid);
			Assert.False(isValid);
			dem.GetValue(995, 2005, out isValid);
			Assert.False(isValid);
		}

		[Fact]
		public void ExportsTheResultsAsCommaDelimitedText()
		{
			TRexElevationResultManager results = new TRexElevationResultManager();
			// Add takes an empty argument array and returns the new result, which is then filled
			// in.
			TRexElevationResult result = (TRexElevationResult)results.Add(new object[] { });
			result.Label = "MH-1";
			result.Elevation = 104.5;
			result = (TRexElevationResult)results.Add(new object[] { });
			result.Label = "MH-2";
			result.Elevation = 98.25;

			string fileName = Path.Combine(m_Folder, "results.csv");
			// The formatter uses two decimals in feet, which is why 104.5 is written as 104.50.
			ResultExporter.ExportResults(fileName, ExportFormat.CommaDelimited, results, new NumericFormatter(1, "elevation", Unit.Feet, "f", 2));

			string[] lines = File.ReadAllLines(fileName);
			Assert.Equal(3, lines.Length);
			Assert.Equal("Label,Ground Elevation", lines[0]);
			Assert.Equal("MH-1,104.50", lines[1]);
			Assert.Equal("MH-2,98.25", lines[2]);
		}

		[Fact]
		public void AFailedInletMergeLeavesTheCallersOwnTerrainModelAlone()
		{
			Bentley.Civil.DTM.DTM dtm = new Bentley.Civil.DTM.DTM();
			// The four corners of a 100 by 100 square are triangulated, so the model starts in the
			// Tin state that the last assertion checks.
			dtm.AddPoints(new[] { new Bentley.Geometry.DPoint3d(0, 0, 100), new Bentley.Geometry.DPoint3d(100, 0, 110), new Bentley.Geometry.DPoint3d(100, 100, 115), new Bentley.Geometry.DPoint3d(0, 100, 105) });
			Assert.True(dtm.Triangulate().Success);
			// An inlet of three corners where four are needed makes the merge fail.
			var inlets = new System.Collections.Generic.List<System.Collections.Generic.IList<GeometryPoint>> { new[] { new GeometryPoint(10, 10), new GeometryPoint(12, 10), new GeometryPoint(12, 12) } };
			var elevations = new System.Collections.Generic.List<System.Collections.Generic.IList<double>> { new[] { 101.0, 101.0, 101.0 } };

			// After the throw, the model passed in must still be in the Tin state, so the failed
			// merge did not alter it.
			Assert.Throws<ArgumentOutOfRangeException>(() => new TerrainModelUtility().CopyDTMAndSetGroundElevationForInlets(inlets, elevations, dtm, Unit.Feet, false, false));
			Assert.Equal(Bentley.Civil.DTM.DtmState.Tin, dtm.GetDtmState());
		}
	}
}
