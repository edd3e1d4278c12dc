using System;
using System.Runtime.InteropServices;

namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// The rest of ConnectClient: the state queries, user and portal look-ups, publishing, and the
	/// registration of the native listeners.
	/// </summary>
	public partial class ConnectClient
	{
		/// <summary>
		/// True from a successful Initialize until Dispose frees the native handle.
		/// </summary>
		unsafe public bool IsInitialized
		{
			get
			{
				return m_ccAPIHandle != null;
			}
		}

		/// <summary>
		///  This method tells whether the client application is running.
		/// </summary>
		/// <param name="isRunning">Output; false when the call fails.</param>
		unsafe public EnumCONNECTClientErrorStatus IsRunning(out bool isRunning)
		{
			bool running = false;
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			try
			{
				int callStatus = ConnectClientHelperLibrary.CCApi_IsRunning(m_ccAPIHandle, &running);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::IsRunning()", callStatus);
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::IsRunning(). Exception occurred", exception);
			}
			isRunning = running;
			return errorStatus;
		} // IsRunning()

		/// <summary>
		///  This method tells whether a user is logged in to the client.
		/// </summary>
		/// <param name="isLoggedIn">Output; false when the call fails.</param>
		unsafe public EnumCONNECTClientErrorStatus IsLoggedIn(out bool isLoggedIn)
		{
			bool loggedIn = false;
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			try
			{
				int callStatus = ConnectClientHelperLibrary.CCApi_IsLoggedIn(m_ccAPIHandle, &loggedIn);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::IsLoggedIn()", callStatus);
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::IsLoggedIn(). Exception occurred", exception);
			}
			isLoggedIn = loggedIn;
			return errorStatus;
		} // IsLoggedIn()

		/// <summary>
		///  This method gets the information of the logged in user.
		/// </summary>
		/// <param name="userInformation">Set to the user's information on success, else left as it is.</param>
		/// <returns>True if the information was read.</returns>
		unsafe public bool GetUserInformation(ref UserInformation userInformation)
		{
			bool success = false;
			void* dataBuffer = null;
			try
			{
				int callStatus = ConnectClientHelperLibrary.CCApi_GetUserInformation(m_ccAPIHandle, &dataBuffer);
				if ( 0 != callStatus )
				{
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::GetUserInformation()", callStatus);
				}
				else
				{
					Guid id = Guid.Empty;
					bool isMarketingProspect = false;
					bool isBentleyEmployee = false;
					bool hasSelected = false;
					ConnectClientHelperLibrary.CCApi_DataBufferGetGuidProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.ID, 0, &id);
					GetDataBufferBoolProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.IsMarketingProspect, 0, &isMarketingProspect);
					GetDataBufferBoolProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.IsBentleyEmployee, 0, &isBentleyEmployee);
					GetDataBufferBoolProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.HasSelected, 0, &hasSelected);
					userInformation = new UserInformation(
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.FullName),
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.Email),
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.BPID),
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.Name),
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.Country),
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.Language),
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.UltimateID),
						id, isMarketingProspect, isBentleyEmployee, hasSelected,
						ConnectClientHelperLibrary.GetDataBufferStringProperty(dataBuffer, (int)CCAPI_USER_PROPERTY.Organization));
					success = true;
				}
			}
			catch (Exception exception)
			{
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::GetUserInformation(). Exception occurred", exception);
			}
			finally
			{
				if ( dataBuffer != null )
					ConnectClientHelperLibrary.CCApi_DataBufferFree(dataBuffer);
			}
			return success;
		} // GetUserInformation()

		/// <summary>
		///  This method gets the portal URL of a project.
		/// </summary>
		/// <param name="projectGuid">The project's GUID.</param>
		/// <param name="projectPortalURL">Output URL string; null when the call fails.</param>
		unsafe public EnumCONNECTClientErrorStatus GetProjectProtal(Guid projectGuid, out string projectPortalURL)
		{
			EnumCONNECTClientErrorStatus errorStatus = EnumCONNECTClientErrorStatus.Success;
			char* url = stackalloc char[(int)DATA_BUFFER_STRING_SIZE];
			projectPortalURL = null;
			try
			{
				int callStatus = ConnectClientHelperLibrary.CCApi_GetProjectPortalUrl(m_ccAPIHandle, &projectGuid, DATA_BUFFER_STRING_SIZE, url);
				if ( 0 != callStatus )
				{
					errorStatus = ConnectClientHelperLibrary.ConvertCallStatusToErrorStatus(callStatus);
					ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::GetProjectProtal()", callStatus);
				}
				else
				{
					projectPortalURL = new string(url);
				}
			}
			catch (Exception exception)
			{
				errorStatus = EnumCONNECTClientErrorStatus.Exception;
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::GetProjectProtal(). Exception occurred", exception);
			}
			return errorStatus;
		} // GetProjectProtal()

		/// <summary>
		///  This method starts the upload of a file to a project's share.
		/// </summary>
		/// <param name="fileName">Name the file gets on the share.</param>
		/// <param name="filePath">Local path of the file.</param>
		/// <param name="description">Description stored with the file.</param>
		/// <param name="projectID">The project's GUID.</param>
		/// <param name="overwrite">True to replace a file of the same name.</param>
		/// <returns>True if the upload was started.</returns>
		unsafe public bool PublishFileAsync(string fileName, string filePath, string description, Guid projectID, bool overwrite)
		{
			bool success = false;
			try
			{
				fixed (char* pFileName = fileName, pFilePath = filePath, pDescription = description)
				{
					int callStatus = ConnectClientHelperLibrary.CCApi_PublishFileAsync(m_ccAPIHandle, pFileName, pFilePath, pDescription, &projectID, overwrite ? 1 : 0);
					success = 0 == callStatus;
					if ( !success )
						ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::PublishFileAsync()", callStatus);
				}
			}
			catch (Exception exception)
			{
				ConnectClientHelperLibrary.TraceLibraryWriteLine(this, "ConnectClient::PublishFileAsync(). Exception occurred", exception);
			}
			return success;
		} // PublishFileAsync()

		/// <summary>
		/// Looks up a named service URL; the URL is set only when the returned status is 0.
		/// </summary>
		unsafe int GetGetBuddiUrl(string urlName, ref string url)
		{
			char* buffer = stackalloc char[(int)DATA_BUFFER_STRING_SIZE];
			int callStatus;
			fixed (char* pUrlName = urlName)
			{
				callStatus = ConnectClientHelperLibrary.CCApi_GetBuddiUrl(m_ccAPIHandle, pUrlName, DATA_BUFFER_STRING_SIZE, buffer);
			}
			if ( 0 == callStatus )
				url = new string(buffer);
			return callStatus;
		}

		/// <summary>
		/// Converts a service URL into the address that opens it signed in; the address is set only
		/// when the returned status is 0.
		/// </summary>
		unsafe int GetA2PUrl(string url, ref string a2pUrl)
		{
			char* buffer = stackalloc char[(int)DATA_BUFFER_STRING_SIZE];
			int callStatus;
			fixed (char* pUrl = url)
			{
				callStatus = ConnectClientHelperLibrary.CCApi_GetA2PUrl(m_ccAPIHandle, pUrl, DATA_BUFFER_STRING_SIZE, buffer);
			}
			if ( 0 == callStatus )
				a2pUrl = new string(buffer);
			return callStatus;
		}

		/// <summary>
		/// Hands the logging callback to native code; the delegate is kept in a field for as long as
		/// native code may call it.
		/// </summary>
		unsafe void InitializeLoggingListener()
		{
			m_ccLoggingCallbackDelegate = new CCLoggingCallbackDelegate(CCLoggingCallbackHandler);
			int callStatus = ConnectClientHelperLibrary.CCApi_AddLoggingListener(m_ccAPIHandle, Marshal.GetFunctionPointerForDelegate(m_ccLoggingCallbackDelegate));
			if ( 0 != callStatus )
				ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::InitializeLoggingListener()", callStatus);
		}

		/// <summary>
		/// Thread procedure that hands the event callback to native code.
		/// </summary>
		unsafe void AddClientEventListener()
		{
			m_ccEventListnerCallBackDelegate = new CCEventListenerCallbackDelegate(CCEventListenerCallbackHandler);
			int callStatus = ConnectClientHelperLibrary.CCApi_AddClientEventListener(m_ccAPIHandle, Marshal.GetFunctionPointerForDelegate(m_ccEventListnerCallBackDelegate));
			if ( 0 != callStatus )
				ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::AddClientEventListener()", callStatus);
		}

		/// <summary>
		/// Thread procedure that takes the event callback back from native code.
		/// </summary>
		unsafe void RemoveClientEventListener()
		{
			if ( m_ccEventListnerCallBackDelegate == null )
				return;
			int callStatus = ConnectClientHelperLibrary.CCApi_RemoveClientEventListener(m_ccAPIHandle, Marshal.GetFunctionPointerForDelegate(m_ccEventListnerCallBackDelegate));
			if ( 0 != callStatus )
				ConnectClientHelperLibrary.TraceLibraryWriteLine("ConnectClient::RemoveClientEventListener()", callStatus);
			m_ccEventListnerCallBackDelegate = null;
		}
	} // END class ConnectClient
} // END namespace Syrofen.ConnectClientIntegration
