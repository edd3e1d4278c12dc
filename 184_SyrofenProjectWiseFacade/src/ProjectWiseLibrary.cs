/*
 * Static helpers that turn names, paths and GUIDs into ProjectWise folder and document ids by
 * calling the aaApi functions. Most lookups follow one pattern. A select call fills the API's
 * current result set, and the method insists on exactly one match. A property getter that takes no
 * document argument then reads row 0 of that set, so no other select may run in between. Failure
 * is reported as -1 rather than by exception, and the path-based methods resolve the folder id
 * first and pass it to the id-based ones. Strings reach native code through UnmanagedString
 * buffers that each method frees itself.
 */
using System;
using System.Collections;
using System.Resources;
using System.Reflection;



namespace Syrofen.ProjectWiseFacade
{
	internal partial class ProjectWiseLibrary
	{
		/// <summary>
		/// Private so callers use the static methods rather than creating instances.
		/// </summary>
		private ProjectWiseLibrary()
		{
		}

		public static unsafe int DocumentIdFor(int alFolderId, string apstringDocument) 
		{
			int liDocumentId;
			UnmanagedString lpwcharFolder=null;

			lpwcharFolder = new UnmanagedString(apstringDocument);

			// The name goes in the third argument, after a 0; DocumentIdForFileName and
			// DocumentIdForFileDescription put their string in the second and fourth positions
			// instead.
			int liDocumentCount = aaApi_SelectDocumentsByNameProp(alFolderId, 0, lpwcharFolder.ToLPCTSTR(), 0, 0);
			// Zero matches and several matches both yield -1, so an ambiguous name is treated like
			// a missing one.
			if(liDocumentCount != 1)
			{
				liDocumentId = -1;
			}
			else
			{

				int liCountOfOccurrencesFound;
				// Reads numeric property 1 of row 0 from the selection just made; a value of 0 is
				// also mapped to -1.
				liCountOfOccurrencesFound = aaApi_GetDocumentNumericProperty(1, 0);

				if(liCountOfOccurrencesFound == 0)
				{
					liDocumentId = -1;
				}
				else
				{
					liDocumentId = liCountOfOccurrencesFound;
				}

			}
			lpwcharFolder.Dispose();
			return liDocumentId;
		}

		/// <summary>
		/// A folder path that does not resolve short-circuits to -1 without making any document
		/// selection.
		/// </summary>
		public static int DocumentIdFor(string apstringFolderNamePath, string apstringDocument) 
		{
			int liDocumentId;
		
			int liFolderID = FolderIdFor(apstringFolderNamePath);
			if (liFolderID == -1)
			{
				liDocumentId = -1;
			}
			else
			{
				liDocumentId = DocumentIdFor(liFolderID, apstringDocument);
			}
			
			return liDocumentId;
		}

		public static unsafe int DocumentIdForFileName(int alFolderId, string apstringDocumentFileName) 
		{
			int liDocumentId;
			UnmanagedString lpwcharFolder=null;

			lpwcharFolder = new UnmanagedString(apstringDocumentFileName);

			int liFound = aaApi_SelectDocumentsByNameProp(alFolderId, lpwcharFolder.ToLPCTSTR(), 0, 0, 0);
					
			
			lpwcharFolder.Dispose();
			if(liFound != 1)
			{
				liDocumentId = -1;
			}
			else
			{

				int liCountOfOccurrencesFound;
				liCountOfOccurrencesFound = aaApi_GetDocumentNumericProperty(1, 0);
				
				if(liCountOfOccurrencesFound == 0)
				{
					liDocumentId = -1;
				}
				else
				{
					liDocumentId = liCountOfOccurrencesFound;
				}

			}
			return liDocumentId;
		}
		
		
		public static unsafe int DocumentIdForFileDescription(int alFolderId, string apstringDocumentFileDescription) 
		{
			int liDocumentId;
			UnmanagedString lpwcharFolder=null;

			lpwcharFolder = new UnmanagedString(apstringDocumentFileDescription);

			int liFound = aaApi_SelectDocumentsByNameProp(alFolderId, 0, 0, lpwcharFolder.ToLPCTSTR(), 0);


			lpwcharFolder.Dispose();
			if(liFound != 1)
			{
				liDocumentId = -1;
			}
			else
			{

				int liCountOfOccurrencesFound;
				liCountOfOccurrencesFound = aaApi_GetDocumentNumericProperty(1, 0);

				if(liCountOfOccurrencesFound == 0)
				{
					liDocumentId = -1;
				}
				else
				{
					liDocumentId = liCountOfOccurrencesFound;
				}

			}
			return liDocumentId;
		}


