/*
 * Adds two database maintenance commands to the application's parent form: compacting a Jet .mdb
 * data source and refreshing the caches of the open project's data source. The compact command
 * branches on whether a project is open. With one open, it hands off to the parameterless
 * CompactDatabase overload. Otherwise it takes the file from a caller-supplied path or from an
 * open-file dialog, asks for confirmation, and compacts through a new GenericDataSource. Both
 * commands show the wait cursor and the shared AnimationFormManager animation during their work,
 * and reset both in finally blocks so a failure does not leave the UI looking busy.
 */
using System;
using System.IO;

using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.FlowMaster.Forms
{
    #region Class FlowMasterParentForm

    /////////////////////////////////////////////////////////////////////////
    // Class:       FlowMasterParentForm
    /////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Parent form of the application.
    /// </summary>
    /////////////////////////////////////////////////////////////////////////

    public partial class FlowMasterParentForm : SyrofenParentForm
    {
        #region Constructors

        #endregion
        #region Fields

        private static readonly Int32 MAX_UNDO_LEVELS = 1000;

        #endregion
		#region Methods

        #region Event Handling

        /// <summary>
        /// The menu passes null, so the interactive path runs and both the file dialog and the
        /// confirmation question are shown.
        /// </summary>
        private void menuButtonItemToolsCompactDatabase_Click(object sender, EventArgs e)
        {
            CompactDatabase(null);
        }

        /// <summary>
        /// Any non-null objFileName suppresses both the file dialog and the confirmation. This
        /// holds even when the value is not a string or names a missing file; in that case the
        /// unshown dialog's empty FileName becomes the target.
        /// </summary>
        void CompactDatabase(object objFileName)
        {
            try
            {
                // With a project open, compaction goes to the parameterless overload and no file
                // is chosen here.
                if (ParentFormModel.CurrentProject != null)
                {
                    CompactDatabase();
                }
                else
                {
                    String strFileName = null;
                    // Only a string naming an existing file is taken as the target; anything else
                    // leaves strFileName null, so the dialog's FileName is used below.
                    if (objFileName != null && objFileName is String && File.Exists((String)objFileName))
                        strFileName = (String)objFileName;

                    OpenFileDialog dialogOpenFile = new OpenFileDialog();

                    dialogOpenFile.AddExtension = true;
                    dialogOpenFile.CheckFileExists = true;
                    dialogOpenFile.CheckPathExists = true;
                    dialogOpenFile.DefaultExt = "mdb";
                    dialogOpenFile.Filter = TextManager.Current["DatasourceFilterLabel", ParentFormModel.ApplicationDescription.Label] + " (*.mdb)|*.mdb";
                    dialogOpenFile.Multiselect = false;
                    dialogOpenFile.ReadOnlyChecked = false;
                    dialogOpenFile.ShowHelp = false;
                    dialogOpenFile.ShowReadOnly = false;
                    dialogOpenFile.Title = TextManager.Current["CompactDatabaseTitle", ParentFormModel.ApplicationDescription.Label];

                    DialogResult resultDialog = DialogResult.OK;

                    // resultDialog starts as OK, so a caller-supplied path goes straight to the
                    // format check.
                    if (objFileName == null)
                        resultDialog = dialogOpenFile.ShowDialog(this);
                    else
                        resultDialog = DialogResult.OK;

                    if (strFileName == null)
                        strFileName = dialogOpenFile.FileName;

                    // The file must also pass IsGenericDomainDataSource; a file that fails it
                    // falls through to the warning branch.
                    if (resultDialog == DialogResult.OK && IsGenericDomainDataSource(strFileName))
                    {
                        DialogResult resultContinue = DialogResult.Yes;

                        // Only the interactive path asks for confirmation; a caller-supplied path
                        // proceeds as if Yes had been answered.
                        if (objFileName == null)
                        {
                            resultContinue = MessageBoxLibrary.ShowQuestion(null, TextManager.Current["CompactingDatabaseWillPurgeAllDeletedRecordsAndReclaimSpace"], ParentFormModel.Label);
                        }

                        if (resultContinue == DialogResult.Yes)
                        {
                            Cursor.Current = Cursors.WaitCursor;

                            GenericDataSource dataSource = new GenericDataSource();

                            bool bIsAnimating = false;

                            try
                            {
                                if (!AnimationFormManager.Current.ShouldAnimate)
                                    bIsAnimating = true;

                                AnimationFormManager.Current.StartAnimation(TextManager.Current["Compacting"], this);

                                // The data source is set up as a Jet 4.0 connection on the chosen
                                // .mdb file, matching the dialog's filter, before Compact runs
                                // with the complete operation set.
                                dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
                                dataSource.SetConnectionProperty(ConnectionProperty.FileName, strFileName);
                                dataSource.SetConnectionProperty(ConnectionProperty.EnableSchemaUpdate, ShouldSchemaUpdate());

                                dataSource.Compact(CompactOperationContext.CompleteOperations);
                            }
                            finally
                            {
                                // This runs whether Compact succeeds or throws: it closes the data
                                // source if still open and resets the animation and cursor. On an
                                // exception the completion message below is skipped and the
                                // exception propagates.
                                if (dataSource.IsOpen())
                                    dataSource.Close();

                                AnimationFormManager.Current.StopAnimation();

                                Cursor.Current = Cursors.Default;
                            }

                            MessageBoxLibrary.ShowInfo(this, TextManager.Current["CompactingDatabaseComplete"], ParentFormModel.Label);
                        }
                    }
                    else if (strFileName != null && strFileName != "" && !IsGenericDomainDataSource(strFileName))
                    {
                        ShowWarning(TextManager.Current["domainDatabaseFormatNotRecognized"]);
                    }
                }
            }
            finally
            {
                // Resets the cursor on every exit, including the project-open branch and
                // exceptions thrown before the inner try.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The project's data source must be both an IDataSourceConnection and a DataSourceBase, or
        /// the casts throw InvalidCastException. It is initialized with null arguments before
        /// UpdateCaches runs with the basic operation set.
        /// </summary>
        void UpdateDatabaseCache(IDomainProject project)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                AnimationFormManager.Current.StartAnimation(TextManager.Current["UpdateDatabaseCacheAnimationText"], this);

                IDataSourceConnection connectedDataSource = (IDataSourceConnection)project.DomainDataSet.DomainDataSetManager.DataSource;
                ((DataSourceBase)connectedDataSource).Initialize(null, null);

                connectedDataSource.UpdateCaches(CompactOperationContext.BasicOperations);
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Does nothing when no project is open, so UpdateDatabaseCache is only called with the
        /// current project.
        /// </summary>
        private void menuButtonItemToolsUpdateDatabaseCache_Click(object sender, EventArgs e)
        {
            if (ParentFormModel.CurrentProject != null)
            {
                UpdateDatabaseCache((IDomainProject)ParentFormModel.CurrentProject);
            }
        }

        #endregion

        #endregion
    }
    #endregion
}
