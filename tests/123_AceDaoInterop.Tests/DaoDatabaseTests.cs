/*
 * Tests DaoDatabase with its recordsets and query definitions on a small .mdb written for each
 * test. Pipes has three rows, the third with a null label, and Nodes has one. The constructor
 * opens the file non-exclusively. Dispose disposes the database before deleting the file, and a
 * test that closes it first can still be cleaned up.
 */
using System;
using System.IO;
using Xunit;

namespace Syrofen.Domain.DaoInterop.Tests
{
	/// <summary>
	/// The jobs of the DAO interop on an .mdb that the test writes: open a database, list its tables
	/// and fields, read a table through a recordset, run a query definition with a parameter, and
	/// open a file that is missing. The engine stand-in reads through mdbtools.
	/// </summary>
	public class DaoDatabaseTests : IDisposable
	{
		/// <summary>
		/// A GUID in the name gives each test instance its own file.
		/// </summary>
		private readonly string file = Path.Combine(Path.GetTempPath(), "dao-" + Guid.NewGuid().ToString("N") + ".mdb");
		private readonly DaoDatabase database = new DaoDatabase();

		public DaoDatabaseTests()
		{
			JetTestFile.Write(file,
				new JetTestFile.Table("Pipes").Column("ID", JetTestFile.Long).Column("Label", JetTestFile.Text).Column("Length", JetTestFile.Double)
					.Row(1, "P-1", 12.5).Row(2, "P-2", 40.0).Row(3, null, 7.25),
				new JetTestFile.Table("Nodes").Column("ID", JetTestFile.Long).Column("Label", JetTestFile.Text)
					.Row(10, "J-1"));
			database.OpenDatabase(file, false);
		}

		public void Dispose()
		{
			database.Dispose();
			File.Delete(file);
		}

		[Fact]
		public void OpenDatabaseListsTablesAndFields()
		{
			Assert.True(database.IsOpen);
			Assert.Equal(file, database.FileName);
			// Tables and fields come back in the order they were written.
			Assert.Equal(new[] { "Pipes", "Nodes" }, database.GetTableNames());
			Assert.Equal(new[] { "ID", "Label", "Length" }, database.GetTableFieldNames("Pipes"));
			database.Close();
			Assert.False(database.IsOpen);
		}

		[Fact]
		public void TableRecordsetReadsRowsInOrder()
		{
			using (DaoRecordset pipes = database.OpenTable("Pipes"))
			{
				Assert.Equal(3, pipes.RecordCount);
				// get_Fields accepts either a column index or a column name.
				Assert.Equal(DaoType.dbLong, pipes.get_Fields((short)0).Type);
				Assert.Equal(DaoType.dbText, pipes.get_Fields("Label").Type);
				Assert.Equal(1, pipes.GetInt32FieldValue(0));
				Assert.Equal("P-1", pipes.GetFieldValue("Label"));
				pipes.MoveNext();
				// Two moves reach the third row, whose null label reads as DBNull.Value rather
				// than null.
				pipes.MoveNext();
				Assert.Equal(7.25, pipes.GetDoubleFieldValue("Length"));
				Assert.Equal(DBNull.Value, pipes.GetFieldValue("Label"));
				pipes.MoveNext();
				Assert.True(pipes.EOF);
				// Reading past the last row raises a DAOException with the NoCurrentRecord code.
				DAOException noRecord = Assert.Throws<DAOException>(() => pipes.GetFieldValue("Label"));
				Assert.Equal((short)JetErrorCode.NoCurrentRecord, noRecord.JetErrorCode);
			}
		}

		[Fact]
		public void QueryDefRunsWithItsParameter()
		{
			using (DaoQueryDef query = database.CreateQueryDef(
				"PARAMETERS [@MinLength] Double; SELECT ID, Label FROM Pipes WHERE Length > [@MinLength]"))
			{
				// Opening before the parameter has a value must fail with Jet code 3061.
				DAOException tooFew = Assert.Throws<DAOException>(() => query.OpenRecordset(RecordsetType.OpenForwardOnly));
				Assert.Equal(3061, tooFew.JetErrorCode);

				query.SetParameterValue("[@MinLength]", 10.0);
				using (DaoRecordset longPipes = query.OpenRecordset(RecordsetType.OpenForwardOnly))
				{
					Assert.Equal(2, longPipes.FieldCount);
					// Length > 10 keeps P-1 (12.5) and P-2 (40.0) and drops the 7.25 row; only the
					// two selected columns are present.
					Assert.Equal(new object[] { 1, "P-1" }, new[] { longPipes.GetFieldValue(0), longPipes.GetFieldValue(1) });
					longPipes.MoveNext();
					Assert.Equal("P-2", longPipes.GetFieldValue("Label"));
					longPipes.MoveNext();
					Assert.True(longPipes.EOF);
				}
			}
		}

		[Fact]
		public void MissingFileRaisesDaoException()
		{
			string missing = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N") + ".mdb");
			using (DaoDatabase other = new DaoDatabase())
			{
				DAOException error = Assert.Throws<DAOException>(() => other.OpenDatabase(missing, false, true));
				// The missing file must raise Jet code 3024 and leave the database closed.
				Assert.Equal(3024, error.JetErrorCode);
				Assert.False(other.IsOpen);
			}
		}

		[Fact]
		public void ExclusiveOpenKeepsOthersOut()
		{
			// The shared open from the constructor is closed before reopening exclusively. While
			// the exclusive hold lasts the file reports as opened exclusively and cannot be opened
			// so again, and after Close it can.
			database.Close();
			database.OpenDatabase(file, true);
			Assert.True(DaoDatabase.IsOpenedExclusively(file));
			Assert.False(DaoDatabase.CanOpenExclusively(file));
			database.Close();
			Assert.True(DaoDatabase.CanOpenExclusively(file));
		}
	}
}