		/// <summary>
		/// True only when the name resolves to exactly one document whose property value is
		/// nonzero.
		/// </summary>
		public static bool Exists(string apstringFolderNamePath, string apstringDocument) 
		{
			bool lboolStatus = DocumentIdFor(apstringFolderNamePath, apstringDocument) != -1;
			return	lboolStatus;
		}
		
		
		public static bool ExistsForFileName(string apstringFolderNamePath, string apstringDocument) 
		{
			bool lboolStatus;
			int liFolderID = FolderIdFor(apstringFolderNamePath);
			if (liFolderID == -1)
			{
				lboolStatus = false;
			}
			else
			{
				lboolStatus = DocumentIdForFileName(liFolderID, apstringDocument) != -1;
			}

			return	lboolStatus;
		}

		public static bool ExistsForFileDescription(string apstringFolderNamePath, string apstringDocument) 
		{
			bool lboolStatus;
			// Unlike ExistsForFileName, the folder is found through FolderIdForDescription rather
			// than FolderIdFor.
			int liFolderID = FolderIdForDescription(apstringFolderNamePath);
			if (liFolderID == -1)
			{
				lboolStatus = false;
			}
			else
			{
				lboolStatus = DocumentIdForFileDescription(liFolderID, apstringDocument) != -1;
			}

			return	lboolStatus;
		}



		public static unsafe int FolderIdFor(string apstringFolderNamePath) 
		{
			UnmanagedString lpstringFolderNamePath=null;
			int liFolderId;
			lpstringFolderNamePath = new UnmanagedString(apstringFolderNamePath);
			// Callers treat a return of -1 as meaning no folder matched the path.
			liFolderId = aaApi_GetProjectIdByNamePath(lpstringFolderNamePath.ToLPCTSTR());
			lpstringFolderNamePath.Dispose();
			return liFolderId; 
		}
		
		
		/// <summary>
		/// Same exactly-one-match pattern, but reads property 15; a value of 0 becomes -1.
		/// </summary>
		public static int GetDocumentApplicationId(int alFolderId, int alDocumentId)
		{
			int liAppID;
			
			int liCount = aaApi_SelectDocument(alFolderId, alDocumentId); 
			
			if(liCount != 1)
			{
				liAppID = -1;
			}
			else
			{
				int liCountOfOccurrencesFound;
				liCountOfOccurrencesFound = aaApi_GetDocumentNumericProperty(15, 0);
				
				if(liCountOfOccurrencesFound == 0)
				{
					liAppID = -1;
				}
				else
				{
					liAppID = liCountOfOccurrencesFound;
				}

			}
			return liAppID;
		}
		

		public static void HandleError(string apstringOperation, string apstringFunction)
		{
			// Forwards to the three-argument overload with null as the last argument.
			HandleError(apstringOperation, apstringFunction, null);
		}
		

		public static string ParseTerminatingProjectWisePathName(string apwchar)
		{
			string lstringTerminalName = null;

			// With no backslash, LastIndexOf returns -1 and Substring(0) keeps the whole string;
			// A\B\C gives C, and a trailing backslash gives an empty string.
			int liProjectWisePathSeparator = apwchar.LastIndexOf('\\');
			lstringTerminalName = apwchar.Substring(liProjectWisePathSeparator+1);

			return lstringTerminalName;
		}
		

