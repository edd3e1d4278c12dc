/*
 * Converts a storm sewer domain MDB through the base converter. If that run left a not-converted
 * warning for the UKStormCAD sub-schema, it removes the warning and reopens the target as SQLite
 * with the current schema and prototype. The _RunSQLiteUpdate flag is reset on each conversion and
 * set only for that second pass. NewDataSource and SqlitePrototypeFileName read the flag, so it
 * must be set before the reopen. A temp copy of the original file is deleted before the base
 * conversion and again after the reopen, even when the reopen throws.
 */
using System;
using System.IO;
using Syrofen.SQLiteConverter.Core;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.SQLiteConverter
{
	public class StormSewerDomainMDBConverter : DomainMDBConverterBase
	{
        /// <summary>
        /// False during the base conversion, which selects the versioned schema and prototype
        /// files; true only while the UK sub-schema reopen runs.
        /// </summary>
        private bool _RunSQLiteUpdate;

        public StormSewerDomainMDBConverter(ISubSchemaUpdaterFactory subSchemaUpdaterFactory)
			: base(subSchemaUpdaterFactory)
		{
        }

		protected override void ConvertFileImpl(FileConversionSettings settings)
		{
            _RunSQLiteUpdate = false;
            // Deleting any leftover temp copy first matters because File.Copy without overwrite
            // throws when the destination already exists.
            CleanTempMdbFile();
            ShowMessage("Temp file cleaned");
            base.ConvertFileImpl(settings);
            ShowMessage("MDB Converted");
            // Reads ConversionUserNotifications only after the base conversion has run.
            if (IsUK())
            {
                _RunSQLiteUpdate = true;
                CreateTemporaryUKFile(settings);
                ShowMessage("Temp File Created");

                IDataSourceConnection sqliteDataSource = null;
                try
                {
                    sqliteDataSource = (IDataSourceConnection)NewDataSource(ConnectionType.Sqlite);
                    ShowMessage("About to open Data Source");
                    base.OpenDataSource(sqliteDataSource, settings.TargetFileName, ConnectionType.Sqlite, settings.ProgressIndicator);
                    ShowMessage("Data Source openeded");
                }
                finally
                {
                    // Runs whether or not the open succeeds, so the temp copy is removed even when
                    // opening throws; the data source is closed only if it was created.
                    CleanTempMdbFile();
                    ShowMessage("Temp File Cleaned");
                    if (sqliteDataSource != null)
                    {
                        sqliteDataSource.Close();
                        ShowMessage("Data Source Closed");
                    }
                }
            }
        }

        private void ShowMessage(string message)
        {
        }
        
        /// <summary>
        /// Scans notifications in order and stops at the first hsc_warning_SubSchemaNotConverted
        /// whose first parameter is UKStormCAD, removing it so it no longer appears among the
        /// conversion notifications; returns false if none matches, including when the list is
        /// empty.
        /// </summary>
        private bool IsUK()
        {
            for (int i = 0; i < this.ConversionUserNotifications.Count; i++)
            {
                UserNotificationBase item = (UserNotificationBase)this.ConversionUserNotifications[i];
                if (item.MessageKey == "hsc_warning_SubSchemaNotConverted" && item.Parameters.Length > 0)
                {
                    if (item.Parameters[0].ToString() == "UKStormCAD")
                    {
                        this.ConversionUserNotifications.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }
        private void CreateTemporaryUKFile(FileConversionSettings settings)
        {
            // Copy does not overwrite, so this relies on CleanTempMdbFile having run first; the
            // attribute reset clears flags such as read-only carried over from the source.
            System.IO.File.Copy(settings.OriginalFileName, GetTempMDBPath());
            System.IO.File.SetAttributes(GetTempMDBPath(), FileAttributes.Normal);
        }

        private void CleanTempMdbFile()
        {
            if (File.Exists(GetTempMDBPath()))
            {
                File.Delete(GetTempMDBPath());
            }
        }

        private string GetTempMDBPath()
        {
            return Path.Combine(Path.GetTempPath(), "tempdb.$$.mdb");
        }

        protected override IDataSource NewDataSource(ConnectionType connectionType)
        {
            IxsalioDataSource jetDataSource = new IxsalioDataSource();
            // Jet sources always get the versioned schema file; any other type gets the current
            // SQLite schema only while _RunSQLiteUpdate is true, as in the UK reopen, and the
            // versioned one during the base conversion.
            if (connectionType == ConnectionType.Jet4pt0)
            {
                jetDataSource.ExpectedSchemaVersionFileName = "Syrofen.Domain.SchemaVersion_8.11.3.235.bin";
            }
            else
            {
                if (_RunSQLiteUpdate)
                {
                    jetDataSource.ExpectedSchemaVersionFileName = "Syrofen.Domain.SchemaVersion.Sqlite.bin";
                }
                else
                {
                    jetDataSource.ExpectedSchemaVersionFileName = "Syrofen.Domain.SchemaVersion.Sqlite_8.11.3.235.bin";
                }
            }
            return jetDataSource;
        }

        protected override string[] GetResultFileExtensions()
        {
            return new[]
            {
                "fld",
                "hyg",
                "out",
                "swm",
                "map",
                "inp",
                "eqt",
                "cul",
                "lout",
                "sw2",
                "lid",
                "bin",
                "gut",
                "txt"
            };
        }

		protected override void OnJetDataSourceOpened()
        {
            // Non-Ixsalio sources skip the dataset check.
            if (!(base.JetDataSource is IxsalioDataSource))
            {
                return;
            }
            // A Ixsalio source opened without its dynamic dataset is treated as a failed open.
            if (((IxsalioDataSource)base.JetDataSource).DynamicDomainDataSet == null)
            {
                throw new NullReferenceException();
            }
        }

        protected override string SqlitePrototypeFileName
        {
            get
            {
                if (_RunSQLiteUpdate)
                    return "StormSewerPrototype.Sqlite.db";                    
                else
                    return "StormSewerPrototype.Sqlite_8.11.3.235.db";
            }
        }
	}
}
