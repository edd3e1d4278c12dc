/*
 * Opens one model file as a writable Jet 4.0 data source, validated against the SS1 schema version
 * file in the current working directory, and then upgrades its schema. Callers construct it with a
 * path, call Open, and call UpdateModel only after Open returns true. Close and Dispose release
 * the connection. Open turns an exception from opening into a false result, but UpdateModel lets
 * its exceptions reach the caller.
 */
using System;
using System.IO;

using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Windows.Forms.Forms;

using System.Windows.Forms;


namespace Syrofen.CivilStormSS1Updater
{
    public class FileUpdater : IDisposable
    {
        #region Fields

        string m_stringFilename;
        GarvivikDataSource m_dataSource;

        #endregion

        #region Constructors

        public FileUpdater(string filename)
        {
            m_stringFilename = filename;
        }

        #endregion

        #region Public Methods

        public bool Open()
        {
            // Each call creates a new data source, and all connection properties are set before
            // DataSource.Open runs.
            m_dataSource = new GarvivikDataSource();

            DataSource.SetConnectionProperty(Domain.ConnectionProperty.ConnectionType,
                Domain.ConnectionType.Jet4pt0);
            DataSource.SetConnectionProperty(Domain.ConnectionProperty.FileName,
                Filename);
            DataSource.SetConnectionProperty(Domain.ConnectionProperty.ReadOnlyFlag,
                false);
            // Specify the schema location.
            DataSource.ExpectedSchemaVersionFileName = Path.GetFullPath(@"Syrofen.Domain.SchemaVersion_SS1.bin");

            try
            {
                DataSource.Open();
            }
            catch
            {
                return false;
            }

            // False comes either from a caught exception or from a source that reports itself not
            // open after Open.
            return DataSource.IsOpen();
        }

        public void UpdateModel()
        {
            // Execute the schema update.
            Syrofen.Support.User.IProgressIndicator progressIndicator = 
                new ProgressIndicatorForm(true);
            // The data source is null until Open runs, so calling this first would throw a
            // NullReferenceException.
            DataSource.Initialize(null, progressIndicator);
            DataSource.ExecuteSchemaUpdate(1);
        }
        #endregion

        #region Close

        public void Close()
        {
            // The null check lets Close run when Open was never called. The IsOpen check means
            // repeated calls, such as Close followed by Dispose, close the source only once.
            if (DataSource != null && DataSource.IsOpen())
            {
                DataSource.Close();
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Close();
            m_dataSource = null;
            m_stringFilename = null;
        }

        #endregion

        #region Properties

        string Filename
        {
            get { return m_stringFilename; }
        }

        /// <summary>
        /// The GarvivikDataSource field is exposed as a DynamicDataSource, and every call in this
        /// class goes through this property.
        /// </summary>
        DynamicDataSource DataSource
        {
            get { return m_dataSource; }
        }
        #endregion
    }
}
