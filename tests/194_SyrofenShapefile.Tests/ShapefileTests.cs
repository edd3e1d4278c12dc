/*
 * Round-trip tests for the shapefile and dBASE classes, each writing into a per-instance temp
 * folder that Dispose deletes. Fields gives the shared three-column table: numeric ID,
 * 20-character text LABEL and float ELEV. The tests write points with their table, write a
 * polyline snapshot under a field name longer than ten characters, and update a standalone .dbf
 * from a DataTable across reopenings.
 */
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
			DBFFieldInfo label = new DBFFieldInfo("LABEL", DBFFieldType.Text);
			label.FieldLength = 20;
			return new DBFFieldInfo[] { new DBFFieldInfo("ID", DBFFieldType.Numeric), label, new DBFFieldInfo("ELEV", DBFFieldType.Float) };
		}

		[Fact]
		public void WritesPointsWithTheirTableAndReadsThemBack()
		{
			string fileName = Path.Combine(m_Folder, "nodes.shp");
			ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
			Assert.True(writer.CreateDataFile(fileName, Fields(), true, ShapeType.Point));
			// Record i gets ID i, label MH-i, ELEV 100.5 + i and point (10i, 20i). For i = 2 that
			// is (20, 40), and for i = 3 it is MH-3 and 103.5.
			for (int i = 1; i <= 3; i++)
			{
				Assert.True(writer.AddRecordBegin());
				writer.WriteFieldData(i, "ID");
				writer.WriteFieldData("MH-" + i, "LABEL");
				writer.WriteFieldData(100.5 + i, "ELEV");
				writer.WritePointGeometry(new GeometryPoint(10 * i, 20 * i));
				Assert.True(writer.AddRecordEnd());
			}
			// Any list of geometry may be written, an array too.
			Assert.True(writer.WriteGeometry(new[] { new GeometryPoint(10, 20), new GeometryPoint(20, 40), new GeometryPoint(30, 60) }));
			writer.Close();

			ShapefileDataSourceReader reader = new ShapefileDataSourceReader();
			Assert.True(reader.OpenDataFile(fileName));
			Assert.Equal(ShapeTypeBasic.Point, reader.ShapeTypeBasic);
			Assert.Equal(3, reader.RecordCount);
			// The geometry map is keyed by each record's ID value.
			IDictionary points = reader.GetGeometryMap("ID");
			Assert.Equal(new GeometryPoint(20, 40), (GeometryPoint)points[2]);
			DataTable table = reader.GetDataTable("nodes");
			Assert.Equal(new[] { "ID", "LABEL", "ELEV" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName });
			// The numeric ID column reads back as int.
			Assert.Equal(typeof(int), table.Columns["ID"].DataType);
			Assert.Equal("MH-3", table.Rows[2]["LABEL"]);
			Assert.Equal(103.5, (double)table.Rows[2]["ELEV"], 9);
			// The smallest x among the points is 10, the box's left edge.
			Assert.Equal(10.0, reader.BoundingBox.Left);
			reader.Close();
		}

		[Fact]
		public void WritesASnapshotOfLinesUnderItsDataSourceNamesAndReadsItBack()
		{
			string fileName = Path.Combine(m_Folder, "conduits.shp");
			DBFFieldInfo label = new DBFFieldInfo("ConduitLabel", DBFFieldType.Text);
			label.FieldLength = 30;
			SnapshotDataSourceWriter writer = new SnapshotDataSourceWriter();
			Assert.True(writer.CreateDataFile(fileName, new DBFFieldInfo[] { new DBFFieldInfo("ID", DBFFieldType.Numeric), label }, true, ShapeType.Polyline));
			Assert.True(writer.AddRecordBegin());
			writer.WriteFieldData(7, "ID");
			writer.WriteFieldData("CO-7", "ConduitLabel");
			writer.WritePolylineGeometry(new GeometryPoint[] { new GeometryPoint(0, 0), new GeometryPoint(3, 4), new GeometryPoint(6, 0) });
			Assert.True(writer.AddRecordEnd());
			writer.Close();

			SnapshotDataSourceReader reader = new SnapshotDataSourceReader();
			Assert.True(reader.OpenDataFile(fileName));
			Assert.Equal(ShapeTypeBasic.Polyline, reader.ShapeTypeBasic);
			// The file holds the ten-letter name; the table shows the data source's name.
			Assert.Equal(new[] { "ID", "CONDUITLAB" }, reader.GetFieldNames());
			DataTable table = reader.GetDataTable("conduits");
			Assert.Equal("CO-7", table.Rows[0]["ConduitLabel"]);
			// Each ID maps to the line's parts, each part an array of points; [0][1] is the second
			// vertex of the first part.
			GeometryPoint[][] line = (GeometryPoint[][])reader.GetGeometryMap("ID")[7];
			Assert.Equal(new GeometryPoint(3, 4), line[0][1]);
			// MoveReset returns to the first record, whose field is then read by the data source's
			// name.
			Assert.True(reader.MoveReset());
			Assert.Equal("CO-7", reader.GetFieldValue("ConduitLabel"));
			reader.Close();
		}

		[Fact]
		public void SynchronisesADBaseTableWithADataTable()
		{
			string fileName = Path.Combine(m_Folder, "table.dbf");
			DBFExternalDataSource dbf = new DBFExternalDataSource(true, false);
			Assert.True(dbf.CreateDataFile(fileName, Fields(), false));
			DataTable rows = new DataTable();
			rows.Columns.Add("ID", typeof(int));
			rows.Columns.Add("LABEL", typeof(string));
			rows.Columns.Add("ELEV", typeof(double));
			rows.Rows.Add(1, "A", 1.5);
			rows.Rows.Add(2, "B", 2.5);
			// ID is the key column; the null column list is used for the first full write of both
			// rows.
			Assert.True(dbf.WriteDataTable("ID", null, rows));
			dbf.Close();
			// An existing file is kept when the safety is on.
			Assert.False(new DBFExternalDataSource(true, false).CreateDataFile(fileName, Fields(), false));

			// Row 1 changes, row 2 goes and row 3 comes.
			rows.Rows[0]["LABEL"] = "A2";
			rows.Rows.RemoveAt(1);
			rows.Rows.Add(3, "C", 3.5);
			Assert.True(dbf.OpenDataFile(fileName));
			Assert.True(dbf.AddField(new DBFFieldInfo("OK", DBFFieldType.Boolean)));
			// Matched on ID and limited to LABEL and ELEV: row 1 is updated, row 2 is deleted and
			// row 3 is appended. The new OK column, absent from the DataTable, reads back false.
			Assert.True(dbf.WriteDataTable("ID", new[] { "LABEL", "ELEV" }, rows));
			dbf.Close();

			Assert.True(dbf.OpenDataFile(fileName));
			// The deleted record stays in the file until it is packed.
			Assert.Equal(3, dbf.RecordCount);
			DataTable read = dbf.GetDataTable("table");
			Assert.Equal(new object[] { 1, "A2", 1.5, false }, read.Rows[0].ItemArray);
			Assert.Equal(new object[] { 3, "C", 3.5, false }, read.Rows[1].ItemArray);
			Assert.Equal(2, read.Rows.Count);
			// A field added now keeps the deleted record deleted.
			Assert.True(dbf.AddField(new DBFFieldInfo("DONE", DBFFieldType.Boolean)));
			Assert.Equal(3, dbf.RecordCount);
			Assert.Equal(2, dbf.GetDataTable("table").Rows.Count);
			// Packing removes the deleted record, so after reopening only two records remain.
			Assert.True(dbf.Pack());
			dbf.Close();
			Assert.True(dbf.OpenDataFile(fileName));
			Assert.Equal(2, dbf.RecordCount);
			dbf.Close();
		}
	}
}
