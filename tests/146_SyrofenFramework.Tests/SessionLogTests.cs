/*
 * Writes to the framework's CSV and SQLite session logs in the temporary folder and reads back
 * what they hold. The CSV tests check TRACE and EXCEPTION rows, CSV quoting, and that one log
 * instance puts the same value in the third column of its rows. The SQLite tests query the file
 * directly: the schema version in user_version, messages in LOG, and stack traces in EXCEPTIONS
 * linked by ENTRYID. They also check that a file of a newer schema is left alone with a versioned
 * file written beside it, and that a file that is not a database is replaced.
 */
using System;
using System.IO;
using Syrofen.Framework.Support;
using Syrofen.SQLite;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class SessionLogTests : IDisposable
    {
        /// <summary>
        /// A unique base name with no extension; each test adds its own. Dispose deletes every temp
        /// file that starts with this name, which includes the versioned file.
        /// </summary>
        private readonly string m_path = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            foreach (string file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(m_path) + "*"))
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TracesAndExceptionsGoToTheCsvLog()
        {
            string path = m_path + SyrofenLog.LOG_FILE_EXTENSION;
            // The Trace call is made inside the using block, while the log exists, and it lands in
            // the file.
            using (SyrofenLog log = new SyrofenLog(path))
            {
                System.Diagnostics.Trace.WriteLine("calculation started, \"Town\"");
                log.WriteException(new InvalidOperationException("no outfall"));
            }

            string[] rows = File.ReadAllLines(path);
            // The message field is wrapped in double quotes and each inner quote is doubled, so
            // the comma and the quotes of the trace text stay in one field.
            Assert.Contains(rows, row => row.Contains(",TRACE,") && row.EndsWith("\"calculation started, \"\"Town\"\"\""));
            Assert.Contains(rows, row => row.Contains(",EXCEPTION,") && row.Contains("System.InvalidOperationException: no outfall"));
        }

        [Fact]
        public void ALogOpenedForEachWriteAppendsOneSessionToTheFile()
        {
            string path = m_path + ".csv";
            // Both rows come from this one LogCsv instance.
            LogCsv log = new LogCsv(path, false);
            log.Write("first");
            log.WriteException(new ArgumentException("second"));
            log.Dispose();

            string[] rows = File.ReadAllLines(path);
            Assert.Equal(2, rows.Length);
            Assert.Contains(",TRACE,", rows[0]);
            Assert.Contains(",EXCEPTION,", rows[1]);
            // The two rows carry the same value in their third comma-separated field.
            Assert.Equal(rows[0].Split(',')[2], rows[1].Split(',')[2]);
        }

        /// <summary>
        /// Opens and closes its own connection for each query and returns the first column of the
        /// first row.
        /// </summary>
        private static object Scalar(string path, string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection(path))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    return command.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void TracesAndExceptionsGoToTheSQLiteLog()
        {
            string path = m_path + ".sqlite";
            using (LogSql log = new LogSql(path))
            {
                // The message holds single quotes, and reading it back unchanged shows they were
                // stored as given.
                log.Write("calculation started, 'Town'");
                log.WriteException(new InvalidOperationException("no outfall"));
            }

            Assert.Equal(SqlLogSchema.LatestVersion, Convert.ToInt32(Scalar(path, "PRAGMA user_version")));
            Assert.Equal("calculation started, 'Town'", Scalar(path, "SELECT MESSAGE FROM LOG WHERE TYPE = 'TRACE'"));
            Assert.Equal("Errors", Scalar(path, "SELECT SEVERITY FROM LOG WHERE TYPE = 'EXCEPTION'"));
            // The stack trace row is found through ENTRYID, which equals the ID of the LOG row of
            // type EXCEPTION. Its text includes the exception message.
            Assert.Contains("no outfall", (string)Scalar(path, "SELECT STACKTRACE FROM EXCEPTIONS WHERE ENTRYID = (SELECT ID FROM LOG WHERE TYPE = 'EXCEPTION')"));
        }

        [Fact]
        public void ALogOfANewerSchemaIsLeftAloneAndAnotherFileIsWritten()
        {
            string path = m_path + ".sqlite";
            new SQLiteEngine(path).CreateDatabase();
            // Marks the new, empty database with schema version 99, higher than LatestVersion.
            Scalar(path, "PRAGMA user_version = 99");

            SqlLogWriter writer = new SqlLogWriter(path, Guid.NewGuid());
            writer.WriteLine("after the upgrade");
            writer.Close();

            // The writer moved to a file named with LatestVersion before the extension, that is
            // base name, dot, version, ".sqlite".
            string versioned = m_path + "." + SqlLogSchema.LatestVersion + ".sqlite";
            Assert.Equal(versioned, writer.Path);
            // The original file still reports version 99, so the writer did not upgrade it.
            Assert.Equal(99, Convert.ToInt32(Scalar(path, "PRAGMA user_version")));
            Assert.Equal("after the upgrade", Scalar(versioned, "SELECT MESSAGE FROM LOG"));
        }

        [Fact]
        public void AnUnreadableLogIsReplaced()
        {
            string path = m_path + ".sqlite";
            // Plain text sits where the SQLite file should be. The log must not be in error and
            // must write to a new database at the same path.
            File.WriteAllText(path, "not a database, just text that is long enough to fill a header page");

            using (LogSql log = new LogSql(path))
            {
                Assert.False(log.InError);
                log.Write("fresh");
            }

            Assert.Equal("fresh", Scalar(path, "SELECT MESSAGE FROM LOG"));
        }
    }
}
