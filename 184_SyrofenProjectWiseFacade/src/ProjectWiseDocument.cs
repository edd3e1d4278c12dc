using System.IO;
using System.ComponentModel;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices;

namespace Syrofen.ProjectWiseFacade
{
	/// <summary>Container class for the properties used to create a  
	/// ProjectWise document.</summary>
	public class DocumentCreationProperties
	{
		#region Constructor

		/// <summary>Initialize the properties.</summary>
		public DocumentCreationProperties()
		{
			// New documents are checked out by default. Callers must set CheckOut to false to only
			// create them.
			m_boolCheckOut      = true;
			m_longApplicationId = 0;
			m_pstringFolderNamePath      = null;
			m_pstringLocalDocumentPath   = null;
			m_pstringDescription = null;
			m_pstringName        = null;
			m_pstringFileName    = null;
			m_pstringVersion     = null;
		}

		#endregion

		#region Public Methods

		public bool CheckOut
		{
			set
			{
				m_boolCheckOut = value;
			}
			get
			{
				return(m_boolCheckOut);
			}
		}


		public int ApplicationId
		{
			set
			{
				m_longApplicationId = value;
			}
			get
			{
				return(m_longApplicationId);
			}
		}

		public string FolderNamePath
		{
			set
			{
				m_pstringFolderNamePath = value;
			}
			get
			{
				return(m_pstringFolderNamePath);
			}
		}

		public string LocalDocumentPath
		{
			set
			{
				m_pstringLocalDocumentPath = value;
			}
			get
			{
				return(m_pstringLocalDocumentPath);
			}
		}

		public string Description
		{
			set
			{
				m_pstringDescription = value;
			}
			get
			{
				return(m_pstringDescription);
			}
		}

		public string Name
		{
			set
			{
				m_pstringName = value;
			}
			get
			{
				return(m_pstringName);
			}
		}

		public string FileName
		{
			set
			{
				m_pstringFileName = value;
			}
			get
			{
				return(m_pstringFileName);
			}
		}

		public string Version
		{
			set
			{
				m_pstringVersion = value;
			}

			get
			{
				return(m_pstringVersion);
			}
		}

		#endregion

		#region Private Member Data

		private bool m_boolCheckOut;
		private int m_longApplicationId;
		private string m_pstringFolderNamePath;
		private string m_pstringLocalDocumentPath;
		private string m_pstringDescription;
		private string m_pstringName;
		private string m_pstringFileName;
		private string m_pstringVersion;

		#endregion
	}
	
	/// <summary>A ProjectWise document.</summary>
	public partial class Document
	{
		#region Constructor

		/// <summary>Construct a document object.</summary>
		/// <param name="apdatasource">Pointer to a datsource object.</param>
		internal Document(Datasource apdatasource)
		{
			m_pdatasource = apdatasource;
		} // Document(...)
		
		#endregion
		
		#region Public Methods

		/// <summary>Return the file name of the (local) document.</summary> 
		/// <returns>File name.</returns>
		public string FileName
		{
			get
			{
				// The file name is resolved lazily and cached. The local path is preferred.
				// Otherwise the name is read from the server, which needs a folder ID, so an
				// uninitialized document with no local path returns null.
				if (m_pstringFileName == null)
				{ 
					if (LocalPath != null)
					{ 
						// now m_pstringFileName is guaranteed to be nonnull:
						m_pstringFileName = System.IO.Path.GetFileName (LocalPath);
					}
					else if (m_longFolderId != 0)
					{
						// The lookup switches the manager's active datasource. Push/pop restores
						// the caller's active datasource even if the lookup throws.
						PushActiveDatasource();
						try
						{
							Manager.ActiveDatasource = OwningDatasource;
							m_pstringFileName = ProjectWiseLibrary.GetDocumentFileName(m_longFolderId, m_longDocumentId);
						}
						finally
						{
							PopActiveDatasource();
						}
					}
				}
				return (m_pstringFileName);

			} // get

		} // FileName(...)


		/// <summary>Return the datasource to which this object belongs, which is in effect its owner.</summary>
		/// <returns>Pointer to a datasource object.</returns>
		public Datasource OwningDatasource
		{
			get
			{
				return(m_pdatasource);
			}

		} // OwningDatasource(..)


		/// <summary>Return the (ProjectWise) name of the document.</summary>
		/// <returns>Document name.</returns>
		public string Name
		{
			get
			{
				return(m_pstringName);
			}
		} // Name(...)


