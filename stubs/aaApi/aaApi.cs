// Stand-in for the document server's native client API (aaApi_* and aaOApi_* functions and the
// _GUID struct, declared at global scope as the native header does). The server is a folder on
// this machine named by the DOCUMENT_SERVER_ROOT environment variable: each subfolder is a
// datasource, its subfolders are the server's folders and its files are the documents. The local
// user logs in without a dialog. Documents are copied for real between the server folder and a
// working directory ("<working directory>\<datasource>\dms<folder id>\<file>"), and the catalog in
// each datasource keeps IDs, GUIDs, names, check-outs and sets. Selections work as in the native
// API: a Select call fills a buffer that the property getters then read by row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DocumentServer;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct _GUID
{
	public uint Data1;
	public ushort Data2;
	public ushort Data3;
	public fixed byte Data4[8];
}

/// <summary>
/// Properties of a row of the document selection.
/// </summary>
public enum DocumentProperty
{
	Id = 1,
	Name = 2,
	FileName = 3,
	Description = 4,
	ApplicationId = 15,
	FolderId = 29,
	Guid = 47
}

/// <summary>
/// Properties of a row of the folder selection.
/// </summary>
public enum FolderProperty
{
	Id = 1,
	ParentId = 2
}

/// <summary>
/// Properties of a row of the set member selection.
/// </summary>
public enum SetMemberProperty
{
	Id = 1,
	FolderId = 2,
	DocumentId = 3,
	Type = 4
}

/// <summary>
/// The selections that aaApi_DmsThreadGetBufferNumericProperty reads.
/// </summary>
public enum SelectionBuffer
{
	Documents = 7,
	Folders = 18,
	SetMembers = 30
}

/// <summary>
/// What aaApi_GetLastErrorId gives after a failed call.
/// </summary>
public enum ServerError
{
	None = 0,
	NotAvailable = 1,
	NoSuchDatasource = 2,
	NotLoggedIn = 3,
	NotFound = 4,
	CheckedOut = 5,
	AlreadyExists = 6,
	FileError = 7
}

/// <summary>
/// The client API functions. The class is not static so that the binding classes can inherit them.
/// </summary>
public unsafe class aaApi
{
	public const string ServerRootVariable = "DOCUMENT_SERVER_ROOT";

	private class Session
	{
		public string Datasource;
		public string User;
		public Catalog Catalog;
	}

	private static bool s_initialized;
	private static string s_workingDirectory;
	private static readonly Dictionary<IntPtr, Session> s_sessions = new Dictionary<IntPtr, Session>();
	private static int s_nextHandle = 1;
	private static Session s_active;
	private static List<string> s_datasources = new List<string>();
	private static List<CatalogDocument> s_documents = new List<CatalogDocument>();
	private static List<CatalogFolder> s_folders = new List<CatalogFolder>();
	private static List<CatalogSetMember> s_members = new List<CatalogSetMember>();
	private static ServerError s_lastError;
	private static string s_lastErrorMessage = string.Empty;
	private static IntPtr s_returnedString = IntPtr.Zero;
	private static _GUID* s_returnedGuid = (_GUID*)Marshal.AllocHGlobal(sizeof(_GUID)).ToPointer();

	protected aaApi()
	{
	}

	#region Client and datasources

	public static bool aaApi_Initialize()
	{
		string root = Environment.GetEnvironmentVariable(ServerRootVariable);
		s_initialized = !string.IsNullOrEmpty(root) && Directory.Exists(root);
		if (!s_initialized)
			Fail(ServerError.NotAvailable, "No document server folder is set in " + ServerRootVariable + ".");
		return s_initialized;
	}

	public static void aaApi_Uninitialize()
	{
		s_sessions.Clear();
		s_active = null;
		s_initialized = false;
	}

	public static void aaApi_SetWorkingDirectory(IntPtr directory)
	{
		s_workingDirectory = Text(directory);
	}