		public static unsafe string ParseTerminatingProjectWisePathName(char * apwchar)
		{
			string lstringTerminalName = null;
			// Copies the native null-terminated wide string into a managed string before parsing.
			lstringTerminalName = new string(apwchar);
			lstringTerminalName = ParseTerminatingProjectWisePathName(lstringTerminalName);
			return lstringTerminalName;
		}
		
		/// <summary>
		/// Shared by every TextManagerValue call and created when the class is first used.
		/// </summary>
		static ResourceManager m_ResourceManager = new ResourceManager("Syrofen.ProjectWiseFacade.SyrofenStrings", Assembly.GetExecutingAssembly());

		public static string TextManagerValue(string apstringKey, string[] apstringParams)
		{
			string lstringFormatters;
			// String.Format runs only when arguments are given, so text read without arguments
			// keeps literal braces as they are. GetString returns null for an unknown key, which
			// makes String.Format throw in this branch.
			if (apstringParams.Length > 0)
			{
				lstringFormatters = String.Format(m_ResourceManager.GetString(apstringKey), apstringParams);
			}
			else
			{
				lstringFormatters = m_ResourceManager.GetString(apstringKey);
			}
			return lstringFormatters;
		}

		public static string TextManagerValue(string apstringKey)
		{
			// An empty array sends the call down the unformatted branch.
			string lstringFormatters = TextManagerValue(apstringKey, new string[0]);
			return lstringFormatters;
		}

		
		/// <summary>
		/// This method returns the DocumentID (unique docID) in application database using the GUID.
		/// </summary>
		public static unsafe int DocumentIdForGUID(_GUID * pDocGuid) 
		{
			int liDocumentId;
			// Selects by GUID; as with the name lookups, only a single match is accepted, and
			// property 1 of row 0 supplies the id.
			int liDocumentCount = aaApi_GUIDSelectDocument(pDocGuid);
			if(liDocumentCount != 1)
			{
				liDocumentId = -1;
			}
			else
			{

				int liCountOfOccurrencesFound;
				liCountOfOccurrencesFound = aaApi_GetDocumentNumericProperty(1, 0);

				if(liCountOfOccurrencesFound == 0)
				{
					liDocumentId = -1;
				}
				else
				{
					liDocumentId = liCountOfOccurrencesFound;
				}

			}
			return liDocumentId;
		}

		
		
		/// <summary>
		/// This method returns the folder ID in application database to which the
		/// document specified by DocumentGUID belongs.
		/// </summary>
		public static unsafe int FolderIdForGUID(_GUID * pDocGuid) 
		{
			int liFolderID;
			int liDocumentCount = aaApi_GUIDSelectDocument(pDocGuid);
			if(liDocumentCount != 1)
			{
				liFolderID = -1;
			}
			else
			{

				int liCountOfOccurrencesFound;
				// Reads property 29 of the selected document instead of property 1.
				liCountOfOccurrencesFound = aaApi_GetDocumentNumericProperty(29, 0);
				if(liCountOfOccurrencesFound == 0)
				{
					liFolderID = -1;
				}
				else
				{
					liFolderID = liCountOfOccurrencesFound;
				}

			}
			return liFolderID;
		}
		

		/// <summary>
		/// This method returns the folder ID in application database of the folder specified
		/// by FolderGUID.
		/// </summary>
		public static unsafe int FolderIdForFolderGUID(_GUID * pFolderGuid) 
		{
			int liFolderID;
			// Selects a folder rather than a document, so the project getter reads the result.
			int liDocumentCount = aaApi_GUIDSelectProject(pFolderGuid);
			if(liDocumentCount != 1)
			{
				liFolderID = -1;
			}
			else
			{
				int liCountOfOccurrencesFound;
				liCountOfOccurrencesFound = aaApi_GetProjectNumericProperty(1, 0);
				if(liCountOfOccurrencesFound == 0)
				{
					liFolderID = -1;
				}
				else
				{
					liFolderID = liCountOfOccurrencesFound;
				}

			}
			return liFolderID;
		}
		

