/*
 * Coordinates ProjectWise integration. Each constructor resets all state and registers the new
 * instance as the static Current, so the most recently constructed manager is the one that static
 * helpers consult. Availability is probed lazily on the first read of IsProjectWiseAvailable,
 * which also initializes the API, and the result is cached. Datasources are kept in a name-keyed
 * table beside a default and an active datasource; BrowseForFolderInteractive saves the active one
 * on a stack and restores it in a finally block, and Delete swaps the default the same way. Folder
 * and document queries wrap ProjectWiseLibrary, and UI prompt decisions combine the integration,
 * captive and opened-locally flags.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.ProjectWiseFacade
{
	public partial class ProjectWiseManager
	{
		public static event ProjectWiseOpenHandler ProjectWiseOpen;

		/// <summary>
		/// Raises ProjectWiseOpen only when a handler is attached, so a call with no subscribers
		/// does nothing.
		/// </summary>
		internal static void NotifyProjectWiseOpen(ProjectWiseDocumentSpecification pwSpec)
		{
			if (ProjectWiseOpen != null)
			{
				ProjectWiseOpen(pwSpec);
			}
		}


		public const int DefaultApplicationId = 0;
		public const int MaxDbName = 256;


		/// <summary>
		/// The version is stored after CtrSharedLogic because that method resets it to null.
		/// </summary>
		public ProjectWiseManager(string applicationClassName, string versionToForceLoad)
		{
			CtrSharedLogic(applicationClassName);

			m_pstringVersionToForceLoad = versionToForceLoad;
		}

		public ProjectWiseManager(string applicationClassName)
		{
			CtrSharedLogic(applicationClassName);
		}

		public ProjectWiseManager()
		{
			CtrSharedLogic(null);
		}
		
		
		public Datasource DefaultDatasource
		{
			get
			{
				return m_pdatasourceDefault;
			}
			set
			{
				m_pdatasourceDefault = value;
			}
		}

		public bool IsProjectWiseAvailable
		{
			get
			{
				// Probes only once: the result is cached even on failure, so later reads neither
				// retry nor call Initialize again.
				if (m_boolProjectWiseAvailableInitialized == false)
				{
					try
					{
						m_boolIsProjectWiseAvailable = FindProjectWiseAvailable();
						if (m_boolIsProjectWiseAvailable == true)
						{
							Initialize();
						}

					}
					catch (Exception)
					{
						// Any exception from the probe or from Initialize counts as unavailable.
						m_boolIsProjectWiseAvailable = false;
					}
					
					m_boolProjectWiseAvailableInitialized = true;
					if (m_boolIsProjectWiseAvailable == false)
					{
						// Unavailability forces integration off.
						m_boolProjectWiseIntegrationEnabled = false;
					}
				}
				return m_boolIsProjectWiseAvailable;
			}
		}

		/// <summary>
		///  This is exposed only to facilitate cleanup of files temp files during unit testing.
		///  Care should be taken when exposing this functionality in the UI.
		/// </summary>
		public bool PurgeSharedLocalCopies
		{
			get
			{
				return m_boolPurgeSharedLocalCopies;
			}
			set
			{
				m_boolPurgeSharedLocalCopies = value;
			}
		}

		public bool UseDescriptionEnabled
		{
			get
			{
				bool lboolUseDescription;
				// Checks the Current singleton rather than this instance, and reading
				// IsProjectWiseAvailable may trigger the one-time probe.
				if (Current.IsProjectWiseAvailable && ActiveDatasource != null)
				{
					lboolUseDescription = aaApi_GetGUISetting(1) == 1;
				}
				else
				{
					lboolUseDescription = false;
				}
				return lboolUseDescription;
			}
		}

		public IStatusSink StatusSink
		{
			set
			{
				m_pistatussink = value;
			}
		}


		public bool EnsureDataSourceIsOpen(string apstringDatasource)
		{
			Datasource ldatasourceActive = null;

			ldatasourceActive = DatasourceNamed(apstringDatasource);
			bool lbooloperationSucceeded = ldatasourceActive.EnsureIsOpen();
			return lbooloperationSucceeded;
		}
		
		
		public void Delete(string apstringDatasource, string apstringFolder, string apstringDocument)
		{
			Document		lDocument;
			Datasource ldatasourceDefaultPrevious = null;

			lDocument = null;
			Initialize();
			if	( Exists(apstringDatasource, apstringFolder, apstringDocument) )
			{
				// Swaps the default datasource for the named one and restores it afterwards, even
				// if a step throws.
				ldatasourceDefaultPrevious = DefaultDatasource;

				DefaultDatasource = DatasourceNamed(apstringDatasource);
				try
				{
					// These steps run in order on one Document; if any step throws, the later ones
					// are skipped and the finally block still restores the default.
					lDocument = NewDocument();
					lDocument.CheckOut(apstringFolder, apstringDocument);
					lDocument.Unlock();
					lDocument.Delete();
				}
				finally
				{
					DefaultDatasource = ldatasourceDefaultPrevious;
				}
			}
		}

		public bool Exists(string apstringDatasource, string apstringFolder, string apstringDocument)
		{
			// Searches by document name, with false as the final flag.
			bool lstatusFileExists = Exists(apstringDatasource, apstringFolder, apstringDocument, PWSearchType.ByDocumentName, false);
			return lstatusFileExists;
		}


		public int BrowseForFolderInteractive()
		{
			Initialize();
			EnsureDefaultDatasource();
			// Because the default is made active before the push, the finally block restores it as
			// the active datasource.
			ActiveDatasource = DefaultDatasource;
			int llFolderSelectedId;
			PushActiveDatasource();
			try
			{
				ActiveDatasource.AllowLogin();
				ActiveDatasource.EnsureIsOpen();
				llFolderSelectedId = ProjectWiseLibrary.BrowseForFolderInteractive();
			}
			finally
			{
				PopActiveDatasource();
			}

			return llFolderSelectedId;
		}


		public string FolderNamePathForFolderID(int alFolderId)
		{
			string lstringFolderNamePath = ProjectWiseLibrary.GetFolderName(alFolderId);
			return lstringFolderNamePath;
		}


		public string FolderNameForFolderID(int alFolderId)
		{
			string lstringFolderName = null;

			lstringFolderName = ProjectWiseLibrary.GetFolderName(alFolderId);
			// Keeps only the text after the last backslash of the full folder path.
			lstringFolderName = ProjectWiseLibrary.ParseTerminatingProjectWisePathName(lstringFolderName);
			return lstringFolderName;
		}


		public string FolderUrlForFolderID(int alFolderId)
		{
			string lstrURL = ProjectWiseLibrary.GetFolderUrl(alFolderId);
			
			return lstrURL;
		}

		public int FolderIdForFolderGUID(string apstrGuid)
		{
			int lintFolderID ;
			
			// Throws FormatException when the string is not a valid GUID; otherwise defers to the
			// Guid overload.
			System.Guid lGuid = new System.Guid(apstrGuid);
			
			lintFolderID = FolderIdForFolderGUID(lGuid);

			return lintFolderID;
			
		}
		
		

		/// <summary>
		/// Function returns the folder ids present beneath the folder specified.
		/// </summary>
		public ArrayList SubFolderIDsInFolder(string apstringFolder)
		{
			ArrayList lalfoldersIDsInFolder;
			int llFolderId = ProjectWiseLibrary.FolderIdFor(apstringFolder);
			// Any negative id, not only -1, yields null without querying children.
			if (llFolderId < 0)
			{
				lalfoldersIDsInFolder = null;
			}
			else
			{
				lalfoldersIDsInFolder = SubFolderIDsInFolder(llFolderId);
			}

			return lalfoldersIDsInFolder;
		}


		/// <summary>
		/// Function returns the folder ids present beneath the folder Id passed.
		/// </summary>
		public ArrayList SubFolderIDsInFolder(int alFolderId)
		{
			ArrayList lalfoldersIDsInFolder;
			// Passes through null when the child selection reports a negative count.
			lalfoldersIDsInFolder = ProjectWiseLibrary.SubFolderIDsInGivenFolder(alFolderId);
			return lalfoldersIDsInFolder;
		}


		
		/// <summary>
		/// Function returns the document ids present beneath the folder specified.
		/// </summary>
		public ArrayList  DocumentIDsInFolder(string apstringFolder)
		{
			ArrayList lalfoldersIDsInFolder;
			int liFolderId = ProjectWiseLibrary.FolderIdFor(apstringFolder);
			if (liFolderId < 0)
			{
				lalfoldersIDsInFolder = null;
			}
			else
			{
				lalfoldersIDsInFolder = DocumentIDsInFolder(liFolderId);
			}

			return lalfoldersIDsInFolder;
		}


		/// <summary>
		/// Function returns the document ids present beneath the folder Id passed.
		/// </summary>
		public ArrayList  DocumentIDsInFolder(int alFolderId)
		{
			ArrayList lalfoldersIDsInFolder;
			lalfoldersIDsInFolder = ProjectWiseLibrary.DocumentIDsInGivenFolder(alFolderId);
			return lalfoldersIDsInFolder;
		}


		public Document NewDocument()
		{
			// Makes sure a default datasource exists before the overload is called with null.
			EnsureDefaultDatasource();
			return NewDocument(null);
		}
	
		public void Remove(Datasource apdatasource)
		{
			// Clears the active and default references first so neither keeps pointing at a
			// removed datasource; Hashtable.Remove does nothing for a name that is not registered.
			if (m_pdatasourceActive == apdatasource)
			{
				m_pdatasourceActive = null;
			}
			if (m_pdatasourceDefault == apdatasource)
			{
				m_pdatasourceDefault = null;
			}

			m_phashtableDatasource.Remove(apdatasource.Name);
		}


		public void SetProjectWiseClosePromptHandler(IProjectCloseQuestionHandler closePromptHandler)
		{
			m_ProjectCloseQuestionHandler = closePromptHandler;
		}



		public void SetTempDirectory(string tempDirectory)
		{
			m_pstringTempDirectory = tempDirectory;
		}


		/// <summary>
		/// This method is used by the UI to determine whether it should show a prompt.
		/// Examples of prompt include Browse dialog to specify location of file to be opened,
		/// File selector dialog, location of file to be saved etc.
		/// </summary>
		public static bool ShouldShowProjectWisePrompt(bool promptIsAssociatedWithAProject)
		{
			// Every constructor sets Current, so it is null only before any manager exists.
			if (Current == null)
			{
				// Should never happen
				return false;
			}

			// For example, integration on with an unassociated prompt gives true even when the
			// model was opened locally; an associated prompt with a locally opened model gives
			// false; otherwise the integration flag decides.
			if (Current.ProjectWiseIntegrationEnabled && !promptIsAssociatedWithAProject)
			{
				// This prompt not associated with the data file being saved as a datasource file
				// means to ask for project manager project name, it should always be shown to user. 
				return true;
			}

			if (Current.ModelOpenedLocally)
			{
				return false;
			}
			return Current.ProjectWiseIntegrationEnabled;
		}


		/// <summary>
		/// This method is used by the UI to determine whether it should use a prompt to select a project manager file
		/// or it should prompt to select a local file. Examples of prompt include Browse dialog to specify location
		/// of file to be opened, File selector dialog, location of file to be saved etc.
		/// </summary>
		public static bool ShouldShowLocalPrompt()
		{
			// Only an integration-enabled, captive session whose model is not opened locally
			// suppresses the local prompt; with no manager or a locally opened model the result is
			// true.
			if (Current == null || Current.ModelOpenedLocally)
			{
				return true;
			}
			if (Current.ProjectWiseIntegrationEnabled && Current.CaptiveEnvironmentEnabled)
			{
				return false;
			}

			return true;
		}


		#region Internal Functions
		
		protected internal Datasource ActiveDatasource
		{
			get
			{
				return m_pdatasourceActive;
			}
			set
			{
				SetActiveDatasource(value, false);
			}
		}
		
		
		internal static ProjectWiseManager Current
		{
			get
			{
				// Returns the last manager constructed, because each constructor overwrites the
				// static field.
				return s_ProjectWiseManagerSingleton;
			}
		}

		internal IProjectCloseQuestionHandler ProjectCloseQuestionHandler
		{
			get
			{
				return m_ProjectCloseQuestionHandler;
			}
		}

		internal string TempDirectory
		{
			get
			{
				return m_pstringTempDirectory;
			}
		}

		public bool ShouldSearchForPWInstall
		{
			internal get
			{
				return m_boolShouldSearchForPWInstall;
			}
			set
			{
				m_boolShouldSearchForPWInstall = value;
			}
		}

		public bool ProjectWiseIntegrationEnabled
		{
			internal get
			{
				return m_boolProjectWiseIntegrationEnabled;
			}
			set
			{
				// Setting false is ignored; once enabled, the flag is cleared only when
				// IsProjectWiseAvailable finds ProjectWise unavailable.
				if (value == true)
				{
					m_boolProjectWiseIntegrationEnabled = true;
				}
			}
		}


		public bool ModelOpenedLocally
		{
			internal get
			{
				return m_boolModelOpenedLocally;
			}
			set
			{
				m_boolModelOpenedLocally = value;
			}
		}
		
		
		public bool DocumentSetEnabled
		{
			internal get
			{
				return m_documentSetEnabled;
			}
			set
			{
				m_documentSetEnabled = value;
			}
		}

		
		#endregion



		internal int ApplicationIdFor(string apstringApplicationName, Datasource apdatasourceActive)
		{
			int llApplicationId;

			// Null or empty names map to DefaultApplicationId (0) without any lookup.
			if (apstringApplicationName == null || apstringApplicationName.Length == 0)
			{
				llApplicationId = DefaultApplicationId;
			}
			else
			{
				// A one-entry cache keyed by the last name and compared case-insensitively: after
				// AppA, a request for appa reuses the stored id without changing the active
				// datasource or calling the library.
				if (m_pstringLastApplicationName == null ||
					String.Compare(m_pstringLastApplicationName, apstringApplicationName, true) != 0)
				{
					ActiveDatasource = apdatasourceActive;
					int liAppID = ProjectWiseLibrary.ApplicationIdFor(apstringApplicationName);
					// A failed lookup (-1) is cached as DefaultApplicationId, so the same name is
					// not looked up again until a different name is requested.
					if (liAppID == -1)
					{
						m_longLastApplicationId = DefaultApplicationId;
					}
					else
					{
						m_longLastApplicationId = liAppID;
					}
					
					m_pstringLastApplicationName = apstringApplicationName;
				}
				llApplicationId = m_longLastApplicationId;
			}
			return llApplicationId;
		}


		internal Datasource IndexDatasource(Datasource apdatasource)
		{
			Datasource ldatasourceReturn;

			// Keeps one Datasource per name. If the name is already registered, the existing
			// instance is returned with its open state copied from the argument, and the argument
			// is not stored, so callers must use the returned object.
			ldatasourceReturn = LookupDatasource(apdatasource.Name);
			if (ldatasourceReturn == null)
			{
				m_phashtableDatasource.Add(apdatasource.Name, apdatasource);
				ldatasourceReturn = apdatasource;
			}
			else
			{
				ldatasourceReturn.SetOpen(apdatasource.IsOpen);
			}

			return ldatasourceReturn;
		}



		internal void WriteLine(object apobject, string apstringMethod, string apstringMessage) 
		{
			// Produces "TypeName.Method message" from the runtime type of apobject.
			WriteLine(apobject.GetType().Name + "." + apstringMethod + " " + apstringMessage); 
		}
		

		internal void WriteLine(object apobject, string apstringMethod) 
		{
			WriteLine(apobject.GetType().Name + "." + apstringMethod); 
		}


		internal void WriteLine(string apstring) 
		{
			// Messages are dropped when no status sink is set.
			if (m_pistatussink != null)
			{
				m_pistatussink.WriteLine(apstring); 		
			}
		}
	
		
		internal void PushActiveDatasource()
		{
			// May push null; PopActiveDatasource then leaves the active datasource unchanged.
			m_pPushedDatasources.Push(ActiveDatasource);
		}

		
		internal void PopActiveDatasource()
		{
			Datasource ldatasourceReturn = null;
			// A pop without a matching push fails the assertion in debug builds and does nothing
			// in release builds.
			System.Diagnostics.Debug.Assert(m_pPushedDatasources.Count > 0);
			if (m_pPushedDatasources.Count > 0)
			{
				ldatasourceReturn = (Datasource)m_pPushedDatasources.Pop();
				if (ldatasourceReturn != null)
				{
					ActiveDatasource = ldatasourceReturn;
				}
			}
		}

		private Datasource CreateDatasource(string apstringName)
		{
			return new Datasource(this, apstringName);
		}

		private void EnsureDefaultDatasource()
		{
			
			// The default is created without a name and is not entered into the name table.
			if (DefaultDatasource == null)
			{
				DefaultDatasource = CreateDatasource(null);
			}
		}


		private Datasource LookupDatasource(string apstringName)
		{	
			// Hashtable's indexer returns null for an unknown name, which IndexDatasource relies
			// on.
			Datasource ldatasource = (Datasource)m_phashtableDatasource[apstringName];
			return ldatasource;
		}

		private void CtrSharedLogic(string applicationClassName)
		{
			m_boolProjectWiseApiInitialized = false;
			m_boolProjectWiseAvailableInitialized = false;
			m_boolIsProjectWiseAvailable = false;
			m_boolPurgeSharedLocalCopies = false;
			m_phashtableDatasource = new Hashtable();
			m_pdatasourceActive	= null;
			m_pdatasourceDefault = null;
			// -1 marks that no application id has been cached yet.
			m_longLastApplicationId = -1;
			m_partnerstatus = PartnerStatus.Uninitialized;
			m_pstringLastApplicationName = null;
			m_pstringVersionToForceLoad = null;
			m_pstringApplicationClassName = applicationClassName;
			m_pPushedDatasources = new Stack();
			m_pwClientVersion = PWVersion.Invalid;
			// Temp files go to the system temp path until SetTempDirectory replaces it.
			m_pstringTempDirectory = Path.GetTempPath();
			m_pstringPWInstallDirectory = null;
			m_boolShouldSearchForPWInstall = true;
			m_boolProjectWiseIntegrationEnabled = false;
			m_boolCaptiveEnvironmentEnabled = false;
			m_boolModelOpenedLocally = false;
			m_documentSetEnabled = true;
			// Runs last, so Current never refers to a half-reset instance.
			s_ProjectWiseManagerSingleton = this;
		}


 		public System.Version ProjectWiseClientFullVersion
 		{
 			get
 			{
 				return m_pwClientFullVersion;
 			}
		}


 		
  		public string ProjectWiseInstallationDirectory
		{
			set
			{
				// Null or empty values are ignored, so an earlier directory is kept; other values
				// are normalized by MakeStandardPathString.
				if (value != null && value.Length > 0)
				{
					m_pstringPWInstallDirectory = MakeStandardPathString(value);
				}
			}
		}
 
 		public bool CaptiveEnvironmentEnabled
		{
			set
			{
				m_boolCaptiveEnvironmentEnabled = value;
			}

			internal get
			{
				bool booInDenverEnvironment;
				// It can be either set at the manager level (CaptiveEnvironmentEnabled) or at the datasource level (CaptiveEnvironmentEnabled).
				if (Current.IsProjectWiseAvailable == true && ActiveDatasource != null)
				{
					if (ActiveDatasource.CaptiveEnvironmentEnabled == true)
					{
						booInDenverEnvironment = true;
					}
					else
					{
						booInDenverEnvironment = m_boolCaptiveEnvironmentEnabled;
					}
				}
				else
				{
					booInDenverEnvironment = false;
				}

				return booInDenverEnvironment;
			}
		}



		/// <summary>
		/// Read through ActiveDatasource, set through SetActiveDatasource and restored by
		/// PopActiveDatasource.
		/// </summary>
		private Datasource m_pdatasourceActive;

		private Datasource m_pdatasourceDefault;

		/// <summary>
		/// Maps each datasource name to its single shared Datasource instance.
		/// </summary>
		private Hashtable m_phashtableDatasource;

		/// <summary>
		/// Application id remembered for m_pstringLastApplicationName.
		/// </summary>
		private int m_longLastApplicationId;
		
		private IStatusSink m_pistatussink;
		
		private PartnerStatus m_partnerstatus;
		
		private string m_pstringLastApplicationName;

		private string m_pstringVersionToForceLoad;
		
		private string m_pstringApplicationClassName;

		private string m_pstringTempDirectory;

		/// <summary>
		/// Saved active datasources for the push and pop pair; entries may be null.
		/// </summary>
		private Stack m_pPushedDatasources;

		private PWVersion m_pwClientVersion;
		private System.Version m_pwClientFullVersion;

		private bool m_documentSetEnabled;

		private string m_pstringPWInstallDirectory;

		private bool m_boolShouldSearchForPWInstall;


		private bool m_boolProjectWiseIntegrationEnabled;


		private bool m_boolCaptiveEnvironmentEnabled;


		private bool m_boolModelOpenedLocally;

		private bool m_boolPurgeSharedLocalCopies;

		private IProjectCloseQuestionHandler m_ProjectCloseQuestionHandler;

		private bool m_boolIsProjectWiseAvailable;
		private bool m_boolProjectWiseApiInitialized;
		/// <summary>
		/// True once the availability probe has run, whether or not it succeeded.
		/// </summary>
		private bool m_boolProjectWiseAvailableInitialized;
		/// <summary>
		/// Overwritten by every constructor and exposed as Current.
		/// </summary>
		static private ProjectWiseManager s_ProjectWiseManagerSingleton = null;
	}
}
