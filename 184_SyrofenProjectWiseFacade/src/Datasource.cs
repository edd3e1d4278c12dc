using System.IO;
using System;
using System.Windows.Forms;
using System.Security;


namespace Syrofen.ProjectWiseFacade
{
	/// <summary>Class that represents a ProjectWise Datasource.</summary>
	public partial class Datasource
	{
		#region Constructor

		/// <summary>Construct a datasource object and open the specified
		/// ProjectWise datasource.</summary>
		/// <param name="apmanager">Pointer to a ProjectWiseManager object.</param>
		/// <param name="apstringName">Name of a datasource.</param>
		internal Datasource(ProjectWiseManager apmanager, string apstringName)
		{
			// Init member data.
			m_boolIsOpen = false;
			// The partner connection ID starts at -1 so that the first call to PartnerConnection
			// adds the connection.
			m_PartnerConnectionId = -1; // set to -1 so that the partner connection is added the first time PartnerConnection(..) is called
			m_hdsource = IntPtr.Zero;
			m_pprojectwisemanager = apmanager;
			m_pstringName = apstringName;

			// This latch is set by EnsureIsOpen after a failed open, so the login GUI is not shown
			// again until AllowLogin clears it.
			m_bDatasourceNotAvailable = false;

			// The captive-environment flag is read from the server once, on first access, and
			// cached until this object is gone.
			m_boolCaptiveEnvironmentFromServer        = false;
			m_boolCaptiveEnvironmentFromServerChecked = false;
		} // Datasource(...)

		#endregion
		
		#region Public Methods

		/// <summary>Test whether or not the datasource is open, i.e. whether a connection with the
		/// ProjectWise server was established.</summary>
		/// <returns>Boolean.</returns>
		public bool IsOpen
		{
			get
			{
				return (m_boolIsOpen);
			}
		} // IsOpen(...)

		/// <summary>Return the file name of the datasource.</summary>
		/// <returns>File name.</returns>
		public string Name
		{
			get
			{
				return (m_pstringName);
			}
		} // Name(...)


		/// <summary>
		/// Shows the interactive login only while the datasource is closed and not already marked
		/// unavailable. If the datasource is still closed afterwards, it is marked unavailable, so
		/// later calls return false without prompting. Returns whether the datasource is open.
		/// </summary>
		public bool EnsureIsOpen()
		{
			if (!IsOpen && !m_bDatasourceNotAvailable) 
			{
				// Use interactive login to provide GUI if one is needed.
				LoginInteractive();
			} // if (!IsOpen  && !m_bDatasourceNotAvailable)

			// A cancelled or failed login lands here. This blocks further prompts until AllowLogin
			// is called.
			if (!IsOpen)
			{
				m_bDatasourceNotAvailable = true;
			} // if (!IsOpen)

			return (IsOpen);

		} // EnsureIsOpen()

		/// <summary>Activate the partner connection to this projectwise server and add
		/// the connection the first time it is called.</summary>
		/// <param name="apstringUserName">User name.</param>
		/// <param name="apstringPassword">Password.</param>
		/// <returns>A positive ID of the partner connection if connected to 
		/// PW, faulty connection id 0 if not.</returns>
		public int PartnerConnection(string apstringUserName, string apstringPassword)
		{
			UnmanagedString lpcstrUserName = null;
			UnmanagedString lpcstrPassword = null;
			UnmanagedString lpcstrDatasource = null;

			// The server calls act on the manager's active datasource, so this one is made active
			// first. The previous active datasource is not restored here.
			Manager.ActiveDatasource = this;
			// A connection is tried while the ID is -1 (never tried) or 0 (failed before), so a
			// failed attempt is retried on the next call. Any positive ID is cached and returned
			// without a server call.
			if(-1 == m_PartnerConnectionId || 0 == m_PartnerConnectionId)
			{
				lpcstrDatasource = new UnmanagedString(m_pstringName);
				lpcstrUserName = new UnmanagedString(apstringUserName);
				lpcstrPassword = new UnmanagedString(apstringPassword);
				int partnerconnectionID   = PInvoke.aaApi_AddPartnerConnection
						(lpcstrDatasource.ToLPCTSTR(), lpcstrUserName.ToLPCTSTR(), lpcstrPassword.ToLPCTSTR());

				// A negative result from the server is stored as 0, so callers see 0 for every
				// failure, and the next call retries.
				if(0 <= partnerconnectionID)
					m_PartnerConnectionId = partnerconnectionID;
				else
					m_PartnerConnectionId = 0;
				// The unmanaged copies of the user name and password are freed as soon as the call
				// returns. They are not in a finally block, so an exception from the call would
				// skip this.
				lpcstrDatasource.Dispose();
				lpcstrUserName.Dispose();
				lpcstrPassword.Dispose();

			}// if(-1 == m_PartnerConnectionId || 0 == m_PartnerConnectionId)
			return m_PartnerConnectionId;

		} // PartnerConnection(...)

		/// <summary>After a logout, the user can be prompted for a login again.</summary>
		public void AllowLogin()
		{
			m_bDatasourceNotAvailable = false;
		} // AllowLogin(..)

		internal ProjectWiseManager Manager
		{
			get { return(m_pprojectwisemanager); }
		}


		/// <summary>Figures out whether this datasource's captive environment should be 
		/// enabled. The first time this method is called for a datasource, it queries ProjectWise
		/// and caches the value. For the subsequent times it merely returns the cached value.</summary>
		/// <returns>Boolean.</returns>
		internal bool CaptiveEnvironmentEnabled
		{
			get
			{

				// Only the first access queries the server. Later calls return the cached value
				// even if the server setting has since changed.
				if (!m_boolCaptiveEnvironmentFromServerChecked)
				{
					// The user setting is read from the active datasource, so this datasource must
					// be made active before the read.
					Manager.ActiveDatasource = this;

					int origCaptiveState = PInvoke.aaApi_GetUserNumericSetting(139);

					// Only a setting value of exactly 1 enables the captive environment. Every
					// other value reads as disabled.
					if (origCaptiveState == 1)
					{
						m_boolCaptiveEnvironmentFromServer = true;
					}
					else
					{
						m_boolCaptiveEnvironmentFromServer = false;
					}

					m_boolCaptiveEnvironmentFromServerChecked = true;

				}

				return m_boolCaptiveEnvironmentFromServer;

			} // get

		} // CaptiveEnabled(..)

		/// <summary>Tell the system that this object no longer needs to be finalized.</summary>
		public void SuppressFinalization()
		{
			GC.SuppressFinalize(this);
		} // SuppressFinalization(..)

		#endregion
		
		#region Private Member Functions


		/// <summary>Set the IsOpen flag.</summary>
		/// <param name="aboolIsOpen">Boolean.</param>
		internal void SetOpen(bool aboolIsOpen)
		{
			m_boolIsOpen = aboolIsOpen;
		} // SetOpen(...)

		#endregion

		#region Destructor

		/// <summary>Finalize this object.</summary>
		~Datasource()
		{
		} // ~Datasource(...)

		#endregion

		#region Private Member Data

		private bool m_boolIsOpen;
		private int m_PartnerConnectionId;
		private IntPtr m_hdsource;
		private ProjectWiseManager m_pprojectwisemanager;
		private string m_pstringName;
		private bool m_bDatasourceNotAvailable;
		private bool m_boolCaptiveEnvironmentFromServer;
		private bool m_boolCaptiveEnvironmentFromServerChecked;

		#endregion
} // Datasource
} // namespace Syrofen.ProjectWiseFacade
