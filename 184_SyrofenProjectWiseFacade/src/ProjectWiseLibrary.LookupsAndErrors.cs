using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
	/// <summary>
	/// The rest of ProjectWiseLibrary: it reaches the server's client API, whose aaApi_* functions
	/// it inherits, and adds the look-ups and the error handling that the other classes call. Each
	/// call acts on the manager's active datasource.
	/// </summary>
	internal partial class ProjectWiseLibrary : aaApi
	{
		public static int FolderIdForDescription(string apstringFolderDescriptionPath)
		{
			UnmanagedString lpstringFolderDescriptionPath = new UnmanagedString(apstringFolderDescriptionPath);
			int liFolderId = aaApi_GetProjectIdByDescriptionPath(lpstringFolderDescriptionPath.ToLPCTSTR());
			lpstringFolderDescriptionPath.Dispose();
			return liFolderId;
		}

		/// <summary>
		/// Returns the folder ID, creating the folders of the path that are missing; -1 when that
		/// fails.
		/// </summary>
		public static int EnsureFolderPath(string apstringFolderNamePath)
		{
			int liFolderId = FolderIdFor(apstringFolderNamePath);
			if (liFolderId != -1)
			{
				return liFolderId;
			}

			liFolderId = 0;
			string lstringPath = string.Empty;
			foreach (string lstringName in apstringFolderNamePath.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				lstringPath = lstringPath.Length == 0 ? lstringName : lstringPath + "\\" + lstringName;
				int liChildId = FolderIdFor(lstringPath);
				if (liChildId == -1)
				{
					UnmanagedString lpstringName = new UnmanagedString(lstringName);
					liChildId = aaApi_CreateProject(liFolderId, lpstringName.ToLPCTSTR());
					lpstringName.Dispose();
					if (liChildId == -1)
					{
						return -1;
					}
				}
				liFolderId = liChildId;
			}
			return liFolderId == 0 ? -1 : liFolderId;
		}

		/// <summary>
		/// Null when there is no such document.
		/// </summary>
		public static string GetDocumentFileName(int alFolderId, int alDocumentId)
		{
			return GetDocumentStringProperty(alFolderId, alDocumentId, DocumentProperty.FileName);
		}

		public static string GetDocumentName(int alFolderId, int alDocumentId)
		{
			return GetDocumentStringProperty(alFolderId, alDocumentId, DocumentProperty.Name);
		}

		/// <summary>
		/// The folder's name path, e.g. "Projects\Storm"; null when there is no such folder.
		/// </summary>
		public static string GetFolderName(int alFolderId)
		{
			return Marshal.PtrToStringUni(aaApi_GetProjectNamePath(alFolderId));
		}

		public static string GetFolderUrl(int alFolderId)
		{
			return Marshal.PtrToStringUni(aaApi_GetProjectUrl(alFolderId));
		}

		/// <summary>
		/// -1 when the datasource knows no application of that name.
		/// </summary>
		public static int ApplicationIdFor(string apstringApplicationName)
		{
			UnmanagedString lpstringApplicationName = new UnmanagedString(apstringApplicationName);
			int liAppID = aaApi_GetApplicationIdByName(lpstringApplicationName.ToLPCTSTR());
			lpstringApplicationName.Dispose();
			return liAppID;
		}

		/// <summary>
		/// Lets the user pick a folder of the active datasource; -1 when the user cancels.
		/// </summary>
		public static int BrowseForFolderInteractive()
		{
			return aaApi_SelectProjectDlg();
		}

		/// <summary>
		/// Throws the ProjectWiseException for the client API's last error.
		/// </summary>
		/// <param name="apstringOperation">What was being done, for the user.</param>
		/// <param name="apstringFunction">The API function that failed.</param>
		/// <param name="apstringFileName">The document concerned, if any.</param>
		public static void HandleError(string apstringOperation, string apstringFunction, string apstringFileName)
		{
			string lstringError = Marshal.PtrToStringUni(aaApi_GetLastErrorMessage());
			throw new ProjectWiseException(apstringFunction + ": " + lstringError,
				TextManagerValue("OperationFailed", new string[] { apstringOperation, lstringError }),
				aaApi_GetLastErrorId(), apstringFileName);
		}

		public static ProjectWiseException NewNotAvailableException()
		{
			string lstringMessage = TextManagerValue("ServerNotAvailable");
			return new ProjectWiseException(lstringMessage, lstringMessage, (int)ProjectWiseErrorCodes.ProjectWiseNotAvailable, null);
		}

		public static void ShowException(ProjectWiseException apexception)
		{
			MessageBox.Show(apexception.FriendlyMessage, TextManagerValue("ErrorCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private static string GetDocumentStringProperty(int alFolderId, int alDocumentId, DocumentProperty aproperty)
		{
			string lstringValue = null;
			if (aaApi_SelectDocument(alFolderId, alDocumentId) == 1)
			{
				lstringValue = Marshal.PtrToStringUni(aaApi_GetDocumentStringProperty((int)aproperty, 0));
			}
			return lstringValue;
		}
	}
}