		public static ArrayList SubFolderIDsInGivenFolder(int lFolderId)
		{
			ArrayList lAlSubFolderIDs = null;
			lAlSubFolderIDs = new ArrayList();
			int llChildrenCount = aaApi_SelectChildProjects(lFolderId);
			// A negative count returns null, which callers can tell apart from the empty list
			// returned when the folder has no children.
			if (llChildrenCount < 0)
				return null;
			for (int lIndex = 0; lIndex < llChildrenCount; lIndex ++)
			{
				// Reads property 18 of buffer row lIndex; rows are visited from 0 to count-1, so
				// the list keeps the buffer's order.
				int lChildProjectID = aaApi_DmsThreadGetBufferNumericProperty(18, 1, lIndex);
				lAlSubFolderIDs.Add(lChildProjectID);
			}
			return lAlSubFolderIDs;
		}


		public static ArrayList DocumentIDsInGivenFolder(int lFolderId)
		{
			ArrayList lALDocIDs = null;
			lALDocIDs = new ArrayList();
			int llChildCount = aaApi_SelectDocumentsByProjectId(lFolderId);
			if (llChildCount < 0)
				return null;
			for (int lIndex = 0; lIndex < llChildCount; lIndex ++)
			{
				// Same loop as SubFolderIDsInGivenFolder, but over the document selection, reading
				// property 7 of each row.
				int  lDocID = aaApi_DmsThreadGetBufferNumericProperty(7, 1, lIndex);
				lALDocIDs.Add(lDocID);
			}
			return lALDocIDs;
		}
		

		public static bool ExistsForFolderName(string apstringFolderNamePath) 
		{
			bool lboolStatus;
			int liFolderID = FolderIdFor(apstringFolderNamePath);

			// FolderIdFor's -1 is the only value treated as missing.
			lboolStatus = liFolderID != -1;

			return	lboolStatus;
		}
		
		
		
		public static bool DeleteFolder(string apstringFolderNamePath)
		{
			bool lboolDeleted;

			int liFolderID = FolderIdFor(apstringFolderNamePath);


			// Reports success only when the API returns exactly 1.
			lboolDeleted = aaApi_DeleteProjectById(liFolderID) == 1; 

			return lboolDeleted;
		}


		public static bool MoveFolder(string apstringFolderNamePath, string apstringTargetFolderNamePath)
		{
			bool lboolMoved;

			int liFolderID = FolderIdFor(apstringFolderNamePath);
			// Both ids are resolved before either is checked, so the target lookup runs even when
			// the source folder is missing.
			int liTargetFolderID = FolderIdFor(apstringTargetFolderNamePath);

			if(liFolderID == -1 )
			{
				lboolMoved = false; //folder to be moved doesn't seem to exist
			}
			else if(liTargetFolderID == -1 ) 
			{
				lboolMoved = false; //target folder doesnt exist
			}
			else
			{
				lboolMoved = aaApi_SetParentProject(liFolderID, liTargetFolderID) == 1; 
			}
			return lboolMoved;
		}


		public static int GetFolderNumericProperty(int lFolderID, int lPropertyId)
		{
			int liRetVal;
			int liCount = aaApi_SelectProject(lFolderID); 
			if(liCount != 1)
			{
				liRetVal = -1;
			}
			else
			{
				// Returned unchanged; unlike the id lookups, a property value of 0 is not mapped
				// to -1.
				liRetVal = aaApi_GetProjectNumericProperty(lPropertyId, 0);
			}
			return liRetVal;
		}



		internal static unsafe _GUID * GetDocumentGuid(int alFolderId, int alDocumentId) 
		{
			_GUID *	pDocGuid;
			int liDocumentCount = aaApi_SelectDocument(alFolderId, alDocumentId);
			if(liDocumentCount != 1)
			{
				pDocGuid = null;
			}
			else
			{

				// Returns the pointer the API gives for property 47 of row 0; null means the
				// document could not be selected uniquely.
				pDocGuid = aaApi_GetDocumentGuidProperty(47, 0);
			}
			return pDocGuid;
		}
	
	}
}
