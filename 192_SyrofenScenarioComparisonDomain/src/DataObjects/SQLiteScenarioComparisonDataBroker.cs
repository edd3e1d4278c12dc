/*
 * Keeps scenario comparison records in a SQLite file. CreateStore builds a new file from an
 * embedded DDL script and writes a schema version row. OpenStore must run before any other member,
 * since every cached command and the result broker are bound to the connection it sets. Each query
 * method fills the parameters of a lazily built, reused command and executes it. CloseStore
 * disposes those commands and the result broker, closes the connection, clears the caches, and
 * compacts the file only if its size changed since it was opened.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
	public class SQLiteScenarioComparisonDataBroker : IScenarioComparisonDataBroker
	{
		#region Private Data Members...
		/// <summary>
		/// Set by OpenStore and set back to null by ReleaseCaches, so it is null whenever no store
		/// is open.
		/// </summary>
		private SQLiteConnection dbConnection;

		// These are the open SQLCommand objects.
		private SQLiteCommand addCommand = null;
		private SQLiteCommand idsCommand = null;
		private SQLiteCommand getComparisonIDCountCommand = null;
		private SQLiteCommand getLabelCommand = null;
		private SQLiteCommand setLabelCommand = null;
		private SQLiteCommand getNotesCommand = null;
		private SQLiteCommand setNotesCommand = null;
		private SQLiteCommand deleteCommand = null;
		private SQLiteCommand getScenarioID1Command = null;
		private SQLiteCommand getScenarioID2Command = null;

		/// <summary>
		/// Kept so that CloseStore can measure and compact the same file that OpenStore opened.
		/// </summary>
		private string fileName = null;

		// If the file size does not change after an update, then there
		// is no need to compact the database.
		private long originalFileSize = 0;

		// This is a lazy-initialized member.  It relies on the Connection...
		private IScenarioComparisonResultConnectionDataBroker resultConnectionDataBroker = null;
		#endregion // Private Data Members...

		public SQLiteScenarioComparisonDataBroker()
		{
		}

		/// <summary>
		/// Uses its own short-lived connection and leaves no store open, so OpenStore must still be
		/// called before the new store can be used.
		/// </summary>
		public void CreateStore(string fileName)
		{
			new SQLiteEngine(fileName).CreateDatabase();

			using (SQLiteConnection dbConnection = new SQLiteConnection(fileName))
			{
				dbConnection.Open();

				using (System.Data.Common.DbCommand command = dbConnection.CreateCommand())
				{
					// The script is read from an embedded resource, split on semicolons, and each
					// piece is executed in turn on the same command.
					StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().
						GetManifestResourceStream("Syrofen.ScenarioComparison.Domain.DataObjects.DataModel.ddl"));

					string inputFileContent = reader.ReadToEnd();

					foreach (string line in StringLibrary.GetTokens(inputFileContent, new char[] { ';' }))
					{
						command.CommandText = line;
						command.ExecuteNonQuery();
					}

					command.CommandText =
						"INSERT INTO BSIScenarioComparisonVersion (SchemaVersion, DateBorn) VALUES ('1.0.0.0', @DateBorn)";
					DbParameter dateBornParameter = command.CreateParameter();
					dateBornParameter.ParameterName = "@DateBorn";
					dateBornParameter.Value = DateTime.Now.ToString();
					command.Parameters.Add(dateBornParameter);
					command.ExecuteNonQuery();
				}
			}
		}

		public void OpenStore(string fileName)
		{
			// The connection is assigned before the size check. If the file is missing,
			// FileMode.Open throws, and this object is left holding an unopened connection while
			// fileName is unchanged.
			dbConnection = new SQLiteConnection(fileName);

			// The size is recorded before the connection opens and serves as the baseline that
			// CloseStore compares against.
			using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
			{
				originalFileSize = fs.Length;
			}

			Connection.Open();

			this.fileName = fileName;
		}

		public bool IsStoreOpen()
		{
			// Returns false before OpenStore and after CloseStore, because Connection is null at
			// those times.
			return Connection != null && Connection.State == ConnectionState.Open;
		}

		public void CloseStore()
		{
			// Dispose of commands if they need it...
			if (addCommand != null)
				addCommand.Dispose();
			if (idsCommand != null)
				idsCommand.Dispose();
			if (getComparisonIDCountCommand != null)
				getComparisonIDCountCommand.Dispose();
			if (getLabelCommand != null)
				getLabelCommand.Dispose();
			if (setLabelCommand != null)
				setLabelCommand.Dispose();
			if (getNotesCommand != null)
				getNotesCommand.Dispose();
			if (setNotesCommand != null)
				setNotesCommand.Dispose();
			if (deleteCommand != null)
				deleteCommand.Dispose();
			if (getScenarioID1Command != null)
				getScenarioID1Command.Dispose();
			if (getScenarioID2Command != null)
				getScenarioID2Command.Dispose();

			// The result broker shares this connection, so it is disposed before the connection
			// closes.
			if (resultConnectionDataBroker != null)
				resultConnectionDataBroker.Dispose();

			Connection.Close();

			// This must come after Close, because ReleaseCaches sets dbConnection to null.
			ReleaseCaches();

			long fileSize;

			using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
			{
				fileSize = fs.Length;
			}

			// For example, a file opened at 40960 bytes and closed at 49152 bytes is compacted. A
			// session whose edits leave the size unchanged skips compaction.
			if (originalFileSize != fileSize)
				new SQLiteEngine(fileName).Compact(fileName);

			originalFileSize = 0;

			fileName = null;
		}

		/// <summary>
		/// A null domainDataSetTypeSchemaVersion throws on ToString() before any row is inserted.
		/// </summary>
		public int Add(int scenarioID1, int scenarioID2, int domainDataSetID,
			string domainDataSetTypeName, Version domainDataSetTypeSchemaVersion)
		{
			AddCommand.Parameters["@ScenarioID1"].Value = scenarioID1;
			AddCommand.Parameters["@ScenarioID2"].Value = scenarioID2;
			AddCommand.Parameters["@DomainDataSetID"].Value = domainDataSetID;
			AddCommand.Parameters["@DomainDataSetTypeName"].Value = domainDataSetTypeName;
			AddCommand.Parameters["@DomainDataSetTypeSchemaVersion"].Value = domainDataSetTypeSchemaVersion.ToString();
			AddCommand.ExecuteNonQuery();

			// This reads the connection's last inserted row ID, so it must follow ExecuteNonQuery
			// with no other insert on this connection in between. The long value is narrowed to
			// int.
			int comparisonID = (int) Connection.GetLastInsertRowId();

			return comparisonID;
		}

		/// <summary>
		/// Returns an empty collection when no comparison belongs to the data set.
		/// </summary>
		public HmIDCollection GetComparisonIDs(int domainDataSetID)
		{
			HmIDCollection comparisonIDs = new HmIDCollection();

			// The parameter is addressed by position, and index 0 is the only parameter IdsCommand
			// declares.
			IdsCommand.Parameters[0].Value = domainDataSetID;

			using (System.Data.Common.DbDataReader dataReader = IdsCommand.ExecuteReader())
			{
				while (dataReader.Read())
					comparisonIDs.Add(dataReader.GetInt32(0));
			}

			return comparisonIDs;
		}

		public int GetComparisonIDCount(int domainDataSetID)
		{
			GetComparisonIDCountCommand.Parameters["@DomainDataSetID"].Value = domainDataSetID;

			// COUNT(*) always yields a row, so this returns 0 rather than null when no comparison
			// matches.
			int itemCount = (int) GetComparisonIDCountCommand.ExecuteScalar();

			return itemCount;
		}

		public string GetLabel(int comparisonID)
		{
			GetLabelCommand.Parameters[0].Value = comparisonID;

			object value = GetLabelCommand.ExecuteScalar();

			// Returns null both when no row matches and when Label is NULL, because DBNull fails
			// the string test.
			if (value is string)
				return (string) value;

			return null;
		}

		public void SetLabel(int comparisonID, string label)
		{
			// Positions 0 and 1 follow the order in which SetLabelCommand adds @Label and
			// @ComparisonID. An unknown ID updates no row and raises no error.
			SetLabelCommand.Parameters[0].Value = label;
			SetLabelCommand.Parameters[1].Value = comparisonID;
			SetLabelCommand.ExecuteNonQuery();
		}

		public string GetNotes(int comparisonID)
		{
			GetNotesCommand.Parameters[0].Value = comparisonID;

			object value = GetNotesCommand.ExecuteScalar();

			// As with GetLabel, a missing row and a NULL Notes column both return null.
			if (value is string)
				return (string) value;

			return null;
		}

		public void SetNotes(int comparisonID, string notes)
		{
			SetNotesCommand.Parameters[0].Value = notes;
			SetNotesCommand.Parameters[1].Value = comparisonID;
			SetNotesCommand.ExecuteNonQuery();
		}

		public void Delete(int comparisonID)
		{
			// Deleting an ID that does not exist affects no rows and does not throw.
			DeleteCommand.Parameters[0].Value = comparisonID;
			DeleteCommand.ExecuteNonQuery();
		}

		public int GetScenarioID1(int comparisonID)
		{
			GetScenarioID1Command.Parameters[0].Value = comparisonID;

			object value = GetScenarioID1Command.ExecuteScalar();

			// An unknown ID makes ExecuteScalar return null, and unboxing null to int throws a
			// NullReferenceException.
			return (int) value;
		}

		public int GetScenarioID2(int comparisonID)
		{
			GetScenarioID2Command.Parameters[0].Value = comparisonID;

			object value = GetScenarioID2Command.ExecuteScalar();

			// Behaves like GetScenarioID1 and throws when the ID has no row.
			return (int) value;
		}

		public IScenarioComparisonResultConnectionDataBroker ResultConnectionDataBroker
		{
			get
			{
				// Created on first access with the current connection and cached until CloseStore
				// disposes it. Accessing it before OpenStore would pass a null connection.
				if (resultConnectionDataBroker == null)
					resultConnectionDataBroker = NewResultConnectionDataBroker();

				return resultConnectionDataBroker;
			}
		}

		protected IScenarioComparisonResultConnectionDataBroker NewResultConnectionDataBroker()
		{
			return new SQLiteScenarioComparisonResultConnectionDataBroker(Connection);
		}

		protected SQLiteConnection Connection
		{
			get
			{
				return dbConnection;
			}
		}

		/// <summary>
		/// Each command getter builds its command once per open store, declares the parameter names
		/// and types, and returns the same instance afterwards; callers only set values and
		/// execute.
		/// </summary>
		protected virtual SQLiteCommand AddCommand
		{
			get
			{
				if (addCommand == null)
				{
					addCommand =
						new SQLiteCommand(
						"INSERT INTO BSIScenarioComparison (ScenarioID1, ScenarioID2, DomainDataSetID, DomainDataSetTypeName, DomainDataSetTypeSchemaVersion) " +
						"VALUES (@ScenarioID1, @ScenarioID2, @DomainDataSetID, @DomainDataSetTypeName, @DomainDataSetTypeSchemaVersion);",
						Connection);
					addCommand.Parameters.Add(new SQLiteParameter("@ScenarioID1", DbType.Int32));
					addCommand.Parameters.Add(new SQLiteParameter("@ScenarioID2", DbType.Int32));
					addCommand.Parameters.Add(new SQLiteParameter("@DomainDataSetID", DbType.Int32));
					addCommand.Parameters.Add(new SQLiteParameter("@DomainDataSetTypeName", DbType.String));
					addCommand.Parameters.Add(new SQLiteParameter("@DomainDataSetTypeSchemaVersion", DbType.String));
				}

				return addCommand;
			}
		}

		protected virtual SQLiteCommand IdsCommand
		{
			get
			{
				if (idsCommand == null)
				{
					idsCommand =
						new SQLiteCommand(
						"SELECT ComparisonID FROM BSIScenarioComparison WHERE DomainDataSetID = @DomainDataSetID;",
						Connection);
					idsCommand.Parameters.Add(new SQLiteParameter("@DomainDataSetID", DbType.Int32));
				}

				return idsCommand;
			}
		}

		protected virtual SQLiteCommand GetComparisonIDCountCommand
		{
			get
			{
				if (getComparisonIDCountCommand == null)
				{
					getComparisonIDCountCommand =
						new SQLiteCommand(
						"SELECT COUNT(*) FROM BSIScenarioComparison WHERE DomainDataSetID = @DomainDataSetID;",
						Connection);
					getComparisonIDCountCommand.Parameters.Add(new SQLiteParameter("@DomainDataSetID", DbType.Int32));
				}

				return getComparisonIDCountCommand;
			}
		}

		protected virtual SQLiteCommand GetLabelCommand
		{
			get
			{
				if (getLabelCommand == null)
				{
					getLabelCommand =
						new SQLiteCommand(
						"SELECT Label FROM BSIScenarioComparison WHERE ComparisonID = @ComparisonID LIMIT 1;",
						Connection);
					getLabelCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
				}

				return getLabelCommand;
			}
		}

		/// <summary>
		/// The parameter order here must stay in step with the positional indexes used in SetLabel.
		/// </summary>
		protected virtual SQLiteCommand SetLabelCommand
		{
			get
			{
				if (setLabelCommand == null)
				{
					setLabelCommand =
						new SQLiteCommand(
						"UPDATE BSIScenarioComparison SET Label = @Label WHERE ComparisonID = @ComparisonID;",
						Connection);
					setLabelCommand.Parameters.Add(new SQLiteParameter("@Label", DbType.String));
					setLabelCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
				}

				return setLabelCommand;
			}
		}

		protected virtual SQLiteCommand GetNotesCommand
		{
			get
			{
				if (getNotesCommand == null)
				{
					getNotesCommand =
						new SQLiteCommand(
						"SELECT Notes FROM BSIScenarioComparison WHERE ComparisonID = @ComparisonID LIMIT 1;",
						Connection);
					getNotesCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
				}

				return getNotesCommand;
			}
		}

		/// <summary>
		/// The parameter order must stay in step with the positional indexes used in SetNotes.
		/// </summary>
		protected virtual SQLiteCommand SetNotesCommand
		{
			get
			{
				if (setNotesCommand == null)
				{
					setNotesCommand =
						new SQLiteCommand(
						"UPDATE BSIScenarioComparison SET Notes = @Notes WHERE ComparisonID = @ComparisonID;",
						Connection);
					setNotesCommand.Parameters.Add(new SQLiteParameter("@Notes", DbType.String));
					setNotesCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
				}

				return setNotesCommand;
			}
		}

		protected virtual SQLiteCommand DeleteCommand
		{
			get
			{
				if (deleteCommand == null)
				{
					deleteCommand =
						new SQLiteCommand(
						"DELETE FROM BSIScenarioComparison WHERE ComparisonID = @ComparisonID;",
						Connection);
					deleteCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
				}

				return deleteCommand;
			}
		}

		protected virtual SQLiteCommand GetScenarioID1Command
		{
			get
			{
				if (getScenarioID1Command == null)
				{
					getScenarioID1Command =
						new SQLiteCommand(
						"SELECT ScenarioID1 FROM BSIScenarioComparison WHERE ComparisonID = @ComparisonID LIMIT 1;",
						Connection);
					getScenarioID1Command.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
				}

				return getScenarioID1Command;
			}
		}

		protected virtual SQLiteCommand GetScenarioID2Command
		{
			get
			{
				if (getScenarioID2Command == null)
				{
					getScenarioID2Command =
						new SQLiteCommand(
						"SELECT ScenarioID2 FROM BSIScenarioComparison WHERE ComparisonID = @ComparisonID LIMIT 1;",
						Connection);
					getScenarioID2Command.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
				}

				return getScenarioID2Command;
			}
		}

		/// <summary>
		/// Setting the fields to null after CloseStore disposes the commands makes the getters
		/// build fresh commands on the next opened connection. Otherwise they would return disposed
		/// commands tied to the old one.
		/// </summary>
		private void ReleaseCaches()
		{
			addCommand = null;
			idsCommand = null;
			getComparisonIDCountCommand = null;
			getLabelCommand = null;
			setLabelCommand = null;
			getNotesCommand = null;
			setNotesCommand = null;
			deleteCommand = null;
			getScenarioID1Command = null;
			getScenarioID2Command = null;
			resultConnectionDataBroker = null;
			dbConnection = null;
		}
	}
}
