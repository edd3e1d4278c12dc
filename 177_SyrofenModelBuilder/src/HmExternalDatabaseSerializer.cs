/*
 * Saves and loads an external-database connection manager, plus snapshot preview options when they
 * are given, through a storage file keyed "ProjectSettings". Both directions register the same
 * objects with an ExternalDatabaseStorageManager, then either write or read them. Loading always
 * replaces the current manager with a fresh one built from the stored data set, settings
 * directory, model path, observing flag and helper, and only then fills it from the file. Errors
 * in either direction are logged and shown as a warning instead of being thrown, and the wait
 * cursor is reset in every case.
 */
using System;
using System.IO;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
    public class HmExternalDatabaseSerializer
    {
        private HmExternalDBConnectionManager m_exdbmgr = null;
        private SnapshotDiffPreviewOptionsElement m_snapshotOptions = null;  
        private bool m_isStandAloneObserving;
        private ISyrofenArcGisHelper m_ArcGisHelper;
        private IDomainDataSet m_dataSet;
        private string m_localUserSettingsDirectory;
        private string m_modelFullPath;
        private IDomainProject m_project;

        public HmExternalDatabaseSerializer(HmExternalDBConnectionManager anexdbmgr, IDomainDataSet dataSet, string localUserSettingsDirectory, string modelFullPath, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper, SnapshotDiffPreviewOptionsElement snapshotOptions)
        {                 
            ExternalDBConnectionManager = anexdbmgr;
            m_localUserSettingsDirectory = localUserSettingsDirectory;
            m_dataSet = dataSet;
            m_modelFullPath = modelFullPath;
            m_isStandAloneObserving = isStandAloneObserving;
            m_ArcGisHelper = arcGisHelper;

            m_snapshotOptions = snapshotOptions;
        }

        /// <summary>
        /// When project is null, the data set, settings directory and model path passed to the main
        /// constructor are all null.
        /// </summary>
        public HmExternalDatabaseSerializer(HmExternalDBConnectionManager anexdbmgr, IDomainProject project, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper, SnapshotDiffPreviewOptionsElement snapshotOptions) : this(anexdbmgr, project == null ? null : project.DomainDataSet, project == null ? null : project.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory, project == null ? null : project.FullPath, isStandAloneObserving, arcGisHelper, snapshotOptions)
        {            
            // Set only here, so Project stays null for instances built with the data-set
            // constructor.
            m_project = project;
        }

        public HmExternalDBConnectionManager ExternalDBConnectionManager
        {
            get { return m_exdbmgr; }
            set { m_exdbmgr = value; }
        }

        public virtual void SerializeManager(string afilename)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Runs before the try block, so an exception from it is not handled by the warning
            // below.
            FileLibrary.CreateBackupFileSafely(afilename, false);
            try
            {
                ExternalDatabaseStorageFile storageFile = new ExternalDatabaseStorageFile("ProjectSettings", afilename);
                ExternalDatabaseStorageManager storageManager = new ExternalDatabaseStorageManager(storageFile);
                storageManager.Register(ExternalDBConnectionManager);

                // Options are registered only when present, so Register never receives null.
                if(SnapshotOptions != null)
                {
                    storageManager.Register(SnapshotOptions);
                }
                // Uses the empty write context from DefaultStorageWriteContext.
                storageManager.Write(DefaultStorageWriteContext);
            }
            catch (Exception ex)
            {
                // The exception is consumed here, so callers of SerializeManager cannot tell that
                // the write failed.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "SerializeManager", ex);
                MessageBoxLibrary.ShowWarning(TextManager.Current["MBErrorSavingConnections", ex.Message], TextManager.Current["MBName"]);
            }
            finally
            {
                // Restores the cursor whether the write succeeded or not.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        public virtual void DeserializeManager(string afilename)
        {
            // Replaced before the file check, so a missing file leaves a new, unread manager in
            // place of the previous one, not the old one.
            ExternalDBConnectionManager = NewExternalDBConnectionManager(m_dataSet, m_localUserSettingsDirectory, m_modelFullPath, IsStandAloneObserving, ArcGISHelper);

            if (!File.Exists(afilename))
            {
                return;
            }

            ExternalDatabaseStorageFile storageFile = new ExternalDatabaseStorageFile("ProjectSettings", afilename);
            ExternalDatabaseStorageManager storageManager = new ExternalDatabaseStorageManager(storageFile);
            storageManager.Register(ExternalDBConnectionManager);
            if(SnapshotOptions != null)
            {
                storageManager.Register(SnapshotOptions);
            }

            // The wait cursor covers only the read, not the registration steps above.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                storageManager.Read();
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "DeserializeManager", ex);
                // Discards the manager the failed read may have partly filled, so the caller again
                // gets a fresh one.
                ExternalDBConnectionManager = NewExternalDBConnectionManager(m_dataSet, m_localUserSettingsDirectory, m_modelFullPath, IsStandAloneObserving, ArcGISHelper);
                MessageBoxLibrary.ShowWarning(TextManager.Current["MBErrorLoadingConnections", ex.Message], TextManager.Current["MBName"]);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// DeserializeManager does not call this overload; it uses the data-set overload below.
        /// </summary>
        protected virtual HmExternalDBConnectionManager NewExternalDBConnectionManager(IDomainProject project, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper)
        {
            return new HmExternalDBConnectionManager(project, isStandAloneObserving, arcGisHelper);
        }

        /// <summary>
        /// Hands the manager the same SnapshotOptions object that is registered with storage, so
        /// both share one options instance.
        /// </summary>
        protected virtual HmExternalDBConnectionManager NewExternalDBConnectionManager(IDomainDataSet dataSet, string localUserSettingsDirectory, string modelFullPath, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper)
        {
            return new HmExternalDBConnectionManager(dataSet, localUserSettingsDirectory, modelFullPath, isStandAloneObserving, arcGisHelper, SnapshotOptions);           
        }

        /// <summary>
        /// StorageWriteContext.Empty, used by SerializeManager for every write.
        /// </summary>
        protected IStorageWriteContext DefaultStorageWriteContext
        {
            get { return Syrofen.Support.Storage.StorageWriteContext.Empty; }
        }

        protected IDomainProject Project
        {
            get { return m_project; }
        }

        protected bool IsStandAloneObserving
        {
            get { return m_isStandAloneObserving; }
        }

        protected ISyrofenArcGisHelper ArcGISHelper
        {
            get { return m_ArcGisHelper; }
        }

        protected SnapshotDiffPreviewOptionsElement SnapshotOptions
        {
            get { return m_snapshotOptions; }
        }
    }
}
