// Stand-in for the native sign-in client API (CCApi_* functions, declared at global scope as the
// native header does). It is a plain sign-in stand-in: the client application can be started and
// queried, but no user is ever signed in, so every call that needs a signed-in user answers
// CCAPI_ERROR_NOT_SIGNED_IN and the login window closes as if the user cancelled it.
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Threading model asked for when the API is initialized.
/// </summary>
public enum COM_THREADING
{
	MTA = 0
}

/// <summary>
/// Properties of a user information data buffer.
/// </summary>
public enum CCAPI_USER_PROPERTY
{
	FullName = 1,
	Email,
	BPID,
	Name,
	Country,
	Language,
	UltimateID,
	ID,
	IsMarketingProspect,
	IsBentleyEmployee,
	HasSelected,
	Organization
}

/// <summary>
/// Properties of a project information data buffer.
/// </summary>
public enum CCAPI_PROJECT_PROPERTY
{
	ID = 1,
	Name,
	Description,
	AssetType,
	Industry,
	LastModified,
	Location,
	Number,
	Status,
	Active,
	AssetTypeID,
	IndustryID
}

/// <summary>
/// The client API functions. The class is not static so that a wrapper library can inherit them.
/// </summary>
public unsafe class CCApi
{
	public const int CCAPI_SUCCESS = 0;
	public const int CCAPI_ERROR_USER_CANCEL = 1;
	public const int CCAPI_ERROR_NOT_SIGNED_IN = 2;
	public const int CCAPI_ERROR_INVALID_HANDLE = 3;
	public const int CCAPI_ERROR_INVALID_BUFFER = 4;

	/// <summary>
	/// State behind one API handle.
	/// </summary>
	private class ClientApi
	{
		public bool ClientAppRunning;
	}

	protected CCApi()
	{
	}

	public static void* CCApi_InitializeApi(COM_THREADING threading)
	{
		GCHandle handle = GCHandle.Alloc(new ClientApi());
		return GCHandle.ToIntPtr(handle).ToPointer();
	}

	public static int CCApi_FreeApi(void* api)
	{
		if (Api(api) == null)
			return CCAPI_ERROR_INVALID_HANDLE;
		GCHandle.FromIntPtr(new IntPtr(api)).Free();
		return CCAPI_SUCCESS;
	}

	// This client raises no events and writes no log, so a listener is only checked against its
	// handle.
	public static int CCApi_AddClientEventListener(void* api, IntPtr callback)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_SUCCESS;
	}

	public static int CCApi_RemoveClientEventListener(void* api, IntPtr callback)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_SUCCESS;
	}

	public static int CCApi_AddLoggingListener(void* api, IntPtr callback)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_SUCCESS;
	}

	public static int CCApi_StartClientApp(void* api, int minimized)
	{
		ClientApi clientApi = Api(api);
		if (clientApi == null)
			return CCAPI_ERROR_INVALID_HANDLE;
		clientApi.ClientAppRunning = true;
		return CCAPI_SUCCESS;
	}

	public static int CCApi_IsRunning(void* api, bool* running)
	{
		ClientApi clientApi = Api(api);
		if (clientApi == null)
			return CCAPI_ERROR_INVALID_HANDLE;
		*running = clientApi.ClientAppRunning;
		return CCAPI_SUCCESS;
	}

	public static int CCApi_IsLoggedIn(void* api, bool* loggedIn)
	{
		if (Api(api) == null)
			return CCAPI_ERROR_INVALID_HANDLE;
		*loggedIn = false;
		return CCAPI_SUCCESS;
	}

	public static int CCApi_Logon(void* api, char* userName, char* password)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_ERROR_NOT_SIGNED_IN;
	}

	public static int CCApi_Logoff(void* api)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_SUCCESS;
	}

	public static int CCApi_ShowLoginWindow(void* api, int parentWindow)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_ERROR_USER_CANCEL;
	}

	public static int CCApi_DisplayUI(void* api)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_SUCCESS;
	}

	public static int CCApi_RefreshApp(void* api)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_SUCCESS;
	}

	public static int CCApi_GetBuddiUrl(void* api, char* name, uint bufferSize, char* url)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_ERROR_NOT_SIGNED_IN;
	}

	public static int CCApi_GetA2PUrl(void* api, char* url, uint bufferSize, char* a2pUrl)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_ERROR_NOT_SIGNED_IN;
	}

	public static int CCApi_GetProjectPortalUrl(void* api, Guid* projectId, uint bufferSize, char* url)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_ERROR_NOT_SIGNED_IN;
	}

	public static int CCApi_GetUserInformation(void* api, void** dataBuffer)
	{
		*dataBuffer = null;
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_ERROR_NOT_SIGNED_IN;
	}

	public static int CCApi_PublishFileAsync(void* api, char* fileName, char* filePath, char* description, Guid* projectId, int overwrite)
	{
		return Api(api) == null ? CCAPI_ERROR_INVALID_HANDLE : CCAPI_ERROR_NOT_SIGNED_IN;
	}

	public static int CCApi_RunProjectChooser(int productId, Guid* projectId, IntPtr parentWindow, char* culture, char* windowTitle, char* prompt, void** dataBuffer)
	{
		*dataBuffer = null;
		return CCAPI_ERROR_NOT_SIGNED_IN;
	}

	public static int CCApi_GetProjectInfo(Guid* projectId, char* culture, void** dataBuffer)
	{
		*dataBuffer = null;
		return CCAPI_ERROR_NOT_SIGNED_IN;
	}

	// This client hands out no data buffers (each one needs a signed-in user), so every buffer
	// passed back is invalid.
	public static char* CCApi_DataBufferGetStringProperty(void* dataBuffer, int propertyIndex, int index)
	{
		return null;
	}

	public static int CCApi_DataBufferGetBoolProperty(void* dataBuffer, int propertyIndex, int index, bool* value)
	{
		return CCAPI_ERROR_INVALID_BUFFER;
	}

	public static int CCApi_DataBufferGetDoubleProperty(void* dataBuffer, int propertyIndex, int index, double* value)
	{
		return CCAPI_ERROR_INVALID_BUFFER;
	}

	public static int CCApi_DataBufferGetIntegerProperty(void* dataBuffer, int propertyIndex, int index, int* value)
	{
		return CCAPI_ERROR_INVALID_BUFFER;
	}

	public static int CCApi_DataBufferGetGuidProperty(void* dataBuffer, int propertyIndex, int index, Guid* value)
	{
		return CCAPI_ERROR_INVALID_BUFFER;
	}

	public static int CCApi_DataBufferFree(void* dataBuffer)
	{
		return CCAPI_ERROR_INVALID_BUFFER;
	}

	private static ClientApi Api(void* api)
	{
		if (api == null)
			return null;
		return GCHandle.FromIntPtr(new IntPtr(api)).Target as ClientApi;
	}
}