	public static int aaApi_SelectDatasources()
	{
		if (!s_initialized)
			return Fail(ServerError.NotAvailable, "The client is not initialized.", -1);
		s_datasources = Directory.GetDirectories(Environment.GetEnvironmentVariable(ServerRootVariable))
			.Select(Path.GetFileName).Where(name => !name.StartsWith(".")).OrderBy(name => name).ToList();
		return s_datasources.Count;
	}

	public static IntPtr aaApi_GetDatasourceFullName(int index)
	{
		return index >= 0 && index < s_datasources.Count ? ReturnString(s_datasources[index]) : IntPtr.Zero;
	}

	/// <summary>
	/// Logs the local user in to the datasource and makes it the active one; zero when it fails.
	/// </summary>
	public static IntPtr aaApi_Login(IntPtr datasource)
	{
		string name = Text(datasource);
		string directory = DatasourceDirectory(name);
		if (directory == null)
			return new IntPtr(Fail(ServerError.NoSuchDatasource, "There is no datasource " + name + ".", 0));
		Session session = new Session { Datasource = name, User = Environment.UserName, Catalog = Catalog.Load(directory) };
		IntPtr handle = new IntPtr(s_nextHandle++);
		s_sessions[handle] = session;
		s_active = session;
		return handle;
	}

	public static bool aaApi_Logout(IntPtr datasource)
	{
		Session session;
		if (!s_sessions.TryGetValue(datasource, out session))
			return Fail(ServerError.NotLoggedIn, "The datasource is not logged in.", false);
		s_sessions.Remove(datasource);
		if (s_active == session)
			s_active = null;
		return true;
	}

	public static bool aaApi_ActivateDatasource(IntPtr datasource)
	{
		Session session;
		if (!s_sessions.TryGetValue(datasource, out session))
			return Fail(ServerError.NotLoggedIn, "The datasource is not logged in.", false);
		s_active = session;
		return true;
	}

	/// <summary>
	/// A connection number for another program to share; negative when the datasource is missing.
	/// </summary>
	public static int aaApi_AddPartnerConnection(IntPtr datasource, IntPtr userName, IntPtr password)
	{
		// userName and password are ignored here; the only check is that the datasource folder
		// exists, and the number handed back comes from the same counter as login handles. The
		// native call uses the credentials to open the connection.
		if (DatasourceDirectory(Text(datasource)) == null)
			return Fail(ServerError.NoSuchDatasource, "There is no datasource " + Text(datasource) + ".", -1);
		return s_nextHandle++;
	}

	// This server keeps no user or interface settings, so every setting reads as off.
	public static int aaApi_GetUserNumericSetting(int setting)
	{
		return 0;
	}

	public static int aaApi_GetGUISetting(int setting)
	{
		return 0;
	}

	public static int aaApi_GetLastErrorId()
	{
		return (int)s_lastError;
	}

	public static IntPtr aaApi_GetLastErrorMessage()
	{
		return ReturnString(s_lastErrorMessage);
	}

	// This server defines no applications and no attributes.
	public static int aaApi_GetApplicationIdByName(IntPtr name)
	{
		return Fail(ServerError.NotFound, "There is no application " + Text(name) + ".", -1);
	}

	public static void* aaOApi_FindAttributePtrByName(IntPtr name)
	{
		return null;
	}

	public static int aaOApi_GetAttributeId(void* attribute)
	{
		return 0;
	}

	#endregion

	#region Folders

