using System;
using System.Globalization;
using System.IO;
using System.Text;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Xunit;

namespace Syrofen.TerrainExtractor.Tests
{
	public class CoreClientTests : IDisposable
	{
		private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "trex211_" + Guid.NewGuid().ToString("N"));

		public CoreClientTests()
		{
			Directory.CreateDirectory(m_Folder);
		}

		public void Dispose()
		{
			Directory.Delete(m_Folder, true);
		}

		/// <summary>
		/// The core client creates a DXF point source through the DEM factory, loads a DXF of 3-D points on the
		/// plane z = 100 + 0.1 x + 0.05 y and gives node elevations interpolated on its TIN.
		/// </summary>
		[Fact]
		public void LoadsADxfOfPointsThroughTheDemFactoryAndInterpolatesElevations()
		{
			StringBuilder dxf = new StringBuilder("0\nSECTION\n2\nENTITIES\n");
			foreach (double[] xy in new double[][] { new double[] { 0, 0 }, new double[] { 100, 0 }, new double[] { 100, 100 }, new double[] { 0, 100 }, new double[] { 40, 60 } })
				dxf.AppendFormat(CultureInfo.InvariantCulture, "0\nPOINT\n8\nGROUND\n10\n{0}\n20\n{1}\n30\n{2}\n", xy[0], xy[1], 100 + 0.1 * xy[0] + 0.05 * xy[1]);
			dxf.Append("0\nENDSEC\n0\nEOF\n");
			string fileName = Path.Combine(m_Folder, "ground.dxf");
			File.WriteAllText(fileName, dxf.ToString());

			TRexCoreClient client = new TRexCoreClient(new DemFactory(new Fake<IApplicationDescription>().Object));
			LayerSelectionData layer = new LayerSelectionData();
			layer.DataSourceType = new DataSourceInfo("DXF points", DemTypes.DXFPoint);
			layer.ElevationFilename = fileName;
			layer.XYUnit = Unit.Feet;
			layer.ZUnit = Unit.Feet;
			// No elevation field: the points' own Z (a DXF point source reads Z only for a null field name).
			layer.ElevationFieldName = null;

			IDemLoadable dem = client.CreateDEMObject(layer);
			Assert.Equal(DemTypes.DXFPoint, dem.Type);
			client.DataLoad(dem, layer, null, new NullProgressIndicator(), 0);

			bool isValid;
			Assert.Equal(100 + 0.1 * 25 + 0.05 * 70, client.GetElevationValue(new GeometryPoint(25, 70), false, 1, out isValid), 2);
			Assert.True(isValid);
			client.GetElevationValue(new GeometryPoint(150, 50), false, 2, out isValid);
			Assert.False(isValid);
		}
	}
}