		/// <summary>Query whether or not the document is locked on the server,
		/// i.e. whether it's checked out by the requesting user.</summary>
		/// <returns>Boolean.</returns>
		public bool IsLocked
		{
			get
			{
				bool result = false;

				// The push happens before the switch, so the finally block always restores the
				// datasource that was active on entry.
				PushActiveDatasource();

				Manager.ActiveDatasource = OwningDatasource;

				try 
				{ 
					// The document counts as locked only if the server returns exactly 1. Any
					// other value, including an error code, reads as not locked.
					if (PInvoke.aaApi_IsDocumentCheckedOut(m_longFolderId, m_longDocumentId) == 1)
					{
						result = true;
					}
				}
				finally
				{
					PopActiveDatasource();
				}

				return(result); 

			} // get

		} // IsLocked(..)

		/// <summary>Query whether or not the local document that is supposed
		/// to be a copy of this ProjectWise document is up-to-date.</summary>
		/// <returns>Boolean.</returns>
		public bool IsDocumentCopyUpToDate
		{
			get
			{
				bool result = false;

				PushActiveDatasource();

				Manager.ActiveDatasource = OwningDatasource;

				try
				{ 
					// As with IsLocked, only a return of 1 counts as up to date. An error reads as
					// out of date, which leads RefreshLocalFile to copy the file out again.
					if (PInvoke.aaApi_IsDocumentCopyUpToDate(m_longFolderId, m_longDocumentId) == 1)
					{
						result = true;
					}
				}
				finally
				{
					PopActiveDatasource();
				}

				return(result);
			}

		}// IsDocumentCopyUpToDate(..)

		/// <summary>Return the (local) path of the document.</summary> 
		/// <returns>(Local) path.</returns>
		public string LocalPath
		{
			get
			{
				return(m_pstringLocalPath);
			} // get
		} // LocalPath(...)

		public string DocumentGUID
		{
			get
			{
				return m_DocGuid.ToString();
			}
		}

		public Guid DocumentGuid
		{
			get
			{
				return m_DocGuid;
			}
		}

		/// <summary>Return the ID of the folder that contains a ProjectWise document.</summary>
		/// <returns>ProjectWise folder ID.</returns>
		public int FolderId
		{
			get
			{
				return(m_longFolderId);
			} // get
		} // FolderId(...)

		/// <summary>Return the ID of a ProjectWise document in this ProjectWise folder.</summary>
		/// <returns>Document ID.</returns>
		public int Id
		{
			get
			{
				return(m_longDocumentId);
			} // get
		} // Id(...)


		/// <summary>Check a ProjectWise document back in.</summary>
		public void CheckIn()
		{
			CheckIn(false);
		} // CheckIn()


		/// <summary>Checkout a ProjectWise document.</summary>
		/// <param name="apstringApplicationName">Name of the application.</param>
		/// <param name="aboolCheckOut">If TRUE then perform a checkout.  If FALSE then don't perform
		/// a checkout.  Instead, just copy the file out.</param>
		/// <param name="showReadonlyOption">Whether to show the read-only option.</param>
		/// <returns>bool</returns>
		public bool CheckOutInteractive(string apstringApplicationName, bool aboolCheckOut, bool showReadonlyOption)
		{
			return CheckOutInteractive(apstringApplicationName, aboolCheckOut, showReadonlyOption, null);
		}


		/// <summary>Checkout a ProjectWise document.</summary>
		/// <param name="apstringApplicationName">Name of the application.</param>
		/// <param name="aboolCheckOut">If TRUE then perform a checkout.  If FALSE then don't perform
		/// a checkout.  Instead, just copy the file out.</param>
		/// <returns>bool</returns>
		public bool CheckOutInteractive(string apstringApplicationName, bool aboolCheckOut)
		{
			return (CheckOutInteractive(apstringApplicationName, aboolCheckOut, false));
		}

		public bool CheckOutInteractive(string apstringApplicationName)
		{
			return (CheckOutInteractive(apstringApplicationName, true));
		} // CheckOutInteractive(...)

		public bool CheckOutInteractive()
		{
			return (CheckOutInteractive(null));
		} // CheckOutInteractive(...)

		/// <summary>Copy out of the ProjectWise datasource.</summary>
		/// <param name="apstringFolderNamePath">Name (path) of ProjectWise folder.</param>
		/// <param name="apstringDocumentName">Document name.</param>
		/// <returns>bool</returns>
		public bool CopyOut(string apstringFolderNamePath, string apstringDocumentName)
		{
			// Call overloaded member function.
			return (CopyOut(apstringFolderNamePath, apstringDocumentName, false));
		} // CopyOut(string, string)