	public static int aaApi_GetProjectIdByNamePath(IntPtr path)
	{
		Session session = Active();
		if (session == null)
			return -1;
		int folderId = 0;
		foreach (string name in (Text(path) ?? string.Empty).Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
		{
			CatalogFolder folder = session.Catalog.Folders.FirstOrDefault(f => f.ParentId == folderId && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
			if (folder == null)
				return Fail(ServerError.NotFound, "There is no folder " + Text(path) + ".", -1);
			folderId = folder.Id;
		}
		return folderId == 0 ? Fail(ServerError.NotFound, "A folder path is needed.", -1) : folderId;
	}

	/// <summary>
	/// A folder's description is its name on this server.
	/// </summary>
	public static int aaApi_GetProjectIdByDescriptionPath(IntPtr path)
	{
		return aaApi_GetProjectIdByNamePath(path);
	}

	public static int aaApi_SelectProject(int folderId)
	{
		return SelectFolders(f => f.Id == folderId);
	}

	public static int aaApi_GUIDSelectProject(_GUID* guid)
	{
		Guid folderGuid = *(Guid*)guid;
		return SelectFolders(f => f.Guid == folderGuid);
	}

	public static int aaApi_SelectChildProjects(int folderId)
	{
		return SelectFolders(f => f.ParentId == folderId);
	}

	public static int aaApi_GetProjectNumericProperty(int property, int index)
	{
		if (index < 0 || index >= s_folders.Count)
			return 0;
		return property == (int)FolderProperty.ParentId ? s_folders[index].ParentId : property == (int)FolderProperty.Id ? s_folders[index].Id : 0;
	}

	public static IntPtr aaApi_GetProjectNamePath(int folderId)
	{
		Session session = Active();
		if (session == null || session.Catalog.Folder(folderId) == null)
			return IntPtr.Zero;
		return ReturnString(session.Catalog.NamePath(folderId));
	}

	/// <summary>
	/// This gives the file URI of the folder's directory on this machine, not a link to the
	/// document server as the native call does.
	/// </summary>
	public static IntPtr aaApi_GetProjectUrl(int folderId)
	{
		Session session = Active();
		if (session == null || session.Catalog.Folder(folderId) == null)
			return IntPtr.Zero;
		return ReturnString(new Uri(session.Catalog.FolderDirectory(folderId)).AbsoluteUri);
	}

	public static int aaApi_CreateProject(int parentId, IntPtr name)
	{
		Session session = Active();
		if (session == null)
			return -1;
		string folderName = Text(name);
		if (parentId != 0 && session.Catalog.Folder(parentId) == null)
			return Fail(ServerError.NotFound, "There is no parent folder.", -1);
		if (session.Catalog.Folders.Any(f => f.ParentId == parentId && string.Equals(f.Name, folderName, StringComparison.OrdinalIgnoreCase)))
			return Fail(ServerError.AlreadyExists, "The folder " + folderName + " exists.", -1);
		Directory.CreateDirectory(Path.Combine(session.Catalog.FolderDirectory(parentId), folderName));
		CatalogFolder folder = session.Catalog.AddFolder(parentId, folderName);
		session.Catalog.Save();
		return folder.Id;
	}

	/// <summary>
	/// Only an empty folder is deleted; 1 on success.
	/// </summary>
	public static int aaApi_DeleteProjectById(int folderId)
	{
		Session session = Active();
		if (session == null)
			return 0;
		if (session.Catalog.Folder(folderId) == null)
			return Fail(ServerError.NotFound, "There is no such folder.", 0);
		if (session.Catalog.Folders.Any(f => f.ParentId == folderId) || session.Catalog.Documents.Any(d => d.FolderId == folderId))
			return Fail(ServerError.AlreadyExists, "The folder is not empty.", 0);
		Directory.Delete(session.Catalog.FolderDirectory(folderId));
		session.Catalog.Folders.RemoveAll(f => f.Id == folderId);
		session.Catalog.Save();
		return 1;
	}

	public static int aaApi_SetParentProject(int folderId, int parentId)
	{
		Session session = Active();
		if (session == null)
			return 0;
		CatalogFolder folder = session.Catalog.Folder(folderId);
		if (folder == null || session.Catalog.Folder(parentId) == null)
			return Fail(ServerError.NotFound, "There is no such folder.", 0);
		string source = session.Catalog.FolderDirectory(folderId);
		Directory.Move(source, Path.Combine(session.Catalog.FolderDirectory(parentId), folder.Name));
		folder.ParentId = parentId;
		session.Catalog.Save();
		return 1;
	}

	/// <summary>
	/// The folder browser of the client; -1 when the user cancels or leaves the datasource.
	/// </summary>
	public static int aaApi_SelectProjectDlg()
	{
		Session session = Active();
		if (session == null)
			return -1;
		using (FolderBrowserDialog dialog = new FolderBrowserDialog())
		{
			dialog.SelectedPath = session.Catalog.Directory;
			if (dialog.ShowDialog() != DialogResult.OK)
				return -1;
			session.Catalog = Catalog.Load(session.Catalog.Directory);
			return FolderOfDirectory(session, dialog.SelectedPath);
		}
	}

	#endregion

	#region Documents

	/// <summary>
	/// In all three overloads the version argument is ignored, so documents of any version match;
	/// the native call also filters on version. An int stands in for each criterion that is not
	/// given, and it reaches the shared filter as null, which matches anything.
	/// </summary>
	public static int aaApi_SelectDocumentsByNameProp(int folderId, int fileName, IntPtr name, int description, int version)
	{
		return SelectDocumentsByNameProp(folderId, null, Text(name), null);
	}

	public static int aaApi_SelectDocumentsByNameProp(int folderId, IntPtr fileName, int name, int description, int version)
	{
		return SelectDocumentsByNameProp(folderId, Text(fileName), null, null);
	}

	public static int aaApi_SelectDocumentsByNameProp(int folderId, int fileName, int name, IntPtr description, int version)
	{
		return SelectDocumentsByNameProp(folderId, null, null, Text(description));
	}

	public static int aaApi_SelectDocumentsByProjectId(int folderId)
	{
		return SelectDocuments(d => d.FolderId == folderId);
	}

	public static int aaApi_SelectDocument(int folderId, int documentId)
	{
		return SelectDocuments(d => d.FolderId == folderId && d.Id == documentId);
	}

	public static int aaApi_GUIDSelectDocument(_GUID* guid)
	{
		Guid documentGuid = *(Guid*)guid;
		return SelectDocuments(d => d.Guid == documentGuid);
	}

	public static int aaApi_GetDocumentNumericProperty(int property, int index)
	{
		if (index < 0 || index >= s_documents.Count)
			return 0;
		CatalogDocument document = s_documents[index];
		switch ((DocumentProperty)property)
		{
		case DocumentProperty.Id:
			return document.Id;
		case DocumentProperty.FolderId:
			return document.FolderId;
		case DocumentProperty.ApplicationId:
			return document.ApplicationId;
		default:
			return 0;
		}
	}

	public static IntPtr aaApi_GetDocumentStringProperty(int property, int index)
	{
		if (index < 0 || index >= s_documents.Count)
			return IntPtr.Zero;
		CatalogDocument document = s_documents[index];
		switch ((DocumentProperty)property)
		{
		case DocumentProperty.Name:
			return ReturnString(document.Name);
		case DocumentProperty.FileName:
			return ReturnString(document.FileName);
		case DocumentProperty.Description:
			return ReturnString(document.Description);
		default:
			return IntPtr.Zero;
		}
	}

	public static _GUID* aaApi_GetDocumentGuidProperty(int property, int index)
	{
		if (property != (int)DocumentProperty.Guid || index < 0 || index >= s_documents.Count)
			return null;
		*(Guid*)s_returnedGuid = s_documents[index].Guid;
		return s_returnedGuid;
	}

	/// <summary>
	/// Copies the local file into the folder as a new document; its ID, or -1. A null file name,
	/// name or description falls back to the local file's name.
	/// </summary>
	public static int aaApi_CreateDocument(int folderId, IntPtr localPath, IntPtr fileName, IntPtr name, IntPtr description, int applicationId, bool checkOut)
	{
		Session session = Active();
		if (session == null)
			return -1;
		if (session.Catalog.Folder(folderId) == null)
			return Fail(ServerError.NotFound, "There is no such folder.", -1);
		string source = Text(localPath);
		if (source == null || !File.Exists(source))
			return Fail(ServerError.FileError, "There is no file " + source + ".", -1);
		string documentFileName = Text(fileName) ?? Path.GetFileName(source);
		if (session.Catalog.Documents.Any(d => d.FolderId == folderId && string.Equals(d.FileName, documentFileName, StringComparison.OrdinalIgnoreCase)))
			return Fail(ServerError.AlreadyExists, "The folder holds " + documentFileName + ".", -1);
		CatalogDocument document = session.Catalog.AddDocument(folderId, documentFileName);
		document.Name = Text(name) ?? documentFileName;
		document.Description = Text(description) ?? document.Name;
		document.ApplicationId = applicationId;
		File.Copy(source, session.Catalog.DocumentFile(document));
		if (checkOut)
		{
			document.CheckedOutBy = session.User;
			CopyToWorkingFile(session, document);
		}
		session.Catalog.Save();
		return document.Id;
	}

	public static bool aaApi_CheckOutDocument(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document == null || !NotCheckedOutByOther(session, document))
			return false;
		CopyToWorkingFile(session, document);
		document.CheckedOutBy = session.User;
		session.Catalog.Save();
		return true;
	}

	/// <summary>
	/// A copy the user has checked out is the working file and is left as it is.
	/// </summary>
	public static bool aaApi_CopyOutDocument(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document == null)
			return false;
		if (document.CheckedOutBy != session.User)
			CopyToWorkingFile(session, document);
		return true;
	}

