/*
 * Tests the domain element change log on SQLite model files. The first test builds a new model
 * through SqliteGenericDataConnection and points the process-wide DomainElementChangeLogger at it
 * through a ModelContext. It then adds one element and reads the logged edit back; its finally
 * block resets every static setting it touched. The second test writes an old-format log table by
 * hand, runs the statements the schema updater produces, and checks that the old Action value
 * survives as ChangeType. ModelContext hands the logger the connection, plus a data set built with
 * InterfaceStub, a RealProxy that answers every interface call through one delegate.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Syrofen.Support.OOP.Data.Database;
using Xunit;

namespace Syrofen.Domain.DataObjects.Tests
{
    // The change logger is process-wide, and the model files share one native library: one test at a time.
    [Collection("ModelDatabase")]
    public class ChangeLogTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own GUID-named file,
        /// deleted in Dispose.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "log131-" + Guid.NewGuid().ToString("N") + ".sqlite");

        public void Dispose()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        [Fact]
        public void AddedElementIsLoggedAndReadBack()
        {
            SqliteGenericDataConnection connection = new SqliteGenericDataConnection();
            connection.NewDataSource(fileName);
            connection.BeginSchemaEdit();
            // The data set type and element type are added between BeginSchemaEdit and
            // EndSchemaEdit; the data set and scenario are added after the edit ends.
            int typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = typeID;
            int pipeTypeID = connection.DomainElementTypeDataBroker.Add("Pipe", DomainElementShapeType.Polyline);
            connection.EndSchemaEdit();
            int dataSetID = connection.DomainDataSetDataBroker.Add(typeID, "Model");
            int scenarioID = connection.ScenarioManagerDataBroker.Add("Base", dataSetID, 0);

            // What the application model does when a model with change tracking opens.
            DomainElementChangeLogger.DomainDatabaseContext = new ModelContext(connection, scenarioID);
            DomainElementChangeLogger.Enabled = true;
            DomainElementChangeLogger.User = "tester";
            DomainElementChangeLogger.InitializeLogDatabase(new DomainElementChangeLogDatabase(new DomainElementChangeLogSchemaDefinition()));
            try
            {
                // This is the only edit made while logging is on, so Assert.Single expects exactly
                // one row.
                int pipeID = connection.DomainElementManagerDataBroker(pipeTypeID).Add("P-1", dataSetID, pipeTypeID);

                DataTable edits = DomainElementChangeLogger.Database.GetEditsDataTable();
                DataRow row = Assert.Single(edits.Rows.Cast<DataRow>());
                Assert.Equal("Added", row["ChangeType"]);
                Assert.Equal("tester", row["User"]);
                Assert.Equal(pipeID, row["ElementID"]);
                Assert.Equal(pipeTypeID, row["ElementTypeID"]);
                Assert.Equal(scenarioID, row["ScenarioID"]);
            }
            finally
            {
                // The logger is static, so this runs even when an assertion fails; otherwise the
                // next test in the collection would find logging still on with this test's context
                // and closed connection.
                DomainElementChangeLogger.Enabled = false;
                DomainElementChangeLogger.InitializeLogDatabase(null);
                DomainElementChangeLogger.DomainDatabaseContext = null;
                connection.Close();
            }
        }

        // A log written before "Action" was renamed "ChangeType" (schema version 4) is brought up
        // to date with its rows kept.
        [Fact]
        public void OlderLogKeepsItsActionsAsChangeTypes()
        {
            // Rebuilds the earlier table layout by hand, with an Action column where the current
            // layout has ChangeType; every column is NOT NULL.
            DatabaseTable older = new DatabaseTable("HMIChangeTracking");
            older.AddPrimaryKeyColumn("ID", KeyType.IntegerAutoIncrement);
            older.AddColumn("TimeStamp", " DATETIME", DatabaseFieldOptions.NotNull);
            older.AddColumn("Action", " TEXT", DatabaseFieldOptions.NotNull);
            foreach (string name in new[] { "User", "Field", "NewValue", "Context" })
                older.AddColumn(name, " TEXT", DatabaseFieldOptions.NotNull);
            foreach (string name in new[] { "ElementTypeID", "ElementID", "ScenarioID", "AlternativeTypeID", "AlternativeID" })
                older.AddColumn(name, " INTEGER", DatabaseFieldOptions.NotNull);

            // An empty file is created, then the old table is created and given one row, with
            // Action 'Added' and ElementID 7; that row is looked up after the upgrade.
            new SQLiteEngine(fileName).CreateDatabase();
            Execute(older.GetCreateSQL());
            Execute("INSERT INTO HMIChangeTracking (TimeStamp, Action, User, Field, NewValue, Context, ElementTypeID, ElementID, ScenarioID, AlternativeTypeID, AlternativeID) " +
                "VALUES (0, 'Added', 'tester', '', '', '', 2, 7, 1, 0, 0);");

            // As the log database is opened: the statements are read on a connection of their
            // own, then run.
            string[] statements;
            // The statements are collected into an array, and this connection is closed when the
            // using block ends, before any of them runs; each Execute then opens a connection of
            // its own.
            using (SQLiteConnection file = new SQLiteConnection(fileName))
            {
                file.Open();
                statements = new DomainElementChangeLogSchemaUpdater(file).GetSchemaUpdateSQLStatements(new DomainElementChangeLogSchemaDefinition()).ToArray();
            }
            foreach (string sql in statements)
                Execute(sql);

            using (SQLiteConnection file = new SQLiteConnection(fileName))
            using (SQLiteCommand command = new SQLiteCommand("SELECT ChangeType FROM HMIChangeTracking WHERE ElementID = 7;", file))
            {
                file.Open();
                // ExecuteScalar returns the first column of the first row, so 'Added' shows that
                // the row's Action value was carried into ChangeType.
                Assert.Equal("Added", command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Opens a fresh connection for each statement and closes it afterwards, so no connection
        /// stays open between steps.
        /// </summary>
        private void Execute(string sql)
        {
            using (SQLiteConnection file = new SQLiteConnection(fileName))
            using (SQLiteCommand command = new SQLiteCommand(sql, file))
            {
                file.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The host's part: the open model's connection and data set, as the application model hands them in.
        /// </summary>
        private sealed class ModelContext : IDomainDatabaseContext
        {
            private readonly SqliteGenericDataConnection connection;
            private readonly IDomainDataSet dataSet;

            /// <summary>
            /// The scenario stub answers every call with activeScenarioID, and the data set stub
            /// answers every call with that scenario stub. They suit only members whose return
            /// types accept those values.
            /// </summary>
            public ModelContext(SqliteGenericDataConnection connection, int activeScenarioID)
            {
                this.connection = connection;
                IScenarioManager scenarios = InterfaceStub<IScenarioManager>.Create(call => activeScenarioID);
                dataSet = InterfaceStub<IDomainDataSet>.Create(call => scenarios);
            }

            public IDomainDataSet CurrentDomainDataSet() { return dataSet; }
            public DbConnection CurrentDbConnection() { return connection.Connection; }
            public void Flush() { connection.Flush(true); }
        }

        /// <summary>
        /// Wraps an interface type T in a RealProxy. GetTransparentProxy returns an object castable
        /// to T, and every call on it, property getters included (as get_ methods), reaches Invoke.
        /// The class is internal so that DomainElementTypeDataBrokerTests can reuse it through
        /// using static.
        /// </summary>
        internal sealed class InterfaceStub<T> : RealProxy
        {
            private readonly Func<IMethodCallMessage, object> handler;

            private InterfaceStub(Func<IMethodCallMessage, object> handler) : base(typeof(T)) { this.handler = handler; }

            public static T Create(Func<IMethodCallMessage, object> handler) { return (T)new InterfaceStub<T>(handler).GetTransparentProxy(); }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                // The handler's result becomes the return value; the message carries no out
                // arguments (null, count 0) and keeps the caller's call context.
                return new ReturnMessage(handler(call), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