		/// <summary>Create a new ProjectWise document.</summary>
		/// <param name="apstringFolderNamePath">Name of ProjectWise folder where this document will
		/// be created.</param>
		/// <param name="apstringLocalDocumentPath">Path of a local document.</param>
		/// <param name="aboolCheckOut">Flag indicating whether or not to check out the new document.</param>
		public void Create(string apstringFolderNamePath, string apstringLocalDocumentPath, bool aboolCheckOut)
		{
			/////////////////////////////////////////////
			// Setup parameters.
			DocumentCreationProperties lpoproperties = null;
			lpoproperties                     = new DocumentCreationProperties();
			lpoproperties.FolderNamePath      = apstringFolderNamePath;
			lpoproperties.LocalDocumentPath   = apstringLocalDocumentPath;
			lpoproperties.CheckOut            = aboolCheckOut;
			Create(lpoproperties);
		} // Create(...)


		public bool CreateInteractive(string apstringLocalDocumentPath, bool aboolCheckOut, bool aboolAllowNameChange)
		{
			return CreateInteractive(apstringLocalDocumentPath, aboolCheckOut, aboolAllowNameChange, null);
		}

		public bool CreateInteractiveEx(ref string apstringLocalDocumentPath, SaveDelegate saveDelegate, 
			object saveParam, string dialogTitle, ArrayList fileExtensions, ArrayList fileExtensionDescriptions, 
			bool aboolCheckOut, bool aboolAllowNameChange)
		{
			return CreateInteractiveEx(ref apstringLocalDocumentPath, saveDelegate, saveParam, dialogTitle, fileExtensions,
				fileExtensionDescriptions, aboolCheckOut, aboolAllowNameChange, null);
		}

		/// <summary>Unlock the checked out document in the datasource.</summary>
		public void Unlock()
		{
			// Unlock without checking in.
			Unlock(false);
		} // Unlock()


		public bool InitializeAndRefreshFileFromGuid(string apstrGuid)
		{
			// A malformed GUID string throws from the Guid constructor before any server call is
			// made.
			System.Guid docGuid = new System.Guid(apstrGuid);
			return InitializeAndRefreshFileFromGuid(docGuid);
		}

		/// <summary>Initialize a Document instance to point at the ProjectWise
		/// document with the specified folder ID and document ID.</summary>
		/// <param name="alFolderId">ID of the folder that contains the document.</param>
		/// <param name="alDocumentId">ID of the document.</param>
		/// <exception cref="ProjectWiseException">If the operation fails.</exception>
		public bool InitializeDocumentBasic(int alFolderId, int alDocumentId, bool shouldRefreshLocalPath)
		{
			PushActiveDatasource();

			try
			{
				if (EnsureOwningDatasourceIsOpenAndActive() == false)
					// the user wasn't logged in (maybe canceled the login?)
					return false;

				// Initialize is passed an empty string to request that the local path be
				// refreshed, and null to leave it as it is. The difference between the two values
				// carries the meaning.
				string localPathArg = shouldRefreshLocalPath ? String.Empty : null;
				Initialize (alFolderId, alDocumentId, null, localPathArg); 
			}
			finally
			{
				PopActiveDatasource();
			}

			return true;
		} // InitializeDocumentBasic(..)
		
		public bool InitializeDocumentBasic(int alFolderId, int alDocumentId)
		{
			return InitializeDocumentBasic (alFolderId, alDocumentId, false);
		}

		public bool InitializeDocumentBasicFromGuid(string apstrGuid)
		{
			Guid docGuid = new Guid(apstrGuid);
			return InitializeDocumentBasicFromGuid(docGuid);
		}

		/// <summary>Refreshes the local document copy so that we know it is exactly like
		/// the document on the datasource.</summary>
		/// <exception cref="ProjectWiseException">If an error occurs.</exception>
        public bool RefreshLocalFile()
		{ 
			PushActiveDatasource();

			try
			{ 
				// A checked-out copy is the user's working file, so it is never overwritten. Only
				// a read-only copy that is stale is copied out again.
				if (IsCheckedOut == false && IsDocumentCopyUpToDate == false)
				{ 
					CopyOut();
				}

				// The local path is re-read even when no copy was made, so LocalPath stays
				// current.
				m_pstringLocalPath = RetrieveLocalPath();
                return true;
			}
			finally
			{
				PopActiveDatasource();
			}

		} // RefreshLocalFile(..)


