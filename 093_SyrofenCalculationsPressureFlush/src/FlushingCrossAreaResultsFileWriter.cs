/*
 * Writes per-pipe flushing maxima into an SQLite results file, creating the file with its schema
 * and one version row when it does not exist yet. The constructor always clears the values of
 * every existing pipe row, so each run starts fresh but keeps its rows. UpdateTargetPipeValues
 * then merges each reading into its pipe's row, inserting the row when it is absent. All writes
 * stay inside a transaction that Flush commits and restarts; Dispose deletes the rows left
 * cleared, then commits and closes.
 */
using System;
using Syrofen.SQLite;
using System.Data.Common;
using System.Data;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingCrossAreaResultsFileWriter : IDisposable
    {
        #region Private Variables

        SQLiteConnection _Connection;
        DbTransaction _Transaction;

        DbCommand _UpdateTargetPipeValues;
        DbCommand _InsertTargetPipeValues;

        #endregion

        /// <summary>
        /// Opening leaves a transaction running, so the invalidation belongs to it and persists
        /// only on Flush or Dispose.
        /// </summary>
        public FlushingCrossAreaResultsFileWriter(string fileName)
        {
            CreateFileAndOpen(fileName);

            InvalidateResults();
        }

        /// <summary>
        /// Keeps, per pipe, the highest velocity and shear stress seen since opening, plus the
        /// event of the highest velocity, while shear stress is maximised independently. SQLite
        /// evaluates every SET expression against the old row, so the CASE compares the stored
        /// velocity. Example: with 2.0 and EventID 5 stored, a call with 3.0 and event 7 stores
        /// EventID 7 and 3.0, while a call with 1.5 keeps both.
        /// </summary>
        public void UpdateTargetPipeValues(int pipeId, int eventId, float velocity, float shearStress)
        {
            if (_UpdateTargetPipeValues == null)
            {
                _UpdateTargetPipeValues = _Connection.CreateCommand();

                // SQLite's multi-argument max returns NULL when any argument is NULL, so ifnull
                // falls back to the new value on a cleared row. Each parameter name appears once
                // in the SQL, and all names for one argument get the same value.
                _UpdateTargetPipeValues.CommandText = "UPDATE `HMIFlushingTargetPipe` SET EventID = CASE WHEN EventID IS NULL THEN @EventID1 WHEN MaxVelocity < @MaxVelocity1 THEN @EventID2 ELSE EventID END, MaxVelocity = ifnull(max(MaxVelocity, @MaxVelocity2), @MaxVelocity3), MaxShearStress = ifnull(max(MaxShearStress, @MaxShearStress1), @MaxShearStress2) WHERE ElementID = @ElementID;";

                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@EventID1", DbType.Int32));
                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@MaxVelocity1", DbType.Single));

                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@EventID2", DbType.Int32));
                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@MaxVelocity2", DbType.Single));

                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@MaxVelocity3", DbType.Single));

                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@MaxShearStress1", DbType.Single));

                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@MaxShearStress2", DbType.Single));

                _UpdateTargetPipeValues.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32));

            }
            _UpdateTargetPipeValues.Parameters["@EventID1"].Value =
            _UpdateTargetPipeValues.Parameters["@EventID2"].Value = eventId;

            _UpdateTargetPipeValues.Parameters["@MaxVelocity1"].Value =
            _UpdateTargetPipeValues.Parameters["@MaxVelocity2"].Value =
            _UpdateTargetPipeValues.Parameters["@MaxVelocity3"].Value = velocity;

            _UpdateTargetPipeValues.Parameters["@MaxShearStress1"].Value =
            _UpdateTargetPipeValues.Parameters["@MaxShearStress2"].Value = shearStress;

            _UpdateTargetPipeValues.Parameters["@ElementID"].Value = pipeId;

            // Zero affected rows means no row has this ElementID yet, so one is inserted with this
            // call's values as its first maxima.
            if (_UpdateTargetPipeValues.ExecuteNonQuery() == 0)
            {
                if (_InsertTargetPipeValues == null)
                {

                    _InsertTargetPipeValues = _Connection.CreateCommand();
                    _InsertTargetPipeValues.CommandText = "INSERT INTO `HMIFlushingTargetPipe` (ElementID, MaxVelocity, MaxShearStress, EventID) VALUES (@ElementID, @MaxVelocity, @MaxShearStress, @EventID);";
                    // set up the query first time it is used
                    _InsertTargetPipeValues.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32));
                    _InsertTargetPipeValues.Parameters.Add(new SQLiteParameter("@MaxVelocity", DbType.Single));
                    _InsertTargetPipeValues.Parameters.Add(new SQLiteParameter("@MaxShearStress", DbType.Single));
                    _InsertTargetPipeValues.Parameters.Add(new SQLiteParameter("@EventID", DbType.Int32));
                }

                _InsertTargetPipeValues.Parameters["@ElementID"].Value = pipeId;
                _InsertTargetPipeValues.Parameters["@MaxVelocity"].Value = velocity;
                _InsertTargetPipeValues.Parameters["@MaxShearStress"].Value = shearStress;

                _InsertTargetPipeValues.Parameters["@EventID"].Value = eventId;

                // add a new one
                if (1 != _InsertTargetPipeValues.ExecuteNonQuery())
                {
                    // Any row count other than one is reported as ArgumentException.
                    throw new ArgumentException();
                }
            }
        }

        #region Dispose Pattern Code

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~FlushingCrossAreaResultsFileWriter()
        {
	        	Dispose(false);
        }
        protected void Dispose(bool disposing)
        {
            CloseConnection();
        }

        /// <summary>
        /// Both fields are nulled at the end, so these checks make every disposal after the first a
        /// no-op.
        /// </summary>
        void CloseConnection()
        {
            if (_Connection == null || _Transaction == null)
            {
                return;
            }

            FinalCleanUp();
            _Transaction.Commit();

            _Connection.Close();


            _Transaction = null;
            _Connection = null;
        }
        #endregion

        void CreateFileAndOpen(string fileName)
        {
            // An existing file is opened as it is, without a schema or version check.
            if (File.Exists(fileName))
            {
                OpenConnection(fileName);
                return;
            }
            else
            {
                SQLiteEngine engine = new SQLiteEngine(fileName);
                engine.CreateDatabase();
                OpenConnection(fileName);
                CreateSchemaTables();
                AddVersionInfo();

                // Commits the new schema and version row at once, before any results are written.
                Flush();
            }
        }

        void AddVersionInfo()
        {
            using (var cmd = _Connection.CreateCommand())
            {

                // Values are formatted invariantly into the SQL text; SchemaVersion is virtual, so
                // a subclass can store a different FileVersion.
                cmd.CommandText =
                    string.Format(CultureInfo.InvariantCulture, "INSERT INTO `HMISchemaVersion` (FileVersion, Name) VALUES ({0}, '{1}');",
                    SchemaVersion, SchemaName);

                if (1 != cmd.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }
            }

        }

        void OpenConnection(string fileName)
        {

            _Connection = new SQLiteConnection(fileName);
            _Connection.Open();

            SetDefaultPragmas();

            _Transaction = _Connection.BeginTransaction();
        }

        void InvalidateResults()
        {
            using (var cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = "UPDATE `HMIFlushingTargetPipe` SET `MaxVelocity` = NULL, `MaxShearStress` = NULL, `EventID` = NULL;" ;
                
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes pipes whose values are both still null, which after InvalidateResults are the
        /// rows UpdateTargetPipeValues did not touch this run.
        /// </summary>
        void FinalCleanUp()
        {
            using (var cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM `HMIFlushingTargetPipe` WHERE `MaxVelocity` IS NULL AND `MaxShearStress` IS NULL;" ;
                
                cmd.ExecuteNonQuery();
            }
        }
        void CreateSchemaTables()
        {

            string batch;
            using (var s = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Syrofen.Calculations.Pressure.FlushingResultsReader.CrossAreaResultFileV1.ddl")))
            {
                batch = s.ReadToEnd();
            }

            // Splitting on every semicolon requires the DDL to use semicolons only as statement
            // terminators; empty pieces, such as the one after the last semicolon, are skipped.
            var statements = batch.Split(';');


            foreach (var st in statements)
            {
                var trimmed = st.Trim();

                if (string.IsNullOrEmpty(trimmed))
                {
                    continue;
                }
                using (var cmd = _Connection.CreateCommand())
                {
                    cmd.CommandText = trimmed;
                    cmd.ExecuteNonQuery();
                }
            }

        }
        void SetDefaultPragmas()
        {
            using (var cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = "PRAGMA foreign_keys = ON;";
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Commits everything written so far and starts a new transaction, so later writes and the
        /// cleanup in Dispose still have one.
        /// </summary>
        public void Flush()
        {
            _Transaction.Commit();

            _Transaction = _Connection.BeginTransaction();
        }
        /// <summary>
        /// Shared with the reader, whose IsValid compares it with the stored Name.
        /// </summary>
        public static string SchemaName
        {
            get { return "FlushingCrossAreaResults"; }
        }

        protected virtual int SchemaVersion
        {
            get { return 1; }
        }
        
    }
}
