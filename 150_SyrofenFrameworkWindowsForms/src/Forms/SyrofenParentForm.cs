/*
 * Provides the main window that starts an application through its SyrofenParentFormModel and runs
 * its file and ProjectWise commands: new, open, save, save as, compact, import and recent-file
 * reopen. Most commands share one shape: pump pending messages, show a wait cursor and maybe an
 * animation, tell the model a file operation is starting, call the model, catch project,
 * ProjectWise, storage, IO and access exceptions and show them, then restore the cursor and tell
 * the model the operation ended in a finally block. Saving flows from
 * CheckForUnsavedProjectChanges into SaveProject, which either saves in place, tries
 * ProjectWiseSaveAsImpl, or falls back to PromptSaveAs and SaveAsProject. The form keeps a startup
 * file name, an unhandled-exception handler model and two recent-list managers; the managers are
 * created lazily from the local user settings directory. StartApplication must run first, because
 * it hooks the Closed event that stops the application.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Syrofen.Support.Support;
using System.Threading;

using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using System.Globalization;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	#region SyrofenParentForm
	/// <summary>
	/// Base parent window whose model commands are mostly empty virtuals. Subclasses turn features
	/// on by overriding RecentFilesMenuItems, ExternalToolsMenuItems, IsManagingRecentDocuments and
	/// ProjectOptimization, and supply the command bodies.
	/// </summary>
	public class SyrofenParentForm : SyrofenForm, IUserInterface, IParentFormEx, IParentForm
	{
		#region Class Member Declarations

		/// <summary>
		/// Starts empty rather than null because SyrofenForm_Opened reads its Length. Any non-empty
		/// value suppresses background warming or caching.
		/// </summary>
		private string m_stringStartUpFileName = string.Empty;
		/// <summary>
		/// Built on first use by the RecentFilesListManager property, or replaced through
		/// UpdateRecentFileListManager.
		/// </summary>
		private RecentFilesListManager m_recentfileslistmanager;
		private RecentDocumentsListManager m_recentDocumentsListManager;

		/// <summary>
		/// Disposed in Dispose. It stays null here because InitializeComponent creates no
		/// components.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Only the StartUpProjectWiseDocumentSpecification property reads or writes this field.
		/// </summary>
		ProjectWiseDocumentSpecification m_projectwisedocumentspecificationStartUp;
		/// <summary>
		/// Created in Open before the window is shown and released in Dispose.
		/// </summary>
		UnhandledExceptionHandlerModel m_unhandledexceptionhandlermodel;
		#endregion

		#region Constructor and Initializers

		public SyrofenParentForm() : base() {
			InitializeComponent();
		}
			 
		/// <summary>
		/// The model goes to the base form. ParentFormModel later casts FormModel back to
		/// SyrofenParentFormModel, so the model passed here must be that type.
		/// </summary>
		public SyrofenParentForm(SyrofenParentFormModel amodel) : base(amodel) {
			InitializeComponent();
		}
		#endregion

		#region Public Methods

		public void StartApplication(ApplicationMode amode) {
			StartApplication(new ApplicationContextBase(amode));
		}

		/// <summary>
		/// Colors are initialized from the user options before anything is drawn. Closed is hooked
		/// before the model starts, so HandleStopEvent is attached whatever Start does with the
		/// window.
		/// </summary>
		public void StartApplication(IApplicationContext acontext) {
			ColorLibrary.Initialize(ParentFormModel.LazyGlobalUserOptions);

			this.Closed +=new EventHandler(HandleStopEvent);
			ParentFormModel.Start(this, acontext);
		}

		/// <summary>
		/// The exception handler model is created before the window is shown, so it exists for the
		/// whole time the window is up. Run blocks in the message loop until the form closes. Show
		/// returns at once. ShowDialog blocks modally. Any other mode only creates the handler.
		/// </summary>
		public override void Open(IApplicationContext acontext) {
			m_unhandledexceptionhandlermodel = NewUnhandledExceptionHandlerFormModel();


			switch (acontext.ApplicationMode) {
				case ApplicationMode.Run:
					// Visual styles are enabled only in Run mode, before Application.Run starts
					// the message loop.
					System.Windows.Forms.Application.EnableVisualStyles();
					System.Windows.Forms.Application.Run(this);
					break;
				case ApplicationMode.Show:
					this.Show();
					break;
				case ApplicationMode.ShowDialog:
					// Do not change to ShowDialog(this).  Would introduce a crash on exit.
					// Leave alone until change in ownership model is understood.
					this.ShowDialog();
					break;
			}
		}


		public override void ModelessFormClosing() {
			// Make sure the parent form comes back to the front.
			this.BringToFront();
		}


		/// <summary>
		/// Passing null makes the next RecentFilesListManager access rebuild the manager from the
		/// settings directory.
		/// </summary>
		public void UpdateRecentFileListManager(RecentFilesListManager recentFiles) {
			m_recentfileslistmanager = recentFiles;

		}

		public void UpdateRecentDocumentsListManager(RecentDocumentsListManager recentDocuments) {
			m_recentDocumentsListManager = recentDocuments;
		}

		#endregion

		#region  IParentForm Methods

		/// <summary>
		/// Base implementation does nothing; subclasses supply new-file behavior.
		/// </summary>
		public virtual void FileNew() {
			// This method can be overridden if subclass would like to 
			// use its own file open/create logic.

		}

		public virtual void FileOpen(string astringOpenFileName) {
			// This method can be overridden if subclass would like to 
			// use its own file open/create logic.

		}

		/// <summary>
		/// These model commands are no-ops here, so a subclass that wires them to menus must
		/// override them.
		/// </summary>
		public virtual void OpenModel() {
		
		}

		public virtual void CloseModel() {
		
		}

		public virtual void CloseAllModels() {
		
		}

		public virtual void SaveModel() {
		
		}

		public virtual void SaveModelAs() {
		
		}

		public virtual void SaveAllModels() {
		
		}

		/// <summary>
		/// Goes through Close, so SyrofenForm_Closing still runs its unsaved-changes check and can
		/// cancel the shutdown.
		/// </summary>
		public virtual void CloseApplication() {
			Close();
		}

		/// <summary>
		/// Reports Error by default. ProjectWiseOpenImpl is the ready-made implementation a
		/// subclass can return from an override.
		/// </summary>
		public virtual FilePromptResult ProjectWiseOpen(string fileFilterString) {
			return FilePromptResult.Error;
		}

		/// <summary>
		/// Returns a new, unshown dialog that requires both the file and the path to exist. The
		/// caller shows it and disposes it.
		/// </summary>
		public virtual System.Windows.Forms.OpenFileDialog NewOpenFileDialog() {
			System.Windows.Forms.OpenFileDialog openfiledialog = new System.Windows.Forms.OpenFileDialog();
			openfiledialog.CheckFileExists = true;
			openfiledialog.CheckPathExists = true;
			openfiledialog.ShowReadOnly = false;

			return openfiledialog;
		}

		public bool IsProjectWiseAvailable() {
			return this.ParentFormModel.IsProjectWiseAvailable;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The form itself is the owner, so prompts such as the unsaved-changes question are
		/// parented to this window.
		/// </summary>
		public override object OwnerWindow {
			get {
				return this;
			}
		}
	
		public string StartUpFileName {
			get {
				return m_stringStartUpFileName;
			}
			set {
				m_stringStartUpFileName = value;
			}
		}

		public Syrofen.Support.Support.ProjectWiseDocumentSpecification StartUpProjectWiseDocumentSpecification {
			get {
				return m_projectwisedocumentspecificationStartUp;
			}
			set {
				m_projectwisedocumentspecificationStartUp = value;
			}
		}

		#endregion

		#region Overridables

		#region File Commands

		/// <summary>
		/// Uses default properties with WinForms message and close-question handlers.
		/// </summary>
		protected bool CloseCurrentFile() {
			return CloseCurrentFile(ProjectPropertiesDefaultProjectCloseHandler());
		}

		/// <summary>
		/// Returns true only when the unsaved-changes check passes and the model closes the
		/// project. Returns false when the user cancels or when one of the listed exceptions is
		/// shown. Other exception types propagate to the caller. DoEvents lets pending messages run
		/// before the wait cursor is set.
		/// </summary>
		protected bool CloseCurrentFile(ProjectProperties projectProperties) {
			System.Windows.Forms.Application.DoEvents();

			try {
				Cursor.Current = Cursors.WaitCursor;
					// false limits the check to the current project, not every open project.
					if (CheckForUnsavedChanges(false)) {
						ParentFormModel.CloseCurrentProject(projectProperties);
						return true;
					}
			}
			catch (ProjectException exception){
				ShowException(exception);
			}
			catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
				ShowException(projectwiseException);
			}
			catch (StorageException storageException) {
				ShowException(storageException);
			}
			catch (System.IO.IOException iOException) {
				ShowException(iOException);
			}
			catch (UnauthorizedAccessException unauthorizedaccessException) {
				ShowException(unauthorizedaccessException);
			}
			finally {
				Cursor.Current = Cursors.Default; 
			}
		
			return false;
		}

		/// <summary>
		/// Creates an untitled project from app. The caller may supply its own ProgressIndicator;
		/// otherwise a non-dialog one is created here and finished in finally. Returns false after
		/// showing a caught exception. NotifyStartFileOpenCreate is always paired with
		/// NotifyEndFileOpenCreate in finally.
		/// </summary>
		protected bool NewUntitledFile(ProjectProperties app) {
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "NewUntitledFile");
			System.Windows.Forms.Application.DoEvents();

			bool isOk = true;

			IProgressIndicator indicator = null;

			try{
				Cursor.Current = Cursors.WaitCursor;
				
				// The startup animation is shown only when no project is open yet, so creating a
				// second project shows none.
				if (this.ParentFormModel.ProjectList.Count == 0) {
					AnimationFormManager.Current.StartAnimation(TextManager.Current["progressfilenew"], this.ParentFormModel.OwnerWindow);
				}
				this.ParentFormModel.NotifyStartFileOpenCreate();

				// The handler lets the model ask the user questions, parented to the owner window
				// and titled with the application label.
				app.MessageQuestionHandler = new WinFormMessageHandler(this.ParentFormModel.OwnerWindow as IWin32Window);
				((WinFormMessageHandler)app.MessageQuestionHandler).ApplicationLabel = ParentFormModel.ApplicationDescription.Label;

				// Only an indicator created here is finished in finally. One supplied by the
				// caller stays the caller's to finish.
				if (app.ProgressIndicator == null) {
					indicator = new ProgressIndicatorWrapper(false, this.ParentFormModel.OwnerWindow);
					app.ProgressIndicator = indicator;
				}

				Cursor.Current = Cursors.WaitCursor;
				this.ParentFormModel.NewUntitledProject(app);
			}
			catch (ProjectException exception){
				ShowException(exception);
				isOk = false;
			}
			catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
				ShowException(projectwiseException);
				isOk = false;
			}
			catch (StorageException storageException) {
				ShowException(storageException);
				isOk = false;
			}
			catch (System.IO.IOException iOException) {
				ShowException(iOException);
				isOk = false;
			}
			catch (UnauthorizedAccessException unauthorizedaccessException) {
				ShowException(unauthorizedaccessException);
				isOk = false;
			}
			finally {
				if (indicator != null) {
					indicator.Done();
				}
				AnimationFormManager.Current.StopAnimation();
				Cursor.Current = Cursors.Default;
				// Reports success and whether a project ended up current, even when an exception
				// was shown.
				this.ParentFormModel.NotifyEndFileOpenCreate(isOk, (this.ParentFormModel.CurrentProject != null));
			}

			return isOk;
		}

		/// <summary>
		/// Returns true once the model creates the project at asPath. The final return is reached
		/// only after a caught exception has been shown.
		/// </summary>
		protected bool NewFile(string asPath) {
			System.Windows.Forms.Application.DoEvents();

			try{
				Cursor.Current = Cursors.WaitCursor;
				
				this.ParentFormModel.NewProject(asPath);

				return true;
			}
			catch (ProjectException exception){
				ShowException(exception);
			}
			catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
				ShowException(projectwiseException);
			}
			catch (StorageException storageException) {
				ShowException(storageException);
			}
			catch (System.IO.IOException iOException) {
				ShowException(iOException);
			}
			catch (UnauthorizedAccessException unauthorizedaccessException) {
				ShowException(unauthorizedaccessException);
			}
			finally {
				Cursor.Current = Cursors.Default; 
			}
		
			return false;	// If we made it this far then there was a problem that was caught.
		}


		/// <summary>
		/// Wraps a bare local path in fresh ProjectProperties with only the nominal path set.
		/// </summary>
		protected bool OpenFile(string asPath) {
			ProjectProperties project = new ProjectProperties();
			project.NominalProjectPath = asPath;
			return OpenFile(project);
		}

		/// <summary>
		/// Unlike NewUntitledFile, the progress indicator made here is shown as a dialog and the
		/// animation always starts. A null CurrentProject after OpenProject counts as failure even
		/// without an exception. A cancelled database open fails silently. All other caught
		/// exceptions are shown and also return false.
		/// </summary>
		protected bool OpenFile(ProjectProperties app) {

			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "OpenFile");
			System.Windows.Forms.Application.DoEvents();

			bool isOk = true;
			IProgressIndicator indicator = null;
			try {
				Cursor.Current = Cursors.WaitCursor;
				AnimationFormManager.Current.StartAnimation(TextManager.Current["progressopeningfile"], this.ParentFormModel.OwnerWindow);
				this.ParentFormModel.NotifyStartFileOpenCreate();

				app.MessageQuestionHandler = new WinFormMessageHandler(this.ParentFormModel.OwnerWindow as IWin32Window);
				((WinFormMessageHandler)app.MessageQuestionHandler).ApplicationLabel = ParentFormModel.ApplicationDescription.Label;

				if (app.ProgressIndicator == null) {
					bool showDialog = true;
				
					indicator = new ProgressIndicatorWrapper(showDialog, this.ParentFormModel.OwnerWindow);
					app.ProgressIndicator = indicator;
				}


				//Need to set the current directory so that anything filename-relative can work.

				string currentdirectory = System.IO.Path.GetDirectoryName(app.NominalProjectPath);

				// Example: "C:\data\site.abc" makes "C:\data" current. A bare "site.abc" gives an
				// empty directory and leaves the current directory unchanged; a root path gives
				// null and is also skipped.
				if (currentdirectory != null && currentdirectory.Length > 0) {
					System.IO.Directory.SetCurrentDirectory(currentdirectory);
				}


				ParentFormModel.OpenProject(app);

				if (this.ParentFormModel.CurrentProject != null) {
					// A file opened from disk or ProjectWise is no longer untitled, which
					// SaveProject relies on to save in place.
					this.ParentFormModel.CurrentProject.IsUntitled = false;

					SyrofenDocumentSpecification documentspecification;

					// With no ClientProject the entry is the local path. Otherwise the current
					// project must implement IProjectWiseAwareProject, and its ProjectWise
					// specification is recorded.
					if (app.ClientProject == null) {
						documentspecification = new LocalFileDocumentSpecification(app.NominalProjectPath);
					}
					else {
						documentspecification = ((IProjectWiseAwareProject)this.ParentFormModel.CurrentProject).ProjectWiseDocumentSpecification;
					}
					AddRecentFile(documentspecification);

					CheckForHiddenSubSchemas();
				}
				else {
					isOk = false;
				}
			}
			catch (ProjectException exception){
				ShowException(exception);
				
				isOk = false;
			}
			catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
				ShowException(projectwiseException);
				
				isOk = false;
			}
			catch (StorageException storageException) {
				ShowException(storageException);

				isOk = false;
			}
			catch (System.IO.IOException iOException) {
				ShowException(iOException);
				
				isOk = false;
			}
			catch (UnauthorizedAccessException unauthorizedaccessException) {
				ShowException(unauthorizedaccessException);

				isOk = false;
			}
			catch (Syrofen.Domain.CancelledDatabaseOpenException) {
				isOk = false;
			}
			finally {
				if (indicator != null) {
					indicator.Done();
				}
				AnimationFormManager.Current.StopAnimation();
				Cursor.Current = Cursors.Default; 
				this.ParentFormModel.NotifyEndFileOpenCreate(isOk, (this.ParentFormModel.CurrentProject != null));

				// Notifications are shown after the end notice whenever a project is current and
				// has messages posted, even if this open failed.
				if (this.ParentFormModel.CurrentProject != null && this.ParentFormModel.CurrentProject.UserNotificationManager.PostMessages()) {
					DisplayUserNotifications();
				}


				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenFile", "Exit");
			}

			return isOk;

		}


		/// <summary>
		/// Always saves the current project; it must not be null.
		/// </summary>
		protected bool SaveAsFile(string asPath) {
			return (SaveAsProject(ParentFormModel.CurrentProject, asPath));
		}

		/// <summary>
		/// True only for DialogResult.OK. Cancel from any prompt or a shown exception gives false.
		/// </summary>
		protected bool SaveCurrentFile() {
			return (SaveProject(ParentFormModel.CurrentProject) == DialogResult.OK);
		}


		/// <summary>
		/// Stops at the first cancel, so earlier projects stay saved. Example: with three projects
		/// and the second cancelled, the first is saved, the third is never tried and false is
		/// returned.
		/// </summary>
		protected bool SaveAllFiles() {
			for (int i = 0; i < ParentFormModel.ProjectList.Count; i++) {
				if (SaveProject((IProject)ParentFormModel.ProjectList[i]) == DialogResult.Cancel) {
					return false;
				}
			}

			return true;
		}

		#region Notifications and Messages

		/// <summary>
		/// Determines if there are any messages to be displayed and if so, displays them.
		/// </summary>
		protected virtual void DisplayUserNotifications() {
			// Do default behavior for now (nothing).
		}

		#endregion

		#region ProjectWise Commands

		/// <summary>
		/// Returns false with an empty name when no extensions are given. The document is fetched
		/// without check-out. On a wrong extension, fileName still holds the local path but false
		/// is returned, so callers must test the result rather than the name.
		/// </summary>
		protected bool GetFileFromProjectWise(out string fileName, params string[] expectedExtensions) {
			fileName = string.Empty;
			if (expectedExtensions.Length == 0) {
				return false;
			}

			bool retVal = false;

			Syrofen.ProjectWiseFacade.Document document = ProjectWiseCheckOutInteractiveNonProjectFile(false);

			fileName = string.Empty;

			if (document != null && document.LocalPath != null) {
				fileName = document.LocalPath;
				bool success = false;
				for (int i = 0; i < expectedExtensions.Length; i++) {
					// Case-insensitive suffix test. For example, "C:\x\Plan.DWG" matches ".dwg".
					if (fileName.ToLower(CultureInfo.InvariantCulture).EndsWith(expectedExtensions[i].ToLowerInvariant())) {
						success = true;
						break;
					}
				}

				if (success) {
					retVal = true;
				}
				else {
					// Builds the message list by joining with ", ". For example, ".a" and ".b"
					// become ".a, .b".
					string expectedExtensionsString = expectedExtensions[0];
					for (int i = 1; i < expectedExtensions.Length; i++) {
						expectedExtensionsString = expectedExtensionsString + ", " + expectedExtensions[i];
					}

					MessageBox.Show(
						TextManager.Current["IncorrectFileTypeChosenFromProjectwise", expectedExtensionsString],
						ParentFormModel.ApplicationDescription.Label,
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
				}
			}

			return retVal;
		}

		#endregion

		/// <summary>
		/// Passes the HandleUnhandledExceptions switch, the log, the owner window and the
		/// description. Subclasses can return a different model.
		/// </summary>
		protected virtual UnhandledExceptionHandlerModel NewUnhandledExceptionHandlerFormModel() {
			return new UnhandledExceptionHandlerModel(HandleUnhandledExceptions,
													  ParentFormModel.SyrofenLog,
														this.ParentFormModel.OwnerWindow as IWin32Window,
														this.ParentFormModel.ApplicationDescription);
		}

		/// <summary>
		/// Refuses untitled projects and projects with an out-of-date schema. After a Yes,
		/// ForceCompactOnOpen is set, and the file is closed and reopened so the compaction happens
		/// during the reopen. The flag is reset in finally. A No returns false. CurrentProject must
		/// be non-null on entry.
		/// </summary>
		protected bool CompactDatabase() {
			if (ParentFormModel.CurrentProject.IsUntitled) {
				ShowWarning(TextManager.Current["hfwff.warning.NewProjectsMustBeSavedBeforeAttemptingCompact"]);
				return false;
			}

			if (!ParentFormModel.CurrentProject.IsSchemaCurrent) {
				ShowWarning(TextManager.Current["hfwff.warning.SchemaMustBeUpdatedBeforeAttemptingCompact"]);
				return false;
			}

			DialogResult yesNoResult = MessageBoxLibrary.ShowQuestion(null, TextManager.Current["hfwff.CompactingDatabaseWillPurgeAllDeletedRecordsAndReclaimSpace"], this.ParentFormModel.ApplicationDescription.Label);

			bool IsOk = true;

			System.Windows.Forms.Application.DoEvents();
			if (yesNoResult == DialogResult.Yes) {
				int opensBetweenCompactPromptOldValue = this.ParentFormModel.OpensBetweenCompactPrompt;
				bool opensBetweenCompactPromptEnabledOldValue = this.ParentFormModel.OpensBetweenCompactPromptEnabled;

				try {
					Cursor.Current = Cursors.WaitCursor;
					this.ParentFormModel.NotifyStartFileOpenCreate();
				
					this.ParentFormModel.ForceCompactOnOpen = true;

					IProjectWiseAwareProject projectWiseProject = (IProjectWiseAwareProject)this.ParentFormModel.CurrentProject;

					// The path and ProjectWise specification are captured before closing, because
					// CurrentProject no longer refers to this project afterwards.
					string fullPathForOpeningLocally = this.ParentFormModel.CurrentProject.FullPath;
					ProjectWiseDocumentSpecification specification = null;

					//First close the file (and clean it up).
					if (projectWiseProject.InProjectWise) {
						specification = ((IProjectWiseAwareProject)this.ParentFormModel.CurrentProject).ProjectWiseDocumentSpecification;
					}

					// Closing prompts for unsaved changes first. If the user cancels, nothing is
					// reopened.
					if (CloseCurrentFile()) {
						//Then open the file again.
						if (specification == null) {
							OpenFile(fullPathForOpeningLocally);
						}
						else {
							// A ProjectWise project is checked out again from its stored
							// specification instead of being opened from the local path.
							Syrofen.ProjectWiseFacade.ClientProject document = this.ParentFormModel.ProjectWiseCheckOut(specification);
							OpenForClientProject(document);
						}
				
						((ProjectBase)this.ParentFormModel.CurrentProject).MakeDirty();
						IsOk = true;
					}
				}
				catch (Exception toClient) {
					ShowException(toClient);
					IsOk = false;
				}
				finally {
					this.ParentFormModel.ForceCompactOnOpen = false;
					Cursor.Current = Cursors.Default; 
					this.ParentFormModel.NotifyEndFileOpenCreate(true, (this.ParentFormModel.CurrentProject != null));
				}
			}
			else {
				IsOk = false;
			}
			return IsOk;
		}

		/// <summary>
		/// Creates an untitled project that imports the database at astringPath. NewUntitledFile
		/// shows its own listed exceptions. Any other exception is logged with its stack trace and
		/// shown as a warning. The model receives a nested start/end pair, because NewUntitledFile
		/// sends one as well.
		/// </summary>
		protected virtual bool ImportDatabase(string astringPath){
			System.Windows.Forms.Application.DoEvents();

			ProjectProperties projectProperties = new ProjectProperties();

			projectProperties.PrototypeDatabasePath = astringPath;
			projectProperties.NeedImport = true;

			bool IsOk = true;

			try{
				Cursor.Current = Cursors.WaitCursor;
				this.ParentFormModel.NotifyStartFileOpenCreate();

				if (NewUntitledFile(projectProperties) == false) {
					IsOk = false;
				}
			}
			catch (Exception except) {
				TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "ImportDatabase", except);
				this.ParentFormModel.SyrofenLog.WriteLine(string.Empty);
				this.ParentFormModel.SyrofenLog.WriteLine(except.StackTrace);
				this.ParentFormModel.SyrofenLog.WriteLine(string.Empty);

				ShowWarning(TextManager.Current["hfwff.warning.MessageNoteAApplicationDescriptionFormatDatabaseIsRequired", except.Message, this.ParentFormModel.ApplicationDescription.Label]);
				IsOk = false;
			}
			finally {
				Cursor.Current = Cursors.Default; 
				// Unlike other commands, a project only counts as present here if it is also open.
				this.ParentFormModel.NotifyEndFileOpenCreate(IsOk, (this.ParentFormModel.CurrentProject != null) && this.ParentFormModel.CurrentProject.IsOpen);
				if (this.ParentFormModel.CurrentProject != null && this.ParentFormModel.CurrentProject.UserNotificationManager.PostMessages()) {
					DisplayUserNotifications();
				}
			}

			return IsOk;
		}

		/// <summary>
		/// Common code that should be executed AFTER a ProjectWise Open command.
		/// </summary>
		protected virtual void PostProjectWiseOpen() {

		}

		protected virtual void UpdateStatusBar(StatusbarUpdateType type, string text) {
		// this method can be overridden if subclass would like to 
		// use its own statusbar update behavior
		}

		/// <summary>
		/// Returning true lets the caller go on with a close; false means the user cancelled.
		/// </summary>
		protected virtual bool CheckForUnsavedChanges(bool aboolAll) {
			// this method can be overridden if subclass would like to 
			// use its own saving changes behavior

			return CheckForUnsavedProjectChanges(aboolAll);
		}

		#endregion

		#endregion

		#region IDisposable Support

		/// <summary>
		/// Managed members are released only when disposing is true. The base form is disposed in
		/// every case.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if(disposing) {
				if (m_unhandledexceptionhandlermodel != null) {
					m_unhandledexceptionhandlermodel.Dispose();
				}
				
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion 

		#region Private Member Functions

		/// <summary>
		/// Loads every form property from this type's resources. helpProviderSyrofenForm belongs to
		/// the base form.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SyrofenParentForm));
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SyrofenParentForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
		}

		/// <summary>
		/// Recent files take priority. Only one list gets the entry, and neither does when both
		/// switches are off. Reading either property may create its manager.
		/// </summary>
		protected virtual void AddRecentFile(SyrofenDocumentSpecification asDocument){
			if (IsManagingRecentFiles) {
				RecentFilesListManager.AddPath(asDocument);
			}
			else if (IsManagingRecentDocuments) {
				RecentDocumentsListManager.AddPath(asDocument);
			}
		}

		/// <summary>
		/// Shows an information box when ProjectWise is unavailable, then returns the availability
		/// so callers can stop early.
		/// </summary>
		protected bool VerifyProjectWiseAvailable() {
			bool paramreturnbool = ParentFormModel.IsProjectWiseAvailable;

			if (!paramreturnbool) {
				MessageBoxLibrary.ShowProjectWiseInformation(this, ParentFormModel.Label);
			}
			return paramreturnbool;
		}

		/// <summary>
		/// Runs on the UI thread through BeginInvoke from SyrofenForm_Opened. Failures are only
		/// traced.
		/// </summary>
		private void CacheProject() {
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "CacheProject");
			System.Windows.Forms.Application.DoEvents();

			ProjectProperties projectproperties = ProjectProperties.Default;

			try {
				this.ParentFormModel.CacheProject(projectproperties);
			}
			catch (Exception exception){
				TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "CacheProject", exception);
				// CacheProject is non-critical. No message to user. Just log.
			}
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "CacheProject", "Done.");
		}

		/// <summary>
		/// Shared by the CacheProject BeginInvoke and the WarmProject re-post to the UI thread.
		/// </summary>
		private delegate void CacheProjectDelegate();
		
		/// <summary>
		/// Checks every project when aboolAll is true, otherwise only the current one; with no
		/// current project it returns true. Example: two dirty projects; Yes on the first saves it,
		/// No on the second skips it, and the result is true. A Cancel, or a save that returns
		/// Cancel after a shown error, stops at once with false.
		/// </summary>
		private bool CheckForUnsavedProjectChanges(bool aboolAll) {
			System.Collections.IList projectList = new System.Collections.ArrayList();
			if (aboolAll) {
				projectList = ParentFormModel.ProjectList;
			}
			else if (ParentFormModel.CurrentProject != null) {
				projectList.Add(ParentFormModel.CurrentProject);
			}

			foreach (IProject project in projectList) {
				
				if (project.IsDirty) {
					DialogResult DR = MessageBoxLibrary.ShowQuestionWithCancel(OwnerWindow as IWin32Window, 
						TextManager.Current["hfwfa.ProjectHasChangedDoYouWantToSaveThisProjectFile", project.Label],
						TextManager.Current["hfwfa.ProjectNotSaved", ParentFormModel.ApplicationDescription.LabelShort]);
					
					if (DR == DialogResult.Yes) {
						DR = SaveProject(project);
					}

					if (DR == DialogResult.Cancel) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// When not managing recent files the field stays null, so the property also returns null.
		/// NewMenuItemEditor needs the first three RecentFilesMenuItems entries.
		/// </summary>
		protected void InitializeRecentFilesManager(){

			if (IsManagingRecentFiles) {
				m_recentfileslistmanager = RecentFilesListManager.FromDirectory(ParentFormModel.ApplicationDescription.LocalUserSettingsDirectory,
					NewMenuItemEditor(),
					ParentFormModel.RecentFilesMax);
			}
		}

		protected void InitializeRecentDocumentsManager() {

			if (IsManagingRecentDocuments) {
				m_recentDocumentsListManager = Framework.Application.RecentDocumentsListManager.FromDirectory(ParentFormModel.ApplicationDescription.LocalUserSettingsDirectory,
					NewMenuItemEditor(),
					ParentFormModel.RecentDocumentsMax);
			}
		}

		
		/// <summary>
		/// Compares the master document's extension with the lead extension, ignoring case. For
		/// example, "Plan.ABC" gives ".ABC", which ends with "abc".
		/// </summary>
		protected virtual bool IsValidProject(Syrofen.ProjectWiseFacade.ClientProject aclientproject) {
			return System.IO.Path.GetExtension(aclientproject.MasterDocument.FileName).EndsWith(FormModel.ApplicationDescription.LeadFileExtension, true, CultureInfo.InvariantCulture);
		}


		/// <summary>
		/// Null does nothing. An invalid project is not opened; it is unlocked and an
		/// ApplicationException is thrown. A valid project that fails to open is unlocked and the
		/// method returns quietly, since OpenFile already reported the error. Errors from Unlock
		/// are swallowed. Success clears the ProjectWise status text.
		/// </summary>
		protected virtual void OpenForClientProject(Syrofen.ProjectWiseFacade.ClientProject aclientproject) {
			if (aclientproject != null) {
				bool isvalidproject = IsValidProject(aclientproject);
				if (false == isvalidproject || false == OpenFile(ProjectProperties.DefaultClientProject(aclientproject))) {
					try {
						aclientproject.Unlock();
					}
						// Catch all the harmless exceptions since it's such bad form to let a catch clause to throw an exception.
					catch {
					}

					if (! isvalidproject) {
						throw new ApplicationException(TextManager.Current["PWIncorrectModelFile", FormModel.ApplicationDescription.LeadFileExtension]);
					}
				}
				else {
					UpdateStatusBar(StatusbarUpdateType.ProjectWiseStatus, String.Empty);
				}
			}
		}

		/// <summary>
		/// Returns OK only when the user picks a file, it is writable and the save-as succeeds. A
		/// failed save or no write access becomes Cancel; any other dialog result is returned
		/// unchanged.
		/// </summary>
		protected DialogResult PromptSaveAs(IProject aiproject) {
			SaveFileDialog savefiledialog = NewSaveFileDialog(aiproject);

			DialogResult DR = savefiledialog.ShowDialog((IWin32Window)this.ParentFormModel.OwnerWindow);

			if (DR == DialogResult.OK) {
				if (FileLibrary.IsAuthorizedForWrite(savefiledialog.FileName)) {
					if (SaveAsProject(aiproject, savefiledialog.FileName) == false) {
						DR = DialogResult.Cancel;
					}
				}
				else{
					ShowWarning(TextManager.Current["hfwf.NotAuthorizedToSave", System.IO.Path.GetFileName(savefiledialog.FileName)]);
					DR = DialogResult.Cancel;
				}
			}
			return DR;
		}

		/// <summary>
		/// Pumps messages only when an animation will run. The form answers message questions, and
		/// a WinForms handler answers close questions. The project is marked titled and the path is
		/// recorded as a recent file only after SaveAs returns.
		/// </summary>
		private bool SaveAsProject(IProject aiproject, string asPath) {
			//If the specified projects size is greater than small, asynchronous behavior is 
			//desired. This is accomplished by allowing .NET to process messages while this method
			//is doing its job.

			if (AnimationFormManager.Current.ShouldAnimate) {
				System.Windows.Forms.Application.DoEvents();
			}

			try {
				Cursor.Current = Cursors.WaitCursor;
				StartSaveAnimation(aiproject, System.IO.Path.GetFileName(asPath));

				ProjectProperties projectProperties = ProjectProperties.Default;
				projectProperties.NominalProjectPath = asPath;
				projectProperties.MessageQuestionHandler = this;
				projectProperties.ProjectCloseQuestionHandler = new WinFormProjectCloseQuestionHandler(ParentFormModel.OwnerWindow);
				aiproject.SaveAs(projectProperties);
				aiproject.IsUntitled = false;

				AddRecentFile(new LocalFileDocumentSpecification(asPath));

				return true;
			}
			catch (ProjectException exception){
				ShowException(exception);
			}
			catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
				ShowException(projectwiseException);
			}
			catch (StorageException storageException) {
				ShowException(storageException);
			}
			catch (System.IO.IOException iOException) {
				ShowException(iOException);
			}
			catch (UnauthorizedAccessException unauthorizedaccessException) {
				ShowException(unauthorizedaccessException);
			}
			finally {
				AnimationFormManager.Current.StopAnimation();
				Cursor.Current = Cursors.Default; 
			}

			return false;
		}

		/// <summary>
		/// Same as SaveAsProject, but with OpenOnSaveAs off and no close-question handler set.
		/// </summary>
		protected bool SaveAsProjectQuietly(IProject aiproject, string asPath){
			//If the specified projects size is greater than small, asynchronous behavior is 
			//desired. This is accomplished by allowing .NET to process messages while this method
			//is doing its job.

			if (AnimationFormManager.Current.ShouldAnimate) {
				System.Windows.Forms.Application.DoEvents();
			}

			try {
				Cursor.Current = Cursors.WaitCursor;
				StartSaveAnimation(aiproject, System.IO.Path.GetFileName(asPath));

				ProjectProperties projectProperties = ProjectProperties.Default;
				projectProperties.NominalProjectPath = asPath;
				projectProperties.MessageQuestionHandler = this;

				projectProperties.OpenOnSaveAs = false;

				aiproject.SaveAs(projectProperties);
				aiproject.IsUntitled = false;

				AddRecentFile(new LocalFileDocumentSpecification(asPath));

				return true;
			}
			catch (ProjectException exception){
				ShowException(exception);
			}
			catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
				ShowException(projectwiseException);
			}
			catch (StorageException storageException) {
				ShowException(storageException);
			}
			catch (System.IO.IOException iOException) {
				ShowException(iOException);
			}
			catch (UnauthorizedAccessException unauthorizedaccessException) {
				ShowException(unauthorizedaccessException);
			}
			finally {
				AnimationFormManager.Current.StopAnimation();
				Cursor.Current = Cursors.Default; 
			}

			return false;
		}

		/// <summary>
		/// The license gate runs first. A project with save allowed and an old schema asks first:
		/// Yes saves in place, No forces save-as, Cancel aborts. Untitled, save-not-allowed or
		/// forced projects go through the save-as prompts. Otherwise the project is saved in place.
		/// Any listed exception yields Cancel.
		/// </summary>
		private DialogResult SaveProject(IProject aiproject) {
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "SaveProject");

			if (this.ParentFormModel.LicensedFeatureSet.AllowSave(this) == false) {
				return DialogResult.Cancel;
			}

			System.Windows.Forms.Application.DoEvents();

			try {
				bool useSaveAsBecauseAlreadyOpenWithNewerSchema = false;

				if ((aiproject.AllowSave == true) 
					&& (aiproject.IsSchemaCurrent == false)) {
					DialogResult promptSaveNewerSchemaAsReponse = PromptToSaveNewerSchema(aiproject);
	
					switch (promptSaveNewerSchemaAsReponse) {
						// YES
						//   
						case DialogResult.Yes:
							useSaveAsBecauseAlreadyOpenWithNewerSchema = false;
							break;
						// CANCEL
						case DialogResult.Cancel:
							return DialogResult.Cancel;

						// NO
						case DialogResult.No:
							useSaveAsBecauseAlreadyOpenWithNewerSchema = true;
							break;
					}
				}

				if (aiproject.IsUntitled || (aiproject.AllowSave == false) || useSaveAsBecauseAlreadyOpenWithNewerSchema) {

					// Defaults to Cancel so the local prompt is still reachable when no
					// ProjectWise prompt is shown.
					FilePromptResult projectWiseSaveAsResult = FilePromptResult.Cancel;

					// If ProjectWise can be used, then lets show the prompt immediately!!
					if(Syrofen.ProjectWiseFacade.ProjectWiseManager.ShouldShowProjectWisePrompt(false)) {
						projectWiseSaveAsResult = ProjectWiseSaveAsImpl(null, aiproject);
					}

					// Error becomes Cancel here, and it also skips the local prompt, since only
					// Cancel leads there.
					DialogResult DR = projectWiseSaveAsResult == FilePromptResult.OK ? DialogResult.OK : DialogResult.Cancel;

					//...but it wasn not availble or the user did it wish to save to ProjectWise.
					//So show a SaveAs for the files system.
					if (projectWiseSaveAsResult == FilePromptResult.Cancel && Syrofen.ProjectWiseFacade.ProjectWiseManager.ShouldShowLocalPrompt()) {
						DR = PromptSaveAs(aiproject);
					}

					return DR;
				}

				Cursor.Current = Cursors.WaitCursor;
				StartSaveAnimation(aiproject);

				ProjectProperties projectProperties = new ProjectProperties();
				projectProperties.MessageQuestionHandler = new WinFormMessageHandler(ParentFormModel.OwnerWindow as IWin32Window);
				((WinFormMessageHandler)projectProperties.MessageQuestionHandler).ApplicationLabel = ParentFormModel.ApplicationDescription.Label;

				aiproject.Save(projectProperties);


				return DialogResult.OK;
			}
			catch (ProjectException exception){
				ShowException(exception);
			}
			catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
				ShowException(projectwiseException);
			}
			catch (StorageException storageException) {
				ShowException(storageException);
			}
			catch (System.IO.IOException iOException) {
				ShowException(iOException);
			}
			catch (UnauthorizedAccessException unauthorizedaccessException) {
				ShowException(unauthorizedaccessException);
			}
			finally {
				AnimationFormManager.Current.StopAnimation();
				Cursor.Current = Cursors.Default; 
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SaveProject", "Exit");
			}

			return DialogResult.Cancel;
		}

		protected virtual DialogResult PromptToSaveNewerSchema(IProject project) {
			return MessageBoxLibrary.ShowQuestionWithCancel(this, TextManager.Current["hfwff.SaveNewerSchemaPrompt", FormModel.ApplicationDescription.Label, project.Label], TextManager.Current["hfwff.SaveNewerSchemaPromptTitle", FormModel.ApplicationDescription.Label]);
		}

		/// <summary>
		/// Uses the project label as the animation text.
		/// </summary>
		private void StartSaveAnimation(IProject aiproject) {
			StartSaveAnimation(aiproject, aiproject.Label);
		}

		private void StartSaveAnimation(IProject aiproject, string fileName) {
			// Only projects of Medium size or larger get an animation; smaller saves show only the
			// wait cursor.
			if (aiproject.ProjectSize >= ProjectSize.Medium) {
				AnimationFormManager.Current.StartAnimation(fileName, this.ParentFormModel.OwnerWindow);
			}
		}

		/// <summary>
		/// Decides from ShouldAnimate rather than project size, and formats a "saving" message with
		/// the label.
		/// </summary>
		private void StartSaveAnimation(string label) {
			if (AnimationFormManager.Current.ShouldAnimate) {
				AnimationFormManager.Current.StartAnimation(TextManager.Current["hfwff.ProgressSavingProjectEllipsis", label, TextManager.Current["ellipsis"]], this.ParentFormModel.OwnerWindow);
			}
		}

		/// <summary>
		/// Started on a worker thread, where InvokeRequired is true, so it re-posts itself to the
		/// UI thread and the worker ends. On the UI thread it creates an untitled project with
		/// events off, then always closes it. All failures are only traced.
		/// </summary>
		private void WarmProject() {
			if (InvokeRequired) {
				BeginInvoke(new CacheProjectDelegate(WarmProject));
				return;
			}

			System.Windows.Forms.Application.DoEvents();

			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "WarmProject");

			ProjectProperties properties = ProjectProperties.Default;
			properties.DisableEvents = true;
	
			try {
				this.ParentFormModel.NewUntitledProject(properties);
			}
			catch (Exception exception){
				TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "WarmProject", exception);
				// WarmProject is non-critical. No message to user. Just log.
			}
			finally {
				try { 
					this.ParentFormModel.CloseCurrentProject(properties);
				}
				catch (Exception) {}
			}


			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "WarmProject", "Done.");
		}

		/// <summary>
		/// This will determine if the dataset contains hidden subschemas that the user needs to be told about.
		/// </summary>
		protected virtual void CheckForHiddenSubSchemas(){
			
			// Only domain projects have data sets to inspect; other projects get no message.
			if(!(this.ParentFormModel.CurrentProject is IDomainProject)) {
				return;
			}

			Syrofen.Domain.DomainDataSetTypeCollection dataSetTypeCollection = 
                Syrofen.Framework.Library.FrameworkHelperLibrary.GetHiddenSubSchemasForUserAwareness(((IDomainProject)this.ParentFormModel.CurrentProject).DomainDataSet.DomainDataSetManager.DataSource);

			if (dataSetTypeCollection.Count == 0) {
				return;
			}

			this.ShowHiddenDataSetTypesInSourceMessage(dataSetTypeCollection);

		}

		/// <summary>
		/// Subclasses may replace the standard message with their own display.
		/// </summary>
		protected virtual void ShowHiddenDataSetTypesInSourceMessage(Syrofen.Domain.DomainDataSetTypeCollection hiddenDataSetTypes) {
			StandardMessagesLibrary.ShowHiddenDataSetTypesInSourceMessage(hiddenDataSetTypes, this.ParentFormModel.OwnerWindow as IWin32Window, this.FormModel.ApplicationDescription.Label);
		}
		#endregion

		#region Virtual Event Methods

		/// <summary>
		/// These empty overrides replace the base behavior and do not call it, so nothing from the
		/// base runs.
		/// </summary>
		protected override void DisposeEvents() {
			
		}

		protected override void InitializeBindings() {
			
		}

		protected override void InitializeEvents() {
			
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e) {
			base.SyrofenForm_Load(sender, e);
		}

		protected override void SyrofenForm_Opened() {
			base.SyrofenForm_Opened();

			// A startup file skips both strategies, since that file will be opened anyway.
			if (StartUpFileName.Length == 0) {
				switch (ProjectOptimization) {
					case ProjectOptimizationStrategy.WarmInBackground:
						// WarmProject creates and closes a throwaway untitled project, so the
						// first real project is quicker. It is started from a separate thread and
						// posts its work to the UI thread, where the model is used.
						Thread thread = new Thread(new ThreadStart(WarmProject));
						thread.Name = "SyrofenParentForm Project Warmer";
						thread.Priority = ThreadPriority.Normal;
						thread.Start();
						break;
					case ProjectOptimizationStrategy.CacheAsynchronously:
						// For the CacheProject, I'm using a different approach.  My concern was the 
						// overall application had fully loaded and everything whenever I fired it off.
						// SyrofenParentForm_Opened is nearly a hook on the end of all the Load event 
						// handlers.  This will ensure that all the other controls are loaded.
						BeginInvoke(new CacheProjectDelegate(CacheProject));

						
						break;
				}
			}
		}


		/// <summary>
		/// Any project whose save the user cancels keeps the window open. The base handler runs
		/// only when closing is allowed.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs acea) {
			if (CheckForUnsavedChanges(true) == false) {
				acea.Cancel = true;
				return;
			}

			base.SyrofenForm_Closing(sender, acea);
		}

		/// <summary>
		/// Runs after the form has closed, so unsaved changes were already settled in
		/// SyrofenForm_Closing.
		/// </summary>
		protected virtual void HandleStopEvent(object aobjectSource, EventArgs aeventargs){
			// The default close handler lets the model ask about each ProjectWise document while
			// stopping.
			ParentFormModel.StopApplication(ProjectPropertiesDefaultProjectCloseHandler());
		}

		protected delegate void LazyInitializationOfEventsRequestedEventHandler(EventArgs e);

		/// <summary>
		/// Casts the first three RecentFilesMenuItems entries to MenuItem and wires OpenRecentFile
		/// as the click handler for recent entries.
		/// </summary>
		protected virtual IMenuItemEditor NewMenuItemEditor() {
			return new DotNetMenuItemEditor((MenuItem)RecentFilesMenuItems[0],
												(MenuItem)RecentFilesMenuItems[1],
												(MenuItem)RecentFilesMenuItems[2],
												new EventHandler(OpenRecentFile),
												ParentFormModel.LazyGlobalUserOptions);
		}

		/// <summary>
		/// An untitled project starts in the user documents folder. A saved one starts in its own
		/// folder, with its label as the suggested name.
		/// </summary>
		protected virtual SaveFileDialog NewSaveFileDialog(IProject aiproject) {
			SaveFileDialog savefiledialog = new SaveFileDialog();
			savefiledialog.AddExtension = true;
			savefiledialog.CheckFileExists = false;
			savefiledialog.CheckPathExists = true;
			savefiledialog.DefaultExt = aiproject.LeadFileExtension;
			savefiledialog.Filter = FileFilter(aiproject.LeadFileExtension);
			savefiledialog.OverwritePrompt = true;
			savefiledialog.ShowHelp = false;
			savefiledialog.Title = TextManager.Current["saveAs"];
			savefiledialog.FileName = aiproject.Label;
			savefiledialog.InitialDirectory = aiproject.IsUntitled ? ParentFormModel.ApplicationDescription.UserDocumentsDirectory 
																   : System.IO.Path.GetDirectoryName(aiproject.FullPath);

			return savefiledialog;
		}

		/// <summary>
		/// The sender must be a TaggedMenuItem, otherwise the cast throws.
		/// </summary>
		protected virtual object GetMenuItemTag(object menu){
			return ((Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem) menu).Tag;
		}

		/// <summary>
		/// The menu tag must be an SyrofenDocumentSpecification. Anything other than a ProjectWise
		/// specification is opened as a local path through its ToString.
		/// </summary>
		protected virtual void OpenRecentFile(object sender, EventArgs e) {
			// ProjectWise entries are logged in to their data source and checked out before
			// opening. Only ProjectWise exceptions are caught here.
			Cursor.Current = Cursors.WaitCursor;

			SyrofenDocumentSpecification documentSpecification = (SyrofenDocumentSpecification) GetMenuItemTag(sender);

			if (documentSpecification is ProjectWiseDocumentSpecification) {
				if (VerifyProjectWiseAvailable()) {
					try {
						ProjectWiseDocumentSpecification pwspecification = (ProjectWiseDocumentSpecification)documentSpecification;

						ParentFormModel.ProjectWiseAllowLoginToDatasource(pwspecification.DataSourceName);


						Syrofen.ProjectWiseFacade.ClientProject document = this.ParentFormModel.ProjectWiseCheckOut(pwspecification);
						OpenForClientProject(document);
					}
					catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
						ShowException(projectwiseException);
					}
				}
			}
			else {
				OpenFile(documentSpecification.ToString());
			}

			Cursor.Current = Cursors.Default;
		}


		/// <summary>
		/// Returns Error when ProjectWise is unavailable or an exception is shown, Cancel when no
		/// document is chosen, and OK when one is returned. PostProjectWiseOpen runs in every case.
		/// </summary>
		protected FilePromptResult ProjectWiseOpenImpl(string fileFilterString) {
			FilePromptResult result = FilePromptResult.Error;

			try {
				if (VerifyProjectWiseAvailable()) {
					try {
						Syrofen.ProjectWiseFacade.ClientProject document = this.ParentFormModel.ProjectWiseCheckOutInteractive(fileFilterString);
						OpenForClientProject(document);

						result = document == null ? FilePromptResult.Cancel : FilePromptResult.OK;
					}
					catch(Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException) {
						
						// This error code shows a not-a-master-document warning instead of the raw
						// exception.
						if (projectwiseException.ProjectWiseErrorCode == 50000) {
							
							ShowWarning(TextManager.Current["hfwff.PWOpenButNotAMasterDocument", ParentFormModel.ApplicationDescription.Label]);
						}
						else {
							
							ShowException(projectwiseException);
						}
					}
					catch (System.Exception exception){
						
						ShowException(exception);
					}
				}
			}
			finally {
				this.Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
				PostProjectWiseOpen();
			}

			return result;
		}

		protected FilePromptResult ProjectWiseSaveAsImpl() {
			return ProjectWiseSaveAsImpl(null);
		}

		protected FilePromptResult ProjectWiseSaveAsImpl(ProjectWiseDocumentSpecification fileToCreate) {
			return ProjectWiseSaveAsImpl(fileToCreate, this.ParentFormModel.CurrentProject);
		}

		/// <summary>
		/// Returns OK only when save-as yields a specification whose GUID differs from the old one.
		/// A null or same-GUID result gives Cancel and records no recent entry. Unavailability or a
		/// shown exception gives Error. The project must implement IProjectWiseAwareProject.
		/// </summary>
		protected FilePromptResult ProjectWiseSaveAsImpl(ProjectWiseDocumentSpecification fileToCreate, IProject project) {
			FilePromptResult result = FilePromptResult.Error;

			//result holds whether or not you should prompt for file system it is not being 
			//used for "NotForProjectWiseFile";

			if (VerifyProjectWiseAvailable()) {
				try {
					Cursor.Current = Cursors.WaitCursor;
					StartSaveAnimation(project.Label);
					IProjectWiseAwareProject aiprojectwiseaware 
						= (IProjectWiseAwareProject) project;

					ProjectWiseDocumentSpecification oldSpecification = aiprojectwiseaware.ProjectWiseDocumentSpecification;
						
					ProjectWiseDocumentSpecification documentspecification = 
						aiprojectwiseaware.ProjectWiseSaveAs(ProjectPropertiesDefaultProjectCloseHandler(fileToCreate));

					
					//Also when compacting from ProjectWise this would record the name twice.
					if(documentspecification != null && (oldSpecification == null || oldSpecification.GUID != documentspecification.GUID)) {
						// Example: old GUID G1 and new G2 give OK and add G2 as a recent entry.
						// New G1 gives Cancel.
						result = FilePromptResult.OK;
						AddRecentFile(documentspecification);
					}
					else {
						result = FilePromptResult.Cancel;
					}

				}
				catch (ProjectException exception){
					ShowException(exception);
				}
				catch (Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException){
					ShowException(projectwiseException);
				}
				catch (StorageException storageException) {
					ShowException(storageException);
				}
				catch (System.IO.IOException iOException) {
					ShowException(iOException);
				}
				catch (UnauthorizedAccessException unauthorizedaccessException) {
					ShowException(unauthorizedaccessException);
				}
				finally {
					AnimationFormManager.Current.StopAnimation();
					Cursor.Current = Cursors.Default; 
				}
			}

			return result;
		}

		protected virtual void menuButtonItemFileProjectWiseOpen_Activate(object sender, System.EventArgs e) {
			ProjectWiseOpenImpl(ParentFormModel.ApplicationDescription.MultiExtensionOpenFileFilter);
		}

		protected virtual void menuButtonItemFileProjectWiseSaveAs_Activate(object sender, EventArgs e) {
			ProjectWiseSaveAsImpl(null);
		}

		protected virtual void menuButtonItemFileProjectWiseChangeDataSource_Activate(object sender, EventArgs e) {
			if (VerifyProjectWiseAvailable()) {
				try {
					ParentFormModel.ProjectWiseChangeDataSource();
				} 
				catch(Syrofen.ProjectWiseFacade.ProjectWiseException projectwiseException) {
					ShowException(projectwiseException);
				}
			}
		}

		protected virtual void HandleAddExternalToolMenuItems(object sender, EventArgs e) {
		}

		protected ProjectProperties ProjectPropertiesDefaultProjectCloseHandler() {
			return ProjectPropertiesDefaultProjectCloseHandler(null);
		}

		/// <summary>
		/// With a target specification, its folder, document name and data source are copied so the
		/// ProjectWise save-as aims there without asking.
		/// </summary>
		protected ProjectProperties ProjectPropertiesDefaultProjectCloseHandler(ProjectWiseDocumentSpecification fileToCreate) {
			ProjectProperties projectProperties = ProjectProperties.Default;
			projectProperties.MessageQuestionHandler = new WinFormMessageHandler(this.ParentFormModel.OwnerWindow as IWin32Window);
			((WinFormMessageHandler)projectProperties.MessageQuestionHandler).ApplicationLabel = ParentFormModel.ApplicationDescription.Label;
			projectProperties.ProjectCloseQuestionHandler = new WinFormProjectCloseQuestionHandler(this.ParentFormModel.OwnerWindow);
			if (fileToCreate != null) {
				projectProperties.ProjectWiseFolderNamePath = fileToCreate.Folder;
				projectProperties.ProjectWiseFileName = fileToCreate.DocumentName;
				projectProperties.ProjectWiseDataSource = fileToCreate.DataSourceName;
			}
			return projectProperties;
		}

		/// <summary>
		/// Close questions are answered with LeaveOut without asking the user. No application label
		/// is set on the message handler here.
		/// </summary>
		protected ProjectProperties ProjectPropertiesWithLeaveOutCloseHandler() {
			ProjectProperties projectProperties = ProjectProperties.Default;
			projectProperties.MessageQuestionHandler = new WinFormMessageHandler(this.ParentFormModel.OwnerWindow as IWin32Window);
			projectProperties.ProjectCloseQuestionHandler = new WinFormProjectCloseUsingLeaveOutHandler();
			return projectProperties;
		}


		/// <summary>
		/// Always answers LeaveOut, whatever the document name.
		/// </summary>
		private class WinFormProjectCloseUsingLeaveOutHandler : Syrofen.ProjectWiseFacade.IProjectCloseQuestionHandler {
			public Syrofen.ProjectWiseFacade.ProjectCloseResult ShowQuestion(string astringDocumentName) {
				return Syrofen.ProjectWiseFacade.ProjectCloseResult.LeaveOut;
			}
		}


		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea) {
		}

		/// <summary>
		/// Recent entries are written before the base settings.
		/// </summary>
		protected override void SaveSettings() {
			SaveRecentFiles();
			base.SaveSettings();
		}

		/// <summary>
		/// Saves only the list that is active, with the same priority as AddRecentFile.
		/// </summary>
		protected void SaveRecentFiles() {
			if (IsManagingRecentFiles) {
				RecentFilesListManager.Save(ParentFormModel.ApplicationDescription.LocalUserSettingsDirectory, FormModel.StorageWriteContext);
			}
			else if (IsManagingRecentDocuments) {
				RecentDocumentsListManager.Save(ParentFormModel.ApplicationDescription.LocalUserSettingsDirectory, FormModel.StorageWriteContext);
			}
		}

		protected void ShowAbout() {
			System.Windows.Forms.MessageBox.Show(this, ParentFormModel.AboutString, TextManager.Current["hfwff.Message.AboutApplicationDescription", ParentFormModel.ApplicationDescription.Label]);
		}

		/// <summary>
		/// Example: "abc" gives the localized project-file text, then " (*.abc)|*.abc".
		/// </summary>
		protected virtual string FileFilter(string asExtensionNoPeriod) {
			return TextManager.Current["hfwff.ApplicationProjectFile", FormModel.ApplicationDescription.Label] + @" (*." + asExtensionNoPeriod + @")|*." + asExtensionNoPeriod;
		}

		/// <summary>
		/// True only when the current project is ProjectWise-aware and actually stored in
		/// ProjectWise.
		/// </summary>
		protected bool IsProjectWiseProject() {
			bool isproject = false;

			if (this.ParentFormModel.CurrentProject is IProjectWiseAwareProject) {
				if (((IProjectWiseAwareProject) this.ParentFormModel.CurrentProject).InProjectWise) {
					isproject = true;
				}
			}

			return isproject;
			
		}


		/// <summary>
		/// Gets a <see cref="Document"/> checked out of ProjectWise, but it is not associated with a project.
		/// </summary>
		/// <param name="aboolCheckOut">Weather or not the document should be checked out.</param>
		/// <returns>The <see cref="Document"/> checked out of ProjectWise.</returns>
		protected Syrofen.ProjectWiseFacade.Document ProjectWiseCheckOutInteractiveNonProjectFile(bool aboolCheckOut) {
			// Stays null when ProjectWise is unavailable, after the information box has been
			// shown.
			Syrofen.ProjectWiseFacade.Document documentOut = null;

			if (VerifyProjectWiseAvailable()) {
				documentOut = ParentFormModel.ProjectWiseCheckOutInteractiveNonProjectFile(aboolCheckOut);
			}

			return documentOut;
		}

		/// <summary>
		/// Passed to the handler model when Open runs.
		/// </summary>
		protected virtual bool HandleUnhandledExceptions {
			get {
				return true;
			}
		}

		protected virtual bool IsManagingRecentDocuments {
			get {
				return false;
			}
		}

		/// <summary>
		/// Becomes true as soon as a subclass supplies recent-file menu items.
		/// </summary>
		protected virtual bool IsManagingRecentFiles {
			get {
				return RecentFilesMenuItems != null;
			}
		}

		protected virtual bool IsManagingExternalTools {
			get {
				return ExternalToolsMenuItems != null;
			}
		}

		/// <summary>
		/// The cast throws if the form was built with another model type.
		/// </summary>
		protected SyrofenParentFormModel ParentFormModel {
			get {
				return (SyrofenParentFormModel) FormModel;
			}
		}

		/// <summary>
		/// Built on first read; still null when recent files are not managed.
		/// </summary>
		protected RecentFilesListManager RecentFilesListManager {
			get {
				if (m_recentfileslistmanager == null) {
					InitializeRecentFilesManager();
				}

				return m_recentfileslistmanager;
			}
		}

		/// <summary>
		/// Stays null unless a subclass turns on IsManagingRecentDocuments.
		/// </summary>
		protected RecentDocumentsListManager RecentDocumentsListManager {
			get {
				if (m_recentDocumentsListManager == null) {
					InitializeRecentDocumentsManager();
				}

				return m_recentDocumentsListManager;
			}
		}


		#region Recent File Paths
		/// <summary>
		/// A subclass returns at least three MenuItem objects for the recent-file editor.
		/// </summary>
		protected virtual object[] RecentFilesMenuItems {
			get {
				return null;
			}
		}

		#endregion

		#region External Tools
		protected virtual object[] ExternalToolsMenuItems {
			get {
				return null;
			}
		}

		#endregion

		/// <summary>
		/// None makes SyrofenForm_Opened do nothing after load.
		/// </summary>
		protected virtual ProjectOptimizationStrategy ProjectOptimization {
			get {
				return ProjectOptimizationStrategy.None;
			}
		}
		#endregion


	}
	#endregion
}
