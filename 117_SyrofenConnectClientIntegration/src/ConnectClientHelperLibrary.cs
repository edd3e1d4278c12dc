using System;
using Syrofen.Support.Library;

namespace Syrofen.ConnectClientIntegration
{
	/// <summary>
	/// Reaches the native client API, whose CCApi_* functions it inherits, and holds what the
	/// wrappers share: tracing, the conversion of native call statuses and the reading of data
	/// buffers.
	/// </summary>
	internal unsafe class ConnectClientHelperLibrary : CCApi
	{
		private ConnectClientHelperLibrary()
		{
		}

		/// <summary>
		/// A native status with no matching error status gives Unknown.
		/// </summary>
		internal static EnumCONNECTClientErrorStatus ConvertCallStatusToErrorStatus(int callStatus)
		{
			switch (callStatus)
			{
			case CCAPI_SUCCESS:
				return EnumCONNECTClientErrorStatus.Success;
			case CCAPI_ERROR_USER_CANCEL:
				return EnumCONNECTClientErrorStatus.ClientError_UserCancel;
			default:
				return EnumCONNECTClientErrorStatus.Unknown;
			}
		}

		internal static void TraceLibraryWriteLine(string message)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, message);
		}

		internal static void TraceLibraryWriteLine(string message, int callStatus)
		{
			TraceLibraryWriteLine(HmTraceLevel.Release, message, callStatus);
		}

		internal static void TraceLibraryWriteLine(HmTraceLevel level, string message, int callStatus)
		{
			TraceLibrary.WriteLine(level, string.Format("{0} failed with status {1}", message, callStatus));
		}

		internal static void TraceLibraryWriteLine(object sender, string message, Exception exception)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, sender, message, exception);
		}

		/// <summary>
		/// A property the buffer does not hold gives an empty string.
		/// </summary>
		internal static string GetDataBufferStringProperty(void* dataBuffer, int propertyIndex)
		{
			return new string(CCApi_DataBufferGetStringProperty(dataBuffer, propertyIndex, 0));
		}

		/// <summary>
		/// Reads the project held by a data buffer from the project services. A property the buffer
		/// does not hold keeps its empty value.
		/// </summary>
		internal static ProjectInformation GetProjectInformation(void* dataBuffer)
		{
			Guid id = Guid.Empty;
			bool active = false;
			int assetTypeID = 0;
			int industryID = 0;

			CCApi_DataBufferGetGuidProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.ID, 0, &id);
			CCApi_DataBufferGetBoolProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.Active, 0, &active);
			CCApi_DataBufferGetIntegerProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.AssetTypeID, 0, &assetTypeID);
			CCApi_DataBufferGetIntegerProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.IndustryID, 0, &industryID);
			return new ProjectInformation(id,
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.Name),
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.Description),
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.AssetType),
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.Industry),
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.LastModified),
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.Location),
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.Number),
				GetDataBufferStringProperty(dataBuffer, (int)CCAPI_PROJECT_PROPERTY.Status),
				active, assetTypeID, industryID);
		}
	}
}
