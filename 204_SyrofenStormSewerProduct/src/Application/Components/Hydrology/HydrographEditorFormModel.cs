/*
 * Backs the hydrograph editor form. It lazily owns the hydrograph list-view control model and
 * creates child form models for changing the time increment of the selected hydrograph and for
 * constructing a hydrograph. It also checks and imports hydrograph files. A file is never read in
 * place: each file operation copies it to a temporary .hyg file in the user's temporary directory,
 * works on the copy and deletes the copy in a finally block.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using System.Threading;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using System.IO;
using Syrofen.Domain.DataExchange;
using System.Text;

namespace Syrofen.StormSewerProduct.Application.Components.Hydrology
{
    public class HydrographEditorFormModel : SyrofenFormModel
    {
        #region Private Fields
        public HydrographListViewControlModel m_controlModel;
        #endregion

        #region Constructors

        public HydrographEditorFormModel(IApplicationModel aapplicationModel)
            : base("HydrographEditorFormModel", aapplicationModel)
        {
        }
        #endregion

        #region Public Methods
        public override void Dispose()
        {
            if ( m_controlModel != null )
                m_controlModel.Dispose();
            m_controlModel = null;

            base.Dispose();
        }

        public HydrographChangeIncrementEditorFormModel NewChangeIncrementFormModel()
        {
            // The new form model is bound to the element id selected in the list's editor model at
            // the time of this call.
            return new HydrographChangeIncrementEditorFormModel(ApplicationModel, HydrographListViewControlModel.HydrographListViewEditorModel.ElementId);
        }

        public ConstructHydrographEditorFormModel NewConstructHydrographEditorFormModel(int id)
        {
            return new ConstructHydrographEditorFormModel(id, ApplicationModel);
        }

        /// <summary>
        /// Reads the first 20 characters of the copied file as ASCII and accepts the file only if
        /// they contain "Jet". If the file is shorter, the unread part of the buffer stays '\0'.
        /// The copy is closed and deleted even if reading throws.
        /// </summary>
        public bool IsValidFile(string filename)
        {
            bool success = false;

            string tempFilename = GetTempHydrographFilename(filename);

            FileStream file = new FileStream(tempFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                BinaryReader reader = new BinaryReader(file, Encoding.ASCII);
                char[] chars = new char[20];
                reader.Read(chars, 0, 20);
                string program = new string(chars);

                if ( program.Contains("Jet") )
                    success = true;
            }
            finally
            {
                file.Close();
                DeleteFile(tempFilename);
            }

            return success;
        }

        /// <summary>
        /// Opens the temporary copy as the import data source and runs the importer with the given
        /// progress indicator. An IndexOutOfRangeException is shown to the user as a warning. Any
        /// other exception propagates, after the data source is closed and the copy deleted.
        /// </summary>
        public void ImportHydrographs(string filename, IProgressIndicator progressIndicator)
        {
            IDomainProject project = ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;

            HydrographImporterDataSource dataSource = new HydrographImporterDataSource();
            string tempFilename = GetTempHydrographFilename(filename);

            // 125's importer, which reads the data source's map driver (the hydrographs of the file).
            Importer importer = new Importer(dataSource, project.DomainDataSet, CurrentNumericPresentationManager);
            try
            {
                dataSource.Open(tempFilename);
                importer.Initialize(progressIndicator);
                importer.Execute();
            }


            catch ( IndexOutOfRangeException e )
            {
                MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, e.Message, ApplicationModel.Description.Label);
            }
            finally
            {
                dataSource.Close();
                DeleteFile(tempFilename);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Created on first read with an empty name and reused until Dispose clears it.
        /// </summary>
        public HydrographListViewControlModel HydrographListViewControlModel
        {
            get
            {
                if ( m_controlModel == null )
                    m_controlModel = new HydrographListViewControlModel(String.Empty, DomainApplicationModel);

                return m_controlModel;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The copy keeps the original file name with ".hyg" appended; for example, storm.dat
        /// becomes storm.dat.hyg in the temporary directory. Any leftover copy is deleted first,
        /// the copy overwrites, and the result is made read-write so it can be deleted later.
        /// </summary>
        private string GetTempHydrographFilename(string filename)
        {
            //Copy and delete temp file
            string tempDir = ApplicationModel.Description.LocalUserTemporaryDirectory;
            string tempFile = Path.GetFileName(filename);
            string tempPath = Path.Combine(tempDir, tempFile + ".hyg");
            DeleteFile(tempPath);

            File.Copy(filename, tempPath, true);
            FileLibrary.SetReadWriteSafely(tempPath);
            return tempPath;
        }

        /// <summary>
        /// Retries the delete every 500 ms for as long as the file exists. Any exception, such as a
        /// locked file, ends the attempt silently.
        /// </summary>
        private void DeleteFile(string filename)
        {
            //Keep deleting until the file is gone
            try
            {
                FileLibrary.SetReadWriteSafely(filename);
                while ( File.Exists(filename) )
                {
                    File.Delete(filename);
                    Thread.Sleep(500);
                }
            }
            catch ( Exception ) { }
        }

        #endregion
    }
}
