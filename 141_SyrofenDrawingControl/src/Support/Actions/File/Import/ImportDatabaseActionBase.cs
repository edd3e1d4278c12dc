/*
 * Imports an external database file as a new untitled project, and serves as a base for actions
 * that differ in data-source type and in overridable hooks. ExecuteImpl first obtains a file name:
 * it either prompts the user and copies the chosen file into the local user temporary directory,
 * or copies a given local file there. It then checks write access, raises BeforeImport, runs
 * ExecuteCore and raises AfterImport. ExecuteCore probes the file as the expected data source,
 * then as a domain data source, then by extension with a conversion to SQLite and a recursive
 * retry; a successful probe leads to ImportDatabase creating the project through NewUntitledFile.
 * The file name is shared state that several steps rewrite, so later steps act on the copy or the
 * converted file, and files left in the temporary directory are deleted before an ImportResult is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Support.Actions.File.Import
{
	using SQLiteConverter = Syrofen.Framework.Support.SQLiteConverter;
	/// <summary>
	/// TDataSourceType needs a parameterless constructor because NewDataSource builds a fresh
	/// instance for each probe. TQueryApplicationState supplies the application model, project
	/// manager and current project that every step queries.
	/// </summary>
	public abstract class ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType> : UIActionBase<ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType>.ImportResult, TQueryApplicationState>
		where TQueryApplicationState : class, IQueryApplicationState
		where TDataSourceType : GenericDataSource, new()
	{
		protected class PresentationSettingsInfo
		{
			/// <summary>
			/// Appended to the database base name to find a presentation settings file beside the
			/// imported database; ImportPresentationSettingsFile builds that name.
			/// </summary>
			string m_fileExtension;
			string m_animationFormTaskText;

			public PresentationSettingsInfo(string fileExtension, string animationFormTaskText)
			{
				m_fileExtension = fileExtension;
				m_animationFormTaskText = animationFormTaskText;
			}

			public string FileExtension { get { return m_fileExtension; } }
			public string AnimationFormTaskText { get { return m_animationFormTaskText; } }
		}

		public class ImportResult
		{
			/// <summary>
			/// Holds whatever the shared file name was when the result was built, so it may be the
			/// temporary copy or the converted file rather than the path the user picked.
			/// </summary>
			string m_fileName;
			bool m_wasSuccessful;
			/// <summary>
			/// Set only when ExecuteImpl catches a ProjectException at its outer level; every other
			/// result passes null.
			/// </summary>
			ProjectException m_projectException;

			public ImportResult(string fileName, bool wasSuccessful, ProjectException projectException)
			{
				m_fileName = fileName;
				m_wasSuccessful = wasSuccessful;
				m_projectException = projectException;
			}

			public string FileName { get { return m_fileName; } }
			public bool WasSuccessful { get { return m_wasSuccessful; } }
			public ProjectException ProjectException { get { return m_projectException; } }
		}

		public class BeforeImportEventArgs
		{
			ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType> m_importAction;
			/// <summary>
			/// Handlers set this to true to stop the import. Every handler receives the same
			/// instance, so the value left by the last handler to write it decides.
			/// </summary>
			bool m_cancelled;

			public BeforeImportEventArgs(ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType> importAction)
			{
				m_importAction = importAction;
			}

			public ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType> ImportAction { get { return m_importAction; } }
			public bool Cancelled { get { return m_cancelled; } set { m_cancelled = value; } }
		}

		public class AfterImportEventArgs
		{
			ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType> m_importAction;

			public AfterImportEventArgs(ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType> importAction)
			{
				m_importAction = importAction;
			}

			public ImportDatabaseActionBase<TQueryApplicationState, TDataSourceType> ImportAction { get { return m_importAction; } }
		}

		bool m_fromLocalFile;
		string m_fileName;
		string m_invalidDataSourceMessage;
		PresentationSettingsInfo m_presentationSettingsInfo;
		bool m_checkIsDomainDataSourceIfNotExpectedDataSource;

		public event GenericOneParameterEventHandler<BeforeImportEventArgs> BeforeImport;
		public event GenericOneParameterEventHandler<AfterImportEventArgs> AfterImport;

		protected ImportDatabaseActionBase(string name, TQueryApplicationState queryApplicationState, string label, string tooltipText, Icon icon, bool fromLocalFile, string invalidDataSourceMessage, PresentationSettingsInfo presentationSettingsInfo, bool checkIsDomainDataSourceIfNotExpectedDataSource)
			: this(name, queryApplicationState, label, tooltipText, icon, fromLocalFile, null, invalidDataSourceMessage, presentationSettingsInfo, checkIsDomainDataSourceIfNotExpectedDataSource)
		{
		}

		protected ImportDatabaseActionBase(string name, TQueryApplicationState queryApplicationState, string label, string tooltipText, Icon icon, bool fromLocalFile, string fileName, string invalidDataSourceMessage, PresentationSettingsInfo presentationSettingsInfo, bool checkIsDomainDataSourceIfNotExpectedDataSource)
			: base(name, queryApplicationState, label, tooltipText, icon)
		{
			m_fromLocalFile = fromLocalFile;
			// A null name, as passed by the shorter constructor, makes ExecuteImpl prompt for a
			// file; a non-null name goes through MakeProperDatabaseFilename instead.
			m_fileName = fileName;
			m_invalidDataSourceMessage = invalidDataSourceMessage;
			m_presentationSettingsInfo = presentationSettingsInfo;
			m_checkIsDomainDataSourceIfNotExpectedDataSource = checkIsDomainDataSourceIfNotExpectedDataSource;
		}

		protected bool FromLocalFile { get { return m_fromLocalFile; } }

		protected string FileName
		{
			get
			{
				return m_fileName;
			}
			set
			{
				m_fileName = value;
			}
		}


		protected override ImportResult ExecuteImpl(TQueryApplicationState queryApplicationState)
		{
			IDomainApplicationModel appModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

			//If ProjectWise is connected, always prompt for import database
			if (((IProjectWiseAwareProjectManager)appModel.ProjectManager).IsProjectWiseAvailable && ProjectWiseManager.ShouldShowProjectWisePrompt(false))
			{
				// Clearing the flag stops MakeProperDatabaseFilename from copying a given file
				// into the temporary directory, and it stays cleared for later executions of this
				// instance.
				m_fromLocalFile = false;
			}

			bool wasSuccessful = true;
			try
			{
				//open file if we haven't already
				if (FileName == null)
				{
					// A cancelled dialog leaves FileName empty, so the blank check below skips the
					// import and wasSuccessful stays false.
					wasSuccessful = PromptForAndSetImportDatabaseFileName(queryApplicationState);
				}
				else
				{
					// The return value only says whether a copy was made. ExecuteCore overwrites
					// it when the import runs, but it stays as the result when a BeforeImport
					// handler cancels.
					wasSuccessful = MakeProperDatabaseFilename(queryApplicationState);
				}

				try
				{
					if (!StringLibrary.IsBlank(FileName))
					{
						if (FileLibrary.IsAuthorizedForWrite(FileName))
						{
							// OnBeforeImport returns true when a handler cancelled, so the import
							// and AfterImport run only on a false result.
							bool beforeImportResult = OnBeforeImport();
							if (!beforeImportResult)
							{
								wasSuccessful = ExecuteCore(queryApplicationState);
								OnAfterImport();
							}
						}
						else
						{
							// The read-only case gets its own message. Both exceptions are caught
							// just below and shown as a warning rather than propagated.
							if (FileLibrary.IsReadOnly(FileName))
								throw new SecurityException(TextManager.Current["hw.error.fileToImportIsReadOnly"]);
							throw new SecurityException(TextManager.Current["InsufficientRightsToImport"]);
						}
					}
				}
				catch (Exception exception)
				{
					// Any failure in the checks or the import ends here, including a
					// ProjectException thrown inside this try. The outer ProjectException handler
					// therefore only sees exceptions from the file name step or from the finally
					// block below.
					wasSuccessful = false;
					ShowWarning(queryApplicationState, exception.Message);
				}
				finally
				{
					if (FileName != null && FileName.Length > 0)
					{
						string tempDirectory = Path.GetDirectoryName(FileName);

						// Appending the same dummy name to both directories lets Path.Combine add
						// a separator where one is missing. A temporary directory given as
						// C:\Temp\ and a copy in C:\Temp both become C:\Temp\x.txt and compare
						// equal, so only files in that directory are deleted.
						if (Path.Combine(tempDirectory, "x.txt") == Path.Combine(appModel.Description.LocalUserTemporaryDirectory, "x.txt"))
						{
							try
							{
								// A file that cannot be deleted is left behind; only IOException
								// is ignored.
								System.IO.File.Delete(FileName);
							}
							catch (IOException)
							{
							}
						}
					}

					// Runs whether or not the import worked, so listeners see the current project.
					// When no project is current, ProjectOpenStatusChanging is raised as well.
					ProjectManagerBase projectManager = queryApplicationState.QueryProjectManager<ProjectManagerBase>();
					projectManager.NotifyCurrentProjectChanged();

					if (projectManager.CurrentProject == null)
					{
						appModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectOpenStatusChanging);
					}
				}
			}
			catch (ProjectException e)
			{
				wasSuccessful = false;
				return new ImportResult(FileName, wasSuccessful, e);
			}
			finally
			{
				// The feature mark is recorded on every path, including the early return for a
				// ProjectException.
				appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileImportDatabase);
			}

			// Post-import work runs only after a success, and its result replaces the outcome. The
			// ProjectException path returns before reaching this point.
			if (wasSuccessful)
				wasSuccessful = DoPostSuccessfulImportWork(queryApplicationState);

			return new ImportResult(FileName, wasSuccessful, null);
		}

		protected bool PromptForAndSetImportDatabaseFileName(TQueryApplicationState queryApplicationState)
		{
			// Returns true only when the dialog returned OK. In that case FileName ends as a copy
			// in the local user temporary directory; otherwise it ends as the empty string.
			bool promptedForDatabaseName = false;
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			using (OpenFileWrapper openFile = new OpenFileWrapper())
			{
				openFile.HasAProjectAssociated = false;
				openFile.CheckFileExists = true;
				openFile.CheckPathExists = true;
				string databaseFileExtension = DomainApplicationModel.GetCurrentDatabaseFileExtension();
				string extensionFilter;
				// With a SQLite connection the filter comes from the full extensions filter;
				// otherwise it offers only the current extension as a pattern of the form *.ext.
				if (DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite)
				{
					extensionFilter = DomainApplicationModel.GetDatabaseFileExtensionsFilter();
				}
				else
				{
					extensionFilter = "*." + databaseFileExtension;
				}
				openFile.DefaultExt = databaseFileExtension;
				// Produces the localized label followed by a description and pattern pair, for
				// example Label (*.ext)|*.ext, which is the filter syntax the file dialog expects.
				openFile.Filter = TextManager.Current["DatabaseImportFilter", GetApplicationName(queryApplicationState)] + string.Format(CultureInfo.InvariantCulture, " ({0})|{0}", extensionFilter);
				openFile.ShowReadOnly = false;
				promptedForDatabaseName = (openFile.ShowPrompt(null, false) == DialogResult.OK);

				if (promptedForDatabaseName)
				{
					FileName = openFile.FileProxy.LocalFileName;

					string justFileName = Path.GetFileName(FileName);
					// The copy gets .imp appended: model.ext becomes model.ext.imp in the
					// temporary directory. Copy overwrites an earlier copy of that name, and the
					// copy rather than the chosen file is imported and later deleted by
					// ExecuteImpl.
					String newFileName = Path.Combine(appModel.Description.LocalUserTemporaryDirectory, justFileName + ".imp");
					System.IO.File.Copy(FileName, newFileName, true);
					FileLibrary.SetReadWriteSafely(newFileName);
					FileName = newFileName;
				}
				else
				{
					FileName = string.Empty;
				}
			}

			return promptedForDatabaseName;
		}

		/// <summary>
		/// When importing from a local file, the file is copied to the local user
		/// temporary directory and the file name becomes the copy's full path.
		/// </summary>
		/// <returns>True if file name was different than starting file</returns>
		protected virtual bool MakeProperDatabaseFilename(TQueryApplicationState queryApplicationState)
		{
			// No copy is made when FromLocalFile is false or when the file already sits in the
			// temporary directory by full path. For example, C:\Temp\model.ext with C:\Temp as
			// that directory returns false and leaves FileName unchanged.
			bool wasFilenameDifferent = false;

			if (FromLocalFile)
			{
				IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

				String newFileName = Path.Combine(appModel.Description.LocalUserTemporaryDirectory, Path.GetFileName(FileName));
				if (Path.GetFullPath(newFileName) != Path.GetFullPath(FileName))
				{
					// A read-only file left at the target is made writable and deleted first,
					// because Copy with overwrite fails on a read-only destination.
					if (System.IO.File.Exists(newFileName) && FileLibrary.IsReadOnlySafely(newFileName))
					{
						FileLibrary.SetReadWriteSafely(newFileName);
						System.IO.File.Delete(newFileName);
					}
					System.IO.File.Copy(FileName, newFileName, true);
					FileLibrary.SetReadWriteSafely(newFileName);
					FileName = newFileName;
					wasFilenameDifferent = true;
				}
			}
			return wasFilenameDifferent;
		}


		protected bool ImportDatabase(TQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			// Lets pending window messages be processed before the blocking project creation
			// starts.
			System.Windows.Forms.Application.DoEvents();

			ProjectProperties appProps = new ProjectProperties();
			// The import is expressed as a new untitled project that takes this file as its
			// prototype database with NeedImport set. NewUntitledFile hands these properties to
			// the project manager.
			appProps.PrototypeDatabasePath = FileName;
			appProps.NeedImport = true;

			bool success = true;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				appModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectOpenStatusChanging);

				if (!NewUntitledFile(queryApplicationState, appProps))
				{
					success = false;
				}
				else if (appModel.UserInterface != null)
				{
					IDomainProject activeProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
					Syrofen.Domain.DomainDataSetTypeCollection hiddenDataSetTypes = FrameworkHelperLibrary.GetHiddenSubSchemasForUserAwareness(activeProject.DomainDataSet.DomainDataSetManager.DataSource);
					// Only when a user interface exists, sub-schemas of the source that are hidden
					// from the user are reported through the overridable message method.
					if (hiddenDataSetTypes.Count > 0)
					{
						ShowHiddenDataSetTypesInSourceMessage(hiddenDataSetTypes, appModel);
					}
				}
			}
			catch (CancelledDatabaseOpenException cancelledDatabaseOpenException)
			{
				// A cancelled open is traced but not shown to the user.
				TraceLibrary.WriteLine(HmTraceLevel.Debug,this,"ImportDatabase",cancelledDatabaseOpenException);
				success = false;
			}
			catch (Exception e)
			{
				// Exceptions that NewUntitledFile does not handle reach this point and are shown
				// with the application label.
				TraceLibrary.WriteLine(HmTraceLevel.Debug,this,"ImportDatabase",e);
				ShowWarning(queryApplicationState, TextManager.Current["hfwff.warning.MessageNoteAApplicationDescriptionFormatDatabaseIsRequired", 
					e.Message, appModel.Description.Label]);
				success = false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				IProject project = queryApplicationState.QueryCurrentProject<IProject>();
				// The flag array holds the success value and whether a current project exists and
				// is open.
				appModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectOpenStatusChanged, new bool[] { success, (project != null && project.IsOpen) });

				if (project != null)
				{
					// Messages queued on the project are posted, and a
					// UserNotificationPostedForProject change is raised only when PostMessages
					// returns true.
					if (project.UserNotificationManager.PostMessages())
						appModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);
				}
			}
			return success;
		}




		protected virtual void ShowHiddenDataSetTypesInSourceMessage(Syrofen.Domain.DomainDataSetTypeCollection hiddenDataSetTypes, IApplicationModel applicationModel)
		{
			StandardMessagesLibrary.ShowHiddenDataSetTypesInSourceMessage(
				hiddenDataSetTypes,
				applicationModel.UserInterface.OwnerWindow as IWin32Window,
				applicationModel.Description.Label);
		}

		protected void ShowException(TQueryApplicationState queryApplicationState, Exception e)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			MessageBoxLibrary.ShowException(appModel.UserInterface.OwnerWindow as IWin32Window, e, appModel.Description.Label, this);
		}

		protected void ShowWarning(TQueryApplicationState queryApplicationState, String message)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			MessageBoxLibrary.ShowWarning(appModel.UserInterface.OwnerWindow as IWin32Window, message, appModel.Description.Label);
		}

		protected bool OnBeforeImport()
		{
			bool cancelled = false;
			if (BeforeImport != null)
			{
				BeforeImportEventArgs args = new BeforeImportEventArgs(this);
				BeforeImport(args);
				cancelled = args.Cancelled;
			}
			return cancelled;
		}

		protected void OnAfterImport()
		{
			if (AfterImport != null)
				AfterImport(new AfterImportEventArgs(this));
		}

		protected virtual string GetApplicationName(TQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			return ((ApplicationDescriptionBase)appModel.Description).ApplicationName;
		}

		private TDataSourceType NewDataSource()
		{
			return new TDataSourceType();
		}

		protected bool IsExpectedDatasource(TQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			bool isExpected = false;
			// Each call builds, probes and disposes its own data source, so no connection is kept
			// between calls.
			TDataSourceType dataSource = NewDataSource();

			dataSource.ExpectedSchemaVersionFileName = Path.Combine(appModel.Description.AppFilesDirectory, "Syrofen.Domain.SchemaVersion.bin");

			dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, DomainApplicationModel.GetDataSourceConnectionType());

			dataSource.SetConnectionProperty(ConnectionProperty.FileName, FileName);

			// pre-step is required step for Connect Edition using OpenFileDialog.
			dataSource.SetConnectionProperty(ConnectionProperty.RequireMetaDataPreCheck, false);

			// A file that fails IsDataSource returns false without an Open or Close.
			if (dataSource.IsDataSource())
			{
				try
				{
					// Open() may throw exceptions. CheckOpenDataSourceIsValid()
					// may still be necessary to detect additional validity
					// issues after Open().
					dataSource.Open();

					isExpected = CheckOpenDataSourceIsValid(dataSource);
				}
				catch (ApplicationException applicationException)
				{
					// Only ApplicationException and InvalidOperationException count as an
					// unexpected source. Other exceptions still close the source in finally, then
					// propagate to the warning handler in ExecuteImpl.
					TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "IsExpectedDatasource", applicationException.Message);
					isExpected = false;
				}
				catch (InvalidOperationException invalidOperationException)
				{
					TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "IsExpectedDatasource", invalidOperationException.Message);
					isExpected = false;
				}
				finally
				{
					dataSource.Close();
				}
			}
			else
			{
				isExpected = false;
			}

			// The pre-check was turned off only for this probe and is switched back on before
			// disposal.
			dataSource.SetConnectionProperty(ConnectionProperty.RequireMetaDataPreCheck, true);
			dataSource.Dispose();

			return isExpected;
		}

		protected bool IsDomainDataSource()
		{
			TDataSourceType dataSource = NewDataSource();

			dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, DomainApplicationModel.GetDataSourceConnectionType());
			dataSource.SetConnectionProperty(ConnectionProperty.FileName, FileName);

			// Uses the same connection type and file as IsExpectedDatasource but skips the schema
			// version file and Open, so a file can pass here after failing the stricter probe.
			return dataSource.IsDataSource(); // as a result, we'll check a file twice
		}

		protected virtual bool CheckOpenDataSourceIsValid(TDataSourceType dataSource)
		{
			// In most cases, the data source is valid. As needed, provide
			// action-specific checks.
			return true;
		}

		protected virtual bool HasDomainDBExtension()
		{
			// The extension is lowercased and compared with a dot plus each listed extension:
			// MODEL.DB gives .db. A prompted copy ends in .imp, so it matches only when imp is
			// listed.
			string extension = Path.GetExtension(FileName).ToLowerInvariant();
			bool hasExtension = false;
			foreach (string databaseExtension in DomainApplicationModel.GetDatabaseFileExtensions())
			{
				if (extension == "." + databaseExtension)
				{
					hasExtension = true;
					break;
				}
			}
			return hasExtension;
		}


		private bool ExecuteCore(TQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			bool isSuccessful = false;
			// The probes run in order: the expected data source, then a domain data source when
			// the constructor flag asks for it, then any file with a database extension, which is
			// converted and retried. A file that matches none shows the invalid data source
			// message.
			if (IsExpectedDatasource(queryApplicationState))
			{
				isSuccessful = ImportDatabase(queryApplicationState);
				// Presentation settings are imported only after a successful database import,
				// since ImportPresentationSettingsFile acts only when a current project exists.
				if (isSuccessful && PresentationSettingsFileInfo != null)
					ImportPresentationSettingsFile(queryApplicationState);
			}
			else if (CheckIsDomainDataSourceIfNotExpectedDataSource && IsDomainDataSource())
			{
				isSuccessful = ImportDomainDataSource(queryApplicationState);
			}
			else if (HasDomainDBExtension())
			{
				SQLiteConverter converter = new SQLiteConverter((HmiProductBeta)appModel.Description.HmiProduct, appModel.UserInterface);
				// The planned output sits in the system temp path with the same base name and the
				// SQLite extension; C:\Temp\model.db becomes model plus that extension there. The
				// converter may replace this path through its out argument.
				string activeSqlFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(FileName) + "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Sqlite));

				// We'll backup in a temporary location so we can test if the database already exists
				IList<IUserNotification> notifications = converter.ConvertDatabaseToSQLiteIfNeeded(FileName, false, activeSqlFile, out activeSqlFile);

				// Under a SQLite connection, a missing output means no usable file, so the
				// converter's notifications are joined, traced and shown. Under another connection
				// type, a missing output returns false with no message.
				bool sqliteDatabaseExists = System.IO.File.Exists(activeSqlFile);
				if (!sqliteDatabaseExists && DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite)
				{
					string message = SQLiteConverter.ConcatConversionNotifications(notifications);
					TraceLibrary.WriteLine(HmTraceLevel.Debug, message);
					MessageBoxLibrary.ShowWarning(
						(IWin32Window)appModel.UserInterface.OwnerWindow,
						message,
						appModel.Description.Label
						);
					isSuccessful = false;
				}
				if (sqliteDatabaseExists && notifications !=null)
				{
					// ExecuteCore runs again on the converted file so the normal probes apply.
					// That file is deleted afterwards, but FileName keeps its path, and conversion
					// notifications are added to the new project if one exists.
					FileName = activeSqlFile;
					isSuccessful = ExecuteCore(queryApplicationState);
					if (System.IO.File.Exists(FileName))
						System.IO.File.Delete(FileName);
					if (notifications.Count > 0)
					{
						IProject activeProject = queryApplicationState.QueryCurrentProject<IProject>();
						if (activeProject != null)
						{
							activeProject.UserNotificationManager.AddRange((System.Collections.IList)notifications);
						}
					}
				}

			}
			else
			{
				// Raised without the success flags that ImportDatabase and NewUntitledFile send.
				appModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectOpenStatusChanged);
				isSuccessful = false;
				ShowInvalidDataSourceMessage(queryApplicationState);
			}
			return isSuccessful;
		}

		private string InvalidDataSourceMessage
		{
			get
			{
				return m_invalidDataSourceMessage;
			}
		}

		private PresentationSettingsInfo PresentationSettingsFileInfo
		{
			get
			{
				return m_presentationSettingsInfo;
			}
		}

		private bool CheckIsDomainDataSourceIfNotExpectedDataSource
		{
			get
			{
				return m_checkIsDomainDataSourceIfNotExpectedDataSource;
			}
		}

		private void ShowInvalidDataSourceMessage(TQueryApplicationState queryApplicationState)
		{
			// With a blank message nothing is shown.
			if (StringLibrary.IsBlank(InvalidDataSourceMessage))
				return;

			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			MessageBoxLibrary.ShowInfo(appModel.UserInterface.OwnerWindow as IWin32Window, InvalidDataSourceMessage, appModel.Description.Label);
		}

		private void ImportPresentationSettingsFile(TQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IProject activeProject = queryApplicationState.QueryCurrentProject<IProject>();

			if (activeProject != null)
			{
				string filePath = Path.GetDirectoryName(FileName);
				string fileName = Path.GetFileNameWithoutExtension(FileName);
				// Two extensions are stripped. C:\Temp\model.db.imp gives model.db, then model, so
				// the settings file is looked for at C:\Temp\model followed by the configured
				// extension.
				fileName = filePath + @"\" + Path.GetFileNameWithoutExtension(fileName) + PresentationSettingsFileInfo.FileExtension;

				// The drawing is synchronized only when the settings action reports success.
				if ((appModel
					.GetActionFactory<GraphicalActionFactory>()
					.GetImportPresentationSettingsAction(PresentationSettingsFileInfo.AnimationFormTaskText, fileName))
					.Execute())
				{
					appModel.GetActionFactory<GraphicalActionFactory>().GetSynchronizeDrawingAction().Execute();
				}
			}
		}

		protected virtual bool ImportDomainDataSource(TQueryApplicationState queryApplicationState)
		{
			// Do nothing in this class.
			return false;
		}

		protected virtual bool DoPostSuccessfulImportWork(TQueryApplicationState queryApplicationState)
		{
			// Do nothing in this class.
			return true;
		}

		protected bool NewUntitledFile(TQueryApplicationState queryApplicationState, ProjectProperties app)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "NewUntitledFile");
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			System.Windows.Forms.Application.DoEvents();

			bool success = true;
			IProgressIndicator progressIndicator = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				IProjectManager projectManager = queryApplicationState.QueryProjectManager<IProjectManager>();

				object progressOwner = null;
				// The animation starts only when no project is open yet and no test unit is
				// running. Its owner window is also the owner of any progress form created below.
				if (projectManager.Projects.Count == 0)
				{
					if (appModel.UserInterface != null)
						progressOwner = appModel.UserInterface.OwnerWindow;

					if (!TestUnitPermission.IsTestUnitRunning())
						AnimationFormManager.Current.StartAnimation(TextManager.Current["progressfilenew"], progressOwner);
				}

				appModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectOpenStatusChanging);

				if (!TestUnitPermission.IsTestUnitRunning())
					app.MessageQuestionHandler = new WinFormMessageHandler();

				// A progress indicator supplied by the caller is kept. Otherwise one is created
				// here, and under a test run the form is replaced by a NullProgressIndicator.
				if (app.ProgressIndicator == null)
				{
					progressIndicator = new ProgressIndicatorForm(false, progressOwner);
					if (TestUnitPermission.IsTestUnitRunning())
						progressIndicator = new NullProgressIndicator();
					app.ProgressIndicator = progressIndicator;
				}

				Cursor.Current = Cursors.WaitCursor;

				projectManager.CreateUntitledProject(app);
			}
			catch (ProjectException projectException)
			{
				// The five listed exception types are shown and turn the result into false. Any
				// other exception propagates to ImportDatabase, which shows it as a warning.
				ShowException(queryApplicationState, projectException);
				success = false;
			}
			catch (ProjectWiseException projectWiseException)
			{
				ShowException(queryApplicationState, projectWiseException);
				success = false;
			}
			catch (StorageException storageException)
			{
				ShowException(queryApplicationState, storageException);
				success = false;
			}
			catch (IOException ioException)
			{
				ShowException(queryApplicationState, ioException);
				success = false;
			}
			catch (UnauthorizedAccessException unauthorizedAccessException)
			{
				ShowException(queryApplicationState, unauthorizedAccessException);
				success = false;
			}
			finally
			{
				// Only a form-based indicator created here is closed. StopAnimation is called even
				// when no animation was started.
				if (progressIndicator != null && progressIndicator is Form)
					((Form)progressIndicator).Close();

				AnimationFormManager.Current.StopAnimation();
				Cursor.Current = Cursors.Default;

				// Listeners get the success value and whether a current project exists after
				// creation.
				appModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectOpenStatusChanged, new bool[] { success, (queryApplicationState.QueryCurrentProject<IProject>() != null) });
			}
			return success;
		}
	}
}
