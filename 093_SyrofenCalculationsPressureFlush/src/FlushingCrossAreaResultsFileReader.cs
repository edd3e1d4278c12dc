/*
 * Reads per-pipe flushing results from an SQLite file written by
 * FlushingCrossAreaResultsFileWriter, which holds a one-row version table and one row per target
 * pipe keyed by ElementID. The constructor only builds the connection, so Open must run before any
 * query. Open starts a transaction that is never committed and is rolled back on disposal.
 * Per-pipe lookups each reuse one parameterised command per column, which NewValueCommand creates
 * on first use and which lives until Dispose.
 */
using System;
using System.Collections.Generic;
using Syrofen.SQLite;
using System.Data.Common;
using System.Data;
using System.Globalization;

namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingCrossAreaResultsFileReader : IFlushingCrossAreaHeaderFileSection, IFlushingCrossAreaTargetPipeFileSection, IDisposable
    {
        #region Private Variables

        SQLiteConnection _Connection;
        DbTransaction _Transaction;

        DbCommand _MaxVelocityCmd;
        DbCommand _MaxShearStressCmd;
        DbCommand _ContainsPipeIDCmd;
        DbCommand _EventIDCmd;

   
        #endregion

        /// <summary>
        /// Reads FileVersion from the first row of HMISchemaVersion, where the writer inserts one
        /// row when it creates the file.
        /// </summary>
        public int GetFileVersion()
        {
            using (DbCommand cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT FileVersion FROM HMISchemaVersion LIMIT 1;";

                int retval = (int)cmd.ExecuteScalar();

                return retval;
            }

        }
        public string GetSchemaName()
        {
            using (DbCommand cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT Name FROM HMISchemaVersion LIMIT 1;";

                var retval = (string)cmd.ExecuteScalar();

                return retval;
            }
        }
        public int GetNumberOfTargetPipes()
        {
            using (DbCommand cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT COUNT(*) FROM HMIFlushingTargetPipe;";

                var retval = (int)cmd.ExecuteScalar();

                return retval;
            }
        }


        /// <summary>
        /// Returns false when the version is below 1, when the name differs from the writer's
        /// SchemaName, or when any query throws, for example because the table is missing or the
        /// connection is not open.
        /// </summary>
        public bool IsValid()
        {
            try
            {
                if (GetFileVersion() < 1)
                {
                    return false;
                }

                if (GetSchemaName() != FlushingCrossAreaResultsFileWriter.SchemaName)
                {
                    return false;
                }


            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Iterator: the query runs only when the result is enumerated, so the connection must
        /// still be open then, and the reader and command are disposed when enumeration ends.
        /// </summary>
        public IEnumerable<int> GetTargetPipeIDs()
        {
            using (DbCommand cmd = _Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT ElementID FROM HMIFlushingTargetPipe;";


                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetInt32(0);
                    }
                }
            }
        }
        /// <summary>
        /// Selects the constant 1 for the pipe; ExecuteScalar gives null when no row matches, so a
        /// non-null result means the pipe is present.
        /// </summary>
        public bool ContainsTargetPipeID(int pipeID)
        {
            if (_ContainsPipeIDCmd == null)
            {
                _ContainsPipeIDCmd = NewValueCommand("1");
            }
            _ContainsPipeIDCmd.Parameters["@ElementID"].Value = pipeID;

            var retval = _ContainsPipeIDCmd.ExecuteScalar();

            return retval != null;
        }
        public float GetMaxAchievedVelocity(int pipeID)
        {
            if (_MaxVelocityCmd == null)
            {
                _MaxVelocityCmd = NewValueCommand("MaxVelocity");
            }
            _MaxVelocityCmd.Parameters["@ElementID"].Value = pipeID;

            // Convert.ToSingle accepts whichever numeric type the provider returns for the column.
            var retval = Convert.ToSingle(_MaxVelocityCmd.ExecuteScalar());

            return retval;
        }
        public float GetShearStressMaximumAchieved(int pipeID)
        {
            if (_MaxShearStressCmd == null)
            {
                _MaxShearStressCmd = NewValueCommand("MaxShearStress");
            }
            _MaxShearStressCmd.Parameters["@ElementID"].Value = pipeID;

            var retval = Convert.ToSingle(_MaxShearStressCmd.ExecuteScalar());

            return retval;

        }
        public int GetFlushingEventID(int pipeID)
        {
            if (_EventIDCmd == null)
            {
                _EventIDCmd = NewValueCommand("EventID");
            }
            _EventIDCmd.Parameters["@ElementID"].Value = pipeID;

            var retval = (int)_EventIDCmd.ExecuteScalar();

            return retval;
        }


        /// <summary>
        /// Must be called once before any query; the transaction begun here is never committed, and
        /// Dispose rolls it back.
        /// </summary>
        public void Open()
        {

            _Connection.Open();
            _Transaction = _Connection.BeginTransaction();

        }
        public FlushingCrossAreaResultsFileReader(string fileName)
        {
            _Connection = new SQLiteConnection(fileName);
        }

        #region Dispose Pattern Code

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~FlushingCrossAreaResultsFileReader()
        {
	        	Dispose(false);
        }

        /// <summary>
        /// Dispose and the finalizer share this cleanup; nulling every field at the end makes a
        /// second call skip all of it.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (_Connection != null)
            {
                if (_ContainsPipeIDCmd != null)
                {
                    _ContainsPipeIDCmd.Dispose();
                }
                if (_MaxVelocityCmd != null)
                {
                    _MaxVelocityCmd.Dispose();
                }
                if (_MaxShearStressCmd != null)
                {
                    _MaxShearStressCmd.Dispose();
                }
                if (_EventIDCmd != null)
                {
                    _EventIDCmd.Dispose();
                }

                // Rolls back only when Open ran, because a connection that was never opened has no
                // transaction.
                if (_Connection.State != ConnectionState.Closed)
                {
                    _Transaction.Rollback();
                }

                _Connection.Close();

            }
            _EventIDCmd = null;
            _ContainsPipeIDCmd = null;
            _MaxVelocityCmd = null;
            _MaxShearStressCmd = null;
            _Transaction = null;
            _Connection = null;


        }
        #endregion
        DbCommand NewValueCommand(string fieldName)
        {
            var retval = _Connection.CreateCommand();

            retval.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM HMIFlushingTargetPipe WHERE ElementID = @ElementID;", fieldName);
            retval.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32));

            return retval;
        }


    }
}
