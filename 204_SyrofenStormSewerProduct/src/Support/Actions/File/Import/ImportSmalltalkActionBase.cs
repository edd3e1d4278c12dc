/*
 * Turns a model file into a project by running an external converter program and importing the
 * database it writes. The chosen file is copied to the user temp directory and the converter runs
 * on that copy's short path. The converter writes a comma-delimited .out file, which sets the unit
 * system and the background file for this import, and an .mdb database, which is compacted and
 * passed to the storm-sewer database import action. On success it also adds the background file
 * and the hydrographs, deletes the temp files and posts notifications. The default unit system
 * that was saved before the import is put back on both the success and failure paths.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using System.Runtime.InteropServices;


using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support.Actions;

using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Control.Support.Actions.File.Import;
using Syrofen.Drawing.Control.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Import
{
   /// <summary>
   /// Abstract base for converter-driven imports. Each subclass calls ImportSmallTalk from its
   /// ExecuteImpl with its own failure message key, converter path, file extension and the
   /// Parameters given to its constructor.
   /// </summary>
   public abstract class ImportSmalltalkActionBase : ActionBase<bool, IQueryGraphicalApplicationState>
   {
      #region Properties
      /// <summary>
      /// Passed to ImportSmallTalk as its data argument. It can be an object array whose first
      /// element is the path and whose second is a bool, null to ask the user for a file, or any
      /// other object whose ToString gives the path.
      /// </summary>
      protected object Parameters { get; set; }
      /// <summary>
      /// Win32 call that writes the 8.3 short form of path into shortPath and returns its length.
      /// The converter's argument string is built without quotes, so a short path keeps the file
      /// path as a single token.
      /// </summary>
      [DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Auto)]
      public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path,
          [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath, int shortPathLength);

      #endregion // Properties

      #region Constructors
      public ImportSmalltalkActionBase(string name, IQueryGraphicalApplicationState queryApplicationState,
         object parameters, Syrofen.Water.Forms.Application.WaterEditorFormModelFactory waterFormModelFactory) : base(name, queryApplicationState)
      {
         WaterEditorFormModelFactory = waterFormModelFactory;
         Parameters = parameters;
      }
      #endregion // Constructors

      /// <summary>
      /// Only passed on to the database import action. ImportStmAction supplies null here.
      /// </summary>
      private Syrofen.Water.Forms.Application.WaterEditorFormModelFactory WaterEditorFormModelFactory { get; set; }

      #region Protected Member Functions
      // exePath /m /export db_path
      // exe will generate a file called dbname.mdb.out in the output directory
      // comma-delimited 
      protected bool ImportSmallTalk(IQueryGraphicalApplicationState queryApplicationState,
          string failMessage, string exePath, string extension, object data)
      {
         // All three are read from the same application state, and the current project is queried
         // again after the import.
         IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         ProjectManagerBase projectManager = queryApplicationState.QueryProjectManager<ProjectManagerBase>();
         IDomainProject currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

         // Refuses to start while any process named SWRCsys is running, and shows the localized
         // failMessage text.
         if (TestProcess())
         {
            MessageBox.Show((IWin32Window)applicationModel.UserInterface.OwnerWindow,
                TextManager.Current[failMessage]);
            return false;
         }
         try
         {
            // Throws ProjectException when no more projects may be opened. The import is then
            // abandoned before any file is copied or any process started.
            projectManager.CheckExceededMaxOpenProjects();
         }
         catch (ProjectException ex)
         {
            MessageBox.Show(ex.Message);
            return false;
         }

         string fileName = string.Empty;
         bool isSmallTalkProject = false;
         // An object array must hold a string at index 0 and a bool at index 1, otherwise the
         // casts throw.
         if (data is object[])
         {
            object[] objs = (object[])data;
            fileName = (string)objs[0];
            isSmallTalkProject = (bool)objs[1];
         }
         else if (data == null)
         {
            // Returns false when the user cancels the file dialog.
            if (!GetSmallTalkImportDatabaseFileName(applicationModel, out fileName, extension))
            {
               return false;
            }
         }
         else
            fileName = data.ToString();

         // Only the file name is kept, so C:\Models\Net A.stm becomes <tempDir>\Net A.stm. The
         // copy overwrites any earlier copy, and setting Normal attributes clears read-only so the
         // copy can be deleted later.
         string sTfileName = System.IO.Path.GetFileName(fileName);
         string tempDir = applicationModel.Description.LocalUserTemporaryDirectory;
         string filePath = Path.Combine(tempDir, sTfileName);

         // copy file to temp dir
         System.IO.File.Copy(fileName, filePath, true);
         System.IO.File.SetAttributes(filePath, FileAttributes.Normal);

         string appPath = applicationModel.Description.AppFilesDirectory;
         string appPathAndExe = appPath + exePath;
         // The converter writes next to its input, so both output names are the short path plus a
         // suffix. For a short path T\NETA~1.STM the database is T\NETA~1.STM.mdb and the report
         // is T\NETA~1.STM.mdb.out. shortFileFile (NETA~1) is later used as the prefix for purging
         // the temp files.
         string shortFilePath = GetShortPathFromLongPath(filePath);
         string shortFileFile = System.IO.Path.GetFileNameWithoutExtension(shortFilePath);
         string arguments = "/m /export " + shortFilePath;
         string dbName = shortFilePath + ".mdb";
         string outFilePath = shortFilePath + ".mdb.out";

         // Runs the converter and blocks until it exits. Whether it worked is judged only by
         // whether the .out file appears afterwards.
         Process p = new Process();
         p.StartInfo.FileName = appPathAndExe;
         p.StartInfo.Arguments = arguments;
         p.Start();
         ProcessLibrary.WaitForExit(p);

         // Saved so the user's default can be restored after the import has run under the unit
         // system named by the converter.
         UnitSystem unitSystem = applicationModel.UserOptions.DefaultUnitSystem;
         string backgroundFile = string.Empty;
         string[] outFileStrings = new string[0];
         // get the us/si out file
         if (System.IO.File.Exists(outFilePath))
         {
            TextReader reader = new StreamReader(outFilePath);
            // Only the first line is read. Field 1 chooses the unit system and field 2 gives the
            // background file. For the line "x,si,C:\bg.dxf" the unit system becomes Si and the
            // background is C:\bg.dxf. Any other value in field 1 gives US customary. A line with
            // a single field leaves the unit system unchanged.
            string outFileString = reader.ReadLine();
            outFileStrings = outFileString.Split(',');
            if (outFileStrings.Length > 1)
            {
               if (outFileStrings[1] == "si")
               {
                  applicationModel.UserOptions.DefaultUnitSystem = UnitSystem.Si;
               }
               else
               {
                  applicationModel.UserOptions.DefaultUnitSystem = UnitSystem.UsCustomary;
               }
            }
            if (outFileStrings.Length > 2)
            {
               backgroundFile = outFileStrings[2];
            }
            reader.Close();
            // The report is deleted once it has been read.
            System.IO.File.Delete(outFilePath);
         }
         else
         {
            // No report means the converter produced nothing usable, so the import fails before
            // the unit system has been touched.
            return false;
         }
         // compact the exported datasource
         if (System.IO.File.Exists(dbName))
         {
            // Compaction is skipped when no database exists, but the import action below is still
            // called with dbName.
            CompactDatasource(dbName);
         }

         // import the exported database file
         bool success = applicationModel.GetActionFactory<StormSewerProductActionFactory>().
             GetStormSewerProductImportDatabaseAction(true, dbName, WaterEditorFormModelFactory).Execute().WasSuccessful;
         p.Close();
         p.Dispose();
         if (success)
         {
            // Queried again because the database import may have made a different project current.
            currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // add the background files (if any)
            if (backgroundFile != string.Empty)
            {
               LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
               // A background path from the converter that does not exist is retried by file name
               // in the folder of the original file. For example, D:\old\bg.dxf with the import
               // file C:\Models\a.stm is retried as C:\Models\bg.dxf. If neither exists, no
               // background is added.
               if (System.IO.File.Exists(backgroundFile))
               {
                  layoutController.FeatureManager.AddBackgroundFile(currentProject, backgroundFile);
               }
               else
               {
                  // if the file can't be found, try looking in the same directory as the imported file.
                  string directoryPath = Path.GetDirectoryName(fileName);
                  string backgroundFileName = Path.GetFileName(backgroundFile);
                  string backgroundPath = Path.Combine(directoryPath, backgroundFileName);
                  if(System.IO.File.Exists(backgroundPath))
                  {
                     layoutController.FeatureManager.AddBackgroundFile(currentProject, backgroundPath);
                  }
               }
            }

            // Loads any .hyg hydrograph file the converter wrote beside the database.
            this.ProductSpecificFile(currentProject, dbName);

            // remove temp copy of file
            if (System.IO.File.Exists(filePath))
            {
               System.IO.File.Delete(filePath);
               // Deletes every file in the temp directory whose name starts with the short base
               // name. This covers the database and other converter outputs made from the same
               // copy.
               PurgeTestFiles(tempDir, shortFileFile);
            }
            // The unit system is restored here on success; on failure it is restored below.
            applicationModel.UserOptions.DefaultUnitSystem = unitSystem;
            // Any notes trigger a single information box and are then added to the project's
            // notification list.
            IUserNotification[] notes = ValidateSmalltalkImport(outFileStrings);
            if (notes.Length != 0)
            {
               MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ImportUserNotificationsPresent"], applicationModel.Description.Label);
            }
            currentProject.UserNotificationManager.AddRange(new ArrayList(notes));
            currentProject.UserNotificationManager.Refresh();

            if (success)
            {
               applicationModel.GetActionFactory<GraphicalActionFactory>().GetRefreshAnnotationAction().Execute();
            }
         }
         else
         {
            applicationModel.UserOptions.DefaultUnitSystem = unitSystem;
         }
         return success;
      }
      #endregion // Protected Member Functions

      #region private functions

      /// <summary>
      /// True when at least one process with that name exists.
      /// </summary>
      bool TestProcess()
      {
         Array aProcs =
             Process.GetProcessesByName("SWRCsys");
         return aProcs.Length > 0 ? true : false;
      }
      /// <summary>
      /// Shows a file-open dialog that requires an existing file. Returns true only on OK. fileName
      /// takes the dialog's FileName in every case.
      /// </summary>
      private bool GetSmallTalkImportDatabaseFileName(IApplicationModel applicationModel,
          out string fileName, string extension)
      {
         bool mdbSelected = false;
         OpenFileDialog openFileDialog = new OpenFileDialog();
         openFileDialog.CheckFileExists = true;
         openFileDialog.CheckPathExists = true;
         openFileDialog.DefaultExt = extension;
         string filterString = String.Format("(*.{0})|*.{1}", extension, extension);
         // The filter text is localized, with the application name and the *.stm pattern as its
         // arguments.
         openFileDialog.Filter = TextManager.Current["DatabaseImportFilter", ((ApplicationDescriptionBase)applicationModel.Description).ApplicationName, "(*.stm)|*.stm"];

         openFileDialog.ShowReadOnly = false;

         mdbSelected = (openFileDialog.ShowDialog(null) == DialogResult.OK);
         fileName = openFileDialog.FileName;

         openFileDialog.Dispose();

         return mdbSelected;
      }
      private string GetShortPathFromLongPath(string longpath)
      {
         // Capacity of 255 characters is the buffer length given to the API.
         StringBuilder shortFilePath = new StringBuilder(255);
         GetShortPathName(longpath, shortFilePath, shortFilePath.Capacity);
         return shortFilePath.ToString();
      }
      /// <summary>
      /// Imports the hydrograph save/restore data from fileName + ".hyg" into the project's data
      /// set, then deletes that file.
      /// </summary>
      private void ProductSpecificFile(IDomainProject project, string fileName)
      {
         // import save/restore data for hydrographs as well
         string hygfileName = fileName + ".hyg";
         if (System.IO.File.Exists(hygfileName))
         {
            IDomainDataSet domainDataSet = project.DomainDataSet;
            Syrofen.StormSewerProduct.Support.File.Import.HydrographImporter importHydrographs =
                new Syrofen.StormSewerProduct.Support.File.Import.HydrographImporter(domainDataSet);
            importHydrographs.ImportHygFile(hygfileName);
            System.IO.File.Delete(hygfileName);
         }
      }

      /// <summary>
      /// Deletes files matching fileName + "*" one by one. A file that cannot be deleted is ignored
      /// so that the rest are still removed.
      /// </summary>
      private void PurgeTestFiles(string directory, string fileName)
      {
         string[] files = Directory.GetFiles(directory, fileName + "*");
         for (int i = 0; i < files.Length; i++)
         {

            try
            {
               string file = files[i];
               System.IO.File.Delete(file);
            }
            catch { }
         }
      }
      /// <summary>
      /// Opens the file as a Jet 4.0 data source with schema updates disabled and compacts it in
      /// place.
      /// </summary>
      private void CompactDatasource(String fileName)
      {
         IDataSource dataSource = new IxsalioDataSource();
         IDataSourceConnection dataSourceConnection = dataSource as IDataSourceConnection;

         dataSourceConnection.SetConnectionProperty(ConnectionProperty.FileName,
             fileName);
         dataSourceConnection.SetConnectionProperty(ConnectionProperty.ConnectionType,
             ConnectionType.Jet4pt0);
         dataSourceConnection.SetConnectionProperty(ConnectionProperty.EnableSchemaUpdate,
             false);
         dataSourceConnection.Compact(CompactOperationContext.CompleteOperations);
      }

      private IUserNotification[] ValidateSmalltalkImport(string[] outFileStrings)
      {
         IUserNotification[] notes = new CalculationUserNotification[0];
         return notes;
      }
      #endregion private functions
   }
}
