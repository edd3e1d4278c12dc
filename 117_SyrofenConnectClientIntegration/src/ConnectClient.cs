using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Globalization;

namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// Contains methods to invoke the Connect client.
	/// </summary>
	public partial class ConnectClient : IDisposable
	{
		/// <summary>
		/// This is the key name passed to GetGetBuddiUrl as the first step in resolving the portal
		/// address.
		/// </summary>
		private static string CONNECT_PORTAL_URL_NAME = "ConnectPortalUrl";
		/// <summary>
		/// A event listener delegate.
		/// </summary>
		public delegate void EventListenerDelegate(EnumConnectClientEvent connectClientEventType);

		///The C# event we expose to clients
		public event EventListenerDelegate EventListener;

		//delegate for the CCAPi listener call-back
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		unsafe private delegate void CCEventListenerCallbackDelegate(int eventId);

		//delegate for the CCAPi logging call-back
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		unsafe private delegate void CCLoggingCallbackDelegate(int logLevel, char* message);

		/// <summary>
		/// Null means the native API is not initialized. Initialize tests this, and Cleanup resets
		/// it so Initialize can run again.
		/// </summary>
		unsafe private void* m_ccAPIHandle = null;
		/// <summary>
		/// Any delegate handed to native code must stay referenced for as long as native code may
		/// call it. A collected delegate leaves native code holding a dead function pointer.
		/// </summary>
		private CCEventListenerCallbackDelegate m_ccEventListnerCallBackDelegate = null;
		private CCLoggingCallbackDelegate m_ccLoggingCallbackDelegate = null;
		private RecommendationSerivce m_recommendationService = null;
		/// <summary>
		/// This is captured when the instance is created, so event listeners run with the creator's
		/// culture on whichever thread native code uses for its callback.
		/// </summary>
		private CultureInfo m_currentCulture = null;
		private CultureInfo m_currentUICulture = null;
		//
		const uint DATA_BUFFER_STRING_SIZE = 1024;

		/// <summary>
		/// Raises the event listener.
		/// </summary>
		/// <param name="connectClientEventType">The client event to report.</param>
		protected void raise_EventListener(EnumConnectClientEvent connectClientEventType)
		{
			// Copied to a local so an unsubscribe between the null test and the call cannot leave
			// a null to invoke.
			EventListenerDelegate eventListener = EventListener;
			if (eventListener != null)
				eventListener(connectClientEventType);
		}

		/// <summary>
		/// Class constructor
		/// </summary>
		unsafe public ConnectClient()
		{
			m_ccAPIHandle = null;
			m_ccEventListnerCallBackDelegate = null;
			m_ccLoggingCallbackDelegate = null;
			m_recommendationService = null;
			m_currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			m_currentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
		}


		/// <summary>
		/// Cleanup Function
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// When disposing is false, managed members such as the recommendation service are not
			// touched; only the native handle is released.
			if ( disposing )
				Cleanup();
			else
				CleanupUnManaged();
		} 

		/// <summary>
		/// Dispose the global object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleanup global object.
		/// </summary>
		unsafe void Cleanup()
		{
			// The recommendation service is released before the native API.
			if ( null != m_recommendationService )
			{
				m_recommendationService.Dispose();
				m_recommendationService = null;
			}

			if ( CCAPIHandle != null )
			{
				// The listener is removed while the handle is still valid, because the handle
				// cannot be used after CCApi_FreeApi.
				UnInitializeClientEventListener();
				ConnectClientHelperLibrary.CCApi_FreeApi(CCAPIHandle);
				// Nulling the handle makes a second Dispose skip the free and lets Initialize
				// create a new API.
				CCAPIHandle = null;
			}
		}
		/// <summary>
		/// Cleanup unmanaged object.
		/// </summary>
		unsafe void CleanupUnManaged()
		{
			//
			// Cleanup unmanaged code. 
			//
			if ( CCAPIHandle != null )
			{
				UnInitializeClientEventListener();
				ConnectClientHelperLibrary.CCApi_FreeApi(CCAPIHandle);
				CCAPIHandle = null;
			}
		}
		/// <summary>
		/// Initializes the CCApi.
		/// </summary>
		unsafe public EnumCONNECTClientErrorStatus Initialize()
		{
			void* ccAPIHandle;
			
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;

			try
			{
				// A repeat call keeps the existing handle and registers no second set of
				// listeners.
				if( m_ccAPIHandle != null )
				{
					return EnumCONNECTClientErrorStatus.Success;
				}
				//
				// Initialize the ccApi
				//
				ccAPIHandle = ConnectClientHelperLibrary.CCApi_InitializeApi(COM_THREADING.MTA);
				// This is stored even when null, so a failed Initialize leaves the instance
				// uninitialized and it can be called again.
				m_ccAPIHandle = ccAPIHandle;
				if (ccAPIHandle == null)
				{
					errorStatus = EnumCONNECTClientErrorStatus.InitializationFailed;
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::CCApi_InitializeApi()");
				}
				else
				{
					// Listeners are registered only with a valid handle.
					InitializeLoggingListener();
					InitializeClientEventListener();
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::CCApi_InitializeApi(). Exception occurred", exception);
			}
			return errorStatus;

		} // Initialize()

		/// <summary>
		///  This method is used to login to the Connect server
		/// </summary>
		/// <param name="userName">
		///  This argument is the Username
		/// </param>
		/// <param name="password">
		///  This field is the  corresponding password
		/// </param>
		/// <returns>
		///  It returns true if login is successful.
		/// </returns>
		unsafe public bool Logon (string userName, string password)
		{
			bool success = false;
			int callStatus;
			// These are unmanaged UTF-16 copies for the native call. A null string gives
			// IntPtr.Zero, which reaches native code as a null pointer.
			IntPtr pUserName = Marshal.StringToHGlobalUni(userName);
			IntPtr pPassword = Marshal.StringToHGlobalUni(password);
			//
			//  We need to make sure that we handle any unexpected exceptions - we do not
			//  want to break code in case of an exception.
			try
			{
				// Logon to the client
				callStatus = ConnectClientHelperLibrary.CCApi_Logon(m_ccAPIHandle,(char*)pUserName.ToPointer(),(char*)pPassword.ToPointer());
				// Zero is the only success status. Any failure, including an exception, gives
				// false with no detail beyond the trace.
				success = 0 == callStatus;
			}
			catch (Exception exception)
			{
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::Logon(). Exception occurred", exception);
			}
			// These frees sit after the try/catch, so they run on the exception path too.
			// FreeHGlobal ignores IntPtr.Zero.
			Marshal.FreeHGlobal(pUserName);
			Marshal.FreeHGlobal(pPassword);
			return success;
		} // Logon()

		/// <summary>
		///  This method is used to Logoff from the Connect server
		/// </summary>
		unsafe public EnumCONNECTClientErrorStatus LogOff()
		{
			int callStatus;
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			try
			{
				// Logoff from the client.
				callStatus = ConnectClientHelperLibrary.CCApi_Logoff(m_ccAPIHandle);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, "ConnectClient::LogOff()", callStatus); 
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::LogOff(). Exception occurred", exception);
			}
			return errorStatus;
		} // LogOff

		/// <summary>
		///  This method is to start the client application in background and initialize the proper client Events
		/// </summary>
		/// <param name="minimizeOnStartup">
		///		TRUE to launch the client minimized
		/// </param>
		unsafe public EnumCONNECTClientErrorStatus StartClientApp(bool minimizeOnStartup)
		{
			int callStatus;
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			try
			{
				// Start the client application in background.
				callStatus = ConnectClientHelperLibrary.CCApi_StartClientApp(m_ccAPIHandle, minimizeOnStartup ? 1 : 0);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, 
						"ConnectClient::StartClientApp()", callStatus); 
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::StartClientApp(). Exception occurred", exception);
			}
			return errorStatus;
		} // StartClientApp()

		/// <summary>
		///  This method is used to show the Login Dialog
		/// </summary>

		unsafe public EnumCONNECTClientErrorStatus ShowLoginWindow(IntPtr parentWindowHandle)
		{
			int callStatus;
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			//
			//  We need to make sure that we handle any unexpected exceptions - we do not
			//  want to break code in case of an exception.
			try
			{
				//
				// Call into the CCApi to show the login dialog.
				//
				int windowHandle = parentWindowHandle.ToInt32();
				// The parent handle was narrowed to int on the line before. A value outside Int32
				// range throws OverflowException there, and the catch returns that as the
				// Exception status.
				callStatus = ConnectClientHelperLibrary.CCApi_ShowLoginWindow(m_ccAPIHandle, windowHandle);
				if (0 != callStatus)
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2,
						"ConnectClient::ShowLoginWindow()", callStatus); 
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::ShowLoginWindow(). Exception occurred", exception);
			}
			return errorStatus;
		} // ShowLoginWindow()

		/// <summary>
		///  This method is used to display the Connect client UI.
		/// </summary>
		unsafe public EnumCONNECTClientErrorStatus DisplayUI()
		{
			int callStatus;
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			//
			//  We need to make sure that we handle any unexpected exceptions - we do not
			//  want to break code in case of an exception.
			try
			{
				callStatus = ConnectClientHelperLibrary.CCApi_DisplayUI(m_ccAPIHandle);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::DisplayUI()", callStatus); 
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::DisplayUI(). Exception occurred", exception);
			}
			return errorStatus;
		} // DisplayUI()

		/// <summary>
		///  This method is used to refresh the UI of the Client
		/// </summary>
		unsafe public void RefreshApp ()
		{
			//
			//  We need to make sure that we handle any unexpected exceptions - we do not
			//  want to break code in case of an exception.
			try
			{
				// Failures are only traced here; the caller gets no status.
				int callStatus;
				callStatus = ConnectClientHelperLibrary.CCApi_RefreshApp(m_ccAPIHandle);
				if ( 0 != callStatus )
				{
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::RefreshApp()", callStatus); 
				}
			}
			catch (Exception exception)
			{
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::RefreshApp(). Exception occurred", exception);
			}
		} // RefreshApp()

		/// <summary>
		///  This method is used to get the Current Personal Portal URL
		/// </summary>
		/// <param name="personalPortalURL">Output URL string.</param>
		public EnumCONNECTClientErrorStatus GetPersonalPortalURL(out string personalPortalURL)
		{
			int callStatus;
			string buddiUrl = null;
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			Exception exception = null;
			// The out value must be set before any return. It stays null if the first step fails
			// or an exception occurs.
			personalPortalURL = null;
			//
			//  We need to make sure that we handle any unexpected exceptions - we do not
			//  want to break code in case of an exception.
			try
			{
				buddiUrl = string.Empty;
				// Resolving the portal address takes two steps: the named URL, then conversion of
				// that URL by GetA2PUrl.
				callStatus = this.GetGetBuddiUrl(CONNECT_PORTAL_URL_NAME, ref buddiUrl);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine(
						"ConnectClient::GetPersonalPortalURL(). Failed to retrieve Buddi URL", callStatus); 
					return errorStatus;
				}

				callStatus = this.GetA2PUrl(buddiUrl, ref personalPortalURL);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					// A failure in the second step gives an empty string, not null, so callers can
					// tell which step failed.
					personalPortalURL = string.Empty;
					ConnectClientHelperLibrary.TraceLibraryWriteLine(
						"ConnectClient::GetPersonalPortalURL(). Failed to retrieve Portal URL", callStatus); 
					return errorStatus;
				}
			}
			catch (Exception ex)
			{
				exception = ex;
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::GetPersonalPortalURL(). Exception occurred", exception);
			}
			return errorStatus;
		} // GetPersonalPortalURL

		/// <summary>
		/// Runs the project chooser service.
		/// </summary>
		/// <param name="productID">Product ID to track analytics</param>
		/// <param name="projectID">UID of the project to load.</param>
		/// <param name="parentWindowHandle">Parent window handle.</param>
		/// <param name="culture">Culture of the localized string to display (e.g. en-US).</param>
		/// <param name="windowTitle">The Window Title to be displayed in the new process.</param>
		/// <param name="prompt">The prompt message to be displayed in the new process.</param>
		/// <param name="projectInformation">Output project information.</param>
		/// <returns>Status code to indicate success or failure.</returns>
		public EnumCONNECTClientErrorStatus RunProjectChooser(int productID, Guid projectID, IntPtr parentWindowHandle, 
			string culture, string windowTitle, string prompt, out ProjectInformation projectInformation)
		{
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			// The out parameter is null unless the chooser reports success.
			projectInformation = null;
			//
			//  We need to make sure that we handle any unexpected exceptions - we do not
			//  want to break code in case of an exception.
			try
			{
				// Service is created on first use. This call blocks until the chooser thread ends.
				if (false == this.Service.RunProjectChooser(productID, projectID, parentWindowHandle, culture, windowTitle, prompt, ref projectInformation))
				{
					// The service returns only a bool, so failure carries no finer status than
					// Unknown.
					errorStatus = EnumCONNECTClientErrorStatus.Unknown;
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::RunProjectChooser(). API was not successful.");
					projectInformation = null;
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::RunProjectChooser(). Exception occurred", exception);
			}
			return errorStatus;
		} // RunProjectChooser()

		/// <summary>
		/// Gets the project information.
		/// </summary>
		/// <param name="projectID">UID of the project to load.</param>
		/// <param name="culture">Culture of the localized string to display (e.g. en-US).</param>
		/// <param name="projectInformation">Output project information.</param>
		/// <returns>Boolean indicating success or failure.</returns>
		public bool GetProjectInformation(Guid projectID, string culture, out ProjectInformation projectInformation)
		{
			bool success = false;
			projectInformation = null;

			try
			{
				// This blocks until the project info thread ends; any result is discarded on
				// failure.
				if (!this.Service.GetProjectInfo(projectID, culture, ref projectInformation))
				{
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::GetProjectInformation(). Failed to get GetProjectInformation");
					projectInformation = null;
					success = false;
				}
				else
					success = true;
			}
			catch (Exception exception)
			{
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::GetProjectInformation(). Exception occurred", exception);
			}
			return success;
		} // GetProjectInformation()

		/// <summary>
		/// Gets the resource string key for error status.
		/// </summary>
		/// <param name="errorStatus">Status code to indicate success or failure.</param>
		/// <returns>The resource string key.</returns>
		public static string GetResourceStringKeyForErrorStatus(EnumCONNECTClientErrorStatus errorStatus)
		{
			// Uses the enum member name, so Success gives "ConnectClientErrorStatus_Success". A
			// value with no member gives its number instead.
			return string.Format("ConnectClientErrorStatus_{0}", Convert.ToString(errorStatus));
		}
		/// <summary>
		/// Method to Add the Event Listener.
		/// </summary>
		void InitializeClientEventListener()
		{
			//
			// this thread procedure MUST be MTA threaded
			//
			System.Threading.Thread addEventListenerThread = new System.Threading.Thread(
				new System.Threading.ThreadStart(this.AddClientEventListener));
			// Unlike the STA project threads, this one is MTA, matching the MTA mode passed to
			// CCApi_InitializeApi.
			addEventListenerThread.SetApartmentState(System.Threading.ApartmentState.MTA);
			addEventListenerThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			addEventListenerThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			//
			addEventListenerThread.Start();
			// Join makes the listener registration finish before Initialize returns.
			addEventListenerThread.Join();
		}  // InitializeClientEventListener()

		/// <summary>
		/// UnInitializes the Client Event Listener
		/// </summary>
		void UnInitializeClientEventListener()
		{
			//
			// this thread procedure MUST be MTA threaded
			//
			System.Threading.Thread removeListenerThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.RemoveClientEventListener));
			// The removal also runs on an MTA thread and is joined, so it finishes before Cleanup
			// frees the handle.
			removeListenerThread.SetApartmentState(System.Threading.ApartmentState.MTA);
			removeListenerThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			removeListenerThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			//
			removeListenerThread.Start();
			removeListenerThread.Join();
		}  // UnInitializeClientEventListener()

		/// <summary>
		/// Connect client logging listener callback method.
		/// </summary>
		/// <param name="logLevel">
		///		log leval error.
		/// </param>
		/// <param name="message">
		///		Logging message callback.
		/// </param>
		unsafe void CCLoggingCallbackHandler (int logLevel, char* message)
		{
			// Reads up to the null terminator. A null pointer gives an empty string.
			string logString = new string(message);
			string logLevel_TxtStr = string.Empty;
			// Only level 1 is traced at Normal. Every other level, including unknown ones, stays
			// Verbose, and an unknown level leaves its text empty.
			Syrofen.Support.Library.HmTraceLevel hmLogLevel = Syrofen.Support.Library.HmTraceLevel.Debug2;
			//
			switch (logLevel)
			{
					
			case 1:
				logLevel_TxtStr = "Debug";
				hmLogLevel = Syrofen.Support.Library.HmTraceLevel.Debug1;
				break;
			case 2:
				logLevel_TxtStr = "Information";
				break;
			case 3:
				logLevel_TxtStr = "Warning";
				break;
			case 4:
				logLevel_TxtStr = "Error";
				break;
			case 5:
				logLevel_TxtStr = "Fatal";
				break;
			}

			// For example, level 4 with "x" gives "ConnectClient::CCLoggingCallback():
			// logLevel:Error message:x".
			string consolMsg = string.Format ("ConnectClient::CCLoggingCallback(): logLevel:{0} message:{1}", logLevel_TxtStr, logString);
			//
			// Log the event to Log file
			//
			Syrofen.Support.Library.TraceLibrary.WriteLine(hmLogLevel, consolMsg);
		} // CCLoggingCallbackHandler ()

		/// <summary>
		///  This method is used to handle the Events Sent from the Connect client
		/// </summary>
		/// <param name="eventId">
		///  It identifies that the type of the event.
		/// </param>
		void CCEventListenerCallbackHandler(int eventId)
		{
			//
			// Save the current Thread culture so we can re-set it to the current .NET
			// thread instance after calling the event listener(s).
			//
			System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Globalization.CultureInfo currentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			// An eventId with no matching member is still passed on as that enum value. A
			// listener's exception is not caught here, but the finally restores the culture before
			// it propagates.
			try
			{
				//
				// Ensure that the event listener(s) run with .NET (!) Client Thread culture is set
				//
				System.Threading.Thread.CurrentThread.CurrentCulture = m_currentCulture;
				System.Threading.Thread.CurrentThread.CurrentUICulture = m_currentUICulture;
				//
				// Execute event listener with same culture this instance was created with.
				//
				raise_EventListener((EnumConnectClientEvent)eventId);
			}
			finally
			{
				// Always reset the culture back to what it was before calling any event
				// listener to avoid any side-effects.
				System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
				System.Threading.Thread.CurrentThread.CurrentUICulture = currentUICulture;
			}
		} // CCEventListenerCallbackHandler()

		/// <summary>
		///  Wrapper method for calling into unmanaged code
		/// </summary>
		unsafe bool GetDataBufferBoolProperty(void* dataBuffer, int propertyIndex, int index, bool* boolProperty)
		{
			// A native status of 0 maps to true; any other status gives false.
			bool success = (0 == ConnectClientHelperLibrary.CCApi_DataBufferGetBoolProperty(dataBuffer, propertyIndex, index, boolProperty));
			return success;
		}

		/// <summary>
		///  Wrapper method for calling into unmanaged code
		/// </summary>
		unsafe bool GetDataBufferDoubleProperty(void* dataBuffer, int propertyIndex, int index,double* doubleProperty)
		{
			bool success = (0 == ConnectClientHelperLibrary.CCApi_DataBufferGetDoubleProperty(dataBuffer, propertyIndex, index, doubleProperty));
			return success;
		}

		/// <summary>
		///  Wrapper method for calling into unmanaged code
		/// </summary>
		unsafe bool GetDataBufferIntegerProperty(void* dataBuffer, int propertyIndex, int index,int* integerProperty)
		{
			bool success = (0 == ConnectClientHelperLibrary.CCApi_DataBufferGetIntegerProperty(dataBuffer, propertyIndex, index, integerProperty));
            return success;
		}
		/// <summary>
		///  Property to get CCApi Handle.
		/// </summary>
		unsafe void* CCAPIHandle
		{
			get
			{
				return m_ccAPIHandle;
			}
			set
			{
				m_ccAPIHandle = value;
			}
		}

		/// <summary>
		/// Gets the recommendation service object.
		/// </summary>
		RecommendationSerivce Service
		{
			get
			{
				// Created on first use. Cleanup disposes and nulls it, so a later call creates a
				// fresh one.
				if (null == m_recommendationService)
					m_recommendationService = new RecommendationSerivce();
				return m_recommendationService;
			}
		}
	} // END class ConnectClient
} // END namespace Syrofen.ConnectClientIntegration
