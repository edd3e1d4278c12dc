using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
	/// <summary>
	/// The rest of Document: finding, copying out, checking out and in, creating and deleting the
	/// document on the server. Each server call runs with the owning datasource active and gives
	/// the caller's active datasource back afterwards. A failing call throws a ProjectWiseException;
	/// false means the datasource could not be logged in to, or the user cancelled.
	/// </summary>
	public partial class Document
	{
		#region Public Methods

		/// <summary>Whether the requesting user has the document checked out.</summary>
		public bool IsCheckedOut
		{
			get
			{
				return (IsLocked);
			}
		} // IsCheckedOut(..)

		/// <summary>Name path of the folder that holds the document; null before it is
		/// initialized.</summary>
		public string FolderNamePath
		{
			get
			{
				if (m_longFolderId == 0)
				{
					return (null);
				}

				PushActiveDatasource();
				try
				{
					Manager.ActiveDatasource = OwningDatasource;
					return (ProjectWiseLibrary.GetFolderName(m_longFolderId));
				}
				finally
				{
					PopActiveDatasource();
				}
			}
		} // FolderNamePath(..)

		/// <summary>Check the document in.</summary>
		/// <param name="aboolDeleteLocalCopy">Whether the local copy is deleted afterwards.</param>
		public void CheckIn(bool aboolDeleteLocalCopy)
		{
			if (RunOnServer("CheckIn", PInvoke.aaApi_CheckInDocument) && aboolDeleteLocalCopy)
			{
				DeleteLocalCopy();
			}
		} // CheckIn(..)

		/// <summary>End the check-out without sending the local copy to the server.</summary>
		/// <param name="aboolDeleteLocalCopy">Whether the local copy is deleted afterwards.</param>
		public void Unlock(bool aboolDeleteLocalCopy)
		{
			if (RunOnServer("Unlock", PInvoke.aaApi_FreeDocument) && aboolDeleteLocalCopy)
			{
				DeleteLocalCopy();
			}
		} // Unlock(..)

		/// <summary>Send the local copy of the checked out document to the server, keeping it
		/// checked out.</summary>
		public void UpdateServer()
		{
			RunOnServer("UpdateServer", PInvoke.aaApi_UpdateServerCopy);
		} // UpdateServer()

		/// <summary>Delete the document from the server.</summary>
		public void Delete()
		{
			if (RunOnServer("Delete", PInvoke.aaApi_DeleteDocument))
			{
				Reset();
			}
		} // Delete()

		/// <summary>Delete the local copy of the document.</summary>
		public void DeleteLocalCopy()
		{
			RunOnServer("DeleteLocalCopy", PInvoke.aaApi_PurgeDocumentCopy);
		} // DeleteLocalCopy()

		public void ClearSpatialLocation()
		{
			RunOnServer("ClearSpatialLocation", (folderId, documentId) => PInvoke.aaApi_SetDocumentSpatialLocation(folderId, documentId, IntPtr.Zero, IntPtr.Zero));
		} // ClearSpatialLocation()

		/// <summary>Check out a ProjectWise document.</summary>
		/// <param name="apstringFolderNamePath">Name (path) of ProjectWise folder.</param>
		/// <param name="apstringDocumentName">Document name.</param>
		/// <returns>False if the datasource could not be opened.</returns>
		public bool CheckOut(string apstringFolderNamePath, string apstringDocumentName)
		{
			PushActiveDatasource();
			try
			{
				return (InitializeByName(apstringFolderNamePath, apstringDocumentName, false) && CheckOut());
			}
			finally
			{
				PopActiveDatasource();
			}
		} // CheckOut(string, string)

		/// <summary>Copy out of the ProjectWise datasource.</summary>
		/// <param name="apstringFolderNamePath">Name (path) of ProjectWise folder.</param>
		/// <param name="apstringDocumentName">Document name, or its description.</param>
		/// <param name="aboolUseDescription">Whether the folder path and the document are given by
		/// their descriptions.</param>
		public bool CopyOut(string apstringFolderNamePath, string apstringDocumentName, bool aboolUseDescription)
		{
			PushActiveDatasource();
			try
			{
				return (InitializeByName(apstringFolderNamePath, apstringDocumentName, aboolUseDescription) && CopyOut());
			}
			finally
			{
				PopActiveDatasource();
			}
		} // CopyOut(string, string, bool)

		/// <summary>Let the user choose a document of the datasource and check it out or copy it
		/// out.</summary>
		/// <param name="apstringApplicationName">Name of the application.</param>
		/// <param name="aboolCheckOut">If FALSE, or if the user asks for a read-only copy, the
		/// file is only copied out.</param>
		/// <param name="showReadonlyOption">Whether to show the read-only option.</param>
		/// <param name="fileFilterString">File dialog filter of the documents to show; null shows
		/// all.</param>
		public unsafe bool CheckOutInteractive(string apstringApplicationName, bool aboolCheckOut, bool showReadonlyOption, string fileFilterString)
		{
			PushActiveDatasource();
			try
			{
				if (EnsureOwningDatasourceIsOpenAndActive() == false)
					return (false);

				int liFolderId;
				int liDocumentId;
				bool lboolReadOnly;
				UnmanagedString lpstringFilter = new UnmanagedString(fileFilterString);
				bool lboolChosen = PInvoke.aaApi_SelectDocumentDlg(lpstringFilter.ToLPCTSTR(), showReadonlyOption, &liFolderId, &liDocumentId, &lboolReadOnly);
				lpstringFilter.Dispose();
				if (lboolChosen == false)
					return (false);

				Initialize(liFolderId, liDocumentId, null, null);
				return ((aboolCheckOut && !lboolReadOnly) ? CheckOut() : CopyOut());
			}
			finally
			{
				PopActiveDatasource();
			}
		} // CheckOutInteractive(...)

		/// <summary>Create a new ProjectWise document from a local file. The folders of the path
		/// that are missing are created.</summary>
		/// <exception cref="ProjectWiseException">If the operation fails.</exception>
		public void Create(DocumentCreationProperties adocumentproperties)
		{
			PushActiveDatasource();
			try
			{
				if (EnsureOwningDatasourceIsOpenAndActive() == false)
					ProjectWiseLibrary.HandleError("Create", "aaApi_Login", adocumentproperties.Name);

				int liFolderId = ProjectWiseLibrary.EnsureFolderPath(adocumentproperties.FolderNamePath);
				if (liFolderId == -1)
					ProjectWiseLibrary.HandleError("Create", "aaApi_CreateProject", adocumentproperties.FolderNamePath);

				UnmanagedString lpstringLocalPath = new UnmanagedString(adocumentproperties.LocalDocumentPath);
				UnmanagedString lpstringFileName = new UnmanagedString(adocumentproperties.FileName);
				UnmanagedString lpstringName = new UnmanagedString(adocumentproperties.Name);
				UnmanagedString lpstringDescription = new UnmanagedString(adocumentproperties.Description);
				int liDocumentId = PInvoke.aaApi_CreateDocument(liFolderId, lpstringLocalPath.ToLPCTSTR(), lpstringFileName.ToLPCTSTR(),
					lpstringName.ToLPCTSTR(), lpstringDescription.ToLPCTSTR(), adocumentproperties.ApplicationId, adocumentproperties.CheckOut);
				lpstringLocalPath.Dispose();
				lpstringFileName.Dispose();
				lpstringName.Dispose();
				lpstringDescription.Dispose();
				if (liDocumentId == -1)
					ProjectWiseLibrary.HandleError("Create", "aaApi_CreateDocument", Path.GetFileName(adocumentproperties.LocalDocumentPath));

				// Only a checked out document has a local copy.
				Initialize(liFolderId, liDocumentId, null, adocumentproperties.CheckOut ? String.Empty : null);
			}
			finally
			{
				PopActiveDatasource();
			}
		} // Create(DocumentCreationProperties)

		public bool CreateInteractive(string apstringLocalDocumentPath, bool aboolCheckOut, bool aboolAllowNameChange, string apstringApplicationName)
		{
			return CreateInteractiveEx(ref apstringLocalDocumentPath, null, null, null, null, null, aboolCheckOut, aboolAllowNameChange, apstringApplicationName);
		}

		/// <summary>Let the user choose the format, when there are several, and the folder, then
		/// have the application save the file and create the document from it.</summary>
		/// <param name="apstringLocalDocumentPath">Local file; on return, the file that was
		/// saved.</param>
		/// <param name="saveDelegate">Writes the file; null when it is already written.</param>
		/// <param name="saveParam">Handed to the save delegate.</param>
		/// <param name="dialogTitle">Title of the format dialog.</param>
		/// <param name="fileExtensions">Extensions offered, without "*."; null offers the file's
		/// own.</param>
		/// <param name="fileExtensionDescriptions">Descriptions of the extensions.</param>
		/// <param name="aboolCheckOut">Whether the new document stays checked out.</param>
		/// <param name="aboolAllowNameChange">Whether a name the folder already holds is changed
		/// instead of failing.</param>
		/// <param name="apstringApplicationName">Application the document belongs to.</param>
		/// <returns>False when the user cancelled or the save failed.</returns>
		public bool CreateInteractiveEx(ref string apstringLocalDocumentPath, SaveDelegate saveDelegate, object saveParam, string dialogTitle,
			ArrayList fileExtensions, ArrayList fileExtensionDescriptions, bool aboolCheckOut, bool aboolAllowNameChange, string apstringApplicationName)
		{
			PushActiveDatasource();
			try
			{
				if (EnsureOwningDatasourceIsOpenAndActive() == false)
					return (false);

				if (fileExtensions != null && fileExtensions.Count > 1)
				{
					using (SaveAsForm lform = new SaveAsForm(fileExtensions, fileExtensionDescriptions, Path.GetExtension(apstringLocalDocumentPath).TrimStart('.')))
					{
						if (dialogTitle != null)
							lform.Text = dialogTitle;
						if (lform.ShowDialog() != DialogResult.OK)
							return (false);
						apstringLocalDocumentPath = Path.ChangeExtension(apstringLocalDocumentPath, lform.SelectedExtension);
					}
				}
				else if (fileExtensions != null && fileExtensions.Count == 1)
				{
					apstringLocalDocumentPath = Path.ChangeExtension(apstringLocalDocumentPath, (string)fileExtensions[0]);
				}

				int liFolderId = ProjectWiseLibrary.BrowseForFolderInteractive();
				if (liFolderId == -1)
					return (false);

				if (saveDelegate != null && saveDelegate(ref apstringLocalDocumentPath, saveParam, new SaveOptions()) == false)
					return (false);

				DocumentCreationProperties lpoproperties = new DocumentCreationProperties();
				lpoproperties.FolderNamePath = ProjectWiseLibrary.GetFolderName(liFolderId);
				lpoproperties.LocalDocumentPath = apstringLocalDocumentPath;
				lpoproperties.CheckOut = aboolCheckOut;
				lpoproperties.ApplicationId = Manager.ApplicationIdFor(apstringApplicationName, OwningDatasource);
				// A name the folder already holds gets a number added, e.g. "Model (2).stsw".
				string lstringFileName = Path.GetFileName(apstringLocalDocumentPath);
				for (int liNumber = 2; aboolAllowNameChange && ProjectWiseLibrary.DocumentIdForFileName(liFolderId, lstringFileName) != -1; liNumber++)
				{
					lstringFileName = Path.GetFileNameWithoutExtension(apstringLocalDocumentPath) + " (" + liNumber + ")" + Path.GetExtension(apstringLocalDocumentPath);
					lpoproperties.FileName = lstringFileName;
					lpoproperties.Name = lstringFileName;
				}
				Create(lpoproperties);
				return (true);
			}
			finally
			{
				PopActiveDatasource();
			}
		} // CreateInteractiveEx(...)

		/// <summary>Initialize the document by folder and name and bring its local copy up to
		/// date.</summary>
		public bool InitializeAndRefreshFile(string apstringFolderNamePath, string apstringDocumentName)
		{
			PushActiveDatasource();
			try
			{
				return (InitializeByName(apstringFolderNamePath, apstringDocumentName, false) && RefreshLocalFile());
			}
			finally
			{
				PopActiveDatasource();
			}
		} // InitializeAndRefreshFile(..)

		public bool InitializeAndRefreshFileFromGuid(Guid aguid)
		{
			PushActiveDatasource();
			try
			{
				return (InitializeFromGuid(aguid) && RefreshLocalFile());
			}
			finally
			{
				PopActiveDatasource();
			}
		} // InitializeAndRefreshFileFromGuid(..)

		public bool InitializeDocumentBasicFromGuid(Guid aguid)
		{
			PushActiveDatasource();
			try
			{
				return (InitializeFromGuid(aguid));
			}
			finally
			{
				PopActiveDatasource();
			}
		} // InitializeDocumentBasicFromGuid(..)

		#endregion

		#region Internal Member Functions

		/// <summary>Check out the initialized document.</summary>
		internal bool CheckOut()
		{
			if (RunOnServer("CheckOut", PInvoke.aaApi_CheckOutDocument) == false)
				return (false);
			m_pstringLocalPath = RetrieveLocalPath();
			return (true);
		} // CheckOut()

		/// <summary>Copy the initialized document out.</summary>
		internal bool CopyOut()
		{
			if (RunOnServer("CopyOut", PInvoke.aaApi_CopyOutDocument) == false)
				return (false);
			m_pstringLocalPath = RetrieveLocalPath();
			return (true);
		} // CopyOut()

		internal void SetSpatialLocation(string apstringPolygon, string apstringSpatialReference)
		{
			UnmanagedString lpstringPolygon = new UnmanagedString(apstringPolygon);
			UnmanagedString lpstringSpatialReference = new UnmanagedString(apstringSpatialReference);
			try
			{
				RunOnServer("SetSpatialLocation", (folderId, documentId) =>
					PInvoke.aaApi_SetDocumentSpatialLocation(folderId, documentId, lpstringPolygon.ToLPCTSTR(), lpstringSpatialReference.ToLPCTSTR()));
			}
			finally
			{
				lpstringPolygon.Dispose();
				lpstringSpatialReference.Dispose();
			}
		} // SetSpatialLocation(..)

		#endregion

		#region Private Member Functions

		/// <summary>Point this object at a document of the server. The name is read from the
		/// server when it is null. The local path is refreshed for an empty string and left as it
		/// is for null.</summary>
		private unsafe void Initialize(int alFolderId, int alDocumentId, string apstringName, string apstringLocalPath)
		{
			_GUID* lpguid = ProjectWiseLibrary.GetDocumentGuid(alFolderId, alDocumentId);
			if (lpguid == null)
			{
				Reset();
				ProjectWiseLibrary.HandleError("Initialize", "aaApi_SelectDocument", apstringName);
			}

			m_longFolderId = alFolderId;
			m_longDocumentId = alDocumentId;
			m_DocGuid = *(Guid*)lpguid;
			m_pstringName = apstringName ?? ProjectWiseLibrary.GetDocumentName(alFolderId, alDocumentId);
			m_pstringFileName = null;
			if (apstringLocalPath != null)
			{
				m_pstringLocalPath = apstringLocalPath.Length == 0 ? RetrieveLocalPath() : apstringLocalPath;
			}
		} // Initialize(..)

		/// <summary>Find the document in the folder and initialize this object with it.</summary>
		private bool InitializeByName(string apstringFolderNamePath, string apstringDocumentName, bool aboolUseDescription)
		{
			if (EnsureOwningDatasourceIsOpenAndActive() == false)
				return (false);

			int liFolderId = aboolUseDescription ? ProjectWiseLibrary.FolderIdForDescription(apstringFolderNamePath) : ProjectWiseLibrary.FolderIdFor(apstringFolderNamePath);
			int liDocumentId = -1;
			if (liFolderId != -1)
			{
				liDocumentId = aboolUseDescription ? ProjectWiseLibrary.DocumentIdForFileDescription(liFolderId, apstringDocumentName)
					: ProjectWiseLibrary.DocumentIdFor(liFolderId, apstringDocumentName);
			}
			if (liDocumentId == -1)
			{
				Reset();
				ProjectWiseLibrary.HandleError("Open", "aaApi_SelectDocumentsByNameProp", apstringDocumentName);
			}

			Initialize(liFolderId, liDocumentId, null, null);
			return (true);
		} // InitializeByName(..)

		private unsafe bool InitializeFromGuid(Guid aguid)
		{
			if (EnsureOwningDatasourceIsOpenAndActive() == false)
				return (false);

			int liFolderId = ProjectWiseLibrary.FolderIdForGUID((_GUID*)&aguid);
			int liDocumentId = ProjectWiseLibrary.DocumentIdForGUID((_GUID*)&aguid);
			if (liFolderId == -1 || liDocumentId == -1)
			{
				Reset();
				ProjectWiseLibrary.HandleError("Open", "aaApi_GUIDSelectDocument", aguid.ToString());
			}

			Initialize(liFolderId, liDocumentId, null, null);
			return (true);
		} // InitializeFromGuid(..)

		/// <summary>Where the client keeps the local copy of the document.</summary>
		private string RetrieveLocalPath()
		{
			return (Marshal.PtrToStringUni(PInvoke.aaApi_GetDocumentWorkingFile(m_longFolderId, m_longDocumentId)));
		} // RetrieveLocalPath()

		/// <summary>Run a client API call on this document with the owning datasource active.
		/// Throws when the call fails.</summary>
		/// <returns>False when the datasource could not be opened.</returns>
		private bool RunOnServer(string apstringOperation, Func<int, int, bool> apcall)
		{
			PushActiveDatasource();
			try
			{
				if (EnsureOwningDatasourceIsOpenAndActive() == false)
					return (false);
				if (apcall(m_longFolderId, m_longDocumentId) == false)
					ProjectWiseLibrary.HandleError(apstringOperation, apcall.Method.Name, Name);
				return (true);
			}
			finally
			{
				PopActiveDatasource();
			}
		} // RunOnServer(..)

		#endregion
	}// Document
} // namespace