	public static bool aaApi_CheckInDocument(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = CheckedOutDocument(folderId, documentId, out session);
		if (document == null)
			return false;
		CopyToServerFile(session, document);
		document.CheckedOutBy = null;
		session.Catalog.Save();
		return true;
	}

	public static bool aaApi_UpdateServerCopy(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = CheckedOutDocument(folderId, documentId, out session);
		if (document == null)
			return false;
		CopyToServerFile(session, document);
		return true;
	}

	/// <summary>
	/// Ends the check-out without sending the working file.
	/// </summary>
	public static bool aaApi_FreeDocument(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = CheckedOutDocument(folderId, documentId, out session);
		if (document == null)
			return false;
		document.CheckedOutBy = null;
		session.Catalog.Save();
		return true;
	}

	public static bool aaApi_DeleteDocument(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document == null || !NotCheckedOutByOther(session, document))
			return false;
		File.Delete(session.Catalog.DocumentFile(document));
		session.Catalog.Documents.Remove(document);
		session.Catalog.Sets.RemoveAll(s => s.MasterDocumentId == document.Id);
		foreach (CatalogSet set in session.Catalog.Sets)
			set.Members.RemoveAll(m => m.DocumentId == document.Id);
		session.Catalog.Save();
		return true;
	}

	/// <summary>
	/// Deletes the working file, if there is one.
	/// </summary>
	public static bool aaApi_PurgeDocumentCopy(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document == null)
			return false;
		string workingFile = WorkingFile(session, document);
		if (File.Exists(workingFile))
		{
			File.SetAttributes(workingFile, FileAttributes.Normal);
			File.Delete(workingFile);
		}
		return true;
	}

	public static IntPtr aaApi_GetDocumentWorkingFile(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		return document == null ? IntPtr.Zero : ReturnString(WorkingFile(session, document));
	}

	/// <summary>
	/// 1 when the logged-in user has the document checked out, 0 when not, -1 when there is no
	/// such document.
	/// </summary>
	public static int aaApi_IsDocumentCheckedOut(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document == null)
			return -1;
		return document.CheckedOutBy == session.User ? 1 : 0;
	}

	/// <summary>
	/// 1 when the working file has the server file's time, 0 when it differs or is missing.
	/// </summary>
	public static int aaApi_IsDocumentCopyUpToDate(int folderId, int documentId)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document == null)
			return -1;
		string workingFile = WorkingFile(session, document);
		return File.Exists(workingFile) && File.GetLastWriteTimeUtc(workingFile) == File.GetLastWriteTimeUtc(session.Catalog.DocumentFile(document)) ? 1 : 0;
	}

	/// <summary>
	/// Stores the document's location (a polygon and its spatial reference, as text); null clears
	/// it.
	/// </summary>
	public static bool aaApi_SetDocumentSpatialLocation(int folderId, int documentId, IntPtr polygon, IntPtr spatialReference)
	{
		Session session;
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document == null)
			return false;
		document.SpatialLocation = Text(polygon);
		document.SpatialReference = Text(spatialReference);
		session.Catalog.Save();
		return true;
	}

	/// <summary>
	/// The document browser of the client: an open-file dialog on the datasource's folder.
	/// </summary>
	public static bool aaApi_SelectDocumentDlg(IntPtr filter, bool showReadOnly, int* folderId, int* documentId, bool* readOnly)
	{
		Session session = Active();
		if (session == null)
			return false;
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.InitialDirectory = session.Catalog.Directory;
			string fileFilter = Text(filter);
			if (!string.IsNullOrEmpty(fileFilter))
				dialog.Filter = fileFilter;
			dialog.ShowReadOnly = showReadOnly;
			if (dialog.ShowDialog() != DialogResult.OK)
				return false;
			session.Catalog = Catalog.Load(session.Catalog.Directory);
			*folderId = FolderOfDirectory(session, Path.GetDirectoryName(dialog.FileName));
			CatalogDocument document = session.Catalog.Documents.FirstOrDefault(d => d.FolderId == *folderId && d.FileName == Path.GetFileName(dialog.FileName));
			if (document == null)
				return Fail(ServerError.NotFound, dialog.FileName + " is not a document of the datasource.", false);
			*documentId = document.Id;
			*readOnly = dialog.ReadOnlyChecked;
			return true;
		}
	}

	// This server keeps no further document properties, so it hands out no data buffers.
	public static IntPtr aaApi_SelectDocumentDataBuffer(int folderId, int documentId)
	{
		return IntPtr.Zero;
	}

	public static IntPtr aaApi_DmsDataBufferGetStringProperty(IntPtr dataBuffer, int property, int index)
	{
		return IntPtr.Zero;
	}

	public static ulong aaApi_DmsDataBufferGetUint64Property(IntPtr dataBuffer, int property, int index)
	{
		return 0;
	}

	public static int aaApi_DmsDataBufferGetNumericProperty(IntPtr dataBuffer, int property, int index)
	{
		return 0;
	}

	public static void aaApi_DmsDataBufferFree(IntPtr dataBuffer)
	{
	}

	#endregion

	#region Sets

	/// <summary>
	/// The set whose master is the document; an existing one is returned as it is.
	/// </summary>
	public static int aaApi_CreateSet(int masterFolderId, int masterDocumentId)
	{
		Session session;
		if (Document(masterFolderId, masterDocumentId, out session) == null)
			return 0;
		CatalogSet set = session.Catalog.SetOfMaster(masterFolderId, masterDocumentId);
		if (set == null)
		{
			set = new CatalogSet { Id = session.Catalog.NextId++, MasterFolderId = masterFolderId, MasterDocumentId = masterDocumentId };
			session.Catalog.Sets.Add(set);
			session.Catalog.Save();
		}
		return set.Id;
	}

	/// <summary>
	/// 0 when the document is the master of no set.
	/// </summary>
	public static int aaApi_GetSetId(int masterFolderId, int masterDocumentId)
	{
		Session session = Active();
		if (session == null)
			return 0;
		CatalogSet set = session.Catalog.SetOfMaster(masterFolderId, masterDocumentId);
		return set == null ? 0 : set.Id;
	}

	public static int aaApi_AddSetMember(int setId, int folderId, int documentId, int type)
	{
		Session session;
		CatalogSet set = Set(setId, out session);
		if (set == null)
			return 0;
		if (session.Catalog.Document(folderId, documentId) == null)
			return Fail(ServerError.NotFound, "There is no such document.", 0);
		CatalogSetMember member = new CatalogSetMember { Id = session.Catalog.NextId++, FolderId = folderId, DocumentId = documentId, Type = type };
		set.Members.Add(member);
		session.Catalog.Save();
		return member.Id;
	}

	public static bool aaApi_DeleteSetMember(int setId, int memberId)
	{
		Session session;
		CatalogSet set = Set(setId, out session);
		if (set == null || set.Members.RemoveAll(m => m.Id == memberId) == 0)
			return Fail(ServerError.NotFound, "There is no such set member.", false);
		session.Catalog.Save();
		return true;
	}

	public static bool aaApi_DeleteSet(int setId)
	{
		Session session;
		CatalogSet set = Set(setId, out session);
		if (set == null)
			return false;
		session.Catalog.Sets.Remove(set);
		session.Catalog.Save();
		return true;
	}

	public static int aaApi_SelectSetMembers(int setId)
	{
		Session session;
		CatalogSet set = Set(setId, out session);
		if (set == null)
			return -1;
		s_members = set.Members.ToList();
		return s_members.Count;
	}

	/// <summary>
	/// Reads a number from a row of one of the selections.
	/// </summary>
	public static int aaApi_DmsThreadGetBufferNumericProperty(int buffer, int property, int index)
	{
		switch ((SelectionBuffer)buffer)
		{
		case SelectionBuffer.Documents:
			return aaApi_GetDocumentNumericProperty(property, index);
		case SelectionBuffer.Folders:
			return aaApi_GetProjectNumericProperty(property, index);
		case SelectionBuffer.SetMembers:
			if (index < 0 || index >= s_members.Count)
				return 0;
			CatalogSetMember member = s_members[index];
			return property == (int)SetMemberProperty.Id ? member.Id : property == (int)SetMemberProperty.FolderId ? member.FolderId
				: property == (int)SetMemberProperty.DocumentId ? member.DocumentId : property == (int)SetMemberProperty.Type ? member.Type : 0;
		default:
			return 0;
		}
	}

	#endregion

	#region Helpers

	private static string Text(IntPtr text)
	{
		return Marshal.PtrToStringUni(text);
	}

	/// <summary>
	/// Strings handed back stay valid until the next one is handed back, as with the native client.
	/// </summary>
	private static IntPtr ReturnString(string text)
	{
		if (s_returnedString != IntPtr.Zero)
			Marshal.FreeHGlobal(s_returnedString);
		s_returnedString = Marshal.StringToHGlobalUni(text);
		return s_returnedString;
	}

	private static T Fail<T>(ServerError error, string message, T result)
	{
		s_lastError = error;
		s_lastErrorMessage = message;
		return result;
	}

	private static void Fail(ServerError error, string message)
	{
		Fail(error, message, 0);
	}

	private static string DatasourceDirectory(string name)
	{
		if (!s_initialized || string.IsNullOrEmpty(name) || name.StartsWith(".") || name.IndexOfAny(new char[] { '\\', '/' }) >= 0)
			return null;
		string directory = Path.Combine(Environment.GetEnvironmentVariable(ServerRootVariable), name);
		return Directory.Exists(directory) ? directory : null;
	}

	private static Session Active()
	{
		return s_active ?? Fail<Session>(ServerError.NotLoggedIn, "No datasource is logged in.", null);
	}

	private static int SelectFolders(Func<CatalogFolder, bool> predicate)
	{
		Session session = Active();
		if (session == null)
			return -1;
		s_folders = session.Catalog.Folders.Where(predicate).ToList();
		return s_folders.Count;
	}

	private static int SelectDocuments(Func<CatalogDocument, bool> predicate)
	{
		Session session = Active();
		if (session == null)
			return -1;
		s_documents = session.Catalog.Documents.Where(predicate).ToList();
		return s_documents.Count;
	}

	/// <summary>
	/// Null criteria match any document; names are compared without regard to case.
	/// </summary>
	private static int SelectDocumentsByNameProp(int folderId, string fileName, string name, string description)
	{
		return SelectDocuments(d => d.FolderId == folderId
			&& (fileName == null || string.Equals(d.FileName, fileName, StringComparison.OrdinalIgnoreCase))
			&& (name == null || string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase))
			&& (description == null || string.Equals(d.Description, description, StringComparison.OrdinalIgnoreCase)));
	}

	private static CatalogDocument Document(int folderId, int documentId, out Session session)
	{
		session = Active();
		if (session == null)
			return null;
		return session.Catalog.Document(folderId, documentId) ?? Fail<CatalogDocument>(ServerError.NotFound, "There is no such document.", null);
	}

	private static CatalogDocument CheckedOutDocument(int folderId, int documentId, out Session session)
	{
		CatalogDocument document = Document(folderId, documentId, out session);
		if (document != null && document.CheckedOutBy != session.User)
			return Fail<CatalogDocument>(ServerError.CheckedOut, document.FileName + " is not checked out to " + session.User + ".", null);
		return document;
	}

	private static bool NotCheckedOutByOther(Session session, CatalogDocument document)
	{
		if (document.CheckedOutBy == null || document.CheckedOutBy == session.User)
			return true;
		return Fail(ServerError.CheckedOut, document.FileName + " is checked out to " + document.CheckedOutBy + ".", false);
	}

	private static CatalogSet Set(int setId, out Session session)
	{
		session = Active();
		if (session == null)
			return null;
		return session.Catalog.Sets.FirstOrDefault(s => s.Id == setId) ?? Fail<CatalogSet>(ServerError.NotFound, "There is no such set.", null);
	}

	private static int FolderOfDirectory(Session session, string directory)
	{
		IntPtr path = Marshal.StringToHGlobalUni(Path.GetFullPath(directory).Substring(Path.GetFullPath(session.Catalog.Directory).Length));
		int folderId = aaApi_GetProjectIdByNamePath(path);
		Marshal.FreeHGlobal(path);
		return folderId;
	}

	private static string WorkingFile(Session session, CatalogDocument document)
	{
		return Path.Combine(Path.Combine(Path.Combine(s_workingDirectory ?? Path.GetTempPath(), session.Datasource), "dms" + document.FolderId), document.FileName);
	}

	/// <summary>
	/// The working file takes the server file's time, which is how a copy is known to be current.
	/// </summary>
	private static void CopyToWorkingFile(Session session, CatalogDocument document)
	{
		string serverFile = session.Catalog.DocumentFile(document);
		string workingFile = WorkingFile(session, document);
		Directory.CreateDirectory(Path.GetDirectoryName(workingFile));
		if (File.Exists(workingFile))
			File.SetAttributes(workingFile, FileAttributes.Normal);
		File.Copy(serverFile, workingFile, true);
		File.SetLastWriteTimeUtc(workingFile, File.GetLastWriteTimeUtc(serverFile));
	}

	private static void CopyToServerFile(Session session, CatalogDocument document)
	{
		string serverFile = session.Catalog.DocumentFile(document);
		string workingFile = WorkingFile(session, document);
		if (!File.Exists(workingFile))
			return;
		File.Copy(workingFile, serverFile, true);
		File.SetLastWriteTimeUtc(serverFile, File.GetLastWriteTimeUtc(workingFile));
	}

	#endregion
}