		/// <summary>Query the standard ProjectWise properties of this document.</summary>
		/// <param name="projectPropertyId">Tag which specifies which property you want returned.</param>
		/// <returns>String - the value of the property requested, or NULL if an
		/// error occurred.</returns>
		public string GetStandardProperty(int projectPropertyId)
		{
			IntPtr preadBuffer = IntPtr.Zero;
			string value = null;

			PushActiveDatasource();

			try
			{
				// Like the other server calls in this class, this one pushes and switches the
				// active datasource, so it reads from the owning datasource.
				Manager.ActiveDatasource = OwningDatasource;
				preadBuffer = PInvoke.aaApi_SelectDocumentDataBuffer(m_longFolderId, m_longDocumentId);

				if (preadBuffer != IntPtr.Zero)
				{
					// The property ID chooses the typed accessor: string, 64-bit unsigned, or
					// 32-bit numeric. IDs not listed here return null, and so does a failed buffer
					// selection.
					switch (projectPropertyId)
					{
						case 1: case 2: case 3: case 4: case 5: case 6:
						case 20: case 21: case 22: case 23: case 24: case 25: case 26: case 27: case 28:
						case 40: case 41:
						case 45: case 46: case 47: case 48: case 49:
						case 53:
						case 55: case 56:
							value = Marshal.PtrToStringUni (PInvoke.aaApi_DmsDataBufferGetStringProperty(preadBuffer, projectPropertyId, 0));
							break;
						case 7:
							ulong unsignedResult = PInvoke.aaApi_DmsDataBufferGetUint64Property(preadBuffer, projectPropertyId, 0);
							value = System.Convert.ToString (unsignedResult);
							break;
						case 8: case 9: case 10: case 11: case 12: case 13: case 14: case 15: case 16:
						case 18: case 19:
						case 29: case 30: case 31: case 32: case 33:
						case 35: case 36: case 37: case 38: case 39:
						case 44:
						case 50: case 51: case 52:
						case 54:
						case 58:
							int result = PInvoke.aaApi_DmsDataBufferGetNumericProperty(preadBuffer, projectPropertyId, 0);
							value = System.Convert.ToString (result);
							break;
					}
				} // if (preadBuffer != 0)
			}
			finally
			{
				// Free the buffer.
				PInvoke.aaApi_DmsDataBufferFree(preadBuffer);
				PopActiveDatasource();
			}

			return (value);
		} // GetStandardProperty(...)

		/// <summary>Tell the system that this object no longer needs to be finalized.</summary>
		public void SuppressFinalization()
		{
			GC.SuppressFinalize(this);
		} // SuppressFinalization(..)

		#endregion

		#region Private Member Functions

		internal bool IsInitialized
		{
			get
			{
				// A document counts as initialized once it has a nonzero document ID. Reset sets
				// the ID back to 0.
				return (m_longDocumentId != 0);
			}
		}


		private ProjectWiseManager Manager
		{
			get { return(m_pdatasource.Manager); }
		}
		/// <summary>Ensure that the datasource is open and that it is active.</summary>
		/// <returns>Boolean.</returns>
		private bool EnsureOwningDatasourceIsOpenAndActive()
		{
			// EnsureIsOpen may show a login dialog. If the datasource was marked unavailable, it
			// returns closed without prompting.
			OwningDatasource.EnsureIsOpen(); // Ensure that datasource is open indeed.
			if (OwningDatasource.IsOpen == false)
			{
				// If we couldn't establish a connection (i.e. the datasource is not open)
				//  then we can't checkout the selected document.
				return(false);
			} // if

			// Ensure that we work with the correct datasource.
			Manager.ActiveDatasource = OwningDatasource;

			return(true);

		} // EnsureOwningDatasourceIsOpenAndActive(..)

		/// <summary>Reset most of the member variables of this object back to their constructor values.</summary>
		private void Reset()
		{
			m_longFolderId = 0;
			m_longDocumentId = 0;
		} // Reset(..)

		/// <summary>Add the current datasource to the manager's datasource stack</summary>
		private void PushActiveDatasource()
		{
			Manager.PushActiveDatasource();
		}

		/// <summary>Remove the last entry in the datasource stack and make it active</summary>
		private void PopActiveDatasource()
		{
			Manager.PopActiveDatasource();
		}

		/// <summary>After a logout, the user can be prompted for a login again.</summary>
		private void AllowLogin()
		{
			if (OwningDatasource != null)
			{
				OwningDatasource.AllowLogin();
			}
		} // AllowLogin(..)

		/// <summary>Copy the member data of another Document instance to this object.</summary>
		/// <param name="src">Document instance you copy *from*.</param>
		private void Copy (Document src)
		{
			// Only the fields listed here are copied. The datasource reference is shared between
			// the two documents, not cloned.
			m_pdatasource = src.m_pdatasource;
			m_longFolderId = src.m_longFolderId;
			m_longDocumentId = src.m_longDocumentId;
			m_pstringFileName = src.m_pstringFileName;
			m_pstringLocalPath = src.m_pstringLocalPath;
			m_pstringName = src.m_pstringName;
			m_DocGuid = src.m_DocGuid;
		}
		#endregion

		#region Private Member Data

		private Datasource m_pdatasource;
		private int m_longFolderId;
		private int m_longDocumentId;
		private string m_pstringFileName;
		private string m_pstringLocalPath;
		private string m_pstringName;
		private Guid m_DocGuid;

		#endregion
	}// Document
} // namespace
