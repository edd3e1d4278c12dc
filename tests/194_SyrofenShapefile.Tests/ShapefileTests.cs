using System;
using System.Collections;
using System.Data;
using System.IO;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Shapefile.Tests
{
	public class ShapefileTests : IDisposable
	{
		private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "shp194_" + Guid.NewGuid().ToString("N"));

		public ShapefileTests()
		{
			Directory.CreateDirectory(m_Folder);
		}

		public void Dispose()
		{
			Directory.Delete(m_Folder, true);
		}

		private static DBFFieldInfo[] Fields()
		{
			DBFFieldInfo label = new DBFFieldInfo("LABEL", DBFFieldType.String);
			label.FieldLength = 20;
			return new DBFFieldInfo[] { new DBFFieldInfo("ID", DBFFieldType.Numeric), label, new DBFFieldInfo("ELEV", DBFFieldType.Float) };
		}

		[Fact]
		public void WritesPointsWithTheirTableAndReadsThemBack()
		{
			string fileName = Path.Combine(m_Folder, "nodes.shp");
			ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
			Assert.True(writer.CreateDataFile(fileName, Fields(), true, ShapeType.Point));
			for (int i = 1; i <= 3; i++)
			{
				Assert.True(writer.AddRecordBegin());
				writer.WriteFieldData(i, "ID");
				writer.WriteFieldData("MH-" + i, "LABEL");
				writer.WriteFieldData(100.5 + i, "ELEV");
				writer.WritePointGeometry(new GeometryPoint(10 * i, 20 * i));
				Assert.True(writer.AddRecordEnd());
			}
			writer.Close();

			ShapefileDataSourceReader reader = new ShapefileDataSourceReader();
			Assert.True(reader.OpenDataFile(fileName));
			Assert.Equal(ShapeTypeBasic.Point, reader.ShapeTypeBasic);
			Assert.Equal(3, reader.RecordCount);
			IDictionary points = reader.GetGeometryMap("ID");
			Assert.Equal(new GeometryPoint(20, 40), (GeometryPoint)points[2]);
			DataTable table = reader.GetDataTable("nodes");
			Assert.Equal(new[] { "ID", "LABEL", "ELEV" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName });
			Assert.Equal(typeof(int), table.Columns["ID"].DataType);
			Assert.Equal("MH-3", table.Rows[2]["LABEL"]);
			Assert.Equal(103.5, (double)table.Rows[2]["ELEV"], 9);
			Assert.Equal(10.0, reader.BoundingBox.Left);
			reader.Close();
		}
	}
}
