/*
 * Tests DatabaseDataSource over ODBC against a SQLite database file made fresh for each test. The
 * constructor creates two tables, Readings with one signal value per row and Wide with one column
 * per signal, and fills each with five hourly rows. NewSource then sets up a source on one of them
 * the way the data source factory does. The tests cover signal lists, values by time range,
 * nearest values, custom SQL, the column format, a derived formula signal and formula validation,
 * and what TestConnection reports for bad connection strings. FormulaData, FormulaParameter,
 * FormulaValue and MessageHandler are minimal implementations of the interfaces those calls take.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using Syrofen.SCADA.Domain;
using Xunit;

namespace Syrofen.SCADA.Domain.Tests
{
    /// <summary>
    /// A SCADA database source over ODBC (unixODBC's SQLite3 driver) on a table of made signal values.
    /// </summary>
    public class DatabaseDataSourceTests : IDisposable
    {
        /// <summary>
        /// Base time of the hourly rows; every range the tests ask for is a whole number of hours
        /// after it.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 1, 10, 0, 0);
        /// <summary>
        /// A GUID in the name gives each test instance its own file, since xUnit makes a new
        /// instance per test, and Dispose deletes that file.
        /// </summary>
        private readonly string m_databasePath = Path.Combine(Path.GetTempPath(), "scada-" + Guid.NewGuid().ToString("N") + ".db");

        public DatabaseDataSourceTests()
        {
            // The driver makes the file when it opens one that is missing.
            using (OdbcConnection connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                Execute(connection, "CREATE TABLE Readings (SignalName TEXT, Value REAL, TimeStamp TIMESTAMP, Questionable BIT)");
                Execute(connection, "CREATE TABLE Wide (TimeStamp TIMESTAMP, Flow REAL, Level REAL)");
                // Hour h gives P1 the value 10+h (10 to 14) and P2 the value -h (0 to -4), plus a
                // Wide row with Flow 100+h and Level 2h. Only P1's row at hour 2 is questionable.
                for (int hour = 0; hour < 5; hour++)
                {
                    // Times as text, as the driver compares them.
                    string time = Start.AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss");
                    Execute(connection, "INSERT INTO Readings VALUES (?, ?, ?, ?)", "P1", 10.0 + hour, time, hour == 2);
                    Execute(connection, "INSERT INTO Readings VALUES (?, ?, ?, ?)", "P2", -1.0 * hour, time, false);
                    Execute(connection, "INSERT INTO Wide VALUES (?, ?, ?)", time, 100.0 + hour, 2.0 * hour);
                }
            }
        }

        public void Dispose()
        {
            File.Delete(m_databasePath);
        }

        private string ConnectionString
        {
            get { return "Driver=SQLite3;Database=" + m_databasePath; }
        }

        /// <summary>
        /// ODBC binds ? markers by position, so values must come in the statement's column order;
        /// the name given to AddWithValue plays no part.
        /// </summary>
        private static void Execute(OdbcConnection connection, string sql, params object[] values)
        {
            using (OdbcCommand command = new OdbcCommand(sql, connection))
            {
                foreach (object value in values)
                {
                    command.Parameters.AddWithValue("?", value);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The source as the SCADA data source factory (189) sets it up: the factory's source, then
        /// the connection string, the quoting and the table and fields stored with the data source.
        /// </summary>
        private DatabaseDataSource NewSource(DatabaseDataSourceFormat format, string tableName)
        {
            // The factory's result is cast to DatabaseDataSource to reach the table and field
            // settings.
            DatabaseDataSource source = (DatabaseDataSource)ScadaFactory.NewDatabaseDataSource(DatabaseDataSourceType.OdbcConnection, format, m_databasePath);
            source.Connection.ConnectionString = ConnectionString;
            // Dates go into generated SQL between single quotes, as text, which matches how the
            // rows were stored.
            source.Connection.DateTimeSQLPrefix = "'";
            source.Connection.DateTimeSQLSuffix = "'";
            source.TableName = tableName;
            // These field names are the columns of Readings.
            source.SignalNameField = "SignalName";
            source.SignalValueField = "Value";
            source.SignalDateTimeField = "TimeStamp";
            source.SignalQuestionableField = "Questionable";
            return source;
        }

        [Fact]
        public void OdbcSourceListsItsSignalsAndReadsValuesInATimeRange()
        {
            using (DatabaseDataSource source = NewSource(DatabaseDataSourceFormat.OneValuePerRow, "Readings"))
            {
                Assert.Equal(TestConnectionResult.ConnectionOK, source.Connection.TestConnection(null));

                // A signal label is the table name, an underscore and the signal name. The labels
                // are sorted, so the source's own order is not relied on.
                Assert.Equal(new[] { "Readings_P1", "Readings_P2" }, source.GetAvailableSignals().Select(signal => signal.Label).OrderBy(label => label));

                // Both ends of the range count; the questionable value is bad.
                List<ISignalValue> values = source.ReadSignalValues("P1", Start.AddHours(1), Start.AddHours(3)).ToList();
                // Hours 1 to 3 give P1 the values 11, 12 and 13. The hour-2 row is questionable,
                // so only the middle value is not good quality.
                Assert.Equal(new[] { 11.0, 12.0, 13.0 }, values.Select(value => value.Value));
                Assert.Equal(new[] { Start.AddHours(1), Start.AddHours(2), Start.AddHours(3) }, values.Select(value => value.TimeStamp));
                Assert.Equal(new[] { true, false, true }, values.Select(value => value.GetIsGoodQuality()));

                // One value near a time: the closest within the tolerance; outside the stored range none.
                source.TimeToleranceInSeconds = 1800;
                ISignalValue near = source.ReadSignalValue("P2", Start.AddHours(3).AddMinutes(20));
                Assert.Equal(-3.0, near.Value);
                Assert.Same(SignalValue.None, source.ReadSignalValue("P2", Start.AddDays(1)));
            }
        }

        [Fact]
        public void CustomSqlStatementIsFilledWithTheRequestedSignalsAndItsOwnDateFormat()
        {
            using (DatabaseDataSource source = NewSource(DatabaseDataSourceFormat.OneValuePerRow, "Readings"))
            {
                // The statement quotes its dates itself and keeps only positive values.
                string statement = "select [SignalName],[Value],[TimeStamp] from [Readings] where [SignalName] in(@requestedsignals) and [Value]>0 " +
                                   "and [TimeStamp] between '@startdatetime(\"yyyy-MM-dd HH:mm:ss\")' and '@enddatetime(\"yyyy-MM-dd HH:mm:ss\")'";
                // The prefix is changed to one the statement does not use, so the query depends on
                // the statement's own quotes and date format.
                source.Connection.DateTimeSQLPrefix = "#";
                // The same statement serves as both the historical select and the customized
                // statement.
                source.HistoricalSelectStatement = statement;
                source.CustomizedSQLStatement = statement;

                Assert.Equal(new[] { "SignalName", "Value", "TimeStamp" }, source.GetAvailableColumns().Select(column => column.ColumnName));

                // From hour 0 to 1, P1 has 10 and 11. P2's 0 and -1 fail Value>0, so P2 still gets
                // an entry, but it is empty.
                IDictionary<string, IList<ISignalValue>> values = source.ReadSignalValues(new[] { "P1", "P2" }, Start, Start.AddHours(1));
                Assert.Equal(new[] { 10.0, 11.0 }, values["P1"].Select(value => value.Value));
                Assert.Empty(values["P2"]);
            }
        }

        [Fact]
        public void MultipleValuesPerRowSourceReadsEachSignalFromItsColumn()
        {
            using (DatabaseDataSource source = NewSource(DatabaseDataSourceFormat.MultipleValuesPerRow, "Wide"))
            {
                // Mono's ODBC provider has no schema tables, so the columns come from a statement.
                source.CustomizedSQLStatement = "select * from [Wide]";
                // Every column except the TimeStamp field becomes a signal, in table order: Flow,
                // then Level.
                Assert.Equal(new[] { "Flow", "Level" }, source.GetAvailableSignals().Select(signal => signal.Name));

                // Hours 3 and 4 give Flow 103 and 104, and Level 2×3=6 and 2×4=8.
                IDictionary<string, IList<ISignalValue>> values = source.ReadSignalValues(new[] { "Flow", "Level" }, Start.AddHours(3), Start.AddHours(4));
                Assert.Equal(new[] { 103.0, 104.0 }, values["Flow"].Select(value => value.Value));
                Assert.Equal(new[] { 6.0, 8.0 }, values["Level"].Select(value => value.Value));
            }
        }

        [Fact]
        public void FormulaDerivedSignalIsComputedFromTheSignalsReadAtEachTime()
        {
            using (DatabaseDataSource source = NewSource(DatabaseDataSourceFormat.OneValuePerRow, "Readings"))
            {
                IDictionary<string, IList<ISignalValue>> values = source.ReadSignalValues(new[] { "P1", "P2" }, Start, Start.AddHours(2));
                // The parameters map formula names to signal labels: Inflow to Readings_P1, and
                // "Out flow", bracketed in the expression because of its space, to Readings_P2.
                FormulaData formula = new FormulaData("IIF(Inflow > 11, Inflow + 2 * [Out flow], 0)", "Inflow", "Readings_P1", "Out flow", "Readings_P2");
                DerivedFormulaHandler handler = new DerivedFormulaHandler(formula);
                handler.CompileFormula(formula);

                // The two lists pair up by time. Hours 0 to 2 give Inflow 10, 11 and 12 and Out
                // flow 0, -1 and -2. Only 12 passes Inflow > 11, giving 12 + 2×(-2) = 8; the other
                // two give 0.
                IEnumerable<double> derived = values["P1"].Zip(values["P2"], (inflow, outflow) => handler.CalculateSignalValue(
                    new IDerivedSignalFormulaParameterValue[] { new FormulaValue("Inflow", inflow.Value), new FormulaValue("Out flow", outflow.Value) }));
                Assert.Equal(new[] { 0.0, 0.0, 8.0 }, derived);

                // A parameter given no value leaves no result.
                Assert.True(double.IsNaN(handler.CalculateSignalValue(new IDerivedSignalFormulaParameterValue[] { new FormulaValue("Inflow", 12.0) })));

                string message;
                // The predicate accepts a signal only if it is one of the source's labels, such as
                // Readings_P1. Both parameters pass, so the message stays empty.
                Assert.True(handler.Validate(out message, signalName => source.GetAvailableSignals().Any(signal => signal.Label == signalName)));
                Assert.Empty(message);
            }
        }

        [Fact]
        public void DerivedFormulaValidationNamesTheWrongParameters()
        {
            // An expression cut off after its operator fails to compile with a DataException or
            // one of its subtypes.
            Assert.ThrowsAny<System.Data.DataException>(() => new DerivedFormulaHandler(null).CompileFormula(new FormulaData("Inflow +", "Inflow", "P1")));

            // Unused, without a signal, and used without being a parameter.
            FormulaData formula = new FormulaData("Inflow * Level", "Inflow", "P1", "Spare", "P2", "Outflow", "P9");
            string message;
            // The predicate rejects only P9, the signal given to Outflow; the test checks only the
            // end of the message.
            Assert.False(new DerivedFormulaHandler(formula).Validate(out message, signalName => signalName != "P9"));
            Assert.EndsWith("{Inflow} Wrong parameters: Level;Spare;Outflow", message);
        }

        [Fact]
        public void TestConnectionReportsWhatIsWrongWithTheConnectionString()
        {
            string missing = Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N") + ".db");
            using (DatabaseDataSource source = (DatabaseDataSource)ScadaFactory.NewDatabaseDataSource(DatabaseDataSourceType.OdbcConnection, DatabaseDataSourceFormat.OneValuePerRow, missing))
            {
                // At this point only the database path has been given, through the factory, and no
                // connection string has been set.
                Assert.Equal(TestConnectionResult.ConnectionStringIsEmpty, source.Connection.TestConnection(null));

                // A Database key with no value makes the connection string invalid.
                source.Connection.ConnectionString = "Driver=SQLite3;Database";
                Assert.Equal(TestConnectionResult.ConnectionStringIsInvalid, source.Connection.TestConnection(null));

                // A database that is not there is reported before the driver is asked, which would make it.
                List<string> messages = new List<string>();
                source.Connection.ConnectionString = "Driver=SQLite3;Database=" + missing;
                Assert.Equal(TestConnectionResult.ConnectionSourceFileInvalid, source.Connection.TestConnection(new MessageHandler(messages)));
                Assert.Contains(missing, messages.Single());
                Assert.False(File.Exists(missing));
                // With no usable connection, asking for signals gives an empty list.
                Assert.Empty(source.GetAvailableSignals());
            }
        }
    }

    internal class FormulaData : IFormulaExpressionData
    {
        /// <summary>
        /// Takes parameter names and signal names alternately, so the count must be even. For
        /// example, ("Inflow", "P1") makes one parameter, Inflow, read from signal P1.
        /// </summary>
        public FormulaData(string expression, params string[] parameterAndSignalNames)
        {
            Expression = expression;
            Parameters = new List<IDerivedSignalFormulaParameter>();
            for (int i = 0; i < parameterAndSignalNames.Length; i += 2)
            {
                Parameters.Add(new FormulaParameter { ParameterName = parameterAndSignalNames[i], SignalName = parameterAndSignalNames[i + 1] });
            }
        }

        public IList<IDerivedSignalFormulaParameter> Parameters { get; private set; }
        public string Expression { get; private set; }
    }

    internal class FormulaParameter : IDerivedSignalFormulaParameter
    {
        public string ParameterName { get; set; }
        public string SignalName { get; set; }
    }

    internal class FormulaValue : IDerivedSignalFormulaParameterValue
    {
        public FormulaValue(string parameter, double value)
        {
            Parameter = parameter;
            Value = value;
        }

        public string Parameter { get; private set; }
        public double Value { get; private set; }
    }

    /// <summary>
    /// Collects warnings into the caller's list, so a test can check what TestConnection reported.
    /// </summary>
    internal class MessageHandler : Syrofen.Support.User.IMessageHandler
    {
        private readonly List<string> m_messages;

        public MessageHandler(List<string> messages)
        {
            m_messages = messages;
        }

        public void ShowWarning(string message)
        {
            m_messages.Add(message);
        }
    }
}
